/*
 * Draws one cash promotion slot in a layout list. On spawn it takes the promotion from the owner
 * item's ItemSlotData, switches between the filled and empty roots, loads the banner image, and
 * shows a buy-count badge, a time-left badge or a decoration. Update keeps the time-left label
 * current every frame. A click opens a link, shows a finished message or opens the promotion
 * window, depending on the promotion's state. Despawning releases the loaded banner texture.
 */
using ZenteDex.GameData;
using System;
using UnityEngine;

public class RsUILayoutCashPromotion : RsUILayoutDrawItem
{
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public RsCashPromotionData m_PromotionData;

		public ItemSlotData(RsCashPromotionData data)
		{
			m_PromotionData = data;
		}
	}

	public GameObject m_BaseRoot;

	public GameObject m_EmptyRoot;

	public GameObject m_BuyCountRoot;

	public GameObject m_ExpireDateRoot;

	public GameObject m_DecoRoot;

	public UILabel m_BuyCountLabel;

	public UILabel m_ExpireDateLabel;

	public RsUIUrlImageLoader m_UrlImageLoader;

	/// <summary>
	/// Copied from the owner's ItemSlotData by UpdateSlotInfo(owner). OnDespawnedDrawItem does not
	/// clear it.
	/// </summary>
	private RsCashPromotionData m_PromotionData;

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		// The slot is filled before EventExecuteUpdateInfo, so delegates in eventUpdateInfo see
		// the new promotion.
		UpdateSlotInfo(owner);
		EventExecuteUpdateInfo();
		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
		if (null != m_UrlImageLoader)
		{
			m_UrlImageLoader.ReleaseLoadedTexture();
		}
	}

	public void UpdateSlotInfo(RsUILayoutItem owner)
	{
		ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;
		// When the draw data is missing or of another type, the previous promotion and display are
		// left as they were.
		if (itemSlotData == null)
		{
			return;
		}
		m_PromotionData = itemSlotData.m_PromotionData;
		UpdateSlotInfo();
	}

	public void UpdateSlotInfo()
	{
		RsUtil.SetActive(m_BaseRoot, null != m_PromotionData);
		RsUtil.SetActive(m_EmptyRoot, null == m_PromotionData);
		if (m_PromotionData == null)
		{
			if (null != m_UrlImageLoader)
			{
				m_UrlImageLoader.ReleaseLoadedTexture();
			}
			return;
		}
		RsUtil.SetProfileImage(m_PromotionData.m_BannerUrl, m_UrlImageLoader, null, false, true, null, true);
		// With neither counter nor expiry in use, both badges hide and the decoration shows.
		// Otherwise the decoration hides and each badge follows its own flag.
		if (!m_PromotionData.m_UseBuyCount && !m_PromotionData.m_UseExpireDate)
		{
			RsUtil.SetActive(m_BuyCountRoot, active: false);
			RsUtil.SetActive(m_ExpireDateRoot, active: false);
			RsUtil.SetActive(m_DecoRoot, active: true);
			return;
		}
		RsUtil.SetActive(m_BuyCountRoot, m_PromotionData.m_UseBuyCount);
		RsUtil.SetActive(m_ExpireDateRoot, m_PromotionData.m_UseExpireDate);
		RsUtil.SetActive(m_DecoRoot, active: false);
		if (m_PromotionData.m_UseBuyCount)
		{
			// For example, 3 bought with a maximum of 5 reads "3/5".
			RsUtil.SetLabelText(m_BuyCountLabel, $"{m_PromotionData.m_BuyCount}/{m_PromotionData.m_BuyMaxCount}");
		}
		if (m_PromotionData.m_UseExpireDate)
		{
			// Expiry is compared with the server-side UTC time, not the device clock.
			if (m_PromotionData.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
			{
				RsUtil.SetLabelText(m_ExpireDateLabel, RsString.Get(Ref_GameString.Time_Expired));
			}
			else
			{
				RsUtil.SetLabelText(m_ExpireDateLabel, RsUtil.GetRemainTime(m_PromotionData.m_ExpireDate));
			}
		}
	}

	private void Update()
	{
		// Repeats the expiry branch of UpdateSlotInfo each frame so the remaining time keeps
		// counting down.
		if (m_PromotionData != null && m_PromotionData.m_UseExpireDate)
		{
			if (m_PromotionData.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
			{
				RsUtil.SetLabelText(m_ExpireDateLabel, RsString.Get(Ref_GameString.Time_Expired));
			}
			else
			{
				RsUtil.SetLabelText(m_ExpireDateLabel, RsUtil.GetRemainTime(m_PromotionData.m_ExpireDate));
			}
		}
	}

	public void OnSlotItemClick()
	{
		if (m_PromotionData == null)
		{
			return;
		}
		// Link promotions skip the sold-out and expiry checks entirely.
		if (m_PromotionData.m_PurchaseType == eCashPromotionPurchaseType.LinkUrl)
		{
			string linkUrl = m_PromotionData.m_LinkUrl;
			// An ordinal "http" prefix matches both http and https addresses. Any other value is
			// passed on as an in-app deep link.
			if (linkUrl.StartsWith("http", StringComparison.Ordinal))
			{
				RsPlatformMgr.Get.ShowWebPage(linkUrl);
			}
			else
			{
				RsDeepLinkUrl.MyHomeDeppLinkUrl(linkUrl);
			}
		}
		else if (m_PromotionData.m_UseBuyCount && m_PromotionData.m_BuyMaxCount <= m_PromotionData.m_BuyCount)
		{
			// Reached when the count has hit its maximum, for example 5 of 5. It is tested before
			// expiry, so a promotion that is both sold out and expired shows the count message.
			RsString.MsgBox(Ref_MessageBox.CashPromotion_Finished_Count);
		}
		else if (m_PromotionData.m_UseExpireDate && m_PromotionData.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
		{
			RsString.MsgBox(Ref_MessageBox.CashPromotion_Finished);
		}
		else
		{
			// Only a promotion that is neither sold out nor expired reaches the purchase window.
			RsCashPromotionMgr.Get.ShowWindowCashPromotion(m_PromotionData);
		}
	}
}
