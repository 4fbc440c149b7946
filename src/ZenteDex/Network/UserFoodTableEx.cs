/*
 * A UserFoodTable plus the eater's nickname and profile URL.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserFoodTableEx : UserFoodTable
    {
        public string eaterNickName;
        public string profileUrl;
    }
}
