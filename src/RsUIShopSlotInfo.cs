/*
 * Draws one shop goods slot and keeps the purchase state that other UI reads from it. SetShopSlot
 * is the main entry: it stores the item, works out tag, price, discount, open state and
 * buyability, and then sets labels, colors, lock and sold-out widgets, bundle info and gender
 * markers. The computed ResultPrice and PriceType are later read through UpdatePriceValue,
 * GetTotalPrice and GetPriceType, so these must be called after SetShopSlot. GetRequireLevel reads
 * OpenDataIdArray and OpenValueArray, which SetShopSlot assigns before calling it. The remaining
 * methods adjust price display, slot size and indicators on an already filled slot.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUIShopSlotInfo : MonoBehaviour
{
    // 판매 뱃지 프리팹 Background
    public UIWidget m_ParentWidget;

    // 아이템 이 Background 아이콘에 추가된 경우를 체크
    public UISprite m_ItemBGSprite;

    // 아이템 아이콘 Sprite
    public UISprite m_ItemIconSprite;

    // 판매 아이템 잠금/해제 프리팹
    public UIWidget[] m_ItemLockedWidgets;

    // 판매 아이템 품절/활성 프리팹
    public UIWidget[] m_ItemCountOverWidgets;

    // 판매 태그 아이콘
    public UISprite m_SaleIconSprite;

    // 판매 태그 퍼센트
    public UILabel m_SaleValueLabel;

    // 판매 태그 아이콘
    public UISprite m_TagIconSprite;

    // 판매 태그 문자열
    public UILabel m_TagIconNameLabel;

    // 판매 금액 아이콘
    public UISprite m_PriceTypeIconSprite;

    // 판매 금액 수량
    public UILabel m_PriceValueLabel;

    // 세일 선
    public UISprite m_SaleLineSprite;

    // 세일가
    public UILabel m_SalePriceValueLabel;

    // 판매 수량 아이콘 Sprite
    public UISprite m_HaveCountBGSprite;

    // 판매 수량
    public UILabel m_HaveCountLabel;

    // 구매시 구매 수량
    public UILabel m_CountLabel;

    // 판매 아이템 이름
    public UILabel m_NameLabel;

    // 판매 아이템 설명
    public UILabel m_DescLabel;

    // 요구 레벨
    public UILabel m_RequireLevelLabel;

    // 데코레이션
    public UILabel m_DecoLabel;

    // 우측 제한 라벨
    public UILabel m_R_LimitLabel;

    // 좌측 제한 라벨
    public UILabel m_L_LimitLabel;

    /// <summary>
    /// Re-aligned after every price text change so the icon and the number stay laid out together.
    /// </summary>
    public RsUIChildWidgetAlign m_PriceAlign;

    // 바코드 리더에서 쓰는 레이아웃
    public RsUIBaseItemSlotInfo m_BaseItemInfo;

    public UIWidget m_GenderBoyWidget;

    public UIWidget m_GenderGirlWidget;

    public UIWidget m_DyeUnableWidget;

    [HideInInspector]
    public bool IsOpen = false;

    [HideInInspector]
    public bool IsSale = false;

    [HideInInspector]
    public bool IsPossileBuying = false;

    [HideInInspector]
    public int[] OpenDataIdArray;

    [HideInInspector]
    public int[] OpenValueArray;

    [HideInInspector]
    public int ItemValue;

    [HideInInspector]
    public Type_BuyMethodType BuyMethodType;

    /// <summary>
    /// Set by SetShopSlot and exposed read-only through ItemData.
    /// </summary>
    private DBC_ItemData m_ItemData = null;
    public DBC_ItemData ItemData { get { return m_ItemData; } }


    /** 상품 가격 정보 */
    private int SaleRateValue = 0;

    /// <summary>
    /// Undiscounted total for the whole bundle: the unit price times ItemValue on the in-game
    /// currency path, or the billing price on the real cash path.
    /// </summary>
    private double PriceValue = 0;
    private Ref_PriceType PriceType = Ref_PriceType.Max;
    /// <summary>
    /// Discounted price rounded up, assigned only on the non-REALCASH path of SetShopSlot.
    /// </summary>
    private int ResultPrice = 0;


    // 아이템 구매 상태별 텍스트 색깔 처리
    public Color SHOP_COLOR_BUY_IMPOSSIBLE = new Color32(178, 166, 165, 255);         // B2A6A5

    public Color SHOP_LEVEL_COLOR_BUY_POSSIBLE = new Color32(107, 77, 62, 255);       // 6B4D3E

    public Color SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS = new Color32(230, 103, 103, 255); // E66767

    public Color SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS = new Color32(53, 128, 172, 255); // 3580AC

    public Color SHOP_COUNT_BG_COLOR_BUY_IMPOSSIBLE = new Color32(255, 82, 78, 255);  // FF524E

    public Color SHOP_COUNT_BG_COLOR_BUY_POSSIBLE = new Color32(116, 75, 65, 255);    // 744B41


    // 묶음 보상 정보
    public UIWidget m_LimitShareGroupInfoWidget;

    public UILabel m_LimitShareGroupGetItemCountLabel;

    public UISprite m_LimitShareGroupGetItemSprite;

    public UIWidget[] m_UpdateAnchorList;

    /// <summary>
    /// Captured once on the first SetParentWidgetSize call, with zero meaning not yet captured, so
    /// repeated resizes multiply the original size instead of compounding.
    /// </summary>
    private Vector2 m_OrignSize = Vector2.zero;

    /// <summary>
    /// Returns with no UI change if the goods row or its item row is missing, and never forces the
    /// purchase.
    /// </summary>
    public void SetShopSlot (DBC_ShopGoods dbcShopGoodsData)
    {
        if (dbcShopGoodsData == null)
            return;

        DBC_ItemData itemData = DBC_ItemData.GetData (dbcShopGoodsData.ItemId);
        if(itemData == null)
            return;

        SetShopSlot(itemData, dbcShopGoodsData.ItemValue, false, dbcShopGoodsData.BuyMethodType);
    }

    /// <summary>
    /// 아이템 정보 갱신
    /// </summary>
    public void SetShopSlot(DBC_ItemData dbcItemData, int ItemValue, bool IsForceBuy, Type_BuyMethodType BuyMethodType)
    {
        // A null item leaves the slot untouched; otherwise the item, bundle size and buy method
        // are stored before any UI work so ItemData is current for the code below.
        if (dbcItemData == null)
            return;

        m_ItemData = dbcItemData;
        this.ItemValue = ItemValue;
        this.BuyMethodType = BuyMethodType;

        RsUtil.SetLabelText(m_NameLabel, dbcItemData.Name);
        RsUtil.SetLabelText(m_DescLabel, RsString.GetWithFormat(dbcItemData.Desc));

        // 할인 문구 처리
        SaleRateValue = ZenteDex.GameContext.CDShop.Get.GetDisCountByItemId(dbcItemData.ItemId);
        IsSale = (SaleRateValue > 0);

        // An active discount always shows the SALE tag; otherwise the item's own tag is used,
        // except that a table SALE tag with no active discount is turned into NONE.
        Ref_IconTagType eTagType = (SaleRateValue > 0 ? Ref_IconTagType.SALE : dbcItemData.IconTag);

        if (eTagType == Ref_IconTagType.SALE && SaleRateValue <= 0)
            eTagType = Ref_IconTagType.NONE;

        RsUtil.SetShopTagInfo(eTagType, m_TagIconSprite, m_TagIconNameLabel, SaleRateValue, m_SaleIconSprite, m_SaleValueLabel);

        // Placement items of place type 0 or PRODUCETYPE show no icon sprite, and every other item
        // shows its atlas icon.
        if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM &&
            (dbcItemData.PlaceType == 0 ||
             dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
        {
            if (m_ItemIconSprite != null)
                RsUtil.SetActive(m_ItemIconSprite, false);
        }
        else
        {
            RsUtil.SetActive(m_ItemIconSprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
        }

        if (dbcItemData.BuyPriceType == Ref_PriceType.REALCASH)
        {
            BillingPriceData countryPriceData =  RsBillingMgr.Get.GetBillingPriceData(dbcItemData.ItemId);
            // If the billing data is missing, PriceValue keeps whatever value it already had.
            if (countryPriceData != null)
                PriceValue = countryPriceData.price;
            PriceType = dbcItemData.BuyPriceType;
            OpenDataIdArray = dbcItemData.OpenDataIdArray;
            OpenValueArray = dbcItemData.OpenValueArray;
            RsUtil.SetShopPriceInfo(eTagType, PriceType, PriceValue, SaleRateValue, m_PriceValueLabel, m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite, countryPriceData);
        }
        else
        {
            // Farm types 0, ONETOMULTITYPE and USEITEMTYPE take price and open conditions from the
            // item itself, and other farm types take them from the linked farm row.
            if (dbcItemData.FarmType == 0 || dbcItemData.FarmType == Type_FarmType.ONETOMULTITYPE || dbcItemData.FarmType == Type_FarmType.USEITEMTYPE)
            {
                PriceValue = dbcItemData.BuyPriceValue * ItemValue;
                PriceType = dbcItemData.BuyPriceType;
                OpenDataIdArray = dbcItemData.OpenDataIdArray;
                OpenValueArray = dbcItemData.OpenValueArray;
            }
            else
            {
                DBC_FarmData dbcFarmData = DBC_FarmData.GetData(dbcItemData.FarmId);
                // A missing farm row ends the method here, before the lock, count, deco and anchor
                // widgets are updated.
                if (dbcFarmData == null)
                    return;

                PriceValue = dbcFarmData.BuyPriceValue * ItemValue;
                PriceType = dbcFarmData.BuyPriceType;
                OpenDataIdArray = dbcFarmData.OpenDataIdArray;
                OpenValueArray = dbcFarmData.OpenValueArray;
            }

            // With PriceValue 250 and a 15 percent discount, salePrice is 37.5 and ResultPrice
            // becomes ceil(212.5) = 213.
            float salePrice = (float)(PriceValue * SaleRateValue * 0.01f);
            ResultPrice = (int)Mathf.Ceil((float)PriceValue - salePrice);

            RsUtil.SetShopPriceInfo(eTagType, PriceType, PriceValue, SaleRateValue, m_PriceValueLabel, m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite);
        }

        IsOpen = ContextUtills.IsCheckOpenCondition(OpenDataIdArray, OpenValueArray);
        // IsForceBuy opens the slot even when its open conditions fail.
        IsOpen = IsForceBuy ? true : IsOpen;

        for (int i = 0; i < m_ItemLockedWidgets.Length; ++i)
        {
            RsUtil.SetActive(m_ItemLockedWidgets[i], !IsOpen);
        }

        bool bIsEnableItemCount = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(dbcItemData.ItemId, ItemValue);
        // A nonzero buy method skips the decoration range check, so only buy method 0 needs the
        // user's deco point range to accept this item.
        bool bIsRentalCheck = BuyMethodType != 0 ? true : RsGlobalUserMgr.Get.MyData.Profile.IsRangeDecoPoint(dbcItemData.DecoPoint);
        IsPossileBuying = (IsOpen && bIsEnableItemCount && bIsRentalCheck);
        IsPossileBuying = IsForceBuy ? true : IsPossileBuying;

        // Owning an item of the same group blocks buying even when IsForceBuy is set, because this
        // check runs after the force override.
        if (dbcItemData.ItemGroupId != 0)
        {
            bool bIsGroupItem = RsUtil.IsHaveGroupItem(dbcItemData.ItemId);
            if (bIsGroupItem)
            {
                IsPossileBuying = false;
            }
        }

        for (int i = 0; i < m_ItemCountOverWidgets.Length; ++i)
        {
            // The sold-out widgets show only for an open slot that cannot be bought, so a locked
            // slot shows its lock widgets alone.
            RsUtil.SetActive(m_ItemCountOverWidgets[i], IsOpen && !IsPossileBuying);
        }
        int dataDecoPoint = dbcItemData.DecoPoint;
        int requireLevel = GetRequireLevel(dbcItemData);
        RsUtil.SetLabelText(m_RequireLevelLabel, requireLevel.ToString());

        bool bIsSale = SaleRateValue > 0;

        if (m_R_LimitLabel != null && m_L_LimitLabel != null)
        {
            // The limit count goes in the right label when there is no discount and in the left
            // label when there is one, since the sale tag takes the other side.
            RsUtil.SetActive(m_R_LimitLabel, dbcItemData.LimitCntLevelArray.Length > 0 && !bIsSale);
            RsUtil.SetActive(m_L_LimitLabel, dbcItemData.LimitCntLevelArray.Length > 0 && bIsSale);

            if (dbcItemData.LimitCntLevelArray.Length > 0)
            {
                RsUtil.SetLabelText(m_R_LimitLabel, string.Format("{0}/6", RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcItemData.ItemId, false)));
                RsUtil.SetLabelText(m_L_LimitLabel, string.Format("{0}/6", RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcItemData.ItemId, false)));
            }
        }
            

        RsUtil.SetWidgetColor(m_RequireLevelLabel, RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel >= requireLevel ? SHOP_LEVEL_COLOR_BUY_POSSIBLE : SHOP_COLOR_BUY_IMPOSSIBLE);

        // 장식품수치 스트링및 색 셋팅
        Color DecoTextColor;
        // Non-negative deco points use the plus color; negative ones use the minus color only if
        // the user's recalculated deco total stays non-negative, and the gray color otherwise.
        if (dataDecoPoint >= 0)
        {
            DecoTextColor = SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS;
        }
        else
        {
            if (RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(dbcItemData.ItemId) >= 0)
            {
                DecoTextColor = SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS;
            }
            else
            {
                DecoTextColor = SHOP_COLOR_BUY_IMPOSSIBLE;
            }
        }
        // 장식품 패널티가 있을 경우 흐리게
        if (RsGlobalUserMgr.Get.MyData.IsCheckDecoPenalty(dbcItemData.ItemId))
        {
            // A deco penalty always grays the text, whatever color was chosen above.
            DecoTextColor = SHOP_COLOR_BUY_IMPOSSIBLE;
        }

        // 5 shows as "+5", 0 as "0", and -3 keeps its own sign as "-3".
        RsUtil.SetLabelText(m_DecoLabel, dataDecoPoint > 0 ? string.Format ("+{0}", dataDecoPoint) : dataDecoPoint.ToString ());
        RsUtil.SetWidgetColor(m_DecoLabel, DecoTextColor);

        // 판매 수량 갱신
        RsUtil.SetActive(m_HaveCountBGSprite, IsOpen);

        // The owned count and its background color appear only for an open slot; the background
        // turns red when the limit count is used up.
        if (IsOpen)
        {
            RsUtil.SetLabelText(m_HaveCountLabel, RsGlobalUserMgr.Get.MyData.GetItemCountText(dbcItemData, 0));
            RsUtil.SetWidgetColor(m_HaveCountBGSprite, RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(dbcItemData.ItemId) ? SHOP_COUNT_BG_COLOR_BUY_POSSIBLE : SHOP_COUNT_BG_COLOR_BUY_IMPOSSIBLE);
        }

        // 구매 수량 갱신
        bool bIsCountUI = ItemValue > 1;

        // The bundle count appears only for bundles of more than one that are open, though its
        // text is written for any bundle larger than one.
        RsUtil.SetActive(m_CountLabel, bIsCountUI && IsOpen);

        if (bIsCountUI)
        {
            RsUtil.SetLabelText(m_CountLabel, string.Format("x {0}", ItemValue));
        }

        // The bundle info is hidden first so a reused slot does not keep a previous item's bundle
        // display.
        RsUtil.SetActive(m_LimitShareGroupInfoWidget, false);

        // 묶음일 경우 AB 표시
        if (dbcItemData.LimitShareGroupId != 0)
        {
            DBC_LimitShareGroup limitShareGroup = RsNetGameData.Get.GetLimitShareGroupData(ItemData.LimitShareGroupId, ItemData.ItemId);
            // Bundle info is shown only when the group's limit count is above 1, and its icon
            // comes from the first result item of the first farm row for this item.
            if (limitShareGroup != null && limitShareGroup.LsgLimitCnt > 1)
            {
                RsUtil.SetActive(m_LimitShareGroupInfoWidget, true);
                RsUtil.SetLabelText(m_LimitShareGroupGetItemCountLabel, string.Format("x{0}", limitShareGroup.LsgLimitCnt));

                // 묶음 상품으로 획득 가능한 아이템의 이미지 셋팅
                List<DBC_FarmData> farmDataList = RsNetGameData.Get.GetFarmDatasByItemID(dbcItemData.ItemId);
                if (farmDataList.Count > 0)
                {
                    int[] farmResItemIdList = farmDataList[0].GetItemIdArray;

                    if (farmResItemIdList.Length > 0)
                    {
                        DBC_ItemData resItemData = DBC_ItemData.GetData(farmResItemIdList[0]);

                        if (resItemData != null)
                        {
                            RsUIAtlasManager.Get.SetSpriteInfo(m_LimitShareGroupGetItemSprite, resItemData.AtlasType, resItemData.IconId.ToString());
                        }
                    }
                }
            }
        }

        // The dye-unable badge marks clothing that supports neither skin color A nor skin color B.
        RsUtil.SetActive(m_DyeUnableWidget, dbcItemData.ItemType == Ref_ItemType.CLOTHITEM && !dbcItemData.IsSkinColorA && !dbcItemData.IsSkinColorB);

        bool bBoy = false;
        bool bGirl = false;
        foreach (var reqBody in dbcItemData.ReqBodyTypeArray)
        {
            if (reqBody == Ref_CharData.BOY01)
            {
                bBoy = true;
            }
            else if(reqBody == Ref_CharData.GIRL01)
            {
                bGirl = true;
            }
        }

        // True when exactly one of boy or girl was found; an item listing both body types, or
        // neither, shows no gender marker.
        bool bGender = !(bBoy && bGirl) && !(!bBoy && !bGirl);

        RsUtil.SetActive(m_GenderBoyWidget, bGender && bBoy);
        RsUtil.SetActive(m_GenderGirlWidget, bGender && bGirl);

        if (m_BaseItemInfo != null)
        {
            m_BaseItemInfo.SetItemSlot(dbcItemData, 1, 0, 0, false);
        }

        // Anchors are refreshed last so they pick up the sizes and visibility set above.
        foreach (UIWidget widget in m_UpdateAnchorList)
        {
            if (widget != null)
            {
                widget.UpdateAnchors();
            }
        }
    }

    /// <summary>
    /// Shows the buy-all button of the set buy window when isLimit is true and hides it otherwise.
    /// </summary>
    public void UpdateLimitedBuy(bool isLimit)
    {
        if (!isLimit)
        {
            RsUtil.SetActive(RsUIMode.WindowShopSetBuyInfo.m_BuyAllButton, false);
        }
        else
        {
            RsUtil.SetActive(RsUIMode.WindowShopSetBuyInfo.m_BuyAllButton, true);
        }
    }

    /// <summary>
    /// 구매 수량에 따른 가격 갱신
    /// </summary>
    public void UpdatePriceValue(int Count = 1)
    {
        // The count is clamped to at least 1, so a ResultPrice of 213 shows "639" for a count of 3
        // and "213" for a count of 0; the format adds thousands separators.
        RsUtil.SetLabelText(m_PriceValueLabel, string.Format("{0:#,0.##}", ResultPrice * Mathf.Max(Count, 1)));
        if (m_PriceAlign != null)
        {
            m_PriceAlign.ReAlign();
        }
    }

    public Ref_PriceType GetPriceType()
    {
        return PriceType;
    }

    public int GetTotalPrice(int Count = 1)
    {
        // A count of zero or less returns the single-unit discounted price.
        return Count > 0 ? ResultPrice * Count : ResultPrice;
    }

    /// <summary>
    /// With more than one level threshold, the result is the highest threshold the user has
    /// reached; if the limit count is used up, it becomes the next threshold above the user's level
    /// instead. For example, thresholds [5, 10, 20] at user level 12 give 10, or 20 when the limit
    /// is used up. A result of 0 falls back to the first threshold. With one threshold or none, the
    /// first USERLEVEL open condition's value is used, and 0 is returned if there is none.
    /// </summary>
    private int GetRequireLevel(DBC_ItemData dbcItemData)
    {
        int requireLevel = 0;

        bool bIsNotLimit = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(dbcItemData.ItemId);

        if (dbcItemData.LimitCntLevelArray.Length > 1)
        {
            int userLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;

            for (int i = 0; i < dbcItemData.LimitCntLevelArray.Length; ++i)
            {
                if (userLevel < dbcItemData.LimitCntLevelArray[i])
                {
                    if (!bIsNotLimit)
                    {
                        requireLevel = dbcItemData.LimitCntLevelArray[i];
                    }
                    break;
                }
                else
                {
                    requireLevel = dbcItemData.LimitCntLevelArray[i];
                }
            }

            if (requireLevel == 0 && dbcItemData.LimitCntLevelArray.Length > 0)
            {
                requireLevel = dbcItemData.LimitCntLevelArray[0];
            }
        }
        else
        {
            for (int i = 0; i < OpenDataIdArray.Length; ++i)
            {
                if (i >= OpenDataIdArray.Length)
                    break;

                int value = OpenValueArray[i];
                
                DBC_OpenData dbcOpenData = DBC_OpenData.GetData(OpenDataIdArray[i]);
                if (dbcOpenData != null &&
                    dbcOpenData.OpenType == Ref_OpenType.USERLEVEL)
                {
                    requireLevel = value;
                    break;
                }
            }
        }

        return requireLevel;
    }

    /// <summary>
    /// Writes the icon and amount directly without touching ResultPrice or PriceType; an unknown
    /// price type leaves the display unchanged, and 12000 is shown as "12,000".
    /// </summary>
    public void SetPricePassGoodsStockTime(Ref_PriceType PriceType, int PriceValue)
    {
        DBC_PriceType dbcPriceType = DBC_PriceType.GetData((int)PriceType);
        if (dbcPriceType == null)
            return;

        RsUIAtlasManager.Get.SetSpriteInfo(m_PriceTypeIconSprite, dbcPriceType.AtlasType, dbcPriceType.SmallIcon);
        RsUtil.SetLabelText(m_PriceValueLabel, string.Format("{0:#,0}", PriceValue));
        if (m_PriceAlign != null)
        {
            m_PriceAlign.ReAlign();
        }
    }

    public void HidePriceInfo()
    {
            // 판매 금액 UI 숨김 처리
        RsUtil.SetActive(m_PriceTypeIconSprite, false);
        RsUtil.SetActive(m_PriceValueLabel, false);
        RsUtil.SetActive(m_SalePriceValueLabel, false);
    }

    /// <summary>
    /// Scales the slot background to whole multiples of its original size, so an original 100x120
    /// with wCount 2 and hCount 1 becomes 200x120; a null parent widget makes this a no-op.
    /// </summary>
    public void SetParentWidgetSize(int wCount, int hCount)
    {
        if (null == m_ParentWidget)
        {
            return;
        }

        if (m_OrignSize == Vector2.zero)
        {
            m_OrignSize = new Vector2(m_ParentWidget.width, m_ParentWidget.height);
        }

        m_ParentWidget.width = (int)m_OrignSize.x*wCount;
        m_ParentWidget.height = (int)m_OrignSize.y*hCount;

        if (m_ItemIconSprite != null)
        {
            m_ItemIconSprite.UpdateAnchors();
        }
    }

    /// <summary>
    /// 우선순위 갖는 인디케이터 소환
    /// </summary>
    public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption IndiOption = null)
    {
        // The indicator is attached to the item background sprite and nothing happens when the
        // indicator manager is absent; a null IndiOption uses the overload without extra options.
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            if (IndiOption == null)
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option);
            }
            else
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option, IndiOption);
            }
        }
    }

    /// <summary>
    /// 우선순위 갖는 인디케이터 회수
    /// </summary>
    public void DespawnIndicator()
    {
        // Removes the indicator keyed on the same background sprite that SpawnIndicator used.
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ItemBGSprite);
        }
    }
}
