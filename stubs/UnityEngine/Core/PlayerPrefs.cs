// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): small saved settings, kept in <data folder>/playerprefs.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public static class PlayerPrefs
	{
		// value kinds as the engine keeps them: int, float, string
		static Dictionary<string, object> s_Values;
		static readonly object s_Lock = new object();

		static string FilePath { get { return Path.Combine(Application.DataRoot, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
					s_Values = Read();
				return s_Values;
			}
		}

		static Dictionary<string, object> Read()
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			try
			{
				if (!File.Exists(FilePath))
					return d;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						string kind = p.Value.GetProperty("t").GetString();
						JsonElement v = p.Value.GetProperty("v");
						if (kind == "i") d[p.Name] = v.GetInt32();
						else if (kind == "f") d[p.Name] = v.GetSingle();
						else d[p.Name] = v.GetString();
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
			}
			return d;
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				Directory.CreateDirectory(Application.DataRoot);
				using (MemoryStream ms = new MemoryStream())
				{
					using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
					{
						w.WriteStartObject();
						foreach (KeyValuePair<string, object> kv in Values)
						{
							w.WriteStartObject(kv.Key);
							if (kv.Value is int i) { w.WriteString("t", "i"); w.WriteNumber("v", i); }
							else if (kv.Value is float f) { w.WriteString("t", "f"); w.WriteNumber("v", f); }
							else { w.WriteString("t", "s"); w.WriteString("v", (string)kv.Value); }
							w.WriteEndObject();
						}
						w.WriteEndObject();
					}
					string tmp = FilePath + ".tmp";
					File.WriteAllBytes(tmp, ms.ToArray());
					File.Move(tmp, FilePath, true);
				}
			}
		}

		static void Set(string key, object value)
		{
			lock (s_Lock)
				Values[key] = value;
			// Every SetInt, SetFloat, SetString, DeleteKey and DeleteAll writes the whole file at
			// once in this stub, unlike Unity, which writes preferences to disk only on Save or
			// when the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			lock (s_Lock)
				return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			lock (s_Lock)
				return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			lock (s_Lock)
				return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			lock (s_Lock)
				return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
				Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
				Values.Clear();
			Save();
		}

		// the data folder changed (tests): read the file anew
		internal static void Reload()
		{
			lock (s_Lock)
				s_Values = null;
		}
	}
}
