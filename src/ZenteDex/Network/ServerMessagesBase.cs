using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	#region Base
	//------------------------------------------------------
	//-- Req_Base
	//------------------------------------------------------
	[Serializable]
	public class Req_Base
	{
		/// <summary>
		/// Empty by default; each concrete Req_Base overrides it with a relative path such as
		/// inventory/sellitem.
		/// </summary>
		public virtual string Url
		{
			get { return string.Empty; }
		}

		public string userId;
	}

	//------------------------------------------------------
	//-- Res_Base
	//------------------------------------------------------
	[Serializable]
	public class Res_Base
	{		
		public int retCode;
		public bool isClientMode;
		/// <summary>
		/// Initialized from RsTimeSystem.UtcNow when the object is constructed, so it holds
		/// construction time unless later assigned.
		/// </summary>
		public System.DateTime utcNow = RsTimeSystem.UtcNow;

		/// <summary>
		/// Starts null, unlike the dictionaries and LevelUpInfo below, so handlers must check it.
		/// </summary>
		public UserDailyMissionInfo changeDailyMissionInfo;				
		/// <summary>
		/// Created empty so handlers can iterate it without a null check, unlike Res_ValrinorSubInfo,
		/// whose collections start as null.
		/// </summary>
		public Dictionary<int, RsDBQuestInfo> ChangeQuestDict = new Dictionary<int, RsDBQuestInfo>();
		public Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict = new Dictionary<int, RsDBAchievementInfo>();

		/// <summary>
		/// A new ResLevelUpInfo has Level 0, LevelUpRewardValue 0 and IsLevelUp false, so a reply
		/// without level data reads as no level-up.
		/// </summary>
		public ResLevelUpInfo LevelUpInfo = new ResLevelUpInfo();
	}

	//------------------------------------------------------
	//-- Req_Valrinor
	//------------------------------------------------------
	public class Req_Valrinor
	{		
		/// <summary>
		/// Req_Valrinor does not derive from Req_Base and is not marked Serializable, so its
		/// requests have no userId field.
		/// </summary>
		public virtual string Url
		{
			get { return string.Empty; }
		}

		public long requestTime;
	}

	//------------------------------------------------------
	//-- Res_Valrinor
	//------------------------------------------------------
	public class Res_Valrinor
	{		
	}

	//------------------------------------------------------
	//-- Res_ValrinorSubInfo
	//------------------------------------------------------
	public class Res_ValrinorSubInfo
	{		
		public Dictionary<int, UserQuest> changeQuest = null;
		public Dictionary<int, UserAchievement> changeAchieve = null;		
		public UserDailyMissionInfo changeDailyMissionInfo = null;	
		public List<LevelUpInfo> levelUpInfos = null;		
	}


    public class ResLevelUpInfo
    {
		public int Level;

		public int LevelUpRewardValue;

		public bool IsLevelUp;

		public ResLevelUpInfo() {}

		public ResLevelUpInfo(ResLevelUpInfo levelUpInfo)
		{
			RsNetFunction.CopyTo(this, levelUpInfo);
		}
    }

    //------------------------------------------------------
    //-- Gsm_Valrinor
    //------------------------------------------------------
    public class Gsm_Valrinor
    {
    }
	#endregion


	#region Quest Rewards
	//------------------------------------------------------
	//-- QuestRewardInfo_Old
	//------------------------------------------------------
	public class QuestRewardInfo_Old
	{
		public int exp;
		public int gold;
		public int heart;
		public int cash;
		public int zoneId;
		/// <summary>
		/// Initialized empty so reward code can add or read entries without a null check.
		/// </summary>
		public Dictionary<int, int> items = new Dictionary<int, int>();     //itemInfo
		public Dictionary<int, int> npcGFs = new Dictionary<int, int>();
	}	
	#endregion


	#region Character Equipment	
	// 캐릭터의 장비 변경
	public class Req_CharEquipChange : Req_Base
	{
		public List<long> charEquipChangeList = new List<long>();	// 장비를 변경하고자 하는 리스트
		/// <summary>
		/// Keyed by long, the same width as uniqItemId, while sellStackItems in Req_ItemSell is
		/// keyed by int.
		/// </summary>
		public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
		public override string Url { get { return "character/changeequipitem"; } }
	}

	public class Res_CharEquipChange : Res_Base
	{
		/// <summary>
		/// Gold is a long while the cash and heart amounts are int.
		/// </summary>
		public long addGold;					//캐릭터 추가 장착시
		public int addCashFree;					//캐릭터 추가 장착시
		public int addCashPay;					//캐릭터 추가 장착시
		public int addHeart;					//캐릭터 추가 장착시
		public List<long> charEquipChangeList = new List<long>();		// 장비를 변경하고자 하는 리스트
		public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
	}
	#endregion

	#region Character Part
	// 캐릭터 얼굴 변경
	public class Req_CharPartChange : Req_Base
	{		
		public int priceValue;
		public ZenteDex.GameData.Ref_PriceType priceType;
		/// <summary>
		/// A dictionary, so each part type can appear at most once per request.
		/// </summary>
		public Dictionary<ZenteDex.GameData.Type_CharPartType, int> charPartChangeInfos = new Dictionary<ZenteDex.GameData.Type_CharPartType, int>();	// 캐릭터의 얼굴을 변경
		
		public override string Url { get { return "character/changepart"; } }
	}
	public class Res_CharPartChange : Res_Base
	{
		public int priceValue;
		public ZenteDex.GameData.Ref_PriceType priceType;
		public Dictionary<ZenteDex.GameData.Type_CharPartType, int> charPartChangeInfos = new Dictionary<ZenteDex.GameData.Type_CharPartType, int>();	// 캐릭터의 얼굴을 변경
	}

	#endregion

	#region Item
    public class Req_ItemSell : Req_Base
    {
		public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
		public Dictionary<int, int> sellStackItems = new Dictionary<int, int>();
		public override string Url { get { return "inventory/sellitem"; } }
	}

    public class Res_ItemSell : Res_Base
    {
		public long addGold;
		public int addFreeCash;
		public int addPayCash;
		public int addHeart;
		public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
		public Dictionary<int, int> sellStackItems = new Dictionary<int, int>();
    }

	// 인벤토리 확장
	public class Req_InvenExpand : Req_Base
	{
		/// <summary>
		/// Chosen expansion; the response echoes expandId with priceType, priceValue and the
		/// resulting inventoryCount.
		/// </summary>
		public int expandId;
		public override string Url { get { return "inventory/expandinventory"; } }
	}
	public class Res_InvenExpand : Res_Base
	{
		public ZenteDex.GameData.Ref_PriceType priceType;
		public int priceValue;

		public int expandId;
		public int inventoryCount;
	}

	// 드레스룸 확장
	public class Req_DressroomInvenExpand : Req_Base
	{
		public int expandId;
		public override string Url { get { return "inventory/expanddressroom"; } }
	}
	public class Res_DressroomInvenExpand : Res_Base
	{
		public ZenteDex.GameData.Ref_PriceType priceType;
		public int priceValue;

		public int expandId;
		public int dressroomCount;
	}

	// 아이템 색상 변경
	public class Req_ItemColorChange : Req_Base
	{
		public int dyeItemId;
		public long uniqItemId;
		public bool isDyeColorA;
		public int colorId;
		
		public override string Url { get { return "item/changecolor"; } }
    }

    public class Res_ItemColorChange : Res_Base
    {
		/// <summary>
		/// Echoes every field of Req_ItemColorChange.
		/// </summary>
		public int dyeItemId;
		public long uniqItemId;
		public bool isDyeColorA;
		public int colorId;
	}
	#endregion

	#region login / session
	// 로그인하기
	public class Req_Login : Req_Base
	{
		public string gameVer;
		public string os;
		public string osVer;
		public string deviceToken;
		
		public override string Url { get { return "session/login"; } }
	}
	
	public class Res_Login : Res_Base
	{
		/// <summary>
		/// Starts null; handlers must check it before use.
		/// </summary>
		public RsDBUser dbUser = null;
	}

	// 계정 생성
	public class Req_CreateUser : Req_Base
	{		
		/// <summary>
		/// Appearance choices are int ids for each slot, sent together with nickName and
		/// characterId to session/create.
		/// </summary>
		public string nickName;
		public int characterId;

		public int eyeColorId;

		public int hairSkinId;
		public int hairColorId;

		public int clothSkinId;
		public int bodyColorId;

		public int faceSkinId;

		public int starTree;

		public override string Url { get { return "session/create"; } }
	}

	public class Res_CreateUser : Res_Base
	{
		public RsDBUser dbUser = null;
	}
	#endregion

	#region Shop
	// 세트 상품 조회
	public class Req_GetSetGoods : Req_Base
	{
		/// <summary>
		/// Overrides only Url, so the request body carries just the inherited userId.
		/// </summary>
		public override string Url { get { return "shop/getsetgoods"; } }
	}

	public class Res_GetSetGoods : Res_Base
	{
		/// <summary>
		/// Both lists start null, unlike the Res_Base dictionaries.
		/// </summary>
		public List<UserShopSetItem> shopSetItems;
		public List<UserShopSetInfo> shopSetInfos;
	}
	#endregion
}
