/*
 * Points the tutorial camera at a target or lets it go, as one tutorial step. When
 * RsTutorialManager's skip flag is set, the step only waits a frame. Otherwise it finds a
 * GameObject for the chosen target kind and writes it into CameraCtrl.instance along with an
 * offset and a zoom. In detach mode it clears those fields and restores the default zoom instead.
 * OnCameraMoving is raised when following starts; this file lowers it only in the detach path,
 * half a second after the reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 카메라 타겟팅
/// </summary>
[RsTaskTitle("카메라 팔로잉")]
[System.Serializable]
public class RsTask_TutorialStep_Camera : RsTask_TutorialStep
{
    public bool IsAttatchCamera = false;         //카메라 켜기/해제
    public TFollowTargetType AttachCameraTargetType = TFollowTargetType.AVARTAR;
    public int TargetNPCId = 0;
    public int TargetObjectId = 0;
    public string TargetName = string.Empty;
    public int CameraOffset_X = 0;
    public int CameraOffset_Y = 0;
    public float ZoomFactor = 0f;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new WaitForEndOfFrame();
        }
        else
        {
            if (CameraCtrl.instance != null)
            {
                if (IsAttatchCamera)
                {
                    GameObject target = null;
                    // Each target kind reads its own field. AVARTAR ignores the ids. NPC looks up
                    // TargetNPCId among NPCs registered in TutorialNPCList. FIELD_OBJECT takes the
                    // first placement of TargetObjectId. OBEJCT_NAME searches by TargetName. If
                    // none of these finds anything, target stays null.
                    if (AttachCameraTargetType == TFollowTargetType.AVARTAR)
                    {
                        target = RsObjectHandler.UniqueRoomCharHandler.gameObject;
                    }
                    else if (AttachCameraTargetType == TFollowTargetType.NPC)
                    {
                        if (RsTutorialManager.GET.TutorialNPCList.TryGetValue(TargetNPCId, out var value))
                        {
                            target = value.gameObject;
                        }
                    }
                    else if (AttachCameraTargetType == TFollowTargetType.FIELD_OBJECT)
                    {
                        List<RsPlacementObject> ItemObjects = ObjectManager.instance.GetFurnituresByItemId(TargetObjectId);

                        if (ItemObjects.Count > 0)
                        {
                            target = ItemObjects[0].gameObject;
                        }
                    }
                    else if (AttachCameraTargetType == TFollowTargetType.OBEJCT_NAME)
                    {
                        // GameObject.Find returns only active objects, so an inactive object with
                        // this name is not found.
                        target = GameObject.Find(TargetName);
                    }

                    // If no target was found, the camera fields and OnCameraMoving stay as they
                    // were and the step still finishes.
                    if (target != null)
                    {
                        RsTutorialManager.GET.OnCameraMoving = true;
                        CameraCtrl.instance.followTarget = target;
                        CameraCtrl.instance.startFollowTarget = true;
                        CameraCtrl.instance.mOffset = new Vector2(CameraOffset_X, CameraOffset_Y);

                        // A value of 0 keeps whatever maximum follow zoom is already set.
                        if (ZoomFactor != 0f)
                        {
                            CameraCtrl.instance.followTargetZoomfactorMax = ZoomFactor;
                        }
                    }
                }
                else
                {
                    CameraCtrl.instance.followTarget = null;
                    CameraCtrl.instance.startFollowTarget = false;
                    CameraCtrl.instance.mOffset = Vector2.zero;
                    CameraCtrl.instance.followTargetZoomfactorMax = 0.77f;

                    // OnCameraMoving stays raised for half a second after the camera fields are
                    // reset.
                    yield return new WaitForSeconds(0.5f);
                    RsTutorialManager.GET.OnCameraMoving = false;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public string GuiTitle()
    {
        return "카메라 팔로잉";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}
