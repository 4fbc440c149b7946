/*
 * Pairs an asset bundle with a reference count that starts at one.
 */
using UnityEngine;

public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle = null;

	public int m_ReferencedCount = 0;

	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		this.m_AssetBundle = assetBundle;
		this.m_ReferencedCount = 1;
	}
}
