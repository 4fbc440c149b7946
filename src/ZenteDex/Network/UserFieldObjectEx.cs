/*
 * Wraps a UserFieldObject with two longs, clientKey and clientParentKey.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserFieldObjectEx
    {
        public long clientKey;
        public long clientParentKey;
		public UserFieldObject fieldObject;
    }
}
