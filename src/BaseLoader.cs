using System.Collections;
using UnityEngine;

/// <summary>
/// 에셋 로더의 기본 클래스 (RsLoadAsset) - 에셋번들 관리자를 초기화하고 매니페스트를 기다린다
/// </summary>
public class BaseLoader : MonoBehaviour
{
	/// <summary>
	/// 매니페스트 에셋번들 이름 (번들 빌드 폴더 이름)
	/// </summary>
	public string ManifestAssetBundleName = "AssetBundles";

	protected IEnumerator Initialize()
	{
		DontDestroyOnLoad(gameObject);
		RsAssetBundlesMgr.BaseDownloadingURL = RsUtil.pathForDocuments();

		AssetBundleLoadManifestOperation request = RsAssetBundlesMgr.Initialize(ManifestAssetBundleName);
		if (request != null)
		{
			yield return request;
		}
	}
}
