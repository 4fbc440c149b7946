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

	public Movement movement = Movement.Horizontal;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Vector2 contentPivotOffset = Vector2.zero;
	public Vector2 customMovement = new Vector2(1f, 0f);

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
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;

	protected bool mReposition = false;
	protected bool mInitDone = false;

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

		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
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
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;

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
				enabled = false;
			}
		}
	}

	static public SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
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
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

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
		if (done) enabled = false;
	}
}
