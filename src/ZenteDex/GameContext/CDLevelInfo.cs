/*
 * Tracks the player's level and experience and derives progress-bar values from the level table.
 * Every SetByDB overload and AddUserExp ends in SettingInfo. SettingInfo turns cumulative
 * experience into a current value, a span and a remainder within the level, plus a max-level flag.
 * Level changes are reported to RsPlatformMgr. Each write of UserExp is also pushed to a HUD
 * context that is held only by a weak reference, so this object does not keep the HUD alive.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;


namespace ZenteDex.GameContext
{
    public class CDLevelInfo : Context
    {
        /// <summary>
        /// Weak so the HUD display can be collected while this context still exists; HudDisplay
        /// returns null once that has happened.
        /// </summary>
        protected WeakReference mWeakHudDisplay;

        private readonly PropertySafeInt _privateUserLevelProperty = new PropertySafeInt();
        private readonly PropertySafeInt64 _privateUserExpProperty = new PropertySafeInt64();
        private readonly PropertySafeInt64 _privateUserMaxExpProperty = new PropertySafeInt64();
        private readonly PropertyInt64 _privateUserExp_DisplayCurProperty = new PropertyInt64();
        private readonly PropertyInt64 _privateUserExp_DisplayMaxProperty = new PropertyInt64();
        private readonly PropertyInt64 _privateUserRemainExpProperty = new PropertyInt64();
        private readonly PropertyBool _privateIsMaxLevelProperty = new PropertyBool();

        #region PropertyDefine
        public PropertySafeInt UserLevelProperty
        {
            get
            {
                return _privateUserLevelProperty;
                #line hidden
            }
        }

        public Int32 UserLevel
        {
            get
            {
                return UserLevelProperty.GetValue();
            }
            set
            {
                UserLevelProperty.SetValue(value);
            }

        }
        public PropertySafeInt64 UserExpProperty
        {
            get
            {
                return _privateUserExpProperty;
                #line hidden
            }
        }

        public Int64 UserExp
        {
            get
            {
                return UserExpProperty.GetValue();
            }
            set
            {
                UserExpProperty.SetValue(value);

                // 강제로 업데이트 추가
                if (HudDisplay != null)
                {
                    // Pushes the new experience into the HUD's level info as well as the property.
                    // This is skipped when no HUD is set or it has been collected.
                    HudDisplay.LevelInfo.SetValue(value);
                }
            }

        }
        public PropertySafeInt64 UserMaxExpProperty
        {
            get
            {
                return _privateUserMaxExpProperty;
                #line hidden
            }
        }

        public Int64 UserMaxExp
        {
            get
            {
                return UserMaxExpProperty.GetValue();
            }
            set
            {
                UserMaxExpProperty.SetValue(value);
            }

        }

        public PropertyInt64 UserExp_DisplayCurProperty
        {
            get
            {
                return _privateUserExp_DisplayCurProperty;
                #line hidden
            }
        }

        public Int64 UserExp_DisplayCur
        {
            get
            {
                return UserExp_DisplayCurProperty.GetValue();
            }
            set
            {
                UserExp_DisplayCurProperty.SetValue(value);
            }

        }

        public PropertyInt64 UserExp_DisplayMaxProperty
        {
            get
            {
                return _privateUserExp_DisplayMaxProperty;
            }
        }

        public Int64 UserExp_DisplayMax
        {
            get
            {
                return UserExp_DisplayMaxProperty.GetValue();
            }
            set
            {
                UserExp_DisplayMaxProperty.SetValue(value);
            }

        }

        public PropertyInt64 UserRemainExpProperty
        {
            get
            {
                return _privateUserRemainExpProperty;
                #line hidden
            }
        }

        public Int64 UserRemainExp
        {
            get
            {
                return UserRemainExpProperty.GetValue();
            }
            set
            {
                UserRemainExpProperty.SetValue(value);
            }

        }

        public PropertyBool IsMaxLevelProperty
        {
            get
            {
                return _privateIsMaxLevelProperty;
                #line hidden
            }
        }

        public Boolean IsMaxLevel
        {
            get
            {
                return IsMaxLevelProperty.GetValue();
            }
            set
            {
                IsMaxLevelProperty.SetValue(value);
            }

        }

        #endregion

        /// <summary>
        /// The getter returns null when no HUD was set or the referent is gone. The setter replaces
        /// the weak reference only when the target differs, and a null value clears it.
        /// </summary>
        protected CDHudDisplay HudDisplay
        {
            get
            {
                if (mWeakHudDisplay != null && mWeakHudDisplay.Target != null)
                {
                    return mWeakHudDisplay.Target as CDHudDisplay;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (mWeakHudDisplay == null || mWeakHudDisplay.Target != value)
                    {
                        mWeakHudDisplay = new WeakReference(value);
                    }
                    else
                    {
                        CDHudDisplay currentHudDisplay = mWeakHudDisplay.Target as CDHudDisplay;
                        if (currentHudDisplay != value)
                        {
                            mWeakHudDisplay = new WeakReference(value);
                        }
                    }
                }
                else
                {
                    mWeakHudDisplay = null;
                }
            }
        }


        /// <summary>
        /// Public way to attach the HUD so that later UserExp writes reach it.
        /// </summary>
        public void SetHudDisplay(CDHudDisplay display)
        {
            HudDisplay = display;
        }

        /// <summary>
        /// CopyTo fills the fields from the server record before SettingInfo recomputes the display
        /// values from them. Unlike the other overloads, this one does not notify RsPlatformMgr.
        /// </summary>
        public void SetByDB(RsDBLevelInfo levelInfo)
        {
            RsNetFunction.CopyTo(this, levelInfo);
            SettingInfo();
        }

        public void SetByDB(UserGameData userGameData)
        {
            UserLevel = userGameData.level;

            UserExp = userGameData.exp;

            // Reports the level on every call here, whether or not it changed.
            RsPlatformMgr.SetPlayerLevel(UserLevel);

            SettingInfo();
        }

        public void SetByDB(int level, int exp)
        {
            // Compared before UserLevel is overwritten; checking after the assignment would always
            // find the two equal, and the platform would never hear of a level change.
            if (UserLevel != level)
            {
                RsPlatformMgr.SetPlayerLevel(level);
            }

            UserLevel = level;
            UserExp = exp;

            SettingInfo();
        }

        /// <summary>
        /// Same steps as the int overload, but keeps experience values beyond the Int32 range.
        /// </summary>
        public void SetByDB(int level, Int64 exp)
        {
            if (UserLevel != level)
            {
                RsPlatformMgr.SetPlayerLevel(level);
            }

            UserLevel = level;
            UserExp = exp;

            SettingInfo();
        }

        /// <summary>
        /// Asks the shop context to refresh its items for a level-up.
        /// </summary>
        public void LateUpdateLevelInfo()
        {
            CDShop.Get.SetShopItemInfoByLevelUp();
        }

        /// <summary>
        /// UserMaxExp and the table rows hold cumulative thresholds, so the bar shows the
        /// experience gained since the current level's threshold. Example: current row 100, next
        /// row 250 and UserExp 180 give DisplayCur 80, DisplayMax 150 and a remainder of 70.
        /// </summary>
        public void SettingInfo()
        {
            // EXP, MaxEXP, CurEXP, NextEXP
            if (UserLevel < RsNetGameData.Get.MaxUserLevel)
            {
                DBC_LevelTable curLevel = DBC_LevelTable.GetData(UserLevel, true);
                // If the current level has no table row, none of the display values change, and
                // only UserRemainExp is recomputed from the old ones.
                if (curLevel != null)
                {

                    DBC_LevelTable nextLevel = DBC_LevelTable.GetData(UserLevel + 1, true);
                    if (nextLevel != null)
                    {
                        UserMaxExp = nextLevel.UserExp;

                        UserExp_DisplayCur = UserExp - curLevel.UserExp;
                        UserExp_DisplayMax = nextLevel.UserExp - curLevel.UserExp;
                        IsMaxLevel = false;
                    }
                    else
                    {
                        // A missing next-level row is treated like max level: the bar is zeroed
                        // and IsMaxLevel is true.
                        UserExp_DisplayCur = 0;
                        UserExp_DisplayMax = 0;
                        UserMaxExp = 0;
                        IsMaxLevel = true;
                    }
                }
            }
            else
            {
                UserExp_DisplayCur = 0;
                UserExp_DisplayMax = 0;
                UserMaxExp = 0;
                IsMaxLevel = true;
            }

            // Clamped at zero. For example, UserExp 300 with rows 100 and 250 gives DisplayCur 200
            // and DisplayMax 150, so the remainder is 0 rather than -50. At max level both values
            // are 0, so the remainder is 0.
            UserRemainExp = Math.Max(UserExp_DisplayMax - UserExp_DisplayCur, 0);
        }

        /// <summary>
        /// At or above max level, pins level and experience to the configured maximums and returns
        /// false. That path skips SettingInfo, so the display values stay as last computed.
        /// Otherwise RsNetGameData computes the new level and experience from the current UserExp
        /// plus addExp, and the method returns true.
        /// </summary>
        public Boolean AddUserExp(Int32 addExp)
        {
            // max 레벨에 도달
            if (UserLevel >= RsNetGameData.Get.MaxUserLevel)
            {
                UserLevel = RsNetGameData.Get.MaxUserLevel;
                UserExp = RsNetGameData.Get.MaxUserExp;

                return false;
            }
            else
            {
                Int32 outCurLevel = 0;
                Int64 outCurExp = 0;

                RsNetGameData.Get.GetUserLevelInfoByExp(UserExp, addExp, ref outCurLevel, ref outCurExp, null);

                // The platform is told only when the computed level differs from the stored one.
                if (UserLevel != outCurLevel)
                {
                    UserLevel = outCurLevel;
                    RsPlatformMgr.SetPlayerLevel(outCurLevel);
                }
                UserExp = outCurExp;

                SettingInfo();
            }
            return true;
        }
    }
}
