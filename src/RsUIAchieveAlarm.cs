/*
 * Queues achievement-obtained popups and shows them one at a time. ShowObtainAlarm routes each
 * batch of ids. Before the main-room tutorial is done, or while a tutorial is starting, the ids
 * wait in TempList until CheckAlarmAfterTutorial replays them. While the current UI mode is an
 * excluded mode, they collect in TempList_Ex for a single SetAlarmAfterUIClose wait. Otherwise
 * SetObtainAlarm runs at once. SetObtainAlarmByCollection also adds to TempList_Ex, waiting on
 * Constants.BUY_SET_GOODS_TOTAL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIAchieveAlarm : MonoBehaviour
{
	public static RsUIAchieveAlarm instance;
	List<int> TempList = new List<int>();
	List<int> TempList_Ex = new List<int>();
	/// <summary>
	/// Modes during which popups are held back; Awake fills it with the loading and cut-scene
	/// modes.
	/// </summary>
	List<eRsUIMode> ExModeList = new List<eRsUIMode>();

	void Awake()
	{
		instance = this;

		ExModeList.Add(eRsUIMode.Craft_Loading);
		ExModeList.Add(eRsUIMode.Cut_Scene);
	}

	public void ShowObtainAlarm ( List<int> idList )
	{
		if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom == true && Constants.IsStartTutorial == false)
		{
			//UI 떴을 때는 팝업 뜨지 말아야 함. UI가 모두 닫힌 상태가 되면 업적팝업을 띄움.
			if(ExModeList.Contains(RsUIMode.Current))
			{
				// Only the first batch starts the waiting coroutine. Later batches join the same
				// list, which is passed by reference, so their ids are shown too.
				bool exWaiting = TempList_Ex.Count > 0;
				for(int i=0;i<idList.Count;i++)
				{
					int idNum = idList[i];
					TempList_Ex.Add(idNum);
				}

				if (!exWaiting)
					RsTask.StartCoroutine(SetAlarmAfterUIClose(TempList_Ex));
			}
			else
			{
				RsTask.StartCoroutine(SetObtainAlarm(idList));
			}
		}
		else
		{
			for(int i=0;i<idList.Count;i++)
			{
				int idNum = idList[i];
				TempList.Add(idNum);
			}
		}
	}

	public IEnumerator SetObtainAlarm ( List<int> idList )
	{

		// Each id with a dictionary entry stays up for ObtainDelay-0.5 seconds, then 0.5 s for
		// closing: ObtainDelay 3 gives 3 s per achievement. Unknown ids are skipped with no delay.
		yield return new WaitForSeconds(0.5f);

		int[] idArray = idList.ToArray();
		for (int c = 0; c < idList.Count; c++)
		{
			int mId = idList[c];
			CDAchievementInfo info;

			if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(mId, out info))
			{
				RsUIWindow.ShowWindow(RsUIMode.WindowAchieveObtainPopup);
				RsUIMode.WindowAchieveObtainPopup.SetData(info);
				yield return new WaitForSeconds(RsUIMode.WindowAchieveObtainPopup.ObtainDelay-0.5f);

				RsUIWindow.CloseWindow(RsUIMode.WindowAchieveObtainPopup);
				yield return new WaitForSeconds(0.5f);			//창닫기전 에니시간 0.5
			}

		}
		// TempList is cleared after any run; TempList_Ex only after a run over it.
		TempList.Clear();
		// A reference comparison, so only a run over TempList_Ex itself clears it.
		if (idList == TempList_Ex)
			TempList_Ex.Clear();
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator SetAlarmAfterUIClose( List<int> idList )
	{		
		// Polls once per frame until the UI leaves every excluded mode.
		while (ExModeList.Contains(RsUIMode.Current))
		{
			yield return true;
		}
		
		RsTask.StartCoroutine(SetObtainAlarm(idList));
		yield return new WaitForEndOfFrame();
	}

	public void CheckAlarmAfterTutorial()
	{	
		// Passes TempList itself; SetObtainAlarm clears it after its run.
		ShowObtainAlarm(TempList);
	}

	public IEnumerator SetObtainAlarmByCollection( List<int> idList )
	{
		for(int i=0;i<idList.Count;i++)
		{
			int idNum = idList[i];
			TempList_Ex.Add(idNum);
		}

		// Checks the flag once per frame and starts the popups after it turns false.
		while (Constants.BUY_SET_GOODS_TOTAL)
		{
			yield return true;
		}

		if (!Constants.BUY_SET_GOODS_TOTAL)
		{
			RsTask.StartCoroutine(SetObtainAlarm(TempList_Ex));
		}
		yield return new WaitForEndOfFrame();
	}
}
