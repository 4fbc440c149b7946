/*
 * Shows a loading window during a room swap. One of two Show overloads stores the swap response,
 * chosen by network kind. After the show animation, _RoomSwapLoading applies the swap, queues
 * field setup tasks ending with _Room_SwapEnd, and runs the progress bar down over m_duration
 * seconds. _Room_SwapEnd resets the camera and grid, then waits on the same m_time timer before
 * releasing the input lock and closing.
 */
using System.Collections;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using UnityEngine;

public class RsUIWindowRoomSwapLoading : RsUIWindow
{
	public UISprite m_RoomIcon;

	public UIProgressBar m_Progress;

	public GameObject m_tween;

	/// <summary>
	/// The length in seconds of the progress countdown, which also delays the close in
	/// _Room_SwapEnd.
	/// </summary>
	public float m_duration = 2f;

	private float m_time;

	/// <summary>
	/// Only one of these two responses is used per swap, picked by RsNetwork.Kind in
	/// _RoomSwapLoading.
	/// </summary>
	private SwapZoneRes m_SwapZoneRes_Valrinor;

	private RES_ROOM_SWAP m_SwapZoneRes_Client;

	/// <summary>
	/// Polled by both coroutines. It is true until m_time, reset to 0 in _RoomSwapLoading, reaches
	/// m_duration.
	/// </summary>
	public bool isRemainTime
	{
		get
		{
			return this.m_time < this.m_duration;
		}
	}

	public void ShowRoomSwapLoading(SwapZoneRes res)
	{
		this.m_SwapZoneRes_Valrinor = res;
		// A null response is still stored, but the window is not shown.
		if (res == null)
		{
			return;
		}
		DBC_FieldList data = DBC_FieldList.GetData(res.roomField.fieldId, true);
		if (data != null)
		{
			RsUIAtlasManager.Get.SetSpriteInfo(this.m_RoomIcon, data.FieldAtlasType, data.FieldIcon);
		}
		RsUIWindow.ShowWindow(this);
	}

	public void ShowRoomSwapLoading(RES_ROOM_SWAP res)
	{
		this.m_SwapZoneRes_Client = res;
		if (res == null)
		{
			return;
		}
		DBC_FieldList fieldData = res.Roominfo.FieldData;
		if (fieldData != null)
		{
			RsUIAtlasManager.Get.SetSpriteInfo(this.m_RoomIcon, fieldData.FieldAtlasType, fieldData.FieldIcon);
		}
		RsUIWindow.ShowWindow(this);
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		RsUtil.SetActiveWithTweenPlayer(this.m_tween, false, true, false);
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		base.StartCoroutine(this._RoomSwapLoading());
	}

	private IEnumerator _RoomSwapLoading()
	{
		if (null != this.m_Progress)
		{
			// The bar sits almost full during the 0.2 second pause before the tween and the swap.
			this.m_Progress.value = 0.99f;
		}
		yield return new WaitForSeconds(0.2f);
		RsUtil.SetActiveWithTweenPlayer(this.m_tween, true);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			RsGlobalUserMgr.Get.MyData.UpdateRoomSwap(this.m_SwapZoneRes_Valrinor);
		}
		else
		{
			RsGlobalUserMgr.Get.MyData.UpdateRoomSwap(this.m_SwapZoneRes_Client);
		}
		RsGlobalUserMgr.Get.DespawnEveryNPCs();
		RsUIMode.WindowRoomList.RefreshHavInfos();
		CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
		// With no current field, _Room_SwapEnd is never queued, so nothing in this class closes
		// the window or releases the lock.
		if (currentField != null)
		{
			eRsSettingFieldOption eRsSettingFieldOption = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet | eRsSettingFieldOption.CallGC | eRsSettingFieldOption.DestroyAllCommonMesh | eRsSettingFieldOption.DestoryAllDespawned;
			RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(currentField, false, eRsSettingFieldOption));
			RsTask.Get.AddTaskAtNext(new RsTask_SettingField(currentField, eRsSettingFieldOption, null, null, null, false));
			// Queued after the two field setup tasks.
			RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(this._Room_SwapEnd(), 100, 0));
		}
		this.m_time = 0f;
		while (this.isRemainTime)
		{
			// With m_duration at 2, after 0.5 seconds the bar shows (2 - 0.5) / 2 = 0.75.
			this.m_time += RealTime.deltaTime;
			if (null != this.m_Progress)
			{
				this.m_Progress.value = (this.m_duration - this.m_time) / this.m_duration;
			}
			yield return true;
		}
		if (null != this.m_Progress)
		{
			this.m_Progress.value = 0f;
		}
		yield break;
	}

	/// <summary>
	/// Runs as the last queued task. It sets up the camera, grid and depth, and then waits for the
	/// loading timer, so the window never closes before m_duration has passed.
	/// </summary>
	private IEnumerator _Room_SwapEnd()
	{
		CameraCtrl.instance.init();
		if (null != RsRoomGridMaker.instance)
		{
			RsRoomGridMaker.instance.init();
		}
		else
		{
			CameraCtrl.instance.initGridMaker();
		}
		if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
		{
			RsRoomBgCameraCtrl.Get.SetMyhomeField();
		}
		else
		{
			if (null != RsObjectHandler.UniqueRoomCharHandler)
			{
				CameraCtrl.instance.m_tk2dCamera.UpdateCameraMatrix();
				CameraCtrl.instance.FocusTargetInstant(RsObjectHandler.UniqueRoomCharHandler.gameObject, 0f);
			}
			RsRoomBgCameraCtrl.Get.SetRoomField();
		}
		RsGlobalUserMgr.Get.MyData.UpdateRoomDeconInfo();
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, null, false);
		while (this.isRemainTime)
		{
			yield return true;
		}
		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._RoomSwap, false, false);
		// In SubRoom_List mode the mode is ended instead of this window being closed directly.
		if (RsUIMode.Current == eRsUIMode.SubRoom_List)
		{
			RsUIMode.End(eRsUIMode.SubRoom_List, RsUIMode.eOption.useWindowTask);
		}
		else
		{
			RsUIWindow.CloseWindow(this);
		}
		yield break;
	}
}
