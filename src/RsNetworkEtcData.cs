/*
 * Keeps a two-level string cache of settings, category name then entry key, and loads, stores and
 * removes entries through Valrinor server requests or through PlayerPrefs, choosing the path on
 * each call from RsNetwork.Kind. Public Request methods start coroutines that callers can yield
 * on. Server handlers write into the cache through SetValue and RemoveValue, while the PlayerPrefs
 * handlers change the cache first and then mirror it to prefs. Prefs hold one index per category,
 * its keys joined by '|', plus one entry per key. Each local change rebuilds that index from the
 * whole cached category, so a category should be loaded before it is changed locally, or stored
 * keys absent from the cache drop out of the index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

/// <summary>
/// One entry handed to a get callback; it is built fresh for each callback, so changing it does not
/// touch the cache.
/// </summary>
public class RsEtcDataResultData
{
	public eEtcDataType m_type;
	public string m_key;
	public string m_val;
}

/// <summary>
/// Result of a whole-category get; on a successful server reply the list is empty rather than null
/// when the server sends no entries.
/// </summary>
public class RsEtcDataResultGroup
{
	public List<RsEtcDataResultData> m_datas = new List<RsEtcDataResultData>();
}

/// <summary>
/// Singleton cache of settings keyed first by category name (the enum's ToString) and then by entry
/// key. Each public request goes to the game server when RsNetwork.Kind is Valrinor and to PlayerPrefs
/// otherwise, and the local cache is updated only after the store succeeds.
/// </summary>
public class RsNetworkEtcData : MonoBehaviour
{
	private static RsNetworkEtcData m_instance;
	/// <summary>
	/// Set together with m_instance when Get creates the object and cleared only in OnDestroy; Get
	/// checks both before creating one.
	/// </summary>
	private static bool m_Instancing = false;
	private const string PrefKey_RsNetworkEtcData = "_PrefKey_RsNetworkEtcData_";
	/// <summary>
	/// Category name to (entry key to value). An inner dictionary is created on the first SetValue
	/// for its category and is never removed, only emptied or trimmed.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> m_dic = new Dictionary<string, Dictionary<string, string>>();

	public static bool IsInstancing
	{
		get { return m_Instancing; }
	}

	public static RsNetworkEtcData Get
	{
		get
		{
			// Creates the component lazily on first access; DontDestroyOnLoad keeps the cache
			// across scene loads.
			if (null == m_instance && !m_Instancing)
			{
				GameObject go = new GameObject("RsNetworkEtcData");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<RsNetworkEtcData>();
				m_Instancing = true;
			}
			return m_instance;
		}
	}

	private void OnDestroy()
	{
		// Clears the static slots only when this is the registered instance, so destroying some
		// other copy leaves the singleton in place.
		if (m_instance == this)
		{
			m_instance = null;
			m_Instancing = false;
		}
	}

	public bool HasLoadedValue(eEtcDataType etcType, string key2)
	{
		return HasValue(etcType.ToString(), key2);
	}

	/// <summary>
	/// On a miss, value is empty when the category was never cached but null when the category
	/// exists without key2, because Dictionary.TryGetValue writes default on failure.
	/// </summary>
	public bool TryGetLoadedEtcData(eEtcDataType etcType, string key2, out string value)
	{
		return TryGetValue(etcType.ToString(), key2, out value);
	}

	/// <summary>
	/// Returns the live inner dictionary, not a copy, so changes made by the caller change the
	/// cache.
	/// </summary>
	public Dictionary<string, string> GetLoadedEtcDataByType(eEtcDataType etcType)
	{
		if (m_dic != null && m_dic.ContainsKey(etcType.ToString()))
		{
			return m_dic[etcType.ToString()];
		}
		return null;
	}

	/// <summary>
	/// Yielding on the returned Coroutine waits for the whole batch: one server request for all
	/// types, or one PlayerPrefs load per type in order. There is no callback, so results are read
	/// from the cache afterwards.
	/// </summary>
	public Coroutine RequestGetEtcData(List<eEtcDataType> list)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestGetEtcData(list));
		}
		return StartCoroutine(_RequestGetEtcData_Client(list));
	}

	public Coroutine RequestGetEtcData(eEtcDataType etcType, Action<RsEtcDataResultGroup> onFinish = null)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestGetEtcData(etcType, onFinish));
		}
		return StartCoroutine(_RequestGetEtcData_Client(etcType, onFinish));
	}

	/// <summary>
	/// On either path an entry already in the cache is answered at once without a request or prefs
	/// read.
	/// </summary>
	public Coroutine RequestGetEtcData(eEtcDataType etcType, string key2, Action<RsEtcDataResultData> onFinish = null)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestGetEtcData(etcType, key2, onFinish));
		}
		return StartCoroutine(_RequestGetEtcData_Client(etcType, key2, onFinish));
	}

	public Coroutine RequestSetEtcData(eEtcDataType etcType, string key2, string value, Action onFinish = null)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestSetEtcData(etcType, key2, value, onFinish));
		}
		return StartCoroutine(_RequestSetEtcData_Client(etcType.ToString(), key2, value, onFinish));
	}

	public Coroutine RequestRemoveEtcData(eEtcDataType etcType, string key2, Action onFinish = null)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestRemoveEtcData(etcType, key2, onFinish));
		}
		return StartCoroutine(_RequestRemoveEtcData_Client(etcType, key2, onFinish));
	}

	public Coroutine RequestRemoveEtcDataList(eEtcDataType etcType, List<string> key2List, Action onFinish = null)
	{
		// Removes keys one after another through RequestRemoveEtcData, so the network kind is
		// chosen per key and each removal completes before the next starts.
		return StartCoroutine(_RequestRemoveEtcDataList(etcType, key2List, onFinish));
	}

	public Coroutine RequestSetEtcDatas(eEtcDataType etcType, Dictionary<string, string> key2Values, Action onFinish = null)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestSetEtcDatas(etcType, key2Values, onFinish));
		}
		return StartCoroutine(_RequestSetEtcDatas_Client(etcType.ToString(), key2Values, onFinish));
	}

	/// <summary>
	/// Sends every pair in one request and caches them only on success; onFinish runs on failure as
	/// well, so the callback alone does not tell the caller whether the store succeeded.
	/// </summary>
	protected IEnumerator _RequestSetEtcDatas(eEtcDataType etcType, Dictionary<string, string> key2Values, Action onFinish)
	{
		string key1 = etcType.ToString();
		SetEtcDataReq req = new SetEtcDataReq();
		req.key1 = key1;
		req.key2Values = key2Values;
		yield return RsNetwork.Get.RequestValrinor<SetEtcDataRes>(req, new RsValrinorEvent<SetEtcDataRes, EventArgs>((Ref_CmdResult cmdResult, SetEtcDataRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				foreach (KeyValuePair<string, string> pair in key2Values)
				{
					SetValue(key1, pair.Key, pair.Value, etcType.ToString());
				}
			}
			else
			{
				RsUtil.Fabric_Exception("RsNetworkEtcData SetEtcDataRes Failed", string.Format("etcType = {0}, cmdResult = {1}", etcType, cmdResult), 2);
			}
			if (onFinish != null)
			{
				onFinish();
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	/// <summary>
	/// On the server path the cached category is emptied before the new pairs are written, so it
	/// ends up holding exactly key2Values; the PlayerPrefs path uses the same merge as
	/// RequestSetEtcDatas, keeping other cached keys.
	/// </summary>
	public Coroutine RequestReplaceEtcDatas(eEtcDataType etcType, Dictionary<string, string> key2Values, Action onFinish = null)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			return StartCoroutine(_RequestReplaceEtcDatas(etcType, key2Values, onFinish));
		}
		return StartCoroutine(_RequestSetEtcDatas_Client(etcType.ToString(), key2Values, onFinish));
	}

	protected IEnumerator _RequestReplaceEtcDatas(eEtcDataType etcType, Dictionary<string, string> key2Values, Action onFinish)
	{
		string key1 = etcType.ToString();
		ReplaceEtcDataReq req = new ReplaceEtcDataReq();
		req.key1 = key1;
		req.key2Values = key2Values;
		yield return RsNetwork.Get.RequestValrinor<ReplaceEtcDataRes>(req, new RsValrinorEvent<ReplaceEtcDataRes, EventArgs>((Ref_CmdResult cmdResult, ReplaceEtcDataRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				Dictionary<string, string> cachedDic = null;
				// Clear keeps the same inner dictionary object, so a reference taken from
				// GetLoadedEtcDataByType sees the new contents.
				if (m_dic.TryGetValue(key1, out cachedDic))
				{
					cachedDic.Clear();
				}
				foreach (KeyValuePair<string, string> pair in key2Values)
				{
					SetValue(key1, pair.Key, pair.Value, etcType.ToString());
				}
			}
			else
			{
				RsUtil.Fabric_Exception("RsNetworkEtcData ReplaceEtcDataRes Failed", string.Format("etcType = {0}, cmdResult = {1}", etcType, cmdResult), 2);
			}
			if (onFinish != null)
			{
				onFinish();
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	protected IEnumerator _RequestSetEtcDatas_Client(string key1, Dictionary<string, string> key2Values, Action onFinish)
	{
		// A null key2Values ends the coroutine at once without calling onFinish.
		if (key2Values == null)
		{
			yield break;
		}
		foreach (KeyValuePair<string, string> pair in key2Values)
		{
			SetValue(key1, pair.Key, pair.Value, key1);
		}
		// For key1 "A" the index is stored under "_PrefKey_RsNetworkEtcData_A", and entry "b"
		// under "_PrefKey_RsNetworkEtcData_A_b".
		string groupKey = string.Format("{0}{1}", PrefKey_RsNetworkEtcData, key1);
		bool bHasValue = false;
		Dictionary<string, string> dic = null;
		if (m_dic.TryGetValue(key1, out dic))
		{
			bHasValue = 0 < dic.Count;
		}
		// An empty or missing cached category deletes the index, so a later load reports the
		// category as absent.
		if (!bHasValue)
		{
			if (PlayerPrefs.HasKey(groupKey))
			{
				PlayerPrefs.DeleteKey(groupKey);
			}
		}
		else
		{
			PlayerPrefs.SetString(groupKey, JoinKeys(dic));
			// Only the passed pairs get their own prefs entries, although the index lists every
			// cached key of the category.
			foreach (KeyValuePair<string, string> pair in key2Values)
			{
				PlayerPrefs.SetString(string.Format("{0}{1}_{2}", PrefKey_RsNetworkEtcData, key1, pair.Key), pair.Value);
			}
		}
		if (onFinish != null)
		{
			onFinish();
		}
		yield return true;
	}

	protected IEnumerator _RequestRemoveEtcDataList(eEtcDataType etcType, List<string> key2List, Action onFinish = null)
	{
		for (int idx = 0; idx < key2List.Count; idx++)
		{
			string key2 = key2List[idx];
			yield return RequestRemoveEtcData(etcType, key2, null);
		}
		if (onFinish != null)
		{
			onFinish();
		}
	}

	protected IEnumerator _RequestGetEtcData(List<eEtcDataType> list)
	{
		// Deduplicates by type name, so a type listed twice is requested once.
		HashSet<string> keyList = new HashSet<string>();
		for (int i = 0; i < list.Count; i++)
		{
			eEtcDataType etcType = list[i];
			if (!keyList.Contains(etcType.ToString()))
			{
				keyList.Add(etcType.ToString());
			}
		}
		GetEtcDataMapReq req = new GetEtcDataMapReq();
		req.key1s = new List<string>(keyList);
		yield return RsNetwork.Get.RequestValrinor<GetEtcDataMapRes>(req, new RsValrinorEvent<GetEtcDataMapRes, EventArgs>((Ref_CmdResult cmdResult, GetEtcDataMapRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				if (res.userEtcDataMap != null)
				{
					foreach (var pair in res.userEtcDataMap)
					{
						// A null list in the map makes Count throw.
						List<UserEtcData> datas = pair.Value;
						for (int i = 0; i < datas.Count; i++)
						{
							UserEtcData data = datas[i];
							// Files each record under the key1 the server returns, not under a
							// requested type name.
							SetValue(data.key1, data.key2, data.val, "EtcDataMapReq");
						}
					}
				}
			}
			else
			{
				RsUtil.Fabric_Exception("RsNetworkEtcData GetEtcDataMapRes Failed", string.Format("cmdResult = {0}", cmdResult), 2);
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	protected IEnumerator _RequestGetEtcData(eEtcDataType etcType, Action<RsEtcDataResultGroup> onFinish)
	{
		string key1 = etcType.ToString();
		GetEtcDataReq req = new GetEtcDataReq();
		req.key1 = key1;
		yield return RsNetwork.Get.RequestValrinor<GetEtcDataRes>(req, new RsValrinorEvent<GetEtcDataRes, EventArgs>((Ref_CmdResult cmdResult, GetEtcDataRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				// Created before the null check so success always yields a group, even an empty
				// one.
				RsEtcDataResultGroup resGroup = new RsEtcDataResultGroup();
				if (res.userEtcData != null)
				{
					for (int i = 0; i < res.userEtcData.Count; i++)
					{
						UserEtcData data = res.userEtcData[i];
						SetValue(key1, data.key2, data.val, etcType.ToString());
						RsEtcDataResultData resData = new RsEtcDataResultData();
						resData.m_type = etcType;
						resData.m_key = data.key2;
						resData.m_val = data.val;
						resGroup.m_datas.Add(resData);
					}
				}
				if (onFinish != null)
				{
					onFinish(resGroup);
				}
			}
			else
			{
				if (onFinish != null)
				{
					// Failure passes null, which callers can tell apart from an empty successful
					// group.
					onFinish(null);
				}
				RsUtil.Fabric_Exception("RsNetworkEtcData GetEtcDataRes Failed", string.Format("etcType = {0}, cmdResult = {1}", etcType, cmdResult), 2);
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	protected IEnumerator _RequestGetEtcData(eEtcDataType etcType, string key2, Action<RsEtcDataResultData> onFinish)
	{
		string key1 = etcType.ToString();
		// A cache hit answers immediately and sends no request.
		if (HasValue(key1, key2))
		{
			if (onFinish != null)
			{
				RsEtcDataResultData cached = new RsEtcDataResultData();
				cached.m_type = etcType;
				cached.m_key = key2;
				cached.m_val = GetValue(key1, key2);
				onFinish(cached);
			}
			yield break;
		}
		GetEtcDatumReq req = new GetEtcDatumReq();
		req.key1 = key1;
		req.key2 = key2;
		yield return RsNetwork.Get.RequestValrinor<GetEtcDatumRes>(req, new RsValrinorEvent<GetEtcDatumRes, EventArgs>((Ref_CmdResult cmdResult, GetEtcDatumRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				if (res.userEtcDatum != null)
				{
					SetValue(key1, key2, res.userEtcDatum.val, etcType.ToString());
				}
				if (onFinish != null)
				{
					RsEtcDataResultData resData = new RsEtcDataResultData();
					resData.m_type = etcType;
					resData.m_key = key2;
					// Reading back through GetValue gives an empty m_val when the reply has no
					// datum or SetValue refused the value, since neither leaves the key in the
					// cache.
					resData.m_val = GetValue(key1, key2);
					onFinish(resData);
				}
			}
			else
			{
				if (onFinish != null)
				{
					onFinish(null);
				}
				RsUtil.Fabric_Exception("RsNetworkEtcData GetEtcDatumRes Failed", string.Format("etcType = {0}, cmdResult = {1}", etcType, cmdResult), 2);
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	protected IEnumerator _RequestSetEtcData(eEtcDataType etcType, string key2, string value, Action onFinish)
	{
		string key1 = etcType.ToString();
		SetEtcDatumReq req = new SetEtcDatumReq();
		req.key1 = key1;
		req.key2 = key2;
		req.val = value;
		yield return RsNetwork.Get.RequestValrinor<SetEtcDatumRes>(req, new RsValrinorEvent<SetEtcDatumRes, EventArgs>((Ref_CmdResult cmdResult, SetEtcDatumRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				// Caches the value that was sent; nothing is read from res.
				SetValue(key1, key2, value, etcType.ToString());
			}
			else
			{
				RsUtil.Fabric_Exception("RsNetworkEtcData SetEtcDatumRes Failed", string.Format("etcType = {0}, cmdResult = {1}", etcType, cmdResult), 2);
			}
			if (onFinish != null)
			{
				onFinish();
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	protected IEnumerator _RequestRemoveEtcData(eEtcDataType etcType, string key2, Action onFinish)
	{
		string key1 = etcType.ToString();
		RemoveEtcDataReq req = new RemoveEtcDataReq();
		req.key1 = key1;
		req.key2 = key2;
		yield return RsNetwork.Get.RequestValrinor<RemoveEtcDataRes>(req, new RsValrinorEvent<RemoveEtcDataRes, EventArgs>((Ref_CmdResult cmdResult, RemoveEtcDataRes res, EventArgs args, Res_ValrinorSubInfo subInfo) =>
		{
			if (cmdResult == Ref_CmdResult.SUCCESS)
			{
				// The cache loses the key only when the server confirms the removal.
				RemoveValue(key1, key2);
			}
			else
			{
				RsUtil.Fabric_Exception("RsNetworkEtcData RemoveEtcDataRes Failed", string.Format("etcType = {0}, cmdResult = {1}", etcType, cmdResult), 2);
			}
			if (onFinish != null)
			{
				onFinish();
			}
			return eCommonResponse.PassThrough;
		}), 0f, true, 0f, true, true);
	}

	protected bool HasValue(string key1, string key2)
	{
		string value = string.Empty;
		return TryGetValue(key1, key2, out value);
	}

	/// <summary>
	/// Both levels must hit for true; value starts as empty, and the inner lookup may overwrite it
	/// before failing.
	/// </summary>
	protected bool TryGetValue(string key1, string key2, out string value)
	{
		value = string.Empty;
		Dictionary<string, string> dic = null;
		if (m_dic.TryGetValue(key1, out dic) && dic.TryGetValue(key2, out value))
		{
			return true;
		}
		return false;
	}

	protected string GetValue(string key1, string key2)
	{
		string value = string.Empty;
		return TryGetValue(key1, key2, out value) ? value : string.Empty;
	}

	/// <summary>
	/// Rejects, logging through RsUtil, a null or empty key1 or key2 and any value of 1024
	/// characters or more, so values are stored with at most 1023 characters; a null value is
	/// stored as empty. Example: a 1024-character value returns early and the cache is left
	/// unchanged.
	/// </summary>
	protected void SetValue(string key1, string key2, string value, string debugName)
	{
		if (string.IsNullOrEmpty(key1))
		{
			RsUtil.Fabric_Log(string.Format("debugName = {0}, key1 = {1}, key2 = {2}, value = {3}", debugName, key1, key2, value));
			RsUtil.Fabric_Exception("RsNetworkEtcData.SetValue [ key1 is null or empty ]", string.Format("debugName = {0}", debugName), 2);
			return;
		}
		if (string.IsNullOrEmpty(key2))
		{
			RsUtil.Fabric_Log(string.Format("debugName = {0}, key1 = {1}, key2 = {2}, value = {3}", debugName, key1, key2, value));
			RsUtil.Fabric_Exception("RsNetworkEtcData.SetValue [ key2 is null or empty ]", string.Format("key1 = {0}", key1), 2);
			return;
		}
		if (value == null)
		{
			value = string.Empty;
		}
		else if (value.Length >= 1024)
		{
			RsUtil.Fabric_Log(string.Format("debugName = {0}, key1 = {1}, key2 = {2}, value = {3}", debugName, key1, key2, value));
			RsUtil.Fabric_Exception("RsNetworkEtcData.SetValue [ value.Length is bigger than 1024 ]", string.Format("key1 = {0}, key2 = {1}", key1, key2), 2);
			return;
		}
		Dictionary<string, string> dic = null;
		if (!m_dic.TryGetValue(key1, out dic))
		{
			dic = new Dictionary<string, string>();
			m_dic.Add(key1, dic);
		}
		// The indexer adds a new key or overwrites an existing one, so duplicate keys keep the
		// last value.
		dic[key2] = value;
	}

	/// <summary>
	/// A missing category or key is a no-op, and the inner dictionary stays even when it becomes
	/// empty.
	/// </summary>
	protected void RemoveValue(string key1, string key2)
	{
		Dictionary<string, string> dic = null;
		if (!m_dic.TryGetValue(key1, out dic))
		{
			return;
		}
		if (dic.ContainsKey(key2))
		{
			dic.Remove(key2);
		}
	}

	protected IEnumerator _RequestGetEtcData_Client(List<eEtcDataType> list)
	{
		// Loads the types one after another, each finishing before the next begins.
		for (int idx = 0; idx < list.Count; idx++)
		{
			eEtcDataType etcType = list[idx];
			yield return StartCoroutine(_RequestGetEtcData_Client(etcType, null));
		}
	}

	protected IEnumerator _RequestGetEtcData_Client(eEtcDataType etcType, Action<RsEtcDataResultGroup> onFinish)
	{
		string key1 = etcType.ToString();
		string groupKey = string.Format("{0}{1}", PrefKey_RsNetworkEtcData, key1);
		// A missing index means the category was never stored or was emptied, and onFinish then
		// gets null.
		if (PlayerPrefs.HasKey(groupKey))
		{
			RsEtcDataResultGroup resGroup = new RsEtcDataResultGroup();
			string sz = PlayerPrefs.GetString(groupKey, string.Empty);
			// Splits on the same '|' that JoinKeys inserts, so a key containing '|' would be read
			// back as two keys.
			string[] tmps = sz.Split('|');
			if (tmps != null)
			{
				foreach (string key2 in tmps)
				{
					// Each key goes through the single-entry path, which checks the cache and then
					// that key's own prefs entry; m_val is then read from the cache and is empty
					// when neither held the key.
					yield return StartCoroutine(_RequestGetEtcData_Client(etcType, key2, null));
					RsEtcDataResultData resData = new RsEtcDataResultData();
					resData.m_type = etcType;
					resData.m_key = key2;
					resData.m_val = GetValue(key1, key2);
					resGroup.m_datas.Add(resData);
				}
			}
			if (onFinish != null)
			{
				onFinish(resGroup);
			}
		}
		else if (onFinish != null)
		{
			onFinish(null);
		}
		yield return true;
	}

	protected IEnumerator _RequestGetEtcData_Client(eEtcDataType etcType, string key2, Action<RsEtcDataResultData> onFinish)
	{
		string key1 = etcType.ToString();
		if (HasValue(key1, key2))
		{
			if (onFinish != null)
			{
				RsEtcDataResultData cached = new RsEtcDataResultData();
				cached.m_type = etcType;
				cached.m_key = key2;
				cached.m_val = GetValue(key1, key2);
				onFinish(cached);
			}
			yield break;
		}
		// Example: key1 "A" and key2 "b" give "_PrefKey_RsNetworkEtcData_A_b", the same form the
		// set paths write.
		string prefkey = string.Format("{0}{1}_{2}", PrefKey_RsNetworkEtcData, key1, key2);
		if (PlayerPrefs.HasKey(prefkey))
		{
			string value = PlayerPrefs.GetString(prefkey, string.Empty);
			SetValue(key1, key2, value, etcType.ToString());
			if (onFinish != null)
			{
				RsEtcDataResultData resData = new RsEtcDataResultData();
				resData.m_type = etcType;
				resData.m_key = key2;
				resData.m_val = value;
				onFinish(resData);
			}
		}
		else if (onFinish != null)
		{
			onFinish(null);
		}
		yield return true;
	}

	/// <summary>
	/// Caches the value first, then rebuilds the category index from the cache and writes this
	/// key's own entry.
	/// </summary>
	protected IEnumerator _RequestSetEtcData_Client(string key1, string key2, string value, Action onFinish)
	{
		SetValue(key1, key2, value, key1);
		string groupKey = string.Format("{0}{1}", PrefKey_RsNetworkEtcData, key1);
		bool bHasValue = false;
		Dictionary<string, string> dic = null;
		if (m_dic.TryGetValue(key1, out dic))
		{
			bHasValue = 0 < dic.Count;
		}
		if (!bHasValue)
		{
			if (PlayerPrefs.HasKey(groupKey))
			{
				PlayerPrefs.DeleteKey(groupKey);
			}
		}
		else
		{
			PlayerPrefs.SetString(groupKey, JoinKeys(dic));
			PlayerPrefs.SetString(string.Format("{0}{1}_{2}", PrefKey_RsNetworkEtcData, key1, key2), value);
		}
		if (onFinish != null)
		{
			onFinish();
		}
		yield return true;
	}

	protected IEnumerator _RequestRemoveEtcData_Client(eEtcDataType etcType, string key2, Action onFinish)
	{
		string key1 = etcType.ToString();
		// Removing from the cache first keeps key2 out of the rebuilt index; key2's own prefs
		// entry is deleted whether or not it was cached.
		RemoveValue(key1, key2);
		string groupKey = string.Format("{0}{1}", PrefKey_RsNetworkEtcData, key1);
		bool bHasValue = false;
		Dictionary<string, string> dic = null;
		if (m_dic.TryGetValue(key1, out dic))
		{
			bHasValue = 0 < dic.Count;
		}
		if (!bHasValue)
		{
			if (PlayerPrefs.HasKey(groupKey))
			{
				PlayerPrefs.DeleteKey(groupKey);
			}
		}
		else
		{
			PlayerPrefs.SetString(groupKey, JoinKeys(dic));
		}
		string removeKey = string.Format("{0}{1}_{2}", PrefKey_RsNetworkEtcData, key1, key2);
		if (PlayerPrefs.HasKey(removeKey))
		{
			PlayerPrefs.DeleteKey(removeKey);
		}
		if (onFinish != null)
		{
			onFinish();
		}
		yield return true;
	}

	/// <summary>
	/// Joins keys with '|' in dictionary enumeration order, for example keys "a" and "b" give
	/// "a|b". SetValue never stores an empty key, so the first key always makes joined non-empty;
	/// an empty dictionary gives an empty string.
	/// </summary>
	private static string JoinKeys(Dictionary<string, string> dic)
	{
		string joined = string.Empty;
		foreach (string key in dic.Keys)
		{
			if (string.IsNullOrEmpty(joined))
			{
				joined += key;
			}
			else
			{
				joined = joined + "|" + key;
			}
		}
		return joined;
	}
}
