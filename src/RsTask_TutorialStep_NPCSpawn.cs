/*
 * Creates or removes a tutorial NPC and keeps RsTutorialManager.TutorialNPCList in step with it.
 * The camera and move steps look NPCs up in that list by id. After either action, the step waits
 * waitDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;

/// <summary>
/// NPC 캐릭터 Spawn 또는 Split
/// </summary>
[RsTaskTitle("NPC 생성, 삭제")]
[System.Serializable]
public class RsTask_TutorialStep_NPCSpawn : RsTask_TutorialStep
{
    public TSpawnType spawnType;
    public int NPC_Id;
    public int SpawnCoord_X = 0;
    public int SpawnCoord_Y = 0;
    public float waitDelay = 0f;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        else
        {
            if (spawnType == TSpawnType.SPAWN)
            {
                // An id already in the list is not spawned again, so repeating a spawn step has no
                // effect.
                if (!RsTutorialManager.GET.TutorialNPCList.ContainsKey(NPC_Id))
                {
                    RsObjectHandler newObj = null;
                    TileCoord spawnCoord = new TileCoord(SpawnCoord_X, SpawnCoord_Y);

                    // The pooled handler is placed under the parent of the tutorial manager's
                    // root. Its display type and NPC id are set, and it is moved onto the spawn
                    // tile, before SpawnObject runs.
                    newObj = ObjectPoolManager.instance.SpawnNPCHandler(RsTutorialManager.GET.transform.root.parent, Vector3.zero);
                    newObj.DisplayType = RsObjectHandler.eDisplay.Npc;
                    newObj.DisplayNpcID = NPC_Id;
                    newObj.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(spawnCoord, eRsFieldZValue.Zero);
                    newObj.SpawnObject();
                    
                    RsNPCAICtrl ctrl = newObj.GetComponent<RsNPCAICtrl>();
                    // A spawned object without RsNPCAICtrl is not registered, so later despawn,
                    // camera or move steps cannot find it by id.
                    if (ctrl != null)
                    {
                        RsTutorialManager.GET.TutorialNPCList.Add(NPC_Id, ctrl);
                    }
                }
            }
            else if (spawnType == TSpawnType.DESPAWN)
            {
                // An unknown id is ignored. Otherwise the NPC removes itself first, and then its
                // entry is dropped from the list.
                if (RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPC_Id, out RsNPCAICtrl value))
                {
                    value.DeSpwanSelf_Tutorial();
                    RsTutorialManager.GET.TutorialNPCList.Remove(NPC_Id);
                }
            }

            yield return new UnityEngine.WaitForSeconds(waitDelay);
        }
    }

    public string GuiTitle()
    {
        return "NPC 생성, 삭제";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
