/*
 * Holds the data for the level-up result window in one lazily created shared instance: level,
 * reward, total, and the KakaoTalk share button state with its reward icon. The Show methods hand
 * a level-up record to RsUIMode.WindowLevelUpResult. They then either show the window at once or
 * queue it behind the end of the crafting result screen. The list overloads use only the last
 * record. The Set methods fill individual fields from the user's level, a reward or the item
 * table.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    public class CDLevelUpResult : Context
    {
        /// <summary>
        /// Backing field for Get; it is created on first access and shared afterwards.
        /// </summary>
        private static CDLevelUpResult m_instance = null;
        private readonly PropertySafeInt _privateLevelValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateRewardValueProperty = new PropertySafeInt();
        /// <summary>
        /// Unlike the other fields, this one has no property object, so only the TotalValue
        /// accessor exposes it.
        /// </summary>
        private SafeInt64 m_TotalValue = new SafeInt64();
        private readonly PropertyBool _privateIsBtnShareProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowKakaoShareProperty = new PropertyBool();
        private readonly PropertyInt _privateFeedKakaoShareRewardAmountProperty = new PropertyInt();
        private readonly Property<Type_AtlasType> _privateFeedKakaoShareIconAtlasProperty = new Property<Type_AtlasType>();
        private readonly PropertyString _privateFeedKakaoShareIconIdProperty = new PropertyString();
        /// <summary>
        /// Returns the one shared instance, building it on first read; nothing in this class ever
        /// resets it.
        /// </summary>
        public static CDLevelUpResult Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDLevelUpResult();
                }
                return m_instance;
            }
        }

        #region PropertyDefine
        /// <summary>
        /// Exposes the property object itself; LevelValue reads and writes the value inside it.
        /// </summary>
        public PropertySafeInt LevelValueProperty
        {
            get
            {
                return _privateLevelValueProperty;
                #line hidden
            }
        }

        public Int32 LevelValue
        {
            get
            {
                return LevelValueProperty.GetValue();
            }
            set
            {
                LevelValueProperty.SetValue(value);
            }

        }
        public PropertySafeInt RewardValueProperty
        {
            get
            {
                return _privateRewardValueProperty;
                #line hidden
            }
        }

        public Int32 RewardValue
        {
            get
            {
                return RewardValueProperty.GetValue();
            }
            set
            {
                RewardValueProperty.SetValue(value);
            }

        }

        public Int64 TotalValue
        {
            get
            {
                return m_TotalValue.Get();
            }
            set
            {
                m_TotalValue.Set(value);
            }

        }
        public PropertyBool IsBtnShareProperty
        {
            get
            {
                return _privateIsBtnShareProperty;
                #line hidden
            }
        }

        public Boolean IsBtnShare
        {
            get
            {
                return IsBtnShareProperty.GetValue();
            }
            set
            {
                IsBtnShareProperty.SetValue(value);
            }

        }
        public PropertyBool IsShowKakaoShareProperty
        {
            get
            {
                return _privateIsShowKakaoShareProperty;
                #line hidden
            }
        }

        /// <summary>
        /// Whether the KakaoTalk share part of the window is shown; nothing in this class sets it.
        /// </summary>
        public Boolean IsShowKakaoShare
        {
            get
            {
                return IsShowKakaoShareProperty.GetValue();
            }
            set
            {
                IsShowKakaoShareProperty.SetValue(value);
            }

        }
        public PropertyInt FeedKakaoShareRewardAmountProperty
        {
            get
            {
                return _privateFeedKakaoShareRewardAmountProperty;
                #line hidden
            }
        }

        public Int32 FeedKakaoShareRewardAmount
        {
            get
            {
                return FeedKakaoShareRewardAmountProperty.GetValue();
            }
            set
            {
                FeedKakaoShareRewardAmountProperty.SetValue(value);
            }

        }

        /// <summary>
        /// The atlas and the icon id are set together by SetKakaoShareRewardInfo and identify the
        /// reward item's icon.
        /// </summary>
        public Property<Type_AtlasType> FeedKakaoShareIconAtlasProperty
        {
            get
            {
                return _privateFeedKakaoShareIconAtlasProperty;
                #line hidden
            }
        }

        public Type_AtlasType FeedKakaoShareIconAtlas
        {
            get
            {
                return FeedKakaoShareIconAtlasProperty.GetValue();
            }
            set
            {
                FeedKakaoShareIconAtlasProperty.SetValue(value);
            }

        }
        public PropertyString FeedKakaoShareIconIdProperty
        {
            get
            {
                return _privateFeedKakaoShareIconIdProperty;
                #line hidden
            }
        }

        public String FeedKakaoShareIconId
        {
            get
            {
                return FeedKakaoShareIconIdProperty.GetValue();
            }
            set
            {
                FeedKakaoShareIconIdProperty.SetValue(value);
            }

        }







        #endregion

        public void InitLevelUpResult()
        {
        }

        // 범용 서버 강제 업데이트 방식 변경으로 인해 클라이언트 레벨업 처리 방식 변경
        public void ShowWindowByCraftingResult_Client(ResLevelUpInfo LevelUpInfo)
        {
            // 보상을 얻을 시에...
            RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(LevelUpInfo);
            // The list holds a wait for the Craft_Result mode to end, followed by the window's
            // show routine. It is handed to RsTask as its next list rather than run now.
            List<RsTask_Base> WaitForEndingModeTasks = new List<RsTask_Base>();
            //Task1

            WaitForEndingModeTasks.Add(new RsTask_WaitEndMode(eRsUIMode.Craft_Result));

            //Task2
            WaitForEndingModeTasks.Add(new RsTask_Enumerator(RsUIMode.WindowLevelUpResult.Task_ShowLevelUpResultWindow()));

            RsTask.Get.AddTaskAtNextList(WaitForEndingModeTasks);
        }

        // 범용 서버 강제 업데이트 방식 변경으로 인해 클라이언트 레벨업 처리 방식 변경
        public void ShowWindowByCraftingResult_Valrinor(List<Network.LevelUpInfo> levelUpInfos)
        {
            if (levelUpInfos.Count > 0)
            {
                // With several level-ups in one result, only the last entry is shown; an empty
                // list queues nothing.
                RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(levelUpInfos[levelUpInfos.Count - 1]);
                List<RsTask_Base> WaitForEndingModeTasks = new List<RsTask_Base>();
                //Task1

                WaitForEndingModeTasks.Add(new RsTask_WaitEndMode(eRsUIMode.Craft_Result));

                //Task2
                WaitForEndingModeTasks.Add(new RsTask_Enumerator(RsUIMode.WindowLevelUpResult.Task_ShowLevelUpResultWindow()));

                RsTask.Get.AddTaskAtNextList(WaitForEndingModeTasks);
            }
        }

        // 범용 서버 강제 업데이트 방식 변경으로 인해 클라이언트 레벨업 처리 방식 변경
        public void ShowWindowByRequestAccept_Client(ResLevelUpInfo LevelUpInfo)
        {
            // 받기 선물함에서 : 선물 수락시에...
            RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(LevelUpInfo);
            // Shown at once with no queued wait, unlike the crafting path.
            RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
        }

        // 범용 서버 강제 업데이트 방식 변경으로 인해 클라이언트 레벨업 처리 방식 변경
        public void ShowWindowByRequestAccept_Valrinor(List<LevelUpInfo> levelUpInfos)
        {
            // 받기 선물함에서 : 선물 수락시에...
            if (levelUpInfos.Count > 0)
            {
                // Shows the last entry immediately; an empty list shows nothing.
                RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(levelUpInfos[levelUpInfos.Count - 1]);
                RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
            }
        }

        // 범용 서버 강제 업데이트 방식 변경으로 인해 클라이언트 레벨업 처리 방식 변경
        public void ShowLevelUpInfo(ResLevelUpInfo LevelUpInfo)
        {
            // A null record, or one whose IsLevelUp is false, does nothing, so callers can pass
            // every response through this method.
            if (LevelUpInfo != null)
            {
                if (LevelUpInfo.IsLevelUp)
                {
                    RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(LevelUpInfo);
                    RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
                }
            }
        }

        // 범용 서버 강제 업데이트 방식 변경으로 인해 클라이언트 레벨업 처리 방식 변경
        public void ShowLevelUpInfo(List<LevelUpInfo> levelUpInfos)
        {
            // Null or empty lists are ignored; otherwise the last entry is shown, as in the other
            // list overloads.
            if (levelUpInfos != null)
            {
                if (levelUpInfos.Count > 0)
                {
                    RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(levelUpInfos[levelUpInfos.Count - 1]);
                    RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
                }
            }
        }

        /// <summary>
        /// Sets the reward amount directly; the Reward overload below filters by reward type first.
        /// </summary>
        public void SetLevelUpResultRewardValue(Int32 rewardValue)
        {
            RewardValue = rewardValue;
        }

        /// <summary>
        /// Only cash rewards set RewardValue, taken from statusValue; any other reward type leaves
        /// the previous value in place.
        /// </summary>
        public void SetLevelUpResultRewardValue(Reward reward)
        {
            if (reward.rewardType == Reward.REWARD_TYPE_CASH)
            {
                RewardValue = reward.statusValue;
            }
        }

        public void SetCurrentLevel()
        {
            // Reads the level from the global user's LevelInfo, so it reflects whatever that
            // context last computed.
            LevelValue = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        }

        /// <summary>
        /// The amount is written even when the item id has no table row. In that case the icon
        /// atlas and id keep their previous values, so an earlier item's icon can sit next to the
        /// new amount.
        /// </summary>
        public void SetKakaoShareRewardInfo(Int32 ItemId, Int32 ItemAmount)
        {
            // 보상 확인용 함수 일단.
            FeedKakaoShareRewardAmount = ItemAmount; 

            DBC_ItemData temp = DBC_ItemData.GetData(ItemId, true);

            if (temp != null)
            {
                FeedKakaoShareIconAtlas = temp.AtlasType;
                FeedKakaoShareIconId = temp.IconId;
            }
        }
    }
}
