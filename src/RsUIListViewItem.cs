/*
 * Base class for rows of an RsUIListView. It forwards pointer input to the list view found among
 * its parents and reports index and state changes back to it. Setting realIndex or forceRealIndex
 * reports the row as changed. Setting CurrentState shows or hides the game object, then reports.
 * Subclasses extend it through AwakeItem and the virtual hooks.
 */
using UnityEngine;

public class RsUIListViewItem : NguiDataContext
{
	#region <Define>

	public enum eState
	{
		None,
		Normal,
		OutRealIndex,
		OutListArea,		
	}	
	#endregion

	private RsUIListView m_ListView;
	/// <summary>
	/// Found on first use and cached. While no parent list view exists, it searches again on each
	/// access and every forward is skipped.
	/// </summary>
	public RsUIListView	ListView	{ get {
			if (m_ListView == null)
			{
				m_ListView	=	RsUtil.FindInParents<RsUIListView>(gameObject);
			}
			return m_ListView;
		}
	}	
	private eState m_ItemState = eState.None;
	public eState CurrentState {
		get {
			return m_ItemState;
		}
		set {
			// OutListArea is applied even when unchanged, so each assignment deactivates the row
			// and notifies again. Other states notify only on a real change.
			if ((m_ItemState != value) || value == eState.OutListArea )
			{
				m_ItemState	=	value;
				OnListViewItemStateChanged();
			}
		}
	}
	/// <summary>
	/// -1 until assigned; setting it notifies no one, unlike realIndex.
	/// </summary>
	private int	m_listIndex = -1;
	public int listIndex	{
	get	{ return m_listIndex;}
		set	{
			m_listIndex	=	value;
		}
	}

	private int	m_RealIndex = -1;
	public int realIndex	{ get { return m_RealIndex;}
		set	{
			if (m_RealIndex != value)
			{
				m_RealIndex = value;
				OnListViewItemChanged();
			}
		}
	}

	/// <summary>
	/// Notifies even for an equal value, where realIndex would skip an assignment such as 5 to 5.
	/// </summary>
	public int forceRealIndex {
		set	{
			m_RealIndex = value;
			OnListViewItemChanged();
		}
	}

	void Awake ()
	{
		gameObject.GetComponents<UIWidget>() ;

		AwakeItem();
	}

	protected virtual void AwakeItem(){}

	void OnPress (bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
		{
			ListView.Press(pressed);
		}
	}
	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
		{
			ListView.Drag();
		}
	}
	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
		{
			ListView.Scroll(delta);
		}
	}
	void OnHover (bool isOver)
	{
		if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
		{
			ListView.Hover(isOver);
		}
	}

	public void OnClick()
	{
		OnListViewItemClick();
	}

	protected virtual void OnListViewItemClick()
	{
		if (ListView != null)
		{
			ListView.OnListViewItemClick(this);
		}
	}
	protected virtual void OnListViewItemChanged()
	{
		if (ListView != null)
		{
			ListView.OnListViewItemChanged(this);
		}
	}
	/// <summary>
	/// None leaves activation as it is, and both Out states hide the row. The list view is notified
	/// after every case.
	/// </summary>
	protected virtual void OnListViewItemStateChanged()
	{
		switch (m_ItemState)
		{
		case eState.None:
			break;
		case eState.Normal:
			gameObject.SetActive(true);
			break;
		case eState.OutListArea:
			gameObject.SetActive(false);
			break;
		case eState.OutRealIndex:
			gameObject.SetActive(false);
			break;
		}

		if (ListView != null)
		{
			ListView.OnListViewItemChanged(this);
		}
	}
}
