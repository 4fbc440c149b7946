using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One material of a tk2d sprite collection whose material is linked by path and loaded on
/// demand: where it loads from, its load state, the loaded material, and the users drawing with it.
/// </summary>
public class RsTk2dMaterialInfo
{
	public enum eState
	{
		None,
		WaitLoading,
		Loading,
		Complete,
		Failed,
		WaitReLoading,
	}

	public enum eLoadType
	{
		Normal,
		Async,
		Asset,
		Custom,
	}

	public int Index;
	public string MaterialName = string.Empty;
	public string MaterialAssetBundleName = string.Empty;
	public string MaterialResourcesPath = string.Empty;

	public eState CurrentStatus = eState.None;
	public eLoadType LoadType = eLoadType.Normal;
	public Material LoadedMaterial;

	private readonly List<ITk2dMaterialUser> mUsers = new List<ITk2dMaterialUser>();
	private float mUserZeroTime;

	public int UserCount { get { return mUsers.Count; } }

	/// <summary>
	/// Seconds since the last user left; 0 while someone still uses the material.
	/// </summary>
	public float UserZeroElapsedSeconds
	{
		get { return mUsers.Count > 0 ? 0f : Time.realtimeSinceStartup - mUserZeroTime; }
	}

	public void AddUser( ITk2dMaterialUser user )
	{
		if ( user != null && mUsers.Contains( user ) == false )
		{
			mUsers.Add( user );
		}
	}

	public void RemoveUser( ITk2dMaterialUser user )
	{
		if ( mUsers.Remove( user ) && mUsers.Count == 0 )
		{
			mUserZeroTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Tells every user that the material of this collection has been loaded.
	/// </summary>
	public void OnMaterialLoaded( tk2dSpriteCollectionData collection )
	{
		ITk2dMaterialUser[] users = mUsers.ToArray();
		for ( int i = 0; i < users.Length; i++ )
		{
			users[i].OnMaterialLoaded( collection, this );
		}
	}

	/// <summary>
	/// Drops the loaded material. A material made here (not an asset) is destroyed; an asset
	/// material only when allowDestroyAssetMaterial is set.
	/// </summary>
	public void DestoryInfo( bool unloadAllLoadedObjects, bool allowDestroyAssetMaterial )
	{
		if ( LoadedMaterial != null )
		{
			if ( LoadType == eLoadType.Custom )
			{
				Object.Destroy( LoadedMaterial );
			}
			else if ( allowDestroyAssetMaterial || unloadAllLoadedObjects )
			{
				Object.DestroyImmediate( LoadedMaterial, true );
			}
		}
		LoadedMaterial = null;
	}
}
