// Stand-in for the load operations of Unity's AssetBundleManager sample, which this project's
// RsAssetBundlesMgr (its renamed manager) drives: an operation is updated every frame until its
// bundle is loaded and the asset load from it has been started. It stays in src/ because it reads
// the bundles through RsAssetBundlesMgr.
using System;
using UnityEngine;

public abstract class AssetBundleLoadOperation
{
	/// <summary>
	/// Called once a frame; returns false when the operation no longer needs updating.
	/// </summary>
	public abstract bool Update();
}

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
}

public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
	protected string m_AssetBundleName;
	protected string m_AssetName;
	protected string m_DownloadingError;
	protected Type m_Type;
	protected AssetBundleRequest m_Request = null;

	public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
	{
		m_AssetBundleName = bundleName;
		m_AssetName = assetName;
		m_Type = type;
	}

	/// <summary>
	/// Waits for the bundle (and its dependencies), then starts loading the asset from it. A
	/// download error ends the operation with no request.
	/// </summary>
	public override bool Update()
	{
		if (m_Request != null)
			return false;

		LoadedAssetBundle bundle = RsAssetBundlesMgr.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
		if (bundle != null)
		{
			m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
			return false;
		}
		return m_DownloadingError == null;
	}
}

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
	public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type)
		: base(bundleName, assetName, type)
	{
	}
}
