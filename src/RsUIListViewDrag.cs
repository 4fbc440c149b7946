/*
 * Forwards press, drag and scroll input on this object to the nearest RsUIListView. Unless one is
 * set in the inspector, Awake finds it among the parents. Input is dropped while the component is
 * disabled, the object is inactive or there is no list view.
 */
using UnityEngine;

/// <summary>
/// Enables list view drag.
/// </summary>
public class RsUIListViewDrag : MonoBehaviour
{
	public RsUIListView m_ListView;

	public RsUIListView ListView { get { return m_ListView; } }

	void Awake ()
	{
		if (m_ListView == null)
		{
			m_ListView = RsUtil.FindInParents<RsUIListView>(gameObject);
		}
	}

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
			// Only the fact of dragging is forwarded; the delta is not passed on.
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
}
