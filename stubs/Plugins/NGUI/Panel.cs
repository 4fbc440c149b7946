// Stand-in for the NGUI plugin: UIPanel (a group of widgets with depth, alpha, clipping and sorting),
// UIDrawCall (its draw-call settings; nothing is drawn, so panels hold no draw calls) and UIRoot (the
// UI's scale root).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	/// <summary>
	/// Whether finished draw calls are kept for reuse (a switch of the game's options).
	/// </summary>
	static public bool UseInActiveList = true;

	[NonSerialized] public UIPanel panel;

	int mRenderQueue = 3000;
	int mSortingOrder;
	string mSortingLayerName = "Default";

	public int renderQueue
	{
		get { return mRenderQueue; }
		set { mRenderQueue = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	/// <summary>
	/// The render queue the draw call's material ends up with.
	/// </summary>
	public int finalRenderQueue
	{
		get { return mRenderQueue; }
	}

	public string sortingLayerName
	{
		get { return mSortingLayerName; }
		set { mSortingLayerName = value; }
	}
}

public class UIPanel : UIRect
{
	/// <summary>
	/// Every enabled panel, kept sorted by depth.
	/// </summary>
	static public List<UIPanel> list = new List<UIPanel>();

	/// <summary>
	/// Sorting orders and render queues the game reserves for each draw call of a panel.
	/// </summary>
	static public int sortingOrderGapByDrawCall = 10;
	static public int renderQueueGapByDrawCall = 1;

	public int startingRenderQueue = 3000;

	[NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
	[NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();
	[NonSerialized] public Vector4 drawCallClipRange = new Vector4(0f, 0f, 1f, 1f);

	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] string mSortingLayerName = "Default";
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Texture2D mClipTexture = null;

	/// <summary>
	/// Whether the anchored clip area also moves by the clip offset.
	/// </summary>
	public bool anchorOffset = false;

	/// <summary>
	/// Whether content is kept out of the soft clipping border.
	/// </summary>
	public bool softBorderPadding = true;
	bool mWidgetsChanged = true;

	public override float alpha
	{
		get { return mAlpha; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mAlpha != val)
			{
				mAlpha = val;
				SetDirty();
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				SortingPanels();
			}
		}
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { if (mSortingOrder != value) { mSortingOrder = value; UpdateDrawCalls(); } }
	}

	public string sortingLayerName
	{
		get { return mSortingLayerName; }
		set { if (mSortingLayerName != value) { mSortingLayerName = value; UpdateDrawCalls(); } }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set
		{
			if (mClipping != value)
			{
				mClipping = value;
				UpdateClipRange();
			}
		}
	}

	public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }

	/// <summary>
	/// How many panels from this one up to the root clip their content.
	/// </summary>
	public int clipCount
	{
		get
		{
			int count = 0;
			for (UIPanel p = this; p != null; p = p.parentPanel)
				if (p.hasClipping) ++count;
			return count;
		}
	}

	public UIPanel parentPanel
	{
		get
		{
			Transform t = transform.parent;
			return t != null ? NGUITools.FindInParents<UIPanel>(t) : null;
		}
	}

	public Texture2D clipTexture
	{
		get { return mClipTexture; }
		set { mClipTexture = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
			{
				mClipOffset = value;
				UpdateClipRange();
			}
		}
	}

	/// <summary>
	/// Centre x, y and size of the clip area, before the clip offset.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange != value)
			{
				mClipRange = value;
				UpdateClipRange();
			}
		}
	}

	/// <summary>
	/// The area the panel shows: its clip region moved by the clip offset, or the screen when not clipped.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping != UIDrawCall.Clipping.None)
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	/// <summary>
	/// Bottom-left and top-right corners of the panel's area in its own space.
	/// </summary>
	public Vector2 AreaMin
	{
		get
		{
			Vector4 cr = finalClipRegion;
			return new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		}
	}

	public Vector2 AreaMax
	{
		get
		{
			Vector4 cr = finalClipRegion;
			return new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot rt = root;
		float h = rt != null ? rt.activeHeight : Screen.height;
		float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
		return new Vector2(w, h);
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	void UpdateClipRange()
	{
		Vector4 cr = finalClipRegion;
		drawCallClipRange = new Vector4(-cr.x, -cr.y, cr.z * 0.5f, cr.w * 0.5f);
	}

	void UpdateDrawCalls()
	{
		int order = mSortingOrder;
		int rq = startingRenderQueue;
		for (int i = 0; i < drawCalls.Count; ++i)
		{
			UIDrawCall dc = drawCalls[i];
			if (dc == null) continue;
			dc.panel = this;
			dc.sortingOrder = order;
			dc.sortingLayerName = mSortingLayerName;
			dc.renderQueue = rq;
			order += sortingOrderGapByDrawCall;
			rq += renderQueueGapByDrawCall;
		}
	}

	public void SetDirty()
	{
		for (int i = 0; i < widgets.Count; ++i) if (widgets[i] != null) widgets[i].MarkAsChanged();
	}

	public void MarkWidgetsChanged()
	{
		mWidgetsChanged = true;
	}

	/// <summary>
	/// Collects the panel's own widgets again (those whose nearest panel is this one), ordered by depth.
	/// </summary>
	public void Refresh()
	{
		widgets.Clear();
		UIWidget[] all = GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < all.Length; ++i)
			if (all[i].panel == this) widgets.Add(all[i]);
		widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
		mWidgetsChanged = false;
		UpdateDrawCalls();
	}

	public void RebuildAllDrawCalls()
	{
		Refresh();
	}

	/// <summary>
	/// Orders the panel list by depth, then by sorting order.
	/// </summary>
	static public void SortingPanels()
	{
		list.RemoveAll(p => p == null);
		list.Sort(CompareFunc);
	}

	static public int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a != b && a != null && b != null)
		{
			if (a.mDepth < b.mDepth) return -1;
			if (a.mDepth > b.mDepth) return 1;
			return a.mSortingOrder.CompareTo(b.mSortingOrder);
		}
		return 0;
	}

	protected override void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		SortingPanels();
		UpdateClipRange();
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		list.Remove(this);
		base.OnDisable();
	}

	protected override void OnUpdate()
	{
		if (mWidgetsChanged) Refresh();
	}

	/// <summary>
	/// Moves the clip area between the anchored sides (only clipped panels follow anchors).
	/// </summary>
	protected override void OnAnchor()
	{
		if (mClipping == UIDrawCall.Clipping.None) return;
		Transform t = transform;
		Vector4 cr = mClipRange;
		Vector2 off = anchorOffset ? mClipOffset : Vector2.zero;
		float lt = cr.x - cr.z * 0.5f, rt = cr.x + cr.z * 0.5f, bt = cr.y - cr.w * 0.5f, tp = cr.y + cr.w * 0.5f;
		if (leftAnchor.target) lt = t.InverseTransformPoint(GetAnchorPoint(leftAnchor, true)).x + leftAnchor.absolute - off.x;
		if (rightAnchor.target) rt = t.InverseTransformPoint(GetAnchorPoint(rightAnchor, true)).x + rightAnchor.absolute - off.x;
		if (bottomAnchor.target) bt = t.InverseTransformPoint(GetAnchorPoint(bottomAnchor, false)).y + bottomAnchor.absolute - off.y;
		if (topAnchor.target) tp = t.InverseTransformPoint(GetAnchorPoint(topAnchor, false)).y + topAnchor.absolute - off.y;
		baseClipRegion = new Vector4((lt + rt) * 0.5f, (bt + tp) * 0.5f, rt - lt, tp - bt);
	}
}

/// <summary>
/// The UI's root: it scales its object so that the UI is 'activeHeight' units high.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	/// <summary>
	/// The height the UI is laid out for: the design height when constrained, else the screen's
	/// height kept between the minimum and maximum.
	/// </summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.Flexible)
			{
				int h = Screen.height;
				if (h < minimumHeight) return minimumHeight;
				if (h > maximumHeight) return maximumHeight;
				return h > 0 ? h : manualHeight;
			}
			if (fitWidth && Screen.width > 0 && Screen.height > 0)
			{
				float aspect = (float)Screen.width / Screen.height;
				float design = (float)manualWidth / manualHeight;
				if (aspect < design && !fitHeight) return Mathf.RoundToInt(manualWidth / aspect);
			}
			return manualHeight;
		}
	}

	/// <summary>
	/// UI units per screen pixel.
	/// </summary>
	public float pixelSizeAdjustment
	{
		get { return GetPixelSizeAdjustment(Screen.height); }
	}

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		return (float)activeHeight / height;
	}

	/// <summary>
	/// For the root above go: the height in use now (runtimeHeight) and the design height
	/// (designHeight). False when go has no root above it.
	/// </summary>
	static public bool GetUIRootHeightInfo(GameObject go, ref float runtimeHeight, ref float designHeight)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		if (root == null) return false;
		runtimeHeight = root.activeHeight;
		designHeight = root.manualHeight;
		return true;
	}

	public void UpdateScale()
	{
		int h = activeHeight;
		if (h > 0)
		{
			float size = 2f / h;
			Vector3 ls = transform.localScale;
			if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) || !(Mathf.Abs(ls.y - size) <= float.Epsilon) || !(Mathf.Abs(ls.z - size) <= float.Epsilon))
				transform.localScale = new Vector3(size, size, size);
		}
	}

	protected virtual void Awake() { }

	protected virtual void Start()
	{
		UpdateScale();
	}

	void Update()
	{
		UpdateScale();
	}
}
