/*
 * Extends PlayerSessionInfo2 the way PlayerInfo extends PlayerSessionInfo, and also adds a
 * Location2 field.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class PlayerInfo2 : PlayerSessionInfo2
    {
        public const long serialVersionUID = -7389924714863671107L;

        public string nickname;
        public Dictionary<string, object> properties;
        public long joinTime;
        public Location2 location;
    }
}
