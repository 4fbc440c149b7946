/*
 * Holds the client-side state of one object placed on a field: its client and server keys, item
 * id, tile position, food eaters, password, upgrade state and farm data. Item table data is looked
 * up lazily by Item_ID. Server records come in through the SetByDB overloads, which copy fields,
 * rebuild the eater list and then recompute the upgrade flags in SettingFieldObjectState;
 * ApplyToVO writes the same fields back into network objects. CurrentFarm is created on first read
 * only for production placement items, so farm-related calls see null for every other item.
 * Changes to ClientStatus raise OnStatusChanged, and the food methods derive RemainCount from the
 * item's eatable count minus the recorded eaters.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
  // 필드 오브젝트 데이터 관리 구조체
  public class CDFieldObject : EZData.Context, System.ICloneable, IRsCopy
  {
    /// <summary>
    /// Signature for OnStatusChanged, which receives the ClientStatus flags as they were before and
    /// after a change.
    /// </summary>
    public delegate void _OnStatusChanged( eStatus prevStatus, eStatus currentStatus );
    /// <summary>
    /// <para>VO, DB, RsGlobalUserMgr 에서 사용을 기본으로 한다.</para>
    /// </summary>
    public enum eFarmingKind : int
    {
      None          = 0,
      /// <summary>
      /// Non is an alias with the same value as None, so the two names compare equal.
      /// </summary>
      Non           = None,
      BaseFarming   = 1,
      CollectFarming= 2,
      TamingFarming = 3,
    }
    /// <summary>
    /// These are bit flags, so ClientStatus can hold several at once; IsWrongPosition sets or
    /// clears only its own bit.
    /// </summary>
    [System.Flags]
    public enum eStatus : int
    {
      None                      = 0,
      CollectFarm_Need_PosSetting = (1<<0),
      HarvestFarming_Direction    = (1<<1),
      WrongPosition               = (1<<2),
    }

    /// <summary>
    /// Invoked only from the ClientStatus setter, and only when the value actually changes.
    /// </summary>
    public _OnStatusChanged OnStatusChanged;
    public static long Debug_Count = 0;

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 오브젝트 키 : 클라이언트 (pk)
    /// </summary>
    public long FieldObject_ClientKey = 0;
    /// <summary>
    /// 오브젝트 키 : 서버 (서버가 발급, pk)
    /// </summary>
    public long FieldObject_UniqueKey = 0;
    /// <summary>
    /// 부모 오브젝트 키 : 클라이언트 (pk)
    /// </summary>
    public long Parent_ClientKey = 0;
    /// <summary>
    /// 부모 유니크 키 : 서버 (pk)
    /// </summary>
    public long Parent_UniqueKey = 0;
    /// <summary>
    /// 아이템 고유 키 (pk)
    /// </summary>
    public long Item_UniqueKey = 0;
    /// <summary>
    /// 존 시퀀스 (pk)
    /// </summary>
    public int Zone_UniqueKey = 0;
    /// <summary>
    /// 아이템 아이디 (pk)
    /// </summary>
    public int Item_ID = 0;
    public int LockedZone_ID = 0;

    /// <summary>
    /// 먹을것 남은 식사 가능 인원 ( ETC 데이터 갱신으로 업데이트 됨 )
    /// </summary>
    public int RemainCount = 0;

    public int startZone_GroupID = 0;

    public int endZone_GroupID = 0;

    /// <summary>
    /// 세이브 하지 않음
    /// 음식 비밀번호 색상
    /// </summary>
    private int FoodPasswordColor = 0;

    /// <summary>
    /// 세이브 하지 않음
    /// 비밀번호 사용 중
    /// </summary>
    private bool IsHavePassword = false;

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 먹을것을 먹고 있는 사람들 프로필 이미지 슬롯 TDF
    /// </summary>
    public List<CDProfileImageSlot> EatingUserSlotList = new List<CDProfileImageSlot>();
    /// <summary>
    /// 농사용 데이터 리스트 (이장 종류에 따른 다중 farmingData 쌓을 수 있다. 농사는 하나만 선택 가능하다.)
    /// </summary>
    public List<CDFarm> ReservedFarmDataList = new List<CDFarm>();
    /// <summary>
    /// Backing field for CurrentFarm. Because it is public, code that writes it directly skips the
    /// lazy creation done in the getter.
    /// </summary>
    public CDFarm m_CurrentFarm = null;

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 컨텐츠 비밀번호
    /// </summary>
    private List<int> FoodPassword = new List<int>( CDFoodPassword.PasswordMaxCount );

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 배치하는 오브젝트 
    /// </summary>
    private DBC_ItemData m_ItemData = null;

    /// <summary>
    /// 테일 방향
    /// </summary>
    public bool isFlip = false;

    /// <summary>
    /// 기본 타일 좌표
    /// </summary>
    public int baseTileCoord_X = 0;

    /// <summary>
    /// 기본 타일 좌표
    /// </summary>
    public int  baseTileCoord_Y = 0;

    /// <summary>
    /// 레벨 업 남은 시간
    /// </summary>
    public System.DateTime UpgradeTime = RsTimeSystem.MinValue;

    /// <summary>
    /// 이펙트 표시를 위한 상태 변수
    /// </summary>
    public eFieldObjectState FieldObjectState = eFieldObjectState.None;


    //------------------------------------------------------------------------------------------
    private eStatus mStatus = eStatus.None;

    /// <summary>
    /// 배치 시각 (클라이언트 기준 Ticks)
    /// </summary>
    public long PlacementClientTime = RsTimeSystem.UtcNow.Ticks;

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 필드 오브젝트 아이디
    /// </summary>
    public CDFieldObject()
    {
      // Every new instance draws a client key here, including the ones Clone creates, so a key
      // exists before the server assigns FieldObject_UniqueKey.
      FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey("Local Client", "CDFieldObject.Create");
    }
    /// <summary>
    /// UI에서 활용하는 비밀번호 색상
    /// </summary>
    public int foodPasswordColor
    {
      get { return FoodPasswordColor; }
      set { FoodPasswordColor = value; }
    }

    /// <summary>
    /// 음식에 걸린 잠금 암호
    /// </summary>
    public List<int> foodPasswordList
    {
      // Both accessors hand over the list itself, so the caller and this object share one list.
      get { return FoodPassword; }
      set { FoodPassword = value; }
    }

    /// <summary>
    /// 비밀번호 사용여부 ( SGRepositoryItemSlotUIData )
    /// </summary>
    public bool isHavePassword
    {
      get { return IsHavePassword; }
      set { IsHavePassword = value; }
    }

    //------------------------------------------------------------------------------------------
    #region Global User Data ( 비어있는 곳에 대한 처리 필수, 구버전 )
    /// <summary>
    /// 기본으로 활용하는 FarmingData
    /// </summary>
    public CDFarm CurrentFarm
    {
      get
      {
        // Creates an empty CDFarm lazily, and only when FarmingKind is not None. For any other
        // item the getter keeps returning null, which the callers below test for.
        if (this.m_CurrentFarm == null)
        {
          if (this.FarmingKind != eFarmingKind.None)
            this.m_CurrentFarm = new CDFarm();
        }
        return this.m_CurrentFarm;
      }
      set
      {
        this.m_CurrentFarm = value;
      }
    }

    /// <summary>
    /// 농업 종류
    /// </summary>
    public eFarmingKind FarmingKind
    {
      get
      {
        // Derived from the item table on every read. A PLACEITEM with PRODUCETYPE placement is
        // CollectFarming when its FarmType is COLLECTTYPE and BaseFarming otherwise; every other
        // item is None. TamingFarming is never returned here.
        var itemData = ItemData;
        if (itemData != null
        &&  itemData.ItemType == Ref_ItemType.PLACEITEM
        &&  itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
        {
          var farmKind = eFarmingKind.None;
          if (itemData.FarmType == Type_FarmType.COLLECTTYPE)
          {
            farmKind = eFarmingKind.CollectFarming;
          }
          else
          {
            farmKind = eFarmingKind.BaseFarming;
          }
          return farmKind;
        }
        return eFarmingKind.None;
      }
    }

    /// <summary>
    /// 배치하는 오브젝트의 아이템 정보
    /// </summary>
    public DBC_ItemData ItemData
    {
      get
      {
        // Queries the table again when nothing is cached or when Item_ID has changed since the
        // last lookup, for example after SetByDB writes a new itemId. A null result is not cached,
        // so each later read queries again.
        if (m_ItemData == null || Item_ID != m_ItemData.ItemId)
        {
          this.m_ItemData = DBC_ItemData.GetData(Item_ID, true);
        }
        return m_ItemData;
      }
    }

    public eBundleNameType PrefabBundleNameType
    {
      get
      {
        return RsUtil.GetFieldObjectPrefabBundleNameType(ItemData);
      }
    }

    public string PrefabName
    {
      get
      {
        // Passes the current farm's FarmData, or null when there is no farm; reading CurrentFarm
        // here can create an empty farm for production items.
        return RsUtil.GetFieldObjectPrefabName(ItemData, CurrentFarm != null ? CurrentFarm.FarmData : null);
      }
    }

    /// <summary>
    /// 업그레이드 상태 변수
    /// </summary>
    public eFieldObjectState UpgradeState
    {
      // The getter masks FieldObjectState with UpgradeFlags. The setter clears only those bits and
      // ORs in the new value, so other state bits survive.
      get { return FieldObjectState & eFieldObjectState.UpgradeFlags; }
      set { FieldObjectState = (FieldObjectState & (~eFieldObjectState.UpgradeFlags)) | value; }
    }
    #endregion

    //------------------------------------------------------------------------------------------
    public eStatus ClientStatus
    {
      get { return this.mStatus; }
      set
      {
        // The event fires only on a real change and receives both the old and new flags; assigning
        // the same value is silent. Compound assignments such as ClientStatus |= flag also go
        // through this setter.
        var prevStatus = this.mStatus;
        if (this.mStatus != value)
        {
          this.mStatus = value;
          if (this.OnStatusChanged != null)
            this.OnStatusChanged( prevStatus, this.mStatus );
        }
      }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 먹을것을 꾹 눌러 이동이 가능한 아이템인가?
    /// </summary>
    public bool IsMove
    {
      get
      {
        // Without item data the object counts as not movable.
        if (this.ItemData != null)
        {
          return this.ItemData.IsMove;
        }
        return false;
      }
    }

    /// <summary>
    /// 농사를 짓는 아이템이면 true만 활용 하도록 한다.
    /// </summary>
    public bool IsSell
    {
      get
      {
        // A collect farm can never be sold. Otherwise selling is blocked while the farm is
        // Complete or being harvested (HarvestByClientStart or HarvestByClientEnd), and while an
        // upgrade is in progress or finished. Only when none of these apply does the table's
        // IsSell flag decide. Missing item data gives false.
        if (this.FarmingKind == eFarmingKind.CollectFarming)
          return false;

        var itemData = this.ItemData;
        if (itemData != null)
        {
          if (this.CurrentFarm != null)
          {
            var currentStatus = this.CurrentFarm.CurrentStatus;
            if (currentStatus == CDFarm.eStatus.Complete
              || currentStatus == CDFarm.eStatus.HarvestByClientStart
              || currentStatus == CDFarm.eStatus.HarvestByClientEnd)
            {
              return false;
            }
          }
          var upgradeState = this.UpgradeState;
          if ((upgradeState & (eFieldObjectState.UpgradeProgress | eFieldObjectState.UpgradeFinish)) != 0)
          {
            return false;
          }
          return itemData.IsSell;
        }
        return false;
      }
    }

    public bool IsKeep
    {
      get
      {
        // Runs the same checks as IsSell, but the final answer comes from the table's IsStore
        // flag.
        if (this.FarmingKind == eFarmingKind.CollectFarming)
          return false;

        var itemData = this.ItemData;
        if (itemData != null)
        {
          if (this.CurrentFarm != null)
          {
            var currentStatus = this.CurrentFarm.CurrentStatus;
            if (currentStatus == CDFarm.eStatus.Complete
              || currentStatus == CDFarm.eStatus.HarvestByClientStart
              || currentStatus == CDFarm.eStatus.HarvestByClientEnd)
            {
              return false;
            }
          }
          var upgradeState = this.UpgradeState;
          if ((upgradeState & (eFieldObjectState.UpgradeProgress | eFieldObjectState.UpgradeFinish)) != 0)
          {
            return false;
          }
          return itemData.IsStore;
        }
        return false;
      }
    }

    /// <summary>
    /// 배치된 필드아이템이 잘 못 배치되었는지에 대한 체크
    /// </summary>
    public bool IsWrongPosition
    {
      // True when the WrongPosition bit is set. The setter changes only that bit through
      // ClientStatus, so OnStatusChanged fires only when the bit actually flips.
      get { return (ClientStatus & eStatus.WrongPosition) != 0 ? true : false; }
      set
      {
        if (value) {
          ClientStatus |= eStatus.WrongPosition;
        }
        else {
          ClientStatus &= ~eStatus.WrongPosition;
        }
      }
    }

    //------------------------------------------------------------------------------------------
    #region IRsCopy 간단 복사
    public virtual System.Object Clone()
    {
      // Copies the fields into a fresh instance. It then swaps both lists for DeepCopyList results
      // and sets CurrentFarm to a clone of this object's farm.
      CDFieldObject tempMyObj = new CDFieldObject();
      RsNetFunction.CopyTo(tempMyObj, this);
      tempMyObj.EatingUserSlotList = RsNetFunction.DeepCopyList(EatingUserSlotList);

      if (CurrentFarm != null) {
        tempMyObj.CurrentFarm = CurrentFarm.Clone() as CDFarm;
      }
      // copy
      tempMyObj.ReservedFarmDataList = RsNetFunction.DeepCopyList(ReservedFarmDataList);
      return tempMyObj;
    }

    public virtual void CopyTo( System.Object destObject )
    {
      // destObject must be a CDFieldObject; otherwise the as-cast yields null and the next line
      // dereferences it.
      CDFieldObject destObj                     = destObject as CDFieldObject;
      // Saves the destination's lists and farm before the field copy and puts them back
      // afterwards, so the destination keeps its own farm instance. Reading destObj.CurrentFarm
      // here can create that instance.
      List<CDProfileImageSlot> tempEatingUserSlotList = destObj.EatingUserSlotList;
      CDFarm tempFarmData                       = destObj.CurrentFarm;
      List<CDFarm> tempReservedFarmDataList     = destObj.ReservedFarmDataList;

      RsNetFunction.CopyTo(destObj, this);

      destObj.EatingUserSlotList              = tempEatingUserSlotList;
      destObj.m_CurrentFarm                   = tempFarmData;
      destObj.ReservedFarmDataList            = tempReservedFarmDataList;

      // Both lists are then replaced with DeepCopyList results of this object's lists.
      destObj.EatingUserSlotList              = RsNetFunction.DeepCopyList(EatingUserSlotList);
      destObj.ReservedFarmDataList            = RsNetFunction.DeepCopyList(ReservedFarmDataList);

      // Farm fields are copied into the destination's existing farm only when both objects have
      // one.
      if (CurrentFarm != null && destObj.CurrentFarm != null)
      {
        CurrentFarm.CopyTo( destObj.CurrentFarm );
      }
    }
    public void SetByOther(CDFieldObject other)
    {
      // Both farms are read before the field copy. After copying fields from other, this object's
      // own farm instance is restored, or a new one is created when only other has a farm. That
      // instance is then updated in place from other's farm. A farm present here but absent in
      // other is kept unchanged.
      var currentFarm = this.CurrentFarm;
      var otherFarm = other.CurrentFarm;

      RsNetFunction.CopyTo( this, other );
      if (currentFarm == null && otherFarm != null)
        currentFarm = new CDFarm();
      this.CurrentFarm = currentFarm;

      if (currentFarm != null && otherFarm != null)
        currentFarm.SetByOther( otherFarm );
    }
    #endregion

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 정착지의 Field Object를 세팅
    /// </summary>
    /// <param name="dbFieldObject"></param>
    public void SetByDB( RsDBFieldObject dbFieldObject )
    {
      // The farm is read after the field copy, so it is created only if the copied Item_ID is a
      // production item. It is filled from FarmInfo when present and cleared when FarmInfo is
      // absent.
      RsNetFunction.CopyTo(this, dbFieldObject);
      if (this.CurrentFarm != null)
      {
        if (dbFieldObject.FarmInfo != null)
        {
          this.CurrentFarm.SetByDB(dbFieldObject.FarmInfo);
        }
        else
        {
          this.CurrentFarm.Clear();
        }
      }
      // Rebuilds the eater list from scratch with one slot per eater, holding the user id and
      // profile URL. A null or empty EaterList leaves the list empty.
      this.EatingUserSlotList.Clear();
      if (dbFieldObject.EaterList != null
        && dbFieldObject.EaterList.Count > 0)
      {
        foreach (var eater in dbFieldObject.EaterList)
        {
          var clientProfileImage  = new CDProfileImageSlot();
          clientProfileImage.PlayerID = eater.UserID;
          clientProfileImage.ProfileUrl = eater.ProfileUrl;
          this.EatingUserSlotList.Add(clientProfileImage);
        }
      }
      // Recomputes the upgrade flags, since the field copy may have changed Item_ID.
      this.SettingFieldObjectState();
      // Moves the server placement time onto the client clock: lag is the server receive time
      // minus the placement time, and the client time is now minus that lag. For example, an
      // object placed 30 s before the packet arrived gets a client time of UtcNow minus 30 s.
      var lagTime = RsNetwork.PacketRecvServerTime - dbFieldObject.PlacementTime;
      this.PlacementClientTime = (RsTimeSystem.UtcNow - lagTime).Ticks;
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 유저 필드 오브젝트ㅊ의 상세정보 중 정착지의 Field Object만 세팅
    /// </summary>
    /// <param name="fieldObjectVO"></param>
    public void SetByDB( UserFieldObject fieldObjectVO, bool initCollectFarmPos, eModifiedOption option = eModifiedOption.None )
    {
      // Identity and position are copied first so that ItemData below is looked up for the new
      // itemId.
      this.FieldObject_UniqueKey = fieldObjectVO.id;
      this.Parent_UniqueKey = fieldObjectVO.parentId;
      this.Item_ID = fieldObjectVO.itemId;
      this.Zone_UniqueKey = fieldObjectVO.zoneSeq;
      this.isFlip = fieldObjectVO.isFlip;
      this.baseTileCoord_X = fieldObjectVO.posX;
      this.baseTileCoord_Y = fieldObjectVO.posY;

      var itemData = this.ItemData;
      // itemData is dereferenced without a check, so it must exist. RemainCount is taken from the
      // server unless the item is eatable and the option includes IgnoreFoodRemainCount; in that
      // case the locally derived count is kept.
      if (!itemData.Eatable || (option & eModifiedOption.IgnoreFoodRemainCount) == 0)
      {
        this.RemainCount = fieldObjectVO.remainedCount;
      }

      this.IsHavePassword = fieldObjectVO.isSetPassword;
      this.FoodPasswordColor = fieldObjectVO.passwordColor;
      // Stores the network object's list reference, not a copy.
      this.FoodPassword = fieldObjectVO.password;

      if (fieldObjectVO.state != UserFieldObject.STATE_NORMAL)
      {
        // Any state other than STATE_NORMAL means an upgrade, and lag is the upgrade end time
        // minus the server receive time, which is the time remaining. A positive remaining time
        // gives UpgradeProgress, otherwise UpgradeFinish. UpgradeTime becomes UtcNow plus that
        // remaining time; for example, an end 120 s after receive gives progress and UtcNow + 120
        // s.
        var lagTime = RsUtil.UnixTimeStampToDateTime(fieldObjectVO.upgradeTime) - RsNetwork.PacketRecvServerTime;
        if (lagTime.TotalSeconds > 0)
        {
          this.UpgradeState = eFieldObjectState.UpgradeProgress;
        }
        else
        {
          this.UpgradeState = eFieldObjectState.UpgradeFinish;
        }
        this.UpgradeTime = RsTimeSystem.UtcNow + lagTime;
      }
      else
      {
        this.UpgradeState = eFieldObjectState.None;
        this.UpgradeTime = RsTimeSystem.MinValue;
      }
      // Must run after UpgradeState is set. It may overwrite that state with UpgradeMax or None,
      // and it promotes to UpgradeReady only from None.
      this.SettingFieldObjectState();

      // Farm data is applied only to items that have a farm type and only when the farm exists.
      if (itemData.FarmType != Type_FarmType.NONE && this.CurrentFarm != null)
      {
        this.CurrentFarm.SetByDB(fieldObjectVO);
      }

      // Marks a freshly loaded collect farm as needing position setup. The |= raises
      // OnStatusChanged if the bit was not already set.
      if (initCollectFarmPos &&
          itemData.FarmType == Type_FarmType.COLLECTTYPE)
        this.ClientStatus |= eStatus.CollectFarm_Need_PosSetting;
    }
    /// <summary>
    /// A non-upgradeable item gets None, which overwrites any progress flags. An upgradeable item
    /// with no next-grade id (-1) gets UpgradeMax. Otherwise UpgradeReady is set only when the
    /// state is still None and the next grade's open conditions pass, so UpgradeProgress and
    /// UpgradeFinish are left alone.
    /// </summary>
    public void SettingFieldObjectState()
    {
      var itemData = this.ItemData;
      // ItemData is dereferenced without a null check here.
      var upgradeData = itemData.Upgradeable;

      if (upgradeData)
      {
        // 업그레이드 할 수 있을 경우 데이터가 존재하니 업그레이드 ready 데이터를 생성
        int nextItemID = RsNetGameData.Get.GetNextGradeItemID(itemData.ItemGroupId, itemData.Grade + 1);
        if (nextItemID == -1)
        {
          //데이터가 존재하지 않으니 업그레이드 max 데이터를 생성하고 리턴
          this.UpgradeState = eFieldObjectState.UpgradeMax;
        }
        else
        {
          bool nextUpgradeCondition = false;
          // When the next grade has no table entry, the condition stays false and the state is not
          // changed.
          var nextItemData = DBC_ItemData.GetData(nextItemID, false);
          if (nextItemData != null)
            nextUpgradeCondition = ContextUtills.IsCheckOpenCondition(nextItemData.OpenDataIdArray, nextItemData.OpenValueArray);

          if ((this.UpgradeState == eFieldObjectState.None) && nextUpgradeCondition)
          {
            this.UpgradeState = eFieldObjectState.UpgradeReady;
          }
        }
      }
      else
      {
        // 업그레이드 할 수 없을 경우
        this.UpgradeState = eFieldObjectState.None;
      }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 수확 오브젝트 데이터(VO)를 클라이언트 데이터(CS)로 세팅하는 작업
    /// </summary>
    /// <param name="dbCollectFarm"></param>
    public void SetByDB(RsDBCollectFarm dbCollectFarm, bool initPos)
    {
      // After the field copy, FieldObject_UniqueKey is taken from CollectFarm_UniqueKey, and
      // initPos sets the position-setup flag.
      RsNetFunction.CopyTo(this, dbCollectFarm);
      this.FieldObject_UniqueKey = dbCollectFarm.CollectFarm_UniqueKey;
      if (initPos)
        ClientStatus |= eStatus.CollectFarm_Need_PosSetting;

      // CurrentFarm is used without a null check; the getter creates a farm only when the copied
      // Item_ID is a production item.
      this.CurrentFarm.SetByDB(dbCollectFarm);
    }

    #region VO 변환
    /// <summary>
    /// 클라이언트 데이터(CS)를 네트워크 데이터(VO)로 세팅
    /// </summary>
    /// <param name="userFieldObjectEx"></param>
    public void ApplyToVO(UserFieldObjectEx userFieldObjectEx)
    {
      // Client keys go on the wrapper and server-side fields on the inner fieldObject, which is
      // created when it is missing.
      userFieldObjectEx.clientParentKey     = this.Parent_ClientKey;
      userFieldObjectEx.clientKey           = this.FieldObject_ClientKey;

      if (userFieldObjectEx.fieldObject == null)
        userFieldObjectEx.fieldObject = new UserFieldObject();

      ApplyToVO(userFieldObjectEx.fieldObject);
    }

    public void ApplyToVO(UserFieldObject userFieldObject)
    {
      // Mirrors SetByDB(UserFieldObject) for identity, position, remaining count and password
      // fields; upgrade state and time are not written. The password list is handed over by
      // reference.
      userFieldObject.id = this.FieldObject_UniqueKey;
      userFieldObject.parentId = this.Parent_UniqueKey;
      userFieldObject.itemId = this.Item_ID;
      userFieldObject.zoneSeq = this.Zone_UniqueKey;
      userFieldObject.isFlip = this.isFlip;
      userFieldObject.posX = this.baseTileCoord_X;
      userFieldObject.posY = this.baseTileCoord_Y;
      userFieldObject.remainedCount = this.RemainCount;

      userFieldObject.isSetPassword = this.IsHavePassword;
      userFieldObject.passwordColor = this.FoodPasswordColor;
      userFieldObject.password = this.FoodPassword;

      if (this.CurrentFarm != null)
      {
        // The farm writes its own fields into the same object. Reading CurrentFarm can create an
        // empty farm first.
        this.CurrentFarm.ApplyToVO(ref userFieldObject);
      }
    }
    #endregion

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 정보를 얻어오기 위해 뷰어 리스트 정보를 초기화 하는 작업을 수행
    /// </summary>
    public void ClearFoodInfo()
    {
      // Only the eater list is cleared. RemainCount keeps its value until SetFoodInfoRemainCount
      // or the five-argument SetFoodInfo recomputes it.
      EatingUserSlotList.Clear();
    }

    /// <summary>
    /// FarmingData 를 설정하는 작업
    /// </summary>
    /// <param name="userFarmData"></param>
    public void SetReservedFarmDataToCDFarm(UserFarmData userFarmData)
    {
      // regTime serves as the identity of a reserved farm. A matching entry is updated in place;
      // otherwise a new CDFarm built from the data is appended. Nothing happens when the list is
      // null.
      if (this.ReservedFarmDataList != null)
      {
        for (int i = 0; i < ReservedFarmDataList.Count; i++)
        {
          var targetFarmData = ReservedFarmDataList[i];
          if (targetFarmData != null && targetFarmData.userFarmData.regTime == userFarmData.regTime)
          {
            targetFarmData.SetByDB(userFarmData);
            return;
          }
        }
        var newFarmData = new CDFarm();
        newFarmData.SetByDB(userFarmData);
        ReservedFarmDataList.Add(newFarmData);
      }
    }

    /// <summary>
    /// FarmingData 를 삭제하는 작업
    /// </summary>
    /// <param name="farm"></param>
    public void RemoveReservedFarmData(CDFarm farm)
    {
      if (this.ReservedFarmDataList != null)
      {
        // Removes the first entry equal to farm; nothing changes if farm is absent.
        this.ReservedFarmDataList.Remove(farm);
      }
    }

    /// <summary>
    /// farm데이터를 삭제하는 작업
    /// </summary>
    /// <param name="regTime"></param>
    public void RemoveReservedFarmByRegTime(long regTime)
    {
      if (this.ReservedFarmDataList != null)
      {
        for (int i = 0; i < ReservedFarmDataList.Count; i++)
        {
          var targetFarmData = ReservedFarmDataList[i];
          if (targetFarmData != null && targetFarmData.userFarmData.regTime == regTime ) { this.ReservedFarmDataList.Remove(targetFarmData); }
        }
      }
    }

    /// <summary>
    /// 농장 정보 얻어오는 함수 ( CurrentFarmingData + ReservedFarmingDataList )
    /// </summary>
    /// <returns></returns>
    public List<CDFarm> GetAllFarmingData()
    {
      // Collects the current farm first, then the reserved farms in list order. Only farms whose
      // userFarmData has a farmingDataId above zero are kept. The returned list is new, but the
      // CDFarm instances in it are shared with this object.
      List<CDFarm> returnFarmID = new List<CDFarm>();

      // 기본 farm 값
      if (this.CurrentFarm != null && this.CurrentFarm.userFarmData != null && this.CurrentFarm.userFarmData.farmingDataId > 0)
      {
        returnFarmID.Add(CurrentFarm);
      }

      // 예비 farmDataList
      if (this.ReservedFarmDataList != null)
      {
        for (int i = 0; i < ReservedFarmDataList.Count; i++)
        {
          var targetFarmData = ReservedFarmDataList[i];
          if (targetFarmData != null 
            && targetFarmData.userFarmData != null
            && targetFarmData.userFarmData.farmingDataId > 0)
          {
            returnFarmID.Add(targetFarmData);
          }
        }
      }

      return returnFarmID;
    }

    /// <summary>
    /// 음식 정보 리스트에 음식 정보 더하기
    /// </summary>
    /// <param name="foodTable"></param>
    public bool SetFoodInfo(UserFoodTableEx foodTable)
    {
      // Invalid 사용자 처리 ( 타인의 역 ) 
      CDProfileImageSlot viewerInfo = new CDProfileImageSlot();
      // An empty nickname marks the user as invalid, and a PlayerID containing "npc." marks an
      // NPC. PlayerID must not be null for the Contains call.
      viewerInfo.PlayerID = foodTable.eaterId;
      viewerInfo.ProfileUrl = foodTable.profileUrl;
      viewerInfo.PlayerNickName = foodTable.eaterNickName;
      if (string.IsNullOrEmpty(foodTable.eaterNickName) )
      {
        viewerInfo.IsInvalidUser = true;
      }

      viewerInfo.IsNpc = viewerInfo.PlayerID.Contains("npc.");

      viewerInfo.FoodOrderNo = foodTable.orderNo;

      //식사중인 유저들의 프로필 정보를 갱신
      AddEatingUserSlotList(viewerInfo);

      // Always returns true. RemainCount is not recomputed here; SetFoodInfoRemainCount does that.
      return true;
    }

    /// <summary>
    /// FieldObject의 필드에 바인딩된 변수로만 RemainCount를 계산
    /// </summary>
    public void SetFoodInfoRemainCount()
    {
      DBC_ItemData itemData = this.ItemData;
      if (itemData != null)
      {
        // The count is EatableCnt minus the recorded eaters, floored at 0. For example, EatableCnt
        // 5 with 2 eaters gives 3, and with 7 eaters gives 0.
        RemainCount = System.Math.Max(0, itemData.EatableCnt - EatingUserSlotList.Count);
      }
      else
      {
        // Without item data, RemainCount keeps its value and the error is reported through
        // Fabric_Exception.
        RsUtil.Fabric_Exception("CDFieldObject.SetFoodInfo(UserFoodTableEx) dbcItemData is null", string.Format("ItemID = {0}", Item_ID));
      }
    }

    /// <summary>
    /// Adds the eater like the other overload but has no invalid-user check, and it recomputes
    /// RemainCount right away.
    /// </summary>
    public void SetFoodInfo(string eaterId, string eaterNickName, string eaterProfilUrl, int remainCount, int orderNo)
    {
      // Invalid 사용자 처리 ( 타인의 역 ) 
      CDProfileImageSlot viewerInfo = new CDProfileImageSlot();
      viewerInfo.PlayerID = eaterId;
      viewerInfo.ProfileUrl = eaterProfilUrl;
      viewerInfo.PlayerNickName = eaterNickName;

      viewerInfo.IsNpc = viewerInfo.PlayerID.Contains("npc.");

      viewerInfo.FoodOrderNo = orderNo;

      //식사중인 유저들의 프로필 정보를 갱신
      AddEatingUserSlotList(viewerInfo);

      // 잔여음식테이블을 갱신
      // ※잔여 음식 최신화(이벤트에서 호출되므로)
      DBC_ItemData itemData = this.ItemData;
      if (itemData != null)
      {
        int newRemainCount = System.Math.Max(0, itemData.EatableCnt - EatingUserSlotList.Count);
        // A mismatch with the server's remainCount is only reported. The locally computed value is
        // stored either way.
        if (newRemainCount != remainCount)
        {
          RsUtil.Fabric_Exception("CDFieldObject.SetFoodInfo(string, string, int) remainCount miss Matching", string.Format("newRemainCount = {0}, remainCount = {1}", newRemainCount, remainCount));
        }
        RemainCount = newRemainCount;
      }
      else
      {
        RsUtil.Fabric_Exception("CDFieldObject.SetFoodInfo(string, string, int) dbcItemData is null", string.Format("ItemID = {0}", Item_ID));
      }
    }

    /// <summary>
    /// 식사중인 유저들의 프로필 정보를 갱신
    /// </summary>
    /// <param name="slotInfo"></param>
    void AddEatingUserSlotList(CDProfileImageSlot slotInfo)
    {
      // Slots are unique by FoodOrderNo, so a repeated event for the same order adds no second
      // eater and does not lower RemainCount twice.
      foreach (CDProfileImageSlot existSlot in EatingUserSlotList)
      {
        if(existSlot.FoodOrderNo == slotInfo.FoodOrderNo)
        {
          return;
        }
      }
      EatingUserSlotList.Add(slotInfo);
    }

    public TileCoord GetBaseTileCoord()
    {
      return new TileCoord(this.baseTileCoord_X, this.baseTileCoord_Y);
    }

    public void SetBaseTileCoord(TileCoord coord)
    {
      this.baseTileCoord_X = coord.x;
      this.baseTileCoord_Y = coord.y;
    }

    public bool IsModifed(CDFieldObject other)
    {
      // Compares only the keys, flip, position and password fields; item id, remaining count,
      // upgrade and farm data are not checked. FoodPassword is compared as a reference, so a
      // different list with equal contents counts as modified.
      if (FieldObject_ClientKey != other.FieldObject_ClientKey) return true;
      if (FieldObject_UniqueKey != other.FieldObject_UniqueKey) return true;
      if (Parent_ClientKey != other.Parent_ClientKey) return true;
      if (Parent_UniqueKey != other.Parent_UniqueKey) return true;

      if (isFlip != other.isFlip) return true;
      if (baseTileCoord_X != other.baseTileCoord_X) return true;
      if (baseTileCoord_Y != other.baseTileCoord_Y) return true;
      if (IsHavePassword != other.IsHavePassword) return true;
      if (FoodPassword != other.FoodPassword) return true;
      if (FoodPasswordColor != other.FoodPasswordColor) return true;

      return false;
    }

    public void SetUpgradeEndTime(int UpgradeTimeTotalSeconds)
    {
      // The end time is now plus the given seconds, so 3600 gives UtcNow + 1 h. CheckFinishUpgrade
      // compares against this value later.
      this.UpgradeTime      = RsTimeSystem.UtcNow + new System.TimeSpan( 0 , 0 , 0 , UpgradeTimeTotalSeconds );
      this.UpgradeState     = eFieldObjectState.UpgradeProgress;
    }

    public bool CheckFinishUpgrade()
    {
      // Returns true only on the switch from UpgradeProgress to UpgradeFinish once UpgradeTime has
      // passed. Any other upgrade state returns false and is left unchanged.
      if( this.UpgradeState == eFieldObjectState.UpgradeProgress
        && this.UpgradeTime <= RsTimeSystem.UtcNow )
      {
        this.UpgradeState     = eFieldObjectState.UpgradeFinish;
        return true;
      }
      return false;
    }

  }
}
