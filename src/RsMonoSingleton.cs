/*
 * Base component for singletons that carry AutoRemove flags. ExecuteAutoRemove looks up instances
 * with FindObjectsOfType, which skips inactive objects, and uses DestroyImmediate on the whole
 * GameObject of each instance whose flags contain the requested ones.
 */
using UnityEngine;
using System;

public class RsMonoSingleton : MonoBehaviour
{
    [Flags]
    public enum AutoRemove
    {
        None = 0,
        InitEditor = 1 << 0,
        ScriptReload = 1 << 1,
        EditorToPlay = 1 << 2,
        PlayToEditor = 1 << 3
    }

#pragma warning disable 0414
    [NonSerialized, HideInInspector]
    public AutoRemove mAutoRemoveType;
#pragma warning restore 0414

    public virtual bool Init()
    {
        return false;
    }

    public bool IsAutoRemove(AutoRemove removeType)
    {
        // Every requested bit must be set: flags 3 queried with ScriptReload (2) give 3&2=2, true.
        // Querying None always matches, so it destroys every instance.
        if ((mAutoRemoveType & removeType) == removeType)
        {
            return true;
        }
        return false;
    }

    public static void ExecuteAutoRemove(AutoRemove removeType)
    {
        RsMonoSingleton[] mono_singletons = RsMonoSingleton.FindObjectsOfType<RsMonoSingleton>();
        for (int _n = 0; _n < mono_singletons.Length; ++_n)
        {
            if (mono_singletons[_n].IsAutoRemove(removeType))
            {
                UnityEngine.Object.DestroyImmediate(mono_singletons[_n].gameObject);
            }
        }
    }

    public static void ExecuteAutoRemove<T>(AutoRemove removeType) where T : RsMonoSingleton
    {
        RsMonoSingleton[] mono_singletons = RsMonoSingleton.FindObjectsOfType<RsMonoSingleton>();
        for (int _n = 0; _n < mono_singletons.Length; ++_n)
        {
            // Matches T and any type derived from it.
            if (typeof(T).IsAssignableFrom(mono_singletons[_n].GetType()))
            {
                if (mono_singletons[_n].IsAutoRemove(removeType))
                {
                    UnityEngine.Object.DestroyImmediate(mono_singletons[_n].gameObject);
                }
            }
        }
    }
}
