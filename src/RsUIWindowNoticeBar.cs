/*
 * Shows notice lines one at a time as scrolling items inside a clipped panel, looping through
 * them. SetNotice splits the message into lines and shows the window, and OnShowAfter starts the
 * first item. OnUpdateUI returns finished items to a pool; when an item reports ShowNextItem, it
 * waits m_wait seconds and then starts the next line. The close button is enabled once the last
 * line has been started, and a scheduled notice closes itself after its end time.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowNoticeBar : RsUIWindow
{
	public UIPanel			m_NoticeBarPanel;
	public UIButton			m_NoticeBarCloseButton;
	public RsUINoticeBarItem	m_NoticeBarItem;

	public float			m_speed	= 1.0f;
	public float			m_wait	= 3.0f;

	private float			m_timer;
	private float			m_panelWidth;
	/// <summary>
	/// Index in m_NoticeList of the line most recently started.
	/// </summary>
	private	int				m_count;
	/// <summary>
	/// True while waiting m_wait seconds after an item asked for the next line.
	/// </summary>
	private	bool			m_bAddNext;
	private bool			m_hasSchedule;

	private List<string>	m_NoticeList		= new List<string>();
	private	List<RsUINoticeBarItem>	m_lives	= new List<RsUINoticeBarItem>();
	
	/// <summary>
	/// Inactive items reused before any new copy of the template is created; OnAwakeUI adds the
	/// template itself as the first entry.
	/// </summary>
	private Queue<RsUINoticeBarItem>	m_deads	= new Queue<RsUINoticeBarItem>();

	private DateTime m_EndTime = ZenteDex.Network.RsTimeSystem.MaxValue;

	public void SetNotice(string msg, long endTime, bool hasSchedule)
	{
		m_hasSchedule = hasSchedule;

        // endTime is a Unix timestamp. Without a schedule the end is MaxValue, and the expiry
        // check in OnUpdateUI never passes.
        m_EndTime = hasSchedule ? RsUtil.UnixTimeStampToDateTime(endTime) : ZenteDex.Network.RsTimeSystem.MaxValue;
		
		SetNoticeText(msg);
	}

	public void SetNotice(string msg)
	{
		m_hasSchedule = false;
		m_EndTime = ZenteDex.Network.RsTimeSystem.MaxValue;
		SetNoticeText(msg);
	}

	private void SetNoticeText(string msg)
	{
		m_NoticeList.Clear();
		if (string.IsNullOrEmpty(msg))
		{
			return;
		}

		// Escaped backslash-n sequences become real newlines, so both forms split lines. "A\\nB"
		// yields "A" and "B", and the empty segment in "A\n\nB" is dropped.
		msg = msg.Replace("\\n", "\n");

		string[] seps = msg.Split('\n');
		foreach (string text in seps)
		{
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			
			m_NoticeList.Add(text);
		}
		
		// With no non-empty lines, the list stays empty and ShowWindow is not called.
		if (m_NoticeList.Count <= 0)
		{
			return;
		}
		
		m_count = 0;
		m_NoticeBarCloseButton.isEnabled = false;
		ShowWindow(this);
	}

	private void SetNoticeText(int count)
	{
		// An index outside the list does nothing.
		if (count < 0 || m_NoticeList.Count <= count)
		{
			return;
		}

		// dead에서 꺼내거나, 없으면 생성합니다.
		RsUINoticeBarItem item = null;
		if (0 < m_deads.Count)
		{
			item = m_deads.Dequeue();
		}
		else
		{
			GameObject itemObject = NGUITools.AddChild(m_NoticeBarPanel.gameObject, m_NoticeBarItem.gameObject);
			item = itemObject.GetComponent<RsUINoticeBarItem>();
		}

		RsUtil.SetActive(item.gameObject, true);
		item.Init(m_panelWidth, m_speed);
		item.SetText(m_NoticeList[count]);
		m_lives.Add(item);
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		// The z component of baseClipRegion is the clip width, which each item uses to start its
		// scroll.
		m_panelWidth = m_NoticeBarPanel.baseClipRegion.z;
		RsUtil.SetActive(m_NoticeBarItem.gameObject, false);
		m_deads.Enqueue(m_NoticeBarItem);
		m_NoticeBarCloseButton.isEnabled = false;
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		SetNoticeText(m_count);
	}

	protected override void OnHideAfter()
	{
		// Hiding returns every live item to the pool and clears the wait. m_count is kept, so a
		// later show without SetNotice resumes from the same line.
		for (int i = 0; i < m_lives.Count; ++i)
		{
			RsUINoticeBarItem item = m_lives[i];
			RsUtil.SetActive(item.gameObject, false);
			m_deads.Enqueue(item);
		}
		
		m_lives.Clear();
		
		m_bAddNext = false;
		m_timer = 0.0f;
		
		base.OnHideAfter();
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

		if (m_hasSchedule && m_EndTime < ZenteDex.Network.RsTimeSystem.UtcNow)
		{
			CloseWindow(this);
			return;
		}

		// The loop runs backwards so RemoveAt does not skip the next element.
		for (int i = m_lives.Count-1; 0 <= i; --i)
		{
			RsUINoticeBarItem item = m_lives[i];
			
			if (item.curState == RsUINoticeBarItem.State.Finish || item.curState == RsUINoticeBarItem.State.None)
			{
				RsUtil.SetActive(item.gameObject, false);
				m_deads.Enqueue(item);
				m_lives.RemoveAt(i);
				continue;
			}
			
			// Only one ShowNextItem item starts a wait. DoneNextItem stops the same item from
			// triggering again.
			if (item.curState == RsUINoticeBarItem.State.ShowNextItem && !m_bAddNext)
			{
				m_timer = 0.0f;
				m_bAddNext = true;
				item.DoneNextItem();
			}
		}
		
		if (m_bAddNext)
		{
			m_timer += RealTime.deltaTime;
			
			if (m_wait <= m_timer)
			{
				m_count++;
				
				// Wrap example: with 3 lines, after index 2 m_count becomes 3 and resets to 0, the
				// close button is enabled and the loop starts again.
				if (m_NoticeList.Count <= m_count)
				{
					m_count = 0;
					m_NoticeBarCloseButton.isEnabled = true;
				}
				
				SetNoticeText(m_count);
				m_bAddNext = false;
			}
		}
	}

	public void OnCloseButtonClick()
	{
		CloseWindow(this);
	}
}
