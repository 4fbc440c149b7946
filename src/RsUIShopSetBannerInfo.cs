/*
 * Fills one shop set banner from a UserShopSetInfo. SettingSetBannerInfo hides every optional
 * widget, then shows either the sales-date block or its empty counterpart. It looks up the set's
 * table row and branches on the set item type: avatar sets get buff slots, an optional dressed
 * character preview and a hair-dye badge, and furniture sets get a decoration total. Each helper
 * fetches the set's goods list again through CDShop.Get.GetSetGoodsByShopSetId and skips null
 * entries. The buff, preview and deco helpers ignore bonus items, while the hair-dye check counts
 * them.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUIShopSetBannerInfo : MonoBehaviour
{
    public UIWidget m_BuffWidget;

    public UIWidget m_DecoWidget;

    public UIWidget m_SalesDayWidget;

    public UIWidget m_HairAccDyeWidget;
    
    // 한정판매 기간보여주기 옵션에 체크가 안되어 있으면 기간 출력하는 라벨을 끔
    public UIWidget m_NullWidget;

    /// <summary>
    /// Filled lazily by SettingBuff from the children of m_BuffWidget the first time a set has
    /// buffs, then reused, so slots added under the widget afterwards are not picked up.
    /// </summary>
    private RsUIBuffInfo[] m_BuffSlots;

    public RsObjectHandler m_ObjectHandler;

    public UILabel m_DecoLabel;

    public UILabel m_DateUpperLabel;

    public UILabel m_DateUnderLabel;

    public void SettingSetBannerInfo(UserShopSetInfo userShopSetInfo, UIRect ParentPanel)
    {
        // Everything is switched off first so a reused banner does not keep widgets from a
        // previous set; with a null userShopSetInfo or a missing table row the banner simply stays
        // blank.
        RsUtil.SetActive(m_BuffWidget, false);
        RsUtil.SetActive(m_DecoWidget, false);
        RsUtil.SetActive(m_SalesDayWidget, false);
        RsUtil.SetActive(m_ObjectHandler, false);
        RsUtil.SetActive(m_HairAccDyeWidget, false);
        RsUtil.SetActive(m_NullWidget, false);

        if (userShopSetInfo != null)
        {
            RsUtil.SetActive(m_NullWidget, !userShopSetInfo.showSalesDay);
            RsUtil.SetActive(m_SalesDayWidget, userShopSetInfo.showSalesDay);
            // Both date rows are written whatever showSalesDay is; only their container's
            // visibility depends on it.
            RsUtil.SetLabelText(m_DateUpperLabel, userShopSetInfo.salesDayUpperRow);
            RsUtil.SetLabelText(m_DateUnderLabel, userShopSetInfo.salesDayUnderRow);

            DBC_ShopSetInfo dbcShopSetInfo = DBC_ShopSetInfo.GetData(userShopSetInfo.shopSetId);

            if (dbcShopSetInfo != null)
            {
                switch (dbcShopSetInfo.SetItemType)
                {
                    case Type_SetItemType.AVATAR:
                        bool bBuffShow = SettingBuff(userShopSetInfo.shopSetId);
                        RsUtil.SetActive(m_BuffWidget, bBuffShow);
                        RsUtil.SetActive(m_ObjectHandler, true);
                        // The handler ends up active exactly when the table's ShowAvatar flag is
                        // set, and it is activated before SettingCharacter builds the preview on
                        // it.
                        RsUtil.SetActive(m_ObjectHandler, dbcShopSetInfo.ShowAvatar);
                        if (dbcShopSetInfo.ShowAvatar)
                        {
                            SettingCharacter(userShopSetInfo.shopSetId, ParentPanel);
                        }

                        RsUtil.SetActive(m_HairAccDyeWidget, IsAbleHairAccDye(userShopSetInfo.shopSetId));
                        break;
                    case Type_SetItemType.FUNITURE:
                        RsUtil.SetActive(m_DecoWidget, true);
                        int totalDeco = GetTotalDecoPoint(userShopSetInfo.shopSetId);
                        // A total of 5 is shown as "+5", and 0 is shown as "+0".
                        string deocStr = totalDeco >= 0 ? "+{0}" : "-{0}";
                        RsUtil.SetLabelText(m_DecoLabel, string.Format(deocStr, totalDeco));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first item in the set that is a HAIR skin with IsSkinColorB set; a null
    /// or empty goods list gives false.
    /// </summary>
    private bool IsAbleHairAccDye(int shopSetId)
    {
        List<UserShopSetItem> listGoods = CDShop.Get.GetSetGoodsByShopSetId(shopSetId);

        if (listGoods != null)
        {
            for (int i = 0; i < listGoods.Count; i++)
            {
                UserShopSetItem setItem = listGoods[i];
                if (null != setItem)
                {
                    DBC_ItemData itemData = DBC_ItemData.GetData(setItem.itemId);
                    if (null != itemData && itemData.SkinType == Type_ItemCharSkinType.HAIR && itemData.IsSkinColorB)
                        return true;
                }
            }
        }

        return false;
    }

    /** 버프 셋팅 */
    private bool SettingBuff(int shopSetId)
    {
        // Buff values from each non-bonus item are gathered through RsUtil.AddBuffValueInfo, and
        // the returned flag decides whether the caller shows m_BuffWidget.
        List<BuffValueInfo> listBuff = new List<BuffValueInfo>();

        List<UserShopSetItem> listGoods = CDShop.Get.GetSetGoodsByShopSetId(shopSetId);

        if (listGoods != null)
        {
            for (int i = 0; i < listGoods.Count; i++)
            {
                UserShopSetItem setItem = listGoods[i];
                if (setItem != null)
                {
                    DBC_ShopSetItem dbcSetItemData = DBC_ShopSetItem.GetData(setItem.shopSetItemIndex);
                    if (dbcSetItemData != null && !dbcSetItemData.IsBonusItem)
                    {
                        RsUtil.AddBuffValueInfo(ref listBuff, DBC_ItemData.GetData(setItem.itemId));
                    }
                }
            }
        }

        if (listBuff.Count > 0)
        {
            if (m_BuffWidget != null && m_BuffSlots == null)
            {
                m_BuffSlots = m_BuffWidget.GetComponentsInChildren<RsUIBuffInfo>();
            }

            if (m_BuffSlots != null)
            {
                // Slots are filled in list order and leftover slots are emptied, so 2 buffs on 3
                // slots fill slots 0 and 1 and empty slot 2; buffs beyond the slot count are not
                // shown, and with no buffs the slots are left as they were.
                for (int i = 0; i < m_BuffSlots.Length; i++)
                {
                    if (i < listBuff.Count)
                    {
                        m_BuffSlots[i].SettingBuffInfo(listBuff[i]);
                    }
                    else
                    {
                        m_BuffSlots[i].Empty();
                    }
                }
            }
        }

        return listBuff.Count > 0;
    }


    /** 캐릭터 그림 셋팅 */

    private void SettingCharacter(int shopSetId, UIRect ParentPanel)
    {
        // Builds a CDPreviewChar from the set's avatar body, face and skin color, clears its
        // equipment and equips every non-bonus item with its two skin color ids.
        if (m_ObjectHandler != null)
        {
            DBC_ShopSetInfo dbcShopSetInfo = DBC_ShopSetInfo.GetData(shopSetId);
            if (dbcShopSetInfo != null)
            {
                CDPreviewChar setPreviewChar = new CDPreviewChar();
                setPreviewChar.Char_ID = dbcShopSetInfo.AvatarBodyType;
                setPreviewChar.FaceSkinDataID = dbcShopSetInfo.AvatarFaceType;
                setPreviewChar.BodyColorDataID = dbcShopSetInfo.AvatarSkinColor;
                setPreviewChar.ClearEquip();

                List<UserShopSetItem> listGoods = CDShop.Get.GetSetGoodsByShopSetId(shopSetId);

                if (listGoods != null)
                {
                    for (int i = 0; i < listGoods.Count; i++)
                    {
                        UserShopSetItem setItem = listGoods[i];
                        if (setItem != null)
                        {
                            DBC_ShopSetItem dbcSetItemData = DBC_ShopSetItem.GetData(setItem.shopSetItemIndex);
                            if (dbcSetItemData != null && !dbcSetItemData.IsBonusItem)
                            {
                                DBC_ItemData itemData = DBC_ItemData.GetData(setItem.itemId);
                                if (null != itemData)
                                    setPreviewChar.PreivewItemEquip(itemData.ItemId, itemData.SkinColorAId, itemData.SkinColorBId);
                            }
                        }
                    }
                }

                // The clipping rect is assigned before InitCustomObject so the new preview is
                // created with the parent panel's clipping, and the stand01 idle animation is
                // started last.
                m_ObjectHandler.ClippingRectFirst = ParentPanel;
                m_ObjectHandler.InitCustomObject(setPreviewChar);
                m_ObjectHandler.SettingStartAnimInfo("stand01", String.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, String.Empty);
            }
        }
    }


    /// <summary>
    /// Sums DecoPoint times itemValue over non-bonus items, and items without item data add 0; for
    /// example, DecoPoint 3 with itemValue 2 plus DecoPoint -1 with itemValue 1 gives 5.
    /// </summary>
    private int GetTotalDecoPoint(int shopSetId)
    {
        int totalDecoPoint = 0;
        List<UserShopSetItem> listGoods = CDShop.Get.GetSetGoodsByShopSetId(shopSetId);

        if (listGoods != null)
        {
            for (int i = 0; i < listGoods.Count; i++)
            {
                UserShopSetItem setItem = listGoods[i];
                if (setItem != null)
                {
                    DBC_ShopSetItem dbcSetItemData = DBC_ShopSetItem.GetData(setItem.shopSetItemIndex);
                    if (dbcSetItemData != null)
                    {
                        if (!dbcSetItemData.IsBonusItem)
                        {
                            DBC_ItemData itemData = DBC_ItemData.GetData(setItem.itemId);
                            totalDecoPoint += (itemData != null) ? itemData.DecoPoint * setItem.itemValue : 0;
                        }
                    }
                }
            }
        }

        return totalDecoPoint;
    }
}
