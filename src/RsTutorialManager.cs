/*
 * Runs the game's scripted tutorials from one scene-wide singleton component. Init gathers the
 * child RsTutorialData objects and the tutorial tables, then InitTutorialConditions sorts the open
 * conditions into scene triggers and UI-window triggers and stamps each tutorial and step with its
 * base ID. A saved save point, a scene load or a window opening decides where play starts; the
 * chosen step IDs are queued into a "Tutorial" task group by PlayTutorialTask. StartTutorial and
 * FinishTutorial set and clear global input locks and the per-run counters that steps read. Server
 * requests save progress and grant rewards, and their responses update the user data and may
 * finish the tutorial.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial IDs are multiples of 100 and step IDs are the tutorial ID plus an offset, so code such
/// as 1305 / 100 * 100 = 1300 recovers the owning tutorial; offsets must stay below 100 for that to
/// hold.
/// </summary>
public class RsTutorialManager : MonoBehaviour
{
	
	/// <summary>
	/// Set by Awake and OnEnable, cleared by OnDestroy only when it still points at this component,
	/// and cleared on quit.
	/// </summary>
	private static RsTutorialManager m_instance;

	
	/// <summary>
	/// Base ID of the main tutorial; CheckStartTutorial writes the start action log only for this
	/// base, and GetTutorialInfoBySavePointId matches the same value as a literal.
	/// </summary>
	public const int MainTutorialBaseID = 1;

	
	/// <summary>
	/// Lets callers test for a live manager without going through GET, which may create one.
	/// </summary>
	public static bool IsInstancing
	{
		get
		{
			return RsTutorialManager.m_instance != null;
		}
	}

	
	/// <summary>
	/// Resolves the manager lazily: first the cached instance, then a scene object named
	/// "TutorialManager", and only while playing, while creation is still allowed and after asset
	/// bundles are loaded, a fresh copy of the prefab. In any other case it returns null, so
	/// callers must check.
	/// </summary>
	public static RsTutorialManager GET
	{
		get
		{
			if (RsTutorialManager.m_instance == null)
			{
				GameObject gameObject = GameObject.Find("TutorialManager");
				if (gameObject)
				{
					RsTutorialManager.m_instance = gameObject.GetComponent<RsTutorialManager>();
				}
				else if (Application.isPlaying && null == RsTutorialManager.m_instance && RsTutorialManager.m_IsAllowMake && RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter)
				{
					// The new object's Awake sets m_instance too; the assignment on the next line
					// sets the same value.
					GameObject prefab = (GameObject)RsUtil.ResourcesLoad(Constants.PREFABS + "TutorialManager", eBundleNameType.Singleton_TutorialManager, false, false);
					GameObject instanceObject = UnityEngine.Object.Instantiate<GameObject>(prefab);
					RsTutorialManager.m_instance = instanceObject.GetComponent<RsTutorialManager>();
				}
			}
			return RsTutorialManager.m_instance;
		}
	}

	
	private void OnEnable()
	{
		// Re-registers after the object is disabled and enabled again, so GET keeps returning this
		// component.
		RsTutorialManager.m_instance = this;
	}

	
	/// <summary>
	/// Decides whether InitTutorial may run: the IsAutoStart flag forces a yes, otherwise it is no
	/// once every tutorial is complete or when the game was not entered from login.
	/// </summary>
	private bool CheckAutoStart()
	{
		if (this.IsAutoStart)
		{
			return true;
		}
		if (RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial)
		{
			return false;
		}
		if (!RsGlobalGameStatusMgr.Get.IsStartFromLogin)
		{
			return false;
		}
		return true;
	}

	
	private void Awake()
	{
		// The window handler is subscribed here and removed in OnDestroy or OnApplicationQuit;
		// without that removal the static event would keep calling a dead manager.
		RsTutorialManager.m_instance = this;
		RsUIWindow.OnWindowStateChanged += this.OnWindowStateChanged;
		this.Init();
	}

	
	private void OnDestroy()
	{
		if (RsTutorialManager.m_instance == this)
		{
			RsTutorialManager.m_instance = null;
			RsUIWindow.OnWindowStateChanged -= this.OnWindowStateChanged;
		}
	}

	
	private void OnApplicationQuit()
	{
		// Clearing m_IsAllowMake stops GET from building a new manager while the application shuts
		// down.
		RsTutorialManager.m_IsAllowMake = false;
		RsTutorialManager.m_instance = this;
		if (RsTutorialManager.m_instance)
		{
			RsTutorialManager.m_instance = null;
			RsUIWindow.OnWindowStateChanged -= this.OnWindowStateChanged;
		}
	}

	
	/// <summary>
	/// Entry point for starting tutorials in the current scene. SetComplete_MainRoom is applied on
	/// every call, but the rest runs only once per manager because of InitTutorial_Completed.
	/// </summary>
	public void InitTutorial()
	{
		if (!this.CheckAutoStart())
		{
			return;
		}
		if (this.SetComplete_MainRoom)
		{
			RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom = true;
		}
		if (this.InitTutorial_Completed)
		{
			return;
		}
		this.InitTutorial_Completed = true;
		// A resumed save point takes priority; the scene trigger is tried only when
		// CheckSavedTutorial did not start or select anything.
		if (!this.CheckSavedTutorial() && this.TutorialCondition_OpenScene.Count > 0)
		{
			this.CheckTutorial_OpenScene(Application.loadedLevelName);
		}
	}

	
	/// <summary>
	/// Rebuilds the lookup tables. Tutorial data and strings are cleared and refilled on each call,
	/// while the reward and save-point tables are filled only while empty, so a second Init keeps
	/// their first contents. It always returns true.
	/// </summary>
	public bool Init()
	{
		this.TutorialStrings.Clear();
		this.stringKeyList.Clear();
		this.TutorialDict.Clear();
		// Each RsTutorialData child under this object is one tutorial; with duplicate tutorialIDs
		// the first child wins and the later ones are never loaded.
		RsTutorialData[] componentsInChildren = base.gameObject.GetComponentsInChildren<RsTutorialData>();
		if (componentsInChildren.Length > 0)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if (!this.TutorialDict.ContainsKey(componentsInChildren[i].tutorialID))
				{
					componentsInChildren[i].Load();
					this.TutorialDict.Add(componentsInChildren[i].tutorialID, componentsInChildren[i]);
				}
			}
		}
		// Always true here because TutorialStrings was just cleared; the guard only matters if the
		// clear above is removed.
		if (this.TutorialStrings.Count < 1)
		{
			List<DBC_TutorialString> all = DBC_TutorialString.GetAll();
			if (all != null)
			{
				for (int j = 0; j < all.Count; j++)
				{
					DBC_TutorialString dbc_TutorialString = all[j];
					this.TutorialStrings.Add(dbc_TutorialString.TutorialStringId, dbc_TutorialString.Name);
					this.stringKeyList.Add(dbc_TutorialString.TutorialStringId);
				}
			}
			else
			{
				Constants.Assert(false, "잘못된 파일 읽기 시도");
			}
		}
		if (this.RewardDics.Count < 1)
		{
			List<DBC_TutorialReward> all2 = DBC_TutorialReward.GetAll();
			if (all2 != null)
			{
				for (int k = 0; k < all2.Count; k++)
				{
					DBC_TutorialReward dbc_TutorialReward = all2[k];
					// The reward table holds only a label built from the reward ID, not the
					// reward's contents.
					string value = "보상아이디 " + dbc_TutorialReward.TutorialRewardId;
					this.RewardDics.Add(dbc_TutorialReward.TutorialRewardId, value);
				}
			}
			else
			{
				Constants.Assert(false, "잘못된 파일 읽기 시도");
			}
		}
		if (this.SavePointIdDic.Count < 1)
		{
			List<DBC_TutorialSavePoint> all3 = DBC_TutorialSavePoint.GetAll();
			if (all3 != null)
			{
				for (int l = 0; l < all3.Count; l++)
				{
					// Keys are the save point ID as text, so lookups must use strings; the sorts
					// below work on the values, not on these keys.
					this.SavePointIdDic.Add(string.Empty + all3[l].SavePointId, all3[l]);
				}
			}
			else
			{
				Constants.Assert(false, "잘못된 파일 읽기 시도");
			}
		}
		// LoadTutorialCondition always returns true, so conditions are rebuilt on every Init.
		if (this.LoadTutorialCondition())
		{
			this.InitTutorialConditions();
		}
		return true;
	}

	
	/// <summary>
	/// Turns table rows into TutorialOpenCondition objects, splits them by trigger type and pushes
	/// the resulting base IDs down to every tutorial and step. Any exception inside is caught and
	/// only asserted and reported, so a bad row leaves the tables partly built.
	/// </summary>
	public void InitTutorialConditions()
	{
		// Covers callers that invoke this directly without Init having loaded the table.
		if (this.TutorialDBCDatas == null)
		{
			this.LoadTutorialCondition();
		}
		try
		{
			if (this.TutorialDBCDatas != null)
			{
				for (int i = 0; i < this.TutorialDBCDatas.Count; i++)
				{
					DBC_TutorialData dbc_TutorialData = this.TutorialDBCDatas[i];
					TutorialOpenCondition tutorialOpenCondition = new TutorialOpenCondition();
					tutorialOpenCondition.SetByDB(dbc_TutorialData);
					// Entries already present, for example from TutorialConditions_Data
					// deserialized in LoadTutorialCondition, are not replaced by the table rows.
					if (!this.TutorialConditions.ContainsKey(dbc_TutorialData.TutorialId))
					{
						this.TutorialConditions.Add(dbc_TutorialData.TutorialId, tutorialOpenCondition);
					}
				}
				// Both trigger collections are rebuilt from scratch, so a second call does not add
				// duplicates.
				this.TutorialCondition_OpenScene.Clear();
				this.TutorialCondition_OpenUI.Clear();
				Dictionary<int, TutorialOpenCondition>.Enumerator enumerator = this.TutorialConditions.GetEnumerator();
				while (enumerator.MoveNext())
				{
					TutorialOpenCondition value = enumerator.Current.Value;
					if (value.openCondition == TOpenCondition.OPEN_SCENE)
					{
						if (!this.TutorialCondition_OpenScene.Contains(value))
						{
							this.TutorialCondition_OpenScene.Add(value);
						}
					}
					else if (value.openCondition == TOpenCondition.OPEN_UI)
					{
						// Only the first condition per window type is kept; a later one for the
						// same window can never fire.
						if (!this.TutorialCondition_OpenUI.ContainsKey(value.UIWindowType))
						{
							this.TutorialCondition_OpenUI.Add(value.UIWindowType, value);
						}
						// Records the base ID of the friend-home window trigger in a field of its
						// own.
						if (value.UIWindowType.Equals("Friend_home_main"))
						{
							this.BaseId_Friend_home_main = value.BaseTutorialID;
						}
					}
				}
				// Runs after the conditions are complete because GetBaseTutorialID searches them;
				// each step gets its tutorial's base ID so steps can report saves against that
				// base.
				Dictionary<int, RsTutorialData>.Enumerator enumerator2 = this.TutorialDict.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					RsTutorialData value2 = enumerator2.Current.Value;
					value2.baseTutorialID = this.GetBaseTutorialID(value2);
					SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator3 = value2.TutorialStepDic.GetEnumerator();
					while (enumerator3.MoveNext())
					{
						RsTask_TutorialStep value3 = enumerator3.Current.Value;
						value3.TutorialBaseId = value2.baseTutorialID;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Constants.Assert(this.TutorialDict.Count != 0 && this.TutorialConditions.Count != 0, "맵 데이터 초기화 실패!!");
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				RsUtil.Fabric_Exception(ex.ToString(), ex.StackTrace, 2);
			}
		}
	}

	
	/// <summary>
	/// Returns the base of the first condition whose Start–End range contains the tutorial's ID, or
	/// 0 when none does. Example: a condition with StartTutorialId 1000, EndTutorialId 1900 and
	/// base 1 gives tutorial 1300 the base 1.
	/// </summary>
	private int GetBaseTutorialID(RsTutorialData data)
	{
		Dictionary<int, TutorialOpenCondition>.Enumerator enumerator = this.TutorialConditions.GetEnumerator();
		while (enumerator.MoveNext())
		{
			TutorialOpenCondition value = enumerator.Current.Value;
			if (data.tutorialID >= value.StartTutorialId && data.tutorialID <= value.EndTutorialId)
			{
				return value.BaseTutorialID;
			}
		}
		return 0;
	}

	
	/// <summary>
	/// Resumes the main tutorial from the user's saved save point. It returns true when a saved
	/// point was handled, including cases where play could not start, and false when there is no
	/// save or no matching main-tutorial step, letting InitTutorial fall back to the scene trigger.
	/// </summary>
	public bool CheckSavedTutorial()
	{
		// A saved point whose step is marked IgnoreNextSteps is moved on to the next save point;
		// any other value comes back unchanged, and 0 means nothing was saved.
		int savePointId = this.IsCorrectSavePoint(RsGlobalUserMgr.Get.MyData.Tutorial.Saved_SavePointId);
		if (savePointId != 0)
		{
			// When the save point was moved on, play starts at the step that owns the new save
			// point instead of the one after it.
			if (savePointId != RsGlobalUserMgr.Get.MyData.Tutorial.Saved_SavePointId)
			{
				if (this.GetTutorialInfoBySavePointId(savePointId, out this.PlayTutorialID, out this.PlayTutorialStepID))
				{
					if (this.PlayTutorialID == 0)
					{
						return false;
					}
					if (this.CheckPlayNextStepPossible(this.PlayTutorialStepID))
					{
						this.PlayTutorialTask();
					}
					return true;
				}
			}
			else
			{
				if (this.GetTutorialInfoBySavePointId(savePointId, out this.PlayTutorialID, out this.PlayTutorialStepID))
				{
					if (this.PlayTutorialID == 0)
					{
						return false;
					}
					// For an unchanged save point, play resumes after the saved step: a SavePoint
					// step supplies its Next_StepId, any other step adds 1.
					int nextStepId = this.GetNextStepId(this.PlayTutorialStepID);
					// Example: PlayTutorialID is 1000, the saved step 1001 is not a SavePoint
					// step, so next is 1002; 1002 − 1000 = 2, so it drops back to 1001 and the
					// first step is replayed.
					if (nextStepId - this.PlayTutorialID == 2)
					{
						nextStepId--;
					}
					if (this.CheckPlayNextStepPossible(nextStepId))
					{
						this.PlayTutorialStepID = nextStepId;
						this.PlayTutorialTask();
					}
					return true;
				}
			}
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// Starts the first scene trigger whose SceneName matches; the MainRoom scene is skipped once
	/// its tutorial is done.
	/// </summary>
	public void CheckTutorial_OpenScene(string sceneName)
	{
		if (sceneName.Equals("MainRoom") && RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
		{
			return;
		}
		for (int i = 0; i < this.TutorialCondition_OpenScene.Count; i++)
		{
			TutorialOpenCondition tutorialOpenCondition = this.TutorialCondition_OpenScene[i];
			if (tutorialOpenCondition.SceneName.Equals(sceneName))
			{
				base.StartCoroutine(this.CheckStartTutorial(tutorialOpenCondition.BaseTutorialID));
				return;
			}
		}
	}

	
	/// <summary>
	/// Starts the tutorial tied to a window type. The same type twice in a row is ignored, and
	/// lastWindowType is updated even when no condition exists for it.
	/// </summary>
	public void CheckTutorial_OpenUI(string type)
	{
		if (this.lastWindowType.Equals(type))
		{
			return;
		}
		this.lastWindowType = type;
		TutorialOpenCondition tutorialOpenCondition;
		if (this.TutorialCondition_OpenUI.ContainsKey(type) && this.TutorialCondition_OpenUI.TryGetValue(type, out tutorialOpenCondition))
		{
			bool isStartable = false;
			// Friend tutorials may start only while visiting a friend's home, and all others only
			// outside one.
			if (tutorialOpenCondition.isFriendTutorial)
			{
				if (ObjectManager.instance.isFriendHome)
				{
					isStartable = true;
				}
				else
				{
					isStartable = false;
				}
			}
			else if (ObjectManager.instance.isFriendHome)
			{
				isStartable = false;
			}
			else
			{
				isStartable = true;
			}
			if (isStartable)
			{
				base.StartCoroutine(this.CheckStartTutorial_UI(tutorialOpenCondition.BaseTutorialID));
			}
		}
	}

	
	/// <summary>
	/// Feeds each window that reaches Show or ShowAction into CheckTutorial_OpenUI, but only
	/// between MainRoom completion and completion of all tutorials, and never while a tutorial is
	/// already running.
	/// </summary>
	private void OnWindowStateChanged(RsUIWindow window, eRsWindowType winType, RsUIWindow.UIState prevState, RsUIWindow.UIState newState)
	{
		if (newState == RsUIWindow.UIState.Show || newState == RsUIWindow.UIState.ShowAction)
		{
			if (!Constants.IsStartTutorial)
			{
				if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
				{
					if (!RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial)
					{
						// The guestbook window counts only in write mode, request windows never
						// count, and the dressing room counts only in the player's own home.
						if (winType == eRsWindowType.Guestbook_user_write && RsUIMode.WindowGuestBookWrite.EditType != GuestBookEditType.WRITE)
						{
							return;
						}
						if (winType == eRsWindowType.Request_main || winType == eRsWindowType.Request_Ready)
						{
							return;
						}
						if (winType == eRsWindowType.Dressroom_main && ObjectManager.instance.CurFieldType != FieldType.MyHome)
						{
							return;
						}
						this.CheckTutorial_OpenUI(winType.ToString());
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Polls every frame while a step has turned on CheckFarms, so SetFarmsComplete follows the
	/// field as the player places farms.
	/// </summary>
	private void Update()
	{
		if (this.CheckFarms)
		{
			this.SetFarmsComplete = this.CheckPostion(this.farmsCoords);
		}
	}

	
	/// <summary>
	/// Returns true once every entry of coords is found in Field_FarmCoords; an empty list returns
	/// false because the loop never runs. Example: three coords with two present ends with
	/// foundCount 2 and returns false.
	/// </summary>
	public bool CheckPostion(List<TileCoord> coords)
	{
		int foundCount = 0;
		for (int i = 0; i < coords.Count; i++)
		{
			if (this.Field_FarmCoords.Contains(coords[i]))
			{
				foundCount++;
			}
			if (foundCount == coords.Count)
			{
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Adds an empty tutorial as a child named "Tutorial_&lt;id&gt;" under the next free ID, so
	/// Init finds it again.
	/// </summary>
	public void AddTutorialData()
	{
		int tutorialDataId = this.GetTutorialDataId();
		GameObject gameObject = new GameObject();
		RsTutorialData rsTutorialData = gameObject.AddComponent<RsTutorialData>();
		rsTutorialData.tutorialID = tutorialDataId;
		gameObject.transform.parent = base.transform;
		gameObject.name = "Tutorial_" + tutorialDataId;
		this.TutorialDict.Add(tutorialDataId, rsTutorialData);
	}

	
	public List<RsTutorialData> GetTutorialDataList()
	{
		return new List<RsTutorialData>(this.TutorialDict.Values);
	}

	
	/// <summary>
	/// Tries 1000, 1100, 1200… and returns the first ID not yet in TutorialDict, keeping IDs on
	/// multiples of 100.
	/// </summary>
	public int GetTutorialDataId()
	{
		int tutorialId = 1000;
		while (this.TutorialDict.ContainsKey(tutorialId))
		{
			tutorialId += 100;
		}
		return tutorialId;
	}

	
	/// <summary>
	/// Returns the first free step ID after the tutorial's own ID, e.g. 1303 when 1301 and 1302
	/// exist. The Dictionary indexer throws KeyNotFoundException if the tutorial is not in
	/// TutorialDict.
	/// </summary>
	public int GetTutorialStepID(int tutorialID)
	{
		int stepOffset = 1;
		while (this.TutorialDict[tutorialID].TutorialStepDic.ContainsKey(tutorialID + stepOffset))
		{
			stepOffset++;
		}
		return tutorialID + stepOffset;
	}

	
	/// <summary>
	/// Locks input and queues every step of PlayTutorialID from PlayTutorialStepID onward into a
	/// new "Tutorial" task group, then plays it. Set both IDs before calling.
	/// </summary>
	public void PlayTutorialTask()
	{
		this.StartTutorial();
		// The click mask is only used before the MainRoom tutorial is done.
		if (!RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
		{
			this.ShowClickMask();
		}
		RsTutorialData rsTutorialData = null;
		// A new group replaces the previous reference on each call.
		this.TutorialTaskGroup = RsTaskGroup.MakeTaskGroup("Tutorial", null, true);
		if (this.TutorialDict.Count > 0)
		{
			if (this.TutorialTaskGroup.Begin("Tutorial", null))
			{
				// If PlayTutorialID is not in TutorialDict, the group is played with no steps
				// added.
				if (this.TutorialDict.TryGetValue(this.PlayTutorialID, out rsTutorialData))
				{
					SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator = rsTutorialData.TutorialStepDic.GetEnumerator();
					while (enumerator.MoveNext())
					{
						RsTask_TutorialStep value = enumerator.Current.Value;
						// TutorialStepDic is a SortedDictionary, so steps are met in ascending ID
						// order; earlier steps are skipped by the ID comparison.
						if (value.TutorialStepId >= this.PlayTutorialStepID)
						{
							this.TutorialTaskGroup.AddTaskAtNext(value);
						}
					}
				}
				this.TutorialTaskGroup.Play("Tutorial");
			}
		}
		else
		{
			// With no tutorial data at all, everything is marked complete so the triggers stop
			// firing.
			this.FinishTutorial();
			RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom = true;
			RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial = true;
		}
	}

	
	/// <summary>
	/// Skips the remaining steps and queues only the SavePoint step of the save point after
	/// savePointId, so that point is still recorded. Play is called even when Begin fails.
	/// </summary>
	public void SaveFinishSavePoint(int savePointId)
	{
		this.TutorialTaskGroup = RsTaskGroup.MakeTaskGroup("Tutorial", null, true);
		if (this.TutorialTaskGroup.Begin("Tutorial", null))
		{
			RsTask_TutorialStep_SavePoint nextSavePointStep = this.GetNextSavePointStep(savePointId);
			this.TutorialTaskGroup.AddTaskAtNext(nextSavePointStep);
		}
		this.TutorialTaskGroup.Play("Tutorial");
	}

	
	/// <summary>
	/// Sets the global locks that other systems read while a tutorial runs; FinishTutorial must
	/// undo each one.
	/// </summary>
	private void StartTutorial()
	{
		Constants.IsStartTutorial = true;
		RsInputManager.instance.SetStopTouch(true);
		Constants.TUTO_LOCK_CAMERADRAG = true;
		Constants.TUTO_LOCK_UISCROLL = true;
		RsUIMode.WindowCraftingMake.m_CountSlider.thumb.GetComponent<Collider2D>().enabled = false;
		this.IsStopClick = true;
		this.Lock_UI_Open = true;
		this.LockItemDrag = true;
	}

	
	/// <summary>
	/// Undoes StartTutorial and resets every value that steps watch for completion, so the next
	/// tutorial starts from zeros and empty strings. It also tears down the click mask and
	/// re-enables disabled buttons.
	/// </summary>
	public void FinishTutorial()
	{
		Constants.IsStartTutorial = false;
		RsInputManager.instance.SetStopTouch(false);
		Constants.TUTO_LOCK_CAMERADRAG = false;
		Constants.TUTO_LOCK_UISCROLL = false;
		this.IsStopClick = false;
		this.Lock_UI_Open = false;
		this.LockItemDrag = false;
		RsUIMode.WindowCraftingMake.m_CountSlider.thumb.GetComponent<Collider2D>().enabled = true;
		if (RsUIAchieveAlarm.instance != null)
		{
			RsUIAchieveAlarm.instance.CheckAlarmAfterTutorial();
		}
		if (RsPanoramaManager.GET != null)
		{
			RsPanoramaManager.GET.StartPanorama = true;
		}
		// These fields are written by the CheckTutorial* recorders and by steps; leaving them set
		// would let a later step see an old action as already done.
		this.TouchedItemId = 0;
		this.LongTouchedItemId = 0;
		this.BuyItemId = 0;
		this.SellItemId = 0;
		this.Farm_ItemId = 0;
		this.HarvestOne_ItemId = 0;
		this.Harvest_Now_ItemId = 0;
		this.BuyFarmCount = 0;
		this.Crops_Plants_Count = 0;
		this.Harvest_Item_Count = 0;
		this.Click_Button_Name = string.Empty;
		this.Drop_TargetId = 0;
		this.Click_Target_Button_Name = string.Empty;
		this.TargetTileCoord = default(TileCoord);
		this.TargetItemId = 0;
		this.LockItemDrag = false;
		this.Lock_UI_Open = false;
		this.OnCameraMoving = false;
		this.CharSeat_Complete = false;
		this.RemoveClickMask();
		this.ResetButtons();
	}

	
	/// <summary>
	/// Re-enables every button stored by SetDisableButtons, skipping ones destroyed since, and
	/// empties the list. Exceptions are swallowed so finishing a tutorial always gets past this
	/// point.
	/// </summary>
	public void ResetButtons()
	{
		try
		{
			if (this.disabledButtons != null)
			{
				for (int i = 0; i < this.disabledButtons.Count; i++)
				{
					RsUIButton rsUIButton = this.disabledButtons[i];
					if (rsUIButton != null)
					{
						rsUIButton.isEnabled = true;
					}
				}
				this.disabledButtons.Clear();
			}
		}
		catch (Exception)
		{
		}
	}

	
	/// <summary>
	/// Places an indicator at a world position converted into NGUI space and stores it under name
	/// for ClearArrow. TAP and HOLD clone the scene's indicator objects, ARROW clones the prefab.
	/// </summary>
	public GameObject ShowArrow(Vector3 pos, string name, TArrowType arrowType)
	{
		GameObject arrowPrefab = null;
		GameObject arrowParent = CameraCtrl.instance.mUIRoot.gameObject;
		switch (arrowType)
		{
		case TArrowType.TAP:
			arrowPrefab = this.Indicator_Touch.gameObject;
			break;
		case TArrowType.HOLD:
			arrowPrefab = this.Indicator_Hold.gameObject;
			break;
		case TArrowType.ARROW:
			arrowPrefab = this.Indicator_Arrow_Prefab;
			arrowParent = CameraCtrl.instance.mUIRoot.gameObject;
			break;
		}
		Vector3 nguiPos = RsUtil.CalcWorldToNgui(pos);
		GameObject arrowObject = this.AddArrow(nguiPos, arrowPrefab, arrowParent);
		// Dictionary.Add throws if an arrow with this name is still registered; ClearArrow
		// destroys the object and removes its key.
		this.ArrowObjectList.Add(name, arrowObject);
		return arrowObject;
	}

	
	/// <summary>
	/// Creates the indicator as a child of targetParent and then sets its world position.
	/// </summary>
	public GameObject AddArrow(Vector3 pos, GameObject prefab, GameObject targetParent)
	{
		GameObject gameObject = NGUITools.AddChild(targetParent, prefab);
		gameObject.transform.position = pos;
		return gameObject;
	}

	
	/// <summary>
	/// UI targets go back to the indicator manager; field targets are destroyed and their names
	/// freed for reuse. Errors are only reported when the network kind is Valrinor.
	/// </summary>
	public void ClearArrow(string name, TArrowTargetType arrowType)
	{
		try
		{
			switch (arrowType)
			{
			case TArrowTargetType.UI_BUTTON_NAME:
			case TArrowTargetType.UI_ITEM:
			{
				UIWidget uiwidget = null;
				if (this.ArrowUIWidgetList.TryGetValue(name, out uiwidget))
				{
					RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(uiwidget);
				}
				break;
			}
			case TArrowTargetType.FIELD_COORD:
			case TArrowTargetType.FIELD_OBJECT:
			{
				GameObject gameObject;
				if (this.ArrowObjectList.TryGetValue(name, out gameObject))
				{
					UnityEngine.Object.DestroyImmediate(gameObject);
					this.ArrowObjectList.Remove(name);
				}
				break;
			}
			}
		}
		catch (Exception ex)
		{
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				RsUtil.Fabric_Exception(ex.ToString(), ex.StackTrace, 2);
			}
		}
	}

	
	public void ClearAllArrows()
	{
		// Destroys the objects and empties ArrowObjectList, so ShowArrow can reuse the same
		// names afterwards.
		List<string> arrowNames = new List<string>(this.ArrowObjectList.Keys);
		for (int i = 0; i < this.ArrowObjectList.Count; i++)
		{
			UnityEngine.Object.DestroyImmediate(this.ArrowObjectList[arrowNames[i]]);
		}
		this.ArrowObjectList.Clear();
	}

	
	/// <summary>
	/// Collects the ArrowName of every arrow step in a tutorial, in step order, so callers can
	/// clear that tutorial's arrows by name; an unknown ID gives an empty list.
	/// </summary>
	public List<string> GetArrowKeys(int tutorialId)
	{
		List<string> arrowNames = new List<string>();
		RsTutorialData rsTutorialData;
		if (this.TutorialDict.TryGetValue(tutorialId, out rsTutorialData))
		{
			SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator = rsTutorialData.TutorialStepDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				RsTask_TutorialStep value = enumerator.Current.Value;
				if (value.TutorialType.Equals("RsTask_TutorialStep_Arrow"))
				{
					RsTask_TutorialStep_Arrow rsTask_TutorialStep_Arrow = value as RsTask_TutorialStep_Arrow;
					arrowNames.Add(rsTask_TutorialStep_Arrow.ArrowName);
				}
			}
		}
		return arrowNames;
	}

	
	/// <summary>
	/// The CheckTutorial* recorders store only while a tutorial runs, so normal play leaves the
	/// step targets untouched.
	/// </summary>
	public void CheckTutorialItemSell(int id)
	{
		if (Constants.IsStartTutorial)
		{
			this.SellItemId = id;
		}
	}

	
	public void CheckTutorialItemBuy(int id)
	{
		if (Constants.IsStartTutorial)
		{
			this.BuyItemId = id;
		}
	}

	
	/// <summary>
	/// The counters add up across calls until FinishTutorial clears them, e.g. three plantings give
	/// Crops_Plants_Count 3.
	/// </summary>
	public void CheckTutorialItemFarming(int id)
	{
		if (Constants.IsStartTutorial)
		{
			this.Farm_ItemId = id;
			this.Crops_Plants_Count++;
		}
	}

	
	public void CheckTutorialItemHarvestOne(int id)
	{
		if (Constants.IsStartTutorial)
		{
			this.HarvestOne_ItemId = id;
			this.Harvest_Item_Count++;
		}
	}

	
	public void CheckTutorialItemHarvestNow(int id)
	{
		if (Constants.IsStartTutorial)
		{
			this.Harvest_Now_ItemId = id;
		}
	}

	
	public void CheckTutorial_ButtonClick(string name)
	{
		if (Constants.IsStartTutorial)
		{
			this.Click_Button_Name = name;
		}
	}

	
	/// <summary>
	/// Needs at least two positions: the guide appears at posList[0] and StartMove first moves it
	/// to posList[1]. Only the last coroutine handle is kept.
	/// </summary>
	public void MoveDragGuide(List<Vector3> posList, float duration, TDragGuideUIType guideUItype, int drag_TargetItemId)
	{
		if (this.ShowDragGuide(posList[0], guideUItype, drag_TargetItemId))
		{
			this.dragCoroutine = base.StartCoroutine(this.StartMove(posList, duration));
		}
	}

	
	/// <summary>
	/// Builds the drag indicator and shows the dragged item's sprite only for ITEM guides with a
	/// non-zero item ID; otherwise the sprite is hidden.
	/// </summary>
	public GameObject ShowDragGuide(Vector3 pos, TDragGuideUIType guideUItype, int drag_TargetItemId)
	{
		GameObject gameObject = this.Indicator_Drag.gameObject;
		this.mDragIndicator = this.AddDragGuide(gameObject, pos);
		RsDragIndicatorCtrl component = this.mDragIndicator.GetComponent<RsDragIndicatorCtrl>();
		if (component != null)
		{
			if (guideUItype == TDragGuideUIType.ITEM && drag_TargetItemId != 0)
			{
				component.SetItemSprite(drag_TargetItemId);
			}
			else
			{
				component.SetHideSprite();
			}
		}
		return this.mDragIndicator.gameObject;
	}

	
	/// <summary>
	/// Parents the clone under the UI camera and turns on its tween animation; the result is also
	/// kept in mDragIndicator.
	/// </summary>
	public RsUIIndicator AddDragGuide(GameObject obj, Vector3 pos)
	{
		GameObject gameObject = NGUITools.AddChild(CameraCtrl.instance.mUICamera.gameObject, obj);
		gameObject.transform.position = pos;
		this.mDragIndicator = gameObject.GetComponent<RsUIIndicator>();
		this.mDragIndicator.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable);
		return this.mDragIndicator;
	}

	
	/// <summary>
	/// Clearing StartDrag also ends StartMove's loop on its next pass, even if no coroutine handle
	/// was stored.
	/// </summary>
	public void ClearDragGuide()
	{
		try
		{
			this.StartDrag = false;
			if (this.dragCoroutine != null)
			{
				base.StopCoroutine(this.dragCoroutine);
			}
			if (this.mDragIndicator != null && this.mDragIndicator.gameObject != null)
			{
				UnityEngine.Object.DestroyImmediate(this.mDragIndicator.gameObject);
			}
		}
		catch (Exception)
		{
		}
	}

	
	/// <summary>
	/// Moves the indicator through posList in a loop until StartDrag is cleared, turning the
	/// particles off during the jump back to the start.
	/// </summary>
	private IEnumerator StartMove(List<Vector3> posList, float duration)
	{
		this.mPosList = posList;
		this.StartDrag = true;
		float delay = duration;
		ParticleSystem[] particle = this.mDragIndicator.gameObject.GetComponentsInChildren<ParticleSystem>();
		// Starts at 1 because ShowDragGuide already placed the indicator at posList[0].
		int posIndex = 1;
		while (this.StartDrag)
		{
			// Each new cycle restores the move time and turns the particles back on.
			if (posIndex == 1)
			{
				delay = duration;
				for (int j = 0; j < particle.Length; j++)
				{
					particle[j].gameObject.SetActive(true);
				}
			}
			iTween.MoveTo(this.mDragIndicator.gameObject, posList[posIndex], delay);
			yield return new WaitForSeconds(duration);
			posIndex++;
			// Example with three points: moves to 1, then 2; the index reaches 3, so the delay
			// drops to 0, the index wraps to 0 and the particles go off; the next pass jumps to
			// posList[0] at once, then the index 1 starts a new cycle.
			if (posIndex == posList.Count)
			{
				delay = 0f;
				posIndex = 0;
				for (int k = 0; k < particle.Length; k++)
				{
					particle[k].gameObject.SetActive(false);
				}
			}
		}
		yield return new WaitForEndOfFrame();
		yield break;
	}

	
	/// <summary>
	/// Starts a scene-triggered tutorial. With the Valrinor network kind the check is local and
	/// play starts at the base's first step; otherwise the server is asked and OnResCheckTutorial
	/// starts it.
	/// </summary>
	private IEnumerator CheckStartTutorial(int TutorialBaseID)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID))
			{
				TutorialOpenCondition tutorialOpenCondition;
				if (this.TutorialConditions.TryGetValue(TutorialBaseID, out tutorialOpenCondition))
				{
					this.PlayTutorialID = tutorialOpenCondition.StartTutorialId;
					// The first step is the start tutorial ID plus 1, e.g. 1001 for tutorial 1000.
					this.PlayTutorialStepID = this.PlayTutorialID + 1;
					if (TutorialBaseID == 1)
					{
						RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.TutorialStart, null, null, null);
					}
					this.PlayTutorialTask();
				}
			}
		}
		else if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID))
		{
			REQ_TutorialStartCheck info = new REQ_TutorialStartCheck();
			info.TutorialBaseID = TutorialBaseID;
			yield return RsNetwork.Get.Request<RES_TutorialStartCheck>(info, new RsCommandEvent<RES_TutorialStartCheck, EventArgs>(this.OnResCheckTutorial), 0f);
		}
		yield return new WaitForFixedUpdate();
		yield break;
	}

	
	/// <summary>
	/// Same as CheckStartTutorial, but with the local check it also looks at the first step: if it
	/// is a SavePoint step whose save point is already complete, only the next save point is
	/// replayed through SaveFinishSavePoint.
	/// </summary>
	private IEnumerator CheckStartTutorial_UI(int TutorialBaseID)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID))
			{
				bool startFlag = true;
				TutorialOpenCondition tutorialOpenCondition;
				if (this.TutorialConditions.TryGetValue(TutorialBaseID, out tutorialOpenCondition))
				{
					this.PlayTutorialID = tutorialOpenCondition.StartTutorialId;
					this.PlayTutorialStepID = this.PlayTutorialID + 1;
					int completedSavePointId = 0;
					RsTutorialData rsTutorialData;
					if (this.TutorialDict.TryGetValue(this.PlayTutorialID, out rsTutorialData))
					{
						SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator = rsTutorialData.TutorialStepDic.GetEnumerator();
						while (enumerator.MoveNext())
						{
							RsTask_TutorialStep value = enumerator.Current.Value;
							if (value.TutorialStepId == this.PlayTutorialStepID)
							{
								RsTask_TutorialStep_SavePoint rsTask_TutorialStep_SavePoint = value as RsTask_TutorialStep_SavePoint;
								if (rsTask_TutorialStep_SavePoint != null)
								{
									if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(rsTask_TutorialStep_SavePoint.SavePointId))
									{
										startFlag = false;
										completedSavePointId = rsTask_TutorialStep_SavePoint.SavePointId;
									}
									else
									{
										startFlag = true;
									}
								}
							}
						}
					}
					// startFlag is left true when the first step is not a SavePoint step or cannot
					// be found.
					if (startFlag)
					{
						this.PlayTutorialTask();
					}
					else
					{
						this.SaveFinishSavePoint(completedSavePointId);
					}
				}
			}
		}
		else if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID))
		{
			REQ_TutorialStartCheck info = new REQ_TutorialStartCheck();
			info.TutorialBaseID = TutorialBaseID;
			yield return RsNetwork.Get.Request<RES_TutorialStartCheck>(info, new RsCommandEvent<RES_TutorialStartCheck, EventArgs>(this.OnResCheckTutorial), 0f);
		}
		yield return new WaitForFixedUpdate();
		yield break;
	}

	
	/// <summary>
	/// Server reply for a start check. It repeats the local first-step test from
	/// CheckStartTutorial_UI; on failure it logs and returns NextExecute.
	/// </summary>
	public eCommonResponse OnResCheckTutorial(Ref_CmdResult cmdResult, RES_TutorialStartCheck data, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			Debug.LogError(cmdResult);
			return eCommonResponse.NextExecute;
		}
		bool startFlag = true;
		TutorialOpenCondition tutorialOpenCondition;
		if (this.TutorialConditions.TryGetValue(data.TutorialBaseID, out tutorialOpenCondition))
		{
			this.PlayTutorialID = tutorialOpenCondition.StartTutorialId;
			this.PlayTutorialStepID = this.PlayTutorialID + 1;
			int completedSavePointId = 0;
			RsTutorialData rsTutorialData;
			if (this.TutorialDict.TryGetValue(this.PlayTutorialID, out rsTutorialData))
			{
				SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator = rsTutorialData.TutorialStepDic.GetEnumerator();
				while (enumerator.MoveNext())
				{
					RsTask_TutorialStep value = enumerator.Current.Value;
					if (value.TutorialStepId == this.PlayTutorialStepID)
					{
						RsTask_TutorialStep_SavePoint rsTask_TutorialStep_SavePoint = value as RsTask_TutorialStep_SavePoint;
						if (rsTask_TutorialStep_SavePoint != null)
						{
							if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(rsTask_TutorialStep_SavePoint.SavePointId))
							{
								startFlag = false;
								completedSavePointId = rsTask_TutorialStep_SavePoint.SavePointId;
							}
							else
							{
								startFlag = true;
							}
						}
					}
				}
			}
			if (startFlag)
			{
				this.PlayTutorialTask();
			}
			else
			{
				this.SaveFinishSavePoint(completedSavePointId);
			}
		}
		return eCommonResponse.PassThrough;
	}

	
	/// <summary>
	/// Maps a save point to the one to resume from: if any step holding spid is marked
	/// IgnoreNextSteps, it returns the next higher save point ID from the table, otherwise spid
	/// itself.
	/// </summary>
	public int IsCorrectSavePoint(int spid)
	{
		Dictionary<int, RsTutorialData>.Enumerator enumerator = this.TutorialDict.GetEnumerator();
		while (enumerator.MoveNext())
		{
			SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator2 = enumerator.Current.Value.TutorialStepDic.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				RsTask_TutorialStep value = enumerator2.Current.Value;
				// The sort is by numeric ID, so "next" means the next larger SavePointId, not the
				// next row of the table.
				if (value.SavePointId == spid && value.IgnoreNextSteps)
				{
					List<DBC_TutorialSavePoint> savePoints = new List<DBC_TutorialSavePoint>(this.SavePointIdDic.Values);
					savePoints.Sort(delegate(DBC_TutorialSavePoint left, DBC_TutorialSavePoint right)
					{
						if (left.SavePointId < right.SavePointId)
						{
							return -1;
						}
						if (left.SavePointId > right.SavePointId)
						{
							return 1;
						}
						return 0;
					});
					for (int i = 0; i < savePoints.Count; i++)
					{
						if (savePoints[i].SavePointId == spid)
						{
							// Throws when spid is the highest save point, since there is no savePoints[i
							// + 1]; callers only reach here for a step flagged IgnoreNextSteps.
							return savePoints[i + 1].SavePointId;
						}
					}
				}
			}
		}
		return spid;
	}

	
	/// <summary>
	/// Finds, inside the tutorial that holds spid, the SavePoint step carrying the next higher save
	/// point ID, or null when no tutorial has one.
	/// </summary>
	public RsTask_TutorialStep_SavePoint GetNextSavePointStep(int spid)
	{
		Dictionary<int, RsTutorialData>.Enumerator enumerator = this.TutorialDict.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsTutorialData value = enumerator.Current.Value;
			int savePointID = 0;
			SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator2 = value.TutorialStepDic.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				RsTask_TutorialStep value2 = enumerator2.Current.Value;
				// The scan keeps going after a match, so the last match sets savePointID; with one
				// step per save point that is the same value.
				if (value2.SavePointId == spid)
				{
					List<DBC_TutorialSavePoint> savePoints = new List<DBC_TutorialSavePoint>(this.SavePointIdDic.Values);
					savePoints.Sort(delegate(DBC_TutorialSavePoint left, DBC_TutorialSavePoint right)
					{
						if (left.SavePointId < right.SavePointId)
						{
							return -1;
						}
						if (left.SavePointId > right.SavePointId)
						{
							return 1;
						}
						return 0;
					});
					for (int i = 0; i < savePoints.Count; i++)
					{
						if (savePoints[i].SavePointId == spid)
						{
							savePointID = savePoints[i + 1].SavePointId;
						}
					}
				}
			}
			// The search stays within the same tutorial, so a next save point that belongs to
			// another tutorial is not found there.
			SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator3 = value.TutorialStepDic.GetEnumerator();
			while (enumerator3.MoveNext())
			{
				RsTask_TutorialStep value3 = enumerator3.Current.Value;
				if (value3.SavePointId == savePointID)
				{
					RsTask_TutorialStep_SavePoint rsTask_TutorialStep_SavePoint = value3 as RsTask_TutorialStep_SavePoint;
					if (rsTask_TutorialStep_SavePoint != null)
					{
						return rsTask_TutorialStep_SavePoint;
					}
				}
			}
		}
		return null;
	}

	
	/// <summary>
	/// Looks up the step that holds a save point and returns its tutorial and step IDs.
	/// </summary>
	private bool GetTutorialInfoBySavePointId(int savePointId, out int tutorialId, out int stepId)
	{
		Dictionary<int, RsTutorialData>.Enumerator enumerator = this.TutorialDict.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsTutorialData value = enumerator.Current.Value;
			// The search stops with false as soon as it meets a tutorial whose base is not 1, so
			// only main-tutorial entries met before that can match.
			if (value.baseTutorialID != 1)
			{
				tutorialId = 0;
				stepId = 0;
				return false;
			}
			SortedDictionary<int, RsTask_TutorialStep>.Enumerator enumerator2 = value.TutorialStepDic.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				RsTask_TutorialStep value2 = enumerator2.Current.Value;
				if (value2.SavePointId == savePointId)
				{
					tutorialId = value2.TutorialId;
					stepId = value2.TutorialStepId;
					return true;
				}
			}
		}
		tutorialId = 0;
		stepId = 0;
		return false;
	}

	
	/// <summary>
	/// Sends progress for a base; the reply goes to OnResSaveTutorial.
	/// </summary>
	public IEnumerator SaveTutorial(int Tutorial_Base_Id, int savePointId, bool isTutorialFinish = false)
	{
		REQ_TutorialInfo info = new REQ_TutorialInfo();
		info.Tutorial_Base_Id = Tutorial_Base_Id;
		info.LastPlay_SavePointID = savePointId;
		info.isTutorialFinish = isTutorialFinish;
		yield return RsNetwork.Get.Request<RES_TutorialInfo>(info, new RsCommandEvent<RES_TutorialInfo, EventArgs>(this.OnResSaveTutorial), 0f);
		yield return null;
		yield break;
	}

	
	/// <summary>
	/// Replaces the user's tutorial state with the server copy; a finished base also unlocks input,
	/// is marked complete and may mark MainRoom done. A failure is only logged.
	/// </summary>
	public eCommonResponse OnResSaveTutorial(Ref_CmdResult cmdResult, RES_TutorialInfo data, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			Debug.LogError(cmdResult);
			return eCommonResponse.NextExecute;
		}
		RsGlobalUserMgr.Get.MyData.Tutorial.SetByDB(data.Tutorial);
		if (data.isTutorialFinish)
		{
			this.FinishTutorial();
			RsGlobalUserMgr.Get.MyData.Tutorial.AddTutorialBaseComplete(data.Tutorial_Base_Id);
			this.CheckMainRoomComplete(data.Tutorial_Base_Id);
		}
		return eCommonResponse.PassThrough;
	}

	
	/// <summary>
	/// Jumps to an arbitrary step, e.g. 1305 plays tutorial 1300 from step 1305 if that step
	/// exists.
	/// </summary>
	public void PlayNextStep(int mStepId)
	{
		this.PlayTutorialID = mStepId / 100 * 100;
		if (this.CheckPlayNextStepPossible(mStepId))
		{
			this.PlayTutorialStepID = mStepId;
			this.PlayTutorialTask();
		}
	}

	
	/// <summary>
	/// Marks MainRoom done only for a base whose condition names that scene, and only once; it then
	/// sets up NPC data and allows the panorama.
	/// </summary>
	public void CheckMainRoomComplete(int baseId)
	{
		TutorialOpenCondition tutorialOpenCondition;
		if (this.TutorialConditions.TryGetValue(baseId, out tutorialOpenCondition) && tutorialOpenCondition.SceneName == "MainRoom" && !RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
		{
			RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom = true;
			RsNPCManager.Get.initNpcDatas();
			if (RsPanoramaManager.GET != null)
			{
				RsPanoramaManager.GET.StartPanorama = true;
			}
		}
	}

	
	/// <summary>
	/// Sets PlayTutorialID from the step ID as a side effect, even when it returns false, and
	/// asserts when the tutorial or the step is missing.
	/// </summary>
	private bool CheckPlayNextStepPossible(int mStepID)
	{
		this.PlayTutorialID = mStepID / 100 * 100;
		RsTutorialData rsTutorialData;
		if (this.TutorialDict.TryGetValue(this.PlayTutorialID, out rsTutorialData))
		{
			if (rsTutorialData.TutorialStepDic.ContainsKey(mStepID))
			{
				return true;
			}
			Constants.Assert(false, "다음스텝의 아이디가 없다!");
			return false;
		}
		else
		{
			Constants.Assert(false, "파이널 스텝이 없음. 튜토로얼 아이디: " + this.PlayTutorialID);
		}
		return false;
	}

	
	/// <summary>
	/// Returns the step after currentStepID: a SavePoint step's Next_StepId, otherwise the ID plus
	/// 1; 0 with an assert when the step is missing.
	/// </summary>
	private int GetNextStepId(int currentStepID)
	{
		int nextStepId = 0;
		int key = currentStepID / 100 * 100;
		RsTutorialData rsTutorialData;
		RsTask_TutorialStep rsTask_TutorialStep;
		if (this.TutorialDict.TryGetValue(key, out rsTutorialData) && rsTutorialData.TutorialStepDic.TryGetValue(currentStepID, out rsTask_TutorialStep))
		{
			RsTask_TutorialStep_SavePoint rsTask_TutorialStep_SavePoint = rsTask_TutorialStep as RsTask_TutorialStep_SavePoint;
			if (rsTask_TutorialStep_SavePoint != null)
			{
				return nextStepId = rsTask_TutorialStep_SavePoint.Next_StepId;
			}
			return nextStepId = currentStepID + 1;
		}
		else
		{
			Constants.Assert(false, "해당 스텝아이디의 SavePoint Step이 없음");
		}
		return nextStepId;
	}

	
	/// <summary>
	/// Returns the next higher save point ID after spid, or spid when it is not in the table.
	/// </summary>
	private int GetNextSavePoint(int spid)
	{
		int result = spid;
		List<DBC_TutorialSavePoint> savePoints = new List<DBC_TutorialSavePoint>(this.SavePointIdDic.Values);
		if (savePoints != null)
		{
			savePoints.Sort(delegate(DBC_TutorialSavePoint left, DBC_TutorialSavePoint right)
			{
				if (left.SavePointId < right.SavePointId)
				{
					return -1;
				}
				if (left.SavePointId > right.SavePointId)
				{
					return 1;
				}
				return 0;
			});
			for (int i = 0; i < savePoints.Count; i++)
			{
				if (savePoints[i].SavePointId == spid)
				{
					result = savePoints[i + 1].SavePointId;
				}
			}
			return result;
		}
		Constants.Assert(false, "잘못된 파일 읽기 시도");
		return result;
	}

	
	/// <summary>
	/// Asks the server for a tutorial reward; OnResRewardItem applies it.
	/// </summary>
	public IEnumerator RequestRewardItem(int Reward_Id)
	{
		REQ_Tutorial_RequestItem data = new REQ_Tutorial_RequestItem();
		data.Reward_Id = Reward_Id;
		yield return RsNetwork.Get.Request<RES_Tutorial_RequestItem>(data, new RsCommandEvent<RES_Tutorial_RequestItem, EventArgs>(this.OnResRewardItem), 0f);
		yield return null;
		yield break;
	}

	
	/// <summary>
	/// Applies the inventory and profile sent by the server, then, unless ShowResultPopup is off,
	/// shows the granted gold, hearts, free cash and items in the reward window. A failure is only
	/// logged.
	/// </summary>
	public eCommonResponse OnResRewardItem(Ref_CmdResult cmdResult, RES_Tutorial_RequestItem data, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			Debug.LogError(cmdResult);
			return eCommonResponse.PassThrough;
		}
		RsGlobalUserMgr.Get.MyData.SetInventoryByDB(data.Inventory);
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.Profile);
		if (this.ShowResultPopup)
		{
			SaveTutorialRes saveTutorialRes = new SaveTutorialRes();
			saveTutorialRes.money = new UserMoney();
			saveTutorialRes.money.gold = data.Reward_Gold;
			saveTutorialRes.money.heart = data.Reward_Heart;
			saveTutorialRes.money.cashFree = data.Reward_Cash;
			CDHudDisplay.SettingBegin(saveTutorialRes.money, true);
			saveTutorialRes.stackItemInventory = new ModifiedInfo<int, UserStackItem>();
			saveTutorialRes.stackItemInventory.added = new Dictionary<int, UserStackItem>();
			saveTutorialRes.dressroom = new List<UserDressroomItem>();
			foreach (int rewardItemId in data.Reward_Items.Keys)
			{
				UserStackItem userStackItem = new UserStackItem();
				userStackItem.itemId = rewardItemId;
				userStackItem.count = data.Reward_Items[rewardItemId];
				saveTutorialRes.stackItemInventory.added.Add(rewardItemId, userStackItem);
			}
			RsUIMode.WindowTutorialReward.ShowTutorialRewardWindow(saveTutorialRes);
		}
		return eCommonResponse.PassThrough;
	}

	
	/// <summary>
	/// Applies a locally built reward result. When popUp is set the window shows how far each
	/// currency rises above the current profile, so the deltas must be worked out before SetByDB
	/// below replaces the profile.
	/// </summary>
	public void Onres_RewaraItem_Valrinor(SaveTutorialRes data)
	{
		if (data.popUp)
		{
			SaveTutorialRes saveTutorialRes = new SaveTutorialRes();
			saveTutorialRes.money = new UserMoney();
			saveTutorialRes.stackItemInventory = new ModifiedInfo<int, UserStackItem>();
			saveTutorialRes.stackItemInventory.added = new Dictionary<int, UserStackItem>();
			saveTutorialRes.stackItemInventory.updated = new Dictionary<int, UserStackItem>();
			saveTutorialRes.stackItemInventory.removed = new List<int>();
			saveTutorialRes.dressroom = new List<UserDressroomItem>();
			// Example: incoming gold 1500 against 1000 in the profile shows 500; a value at or
			// below the current amount is left unset.
			if (data.money.gold > RsGlobalUserMgr.Get.MyData.Profile.Gold)
			{
				saveTutorialRes.money.gold = data.money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
			}
			if (data.money.heart > RsGlobalUserMgr.Get.MyData.Profile.Heart)
			{
				saveTutorialRes.money.heart = data.money.heart - RsGlobalUserMgr.Get.MyData.Profile.Heart;
			}
			if (data.money.cashFree > RsGlobalUserMgr.Get.MyData.Profile.Cash_Free)
			{
				saveTutorialRes.money.cashFree = data.money.cashFree - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
			}
			if (data.money.cashPay > RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay)
			{
				saveTutorialRes.money.cashPay = data.money.cashPay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
			}
			CDHudDisplay.SettingBegin(saveTutorialRes.money, true);
			saveTutorialRes.stackItemInventory = data.stackItemInventory;
			saveTutorialRes.dressroom = data.dressroom;
			RsUIMode.WindowTutorialReward.ShowTutorialRewardWindow(saveTutorialRes);
		}
		if (data.money != null)
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
		}
		if (data.stackItemInventory != null)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.stackItemInventory);
		}
		if (data.dressroom != null)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.dressroom, null, null, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		}
		// Tells waiting steps that the reward has been applied.
		this.IsSaveComplete = true;
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
	}

	
	/// <summary>
	/// Reloads the table rows and, when TutorialConditions_Data holds JSON, replaces the whole
	/// condition table with it; it always returns true.
	/// </summary>
	public bool LoadTutorialCondition()
	{
		this.TutorialDBCDatas = DBC_TutorialData.GetAll();
		if (!string.IsNullOrEmpty(this.TutorialConditions_Data))
		{
			this.TutorialConditions = RsNetFunction.ToObject<Dictionary<int, TutorialOpenCondition>>(this.TutorialConditions_Data);
		}
		return true;
	}

	
	/// <summary>
	/// Stores the conditions as JSON in the hidden serialized field so LoadTutorialCondition can
	/// restore them.
	/// </summary>
	public void SaveTutorialCondition()
	{
		this.TutorialConditions_Data = RsNetFunction.ToJson(this.TutorialConditions, false);
	}

	
	/// <summary>
	/// Shows a colored floor highlight at a tile range, created on first use and reused afterwards.
	/// The size passed is one larger per axis, with Y given before X.
	/// </summary>
	public void SetFlatTile(TileCoord startCoord, int sizeX, int sizeY)
	{
		this.FlatTileColor = new Color(1f, 0.84705883f, 0.1882353f, 0.54901963f);
		if (this.flatTile == null)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(RsUtil.ResourcesLoad("Etc/FlatTile", eBundleNameType.Etc, false, false));
			this.flatTile = gameObject.GetComponentInChildren<FlatTileCtrl>();
		}
		if (this.flatTile != null)
		{
			this.flatTile.IsForTutorialArrow = true;
			this.flatTile.gameObject.transform.parent = base.transform;
			this.flatTile.gameObject.transform.localPosition = RsFieldTileMgr.Get.GetWorldPosByTileCoord(startCoord, eRsFieldZValue.Zero);
			this.flatTile.furniture = null;
			this.flatTile.tile.SortingLayerName = RsSortingLayer.Field;
			this.flatTile.SetFlatTile(eRsFieldObjectKind.Furniture_Floor, sizeY + 1, sizeX + 1);
			this.flatTile.SetColor(this.FlatTileColor);
			this.flatTile.gameObject.SetActive(true);
		}
	}

	
	public void HideFlatTile()
	{
		if (this.flatTile != null)
		{
			this.flatTile.gameObject.SetActive(false);
		}
	}

	
	/// <summary>
	/// Creates the mask under the UI camera on first use; after RemoveClickMask destroys it,
	/// Unity's null check makes the next call create it again.
	/// </summary>
	public void ShowClickMask()
	{
		if (this.ClickMask == null)
		{
			this.ClickMask = NGUITools.AddChild(CameraCtrl.instance.mUICamera.gameObject, this.Prefab_ClickMask);
		}
		this.ClickMask.SetActive(true);
	}

	
	public void HideClickMask()
	{
		if (this.ClickMask != null)
		{
			this.ClickMask.SetActive(false);
		}
	}

	
	public void RemoveClickMask()
	{
		if (this.ClickMask != null)
		{
			NGUITools.DestroyImmediate(this.ClickMask);
		}
	}

	
	/// <summary>
	/// Editor aid: marks the farm tiles being polled and the drag-guide path.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (this.CheckFarms)
		{
			Gizmos.color = Color.red;
			for (int i = 0; i < this.farmsCoords.Count; i++)
			{
				Gizmos.DrawWireSphere(RsFieldTileMgr.Get.GetWorldPosByTileCoord(this.farmsCoords[i], eRsFieldZValue.Zero), 0.2f);
			}
		}
		if (this.StartDrag)
		{
			Gizmos.color = Color.red;
			for (int i = 0; i < this.mPosList.Count; i++)
			{
				Gizmos.DrawWireSphere(this.mPosList[i], 0.2f);
			}
		}
	}

	
	/// <summary>
	/// Keeps a duplicate-free set of save point IDs that IsContains answers for.
	/// </summary>
	public void AddSavePoint(int spID)
	{
		if (!this.UsingSavePointIds.Contains(spID))
		{
			this.UsingSavePointIds.Add(spID);
		}
	}

	
	public void RemoveSavePoint(int spID)
	{
		if (this.UsingSavePointIds.Contains(spID))
		{
			this.UsingSavePointIds.Remove(spID);
		}
	}

	
	public bool IsContains(int spID)
	{
		return this.UsingSavePointIds.Contains(spID);
	}

	
	/// <summary>
	/// Disables every active button and records each one once in the singleton's list so
	/// ResetButtons can restore them.
	/// </summary>
	public void SetDisableButtons()
	{
		RsUIButton[] activeButtons = NGUITools.FindActive<RsUIButton>();
		for (int i = 0; i < activeButtons.Length; i++)
		{
			activeButtons[i].isEnabled = false;
			if (!RsTutorialManager.GET.disabledButtons.Contains(activeButtons[i]))
			{
				RsTutorialManager.GET.disabledButtons.Add(activeButtons[i]);
			}
		}
	}

	
	/// <summary>
	/// Removes every on-screen tutorial helper so a reconnect starts without leftovers.
	/// </summary>
	public void ResetByReconnect()
	{
		this.ClearAllArrows();
		this.ClearDragGuide();
		this.HideFlatTile();
		this.RemoveClickMask();
	}

	
	/// <summary>
	/// Stores the reply type of the last successful request, or null after a failure, for steps
	/// that wait on a response.
	/// </summary>
	public void SetResStatus(Type resType, Ref_CmdResult cmdResult)
	{
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			this.CheckResType = resType;
		}
		else
		{
			this.CheckResType = null;
		}
	}

	
	/// <summary>
	/// Keyed by tutorial ID; Init rebuilds it from child objects.
	/// </summary>
	public Dictionary<int, RsTutorialData> TutorialDict = new Dictionary<int, RsTutorialData>();

	
	public Dictionary<int, string> TutorialStrings = new Dictionary<int, string>();

	
	public Dictionary<int, string> RewardDics = new Dictionary<int, string>();

	
	public List<DBC_TutorialData> TutorialDBCDatas = new List<DBC_TutorialData>();

	
	/// <summary>
	/// Keyed by the save point ID as a string.
	/// </summary>
	public Dictionary<string, DBC_TutorialSavePoint> SavePointIdDic = new Dictionary<string, DBC_TutorialSavePoint>();

	
	/// <summary>
	/// Filled only through AddSavePoint and RemoveSavePoint.
	/// </summary>
	private List<int> UsingSavePointIds = new List<int>();

	
	public Dictionary<int, RsNPCAICtrl> TutorialNPCList = new Dictionary<int, RsNPCAICtrl>();

	
	private RsTaskGroup TutorialTaskGroup;

	
	public List<TileCoord> Field_FarmCoords = new List<TileCoord>();

	
	/// <summary>
	/// Current tutorial and the step to start from; several methods set both before calling
	/// PlayTutorialTask.
	/// </summary>
	public int PlayTutorialID;

	
	public int PlayTutorialStepID;

	
	public int LastTutorialID;

	
	public int LastTutorialStepID;

	
	public int TouchedItemId;

	
	public int LongTouchedItemId;

	
	public int BuyItemId;

	
	public int SellItemId;

	
	public int Farm_ItemId;

	
	public int HarvestOne_ItemId;

	
	public int Harvest_Now_ItemId;

	
	public int BuyFarmCount;

	
	public int Crops_Plants_Count;

	
	public int Harvest_Item_Count;

	
	public int Drop_TargetId;

	
	public TileCoord TargetTileCoord;

	
	public int TargetItemId;

	
	public bool LockItemDrag;

	
	public bool Lock_UI_Open;

	
	public bool OnCameraMoving;

	
	public bool CharSeat_Complete;

	
	public bool IsSaveComplete;

	
	public GameObject Indicator_Arrow_Prefab;

	
	public RsUIIndicator Indicator_Drag;

	
	public RsUIIndicator Indicator_Touch;

	
	public RsUIIndicator Indicator_Hold;

	
	public bool IsStopClick;

	
	public GameObject Tab_Target;

	
	public string Click_Button_Name = string.Empty;

	
	public string Click_Target_Button_Name = string.Empty;

	
	public string Market_SearchKeyword = string.Empty;

	
	/// <summary>
	/// Keyed by the table row's TutorialId and looked up with base IDs by the start checks.
	/// </summary>
	public Dictionary<int, TutorialOpenCondition> TutorialConditions = new Dictionary<int, TutorialOpenCondition>();

	
	/// <summary>
	/// JSON copy of TutorialConditions written by SaveTutorialCondition.
	/// </summary>
	[HideInInspector]
	public string TutorialConditions_Data = string.Empty;

	
	/// <summary>
	/// Filled by InitTutorialConditions; searched in order by CheckTutorial_OpenScene.
	/// </summary>
	public List<TutorialOpenCondition> TutorialCondition_OpenScene = new List<TutorialOpenCondition>();

	
	/// <summary>
	/// Keyed by window type name, as produced by eRsWindowType.ToString().
	/// </summary>
	public Dictionary<string, TutorialOpenCondition> TutorialCondition_OpenUI = new Dictionary<string, TutorialOpenCondition>();

	
	/// <summary>
	/// Buttons turned off by SetDisableButtons and turned on again by ResetButtons.
	/// </summary>
	public List<RsUIButton> disabledButtons = new List<RsUIButton>();

	
	public bool IsTutorialReady;

	
	public bool OnSavePointTest;

	
	public bool IsAutoStart;

	
	public TCompleteType CurrentCompleteType = TCompleteType.None;

	
	public bool SetComplete_MainRoom;

	
	/// <summary>
	/// Guards InitTutorial so it runs only once per manager.
	/// </summary>
	private bool InitTutorial_Completed;

	
	[HideInInspector]
	public List<int> stringKeyList = new List<int>();

	
	public int BaseId_Friend_home_main;

	
	public bool CheckFarms;

	
	/// <summary>
	/// Last window type passed to CheckTutorial_OpenUI, used to ignore repeats.
	/// </summary>
	private string lastWindowType = string.Empty;

	
	public List<TileCoord> farmsCoords = new List<TileCoord>();

	
	public bool SetFarmsComplete;

	
	public bool ignoreUntilNextSavePoint;

	
	private bool isShowTalkButton;

	
	private RsUIIndicator mDragIndicator;

	
	public Coroutine dragCoroutine;

	
	private bool StartDrag;

	
	/// <summary>
	/// Arrow objects by name; ShowArrow adds, ClearArrow and ClearAllArrows remove.
	/// </summary>
	public Dictionary<string, GameObject> ArrowObjectList = new Dictionary<string, GameObject>();

	
	public Dictionary<string, UIWidget> ArrowUIWidgetList = new Dictionary<string, UIWidget>();

	
	[HideInInspector]
	public bool ShowResultPopup = true;

	
	private List<Vector3> mPosList = new List<Vector3>();

	
	private FlatTileCtrl flatTile;

	
	public Color FlatTileColor;

	
	public GameObject Prefab_ClickMask;

	
	private GameObject ClickMask;

	
	/// <summary>
	/// Set by SetResStatus.
	/// </summary>
	public Type CheckResType;

	
	/// <summary>
	/// Cleared on quit so GET stops creating managers.
	/// </summary>
	private static bool m_IsAllowMake = true;
}
