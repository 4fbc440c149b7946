using UnityEngine;
using System;

/// <summary>
/// Reference-counted material record; the counts and the zero time let owners unload materials left
/// unused for a while.
/// </summary>
[Serializable]
public class RsUIAtlasMaterialInfo
{
	/// <summary>
	/// The Owner's internal load type.
	/// </summary>
	[NonSerialized]
	public eLoadType LoadType;

	[NonSerialized]
	public Material LoadedMaterial;
	private int m_UserCount;
	
	/// <summary>
	/// Behavior option switch.
	/// </summary>
	public eDestroyType MaterialDestroyType;
	
	public string ShaderName;

	/// <summary>
	/// Material.
	/// </summary>
	public string MaterialResourcesPath = string.Empty;
	public string MaterialAssetBundleName = string.Empty;
	
	/// <summary>
	/// Destroy option.
	/// </summary>
	public enum eDestroyType
	{		
		NoUse,				//It's not use. Dispose have to call and release automatically.
		DontDestroy,		//Don't need Destroy.
		AutoDestroy,		//When all user disconnect then call Resoruce.UnloadAsset for Material.
	}

	public enum eLoadType
	{
		Resources,
		AssetBundle,
	}

	/// <summary>
	/// Starts at creation, so a fresh record with no users already counts as idle.
	/// </summary>
	private DateTime UserZeroTime = DateTime.UtcNow;
	
	public bool IsUserZero { get { return UserCount <= 0 ? true : false; } }
	public int UserCount { get { return m_UserCount; } }
	public float UserZeroElapsedSeconds { get { return (float)(DateTime.UtcNow - UserZeroTime).TotalSeconds; } }
	
	/// <summary>
	/// Add Reference Count and '._Use' condition changed.
	/// </summary>
	public void Register()
	{
		// Each Register needs one matching UnRegister.
		m_UserCount++;
	}
	
	/// <summary>
	/// Minus Reference Count and '._Use' condition changed.
	/// </summary>
	public void UnRegister()
	{
		// Never goes below zero; the idle clock restarts only when the last user leaves.
		if (UserCount > 0)
		{
			m_UserCount--;
			if (UserCount <= 0)
			{
				UserZeroTime = DateTime.UtcNow;
			}
		}
	}

	/// <summary>
	/// It must called after UnloadAsset. Because of material has referenced texture.
	/// </summary>
	public void UnloadAsset()
	{
		if (LoadedMaterial != null)
		{
			Resources.UnloadAsset(LoadedMaterial);
		}
	}

	public void DestoryInfo()
	{
		if (LoadedMaterial != null)
		{
			// Textures are released before the material while it still holds references to them.
			if (LoadType == eLoadType.Resources)
			{
				//Unload textures in the material first or bundle memory is kept and error occured.
				if (LoadedMaterial.HasProperty(RsUtil.PropertyID_MainTex))
				{
					Texture myMainTexture = LoadedMaterial.GetTexture(RsUtil.PropertyID_MainTex);
					Resources.UnloadAsset(myMainTexture);
					myMainTexture = null;
				}
				
				//Unload textures in the material first or bundle memory is kept and error occured.
				if (LoadedMaterial.HasProperty(RsUtil.PropertyID_MaskTex))
				{
					Texture myMainTexture = LoadedMaterial.GetTexture(RsUtil.PropertyID_MaskTex);
					Resources.UnloadAsset(myMainTexture);
					myMainTexture = null;
				}

				UnityEngine.Object.Destroy(LoadedMaterial);
				LoadedMaterial = null;
			}
			else if (LoadType == eLoadType.AssetBundle)
			{
				//Unload textures in the material first or bundle memory is kept and error occured.
				if (LoadedMaterial.HasProperty(RsUtil.PropertyID_MainTex))
				{
					Texture myMainTexture = LoadedMaterial.GetTexture(RsUtil.PropertyID_MainTex);
					RsUtil.DestroyTexture(ref myMainTexture, true);
					myMainTexture = null;
				}

				//Unload textures in the material first or bundle memory is kept and error occured.
				if (LoadedMaterial.HasProperty(RsUtil.PropertyID_MaskTex))
				{
					Texture myMainTexture = LoadedMaterial.GetTexture(RsUtil.PropertyID_MaskTex);
					RsUtil.DestroyTexture(ref myMainTexture, true);
					myMainTexture = null;
				}
				
				// The field is cleared so the record is not released twice.
				RsUtil.DestroyMaterial(ref LoadedMaterial, false, true);
				LoadedMaterial = null;
			}
		}
	}

}
