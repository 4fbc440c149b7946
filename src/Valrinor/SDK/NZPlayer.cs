/*
 * Wraps the server's player dictionary and gives typed, read-only views of a few keys, returning
 * null when a key is missing. Only customProperty can be replaced, and only from inside the
 * assembly.
 */
using System;
using System.Collections.Generic;

namespace Valrinor.SDK
{
    /// <summary>
    /// A player's profile as the server sends it ("playerId", "customProperty", ...).
    /// </summary>
    [Serializable]
    public class NZPlayer : NZObject<string, object>
    {
        private static readonly string keyPlayerId = "playerId";
        private static readonly string keyCustomProperty = "customProperty";
        private static readonly string keyIdpId = "idpId";

        internal NZPlayer()
        {
        }

        internal NZPlayer(Dictionary<string, object> dic) : base(dic)
        {
        }

        public string playerId
        {
            get { return this.GetValueOrDefault<string, string>(keyPlayerId, null); }
        }

        public string idpId
        {
            get { return this.GetValueOrDefault<string, string>(keyIdpId, null); }
        }

        public Dictionary<string, object> customProperty
        {
            get { return this.GetValueOrDefault<string, Dictionary<string, object>>(keyCustomProperty, null); }
            // Writes straight into the underlying dictionary under "customProperty", so the getter
            // returns the new value afterwards.
            internal set { this[keyCustomProperty] = value; }
        }
    }
}
