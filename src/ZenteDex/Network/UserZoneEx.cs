/*
 * A UserZone plus the list of field objects it holds.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserZoneEx : UserZone
    {
        public List<UserFieldObject> fieldObjects;
    }
}
