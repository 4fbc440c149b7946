/*
 * Assigns NGUI widget depths inside panels and converts several enums to and from their names.
 * ExecuteWidgetPriorityByName reads priority and layer prefixes from widget names, then
 * ExecuteWidgetDepthInPanel walks the hierarchy with ExecuteWidgetDepthSetting, skipping nested
 * panels and bucketing widgets by layer into DepthInPanelInfo. The buckets are then numbered per
 * layer in this order: ordinary widgets, "TEXT_" atlas sprites, then labels. Many widgets share
 * one depth, and an optional overlap pass raises widgets above earlier ones they overlap. The enum
 * lookup tables are filled lazily on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static partial class RsUIUtils
{
  /// <summary>
  /// For a name like "3#2.Icon": split on '#' gives priority 3 and remainder "2.Icon", and the '.'
  /// prefix gives layer 2, so SetPriority(3, 2) is called. Without '#' the priority stays 0. A
  /// non-numeric prefix leaves 0, because a failed TryParse writes 0.
  /// </summary>
  public static void ExecuteWidgetPriorityByName(UIPanel panel)
  {
		var widgets = panel.gameObject.GetComponentsInChildren<UIWidget> (true);
		foreach (UIWidget widget in widgets)
		{
			string[] split = widget.name.Split (new char[] { '#' });
			
			string objectName = widget.name;
      int priority = 0;
      
      if (split.Length > 1)
      {
        // Strips the first segment plus its '#', so only the first '#' separates; "1#2#x" leaves
        // "2#x".
        objectName = widget.name.Remove (0, split [0].Length + 1);
        
        if (int.TryParse (split [0], out priority))
        {
            
        }
      }
      
      
      string[] splitLayer = objectName.Split (new char[] { '.' });
      int layerIndex = 0;
      
      if (splitLayer != null && splitLayer.Length > 1)
      {
        if (!string.IsNullOrEmpty (splitLayer [0]))
        {
          int.TryParse (splitLayer [0], out layerIndex);
        }
      }
      
			widget.SetPriority (priority, layerIndex);
		}
    
  
    // Renumbers the panel without the overlap pass.
    ExecuteWidgetDepthInPanel(panel, false);
  }
  /// <summary>
  /// 우선순위에 따라 패널의 위젯/폰트 뎁스를 지정한다. 
  /// </summary>
  /// <param name="panel"> 대상이 되는 패널 </param>
  /// <param name="bUseOverlaps"> 위젯의 깊이가 겹치지 않도록 하려먼 true를 넘겨준다.  </param>
  public static void ExecuteWidgetDepthInPanelAll(UIPanel panel, bool bUseOverlaps)
  {
    // GetComponentsInChildren also returns the root's own UIPanel, so the root is processed again
    // in the loop. Each pass overwrites every depth from scratch.
    UIPanel[] childPanel = panel.gameObject.GetComponentsInChildren<UIPanel>(true);

    ExecuteWidgetDepthInPanel(panel, bUseOverlaps);

    if (childPanel != null)
    {
      for (int i = 0; i < childPanel.Length; i++)
      {
        ExecuteWidgetDepthInPanel(childPanel[i], bUseOverlaps);
      }
    }
  }
  /// <summary>
  /// Example with one layer holding ordinary widgets at two hierarchy depths and labels in one
  /// font: widgets get 1 and 2 (returns 3), the empty image-text call returns 4, labels get 6
  /// (returns 7), and a next layer would start at 8.
  /// </summary>
  public static void ExecuteWidgetDepthInPanel(UIPanel panel, bool bUseOverlaps)
  {
    SortedDictionary<int, DepthInPanelInfo> depthInPanelInfoDic = new SortedDictionary<int, DepthInPanelInfo>();

    ExecuteWidgetDepthSetting(panel.transform, 0, ref depthInPanelInfoDic);

    int iDepth = 0;
    // The SortedDictionary yields layer indices in ascending order, so lower layers always receive
    // lower depths.
    IDictionaryEnumerator enu = depthInPanelInfoDic.GetEnumerator();
    while (enu.MoveNext())
    {
      DepthInPanelInfo info = enu.Value as DepthInPanelInfo;

      iDepth = SettingWidgetDepth(iDepth + 1, info.widgetDepthDic, bUseOverlaps);
      iDepth = SettingWidgetDepth(iDepth + 1, info.imageTextDepthDic, bUseOverlaps);
      iDepth = SettingLabelDepth(iDepth + 1, info.fontDics);
    }

    panel.RebuildAllDrawCalls();
  }

  /// <summary>
  /// 우선순위에 따라 패널의 위젯/폰트 뎁스를 지정한다. 
  /// </summary>
  /// <param name="panel"> 대상이 되는 패널들</param>
  /// <param name="bUseOverlaps"> 위젯의 깊이가 겹치지 않도록 하려먼 true를 넘겨준다.  </param>
  public static void ExecuteWidgetDepthInPanels(List<UIPanel> panels, bool bUseOverlaps)
  {
    for (int i = 0; i < panels.Count; i++)
    {
      UIPanel panel = panels[i];
      ExecuteWidgetDepthInPanel(panel, bUseOverlaps);
    }
  }
  /// <summary>
  /// Recursive walk that keys each child by its widget's priorityLayerIndex. Objects without a
  /// UIWidget use key 0, which creates an empty bucket there. A child carrying a UIPanel is skipped
  /// together with its whole subtree.
  /// </summary>
  public static void ExecuteWidgetDepthSetting(Transform transform, int depth, ref SortedDictionary<int, DepthInPanelInfo> depthInPanelInfoDic)
  {
    for (int i = 0; i < transform.childCount; i++)
    {
   		Transform childTransform = transform.GetChild (i);

      UIPanel panel = childTransform.GetComponent<UIPanel>();
      // 다른 패널은 건너뛴다.
      if(panel != null)
        continue;

      int priority = 0;
      int priorityAdd = 0;

      UIWidget widget = childTransform.GetComponent<UIWidget>();
      if(widget != null)
      {
        priority = widget.priorityLayerIndex;
        priorityAdd = widget.priorityAddValue;
      }

      DepthInPanelInfo info = null;
      if (depthInPanelInfoDic.TryGetValue(priority, out info) == false)
      {
        info = new DepthInPanelInfo();
        depthInPanelInfoDic.Add(priority, info);
      }

      if (widget != null)
      {
        // The hierarchy depth grows by |priorityAddValue|; e.g. depth 2 with priorityAddValue -3
        // gives 5, and that widget's children start at 6.
        int iDepth = depth + Mathf.Abs(priorityAdd);
        UILabel label = widget as UILabel;
        if (label != null)
        {

          // Labels are keyed by the instance ID of their bitmap font, else their TrueType font,
          // else ambigiousFont. Labels with none of these share key 0.
          int fontKey = 0;
          if (label.bitmapFont != null)
            fontKey = label.bitmapFont.GetInstanceID();
          else if (label.trueTypeFont != null)
            fontKey = label.trueTypeFont.GetInstanceID();
          else if (label.ambigiousFont != null) // OLD 버전 
            fontKey = label.ambigiousFont.GetInstanceID();

          if (!info.fontDics.ContainsKey(fontKey))
            info.fontDics.Add(fontKey, new Dictionary<int, List<UILabel>>());

          if (!info.fontDics[fontKey].ContainsKey(iDepth))
            info.fontDics[fontKey].Add(iDepth, new List<UILabel>());

          info.fontDics[fontKey][iDepth].Add(label);
        }
        else
        {
          UISprite sprite = widget as UISprite;
          // 이미지 텍스트는 한 아틀라스로 뭉쳐서 아래쪽 레이어에서 묶어서 그린다.
          int atlasKey = 0;
          bool isImageText = false;
          if (sprite != null && sprite.atlas != null)
          {
            atlasKey = sprite.atlas.GetInstanceID();
            // Sprites whose atlas name starts with "TEXT_" go to imageTextDepthDic. Widgets that
            // are not UISprite, or have no atlas, use atlasKey 0 in widgetDepthDic.
            isImageText = sprite.atlas.name.StartsWith("TEXT_");
          }

          SortedDictionary<int, Dictionary<int, List<UIWidget>>> curWidgetDepthDic = null;
          if (isImageText == false)
          {
            curWidgetDepthDic = info.widgetDepthDic;
          }
          else
          {
            curWidgetDepthDic = info.imageTextDepthDic;
          }

          if (!curWidgetDepthDic.ContainsKey(iDepth))
            curWidgetDepthDic.Add(iDepth, new Dictionary<int, List<UIWidget>>());

          if (!curWidgetDepthDic[iDepth].ContainsKey(atlasKey))
            curWidgetDepthDic[iDepth].Add(atlasKey, new List<UIWidget>());

          curWidgetDepthDic[iDepth][atlasKey].Add(widget);
        }


        ExecuteWidgetDepthSetting(childTransform, iDepth + 1, ref depthInPanelInfoDic);
      }
      else
      {
        // A child without a widget still pushes its subtree one level deeper, since priorityAdd is
        // 0 there.
        ExecuteWidgetDepthSetting(childTransform, depth + Mathf.Abs(priorityAdd) + 1, ref depthInPanelInfoDic);
      }
    }
  }
  /// <summary>
  /// Convert the NGUI's Corner Array(Bottom-Left, Top-Left, Top-Right, Bottom-Right) to Rect
  /// </summary>
  public static bool CornersToRect(Vector3[] corners, ref Rect rect)
  {
    // Uses corners 0 and 2. For (10,20) and (4,50), the width is -6, so x becomes 4 and width 6,
    // while height 30 keeps y at 20. A zero width or height returns false with rect only partly
    // written.
    rect.width = corners[2].x - corners[0].x;
    rect.height = corners[2].y - corners[0].y;

    if (rect.width == 0f)
      return false;

    if (rect.width > 0f)
    {
      rect.x = corners[0].x;
    }
    else
    {
      rect.x = corners[2].x;
      rect.width = Mathf.Abs(rect.width);
    }

    if (rect.height == 0f)
      return false;

    if (rect.height > 0f)
    {
      rect.y = corners[0].y;
    }
    else
    {
      rect.y = corners[2].y;
      rect.height = Mathf.Abs(rect.height);
    }

    return true;
  }
  /// <summary>
  /// widgetDepthDic and imageTextDepthDic map hierarchy depth to atlas ID to widgets. fontDics maps
  /// font ID to hierarchy depth to labels.
  /// </summary>
  public class DepthInPanelInfo
  {
    public SortedDictionary<int, Dictionary<int, List<UIWidget>>> widgetDepthDic = new SortedDictionary<int, Dictionary<int, List<UIWidget>>>();
    public SortedDictionary<int, Dictionary<int, List<UIWidget>>> imageTextDepthDic = new SortedDictionary<int, Dictionary<int, List<UIWidget>>>();
    public SortedDictionary<int, Dictionary<int, List<UILabel>>> fontDics = new SortedDictionary<int, Dictionary<int, List<UILabel>>>();
  }

  /// <summary>
  /// Gives every widget under one hierarchy-depth key the same depth, regardless of atlas, and
  /// returns the next free number. Keys {0, 3} with start 1 become 1 and 2 and return 3, so gaps
  /// close. With overlaps it returns the highest resulting depth plus one, and for an empty map
  /// that is startDepth + 1.
  /// </summary>
  public static int SettingWidgetDepth(int startDepth, SortedDictionary<int, Dictionary<int, List<UIWidget>>> widgetDic, bool bUseOverlaps = false)
  {
    int outputStartDepth = startDepth;

    IDictionaryEnumerator enu = widgetDic.GetEnumerator();
    while (enu.MoveNext())
    {

      Dictionary<int, List<UIWidget>> depthValue = enu.Value as Dictionary<int, List<UIWidget>>;

      if (depthValue == null)
        continue;

      IDictionaryEnumerator depthEnu = depthValue.GetEnumerator();
      while (depthEnu.MoveNext())
      {
        List<UIWidget> atlasValue = depthEnu.Value as List<UIWidget>;

        if (atlasValue == null)
          continue;

        for (int i = 0; i < atlasValue.Count; i++)
        {
          UIWidget widget = atlasValue[i];
          widget.depth = startDepth;
        }
      }

      // 실제 아틀라스의 깊이 순서로 출력한다.
      startDepth++;
    }

    // NGUI's Panels are rendered in the order in which they are added.
    // So we have to repositon a DepthIndex by checking whether do the Rect overlap.
    if (bUseOverlaps)
    {
      ExecuteWidgetDepthByOverlaps<UIWidget>(widgetDic);
      startDepth = FindLastWidgetDepth<UIWidget>(outputStartDepth, widgetDic) + 1;
    }

    return startDepth;
  }
  /// <summary>
  /// All labels of one font share a single depth, whatever their hierarchy depth. Each non-empty
  /// font skips one number before and after, so start 5 gives depth 6 and returns 7.
  /// </summary>
  public static int SettingLabelDepth(
    int startDepth
    , SortedDictionary<int, Dictionary<int, List<UILabel>>> labelDic
    )
  {
    IDictionaryEnumerator enu = labelDic.GetEnumerator();
    while (enu.MoveNext())
    {

      Dictionary<int, List<UILabel>> depthValue = enu.Value as Dictionary<int, List<UILabel>>;

      if (depthValue == null)
        continue;

      if(depthValue.Count > 0)
        startDepth++;

      IDictionaryEnumerator depthEnu = depthValue.GetEnumerator();
      while (depthEnu.MoveNext())
      {
        List<UILabel> atlasValue = depthEnu.Value as List<UILabel>;

        if (atlasValue == null)
          continue;

        for (int i = 0; i < atlasValue.Count; i++)
        {
          UILabel widget = atlasValue[i];
          widget.depth = startDepth;
        }
      }


      startDepth++;
    }

    return startDepth;
  }
  /// <summary>
  /// Widgets are numbered per atlas to keep draw calls together, which can put a widget that comes
  /// later in the hierarchy under an earlier one it overlaps. Walking the widgets in hierarchy
  /// order, each widget is raised above every earlier widget whose rect it overlaps.
  /// </summary>
  public static void ExecuteWidgetDepthByOverlaps<WidgetClass>(SortedDictionary<int, Dictionary<int, List<WidgetClass>>> widgetDic) where WidgetClass : UIWidget
  {
    List<WidgetClass> earlier = new List<WidgetClass>();
    List<Rect> earlierRects = new List<Rect>();

    IDictionaryEnumerator enu = widgetDic.GetEnumerator();
    while (enu.MoveNext())
    {
      Dictionary<int, List<WidgetClass>> depthValue = enu.Value as Dictionary<int, List<WidgetClass>>;
      if (depthValue == null)
        continue;

      List<WidgetClass> current = new List<WidgetClass>();
      IDictionaryEnumerator depthEnu = depthValue.GetEnumerator();
      while (depthEnu.MoveNext())
      {
        List<WidgetClass> atlasValue = depthEnu.Value as List<WidgetClass>;
        if (atlasValue != null)
          current.AddRange(atlasValue);
      }

      List<Rect> currentRects = new List<Rect>();
      for (int i = 0; i < current.Count; i++)
      {
        WidgetClass widget = current[i];
        Rect rect = GetWorldRect(widget);
        currentRects.Add(rect);

        for (int j = 0; j < earlier.Count; j++)
        {
          // A widget is compared only with widgets from lower hierarchy-depth keys, because
          // current joins earlier after the loop. Its raised depth is reused for later
          // comparisons; e.g. depth 3 overlapping an earlier depth 4 becomes 5.
          if (earlierRects[j].Overlaps(rect) && widget.depth <= earlier[j].depth)
            widget.depth = earlier[j].depth + 1;
        }
      }

      earlier.AddRange(current);
      earlierRects.AddRange(currentRects);
    }
  }

  /// <summary>
  /// Normalizes corners 0 and 2 into a rect with non-negative size. Unlike CornersToRect, zero
  /// sizes are returned as-is.
  /// </summary>
  static Rect GetWorldRect(UIWidget widget)
  {
    Vector3[] corners = widget.worldCorners;
    float minX = Mathf.Min(corners[0].x, corners[2].x);
    float minY = Mathf.Min(corners[0].y, corners[2].y);
    return new Rect(minX, minY, Mathf.Abs(corners[2].x - corners[0].x), Mathf.Abs(corners[2].y - corners[0].y));
  }

  /// <summary>
  /// Returns the largest widget depth, or startDepth if no widget is higher.
  /// </summary>
  public static int FindLastWidgetDepth<WidgetClass>(int startDepth, SortedDictionary<int, Dictionary<int, List<WidgetClass>>> widgetDic) where WidgetClass : UIWidget
  {
    int iOutMax = startDepth;
    IDictionaryEnumerator enu = widgetDic.GetEnumerator();
    while (enu.MoveNext())
    {
      Dictionary<int, List<WidgetClass>> depthValue = enu.Value as Dictionary<int, List<WidgetClass>>;
      if (depthValue == null)
        continue;

      IDictionaryEnumerator depthEnu = depthValue.GetEnumerator();
      while (depthEnu.MoveNext())
      {
        List<WidgetClass> atlasValue = depthEnu.Value as List<WidgetClass>;
        if (atlasValue == null)
          continue;

        for (int i = 0; i < atlasValue.Count; i++)
        {
          WidgetClass widget = atlasValue[i];
          if (iOutMax < widget.depth)
            iOutMax = widget.depth;
        }
      }
    }

    return iOutMax;
  }


 #region String <-> Enum Convert

  static bool isInit_eRsWindowType = false;
  static Dictionary<string, eRsWindowType> eRsWindowType_StringToEnum = new Dictionary<string, eRsWindowType>();
  static Dictionary<eRsWindowType, string> eRsWindowType_EnumToString = new Dictionary<eRsWindowType, string>();
  /// <summary>
  /// Enum.GetNames and Enum.GetValues list members in the same order, so index i pairs each name
  /// with its value. The flag makes later calls no-ops.
  /// </summary>
  public static void Init_eRsWindowType()
  {
    if (isInit_eRsWindowType == false)
    {
      string[] names = System.Enum.GetNames(typeof(eRsWindowType));
      eRsWindowType[] values = System.Enum.GetValues(typeof(eRsWindowType)) as eRsWindowType[];
      for (int i = 0; i < names.Length; i++)
      {
        eRsWindowType_StringToEnum.Add(names[i], values[i]);
        eRsWindowType_EnumToString.Add(values[i], names[i]);
      }
      isInit_eRsWindowType = true;
    }
  }
  /// <summary>
  /// Lookup is by exact name; an unknown name returns None.
  /// </summary>
  public static eRsWindowType eRsWindowType_GetValue(string name)
  {
    Init_eRsWindowType();

    if (eRsWindowType_StringToEnum.ContainsKey(name))
      return eRsWindowType_StringToEnum[name];

    return eRsWindowType.None;
  }
  /// <summary>
  /// A value with no name falls back to the name of None.
  /// </summary>
  public static string eRsWindowType_GetName(eRsWindowType value)
  {
    Init_eRsWindowType();

    if (eRsWindowType_EnumToString.ContainsKey(value))
      return eRsWindowType_EnumToString[value];

    return eRsWindowType_EnumToString[eRsWindowType.None];
  }

  static bool isInit_eRsWindowGroup = false;
  static Dictionary<string, eRsWindowGroup> eRsWindowGroup_StringToEnum = new Dictionary<string, eRsWindowGroup>();
  static Dictionary<eRsWindowGroup, string> eRsWindowGroup_EnumToString = new Dictionary<eRsWindowGroup, string>();
  public static void Init_eRsWindowGroup()
  {
    if (isInit_eRsWindowGroup == false)
    {
      string[] names = System.Enum.GetNames(typeof(eRsWindowGroup));
      eRsWindowGroup[] values = System.Enum.GetValues(typeof(eRsWindowGroup)) as eRsWindowGroup[];
      for (int i = 0; i < names.Length; i++)
      {
        eRsWindowGroup_StringToEnum.Add(names[i], values[i]);
        eRsWindowGroup_EnumToString.Add(values[i], names[i]);
      }
      isInit_eRsWindowGroup = true;
    }
  }
  public static eRsWindowGroup eRsWindowGroup_GetValue(string name)
  {
    Init_eRsWindowGroup();

    if (eRsWindowGroup_StringToEnum.ContainsKey(name))
      return eRsWindowGroup_StringToEnum[name];

    return eRsWindowGroup.None;
  }
  public static string eRsWindowGroup_GetName(eRsWindowGroup value)
  {
    Init_eRsWindowGroup();

    if (eRsWindowGroup_EnumToString.ContainsKey(value))
      return eRsWindowGroup_EnumToString[value];

    return eRsWindowGroup_EnumToString[eRsWindowGroup.None];
  }

  static bool isInit_eRsUIMode = false;
  static Dictionary<string, eRsUIMode> eRsUIMode_StringToEnum = new Dictionary<string, eRsUIMode>();
  static Dictionary<eRsUIMode, string> eRsUIMode_EnumToString = new Dictionary<eRsUIMode, string>();
  public static void Init_eRsUIMode()
  {
    if (isInit_eRsUIMode == false)
    {
      string[] names = System.Enum.GetNames(typeof(eRsUIMode));
      eRsUIMode[] values = System.Enum.GetValues(typeof(eRsUIMode)) as eRsUIMode[];
      for (int i = 0; i < names.Length; i++)
      {
        eRsUIMode_StringToEnum.Add(names[i], values[i]);
        eRsUIMode_EnumToString.Add(values[i], names[i]);
      }
      isInit_eRsUIMode = true;
    }
  }
  public static eRsUIMode eRsUIMode_GetValue(string name)
  {
    Init_eRsUIMode();

    if (eRsUIMode_StringToEnum.ContainsKey(name))
      return eRsUIMode_StringToEnum[name];

    return eRsUIMode.None;
  }
  public static string eRsUIMode_GetName(eRsUIMode value)
  {
    Init_eRsUIMode();

    if (eRsUIMode_EnumToString.ContainsKey(value))
      return eRsUIMode_EnumToString[value];

    return eRsUIMode_EnumToString[eRsUIMode.None];
  }

  static bool isInit_eRsUISubState = false;
  static Dictionary<string, eRsUISubState> eRsUISubState_StringToEnum = new Dictionary<string, eRsUISubState>();
  static Dictionary<eRsUISubState, string> eRsUISubState_EnumToString = new Dictionary<eRsUISubState, string>();
  public static void Init_eRsUISubState()
  {
    if (isInit_eRsUISubState == false)
    {
      string[] names = System.Enum.GetNames(typeof(eRsUISubState));
      eRsUISubState[] values = System.Enum.GetValues(typeof(eRsUISubState)) as eRsUISubState[];
      for (int i = 0; i < names.Length; i++)
      {
        eRsUISubState_StringToEnum.Add(names[i], values[i]);
        eRsUISubState_EnumToString.Add(values[i], names[i]);
      }
      isInit_eRsUISubState = true;
    }
  }
  public static eRsUISubState eRsUISubState_GetValue(string name)
  {
    Init_eRsUISubState();
    
    if(eRsUISubState_StringToEnum.ContainsKey(name))
      return eRsUISubState_StringToEnum[name];

    return eRsUISubState.None;
  }
  public static string eRsUISubState_GetName(eRsUISubState value)
  {
    Init_eRsUISubState();
    // Unlike the other converters, there is no fallback here: a value outside the enum makes the
    // dictionary indexer throw KeyNotFoundException.
    return eRsUISubState_EnumToString[value];
  }
  #endregion


}

/// <summary>
/// Lazily instantiates PrefabObject once and caches the window component found on it, so that
/// repeated requests reuse one instance.
/// </summary>
[System.Serializable]
public class RsUIWindowPrefab
{
  public GameObject PrefabObject;

  public bool IsHaveWindow { get { return mWindow != null ? true : false; } }

  protected GameObject mInstanceObject;
  protected RsUIWindow mWindow;
  /// <summary>
  /// On the first call, creates the instance, sets its layer recursively to the camera's layer,
  /// then looks up TWindow, attaches it to the camera and hides it. Later calls return the cached
  /// window cast to TWindow, which is null if it is another type. If no component was found, the
  /// next call retries GetComponent on the same instance.
  /// </summary>
  public TWindow GetWindow<TWindow>(Camera targetCamera) where TWindow : RsUIWindow
  {
    if(mWindow != null)
      return mWindow as TWindow;

    if(mInstanceObject == null)
    {
      // make
      mInstanceObject = RsUtil.PrefabToGameObject(PrefabObject, false);
      RsUtil.SetLayerRecursively(mInstanceObject, targetCamera.gameObject.layer);

    }

    if(mInstanceObject != null && mWindow == null)
    {
      mWindow = mInstanceObject.GetComponent<TWindow>();
      if(mWindow != null)
      {
        mWindow.AttachToCamera(targetCamera);
        mWindow.HideForAccess();
      }
    }

    return mWindow as TWindow;
  }

  /// <summary>
  /// False until a window component has been found.
  /// </summary>
  public bool IsShowWindow
  {
    get
    {
      if(mWindow != null)
        return mWindow.IsShowWindow;

      return false;
    }
  }
}
