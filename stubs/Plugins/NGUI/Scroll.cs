// Stand-in for the NGUI plugin: layout and motion helpers (UIScrollView, UIGrid, UIDragObject,
// UIDragDropRoot, SpringPosition, SpringPanel). Springs move their object over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls a clipped panel's content by moving the panel and its clip offset the other way.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public enum ShowCondition
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}

	public delegate void OnDragNotification();

	static public BetterList<UIScrollView> list = new BetterList<UIScrollView>();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public bool smoothDragStart = true;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector2 contentPivotOffset = Vector2.zero;
	public Vector2 customMovement = new Vector2(1f, 0f);

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	[NonSerialized] UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	/// <summary>
	/// Bounds of the content in the panel's space.
	/// </summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>
	/// Moves the content by relative (panel space); the clip area stays where it is on screen.
	/// </summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		Transform t = transform;
		t.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
		UpdateScrollbars(false);
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		Transform t = transform;
		Vector3 a = t.InverseTransformPoint(absolute);
		Vector3 b = t.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>
	/// Moves the content back inside the clip area (at once when instant, else by a spring).
	/// </summary>
	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude > 0.1f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				Vector3 pos = transform.localPosition + constraint;
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				SpringPanel.Begin(p.gameObject, pos, 13f);
			}
			else
			{
				MoveRelative(constraint);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scrolls to the given share (0..1) of the scrollable range on each axis.
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;

		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}

		Vector2 co = p.clipOffset;
		Vector4 cr = p.baseClipRegion;
		if (canMoveHorizontally) co.x = ox - cr.x;
		if (canMoveVertically) co.y = oy - cr.y;
		p.clipOffset = co;

		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>
	/// Back to the start: top-left of the content in view.
	/// </summary>
	public void ResetPosition()
	{
		if (NGUITools.GetActive(this))
		{
			SetDragAmount(contentPivotOffset.x, 1f - contentPivotOffset.y, false);
			SetDragAmount(contentPivotOffset.x, 1f - contentPivotOffset.y, true);
		}
	}

	public void UpdatePosition()
	{
		UpdateScrollbars(false);
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>
	/// Puts the scroll bars at the content's position and size.
	/// </summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		if (horizontalScrollBar != null && b.size.x > 0f)
		{
			float view = clip.z;
			float contentMin = b.min.x, contentMax = b.max.x;
			float viewMin = clip.x - view * 0.5f;
			float range = (contentMax - contentMin) - view;
			UIScrollBar sb = horizontalScrollBar as UIScrollBar;
			if (sb != null) sb.barSize = Mathf.Clamp01(view / (contentMax - contentMin));
			horizontalScrollBar.Set(range > 0f ? Mathf.Clamp01((viewMin - contentMin) / range) : 0f, false);
		}
		if (verticalScrollBar != null && b.size.y > 0f)
		{
			float view = clip.w;
			float contentMin = b.min.y, contentMax = b.max.y;
			float viewMax = clip.y + view * 0.5f;
			float range = (contentMax - contentMin) - view;
			UIScrollBar sb = verticalScrollBar as UIScrollBar;
			if (sb != null) sb.barSize = Mathf.Clamp01(view / (contentMax - contentMin));
			verticalScrollBar.Set(range > 0f ? Mathf.Clamp01((contentMax - viewMax) / range) : 0f, false);
		}
	}

	public void Press(bool pressed)
	{
		if (!pressed)
		{
			if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
			if (onDragFinished != null) onDragFinished();
		}
		else if (onDragStarted != null) onDragStarted();
	}

	public void Drag()
	{
		if (UICamera.currentTouch == null) return;
		Vector2 d = UICamera.currentTouch.delta;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		Vector3 offset = new Vector3(canMoveHorizontally ? d.x * adj : 0f, canMoveVertically ? d.y * adj : 0f, 0f);
		if (movement == Movement.Custom) offset = new Vector3(d.x * customMovement.x * adj, d.y * customMovement.y * adj, 0f);
		MoveRelative(offset);
	}
}

/// <summary>
/// Lays its children out in a grid of cellWidth x cellHeight.
/// </summary>
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;
	public bool hideInactive = false;
	public bool keepWithinPanel = false;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected bool mReposition = false;
	protected bool mInitDone = false;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	/// <summary>
	/// The children that take part, in layout order.
	/// </summary>
	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t && t.gameObject.activeSelf)) list.Add(t);
		}
		if (sorting != Sorting.None)
		{
			if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
			else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
			else if (onCustomSort != null) list.Sort(onCustomSort);
		}
		return list;
	}

	protected virtual void Start()
	{
		mInitDone = true;
		Reposition();
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>
	/// Places the children: row by row (Horizontal) or column by column (Vertical), maxPerLine per line.
	/// </summary>
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;

		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			Vector3 pos = (arrangement == Arrangement.CellSnap) ?
				new Vector3(cellWidth > 0f ? Mathf.Round(t.localPosition.x / cellWidth) * cellWidth : t.localPosition.x,
					cellHeight > 0f ? Mathf.Round(t.localPosition.y / cellHeight) * cellHeight : t.localPosition.y, depth) :
				(arrangement == Arrangement.Horizontal ?
					new Vector3(cellWidth * x, -cellHeight * y, depth) :
					new Vector3(cellWidth * y, -cellHeight * x, depth));

			if (animateSmoothly && Application.isPlaying)
			{
				SpringPosition sp = SpringPosition.Begin(t.gameObject, pos, 15f);
				sp.updateScrollView = true;
				sp.ignoreTimeScale = true;
			}
			else t.localPosition = pos;

			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float fx, fy;
			if (arrangement == Arrangement.Horizontal)
			{
				fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
				fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
			}
			else
			{
				fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
				fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
			}
			for (int i = 0; i < list.Count; ++i)
			{
				Transform t = list[i];
				SpringPosition sp = t.GetComponent<SpringPosition>();
				if (sp != null && sp.enabled)
				{
					sp.target.x -= fx;
					sp.target.y -= fy;
				}
				else
				{
					Vector3 pos = t.localPosition;
					pos.x -= fx;
					pos.y -= fy;
					t.localPosition = pos;
				}
			}
		}

		if (keepWithinPanel)
		{
			UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (sv != null) sv.RestrictWithinBounds(true);
		}

		if (onReposition != null) onReposition();
	}
}

/// <summary>
/// Drags a target object with the touch.
/// </summary>
public class UIDragObject : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public Transform target;
	public UIPanel panelRegion;
	public Vector3 scrollMomentum = Vector3.zero;
	public bool restrictWithinPanel = false;
	public UIRect contentRect = null;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public float momentumAmount = 35f;
	public Vector3 scale = new Vector3(1f, 1f, 0f);

	void OnDrag(Vector2 delta)
	{
		if (!enabled || target == null) return;
		UIRoot root = NGUITools.FindInParents<UIRoot>(target.gameObject);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		Vector3 offset = new Vector3(delta.x * scale.x * adj, delta.y * scale.y * adj, 0f);
		Transform p = target.parent;
		if (p != null) offset = p.InverseTransformDirection(target.TransformDirection(offset));
		target.localPosition += offset;
		if (restrictWithinPanel && panelRegion != null) panelRegion.ConstrainTargetToBounds(target, dragEffect == DragEffect.None);
	}
}

/// <summary>
/// The object dragged items are put under while they are dragged.
/// </summary>
public class UIDragDropRoot : MonoBehaviour
{
	static public Transform root;

	void OnEnable() { root = transform; }

	void OnDisable() { if (root == transform) root = null; }
}

/// <summary>
/// Moves its object towards 'target' with a spring, frame by frame, then turns itself off.
/// </summary>
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	static public SpringPosition current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public bool updateScrollView = false;
	public OnFinished onFinished;

	Transform mTrans;
	float mThreshold = 0f;

	void Start()
	{
		mTrans = transform;
	}

	void Update()
	{
		if (mTrans == null) mTrans = transform;
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (worldSpace)
		{
			if (mThreshold == 0f) mThreshold = (target - mTrans.position).sqrMagnitude * 0.001f;
			mTrans.position = NGUIMath.SpringLerp(mTrans.position, target, strength, delta);
			if (mThreshold >= (target - mTrans.position).sqrMagnitude)
			{
				mTrans.position = target;
				NotifyListeners();
				enabled = false;
			}
		}
		else
		{
			if (mThreshold == 0f) mThreshold = (target - mTrans.localPosition).sqrMagnitude * 0.00001f;
			mTrans.localPosition = NGUIMath.SpringLerp(mTrans.localPosition, target, strength, delta);
			if (mThreshold >= (target - mTrans.localPosition).sqrMagnitude)
			{
				mTrans.localPosition = target;
				NotifyListeners();
				enabled = false;
			}
		}

		if (updateScrollView)
		{
			UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (sv != null) sv.UpdateScrollbars(false);
		}
	}

	void NotifyListeners()
	{
		current = this;
		try
		{
			if (onFinished != null) onFinished();
		}
		finally
		{
			current = null;
		}
	}

	static public SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		if (!sp.enabled) sp.enabled = true;
		return sp;
	}
}

/// <summary>
/// Moves a scroll view's panel towards 'target' with a spring, keeping the clip area in place.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	static public SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;
	Transform mTrans;
	UIScrollView mDrag;

	void Start()
	{
		mPanel = GetComponent<UIPanel>();
		mDrag = GetComponent<UIScrollView>();
		mTrans = transform;
	}

	void Update()
	{
		if (mTrans == null) Start();
		float delta = Time.unscaledDeltaTime;
		Vector3 before = mTrans.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		mTrans.localPosition = after;
		Vector3 offset = after - before;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			mPanel.clipOffset = co;
		}
		if (mDrag != null) mDrag.UpdateScrollbars(false);
		if (done)
		{
			enabled = false;
			current = this;
			try
			{
				if (onFinished != null) onFinished();
			}
			finally
			{
				current = null;
			}
		}
	}

	static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
