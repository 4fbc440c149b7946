/*
 * Compares how many of one item the player has, on the field or in the inventory, with a target
 * count, and sets the shared skip flag from the result. On a match the later steps run; otherwise
 * they are skipped until the next save point.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 아이템 보유 상태 확인
/// 보유 개수가 타겟 개수와 일치하는지 확인
/// 타겟 상태에 따라 분기 가능
/// </summary>
[RsTaskTitle("아이템 보유 상태 확인")]
[System.Serializable]
public class RsTask_TutorialStep_CheckCondition : RsTask_TutorialStep
{
    public TCheckConditionType CheckType = default;
    public int CheckTargetItemId;
    public int TargetCount;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        int hasCount = 0;

        // Any other CheckType leaves the count at 0, so then only a TargetCount of 0 matches.
        if (CheckType == TCheckConditionType.CHECK_FIELD)
        {
            hasCount = ObjectManager.instance.GetItemCount(CheckTargetItemId);
        }
        else if (CheckType == TCheckConditionType.CHECK_INVENTORY)
        {
            hasCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(CheckTargetItemId);
        }

        if (hasCount == TargetCount)
        {
            RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
        }
        else
        {
            RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
        }

        yield return new UnityEngine.WaitForEndOfFrame();
    }

    public string GuiTitle()
    {
        return "아이템 보유 상태 확인";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
