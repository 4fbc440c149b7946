/*
 * Drives a promotion button that stays visible only while RsCashPromotionMgr reports at least one
 * promotion. Awake registers SetPromotionCount as the manager's update callback. OnEnable samples
 * the count to show or hide the tween root directly. Later count changes go through
 * SetActiveButton, which plays the show or hide animation only when the active state actually
 * flips. While active, Update rewrites the remaining-time label every frame.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsCashPromotionBtnCtrl : MonoBehaviour
{
    public RsUITweenAnimPlayer m_tween = null;

    public UILabel m_RemainTimeLabel = null;

	public UILabel m_PromotionCountLabel = null;

    bool m_isActivated = false;

	public void SetPromotionCount(int n)
	{
		if (null != m_PromotionCountLabel)
		{
			// The count label appears only for two or more promotions, so a single promotion shows
			// just the button with no number.
			RsUtil.SetActive(m_PromotionCountLabel.gameObject, 2 <= n);
		}

		RsUtil.SetLabelText(m_PromotionCountLabel, n.ToString());
		
		SetActiveButton();
	}

	void Awake()
	{
		RsCashPromotionMgr.Get.SetUpdatePromotionCallback(SetPromotionCount);
	}
	
	void OnEnable()
    {
		m_isActivated = 0 < RsCashPromotionMgr.Get.promotionCount;

		RsUtil.SetActive(m_tween, m_isActivated);

		if (null != m_tween && m_isActivated)
		{
			m_tween.Play_Window_ShowAction();
		}
    }
		
	void Update()
	{
		if (m_isActivated)
		{
			if (RsCashPromotionMgr.Get.hasExpireDate)
			{
				RsUtil.SetLabelText(m_RemainTimeLabel, RsUtil.GetRemainTime(RsCashPromotionMgr.Get.minExpireDate));
			}
			else
			{
				RsUtil.SetLabelText(m_RemainTimeLabel, string.Empty);
			}
		}
	}

	void SetActiveButton()
    {
		bool isActive = 0 < RsCashPromotionMgr.Get.promotionCount;

		// Comparing with the cached flag keeps repeated callbacks with an unchanged count from
		// replaying the show animation.
		if (m_isActivated != isActive)
		{
			m_isActivated = isActive;

			if (null != m_tween)
			{
				if (m_isActivated)
				{
					RsUtil.SetActive(m_tween, true);
					m_tween.Play_Window_ShowAction();
				}
				else
				{
					m_tween.Play_Window_HideAction();
				}
			}
		}
    }

    public void OnClick_FirstBuyPromotion()
    {
        RsCashPromotionMgr.Get.ShowWindowCashPromotionList();
    }
}
