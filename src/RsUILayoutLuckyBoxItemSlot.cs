/*
 * Fills a layout slot with one lucky box reward from the owner's ItemSlotData. It asks
 * RsLuckyBoxMgr whether the reward is sold out and shows the limit marker accordingly. It then
 * passes the goods, the sold-out flag and the layout parent's UIRect as clipRect to m_LBResult,
 * and finally re-aligns child widgets. Despawning calls DespawnObject on m_LBResult.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUILayoutLuckyBoxItemSlot : RsUILayoutDrawItem
{
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public DBC_LBGoods m_dbcLBGoods;

		public ItemSlotData(DBC_LBGoods dbcLBGoods)
		{
			m_dbcLBGoods = dbcLBGoods;
		}
	}

	public RsUIChildWidgetAlign[] m_ReAlignList;

	public GameObject m_LimitRootObj;

	public RsUILayoutLBResult m_LBResult;

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		UpdateSlotInfo(owner);
		EventExecuteUpdateInfo();
		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
		if (null != m_LBResult)
		{
			m_LBResult.DespawnObject();
		}
	}

	public void UpdateSlotInfo(RsUILayoutItem owner)
	{
		bool flag = true;
		ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;
		if (itemSlotData == null)
		{
			return;
		}
		if (null != m_LBResult)
		{
			bool isSoldOut = false;
			if (itemSlotData.m_dbcLBGoods != null)
			{
				isSoldOut = RsLuckyBoxMgr.Get.IsSlodOut(itemSlotData.m_dbcLBGoods.LBRewardId);
			}
			// flag is always true here, so the marker is shown exactly when the reward is sold
			// out.
			RsUtil.SetActive(m_LimitRootObj, flag == isSoldOut);
			UIRect clipRect = null;
			// Without a layout or layout parent, clipRect stays null.
			if (null != owner.mLayout && null != owner.mLayout.transform.parent)
			{
				clipRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
			}
			m_LBResult.SetLBResult(itemSlotData.m_dbcLBGoods, clipRect, isSoldOut);
		}
		// Re-alignment runs last, after the content has been set, and also when m_LBResult is
		// missing.
		ReAlignAll();
	}

	private void ReAlignAll()
	{
		if (m_ReAlignList == null)
		{
			return;
		}
		RsUIChildWidgetAlign[] reAlignList = m_ReAlignList;
		foreach (RsUIChildWidgetAlign rsUIChildWidgetAlign in reAlignList)
		{
			if (null != rsUIChildWidgetAlign)
			{
				rsUIChildWidgetAlign.ReAlign();
			}
		}
	}
}
