// Stand-in for the Unity engine (UnityEngine Shader, Material, MaterialPropertyBlock): shaders are names,
// materials and property blocks keep their property values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_PropertyIDs = new Dictionary<string, int>();
        static readonly List<string> s_PropertyNames = new List<string>();
        static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

        Shader(string shaderName) { name = shaderName; }

        /// <summary>
        /// Every shader here reports 2000 unless it is set internally, whereas Unity takes a
        /// shader's queue from its Queue tag.
        /// </summary>
        public int renderQueue { get; internal set; } = 2000;

        // Every shader name resolves: the shaders are built into the player, and this one draws nothing.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Shaders)
            {
                Shader s;
                if (!s_Shaders.TryGetValue(name, out s))
                {
                    s = new Shader(name);
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (s_PropertyIDs)
            {
                int id;
                if (!s_PropertyIDs.TryGetValue(name, out id))
                {
                    id = s_PropertyNames.Count;
                    s_PropertyNames.Add(name);
                    s_PropertyIDs[name] = id;
                }
                return id;
            }
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[PropertyToID(name)] = value; }
    }

    // The property values of a material or a property block, keyed by property id.
    internal sealed class PropertyTable
    {
        internal Dictionary<int, object> Values = new Dictionary<int, object>();

        internal PropertyTable Copy()
        {
            PropertyTable t = new PropertyTable();
            t.Values = new Dictionary<int, object>(Values);
            return t;
        }

        internal void Set(int id, object value) { Values[id] = value; }
        internal T Get<T>(int id, T fallback)
        {
            object v;
            if (Values.TryGetValue(id, out v) && v is T) return (T)v;
            return fallback;
        }
        internal bool Has(int id) { return Values.ContainsKey(id); }
    }

    public class Material : Object
    {
        internal PropertyTable m_Props = new PropertyTable();
        Shader m_Shader;
        int m_RenderQueue = -1;
        List<string> m_Keywords = new List<string>();
        static readonly int s_MainTex = Shader.PropertyToID("_MainTex");

        // For the asset loader's blank placeholder.
        internal Material() { }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Props = source.m_Props.Copy();
            m_RenderQueue = source.m_RenderQueue;
            m_Keywords = new List<string>(source.m_Keywords);
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        // A copy made by Instantiate gets its own property values.
        internal override void AfterClone()
        {
            m_Props = m_Props.Copy();
            m_Keywords = new List<string>(m_Keywords);
        }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }
        public Texture mainTexture { get { return GetTexture(s_MainTex); } set { SetTexture(s_MainTex, value); } }

        public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new List<string>(value ?? new string[0]); } }
        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        /// <summary>
        /// True only once a value has been set on this material. Unity instead answers whether the
        /// material's shader declares the property, whether or not a value was ever set.
        /// </summary>
        public bool HasProperty(int nameID) { return m_Props.Has(nameID); }
        public void SetVector(int nameID, Vector4 value) { m_Props.Set(nameID, value); }
        public void SetFloat(int nameID, float value) { m_Props.Set(nameID, value); }

        public void SetTexture(string name, Texture value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { m_Props.Set(nameID, value); }
        public Texture GetTexture(int nameID) { return m_Props.Get<Texture>(nameID, null); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            m_Props = mat.m_Props.Copy();
            m_Keywords = new List<string>(mat.m_Keywords);
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal PropertyTable m_Props = new PropertyTable();

        internal void CopyFrom(MaterialPropertyBlock other) { m_Props = other.m_Props.Copy(); }
        public void SetVector(int nameID, Vector4 value) { m_Props.Set(nameID, value); }
    }
}
