/*
 * Avatar look: character, eye color, hair skin and color, cloth skin, body color and face skin
 * ids, plus a name and an in-use flag. UserProfile repeats the same look fields.
 */
namespace ZenteDex.Network 
{
	public class UserAvatar
	{
        public const long serialVersionUID = 7005316045268980658L;
        public int avatarId;
        public string avatarName;
        public int characterId;
        public int eyeColorId;
        public int hairSkinId;
        public int hairColorId;
        public int clothSkinId;
        public int bodyColorId;
        public int faceSkinId;
        public bool isUse;
	}
}
