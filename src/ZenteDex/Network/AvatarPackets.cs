/*
 * Request and response pairs for avatar operations: each REQ_ class extends Req_Base and carries
 * only its inputs, and each RES_ partner extends Res_Base with an eResult code and the avatar data
 * it returns. The classes hold public fields and no logic, so all checks happen where they are
 * filled and read. List fields start as empty lists rather than null.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class REQ_AVATAR_NAME_CHANGE : Req_Base {		
		public int avatarId;
		public string avatarName;
	}
	public class RES_AVATAR_NAME_CHANGE : Res_Base {
		/// <summary>
		/// Values are explicit ints, so renaming is harmless but renumbering changes which int each
		/// outcome maps to.
		/// </summary>
		public enum eResult : int {
			Success 			= 0,
			NotFoundAvatar 	= 1,
			UnDefinedError 	= 2
		}
		public eResult Result;
		public RsDBAvatar userAvatar;
	}


	/// <summary>
	/// Sends a whole RsDBAvatar instead of the int avatarId that the other avatar requests use.
	/// </summary>
	public class REQ_AVATAR_SLOT_EXPAND : Req_Base {		
		public RsDBAvatar userAvatar;
	}
	public class RES_AVATAR_SLOT_EXPAND : Res_Base {
		public enum eResult : int {
			Success 				= 0,
			NotFoundExpandData		= 1,
			NotEnoughPayment 		= 2,
			AlreadyInfo				= 3,
			UnDefinedError 			= 4
		}
		public eResult Result;
		public RsDBAvatar userAvatar;
		public RsDBProfile Profile;
	}

	public class REQ_CHAR_CHANGE : Req_Base {		
		public int avatarId;
	}
	public class RES_CHAR_CHANGE : Res_Base {
		public enum eResult : int {
			Success 			= 0,
			NotFoundAvatar 	= 1,
			UnDefinedError 	= 2
		}
		public eResult Result;
		public List<RsDBAvatar> modifiedUserAvatarInfo = new List<RsDBAvatar>();
	}

	public class REQ_GET_AVATAR_LIST : Req_Base {		
	}
	public class RES_GET_AVATAR_LIST : Res_Base {
		public enum eResult : int {
			Success							= 0,
			UnDefinedError 					= 1
		}
		public eResult Result;
		public List<RsDBAvatar> userAvatarList = new List<RsDBAvatar>();
	}

	public class REQ_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM : Req_Base {
		public int avatarId;
	}
	public class RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM : Res_Base {
		public enum eResult : int {
			Success				= 0,
			NotFoundAvatar		= 1,
			UnDefinedError		= 2,
		}
		public eResult Result;
		public List<long> changedItemUniqueKeys = new List<long>();
	}
}
