/*
 * Caches computed Spine mesh results so that an animation frame can be reused instead of rebuilt.
 * Entries live in a static three-level dictionary, by kind, instance id and animation id, ending
 * in an array with one slot per frame. AddMeshCashingInfo creates missing levels as needed,
 * GetMeshCashingInfo walks the same path and returns null at the first gap, and
 * ClearMeshCashingInfo drops all of one instance's animations.
 */
using System.Collections.Generic;

public static class RsSkeletonMeshCashingMgr
{
    public static bool IsCashingMode = false;
    public static int CashingFrameForSeconds = 30;

    static Dictionary<int, Dictionary<int, Dictionary<int, RsSkeletonMeshInfo[]>>> CashingInfoDic = new Dictionary<int, Dictionary<int, Dictionary<int, RsSkeletonMeshInfo[]>>>();
    //         <Kind, Dictionary<InstID, <AnimID, MaxFrame>    >>



    public static bool ClearMeshCashingInfo(int kind, int instID)
    {
        Dictionary<int, Dictionary<int, RsSkeletonMeshInfo[]>> animinfo = null;

        if (CashingInfoDic.TryGetValue(kind, out animinfo))
        {
            Dictionary<int, RsSkeletonMeshInfo[]> frameinfo = null;

            if (animinfo.TryGetValue(instID, out frameinfo))
            {
                // Removes every animation cached for this instance; the kind level stays even if
                // it becomes empty.
                animinfo.Remove(instID);
                return true;
            }
        }
        return false;
    }

    public static bool AddMeshCashingInfo(int kind, int instID, int animID, int frame, int maxFrame, RsSkeletonMeshInfo newinfo)
    {
        // Accepts only frames from 0 to maxFrame-1: with maxFrame 30, frame 29 is stored, while
        // frame 30 or -1 returns false.
        if ( maxFrame <= 0 || frame >= maxFrame || frame < 0)
        {
            return false;
        }

        Dictionary<int, Dictionary<int, RsSkeletonMeshInfo[]>> animinfo = null;

        // 종류별
        if (CashingInfoDic.TryGetValue(kind, out animinfo) == false)
        {
            animinfo = new Dictionary<int, Dictionary<int, RsSkeletonMeshInfo[]>>();
            CashingInfoDic[kind] = animinfo;
        }


        Dictionary<int, RsSkeletonMeshInfo[]> frameinfo = null;
        if (animinfo.TryGetValue(instID, out frameinfo) == false)
        {
            frameinfo = new Dictionary<int, RsSkeletonMeshInfo[]>();
            animinfo[instID] = frameinfo;
        }


        RsSkeletonMeshInfo[] oldinfo = null;
        if (frameinfo.TryGetValue(animID, out oldinfo) == false)
        {
            // The maxFrame of the first add for this animation fixes the array size; later adds
            // reuse the same array.
            oldinfo = new RsSkeletonMeshInfo[maxFrame];
            frameinfo[animID] = oldinfo;
        }

        // Writing the same frame twice replaces the earlier mesh info.
        oldinfo[frame] = newinfo;
        return true;        
    }
    
    public static RsSkeletonMeshInfo GetMeshCashingInfo(int kind, int instID, int animID, int frame)
    {
        Dictionary<int, Dictionary<int, RsSkeletonMeshInfo[]>> animinfo = null;
        if (CashingInfoDic.TryGetValue(kind, out animinfo) == false)
        {
            return null;
        }

        Dictionary<int, RsSkeletonMeshInfo[]> frameinfo = null;
        if (animinfo.TryGetValue(instID, out frameinfo) == false)
        {
            return null;
        }

        RsSkeletonMeshInfo[] info = null;
        if (frameinfo.TryGetValue(animID, out info) == false)
        {
            return null;
        }

        // A frame outside the array and a slot that was never filled both yield null, so callers
        // treat null as a cache miss.
        if (0 <= frame && frame < info.Length)
        {
            return info[frame];
        }

        return null;
    }
}

/// <summary>
/// 스파인의 랜더 정보(계산된 결과)
/// </summary>
public class RsSkeletonMeshInfo
{
    public UnityEngine.Vector3[] vertices;
    public UnityEngine.Color32[] colors;
    public UnityEngine.Vector2[] uvs;
    public List<UnityEngine.Material> submeshMaterials = new List<UnityEngine.Material>();
    public List<Submesh> submeshes = new List<Submesh>();

    public RsSkeletonMeshInfo(UnityEngine.Vector3[] ver, UnityEngine.Color32[] col, UnityEngine.Vector2[] uv, List<UnityEngine.Material> mats, List<Submesh> subs)
    {
        // The arrays are kept by reference, so later changes to the caller's arrays also change
        // the cached frame.
        vertices = ver;
        colors = col;
        uvs = uv;

        // The material and submesh lists are copied item by item into this object's own lists, so
        // later adds or removes on the caller's lists do not reach the cache; the Material
        // references themselves are shared.
        submeshMaterials.Clear();
        for (int i = 0; i < mats.Count; i++)
        {
            var mat = mats[i];
            submeshMaterials.Add(mat);
        }

        submeshes.Clear();
        for (int i = 0; i < subs.Count; i++)
        {
            var sub = subs[i];
            submeshes.Add(sub);
        }
    }
}
