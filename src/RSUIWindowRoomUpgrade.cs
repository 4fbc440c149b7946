/*
 * Shows what it costs to upgrade a room to its next level and sends the upgrade request.
 * ShowWindow(CDRoomInfo) stores the room first, because the show hook then fills every widget from
 * it through UpdateUpgradeInfo. The per-level field data arrays are read at index m_Level-1, and
 * at max level every value is shown as "-". The upgrade click checks price and materials. A cash
 * price goes through a confirmation message box whose YES callback closes the window and sends the
 * request; any other price type does both at once.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;


/// <summary>
/// 집 업그레이드 UI
/// </summary>
public class RsUIWindowRoomUpgrade : RsUIWindow
{
    public GameObject UpgradeBtnRoot = null;
    public GameObject UpgradeDisableBtnRoot = null;
    public GameObject MaterialA_Root = null;
    public GameObject MaterialB_Root = null;
    public RsUIItemIcon m_IconA = null;
    public RsUIItemIcon m_IconB = null;

	public UILabel m_AmountLabelA = null ;
	public UILabel m_AmountLabelB = null ;

    public UILabel m_PrevMaxDecoLabel = null;
    public UILabel m_NextMaxDecoLabel = null;

    public UISprite m_PriceIcon = null;
    public UILabel m_PriceLabel = null;

    /// <summary>
    /// Set only by ShowWindow(CDRoomInfo); every handler returns early while it is null.
    /// </summary>
    CDRoomInfo m_roominfo = null;

    public void ShowWindow(CDRoomInfo roominfo)
    {
        m_roominfo = roominfo;
        ShowWindow();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        UpdateUpgradeInfo();
    }
    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Icons are emptied on hide so that a later show for another room does not briefly keep
        // the old materials.
        if (null != m_IconA) m_IconA.EmptySlot();
        if (null != m_IconB) m_IconB.EmptySlot();

    }


    public void UpdateUpgradeInfo()
    {
        bool isCanUpgrade = true;

        if (m_roominfo == null || m_roominfo.FieldData == null)
            return;


        // At or above MaxLv there is no upgrade row to read, so every field shows "-" and only the
        // disabled button stays active. The return comes before any array is indexed.
        if (m_roominfo.FieldData.MaxLv <= m_roominfo.m_Level)//레벨 맥스라면
        {
            if (null != m_IconA) m_IconA.EmptySlot();
            if (null != m_IconB) m_IconB.EmptySlot();
            RsUtil.SetLabelText(m_PrevMaxDecoLabel, m_roominfo.MaxDeco.ToString());
            RsUtil.SetLabelText(m_NextMaxDecoLabel, "-");

			RsUtil.SetLabelText( m_AmountLabelA, "-" ) ;
			RsUtil.SetLabelText( m_AmountLabelB, "-" ) ;

            RsUtil.SetActive(UpgradeBtnRoot, false);
            RsUtil.SetActive(UpgradeDisableBtnRoot, true);

            RsUtil.SetSpriteName(m_PriceIcon, RsUtil.GetPriceIconName(Ref_PriceType.GOLD, true), false);
            RsUtil.SetLabelText(m_PriceLabel, "-");//다음레벨로 업글하는 가격이 아니니까 의미가 없다.

            return;
        }
        // The per-level arrays are indexed by level minus one: a room at level 3 reads entry 2,
        // which describes the upgrade from level 3 to level 4.
        int index = m_roominfo.m_Level-1;

        int matId1 = m_roominfo.FieldData.UpgradeMat1ItemIdListArray[index];
        int matId2 = m_roominfo.FieldData.UpgradeMat2ItemIdListArray[index];

        // A null lookup means that slot has no material (a currency-only upgrade), and the slot is
        // hidden below.
        DBC_ItemData Adata = DBC_ItemData.GetData(matId1, true);
        DBC_ItemData Bdata = DBC_ItemData.GetData(matId2, true);

        int itemAccount, needAmount;
        if (Adata != null)//A재료 아이템이 있다면
        {
            RsUtil.SetActive(MaterialA_Root, true);

            if (null != m_IconA) m_IconA.SetItem(Adata, 0, 0);

            itemAccount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(Adata.ItemId);
            needAmount = m_roominfo.FieldData.Upgrademat1ItemCntListArray[index];

            // Shows owned over needed, e.g. "3/5" with 3 in the inventory and 5 required; nothing
            // here compares the two.
            RsUtil.SetLabelText(m_AmountLabelA, string.Format("{0}/{1}", itemAccount, needAmount));

        }
        else//재료아이템이 아예 없다면(단순재화 업그레이드)
        {
            if (null != m_IconA) m_IconA.EmptySlot();
            RsUtil.SetActive(MaterialA_Root, false);
        }

        if(Bdata != null)//B재료 아이템이 있다면
        {
            RsUtil.SetActive(MaterialB_Root, true);

            if (null != m_IconB) m_IconB.SetItem(Bdata, 0, 0);

            itemAccount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(Bdata.ItemId);
            needAmount = m_roominfo.FieldData.Upgrademat2ItemCntListArray[index];
            RsUtil.SetLabelText(m_AmountLabelB, string.Format("{0}/{1}", itemAccount, needAmount));
        }
        else//재료아이템이 아예 없다면(단순재화 업그레이드)
        {
            if (null != m_IconB) m_IconB.EmptySlot();
            RsUtil.SetActive(MaterialB_Root, false);
        }

        RsUtil.SetLabelText(m_PrevMaxDecoLabel, m_roominfo.FieldData.MaxDecoPointEachLevelListArray[index].ToString("n0"));
        // The next-level cap is the following entry, so level 2 shows entries 1 and 2 as before
        // and after.
        RsUtil.SetLabelText(m_NextMaxDecoLabel, m_roominfo.FieldData.MaxDecoPointEachLevelListArray[index+1].ToString("n0"));

        Ref_PriceType addPriceType = m_roominfo.FieldData.UpgradePriceTypeListArray[index];
        int addPriceValue = m_roominfo.FieldData.UpgradePriceValueArray[index];

        RsUtil.SetSpriteName(m_PriceIcon, RsUtil.GetPriceIconName(addPriceType, true), false);
        RsUtil.SetLabelText(m_PriceLabel, addPriceValue.ToString("n0"));

        // isCanUpgrade is always true here, so the enabled and disabled buttons switch together on
        // IsPossibleUpgrade().
        RsUtil.SetActive(UpgradeBtnRoot, (isCanUpgrade == m_roominfo.IsPossibleUpgrade()));
        RsUtil.SetActive(UpgradeDisableBtnRoot, !m_roominfo.IsPossibleUpgrade());
    }

    public void OnClick_Upgrade()
    {
        if (m_roominfo == null)
            return;

        // The checks run in order: max level, price, materials. Only missing materials raise a
        // message box here.
        if (m_roominfo.FieldData.MaxLv <= m_roominfo.m_Level)//max레벨에 업그레이드 눌렀다면
            return;

        if (m_roominfo.HasUpgradePrice(true) == false)
            return;

        if (m_roominfo.HasUpgradeMaterial() == false)
        {
            RsString.MsgBox(Ref_MessageBox.BuyRoom_Upgrade_NotEnoughMat);
            return;
        }

        Ref_PriceType priceType = m_roominfo.FieldData.UpgradePriceTypeListArray[m_roominfo.m_Level-1];
        int priceValue = m_roominfo.FieldData.UpgradePriceValueArray[m_roominfo.m_Level-1];

        // When the DBC_PriceType lookup returns null, a cash upgrade does nothing at all.
        if (priceType == Ref_PriceType.CASH)
        {
            DBC_PriceType __data = DBC_PriceType.GetData((int)priceType, true);
            if (__data != null)
            {
                RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, OnMsgbox_Upgrade, priceValue, __data.Name);
            }
        }
        else
        {
            RsUIWindow.CloseWindow(this);
            RsTask.Get.Request(RsRequest._Room_Upgrade(m_roominfo));
        }
    }
    void OnMsgbox_Upgrade(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        // Any result other than YES leaves the window open and sends nothing.
        if (result == ZenteDex.GameData.Type_MessageBoxResult.YES)
        {
            RsUIWindow.CloseWindow(this);
            RsTask.Get.Request(RsRequest._Room_Upgrade(m_roominfo));
        }
    }

    public void OnClick_MaterialA()
    {
        if (m_roominfo == null || m_roominfo.FieldData == null || null == m_IconA) return;
        // The same max-level guard as in UpdateUpgradeInfo keeps the m_Level-1 index on an upgrade
        // row.
        if (m_roominfo.FieldData.MaxLv <= m_roominfo.m_Level) return;

        ShowMaterialTooltip(m_roominfo.FieldData.UpgradeMat1ItemIdListArray[m_roominfo.m_Level - 1], m_IconA.gameObject);
    }

    public void OnClick_MaterialB()
    {
        if (m_roominfo == null || m_roominfo.FieldData == null || null == m_IconB) return;
        if (m_roominfo.FieldData.MaxLv <= m_roominfo.m_Level) return;

        ShowMaterialTooltip(m_roominfo.FieldData.UpgradeMat2ItemIdListArray[m_roominfo.m_Level - 1], m_IconB.gameObject);
    }

    void ShowMaterialTooltip(int itemid, GameObject go)
    {
        DBC_ItemData data = DBC_ItemData.GetData(itemid, true);
        if (data == null || null == go) return;

        Ref_RewardType reward = RsUtil.GetRewardTypeByItemID(itemid);
        // Currency-type rewards get a plain name tooltip anchored on the icon; any other item
        // opens the full item info window.
        if (reward == Ref_RewardType.HEART || reward == Ref_RewardType.GOLD || reward == Ref_RewardType.CASH)
        {
            RsUIMode.WindowTooltipString.ShowTooltip(data.Name, default(Vector3), go.transform, UIWidget.Pivot.Center, true, false);
        }
        else
        {
            RsUIMode.WindowItemInfo.SetShowItemInfo(itemid, ZenteDex.Network.eItemState.None, false, false, 1, default(System.DateTime), 0, 0, false, true, true, false);
        }
    }
}
