/*
 * Holds five skeleton animations for a pet view, also active in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsPetViewEdit : MonoBehaviour
{
    public SkeletonAnimation[] skelAnim = new SkeletonAnimation[5];
}
