/*
 * Placed object with ids, zone, item, state, upgrade time, position, flip flag and password data;
 * it also inherits every UserFarmData field.
 */
using System.Collections.Generic;

namespace ZenteDex.Network 
{
	public class UserFieldObject : UserFarmData
	{
        public const long serialVersionUID = -1829840953449666206L;

        /// <summary>
        /// Only two states are defined here, and the unset state of 0 equals STATE_NORMAL.
        /// </summary>
        public const int STATE_NORMAL = 0;
        public const int STATE_ON_UPGRADING = 1;

        public long id;
        public long parentId;
        public int zoneSeq;
        public int itemId;
        public int state;
        public long upgradeTime;
        public bool isFlip;
        public int posX;
        public int posY;
        public int remainedCount;
        public bool isSetPassword;
        public int passwordColor;
        public List<int> password;
    }
}
