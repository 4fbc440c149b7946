/*
 * Draws isometric diamond grid lines with Vectrosity. In Start, MakeGrid uses ceiling division to
 * work out how many chunks of partitionSizeX by partitionSizeY tiles cover the grid. It allocates
 * one VectorLine per chunk, stored row-major, then fills and draws only chunk 0 with segments
 * projected by GetGridDiamondToScreen. The color setter recolours and redraws chunk 0 during play.
 * GridDemo draws a single red lattice between two tile coordinates, with world positions taken
 * from RsFieldTileMgr.
 */
using UnityEngine;
using System;
using Vectrosity;

public class GridChunkManager : MonoBehaviour
{
    public tk2dCamera   m_Camera;
    public int          gridSizeX       = 128;
    public int          gridSizeY       = 128;
    public int          partitionSizeX  = 32;
    public int          partitionSizeY  = 32;

    private int numColumns;
    private int numRows;

    private VectorLine[] m_VectorLines;
    
    /// <summary>
    /// These setters only store the value. MakeGrid reads the sizes once in Start, so changing them
    /// afterwards does not rebuild any lines.
    /// </summary>
    public int GridSizeX
    {
        set
        {
            if (gridSizeX != value)
                gridSizeX = value;
        }
        get
        {
            return gridSizeX;
        }
    }

    public int GridSizeY
    {
        set
        {
            if (gridSizeY != value)
                gridSizeY = value;
        }
        get
        {
            return gridSizeY;
        }
    }

    public int PartitionSizeX
    {
        set
        {
            if (partitionSizeX != value)
                partitionSizeX = value;
        }
        get
        {
            return partitionSizeX;
        }
    }

    public int PartitionSizeY
    {
        set
        {
            if (partitionSizeY != value)
                partitionSizeY = value;
        }
        get
        {
            return partitionSizeY;
        }
    }

    [SerializeField]
    protected Color _color = Color.white;
    
    public Color color
    {
        get { return _color; }
        set
        {
            if (_color != value)
            {
                _color = value;
                // Before this runs, the new color is already stored, so lines built later also
                // pick it up. Outside play mode, UpdateColors stops at its play check.
                UpdateColors();
            }
        }
    }
    
    public float thickness = 1.0f;
    public float Thickness
    {
        get { return thickness; }
        set
        {
            if (thickness != value)
            {
                thickness = value;
                // UpdateGridWidth does nothing beyond its play check, so a new thickness only
                // reaches lines created afterwards by MakeGrid.
                UpdateGridWidth();
            }
        }
    }
    
    void Start()
    {
        MakeGrid();
    }
    
    void Update()
    {

    }

    void MakeGrid()
    {
        // Vectrosity needs its drawing camera set before any line below is created or drawn.
        VectorLine.SetUserCamera(m_Camera.GetComponent<Camera>());

        // 初めに必要なライン数を求める
        int columnGrids = (gridSizeX / partitionSizeX);
        int rowGrids = (gridSizeY / partitionSizeY);
        columnGrids += (gridSizeX%partitionSizeX) > 0 ? 1 : 0;
        rowGrids += (gridSizeY%partitionSizeY) > 0 ? 1 : 0;

        // Ceiling division. A width of 128 with chunks of 32 gives 4 columns; a width of 130 gives
        // (130+31)/32 = 5, so the partial chunk still gets its own line. A partition size of 0
        // throws DivideByZeroException here.
        numColumns = (gridSizeX + partitionSizeX - 1) / partitionSizeX;
        numRows = (gridSizeY + partitionSizeY - 1) / partitionSizeY;
        m_VectorLines = new VectorLine[numColumns * numRows];

        for (int i = 0; i < numColumns; ++i)
        {
            for (int j = 0; j < numRows; ++j)
            {
                GameValues.g_TempString.Length = 0;

                // Holds two endpoints per segment, for partitionSizeX plus partitionSizeY
                // segments. The defaults of 32 and 32 give 128 points.
                Vector2[] lines = new Vector2[(partitionSizeX + partitionSizeY) * 2];

                GameValues.g_TempString.Length = 0;
                GameValues.g_TempString.AppendFormat("Grid {0} {1}", i, j);

                // The width is thickness scaled by 0.01, so the default of 1.0 gives 0.01. The
                // index j * numColumns + i is the same row-major layout that GetGridChunk reads.
                m_VectorLines[j * numColumns + i] = new VectorLine(GameValues.g_TempString.ToString(), lines, null, thickness * 0.01f);
                m_VectorLines[j * numColumns + i].SetColor(_color);
                m_VectorLines[j * numColumns + i].vectorObject.transform.parent = transform;
            }
        }

        // Ties chunk 0 to this GameObject with dynamic visibility. Only chunk 0 is set up and
        // filled below; the other chunks keep their default points.
        VectorManager.ObjectSetup(gameObject, m_VectorLines[0], Visibility.Dynamic, Brightness.None, false);
        int startLength = 0;
        // Each pass writes one segment with i held fixed and the second argument running from
        // partitionSizeX down to 0. The loop fills points 0 to 2*partitionSizeX - 1.
        for (int i = 0; i < partitionSizeX; i++)
        {
            Vector2 pos = (Vector2)GetGridDiamondToScreen(i, partitionSizeX);
            m_VectorLines[0].points2[startLength] = pos;
            ++startLength;

            pos = (Vector2)GetGridDiamondToScreen(i, 0);
            m_VectorLines[0].points2[startLength] = pos;
            ++startLength;
        }

        // Continues at index 2*partitionSizeX with the second argument held fixed. The two loops
        // together write exactly (partitionSizeX + partitionSizeY) * 2 points, the array's size.
        for (int i = 0; i < partitionSizeY; i++)
        {
            Vector2 pos = (Vector2)GetGridDiamondToScreen(0, i);
            m_VectorLines[0].points2[startLength] = pos;
            ++startLength;

            pos = (Vector2)GetGridDiamondToScreen(partitionSizeY, i);
            m_VectorLines[0].points2[startLength] = pos;
            ++startLength;
        }

        m_VectorLines[0].layer = RsGameLayer.BuildObject;
        m_VectorLines[0].depth = 1;
        m_VectorLines[0].drawTransform = transform;
        // With an identity matrix, the points are drawn as computed, relative to drawTransform.
        Matrix4x4 mat = Matrix4x4.identity;
        m_VectorLines[0].matrix = mat;
        m_VectorLines[0].Draw();
    }

    private VectorLine GetGridChunk(int x, int y)
    {
        // Uses the same row-major index as MakeGrid and has no bounds check, so coordinates
        // outside numColumns by numRows throw or pick the wrong chunk. It is valid only after
        // Start.
        return m_VectorLines[y * numColumns + x];
    }

    /// <summary>
    /// Splits a tile coordinate into a chunk and a position inside it. With 32 by 32 chunks, x=70
    /// and y=40 give chunk (2,1), local (6,8), and offset 8*32+6 = 262.
    /// </summary>
    private VectorLine FindChunkAndCoordinate(int x, int y, out int offset)
    {
        int i = x / partitionSizeX;
        int j = y / partitionSizeY;

        VectorLine vecLine = m_VectorLines[j * numColumns + i];

        int u = (x - i * partitionSizeX);
        int v = (y - j * partitionSizeY);

        offset = v * partitionSizeX + u;

        return vecLine;
    }

    public void UpdateGridSize()
    {
    }

    private void UpdateAreaColors()
    {
    }

    private void UpdateColors()
    {
        // Do this if playing

        if (Application.isPlaying == false)
            return;

        m_VectorLines[0].SetColor(color);
        m_VectorLines[0].Draw();
    }

    private void UpdateGridWidth()
    {
        // Do this if playing

        if (Application.isPlaying == false)
            return;
    }

    /// <summary>
    /// グリッドマスの左上ワールドポジション
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public Vector3 GetGridDiamondToScreen(int x, int y)
    {
        // A diamond projection: (1,0) maps to (halfX, -halfY) and (0,1) to (halfX, halfY). Raising
        // x moves right and down; raising y moves right and up.
        float halfX = Constants.TILE_SIZE_X * 0.5f;
        float halfY = Constants.TILE_SIZE_Y * 0.5f;
        float screenX = (x + y) * halfX;
        float screenY = (y - x) * halfY;

        return new Vector3(screenX, screenY, 0);
    }
};

public class GridDemo : RsFieldDepthChecker
{
    public tk2dCamera MyCamera;
    public TileCoord startCoord;
    public TileCoord endCoord;
    private UnityEngine.Material lineMat;
    private String MatPath = "Etc/";

    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // 線分マテリアル取得
        this.lineMat = Resources.Load("Etc/LineMat", typeof(Material)) as Material;
        // Runs after base.Awake, using the coordinates set on the component, so the lattice exists
        // as soon as the object wakes.
        MakeGrid(startCoord, endCoord, transform);
    }

    public void MakeGrid(TileCoord startCoord, TileCoord endCoord, Transform parentTransform)
    {
        VectorLine.SetUserCamera(MyCamera.GetComponent<Camera>());

        // Counts are inclusive, so x from 2 to 5 gives 4. The loops below only run upward from
        // start to end, so if a start coordinate is greater than its end, they write nothing for
        // that axis.
        int xCount = (Mathf.Abs(startCoord.x - endCoord.x) + 1);
        int yCount = (Mathf.Abs(startCoord.y - endCoord.y) + 1);
        // Each loop writes two points per coordinate, so when start is at most end on both axes,
        // the loops fill this array exactly.
        Vector2[] lines = new Vector2[(xCount + yCount) * 2];

        VectorLine line = new VectorLine("Line " + xCount + " / " + yCount, lines, null, 0.02f);
        line.vectorObject.transform.parent = parentTransform;
        line.SetColor(Color.red);

        VectorManager.ObjectSetup(gameObject, line, Visibility.Dynamic, Brightness.None, false);
        int startLength = 0;
        for (int i = startCoord.x; i <= endCoord.x; i++)
        {
            Debug.Log("1 : " + i + "/" + startCoord.y);
            // The cast to Vector2 drops the z component of the world position; eRsFieldZValue.Zero
            // is passed for every point.
            Vector2 pos = (Vector2)RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(i, startCoord.y), eRsFieldZValue.Zero);
            line.points2[startLength] = pos;
            ++startLength;
            pos = (Vector2)RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(i, endCoord.y), eRsFieldZValue.Zero);
            line.points2[startLength] = pos;
            ++startLength;
        }

        for (int i = startCoord.y; i <= endCoord.y; i++)
        {
            Debug.Log("2 : " + startCoord.x + "/" + i);
            Vector2 pos = (Vector2)RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(startCoord.x, i), eRsFieldZValue.Zero);
            line.points2[startLength] = pos;
            ++startLength;

            pos = (Vector2)RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(endCoord.x, i), eRsFieldZValue.Zero);
            line.points2[startLength] = pos;
            ++startLength;
        }

        line.layer = RsGameLayer.BuildObject;
        line.depth = 1;
        line.drawTransform = parentTransform;
        Matrix4x4 mat = Matrix4x4.identity;
        line.matrix = mat;
        line.Draw();
    }

    /// <summary>
    /// Overrides the base class's layer kind with EditArea.
    /// </summary>
    public override  eLayerKind GetRoomLayerKind() { return eLayerKind.EditArea; }
}
