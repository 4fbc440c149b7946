/*
 * Shows or clears an on-screen drag guide for the tutorial. For each entry, DragTypeList chooses
 * how a point is made: from a tile, a world position, the first placement of an item, or an active
 * NGUI button or sprite found by name. The points are passed in order to
 * RsTutorialManager.MoveDragGuide, together with the duration, the guide UI type and the item id.
 * With isStopDrag set, the guide is cleared instead. When the skip flag is set, the step only
 * waits a frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 드래그 UI 표시
/// </summary>
[RsTaskTitle("드래그 가이드")]
[System.Serializable]
public class RsTask_TutorialStep_Drag : RsTask_TutorialStep
{
	public bool isStopDrag = false;
	/// <summary>
	/// Indexed in parallel with DragGuideTarget, DragGuideTargetItemId and TargetUI_Names. Entry i
	/// reads only the list its type needs, and that list must hold at least i+1 entries.
	/// </summary>
	public List<TDragPostionType> DragTypeList = new List<TDragPostionType>();
	public List<Vector2> DragGuideTarget = new List<Vector2>();
    public List<int> DragGuideTargetItemId = new List<int>();
    public List<string> TargetUI_Names = new List<string>();
    public float drag_Duration;
    public TDragGuideUIType DragGuideUIType;
    public int drag_TargetItemId = 0;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        else
        {
            if (!isStopDrag)
            {
                List<Vector3> positions = new List<Vector3>();

                for (int i = 0; i < DragTypeList.Count; i++)
                {
                    Vector3 targetPos = new Vector3();
                    if (DragTypeList[i] == TDragPostionType.COORD)
                    {
                        // The components are truncated to int, so (2.7, 3.2) becomes tile (2,3).
                        // The tile's world position is then converted to NGUI space.
                        TileCoord coord = new TileCoord((int)DragGuideTarget[i].x, (int)DragGuideTarget[i].y);
                        targetPos = RsUtil.CalcWorldToNgui(RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero));
                    }
                    else if (DragTypeList[i] == TDragPostionType.Position)
                    {
                        // The stored vector is treated as a world position and converted to NGUI
                        // space.
                        targetPos = RsUtil.CalcWorldToNgui(DragGuideTarget[i]);
                    }
                    else if (DragTypeList[i] == TDragPostionType.ItemId)
                    {
                        TileCoord coord = new TileCoord();
                        // When the item has no placement, the guide point stays at the zero
                        // vector.
                        if (FindItemCoord(DragGuideTargetItemId[i], out coord))
                        {
                            targetPos = RsUtil.CalcWorldToNgui(RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero));
                        }
                    }
                    else if (DragTypeList[i] == TDragPostionType.UIButtonName)
                    {
                        // Button and sprite targets use the widget's transform position directly,
                        // without the world-to-NGUI conversion.
                        UIWidget item = GetUIItem(TargetUI_Names[i]);
                        // If no active button has this name, GetUIItem returns null
                        // and the position stays at the zero vector.
                        if (item != null)
                            targetPos = item.transform.position;
                    }
                    else if (DragTypeList[i] == TDragPostionType.UISpriteName)
                    {
                        UIWidget item = GetUISprite(TargetUI_Names[i]);
                        if (item != null)
                            targetPos = item.transform.position;
                    }

                    // Every entry adds exactly one point, so positions stays aligned with
                    // DragTypeList; a type with no branch adds the zero vector.
                    positions.Add(targetPos);
                }

                RsTutorialManager.GET.MoveDragGuide(positions, drag_Duration, DragGuideUIType, drag_TargetItemId);
            }
            else
            {
                RsTutorialManager.GET.ClearDragGuide();
            }
            yield return new UnityEngine.WaitForFixedUpdate();
        }
	}

    /// <summary>
    /// Returns the tile of the first placement of itemId. An id of 0, or an item with no placement,
    /// gives (0,0) and false.
    /// </summary>
    public bool FindItemCoord(int itemId, out TileCoord Coord)
    {
        if (itemId != 0)
        {
            List<RsPlacementObject> items = ObjectManager.instance.GetFurnituresByItemId(itemId);

            if (items.Count > 0)
            {
                Coord = items[0].MyCoord;
                return true;
            }
        }
      
        Coord = new TileCoord(0, 0);
        return false;
    }

    /// <summary>
    /// Scans all active RsUIButton objects and keeps the last one, in FindActive order, whose
    /// object name matches any of the given names; empty optional names are ignored. It prefers a
    /// UIWidget on the button object, falls back to one in its children, and returns null when
    /// nothing matches.
    /// </summary>
    private UIWidget GetUIItem(string targetName, string targetName2 = "", string targetName3 = "")
    {
        RsUIButton[] buttons = NGUITools.FindActive<RsUIButton>();
        UIWidget targetWeiget = null;

        for (int i = 0; i < buttons.Length; i++)
        {
            string buttonName = buttons[i].gameObject.name;
            if (buttonName == targetName || (targetName2 != string.Empty && buttonName == targetName2) || (targetName3 != string.Empty && buttonName == targetName3))
            {
                targetWeiget = buttons[i].gameObject.GetComponent<UIWidget>();
                if (targetWeiget == null)
                {
                    targetWeiget = buttons[i].gameObject.GetComponentInChildren<UIWidget>();
                }
            }
        }

        return targetWeiget;
    }

    /// <summary>
    /// Same search as GetUIItem, but over active UISprite objects.
    /// </summary>
    private UIWidget GetUISprite(string targetName, string targetName2 = "", string targetName3 = "")
    {
        UISprite[] sprites = NGUITools.FindActive<UISprite>();
        UIWidget targetWeiget = null;

        for (int i = 0; i < sprites.Length; i++)
        {
            string SpriteName = sprites[i].gameObject.name;
            if (SpriteName == targetName || (targetName2 != string.Empty && SpriteName == targetName2) || (targetName3 != string.Empty && SpriteName == targetName3))
            {
                targetWeiget = sprites[i].gameObject.GetComponent<UIWidget>();
                if (targetWeiget == null)
                {
                    targetWeiget = sprites[i].gameObject.GetComponentInChildren<UIWidget>();
                }
            }
        }

        return targetWeiget;
    }

    public string GuiTitle()
    {
        return "드래그 가이드";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
