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

        public int renderQueue { get; internal set; } = 2000;
        public bool isSupported { get { return true; } }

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

        internal static string IDToName(int id)
        {
            lock (s_PropertyIDs) return id >= 0 && id < s_PropertyNames.Count ? s_PropertyNames[id] : null;
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { s_Globals[nameID] = value; }
        public static void SetGlobalColor(string name, Color value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(string name, float value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[PropertyToID(name)] = value; }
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

        static readonly int s_Color = Shader.PropertyToID("_Color");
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

        public Color color { get { return GetColor(s_Color); } set { SetColor(s_Color, value); } }
        public Texture mainTexture { get { return GetTexture(s_MainTex); } set { SetTexture(s_MainTex, value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new List<string>(value ?? new string[0]); } }
        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

        // A property exists once it has been given a value (the stand-in has no shader source to list them).
        public bool HasProperty(string name) { return m_Props.Has(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return m_Props.Has(nameID); }

        public void SetColor(string name, Color value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { m_Props.Set(nameID, value); }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID)
        {
            object v;
            if (m_Props.Values.TryGetValue(nameID, out v))
            {
                if (v is Color) return (Color)v;
                if (v is Vector4) return (Vector4)v;
            }
            return Color.white;
        }

        public void SetVector(string name, Vector4 value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { m_Props.Set(nameID, value); }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID)
        {
            object v;
            if (m_Props.Values.TryGetValue(nameID, out v))
            {
                if (v is Vector4) return (Vector4)v;
                if (v is Color) return (Color)v;
            }
            return Vector4.zero;
        }

        public void SetFloat(string name, float value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_Props.Set(nameID, value); }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return m_Props.Get<float>(nameID, 0f); }

        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }

        public void SetMatrix(string name, Matrix4x4 value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetMatrix(int nameID, Matrix4x4 value) { m_Props.Set(nameID, value); }
        public Matrix4x4 GetMatrix(string name) { return m_Props.Get<Matrix4x4>(Shader.PropertyToID(name), Matrix4x4.identity); }

        public void SetTexture(string name, Texture value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { m_Props.Set(nameID, value); }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return m_Props.Get<Texture>(nameID, null); }

        public void SetTextureOffset(string name, Vector2 value) { m_Props.Set(Shader.PropertyToID(name + "_ST.offset"), value); }
        public Vector2 GetTextureOffset(string name) { return m_Props.Get<Vector2>(Shader.PropertyToID(name + "_ST.offset"), Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_Props.Set(Shader.PropertyToID(name + "_ST.scale"), value); }
        public Vector2 GetTextureScale(string name) { return m_Props.Get<Vector2>(Shader.PropertyToID(name + "_ST.scale"), Vector2.one); }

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

        public bool isEmpty { get { return m_Props.Values.Count == 0; } }
        public void Clear() { m_Props.Values.Clear(); }

        internal void CopyFrom(MaterialPropertyBlock other) { m_Props = other.m_Props.Copy(); }

        public void SetColor(string name, Color value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { m_Props.Set(nameID, value); }
        public Color GetColor(string name) { return m_Props.Get<Color>(Shader.PropertyToID(name), Color.clear); }
        public Color GetColor(int nameID) { return m_Props.Get<Color>(nameID, Color.clear); }
        public void SetVector(string name, Vector4 value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { m_Props.Set(nameID, value); }
        public Vector4 GetVector(string name) { return m_Props.Get<Vector4>(Shader.PropertyToID(name), Vector4.zero); }
        public Vector4 GetVector(int nameID) { return m_Props.Get<Vector4>(nameID, Vector4.zero); }
        public void SetFloat(string name, float value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_Props.Set(nameID, value); }
        public float GetFloat(string name) { return m_Props.Get<float>(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int nameID) { return m_Props.Get<float>(nameID, 0f); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public void SetMatrix(string name, Matrix4x4 value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetMatrix(int nameID, Matrix4x4 value) { m_Props.Set(nameID, value); }
        public void SetTexture(string name, Texture value) { m_Props.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { m_Props.Set(nameID, value); }
        public Texture GetTexture(string name) { return m_Props.Get<Texture>(Shader.PropertyToID(name), null); }
        public Texture GetTexture(int nameID) { return m_Props.Get<Texture>(nameID, null); }
    }
}
