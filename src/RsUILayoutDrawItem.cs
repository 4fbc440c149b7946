/*
 * Base component for each visual a layout shows for an RsUILayoutItem. Subclasses override
 * OnSpawnedDrawItem and OnDespawnedDrawItem to fill and clear themselves when an item is bound or
 * released. The component keeps only a weak link back to its owner item, through which it reaches
 * the item's DrawData. Its size comes from the first UIWidget in its children. NGUI click, press,
 * drag and scroll events are forwarded to mLayoutSystem. During drag and drop (clone, start, move,
 * release, end) the layout is disabled, region crossing events are raised as selected by
 * DrawItemOption, and the layout is re-enabled afterwards.
 */
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class RsUILayoutDrawItem : NguiDataContext
{
	public enum eDragDropEvent
	{
		None,
		ClipRectIn,
		ClipRectOut,
		OriginalRectIn,
		OriginalRectOut
	}

	/// <summary>
	/// Flags enum: each bit switches on one drag behaviour, and bits combine with bitwise OR.
	/// </summary>
	[Flags]
	public enum eOption
	{
		Dragging_SimpleClone = 0x1,
		Dragging_EventClipRect = 0x2,
		Dragging_EventOriginalRect = 0x4
	}

	[RsBitMask(typeof(eOption))]
	public eOption DrawItemOption;

	/// <summary>
	/// Awake increments and OnDestroy decrements this, so it counts live draw item components of
	/// every subtype.
	/// </summary>
	public static int Debug_Count;

	/// <summary>
	/// -1 means the component is not bound to an item. OnSpawnedDrawItem sets it from the owner's
	/// DrawData.RealIndex, and OnDespawnedDrawItem resets it.
	/// </summary>
	private int m_RealIndex = -1;

	[HideInInspector]
	public List<EventDelegate> eventUpdateInfo = new List<EventDelegate>();

	/// <summary>
	/// Non-null only while EventExecuteUpdateInfo runs, so delegates can tell which item is
	/// updating.
	/// </summary>
	public static RsUILayoutDrawItem mCurrent;

	public static RsUILayoutDrawItem current;

	private UIWidget m_Widget;

	/// <summary>
	/// A weak reference, so this component does not keep its owner item from being collected.
	/// </summary>
	private WeakReference m_OwnerRef;

	/// <summary>
	/// World-space bounds of the original item, captured in OnDragDropClone and tested against
	/// transform.position in OnDragDropMove.
	/// </summary>
	protected Rect DraggingOriginalRect = default(Rect);

	protected bool DragModeInClipRect
	{
		get;
		set;
	}

	protected bool DragModeInOriginalRect
	{
		get;
		set;
	}

	public RsUILayout mLayoutSystem
	{
		get;
		set;
	}

	public UIWidget mWidget
	{
		get
		{
			// Looked up once and then cached. GetComponentInChildren also checks this object
			// itself.
			if (m_Widget == null)
			{
				m_Widget = base.gameObject.GetComponentInChildren<UIWidget>();
			}
			return m_Widget;
		}
	}

	public virtual float drawWidth
	{
		get
		{
			// Returns 0 when there is no widget.
			if (mWidget != null)
			{
				return mWidget.width;
			}
			return 0f;
		}
	}

	public virtual float drawHeight
	{
		get
		{
			if (mWidget != null)
			{
				return mWidget.height;
			}
			return 0f;
		}
	}

	public int CreateIndex
	{
		get;
		set;
	}

	public int RealIndex
	{
		get
		{
			return m_RealIndex;
		}
	}

	public RsUILayoutItem OwnerItem
	{
		get
		{
			if (m_OwnerRef != null && m_OwnerRef.Target != null)
			{
				return m_OwnerRef.Target as RsUILayoutItem;
			}
			return null;
		}
		set
		{
			// The reference is replaced only when the target changes. Assigning null wraps null,
			// so OwnerItem then returns null.
			if (m_OwnerRef == null || m_OwnerRef.Target != value)
			{
				m_OwnerRef = new WeakReference(value);
			}
		}
	}

	public RsUILayoutItem.DrawData OwnerDrawData
	{
		get
		{
			if (OwnerItem == null)
			{
				return null;
			}
			return OwnerItem.mDrawData;
		}
	}

	public T GetDrawData<T>() where T : RsUILayoutItem.DrawData
	{
		// Returns null both when there is no owner and when the owner's data is of another type.
		if (OwnerItem == null)
		{
			return null;
		}
		return OwnerItem.mDrawData as T;
	}

	protected virtual void Awake()
	{
		Debug_Count++;
	}

	protected virtual void OnDestroy()
	{
		Debug_Count--;
	}

	protected virtual void OnClick()
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && mLayoutSystem != null)
		{
			mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.ClickDrawItem, OwnerItem, this);
		}
	}

	protected virtual void OnPress(bool pressed)
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && mLayoutSystem != null)
		{
			mLayoutSystem.OnPressLayoutItem(pressed);
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && mLayoutSystem != null)
		{
			mLayoutSystem.OnDragLayoutItem(delta);
		}
	}

	protected virtual void OnScroll(float delta)
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && mLayoutSystem != null)
		{
			mLayoutSystem.OnScrollLayoutItem(delta);
		}
	}

	public virtual void OnCreateDrawItem()
	{
	}

	public virtual eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
	{
		// Returns buttons to their normal look at once, so a reused item does not keep the pressed
		// or hover state from its last use.
		foreach (UIButtonColor buttonColor in GetComponentsInChildren<UIButtonColor>(includeInactive: false))
		{
			buttonColor.SetState(UIButtonColor.State.Normal, immediate: true);
		}
		foreach (UIButtonScale buttonScale in GetComponentsInChildren<UIButtonScale>(includeInactive: false))
		{
			buttonScale.OnNormal();
		}
		// The owner is bound after the button reset, and RealIndex is copied only when the owner
		// has draw data.
		OwnerItem = ownerItem;
		if (OwnerItem != null && OwnerItem.mDrawData != null)
		{
			m_RealIndex = OwnerItem.mDrawData.RealIndex;
		}
		RsUtil.InvalidateUI(base.transform, true);
		return eRsLayoutSpawnResult.None;
	}

	public virtual void OnDespawnedDrawItem()
	{
		OwnerItem = null;
		m_RealIndex = -1;
		RsUtil.InvalidateUI(base.transform, true);
	}

	public virtual void OnRemoveDrawItem()
	{
		OwnerItem = null;
	}

	public virtual void OnUpdateDrawItem(RsUILayoutItem layoutItem)
	{
	}

	public virtual void OnClippingRectInDrawItem(RsUILayoutItem ownerItem, bool rectIn)
	{
	}

	public void EventExecuteUpdateInfo()
	{
		// mCurrent is set only around this call, so delegates can read the item being updated.
		mCurrent = this;
		EventDelegate.Execute(eventUpdateInfo);
		mCurrent = null;
	}

	public virtual bool IsCanDragDrop()
	{
		return true;
	}

	public virtual GameObject MakeDraggingCloneObject(GameObject parent, GameObject original)
	{
		// Only with Dragging_SimpleClone: an empty child of parent with identity transform and the
		// parent's layer gets a bare draw item, which shares this layout and owner, plus an
		// RsUIDragDropItem. Otherwise this returns null.
		if ((DrawItemOption & eOption.Dragging_SimpleClone) == eOption.Dragging_SimpleClone)
		{
			GameObject clone = new GameObject();
			clone.transform.parent = parent.transform;
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localRotation = Quaternion.identity;
			clone.transform.localScale = Vector3.one;
			clone.layer = parent.layer;
			RsUILayoutDrawItem rsUILayoutDrawItem = clone.AddComponent<RsUILayoutDrawItem>();
			rsUILayoutDrawItem.mLayoutSystem = mLayoutSystem;
			rsUILayoutDrawItem.OwnerItem = OwnerItem;
			clone.AddComponent<RsUIDragDropItem>();
			return clone;
		}
		return null;
	}

	public virtual void OnDragDropClone(GameObject original)
	{
		// When the layout is unset, both it and the owner are taken from the original's draw item.
		if (mLayoutSystem == null)
		{
			RsUILayoutDrawItem originalDrawItem = original.GetComponent<RsUILayoutDrawItem>();
			if (originalDrawItem != null)
			{
				mLayoutSystem = originalDrawItem.mLayoutSystem;
				OwnerItem = originalDrawItem.OwnerItem;
			}
		}
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(original.transform);
		// Built from the bounds' minimum corner and size, in world space like transform.position.
		DraggingOriginalRect = new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
	}

	public virtual void OnDragDropStart()
	{
		if (mLayoutSystem != null)
		{
			// The layout stops reacting while dragging. Both region flags start true, so the first
			// crossing event can only be an "out".
			mLayoutSystem.enabled = false;
			DragModeInClipRect = true;
			DragModeInOriginalRect = true;
			mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingStart, OwnerItem, this);
		}
	}

	public virtual void OnDragDropMove(Vector2 delta)
	{
		// Start from the stored modes, so a disabled option never looks like a change.
		bool isInClipRect = DragModeInClipRect;
		bool isInOriginalRect = DragModeInOriginalRect;
		if ((DrawItemOption & eOption.Dragging_EventClipRect) == eOption.Dragging_EventClipRect && mLayoutSystem != null)
		{
			RsUILayoutScrollView rsUILayoutScrollView = mLayoutSystem as RsUILayoutScrollView;
			if (rsUILayoutScrollView != null)
			{
				// A layout that is not a scroll view keeps the previous value, so it raises no
				// clip event.
				isInClipRect = rsUILayoutScrollView.IsInClippingRect(base.transform.position.x, base.transform.position.y);
			}
			if (isInClipRect != DragModeInClipRect)
			{
				DragModeInClipRect = isInClipRect;
				if (DragModeInClipRect)
				{
					OnDragDropEvent(eDragDropEvent.ClipRectIn);
					mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingClipRectIn, OwnerItem, this);
				}
				else
				{
					OnDragDropEvent(eDragDropEvent.ClipRectOut);
					mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingClipRectOut, OwnerItem, this);
				}
			}
		}
		if ((DrawItemOption & eOption.Dragging_EventOriginalRect) != eOption.Dragging_EventOriginalRect)
		{
			return;
		}
		isInOriginalRect = DraggingOriginalRect.Contains(new Vector2(base.transform.position.x, base.transform.position.y));
		// Events fire only on a transition. An item that stays outside raises OriginalRectOut
		// once, not on every move.
		if (!(isInOriginalRect != DragModeInOriginalRect))
		{
			return;
		}
		DragModeInOriginalRect = isInOriginalRect;
		if (DragModeInOriginalRect)
		{
			OnDragDropEvent(eDragDropEvent.OriginalRectIn);
			mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingOriginalRectIn, OwnerItem, this);
		}
		else
		{
			OnDragDropEvent(eDragDropEvent.OriginalRectOut);
			mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingOriginalRectOut, OwnerItem, this);
		}
	}

	public virtual void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
	{
		if (mLayoutSystem != null)
		{
			// Without a clone the layout is re-enabled at the end of the frame by a coroutine.
			// With a clone it is re-enabled at once.
			if (!cloneOnDrag)
			{
				StartCoroutine(EnableLayoutScrollView());
			}
			else
			{
				mLayoutSystem.enabled = true;
			}
		}
	}

	public virtual void OnDragDropEnd()
	{
		if (mLayoutSystem != null)
		{
			mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingEnd, OwnerItem, this);
		}
	}

	protected IEnumerator EnableLayoutScrollView()
	{
		yield return new WaitForEndOfFrame();
		if (mLayoutSystem != null)
		{
			mLayoutSystem.enabled = true;
		}
	}

	/// <summary>
	/// Subclass hook for region crossings. The base version does nothing.
	/// </summary>
	public virtual void OnDragDropEvent(eDragDropEvent evt)
	{
	}
}
