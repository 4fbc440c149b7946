/*
 * Records a tk2d sprite collection and its material info while an async load is pending. Both are
 * held through weak references, so this record does not keep them alive. An asset bundle name is
 * derived from the material name.
 */
using System;
using UnityEngine;

public class RsTk2dMaterialAsyncLoadWaitInfo
{
	protected WeakReference mWeakCollection;
	protected WeakReference mWeakMaterialInfo;

	public string AssetbundleName = string.Empty;

	public RsTk2dMaterialAsyncLoadWaitInfo(tk2dSpriteCollectionData col, RsTk2dMaterialInfo info)
	{
		Collection		= col;
		MaterialInfo	= info;

		if (col != null && info != null)
		{
			// Example: material name "Hero Material" is lowered to "raw_hero material", and the
			// replace then gives "raw_hero".
			AssetbundleName = string.Format("raw_{0}", info.MaterialName.ToLower());
			AssetbundleName = AssetbundleName.Replace(" material", string.Empty);
		}
	}

	public tk2dSpriteCollectionData Collection
	{
		get
		{
			// Returns null when the value was never set or has since been garbage collected.
			if (mWeakCollection != null && mWeakCollection.Target != null)
				return mWeakCollection.Target as tk2dSpriteCollectionData;

			return null;
		}
		set
		{
			if (value != null)
			{
				// A new weak reference is made only when none exists or it points elsewhere.
				// Assigning null drops the reference.
				if (mWeakCollection == null || Collection != value)
				{
					mWeakCollection	= new WeakReference(value);
				}
				else
				{
					var col = mWeakCollection.Target as tk2dSpriteCollectionData;
					if (col != value)
					{
						mWeakCollection = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakCollection	= null;
			}
		}
	}

	public RsTk2dMaterialInfo MaterialInfo
	{
		get
		{
			if (mWeakMaterialInfo != null && mWeakMaterialInfo.Target != null)
				return mWeakMaterialInfo.Target as RsTk2dMaterialInfo;

			return null;
		}
		set
		{
			if (value != null)
			{
				if (mWeakMaterialInfo == null || MaterialInfo != value)
				{
					mWeakMaterialInfo	= new WeakReference(value);
				}
				else
				{
					var info = mWeakMaterialInfo.Target as RsTk2dMaterialInfo;
					if (info != value)
					{
						mWeakMaterialInfo = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakMaterialInfo	= null;
			}
		}
	}
}
