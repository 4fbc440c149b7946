/*
 * Runs ordered loading and UI steps as coroutine tasks. RsTaskGroup is a MonoBehaviour that keeps
 * a queue of RsTask_Base items, each wrapped in an RsTaskInfo. A caller makes a group, calls Begin
 * with a key, adds tasks, then calls Play with the same key. The group then runs each task's
 * _DoTask coroutine in turn and splits its progress range among the tasks by their declared
 * amounts. The concrete tasks here rebuild a field's environment, spawn summoned friend NPCs,
 * apply zone lock state, wait on windows, UI modes or time, and show or hide windows. Running
 * tasks may queue more tasks, and the completion flags they leave can be queried with IsCheckFlag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// Loads or refreshes a field's prefabs and room skins. Its progress weight depends on whether the
/// tile manager must be rebuilt for a different field.
/// </summary>
public class RsTask_SettingFieldEnviroment : RsTask_Base
{
	private eRsSettingFieldOption SettingOption;
	private CDField CurrentField;
	private bool isEditMode;
	private bool isDestroyPool;

	/// <summary>
	/// The weight is set here, before the task is queued, because SettingProgressPrint reads it
	/// when progress slices are handed out. A reload gets 10000 and a refresh of the already loaded
	/// field gets 100, so a reload takes a far larger share of the group's bar.
	/// </summary>
	public RsTask_SettingFieldEnviroment(CDField enviro, bool isEditMode, eRsSettingFieldOption option = 0)
	{
		CurrentField = enviro;

		if ((RsFieldTileMgr.Get == null) || (RsFieldTileMgr.Get.FieldID != CurrentField.Field_ID))
		{
			m_MyTaskAmount = 10000;
		}
		else
		{
			m_MyTaskAmount = 100;
		}

		this.isEditMode = isEditMode;
		SettingOption = option;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsFieldLoadingDebug.Log("SettingEvnrionment._DoTask", "Start");

		var CurrentPrint = print;

		// This repeats the constructor's test at run time, so the reload decision follows the
		// current tile manager rather than the one seen at construction.
		if ((RsFieldTileMgr.Get == null) || (RsFieldTileMgr.Get.FieldID != CurrentField.Field_ID))
		{ // FieldTileMgr를 다시만들므로 다시 셋팅해줘야함.
			RsProgressPrint FieldLoadingPrint = null;
			if (print != null)
			{
				// The prefab load gets the 0–95 part of this task's slice and the skin setup gets
				// the 95–100 part. Without a print, both stay null and nothing is reported.
				FieldLoadingPrint = print.Split(0f, 95f, 100f);
				CurrentPrint = print.Split(95f, 100f, 100f);
			}

			yield return StartCoroutine(RsGlobalGameStatusMgr.Get._FieldPrefabLoading(CurrentField, SettingOption, FieldLoadingPrint));
		}

		// The prefab load can end without producing a tile manager. In that case the skin step is
		// skipped.
		if (RsFieldTileMgr.Get == null)
		{
			yield break;
		}

		if (CurrentField != null)
		{
			ObjectManager.instance.SetRoomSkinItems(CurrentField, isEditMode);

			if (CurrentPrint != null)
			{
				CurrentPrint.Output(0.5f);
			}

			// Elapsed time is checked before each wait and advanced only after it, so the loop
			// gives up in the frame where the total reaches MATERIAL_LOAD_WAIT_SECONDS. The task
			// then ends even if the zone skins are still loading.
			float fElapsedSeconds = 0;

			while (!CurrentField.IsZoneSkinLoadComplete())
			{
				if (fElapsedSeconds < RsFieldSkinManager.MATERIAL_LOAD_WAIT_SECONDS)
				{
					yield return null;
				}
				else
				{
					break;
				}

				fElapsedSeconds += Time.deltaTime;
			}
		}

		RsFieldLoadingDebug.Log("SettingEvnrionment._DoTask", "End");
	}

	public override string DebugString()
	{
		return string.Format("RsTask_SettingRoomEnviroment()");
	}
}

/// <summary>
/// Replaces all friend summon NPCs with one NPC per distinct summon ID found on the field's
/// furniture.
/// </summary>
public class RsTask_SettingFriendSummonNPC : RsTask_Base
{
	private CDField CurrentField;

	public RsTask_SettingFriendSummonNPC(CDField enviro)
	{
		m_MyTaskAmount = 100;
		CurrentField = enviro;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsFieldLoadingDebug.Log("SettingFriendNpc._DoTask", "Start");
		if (CurrentField != null)
		{
			if (RsNPCManager.Get != null)
			{
				// Existing friend summons are removed first, so running this task again does not
				// stack duplicates.
				RsNPCManager.Get.DespawnSummonNPC_Friend_All();
			}

			// Collects distinct table IDs in furniture order, capped at 10. For example, furniture
			// with IDs [5,7] and [7,9] yields [5,7,9]. Once 10 distinct IDs are held, later new
			// IDs are dropped.
			List<int> LoadingSummonNPCTableIDList = new List<int>();

			for (int i = 0; i < CurrentField.FieldObjectList.Count; i++)
			{
				CDFieldObject Furniture = CurrentField.FieldObjectList[i];

				if (Furniture.ItemData.IsSummonNpc == true)
				{
					for (int j = 0; j < Furniture.ItemData.SummonNpcIdArray.Length; j++)
					{
						int NPC_TableID = Furniture.ItemData.SummonNpcIdArray[j];

						if (LoadingSummonNPCTableIDList.Contains(NPC_TableID) == false)
						{
							if (LoadingSummonNPCTableIDList.Count < 10)
							{
								LoadingSummonNPCTableIDList.Add(NPC_TableID);
							}
						}
					}
				}
			}

			for (int i = 0; i < LoadingSummonNPCTableIDList.Count; i++)
			{
				int NPC_TableID = LoadingSummonNPCTableIDList[i];
				TileCoord SpawnCoord;

				// Each ID gets one spawn on a random walkable floor or region-floor tile. If no
				// tile is found, that ID is skipped without retrying.
				if (RsNPCManager.Get != null && RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out SpawnCoord, eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor))
				{
					RsNPCManager.Get.SpawnSummonNPC(NPC_TableID, SpawnCoord, 0, true);
				}
			}
		}

		yield return new WaitForEndOfFrame();
		RsFieldLoadingDebug.Log("SettingFriendNpc._DoTask", "End");
	}

	public override string DebugString()
	{
		return string.Format("RsTask_SettingRoomEnviroment()");
	}
}

/// <summary>
/// Applies stored zone states to the tile manager and places furniture that was unlocked with those
/// zones. It then refreshes visibility, balloons, walkable tiles and depth.
/// </summary>
public class RsTask_SettingZoneState : RsTask_Base
{
	private CDField CurrentField;
	/// <summary>
	/// Filled only by the constructors. Keys that do not resolve to an object on the field are left
	/// out.
	/// </summary>
	private List<CDFieldObject> UnLockedObjects = new List<CDFieldObject>();

	public RsTask_SettingZoneState(CDField field, List<long> unlockObjectUniqueKeyList)
	{
		CurrentField = field;
		UnLockedObjects.Clear();

		if (unlockObjectUniqueKeyList != null)
		{
			for (int i = 0; i < unlockObjectUniqueKeyList.Count; i++)
			{
				long FieldObjectUniqueKey = unlockObjectUniqueKeyList[i];
				CDFieldObject Furniture = CurrentField.GetFieldObjectByFieldObjectUniqueKey(FieldObjectUniqueKey);

				if (Furniture != null)
				{
					UnLockedObjects.Add(Furniture);
				}
			}
		}
	}

	/// <summary>
	/// Takes the unlocked objects from a cheat response. Each value in zoneOpenDic is read as a
	/// list of RsDBFieldObject, and values of another type or null entries are passed over.
	/// </summary>
	public RsTask_SettingZoneState(CDField field, RES_CHEAT_COMMAND res)
	{
		CurrentField = field;
		UnLockedObjects.Clear();

		if (res.zoneOpenDic != null)
		{
			System.Collections.IDictionaryEnumerator iter = res.zoneOpenDic.GetEnumerator();

			while (iter.MoveNext())
			{
				List<RsDBFieldObject> fieldObjectList = iter.Value as List<RsDBFieldObject>;

				if (fieldObjectList == null)
				{
					continue;
				}

				for (int i = 0; i < fieldObjectList.Count; i++)
				{
					RsDBFieldObject fieldObject = fieldObjectList[i];

					if (fieldObject == null)
					{
						continue;
					}

					CDFieldObject Furniture = CurrentField.GetFieldObjectByFieldObjectUniqueKey(fieldObject.FieldObject_UniqueKey);

					if (Furniture != null)
					{
						UnLockedObjects.Add(Furniture);
					}
				}
			}
		}
	}

	/// <summary>
	/// Order matters here: zone states are set first, then the unlocked furniture is added, then
	/// farm and zone visibility are refreshed from those states.
	/// </summary>
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		if (RsFieldTileMgr.Get == null)
		{
			yield break;
		}

		var CurrentTileMgr = RsFieldTileMgr.Get;

		List<CDZone> ZoneList = CurrentField.ZoneList;
		for (int i = 0; i < ZoneList.Count; i++)
		{
			CDZone Zone = ZoneList[i];

			CurrentTileMgr.SetZoneState(Zone.Zone_ID, Zone.ZoneState);
		}

		for (int i = 0; i < UnLockedObjects.Count; i++)
		{
			CDFieldObject Furniture = UnLockedObjects[i];
			ObjectManager.instance.AddFurniture(Furniture, false, false);
		}

		ObjectManager.instance.SettingCollectFarmsVisible(CurrentField, CurrentTileMgr, true);

		CurrentTileMgr.UpdateZoneVisible();

		if (RsUIPanelFieldBalloon.Get != null)
		{
			RsUIPanelFieldBalloon.Get.SettingZoneOpenBalloon(CurrentTileMgr, CurrentField);
		}

		// The walkable rebuild and depth pass run only after two end-of-frame waits, so they come
		// at least two frames after the furniture and visibility changes above.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		CurrentTileMgr.SettingPathFinder_Walkables(false);

		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsTask_SettingZoneState");
	}

	public override string DebugString()
	{
		return string.Format("RsTask_SettingZoneState()");
	}
}

/// <summary>
/// Finishes once the given window is no longer shown, then waits one more frame.
/// </summary>
public class RsTask_WaitCloseWindow : RsTask_Base
{
	private string m_Name;
	private RsUIWindow m_UIWindow;

	/// <summary>
	/// The name is captured now, so DebugString still has a value after the window reference
	/// changes. Passing null throws here because of the ToString call.
	/// </summary>
	public RsTask_WaitCloseWindow(RsUIWindow UIWindow)
	{
		m_Name = UIWindow.ToString();
		m_UIWindow = UIWindow;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// A null window ends the wait at once.
		while ((m_UIWindow != null) && m_UIWindow.IsShowWindow)
		{
			yield return null;
		}

		yield return null;
	}

	public override string DebugString()
	{
		return string.Format("RsTask_WaitCloseWindow() = {0}", m_Name);
	}
}

/// <summary>
/// Blocks until the global UI mode differs from the mode passed in, then waits one extra frame.
/// </summary>
public class RsTask_WaitEndMode : RsTask_Base
{
	private string m_Name;
	private eRsUIMode m_CurrentMode;

	public RsTask_WaitEndMode(eRsUIMode CurrentMode)
	{
		m_Name = CurrentMode.ToString();
		m_CurrentMode = CurrentMode;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		while (RsUIMode.Current == m_CurrentMode)
		{
			yield return null;
		}

		yield return null;
	}

	public override string DebugString()
	{
		return string.Format("RsTask_WaitEndMode() = {0}", m_Name);
	}
}

/// <summary>
/// Serializable tutorial step. Duration is public so it can be set in data, and the parameterless
/// constructor serves that path.
/// </summary>
[Serializable]
[RsTaskTitle("잠시대기")]
public class RsTask_WaitTime : RsTask_Base, ITaskTutorial
{
	public float Duration;

	public RsTask_WaitTime()
	{
	}

	public RsTask_WaitTime(float duration)
	{
		Duration = duration;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		yield return new WaitForSeconds(Duration);
	}

	public override string DebugString()
	{
		return string.Format("RsTask_WaitTime(), FuncName={0}", Duration);
	}

	public string GuiDesc()
	{
		return string.Format("{0}초 동안 대기", Duration);
	}
}

/// <summary>
/// Closes one or more windows. It can optionally wait for the longest hide animation among the
/// windows it actually closed.
/// </summary>
[Serializable]
[RsTaskTitle("윈도우 닫기")]
public class RsTask_WindowHide : RsTask_Base, ITaskTutorial
{
	public string WindowTypeName;
  /// <summary>
  /// Set by the code constructor. It is replaced at run time when WindowTypeName parses to a type
  /// other than None.
  /// </summary>
  private eRsWindowType[] m_WindowTypes;
	private bool m_IsWaitAnimationComplete;

	public RsTask_WindowHide()
	{
	}

	/// <summary>
	/// amount becomes this task's progress weight. Instances built by the parameterless constructor
	/// keep m_IsWaitAnimationComplete false, so they never wait for animations.
	/// </summary>
	public RsTask_WindowHide(int amount, bool waitAnimationComplete, params eRsWindowType[] winTypes)
	{
		m_MyTaskAmount = amount;
		m_WindowTypes = winTypes;
		m_IsWaitAnimationComplete = waitAnimationComplete;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// A serialized name takes priority over the constructor's array. A name that parses to
		// None leaves the array unchanged.
		if (!string.IsNullOrEmpty(WindowTypeName))
		{
			eRsWindowType uiType = RsUIUtils.eRsWindowType_GetValue(WindowTypeName);

			if (uiType != eRsWindowType.None)
			{
				m_WindowTypes = new eRsWindowType[] { uiType };
			}
		}

		if (m_WindowTypes != null)
		{
			float durationMax = 0;

			for (int i = 0; i < m_WindowTypes.Length; i++)
			{
				// Only windows the manager already has are closed. Missing types add nothing to
				// the wait.
				if (RsUIGlobalWindowMgr.Get.IsHaveWindow(m_WindowTypes[i]))
				{
					RsUIWindow window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindow>(m_WindowTypes[i]);

					durationMax = Mathf.Max(durationMax, window.WidgetHideActionTotalDuration);

					RsUIWindow.CloseWindow(window);
				}
			}

			// The wait is the maximum hide duration, not the sum. For example, hide times of 0.3
			// and 0.5 give a 0.5 second wait, because all the windows close at the same time.
			if (durationMax > 0)
			{
				if (m_IsWaitAnimationComplete)
				{
					yield return new WaitForSeconds(durationMax);
				}
			}
		}

		yield return null;
	}

	public override string DebugString()
	{
		string windowTypes = string.Empty;

		if (m_WindowTypes != null)
		{
			foreach (var win in m_WindowTypes)
			{
				if (windowTypes.Length > 0)
				{
					windowTypes += ", ";
				}

				windowTypes += win.ToString();
			}
		}

		return string.Format("RsTask_WindowHide(), WindowType={0}", windowTypes);
	}

	public string GuiTitle()
	{
		return "윈도우 닫기";
	}

	public string GuiDesc()
	{
		return string.Format("{0} 윈도우 닫기", RsUIUtils.eRsWindowType_GetValue(WindowTypeName));
	}
}

/// <summary>
/// Shows one or more windows, with the same name override and optional maximum-duration wait as
/// RsTask_WindowHide.
/// </summary>
[Serializable]
[RsTaskTitle("윈도우 열기")]
public class RsTask_WindowShow : RsTask_Base, ITaskTutorial
{
	public string WindowTypeName;
	private eRsWindowType[] m_WindowTypes;
	private bool m_IsWaitAnimationComplete;

	public RsTask_WindowShow()
	{

	}

	public RsTask_WindowShow(int amount, bool waitAnimationComplete, params eRsWindowType[] winTypes)
	{
		m_MyTaskAmount = amount;
		m_WindowTypes = winTypes;
		m_IsWaitAnimationComplete = waitAnimationComplete;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		if (!string.IsNullOrEmpty(WindowTypeName))
		{
			eRsWindowType uiType = RsUIUtils.eRsWindowType_GetValue(WindowTypeName);

			if (uiType != eRsWindowType.None)
			{
				m_WindowTypes = new eRsWindowType[] { uiType };
			}
		}

		if (m_WindowTypes != null)
		{
			float durationMax = 0;

			for (int i = 0; i < m_WindowTypes.Length; i++)
			{
				// Unlike the hide task, this does not check IsHaveWindow before fetching each
				// window.
				RsUIWindow window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindow>(m_WindowTypes[i]);
				durationMax = Mathf.Max(durationMax, window.WidgetShowActionTotalDuration);
				RsUIWindow.ShowWindow(window);
			}

			if (durationMax > 0)
			{
				if (m_IsWaitAnimationComplete)
				{
					yield return new WaitForSeconds(durationMax);
				}
			}
		}

		yield return null;
	}

	public override string DebugString()
	{
		string windowTypes = string.Empty;

		if (m_WindowTypes != null)
		{
			foreach (var win in m_WindowTypes)
			{
				if (windowTypes.Length > 0)
				{
					windowTypes += ", ";
				}

				windowTypes += win.ToString();
			}
		}

		return string.Format("RsTask_WindowShow(), WindowType={0}", windowTypes);
	}

	public string GuiDesc()
	{
		return string.Format("{0} 윈도우 열기", RsUIUtils.eRsWindowType_GetValue(WindowTypeName));
	}
}

/// <summary>
/// Sequences tasks as coroutines on its own GameObject. Its state goes None, then Begin, then
/// Doing, then back to None after the queue drains.
/// </summary>
public class RsTaskGroup : MonoBehaviour
{
	/// <summary>
	/// Finish is set and then replaced by None within the same frame when a run ends.
	/// </summary>
	public enum eState { None, Begin, Doing, Finish }
	eState m_CurrentState = eState.None;
	[NonSerialized] public string BeginKey = string.Empty;
	public RsProgressPrint ProgressPrint { get; set; }
	public bool UseOnce { get; set; }
	protected RsTask_Base CurrentTask;
	protected RsTaskInfo CurrentTaskInfo;
	protected int CurrentTaskDepth;
	/// <summary>
	/// Holds the CompleteFlag of each task that has run. It is cleared only by Begin and Clear, so
	/// flags can still be queried after a run ends.
	/// </summary>
	Dictionary<string, bool> CompleteFlagDic = new Dictionary<string, bool>();
	/// <summary>
	/// Pending tasks. Index 0 always runs next, and a task is removed from here just before it
	/// starts.
	/// </summary>
	List<RsTaskInfo> AddTaskList = new List<RsTaskInfo>();
	/// <summary>
	/// Tasks already started in the current run.
	/// </summary>
	List<RsTaskInfo> FinishTaskList = new List<RsTaskInfo>();
	/// <summary>
	/// One log list per begin key. Begin reuses the key's slot, replacing older logs for the same
	/// key.
	/// </summary>
	[NonSerialized] public Dictionary<string, List<string>> TaskLogDic = new Dictionary<string, List<string>>();
	List<string> CurrentTaskLogList;

	public eState CurrentState
	{
		get { return m_CurrentState; }
	}

	public bool CanAddTask { get { return (CurrentState == eState.Begin || CurrentState == eState.Doing); } }

	/// <summary>
	/// Logs only when task debugging is on and a Begin has created the current log list. The group
	/// name is merged into the format text before param is applied.
	/// </summary>
	public void TaskLog(string msg, params object[] param)
	{
		if (!RsDebug.IsDraw(eRsDebug.Task))
		{
			return;
		}

		string txt = string.Format("TaskGroup[{0}]{1}", name, msg);

		if (CurrentTaskLogList != null)
		{
			CurrentTaskLogList.Add(string.Format(txt, param));
		}
	}

	/// <summary>
	/// Also forwards the message to the critical exception reporter when either the critical or the
	/// task debug flag allows it.
	/// </summary>
	public void TaskError(string msg, params object[] param)
	{
		if (!RsDebug.IsDraw(eRsDebug.Critical | eRsDebug.Task))
		{
			return;
		}

		if (CurrentTaskLogList != null)
		{
			CurrentTaskLogList.Add(string.Format(msg, param));
		}

		RsDebug.Fabric_Critical_Exception(msg, param);
	}

	/// <summary>
	/// With useOnce set, an idle group from the manager is reused when one exists; otherwise a new
	/// GameObject is made. Every call registers the group, and a useOnce group removes itself from
	/// the manager when its run ends.
	/// </summary>
	public static RsTaskGroup MakeTaskGroup(string name, RsProgressPrint print = null, bool useOnce = false)
	{
		RsTaskGroup taskGroup = null;

		if (useOnce)
		{
			taskGroup = RsTaskGroupManager.Get.GetUnUsedTaskGroup();
		}
		if (taskGroup == null)
		{
			GameObject taskGroupObject = new GameObject();
			taskGroupObject.AddComponent<RsTaskGroup>();
			taskGroup = taskGroupObject.GetComponent<RsTaskGroup>();
		}

		if (!string.IsNullOrEmpty(name))
		{
			taskGroup.gameObject.name = name;
		}

		taskGroup.UseOnce = useOnce;
		taskGroup.ProgressPrint = print;

		RsTaskGroupManager.Get.Register(taskGroup);

		return taskGroup;
	}

	/// <summary>
	/// Stops any running task coroutine and resets every queue, flag and log. Returns true only if
	/// the group was not already in None.
	/// </summary>
	public bool Clear()
	{
		StopAllCoroutines();

		AddTaskList.Clear();
		FinishTaskList.Clear();
		CurrentTask = null;
		CurrentTaskInfo = null;
		BeginKey = null;
		CompleteFlagDic.Clear();
		TaskLogDic.Clear();
		CurrentTaskLogList = null;
		ProgressPrint = null;

		if (m_CurrentState != eState.None)
		{
			m_CurrentState = eState.None;
			return true;
		}

		return false;
	}

	/// <summary>
	/// An empty key is reported but still accepted. The call is refused only while a run is Doing,
	/// so a pending but unplayed setup can be discarded by calling Begin again. The print given
	/// here replaces any earlier one, even when it is null.
	/// </summary>
	public bool Begin(string beginKey, RsProgressPrint print = null)
	{
		if (string.IsNullOrEmpty(beginKey))
		{
			RsDebug.Fabric_Critical_Exception("RsTaskGroup.Begin < name = {0}, beginKey is null or empty. >", gameObject.name);
		}

		if (m_CurrentState != eState.Doing)
		{
			BeginKey = beginKey;

			StopAllCoroutines();
			AddTaskList.Clear();
			FinishTaskList.Clear();
			CompleteFlagDic.Clear();
			CurrentTask = null;
			CurrentTaskInfo = null;
			m_CurrentState = eState.Begin;

			ProgressPrint = print;

			CurrentTaskLogList = new List<string>();
			TaskLogDic[BeginKey] = CurrentTaskLogList;

			TaskLog("RsTaskGroup.Begin < name = {0}, beginKey = {1} >", gameObject.name, beginKey);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Accepted in any state but Finish, including None. Tasks added while a run is in progress
	/// join the end of the queue in the same run.
	/// </summary>
	public bool AddTaskAtLast(RsTask_Base func)
	{
		if (m_CurrentState == eState.Finish)
		{
			return false;
		}

		func.OwnerGroup = this;
		AddTaskList.Add(new RsTaskInfo(func));

		TaskLog("AddTaskAtLast [ NewTask => {0} ]", func.DebugString());

		return true;
	}

	/// <summary>
	/// Each call goes in front of the previous one, so several calls in a row run in reverse order
	/// of adding.
	/// </summary>
	public bool AddTaskAtFirst(RsTask_Base func)
	{
		if (m_CurrentState == eState.Finish)
		{
			return false;
		}

		func.OwnerGroup = this;

		AddTaskList.Insert(0, new RsTaskInfo(func));

		if (CurrentTask != null)
		{
			TaskLog("AddTaskAtFirst [ CurrentTask => {0}, NewTask => {1} ]", CurrentTask.DebugString(), func.DebugString());
		}
		else
		{
			TaskLog("AddTaskAtFirst [ CurrentTask => {0}, NewTask => {1} ]", CurrentTask, func.DebugString());
		}

		return true;
	}

	/// <summary>
	/// Called from a running task, this queues the new task after any tasks already added this way
	/// at a deeper level. Successive calls therefore keep their call order.
	/// </summary>
	public bool AddTaskAtNext(RsTask_Base func)
	{
		if (m_CurrentState == eState.Finish)
		{
			return false;
		}

		func.OwnerGroup = this;

		if (CurrentTask != null)
		{
			int dep = CurrentTaskDepth;
			int idx = 0;

			// For example, if the current depth is 0 and the queue is [X(1), Y(1), Z(0)], the
			// count stops at Z, so the new task goes in at index 2 with depth 1 and runs after X
			// and Y but before Z.
			for (int i = 0; i < AddTaskList.Count; i++)
			{
				RsTaskInfo info = AddTaskList[i];

				if (info.mTask == CurrentTask)
				{
					continue;
				}

				if (info.mAddDepth > dep)
				{
					idx++;
				}
				else
				{
					break;
				}
			}

			AddTaskList.Insert(idx, new RsTaskInfo(func, dep + 1));
		}
		else
		{
			AddTaskList.Add(new RsTaskInfo(func));
		}

		if (CurrentTask != null)
		{
			TaskLog("AddTaskAtNext [ CurrentTask => {0}, NewTask => {1} ]", CurrentTask.DebugString(), func.DebugString());
		}
		else
		{
			TaskLog("AddTaskAtNext [ CurrentTask => {0}, NewTask => {1} ]", CurrentTask, func.DebugString());
		}

		return true;
	}

	/// <summary>
	/// Puts func right after targetTask. If the target is the running task, func goes to the front
	/// of the queue. Returns false when the target is neither running nor pending.
	/// </summary>
	public bool InsertTaskAtNext(RsTask_Base targetTask, RsTask_Base func)
	{
		if (m_CurrentState == eState.Finish)
		{
			return false;
		}

		func.OwnerGroup = this;

		if (CurrentTask == targetTask)
		{
			AddTaskList.Insert(0, new RsTaskInfo(func));
		}
		else
		{
			RsTaskInfo currentTaskInfo = null;

			for (int i = 0; i < AddTaskList.Count; i++)
			{
				RsTaskInfo addTask = AddTaskList[i];

				if (targetTask == addTask.mTask)
				{
					currentTaskInfo = addTask;
					break;
				}
			}

			if (currentTaskInfo != null)
			{
				int index = AddTaskList.IndexOf(currentTaskInfo);
				TaskLog("InsertTaskAtNext [ TargetTask => {0}, NewTask => {1} ]", currentTaskInfo.mTask.DebugString(), func.DebugString());

				if (index >= 0)
				{
					AddTaskList.Insert(index + 1, new RsTaskInfo(func));
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Starts the run only if the key matches the one given to Begin and no run is Doing. A
	/// mismatch returns false without any effect.
	/// </summary>
	public bool Play(string beginKey)
	{
		if (string.IsNullOrEmpty(beginKey))
		{
			RsDebug.Fabric_Critical_Exception("RsTaskGroup.Play < name = {0}, beginKey is null or empty. >", gameObject.name);
		}

		if (BeginKey == beginKey)
		{
			if (m_CurrentState == eState.Doing)
			{
				return false;
			}

			TaskLog("PlayTask [ TaskCount = {0} ]", AddTaskList.Count);

			StopAllCoroutines();
			StartCoroutine(_PlayTaskGroup());

			return true;
		}

		return false;
	}

	/// <summary>
	/// Only applies a print when none is set yet, dividing it over the pending tasks.
	/// _PlayTaskGroup recomputes this division when it starts.
	/// </summary>
	public void ApplyProgressPrint(RsProgressPrint print)
	{
		if (ProgressPrint == null)
		{
			TaskLog("ApplyProgressPrint");

			ProgressPrint = print;
			SettingProgressPrint(ProgressPrint, AddTaskList);
		}
	}

	/// <summary>
	/// Gives each task a slice of print in proportion to TotalTaskAmount. For example, totals of
	/// 100 and 300 give slices of 0–100 and 100–400 out of 400.
	/// </summary>
	void SettingProgressPrint(RsProgressPrint print, List<RsTaskInfo> taskInfoList)
	{
		if ((print != null) && (taskInfoList != null) && (taskInfoList.Count > 0))
		{
			TaskLog("SettingProgressPrint [ CurrentTask = {0}, taskInfoList.Count = {1}, Min = {2}, Max = {3} ]", CurrentTask != null ? CurrentTask.DebugString() : "null", taskInfoList.Count, print.Min, print.Max);

			int total = 0;

			for (int i = 0; i < taskInfoList.Count; i++)
			{
				RsTaskInfo info = taskInfoList[i];
				total += info.mTask.TotalTaskAmount;
			}

			int prog = 0;

			for (int i = 0; i < taskInfoList.Count; i++)
			{
				RsTaskInfo info = taskInfoList[i];

				// A task with child amounts splits its slice in two: its own MyTaskAmount part
				// first, and the remainder kept for tasks it queues. For example, a task with
				// MyTaskAmount 100 and TotalTaskAmount 300 gets 0–100 of 300 for itself and
				// 100–300 of 300 as its child print.
				if (info.mTask.ChildTaskAmount <= 0)
				{
					info.mPrint = print.Split(prog, prog + info.mTask.TotalTaskAmount, total);
					info.mChildPrint = null;
				}
				else
				{
					RsProgressPrint originPrint = print.Split(prog, prog + info.mTask.TotalTaskAmount, total);

					info.mPrint = originPrint.Split(0f, info.mTask.MyTaskAmount, info.mTask.TotalTaskAmount);
					info.mChildPrint = originPrint.Split(info.mTask.MyTaskAmount, info.mTask.TotalTaskAmount, info.mTask.TotalTaskAmount);
				}

				prog += info.mTask.TotalTaskAmount;
			}
		}
	}

	/// <summary>
	/// The main loop. It pops the first pending task, runs it, reports progress, sets its flag and
	/// calls DoTaskAfter, then repeats until the queue is empty.
	/// </summary>
	public IEnumerator _PlayTaskGroup()
	{
		TaskLog("_PlayTaskGroup()");

		float groupStartTime = Time.realtimeSinceStartup;
		float taskAddSeconds = 0;

		m_CurrentState = eState.Doing;

		CurrentTask = null;
		CurrentTaskInfo = null;

		if (ProgressPrint != null)
		{
			ProgressPrint.Output(0, false);
		}

		SettingProgressPrint(ProgressPrint, AddTaskList);
		FinishTaskList.Clear();

		RsTask_Base TempCurrentTask = null;
		RsTaskInfo TempCurrentTaskInfo = null;

		while (AddTaskList.Count > 0)
		{
			float startTime = Time.realtimeSinceStartup;

			CurrentTaskInfo = AddTaskList[0];

			CurrentTask = CurrentTaskInfo.mTask;
			CurrentTaskDepth = CurrentTaskInfo.mAddDepth;

			// Local copies keep the rest of this iteration working on the task that was started,
			// even if the group's fields change while it runs.
			TempCurrentTask = CurrentTask;
			TempCurrentTaskInfo = CurrentTaskInfo;

			string DebugString = TempCurrentTask.DebugString();

			FinishTaskList.Add(TempCurrentTaskInfo);
			AddTaskList.Remove(TempCurrentTaskInfo);

			TempCurrentTask.DoTaskBefore();

			if (TempCurrentTaskInfo.mPrint != null)
			{
				TempCurrentTaskInfo.mPrint.Output(0, false);
			}

			if (TempCurrentTaskInfo.mPrint != null)
			{
				TaskLog("## Start DoTask [ {0} ][ Progress = {1}~{2} ]", TempCurrentTaskInfo.mTask.DebugString(), TempCurrentTaskInfo.mPrint.Min, TempCurrentTaskInfo.mPrint.Max);
			}
			else
			{
				TaskLog("## Start DoTask [ {0} ]", TempCurrentTaskInfo.mTask.DebugString());
			}

			// A task that does not wait for completion is started and treated as done at once. Its
			// progress is set to 1 and its flag is recorded while its coroutine may still be
			// running.
			if (TempCurrentTask.IsWaitComplete)
			{
				yield return StartCoroutine(TempCurrentTask._DoTask(TempCurrentTaskInfo.mPrint));
			}
			else
			{
				StartCoroutine(TempCurrentTask._DoTask(TempCurrentTaskInfo.mPrint));
			}

			if (CurrentTask == null)
			{
				TaskError("CurrentTask is null");
			}

			if (CurrentTaskInfo == null)
			{
				TaskError("CurrentTaskInfo is null");
			}

			if ((TempCurrentTask != null) && (TempCurrentTaskInfo != null))
			{
				if (TempCurrentTaskInfo.mPrint != null)
				{
					TempCurrentTaskInfo.mPrint.Output(1, false);
				}

				if (string.IsNullOrEmpty(TempCurrentTask.CompleteFlag) == false)
				{
					CompleteFlagDic[TempCurrentTask.CompleteFlag] = true;
				}

				TempCurrentTask.DoTaskAfter();

				if (TempCurrentTaskInfo.mPrint != null)
				{
					float taskSeconds = Time.realtimeSinceStartup - startTime;
					taskAddSeconds += taskSeconds;

					float progressNow = TempCurrentTaskInfo.mPrint.Max - TempCurrentTaskInfo.mPrint.Min;
					// If a task takes no measurable time, float division gives infinity rather
					// than an exception. This value is only logged.
					float progressPerSeconds = (progressNow / taskSeconds) * 1000; // 백분율 단위로 계산한것을 1000분율 단위로 보정해줌. 

					TaskLog("## End DoTask [ {0} ][ Seconds = {1}][ Progress = {2}][ ProgressPerSecond = {3}]", TempCurrentTaskInfo.mTask.DebugString(), taskSeconds, TempCurrentTaskInfo.mPrint.Max, progressPerSeconds);
				}
				else
				{
					TaskLog("## End DoTask [ {0} ][ Seconds = {1}]", TempCurrentTaskInfo.mTask.DebugString(), Time.realtimeSinceStartup - startTime);
				}

				// After one frame, tasks queued during this task that have no slice yet share the
				// finished task's child print. If that print is null, they get no slice.
				yield return null;

				List<RsTaskInfo> noPrintList = new List<RsTaskInfo>();

				for (int i = 0; i < AddTaskList.Count; i++)
				{
					RsTaskInfo addTask = AddTaskList[i];

					if (addTask.mPrint == null)
					{
						noPrintList.Add(addTask);
					}
				}

				SettingProgressPrint(TempCurrentTaskInfo.mChildPrint, noPrintList);
			}
			else
			{
				if (TempCurrentTask == null)
				{
					TaskError("TempCurrentTask is null.");
				}

				if (TempCurrentTaskInfo == null)
				{
					TaskError("TempCurrentTaskInfo is null.");
				}

				yield return null;
			}
		}

		if (ProgressPrint != null)
		{
			ProgressPrint.Output(1, false);
		}

		m_CurrentState = eState.Finish;
		TaskLog("CurrentState = Finish [ Seconds = {0}, taskAddSeconds = {1} ]", Time.realtimeSinceStartup - groupStartTime, taskAddSeconds);

		// CompleteFlagDic and TaskLogDic are not cleared here, unlike the queues.
		BeginKey = null;

		AddTaskList.Clear();
		FinishTaskList.Clear();
		CurrentTask = null;
		CurrentTaskInfo = null;
		m_CurrentState = eState.None;
		TaskLog("CurrentState = None");

		if (UseOnce)
		{
			RsTaskGroupManager.Get.Remove(this);
		}
	}

	/// <summary>
	/// Lets the running task update its own progress once per frame.
	/// </summary>
	void Update()
	{
		RsTask_Base task = CurrentTask;

		if (task != null)
		{
			task.ProgressUpdate();
		}
	}

	/// <summary>
	/// With And, every listed flag must have been set, and an empty list returns true. With any
	/// other kind, one set flag is enough, and an empty list returns false.
	/// </summary>
	public bool IsCheckFlag(eTaskCheckFlag calculateKind, List<string> flagList)
	{
		if (calculateKind == eTaskCheckFlag.And)
		{
			for (int i = 0; i < flagList.Count; i++)
			{
				string flag = flagList[i];

				if (CompleteFlagDic.ContainsKey(flag) == false)
				{
					return false;
				}
			}

			return true;
		}
		else
		{
			for (int i = 0; i < flagList.Count; i++)
			{
				string flag = flagList[i];

				if (CompleteFlagDic.ContainsKey(flag))
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Writes the given log lines as XML to a file named after the begin key in the documents
	/// folder.
	/// </summary>
	public void SaveDebugXml(string beginKey, List<string> logs)
	{
		string fileName = string.Format("TaskGroup_{0}.xml", beginKey);

		RsTaskDebugXml debugXml = new RsTaskDebugXml();
		string fileFullPath = RsUtil.pathForDocumentsFile(fileName);

		debugXml.logStrings = logs;

		RsNetConstants.SaveXml(fileFullPath, debugXml);
	}

	/// <summary>
	/// Looks at pending tasks and the current task only. Tasks that have already finished are not
	/// matched.
	/// </summary>
	public bool IsHaveSameRequestName(string taskName)
	{
		for (int i = 0; i < AddTaskList.Count; i++)
		{
			RsTaskInfo task = AddTaskList[i];

			if (task != null && task.mTask != null && task.mTask.RequestString().Equals(taskName))
			{
				return true;
			}
		}

		if (CurrentTaskInfo != null && CurrentTaskInfo.mTask != null && CurrentTaskInfo.mTask.RequestString().Equals(taskName))
		{
			return true;
		}

		return false;
	}
}

/// <summary>
/// Pairs a queued task with its own progress slice and the slice left for its children. mAddDepth
/// is 0 unless the task was added by AddTaskAtNext, which sets the current depth plus one.
/// </summary>
public class RsTaskInfo
{
	public RsTask_Base mTask;
	public RsProgressPrint mPrint;
	public RsProgressPrint mChildPrint;
	public int mAddDepth;

	public RsTaskInfo(RsTask_Base task, int depth = 0)
	{
		mTask = task;
		mAddDepth = depth;
	}
}

/// <summary>
/// Container for the log lines written by SaveDebugXml.
/// </summary>
public class RsTaskDebugXml
{
	[System.Xml.Serialization.XmlElement]
	public List<string> logStrings = new List<string>();
}
