// Stand-in for the NGUI plugin: the rectangle and widget classes (UIRect, UIWidget, sprites, textures,
// atlases, fonts). Widgets keep their state (size, pivot, colour, alpha, depth, sprite) and
// follow their anchors; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One side's anchor: a point at 'relative' (0 = left/bottom, 1 = right/top) along the target's
	/// rectangle, moved by 'absolute' pixels.
	/// </summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[NonSerialized] public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	/// <summary>
	/// Debug switch set by the game's tools; it changes nothing here.
	/// </summary>
	[NonSerialized] public bool IsDebugMode = false;

	protected bool mStarted = false;
	protected bool mAnchorsCached = false;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>
	/// The nearest rectangle above this one in the hierarchy.
	/// </summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			return t != null ? NGUITools.FindInParents<UIRect>(t) : null;
		}
	}

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

	public bool isAnchored
	{
		get { return (leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target); }
	}

	public abstract float alpha { get; set; }

	/// <summary>
	/// Own alpha times the alphas of the rectangles above.
	/// </summary>
	public virtual float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return p != null ? alpha * p.finalAlpha : alpha;
		}
	}

	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }

	public virtual void Invalidate(bool includeChildren) { }

	public virtual void ParentHasChanged() { }

	public virtual void MarkAsChanged() { }

	/// <summary>
	/// Moves and resizes the rectangle so its sides follow their anchors.
	/// </summary>
	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	/// <summary>
	/// The game's windows re-anchor their rectangles through this call after they were shown.
	/// </summary>
	public void UpdateAnchorsByRsUIWindow()
	{
		UpdateAnchors();
	}

	protected abstract void OnAnchor();

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
		ResetAnchors();
		UpdateAnchors();
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		ResetAnchors();
		UpdateAnchors();
	}

	public void ResetAnchors()
	{
		mAnchorsCached = true;
		leftAnchor.rect = leftAnchor.target ? leftAnchor.target.GetComponent<UIRect>() : null;
		rightAnchor.rect = rightAnchor.target ? rightAnchor.target.GetComponent<UIRect>() : null;
		bottomAnchor.rect = bottomAnchor.target ? bottomAnchor.target.GetComponent<UIRect>() : null;
		topAnchor.rect = topAnchor.target ? topAnchor.target.GetComponent<UIRect>() : null;
	}

	/// <summary>
	/// World position of an anchor's point along one axis (horizontal for left/right).
	/// </summary>
	protected Vector3 GetAnchorPoint(AnchorPoint ap, bool horizontal)
	{
		if (!mAnchorsCached || (ap.target && ap.rect == null && ap.target.GetComponent<UIRect>() != null)) ResetAnchors();
		if (ap.rect != null)
		{
			Vector3[] wc = ap.rect.worldCorners;
			// corners: 0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right
			if (horizontal)
			{
				Vector3 l = Vector3.Lerp(wc[0], wc[1], 0.5f);
				Vector3 r = Vector3.Lerp(wc[3], wc[2], 0.5f);
				return Vector3.LerpUnclamped(l, r, ap.relative);
			}
			Vector3 b = Vector3.Lerp(wc[0], wc[3], 0.5f);
			Vector3 t = Vector3.Lerp(wc[1], wc[2], 0.5f);
			return Vector3.LerpUnclamped(b, t, ap.relative);
		}
		Camera cam = ap.target.GetComponent<Camera>();
		if (cam != null)
		{
			// A camera target stands for the screen: its view rectangle at this object's depth.
			float dist = Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward);
			if (horizontal) return cam.ViewportToWorldPoint(new Vector3(ap.relative, 0.5f, dist));
			return cam.ViewportToWorldPoint(new Vector3(0.5f, ap.relative, dist));
		}
		return ap.target.position;
	}

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
		if (updateAnchors == AnchorUpdate.OnEnable && mStarted) UpdateAnchors();
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Start()
	{
		mStarted = true;
		OnStart();
		UpdateAnchors();
	}

	protected virtual void OnStart() { }

	protected virtual void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
		OnUpdate();
	}

	protected virtual void OnUpdate() { }
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	/// <summary>
	/// Runs when the widget moves to another draw call. Nothing is drawn here, so it never moves.
	/// </summary>
	public List<EventDelegate> onDrawCallChanged = new List<EventDelegate>();

	[NonSerialized] public UIPanel panelOverride;
	[NonSerialized] public UIDrawCall drawCall;
	[NonSerialized] public bool mChanged = true;

	protected Vector3[] mCorners = new Vector3[4];
	int mPriority;
	int mPriorityLayerIndex;

	/// <summary>
	/// Priority read from the widget's name by the game's depth sorting; layer index orders the groups.
	/// </summary>
	public int priorityAddValue { get { return mPriority; } }
	public int priorityLayerIndex { get { return mPriorityLayerIndex; } }

	public void SetPriority(int priority, int layerIndex)
	{
		mPriority = priority;
		mPriorityLayerIndex = layerIndex;
	}

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				MarkAsChanged();
			}
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				MarkAsChanged();
			}
		}
	}

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// Keeps the widget where it is on screen: the position moves by the change of pivot point.
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			Transform t = transform;
			Vector3 pos = t.position;
			t.position = pos + before - after;
			MarkAsChanged();
		}
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				UIPanel p = panel;
				if (p != null) p.MarkWidgetsChanged();
			}
		}
	}

	public int raycastDepth
	{
		get
		{
			UIPanel p = panel;
			return p != null ? mDepth + p.depth * 1000 : mDepth;
		}
	}

	/// <summary>
	/// The panel this widget belongs to: the nearest UIPanel above it.
	/// </summary>
	public UIPanel panel
	{
		get
		{
			if (panelOverride != null) return panelOverride;
			return NGUITools.FindInParents<UIPanel>(gameObject);
		}
		set { panelOverride = value; }
	}

	public virtual Texture mainTexture { get { return null; } set { } }
	public virtual Material material { get { return null; } set { } }

	public string sortingLayerName
	{
		get
		{
			UIPanel p = panel;
			return p != null ? p.sortingLayerName : "Default";
		}
	}

	public int sortingOrder
	{
		get
		{
			UIPanel p = panel;
			return p != null ? p.sortingOrder : 0;
		}
	}

	/// <summary>
	/// Left, bottom, right, top of the drawn area in local space.
	/// </summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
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
			Vector3[] lc = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i) mCorners[i] = t.TransformPoint(lc[i]);
			return (Vector3[])mCorners.Clone();
		}
	}

	public virtual void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, minWidth);
		h = Mathf.Max(h, minHeight);
		if (mWidth == w && mHeight == h) return;
		mWidth = w;
		mHeight = h;
		MarkAsChanged();
	}

	public override void MarkAsChanged()
	{
		mChanged = true;
	}

	public void SetDirty()
	{
		mChanged = true;
	}

	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		t.localPosition = pos;
		Vector3 ls = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	public override void ParentHasChanged()
	{
		MarkAsChanged();
	}

	/// <summary>
	/// Places the widget between its anchored sides, in its parent's space.
	/// </summary>
	protected override void OnAnchor()
	{
		Transform t = transform;
		Transform p = t.parent;
		Vector3 pos = t.localPosition;
		Vector2 pvt = pivotOffset;
		Vector4 d = drawingDimensions;
		float lt = pos.x + d.x, bt = pos.y + d.y, rt = pos.x + d.z, tp = pos.y + d.w;

		if (leftAnchor.target) lt = ToLocal(p, GetAnchorPoint(leftAnchor, true)).x + leftAnchor.absolute;
		if (rightAnchor.target) rt = ToLocal(p, GetAnchorPoint(rightAnchor, true)).x + rightAnchor.absolute;
		if (bottomAnchor.target) bt = ToLocal(p, GetAnchorPoint(bottomAnchor, false)).y + bottomAnchor.absolute;
		if (topAnchor.target) tp = ToLocal(p, GetAnchorPoint(topAnchor, false)).y + topAnchor.absolute;

		// A side without its own anchor keeps the widget's size.
		if (leftAnchor.target && !rightAnchor.target) rt = lt + mWidth;
		if (!leftAnchor.target && rightAnchor.target) lt = rt - mWidth;
		if (bottomAnchor.target && !topAnchor.target) tp = bt + mHeight;
		if (!bottomAnchor.target && topAnchor.target) bt = tp - mHeight;

		int w = Mathf.FloorToInt(rt - lt + 0.5f);
		int h = Mathf.FloorToInt(tp - bt + 0.5f);
		Vector3 np = new Vector3(Mathf.Lerp(lt, rt, pvt.x), Mathf.Lerp(bt, tp, pvt.y), pos.z);
		if (np != pos) t.localPosition = np;
		if (w != mWidth || h != mHeight) SetDimensions(w, h);
	}

	static Vector3 ToLocal(Transform parent, Vector3 world)
	{
		return parent != null ? parent.InverseTransformPoint(world) : world;
	}
}

public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// Common part of the sprite-like widgets: fill type and amount, flip.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField, Range(0f, 1f)] protected float mFillAmount = 1.0f;

	public virtual Type type
	{
		get { return mType; }
		set { if (mType != value) { mType = value; MarkAsChanged(); } }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount != val) { mFillAmount = val; MarkAsChanged(); }
		}
	}

	[SerializeField] protected Color mCustomColorTop = Color.white;
	[SerializeField] protected Color mCustomColorBottom = Color.white;

	/// <summary>
	/// The game's two-colour tint of a sprite: top colour at the top edge, bottom colour at the bottom
	/// edge, over the widget's own colour.
	/// </summary>
	public void SetCustomColor(Color top, Color bottom)
	{
		if (mCustomColorTop == top && mCustomColorBottom == bottom) return;
		mCustomColorTop = top;
		mCustomColorBottom = bottom;
		MarkAsChanged();
	}
}

/// <summary>
/// One sprite's rectangle inside an atlas.
/// </summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;

	public bool hasBorder { get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; } }
}

/// <summary>
/// A set of named sprites on one material. The game's root atlases hold child atlases and find the
/// one that has a sprite; reference atlases forward to another atlas.
/// </summary>
public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// Quality of the atlases loaded from asset bundles (set by the game's options).
	/// </summary>
	static public eUIAtlasQuality AssetBundle_AtlasQuality = eUIAtlasQuality.High;

	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] UIAtlas mReplacement;

	public AtlasType atlasType = AtlasType.Normal;
	public UIAtlas rootAtlas;
	public List<UIAtlas> childAtlases = new List<UIAtlas>();
	public Material customMaterial;

	/// <summary>
	/// The game's reference-counted record of the atlas's loaded material (an RsUIAtlasMaterialInfo of
	/// the first commit). Held untyped so this stand-in compiles without that file.
	/// </summary>
	public dynamic UIAtlasMaterialInfo;

	Material mSpriteMaterialOverride;
	Dictionary<string, int> mSpriteIndices = new Dictionary<string, int>();

	/// <summary>
	/// The greyed and the shining copies of this atlas (their replacement is this atlas).
	/// </summary>
	public UIAtlas grayAtlas;
	public UIAtlas shineAtlas;

	/// <summary>
	/// Gives the shine atlas's material this atlas's texture when it has none.
	/// </summary>
	public void SetShineTexture()
	{
		if (shineAtlas != null && shineAtlas.customMaterial != null && shineAtlas.customMaterial.mainTexture == null)
			shineAtlas.customMaterial.mainTexture = texture;
	}

	/// <summary>
	/// Takes this atlas's texture back from the shine atlas's material.
	/// </summary>
	public void RemoveShineTexture()
	{
		if (shineAtlas != null && shineAtlas.customMaterial != null && shineAtlas.customMaterial.mainTexture == texture)
			shineAtlas.customMaterial.mainTexture = null;
	}

	public Material spriteMaterial
	{
		get
		{
			if (mReplacement != null) return mReplacement.spriteMaterial;
			if (mSpriteMaterialOverride != null) return mSpriteMaterialOverride;
			return material;
		}
		set
		{
			if (mReplacement != null) mReplacement.spriteMaterial = value;
			else material = value;
		}
	}

	/// <summary>
	/// Puts a loaded material in place of the atlas's own; null goes back to the own one.
	/// </summary>
	public void SetSpriteMaterial(Material mat)
	{
		mSpriteMaterialOverride = mat;
		MarkAsChanged();
	}

	public Texture texture
	{
		get
		{
			Material m = spriteMaterial;
			return m != null ? m.mainTexture : null;
		}
	}

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			UIAtlas rep = value;
			if (rep == this) rep = null;
			if (mReplacement != rep)
			{
				mReplacement = rep;
				MarkAsChanged();
			}
		}
	}

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set
		{
			if (mReplacement != null) mReplacement.spriteList = value;
			else { mSprites = value ?? new List<UISpriteData>(); mSpriteIndices.Clear(); }
		}
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		int index;
		if (mSpriteIndices.TryGetValue(name, out index))
		{
			if (index >= 0 && index < mSprites.Count && mSprites[index] != null && mSprites[index].name == name) return mSprites[index];
			mSpriteIndices.Clear();
		}
		for (int i = 0; i < mSprites.Count; ++i)
		{
			UISpriteData s = mSprites[i];
			if (s != null && s.name == name)
			{
				mSpriteIndices[name] = i;
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Of a root atlas: the child atlas holding the sprite (null when none has it).
	/// </summary>
	public UIAtlas FindChildAtlasBySpriteName(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		for (int i = 0; i < childAtlases.Count; ++i)
		{
			UIAtlas child = childAtlases[i];
			if (child != null && child.GetSprite(spriteName) != null) return child;
		}
		return GetSprite(spriteName) != null ? this : null;
	}

	/// <summary>
	/// Tells every sprite that uses this atlas to refresh.
	/// </summary>
	public void MarkAsChanged()
	{
		UISprite[] sprites = NGUITools.FindActive<UISprite>();
		for (int i = 0; i < sprites.Length; ++i)
		{
			UISprite sp = sprites[i];
			if (sp.atlas == this || (sp.atlas != null && sp.atlas.replacement == this))
			{
				sp.MarkAsChanged();
			}
		}
	}
}

/// <summary>
/// A bitmap font (only its identity and size are used).
/// </summary>
public class UIFont : MonoBehaviour
{
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				MarkAsChanged();
			}
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }

	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
		set { }
	}

	public override Texture mainTexture
	{
		get
		{
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
		set { }
	}

	/// <summary>
	/// Takes the size of the sprite in the atlas (padding included).
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		if (type == Type.Simple || type == Type.Filled || !sp.hasBorder)
		{
			int w = sp.width + sp.paddingLeft + sp.paddingRight;
			int h = sp.height + sp.paddingTop + sp.paddingBottom;
			if (w > 0 && h > 0) SetDimensions(w, h);
		}
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	[SerializeField] Material mMat;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set
		{
			if (mSprite != value)
			{
				mSprite = value;
				MarkAsChanged();
			}
		}
	}

	public override Material material
	{
		get { return mMat; }
		set { if (mMat != value) { mMat = value; MarkAsChanged(); } }
	}

	public override Texture mainTexture
	{
		get
		{
			if (mSprite != null) return mSprite.texture;
			return mMat != null ? mMat.mainTexture : null;
		}
		set { }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite == null) return;
		Rect r = mSprite.rect;
		int w = Mathf.RoundToInt(r.width);
		int h = Mathf.RoundToInt(r.height);
		if (w > 0 && h > 0) SetDimensions(w, h);
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get
		{
			if (mTexture != null) return mTexture;
			return mMat != null ? mMat.mainTexture : null;
		}
		set
		{
			if (mTexture != value)
			{
				mTexture = value;
				MarkAsChanged();
			}
		}
	}

	public override Material material
	{
		get { return mMat; }
		set { if (mMat != value) { mMat = value; MarkAsChanged(); } }
	}

	/// <summary>
	/// Takes the texture's own size.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null) return;
		int w = Mathf.RoundToInt(tex.width * mRect.width);
		int h = Mathf.RoundToInt(tex.height * mRect.height);
		if (w > 0 && h > 0) SetDimensions(w, h);
	}
}
