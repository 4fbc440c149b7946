/*
 * Shows the name and result layout for one item during the opening sequence, and shows an error
 * string when the goods or their item data are missing.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIWindowLuckyBoxShow : RsUIWindow
{
	public RsUILayoutLBResult m_LBResult;
	public UILabel	    m_ItemNameLabel;
	DBC_LBGoods								m_dbc = null;

	public void ShowWindowLuckyboxShow(DBC_LBGoods dbcGoods)
	{
		m_dbc = dbcGoods;
		bool bForceRandom = true;

		if (m_dbc != null)
		{
			DBC_ItemData dbcItemData = DBC_ItemData.GetData(m_dbc.ItemId, true);
			if (dbcItemData != null)
			{
				bForceRandom = false;
				RsUtil.SetLabelText(m_ItemNameLabel, dbcItemData.Name);
			}
		}
		
		if (bForceRandom == true)
		{
			RsUtil.SetLabelText(m_ItemNameLabel, RsString.Get(Ref_GameString.Luckybox_DataError));
		}

		RsUIWindow.ShowWindow(this);
	}
	
	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// The goods stored by ShowWindowLuckyboxShow are drawn here, so that call must set them
		// before the window is shown.
		if (null != m_LBResult)
		{
			m_LBResult.SetLBResult(m_dbc);
		}
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (null != m_LBResult)
		{
			m_LBResult.DespawnObject();
		}
	}
}
