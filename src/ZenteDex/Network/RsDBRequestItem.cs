/*
 * Holds one request, made either by a user or by an NPC, with its numeric fields kept behind
 * SafeInt wrappers and exposed through plain properties. One constructor builds a user request
 * with item, reward and commission values; the other builds an NPC request tied to a
 * RequestDataId. A request in the Wait state returns to Normal when CheckWaitTime runs after the
 * deadline that SetWaitEndTime set. Clone copies the values into new wrappers.
 */
using System;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBRequestItem : RsDBVersion, ICloneable
    {
        public eRequestType RequestType;

        public eOtherRequestState RequestState;
        public string UserId;

        SafeInt64 m_UniqueKey = new SafeInt64();
        SafeInt m_ItemId = new SafeInt();
        SafeInt m_ItemCount = new SafeInt();
        SafeInt m_RewardValue = new SafeInt();
        SafeInt m_CommissionValue = new SafeInt(); // 수수료

        SafeInt m_RequestDataId = new SafeInt();

        public long UniqueKey { get { return m_UniqueKey.Get(); } set { m_UniqueKey.Set(value); } }

        public int ItemId { get { return m_ItemId.Get(); } set { m_ItemId.Set(value); } }
        public int ItemCount { get { return m_ItemCount.Get(); } set { m_ItemCount.Set(value); } }
        public int RewardValue { get { return m_RewardValue.Get(); } set { m_RewardValue.Set(value); } }
        public int CommissionValue { get { return m_CommissionValue.Get(); } set { m_CommissionValue.Set(value); } }

        // 운영자 NPC User 데이타와 연동되는 ID
        public int RequestDataId { get { return m_RequestDataId.Get(); } set { m_RequestDataId.Set(value); } }

        public DateTime WaitEndTime = DateTime.MinValue;

        /// <summary>
        /// Only RequestType is set here; RequestState keeps the enum's default value and UserId
        /// stays null.
        /// </summary>
        public RsDBRequestItem()
        {
            RequestType = eRequestType.None;
        }

        public RsDBRequestItem(string UserId,
                               long UniqueKey,
                               eRequestType RequestType,
                               int ItemId,
                               int ItemCount,
                               int RewardValue,
                               int CommissionValue)
        {
            this.UserId = UserId;
            this.RequestState = eOtherRequestState.Normal;
            this.UniqueKey = UniqueKey;
            this.RequestType = RequestType;
            this.ItemId = ItemId;
            this.ItemCount = ItemCount;
            this.RewardValue = RewardValue;
            this.CommissionValue = CommissionValue;
        }

        /// <summary>
        /// An NPC request carries no user id or item values; it is identified by its unique key and
        /// RequestDataId.
        /// </summary>
        public RsDBRequestItem(long UniqueKey, int RequestDataId)
        {
            RequestState = eOtherRequestState.Normal;
            this.UniqueKey = UniqueKey;
            RequestType = eRequestType.Npc;
            this.RequestDataId = RequestDataId;
        }

        /// <summary>
        /// REQUEST_WAIT_TIME_SECOND is read as seconds: with 30 the deadline is 30 seconds after
        /// the current UTC time.
        /// </summary>
        public void SetWaitEndTime()
        {
            WaitEndTime = RsTimeSystem.UtcNow +
                          new TimeSpan(0, 0, 0, RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
        }

        /// <summary>
        /// Only the Wait state expires; while WaitEndTime is still MinValue, the first check after
        /// entering Wait returns the request to Normal at once.
        /// </summary>
        public void CheckWaitTime()
        {
            if ((RequestState == eOtherRequestState.Wait) &&
                (WaitEndTime <= RsTimeSystem.UtcNow))
            {
                RequestState = eOtherRequestState.Normal;
            }
        }

        public object Clone()
        {
            // Shallow copy, then fresh SafeInt wrappers so the clone does not share them with
            // this object.
            var result = (RsDBRequestItem)this.MemberwiseClone();
            result.m_UniqueKey = new SafeInt64();
            result.m_ItemId = new SafeInt();
            result.m_ItemCount = new SafeInt();
            result.m_RewardValue = new SafeInt();
            result.m_CommissionValue = new SafeInt();
            result.m_RequestDataId = new SafeInt();
            // The getters read this object's wrappers and the setters write into the clone's new
            // ones.
            result.UniqueKey = UniqueKey;
            result.ItemId = ItemId;
            result.ItemCount = ItemCount;
            result.RewardValue = RewardValue;
            result.CommissionValue = CommissionValue;
            result.RequestDataId = RequestDataId;
            return result;
        }
    }
}
