/*
 * Draws a closed four-edge outline around a field area as a Vectrosity line. DrawFloorGrid builds
 * the line from the area's world corners and the item's outline color. It then hides the line,
 * parents it to this object and returns it as the outline GameObject. SetOutline moves the
 * existing line when the area's first corner has changed, and RemoveOutline tears down the line,
 * the outline object and this object. The static Debug_Count goes up in Awake and down in
 * OnDestroy, so it tracks how many instances are live.
 */
using System;
using Vectrosity;
using ZenteDex.GameData;

public class OutlineCtrl : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Debug 用 プロパティ
    /// </summary>
    public static  int                          Debug_Count             = 0;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        Debug_Count++;
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    private void OnDestroy()
    {
        Debug_Count--;
    }

    public UnityEngine.Color outlineColor;
    /// <summary>
    /// ライン幅
    /// </summary>
    public float                    lineWidth;
    public UnityEngine.GameObject   outline;

    /// <summary>
    /// 線 (タイルから独立して親オブジェクトに乗している)
    /// </summary>
    private VectorLine line;

    /// <summary>
    /// レイヤーの種類
    /// </summary>
    private RsFieldDepthChecker.eLayerKind layerKind = RsFieldDepthChecker.eLayerKind.EditMode_EditArea;



    public void SetActive( bool flag )
    {
        // outline is only assigned by DrawFloorGrid, so calling this earlier dereferences null.
        this.outline.SetActive( flag );
    }


    public void SetSortingOrder( string sortinglayerName, int depth )
    {
        if( null != line )
        {
            line.sortingLayerName = sortinglayerName;
            line.sortingOrder     = depth;
        }
    }


    /// <summary>
    /// Same body as SetSortingOrder: only the sorting layer and order change, and nothing touches a
    /// z position.
    /// </summary>
    public void SetSpriteZPos( string sortinglayerName, int depth )
    {
        if( null != line )
        {
            line.sortingLayerName = sortinglayerName;
            line.sortingOrder     = depth;
        }
    }


    /// <summary>
    /// アウトライン描画
    /// </summary>
    /// <param name="areaInfo"></param>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public UnityEngine.GameObject DrawFloorGrid( RsFieldAreaInfo areaInfo, ZenteDex.GameData.DBC_ItemData itemData, RsFieldTileMgr MyTileMgr )
    {
        // The first argument is true for any WallKind other than None. Corners 0 to 3 of the
        // result are used in order to form the four edges.
        UnityEngine.Vector3[] points  = MyTileMgr.GetAreaWorldCorners( !(areaInfo.WallKind == TileCoord.eWallKind.None), areaInfo.StartCoord, areaInfo.EndCoord, 1, true );

        this.outlineColor   = ObjectManager.instance.GetFlatTileOutLineColor( itemData );

        // LineType.Discrete treats each pair of points as a separate segment, so 8 points make 4
        // edges, and the 4 colours give one per edge.
        UnityEngine.Vector2[] vert      = new UnityEngine.Vector2[8];  // 頂点数：タイルの８分割
        UnityEngine.Color[]   resetColor= new UnityEngine.Color[4];    // 始点と終点のカラー：線毎の色管理

        for( int i = 0; i < resetColor.Length; i++ )
        {
            resetColor[i] = this.outlineColor;
        }


        string name = string.Format( "Outline_{0}", itemData.ItemId );

        line = new VectorLine( name, vert, resetColor, ObjectManager.instance.lineMat, lineWidth, LineType.Discrete );

        VectorManager.ObjectSetup( base.gameObject, line, Visibility.Dynamic, Brightness.None, false );

        // The pairs (0,1), (1,2), (2,3) and (3,0) close the quadrilateral; SetOutline writes the
        // same pattern.
        line.points2[0] = points[0];
        line.points2[1] = points[1];
        line.points2[2] = points[1];
        line.points2[3] = points[2];
        line.points2[4] = points[2];
        line.points2[5] = points[3];
        line.points2[6] = points[3];
        line.points2[7] = points[0];

        line.SetColors( resetColor );

        // ルームに配置したものは、コリジョンも邪魔なので非表示
        line.layer = RsGameLayer.BuildObject;

        line.sortingLayerName = RsSortingLayer.Field;         // Layer     指定
        // A fixed high order; SetSortingOrder or SetSpriteZPos can replace it later.
        line.sortingOrder     = 1000;                         // sortOrder 指定

        line.depth = 1;
        line.Draw();
        // The line is drawn but left hidden; callers reveal it through SetActive, which works only
        // now that outline is assigned.
        line.vectorObject.SetActive( false );
        line.vectorObject.transform.parent = base.gameObject.transform;
        this.outline = line.vectorObject;

        return this.outline;
    }


    /// <summary>
    /// タッチしたテクスチャを、移動させたら、
    /// 見た目的に、上部分を使っているので
    /// 線を消して描く前に、大きい線枠を一度再描画
    /// </summary>
    /// <param name="areaInfo"></param>
    public void SetOutline(RsFieldAreaInfo areaInfo, RsFieldTileMgr MyTileMgr)
    {
        if (null == line)
        {
            return;
        }

        UnityEngine.Vector3[] points = MyTileMgr.GetAreaWorldCorners(
            areaInfo.WallKind != TileCoord.eWallKind.None,
            areaInfo.StartCoord, areaInfo.EndCoord, 1, true);

        // Redraws only when corner 0 moves. For example, if the area grows but keeps the same
        // first corner, the old edges stay until a later change moves corner 0.
        if (line.points2[0].x != points[0].x || line.points2[0].y != points[0].y)
        {
            line.lineWidth  = lineWidth;

            line.points2[0] = points[0];
            line.points2[1] = points[1];
            line.points2[2] = points[1];
            line.points2[3] = points[2];
            line.points2[4] = points[2];
            line.points2[5] = points[3];
            line.points2[6] = points[3];
            line.points2[7] = points[0];

            line.Draw();
        }
    }

    public void RemoveOutline()
    {
        // Visibility.None detaches the line from this object before the line is destroyed. This
        // object is destroyed last, so the outline object goes before its parent.
        VectorManager.ObjectSetup(base.gameObject, this.line, Vectrosity.Visibility.None, Vectrosity.Brightness.None);
        VectorLine.Destroy(ref this.line);
        UnityEngine.Object.DestroyImmediate(outline);
        UnityEngine.Object.DestroyImmediate(gameObject);
    }
}
