/*
 * Forwards NGUI press, drag and scroll events from this object to the nearest RsUILayout found
 * among its parents, unless one was assigned directly.
 */
using UnityEngine;

public class RsUILayoutDrag : MonoBehaviour
{
	private Transform mTrans;

	public RsUILayout LayoutSystem;

	private void OnEnable()
	{
		mTrans = base.transform;
		FindLayoutSystem();
	}

	private void Start()
	{
		mTrans = base.transform;
		FindLayoutSystem();
	}

	/// <summary>
	/// Searches only while LayoutSystem is unset, so an inspector-assigned layout is kept.
	/// </summary>
	private void FindLayoutSystem()
	{
		if (LayoutSystem == null)
		{
			LayoutSystem = NGUITools.FindInParents<RsUILayout>(mTrans);
		}
	}

	private void OnPress(bool pressed)
	{
		// Press also requires this component to be enabled. Drag and scroll check only the active
		// state.
		if ((bool)LayoutSystem && base.enabled && NGUITools.GetActive(base.gameObject))
		{
			LayoutSystem.OnPressLayoutItem(pressed);
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if ((bool)LayoutSystem && NGUITools.GetActive(this))
		{
			LayoutSystem.OnDragLayoutItem(delta);
		}
	}

	private void OnScroll(float delta)
	{
		if ((bool)LayoutSystem && NGUITools.GetActive(this))
		{
			LayoutSystem.OnScrollLayoutItem(delta);
		}
	}
}
