/*
 * Request and response pairs for pet actions such as feeding, catching, keeping, releasing,
 * evolving, renaming, equipping, locking and exploring. Most REQ_ types name the pet by its long
 * petUid, while each RES_ partner extends Res_Base with an eResult code plus what changed: one pet
 * as RsDBPet, several as a Dictionary keyed by long, payment state as RsDBProfile and stack item
 * changes as RsPacketInventoryModifiedInfo. Every eResult enum uses explicit ints with
 * UnDefinedError as its highest member, so that error has a different number in each enum.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class REQ_PUT_FOOD : Req_Base {
		public int foodItemId;
	}
	/// <summary>
	/// Holds both an eResult and a separate isSuccess bool; nothing here ties the two fields
	/// together.
	/// </summary>
	public class RES_PUT_FOOD : Res_Base {
		public enum eResult : int {
			Success 							= 0,
			NotFoundPetIdArray 					= 1,
			NotFoundPetData 					= 2,
			NotFoundPetFoodData 				= 3,
			NotFoundPetFoodItemData 			= 4,
			NotFoundPetBuffData 				= 5,
			UnDefinedError 						= 6
		}
		public eResult Result;
		public int foodItemId;
		public int grade;
		public int petId;
		public int buffId;
		public bool isSuccess;
		/// <summary>
		/// Starts as an empty instance, so a reader gets an object rather than null unless it is
		/// reassigned.
		/// </summary>
		public RsPacketInventoryModifiedInfo stackItemInventory = new RsPacketInventoryModifiedInfo();
	}

	public class REQ_CATCH_PET : Req_Base {
		/// <summary>
		/// Names the pet by an int petId, not the long petUid used by most other pet requests.
		/// </summary>
		public int petId;
		public int buffId;
		public int channelNumber;
	}
	public class RES_CATCH_PET : Res_Base {
		public enum eResult : int {
			Success 							= 0,
			UnDefinedError 						= 1
		}
		public eResult Result;
		public RsDBPet tempUserPetInfo;
	}

	public class REQ_KEEP_PET : Req_Base {
		public long petUid;
		public bool isEquip;
	}
	public class RES_KEEP_PET : Res_Base {
		public enum eResult : int {
			Success								= 0,
			UnDefinedError 						= 1
		}
		public eResult Result;
		/// <summary>
		/// Starts empty and can report several RsDBPet entries, keyed by long, in one response.
		/// </summary>
		public Dictionary <long, RsDBPet> changedUserPetInfoMap = new Dictionary<long, RsDBPet> ();
	}

	public class REQ_RELEASE_PET : Req_Base {
		public long petUid;
	}
	public class RES_RELEASE_PET : Res_Base {
		public enum eResult : int {
			Success								= 0,
			PetDataArrayNullCheckError 			= 1,
			PetDataArrayLengthCheckError 		= 2,
			NotFoundPetData 					= 3,
			DelPetError 						= 4,
			NotFoundPetInfo 					= 5,
			UnDefinedError 						= 6
		}
		public eResult Result;
		public long removedPetUid;
		public int removedPetId;
		/// <summary>
		/// Unlike the collection fields elsewhere in this file, these two maps have no initializer,
		/// so they stay null until assigned.
		/// </summary>
		public Dictionary<int, int> defaultRewardItemMap;
		public Dictionary<int, int> rewardRareItemMap;
	}

	public class REQ_DO_DEFAULT_ACTION : Req_Base {
		public long petUid;
		public int foodPresetId;
	}
	public class RES_DO_DEFAULT_ACTION : Res_Base {
		public enum eResult : int {
			Success								= 0,
			RemainTimeError						= 1,
			NotFoundPetFoodData 				= 2,
			NotFoundPetInfo						= 3,
			UnDefinedError 						= 4
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
	}

	public class REQ_GIVE_FOOD : Req_Base {		
		public long petUid;
		public int foodItemId;
	}
	public class RES_GIVE_FOOD : Res_Base {
		public enum eResult : int {
			Success								= 0,
			RemainTimeError						= 1,
			InvalidFoodItemId 					= 2,
			NotFoundPetFoodData 				= 3,
			NotFoundPetInfo						= 4,
			UnDefinedError 						= 5
		}
		public eResult Result;
		public int foodItemId;
		public RsDBPet changedUserPetInfo;
		public RsPacketInventoryModifiedInfo stackItemInventory 	= new RsPacketInventoryModifiedInfo();
	}

	public class REQ_PASS_PET_FOOD_COOL_TIME : Req_Base	{
		public long petUid;
	}
	/// <summary>
	/// Like every other response here with a NotEnoughPayment result, this one returns a Profile
	/// alongside the pet.
	/// </summary>
	public class RES_PASS_PET_FOOD_COOL_TIME : Res_Base	{
		public enum eResult : int {
			Success								= 0,
			NotEnoughPayment					= 1,
			NotFoundPetInfo						= 2,
			UnDefinedError 						= 3
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
		public RsDBProfile Profile;
	}

	public class REQ_EVOLVE_PET : Req_Base {
		public long petUid;
		public int nextEvId;
	}
	public class RES_EVOLVE_PET : Res_Base {
		public enum eResult : int {
			Success								= 0,
			InvalidNextStep						= 1,
			AlreadyMaxEvolutionStep				= 2,
			NotFoundEvolutionData 				= 3,
			NotEnoughPayment 					= 4,
			NotFoundPetInfo						= 5,
			UnDefinedError						= 6
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
		public RsDBProfile Profile;
		public RsPacketInventoryModifiedInfo stackItemInventory = new RsPacketInventoryModifiedInfo();
	}

	public class REQ_CHANGE_PET_NAME : Req_Base {
		public long petUid;
		/// <summary>
		/// The response has a matching NotFreeChangeNameTime result next to NotEnoughPayment.
		/// </summary>
		public bool isFree;
		public string petName;
	}
	public class RES_CHANGE_PET_NAME : Res_Base {
		public enum eResult : int {
			Success								= 0,
			NotEnoughPayment 					= 1,
			NotFreeChangeNameTime 				= 2,
			NotFoundPet 						= 3,
			UnDefinedError						= 4
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
		public RsDBProfile Profile;
		/// <summary>
		/// errorCode and bannedWord are separate from Result; no field declared here links them to
		/// any eResult value.
		/// </summary>
		public int errorCode;
		public string bannedWord;
	}

	public class REQ_EQUIP_PET : Req_Base {
		public long petUid;
		/// <summary>
		/// One bool gives the direction, and the response has separate AlreadyEquipPet and
		/// NotEquipPet results for it.
		/// </summary>
		public bool isEquip;
	}
	public class RES_EQUIP_PET : Res_Base {
		public enum eResult : int {
			Success							= 0,
			AlreadyEquipPet					= 1,
			NotFoundEquipPet				= 2,
			NotFoundPet						= 3,
			NotEquipPet						= 4,
			UnDefinedError					= 5
		}
		public eResult Result;
		public Dictionary <long, RsDBPet> changedUserPetInfoMap = new Dictionary<long, RsDBPet> ();
	}

	public class REQ_EXPEND_PET_HOUSE : Req_Base	{
		public int nextPetHouseId;
	}

	public class RES_EXPEND_PET_HOUSE : Res_Base {
		public enum eResult : int {
			Success								= 0,
			InvalidNextId						= 1,
			NotFoundExpendData					= 2,
			NotEnoughPayment					= 3,
			UnDefinedError						= 4
		}
		public eResult Result;
		/// <summary>
		/// Returns both ids, while the request sends only nextPetHouseId.
		/// </summary>
		public int beforePetHouseId;
		public int afterPetHouseId;
		public RsDBProfile Profile;
	}

	public class REQ_CONFIRM_EXPLORE_PET : Req_Base {
		public long petUid;
	}
	public class RES_CONFIRM_EXPLORE_PET : Res_Base {
		public enum eResult : int {
			Success						= 0,
			StackCountZeroError 		= 1,
			NotFoundPetInfo 			= 2,
			UnDefinedError 				= 3
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
		/// <summary>
		/// Has no initializer, so it is null until assigned, while stackItemInventory below starts
		/// as an empty instance.
		/// </summary>
		public Dictionary<int, int> rewardItemInfo;
		public RsPacketInventoryModifiedInfo stackItemInventory = new RsPacketInventoryModifiedInfo();
	}


	public class REQ_LOCK_PET : Req_Base {		
		public long petUid;
	}
	public class RES_LOCK_PET : Res_Base {
		/// <summary>
		/// RES_LOCK_PET and RES_UN_LOCK_PET use the same numbering from Success 0 to UnDefinedError
		/// 3, differing only in the name of value 2.
		/// </summary>
		public enum eResult : int {
			Success							= 0,
			NotFoundPet						= 1,
			AlreayLocked					= 2,
			UnDefinedError					= 3
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
	}

	public class REQ_UN_LOCK_PET : Req_Base {		
		public long petUid;
	}
	public class RES_UN_LOCK_PET : Res_Base {
		public enum eResult : int {
			Success							= 0,
			NotFoundPet						= 1,
			AlreayUnLocked					= 2,
			UnDefinedError					= 3
		}
		public eResult Result;
		public RsDBPet changedUserPetInfo;
	}
}
