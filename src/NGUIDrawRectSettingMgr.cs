/*
 * Mirrors each registered RsFieldDepthChecker with a clone parented under the manager's child
 * camera, then keeps that clone laid out against an NGUI rect chosen from PreviewDataList.
 * Register builds an ObjectPair keyed by the original's instance ID. SetPreviewData picks the
 * preview entry for a kind and screen ratio, shows only the matching camera panel and lays the
 * clone out again. Update copies changed draw-rect info from original to clone each frame, and
 * drops or rebuilds pairs whose original or clone is gone. Instance is set in Awake and again in
 * Update if missing, and no pair can be built until a child Camera exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NGUIDrawRectSettingMgr : MonoBehaviour
{
    private static NGUIDrawRectSettingMgr Instance = null;

    [HideInInspector]
    public List<RsNGUIDrawRectPreviewData> PreviewDataList = new List<RsNGUIDrawRectPreviewData>();
    protected Camera MyCamera;

    public static NGUIDrawRectSettingMgr Get { get { return Instance; } }
    /// <summary>
    /// Static, so it is shared by every manager: it is true only while a clone is being built, and
    /// any Register call that arrives in that time is ignored.
    /// </summary>
    public static bool IsRegisterDoing = false;    

    /// <summary>
    /// Keyed by the original's GetInstanceID, so registering the same checker twice keeps the first
    /// pair.
    /// </summary>
    Dictionary<int, ObjectPair> CloneDic = new Dictionary<int, ObjectPair>();

    /// <summary>
    /// Links one original checker to its clone. The original and the chosen preview data are held
    /// through WeakReference, so the pair does not keep them alive, and both getters return null
    /// once the target has been collected.
    /// </summary>
    public class ObjectPair
    {
        protected System.WeakReference mWeakOriginal;

        public RsFieldDepthChecker Original
        {
            get
            {
                if ((null != mWeakOriginal) && (null != mWeakOriginal.Target))
                {
                    return mWeakOriginal.Target as RsFieldDepthChecker;
                }
                return null;
            }
            // Assigning the object already held keeps the existing WeakReference, a different
            // object gets a new one, and null clears it; CurrentPreviewData below follows the same
            // rule.
            set
            {                
                if (null != value)
                {
                    if ((null == mWeakOriginal) || (mWeakOriginal.Target != value))
                    {
                        mWeakOriginal = new System.WeakReference(value);
                    }
                    else
                    {
                        RsFieldDepthChecker item = mWeakOriginal.Target as RsFieldDepthChecker;
                        if (item != value)
                        {
                            mWeakOriginal = new System.WeakReference(value);
                        }
                    }
                }
                else
                {
                    mWeakOriginal = null;
                }
            }
        }

        protected System.WeakReference mWeakCurrentPreviewData;

        public RsNGUIDrawRectPreviewData CurrentPreviewData
        {
            get
            {
                if ((null != mWeakCurrentPreviewData) && (null != mWeakCurrentPreviewData.Target))
                {
                    return mWeakCurrentPreviewData.Target as RsNGUIDrawRectPreviewData;
                }
                return null;
            }
            set
            {
                if (null != value)
                {
                    if ((null == mWeakCurrentPreviewData) || (mWeakCurrentPreviewData.Target != value))
                    {
                        mWeakCurrentPreviewData = new System.WeakReference(value);
                    }
                    else
                    {
                        RsNGUIDrawRectPreviewData item = mWeakCurrentPreviewData.Target as RsNGUIDrawRectPreviewData;
                        if (item != value)
                        {
                            mWeakCurrentPreviewData = new System.WeakReference(value);
                        }
                    }
                }
                else
                {
                    mWeakCurrentPreviewData = null;
                }
            }
        }

        public RsFieldDepthChecker Clone;
        /// <summary>
        /// Instantiates a copy of the original's GameObject, moves it and all its children onto the
        /// given layer, and parents it under the given transform; it is laid out at once if the
        /// preview data names a kind.
        /// </summary>
        public ObjectPair(RsFieldDepthChecker orig, int layer, Transform parent, RsNGUIDrawRectPreviewData previewData)
        {
            Original = orig;

            GameObject cloneGO = GameObject.Instantiate(orig.gameObject);
            Clone = cloneGO.GetComponent<RsFieldDepthChecker>();
            RsUtil.SetLayerRecursively(cloneGO, layer);
            cloneGO.transform.parent = parent;

            // Starting depth offset for the UI sorting layer. It is passed by reference so
            // SetSpriteDepth can change it, and the local value is not read afterwards.
            int depthAdder = 20000;
            Clone.SetSpriteDepth(eRsSortingLayer.UI.ToString(), ref depthAdder);

            CurrentPreviewData = previewData;
            // Kind Max is the default of a new preview entry and is treated as no rect kind, so no
            // layout is done for it.
            if ((null != CurrentPreviewData) && (eNGUIRectKind.Max != CurrentPreviewData.Kind))
            {
                Clone.SetTransformByNGUIRect(CurrentPreviewData.Kind, CurrentPreviewData.TargetRect, true);
            }
        }

        /// <summary>
        /// Pushes the original's current draw-rect info for the selected kind onto the clone and
        /// lays the clone out against the target rect again. It does nothing while any side is
        /// missing or the kind is Max.
        /// </summary>
        public void UpdateRect()
        {
            if ((null == Original) || (null == Clone) || (null == CurrentPreviewData) ||
                (eNGUIRectKind.Max == CurrentPreviewData.Kind))
            {
                return;
            }

            RsNGUIDrawRectInfo orig = Original.GetNGUIDrawRectInfo(CurrentPreviewData.Kind, false);
            // The second argument is true only when the original returned info for this kind;
            // without original info nothing is copied in either case.
            RsNGUIDrawRectInfo clone = Clone.GetNGUIDrawRectInfo(CurrentPreviewData.Kind, null != orig);
            if ((null != orig) && (null != clone))
            {
                clone.CopyValue(orig);
                Clone.SetTransformByNGUIRect(CurrentPreviewData.Kind, CurrentPreviewData.TargetRect, true);
            }
        }
    }

    void Awake()
    {
        Instance = this;
        MyCamera = GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// Builds a pair for a checker that is not yet in CloneDic. It returns with no effect for null,
    /// while another registration is running, or when no Camera is found among the children; the
    /// camera lookup is tried again first if it failed earlier.
    /// </summary>
    public void Register(RsFieldDepthChecker fieldDepthChecker)
    {
        if ((null == fieldDepthChecker) || IsRegisterDoing)
        {
            return;
        }

        if (null == MyCamera)
        {
            MyCamera = GetComponentInChildren<Camera>();
        }
        if (null == MyCamera)
        {
            return;
        }
        IsRegisterDoing = true;
        // A new pair starts with the first preview entry, or with none when the list is empty;
        // SetPreviewData can choose another entry later.
        RsNGUIDrawRectPreviewData previewData = PreviewDataList.Count > 0 ? PreviewDataList[0] : null;
        if (!CloneDic.ContainsKey(fieldDepthChecker.GetInstanceID()))
        {
            CloneDic[fieldDepthChecker.GetInstanceID()] = new ObjectPair(fieldDepthChecker,
                                                                        gameObject.layer,
                                                                        MyCamera.transform,
                                                                        previewData);
        }
        IsRegisterDoing = false;
    }

    /// <summary>
    /// Chooses preview data for the first pair whose original is checker. Among entries of the
    /// given kind, the last one without UseRatio is the fallback, and if any entries use ratios,
    /// the one nearest to (xRatio, yRatio) replaces it. Returns false if no pair matches or no
    /// entry was chosen.
    /// </summary>
    public bool SetPreviewData(RsFieldDepthChecker checker, eNGUIRectKind kind, float xRatio, float yRatio)
    {
        IDictionaryEnumerator e = CloneDic.GetEnumerator();
        while (e.MoveNext())
        {
            ObjectPair item = e.Value as ObjectPair;
            if (null != item.Original && item.Original == checker)
            {
                RsNGUIDrawRectPreviewData currentPreviewData = null;

                List<RsNGUIDrawRectPreviewData> targetList = new List<RsNGUIDrawRectPreviewData>();
                for (int n = 0; n < PreviewDataList.Count; n++)
                {
                    RsNGUIDrawRectPreviewData data = PreviewDataList[n];
                    if (kind == data.Kind)
                    {
                        if (data.UseRatio)
                        {
                            targetList.Add(data);
                        }
                        else
                        {
                            currentPreviewData = data;
                        }
                    }
                }

                item.CurrentPreviewData = currentPreviewData;

                if (targetList.Count > 0)
                {
                    float minRatioMagnitude = float.MaxValue;
                    for (int n = 0; n < targetList.Count; n++)
                    {
                        RsNGUIDrawRectPreviewData data = targetList[n];

                        // Squared distance in ratio space. Asking for (0.5, 0.5) with entries at
                        // (0.4, 0.5) and (0.7, 0.5) gives 0.01 and 0.04, so the first entry wins;
                        // the strict comparison keeps the earlier entry on a tie.
                        Vector2 checkRatio = new Vector2(xRatio, yRatio) - new Vector2(data.xRatio, data.yRatio);
                        if (checkRatio.sqrMagnitude < minRatioMagnitude)
                        {
                            item.CurrentPreviewData = data;
                            minRatioMagnitude = checkRatio.sqrMagnitude;
                        }
                    }
                }

                // The panels are switched and the clone laid out again only when an entry was
                // chosen.
                if (null != item.CurrentPreviewData)
                {
                    AutoPanelToggle(item.CurrentPreviewData.TargetRect);
                    item.UpdateRect();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs in edit mode as well, because the class has ExecuteInEditMode.
    /// </summary>
    public void Update()
    {
        if (null == Instance)
        {
            Instance = this;
        }

        // Removals and re-registrations are collected first and applied after the loop, because
        // changing CloneDic while it is being enumerated would throw.
        List<int> removeKeyList = new List<int>();
        List<RsFieldDepthChecker> registerList = new List<RsFieldDepthChecker>();

        IDictionaryEnumerator e = CloneDic.GetEnumerator();
        while (e.MoveNext())
        {
            int key = (int)e.Key;
            ObjectPair item = e.Value as ObjectPair;

            // Original gone: the pair is removed below and its clone destroyed.
            if (null == item.Original)
            {
                removeKeyList.Add(key);
            }
            else if (null == item.Clone)
            {
                // Clone gone: the pair is removed and the original registered again, which builds
                // a fresh clone. Like any new pair, it starts from the first preview entry again.
                removeKeyList.Add(key);
                registerList.Add(item.Original);
            }
            else if (null != item.CurrentPreviewData)
            {
                var currentPreviewData = item.CurrentPreviewData;
                if ((eNGUIRectKind.Max != currentPreviewData.Kind) && (null != currentPreviewData.TargetRect))
                {
                    RsNGUIDrawRectInfo orig = item.Original.GetNGUIDrawRectInfo(currentPreviewData.Kind, false);
                    RsNGUIDrawRectInfo clone = item.Clone.GetNGUIDrawRectInfo(currentPreviewData.Kind, false);
                    // Info is copied and the clone laid out again only when the two differ, so an
                    // unchanged original costs no new layout.
                    if ((null != orig) && (null != clone) && !clone.Equals(orig))
                    {
                        clone.CopyValue(orig);
                        item.Clone.SetTransformByNGUIRect(currentPreviewData.Kind, currentPreviewData.TargetRect, true);
                    }
                }
            }
        }

        // Keys are removed before re-registering, so Register finds no entry and builds a new
        // pair.
        for (int n = 0; n < removeKeyList.Count; n++)
        {
            int key = removeKeyList[n];
            if (CloneDic.TryGetValue(key, out ObjectPair objectPair))
            {
                if (null != objectPair.Clone)
                {
                    RsUtil.DestroyObject(objectPair.Clone.gameObject);
                }
                CloneDic.Remove(key);
            }
        }

        for (int n = 0; n < registerList.Count; n++)
        {
            var checker = registerList[n];
            Register(checker);
        }
    }

    /// <summary>
    /// Leaves at most one panel active among the UIPanels on the camera's direct children: the one
    /// that is also a parent of the target rect. If no parent matches, every such panel is
    /// deactivated. If several match, the last match in the parent list wins, because the break
    /// leaves only the inner loop.
    /// </summary>
    void AutoPanelToggle(UIRect currentTargetRect)
    {
        if (null == currentTargetRect)
        {
            return;
        }

        List<UIPanel> panelList = new List<UIPanel>();
        for (int n = 0; n < MyCamera.transform.childCount; n++)
        {
            var child = MyCamera.transform.GetChild(n);
            var item = child.gameObject.GetComponent<UIPanel>();
            if (null != item)
            {
                panelList.Add(item);
            }
        }

        UIPanel toggleShowItem = null;

        var parentPanelList = RsUtil.FindInParentsAll<UIPanel>(currentTargetRect.gameObject);
        for (int n = 0; n < parentPanelList.Count; n++)
        {
            var panel = parentPanelList[n];
            for (int m = 0; m < panelList.Count; m++)
            {
                var item = panelList[m];
                if (panel == item)
                {
                    toggleShowItem = item;
                    break;
                }
            }
        }

        for (int n = 0; n < panelList.Count; n++)
        {
            var item = panelList[n];
            item.gameObject.SetActive(item == toggleShowItem ? true : false);
        }
    }

    void OnGUI()
    {
    }

    void OnGUI_SplitText(string title, string text, ref Rect rect, float space)
    {
    }

}
