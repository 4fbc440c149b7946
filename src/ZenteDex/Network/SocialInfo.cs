/*
 * Two FriendInfo lists, one for friends and one for follows.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class SocialInfo
    {
        public List<FriendInfo> friends;
        public List<FriendInfo> follows;
    }
}
