/*
 * Holds the static state that the parts of the partial RsRequest class share between sending
 * requests and handling responses: login flags, shop purchase parameters, market, harvest and
 * visit locks, and pending field and upgrade results. Private fields are visible only to other
 * parts of this partial class, so writes and reads of them happen elsewhere in RsRequest. The file
 * also defines the RsHarvestEntity snapshot and the farming state enums. Its one handler applies
 * an ampoule reserve-farm response to the inventory and the home's farm data, then refreshes or
 * closes the related windows.
 */
#pragma warning disable 0693
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using Math = System.Math;

public static partial class RsRequest
{
	#region 외부변수
	// 서버로그인완료상태변수
	public static bool IsGoCreateUser=false;		// 데이터 없어서 유저생성으로 가냐!
	public static bool IsHaveLoginData=false;		// 로그인완료상태에서 유저정보 받으면 살아나는 변수
	public static RsDBUser LoginDBUser = null;
	public static Login2Res LoginRes_Valrinor = null;
	public static bool IsWaitExtraData = false;
	
	public static bool msCreateUserSuccess = false;

    static bool IsLeaveOk = false;
    static bool IsUnregisterOk = false;

	#endregion


    #region 구매요청에 쓰일변수
    /// <summary>
    /// Purchase request parameters start at the CashShop place with zero item and shop ids until a
    /// request fills them in.
    /// </summary>
    public static Goods_BuyPlaceType ReqGoodsBuyPlaceType = Goods_BuyPlaceType.CashShop;
    public static int ReqGoodsBuyItemID = 0;
    public static int ReqGoodsBuyShopId = 0;
    // 상점상품정보 변경시 true 
    static bool IsChangeDisCountInfo = false;

    public static int ReqShopSetID = 0;

    public static bool IsRequest_GetShopNpc_GoodsList = false;
    static bool ShopNpcUpdateByLevelUp = false;
    static bool IsShopNpcForceUpdate = false;

    // 친구 한번에 삭제되는데 서버요청은 따로 날아감
    public static List<String> RemoveFriendIds = new List<String>();
    #endregion

    #region 판매에 필요한변수
	static bool IsRefreshedGameData=false;
	#endregion
	#region 인벤확장 서버결과
	static bool IsAlreadyCompleteRequest=false;
	static int CurrentRegisterItemId=0;
    static long CurrentRegisterItemUniqueKey = 0;
	#endregion

	#region MyMarket 판매 구매에 필요한변수
	static bool IsAlreadyCompleteSale=false;
	
	static int CurrentMarketItemId=0;
	
	static bool IsRefreshMarketList=false;

	enum eMarketPurchaseResult{Fail,SuccessToPost,SuccessToInven};
	/// <summary>
	/// Starts at Fail, so a reader sees failure until a handler sets one of the success values.
	/// </summary>
	static eMarketPurchaseResult MarketPurchaseResult=eMarketPurchaseResult.Fail;
	static string MarketPurchaseItemName=string.Empty;
	
	static bool IsSuccessMarketList=false;
		
	/// <summary>
	/// Keyed by a long, so one entry can be held per key and a repeated key replaces the earlier
	/// entry.
	/// </summary>
	static Dictionary<long,RsDisplayResultInfo> DisplayResultInfoDic=new Dictionary<long, RsDisplayResultInfo>();
	#endregion


	#region 하트 혹은 음식 관련
	/// <summary>
	/// A public list, so code outside RsRequest can add or clear the unique keys directly.
	/// </summary>
	public static List<long> RequestHeartNFoodUniqueKeyList=new List<long>();
	static int Heart_Or_Food_Req_Count=0;
	#endregion

	#region 유저방문관련
	static bool User_Visit_Lock=false;
	static bool VisitOpenGuestBook=false;
	#endregion


	#region 수확 결과 락
	public static bool Harvest_Heart_Lock=false;
	#endregion


	#region 자유영역 입장처리
	
	static long EatFood_FieldObjectClientKey=0L;
	static RES_OPEN_ZONE mResFieldOpenZone_Client=null;
	static OpenZoneRes mResFieldOpenZone_Valrinor=null;
	#endregion

	#region 수확 관련
    /// <summary>
    /// Returns NextExecute without touching any state when the command did not succeed. Otherwise
    /// it applies the modified stack item, updates farms, refreshes the multi-slot window if shown,
    /// closes the reserve-progress window if shown, and returns PassThrough.
    /// </summary>
    private static ZenteDex.Network.eCommonResponse OnRes_UseAmpouleReserveFarm(Ref_CmdResult cmdResult, UseAmpouleFarmObjectWithReservationRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        if (res.stackItemInfo != null)
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInfo);

        if (res.reservedFarmData != null)
        {
            // The field object is looked up once; if it is null, the check inside the loop skips
            // every entry.
            CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(res.userFieldObjectId);
            for (int i = 0; i < res.reservedFarmData.Count; i++)
            {
                UserFarmData farmData = res.reservedFarmData[i];
                if (farmData == null || fieldObject == null || fieldObject.CurrentFarm == null)
                    continue;

                // An entry whose regTime equals the current farm's regTime updates that farm in
                // place; any other entry is stored as reserved farm data. For example, with three
                // entries where only the first matches, one SetByDB call and two
                // SetReservedFarmDataToCDFarm calls happen.
                if (fieldObject.CurrentFarm.userFarmData.regTime == farmData.regTime)
                    fieldObject.CurrentFarm.SetByDB(farmData);
                else
                    fieldObject.SetReservedFarmDataToCDFarm(farmData);
            }
        }

        if (RsUIMode.WindowMineMultiSlot != null && RsUIMode.WindowMineMultiSlot.IsShowWindow == true)
            RsUIMode.WindowMineMultiSlot.UpdateSlot(false);

        if (RsUIMode.WindowReserveFarmingProgress != null && RsUIMode.WindowReserveFarmingProgress.IsShowWindow == true)
            RsUIWindow.CloseWindow(RsUIMode.WindowReserveFarmingProgress);

        return eCommonResponse.PassThrough;
    }

	// 한아이템의 정보를 차례차례 들고있는 녀석
	public class RsHarvestEntity
	{
		/// <summary>
		/// Always holds the placement object's key, whichever farming kind it has.
		/// </summary>
		public long FieldObject_UniqueKey_Valrinor;
		public long FieldObject_UniqueKey;
        public long CollectFarm_UniqueKey;
		public bool isFlip;
		public int baseTileCoord_X;
		public int baseTileCoord_Y;
        public DateTime ClientHarvestTime = new DateTime();
		
		public RsHarvestEntity(RsPlacementObject obj)
		{
			FieldObject_UniqueKey_Valrinor=obj.contextData.FieldObject_UniqueKey;
            // Collect farming puts the key only in CollectFarm_UniqueKey and leaves
            // FieldObject_UniqueKey at 0; any other kind does the reverse, so exactly one of the
            // two is non-zero when the key itself is non-zero.
            if (obj.contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
            {
                FieldObject_UniqueKey = 0;
                CollectFarm_UniqueKey = obj.contextData.FieldObject_UniqueKey;
            }
            else
            {
                FieldObject_UniqueKey = obj.contextData.FieldObject_UniqueKey;
                CollectFarm_UniqueKey = 0;
            }
			isFlip=obj.IsFlip;
			baseTileCoord_X=obj.MyCoord.x;
			baseTileCoord_Y=obj.MyCoord.y;
            // Stamped when the entity is built, not when the server answers.
            ClientHarvestTime = RsTimeSystem.UtcNow;
		}
	}
	
	/// <summary>
	/// Starts as null rather than an empty list, so readers must check for null before iterating.
	/// </summary>
	public static List<RsHarvestEntity> HarvestEntityList=null;
	public static int HarvestDirectionCount=0;
    public static long HarvestDirectionUserExp = 0;
    public static int HarvestDirectionInventoryCount = 0;
	

	/// <summary>
	/// White with zero alpha, which is a fully transparent tint.
	/// </summary>
	static Color HarvestInVisibleColor=new Color(1f,1f,1f,0f);

	static ResLevelUpInfo Harvest_LevelUpInfo_Client=null;
	static List<LevelUpInfo> Harvest_LevelUpInfo_Valrinor=null;


	// 상품작물선택 완료하였는지..
	public enum eFarmingSelectState
	{
		None = 0,
		Start,
		End,
	};
	
	public enum eFarmingHarvestState
	{
		None = 0,
		Start,
		End,
	};

	public enum eHarvestAfterStatus
	{
		None = 0,
		InitReady,
		InitProduce,
		ResourceChange,
		Remove,
		Invisible,
	};

	public enum eUseAmpouleState
	{
		None = 0,
		Start,
		End,
	};

	static REQ_FARMING_SELECT ReqFarmingSelectInfo=null;
    static SelectFarmObjectReq ReqFarmingSelect_Valrinor = null;

    static REQ_USE_AMPOULE ReqUseAmpouleInfo = null;
    static UseAmpouleFarmObjectReq ReqUseAmpoule_Valrinor = null;
	#endregion

	#region 아이템선물
	static int PerfumeItemId=0;

	static int completeId_temp=0;
	#endregion


	#region 자유영역 공간입장
	static bool bMyHomeFieldLoading=false;
	static bool bRoomFieldLoading=false;
	static long m_RoomLeaveErrorClientKey=0L;
	#endregion

	#region 공간확장 결과
	static FieldUpgradeRes mFieldUpgradeRes_Valrinor=null;
	static RES_ROOM_UPGRADE mFieldUpgradeRes_Client=null;
	static string m_RoomSetName=string.Empty;
	#endregion


	#region 플레이트 치우기 결과
	static long ResPutAwayEmptyPlate_UniqueKey=0L;
	static List<long> ResPutAwayEmptyPlateList_UniqueKey=null;
	#endregion

	#region 로비 확인요청(선물배달중)
	static bool IsCurAvatarChanged=false;
	#endregion

    #region Reserve Farming
   /// <summary>
   /// Reserved farming ids are ints here, while the ampoule reserve ids below are longs.
   /// </summary>
   static List<int> m_reservedFarmingIds = new List<int>();
   static RsPlacementObject ReserveFarmingPlacementObject = null;
   #endregion

   #region Ampoule Reserve Farming
   static List<long> m_ampouleReservedFarmingIds = new List<long>();

   #endregion
}
