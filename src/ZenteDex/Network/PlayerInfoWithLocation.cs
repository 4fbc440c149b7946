/*
 * PlayerInfo plus integer x and y coordinates, stored directly rather than as a Location.
 */
using ZenteDex;
using UnityEngine;

namespace ZenteDex.Network
{
    public class PlayerInfoWithLocation : PlayerInfo
    {
        public const long serialVersionUID = -286263891238309372L;

        public int locationX;
        public int locationY;
    }
}
