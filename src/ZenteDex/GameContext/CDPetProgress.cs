/*
 * Drives a progress display for one pet. InitPetData binds a CDPet, resets the flags and forces a
 * first refresh. UpdatePetInfo recomputes the angry flag and the explore cooldown only when
 * something relevant changed: the pet's GF point moved, or a shown cooldown has stopped running.
 * UpdateTimeText refreshes the countdown text and seconds, but only while the cooldown is visible.
 * A single shared instance is reached through Get.
 */
using System;
using EZData;
using ZenteDex.GameData;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZenteDex.GameContext
{
    public class CDPetProgress : EZData.Context
    {
        #region show

        private readonly EZData.PropertyBool _privateIsShowCoolTimeProperty = new EZData.PropertyBool();

        public EZData.PropertyBool IsShowCoolTimeProperty
        {
            get { return _privateIsShowCoolTimeProperty; }
        }

        public bool IsShowCoolTime
        {
            get { return IsShowCoolTimeProperty.GetValue();  }
            set { IsShowCoolTimeProperty.SetValue(value); }
        }

        private readonly EZData.PropertyBool _privateIsShowBadProperty = new EZData.PropertyBool();

        public EZData.PropertyBool IsShowBadProperty
        {
            get { return _privateIsShowBadProperty; }
        }

        public bool IsShowBad
        {
            get { return IsShowBadProperty.GetValue();  }
            set { IsShowBadProperty.SetValue(value); }
        }
		
        private readonly EZData.PropertyString _privateCoolTimeTextProperty = new EZData.PropertyString();

        public EZData.PropertyString CoolTimeTextProperty
        {
            get { return _privateCoolTimeTextProperty; }
        }

        public string CoolTimeText
        {
            get { return CoolTimeTextProperty.GetValue();  }
            set { CoolTimeTextProperty.SetValue(value); }
        }

        private readonly EZData.PropertyInt _privateCoolTimeCurProperty = new EZData.PropertyInt();

        public EZData.PropertyInt CoolTimeCurProperty
        {
            get { return _privateCoolTimeCurProperty; }
        }

        public int CoolTimeCur
        {
            get { return CoolTimeCurProperty.GetValue();  }
            set { CoolTimeCurProperty.SetValue(value); }
        }

        private readonly EZData.PropertyInt _privateCoolTimeMaxProperty = new EZData.PropertyInt();

        public EZData.PropertyInt CoolTimeMaxProperty
        {
            get { return _privateCoolTimeMaxProperty; }
        }

        public int CoolTimeMax
        {
            get { return CoolTimeMaxProperty.GetValue();  }
            set { CoolTimeMaxProperty.SetValue(value); }
        }

        #endregion

        private CDPet mPet;

        public CDPet Pet
        {
            get { return mPet; }
        }

        public void InitPetData(CDPet cdPet)
        {
            mPet = cdPet;
            IsShowBad = false;
            IsShowCoolTime = false;
            // Forcing the update is needed here because mGFPoint may already match the new pet's
            // value and would otherwise skip the refresh.
            UpdatePetInfo(true);
            UpdateTimeText();
        }

        /// <summary>
        /// Holds the last PetGFPoint seen. A difference from the pet's current value is what marks
        /// a change.
        /// </summary>
        private int mGFPoint = 0;
        public void UpdatePetInfo(bool force = false)
        {
            if (mPet == null)
            {
                return;   
            }

            bool is_change = false;
            if (mGFPoint != mPet.PetGFPoint)
            {
                is_change = true;
            }

            // If the cooldown is shown but the pet no longer reports it running, a recompute is
            // forced so the display can hide it.
            if (IsShowCoolTime && !mPet.IsCoolTimeExploreCheck)
            {
                is_change = true;
            }

            if (is_change || force)
            {
                IsShowBad = mPet.IsAngry;
                // Only item-gathering buff types have a cooldown. For any other type, the
                // cool-time values keep what they held before, which is hidden after InitPetData.
                switch (mPet.GetPetBuffType())
                {
                    case Type_PetBuffType.GETITEMEACHTIME:
                    case Type_PetBuffType.GETITEMANDCRAFT:
                        // The cooldown is hidden while the pet is angry, even if its explore check
                        // is still running.
                        IsShowCoolTime = !IsShowBad && mPet.IsCoolTimeExploreCheck;
                        CoolTimeMax = mPet.ExploreTermSec;
                        CoolTimeCur = (int)mPet.PetExploreTimer.RemainSeconds;
                        break;
                }

                mGFPoint = mPet.PetGFPoint;
            }
        }

        /// <summary>
        /// Returns early while the cooldown is hidden, so the last text stays as it was.
        /// </summary>
        public void UpdateTimeText()
        {
            if (!IsShowCoolTime)
            {
                return;
            }

            if (mPet != null)
            {
                CoolTimeText = mPet.PetExploreTimer.RemainTimeText;
                CoolTimeCur = (int)mPet.PetExploreTimer.RemainSeconds;
            }
        }


        private static CDPetProgress m_instance = null;
        public static CDPetProgress Get
        {
            get { return m_instance ?? (m_instance = new CDPetProgress()); }
        }
    }
}
