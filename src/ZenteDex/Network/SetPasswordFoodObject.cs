/*
 * Password data for a field object: a color code and a list of integers that forms the password.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class SetPasswordFoodObject
    {
        public long fieldObjectId;
        public int passwordColor;
        public List<int> password;
    }
}
