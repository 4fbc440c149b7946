/*
 * Sets the global game status to Prologue when this scene's start object starts.
 */
using UnityEngine;

public class RsStartPrologue : RsStartBase
{
    public void Start()
    {
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Prologue;
    }
}
