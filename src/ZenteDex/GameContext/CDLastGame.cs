/*
 * Records the last minigame start: world, minigame id, a unique key and the start time. The ids
 * and the key are kept in SafeInt wrappers behind plain accessors. SetByDB fills the fields from a
 * server record, then derives EnergyCost from the minigame table and falls back to zero.
 */
using EZData;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDLastGame : Context
    {
        // GameStartRoom Phase
        private SafeInt64 m_MinigameStartUniqueKey = new SafeInt64();
        private SafeInt m_Minigame_ID = new SafeInt();
        /// <summary>
        /// Starts as the UTC time when the object is built.
        /// </summary>
        public DateTime MinigameStartTime = DateTime.UtcNow;
        private SafeInt m_World_ID = new SafeInt();

        public int World_ID
        {
            get { return m_World_ID.Get(); }
            set { m_World_ID.Set(value); }
        }
        
        public Int64 MinigameStartUniqueKey
        {
            get { return m_MinigameStartUniqueKey.Get(); }
            set { m_MinigameStartUniqueKey.Set(value); }
        }

        public int Minigame_ID
        {
            get { return m_Minigame_ID.Get(); }
            set { m_Minigame_ID.Set(value); }
        }

        private readonly PropertySafeInt _privateEnergyCostProperty = new PropertySafeInt();
        public PropertySafeInt EnergyCostProperty
        {
            get
            {
                return _privateEnergyCostProperty;
                #line hidden
            }
        }

        public Int32 EnergyCost
        {
            get
            {
                return EnergyCostProperty.GetValue();
            }
            set
            {
                EnergyCostProperty.SetValue(value);
            }

        }



        /// <summary>
        /// The copy runs first because the cost lookup reads Minigame_ID afterwards. A zero or
        /// negative id, or an id with no table row, gives EnergyCost 0, so a cost from an earlier
        /// record never survives a refresh.
        /// </summary>
        public void SetByDB(RsDBLastGame dbLastGame)
        {
            RsNetFunction.CopyTo(this, dbLastGame);

            // EnergyCost 설정
            if (Minigame_ID > 0)
            {
                DBC_MinigameData minigameData = DBC_MinigameData.GetData(Minigame_ID, true);
                if (minigameData != null)
                {
                    EnergyCost = minigameData.EnergyCost;
                }
                else
                {
                    EnergyCost = 0;
                }
            }
            else
            {
                EnergyCost = 0;
            }
        }

    }
}
