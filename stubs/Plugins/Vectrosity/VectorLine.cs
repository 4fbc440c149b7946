// Stand-in for Vectrosity (lines drawn from point lists): a VectorLine keeps its points, colours,
// width, layer, sorting and transform on its own GameObject; Draw computes nothing on screen, as
// nothing is drawn here.
using System;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }

    public enum Visibility
    {
        Dynamic,
        Static,
        Always,
        None
    }

    public enum Brightness
    {
        Fog,
        None
    }

    public class VectorLine
    {
        public static bool useMeshLines;
        private static Camera userCamera;
        public Vector2[] points2;
        public Color[] colors;
        public float lineWidth;
        public LineType lineType;
        public GameObject vectorObject;
        public int depth;
        public Transform drawTransform;
        public Matrix4x4 matrix = Matrix4x4.identity;
        public string sortingLayerName;
        public int sortingOrder;
        private int drawCount;

        public VectorLine(string name, Vector2[] points, Color[] colors, float width)
            : this(name, points, colors, null, width, LineType.Discrete)
        {
        }

        public VectorLine(string name, Vector2[] points, Color[] colors, Material material, float width, LineType lineType)
        {
            this.points2 = points;
            this.colors = colors;
            this.lineWidth = width;
            this.lineType = lineType;
            vectorObject = new GameObject(name);
            if (userCamera != null) vectorObject.transform.parent = userCamera.transform;
        }

        public int layer
        {
            get { return vectorObject.layer; }
            set { vectorObject.layer = value; }
        }

        /// Number of segments: point pairs for discrete lines, point count less one for continuous.
        private int SegmentCount
        {
            get
            {
                if (points2 == null) return 0;
                return lineType == LineType.Discrete ? points2.Length / 2 : Math.Max(0, points2.Length - 1);
            }
        }

        public void SetColor(Color color)
        {
            colors = new Color[SegmentCount];
            for (int i = 0; i < colors.Length; i++) colors[i] = color;
        }

        public void SetColors(Color[] lineColors)
        {
            colors = (Color[])lineColors.Clone();
        }

        public void Draw()
        {
            drawCount++;
        }

        public static void SetUserCamera(Camera camera)
        {
            userCamera = camera;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            if (line.vectorObject != null) UnityEngine.Object.Destroy(line.vectorObject);
            line = null;
        }
    }

    public static class VectorManager
    {
        /// Ties the line to the object's transform (unless the line already has one to draw with);
        /// Visibility.None releases the tie.
        public static void ObjectSetup(GameObject go, VectorLine line, Visibility visibility, Brightness brightness, bool makeBounds)
        {
            if (line == null || line.vectorObject == null || go == null) return;
            if (visibility == Visibility.None)
            {
                line.drawTransform = null;
                return;
            }
            if (line.drawTransform == null) line.drawTransform = go.transform;
        }

        public static void ObjectSetup(GameObject go, VectorLine line, Visibility visibility, Brightness brightness)
        {
            ObjectSetup(go, line, visibility, brightness, true);
        }
    }
}
