/*
 * Shows the final lucky box results, either as one slot or as a grid of ten slots. OnAwakeUI
 * collects every slot and hides it. OnShowAfter reads the manager's current state into the
 * context, fills the slots and starts a sound chosen by the best capsule grade. OnHideAfter stops
 * looping sounds, clears the manager's showing flag and despawns the slots. Share sends the result
 * ids, sorted by SortIndex, to the timeline writer.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;
using System.Collections.Generic;

[ContextLink(typeof(CDLuckyBoxResult))]
public class RsUIWindowLuckyBoxResult : RsUIWindow
{
	[System.Serializable]
	public class LuckyBoxSound
	{
		public AudioSource	SoudnPrefab;
		public float		SoundDelay = 0.0f;

		[HideInInspector]
		public AudioSource m_instance = null;
		[HideInInspector]
		public bool        m_play = false;

		public bool        isBGM = true;
	}

	public GameObject m_LBResultOneRootObj;
	public GameObject m_LBResultTenRootObj;

	public RsUILayoutLBResult m_LBResultOne;

	public RsUILayoutLBResult[] m_LBResultTen;

	public LuckyBoxSound[] m_LuckyBoxSounds = null;

	private List< RsUILayoutLBResult > m_LBResultAll = new List< RsUILayoutLBResult >();

	public float												m_WaitStart = 2.0f;
	public float												m_NextOpen = 0.2f;

	private RsLuckyBoxData										m_lbData;
	private bool												m_bUseTen = false;
	List<DBC_LBGoods>											m_results;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		
		SetContext( CDLuckyBoxResult.Get );

		// The ten slots and the single slot are merged into one list, so hiding and despawning
		// treat them all alike.
		if( m_LBResultTen != null )
		{
			m_LBResultAll.AddRange( m_LBResultTen );
		}

		if(null != m_LBResultOne)
		{
			m_LBResultAll.Add(m_LBResultOne);
		}

		for( int i = 0; i < m_LBResultAll.Count; ++i )
		{
			RsUILayoutLBResult pResult = m_LBResultAll[ i ];
			RsUtil.SetActive( pResult.gameObject, false );
		}
	}

	protected override void OnShowAfter()
	{
		bool bTrue = true;

		base.OnShowAfter();
		CDLuckyBoxResult.Get.LBButtonEnable = true;
		CDLuckyBoxResult.Get.IsBtnShare = true;
		CDLuckyBoxResult.Get.IsChangeMPoint = RsLuckyBoxMgr.Get.IsUseMPoint;
		m_lbData = RsLuckyBoxMgr.Get.selectedData;
		m_bUseTen = RsLuckyBoxMgr.Get.UseTenLuckyBox;
		CDLuckyBoxResult.Get.UpdateLuckyBoxResult(m_lbData, m_bUseTen);

		m_results = RsLuckyBoxMgr.Get.GetResultList();

		// For an MPoint exchange, the title is the name of the first result's item, so at least
		// one result is needed. Otherwise the title is the box title.
		if( CDLuckyBoxResult.Get.IsChangeMPoint == true )
		{
			DBC_LBGoods dbcLBGoods = m_results[0];
			if( dbcLBGoods != null )
			{
				DBC_ItemData dbcItemData = DBC_ItemData.GetData(dbcLBGoods.ItemId, true);
				if( dbcItemData != null )
				{
					CDLuckyBoxResult.Get.TitleName = dbcItemData.Name;
				}
			}
		}
		else
		{
			CDLuckyBoxResult.Get.TitleName = m_lbData.title;
		}



		RsUtil.SetActive(m_LBResultOneRootObj, !m_bUseTen);
		RsUtil.SetActive(m_LBResultTenRootObj, bTrue == m_bUseTen);


		if (false == m_bUseTen)
		{
			if (null != m_LBResultOne)
			{
				DBC_LBGoods lbGoods = (0 < m_results.Count) ? m_results[0] : null;
				m_LBResultOne.SetLBResult(lbGoods);
			}
		}
		else
		{		
			if (m_LBResultTen != null)
			{
				for (int index = 0; index < m_LBResultTen.Length; ++index)
				{
					if (null != m_LBResultTen[index])
					{
						// Slots beyond the result count are given null.
						DBC_LBGoods lbGoods = (index < m_results.Count) ? m_results[index] : null;
						m_LBResultTen[index].SetLBResult(lbGoods);
					}
				}
			}
		}

		StartCoroutine(_PlaySound(RsLuckyBoxMgr.Get.HighestCapsuleResult));

	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		StopSoundAll();
		RsLuckyBoxMgr.IsShowLBResult = false;

		for (int i = 0; i < m_LBResultAll.Count; ++i)
		{
			RsUILayoutLBResult pResult = m_LBResultAll[i];

			if (null != pResult)
			{
				pResult.DespawnObject();
			}
		}
	}

	public void OnButton_Confirm()
	{
		RsUIMode.End(eRsUIMode.LuckyBox_Result, RsUIMode.eOption.useWindowTask);
	}

	public void OnButton_Share()
	{
		List<int> idList = new List<int>();
		for (int idx = 0; (idx < m_results.Count); idx++)
		{
			DBC_LBGoods dbcGoods = m_results[idx];
			idList.Add(dbcGoods.LBRewardId);
		}
		// Ids with no goods data sort after those that have data.
		idList.Sort(
			delegate(int leftID, int rightID)
		    {
				DBC_LBGoods left, right;
				left  = DBC_LBGoods.GetData(leftID, true);
				right = DBC_LBGoods.GetData(rightID, true);
				if (null == left)
					return 1;
					
				if (null == right)
					return -1;

				return left.SortIndex.CompareTo(right.SortIndex);
			}
		);

		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_LuckBox_Valrinor(
																	Ref_GameFeed.LUCKYBOX,
																	m_lbData.LBId,
																	idList
																   );

	}

	void StopSoundAll()
	{
		if (m_LuckyBoxSounds == null)
			return;

		for (int idx = 0; idx < m_LuckyBoxSounds.Length; idx++)
		{
			m_LuckyBoxSounds[idx].m_play = false;

			if (null != m_LuckyBoxSounds[idx].m_instance)
			{
				if (null != RsSoundMgr.Get)
				{
					RsSoundMgr.Get.Stop(m_LuckyBoxSounds[idx].m_instance.transform);
				}
				m_LuckyBoxSounds[idx].m_instance = null;
			}
		}
	}
	IEnumerator _PlaySound(Ref_LBCapsuleType capsuleType)
	{
		StopSoundAll();

		if (m_LuckyBoxSounds == null)
			yield break;

		// The capsule grade's enum value indexes the sound array. With two sounds, only values 0
		// and 1 play anything, and any other value plays nothing.
		int nSound = (int)capsuleType;
		if (nSound < 0 || m_LuckyBoxSounds.Length <= nSound)
			yield break;

		LuckyBoxSound lbsound = m_LuckyBoxSounds[nSound];

		if (null != lbsound)
		{
			if (0.0f < lbsound.SoundDelay)
				yield return new WaitForSeconds(lbsound.SoundDelay);

			AudioSource newInst = null;
			if (lbsound.isBGM)
			{
				newInst = RsSoundMgr.Get.PlayBGM(lbsound.SoudnPrefab);
			}
			else
			{
				newInst = RsSoundMgr.Get.Play(lbsound.SoudnPrefab);
			}
			// Only looping sounds are kept, so StopSoundAll can stop them.
			if (newInst.loop == true)
			{
				lbsound.m_instance = newInst;
			}
			lbsound.m_play = true;
		}
	}
}
