/*
 * Shows the capsule sprite for the grade of the item that is about to be revealed.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIWindowLuckyBoxOpen : RsUIWindow
{
	public UISprite				m_CapsuleSprite;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		RsUtil.SetActive(m_CapsuleSprite, true);
	}
	public void SetCapsule(DBC_LBGoods dbcGoods)
	{
		// Null goods fall back to the normal capsule, and the window is shown even when the
		// capsule type has no data.
		Ref_LBCapsuleType lbCapsuleType = Ref_LBCapsuleType.NoramlCapsule;
		if (dbcGoods != null)
		{
			lbCapsuleType = dbcGoods.LBItemGrade;
		}

		DBC_LBCapsuleType dbcLBCapsuleType = DBC_LBCapsuleType.GetData((int)lbCapsuleType);
		if(dbcLBCapsuleType != null)
		{
			RsUtil.SetSpriteName(m_CapsuleSprite, dbcLBCapsuleType.SmallIcon);

		}

        RsUIWindow.ShowWindow(this);
	}

}
