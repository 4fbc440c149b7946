// The server address setting: handed to the game's server SDK (its configuration's session, infodesk and open-API
// addresses) before the first scene. The SDK is found by name so the player builds whatever the game's build holds.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;

namespace GamePlayer
{
	public static class ServerSetting
	{
		public const int DefaultPort = 9100;

		public static void Apply(Settings s)
		{
			string host = s.Server + ":" + (s.Port > 0 ? s.Port : DefaultPort);
			Type core = TypeFinder.Find("Valrinor.Internal.NZCore");
			object instance = core == null ? null : Member(core, null, "instance");
			object config = instance == null ? null : Member(core, instance, "configuration");
			if (config == null)
			{
				Debug.LogWarning("player: the server SDK (Valrinor.Internal.NZCore) is not in the build; server setting " + host + " not applied");
				return;
			}
			Set(config, "sessionUrl", "ws://" + host + "/session");
			Set(config, "infodeskUrl", "http://" + host + "/infodesk");
			Set(config, "openApiUrl", "http://" + host + "/openapi");
		}

		static object Member(Type t, object target, string name)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			PropertyInfo p = t.GetProperty(name, flags);
			if (p != null)
				return p.GetValue(target);
			FieldInfo f = t.GetField(name, flags);
			return f == null ? null : f.GetValue(target);
		}

		static void Set(object config, string name, string value)
		{
			PropertyInfo p = config.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p == null || !p.CanWrite)
			{
				Debug.LogWarning("player: " + config.GetType().Name + "." + name + " not found");
				return;
			}
			p.SetValue(config, value);
		}
	}
}
