/*
 * Holds the client-side state of one farm plot: which farm data row it grows, its growth timing,
 * its reward item tables and the display values the UI reads. Server records come in through one
 * of the SetByDB overloads or SetByOther, and a local start comes through InitFarmingByTutorial.
 * Each of these, like ResetFarmData, ends by running UpdateInfo, UpdatePassValue and UpdateStatus
 * in that order. The inherited timer ticks through UpdateTimer and OnCompleteTimer, which
 * recompute the status when the remaining time crosses the phase threshold or changes between zero
 * and nonzero. Every status change goes through the CurrentStatus setter, which refreshes the
 * StatusIs flags and calls OnStatusChanged.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Clone and CopyTo first copy fields with RsNetFunction.CopyTo and then reassign the three
    /// item dictionaries on the target from DeepCopyDictionary, so the dictionaries are handled
    /// separately from the general field copy.
    /// </summary>
    public class CDFarm : CDTimer, ICloneable, IRsCopy
    {
        /// <summary>
        /// Receives the status before and after an assignment. The CurrentStatus setter calls it
        /// even when both values are equal.
        /// </summary>
        public delegate void _OnStatusChanged(eStatus prevStatus, eStatus currentStatus);

        public _OnStatusChanged mOnStatusChanged = null;

        public _OnStatusChanged OnStatusChanged
        {
            get { return mOnStatusChanged; }
            set
            {
                if (mOnStatusChanged != value)
                {
                    mOnStatusChanged = value;
                }
            }
        }

        /// <summary>
        /// Frame number of the last pass price computation; -1 makes the first call compute. It is
        /// stored only when a price is actually computed, so in the pay-free or no-data cases every
        /// call recomputes.
        /// </summary>
        protected int mPassValueFrame = -1;
        /// <summary>
        /// Gate checked at the top of UpdateTimer. Only the Farm_ID setter changes it.
        /// </summary>
        protected bool isUpdateTimer = false;
        public eRsFarmState FarmState = eRsFarmState.None;
        public DateTime StartTime = RsTimeSystem.MinValue;
        public DateTime CompleteTime = RsTimeSystem.MinValue;
        public bool IsAmpouleReady = false;

        public static long Debug_Farm_Count = 0;
        /// <summary>
        /// None is an alias of Ready, so the two compare equal and the enum has seven distinct
        /// values.
        /// </summary>
        public enum eStatus
        {
            Ready = 0,          //대기중
            None = Ready,
            StartByClient,      //클라이언트에서 시작했다. (서버수신까지 블락한다)
            Produce1,           //생산단계 1
            Produce2,           //생산단계 2
            Complete,           //생산완료
            HarvestByClientStart,  //클라이언트에서 수확을 시작한다.
            HarvestByClientEnd,    //클라이언트에서 모든 수확이 완료 되었다.
        }

        private eStatus mStatus = eStatus.Ready;
        /// <summary>
        /// Each display value lives in a Property object that is exposed beside a plain accessor,
        /// and both paths read and write that same object.
        /// </summary>
        private readonly PropertyInt _privateFarm_IDProperty = new PropertyInt();

        public PropertyInt Farm_IDProperty
        {
            get { return _privateFarm_IDProperty; }
        }

        public int Farm_ID
        {
            get { return Farm_IDProperty.GetValue(); }
            set
            {
                Farm_IDProperty.SetValue(value);
                // Assigning Farm_ID also switches timer updates. A positive id enables
                // UpdateTimer, while zero or a negative id disables it; Clear and ResetFarmData
                // stop ticking this way by assigning 0.
                isUpdateTimer = value > 0 ? true : false;
            }
        } // DBC_FarmData

        private readonly PropertyFloat _privateGrowthDivideSecondsProperty = new PropertyFloat();

        public PropertyFloat GrowthDivideSecondsProperty
        {
            get { return _privateGrowthDivideSecondsProperty; }
        }

        public float GrowthDivideSeconds
        {
            get { return GrowthDivideSecondsProperty.GetValue(); }
            set { GrowthDivideSecondsProperty.SetValue(value); }
        }

        private readonly PropertyFloat _privateGrowthTotalSecondsProperty = new PropertyFloat();

        public PropertyFloat GrowthTotalSecondsProperty
        {
            get { return _privateGrowthTotalSecondsProperty; }
        }

        public float GrowthTotalSeconds
        {
            get { return GrowthTotalSecondsProperty.GetValue(); }
            set { GrowthTotalSecondsProperty.SetValue(value); }
        }

        private readonly PropertyString _privateFarmNameProperty = new PropertyString();

        public PropertyString FarmNameProperty
        {
            get { return _privateFarmNameProperty; }
        }

        public string FarmName
        {
            get { return FarmNameProperty.GetValue(); }
            set { FarmNameProperty.SetValue(value); }
        }

        private readonly PropertyString _privateFarmIconNameProperty = new PropertyString();

        public PropertyString FarmIconNameProperty
        {
            get { return _privateFarmIconNameProperty; }
        }

        public string FarmIconName
        {
            get { return FarmIconNameProperty.GetValue(); }
            set { FarmIconNameProperty.SetValue(value); }
        }

        private readonly PropertyInt _privateRewardUserExpProperty = new PropertyInt();

        public PropertyInt RewardUserExpProperty
        {
            get { return _privateRewardUserExpProperty; }
        }

        public int RewardUserExp
        {
            get { return RewardUserExpProperty.GetValue(); }
            set { RewardUserExpProperty.SetValue(value); }
        }

        private readonly PropertySafeBool _privateIsPassProperty = new PropertySafeBool();

        public PropertySafeBool IsPassProperty
        {
            get { return _privateIsPassProperty; }
        }

        public bool IsPass
        {
            get { return IsPassProperty.GetValue(); }
            set { IsPassProperty.SetValue(value); }
        }

        private readonly PropertyString _privatePassIconNameProperty = new PropertyString();

        public PropertyString PassIconNameProperty
        {
            get { return _privatePassIconNameProperty; }
        }

        public string PassIconName
        {
            get { return PassIconNameProperty.GetValue(); }
            set { PassIconNameProperty.SetValue(value); }
        }

        private readonly PropertyString _privatePassValueTextProperty = new PropertyString();

        public PropertyString PassValueTextProperty
        {
            get { return _privatePassValueTextProperty; }
        }

        public string PassValueText
        {
            // Reading the text first refreshes the pass price. At most once per frame this can
            // also change CurrentPassValue, unless the price was already computed this frame.
            get
            {
                UpdatePassValue(false);
                return PassValueTextProperty.GetValue();
            }
            set { PassValueTextProperty.SetValue(value); }
        }

        private readonly PropertyInt _privateCurrentPassValueProperty = new PropertyInt();

        public PropertyInt CurrentPassValueProperty
        {
            get { return _privateCurrentPassValueProperty; }
        }

        public int CurrentPassValue
        {
            // Shares the per-frame refresh with PassValueText, so reading both in one frame
            // computes the price once.
            get
            {
                UpdatePassValue(false);
                return CurrentPassValueProperty.GetValue();
            }
            set { CurrentPassValueProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsAmpouleItemProperty = new PropertyBool();

        public PropertyBool IsAmpouleItemProperty
        {
            get { return _privateIsAmpouleItemProperty; }
        }

        public bool IsAmpouleItem
        {
            get { return IsAmpouleItemProperty.GetValue(); }
            set { IsAmpouleItemProperty.SetValue(value); }
        }

        private readonly PropertySafeInt _privateAmpouleItem_IDProperty = new PropertySafeInt();

        public PropertySafeInt AmpouleItem_IDProperty
        {
            get { return _privateAmpouleItem_IDProperty; }
        }

        public int AmpouleItem_ID
        {
            get { return AmpouleItem_IDProperty.GetValue(); }
            set { AmpouleItem_IDProperty.SetValue(value); }
        }

        private readonly PropertyString _privateAmpouleItemNameProperty = new PropertyString();

        public PropertyString AmpouleItemNameProperty
        {
            get { return _privateAmpouleItemNameProperty; }
        }

        public string AmpouleItemName
        {
            get { return AmpouleItemNameProperty.GetValue(); }
            set { AmpouleItemNameProperty.SetValue(value); }
        }

        private readonly PropertyString _privateAmpouleItemDescProperty = new PropertyString();

        public PropertyString AmpouleItemDescProperty
        {
            get { return _privateAmpouleItemDescProperty; }
        }

        public string AmpouleItemDesc
        {
            get { return AmpouleItemDescProperty.GetValue(); }
            set { AmpouleItemDescProperty.SetValue(value); }
        }

        private readonly PropertyString _privateAmpouleItemValueProperty = new PropertyString();

        public PropertyString AmpouleItemValueProperty
        {
            get { return _privateAmpouleItemValueProperty; }
        }

        public string AmpouleItemValue
        {
            get { return AmpouleItemValueProperty.GetValue(); }
            set { AmpouleItemValueProperty.SetValue(value); }
        }

        private SafeInt m_RemainHarvestCount = new SafeInt();

        // 남은 Harvest Count, 1 보다 크면 수확시작부터 수확 1
        public int RemainHarvestCount
        {
            get { return m_RemainHarvestCount.Get(); }
            set { m_RemainHarvestCount.Set(value); }
        }

        private readonly PropertyBool _privateIsAmpouleItemValueProperty = new PropertyBool();

        public PropertyBool IsAmpouleItemValueProperty
        {
            get { return _privateIsAmpouleItemValueProperty; }
        }

        public bool IsAmpouleItemValue
        {
            get { return IsAmpouleItemValueProperty.GetValue(); }
            set { IsAmpouleItemValueProperty.SetValue(value); }
        }

        public eStatus CurrentStatus
        {
            get { return mStatus; }
            set
            {
                //수확 완료 상태인지 확인한다.
                if (mStatus == eStatus.HarvestByClientStart)
                {
                    // Once harvesting has begun, the only accepted change is to
                    // HarvestByClientEnd, and every other value, including Ready from Clear, is
                    // dropped. This move skips the flag refresh and OnStatusChanged, so listeners
                    // are not told of it and the StatusIs flags keep their previous values.
                    if (value == eStatus.HarvestByClientEnd)
                    {
                        mStatus = eStatus.HarvestByClientEnd;
                    }
                    return;
                }

                // Every other assignment refreshes the flags and fires the callback, even when the
                // value is unchanged. A single UpdateStatus pass can therefore fire
                // OnStatusChanged twice, for example Produce2 followed by Complete.
                eStatus prevStatus = mStatus;
                mStatus = value;

                // Only four flags exist. For StartByClient, HarvestByClientStart and
                // HarvestByClientEnd, all four become false.
                StatusIsReady = mStatus == eStatus.Ready;
                StatusIsProduce1 = mStatus == eStatus.Produce1;
                StatusIsProduce2 = mStatus == eStatus.Produce2;
                StatusIsComplete = mStatus == eStatus.Complete;


                if (OnStatusChanged != null)
                {
                    OnStatusChanged(prevStatus, mStatus);
                }
            }
        }

        private readonly PropertyBool _privateStatusIsReadyProperty = new PropertyBool();

        public PropertyBool StatusIsReadyProperty
        {
            get { return _privateStatusIsReadyProperty; }
        }

        public bool StatusIsReady
        {
            get { return StatusIsReadyProperty.GetValue(); }
            set { StatusIsReadyProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateStatusIsProduce1Property = new PropertyBool();

        public PropertyBool StatusIsProduce1Property
        {
            get { return _privateStatusIsProduce1Property; }
        }

        public bool StatusIsProduce1
        {
            get { return StatusIsProduce1Property.GetValue(); }
            set { StatusIsProduce1Property.SetValue(value); }
        }

        private readonly PropertyBool _privateStatusIsProduce2Property = new PropertyBool();

        public PropertyBool StatusIsProduce2Property
        {
            get { return _privateStatusIsProduce2Property; }
        }

        public bool StatusIsProduce2
        {
            get { return StatusIsProduce2Property.GetValue(); }
            set { StatusIsProduce2Property.SetValue(value); }
        }

        private readonly PropertyBool _privateStatusIsCompleteProperty = new PropertyBool();

        public PropertyBool StatusIsCompleteProperty
        {
            get { return _privateStatusIsCompleteProperty; }
        }

        public bool StatusIsComplete
        {
            get { return StatusIsCompleteProperty.GetValue(); }
            set { StatusIsCompleteProperty.SetValue(value); }
        }

        private UserFarmData mUserFarmData;

        public UserFarmData userFarmData
        {
            get { return mUserFarmData; }
        }

        private DBC_FarmData mDbcFarmData = null;
        public DBC_FarmData FarmData
        {
            get {
                // The table row is looked up lazily and cached. It is fetched again whenever
                // Farm_ID no longer matches the cached row's FarmId, for example after Farm_ID
                // changes from 3 to 8. A zero or negative id yields null.
                if (mDbcFarmData == null || mDbcFarmData.FarmId != Farm_ID)
                {
                    if (Farm_ID > 0)
                    {
                        mDbcFarmData = DBC_FarmData.GetData(Farm_ID, true);
                    }
                    else
                    {
                        mDbcFarmData = null;
                    }
                }
                return mDbcFarmData;
            }
        } // DBC_FarmData

        /// <summary>
        /// Each dictionary maps an item id to its total amount. Repeated ids in the source lists
        /// are summed into one entry.
        /// </summary>
        public Dictionary<int, int> BaseItemDic = new Dictionary<int, int>();
        public Dictionary<int, int> RareItemDic = new Dictionary<int, int>();
        public Dictionary<int, int> QuestItemDic = new Dictionary<int, int>();

        private DBC_ItemData mDbcAmpouleItemData = null;
        public DBC_ItemData dbcAmpouleItemData
        {
            get
            {
                // The ampoule item row is cached the same way as FarmData: it is looked up again
                // when AmpouleItem_ID differs from the cached ItemId, and it is null when the id
                // is zero or negative.
                if (mDbcAmpouleItemData == null || mDbcAmpouleItemData.ItemId != AmpouleItem_ID)
                {
                    if (AmpouleItem_ID > 0)
                    {
                        mDbcAmpouleItemData = DBC_ItemData.GetData(AmpouleItem_ID, true);
                    }
                    else
                    {
                        mDbcAmpouleItemData = null;
                    }
                }
                return mDbcAmpouleItemData;
            }
        } // DBC_ItemData

        public bool IsPayFree = false;

        public virtual object Clone()
        {
            // Builds a fresh CDFarm and fills it from this one. The dictionaries are then replaced
            // on the clone with the results of DeepCopyDictionary.
            CDFarm cloneData = new CDFarm();
            RsNetFunction.CopyTo(cloneData, this);


            cloneData.BaseItemDic = RsNetFunction.DeepCopyDictionary(BaseItemDic);
            cloneData.RareItemDic = RsNetFunction.DeepCopyDictionary(RareItemDic);
            cloneData.QuestItemDic = RsNetFunction.DeepCopyDictionary(QuestItemDic);

            return cloneData;
        }

        public virtual void CopyTo(object destObject)
        {
            // Copies this farm onto destObject, which must be a CDFarm for the cast to yield a
            // target. The dictionary fields on the target are reassigned as in Clone.
            CDFarm cloneData = destObject as CDFarm;
            RsNetFunction.CopyTo(cloneData, this);


            cloneData.BaseItemDic = RsNetFunction.DeepCopyDictionary(BaseItemDic);
            cloneData.RareItemDic = RsNetFunction.DeepCopyDictionary(RareItemDic);
            cloneData.QuestItemDic = RsNetFunction.DeepCopyDictionary(QuestItemDic);
        }

        public void Clear()
        {
            // Setting Farm_ID to 0 also turns off isUpdateTimer. If a harvest has started, the
            // setter ignores the Ready assignment below, so CurrentStatus keeps
            // HarvestByClientStart.
            Farm_ID = 0;
            AmpouleItem_ID = 0;
            IsAmpouleItem = false;
            CurrentStatus = eStatus.Ready;
        }

        public void SetByOther(CDFarm other)
        {
            // After the field copy, OnStatusChanged is set to null, so this object keeps no
            // listeners, and the status changes made by the refresh below call no callback.
            RsNetFunction.CopyTo(this, other);

            //델리게이트는 초기화
            OnStatusChanged = null;

            UpdateInfo();
            UpdatePassValue(true); //SetByDB 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
            UpdateStatus(); //SetByDB 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
        }

        public void SetByDB(RsDBFarm dbFarm)
        {
            // These flags are reset before the copy so that values from a previous record do not
            // carry over unless the copied record sets them.
            IsPause = false;
            IsPayFree = false;
            IsAmpouleReady = false;
            RsNetFunction.CopyTo(this, dbFarm);

            // The dictionaries may be null after the copy, so each one is recreated before use.
            if (BaseItemDic == null)
            {
                BaseItemDic = new Dictionary<int, int>();
            }
            if (RareItemDic == null)
            {
                RareItemDic = new Dictionary<int, int>();
            }
			if (QuestItemDic == null)
			{
				QuestItemDic = new Dictionary<int, int>();
			}

            // Rebuilds the base rewards from the farm row, pairing ids and values by position up
            // to the shorter array. For example, ids [5,5,7] with values [2,3] give {5:5}, and id
            // 7 is skipped.
            BaseItemDic.Clear();
			DBC_FarmData dbc = FarmData;
			if (dbc != null)
			{
				for (int i = 0; i < dbc.GetItemIdArray.Length; ++i)
				{
					if (i < dbc.GetItemValueArray.Length)
					{
						int value = 0;
                        BaseItemDic.TryGetValue(dbc.GetItemIdArray[i], out value);
                        BaseItemDic[dbc.GetItemIdArray[i]] = value + dbc.GetItemValueArray[i];
					}
				}
			}

			// Status is reset to Ready here and then recomputed by UpdateStatus at the end, using
			// the timer state set up in between.
			CurrentStatus = eStatus.Ready;
            if (Farm_ID > 0 && FarmData != null)
            {
                GrowthTotalSeconds = FarmData.GrowthTime;
                GrowthDivideSeconds = FarmData.GrowthDivideTime;
                // RemainSeconds starts at the full growth time. If there is no ObjectManager, or
                // its IgnoreTimer is set, InitTimer is not called and this full value remains.
                RemainSeconds = GrowthTotalSeconds;
                if (ObjectManager.instance != null && !ObjectManager.instance.IgnoreTimer)
                {
                    // Unlike the UserFarmData overload, this one passes the record's own remaining
                    // seconds along with CompleteTime to InitTimer.
                    InitTimer(RsNetwork.PacketRecvServerTime, CompleteTime, dbFarm.RemainSeconds);
                }
            }

            UpdateInfo();
            UpdatePassValue(true); //SetByDB 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
            UpdateStatus(); //SetByDB 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
        }

        /// <summary>
        /// Fills the farm from a UserFarmData record and keeps that record for ResetFarmData. Seed
        /// and harvest times arrive as Unix timestamps and are converted to StartTime and
        /// CompleteTime.
        /// </summary>
        public void SetByDB(UserFarmData fieldObjectVO)
        {
            IsPause = false;
            IsPayFree = false;
            IsAmpouleReady = false;
            mUserFarmData = fieldObjectVO;

            Farm_ID = fieldObjectVO.farmingDataId;
            StartTime = RsUtil.UnixTimeStampToDateTime(fieldObjectVO.seedTime);
            CompleteTime = RsUtil.UnixTimeStampToDateTime(fieldObjectVO.harvestTime);
            AmpouleItem_ID = fieldObjectVO.ampouleItemId;

            if (BaseItemDic == null)
            {
                BaseItemDic = new Dictionary<int, int>();
            }
            if (RareItemDic == null)
            {
                RareItemDic = new Dictionary<int, int>();
            }
            if (QuestItemDic == null)
            {
                QuestItemDic = new Dictionary<int, int>();
            }

            BaseItemDic.Clear();
            DBC_FarmData dbc = FarmData;
            if (dbc != null)
            {
                for (int i = 0; i < dbc.GetItemIdArray.Length; ++i)
                {
                    if (i < dbc.GetItemValueArray.Length)
                    {
                        int value = 0;
                        BaseItemDic.TryGetValue(dbc.GetItemIdArray[i], out value);
                        // The buff amount is added once per id/value pair, not once per item. For
                        // example, ids [5,5] with values [2,3] and buffedFarmAmount 1 give 5 →
                        // (2+1)+(3+1) = 7.
                        BaseItemDic[dbc.GetItemIdArray[i]] = value + dbc.GetItemValueArray[i] + fieldObjectVO.buffedFarmAmount;
                    }
                }
                // The reward experience is the row's UserExp plus both bonuses. Without a farm
                // row, only the two bonuses count.
                RewardUserExp = dbc.UserExp + fieldObjectVO.buffedFarmExp + fieldObjectVO.ampouleEffectExp;
            }
			else
			{
				RewardUserExp = fieldObjectVO.buffedFarmExp + fieldObjectVO.ampouleEffectExp;
			}

            RareItemDic.Clear();
            if (fieldObjectVO.gachaRareItemIdList != null && fieldObjectVO.gachaRareItemAmountList != null)
            {
                // index always equals i, so ids and amounts pair by position. Ids beyond the
                // amount list's length are skipped without adding an entry.
                int index = 0;
                for (int i = 0; i < fieldObjectVO.gachaRareItemIdList.Count; ++i)
                {
                    int ItemId = fieldObjectVO.gachaRareItemIdList[i];
                    if (index < fieldObjectVO.gachaRareItemAmountList.Count)
                    {
                        int ItemCount = 0;
                        RareItemDic.TryGetValue(ItemId, out ItemCount);
						RareItemDic[ItemId] = ItemCount + fieldObjectVO.gachaRareItemAmountList[index];
                    }
                    ++index;
                }
            }
            QuestItemDic.Clear();
            if (fieldObjectVO.questItemIdList != null && fieldObjectVO.questItemAmountList != null)
            {
                int index = 0;
                for (int i = 0; i < fieldObjectVO.questItemIdList.Count; ++i)
                {
                    int ItemId = fieldObjectVO.questItemIdList[i];
                    if (index < fieldObjectVO.questItemAmountList.Count)
                    {
                        int ItemCount = 0;
                        QuestItemDic.TryGetValue(ItemId, out ItemCount);
                        QuestItemDic[ItemId] = ItemCount + fieldObjectVO.questItemAmountList[index];
                    }
                    ++index;
                }
            }

            // FarmState becomes Producing only when the id is positive and a farm row exists;
            // otherwise it stays None, and UpdateStatus maps None to Ready.
            FarmState = eRsFarmState.None;
            CurrentStatus = eStatus.Ready;
            if (Farm_ID > 0 && FarmData != null)
            {
                FarmState = eRsFarmState.Producing;
                GrowthTotalSeconds = FarmData.GrowthTime;
                GrowthDivideSeconds = FarmData.GrowthDivideTime;
                RemainSeconds = GrowthTotalSeconds;
                if (ObjectManager.instance != null && !ObjectManager.instance.IgnoreTimer)
                {
                    // Here InitTimer gets only the server receive time and CompleteTime, with no
                    // separate remaining-seconds value.
                    InitTimer(RsNetwork.PacketRecvServerTime, CompleteTime);
                }
            }

            UpdateInfo();
            UpdatePassValue(true); //SetByDB 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
            UpdateStatus(); //SetByDB 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
        }

        /// <summary>
        /// Requires mUserFarmData, which only SetByDB(UserFarmData) assigns. The method zeroes the
        /// stored record's id, times and ampoule id, then applies them the same way that overload
        /// does and clears all three dictionaries.
        /// </summary>
        public void ResetFarmData()
        {
            mUserFarmData.seedTime = 0;
            mUserFarmData.harvestTime = 0;
            mUserFarmData.farmingDataId = 0;
            mUserFarmData.ampouleItemId = 0;
            IsPause = false;
            IsPayFree = false;
            IsAmpouleReady = false;

            Farm_ID = mUserFarmData.farmingDataId;
            StartTime = RsUtil.UnixTimeStampToDateTime(mUserFarmData.seedTime);
            CompleteTime = RsUtil.UnixTimeStampToDateTime(mUserFarmData.harvestTime);
            AmpouleItem_ID = mUserFarmData.ampouleItemId;

            if (BaseItemDic != null)
            {
                BaseItemDic.Clear();
            }
            if (RareItemDic != null)
            {
                RareItemDic.Clear();
            }
            if (QuestItemDic != null)
            {
                QuestItemDic.Clear();
            }

            FarmState = eRsFarmState.None;

            // Farm_ID is now 0, so UpdateInfo blanks the farm display and UpdateStatus returns
            // immediately, leaving CurrentStatus as it was.
            UpdateInfo();
            UpdatePassValue(true);
            UpdateStatus();
        }

        /// <summary>
        /// Writes back only the farm id and the two times as Unix timestamps. The ref parameter
        /// lets a struct argument receive the changes, and the record's other fields are left
        /// unchanged.
        /// </summary>
        public void ApplyToVO(ref UserFieldObject fieldObjectVO)
        {
            fieldObjectVO.farmingDataId = Farm_ID;
            fieldObjectVO.seedTime = RsUtil.DateTimeToUnixTimeStamp(StartTime);
            fieldObjectVO.harvestTime = RsUtil.DateTimeToUnixTimeStamp(CompleteTime);
    }

        /// <summary>
        /// Runs the base tick only while isUpdateTimer is on, and calls UpdateStatus when a tick
        /// changes either of two conditions.
        /// </summary>
        public override void UpdateTimer()
        {
            if (isUpdateTimer == false)
            {
                return;
            }

            // Threshold of remaining seconds between the two growth stages. For example, total 600
            // and divide 200 give 400; the subtraction is clamped at 0.
            float prevDivideTotalSeconds = Mathf.Max(0, GrowthTotalSeconds - GrowthDivideSeconds);
            bool wasProduce1 = (GrowthDivideSeconds > 0 && RemainSeconds < prevDivideTotalSeconds);
            // This is true while any time remains. A change in it across the tick, in either
            // direction, triggers a status refresh.
            bool wasComplete = (RemainSeconds != 0);
            base.UpdateTimer();
            bool isProduce1 = (GrowthDivideSeconds > 0 && RemainSeconds < prevDivideTotalSeconds);
            bool isComplete = (RemainSeconds != 0);

            //Ready 상태에서 StartByClient 로 넘어가는 경우에는 타이머 없이 넘어가므로, 상태 체크.
            if(wasProduce1 != isProduce1)
            {
                UpdateStatus();
            }

            //StartByClient 에서 제작 완료가 된 경우나, 시간이을 강제 조작한 경우 체크
            if (wasComplete != isComplete)
            {
                UpdateStatus();
            }
        }

        public void UpdatePassValue(bool bForce = false)
        {
            // Computes at most once per frame unless bForce is set; the SetBy methods,
            // ResetFarmData and InitFarmingByTutorial all pass true.
            if (mPassValueFrame != Time.frameCount || bForce == true)
            {
                UpdateTimeText();

                if (IsPayFree == true)
                {
                    // In pay-free mode the text shows the free label and the price is 0, and the
                    // frame cache is not stored.
                    PassValueText = RsString.Get(Ref_GameString.Farming_Pass_Free);
                    CurrentPassValue = 0;
                }
                else
                {
                    DBC_FarmData data = FarmData;
                    if (data != null)
                    {
                        if (GrowthTotalSeconds > 0)
                        {
                            mPassValueFrame = Time.frameCount;
                            int value = 0;
                            if (data.PassPriceValue > 0 && RemainSeconds > 0)
                            {
                                // The price shrinks in proportion to the time left and is rounded
                                // up. For example, PassPriceValue 30 with 250 of 600 seconds left
                                // gives 12.5, so the price is 13.
                                value = Mathf.CeilToInt(data.PassPriceValue * RemainSeconds / GrowthTotalSeconds);
                            }
                            // A zero result, from no time left or no price, is raised to 1, so a
                            // non-free pass always costs at least 1.
                            if (value <= 0)
                            {
                                PassValueText = "1";
                                value = 1;
                            }
                            else
                            {
                                PassValueText = string.Format("{0}", value);
                            }
                            CurrentPassValue = value;
                        }
                        else
                        {
                            // With no growth time, the text is cleared but CurrentPassValue keeps
                            // its previous value.
                            PassValueText = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the names, icons and ampoule texts from the farm and item table rows.
        /// </summary>
        private void UpdateInfo()
        {
            DBC_FarmData data = FarmData;
            if (data != null)
            {
                DBC_PriceType dbcType = DBC_PriceType.GetData((int)data.PassPriceType, true);
                FarmIconName = data.IconId;
                FarmName = data.Name;
                // IsPass is true whenever a farm row exists, even if the price type row is missing
                // and the pass icon ends up empty.
                IsPass = true;
                if (dbcType != null)
                {
                    PassIconName = dbcType.SmallIcon;
                }
                else
                {
                    PassIconName = string.Empty;
                }
            }
            else
            {
                FarmIconName = string.Empty;
                FarmName = string.Empty;
                IsPass = false;
                PassIconName = string.Empty;
                PassValueText = string.Empty;
            }


			// Only the first buff description and its value are used. If the buff or format lookup
			// returns null, IsAmpouleItem and the name are updated but the description and value
			// keep whatever they held before.
			if (dbcAmpouleItemData != null)
			{
                IsAmpouleItem = true;
				AmpouleItemName = dbcAmpouleItemData.Name;
                if (dbcAmpouleItemData.BuffDescArray.Length > 0 && dbcAmpouleItemData.BuffDescValueArray.Length > 0)
                {
                    Ref_BuffDesc descType = dbcAmpouleItemData.BuffDescArray[0];
                    int value = dbcAmpouleItemData.BuffDescValueArray[0];
                    DBC_BuffDesc buffDescData = DBC_BuffDesc.GetData((int)descType, true);
                    if (buffDescData != null)
                    {
                        DBC_ValueFormatType valueType = DBC_ValueFormatType.GetData((int)buffDescData.ValueFormat, true);
                        if (valueType != null)
                        {
                            // Either the formatted value is placed inside the tooltip text, or the
                            // tooltip is shown as is and the value goes to a separate field. The
                            // separate value is flagged visible only when it is positive.
                            if (buffDescData.ValueInDesc)
                            {
                                AmpouleItemDesc = string.Format(buffDescData.ToolTipDesc, RsUtil.GetBuffValueFormat(valueType, value));
                                AmpouleItemValue = string.Empty;
                                IsAmpouleItemValue = false;
                            }
                            else
                            {
                                AmpouleItemDesc = buffDescData.ToolTipDesc;
                                AmpouleItemValue = RsUtil.GetBuffValueFormat(valueType, value);
                                IsAmpouleItemValue = value > 0;
                            }
                        }
                    }
                }
			}
			else
			{
                IsAmpouleItem = false;
                AmpouleItemName = string.Empty;
				AmpouleItemDesc = string.Empty;
				AmpouleItemValue = string.Empty;
                IsAmpouleItemValue = false;
            }
        }

        /// <summary>
        /// Derives the status from FarmState and the remaining time. It does nothing for a
        /// non-positive Farm_ID.
        /// </summary>
        private void UpdateStatus()
        {
                if (Farm_ID <= 0)
                {
                    return;
                }

                // A client-started production or harvest is left untouched, so these statuses are
                // changed only by direct assignment.
                if (CurrentStatus != eStatus.StartByClient && CurrentStatus != eStatus.HarvestByClientStart)
                {
                    if (FarmState == eRsFarmState.None)
                    {
                        CurrentStatus = eStatus.Ready;
                    }
                    else if (FarmState == eRsFarmState.Producing)
                    {
                        // With total 600 and divide 200, the threshold is 400. Then 500 seconds
                        // left gives Produce1, 300 gives Produce2, and with no divide time any
                        // remaining time gives Produce1.
                        float prevDivideTotalSeconds = Mathf.Max(0, GrowthTotalSeconds - GrowthDivideSeconds);
                        if (GrowthDivideSeconds > 0)
                        {
                            if (RemainSeconds > prevDivideTotalSeconds)
                            {
                                CurrentStatus = eStatus.Produce1;
                            }
                            else
                            {
                                CurrentStatus = eStatus.Produce2;
                            }
                        }
                        else
                        {
                            CurrentStatus = eStatus.Produce1;
                        }

                        // Reaching zero overrides the stage chosen above. Because Produce1 or
                        // Produce2 was already assigned, the callback fires twice in this pass.
                        if (RemainSeconds <= 0)
                        {
                            CurrentStatus = eStatus.Complete;
                        }
                    }
                    else
                    {
                        // Any FarmState other than None or Producing counts as finished.
                        CurrentStatus = eStatus.Complete;
                    }
                }
        }

        protected override void OnCompleteTimer()
        {
            // The base completion runs first, so the remaining time it leaves is what UpdateStatus
            // reads.
            base.OnCompleteTimer();
            UpdateStatus(); //OnCompleteTimer 에서 이벤트발생 될 수 있으므로, 위에 호출되어야 한다.
        }

        /// <summary>
        /// Starts a farm locally from a table row without a server record, optionally paused or
        /// pass-free. Returns false and changes nothing when the row is null.
        /// </summary>
        public bool InitFarmingByTutorial(DBC_FarmData dbcFarmData, bool isPause = false, bool isPayFree = false)
        {
            if (dbcFarmData == null)
            {
                return false;
            }

            // Produce1 is assigned before Farm_ID changes, so the callback sees the new status
            // while the old id is still set. During a harvest this assignment is ignored.
            CurrentStatus = CDFarm.eStatus.Produce1;
            Farm_ID = dbcFarmData.FarmId;
            FarmState = eRsFarmState.Producing;
            StartTime = RsTimeSystem.UtcNow;
            IsPause = isPause;
            IsPayFree = isPayFree;
            // This local hides the property of the same name, so the properties are assigned
            // explicitly through this.
            int GrowthTotalSeconds = Mathf.Max(0, dbcFarmData.GrowthTime);
            this.GrowthTotalSeconds = GrowthTotalSeconds;
            this.GrowthDivideSeconds = dbcFarmData.GrowthDivideTime;
            // CompleteTime is StartTime plus the clamped growth time. For example, GrowthTime 600
            // finishes ten minutes after the start.
            CompleteTime = StartTime + new TimeSpan(0, 0, GrowthTotalSeconds);

            BaseItemDic.Clear();
            if (dbcFarmData != null)
            {
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; ++i)
                {
                    if (i < dbcFarmData.GetItemValueArray.Length)
                    {
                        int value = 0;
                        BaseItemDic.TryGetValue(dbcFarmData.GetItemIdArray[i], out value);
                        BaseItemDic[dbcFarmData.GetItemIdArray[i]] = value + dbcFarmData.GetItemValueArray[i];
                    }
                }
            }

            // The timer is started from the total seconds alone, not from CompleteTime.
            InitTimer(GrowthTotalSeconds);
            UpdateInfo();
            UpdatePassValue(true);
            UpdateStatus();

            return true;
        }
    }
}
