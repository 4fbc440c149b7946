/*
 * Response with a UserMoney and one slot each for deco info, NPC shop item, stack item, dressroom
 * item, field object and added pet, plus a free-text reason string.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyGoodsRes : Res_Valrinor
	{
		public const long serialVersionUID = 7202700073510169343L;

		public int shopId;

		public UserMoney money;

		public DecoInfo decoInfo;

		public UserNpcShopItem npcShopItem;

		public UserStackItem stackItemInventory;

		public UserDressroomItem dressroomItem;

		public UserFieldObject fieldObject;

		public string reason;

		public UserPetInfo addedUserPetInfo;
	}
}
