/*
 * UserFarmData tied to a user field object id.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserReservedFarmingData : UserFarmData
    {
        public long userFieldObjectId;
    }
}
