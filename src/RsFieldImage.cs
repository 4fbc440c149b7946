using UnityEngine;

#if UNITY_EDITOR
#endif

[ExecuteInEditMode]
public class RsFieldImage : RsFieldDepthChecker
{
    public enum eKind
    {
        Background,
        YDepth,
        FloorEdge,
        Stair,
        Roof,
        Window,
        Light,
        StairOver,
        FloorOver,
        WallOver,
    }
    public eKind    ImageKind;
    public int      ImagePriority;
    protected int   lastPriority;

    protected tk2dBaseSprite tk2dSprite;
    protected SpriteRenderer unitySprite;

    public RsFieldActionCtrl    mActionCtrl;

    public Color TintColor = RsColor.white;
    protected Color VisibleColor = RsColor.white;
    protected Color EditorUpdateTintColor = RsColor.white;

    protected override void Awake()
    {
        base.Awake ();

        tk2dSprite = gameObject.GetComponent<tk2dBaseSprite>();
        unitySprite = gameObject.GetComponent<SpriteRenderer>();

        InitDepthPriority();

        EditorUpdateTintColor = TintColor;

        if (mActionCtrl == null) {
            mActionCtrl = gameObject.GetComponentInChildren< RsFieldActionCtrl >();
        }
    }

    void InitDepthPriority()
    {
        FinalDepthPriorityList.Clear();
        if (ImageKind == eKind.YDepth)
        {
            FinalDepthPriorityList.Add(-Mathf.FloorToInt(transform.position.y * 100));
            FinalDepthPriorityList.Add(ImagePriority);
        }
        else 
        {
            FinalDepthPriorityList.Add(ImagePriority);
        }

        FinalDepthPriorityArray = FinalDepthPriorityList.ToArray();
    }

    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        if (tk2dSprite != null)
        {          
            tk2dSprite.SortingLayerName = sortinglayerName;
            tk2dSprite.SortingOrder = depth++;
        }
        if (unitySprite != null)
        {
            unitySprite.sortingLayerName = sortinglayerName;
            unitySprite.sortingOrder = depth++;
        }
    }

    public override void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
    {
        if (tk2dSprite != null)
        {
            tk2dSprite.SortingLayerName = sortinglayerName;
            tk2dSprite.SortingOrder = depth;
        }
        if (unitySprite != null)
        {
            unitySprite.sortingLayerName = sortinglayerName;
            unitySprite.sortingOrder = depth;
        }
    }
    public override Color    GetSpriteVisibleColor( eVisibleColor Kind )
    {
        if (Kind== eVisibleColor.Field )
        {
            return VisibleColor;
        }
        return Color.white;
    }
    public override void SetSpriteVisibleColor( eVisibleColor Kind,  Color newVisibleColor)
    {
         if (Kind== eVisibleColor.Field )
        {
            VisibleColor = newVisibleColor;
            if (tk2dSprite != null)
            {
                tk2dSprite.color = newVisibleColor * TintColor;
            }
            if (unitySprite != null)
            {
                unitySprite.color = newVisibleColor * TintColor;
            }
        }
    }

    public override eLayerKind GetRoomLayerKind()
    {
        switch (ImageKind)
        {
            case eKind.Background:      return eLayerKind.Image_Background;
            case eKind.YDepth:          return eLayerKind.Image_YDepth;
            case eKind.FloorEdge:       return eLayerKind.Image_FloorEdge;
            case eKind.Roof:            return eLayerKind.Image_Roof;
            case eKind.Stair:           return eLayerKind.Image_Stair;
            case eKind.Light:           return eLayerKind.Image_Light;
            case eKind.Window:          return eLayerKind.Image_Window;
            case eKind.StairOver:       return eLayerKind.Image_StairOver;
            case eKind.FloorOver:       return eLayerKind.Image_FloorOver;
            case eKind.WallOver:        return eLayerKind.Image_WallOver;
            default:                    return eLayerKind.NoSetting;
        }
    }

    public override bool OnReleaseObject(bool isCancel)
    {
        bool ret = base.OnReleaseObject (isCancel);

        if (ObjectManager.instance.isEditMode == false &&
            ObjectManager.instance.isShowTimer == false &&
            mActionCtrl != null &&
            ret == false)
        {
            mActionCtrl.DoAction (RsObjectHandler.UniqueRoomCharHandler);
            return true;
        }
        return ret;
    }
}
