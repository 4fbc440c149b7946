// Stand-in for the Unity engine (UnityEngine Renderer, MeshRenderer, MeshFilter, SpriteRenderer, LineRenderer):
// renderers keep their materials, sorting and property block; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_SharedMaterials = new Material[0];
        MaterialPropertyBlock m_Block;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set
            {
                if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[1];
                else m_SharedMaterials = (Material[])m_SharedMaterials.Clone();
                m_SharedMaterials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set { m_SharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Reading material(s) gives this renderer its own copies, as Unity does, once.
        HashSet<Material> m_Owned = new HashSet<Material>();

        // A copied renderer shares the materials but owns none of them: reading material makes its own copy.
        internal override void AfterClone()
        {
            m_Owned = new HashSet<Material>();
            m_SharedMaterials = (Material[])m_SharedMaterials.Clone();
        }

        Material Own(int i)
        {
            Material m = m_SharedMaterials[i];
            if (m == null || m_Owned.Contains(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            m_SharedMaterials[i] = copy;
            m_Owned.Add(copy);
            return copy;
        }

        public Material material
        {
            get { return m_SharedMaterials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; if (value != null) m_Owned.Add(value); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_SharedMaterials.Length; i++) Own(i);
                return (Material[])m_SharedMaterials.Clone();
            }
            set
            {
                sharedMaterials = value;
                if (value != null) foreach (Material m in value) if (m != null) m_Owned.Add(m);
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { m_Block = null; return; }
            m_Block = new MaterialPropertyBlock();
            m_Block.CopyFrom(properties);
        }

        // The local bounds of what this renderer shows.
        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        // World-space box around the local bounds.
        public Bounds bounds { get { return LocalBounds().ToWorld(transform); } }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            Mesh m = f != null ? f.sharedMesh : null;
            return m != null ? m.bounds : base.LocalBounds();
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        // Unity hands a filter its own copy of a shared mesh on first read; the stand-in keeps one mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds()
        {
            return sprite != null ? sprite.bounds : base.LocalBounds();
        }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        internal override Bounds LocalBounds()
        {
            if (m_Positions.Length == 0) return base.LocalBounds();
            Bounds b = new Bounds(m_Positions[0], Vector3.zero);
            foreach (Vector3 p in m_Positions) b.Encapsulate(p);
            return b;
        }
    }
}
