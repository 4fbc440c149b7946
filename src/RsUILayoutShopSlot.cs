using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// 상점 슬롯 레이아웃 아이템 컨트롤 하기 위한 클래스
/// </summary>
public class RsUILayoutShopSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// 상점 슬롯 정보
    /// </summary>
    public RsUIShopSlotInfo m_ShopSlotInfo = null;

    /// <summary>
    /// Optional; when null, spawning shows no 3D preview and despawning has no object to release.
    /// </summary>
    public RsObjectHandler m_ObjectHandler = null;

    /// <summary>
    /// 인디케이터 표시 여부
    /// </summary>
    public bool isShowIndicator = false;

    /// <summary>
    /// Draw data for one shop slot. UniqueKey comes from the shop goods, so two entries with the
    /// same ShopID share a key.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private DBC_ItemData m_ItemData = null;

        /// <summary>
        /// 아이템 데이터
        /// </summary>
        public DBC_ItemData ItemData
        {
            get { return m_ItemData; }
        }

        private DBC_ShopGoods m_ShopGoodsData = null;

        /// <summary>
        /// 상점 아이템 데이터
        /// </summary>
        public DBC_ShopGoods ShopGoodsData
        {
            get { return m_ShopGoodsData; }
        }

        /// <summary>
        /// 인디케이터 표시 여부 옵션
        /// </summary>
        private eRsIndicatorOption m_IndicatorOption = eRsIndicatorOption.None;

        /// <summary>
        /// 유니크 키
        /// </summary>
        public override long UniqueKey
        {
            get
            {
                // -1 marks a slot with no shop goods data.
                return m_ShopGoodsData != null ? m_ShopGoodsData.ShopID : -1;
            }
        }

        /// <summary>
        /// 인디케이터 표시 여부 옵션
        /// </summary>
        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }

        public bool SetParentWidgetSize = false;

        /// <summary>
        /// Use this constructor when the slot should resize its parent widget to the w by h cells
        /// it asks for.
        /// </summary>
        public ItemSlotData(DBC_ItemData dbcItemData, DBC_ShopGoods dbcShopGoods, int w, int h, int wMax, int hMax)
        {
            m_ItemData = dbcItemData;
            m_ShopGoodsData = dbcShopGoods;

            // 이 데이터의 레이아웃 요구 크기를 지정한다.
            SetLengthCount(w, h, wMax, hMax);

            SetParentWidgetSize = true;
        }

        /// <summary>
        /// Keeps the layout's default size; the spawn step will not touch the parent widget size.
        /// </summary>
        public ItemSlotData(DBC_ItemData dbcItemData, DBC_ShopGoods dbcShopGoods)
        {
            m_ItemData = dbcItemData;
            m_ShopGoodsData = dbcShopGoods;

            SetParentWidgetSize = false;
        }
    }

    /// <summary>
    /// 상점 슬롯이 스폰 될때 초기화 해주는 함수
    /// </summary>
    /// <param name="owner"></param>
    /// <returns></returns>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Runs before the type check, so the indicator is refreshed even when the draw data is not
        // ItemSlotData.
        UpdateIndicator();

        // 데이터 유효성 검사
        if (owner.mDrawData != null &&
            owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData data = owner.mDrawData as ItemSlotData;

            // 상점 슬롯 확인
            if (m_ShopSlotInfo != null)
            {
                if (data.SetParentWidgetSize)
                {
                    m_ShopSlotInfo.SetParentWidgetSize(data.wCount, data.hCount);
                }
                
                // 상점 아이템 데이터를 적용한다.
                m_ShopSlotInfo.SetShopSlot(data.ShopGoodsData);

                if (m_ObjectHandler != null)
                {
                    // Only normal and produce-type place items get a 3D preview; any other item
                    // clears a preview left from the slot's earlier data.
                    if (data.ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                        (data.ItemData.PlaceType == Type_ItemPlaceType.NORMAL ||
                        data.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                    {
                        // 소팅 오더 관련 위젯 설정
                        RsUISortingOrderSetting so = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
                        if(so != null)
                            so.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;

                        // 클리핑하는 판넬이 2개이므로 오브젝트 핸들러에서 클리핑 판넬 하나만 가지고 연산하면 이상하질 수 있다.
                        // 그래서 클리핑 판넬을 강제로 변경해준다.
                        m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();

                        // 노말 오브젝트
                        m_ObjectHandler.SpawnFieldObjectInUI(data.ItemData.ItemId, 0, eNGUIRectKind.Large);
                    }
                    else
                        m_ObjectHandler.DespawnObject();
                }
            }
        }

        // Fires for every spawn, including spawns whose data failed the type check.
        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        // Releases the preview before the slot is reused, so it cannot appear on the next item.
        if (m_ObjectHandler != null)
            m_ObjectHandler.DespawnObject();

        if (OwnerItem != null)
        {
            ItemSlotData data = OwnerItem.GetDrawData<ItemSlotData>();

            if (m_ShopSlotInfo != null && data != null)
            {
                isShowIndicator = false;
                m_ShopSlotInfo.DespawnIndicator();
            }
        }
    }

    /// <summary>
    /// 그림 객체 그리기
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    /// <summary>
    /// 상점 슬롯 클릭시 처리
    /// </summary>
    public void OnDrawItemClick()
    {
        // While the tutorial runs, only the slot currently showing an indicator reacts to taps;
        // all other taps are dropped.
        if (Constants.IsStartTutorial)
        {
            if (isShowIndicator)
                DrawItemClick();

            return;
        }

        DrawItemClick();
    }

    private void DrawItemClick()
    {
        // 데이터 유효성 검사
        if (OwnerDrawData != null &&
            OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData data = OwnerDrawData as ItemSlotData;

            // 상점 슬롯 확인
            if (m_ShopSlotInfo != null)
            {
                // 오픈 된 상점 슬롯이 구매 가능한지 확인
                if (m_ShopSlotInfo.IsOpen && m_ShopSlotInfo.IsPossileBuying)
                {
                    // 테이블 상점 아이템이면 편집 모드 준비 실행
                    if ( data.ShopGoodsData.BuyMethodType == Type_BuyMethodType.ROOM )
                    {
                        // 편집 모드 체크
                        if (ObjectManager.instance.InRoom)
                        {
                            // 방에서는 구매할 수 없음.
                            RsString.MsgBox(Ref_MessageBox.BuyRoom_UseItem_Failed);
                            return;
                        }

                        // BuyEditModeProcess runs as the callback, which reads OwnerDrawData at
                        // that moment rather than the data captured here.
                        RsUtil.CheckShopItemPrice(data.ShopGoodsData, 1, 
                            false, 
                            BuyEditModeProcess);

                        return;
                    }
                    // 인벤가격으로 구매 가능한 아이템일 경우, 아이템 정보창을 호출한다.
                    else if ( data.ShopGoodsData.BuyMethodType == Type_BuyMethodType.BUYINVENADD)
                    {
                        // 구매 장소 보관함 변경.
                        CDItemInfo.Get.CurrentBuyPlaceType = Goods_BuyPlaceType.NormalShop_Inven;

                        // 아이템 설명 : 상점 아이템 설명 호출
                        RsUIMode.WindowItemInfo.SetShowItemInfo(data.ShopGoodsData.ItemId, eItemState.None, false, false,
                            data.ShopGoodsData.ItemValue, default(System.DateTime), data.ShopGoodsData.ShopID);
                    }
                }
                // 오픈 되지 않은 상점 슬롯
                else if(!m_ShopSlotInfo.IsOpen)
                {
                    // 상점 오픈 조건 설명
                    CDUIOpenConditionRoot openCon = new CDUIOpenConditionRoot();
                    ZenteDex.GameContext.ContextUtills.IsCheckOpenCondition(m_ShopSlotInfo.OpenDataIdArray, 
                        m_ShopSlotInfo.OpenValueArray, openCon);

                    RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, openCon, Ref_OpenTooltipType.OPENCONDITION);
                }
                //오픈 되어 있고 구매 가능하지 않음 -> 레벨 제한에 걸림
                else if(!m_ShopSlotInfo.IsPossileBuying)
                {
					// The tooltip gets the owned count, the price scaled by the share-group limit
					// count, and the level-based purchase cap. For example, ItemValue 100 with a
					// limit count of 3 gives 300.
					int curCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId, false, false, false);
					int chgLimitCnt = RsNetGameData.Get.GetLimitShareGroupCount(m_ShopSlotInfo.ItemData.LimitShareGroupId, m_ShopSlotInfo.ItemData.ItemId);
					int chgItemValue = m_ShopSlotInfo.ItemValue * chgLimitCnt;

                    int limitCnt = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(
                            m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray);

					//데코레이션 포인트
					int decorationPoint = m_ShopSlotInfo.ItemData.DecoPoint;

                    // 상점 구매 조건 설명
                    CDUIOpenConditionRoot openCon = new CDUIOpenConditionRoot();
                    ZenteDex.GameContext.ContextUtills.IsCheckBuyCondition(m_ShopSlotInfo.ItemData, curCount,
						chgItemValue, limitCnt, decorationPoint, m_ShopSlotInfo.BuyMethodType, openCon);

                    RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, openCon, Ref_OpenTooltipType.BUYCONDITION);
                }
            }
        }
    }

    void BuyEditModeProcess()
    {
        ItemSlotData data = OwnerDrawData as ItemSlotData;
        if (data != null)
        {
            // Floor and ceiling skins skip the edit circle and open the item info window, the same
            // path as inventory-price goods.
            switch (data.ItemData.PlaceSkinType)
            {
                case Type_ItemPlaceSkinType.FLOORSKIN:
                case Type_ItemPlaceSkinType.CEILINGSKIN:
                    {
                        // 띠목 스킨의 경우 원형창을 띄우지 않고 바로 아이템창을 띄워줌
                        // 구매 장소 보관함 변경.
                        CDItemInfo.Get.CurrentBuyPlaceType = Goods_BuyPlaceType.NormalShop_Inven;

                        // 아이템 설명 : 상점 아이템 설명 호출
                        RsUIMode.WindowItemInfo.SetShowItemInfo(data.ShopGoodsData.ItemId, eItemState.None, false, false,
                            data.ShopGoodsData.ItemValue, default(System.DateTime), data.ShopGoodsData.ShopID);
                    }
                    break;
                default:
                    // 원형창에 상점 데이터 셋팅
                    RsUIMode.WindowShopEditCircle.ShowCircleUI(data.ShopGoodsData, Goods_BuyPlaceType.NormalShop_Edit);
                    break;
            }
        }
    }

    /// <summary>
    /// 인디케이터 표시 함수
    /// </summary>
    /// <param name="IndiOption">인디케이터 옵션</param>
    public void UpdateIndicator(TIndicatorOption IndiOption = null)
    {
        if (m_ShopSlotInfo != null)
        {
            if (OwnerItem != null)
            {
                ItemSlotData data = OwnerItem.GetDrawData<ItemSlotData>();

                if (data != null &&
                    data.IndicatorOption != eRsIndicatorOption.None)
                {
                    m_ShopSlotInfo.SpawnIndicator(data.IndicatorOption, IndiOption);
                    isShowIndicator = true;

                    // 한번 표시되면 인디케이터 표시 옵션을 살펴보고 DespawnByTouch가 있다면 false로 변경 한다
                    if ((data.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                        data.IndicatorOption = eRsIndicatorOption.None;
                }
                else
                {
                    isShowIndicator = false;
                    m_ShopSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                // A slot with no owner item never keeps an indicator.
                isShowIndicator = false;
                m_ShopSlotInfo.DespawnIndicator();
            }
        }
    }
}
