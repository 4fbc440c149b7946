using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

/// <summary>
/// Keeps a name-keyed lookup built from a serialized material list; InitMaterials must run before
/// GetMaterial, or every lookup finds nothing.
/// </summary>
public class RsLuckyBoxTexture : MonoBehaviour
{
	public System.Collections.Generic.List<Material>    m_LBTextures = new System.Collections.Generic.List<Material>();
	private System.Collections.Generic.Dictionary<string, Material> m_dict = new System.Collections.Generic.Dictionary<string, Material>();

	public void					InitMaterials()
	{
		// Clearing first lets repeated calls rebuild from the current list instead of failing on
		// names already added.
		m_dict.Clear();

		for (int i = 0; i < m_LBTextures.Count; i++)
		{
			Material material = m_LBTextures[i];
			if (null == material)
				continue;

			// On duplicate names the first entry wins; with two materials named alike at indices 0
			// and 2, only index 0 is kept.
			if (m_dict.ContainsKey(material.name)) 
				continue;

			m_dict.Add(material.name, material );
		}
	}

    /// <summary>
    /// Returns null for unknown names. The name must not be null, since Dictionary lookups throw on
    /// a null key.
    /// </summary>
    public Material GetMaterial(string name)
    {
        Material material = null;
        if( m_dict.TryGetValue(name, out material) == true )
            return material;

        return null;
    }
}

/// <summary>
/// Shows one lucky-box result slot: an item icon, a rarity effect, and either a price row or an
/// amount row. SetLBResult, SetGivenReward or SetMPointLBResult fills the slot and stores the
/// goods, sold-out flag and point cost. The button handlers later read that stored state, and
/// DespawnObject empties and hides the slot. SetGivenReward leaves m_dbcGoods unchanged, so the
/// handlers then act on the goods from an earlier setter, or return at once if there is none.
/// </summary>
public class RsUILayoutLBResult : MonoBehaviour 
{
    public GameObject   m_ItemRootObj;
    public GameObject   m_Eff_SRareObj;
    public GameObject   m_Eff_RareObj;

    public RsUIItemIcon m_item;

    public GameObject   m_PriceRootObj;
    public UISprite     m_PriceIcon;
    public UILabel      m_PriceLabel;

    public GameObject   m_AmountRootObj;
    public UILabel      m_AmountLabel;

    private DBC_LBGoods m_dbcGoods = null;
    private UIRect      m_ParentClippingRc = null;
    private bool        m_bSoldOut = false;

    /// <summary>
    /// Point cost checked by OnButton_ShowMPointChangePopup; only SetMPointLBResult assigns it.
    /// </summary>
    private int         m_MPoint = 0;

    /// <summary>
    /// Fields are stored before the null check, so a null goods still replaces the stored goods and
    /// makes the button handlers return early, while the visuals stay as they were.
    /// </summary>
    public void         SetLBResult(DBC_LBGoods dbcGoods, UIRect rc = null, bool bSoldOut = false)
    {
        m_dbcGoods = dbcGoods;
        m_ParentClippingRc = rc;
        m_bSoldOut = bSoldOut;
        if (m_dbcGoods == null)
            return;

        if (null != m_item)
        {
            m_item.SetItem(m_dbcGoods.ItemId, m_ParentClippingRc);
        }

        RsUtil.SetActive(gameObject, true);
        RsUtil.SetActive(m_ItemRootObj, true);
        RsUtil.SetActive(m_Eff_RareObj, false);
        RsUtil.SetActive(m_Eff_SRareObj, false);

        // Only rare and super-rare grades turn on an effect; any other grade keeps both effects
        // off from the lines above.
        switch( m_dbcGoods.LBItemGrade )
        {
        case Ref_LBCapsuleType.RareCapsule:
            {
                RsUtil.SetActive(m_Eff_RareObj, true);
                RsUtil.SetActiveWithTweenPlayerInChildren(m_Eff_RareObj, true);
            }
            break;
        case Ref_LBCapsuleType.SuperRareCapsule:
            {
                RsUtil.SetActive(m_Eff_SRareObj, true);
                RsUtil.SetActiveWithTweenPlayerInChildren(m_Eff_SRareObj, true);
            }
            break;
        }

        // Both rows are hidden first so at most one is shown again below.
        RsUtil.SetActive(m_PriceRootObj, false);
        RsUtil.SetActive(m_AmountRootObj, false);

        Ref_RewardType rewardType = RsUtil.GetRewardTypeByItemID(m_dbcGoods.ItemId);
        // Currency rewards use the price row with the currency icon; anything else uses the amount
        // row. The icon is set even when the row stays hidden.
        if( rewardType == Ref_RewardType.HEART || rewardType == Ref_RewardType.GOLD || rewardType == Ref_RewardType.CASH )
        {
            DBC_RewardType dbcReward = DBC_RewardType.GetData((int)rewardType, true);
            if( dbcReward != null )
            {
                RsUIAtlasManager.Get.SetSpriteInfo(m_PriceIcon, Type_AtlasType.UIATLAS, dbcReward.SmallIcon);
            }

            // A value is shown only above 1: an ItemValue of 1500 becomes "1,500" under the n0
            // format with a comma group separator, and a value of 1 shows nothing.
            if ( 1 < m_dbcGoods.ItemValue)
            {
                RsUtil.SetActive(m_PriceRootObj, true);
                RsUtil.SetLabelText(m_PriceLabel, m_dbcGoods.ItemValue.ToString("n0"));
                ReAlign(m_PriceRootObj);
            }
        }
        else
        {
            if ( 1 < m_dbcGoods.ItemValue)
            {
                RsUtil.SetActive(m_AmountRootObj, true);
                RsUtil.SetLabelText(m_AmountLabel, m_dbcGoods.ItemValue.ToString("n0"));
                ReAlign(m_AmountRootObj);
            }
        }
    }

    /// <summary>
    /// Maps the integer reward type onto the enum; an unlisted value stays NONE and so falls into
    /// the amount row. Unlike the other setters, m_item is used without a null check.
    /// </summary>
    public void         SetGivenReward(Reward reward, UIRect rc = null, bool bSoldOut = false)
    {
        m_ParentClippingRc = rc;
        m_bSoldOut = bSoldOut;
        if (reward == null)
            return;

        Ref_RewardType rewardType = Ref_RewardType.NONE;
        switch (reward.rewardType)
        {
            case (int)Ref_RewardType.GOLD:
                rewardType = Ref_RewardType.GOLD;
                break;
            case (int)Ref_RewardType.CASH:
                rewardType = Ref_RewardType.CASH;
                break;
            case (int)Ref_RewardType.HEART:
                rewardType = Ref_RewardType.HEART;
                break;
            case (int)Ref_RewardType.EXP:
                rewardType = Ref_RewardType.EXP;
                break;
            case (int)Ref_RewardType.ITEM:
                rewardType = Ref_RewardType.ITEM;
                break;
        }

        RsUtil.SetActive(gameObject, true);
        RsUtil.SetActive(m_ItemRootObj, true);
        RsUtil.SetActive(m_Eff_RareObj, false);
        RsUtil.SetActive(m_Eff_SRareObj, false);

        // Both branches set the icon from itemId; non-item rewards also set the price icon by
        // reward type.
        if ( rewardType == Ref_RewardType.ITEM )
        {
            m_item.SetItem(reward.itemId, m_ParentClippingRc);
        }
        else
        {
            m_item.SetItem(reward.itemId, m_ParentClippingRc);
            RsUtil.SetRewardIcon(m_PriceIcon, rewardType, false);
        }

        RsUtil.SetActive(m_PriceRootObj, false);
        RsUtil.SetActive(m_AmountRootObj, false);
        
        if (rewardType == Ref_RewardType.HEART || rewardType == Ref_RewardType.GOLD || rewardType == Ref_RewardType.CASH)
        {
            if (1 < reward.statusValue)
            {
                RsUtil.SetActive(m_PriceRootObj, true);
                RsUtil.SetLabelText(m_PriceLabel, reward.statusValue.ToString("n0"));
                ReAlign(m_PriceRootObj);
            }
        }
        else
        {
            if (1 < reward.statusValue)
            {
                RsUtil.SetActive(m_AmountRootObj, true);
                RsUtil.SetLabelText(m_AmountLabel, reward.statusValue.ToString("n0"));
                ReAlign(m_AmountRootObj);
            }
        }
    }

    /// <summary>
    /// The price row always shows mPoint, and the amount row shows only when ItemValue exceeds 1.
    /// The sold-out flag is forced off.
    /// </summary>
    public void         SetMPointLBResult(DBC_LBGoods dbcGoods, int mPoint, UIRect rc = null)
    {
        m_dbcGoods = dbcGoods;
        m_bSoldOut = false;
        m_ParentClippingRc = rc;

        // Reset before the null check so a null goods leaves no cost from an earlier call; the
        // real cost is stored only at the end.
        m_MPoint = 0;

        if (m_dbcGoods == null)
            return;

        if (null != m_item)
        {
            m_item.SetItem(m_dbcGoods.ItemId, m_ParentClippingRc);
        }
		
        RsUtil.SetActive(gameObject, true);
        RsUtil.SetActive(m_ItemRootObj, true);
        RsUtil.SetActive(m_Eff_RareObj, false);
        RsUtil.SetActive(m_Eff_SRareObj, false);

        switch( m_dbcGoods.LBItemGrade )
        {
            case Ref_LBCapsuleType.RareCapsule:
                {
                    RsUtil.SetActive(m_Eff_RareObj, true);
                    RsUtil.SetActiveWithTweenPlayerInChildren(m_Eff_RareObj, true);
                }
                break;
            case Ref_LBCapsuleType.SuperRareCapsule:
                {
                    RsUtil.SetActive(m_Eff_SRareObj, true);
                    RsUtil.SetActiveWithTweenPlayerInChildren(m_Eff_SRareObj, true);
                }
                break;
        }

        RsUtil.SetActive(m_PriceRootObj, true);
        RsUtil.SetLabelText(m_PriceLabel, mPoint.ToString("n0"));

        RsUtil.SetActive(m_AmountRootObj, dbcGoods.ItemValue > 1);
        if ( dbcGoods.ItemValue > 1 )
        {
            RsUtil.SetLabelText(m_AmountLabel, dbcGoods.ItemValue.ToString("n0"));
            ReAlign(m_AmountRootObj);
        }

        m_MPoint = mPoint;
    }

    /// <summary>
    /// Re-lays out the row's children after a label's text changes; does nothing when the object or
    /// its align component is missing.
    /// </summary>
    void                ReAlign(GameObject go)
    {
        if( null == go )
            return;

        RsUIChildWidgetAlign align = go.GetComponent<RsUIChildWidgetAlign>();
        if( null != align )
            align.ReAlign();
    }

    // 아이콘 클릭 시
    public void         OnButton_ShowResultInfo()
    {
        // Needs both stored goods and item data; otherwise the click does nothing.
        if (m_dbcGoods == null)
            return;

        DBC_ItemData dbcData = DBC_ItemData.GetData(m_dbcGoods.ItemId);
        if (dbcData == null)
            return;

        Ref_RewardType rewardType = RsUtil.GetRewardTypeByItemID(m_dbcGoods.ItemId);
        // Currency items get a name tooltip anchored on the icon; other items open the item info
        // window, marked sold out when the slot was set that way.
        if( rewardType == Ref_RewardType.HEART || rewardType == Ref_RewardType.GOLD || rewardType == Ref_RewardType.CASH )
        {
            if (null != m_item.Icon)
                RsUIMode.WindowTooltipString.ShowTooltip(dbcData.Name
                    , new Vector3(0, 0, 0)
                    , m_item.Icon.transform
                    , UIWidget.Pivot.Center);
        }
        else
        {
            eItemState state = (m_bSoldOut == true) ? eItemState.IsSoldOut_LuckyBox : eItemState.None;
            RsUIMode.WindowItemInfo.SetShowItemInfo(m_dbcGoods.ItemId, state, false, false, 1);
        }
    }

    /// <summary>
    /// Shows the name tooltip for any item type, provided its data and the icon exist.
    /// </summary>
    public void         OnButton_ShowItemName()
    {
        if (m_dbcGoods == null)
            return;

        DBC_ItemData dbcData = DBC_ItemData.GetData(m_dbcGoods.ItemId);
        if (dbcData != null && null != m_item.Icon)
            RsUIMode.WindowTooltipString.ShowTooltip(dbcData.Name
                , new Vector3(0, 0, 0)
                , m_item.Icon.transform
                , UIWidget.Pivot.Center);

    }
   
    /// <summary>
    /// Compares the profile's points with the stored cost: with 300 points and a cost of 500 a
    /// shortage notice shows and the popup does not open.
    /// </summary>
    public void         OnButton_ShowMPointChangePopup()
    {
        if (RsGlobalUserMgr.Get.MyData.Profile.MPoint < m_MPoint)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.LuckyBox_MpointUse_PointShortage));
            return;
        }

        RsUIMode.WindowLuckyBoxMPointChange.ShowMPointChange(m_dbcGoods, m_MPoint);
    }

    /// <summary>
    /// Empties the icon and hides the effects, the slot and both rows; the stored goods, flag and
    /// cost are kept until the next setter call.
    /// </summary>
    public void         DespawnObject()
    {
        if (null != m_item)
        {
            m_item.EmptySlot();
        }
        RsUtil.SetActive(m_Eff_SRareObj, false);
        RsUtil.SetActive(m_Eff_RareObj, false);

        RsUtil.SetActive(gameObject, false);
        RsUtil.SetActive(m_PriceRootObj, false);
        RsUtil.SetActive(m_AmountRootObj, false);
    }
}
