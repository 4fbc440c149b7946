/*
 * Extends PlayerSessionInfo with a nickname, a join time and an open string-to-object property
 * map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.Network
{
    public class PlayerInfo : PlayerSessionInfo
    {
        public const long serialVersionUID = -7389924714863671107L;

        public string nickname;
        public Dictionary<string, object> properties;
        public long joinTime;
    }
}
