/*
 * Shows the monthly attendance board and then today's reward. ShowMonthLoginBonus stores the data,
 * marks in user data that the window is showing, and opens it with the close button disabled.
 * Before showing, the layout is built from the reward list, and the slot whose reward day equals
 * dayNum is centred. When the show action ends, a coroutine shows the packet-wait lock, switches
 * today's slot to its received state, waits, then opens the result window and re-enables close.
 * Hiding clears the flag, the slot and the layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;


/// <summary>
/// 매일 보상/출석보상 
/// 출석 + 일일보상
/// </summary>
public class RsUIWindowLoginBonusMonthly : RsUIWindow
{
	public UIButton m_CloseButton;
	public UILabel m_MonthNumLabel;
	public RsUILayoutScrollView LoginBonusLayout;

    /// <summary>
    /// The first slot whose rewardDay equals dayNum. It stays null if no slot matches.
    /// </summary>
    private RsUILayoutItem TodaySlot;

	private CDLoginBonusMonthly m_loginBonusMonthly;


	/// <summary>
	/// Seconds to wait before today's slot changes state.
	/// </summary>
	public float m_SubstateSettingTime = 1f;
	/// <summary>
	/// Seconds to wait after the state change before the result window opens.
	/// </summary>
	public float m_EffectWaitTime = 1.5f;
	

	public void ShowMonthLoginBonus( CDLoginBonusMonthly loginBonus, bool bShowResult = true )
	{
		if( null == loginBonus )
		{
			// With null data, nothing is shown and the user-data flag is not set.
			return;
		}

		m_loginBonusMonthly = loginBonus;
		RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.isShowMonthLoginBonusWindow = true;
		m_MonthNumLabel.text = string.Format( "{0}", loginBonus.MonthNum );
				
		ShowWindow();
		// Stays disabled until _ShowResultEffect finishes.
		RsUtil.SetEnable( m_CloseButton, false );
	}

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // Builds the layout before the window shows, so TodaySlot is found before the effect
        // coroutine runs.
        UpdateLayoutScroll();
    }

    protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		StartCoroutine( _ShowResultEffect() );
	}


	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.isShowMonthLoginBonusWindow = false;

        TodaySlot = null;

        if ( null != LoginBonusLayout )
		{
			LoginBonusLayout.ClearLayout( false );
		}
	}

	/// <summary>
	/// 레이아웃 처리.
	/// </summary>
	public void UpdateLayoutScroll()
	{
		if( null != LoginBonusLayout )
		{
			// Reads m_loginBonusMonthly, so ShowMonthLoginBonus must have set it first.
			List<CDLoginBonusRewardInfo> rewardInfoList = m_loginBonusMonthly.rewardInfoList;
			if( null != rewardInfoList )
			{
				List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();
				for ( int ii = 0; ii < rewardInfoList.Count; ii++ )
				{
					// Each slot gets dayNum along with its reward so it can be compared with
					// today.
					var drawData = new RsUILayoutLoginBonusMonthlySlot.RewardSlotData( rewardInfoList[ ii ], m_loginBonusMonthly.dayNum );

					drawDatas.Add( drawData );
				}

				LoginBonusLayout.AutoSettingLayout( false, drawDatas.Count, drawDatas );
			
                // 오늘 슬롯 찾기.
				List<RsUILayoutItem> slotitems = LoginBonusLayout.GetLayoutItems();
				for( int ii = 0; ii < slotitems.Count; ii++ )
				{
                    var item = slotitems[ii].mDrawData as RsUILayoutLoginBonusMonthlySlot.RewardSlotData;
					if( item != null && item.reward.rewardDay == m_loginBonusMonthly.dayNum )
					{
						TodaySlot = slotitems[ii];
						break;
					}
				}

                // 오늘 슬롯을 중앙정렬
                LoginBonusLayout.FocusLayoutRect(TodaySlot, eRsLayoutAlign.Center);
			}
		}
	}

	private IEnumerator _ShowResultEffect()
	{
		// 윈도우 전환이 완료된뒤 패킷 대기 아이콘 표시.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, true, false );
		yield return new WaitForEndOfFrame();
		// With the defaults, the lock stays up for one frame plus 1 second before the state
		// change, then 1.5 seconds more.
		yield return new WaitForSeconds(m_SubstateSettingTime);


		// 상태 변경.
		if (TodaySlot != null)		// 오늘슬롯 상태 변경.
		{
            var item = TodaySlot.GetDrawItem<RsUILayoutLoginBonusMonthlySlot>();
			if( null != item && null != item.m_SubState )
			{
				item.m_SubState.SetState( eRsUISubState.Montly_Loginbonus_receive );

                // 오늘슬롯 이펙트 활성화.
                if (TodaySlot.mDrawData != null)
                {
                    var data = TodaySlot.mDrawData as RsUILayoutLoginBonusMonthlySlot.RewardSlotData;
                    if(data != null && data.reward != null)
                    {
                        // 데이터내 필드에다가 표시
                        data.reward.isTodayEffect = true;
                    }
                }
			}
		}
		

		// 보상 연출까지 대기.
		yield return new WaitForSeconds(m_EffectWaitTime);

		// 보상 연출.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, false, false );

		// 출석 보상 처리.
		RsUIWindowLoginBonusResult resultWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusResult>( eRsWindowType.LoginBonus_Result );
		// The result window opens only when a reward result exists. The close button is re-enabled
		// either way.
		if( null != resultWindow && null != m_loginBonusMonthly.rewardResult )
		{
			resultWindow.SetReward( m_loginBonusMonthly.rewardResult );
			ShowWindow( resultWindow );
		}

		RsUtil.SetEnable( m_CloseButton, true );
	}
}
