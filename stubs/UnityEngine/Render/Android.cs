// Stand-in for the Unity engine (UnityEngine AndroidJavaObject, AndroidJavaClass): there is no Java VM here.
// The few device queries the game makes are answered from this machine (the device id: a random
// 64-bit hex id made once and kept in the data folder, as Android keeps ANDROID_ID; the locale from
// the current culture). A plugin stand-in may answer for one Java class (RegisterStandIn). Every other call is logged and answers the default of its type; a call that
// returns a Java object answers an empty handle, so chained calls keep answering instead of failing.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Debug.Log("[Java] no Java VM: new " + className);
        }

        internal AndroidJavaObject(string className, bool quiet) { m_ClassName = className; }

        static readonly object s_IdGate = new object();

        static string DeviceId()
        {
            lock (s_IdGate)
            {
                string path = Path.Combine(Application.persistentDataPath, "android_id");
                if (File.Exists(path))
                {
                    string kept = File.ReadAllText(path).Trim();
                    if (kept.Length > 0) return kept;
                }
                byte[] b = new byte[8];
                RandomNumberGenerator.Fill(b);
                string id = BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, id);
                return id;
            }
        }

        static string Country()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            if (c.Equals(CultureInfo.InvariantCulture) || c.IsNeutralCulture) return null;
            try { return new RegionInfo(c.Name).TwoLetterISORegionName; } catch (ArgumentException) { return null; }
        }

        static string Language()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return c.Equals(CultureInfo.InvariantCulture) ? null : c.TwoLetterISOLanguageName;
        }

        // The device queries answered from this machine; null when the call is not one of them.
        static object FromMachine(string what, object[] args)
        {
            switch (what)
            {
                case "android.provider.Settings$Secure.getString":
                    return args != null && args.Length > 1 && "android_id".Equals(args[1]) ? DeviceId() : null;
                case "java.util.Locale.getDefault":
                    return new AndroidJavaObject("java.util.Locale", true);
                case "java.util.Locale.getCountry":
                    return Country();
                case "java.util.Locale.getLanguage":
                    return Language();
            }
            return null;
        }

        static T Answer<T>(string what, object[] args)
        {
            object known = FromMachine(what, args);
            if (known is T) return (T)known;
            return Answer<T>(what);
        }

        static T Answer<T>(string what)
        {
            Debug.Log("[Java] no Java VM: " + what + " -> default");
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what, true);
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(what, true);
            return default(T);
        }

        // Java classes that a plugin stand-in answers for (the plugin's native side): class name -> handler(member, args).
        static readonly System.Collections.Generic.Dictionary<string, Func<string, object[], object>> s_StandIns =
            new System.Collections.Generic.Dictionary<string, Func<string, object[], object>>();

        // A plugin stand-in answers every Call/CallStatic/Get/GetStatic on className from now on.
        public static void RegisterStandIn(string className, Func<string, object[], object> handler)
        {
            lock (s_StandIns) { s_StandIns[className] = handler; }
        }

        T Invoke<T>(string member, object[] args, bool withArgs)
        {
            Func<string, object[], object> handler;
            lock (s_StandIns) { s_StandIns.TryGetValue(m_ClassName, out handler); }
            if (handler != null)
            {
                object r = handler(member, args ?? new object[0]);
                return r is T ? (T)r : default(T);
            }
            return withArgs ? Answer<T>(m_ClassName + "." + member, args) : Answer<T>(m_ClassName + "." + member);
        }

        public void Call(string methodName, params object[] args) { Invoke<object>(methodName, args, false); }
        public T Call<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args, true); }
        public void CallStatic(string methodName, params object[] args) { Invoke<object>(methodName, args, false); }
        public T CallStatic<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args, true); }
        public T Get<T>(string fieldName) { return Invoke<T>(fieldName, null, false); }
        public T GetStatic<T>(string fieldName) { return Invoke<T>(fieldName, null, false); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
            Debug.Log("[Java] no Java VM: class " + className);
        }

        internal AndroidJavaClass(string className, bool quiet) : base(className, true) { }
    }
}
