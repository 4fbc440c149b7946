/*
 * Provides a static IMGUI debug overlay for inspecting what the running game has loaded.
 * CollectObjectInfos scans every object Resources.FindObjectsOfTypeAll returns, tallies components
 * and other objects by type in Info, records textures, text assets and RsPlacementObject holders,
 * and then writes Info to an XML file in the documents folder. OnGUI is called from a GUI pass. It
 * draws action buttons, then a paged listing for the current ShowKind, built from the data
 * CollectObjectInfos gathered, asset-bundle counts from RsAssetBundlesMgr and cached objects from
 * RsLoadAsset. All state is static, including a page number for each kind and a StringBuilder that
 * OnGUI and GetHideFlagsString share.
 */
using ZenteDex;
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class RsDebugMgr
{
    /// <summary>
    /// Listings OnGUI can show. The Toggle ShowKind button steps through them in declaration order
    /// and wraps from PlacementObject back to None, which draws no listing.
    /// </summary>
    public enum eShowKind
    {
        None = 0,
        Component,
        Object,
        Texture,
        TextAsset,
        Assetbundle,
        CashingObject,
        PlacementObject,
    }

    public static eShowKind ShowKind = eShowKind.None;
    /// <summary>
    /// Rows per page for every main listing, and also the range of DetailKindNum, which picks a row
    /// index on the visible page (0 to LineCount - 1).
    /// </summary>
    public static int LineCount = 30;
    /// <summary>
    /// Each kind keeps its own page number, so switching ShowKind away and back returns to the same
    /// page.
    /// </summary>
    public static int ComponentPageNum = 0;
    public static int ObjectPageNum = 0;
    public static int TexturePageNum = 0;
    public static int TextAssetPageNum = 0;
    public static int AssetbundlePageNum = 0;
    public static int CashingObjectPageNum = 0;
    public static int PlacementObjectPageNum = 0;

    /// <summary>
    /// Row index on the current Object page whose type is expanded into a detail list; -1 selects
    /// no row.
    /// </summary>
    public static int DetailKindNum = -1;
    /// <summary>
    /// Type whose instances are listed in DetailNameDic; OnGUI re-collects whenever the selected
    /// row's type differs from it.
    /// </summary>
    public static Type DetailType = null;
    public static int DetailPageNum = 0;
    /// <summary>
    /// Names of DetailType instances grouped by their hideFlags, filled by CollectObjectDetails.
    /// </summary>
    public static Dictionary<HideFlags, List<string>> DetailNameDic = new Dictionary<HideFlags, List<string>>();
    public static int DetailTotalCount = 0;
    /// <summary>
    /// Names per detail page; the visible window starts at DetailPageNum * DetailLineCount.
    /// </summary>
    public static int DetailLineCount = 20;

    /// <summary>
    /// Maps a root name, or the fixed key used when the object is its own root, to counts of
    /// RsPlacementObject holders per hideFlags value. It is rebuilt by each CollectObjectInfos
    /// call.
    /// </summary>
    public static Dictionary<string, Dictionary<HideFlags, int>> PlacementObjectDic = new Dictionary<string, Dictionary<HideFlags, int>>();

    /// <summary>
    /// Created on the first OnGUI call; the text helpers fall back to the default label style while
    /// it is null.
    /// </summary>
    public static GUIStyle style;

    /// <summary>
    /// Starting offsets for the overlay. In OnGUI the variable named yPos carries the horizontal
    /// coordinate and xPos the vertical one, as its Rect arguments show.
    /// </summary>
    public static float StartX = 30f;
    public static float StartY = 30f;
    public static float LargeBtnWidth = 250f;
    public static float LargeBtnHeight = 50f;
    public static float SmallButtonW = 80f;
    public static float SmallButtonH = 50f;
    public static float LargeTextWidth = 800f;
    public static float LargeTextHeight = 24f;
    public static float SmallTextWidth = 200f;
    public static float SmallTextHeight = 24f;
    public static float XGap = 20f;
    public static float YGap = 20f;

    public static DOInfo Info = new DOInfo();

    /// <summary>
    /// Vertical step used only by the by-value OnGUI_Text overload.
    /// </summary>
    public static int fontSize = 20;

    #region Collect ObjectInfos
    public static void CollectObjectInfos()
    {
        // Empties the lists and the map that this scan refills.
        Info.TexList.Clear();
        Info.TextAssetList.Clear();
        PlacementObjectDic.Clear();

        // Unity returns assets and hidden or inactive objects here as well as objects in loaded
        // scenes.
        UnityEngine.Object[] gos = Resources.FindObjectsOfTypeAll<UnityEngine.Object>();
        for (int i = 0; i < gos.Length; i++)
        {
            // Components are tallied through their GameObject's GetComponents call, so the else-if
            // below skips them to avoid counting them twice.
            if (gos[i] is GameObject)
            {
                var sc = ((GameObject)gos[i]).GetComponents<Component>();

                int PlacementObjCount = 0;
                for (int j = 0; j < sc.Length; j++)
                {
                    Info.IncreaseComponent(sc[j].GetType());

                    // Uses an exact type match, so a subclass of RsPlacementObject is tallied as a
                    // component but does not mark its GameObject here.
                    if (sc[j].GetType() == typeof(RsPlacementObject))
                        PlacementObjCount++;
                }

                if (PlacementObjCount > 0)
                {
                    GameObject Go = gos[i] as GameObject;
                    // The holder is grouped under the name of the Transform that RsUtil.FindInRoot
                    // returns; when that is the object's own transform, the fixed key replaces the
                    // name.
                    Transform Tr = RsUtil.FindInRoot<Transform>(Go);
                    if (Tr != null)
                    {
                        string key = Tr.name;
                        if (Tr == Go.transform)
                            key = "Root is this";

                        Dictionary<HideFlags, int> dic = null;
                        if (!PlacementObjectDic.TryGetValue(key, out dic))
                        {
                            dic = new Dictionary<HideFlags, int>();
                            PlacementObjectDic[key] = dic;
                        }
                        
                        // TryGetValue leaves Count at 0 for a new hideFlags value, so the first
                        // holder stores 1.
                        int Count=0;
                        dic.TryGetValue(Go.hideFlags, out Count);
                        dic[Go.hideFlags] = Count + 1;
                    }
                }
            }
            else if (!(gos[i] is Component))
            {
                Info.IncreaseObject(gos[i].GetType());

                if (gos[i] is Texture)
                {
                    Info.AddTexture(gos[i] as Texture);
                }

                if (gos[i] is TextAsset)
                {
                    Info.AddTextAsset(gos[i] as TextAsset);
                }
            }
        }

        // Info.Sorting runs before the save, so the file holds Info in its sorted state.
        Info.Sorting();

        string path = RsUtil.pathForDocumentsFile("ObjectDebugInfos.xml");
        RsNetConstants.SaveXml(path, Info);
    }

    /// <summary>
    /// 선택된 ShowKind 타입에 대해 Resources.FindObjectsOfTypeAll 처리해주는 임시 함수!!
    /// 데이터를 Keep할 필요가 없기 때문에 memory push,pop을 하기위해 매번 생성함!!
    /// </summary>
    public static void CollectObjectDetails()
    {
        // Only the Object and Component listings have type rows that can be expanded; for other
        // kinds the detail data is left as it is.
        if (ShowKind != eShowKind.Object && ShowKind != eShowKind.Component)
            return;

        DetailNameDic.Clear();
        DetailTotalCount = 0;

        // DetailType must be set before this call; OnGUI assigns it from the selected row just
        // before calling.
        UnityEngine.Object[] goArray = Resources.FindObjectsOfTypeAll(DetailType);
        for (int i = 0; i < goArray.Length; i++)
        {
            List<string> list = null;
            // Names are grouped by hideFlags so the overlay can print one flags header above each
            // group.
            if (!DetailNameDic.TryGetValue(goArray[i].hideFlags, out list))
            {
                list = new List<string>();
                DetailNameDic[goArray[i].hideFlags] = list;
            }
            list.Add(goArray[i].name);

            DetailTotalCount++;
        }
    }
    #endregion

    public static void OnGUI()
    {
        if (style == null)
        {
            style = new GUIStyle();
            style.normal.textColor = Color.white;
            style.fontSize = 20;
            style.wordWrap = false;
        }

        #region Btn
        // From here on yPos is the horizontal coordinate and xPos the vertical one; the helpers
        // receive them in that order and name them xPos and yPos.
        float xPos = StartX;
        float yPos = StartY;
        if (GUI.Button(new Rect(yPos, xPos, LargeBtnWidth, LargeBtnHeight), "CollectObjectInfos"))
        {
            CollectObjectInfos();
        }
        // Buttons in the first row step right by one button width plus a gap.
        yPos += LargeBtnWidth + XGap;
        if (GUI.Button(new Rect(yPos, xPos, LargeBtnWidth, LargeBtnHeight), "Toggle ShowKind"))
        {
            // Finds the current kind among all enum values and moves to the next, wrapping after
            // the last. If the current value is not found, the index stays 0 and the next kind is
            // Component.
            RsDebugMgr.eShowKind[] kindArray = Enum.GetValues(typeof(RsDebugMgr.eShowKind)) as RsDebugMgr.eShowKind[];
            int currentIndex = 0;
            for (int i = 0; i < kindArray.Length; i++)
            {
                if (RsDebugMgr.ShowKind == kindArray[i])
                {
                    currentIndex = i;
                    break;
                }
            }

            if ((currentIndex + 1) < kindArray.Length)
            {
                RsDebugMgr.ShowKind = kindArray[(currentIndex + 1)];
            }
            else
            {
                RsDebugMgr.ShowKind = kindArray[0];
            }
        }
        yPos += LargeBtnWidth + XGap;
        if (GUI.Button(new Rect(yPos, xPos, LargeBtnWidth, LargeBtnHeight), "Delete ErrorTex"))
        {
            // Any texture wider or taller than 4096 pixels is passed to RsUtil.DestroyTexture;
            // smaller ones are left alone.
            Texture[] texArray = Resources.FindObjectsOfTypeAll<Texture>();
            for (int i = 0; i < texArray.Length; i++)
            {
                if (texArray[i].width > 4096 || texArray[i].height > 4096)
                {
                    Texture tex = texArray[i];
                    RsUtil.DestroyTexture(ref tex);
                }
            }
        }

        // Starts a second button row: back to the left edge, one button height plus a gap down.
        yPos = StartX;
        xPos += LargeBtnHeight + YGap;
        // The label shows the value a press will set, so the button flips
        // SkeletonRenderer.UseLateUpdateLimit.
        if (SkeletonRenderer.UseLateUpdateLimit)
        {
            if (GUI.Button(new Rect(yPos, xPos, LargeBtnWidth, LargeBtnHeight), "UseLateUpdateLimit => false"))
            {
                SkeletonRenderer.UseLateUpdateLimit = false;
            }
        }
        else
        {
            if (GUI.Button(new Rect(yPos, xPos, LargeBtnWidth, LargeBtnHeight), "UseLateUpdateLimit => true"))
            {
                SkeletonRenderer.UseLateUpdateLimit = true;
            }
        }

        yPos = StartX;
        xPos += LargeBtnHeight + YGap;
        #endregion

        int maxNum = 0;
        if (ShowKind == eShowKind.Object)
        {
            // The page header and the detail controls each move xPos down, so the listing starts
            // beneath them.
            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref ObjectPageNum, Info.ObjectList.Count);

            yPos = StartX;
            OnGUI_DetailInfo(ref yPos, ref xPos, ref DetailKindNum, ref DetailPageNum);

            yPos = StartX;
            // Index of the first entry on the page. For ObjectPageNum 2 and LineCount 30, the rows
            // show whichever of entries 60 to 89 exist.
            maxNum = LineCount * ObjectPageNum;

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);

            bool bVisibleDetail = false;
            for (int i = 0; i < LineCount; i++)
            {
                if (maxNum + i < Info.ObjectList.Count)
                {
                    OnGUI_Text(Info.ObjectList[maxNum + i].OutputString, ref rect, SmallTextHeight, Color.yellow);

                    // DetailKindNum is compared with the row index on the page, not with the entry
                    // index, so the selection stays on the same row position after a page change.
                    if (DetailKindNum == i)
                    {
                        bVisibleDetail = true;
                        // Re-scans only when the selected row's type changes, so later GUI passes
                        // reuse DetailNameDic.
                        if (DetailType != Info.ObjectList[maxNum + i].objType)
                        {
                            DetailType = Info.ObjectList[maxNum + i].objType;
                            CollectObjectDetails();
                        }

                        if (DetailNameDic.Count > 0)
                        {
                            // Detail lines are indented 20 pixels, and names a further 10 under
                            // each hideFlags header. Both indents are undone afterwards so the
                            // next object row starts at the left edge.
                            rect.x += 20f;
                            int TotalCount = 0;
                            // TotalCount numbers the names across all groups, and only names
                            // inside the current detail page are drawn. For DetailPageNum 2 and
                            // DetailLineCount 20 that is names 40 to 59.
                            int MaxDetailNum = DetailPageNum * DetailLineCount;
                            IDictionaryEnumerator It = DetailNameDic.GetEnumerator();
                            while (It.MoveNext())
                            {
                                HideFlags hideFlags = (HideFlags)It.Key;
                                var list = It.Value as List<string>;

                                if (list.Count > 0)
                                    OnGUI_Text(GetHideFlagsString(hideFlags), ref rect, SmallTextHeight, Color.yellow);

                                rect.x += 10f;
                                for (int j = 0; j < list.Count; j++)
                                {
                                    string name = list[j];
                                    if (MaxDetailNum <= TotalCount && TotalCount < (MaxDetailNum + DetailLineCount))
                                    {
                                        OnGUI_Text(string.Format("[{0}]{1}", TotalCount, name), ref rect, SmallTextHeight, Color.yellow);
                                    }
                                    TotalCount++;
                                }
                                rect.x -= 10f;
                            }

                            rect.x -= 20f;
                        }
                    }
                }
            }

            // When no visible row matches DetailKindNum, the detail data is dropped, so selecting
            // a row later starts a fresh scan.
            if (!bVisibleDetail && DetailNameDic.Count > 0)
            {
                DetailType = null;
                DetailNameDic.Clear();
            }
        }
        else if (ShowKind == eShowKind.Component)
        {
            // The Component, Texture and TextAsset listings share one pattern: a page header, then
            // up to LineCount rows starting at LineCount times that kind's page number.
            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref ComponentPageNum, Info.ComponentList.Count);

            maxNum = LineCount * ComponentPageNum;

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);
            for (int i = 0; i < LineCount; i++)
            {
                if (maxNum + i < Info.ComponentList.Count)
                {
                    OnGUI_Text(Info.ComponentList[maxNum + i].OutputString, ref rect, SmallTextHeight, Color.yellow);
                }
            }
        }
        else if (ShowKind == eShowKind.Texture)
        {
            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref TexturePageNum, Info.TexList.Count);

            maxNum = LineCount * TexturePageNum;

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);
            for (int i = 0; i < LineCount; i++)
            {
                if (maxNum + i < Info.TexList.Count)
                {
                    OnGUI_Text(Info.TexList[maxNum + i].OutputString, ref rect, SmallTextHeight, Color.yellow);
                }
            }
        }
        else if (ShowKind == eShowKind.TextAsset)
        {
            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref TextAssetPageNum, Info.TextAssetList.Count);

            maxNum = LineCount * TextAssetPageNum;

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);
            for (int i = 0; i < LineCount; i++)
            {
                if (maxNum + i < Info.TextAssetList.Count)
                {
                    OnGUI_Text(Info.TextAssetList[maxNum + i].OutputString, ref rect, SmallTextHeight, Color.yellow);
                }
            }
        }
        else if (ShowKind == eShowKind.Assetbundle)
        {
            // Pages are counted over the create-count dictionary; each entry is one row, and i
            // counts entries to place the page window.
            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref AssetbundlePageNum, RsAssetBundlesMgr.m_AssetBundleCreateCountDic.Count);

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);
            if (RsAssetBundlesMgr.m_LoadedAssetBundles != null)
            {
                maxNum = LineCount * AssetbundlePageNum;
                int i = 0;
                IDictionaryEnumerator It = RsAssetBundlesMgr.m_AssetBundleCreateCountDic.GetEnumerator();
                while (It.MoveNext())
                {
                    string key = (string)It.Key;
                    int CreateCount = (int)It.Value;

                    if (maxNum <= i && i < (maxNum + LineCount))
                    {
                        // The shared builder is emptied before each row because GetHideFlagsString
                        // also writes to it.
                        builder.Remove(0, builder.Length);
                        builder.Append(string.Format("{0} : {1} CreateCount = {2}", i, key, CreateCount));

                        LoadedAssetBundle Bundle;
                        // A bundle that has a create count but no entry in m_LoadedAssetBundles
                        // gets no reference-count suffix.
                        if (RsAssetBundlesMgr.m_LoadedAssetBundles.TryGetValue(key, out Bundle))
                        {
                            if(Bundle != null)
                                builder.Append(string.Format(" ReferencedCount = {0}", Bundle.m_ReferencedCount));
                            else
                                builder.Append(string.Format(" Bundle is null. ]"));
                        }

                        OnGUI_Text(builder.ToString(), ref rect, SmallTextHeight, Color.yellow);
                    }
                    i++;
                }
            }
            else
            {
                OnGUI_Text("LoadedAssetbundles is null", ref rect, SmallTextHeight, Color.yellow);
            }
        }
        else if (ShowKind == eShowKind.CashingObject)
        {
            //Page Count 계산
            int ChildCount = 0;
            // The page count adds up child entries across all cache groups; group header rows are
            // not part of that total.
            IDictionaryEnumerator It = RsLoadAsset.Instance.CashingAssetObjectDic.GetEnumerator();
            while (It.MoveNext())
            {
                string key = It.Key as string;
                Dictionary<string, UnityEngine.Object> ChildDic = It.Value as Dictionary<string, UnityEngine.Object>;

                ChildCount += ChildDic.Count;
            }

            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref CashingObjectPageNum, ChildCount);

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);
            if (RsLoadAsset.Instance != null)
            {
                maxNum = LineCount * CashingObjectPageNum;
                int i = 0;
                int ChildNum = 0;
                It = RsLoadAsset.Instance.CashingAssetObjectDic.GetEnumerator();
                while (It.MoveNext())
                {
                    string key = (string)It.Key;
                    Dictionary<string, UnityEngine.Object> ChildDic = It.Value as Dictionary<string, UnityEngine.Object>;

                    if (ChildDic.Count > 0)
                    {
                        // A group header is drawn and counted in i only when it falls inside the
                        // window, while each child row advances i whether it is drawn or not.
                        if (maxNum <= i && i < (maxNum + LineCount))
                        {
                            OnGUI_Text(string.Format("[ {0}={1} ]", key, ChildDic.Count), ref rect, SmallTextHeight, Color.red);
                            i++;
                        }

                        // ChildNum numbers the children within their group and restarts at 0 for
                        // each group.
                        ChildNum = 0;
                        IDictionaryEnumerator It2 = ChildDic.GetEnumerator();
                        while (It2.MoveNext())
                        {
                            string child_key = (string)It2.Key;
                            UnityEngine.Object child_obj = It2.Value as UnityEngine.Object;

                            if (maxNum <= i && i < (maxNum + LineCount))
                            {
                                // Entries whose object compares equal to null, including destroyed
                                // Unity objects, are marked "= null".
                                if (child_obj != null)
                                {
                                    OnGUI_Text(string.Format("{0}.{1}", ChildNum, child_key), ref rect, SmallTextHeight, Color.yellow);
                                }
                                else
                                {
                                    OnGUI_Text(string.Format("{0}.{1} = null", ChildNum, child_key), ref rect, SmallTextHeight, Color.yellow);
                                }

                            }
                            ChildNum++;
                            i++;
                        }
                    }
                }
            }
        }
        else if (ShowKind == eShowKind.PlacementObject)
        {
            //Page Count 계산
            int ChildCount = 0;
            // Each key and hideFlags pair in PlacementObjectDic is one row, so the page count is
            // the sum of the inner dictionary sizes.
            IDictionaryEnumerator It = PlacementObjectDic.GetEnumerator();
            while (It.MoveNext())
            {
                string key = It.Key as string;
                Dictionary<HideFlags, int> ChildDic = It.Value as Dictionary<HideFlags, int>;

                ChildCount += ChildDic.Count;
            }

            OnGUI_PageInfo(ShowKind, ref yPos, ref xPos, ref PlacementObjectPageNum, ChildCount);

            yPos = StartX;

            Rect rect = new Rect(yPos, xPos, LargeTextWidth, LargeTextHeight);
            if (RsLoadAsset.Instance != null)
            {
                maxNum = LineCount * PlacementObjectPageNum;
                int i = 0;
                It = PlacementObjectDic.GetEnumerator();
                while (It.MoveNext())
                {
                    string key = (string)It.Key;
                    Dictionary<HideFlags, int> ChildDic = It.Value as Dictionary<HideFlags, int>;
                    if (ChildDic.Count > 0)
                    {
                        IDictionaryEnumerator It2 = ChildDic.GetEnumerator();
                        while (It2.MoveNext())
                        {
                            HideFlags child_key = (HideFlags)It2.Key;
                            int child_count = (int)It2.Value;

                            if (maxNum <= i && i < (maxNum + LineCount))
                            {
                                // Each row shows the root key, the flag names, then the holder
                                // count.
                                OnGUI_Text(string.Format("{0}.{1} = {2}", key, GetHideFlagsString(child_key), child_count), ref rect, SmallTextHeight, Color.yellow);
                            }
                            i++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lists, comma-separated, the name of every HideFlags value whose bits are all set in flags.
    /// None has no bits, so it always matches and comes first; for example, HideInHierarchy gives
    /// "None, HideInHierarchy", and combined values appear when all their bits are present.
    /// </summary>
    private static string GetHideFlagsString(HideFlags flags)
    {
        builder.Remove(0, builder.Length);

        HideFlags[] flagsArray = Enum.GetValues(typeof(HideFlags)) as HideFlags[];
        for (int i = 0; i < flagsArray.Length; i++)
        {
            if ((flags & flagsArray[i]) == flagsArray[i])
            {
                if (builder.Length > 0)
                    builder.Append(", ");

                builder.Append(flagsArray[i].ToString());
            }
        }

        return builder.ToString();
    }

    #region OnGUI Helper
    /// <summary>
    /// Shared by GetHideFlagsString and the Assetbundle listing; each user clears it first and
    /// reads ToString before another user writes to it.
    /// </summary>
    static StringBuilder builder = new StringBuilder();

    /// <summary>
    /// Draws a listing's title line and paging buttons, then moves yPos below them. xPos advances
    /// along the button row and is left at the last button, so callers reset their horizontal
    /// position afterwards.
    /// </summary>
    private static void OnGUI_PageInfo(eShowKind kind, ref float xPos, ref float yPos, ref int currentPageNum, int totalCount)
    {
        //Last Page Num 계산
        int LastPageNum = totalCount / RsDebugMgr.LineCount + 1;
        if (currentPageNum > LastPageNum)
        {
            currentPageNum = LastPageNum;
        }

        //Page Info
        OnGUI_Text(string.Format("ShowKind = {0} [Page = {1} / {2}] [Count = {3}]", ShowKind, currentPageNum, LastPageNum, totalCount),
            new Rect(xPos, yPos, LargeTextWidth, LargeTextHeight),
            Color.yellow);
        yPos = yPos + (LargeTextHeight + YGap);

        //Reset
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "Reset"))
        {
            currentPageNum = 0;
        }

        //Prev Page
        xPos = xPos + (SmallButtonW + XGap);
        // Stepping below 0 wraps to LastPageNum, and stepping past LastPageNum wraps to 0. The
        // 10-page buttons jump to the far end rather than wrapping by remainder, so with
        // LastPageNum 5, pressing -10 on page 3 lands on page 5.
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "-1"))
        {
            currentPageNum--;
            if (currentPageNum < 0)
            {
                currentPageNum = LastPageNum;
            }
        }

        //Next Page
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "+1"))
        {
            currentPageNum++;
            if (currentPageNum > LastPageNum)
            {
                currentPageNum = 0;
            }
        }

        //Prev Page+10
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "-10"))
        {
            currentPageNum -= 10;
            if (currentPageNum < 0)
            {
                currentPageNum = LastPageNum;
            }
        }

        //Next Page+10
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "+10"))
        {
            currentPageNum += 10;
            if (currentPageNum > LastPageNum)
            {
                currentPageNum = 0;
            }
        }

        yPos = yPos + (SmallButtonH + YGap);
    }

    /// <summary>
    /// Draws the detail status line and its buttons. The Kind buttons cycle the selected row
    /// through 0 to LineCount - 1, and the Page buttons move the detail page.
    /// </summary>
    private static void OnGUI_DetailInfo(ref float xPos, ref float yPos, ref int currentDetailNum, ref int currentDetailPage)
    {
        //Last Page Num 계산
        int LastPageNum = RsDebugMgr.DetailTotalCount / RsDebugMgr.DetailLineCount + 1;
        
        //Info
        OnGUI_Text(string.Format("DetailKindNum = {0}, DetailType = {1}, DetailPage = {2} / {3}",
            currentDetailNum, (DetailType != null) ? DetailType.Name : "null", currentDetailPage, LastPageNum),
            new Rect(xPos, yPos, LargeTextWidth, LargeTextHeight),
            Color.yellow);
        yPos = yPos + (LargeTextHeight + YGap);

        //Reset
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "Reset"))
        {
            // -1 selects no row, which makes OnGUI clear the detail data.
            currentDetailNum = -1;
        }

        //Kind-1
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "Kind-1"))
        {
            currentDetailNum--;
            if (currentDetailNum < 0)
            {
                currentDetailNum = RsDebugMgr.LineCount - 1;
            }
        }

        //Kind+1
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "Kind+1"))
        {
            currentDetailNum++;
            if (currentDetailNum >= RsDebugMgr.LineCount)
            {
                currentDetailNum = 0;
            }
        }

        //Page-1
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "Page-1"))
        {
            // Stepping below 0 wraps to LastPageNum - 1, while stepping past LastPageNum wraps to
            // 0.
            currentDetailPage -= 1;
            if (currentDetailPage < 0)
            {
                currentDetailPage = LastPageNum-1;
            }
        }

        //Page+1
        xPos = xPos + (SmallButtonW + XGap);
        if (GUI.Button(new Rect(xPos, yPos, SmallButtonW, SmallButtonH), "Page+1"))
        {
            currentDetailPage += 1;
            if (currentDetailPage > LastPageNum)
            {
                currentDetailPage = 0;
            }
        }

        yPos = yPos + (SmallButtonH + YGap);
    }

    /// <summary>
    /// Draws text with a black outline: black at rect and at +1,+1, then the requested color at
    /// -1,-1, and finally restores GUI.color.
    /// </summary>
    private static void OnGUI_Text(string title, Rect rect, Color color)
    {
        Color curColor = GUI.color;

        GUI.color = Color.black;
        if(style != null)
            GUI.Label(rect, title, style);
        else
            GUI.Label(rect, title);

        rect.y += 1;
        rect.x += 1;
        if (style != null)
            GUI.Label(rect, title, style);
        else
            GUI.Label(rect, title);

        rect.y -= 2;
        rect.x -= 2;
        GUI.color = color;
        if (style != null)
            GUI.Label(rect, title, style);
        else
            GUI.Label(rect, title);

        rect.y += fontSize + 2;
        rect.x += 1;

        GUI.color = curColor;
    }

    /// <summary>
    /// Draws a black copy at rect and the colored text one pixel up and left, then moves rect down
    /// for the next line. The y coordinate moves by space - 1 and x returns to its start, so with
    /// space 24 each line sits 23 pixels below the last.
    /// </summary>
    private static void OnGUI_Text(string title, ref Rect rect, float space, Color color)
    {
        Color curColor = GUI.color;

        GUI.color = Color.black;
        if (style != null)
            GUI.Label(rect, title, style);
        else
            GUI.Label(rect, title);

        rect.y -= 1;
        rect.x -= 1;
        GUI.color = color;
        if (style != null)
            GUI.Label(rect, title, style);
        else
            GUI.Label(rect, title);

        rect.y += (space);
        rect.x += 1;

        GUI.color = curColor;
    }
    #endregion
}
