/*
 * Lists every good in a lucky box that can be bought with MPoint, along with the user's current
 * MPoint. The box data stored here is read back by the MPoint change window when an exchange is
 * confirmed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

public class RsUIWindowLuckyBoxMPointInfo : RsUIWindow
{
	public RsUILayoutScrollView	m_itemScrollView;
	public UILabel				m_luckyBoxNameLabel;
	public UILabel				m_userMPointLabel;

	RsLuckyBoxData				m_luckyBoxData;

	public RsLuckyBoxData luckyBoxData
	{
		get { return m_luckyBoxData; }
	}

	/// <summary>
	/// data must not be null, because its title is read directly.
	/// </summary>
	public void ShowMPointInfo(RsLuckyBoxData data)
	{
		m_luckyBoxData = data;

		RsUtil.SetLabelText(m_luckyBoxNameLabel, data.title);
		RsUtil.SetLabelText(m_userMPointLabel, RsGlobalUserMgr.Get.MyData.Profile.MPoint.ToString("n0"));

		UpdateLayoutScroll();

		ShowWindow();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if( null != m_itemScrollView )
		{
			m_itemScrollView.ClearLayout();
		}
	}

	public void UpdateLayoutScroll()
	{
		if( null == m_itemScrollView )
		{
			return;
		}

		if (m_luckyBoxData == null)
		{
			m_itemScrollView.ClearLayout();
			return;
		}
		
		List<DBC_LBGoods> lbGoodsList = RsLuckyBoxMgr.Get.GetLBGoodsList(m_luckyBoxData.LBId);
		if( lbGoodsList != null )
		{
			// The list is sorted in place by SortIndex, and each slot is given both the goods and
			// the box data.
			lbGoodsList.Sort(
				delegate (DBC_LBGoods lhs, DBC_LBGoods rhs)
				{
					return lhs.SortIndex.CompareTo(rhs.SortIndex);
				}
			);
			
			List<RsUILayoutItem.DrawData> itemDatas = new List<RsUILayoutItem.DrawData>();
			for( int idx = 0; idx < lbGoodsList.Count; idx++ )
			{
				DBC_LBGoods dbcLBGoods = lbGoodsList[idx];
				itemDatas.Add( new RsUILayoutLuckyBoxMPointItemSlot.ItemSlotData(dbcLBGoods, m_luckyBoxData) );
			}
			m_itemScrollView.AutoSettingLayout(false, itemDatas.Count, itemDatas);
		}
		else
		{
			m_itemScrollView.ClearLayout();
		}
	}
}
