// Stand-in for the Unity engine (UnityEngine.Mesh): vertex streams, sub-mesh index lists and bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_UV = new Vector2[0];
        Color32[] m_Colors = new Color32[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        Bounds m_Bounds;

        public Mesh() { }

        // A copy made by Instantiate gets its own sub-mesh list (the vertex arrays are never changed in place).
        internal override void AfterClone() { m_SubMeshes = new List<int[]>(m_SubMeshes); }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        // Setting the vertices recomputes the bounds, as Unity does.
        public Vector3[] vertices
        {
            get { return Copy(m_Vertices); }
            set { m_Vertices = Copy(value); RecalculateBounds(); }
        }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Color32[] colors32 { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }

        // All sub-meshes' triangles joined; setting them makes one sub-mesh.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in m_SubMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set
            {
                if (!CheckIndices(value)) return;
                m_SubMeshes = new List<int[]> { Copy(value) };
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                int n = Math.Max(0, value);
                while (m_SubMeshes.Count < n) m_SubMeshes.Add(new int[0]);
                while (m_SubMeshes.Count > n) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
            }
        }

        // Unity logs bad indices and leaves the mesh as it was.
        bool CheckIndices(int[] indices)
        {
            if (indices == null) return true;
            foreach (int i in indices)
                if (i < 0 || i >= m_Vertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + indices.Length + ", VertexCount: " + m_Vertices.Length);
                    return false;
                }
            return true;
        }

        public void SetTriangles(int[] triangles, int submesh) { SetTriangles(triangles, submesh, true); }
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count) { Debug.LogError("Failed setting triangles. Submesh index is out of bounds."); return; }
            if (!CheckIndices(triangles)) return;
            m_SubMeshes[submesh] = Copy(triangles);
            if (calculateBounds) RecalculateBounds();
        }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            for (int i = 1; i < m_Vertices.Length; i++) { min = Vector3.Min(min, m_Vertices[i]); max = Vector3.Max(max, m_Vertices[i]); }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            m_Bounds = b;
        }

        /// <summary>
        /// An empty body here; in Unity it only marks the mesh's buffers as changing often and does
        /// not alter its data.
        /// </summary>
        public void MarkDynamic() { }

        public void Clear() { Clear(true); }
        /// <summary>
        /// keepVertexLayout is ignored here; every stream is emptied, while Unity uses the flag to
        /// decide whether to keep the vertex attribute layout.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_UV = new Vector2[0];
            m_Colors = new Color32[0];
            for (int i = 0; i < m_SubMeshes.Count; i++) m_SubMeshes[i] = new int[0];
            m_Bounds = new Bounds();
        }
    }
}
