/*
 * Loads rows of the RequestData SQLite table into request records and caches them in static fields
 * shared by every caller. GetAll() reads the whole table once, keeps the row list and groups it by
 * RequestId into a dictionary. GetAll(int) fills that dictionary one key at a time, and GetData
 * returns the first row for a key. InitDB fetches the database handle lazily on first use. Clear
 * empties every cache and the handle, and LoadByEditor installs table bytes, fills the caches and
 * then releases the database.
 */
namespace ZenteDex.GameData
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.Events;
	using ZenteDex;


	public class DBC_RequestData : DBC_Base
	{
		/// <summary>
		/// Set to true once the handle has been requested, even when that request returned null, so
		/// a missing database is not looked up again until Clear runs.
		/// </summary>
		private static bool						ms_InitDB = false;
		private static RsSqliteDB				ms_DB;
		/// <summary>
		/// Result of the full-table query; it stays null until GetAll() succeeds.
		/// </summary>
		private static List<DBC_RequestData>	ms_CashedList;
		/// <summary>
		/// Maps each RequestId to its rows in query order; an empty list records a key that was
		/// queried but has no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_RequestData>>	ms_CashedDic;
		
		public DBC_RequestData() : base()
		{
		}
		
		public int		RequestId { get; set; }
		public int		RequestType { get; set; }
		public int		RequestMinLv { get; set; }
		public int		RequestMaxLv { get; set; }
		public int		NpcGFMinLv { get; set; }
		public int		NpcGFMaxLv { get; set; }
		public int		NpcId { get; set; }
		public int		RequestItemId { get; set; }
		public int		RequestItemValue { get; set; }
		public string	NpcScript_Kor { get; set; }
		public string	NpcScript_Eng { get; set; }
		public string	NpcScript_Jpn { get; set; }
		/// <summary>
		/// Filled from the '|'-separated AnimName column; it stays a zero-length array when that
		/// column is NULL.
		/// </summary>
		public string[]	AnimNameArray = new string[0];
		public string	NpcThankScript_Kor { get; set; }
		public string	NpcThankScript_Eng { get; set; }
		public string	NpcThankScript_Jpn { get; set; }
		public string	ThankAnimName { get; set; }
		public Ref_RewardType RewType1;
		public int		RewStatusValue1 { get; set; }
		public int		RewItemId1 { get; set; }
		public int		RewItemCnt1 { get; set; }
		public int		RewGfNpcId1 { get; set; }
		public int		RewGfValue1 { get; set; }
		public Ref_RewardType RewType2;
		public int		RewStatusValue2 { get; set; }
		public int		RewItemId2 { get; set; }
		public int		RewItemCnt2 { get; set; }
		public int		RewGfNpcId2 { get; set; }
		public int		RewGfValue2 { get; set; }
		public Ref_RewardType RewType3;
		public int		RewStatusValue3 { get; set; }
		public int		RewItemId3 { get; set; }
		public int		RewItemCnt3 { get; set; }
		public int		RewGfNpcId3 { get; set; }
		public int		RewGfValue3 { get; set; }
		public bool		IsTestData { get; set; }
		public bool		IsShow { get; set; }

		/// <summary>
		/// Returns the script for the current language and falls back to the English text for any
		/// language outside the three handled cases.
		/// </summary>
		public string NpcScript
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:return NpcScript_Kor;
				case RsLanguage.eDefine._Eng:return NpcScript_Eng;
				case RsLanguage.eDefine._Jpn:return NpcScript_Jpn;
				}
				return NpcScript_Eng;
			}
		}
		public string NpcThankScript
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:return NpcThankScript_Kor;
				case RsLanguage.eDefine._Eng:return NpcThankScript_Eng;
				case RsLanguage.eDefine._Jpn:return NpcThankScript_Jpn;
				}
				return NpcThankScript_Eng;
			}
		}
		

		/// <summary>
		/// Only RequestId, RequestType and RequestMinLv are written, e.g.
		/// "DBC_RequestData[RequestId=5, RequestType=1, RequestMinLv=10]".
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_RequestData[";
			str += "RequestId=";
			str += this.RequestId.ToString();
			str += ", ";
			str += "RequestType=";
			str += this.RequestType.ToString();
			str += ", ";
			str += "RequestMinLv=";
			str += this.RequestMinLv.ToString();
			str += "]";
			return str;
		}
		
		protected static void InitDB()
		{
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// Set before the null check so a failed lookup is logged only once per Clear.
				ms_InitDB = true;
				
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_RequestData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row cached or queried for the key, or null with an optional log when
		/// the list is null or empty.
		/// </summary>
		public static DBC_RequestData GetData(int key_RequestId, bool IsOutputLog = true)
		{
			List<DBC_RequestData> listDBC = GetAll(key_RequestId);
			if(listDBC != null && 0<listDBC.Count)
			{
				return listDBC[0];
			}
			else
			{
				if(IsOutputLog == true) RsSqliteDBMgr.Instance.Log(string.Format("DBC_RequestData::GetData(RequestId={0})  Failed!!!", key_RequestId));
			}
			
			return null;
		}

		/// <summary>
		/// Serves a key from the dictionary when present; otherwise queries only that key and
		/// caches the result, so the next call with the same key never reaches the database.
		/// </summary>
		public static List<DBC_RequestData> GetAll(int key_RequestId)
		{
			// The dictionary is created here if GetAll() has not run, so keyed lookups work before
			// or without a full load.
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_RequestData>>();
			}

			// 캐쉬 되지 않았을 경우 쿼리해서 입력 후 리턴
			if(ms_CashedDic.ContainsKey(key_RequestId) == false)
			{
				InitDB();
				
				if(ms_DB != null)
				{
					// The key is formatted straight into the condition, e.g. key 5 gives
					// "RequestId=5".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_RequestId));
					List<DBC_RequestData> DBC_RequestDatas = ConvertToList(ms_DB.Execute(sql));

					// An empty list is cached too, so a key with no rows is not queried again.
					ms_CashedDic.Add(key_RequestId, DBC_RequestDatas);

					return DBC_RequestDatas;
				}	
			}
			// 캐쉬 되었을 경우 바로 리턴
			else
			{
				// The cached list instance itself is returned, so changes a caller makes to it are
				// seen by later lookups.
				return ms_CashedDic[key_RequestId];
			}
			
			// Reached only when no database handle is available; nothing is cached, so the key is
			// retried on every call.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_RequestData::GetAll(RequestId={0})  Failed!!!", key_RequestId));
			
			return null;
		}
			
		/// <summary>
		/// Queries the whole table on the first successful call and returns the same cached list on
		/// every later call.
		/// </summary>
		public static List<DBC_RequestData> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();

				if(ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Replaces any dictionary built by earlier keyed lookups with one built from
					// the full result.
					ms_CashedDic = new Dictionary<int, List<DBC_RequestData>>();
					for(int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_RequestData DBC = ms_CashedList[i];
						if(DBC != null)
						{
							// Several rows may share a RequestId; each is appended in query order,
							// so GetData returns the first one.
							if(!ms_CashedDic.ContainsKey(DBC.RequestId))
							{
								ms_CashedDic.Add(DBC.RequestId, new List<DBC_RequestData>());
							}
							
							ms_CashedDic[DBC.RequestId].Add(DBC);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// Reached only when the database handle is null; ms_CashedList stays null, so the next
			// call tries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_RequestData::GetAll()"));
			
			return null;
		}

		private static DBC_RequestData ConvertTo(IDataReader dataReader)
		{
			if(dataReader != null)
			{
				using(dataReader)
				{
					if(dataReader.Read())
					{
						return Create(dataReader);
					}
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_RequestData::ConvertTo    Failed !!!"));
				}
			}
			return null;
		}

		/// <summary>
		/// Reads every remaining row and disposes the reader; a null reader gives an empty list,
		/// not null.
		/// </summary>
		private static List<DBC_RequestData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_RequestData> retList = new List<DBC_RequestData>();

			if(dataReader != null)
			{
				using(dataReader)
				{
					while(dataReader.Read())
					{
						retList.Add(Create(dataReader));
					}
				}
			}

			return retList;
		}
		
		/// <summary>
		/// Column indexes must follow the order in _ColumnNames. NULL integer or boolean columns
		/// keep their default (0 or false), and NULL text columns become string.Empty.
		/// </summary>
		private static DBC_RequestData Create(IDataReader dataReader)
		{
			DBC_RequestData item = new DBC_RequestData();
			
			if(dataReader.IsDBNull(0) == false)
			{
				item.RequestId = dataReader.GetInt32(0);
			}
			if(dataReader.IsDBNull(1) == false)
			{
				item.RequestType = dataReader.GetInt32(1);
			}
			if(dataReader.IsDBNull(2) == false)
			{
				item.RequestMinLv = dataReader.GetInt32(2);
			}
			if(dataReader.IsDBNull(3) == false)
			{
				item.RequestMaxLv = dataReader.GetInt32(3);
			}
			if(dataReader.IsDBNull(4) == false)
			{
				item.NpcGFMinLv = dataReader.GetInt32(4);
			}
			if(dataReader.IsDBNull(5) == false)
			{
				item.NpcGFMaxLv = dataReader.GetInt32(5);
			}
			if(dataReader.IsDBNull(6) == false)
			{
				item.NpcId = dataReader.GetInt32(6);
			}
			if(dataReader.IsDBNull(7) == false)
			{
				item.RequestItemId = dataReader.GetInt32(7);
			}
			if(dataReader.IsDBNull(8) == false)
			{
				item.RequestItemValue = dataReader.GetInt32(8);
			}
			if(dataReader.IsDBNull(9) == false)
			{
				item.NpcScript_Kor = dataReader.GetString(9);
			}
			else
			{
				item.NpcScript_Kor = string.Empty;
			}
			if(dataReader.IsDBNull(10) == false)
			{
				item.NpcScript_Eng = dataReader.GetString(10);
			}
			else
			{
				item.NpcScript_Eng = string.Empty;
			}
			if(dataReader.IsDBNull(11) == false)
			{
				item.NpcScript_Jpn = dataReader.GetString(11);
			}
			else
			{
				item.NpcScript_Jpn = string.Empty;
			}
			string tmpAnim = string.Empty;
			// A NULL AnimName leaves the array empty, while an empty non-NULL string splits into
			// one empty name.
			if(dataReader.IsDBNull(12) == false)
			{
				tmpAnim = dataReader.GetString(12);
				// For example, "idle|wave" becomes { "idle", "wave" }.
				string[] tmpStrs = tmpAnim.Split(new char[]{ '|' });
				int length = tmpStrs.Length;
				item.AnimNameArray = new string[length];
				for(int i=0; i<length; i++)
				{
					item.AnimNameArray[i] = tmpStrs[i];
				}
			}
			else
			{
				tmpAnim = string.Empty;
			}
			if(dataReader.IsDBNull(13) == false)
			{
				item.NpcThankScript_Kor = dataReader.GetString(13);
			}
			else
			{
				item.NpcThankScript_Kor = string.Empty;
			}
			if(dataReader.IsDBNull(14) == false)
			{
				item.NpcThankScript_Eng = dataReader.GetString(14);
			}
			else
			{
				item.NpcThankScript_Eng = string.Empty;
			}
			if(dataReader.IsDBNull(15) == false)
			{
				item.NpcThankScript_Jpn = dataReader.GetString(15);
			}
			else
			{
				item.NpcThankScript_Jpn = string.Empty;
			}
			if(dataReader.IsDBNull(16) == false)
			{
				item.ThankAnimName = dataReader.GetString(16);
			}
			else
			{
				item.ThankAnimName = string.Empty;
			}	
			// Each reward type is cast from the stored integer without a range check.
			if(dataReader.IsDBNull(17) == false)
			{
				item.RewType1 = (Ref_RewardType)dataReader.GetInt32(17);
			}
			if(dataReader.IsDBNull(18) == false)
			{
				item.RewStatusValue1 = dataReader.GetInt32(18);
			}
			if(dataReader.IsDBNull(19) == false)
			{
				item.RewItemId1 = dataReader.GetInt32(19);
			}
			if(dataReader.IsDBNull(20) == false)
			{
				item.RewItemCnt1 = dataReader.GetInt32(20);
			}
			if(dataReader.IsDBNull(21) == false)
			{
				item.RewGfNpcId1 = dataReader.GetInt32(21);
			}
			if(dataReader.IsDBNull(22) == false)
			{
				item.RewGfValue1 = dataReader.GetInt32(22);
			}
			if(dataReader.IsDBNull(23) == false)
			{
				item.RewType2 = (Ref_RewardType)dataReader.GetInt32(23);
			}
			if(dataReader.IsDBNull(24) == false)
			{
				item.RewStatusValue2 = dataReader.GetInt32(24);
			}
			if(dataReader.IsDBNull(25) == false)
			{
				item.RewItemId2 = dataReader.GetInt32(25);
			}
			if(dataReader.IsDBNull(26) == false)
			{
				item.RewItemCnt2 = dataReader.GetInt32(26);
			}
			if(dataReader.IsDBNull(27) == false)
			{
				item.RewGfNpcId2 = dataReader.GetInt32(27);
			}
			if(dataReader.IsDBNull(28) == false)
			{
				item.RewGfValue2 = dataReader.GetInt32(28);
			}
			if(dataReader.IsDBNull(29) == false)
			{
				item.RewType3 = (Ref_RewardType)dataReader.GetInt32(29);
			}
			if(dataReader.IsDBNull(30) == false)
			{
				item.RewStatusValue3 = dataReader.GetInt32(30);
			}
			if(dataReader.IsDBNull(31) == false)
			{
				item.RewItemId3 = dataReader.GetInt32(31);
			}
			if(dataReader.IsDBNull(32) == false)
			{
				item.RewItemCnt3 = dataReader.GetInt32(32);
			}
			if(dataReader.IsDBNull(33) == false)
			{
				item.RewGfNpcId3 = dataReader.GetInt32(33);
			}
			if(dataReader.IsDBNull(34) == false)
			{
				item.RewGfValue3 = dataReader.GetInt32(34);
			}
			if(dataReader.IsDBNull(35) == false)
			{
				item.IsTestData = dataReader.GetBoolean(35);
			}
			if(dataReader.IsDBNull(36) == false)
			{
				item.IsShow = dataReader.GetBoolean(36);
			}

			return item;
		}

		/// <summary>
		/// After this, the next lookup fetches the database handle again and re-queries.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList	= null;
			ms_CashedDic	= null;
			ms_DB			= null;
			ms_InitDB		= false;
		}

		/// <summary>
		/// With force false, the reload is skipped whenever the key dictionary exists, which
		/// GetAll(int) creates as well as GetAll().
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(force == false && ms_CashedDic != null)
				return;
			
			Clear();
			
			// Releases any handle held for this table before new bytes are registered under the
			// same name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				// Fills both caches while the newly registered database is available.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_RequestData ResisterDB Failed!!!");
			}
			
			// The rows read by GetAll stay in ms_CashedList and ms_CashedDic after the database is
			// released.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		/// <summary>
		/// The column order fixes the index that Create reads for each field.
		/// </summary>
		public static string			_ColumnNames = "RequestId,RequestType,RequestMinLv,RequestMaxLv,NpcGFMinLv,NpcGFMaxLv,NpcId,RequestItemId,RequestItemValue,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,AnimName,NpcThankScript_Kor,NpcThankScript_Eng,NpcThankScript_Jpn,ThankAnimName,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewGfNpcId1,RewGfValue1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewGfNpcId2,RewGfValue2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,RewGfNpcId3,RewGfValue3,IsTestData,IsShow";
		public static string 			_QuotedTableName = "RequestData";
		public static string 			_KeyName = "RequestId";
	}
}
