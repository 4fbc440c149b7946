/*
 * Serves as a single persistent UI host, created from a Resources prefab, that bundles global UI
 * services: input locks, pooled message boxes, an FPS and version overlay, screen fades, the
 * loading-screen task pipeline, resource-loading task groups, packet-wait windows and pooled UI
 * prefab spawning. Callers reach it through Get, which instantiates the prefab on first use and
 * keeps it across scene loads. A message box is spawned from a pool, shown, and then registered by
 * AddMsgBox under a depth key above every open box; RemoveMsgBox unregisters and despawns it.
 * Loading builds an ordered task list and hands it to RsTask, while two progress prints feed one
 * progress bar weighted 80/20. The lock and packet-wait dictionaries act as sets: a key that is
 * present counts as active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using ZenteDex.Network;
using System.Linq;
using ZenteDex.GameData;


/// <summary>
/// UI_Common를 사용하는 공통함수
/// 이곳에 넣고싶다만, UIManager와 의존성이 높은 기능들...
/// </summary>
[ContextLink(typeof(ZenteDex.GameContext.ClientData))]
public class RsUIGlobalCommon : MonoBehaviour
{
	/// <summary>
	/// Holds start time, lock flag and duration for one lock key; instances live in the dictionary
	/// exposed by GlobalInputLockTimeDic.
	/// </summary>
	public class LockTimeInfo
	{
		public System.DateTime startTime = System.DateTime.MinValue;
		public bool isLock;
		public float duration;
	}
	/// <summary>
	/// Backing field for Get; it stays null until the prefab has loaded and been instantiated, and
	/// OnApplicationQuit sets it back to null.
	/// </summary>
	private static RsUIGlobalCommon m_instance;
	/// <summary>
	/// Resources path of the prefab that Get loads; the prefab's root must carry this component, or
	/// Get returns a null instance.
	/// </summary>
	public static string PrefabPath = "Prefabs_UI_Common/UI_Common";

	/// <summary>
	/// Used as a set of active lock keys, so the stored bool is always true; IsAnyGlobalInputLock
	/// and the lock panel depend only on how many keys are present.
	/// </summary>
	private Dictionary<eRsLock, bool> m_GlobalInputLockDic = new Dictionary<eRsLock, bool>();
	private Dictionary<eRsLock, LockTimeInfo> m_GlobalnputLockTimeDic = new Dictionary<eRsLock, LockTimeInfo>();	// For DEBUG
	/// <summary>
	/// Open message boxes keyed by the depth value that RsUIMessageBox.SetParent returns, so two
	/// boxes can never share a key; AddMsgBox picks depths that avoid collisions.
	/// </summary>
	private Dictionary<int, RsUIMessageBox> m_MessageBoxDic = new Dictionary<int, RsUIMessageBox>();
	private Camera mMyCamera;
	public UIPanel m_GlobalInputLockPanel;

	public PathologicalGames.SpawnPool m_MessageBoxSpawnPool;
	public RsUIMessageBox m_MessageBox;
	/// <summary>
	/// 사주창을 띄울때는 마땅한 메세지 박스가 없음...
	/// </summary>
	public int m_MessageBoxPanelDepth;
	public RsUIWindowPrefab m_Global_Notify_Window_Prefab;
	protected bool m_IsShowVersion = true;
	public UILabel m_VersionText;
	protected bool m_IsShowFps = true;
	public UILabel m_FpsText;
	public UIPanel m_FpsPanel;
	public UILabel m_SelectObjectText;
	private float timeA;
	private int fps;
	private int lastFPS;

	public UIPanel FadeInOut_Panel;
	public UISprite FadeInOut_Image;
	public float FadeInOut_DefaultDuration = 0.3f;

	/// <summary>
	/// Global common 관리
	/// </summary>
	public static RsUIGlobalCommon Get
	{
		// Lazily creates the singleton: on the first access it loads the prefab, instantiates it,
		// runs Init, then marks it DontDestroyOnLoad. If the load fails it logs a critical
		// exception and returns null, and the next access tries again.
		get
		{
			if (m_instance == null)
			{
				GameObject uiCommon = Resources.Load(PrefabPath) as GameObject;
				if (uiCommon != null)
				{
					GameObject go = Instantiate(uiCommon);

					m_instance = go.GetComponent<RsUIGlobalCommon>();
					m_instance.Init();

					DontDestroyOnLoad(go);
				}
				else
				{
					string errorString = string.Format("UI_Common is null");
					RsDebug.Fabric_Critical_Exception(errorString);
				}
			}

			return m_instance;
		}
	}

	/// <summary>
	/// apllication의 life cycle을 관리하기 때문에 
	/// 어플리케이션이 종료될 때 instance 메모리 주소 값이 깨지게 된다.
	/// </summary>
	public void OnApplicationQuit()
	{
		// Clears the static reference so that no stale instance is handed out while the
		// application shuts down.
		m_instance = null;
	}

	public Camera MyCamera
	{
		get
		{
			// Caches the first Camera under this object; the search runs again as long as none has
			// been found.
			if (mMyCamera == null)
			{
				mMyCamera = this.gameObject.GetComponentInChildren<Camera>();
			}

			return mMyCamera;
		}
	}

	public Dictionary<eRsLock, LockTimeInfo> GlobalInputLockTimeDic { get { return m_GlobalnputLockTimeDic; } }
	public bool IsAnyGlobalInputLock
	{
		get
		{
			// True while at least one lock key is registered, whichever key it is.
			return m_GlobalInputLockDic.Count > 0 ? true : false;
		}
	}
	public bool IsGlobalInputLock(eRsLock key)
	{
		bool isLock = false;
		// A key that was never locked leaves isLock at its default of false.
		m_GlobalInputLockDic.TryGetValue(key, out isLock);

		return isLock;
	}
	/// <summary>
	/// Locks are not counted: locking a key that is already present changes nothing, and one unlock
	/// removes it. So two callers sharing a key release it for each other. Both paths end by
	/// refreshing the lock panel.
	/// </summary>
	public void GlobalInputLock(eRsLock key, bool islock = true, bool allowDuplication = false)	// 중복이 허용되지 않는다...이건 뭔가 이상한데...
	{
		if (islock)
		{
			// Drops all current touches, so that a press already under way cannot finish after the
			// lock is set.
			UICamera.ClearAllTouch(UICamera.eClear.All);

			if (!m_GlobalInputLockDic.ContainsKey(key))
			{
				m_GlobalInputLockDic.Add(key, true);
			}
			else if (!allowDuplication)
			{

			}
		}
		else
		{
			if (m_GlobalInputLockDic.ContainsKey(key))
			{
				m_GlobalInputLockDic.Remove(key);
			}
			else if (!allowDuplication)
			{

			}
		}

		UpdateGlobalInputLock();
	}

	public void ClearGlobalInputLock()
	{
		// Removes every key at once, whoever added it, then hides the lock panel.
		m_GlobalInputLockDic.Clear();

		UpdateGlobalInputLock();
	}

	public void UpdateGlobalInputLock()
	{
		// Shows the blocking panel exactly while any lock exists; without a panel assigned, only
		// the bookkeeping takes place.
		if (m_GlobalInputLockPanel != null)
			m_GlobalInputLockPanel.gameObject.SetActive(IsAnyGlobalInputLock);
	}

	/// <summary>
	/// 활성화 시키려는 MsgBox가 이미 open되어 있는지 확인하기 위해 사용 
	/// </summary>
	/// <param name="refMsgBox"></param>
	/// <returns></returns>
	public bool IsHaveMsgBox(Ref_MessageBox refMsgBox)
	{
		// Max marks boxes opened without a table ID (the kind-based MsgBox passes Max), so it
		// never counts as open.
		if(refMsgBox == Ref_MessageBox.Max)
		{
			return false;
		}

		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsUIMessageBox msgBox = (RsUIMessageBox)enumerator.Value;

			if (msgBox != null &&
			    msgBox.CurrentMessageBoxID == refMsgBox)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Duplicate check used by the kind-based MsgBox: a box counts as open only when both its kind
	/// and its unformatted output string match.
	/// </summary>
	public bool IsHaveMsgBox(Type_MessageBoxKind messageBoxType, string outputString)
	{
		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsUIMessageBox msgBox = (RsUIMessageBox)enumerator.Value;

			if (msgBox != null &&
				msgBox.CurrentMessageBoxType == messageBoxType &&
				msgBox.CurrentOutputString == outputString)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Max never matches, the same rule as for Ref_MessageBox; boxes get this ID from Show or from
	/// MsgBoxAddString tagging them afterwards.
	/// </summary>
	public bool IsHaveMsgBox(Ref_FreeBundleString freeBundleString)
	{
		if(freeBundleString == Ref_FreeBundleString.Max)
		{
			return false;
		}

		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsUIMessageBox msgBox = (RsUIMessageBox)enumerator.Value;
		
			if (msgBox != null &&
			    msgBox.CurrentFreeBundleString == freeBundleString)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Compares by reference, so it only confirms that this exact instance is currently registered.
	/// </summary>
	public bool IsHaveMsgBox(RsUIMessageBox targetMsgBox)
	{
		if(targetMsgBox == null)
		{
			return false;
		}

		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsUIMessageBox msgBox = (RsUIMessageBox)enumerator.Value;

			if(msgBox != null &&
				msgBox == targetMsgBox)
			{
				return true;
			}
		}

		return false;
	}

	public void AddMsgBox(RsUIMessageBox msgBox)
	{
		if (msgBox == null)
			return;

		// Starts from the base depth and raises it past every open key. Example: base 100 with
		// keys 100 and 101 open gives 102; with nothing open the box gets 100.
		int depth = m_MessageBoxPanelDepth;
		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (depth <= (int)enumerator.Key)
			{
				depth = (int)enumerator.Key + 1;
			}
		}

		// SetParent receives the proposed depth and returns the key to register under;
		// Dictionary.Add throws if that key is already present.
		int key = msgBox.SetParent(this, depth);
		m_MessageBoxDic.Add(key, msgBox);
	}

	public bool RemoveMsgBox(RsUIMessageBox msgBox)
	{
		// Looks the box up by its KeyDepth, so a box that was never registered is neither removed
		// nor despawned, and the call returns false.
		if (m_MessageBoxDic.ContainsKey(msgBox.KeyDepth))
		{
			m_MessageBoxDic.Remove(msgBox.KeyDepth);
			Despawn_MsgBox(msgBox);
			return true;
		}
		return false;
	}

	public Dictionary<int, RsUIMessageBox> GetMsgBox()
	{
		// Returns the live dictionary rather than a copy, or null when it is empty, so callers
		// must check for null before enumerating.
		if (m_MessageBoxDic.Count > 0)
		{
			return m_MessageBoxDic;
		}

		return null;
	}

	/// <summary>
	/// Ref_MessageBox msg box 반환
	/// </summary>
	/// <returns></returns>
	public RsUIMessageBox GetMsgBox(Ref_MessageBox refMsgBox)
	{
		// Returns the first open box with this ID in dictionary enumeration order, or null; Max
		// always gives null.
		if(refMsgBox == Ref_MessageBox.Max)
		{
			return null;
		}

		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsUIMessageBox msgBox = (RsUIMessageBox)enumerator.Value;

			if (msgBox != null &&
				msgBox.CurrentMessageBoxID == refMsgBox)
			{
				return msgBox;
			}
		}

		return null;
	}

	/// <summary>
	/// Ref_FreeBundleString msg box 반환
	/// </summary>
	/// <returns></returns>
	public RsUIMessageBox GetMsgBox(Ref_FreeBundleString freeBundleString)
	{
		// Same lookup as for Ref_MessageBox, matched on the free-bundle string ID instead.
		if(freeBundleString == Ref_FreeBundleString.Max)
		{
			return null;
		}

		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RsUIMessageBox msgBox = (RsUIMessageBox)enumerator.Value;

			if (msgBox != null &&
			    msgBox.CurrentFreeBundleString == freeBundleString)
			{
				return msgBox;
			}
		}

		return null;
	}

	private RsUIMessageBox Spawn_MsgBox(GameObject prefab)
	{
		// Needs both a prefab and a pool, otherwise it returns null; the returned box still has to
		// be shown and registered by the caller.
		if(prefab != null && m_MessageBoxSpawnPool != null)
		{
			Transform instTrans = m_MessageBoxSpawnPool.Spawn(prefab.gameObject);

			if(instTrans != null)
			{
				RsUIMessageBox msgBox = instTrans.gameObject.GetComponent<RsUIMessageBox>();
				if(msgBox == null)
				{
					RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.Spawn_MsgBox() RsUIMessageBox Component is Null !!!"));
					Despawn_MsgBox(msgBox);
				}

				return msgBox;
			}
		}

		return null;
	}

	private void Despawn_MsgBox(RsUIMessageBox msgBox)
	{
		// Returns the box's transform to the message-box pool; it does not remove the box from
		// m_MessageBoxDic, so RemoveMsgBox does that first.
		if(m_MessageBoxSpawnPool != null)
		{
			m_MessageBoxSpawnPool.Despawn(msgBox.transform);
		}
	}

	/// <summary>
	/// MessageBoxKind.None일때만 사용 가능!!!!
	/// </summary>
	/// <param name="outputString"></param>
	/// <param name="ReceiveFun"></param>
	/// <param name="insertStrings"></param>
	/// <returns></returns>
	public RsUIMessageBox MsgBox(Type_MessageBoxKind messageBoxType, string outputString, bool ignoreBackButton = false, string addString = null, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Refuses to open a second box with the same kind and raw string, returning null to the
		// caller.
		if(IsHaveMsgBox(messageBoxType, outputString))
		{
			return null;
		}

		// Kind None does not create a box at all: the text goes to the notify window and the
		// method returns null, even when the notify window shows it.
		if(messageBoxType == Type_MessageBoxKind.None)
		{
			if( m_Global_Notify_Window_Prefab != null )
			{
				RsUIWindowCommonNotify notify_common = m_Global_Notify_Window_Prefab.GetWindow<RsUIWindowCommonNotify>(MyCamera);
				if(insertStrings != null
					&& insertStrings.Length > 0)
				{
					// insertStrings are only formatted into the text on this notify path; for real
					// boxes they are passed on to Show unformatted.
					outputString = RsString.GetWithFormat(null, outputString, insertStrings);
				}

				// addString is appended after formatting, so any format placeholders inside it are
				// left as they are.
				if (!string.IsNullOrEmpty(addString))
					outputString = string.Format("{0}{1}", outputString, addString);

				if( notify_common != null )
				{
					notify_common.ShowNotify(outputString);
				}

				return null;
			}
			else
			{
				return null;
			}
		}
		else
		{
			RsUIMessageBox msgBox = Spawn_MsgBox(m_MessageBox.gameObject);
			if (msgBox != null)
			{
				// A box opened by kind and string gets ID Max, so the Ref_MessageBox lookups never
				// find it and only the kind-plus-string check prevents duplicates.
				msgBox.Show(Ref_MessageBox.Max, messageBoxType, outputString, addString,
					null, null, null,
					ignoreBackButton, ReceiveFun, insertStrings);
				AddMsgBox(msgBox);
				return msgBox;
			}

			return null;
		}
	}

	/// <summary>
	/// Forwards the back button to the first non-null box the enumeration yields, which is not
	/// necessarily the one with the highest depth; returns false when no box is open.
	/// </summary>
	public bool ExecuteBackButton()
	{
		RsUIMessageBox msgBox = null;
		IDictionaryEnumerator enumerator = m_MessageBoxDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			msgBox = (RsUIMessageBox)enumerator.Value;
			if (msgBox != null)
			{
				break;
			}
		}

		if (msgBox != null)
		{
			return msgBox.ExecuteBackButton();
		}

		return false;
	}

	public bool IsShowVersion
	{
		get { return m_IsShowVersion; }

		set
		{
			// Stores the flag and toggles the version label together, so the label follows the
			// property.
			m_IsShowVersion = value;
			RsUtil.SetActive(m_VersionText, m_IsShowVersion);
		}
	}
	public bool IsShowFps
	{
		get { return m_IsShowFps; }

		set
		{
			// Hides or shows both the FPS panel and its label, since either could still be visible
			// on its own.
			m_IsShowFps = value;
			RsUtil.SetActive(m_FpsPanel, m_IsShowFps);
			RsUtil.SetActive(m_FpsText, m_IsShowFps);
		}
	}

	private void InitFps()
	{
		// Resets the one-second counting window to the current level time; OnSceneLoaded calls
		// this because timeSinceLevelLoad restarts with each scene.
		timeA = Time.timeSinceLevelLoad;
		fps = 0;
		lastFPS = 0;
	}
	private void UpdateFps()
	{
		if (timeA > Time.timeSinceLevelLoad)
		{
			InitFps();
		}

		if (Time.timeSinceLevelLoad - timeA <= 1)
		{
			fps++;
		}
		else
		{
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;

			if ( m_FpsText != null && m_FpsText.gameObject.activeSelf )
				m_FpsText.text = string.Format("FPS {0}", lastFPS);
		}

		if( m_SelectObjectText != null && m_SelectObjectText.gameObject.activeInHierarchy )
		{
			if(UICamera.selectedObject != null)
			{
				m_SelectObjectText.text = UICamera.selectedObject.name;
			}
			else
			{
				m_SelectObjectText.text = "null";
			}
		}
	}

	public void ShowGameSystemInfo()
	{
		// Only turns the version label on; IsShowVersion is not updated by this.
		RsUtil.SetActive(m_VersionText, true);
	}

//////////////////////////////////////////////////////////////////////////////////// MsgBox 함수들


	/// <summary>
	/// [Ref_MessageBox]
	/// </summary>
	/// <param name="stringID"></param>
	/// <param name="ReceiveFun"></param>
	/// <param name="insertStrings"></param>
	/// <returns></returns>
	public RsUIMessageBox MsgBox(Ref_MessageBox stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// An already-open box with this ID blocks a second one, and the call returns null.
		if(IsHaveMsgBox(stringID))
		{
			return null;
		}

		// The message table is only read once the game status is past asset-bundle loading; an
		// earlier call logs a critical exception and shows nothing.
		if ( RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter )
		{
			int intStringID = (int)stringID;
			DBC_MessageBox messageBoxData = DBC_MessageBox.GetData(intStringID, true);
			if(messageBoxData != null)
			{
				// MessageBoxKind 0 sends the table's Name text to the notify window through the
				// kind-None path, so the caller gets null even though something is shown.
				if(messageBoxData.MessageBoxKind != 0)
				{
					RsUIMessageBox msgBox = Spawn_MsgBox(m_MessageBox.gameObject);
					if (msgBox != null)
					{
						// 창 열기
						msgBox.Show(messageBoxData, ReceiveFun, insertStrings);
						AddMsgBox(msgBox);
						return msgBox;
					}

					RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_MessageBox={0}) MessageBox Spawn Failed !!!", stringID.ToString()));
				}
				else
				{
					MsgBox(Type_MessageBoxKind.None, messageBoxData.Name, messageBoxData.IgnoreBackButton, null, ReceiveFun, insertStrings);
				}
			}
		}
		else
		{
			RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_MessageBox={0}) call before AssetBundleComplete !!!", stringID.ToString()));
		}

		return null;
	}

	public RsUIMessageBox MsgBoxAddString(Ref_MessageBox stringID, string addString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Same flow as MsgBox(Ref_MessageBox), except that addString goes to Show for real boxes;
		// the notify branch passes null in its place.
		if(IsHaveMsgBox(stringID))
		{
			return null;
		}

		if ( RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter )
		{
			int intStringID = (int)stringID;
			DBC_MessageBox messageBoxData = DBC_MessageBox.GetData(intStringID, true);
			if(messageBoxData != null)
			{
				if(messageBoxData.MessageBoxKind != 0)
				{
					RsUIMessageBox msgBox = Spawn_MsgBox(m_MessageBox.gameObject);
					if (msgBox != null)
					{
						// 창 열기
						msgBox.Show(messageBoxData, addString, ReceiveFun, insertStrings);
						AddMsgBox(msgBox);
						return msgBox;
					}

					RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_MessageBox={0}) MessageBox Spawn Failed !!!", stringID.ToString()));
				}
				else
				{
					MsgBox(Type_MessageBoxKind.None, messageBoxData.Name, messageBoxData.IgnoreBackButton, null, ReceiveFun, insertStrings);
				}
			}
		}
		else
		{
			RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_MessageBox={0}) call before AssetBundleComplete !!!", stringID.ToString()));
		}

		return null;
	}

	/// <summary>
	/// [Ref_GameString]
	/// </summary>
	/// <param name="stringID"></param>
	/// <param name="ReceiveFun"></param>
	/// <param name="insertStrings"></param>
	/// <returns></returns>
	public RsUIMessageBox MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Game strings have no box kind of their own, so they always open as an Ok box that
		// ignores the back button; duplicates are only caught by kind and text.
		if ( RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter )
		{
			DBC_GameString gameString = DBC_GameString.GetData((int)stringID, true);
			if (gameString == null)
			{
				return null;
			}

			return MsgBox(Type_MessageBoxKind.Ok, gameString.Name, true, null, ReceiveFun, insertStrings);
		}
		else
		{
			RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_GameString={0}) call before AssetBundleComplete !!!", stringID.ToString()));
		}

		return null;
	}

	/// <summary>
	/// [Ref_CmdResult]
	/// </summary>
	/// <param name="stringID"></param>
	/// <param name="ReceiveFun"></param>
	/// <param name="insertStrings"></param>
	/// <returns></returns>
	public RsUIMessageBox MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Command results take the same fixed Ok, back-button-ignoring route as game strings.
		if ( RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter )
		{
			DBC_CmdResult cmdResult = DBC_CmdResult.GetData((int)stringID, true);
			if (cmdResult == null)
			{
				return null;
			}

			return MsgBox(Type_MessageBoxKind.Ok, cmdResult.Name, true, null, ReceiveFun, insertStrings);
		}
		else
		{
			RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_CmdResult={0}) call before AssetBundleComplete !!!", stringID.ToString()));
		}

		return null;
	}

	/// <summary>
	/// [Ref_FreeBundleString]
	/// </summary>
	/// <param name="stringID"></param>
	/// <param name="ReceiveFun"></param>
	/// <param name="insertStrings"></param>
	/// <returns></returns>
	public RsUIMessageBox MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Unlike the table-based overloads, this one does not wait for asset-bundle loading; it
		// reads from RsFreeBundleDataManager instead.
		if(IsHaveMsgBox(stringID))
		{
			return null;
		}

		DBC_FreeBundleString freeString = RsFreeBundleDataManager.Get.GetStringData(stringID);
		if (freeString != null)
		{
			// A MessageBoxType of 0 means notify-only, the same convention as MessageBoxKind in
			// the message table.
			if(freeString.MessageBoxType != 0)
			{
				RsUIMessageBox msgBox = Spawn_MsgBox(m_MessageBox.gameObject);
				if (msgBox != null)
				{
					// 창 열기
					msgBox.Show(freeString, ReceiveFun, insertStrings);
					AddMsgBox(msgBox);
					return msgBox;
				}

				RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_FreeBundleString={0}) MessageBox Spawn Failed !!!", stringID.ToString()));
			}
			else
			{
				MsgBox(Type_MessageBoxKind.None, freeString.Name, freeString.IgnoreBackButton, null, ReceiveFun, insertStrings);
			}
		}
		else
		{
			RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_FreeBundleString={0}) DBC_Ref_FreeBundleString find failed !!!", stringID.ToString()));
		}

		return null;
	}

	public RsUIMessageBox MsgBoxAddString(Ref_FreeBundleString stringID, string addString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Has no up-front check by ID; the kind-based MsgBox only catches a duplicate with the
		// same kind and text.
		DBC_FreeBundleString freeString = RsFreeBundleDataManager.Get.GetStringData(stringID);
		if (freeString != null)
		{
			if(freeString.MessageBoxType != 0)
			{
				// The table's MessageBoxType value is cast directly to Type_MessageBoxKind, so the
				// two must share numbering.
				RsUIMessageBox msgBox = MsgBox((Type_MessageBoxKind)freeString.MessageBoxType, freeString.Name, freeString.IgnoreBackButton, addString, ReceiveFun, insertStrings);

				if(msgBox != null)
				{
					// Tags the new box with the ID, so that IsHaveMsgBox and GetMsgBox by
					// free-bundle string find it afterwards.
					msgBox.CurrentFreeBundleString = stringID;
				}

				return msgBox;
			}
			else
			{
				MsgBox(Type_MessageBoxKind.None, freeString.Name, freeString.IgnoreBackButton, addString, ReceiveFun, insertStrings);
			}
		}
		else
		{
			RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalCommon.MsgBox(Ref_FreeBundleString={0}) DBC_Ref_FreeBundleString find failed !!!", stringID.ToString()));
		}

		return null;
	}

	/// <summary>
	/// MsgBox [Ref_MessageBox]
	/// </summary>
	/// <param name="stringID"></param>
	public IEnumerator _MsgBox(Ref_MessageBox stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Lets a coroutine yield until the box is closed, which is detected when its GameObject
		// turns inactive; when no box was opened, the coroutine ends at once.
		RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);
		while (msgBox != null && msgBox.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	/// <summary>
	/// MsgBox [Ref_GameString]
	/// </summary>
	/// <param name="stringID"></param>
	public IEnumerator _MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Same wait as the Ref_MessageBox version; since this overload can return null for a
		// missing string, the wait may end immediately.
		RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);
		while (msgBox != null && msgBox.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	/// <summary>
	/// MsgBox [Ref_CmdResult]
	/// </summary>
	/// <param name="stringID"></param>
	public IEnumerator _MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Yields until the command-result box deactivates, or not at all if none was created.
		RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);
		while (msgBox != null && msgBox.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	/// <summary>
	/// MsgBox [Ref_FreeBundleString]
	/// </summary>
	/// <param name="stringID"></param>
	public IEnumerator _MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
	{
		// Same waiting rule; notify-only strings produce no box, so nothing is waited for.
		RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);
		while (msgBox != null && msgBox.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	/// <summary>
	/// 정보창이 나올때는 FadeOut!!!
	/// </summary>
	/// <returns></returns>
	public IEnumerator _FadeOut(float duration, Color color)
	{
		// A missing image or a non-positive duration ends the coroutine before the overlay is
		// activated, so nothing changes on screen.
		if (FadeInOut_Image == null || duration <= 0)
		{
			yield break;
		}

		// Starts fully transparent in the requested color, so the tween runs from 0 to 1 alpha
		// over duration.
		FadeInOut_Image.color = new Color(color.r, color.g, color.b, 0);

		RsUtil.SetActive(FadeInOut_Image, true);
		RsUtil.SetActive(FadeInOut_Panel, true);

		TweenAlpha.Begin(FadeInOut_Image.gameObject, duration, 1);

		// Waiting the whole duration means a task that runs this coroutine finishes only once the
		// screen is covered.
		yield return new WaitForSeconds(duration);
	}
	public Coroutine _FadeOutCoroutine(float duration, Color color)
	{
		// Runs the fade on this persistent object, so it survives scene loads; the Coroutine can
		// be yielded on.
		return StartCoroutine(_FadeOut(duration, color));
	}

	/// <summary>
	/// 정보창이 나올때는 FadeOut!!!
	/// </summary>
	/// <returns></returns>
	public IEnumerator _FadeIn(float duration)
	{
		if (FadeInOut_Image == null || duration <= 0)
		{
			yield break;
		}

		// Fades from whatever alpha the image currently has down to 0; it is meant to follow
		// _FadeOut.
		TweenAlpha.Begin(FadeInOut_Image.gameObject, duration, 0);

		yield return new WaitForSeconds(duration);

		// The overlay is deactivated only after the wait, so the tween stays visible until it has
		// finished.
		RsUtil.SetActive(FadeInOut_Image, false);
		RsUtil.SetActive(FadeInOut_Panel, false);
	}
	public Coroutine _FadeInCoroutine(float duration)
	{
		return StartCoroutine(_FadeIn(duration));
	}

	public IEnumerator ScreenShotFadeInOut(float duration)
	{
		// Uses white at zero alpha so the overlay flashes white over the screen.
		Color color = Color.white;
		color.a = 0f;

		FadeInOut_Image.color = color;

		RsUtil.SetActive(FadeInOut_Image, true);
		RsUtil.SetActive(FadeInOut_Panel, true);

		// The rise takes half the duration and the wait lasts the full duration; with 1 second,
		// the overlay is opaque after 0.5 s and held until 1 s.
		TweenAlpha.Begin(FadeInOut_Image.gameObject, duration * 0.5f, 1);

		yield return new WaitForSeconds(duration);

		TweenAlpha.Begin(FadeInOut_Image.gameObject, duration * 0.5f, 0);

		RsUtil.SetActive(FadeInOut_Image, false);
		RsUtil.SetActive(FadeInOut_Panel, false);
	}

	////////////////////////////////////////////Loading////////////////////////////////////////////
	public enum eLoadingStatus
	{
		/// <summary>
		/// Stages in the order they are set: Start by Loading, FadeIn and Doing by
		/// _Waiting_LoadingWindow_Show, FadeOut and Complete by _Waiting_LoadingWindow_Hide.
		/// </summary>
		None,
		Start,
		FadeIn,
		Doing,
		FadeOut,
		Complete,
	}

	/// <summary>
	/// RealTime timestamp of the most recent Loading call; each call resets it, so the minimum wait
	/// is measured from the latest request.
	/// </summary>
	protected float LoadingStartTime;
	protected RsUIWindowLoading m_LoadingWindow;
	public RsUIWindowPrefab MainLoadingWindowPrefab = new RsUIWindowPrefab();
	public List<RsUIWindowPrefab> LoadingWindowPrefabs = new List<RsUIWindowPrefab>();

	/// <summary>
	/// Used by _Waiting_MinSeconds when the MinSeconds option is set.
	/// </summary>
	public float LoadingMinSeconds = 2.0f;

	/// <summary>
	/// Scene name taken from the eRsSceneType enum name, so the scene must be named exactly like
	/// its enum value.
	/// </summary>
	protected string m_LoadLevelName;
	protected eRsLoadingOption m_LoadingOption;
	private RsProgressPrint MainLoading_ProgressPrint;
	private eLoadingStatus m_LoadingStatus;

	public eLoadingStatus LoadingStatus
	{
		get { return m_LoadingStatus; }

		protected set
		{
			m_LoadingStatus = value;
		}
	}

	/// <summary>
	/// True from Start through FadeOut, that is, while a loading sequence has begun and not yet
	/// completed.
	/// </summary>
	public bool IsLoadingMode { get { return LoadingStatus == eLoadingStatus.None || LoadingStatus == eLoadingStatus.Complete ? false : true; } }

	public void OnLoadingEnd()
	{
		Resources.UnloadUnusedAssets();
	}

	public void InitLoading()
	{
		// Returns the status to None so that the next Loading call counts as a first main loading
		// again.
		LoadingStatus = eLoadingStatus.None;
		
		if(m_LoadingWindow != null)
		{
			// Force-closes the loading window; m_LoadingWindow itself is not cleared here.
			RsUIWindow.ForceCloseWindow(m_LoadingWindow);
		}
	}

	/// <summary>
	/// Loading 추가시에는 이곳에서.....
	/// </summary>
	public void Loading(eRsSceneType sceneType, eRsLoadingOption loadingOption, List<RsTask_Base> prevTasks = null, List<RsTask_Base> nextTasks = null)
	{
		// Created once and reused; it routes task progress into SetMainLoadingProgressValue.
		if( MainLoading_ProgressPrint == null )
			MainLoading_ProgressPrint = new RsProgressPrint(SetMainLoadingProgressValue);

		m_LoadingOption = loadingOption;

		// Options are bit flags, so each check masks out a single flag.
		if ((loadingOption & eRsLoadingOption.Tip_Random) == eRsLoadingOption.Tip_Random)
		{
			ZenteDex.GameContext.CDLoading.Get.SetTipStringByRandom();
		}

		// Clears the system-menu pause, so that the loading tasks are not held up by a pause left
		// over from before.
		RsGlobalTimeMgr.Get.PauseBySystemMenu = false;

		if ((loadingOption & eRsLoadingOption.LoadLevel) == eRsLoadingOption.LoadLevel && sceneType != eRsSceneType.None)
		{
			m_LoadLevelName = sceneType.ToString();
		}

		LoadingStartTime = RealTime.time;

		// A call made while another loading is still running is treated as nested: it adds none of
		// the fade, show or hide tasks, only its own work.
		bool isFirstMainLoading = true;
		if (LoadingStatus == eLoadingStatus.None ||
			LoadingStatus == eLoadingStatus.Complete)
		{
			LoadingStatus = eLoadingStatus.Start;
		}
		else
		{
			isFirstMainLoading = false;
		}

		// Picks and prepares the loading window before any task runs, so that the show task has a
		// window to open.
		InitLoadingUI(sceneType, loadingOption);

		// Task order: fade to black, show window, caller's prevTasks, scene load, caller's
		// nextTasks, minimum wait, hide window, fade back in. The loaded scene is therefore fully
		// covered.
		List<RsTask_Base> tasks = new List<RsTask_Base>();
		if (isFirstMainLoading)
		{
			SetMainLoading_ProgressPrintZero();

			if ((loadingOption & eRsLoadingOption.FadeInOut) == eRsLoadingOption.FadeInOut)
			{
				// Uses half the default duration for each side: 0.3 becomes 0.15 seconds of fade
				// out and 0.15 of fade in.
				tasks.Add(new RsTask_Enumerator(_FadeOut(FadeInOut_DefaultDuration / 2f, Color.black), 0, 0));
			}

			tasks.Add(new RsTask_Enumerator(_Waiting_LoadingWindow_Show(), 10, 0));
		}

		if (prevTasks != null)
		{
			foreach (RsTask_Base task in prevTasks)
			{
				tasks.Add(task);
			}
		}

		if ((loadingOption & eRsLoadingOption.LoadLevel) == eRsLoadingOption.LoadLevel && sceneType != eRsSceneType.None)
		{
			tasks.Add(new RsTask_LoadingScene(m_LoadLevelName, false));
		}

		if (nextTasks != null)
		{
			foreach (RsTask_Base task in nextTasks)
			{
				tasks.Add(task);
			}
		}

		if((loadingOption & eRsLoadingOption.MinSeconds) == eRsLoadingOption.MinSeconds)
		{
			tasks.Add(new RsTask_Enumerator(_Waiting_MinSeconds(), 100, 0));
		}

		if (isFirstMainLoading)
		{
			tasks.Add(new RsTask_Enumerator(_Waiting_LoadingWindow_Hide(), 0, 0));

			if ((loadingOption & eRsLoadingOption.FadeInOut) == eRsLoadingOption.FadeInOut)
			{
				tasks.Add(new RsTask_Enumerator(_FadeIn(FadeInOut_DefaultDuration / 2f), 0, 0));
			}
		}

		if (tasks.Count > 0)
		{
			// When BeginTaskGroup succeeds, a new named group starts with the main progress print;
			// otherwise the tasks are queued on the next list of the current run and the print is
			// reapplied.
			if (RsTask.Get.BeginTaskGroup("RsUIGlobalCommon.LoadingScene", MainLoading_ProgressPrint))
			{
				RsTask.Get.AddTaskAtLastList(tasks);
				RsTask.Get.PlayTaskGroup("RsUIGlobalCommon.LoadingScene");
			}
			else
			{
				RsTask.Get.AddTaskAtNextList(tasks);
				RsTask.Get.ApplyProgressPrint(MainLoading_ProgressPrint);
			}
		}
		else
		{

		}
	}

	/// <summary>
	/// Chains tasks so that they keep call order: with a null lastTask the first goes to
	/// AddTaskAtNext, each later one is inserted after the previous, and the ref then points to the
	/// newest task.
	/// </summary>
	public void AddTaskAtNext_Or_Insert(ref RsTask_Base lastTask, RsTask_Base currentTask)
	{
		if (lastTask == null)
		{
			RsTask.Get.AddTaskAtNext(currentTask);
		}
		else
		{
			RsTask.Get.InsertTaskAtNext(lastTask, currentTask);
		}

		lastTask = currentTask;
	}

	public void InitLoadingUI(eRsSceneType sceneType, eRsLoadingOption loadingOption)
	{
		// The MainLoadingWindow flag picks the main prefab; without it, one prefab is picked at
		// random from LoadingWindowPrefabs.
		bool hasMainLoadingWindow = ((loadingOption & eRsLoadingOption.MainLoadingWindow) == eRsLoadingOption.MainLoadingWindow ? true : false);
		RsUIWindowLoading loadingWindow = null;
		if (hasMainLoadingWindow == false)
		{
			if (LoadingWindowPrefabs != null && LoadingWindowPrefabs.Count > 0)
			{
				loadingWindow = LoadingWindowPrefabs[ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, LoadingWindowPrefabs.Count)].GetWindow<RsUIWindowLoading>(MyCamera);
			}
		}
		else
		{
			loadingWindow = MainLoadingWindowPrefab.GetWindow<RsUIWindowLoading>(MyCamera);
		}

		// If no window could be made, m_LoadingWindow keeps its earlier value and the show and
		// hide tasks use that.
		if (loadingWindow != null)
		{
			m_LoadingWindow = loadingWindow;

			Type_LoadingType type = Type_LoadingType.STARTAPP;
			// Tip_Random selects the VISITFILED loading type; every other option set uses
			// STARTAPP.
			if ((loadingOption & eRsLoadingOption.Tip_Random) != 0)
			{
				type = Type_LoadingType.VISITFILED;
			}

			m_LoadingWindow.InitByLoadingScene(sceneType, type);
		}
	}

	public void SettingLoadingImage()
	{
		if (m_LoadingWindow != null)
		{
			m_LoadingWindow.SettingLoadingImage();
		}
	}

	public IEnumerator _Waiting_LoadingWindow_Show()
	{
		// FadeIn is set before the window is opened, so IsLoadingMode is already true while the
		// window animates in.
		LoadingStatus = eLoadingStatus.FadeIn;

		if (m_LoadingWindow != null)
		{
			RsUIWindow.ShowWindow(m_LoadingWindow);

			// Gives the window two end-of-frame points before its state is polled.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			// Polls until the window reports Show; a window that never reaches Show keeps the
			// loading in FadeIn.
			while (m_LoadingWindow.CurUIState != RsUIWindow.UIState.Show)
			{
				yield return null;
			}
		}

		LoadingStatus = eLoadingStatus.Doing;
	}

	public IEnumerator _Waiting_MinSeconds()
	{
		// Pads short loads up to LoadingMinSeconds: with 2.0 and a load that took 0.7 s, this
		// waits about 1.3 s more; a longer load passes straight through.
		while ((RealTime.time - LoadingStartTime) < LoadingMinSeconds)
		{ 
			yield return null;
		}
	}

	public IEnumerator _Waiting_LoadingWindow_Hide()
	{
		// Closes the window and waits for its Hide state before reporting Complete, so a new first
		// main loading can start only after the window is gone.
		LoadingStatus = eLoadingStatus.FadeOut;

		if (m_LoadingWindow != null)
		{
			RsUIWindow.CloseWindow(m_LoadingWindow);
			while (m_LoadingWindow.CurUIState != RsUIWindow.UIState.Hide)
			{
				yield return null;
			}
		}

		m_LoadingWindow = null;

		LoadingStatus = eLoadingStatus.Complete;
	}

	/// <summary>
	/// mainLoading 전용!!!
	/// </summary>
	protected float mainLoadingProgress;
	/// <summary>
	/// Main loading 비율 값
	/// </summary>
	public const float MainLoadingRatio = 0.8f;
	/// <summary>
	/// fab 및 번들링 에셋 loading 비율 값
	/// </summary>
	public const float ResourceLoadingRatio = 0.2f;
	protected float resourceLoadingProgress;
	/// <summary>
	/// mainLoading progress 값을 받는 곳
	/// </summary>
	private void SetMainLoadingProgressValue(float percentage, bool IgnoreTip)
	{
		// The main print's callback: it stores the value and redraws the combined bar.
		mainLoadingProgress = percentage;
		SetProgressValue();

		// Tip_Priority lets the tip follow progress, unless the reporter asked to ignore tips for
		// this update.
		if(IgnoreTip == false && (m_LoadingOption & eRsLoadingOption.Tip_Priority) == eRsLoadingOption.Tip_Priority)
		{
			ZenteDex.GameContext.CDLoading.Get.SetTipStringByPriority(percentage);
		}
	}

	/// <summary>
	/// fab 및 번들링 에셋 loading progress 값을 받는 곳
	/// </summary>
	public void SetResourceLoadingProgressValue(float percentage, bool IgnoreTip)
	{
		// Callback of the resource progress print; it only updates the bar and never touches tips.
		resourceLoadingProgress = percentage;
		SetProgressValue();
	}

	private void SetProgressValue()
	{
		// Both parts are clamped to 0..1, so the bar never goes past 0.8 + 0.2 = 1.
		mainLoadingProgress = Mathf.Clamp01(mainLoadingProgress);
		resourceLoadingProgress = Mathf.Clamp01(resourceLoadingProgress);

		// Lerp from 0 equals ratio times progress. Example: main 0.5 and resource 1.0 give 0.4 +
		// 0.2 = 0.6.
		if(m_LoadingWindow != null)
			m_LoadingWindow.ProgressValue = Mathf.Lerp(0f, MainLoadingRatio, mainLoadingProgress) +
				Mathf.Lerp(0f, ResourceLoadingRatio, resourceLoadingProgress);
	}

	public void SetMainLoading_ProgressPrintZero()
	{
		// Resets only the main share; any resource progress already recorded stays in the bar.
		mainLoadingProgress = 0;
		SetProgressValue();
	}

	public void SetMainLoading_ProgressPrintMax()
	{
		if (MainLoading_ProgressPrint != null)
		{
			// Pushes a full value through the main progress print.
			MainLoading_ProgressPrint.Output(1f);
		}
	}


	//////////////////////////////////using downloader /////////////////////////////////////

	/// <summary>
	/// 다운로드 TaskGroup 존재 유무
	/// </summary>
	public bool IsResourceLoadingDoing
	{
		// Reports whether the group object exists, not whether it is running;
		// _WaitResourceLoadingTaskGroup checks the group's state instead.
		get { return m_ResourceLoadingTaskGroup != null ? true : false; }
	}
	private RsTaskGroup m_ResourceLoadingTaskGroup;
	private RsProgressPrint m_ResourceLoading_ProgressPrint;
	public bool ResourceLoadingTaskGroup(params RsTask_Base[] tasks)
	{
		// Null or empty input returns false and creates nothing.
		if(tasks == null || tasks.Length <= 0)
		{
			return false;
		}

		if( m_ResourceLoading_ProgressPrint == null )
			m_ResourceLoading_ProgressPrint = new RsProgressPrint(SetResourceLoadingProgressValue);

		// The group is created once and reused for every later batch.
		if(m_ResourceLoadingTaskGroup == null)
		{
			m_ResourceLoadingTaskGroup = RsTaskGroup.MakeTaskGroup("Global.ResourceLoadingTask", m_ResourceLoading_ProgressPrint, true);
		}

		// When Begin succeeds, the tasks are appended and the group is played; otherwise they go
		// to the next list of the run in progress.
		if (m_ResourceLoadingTaskGroup.Begin("Global.ResourceLoadingTask", m_ResourceLoading_ProgressPrint))
		{
			bool isSuccess = true;
			for (int i = 0; i < tasks.Length; i++)
			{
				// Keeps adding after a failure; the result is false if any single task was
				// rejected.
				if(m_ResourceLoadingTaskGroup.AddTaskAtLast(tasks[i]) == false)
				{
					isSuccess = false;
				}
			}
			m_ResourceLoadingTaskGroup.Play("Global.ResourceLoadingTask");

			return isSuccess;
		}

		bool isSuccess2 = true;
			// Covers the case where Begin refuses: the same per-task failure rule applies with
			// AddTaskAtNext.
			for (int i = 0; i < tasks.Length; i++)
			{
				if (m_ResourceLoadingTaskGroup.AddTaskAtNext(tasks[i]) == false)
				{
					isSuccess2 = false;
				}
			}

			return isSuccess2;
	}

	/// <summary>
	/// Download, Loading 대기 함수
	/// </summary>
	public IEnumerator _WaitResourceLoadingTaskGroup()
	{
		// Ends once the group has run its tasks: it goes back to None at the end of its run. The
		// progress print is kept for the next loading, so it is not waited on.
		while (m_ResourceLoadingTaskGroup != null && m_ResourceLoadingTaskGroup.CurrentState != RsTaskGroup.eState.None)
		{
			yield return null;
		}
	}

	//////////////////////////////////using client packet test /////////////////////////////////////
	/// <summary>
	/// 패킷을 기다리면서 외부에서 입력을 막는 녀석들...
	/// Git #648
	/// </summary>
	public RsUIWindowPrefab PacketWaitWindow;
	public RsUIWindowPrefab PacketWaitPlatform;
	/// <summary>
	/// Set of keys that currently require the packet-wait window; it is kept apart from the lock
	/// set, so a plain input lock does not bring up this window.
	/// </summary>
	private Dictionary<eRsLock, bool> m_PacketWaitWindowDic = new Dictionary<eRsLock, bool>();

	/// <summary>
	/// Packet에서만 사용하자...
	/// platform에서 사용된 rock 이라면 서버 패킷인데도 wait를 안보일 수 있다.
	/// </summary>
	/// <param name="key"></param>
	public void SetActivePacketWaitWindow(eRsLock key, bool active = true, bool allowDuplication = false)
	{
		// Locks or unlocks input under the same key first, so one call with active false releases
		// both the lock and the window request.
		GlobalInputLock(key, active, allowDuplication);

		if (active)
		{
			// Adding a key twice or removing a missing key does nothing, so requests are not
			// counted.
			if (!m_PacketWaitWindowDic.ContainsKey(key))
			{
				m_PacketWaitWindowDic.Add(key, true);
			}
		}
		else
		{
			if (m_PacketWaitWindowDic.ContainsKey(key))
			{
				m_PacketWaitWindowDic.Remove(key);
			}
		}

		// The window stays visible as long as any key remains, not only the one just changed.
		UpdatePacketWaitWindow();
	}

	public bool IsPacketWaitWindow(eRsLock key)
	{
		if (m_PacketWaitWindowDic != null)
		{
			if (m_PacketWaitWindowDic.ContainsKey(key))
			{
				return true;
			}
		}

		return false;
	}
	//Packet Wait Window를 보여줘야 하는지 enum 값 때문에 특별히 Window Prefab만 따로 빼냈다.
	public bool IsShowPacketWaitWindow { get { return m_PacketWaitWindowDic.Count > 0 ? true : false; } }

	public void ClearPacketWaitWindow()
	{
		m_PacketWaitWindowDic.Clear();

		UpdatePacketWaitWindow();
	}

	public void UpdatePacketWaitWindow()
	{
		if (PacketWaitWindow != null)
		{
			// Gets the window from its prefab holder on each refresh, then shows or closes it
			// according to the key set.
			RsUIWindow packetWaitWin = PacketWaitWindow.GetWindow<RsUIWindow>(MyCamera);

			if (packetWaitWin != null)
			{
				if( IsShowPacketWaitWindow )
				{
					RsUIWindow.ShowWindow(packetWaitWin);		// false면 더이상 global touch는 허용하지 않으면서 custom code run 하겠다...
				}
				else
				{
					RsUIWindow.CloseWindow(packetWaitWin);
				}
			}
		}
	}
	//flatform

	private Dictionary<eRsLock, bool> m_PacketWaitPlatformDic = new Dictionary<eRsLock, bool>();

	/// <summary>
	/// 패킷 보낼 때
	/// </summary>
	/// <param name="key"></param>
	public void SetActivePacketWaitPlatform(eRsLock key, bool active)
	{
		// Calls GlobalInputLock without allowDuplication, so the default false applies.
		GlobalInputLock(key, active);

		if (active)
		{
			if (!m_PacketWaitPlatformDic.ContainsKey(key))
			{
				m_PacketWaitPlatformDic.Add(key, true);
			}
		}
		else
		{
			if (m_PacketWaitPlatformDic.ContainsKey(key))
			{
				m_PacketWaitPlatformDic.Remove(key);
			}
		}

		UpdatePacketWaitPlatform();
	}
	/// <summary>
	/// True while at least one platform wait key is registered.
	/// </summary>
	public bool IsShowPacketWaitPlatformWindow { get { return m_PacketWaitPlatformDic.Count > 0 ? true : false; } }
	public void ClearPacketWaitPlatform()
	{
		m_GlobalInputLockDic.Clear();

		UpdateGlobalInputLock();
	}

	public void UpdatePacketWaitPlatform()
	{
		if (PacketWaitPlatform != null)
		{
			// Same show-or-close refresh as UpdatePacketWaitWindow, driven by the platform key
			// set.
			RsUIWindow packetWaitWin = PacketWaitPlatform.GetWindow<RsUIWindow>(MyCamera);

			if (packetWaitWin != null)
			{
				if( IsShowPacketWaitPlatformWindow )
				{
					RsUIWindow.ShowWindow(packetWaitWin);		// false면 더이상 global touch는 허용하지 않으면서 custom code run 하겠다...
				}
				else
				{
					RsUIWindow.CloseWindow(packetWaitWin);
				}
			}
		}
	}

		//////////////////////////////////using UI common pool /////////////////////////////////////
///<summary>
/// UI의 prefab을 인스턴스화 하여 panel depth와 레이어를 맞춘뒤 attachTrans에 등록 시켜준다.
/// 별도의 캠이 필요하다면 RsUIWindowPrefab.GetWindow를 사용
/// </summary>
/// <typeparam name="T"></typeparam>
/// <param name="prefab"></param>
/// <param name="attachTrans"></param>
/// <param name="pos"></param>
/// <param name="angle"></param>
/// <param name="scale"></param>
/// <returns></returns>
public T Spawn_UIPrefab<T>(GameObject prefab, Transform attachTrans, Vector3 pos, Vector3 angle, Vector3 scale, int addPanelDepth, bool applyFirstWidgetPivot, UIWidget.Pivot pivot) where T : Component
{
	// Needs the prefab, the shared UI pool and an attach transform with a UIPanel above it;
	// otherwise nothing is spawned and null is returned.
	if (prefab != null && m_UICommonPool != null && attachTrans != null)
	{
		UIPanel attachTransPanel = attachTrans.GetComponentInParent<UIPanel>();
		if (attachTransPanel != null)
		{
			Transform instTrans = m_UICommonPool.Spawn(prefab.gameObject);
			T script = instTrans.GetComponent<T>();
				if(script == null)
				{
					return null;
				}
				// Sets the parent before the local position, rotation and scale, so the given
				// values are relative to attachTrans.
				instTrans.parent = attachTrans;
				instTrans.localPosition = pos;
				instTrans.localEulerAngles = angle;
				instTrans.localScale = scale;

			// Includes inactive panels, so that hidden sub-panels are re-based as well.
			UIPanel[] panels = instTrans.GetComponentsInChildren<UIPanel>(true);
			if (panels.Length > 0)
			{
				List<UIPanel> panelList = panels.ToList<UIPanel>();
				panelList.Sort(
					(UIPanel left, UIPanel right) =>
					{
						return left.depth.CompareTo(right.depth);
					});
				// Re-bases the depths while keeping the gaps between them: attach panel 10,
				// addPanelDepth 2 and child panels 0, 1, 5 become 12, 13, 17.
				int startPanelDepth = panelList[0].depth;

				for (int i = 0; i < panelList.Count; i++)
				{
					UIPanel p = panelList[i];
					p.depth = attachTransPanel.depth + addPanelDepth + (p.depth - startPanelDepth);
				}
			}

			if (applyFirstWidgetPivot)
			{
				// Only the first UIWidget found gets the pivot; an RsUIChildWidgetAlign on that
				// same widget is updated and realigned to match.
				UIWidget w = instTrans.GetComponentInChildren<UIWidget>();
				if (w != null)
				{
					w.pivot = pivot;

					RsUIChildWidgetAlign align = w.GetComponent<RsUIChildWidgetAlign>();
					if (align != null)
					{
						align.align = pivot;
						align.ReAlign();
					}
				}
			}

			return script;
		}
	}

	return null;
}

public void Despawn_UIPrefab(Transform instTrans)
{
	// Returns an instance taken from m_UICommonPool; it does nothing when no pool is assigned.
	if (m_UICommonPool != null)
	{
		m_UICommonPool.Despawn(instTrans);
	}
}

/// <summary>
/// NoticeBar 처리를 위한 프리팹....
/// </summary>
public RsUIWindowPrefab m_NoticeBarWindowPrefab;

private RsUIWindowNoticeBar m_WindowNoticeBar;
public RsUIWindowNoticeBar WindowNoticeBar
{
	get
	{
		// Creates the notice bar window on first access and caches it afterwards; it stays null
		// when no prefab is assigned.
		if (null == m_WindowNoticeBar && m_NoticeBarWindowPrefab != null)
			m_WindowNoticeBar = m_NoticeBarWindowPrefab.GetWindow<RsUIWindowNoticeBar>(MyCamera);

		return m_WindowNoticeBar;
	}
}

public PathologicalGames.SpawnPool m_UICommonPool;

/// <summary>
/// Showing creates the window if needed; hiding first checks IsHaveWindow, so closing never creates
/// a window just to close it.
/// </summary>
public void ShowPermissionWindow(bool bShow = true)
{
	if (PermissionWindow != null)
	{
		if (bShow)
		{
			RsUIWindow permisionWin = PermissionWindow.GetWindow<RsUIWindow>(MyCamera);
			if (permisionWin != null)
			{
				RsUIWindow.ShowWindow(permisionWin);
			}
		}
		else if(PermissionWindow.IsHaveWindow)
		{
			RsUIWindow permisionWin = PermissionWindow.GetWindow<RsUIWindow>(MyCamera);
			if(permisionWin != null)
			{
				RsUIWindow.CloseWindow(permisionWin);
			}
		}
	}
}

public bool IsShowPermissionWindow
{
	get
	{
		if (PermissionWindow != null)
		{
			// Delegates to the prefab holder; false when no permission prefab is assigned.
			return PermissionWindow.IsShowWindow;
		}

		return false;
	}
}

public RsUIWindowPrefab PermissionWindow;

public void Init()
{

}

private void Awake()
{
	// Awake runs while Get is instantiating the prefab, so the version label is on before Init is
	// called.
	ShowGameSystemInfo();

	// Resets the FPS counters on every scene load; OnDestroy removes the handler, so a destroyed
	// instance gets no callbacks.
	UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
}

void OnDestroy()
{
	UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
}

private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
{
	InitFps();
}

private void Start()
{
	// Brings the lock panel in line with any locks taken before Start ran.
	RsUtil.SetActive(m_GlobalInputLockPanel, IsAnyGlobalInputLock);

	// FPS display defaults to on only in debug builds; release builds hide it.
	if (Debug.isDebugBuild) //Debug
	{
		IsShowFps = true;
    }
    else //Release
    {
        IsShowFps = false;
    }

	RsUtil.SetActive(m_SelectObjectText, false);
	IsShowVersion = true;
}
}
