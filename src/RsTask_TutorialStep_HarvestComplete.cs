/*
 * Finishes farming at once for every field farm item with TargetFarmItemID. It sends one
 * completion request per object and then waits a frame.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 파밍 즉시 완료
/// </summary>
[RsTaskTitle("파밍 즉시 완료")]
[System.Serializable]
public class RsTask_TutorialStep_HarvestComplete : RsTask_TutorialStep
{
    public int TargetFarmItemID;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        else
        {
            List<RsPlacementObject> targets = ObjectManager.instance.GetFarmItemById(TargetFarmItemID);
            // Requests are started one after another without waiting for any result; an empty list
            // sends nothing.
            for (int i = 0; i < targets.Count; i++)
            {
                RsPlacementObject emlmenet = targets[i];
                RsRequest.Do_Farming_Complete(emlmenet);
            }
            yield return new UnityEngine.WaitForEndOfFrame();
        }
    }

    public string GuiTitle()
    {
        return "파밍 즉시 완료";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
