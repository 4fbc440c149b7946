using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 빌드 정보 (Prefabs/RsBuildInfo) - 에셋 로드 방식과 번들별 Resources 경로
/// </summary>
public class BuildInfo : MonoBehaviour
{
	[System.Serializable]
	public class BundlePathInfo
	{
		public string BundleName;
		public string Path;
	}

	/// <summary>
	/// 이 빌드의 에셋 로드 방식
	/// </summary>
	public eAssetBuldleLoadType CurrentAssetBundleLoadType = eAssetBuldleLoadType.Resources_Prefab;

	/// <summary>
	/// 번들 이름별 Resources 폴더 (Resources_Prefab 에서 사용)
	/// </summary>
	public List<BundlePathInfo> BundlePaths = new List<BundlePathInfo>();

	private bool mIsBundleLoad;

	/// <summary>
	/// 에셋번들로부터 로드하는지 여부 - Resources_Prefab 빌드는 번들이 없으므로 항상 false
	/// </summary>
	public bool IsBundleLoad
	{
		get { return mIsBundleLoad && CurrentAssetBundleLoadType != eAssetBuldleLoadType.Resources_Prefab; }
		set { mIsBundleLoad = value; }
	}

	/// <summary>
	/// 번들 이름에 해당하는 Resources 경로, 없으면 null
	/// </summary>
	public string GetBundlePath(string bundleName)
	{
		for (int i = 0; i < BundlePaths.Count; ++i)
		{
			if (BundlePaths[i] != null && BundlePaths[i].BundleName == bundleName)
				return BundlePaths[i].Path;
		}
		return null;
	}
}
