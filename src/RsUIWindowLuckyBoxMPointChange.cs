/*
 * Shows a single lucky box item that can be bought with MPoint and sends the exchange request.
 * ShowMPointChange checks its input, stores the goods and the cost, fills the name, icon, grade
 * effect and one badge, and then shows the window. OnButton_Change later uses those stored values,
 * along with the box data held by the MPoint info window.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIWindowLuckyBoxMPointChange : RsUIWindow
{
	public UILabel				m_userMPointLabel;
	public UILabel				m_itemNameLabel;
	public UILabel				m_itemChangeDescLabel;
	public GameObject			m_eff_SRareObject;
	public GameObject			m_eff_RareObject;
	public UILabel				m_amountLabel;
	public UILabel				m_priceLabel;
	public UISprite				m_priceIconSprite;
	public RsUIItemIcon       	m_itemIcon;
	public RsUIChildWidgetAlign m_badgeAmountAlign;
	public RsUIChildWidgetAlign m_badgePriceAlign;

	DBC_LBGoods					m_dbcGoods = null;
	int							m_MPoint = 0;
	
	public void ShowMPointChange(DBC_LBGoods dbcLBGoods, int mPoint)
	{
		// The method returns without showing anything if the goods are null, the cost is zero or
		// less, or the item has no data.
		if( dbcLBGoods == null )
		{
			return;
		}
		
		if( mPoint <= 0 )
		{
			return;
		}
		
		DBC_ItemData dbcItemData = DBC_ItemData.GetData(dbcLBGoods.ItemId, true);
		if( dbcItemData == null )
		{
			return;
		}
		
		m_dbcGoods = dbcLBGoods;
		m_MPoint = mPoint;

		if (m_userMPointLabel != null)
		{
			RsUtil.SetLabelText(m_userMPointLabel, mPoint.ToString("n0"));
		}

		if (m_itemNameLabel != null)
		{
			RsUtil.SetLabelText(m_itemNameLabel, dbcItemData.Name);
		}

		if(m_itemIcon != null)
		{
			m_itemIcon.SetItem(dbcItemData);
		}

		// Only super-rare and rare grades switch on an effect, and its child tweens are replayed.
		// Any other grade leaves both effects off. Both objects must be set.
		if (m_eff_SRareObject != null && m_eff_RareObject != null)
		{
			RsUtil.SetActive(m_eff_SRareObject, dbcLBGoods.LBItemGrade == ZenteDex.GameData.Ref_LBCapsuleType.SuperRareCapsule);
			RsUtil.SetActive(m_eff_RareObject, dbcLBGoods.LBItemGrade == ZenteDex.GameData.Ref_LBCapsuleType.RareCapsule);

			switch (dbcLBGoods.LBItemGrade)
			{
				case Ref_LBCapsuleType.SuperRareCapsule:
					RsUtil.SetActiveWithTweenPlayerInChildren(m_eff_SRareObject, true, false);
					break;
				case Ref_LBCapsuleType.RareCapsule:
					RsUtil.SetActiveWithTweenPlayerInChildren(m_eff_RareObject, true, false);
					break;
			}
		}

		// Both badges are hidden first, so a badge from an earlier call does not stay on screen.
		RsUtil.SetActive(m_badgeAmountAlign.gameObject, false);
		RsUtil.SetActive(m_badgePriceAlign.gameObject, false);

		Ref_RewardType rewardType = RsUtil.GetRewardTypeByItemID(dbcLBGoods.ItemId);
		// Heart, gold and cash rewards show a price badge with the currency icon, and other items
		// show an amount badge. Either badge appears only when ItemValue is above 1, so 1500 is
		// shown as "1,500" and 1 shows no badge.
		if( rewardType == Ref_RewardType.HEART 
		 || rewardType == Ref_RewardType.GOLD 
		 || rewardType == Ref_RewardType.CASH )
		{
			DBC_RewardType dbcRewardType = DBC_RewardType.GetData((int)rewardType);
			if( dbcRewardType != null )
			{
				RsUIAtlasManager.Get.SetSpriteInfo(m_priceIconSprite, Type_AtlasType.UIATLAS, dbcRewardType.SmallIcon);
			}

			if( dbcLBGoods.ItemValue > 1 )
			{
				RsUtil.SetActive(m_badgePriceAlign.gameObject, true);
				RsUtil.SetLabelText(m_priceLabel, dbcLBGoods.ItemValue.ToString("n0"));
				m_badgePriceAlign.ReAlign();
			}
		}
		else
		{
			if( dbcLBGoods.ItemValue > 1 )
			{
				RsUtil.SetActive(m_badgeAmountAlign.gameObject, true);
				RsUtil.SetLabelText(m_amountLabel, dbcLBGoods.ItemValue.ToString("n0"));
				m_badgeAmountAlign.ReAlign();
			}
		}

		RsUtil.SetLabelText(m_itemChangeDescLabel, RsString.Get(Ref_GameString.LuckyBox_ItemChange_Desc, mPoint));

		ShowWindow();
	}
	
	public void OnButton_Change()
	{
		// The request is sent only when the user holds at least the stored cost. Otherwise the
		// press does nothing.
		if (RsGlobalUserMgr.Get.MyData.Profile.MPoint >= m_MPoint)
		{
			RsLuckyBoxMgr.Get.ChangeMPointToItem(RsUIMode.WindowLuckyBoxMPointInfo.luckyBoxData, m_dbcGoods);
		}
	}
}
