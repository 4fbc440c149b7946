/*
 * Shows the result of opening a zone from the shared CDUIZoneOpen context, enabling the share
 * button unless the result is a room upgrade, and can focus the camera once on the opened zone.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDUIZoneOpen))]
public class RsUIWindowZoneOpenResult : RsUIWindow
{

	/// <summary>
	/// One-shot request to focus the camera; ShowZoneOpenResult clears it after use.
	/// </summary>
	public bool bCameraMove = false;
	public RsUIWindowZoneOpenResult() : base()
	{
	}

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDUIZoneOpen.Get);

        if (false == CDUIZoneOpen.Get.IsRoomUpgrade)
        {
            CDUIZoneOpen.Get.IsBtnShare = true;// 공유버튼 활성화
        }
    }

    public void ShowZoneOpenResult()
    {
        if (RsUIMode.IsCanBegin(eRsUIMode.ZoneOpen_Result))
        {
            RsUIMode.Begin(eRsUIMode.ZoneOpen_Result, RsUIMode.eOption.useWindowTask);

            if (bCameraMove && false == CDUIZoneOpen.Get.IsRoomUpgrade)
            {
                if (RsFieldTileMgr.Get != null)
                {
                    RsFieldZone CurrentZone = null;
                    RsFieldTileMgr.Get.GetFieldZone(CDUIZoneOpen.Get.Zone_ID, out CurrentZone);
                    if (CurrentZone != null && CurrentZone.gameObject != null && CameraCtrl.instance != null)
                    {
                        CameraCtrl.instance.FocusTarget(CurrentZone.gameObject);
                    }
                }

                bCameraMove = false;
            }
        }
    }

	public void OnButton_Confirm()
	{
		// Closes both the result mode and the ready mode that led to it.
		RsUIMode.EndList(RsUIMode.eOption.None, new eRsUIMode[] {eRsUIMode.ZoneOpen_Result, eRsUIMode.ZoneOpen});
	}
	
	public void OnButton_Share()
	{
		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_ZoneOpen(ZenteDex.GameData.Ref_GameFeed.ZONEOPEN, CDUIZoneOpen.Get.Zone_ID, false);
	}


}
