/*
 * Keeps a static registry of enabled target-position markers grouped by kind: OnEnable adds each
 * component under its instance ID, OnDisable or OnDestroy removes it, and GetTargetPosList returns
 * the current set for one kind.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RsTargetPos : MonoBehaviour
{
    public enum eKind : int
    {
        None = 0,
        FarmingResultObject_Goal
    }
    public eKind MyKind;
    /// <summary>
    /// The outer key is the kind and the inner key is the Unity instance ID, so enabling the same
    /// component again overwrites its entry instead of adding a second one.
    /// </summary>
    protected static Dictionary<eKind, Dictionary<int, RsTargetPos>> RegistryDic = new Dictionary<eKind, Dictionary<int, RsTargetPos>>();
    public static List<RsTargetPos> msEmptyList = new List<RsTargetPos>();

    void OnEnable()
    {
        Dictionary<int, RsTargetPos> tOut = null;
        if (RegistryDic.TryGetValue(MyKind, out tOut) == false)
        {
            tOut = new Dictionary<int, RsTargetPos>();
            RegistryDic[MyKind] = tOut;
        }
        tOut[GetInstanceID()] = this;
    }
    void OnDisable()
    {
        Dictionary<int, RsTargetPos> tOut = null;
        // The entry is looked up under the current MyKind, and a kind with no dictionary yet means
        // there is nothing to remove.
        if (RegistryDic.TryGetValue(MyKind, out tOut) == true)
        {
            tOut.Remove(GetInstanceID());
        }
    }
    void OnDestroy()
    {
        Dictionary<int, RsTargetPos> tOut = null;
        if (RegistryDic.TryGetValue(MyKind, out tOut) == true)
        {
            tOut.Remove(GetInstanceID());
        }
    }
    /// <summary>
    /// ToList copies the values, so the returned list does not change when markers are enabled or
    /// disabled later; a kind that was never registered yields the shared msEmptyList.
    /// </summary>
    public static List<RsTargetPos> GetTargetPosList(eKind kind)
    {
        Dictionary<int, RsTargetPos> tOut = null;
        if (RegistryDic.TryGetValue(kind, out tOut) == true)
        {
            return tOut.Values.ToList();
        }
        return msEmptyList;
    }
}
