/*
 * Startup task that waits for the NPC manager singleton's Init coroutine to finish, skipping it
 * when the singleton is missing, and then waits until the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask_NPCManagerInit : RsTask_Base
{

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsNPCManager.Get != null)
        {
            yield return StartCoroutine(RsNPCManager.Get.Init());
        }
        yield return new WaitForEndOfFrame();
    }

}
