/*
 * Response with the developerPayload, a UserMoney, a sendPost flag, market product and transaction
 * ids, ModifiedInfo for stack items (int keys) and dressroom items (long keys), and an added
 * UserPetInfo.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class IapConfirmRes : Res_Valrinor
	{
		public const long serialVersionUID = 2315651678864311368L;

		public string developerPayload;

		public UserMoney userMoney;

		public bool sendPost;

		public string marketProductId;

		public ModifiedInfo<int, UserStackItem> modifiedStackItems;

		public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;

		public UserPetInfo addedUserPetInfo;

		public string marketStoreTxId;
	}
}
