/*
 * Renders one quest entry in a recycled layout slot and keeps its countdown running.
 * OnSpawnedDrawItem takes an ItemSlotData (quest state plus a clipping rect) and calls
 * SetSlotInfo. SetSlotInfo spawns the requesting NPC, tints it by quest type, sets the new, clear,
 * group and time markers, and plays an NPC animation once per new or cleared quest. When at most
 * an hour remains, a coroutine ticks the label every 0.1 s and removes the quest if it expires
 * uncleared. OnDespawnedDrawItem despawns the NPC and stops coroutines, so a reused slot carries
 * no stale timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUILayoutQuestSlot : RsUILayoutDrawItem
{
    public RsObjectHandler ObjectHandler;
	public UISprite NpcShieldFg;
	public UISprite NpcFg;
	public UILabel eventTag;
	public UILabel LeftTimeValue;
	public UIWidget WidgetRemainTime;
	public UISprite TagTimeAlarm;
	public GameObject TagClear;
	public GameObject TagNew;
	public GameObject GroupEvent;
	public UIProgressBar GaugeProgress;
	public UISprite QuestGaugeFg;
	public GameObject QuestType;
	public UILabel QuestTypelabel;
	public Color ColorTimeNormal;
	public Color ColorTimeAlarm;
	public UIButton btn;
	public RsUIChildWidgetAlign ChildWidgetAlign;

	public delegate void _OnDrawItemClick(RsUILayoutItem item);

	/// <summary>
	/// Read-only pair passed through the layout: the quest state to show and the rect used as the
	/// NPC's second clipping rect.
	/// </summary>
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		CDQuestInfo mQuestInfo;
		UIRect mRect;

		public ItemSlotData(CDQuestInfo questinfo, UIRect uRect)
		{
			mQuestInfo = questinfo;
			mRect = uRect;
		}

		public CDQuestInfo QuestInfo
		{
			get{ return mQuestInfo;}
		}

		public UIRect Rect
		{
			get{ return mRect;}
		}
	}

	public void SetSlotInfo(CDQuestInfo QuestInfo, UIRect Rect)
	{
		// Toggling isEnabled off and then on ends with the button enabled, passing it through both
		// state changes on every rebinding of the slot.
		btn.isEnabled = false;
		btn.isEnabled = true;
		
		// The static quest row supplies the NPC id, its animation, the quest type and, off
		// Valrinor, the end-time string.
		DBC_QuestInfoTable table = DBC_QuestInfoTable.GetData(QuestInfo.m_QuestId);
		
		// 에셋예약을 위해 추가
		if( ObjectHandler != null )
			ObjectHandler.ClippingRectSecond = Rect;
			
		// NPC
		ObjectHandler.DisplayType = RsObjectHandler.eDisplay.Npc;
		ObjectHandler.DisplayNpcID = table.ReqNpcId;
		ObjectHandler.SpawnObject();

		Color c = GetQuestTypeColor(table.QuestType);

		if( NpcFg != null )
			NpcFg.color = c;

		if( NpcShieldFg != null )
			NpcShieldFg.color = c;

		if( QuestGaugeFg != null )
			QuestGaugeFg.color = c;

		RsUtil.SetActive( eventTag, false );
		RsUtil.SetActive( QuestType, false );
		
		// Only main quests show the type badge and only event quests the event tag; both are
		// hidden first so a recycled slot drops the previous quest's badge.
		switch((int)table.QuestType)
		{
			case (int)Type_QuestType.MAINQUEST:
				RsUtil.SetActive( QuestType, true );
				break;
			case (int)Type_QuestType.EVENTQUEST:
				RsUtil.SetActive( eventTag, true );
				break;
		}

		// 신규발생
		if( TagNew != null )
		{
			if( QuestInfo.IsNew )
			{
				TagNew.gameObject.SetActive(true);

				// bNewAnim is cleared here and reported to the quest data, so the NPC start
				// animation plays only on the first bind after the quest appears, not each time
				// the slot scrolls back into view.
				if( QuestInfo.bNewAnim )
				{
					QuestInfo.bNewAnim = false;
					
					ObjectHandler.SettingStartAnimInfo( table.ReqNpcAnim );

					RsGlobalUserMgr.Get.MyData.Quest.NewAnim( table.QuestId );
				}
			}
			else
			{
				TagNew.gameObject.SetActive(false);
			}
		}

		// 클리어조건을 만족한 경우
		if( QuestInfo.IsEnableComplete )
		{
			// 클리어 처리
			if( TagClear != null )
			{
				// A completable quest shows the clear tag in place of the new tag and a full
				// gauge; otherwise the gauge shows GetProgressValue.
				TagClear.gameObject.SetActive(true);
				TagNew.gameObject.SetActive(false);
			}

			// 게이지
			GaugeProgress.value = 1.0f;

			// Same once-only rule as the new animation, driven by bClearAnim.
			if( QuestInfo.bClearAnim )
			{
				QuestInfo.bClearAnim = false;
				ObjectHandler.SettingStartAnimInfo( table.ReqNpcAnim );

				RsGlobalUserMgr.Get.MyData.Quest.ClearAnim( table.QuestId );
			}
		}
		else
		{
			if( TagClear != null )
			{
				TagClear.gameObject.SetActive(false);
			}

			GaugeProgress.gameObject.SetActive(true);
			GaugeProgress.value = QuestInfo.GetProgressValue();
		}

		#region Quest_GroupEvent
		// 연속퀘스트 표시 
		if( !QuestInfo.IsNew && !QuestInfo.IsEnableComplete && QuestInfo.QuestData.QuestGroupId != (int)Ref_QuestGroup.None )
		{
			// The chain marker appears only for a quest that is neither new nor completable and
			// belongs to a quest group.
			RsUtil.SetActive( GroupEvent, true );
		}
		else
		{ 
			RsUtil.SetActive( GroupEvent, false );
		}
		#endregion

		#region LeftTimeProcess
		// 남은시간
		if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
		{
			// An endLimitTime of 0 means the quest has no limit, so the timer label and alarm are
			// hidden.
			if( QuestInfo.endLimitTime == 0 )
			{
				LeftTimeValue.text = string.Empty;
				LeftTimeValue.gameObject.SetActive(false);
				TagTimeAlarm.gameObject.SetActive(false);
			}
			else
			{
				LeftTimeValue.gameObject.SetActive(true);

				LeftTimeValue.text = RsUtil.GetRemainTime( QuestInfo.endDateTime );

				// Remaining seconds decide the look: an end 30 minutes away gives 1800, inside
				// 0..3600, so the alarm colour and tag show and the countdown starts. An end 2
				// hours away gives 7200 and the normal colour. A past end gives a negative value.
				TimeSpan ts = QuestInfo.endDateTime - RsNetwork.CalculateServerUtcNow;
				int leftTime = (int)ts.TotalSeconds;

				if( 0 <= leftTime && leftTime <= 3600 )
				{
					LeftTimeValue.color = ColorTimeAlarm;
					TagTimeAlarm.gameObject.SetActive(true);

					StartCoroutine(UpdateExpireTime(QuestInfo));
				}
				else
				{
					LeftTimeValue.color = ColorTimeNormal;
					TagTimeAlarm.gameObject.SetActive(false);

					// An already expired quest that cannot be completed is removed at once and the
					// quest list rebuilt.
					if(0 > leftTime)
					{
						LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
						if(!QuestInfo.IsEnableComplete)
						{
							RsGlobalUserMgr.Get.MyData.Quest.RemoveQuest(QuestInfo.m_QuestId);
							RsUIMode.WindowRoomQuest.UpdateQuestList();
						}
					}
				}
			}
		}
		else if( table.LimitTimeEnd.Length == 0 )
		{
			// Off Valrinor the limit comes from the table's LimitTimeEnd string; an empty string
			// means no limit.
			LeftTimeValue.text = string.Empty;
			LeftTimeValue.gameObject.SetActive(false);
			TagTimeAlarm.gameObject.SetActive(false);
		}
		else
		{
			LeftTimeValue.gameObject.SetActive(true);

			// The table end time is compared with server local time rather than UTC, and an
			// expired quest here only shows the expired text, without removal.
			DateTime dtEnd = Convert.ToDateTime( table.LimitTimeEnd );
			TimeSpan ts = dtEnd - RsNetwork.CalculateServerLocalNow;
			int leftTime = (int)ts.TotalSeconds;

			LeftTimeValue.text = RsUtil.GetLabelTime( leftTime );
			
			if(0 <= leftTime && leftTime <= 3600)
			{
				LeftTimeValue.color = ColorTimeAlarm;
				TagTimeAlarm.gameObject.SetActive(true);

				StartCoroutine(UpdateExpireTime(QuestInfo));
			}
			else
			{
				LeftTimeValue.color = ColorTimeNormal;
				TagTimeAlarm.gameObject.SetActive(false);

				if(0 > leftTime)
				{
					LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
				}
			}
		}
		#endregion LeftTimeProcess
	}

	IEnumerator UpdateExpireTime(int remainTime)
	{
		while (remainTime > 0)
		{
			if (remainTime > 0)
			{
				LeftTimeValue.text = RsUtil.GetLabelTime(remainTime);
			}
			else
			{
				LeftTimeValue.color = ColorTimeNormal;
				TagTimeAlarm.gameObject.SetActive(false);
				LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
			}

			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}
	
	/// <summary>
	/// Polls every 0.1 s, recomputing whole seconds to endDateTime from server UTC and showing
	/// them. When the remaining-time widget's width changes, it calls EventExecuteUpdateInfo so the
	/// layout follows. Once the count reaches 0 or below it shows the expired text, waits 1 s,
	/// removes the quest if not completable and refreshes the list, and the loop ends.
	/// </summary>
	IEnumerator UpdateExpireTime(CDQuestInfo info)
	{
		// Starts at 1 so the loop body runs at least once.
		int intRtn = 1;
		float sizeX = WidgetRemainTime.localSize.x;
		while (intRtn > 0)
		{
			TimeSpan ts = info.endDateTime - RsNetwork.CalculateServerUtcNow;
			intRtn = (int)ts.TotalSeconds;
			if (intRtn > 0)
			{
				LeftTimeValue.text = RsUtil.GetLabelTime(intRtn);
				
				if( sizeX != WidgetRemainTime.localSize.x )
				{
					sizeX = WidgetRemainTime.localSize.x;
					EventExecuteUpdateInfo();
				}
			}
			else
			{
				LeftTimeValue.color = ColorTimeNormal;
				TagTimeAlarm.gameObject.SetActive(false);
				LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
				
				yield return new WaitForSeconds(1.0f);
				
				if(!info.IsEnableComplete)
				{
					RsGlobalUserMgr.Get.MyData.Quest.RemoveQuest(info.m_QuestId);
					RsUIMode.WindowRoomQuest.UpdateQuestList();
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}
	
	public void Empty()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Main, sub and event quests get the quest window's matching colour; any other type stays
	/// white.
	/// </summary>
	private Color GetQuestTypeColor(Type_QuestType QuestType)
	{
		Color ret = Color.white;

		switch (QuestType)
		{
			case Type_QuestType.MAINQUEST:
			{
				ret = RsUIMode.WindowRoomQuest.QuestTypeMain;
				break;
			}

			case Type_QuestType.SUBQUEST:
			{
				ret = RsUIMode.WindowRoomQuest.QuestTypeSub;
				break;
			}

			case Type_QuestType.EVENTQUEST:
			{
				ret = RsUIMode.WindowRoomQuest.QuestTypeEvent;
				break;
			}
		}

		return ret;
	}

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Exact type match: a subclass of ItemSlotData, like null, falls through to None.
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData data = owner.mDrawData as ItemSlotData;

            if (data.QuestInfo != null)
                SetSlotInfo(data.QuestInfo, data.Rect);
			
			EventExecuteUpdateInfo();

			// Returns UpdateRect whenever quest slot data was bound, even if its QuestInfo was
			// null.
			return(eRsLayoutSpawnResult.UpdateRect);
        }

        return(eRsLayoutSpawnResult.None);
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

		if( ObjectHandler != null )
			ObjectHandler.DespawnObject();

		// Stops the countdown coroutine so it cannot write into the slot after it is reused.
		StopAllCoroutines();
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData data = OwnerDrawData as ItemSlotData;
            // Both branches open the quest detail; a new quest also hides its new tag at once.
            if (data.QuestInfo.IsNew)
            {
                if (TagNew != null)
                    TagNew.gameObject.SetActive(false);

                RsUIMode.WindowQuestMain.SetQuestInfo(data.QuestInfo.m_QuestId);
            }
            else
            {
                RsUIMode.WindowQuestMain.SetQuestInfo(data.QuestInfo.m_QuestId);
            }
        }
    }
}
