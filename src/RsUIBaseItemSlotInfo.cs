/*
 * Drives one item slot widget. The SetItemSlot overloads resolve an item id or unique inventory
 * item to item data, then turn on the background and icon and set the count, skin-color layers,
 * character-fit alarm, name, description and the food or decoration strip. While the dye window is
 * open, it also updates the dye lock overlays. Other methods hide parts of the slot, show a size
 * strip, mark favorites, or pass indicator requests for the background sprite. Many fields are
 * optional and are checked for null or handed to RsUtil helpers.
 */
using ZenteDex.GameData;
using ZenteDex.GameContext;
using UnityEngine;

public class RsUIBaseItemSlotInfo : MonoBehaviour
{
    public UISprite m_ItemBGSprite;
    public UISprite m_ItemIconSprite;
    public UILabel m_ItemCountLabel;
    public UILabel m_ItemGradeLabel;
    public UISprite m_ItemCountBGSprite;
    public UISprite m_ItemGradeBGSprite;
    public UISprite m_ItemOutlineBGSprite = null;

    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;

    public GameObject m_Itemalarm;

    public GameObject m_ItemEmptyBG;

    public GameObject m_BadgeEquip;

    public UILabel m_ItemNameLabel;
    public UILabel m_ItemDescLabel;

    public UIWidget m_FoodInfoWidget;
    public RsUIChildWidgetAlign m_DecoAlignWidget;
    public UILabel m_FoodCountLabel;
    public UILabel m_DecoLabel;

    public RsUIChildWidgetAlign m_SizeAlignWidget;
    public UILabel m_SizeLabel;

    public UIWidget m_FoodRewardInfoWidget;
    public RsUIItemIcon[] m_FoodGetItemIcons;
    public UIWidget[] m_FoodGetItemTableWidgets;

    public GameObject m_ItemDyeLock;
    public GameObject m_ItemDyeApplyLock;
    public GameObject m_DyeUseLock;

    public GameObject m_FreeInvenWidget;
    public GameObject m_FreeDressRoomWidget;

    public GameObject m_FavoriteWidget;

    /// <summary>
    /// 최초의 ItemBG 이미지 사이즈 크기
    /// </summary>
    Vector2 m_OrignSize = Vector2.zero;

    /// <summary>
    /// ItemBG 이미지의 가로 세로 크기를 수정
    /// </summary>
    /// <param name="wCount">가로의 수만큼 원본 크기를 곱함</param>
    /// <param name="hCount">세로의 수만큼 원본 크기를 곱함</param>
    public void SetSpriteSize(int wCount, int hCount)
    {
        if (null == m_ItemBGSprite) { return; }

        //최초의 사이즈 설정
        if (m_OrignSize == Vector2.zero)
        {
            // Captured once, so later calls scale from the first size instead of compounding.
            m_OrignSize = new Vector2(m_ItemBGSprite.width, m_ItemBGSprite.height);
        }

        //원본 크기에서 가로 세로 Count만큼 곱래서 세팅
        m_ItemBGSprite.width = (int)m_OrignSize.x * wCount;

        m_ItemBGSprite.height = (int)m_OrignSize.y * hCount;
    }


    public void SetItemSlot(int Item_ID, int Item_Count = 1, UIRect parentRect = null)
    {
        // An unknown id leaves the slot unchanged; skin colors default to 0 and the free badges
        // are not force-hidden.
        var dbcItemData = DBC_ItemData.GetData(Item_ID);
        if (dbcItemData == null)
            return;

        SetItemSlot(dbcItemData, Item_Count, 0, 0, false, parentRect);
    }

    public void SetItemSlot(CDInventoryUniqItem UniqItem, int Item_Count = 1, UIRect parentRect = null)
    {
        // Uses the unique item's own two skin color ids.
        SetItemSlot(UniqItem.ItemData, Item_Count, UniqItem.SkinColorIdA, UniqItem.SkinColorIdB, false, parentRect);
    }

    public void SetItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1, int SkinColorIdA = 0, int SkinColorIdB = 0, bool IsForceHideFree = false, UIRect parentRect = null)
    {
        if (dbcItemData == null)
            return;

        RsUtil.SetActive(m_ItemBGSprite, true);
        RsUtil.SetActive(m_ItemGradeBGSprite, true);

        if(dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
        {
            // Place items of type NONE or PRODUCETYPE show no icon; every other item takes its
            // icon from its atlas type and icon id.
            if (dbcItemData.PlaceType == Type_ItemPlaceType.NONE || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (m_ItemIconSprite != null)
                {
                    RsUtil.SetActive(m_ItemIconSprite, false);
                }
            }
            else
            {
                RsUtil.SetActive(m_ItemIconSprite, true);
                RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
            }
        }
        else
        {
            RsUtil.SetActive(m_ItemIconSprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
        }


        if (m_ItemCountLabel != null)
        {
            // The label is shown only for counts above 1, but its text is set either way.
            RsUtil.SetActive(m_ItemCountLabel, 1 < Item_Count);
            m_ItemCountLabel.text = Item_Count.ToString();
        }

        if(m_ItemCountBGSprite != null)
        {
            m_ItemCountBGSprite.UpdateAnchors();
        }



        #region Skin layer

        RsUtil.SetIconSkinColorBGLayer(dbcItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, SkinColorIdA, SkinColorIdB);
        #endregion


        if (m_Itemalarm != null)
        {
            // The alarm shows when none of the item's required body types equals the current
            // character's Char_ID, so an empty requirement array also shows it.
            bool IsUseCharType = false;
            for (int i = 0; i < dbcItemData.ReqBodyTypeArray.Length; i++)
            {
                if ((int)dbcItemData.ReqBodyTypeArray[i] == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
                {
                    IsUseCharType = true;
                    break;
                }
            }
            m_Itemalarm.SetActive(IsUseCharType == false);
        }

        RsUtil.SetLabelText(m_ItemNameLabel, dbcItemData.Name);
        RsUtil.SetLabelText(m_ItemDescLabel, RsString.GetWithFormat(dbcItemData.Desc));

        SetGetItemInfo(dbcItemData, parentRect);

        // Dye locks are refreshed only while the dye main window is open, using that window's dye
        // stack item and target item.
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
        {
            UpdateDyeInfo(RsUIMode.WindowDyeMain.DyeStackItemData, RsUIMode.WindowDyeMain.TargetItemData, dbcItemData);
        }

        RsUtil.SetActive(m_ItemEmptyBG, false);

        // The inventory badge goes to non-unique items and the dressing room badge to unique ones;
        // each needs UseSlot false and IsForceHideFree false.
        RsUtil.SetActive(m_FreeInvenWidget, IsForceHideFree == false && dbcItemData.IsUnique == false && dbcItemData.UseSlot == false);
        RsUtil.SetActive(m_FreeDressRoomWidget, IsForceHideFree == false && dbcItemData.IsUnique == true && dbcItemData.UseSlot == false);
    }

    public void SetFavorite(bool IsActive)
    {
        if (null != m_FavoriteWidget)
        {
            RsUtil.SetActive(m_FavoriteWidget, IsActive);
        }
    }

    /// <summary>
    /// IsDiffPart is set when the target's skin type is a part this item cannot dye; IsSamePart is
    /// set when the dye item cannot dye this item's part. Example: a HAIR target and an item with
    /// IsDyeingHair false set IsDiffPart, which shows m_DyeUseLock.
    /// </summary>
    public void UpdateDyeInfo(DBC_ItemData DyeItemData, DBC_ItemData TargetItemData, DBC_ItemData dbcItemData)
    {
        bool IsSamePart = false;
        bool IsDiffPart = false;

        if (TargetItemData != null)
        {
            switch (TargetItemData.SkinType)
            {
                case Type_ItemCharSkinType.CLOTHES:
                    if (dbcItemData != null) IsDiffPart = !dbcItemData.IsDyeingCloth;
                    break;

                case Type_ItemCharSkinType.HAIR:
                    if (dbcItemData != null) IsDiffPart = !dbcItemData.IsDyeingHair;
                    break;

                case Type_ItemCharSkinType.EYE:
                    if (dbcItemData != null) IsDiffPart = !dbcItemData.IsDyeingEye;
                    break;
            }
        }

        if (dbcItemData != null)
        {
            switch (dbcItemData.SkinType)
            {
                case Type_ItemCharSkinType.CLOTHES:
                    if (DyeItemData != null) IsSamePart = !DyeItemData.IsDyeingCloth;
                    break;

                case Type_ItemCharSkinType.HAIR:
                    if (DyeItemData != null) IsSamePart = !DyeItemData.IsDyeingHair;
                    break;

                case Type_ItemCharSkinType.EYE:
                    if (DyeItemData != null) IsSamePart = !DyeItemData.IsDyeingEye;
                    break;
            }
        }

        if (m_ItemDyeLock != null)
        {
            if (dbcItemData != null)
                RsUtil.SetActive(m_ItemDyeLock, !dbcItemData.IsSkinColorA && !dbcItemData.IsSkinColorB);
            else
                RsUtil.SetActive(m_ItemDyeLock, false);
        }

        if (m_ItemDyeApplyLock != null)
            RsUtil.SetActive(m_ItemDyeApplyLock, IsSamePart && !m_ItemDyeLock.activeSelf);

        if (m_DyeUseLock != null)
            RsUtil.SetActive(m_DyeUseLock, IsDiffPart);
    }

    /// <summary>
    /// Resets the food, reward and deco widgets and empties every reward icon first. A null item,
    /// or one with neither a food count nor a deco point, therefore leaves them hidden. A food
    /// count above 0 takes precedence over deco points.
    /// </summary>
    public void SetGetItemInfo(DBC_ItemData dbcItemData, UIRect parentRect)
    {
        if (m_FoodInfoWidget != null)
            RsUtil.SetActiveWithTweenPlayer(m_FoodInfoWidget.gameObject, false);
        if (m_FoodRewardInfoWidget != null)
            RsUtil.SetActiveWithTweenPlayer(m_FoodRewardInfoWidget.gameObject, false);
        RsUtil.SetActive(m_DecoAlignWidget, false);

        if (m_FoodGetItemIcons != null)
        {
            foreach (var getIcon in m_FoodGetItemIcons)
                getIcon.EmptySlot();
        }

        if (dbcItemData == null)
            return;


        if (0 < dbcItemData.EatableCnt)
        {
            if (m_FoodInfoWidget != null)
                RsUtil.SetActiveWithTweenPlayer(m_FoodInfoWidget.gameObject, true);

            RsUtil.SetLabelText(m_FoodCountLabel, string.Format("{0}", dbcItemData.EatableCnt));
            if (dbcItemData.EFBonusItemIdArray != null && 0 < dbcItemData.EFBonusItemIdArray.Length)
            {
                if (m_FoodRewardInfoWidget != null)
                    RsUtil.SetActiveWithTweenPlayer(m_FoodRewardInfoWidget.gameObject, true);

                if (m_FoodGetItemTableWidgets != null)
                {
                    foreach (var widget in m_FoodGetItemTableWidgets)
                        RsUtil.SetActive(widget, dbcItemData.EFBonusItemIdArray.Length <= 1);
                }

                if (m_FoodGetItemIcons != null)
                {
                    int itemId = 0;
                    int i;
                    for (i = 0; i < m_FoodGetItemIcons.Length; ++i)
                    {
                        // Icons past the bonus array, or with id 0, stay empty from the earlier
                        // reset. Example: two bonus ids and three icons fill icons 0 and 1.
                        itemId = dbcItemData.EFBonusItemIdArray.Length > i ? dbcItemData.EFBonusItemIdArray[i] : 0;
                        if (itemId != 0)
                            m_FoodGetItemIcons[i].SetItem(itemId, parentRect);
                    }
                }
            }

            RsUtil.SetActive(m_SizeAlignWidget, false);
        }
        else if (0 != dbcItemData.DecoPoint)
        {
            RsUtil.SetActive(m_DecoAlignWidget, true);

            bool colorResult;
            Color color;
            int deco = dbcItemData.DecoPoint;
            string decoColor = string.Empty;

            // Positive deco points use the first color. Negative ones use the second color when
            // the user's calculated deco point for the item is non-negative, and grey otherwise. A
            // deco penalty forces grey in every case.
            if (0 <= deco)
            {
                decoColor = "#E66767FF";
            }
            else
            {
                if (0 <= RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(dbcItemData.ItemId)) //조건 만족
                    decoColor = "#3580acFF";
                else
                    decoColor = "#B2A6A5FF";
            }

            if (RsGlobalUserMgr.Get.MyData.IsCheckDecoPenalty(dbcItemData.ItemId))
            {
                decoColor = "#B2A6A5FF";
            }

            colorResult = ColorUtility.TryParseHtmlString(decoColor, out color);

            // Example: 5 shows "+5", -3 shows "-3".
            RsUtil.SetLabelText(m_DecoLabel, 0 < deco ? string.Format("+{0}", deco) : deco.ToString());

            // The color is applied only if the hex string parses.
            if (colorResult)
                RsUtil.SetWidgetColor(m_DecoLabel, color);

            if (m_DecoAlignWidget != null)
                m_DecoAlignWidget.ReAlign();

            RsUtil.SetActive(m_SizeAlignWidget, false);
        }
    }


    public void UpdateAnchors()
    {
        if (null != m_ItemCountBGSprite)
        {
            m_ItemCountBGSprite.UpdateAnchors();
        }
    }

    public void EmptySlot()
    {
        // SetItemSlot turns the background and grade background back on and hides the empty
        // background again.
        RsUtil.SetActive(m_ItemBGSprite, false);
        RsUtil.SetActive(m_ItemGradeLabel, false);
        RsUtil.SetActive(m_ItemCountLabel, false);
        RsUtil.SetActive(m_ItemIconSprite, false);
        RsUtil.SetActive(m_ItemGradeBGSprite, false);
        RsUtil.SetActive(m_SkinColorBGLayerA, false);
        RsUtil.SetActive(m_SkinColorBGLayerB, false);

        RsUtil.SetActive(m_ItemEmptyBG, true);
    }

    public void OnlyIconShow()
    {
        // Unlike ShowIconOnly, this disables the background sprite component instead of its
        // object, forces the icon on and hides the empty background, but leaves the skin layers
        // alone.
        m_ItemBGSprite.enabled = false;
        RsUtil.SetActive(m_ItemGradeLabel, false);
        RsUtil.SetActive(m_ItemCountLabel, false);
        RsUtil.SetActive(m_ItemIconSprite, true);
        RsUtil.SetActive(m_ItemGradeBGSprite, false);
        m_ItemEmptyBG.SetActive(false);
    }

    public void SpawnIndicator(eRsIndicatorOption option)
    {
        // The indicator attaches to the background sprite; nothing happens when no indicator
        // manager exists.
        if (RsUIPanelIndicatorMgr.Get != null)
            RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option);
    }

    public void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ItemBGSprite);
    }

    public void SetItemSize(int width, int height)
    {
        // Example: width 2 and height 3 give "2X3"; the food, reward and deco strips are hidden
        // afterwards.
        RsUtil.SetLabelText(m_SizeLabel, string.Format("{0}X{1}", width, height));

        if (m_SizeAlignWidget != null)
        {
            RsUtil.SetActive(m_SizeAlignWidget, true);
            m_SizeAlignWidget.ReAlign();
        }

        if (m_FoodInfoWidget != null)
            RsUtil.SetActiveWithTweenPlayer(m_FoodInfoWidget.gameObject, false);
        if (m_FoodRewardInfoWidget != null)
            RsUtil.SetActiveWithTweenPlayer(m_FoodRewardInfoWidget.gameObject, false);
        RsUtil.SetActive(m_DecoAlignWidget, false);
    }

    /// <summary>
    /// ItemBG, Grade, SkinColor 레이어를 Off 시킨다.
    /// </summary>
    public void ShowIconOnly()
    {
        // The count label and icon keep their current state.
        RsUtil.SetActive(m_ItemBGSprite, false);
        RsUtil.SetActive(m_ItemGradeLabel, false);
        RsUtil.SetActive(m_ItemGradeBGSprite, false);
        RsUtil.SetActive(m_SkinColorBGLayerA, false);
        RsUtil.SetActive(m_SkinColorBGLayerB, false);
    }
}
