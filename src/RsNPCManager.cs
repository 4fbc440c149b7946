using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// NPC 관리 - 방에 나오는 NPC(초대/임시), 소환 NPC, 퀘스트 NPC 를 띄우고 치우며, NPC AI 데이터 그룹(자식 RsNPCAIDataGroup)을 가진다.
/// 프리팹은 Singleton_NPCManager 번들의 "RsNPCManager".
/// </summary>
public class RsNPCManager : MonoBehaviour
{
	private static RsNPCManager m_Instance;
	private static bool m_IsAllowMake = true;

	public static bool IsInstancing { get { return m_Instance != null; } }

	public static RsNPCManager Get
	{
		get
		{
			if (m_Instance == null && m_IsAllowMake)
			{
				GameObject go = RsUtil.PrefabToGameObject("RsNPCManager", eBundleNameType.Singleton_NPCManager);
				if (go == null)
				{
					go = new GameObject("RsNPCManager");
					go.AddComponent<RsNPCManager>();
				}
				go.name = "RsNPCManager";
				m_Instance = go.GetComponent<RsNPCManager>();
				DontDestroyOnLoad(go);
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// 임시 NPC 로 띄울 NPC ID 들 (MyHome)
	/// </summary>
	public List<int> TempNpcIds = new List<int>();

	/// <summary>
	/// 자동 방문 NPC 로 띄울 NPC ID 들
	/// </summary>
	public List<int> AutoSpawnNpcIds = new List<int>();

	/// <summary>
	/// 초대 NPC 가 사라지기 전까지 머무는 시간
	/// </summary>
	public float InviteNpcStaySeconds = 5f;

	[NonSerialized] public Dictionary<int, RsNPCAIDataGroup> NpcAIDataGroupDic = new Dictionary<int, RsNPCAIDataGroup>();

	/// <summary>
	/// 방에 나와 있는 NPC (초대, 임시, 자동 방문)
	/// </summary>
	[NonSerialized] public List<RsNPCAICtrl> SpawnedNPCList = new List<RsNPCAICtrl>();

	/// <summary>
	/// 소환 NPC (NPC ID -> NPC)
	/// </summary>
	[NonSerialized] public Dictionary<int, RsNPCAICtrl> SpawnedSummonNPCList = new Dictionary<int, RsNPCAICtrl>();

	/// <summary>
	/// 퀘스트 NPC (퀘스트 ID 순)
	/// </summary>
	[NonSerialized] public SortedList<int, RsNPCAICtrl> SpawnedQuestNPCList = new SortedList<int, RsNPCAICtrl>();

	/// <summary>
	/// 지금 떠 있는 대화 버튼
	/// </summary>
	[NonSerialized] public GameObject SpawnedTalkBtn;

	/// <summary>
	/// 제작 완료가 있었는지 (소환 NPC 제작 연출)
	/// </summary>
	[NonSerialized] public bool hasCraftComplete = false;

	private RsNPCAICtrl mCurrentNPC;
	private Coroutine mAutoSpawn;

	void Awake()
	{
		if (m_Instance == null)
			m_Instance = this;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	void OnApplicationQuit()
	{
		m_IsAllowMake = false;
	}

	public IEnumerator Init()
	{
		initNpcDatas();
		yield return null;
	}

	/// <summary>
	/// 자식의 AI 데이터 그룹들을 그룹 ID 로 모은다
	/// </summary>
	public void initNpcDatas()
	{
		NpcAIDataGroupDic.Clear();
		foreach (DBC_NPCAIDataGroup row in DBC_NPCAIDataGroup.GetAll())
		{
			if (transform.Find("AIGroup_" + row.AIGroupId) != null)
				continue;
			RsNPCAIDataGroup dbGroup = new GameObject("AIGroup_" + row.AIGroupId).AddComponent<RsNPCAIDataGroup>();
			dbGroup.transform.parent = transform;
			dbGroup.SetByDB(row);
			dbGroup.LoadAIData();
		}
		RsNPCAIDataGroup[] groups = GetComponentsInChildren<RsNPCAIDataGroup>(true);
		for (int i = 0; i < groups.Length; ++i)
		{
			NpcAIDataGroupDic[groups[i].AIGroupId] = groups[i];
		}
	}

	/// <summary>
	/// 그룹 안에서 아직 쓰지 않은 AI ID (가장 큰 ID + 1)
	/// </summary>
	public int GetNewAIID(int groupId)
	{
		RsNPCAIDataGroup group;
		if (!NpcAIDataGroupDic.TryGetValue(groupId, out group) || group.NpcAIDataDic.Count == 0)
			return 1;

		int max = 0;
		foreach (int id in group.NpcAIDataDic.Keys)
			max = Mathf.Max(max, id);
		return max + 1;
	}

	/// <summary>
	/// 지금 AI 를 진행 중인 NPC (카메라가 따라간다)
	/// </summary>
	public GameObject GetCurrentNPC()
	{
		if (mCurrentNPC != null && mCurrentNPC.objHandler != null)
			return mCurrentNPC.objHandler.gameObject;
		return null;
	}

	//--------------------------------------------------------------------------------------
	// 띄우기

	private RsNPCAICtrl SpawnNPCCtrl(int npcId, TileCoord coord, out RsObjectHandler handler)
	{
		handler = null;
		if (ObjectPoolManager.instance == null || RsFieldTileMgr.Get == null)
			return null;

		handler = ObjectPoolManager.instance.SpawnNPCHandler(transform.root.parent, Vector3.zero);
		if (handler == null)
			return null;

		handler.DisplayType = RsObjectHandler.eDisplay.Npc;
		handler.DisplayNpcID = npcId;
		handler.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero);
		handler.SpawnObject();

		RsNPCAICtrl ctrl = handler.GetComponent<RsNPCAICtrl>();
		if (ctrl != null)
		{
			ctrl.objHandler = handler;
			ctrl.isSpwanByQuest = false;
			ctrl.isSpwanBySummon = false;
			ctrl.isOwnFriend = false;
			handler.CharObj.OnClickNPC = ctrl.OnClickNPC;
		}
		return ctrl;
	}

	private bool GetRandomCoord(out TileCoord coord)
	{
		coord = TileCoord.zero;
		return RsFieldTileMgr.Get != null
			&& RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out coord, eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor);
	}

	/// <summary>
	/// 가구 옆에 NPC 를 띄우고 animName 을 재생한다. 다 띄우면 onSpawned, 잠시 뒤 스스로 사라진다 (초대 NPC)
	/// </summary>
	public RsNPCAICtrl SpawnNPC(int npcId, string animName, string script, RsPlacementObject placementObject, ref RsObjectHandler handler, Action onSpawned = null)
	{
		TileCoord coord;
		if (!GetRandomCoord(out coord))
			coord = TileCoord.zero;

		if (placementObject != null)
		{
			TileCoord near = new TileCoord();
			bool found = false;
			placementObject.FindNearSurroundCoord(eRsWalkableKind.CharObject, coord, ref near, ref found);
			if (found)
				coord = near;
		}

		RsNPCAICtrl ctrl = SpawnNPCCtrl(npcId, coord, out handler);
		if (ctrl == null)
			return null;

		SpawnedNPCList.Add(ctrl);

		if (!string.IsNullOrEmpty(animName) && handler.CharObj != null && handler.CharObj.SkelAnimControl != null)
		{
			handler.CharObj.SkelAnimControl.SetAniState(animName, RsSkelAnimControl.ePlayType.AutoSetting, true, true);
		}

		if (!string.IsNullOrEmpty(script))
		{
			Debug.Log(string.Format("RsNPCManager.SpawnNPC [{0}] {1}", npcId, script));
		}

		if (onSpawned != null)
			onSpawned();

		ctrl.StartInviteNPCDespawn(null);
		return ctrl;
	}

	/// <summary>
	/// 임시 NPC (MyHome 에 들어올 때)
	/// </summary>
	public void SpawnTempNpc()
	{
		for (int i = 0; i < TempNpcIds.Count; ++i)
		{
			if (CheckNPCSpawned(TempNpcIds[i]))
				continue;
			TileCoord coord;
			if (!GetRandomCoord(out coord))
				return;
			RsObjectHandler handler;
			RsNPCAICtrl ctrl = SpawnNPCCtrl(TempNpcIds[i], coord, out handler);
			if (ctrl != null)
			{
				SpawnedNPCList.Add(ctrl);
				ctrl.StartNPCWandering();
				StartVisitAI(ctrl, TempNpcIds[i]);
			}
		}
	}

	/// <summary>
	/// 방문 NPC 의 AI 그룹(NPCVISIT)이 있으면 시작 AI 부터 진행한다
	/// </summary>
	private void StartVisitAI(RsNPCAICtrl ctrl, int npcId)
	{
		if (NpcAIDataGroupDic.Count == 0)
			initNpcDatas();
		foreach (RsNPCAIDataGroup group in NpcAIDataGroupDic.Values)
		{
			if (group.OwnerNPCId != npcId || group.AITargetType != Type_AITargetType.NPCVISIT)
				continue;
			foreach (RsNPCAIData data in group.NpcAIDataDic.Values)
			{
				if (data.IsStartType)
				{
					ctrl.StartNPCAI(group, data.AIID);
					return;
				}
			}
		}
	}

	/// <summary>
	/// 자동 방문 NPC 를 하나 띄운다 (이미 나와 있지 않은 것 중에서)
	/// </summary>
	public void StartAutoSpwan()
	{
		List<int> candidates = new List<int>();
		for (int i = 0; i < AutoSpawnNpcIds.Count; ++i)
		{
			if (!CheckNPCSpawned(AutoSpawnNpcIds[i]) && !SpawnedSummonNPCList.ContainsKey(AutoSpawnNpcIds[i]))
				candidates.Add(AutoSpawnNpcIds[i]);
		}
		if (candidates.Count == 0)
			return;

		TileCoord coord;
		if (!GetRandomCoord(out coord))
			return;

		int npcId = candidates[UnityEngine.Random.Range(0, candidates.Count)];
		RsObjectHandler handler;
		RsNPCAICtrl ctrl = SpawnNPCCtrl(npcId, coord, out handler);
		if (ctrl != null)
		{
			SpawnedNPCList.Add(ctrl);
			ctrl.StartNPCWandering();
		}
	}

	//--------------------------------------------------------------------------------------
	// 소환 NPC

	public RsNPCAICtrl SpawnSummonNPC(int npcId, TileCoord coord, long summonBaseObjectKey, bool isOwnFriend = false)
	{
		RsNPCAICtrl ctrl;
		if (SpawnedSummonNPCList.TryGetValue(npcId, out ctrl))
			return ctrl;

		RsObjectHandler handler;
		ctrl = SpawnNPCCtrl(npcId, coord, out handler);
		if (ctrl == null)
			return null;

		ctrl.isSpwanBySummon = true;
		ctrl.isOwnFriend = isOwnFriend;
		ctrl.SummonBaseObjectKey = summonBaseObjectKey;
		SpawnedSummonNPCList.Add(npcId, ctrl);
		ctrl.StartRandomAction();
		return ctrl;
	}

	public void DespawnSummonNPC(int npcId)
	{
		RsNPCAICtrl ctrl;
		if (SpawnedSummonNPCList.TryGetValue(npcId, out ctrl))
		{
			SpawnedSummonNPCList.Remove(npcId);
			if (ctrl != null)
				ctrl.Despawn();
		}
	}

	/// <summary>
	/// 친구 방문 때 띄운 친구의 소환 NPC 를 모두 치운다
	/// </summary>
	public void DespawnSummonNPC_Friend_All()
	{
		List<int> ids = new List<int>();
		foreach (KeyValuePair<int, RsNPCAICtrl> pair in SpawnedSummonNPCList)
		{
			if (pair.Value == null || pair.Value.isOwnFriend)
				ids.Add(pair.Key);
		}
		for (int i = 0; i < ids.Count; ++i)
			DespawnSummonNPC(ids[i]);
	}

	public bool CheckSummonNPCSpawned(int[] npcIds)
	{
		if (npcIds == null)
			return false;
		for (int i = 0; i < npcIds.Length; ++i)
		{
			if (SpawnedSummonNPCList.ContainsKey(npcIds[i]))
				return true;
		}
		return false;
	}

	public bool CheckNPCSpawned(int npcId)
	{
		for (int i = 0; i < SpawnedNPCList.Count; ++i)
		{
			RsNPCAICtrl ctrl = SpawnedNPCList[i];
			if (ctrl != null && ctrl.objHandler != null && ctrl.objHandler.DisplayNpcID == npcId)
				return true;
		}
		return false;
	}

	public bool CheckNPCSpawned(int[] npcIds)
	{
		if (npcIds == null)
			return false;
		for (int i = 0; i < npcIds.Length; ++i)
		{
			if (CheckNPCSpawned(npcIds[i]))
				return true;
		}
		return false;
	}

	/// <summary>
	/// 소환 NPC 들을 보이거나 숨긴다. isAction 이면 보일 때 각자 행동을 시작한다
	/// </summary>
	public void SetSummonNPCActive(bool isActive, bool isAction = false)
	{
		foreach (RsNPCAICtrl ctrl in SpawnedSummonNPCList.Values)
		{
			if (ctrl == null || ctrl.objHandler == null)
				continue;
			ctrl.objHandler.gameObject.SetActive(isActive);
			if (isActive && isAction)
				ctrl.StartRandomAction();
			else if (!isActive)
				ctrl.StopSummonNPCAI();
		}
	}

	private RsNPCAICtrl GetRandomSummonNPC()
	{
		List<RsNPCAICtrl> list = new List<RsNPCAICtrl>();
		foreach (RsNPCAICtrl ctrl in SpawnedSummonNPCList.Values)
		{
			if (ctrl != null && ctrl.objHandler != null && ctrl.objHandler.gameObject.activeInHierarchy)
				list.Add(ctrl);
		}
		return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : null;
	}

	/// <summary>
	/// 소환 NPC 하나에게 actionType 행동을 시킨다
	/// </summary>
	public void SetRandomSummonNPCAction(Type_SummonNpcActionType actionType, float delay = 0f)
	{
		RsNPCAICtrl ctrl = GetRandomSummonNPC();
		if (ctrl != null)
			ctrl.StartCoroutine(ctrl.SetSummonNPCAction(actionType, delay));
	}

	/// <summary>
	/// 소환 NPC 하나를 가구의 행동 자리로 보내 actionType 행동을 시킨다
	/// </summary>
	public void SetSummonNPCActionWithActionCtrl(Type_SummonNpcActionType actionType, RsPlacementObject placementObject, List<RsFieldActionCtrl> actionCtrlList)
	{
		RsNPCAICtrl ctrl = GetRandomSummonNPC();
		if (ctrl == null || placementObject == null || actionCtrlList == null || actionCtrlList.Count == 0)
			return;

		RsObjectHandler handler = ctrl.objHandler;
		RsFieldActionCtrl actionCtrl = actionCtrlList[UnityEngine.Random.Range(0, actionCtrlList.Count)];
		TileCoord near = new TileCoord();
		bool found = false;
		placementObject.FindNearSurroundCoord(eRsWalkableKind.CharObject, handler.CharObj.MyCoord, ref near, ref found);
		if (found)
			handler.Invoke_Move_Param(near, actionCtrl);
		else
			ctrl.StartCoroutine(ctrl.SetSummonNPCAction(actionType, 0f));
	}

	/// <summary>
	/// 소환 NPC 들이 coord 쪽으로 따라온다
	/// </summary>
	public void SetFollowSummonNPC(TileCoord coord)
	{
		foreach (RsNPCAICtrl ctrl in SpawnedSummonNPCList.Values)
		{
			if (ctrl != null && ctrl.objHandler != null && ctrl.objHandler.gameObject.activeInHierarchy)
				ctrl.StartCoroutine(ctrl.objHandler.MoveNPC(coord));
		}
	}

	//--------------------------------------------------------------------------------------
	// 퀘스트 NPC

	/// <summary>
	/// 퀘스트 NPC 를 띄운다. 맨 앞(가장 작은 퀘스트 ID) NPC 부터 AI 를 진행한다
	/// </summary>
	public RsNPCAICtrl SpwanQuestNPC(int npcId, int questId)
	{
		RsNPCAICtrl ctrl;
		if (SpawnedQuestNPCList.TryGetValue(questId, out ctrl))
			return ctrl;

		TileCoord coord;
		if (!GetRandomCoord(out coord))
			return null;

		RsObjectHandler handler;
		ctrl = SpawnNPCCtrl(npcId, coord, out handler);
		if (ctrl == null)
			return null;

		ctrl.isSpwanByQuest = true;
		ctrl.mQuestId = questId;
		SpawnedQuestNPCList.Add(questId, ctrl);

		if (mCurrentNPC == null)
			StartQuestNPCAI(SpawnedQuestNPCList.Values[0]);
		return ctrl;
	}

	private void StartQuestNPCAI(RsNPCAICtrl ctrl)
	{
		mCurrentNPC = ctrl;
		if (ctrl == null)
			return;

		for (int i = 0; i < ctrl.AIGroupNames.Count; ++i)
		{
			foreach (RsNPCAIDataGroup group in NpcAIDataGroupDic.Values)
			{
				if (group != null && group.name == ctrl.AIGroupNames[i])
				{
					ctrl.StartNPCAI(group, ctrl.StartAIID);
					return;
				}
			}
		}
	}

	/// <summary>
	/// 퀘스트 NPC 하나가 떠난 뒤, 남은 NPC 의 AI 를 이어서 진행한다
	/// </summary>
	public IEnumerator PlayNextQuestNPCAI()
	{
		mCurrentNPC = null;
		yield return null;
		if (SpawnedQuestNPCList.Count > 0)
			StartQuestNPCAI(SpawnedQuestNPCList.Values[0]);
	}

	//--------------------------------------------------------------------------------------
	// 치우기

	public void DespawnEveryNPC()
	{
		List<RsNPCAICtrl> list = new List<RsNPCAICtrl>(SpawnedNPCList);
		SpawnedNPCList.Clear();
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null)
				list[i].Despawn();
		}

		List<int> ids = new List<int>(SpawnedSummonNPCList.Keys);
		for (int i = 0; i < ids.Count; ++i)
			DespawnSummonNPC(ids[i]);
	}

	public void DespawnEveryQuestNPC()
	{
		List<RsNPCAICtrl> list = new List<RsNPCAICtrl>(SpawnedQuestNPCList.Values);
		SpawnedQuestNPCList.Clear();
		mCurrentNPC = null;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null)
			{
				list[i].StopNPCAI();
				list[i].Despawn();
			}
		}
	}
}
