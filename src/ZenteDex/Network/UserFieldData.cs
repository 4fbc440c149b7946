/*
 * A player's fields, zones and home field objects, plus farm slot data and reserved farming lists,
 * both mapped by long key.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserFieldData
    {
        public const long serialVersionUID = 7067944646700518720L;

        public string playerId;
        public List<UserField> fields;
        public List<UserZone> zones;
        public List<UserFieldObject> myhomeFieldObjects;
        public Dictionary<long, UserFarmSlotData> userFarmSlotDataMap;
        /// <summary>
        /// Each long key maps to a whole list, so several reserved entries can share one key.
        /// </summary>
        public Dictionary<long, List<UserReservedFarmingData>> reservedFarmDataList;
    }
}
