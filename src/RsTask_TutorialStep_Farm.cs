/*
 * Hands a list of farm tiles to RsTutorialManager, raises CheckFarms, then waits frame by frame
 * until the manager reports SetFarmsComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 밭 구입 및 설치
/// </summary>
[RsTaskTitle("밭 구입 및 배치")]
[System.Serializable]
public class RsTask_TutorialStep_Farm : RsTask_TutorialStep
{
    // 밭 좌표리스트
    public List<TileCoord> FarmPositions = new List<TileCoord>();

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        else
        {
            // The manager receives this list itself, not a copy, so later changes on either side
            // are shared.
            RsTutorialManager.GET.farmsCoords = FarmPositions;
            RsTutorialManager.GET.CheckFarms = true;

            // There is no timeout: if SetFarmsComplete never becomes true, the step keeps waiting.
            while (!RsTutorialManager.GET.SetFarmsComplete)
            {
                yield return null;
            }

            yield break;
        }
    }

    private void ShowArrow(TileCoord coord)
    {

    }
   
    public string GuiTitle()
    {
        return "밭 구입 및 배치";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
