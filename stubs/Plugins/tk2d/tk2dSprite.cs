// Stand-in for 2D Toolkit (tk2d) sprites, camera and animator, with the sorting, clipping and
// shadow-name additions this project made: a sprite keeps its collection, sprite id, colour, scale
// and sorting, and builds its mesh data (vertices, colours, uvs, triangles) from the sprite
// definition into its MeshFilter's mesh; nothing is drawn. Touch handlers are kept for the input code
// to call.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    public delegate void PressHandler(tk2dBaseSprite sprite, bool pressed);
    public delegate void DragHandler(Vector2 delta);
    public delegate void ZoomHandler(float delta);

    public PressHandler pressHandler;
    public DragHandler dragHandler;
    public ZoomHandler zoomHandler;

    [SerializeField] protected tk2dSpriteCollectionData collection;
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = Vector3.one;
    [SerializeField] protected int _spriteId;
    [SerializeField] protected string mSortingLayerName = "Default";
    [SerializeField] protected int mSortingOrder;

    protected tk2dSpriteCollectionData collectionInst;
    protected int renderLayer;

    public bool UseAdjustedMeshBounds = true;
    protected bool mClippedByNGUI;

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; collectionInst = value != null ? value.inst : null; }
    }

    public Color color
    {
        get { return _color; }
        set { if (value != _color) { _color = value; InitInstance(); UpdateColors(); } }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { if (value != _scale) { _scale = value; InitInstance(); UpdateVertices(); } }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set { if (value != _spriteId) { _spriteId = value; InitInstance(); UpdateGeometry(); } }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            InitInstance();
            if (collectionInst == null || _spriteId < 0 || _spriteId >= collectionInst.spriteDefinitions.Length) return null;
            return collectionInst.spriteDefinitions[_spriteId];
        }
    }

    public string spriteName
    {
        get { tk2dSpriteDefinition def = CurrentSprite; return def != null ? def.name : string.Empty; }
    }

    public string SortingLayerName
    {
        get { return mSortingLayerName; }
        set
        {
            mSortingLayerName = value;
            Renderer r = GetComponent<Renderer>();
            if (r != null) r.sortingLayerName = value;
        }
    }

    public int SortingOrder
    {
        get { return mSortingOrder; }
        set
        {
            mSortingOrder = value;
            Renderer r = GetComponent<Renderer>();
            if (r != null) r.sortingOrder = value;
        }
    }

    /// Shadow and light sprites are told apart by their sprite names.
    public bool IsHaveShadowName { get { return spriteName.ToLower().Contains("shadow"); } }
    public bool IsHaveLightName { get { return spriteName.ToLower().Contains("light"); } }

    public int GetSpriteIdByName(string name)
    {
        InitInstance();
        return collectionInst != null ? collectionInst.GetSpriteIdByName(name, 0) : 0;
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    public bool SetSprite(string spriteName)
    {
        InitInstance();
        if (collectionInst == null) return false;
        int id = collectionInst.GetSpriteIdByName(spriteName, -1);
        if (id < 0) return false;
        spriteId = id;
        return true;
    }

    /// Shows the named sprite of the given collection, or the fallback sprite when the name is unknown.
    public bool SetSprite(string spriteName, string fallbackSpriteName, tk2dSpriteCollectionData newCollection)
    {
        if (newCollection != null && newCollection != collection) Collection = newCollection;
        if (SetSprite(spriteName)) return true;
        return SetSprite(fallbackSpriteName);
    }

    /// The sprite is drawn inside an NGUI clip area from now on.
    public void InitClippingByNGUI()
    {
        mClippedByNGUI = true;
    }

    protected void InitInstance()
    {
        if (collectionInst == null && collection != null) collectionInst = collection.inst;
    }

    public virtual void Build()
    {
        InitInstance();
        UpdateGeometry();
    }

    protected abstract void UpdateGeometry();
    protected abstract void UpdateColors();
    protected abstract void UpdateVertices();
    protected virtual void UpdateMaterial() { }
    protected virtual void CreateCollider() { }

    protected virtual void Awake()
    {
        InitInstance();
    }
}

public class tk2dSprite : tk2dBaseSprite
{
    public static int MeshCreateCount;

    protected Mesh mesh;
    protected Vector3[] meshVertices;
    protected Color32[] meshColors;
    private MaterialPropertyBlock materialBlock;

    /// True while the sprite colours itself through a material property block.
    public bool HasMaterialBlock { get { return materialBlock != null; } }

    /// Bounds of the mesh, moved forward by the render layer so that layered sprites sort apart.
    public static Bounds AdjustedMeshBounds(Bounds bounds, int renderLayer)
    {
        Vector3 center = bounds.center;
        center.z = -renderLayer * 0.01f;
        bounds.center = center;
        return bounds;
    }

    protected Bounds GetBounds()
    {
        InitInstance();
        tk2dSpriteDefinition def = CurrentSprite;
        if (def == null || def.boundsData == null || def.boundsData.Length < 2) return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 c = def.boundsData[0];
        Vector3 s = def.boundsData[1];
        return new Bounds(new Vector3(c.x * _scale.x, c.y * _scale.y, c.z * _scale.z), new Vector3(s.x * Mathf.Abs(_scale.x), s.y * Mathf.Abs(_scale.y), s.z * Mathf.Abs(_scale.z)));
    }

    /// Sizes the sprite so that one texel covers one pixel of the tk2d camera.
    public void MakePixelPerfect()
    {
        float s = tk2dCamera.PIXEL_SIZE > 0f ? 1f / tk2dCamera.PIXEL_SIZE : 1f;
        InitInstance();
        if (collectionInst != null && collectionInst.invOrthoSize > 0f && collectionInst.halfTargetHeight > 0f)
        {
            s = 1f / (collectionInst.invOrthoSize * collectionInst.halfTargetHeight);
        }
        scale = new Vector3(Mathf.Sign(_scale.x) * s, Mathf.Sign(_scale.y) * s, Mathf.Sign(_scale.z) * s);
    }

    public override void Build()
    {
        InitInstance();
        tk2dSpriteDefinition def = CurrentSprite;
        if (def == null) return;
        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.hideFlags = HideFlags.DontSave;
            MeshCreateCount++;
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null) filter.mesh = mesh;
        }
        meshVertices = new Vector3[def.positions.Length];
        meshColors = new Color32[def.positions.Length];
        SetPositions(def);
        SetColors();
        mesh.Clear();
        mesh.vertices = meshVertices;
        mesh.colors32 = meshColors;
        mesh.uv = def.uvs;
        mesh.triangles = def.indices;
        mesh.bounds = UseAdjustedMeshBounds ? AdjustedMeshBounds(GetBounds(), renderLayer) : GetBounds();
        UpdateMaterial();
        CreateCollider();
    }

    private void SetPositions(tk2dSpriteDefinition def)
    {
        for (int i = 0; i < meshVertices.Length; i++)
        {
            meshVertices[i] = new Vector3(def.positions[i].x * _scale.x, def.positions[i].y * _scale.y, def.positions[i].z * _scale.z);
        }
    }

    private void SetColors()
    {
        Color32 c = _color;
        for (int i = 0; i < meshColors.Length; i++) meshColors[i] = c;
    }

    protected override void UpdateGeometry()
    {
        Build();
    }

    protected override void UpdateColors()
    {
        if (mesh == null || meshColors == null) return;
        SetColors();
        mesh.colors32 = meshColors;
    }

    protected override void UpdateVertices()
    {
        tk2dSpriteDefinition def = CurrentSprite;
        if (mesh == null || meshVertices == null || def == null || def.positions.Length != meshVertices.Length) return;
        SetPositions(def);
        mesh.vertices = meshVertices;
        mesh.bounds = UseAdjustedMeshBounds ? AdjustedMeshBounds(GetBounds(), renderLayer) : GetBounds();
    }

    protected override void UpdateMaterial()
    {
        tk2dSpriteDefinition def = CurrentSprite;
        Renderer r = GetComponent<Renderer>();
        if (def == null || r == null) return;
        Material m = def.materialInst != null ? def.materialInst : def.material;
        if (r.sharedMaterial != m) r.sharedMaterial = m;
    }

    /// Sets the material again after an NGUI clip area changed it.
    public void UpdateClippingMaterial()
    {
        UpdateMaterial();
    }

    /// Called before the sprite would be drawn inside an NGUI clip area.
    public void OnUpdateClippping()
    {
        if (mClippedByNGUI && mesh == null) Build();
    }

    protected override void Awake()
    {
        base.Awake();
        if (collectionInst != null) Build();
    }
}

public class tk2dCamera : MonoBehaviour
{
    /// World size of one screen pixel at the camera's zoom (kept by the game's camera code).
    public static float PIXEL_SIZE = 1f;
    /// Pixel size of the NGUI root (kept by the game's camera code).
    public static float UI_PIXELSIZE = 1f;

    public float ZoomFactor = 1f;
    public float orthographicSize = 1f;

    public Camera ScreenCamera
    {
        get { return GetComponent<Camera>(); }
    }

    /// The visible area in world units, centred on the camera.
    public Rect ScreenExtents
    {
        get
        {
            float h = 2f * orthographicSize / Mathf.Max(0.00001f, ZoomFactor);
            float w = h * Screen.width / Mathf.Max(1f, Screen.height);
            return new Rect(-w * 0.5f, -h * 0.5f, w, h);
        }
    }

    /// World size of one screen pixel at the given distance (orthographic: the same everywhere).
    public float GetSizeAtDistance(float distance)
    {
        return 2f * orthographicSize / Mathf.Max(0.00001f, ZoomFactor) / Mathf.Max(1f, Screen.height);
    }

    /// Applies the zoom to the screen camera.
    public void UpdateCameraMatrix()
    {
        Camera cam = ScreenCamera;
        if (cam != null)
        {
            cam.orthographic = true;
            cam.orthographicSize = orthographicSize / Mathf.Max(0.00001f, ZoomFactor);
        }
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// While set, every sprite animator holds its current frame.
    public static bool g_Paused;
}
