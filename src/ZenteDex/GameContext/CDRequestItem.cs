/*
 * Models one request row (the player's own, a friend's or an NPC's) and runs a countdown while the
 * request is in the Wait state. Four constructors build it from a server UserPlayerRequest, a
 * server UserNpcRequest, or explicit values. The item, count, reward, commission and data id
 * accessors read from whichever server object is present and fall back to the stored fields. While
 * waiting, the CDTimer base counts down the remaining seconds, and WaitGapValue holds the full
 * wait so WaitEndTimeProgressValue can report progress. When the countdown ends, OnCompleteTimer
 * either runs a callback set through SetFuncWaitEndTime and returns the state to Normal, or asks
 * the server for the request list again.
 */
namespace ZenteDex.GameContext
{
    using Network;
    using System;

    public class CDRequestItem : CDTimer
    {
        public UserPlayerRequest UserRequest;
        public UserNpcRequest NpcRequest;
        public ValrinorFriendInfo valrinorFriendInfo;
        /// <summary>
        /// Set by SetFuncWaitEndTime and cleared by RemoveTimer or after it fires once in
        /// OnCompleteTimer.
        /// </summary>
        private _IsWaitEndTime IsWaitEndTimeFunc;
        public string UserId;
        public long UniqueKey;
        public eRequestType RequestType;
        public eOtherRequestState RequestState;
        private int m_ItemId;
        private int m_ItemCount;
        private int m_RewardValue;
        private int m_CommissionValue;
        private int m_RequestDataId;
        /// <summary>
        /// Holds DateTime.MinValue until a constructor, SetValrinorWaitTime or SetWaitEndTime
        /// assigns it.
        /// </summary>
        public DateTime WaitEndTime = new DateTime();
        public RsFriendInfo friendInfo;
        public ZenteDex.GameData.DBC_RequestData NpcRequestData;
        public eRequestPlaceType RequestPlaceType;
        /// <summary>
        /// Holds the full wait length in seconds and is the divisor for WaitEndTimeProgressValue.
        /// It stays -1 until a wait is set up.
        /// </summary>
        private float WaitGapValue = -1f;

        /// <summary>
        /// UserRequest must not be null, because its state is read directly. A timer is started
        /// only when that state maps to Wait.
        /// </summary>
        public CDRequestItem(UserPlayerRequest UserRequest, eRequestType RequestType = eRequestType.Me, ValrinorFriendInfo valrinorFriendInfo = null, eRequestPlaceType RequestPlaceType = eRequestPlaceType.Room)
        {
            this.UserRequest = UserRequest;
            this.valrinorFriendInfo = valrinorFriendInfo;
            this.RequestType = RequestType;
            this.RequestState = this.GetRequestState(UserRequest.state);
            this.RequestPlaceType = RequestPlaceType;
            this.SetValrinorWaitTime();
            this.IsLineAlignment = true;
        }

        /// <summary>
        /// When NpcRequest is null or its table row is missing, type, state and timer keep their
        /// defaults and NpcRequestData stays null.
        /// </summary>
        public CDRequestItem(UserNpcRequest NpcRequest)
        {
            this.NpcRequest = NpcRequest;
            if (NpcRequest != null)
            {
                ZenteDex.GameData.DBC_RequestData data = ZenteDex.GameData.DBC_RequestData.GetData(NpcRequest.requestDataId, true);
                if (data != null)
                {
                    this.NpcRequestData = data;
                    this.RequestType = eRequestType.Npc;
                    this.RequestState = this.GetRequestState(NpcRequest.state);
                    this.SetValrinorWaitTime();
                    this.IsLineAlignment = true;
                }
            }
        }

        /// <summary>
        /// Explicit values carry no server modTime, so the given WaitEndTime is used through
        /// SetWaitTime instead of SetValrinorWaitTime.
        /// </summary>
        public CDRequestItem(string UserId, long UniqueKey, eRequestType RequestType, eOtherRequestState RequestState, int ItemId, int ItemCount, int RewardValue, int CommissionValue, DateTime WaitEndTime)
        {
            this.UserId = UserId;
            this.UniqueKey = UniqueKey;
            this.RequestType = RequestType;
            this.RequestState = RequestState;
            this.ItemId = ItemId;
            this.ItemCount = ItemCount;
            this.RewardValue = RewardValue;
            this.CommissionValue = CommissionValue;
            this.WaitEndTime = WaitEndTime;
            this.SetWaitTime();
            this.IsLineAlignment = true;
        }

        /// <summary>
        /// NPC variant of the explicit constructor. RequestDataId is stored in m_RequestDataId,
        /// because NpcRequest is null here.
        /// </summary>
        public CDRequestItem(long UniqueKey, eOtherRequestState RequestState, int RequestDataId, DateTime WaitEndTime)
        {
            this.UniqueKey = UniqueKey;
            this.RequestType = eRequestType.Npc;
            this.RequestState = RequestState;
            this.RequestDataId = RequestDataId;
            this.WaitEndTime = WaitEndTime;
            this.SetWaitTime();
            this.IsLineAlignment = true;
        }

        /// <summary>
        /// Maps the server's register, complete, wait and terminate states. Complete and any
        /// unlisted value both become None.
        /// </summary>
        private eOtherRequestState GetRequestState(int state)
        {
            switch (state)
            {
                case CommonUserRequest.STATE_REGISTER:
                    return eOtherRequestState.Normal;

                case CommonUserRequest.STATE_COMPLETE:
                    return eOtherRequestState.None;

                case CommonUserRequest.STATE_WAIT:
                    return eOtherRequestState.Wait;

                case CommonUserRequest.STATE_TERMINATE:
                    return eOtherRequestState.AlreadyDone;
            }
            return eOtherRequestState.None;
        }

        /// <summary>
        /// The buff rate applies only to NPC-backed items. Say the wait is 600 with a rate of 0.5,
        /// giving 300. Convert.ToInt32 rounds a fractional float to the nearest integer, with ties
        /// going to even.
        /// </summary>
        public int GetWaitTimeSecond()
        {
            float waitTimeRate = 1f;
            if (this.NpcRequest != null)
            {
                waitTimeRate = !CDRequest.Get.IsEventCoolTimeBuff ? 1f : CDRequest.Get.CoolTimeBuffRate;
            }
            return Convert.ToInt32((float) (RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND * waitTimeRate));
        }

        /// <summary>
        /// The wait starts at the server's modTime. Say modTime was 100 s ago and the wait is 300
        /// s: the timer gets ceil(200) = 200 and WaitGapValue is 300. If the wait has already
        /// passed, the remaining time handed to InitTimer is zero or negative.
        /// </summary>
        public void SetValrinorWaitTime()
        {
            if (this.RequestState == eOtherRequestState.Wait)
            {
                long modTime = 0L;
                if (this.UserRequest != null)
                {
                    modTime = this.UserRequest.modTime;
                }
                else if (this.NpcRequest != null)
                {
                    modTime = this.NpcRequest.modTime;
                }
                DateTime time = RsUtil.UnixTimeStampToDateTime(modTime);
                this.WaitEndTime = time + new TimeSpan(0, 0, 0, this.GetWaitTimeSecond());
                float remainSeconds = (float) Math.Ceiling((this.WaitEndTime - RsNetwork.CalculateServerUtcNow).TotalSeconds);
                base.InitTimer((double) remainSeconds);
                this.WaitGapValue = (float) Math.Ceiling((this.WaitEndTime - time).TotalSeconds);
            }
        }

        /// <summary>
        /// A UserRequest wins, then the NPC table row (only when both NpcRequest and its data are
        /// present), then the stored field. The setter only affects the fallback.
        /// </summary>
        public int ItemId
        {
            get
            {
                if (this.UserRequest != null)
                {
                    return this.UserRequest.itemId;
                }
                if ((this.NpcRequest != null) && (this.NpcRequestData != null))
                {
                    return this.NpcRequestData.RequestItemId;
                }
                return this.m_ItemId;
            }
            set
            {
                this.m_ItemId = value;
            }
        }

        /// <summary>
        /// Uses the same priority as ItemId. For NPC requests the table value goes through
        /// RsUtil.CheckRequestItemValue.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (this.UserRequest != null)
                {
                    return this.UserRequest.itemCount;
                }
                if ((this.NpcRequest != null) && (this.NpcRequestData != null))
                {
                    return RsUtil.CheckRequestItemValue(this.NpcRequestData.RequestItemValue);
                }
                return this.m_ItemCount;
            }
            set
            {
                this.m_ItemCount = value;
            }
        }

        /// <summary>
        /// unitPrice is cast to int before multiplying, for example 50 × 3 = 150. Without a
        /// UserRequest, including NPC requests, the stored field is returned, which is 0 unless
        /// set.
        /// </summary>
        public int RewardValue
        {
            get
            {
                if (this.UserRequest != null)
                {
                    return ((int) this.UserRequest.unitPrice * this.UserRequest.itemCount);
                }
                return this.m_RewardValue;
            }
            set
            {
                this.m_RewardValue = value;
            }
        }

        public int CommissionValue
        {
            get
            {
                if (this.UserRequest != null)
                {
                    return (int) this.UserRequest.fee;
                }
                return this.m_CommissionValue;
            }
            set
            {
                this.m_CommissionValue = value;
            }
        }

        public int RequestDataId
        {
            get
            {
                if (this.NpcRequest != null)
                {
                    return this.NpcRequest.requestDataId;
                }
                return this.m_RequestDataId;
            }
            set
            {
                this.m_RequestDataId = value;
            }
        }

        /// <summary>
        /// Prefers the Valrinor friend profile when both it and its brief profile exist, then
        /// RsFriendInfo, and otherwise gives an empty string.
        /// </summary>
        public string NickName
        {
            get
            {
                if ((this.valrinorFriendInfo != null) && (this.valrinorFriendInfo.briefProfile != null))
                {
                    return this.valrinorFriendInfo.briefProfile.nickname;
                }
                if (this.friendInfo != null)
                {
                    return this.friendInfo.NickName;
                }
                return string.Empty;
            }
        }

        public void SetFriendInfo(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }

        /// <summary>
        /// Sets only the end time to now plus the unbuffed wait. It does not change the state,
        /// WaitGapValue or the running timer.
        /// </summary>
        public void SetWaitEndTime()
        {
            this.WaitEndTime = RsNetwork.CalculateServerUtcNow + new TimeSpan(0, 0, 0, RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
        }

        /// <summary>
        /// Switches Wait back to Normal once the end time has passed, checking the clock directly
        /// instead of the timer.
        /// </summary>
        public void CheckWaitTime()
        {
            if ((this.RequestState == eOtherRequestState.Wait) && (this.WaitEndTime <= RsNetwork.CalculateServerUtcNow))
            {
                this.RequestState = eOtherRequestState.Normal;
            }
        }

        /// <summary>
        /// Because the start is taken as the end time minus REQUEST_WAIT_TIME_SECOND, WaitGapValue
        /// always equals that constant, for example 600. Only the remaining time depends on the
        /// given WaitEndTime.
        /// </summary>
        public void SetWaitTime()
        {
            if (this.RequestState == eOtherRequestState.Wait)
            {
                float remainSeconds = (float) Math.Ceiling((this.WaitEndTime - RsNetwork.CalculateServerUtcNow).TotalSeconds);
                base.InitTimer((double) remainSeconds);
                DateTime time = this.WaitEndTime + new TimeSpan(0, 0, -RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
                this.WaitGapValue = (float) Math.Ceiling((this.WaitEndTime - time).TotalSeconds);
            }
        }

        /// <summary>
        /// Fraction of the wait already elapsed. For example, 150 s remaining of a 600 s gap gives
        /// 1 − 0.25 = 0.75.
        /// </summary>
        public float WaitEndTimeProgressValue
        {
            get
            {
                return (1f - (base.RemainSeconds / this.WaitGapValue));
            }
        }

        /// <summary>
        /// Acts only when no time remains. With a callback set, the callback runs, then
        /// FuncWaitEndTime clears it and sets Normal, so it fires once. Without one, the state is
        /// left unchanged and the request list is fetched again.
        /// </summary>
        protected override void OnCompleteTimer()
        {
            base.OnCompleteTimer();
            if (0f >= base.RemainSeconds)
            {
                if (this.IsWaitEndTimeFunc != null)
                {
                    this.IsWaitEndTimeFunc();
                    this.FuncWaitEndTime();
                }
                else
                {
                    RsTask.Get.Request(RsRequest._Get_Request_List(false), false, null, 100, 0);
                }
            }
        }

        /// <summary>
        /// With the callback cleared, any later completion takes the list-refresh path in
        /// OnCompleteTimer.
        /// </summary>
        public void RemoveTimer()
        {
            this.IsWaitEndTimeFunc = null;
            base.SetRealRemainTime(0.0);
        }

        public void SetFuncWaitEndTime(_IsWaitEndTime Func)
        {
            this.IsWaitEndTimeFunc = Func;
        }

        private void FuncWaitEndTime()
        {
            this.IsWaitEndTimeFunc = null;
            this.RequestState = eOtherRequestState.Normal;
        }

        public delegate void _IsWaitEndTime();
    }
}
