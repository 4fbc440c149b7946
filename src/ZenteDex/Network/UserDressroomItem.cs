/*
 * A UserItem with two skin colors, an equip flag, an avatar id, an equip type and a slot.
 */
namespace ZenteDex.Network 
{
	public class UserDressroomItem : UserItem
	{
        public const long serialVersionUID = 4977233442098031823L;
        public int skinColorIdA;
        public int skinColorIdB;
        public bool isEquip;
        public int avatarId;
        public int equipType;
        public int slot;
	}
}
