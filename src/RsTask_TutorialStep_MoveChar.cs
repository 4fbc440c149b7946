/*
 * Moves the avatar or a tutorial NPC, either to a fixed tile or next to a placement of an item,
 * then waits waitDelay seconds. NPCs are looked up by id in RsTutorialManager.TutorialNPCList,
 * where the spawn step registers them. The move coroutines run to their end before the delay
 * starts.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 NPC 가 이동
/// </summary>
[RsTaskTitle("캐릭터 이동")]
[System.Serializable]
public class RsTask_TutorialStep_MoveChar : RsTask_TutorialStep
{
    public bool IsTeleport = false;
    public TTargetType moveTargetType = default;
    public TMoveType moveType = default;
    public int NPC_Id;
    public int OriginCoord_X;
    public int OriginCoord_Y;
    public int MoveToCoord_X;
    public int MoveToCoord_Y;
    public int targetItemId = 0;
    public float waitDelay = 0f;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        else
        {
            //움직일 캐릭터 핸들러
            RsObjectHandler objHandler = null;

            // If the target cannot be found, for example an NPC id that was never registered, no
            // move happens but the delay still runs.
            if (moveTargetType == TTargetType.AVATAR)
            {
                objHandler = RsObjectHandler.UniqueRoomCharHandler;
            }
            else if (moveTargetType == TTargetType.NPC)
            {
                if (RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPC_Id, out RsNPCAICtrl value))
                {
                    objHandler = value.objHandler;
                }
            }

            if (objHandler != null)
            {
                //특정 좌표로 이동
                if (moveType == TMoveType.FIXED_COORD)
                {
                    TileCoord pos = new TileCoord(MoveToCoord_X, MoveToCoord_Y);
                    // IsTeleport is passed on to MoveNPC for both move kinds.
                    yield return StartCoroutine(objHandler.MoveNPC(pos, IsTeleport));
                }
                //특정 오브젝트로 이동
                else if (moveType == TMoveType.TO_OBJECT)
                {
                    yield return StartCoroutine(MoveToItem(objHandler, targetItemId));
                }
            }

            yield return new UnityEngine.WaitForSeconds(waitDelay);
        }
    }

    /// <summary>
    /// MyChar가 타겟 오브젝트로 이동
    /// </summary>
    /// <param name="targetObj"> MyChar </param>
    public IEnumerator MoveToItem(RsObjectHandler MyChar, int itemId)
    {
        bool hasItem = false;
        if (itemId != 0)
        {
            List<RsPlacementObject> items = ObjectManager.instance.GetFurnituresByItemId(itemId);
            if (items.Count > 0)
            {
                hasItem = true;
                // Random.Range with int arguments excludes the upper bound, so the index is always
                // a valid position in items.
                int randomId = UnityEngine.Random.Range(0, items.Count);
                TileCoord tCoord = items[randomId].MyCoord;
                TileCoord[] coords = new TileCoord[] { new TileCoord(tCoord.x + 1, tCoord.y),
                                                                               new TileCoord(tCoord.x, tCoord.y + 1),
                                                                               new TileCoord(tCoord.x - 1, tCoord.y - 1)
                                                                               };
                for (int i = 0; i < coords.Length; i++)
                {
                    if (RsFieldTileMgr.Get.PathFinder.IsWalkable(MyChar.CharObj.MyWalkableKind, coords[i]))
                    {
                        yield return StartCoroutine(MyChar.MoveNPC(coords[i], IsTeleport));
                    }
                }
            }
        }
        else
        {
            hasItem = false;
        }
    }

    public string GuiTitle()
    {
        return "캐릭터 이동";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
