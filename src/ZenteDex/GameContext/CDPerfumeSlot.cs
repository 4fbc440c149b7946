/*
 * Represents one perfume slot: the item id, group, buff length and times, plus bindable name, icon
 * and enabled values, on top of a CDTimer countdown. SetByDB loads either kind of server record
 * and takes BuffTime from the item data. It pauses the timer for unlimited perfumes, whose
 * BuffTime is negative, and starts it otherwise, then refreshes display fields and status. When
 * the countdown completes, the slot moves from Used to End and calls the two callbacks its owner
 * installed, passing its item id and slot index. Item data is looked up by ItemId and cached until
 * the id changes.
 */
using System.Collections.Generic;
using System;
using ZenteDex.Network;
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 향수 슬롯 정보.
    /// RsDBPerfumeSlot 을 상속할 수도 있지만,
    /// 이렇게 DB에 관련된 타입을 UI쪽에 같이 사용하면 인식이 헷갈린다.
    /// </summary>
    public class CDPerfumeSlot : CDTimer, ICloneable, IRsCopy
    {
        /// <summary>
        /// Status moves from Empty to Used when an item id is set, and from Used to End when a
        /// timed buff runs out. UpdateStatus leaves RemoveByClient untouched.
        /// </summary>
        public enum eStatus
        {
            /// <summary>
            /// 비어있다.
            /// </summary>
            Empty,
            /// <summary>
            /// 사용중.
            /// </summary>
            Used,
            /// <summary>
            /// 시간이 종료됨.
            /// </summary>
            End,
            /// <summary>
            /// 클라이언트에서 유효시간이 지나 삭제함. 서버로 리턴을 받게 되면 Empty로 바뀐다.
            /// </summary>
            RemoveByClient,
        }

        #region FIELD
        /// <summary>
        /// 아이템 아이디
        /// </summary>
        public int ItemId = 0;

        /// <summary>
        /// 향수종류.
        /// </summary>
        public int GroupId = 0;

        /// <summary>
        /// 버프 시간.
        /// </summary>
        public int BuffTime = 0;

        /// <summary>
        /// 시작 시간.
        /// </summary>
        public DateTime StartTime = RsTimeSystem.MinValue;

        /// <summary>
        /// 종료 시간.
        /// </summary>
        public DateTime EndTime = RsTimeSystem.MinValue;

        /// <summary>
        /// 슬롯 인덱스.
        /// </summary>
        public int SlotIndex = -1;

        /// <summary>
        /// Called on expiry with the item id and slot index; the owner uses it to queue the expired
        /// perfume.
        /// </summary>
        public Action<int, int> AddExpiredFunc = null;

        /// <summary>
        /// Called right after AddExpiredFunc so the owner can act on the updated queue.
        /// </summary>
        public Action CheckExpiredFunc = null;

        /// <summary>
        /// 현재 상태.
        /// </summary>
        private eStatus mStatus = eStatus.Empty;
        #endregion

        #region CONSTRUCT
        public CDPerfumeSlot()
        {
            Init();
        }

        /// <summary>
        /// Fills display fields from item data but leaves status Empty, because UpdateStatus is not
        /// called.
        /// </summary>
        public CDPerfumeSlot(int itemId)
        {
            Init();
            ItemId = itemId;
            UpdateInfo();
        }
        #endregion

        #region Properties
        /// <summary>
        /// 향수가 사용가능한 슬롯.
        /// </summary>
        public PropertyBool IsEnableProperty { get { return _privateIsEnableProperty; } }
        readonly PropertyBool _privateIsEnableProperty = new PropertyBool();

        public bool IsEnable
        {
            get { return IsEnableProperty.GetValue(); }
            set { IsEnableProperty.SetValue(value); }
        }

        /// <summary>
        /// 향수 이름.
        /// </summary>
        public PropertyString NameProperty { get { return _privateNameProperty; } }
        private readonly PropertyString _privateNameProperty = new PropertyString();

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        /// <summary>
        /// 아이콘 아이디.
        /// </summary>
        public PropertyString IconIdProperty { get { return _privateIconIdProperty; } }
        private readonly PropertyString _privateIconIdProperty = new PropertyString();

        public string IconId
        {
            get { return IconIdProperty.GetValue(); }
            set { IconIdProperty.SetValue(value); }
        }

        /// <summary>
        /// 현재 슬롯의 상태.
        /// </summary>
        public eStatus CurrentStatus
        {
            get { return mStatus; }
            set
            {
                mStatus = value;

            }
        }

        #region 소스관리툴 및 리소스 데이터 제공 툴에 데이터 작업할 사항 완료 후에 사용되는 부분
        public enum eEffectStatus
        {
            None = 0,
            Attached = 1,
        }

        private eEffectStatus m_EffectStatus = eEffectStatus.None;

        public eEffectStatus CurrentEffectStatus
        {
            get { return m_EffectStatus; }
            set { m_EffectStatus = value; }
        }

        private ZenteDex.GameData.DBC_ItemData m_ItemData = null;
        public ZenteDex.GameData.DBC_ItemData ItemData
        {
            get
            {
                // Re-reads item data when nothing is cached or ItemId has changed; ids of zero or
                // less give null. If the lookup returns null, it is repeated on every access.
                if (m_ItemData == null || m_ItemData.ItemId != ItemId)
                {
                    if (ItemId > 0)
                    {
                        m_ItemData = DBC_ItemData.GetData(ItemId);
                    }
                    else
                    {
                        m_ItemData = null;
                    }
                }
                return m_ItemData;
            }
        }

        public bool IsUnlimited
        {
            // A negative BuffTime marks an unlimited perfume; zero, the value after Init, counts
            // as timed.
            get { return this.BuffTime < 0; }
        }

        public bool IsEffectBuff
        {
            get
            {
                if (ItemData != null)
                {
                    // Only the first buff description decides whether this is a bone-effect buff.
                    Ref_BuffDesc buffDesc = ItemData.BuffDescArray[0];
                    DBC_BuffDesc dbcBuffDesc = DBC_BuffDesc.GetData((int)buffDesc);
                    if (dbcBuffDesc != null)
                    {
                        if(dbcBuffDesc.BuffType == Type_BuffType.BONEEFFECT)
                        {
                            return true;
                        }
                    }
                }
                

                return false;
            }
        }
        /// <summary>
        /// 객체 복사(ICloneable)
        /// </summary>
        public virtual object Clone()
        {
            // The new slot starts from Init defaults before fields are copied from this one.
            CDPerfumeSlot tNewObj = new CDPerfumeSlot();
            RsNetFunction.CopyTo(tNewObj, this);

            return tNewObj;
        }

        /// <summary>
        /// 객체 복사(IRSCopy)
        /// </summary>
        public virtual void CopyTo(object destObject)
        {
            CDPerfumeSlot tObj = destObject as CDPerfumeSlot;
            RsNetFunction.CopyTo(tObj, this);
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {
            // SlotIndex and both callbacks are left untouched, so a slot reset by its owner keeps
            // its position and wiring.
            ItemId = 0;
            GroupId = 0;
            BuffTime = 0;
            StartTime = RsTimeSystem.MinValue;
            EndTime = RsTimeSystem.MinValue;

            IsEnable = false;
            Name = string.Empty;
            IconId = string.Empty;

            this.CurrentStatus = eStatus.Empty;
        }

        /// <summary>
        /// DB에서 읽은 값으로 초기화.
        /// </summary>
        public void SetByDB(RsDBPerfumeSlot dbPerfumeSlot)
        {
            // BuffTime is cleared first, so a record without item data leaves it at zero, which
            // counts as timed.
            this.IsPause = false;
            BuffTime = 0;

            if (dbPerfumeSlot != null)
            { 
                //향수아이템 정보 얻기
                RsNetFunction.CopyTo(this, dbPerfumeSlot);

                if (this.ItemData != null)
                {
                    BuffTime = this.ItemData.BuffTime; //BuffTime에 저장된 버프 시간은 서버에 의해 DB에 자동으로 쓰여진다.
                }

                if (IsUnlimited == true)
                {
                    IsPause = true;
                }
                else
                {
                    // RemainSeconds is seeded with the full buff length before InitTimer receives
                    // the packet's server time, EndTime and the record's own remaining seconds.
                    RemainSeconds = BuffTime;
                    InitTimer(RsNetwork.PacketRecvServerTime, EndTime, dbPerfumeSlot.RemainSeconds);
                }
            }

            // Forcing Empty before UpdateStatus makes any loaded slot with a positive item id
            // Used, even one that was End or RemoveByClient.
            this.CurrentStatus = eStatus.Empty;
            UpdateInfo();
            UpdateStatus();
        }

        /// <summary>
        /// DB에서 읽은 값으로 초기화.
        /// </summary>
        public void SetByDB(UserItemConsumingBuff itemConsumingBuff)
        {
            IsPause = false;
            BuffTime = 0;

            if (itemConsumingBuff != null)
            {
                //향수아이템 정보 얻기
                ItemId = itemConsumingBuff.itemId;
                // Start and end times arrive as Unix timestamps and are converted before the timer
                // is set from EndTime.
                StartTime = RsUtil.UnixTimeStampToDateTime(itemConsumingBuff.startTime);
                EndTime = RsUtil.UnixTimeStampToDateTime(itemConsumingBuff.endTime);

                if (this.ItemData != null)
                {
                    BuffTime = this.ItemData.BuffTime; //BuffTime에 저장된 버프 시간은 서버에 의해 DB에 자동으로 쓰여진다.
                }

                if (IsUnlimited == true)
                {
                    IsPause = true;
                }
                else
                {
                    RemainSeconds = BuffTime;
                    // Unlike the other overload, this one passes no remaining-seconds value from
                    // the record.
                    InitTimer(RsNetwork.PacketRecvServerTime, EndTime);
                }
            }

            this.CurrentStatus = eStatus.Empty;
            UpdateInfo();
            UpdateStatus();
        }

        public void UpdateInfo()
        {
            // IsEnable follows whether item data resolved, which is what IsFullSlot and
            // IsSameGroup test. When it does not resolve, name and icon keep their old values.
            if (ItemData != null)
            {
                GroupId = ItemData.BuffItemGroupId;
                IsEnable = true;
                Name = ItemData.Name;
                    IconId = ItemData.IconId;
            }
            else
            {
                IsEnable = false;
            }
        }

        /// <summary>
        /// One call moves status by at most one step; e.g. a freshly loaded slot goes from Empty to
        /// Used, and a later call after the countdown reaches zero goes from Used to End.
        /// </summary>
        public void UpdateStatus()
        {
            if (CurrentStatus == eStatus.RemoveByClient)
                return;

            if (CurrentStatus == eStatus.Empty)
            {
                if (ItemId > 0)
                {
                    CurrentStatus = eStatus.Used;
                }
            }
            else if (CurrentStatus == eStatus.Used)
            {
                if (IsUnlimited == false && RemainSeconds <= 0)
                {
                    CurrentStatus = eStatus.End;
                }
            }
            else
            {
                // End stays End here.
                CurrentStatus = eStatus.End;
            }
        }
        #endregion


        #region TIMER
        protected override void OnCompleteTimer()
        {
            // Unlimited slots are paused and never report expiry.
            if (IsUnlimited) return;

            base.OnCompleteTimer();

            // Status becomes End before the owner queues the item and runs its check.
            UpdateStatus();
            //서버에서 전송 오기 전까지는 남아있는다.
            if (AddExpiredFunc != null)
                AddExpiredFunc(ItemId, SlotIndex);

            if (CheckExpiredFunc != null)
                CheckExpiredFunc();
        }
        #endregion
        #endregion

        
    }
}
