/*
 * Switches the player to another home field. ChangeField picks the first field in the user's field
 * list whose ID differs from the current one and queues a change coroutine on RsTask. The
 * coroutine sends REQ_FIELD_CHANGE under a packet wait lock, then shows the loading window,
 * rebuilds the field scene and hides the loading window again. OnRes_FieldChange stores the new
 * field ID on success, and the rebuild reads CurrentField after the request completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUIFieldListHandler : MonoBehaviour
{
	public void ChangeField()
	{
        DoChange();
	}
	
	private void DoChange()
	{
        // With one field, or with every field sharing the current ID, no other field exists and no
        // request is sent.
        CDField targetField = GetOtherField();
		if( targetField != null)
        {
			RsTask.Get.Request( _Field_Change( targetField.Field_ID ) );
		}
	}

    private CDField GetOtherField()
    {
        // Example: with fields 3 and 5 and current field 3, the loop returns field 5. List order
        // decides which field is chosen when there are several.
        int currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;

        List<CDField> list = RsGlobalUserMgr.Get.MyData.Home.GetFieldList(); 
        
        int count = list.Count;

        for (int nAt = 0; nAt < count; ++nAt)
        {
            CDField field = list[nAt];
            if(field.Field_ID != currentField)
            {
                return field;
            }
        }
        //최종적으로는 못찾는 경우가 있으면 안된다.
        //안될경우 방나가기 로직을 체크해야 함
        return null;
    }

    private IEnumerator _Field_Change(int Field_ID)
    {
        // The wait window is keyed by eRsLock._Field_Change and is released under the same key
        // once the request finishes.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Field_Change, true, false);

        ZenteDex.Network.REQ_FIELD_CHANGE RequestFieldChange = new ZenteDex.Network.REQ_FIELD_CHANGE();
        RequestFieldChange.Field_Key = Field_ID; 
        yield return RsNetwork.Get.Request<RES_FIELD_CHANGE>(RequestFieldChange, OnRes_FieldChange);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Field_Change, false, false);

        RsUIGlobalCommon.Get.InitLoadingUI(eRsSceneType.MainRoom, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random);

        yield return RsTask.StartCoroutine(RsUIGlobalCommon.Get._Waiting_LoadingWindow_Show());

        // The field is read again here, so the rebuild uses whatever the response callback has
        // stored.
        CDField field = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (field != null)
        {
            // Existing field objects and tk2d materials are cleared before the new environment and
            // field are built.
            ObjectManager.instance.ResetField();

            RsTk2dMaterialMgr.Get.UnLoadProcess(false);

            eRsSettingFieldOption fieldOption = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet | eRsSettingFieldOption.CallGC;

            // The environment is set up first and the field second, and both receive the same
            // option flags.
            yield return RsTask.StartCoroutine(new RsTask_SettingFieldEnviroment(field, false, fieldOption));
            yield return RsTask.StartCoroutine(new RsTask_SettingField(field, fieldOption));
        }

        yield return RsTask.StartCoroutine(RsUIGlobalCommon.Get._Waiting_LoadingWindow_Hide());

        yield return null;
    }

    public eCommonResponse OnRes_FieldChange(Ref_CmdResult cmdResult, RES_FIELD_CHANGE data, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            // On failure the current field ID is left unchanged, but the coroutine still goes on
            // to the loading and rebuild steps.
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Home.SetCurrentFieldID(data.Field.Field_ID);

        return eCommonResponse.PassThrough;
    }
}
