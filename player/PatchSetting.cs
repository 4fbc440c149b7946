// The --patch option: the build info (RsLoadAsset's, from Prefabs/RsBuildInfo) takes the load type that
// patches from the CDN (Ftp_Bundle) before the first scene. The game is found by name, as in ServerSetting.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;

namespace GamePlayer
{
	public static class PatchSetting
	{
		public static void Apply()
		{
			Type loader = TypeFinder.Find("RsLoadAsset"), loadType = TypeFinder.Find("eAssetBuldleLoadType");
			object instance = loader == null ? null : loader.GetProperty("Instance").GetValue(null);
			object info = instance == null ? null : loader.GetProperty("buildinfo").GetValue(instance);
			if (info == null || loadType == null)
			{
				Debug.LogWarning("player: the build info (RsLoadAsset.buildinfo) is not in the build; --patch not applied");
				return;
			}
			info.GetType().GetField("CurrentAssetBundleLoadType").SetValue(info, Enum.Parse(loadType, "Ftp_Bundle"));
			if (!Application.isMobilePlatform)
				Debug.LogWarning("player: --patch: the game's CDN address is per mobile platform; set UNITY_PLATFORM=Android");
		}
	}
}
