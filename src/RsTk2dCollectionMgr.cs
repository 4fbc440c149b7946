/*
 * Holds a static, name-keyed registry of tk2d sprite collections, recorded only in play mode.
 * DestroyAllCommonMesh can then call DestroyCommonMesh on each collection that is still alive.
 * Weak references let the registered collections be collected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RsTk2dCollectionMgr
{
    /// <summary>
    /// Keyed by collection.name, so collections that share a name compete for one slot.
    /// </summary>
    public static Dictionary<string, WeakReference> RegisterDic = new Dictionary<string, WeakReference>();

	public static void Register(tk2dSpriteCollectionData collection)
	{		
		if (collection == null || !Application.isPlaying)
		    return;

        WeakReference dataReference = null;
        if (RegisterDic.TryGetValue(collection.name, out dataReference))
        {
            tk2dSpriteCollectionData target_data = dataReference.Target as tk2dSpriteCollectionData;
            // A still-live collection keeps the slot and the newcomer is ignored. A dead entry is
            // replaced.
            if (target_data != null)
            {
                return;
            }
        }

        RegisterDic[collection.name] = new WeakReference(collection);
	}

    public static void UnRegister(tk2dSpriteCollectionData collection)
    {
        if (collection == null || !Application.isPlaying)
        {
            return;
        }

        WeakReference dataReference = null;
        if (RegisterDic.TryGetValue(collection.name, out dataReference))
        {
            tk2dSpriteCollectionData target_data = dataReference.Target as tk2dSpriteCollectionData;

            // Removes the entry only if it refers to this exact object, so a same-named collection
            // that never got the slot cannot evict the registered one.
            if (target_data == collection)
            {
                RegisterDic.Remove(collection.name);
            }
        }
    }

    public static void UnRegisterAll()
    {
        RegisterDic.Clear();
    }

	public static void DestroyAllCommonMesh()
	{
        if (RegisterDic.Count > 0)
        {
            IDictionaryEnumerator enumerator = RegisterDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                WeakReference dataReference = enumerator.Value as WeakReference;

                if (dataReference != null)
                {
                    tk2dSpriteCollectionData data = dataReference.Target as tk2dSpriteCollectionData;

                    // Entries whose targets were collected are skipped, but they stay in the
                    // dictionary.
                    if (data != null)
                    {
                        data.DestroyCommonMesh();
                    }
                }
            }
        }
	}
}
