/*
 * Builds the monthly attendance slots and today's reward result, like the weekly context.
 * SetByValrinor reads a promotion check-in response; SetByClient reads the server monthly response
 * plus the DBC_MonthlyReward table. Both clear previous slots and result and keep at most as many
 * slots as the current month has days. Only SetByClient opens the monthly window, and neither path
 * registers a UI event handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{
	// 월간 출석.
	public class CDLoginBonusMonthly : EZData.Context
	{
		/// <summary>
		/// Stays -1 until SetByValrinor assigns the response's month.
		/// </summary>
		private SafeInt m_monthNum = new SafeInt( -1 );
		private bool m_isShowMonthLoginBonusWindow = false;		// 월 출첵보상 UI 창이 열려 있는지 여부 (true면 열려 있음)
		/// <summary>
		/// A 0-based day index that both setters compare with slot positions.
		/// </summary>
		private int m_dayNum;

		private List<CDLoginBonusRewardInfo> m_rewardInfoList = new List<CDLoginBonusRewardInfo>();       // 출석 보상 테이블 목룍.
		private CDLoginBonusRewardResult m_rewardResult;    // 출석 보상 상태.
		public RES_LOGINBONUSMONTHLY m_res;


		public int MonthNum { get { return m_monthNum.Get(); } set { m_monthNum.Set( value ); } }
		public bool isShowMonthLoginBonusWindow { get { return m_isShowMonthLoginBonusWindow; } set { m_isShowMonthLoginBonusWindow = value; } }                      // 월 출첵보상 UI 창이 열려 있는지 여부 (true면 열려 있음)
		public int dayNum { get { return m_dayNum; } }
		public CDLoginBonusRewardResult rewardResult { get { return m_rewardResult; } }
		public List<CDLoginBonusRewardInfo> rewardInfoList { get { return m_rewardInfoList; } }

		public void SetByValrinor( CheckInGamePromotionRes res )
		{
			m_rewardResult = null;
			m_rewardInfoList.Clear();

			MonthNum = res.month;

			UserPromotionHistory monthlyHistory = null;
			for( int i = 0 ; i < res.rewards.Count ; i++ )
			{
				UserPromotionHistory data = res.rewards[i];
				// Null entries are skipped; if several monthly entries exist, the last one decides
				// the day and history.
				if( ( null != data ) && ( "monthly" == data.promotionType ) )
				{
					LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject( data.resultText );
					m_dayNum = Convert.ToInt32( jsonData["dailyLoopCount"].ToString() );

					monthlyHistory = data;
				}
			}

			if( null != monthlyHistory )
			{
				List<PromotionReward> monthlyRewardList = null;
				if( res.dailyRewardMaster.TryGetValue( monthlyHistory.promotionSeq, out monthlyRewardList ) )
				{
					if( null != monthlyRewardList )
					{
						// Rewards are ordered by their reward condition parsed as an integer day;
						// a non-numeric condition throws FormatException during the sort.
						monthlyRewardList.Sort( delegate ( PromotionReward lhs, PromotionReward rhs )
						{
							int lhsDailyRewDay = Convert.ToInt32( lhs.rewardCondition );
							int rhsDailyRewDay = Convert.ToInt32( rhs.rewardCondition );

							return lhsDailyRewDay.CompareTo( rhsDailyRewDay );
						} );

						// Caps slots at the current month's length by server time, e.g. a non-leap
						// February gives 28 even if the list has 31 entries.
						int nMaxDay = DateTime.DaysInMonth( RsNetwork.CalculateServerUtcNow.Year, RsNetwork.CalculateServerUtcNow.Month );
						for( int i = 0 ; i < nMaxDay ; i++ )
						{
							if( monthlyRewardList.Count <= i )
							{
								break;
							}

							PromotionReward rewardData = monthlyRewardList[i];
							m_rewardInfoList.Add( new CDLoginBonusRewardInfo( i, rewardData ) );

							if( i == m_dayNum )
							{
								int itemID = monthlyHistory.rewardItemId;
								string desc = string.Empty;

								switch( RsLanguage.CurrentLanguage )
								{
								case RsLanguage.eDefine._Kor: desc = rewardData.title_kor; break;
								case RsLanguage.eDefine._Eng: desc = rewardData.title_eng; break;
								case RsLanguage.eDefine._Jpn: desc = rewardData.title_jpn; break;
								}

								m_rewardResult = new CDLoginBonusRewardResult( i, monthlyHistory.rewardItemId, monthlyHistory.rewardAmount, desc );
							}
						}
					}
				}
			}
		}

		public void SetByClient( RES_LOGINBONUSMONTHLY res )
		{
			m_res = res;
			// The server day is 1-based and stored 0-based, while the result is matched on
			// DailyRewDay equal to the raw m_Day; e.g. m_Day 5 matches the row with DailyRewDay 5,
			// whose result day becomes 4.
			m_dayNum = res.m_Day - 1;
			m_rewardResult = null;
			m_rewardInfoList.Clear();

			List<DBC_MonthlyReward> allData = DBC_MonthlyReward.GetAll();						// 주간 출석이랑 동일.
			if( null != allData )
			{
				allData.Sort( delegate ( DBC_MonthlyReward lhs, DBC_MonthlyReward rhs )
				{
					return lhs.DailyRewDay.CompareTo( rhs.DailyRewDay );
				} );

				// 서버 UTC 시간(Home, Contents, Plot 등)
				int maxDay = DateTime.DaysInMonth(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month);			// 현재 달의 날 수로 서버 체크.

				for( int i = 0 ; i < maxDay ; i++ )
				{
					if( allData.Count <= i )
					{
						break;
					}

					var data = allData[i];

					m_rewardInfoList.Add( new CDLoginBonusRewardInfo( data ) );
					if( data.DailyRewDay == res.m_Day )
					{
						m_rewardResult = new CDLoginBonusRewardResult( res, data );
					}
				}
			}

			// 월 출석 표시 체크 추가 (출석이 필요한 계정이 월간 출첵 창을 체크하는 부분)
			if( true == m_res.m_HasReward )
			{
				if( ( null != RsUIMode.WindowLoginBonusMonthly ) )						// 월 출석 표시 UI 연출 시작
				{
					RsUIMode.WindowLoginBonusMonthly.ShowMonthLoginBonus( this, true );
				}
			}
		}
	}
}
