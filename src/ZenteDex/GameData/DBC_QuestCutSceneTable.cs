/*
 * Reads quest cut-scene rows from a SQLite table and keeps them in static caches, expanding
 * pipe-separated cells into typed arrays. GetData and GetAll(int) look rows up by CutSceneId
 * through a dictionary filled on demand, and GetAll() loads the whole table and regroups it into
 * that dictionary. Create turns each reader row into an object, splitting columns 3 to 10 on '|'
 * and parsing ints or casting to enums. Clear resets the static state, and LoadByEditor registers
 * a database from bytes, caches every row, then disposes that database.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	//-----------------------------------------------------------
	public class DBC_QuestCutSceneTable : DBC_Base
	{
		//-------------------------------------------------------
		// Temporary Field
		//-------------------------------------------------------
		public int[] NpcIdArray = new int[0];
		/// <summary>
		/// These arrays start at length zero, so a NULL cell leaves an empty array rather than
		/// null. Each array takes its length from its own cell, so lengths are not forced to match.
		/// </summary>
		public int[] NpcPosArray = new int[0];
		public Type_NpcActionType[] NpcActionArray = new Type_NpcActionType[0];
		public string[] NpcAnimArray = new string[0];
		public Ref_UserEmotion[] MyAvataAnimArray = new Ref_UserEmotion[0];
		/// <summary>
		/// One array per language, filled from columns 8, 9 and 10.
		/// </summary>
		public string[] NpcScript_KorArray = new string[0];
		public string[] NpcScript_EngArray = new string[0];
		public string[] NpcScript_JpnArray = new string[0];

		//-------------------------------------------------------
		// Property Field
		//-------------------------------------------------------
		public int CutSceneId { get; set; }
		/// <summary>
		/// Set from column 1 and stays 0 when that cell is NULL.
		/// </summary>
		public int QuestId { get; set; }
		/// <summary>
		/// Becomes an empty string when its cell is NULL.
		/// </summary>
		public string CutSceneBg { get; set; }
		/// <summary>
		/// Stays false when column 11 is NULL.
		/// </summary>
		public bool IsTestData { get; set; }

		/// <summary>
		/// Returns the script array for the current language, falling back to the English array for
		/// any other language.
		/// </summary>
		public string[] NpcScriptArray
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:  return NpcScript_KorArray;
				case RsLanguage.eDefine._Eng:  return NpcScript_EngArray;
				case RsLanguage.eDefine._Jpn:  return NpcScript_JpnArray;
				}
				return NpcScript_EngArray;
			}
		}

		/// <summary>
		/// Shows only CutSceneId, QuestId and CutSceneBg, and a null CutSceneBg prints nothing
		/// after its "=".
		/// </summary>
		public override string ToString()
		{
			string logMessage = "DBC_QuestCutSceneTable[";
			logMessage += "CutSceneId=";
			logMessage += CutSceneId.ToString();
			logMessage += ", ";
			logMessage += "QuestId=";
			logMessage += QuestId.ToString();
			logMessage += ", ";
			logMessage += "CutSceneBg=";
			if (CutSceneBg != null)
			{
				logMessage += CutSceneBg;
			}
			logMessage += "]";
			return logMessage;
		}
	
		//-------------------------------------------------------
		// Local Static Field
		//-------------------------------------------------------
		public static string _ColumnNames = "CutSceneId,QuestId,CutSceneBg,NpcId,NpcPos,NpcAction,NpcAnim,MyAvataAnim,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,IsTestData";
		/// <summary>
		/// The order of these twelve names fixes the ordinals 0 to 11 that Create reads.
		/// </summary>
		public static string _QuotedTableName = "QuestCutSceneTable";
		/// <summary>
		/// Rows are looked up and grouped by CutSceneId.
		/// </summary>
		public static string _KeyName = "CutSceneId";
		
		
		//-------------------------------------------------------
		// Local Static Field
		//-------------------------------------------------------
		private static bool ms_InitDB = false;
		/// <summary>
		/// Fetched once per Clear cycle by InitDB, and null if the manager has no database for this
		/// table.
		/// </summary>
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// Non-null only after GetAll() has read every row.
		/// </summary>
		private static List<DBC_QuestCutSceneTable> ms_CashedList = null;
		/// <summary>
		/// CutSceneId to rows. An empty list is cached for a key with no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_QuestCutSceneTable>> ms_CashedDic = null;
		
		
		//-------------------------------------------------------
		//-------------------------------------------------------
		protected static void InitDB()
		{
			// A failed GetDB is logged but still sets the flag, so later calls skip straight to
			// the null-handle path.
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_QuestCutSceneTable:InitDB Failed!!!");
				}
			}
		}
		//-------------------------------------------------------
		// CutSceneId를(으)로 DBC_QuestCutSceneTable를 구한다.
		//-------------------------------------------------------
		public static DBC_QuestCutSceneTable GetData(int key_CutSceneId, bool IsOutputLog = true)
		{
			// Returns the first row for the id, or null after logging unless IsOutputLog is false.
			var list = GetAll(key_CutSceneId);
			if ((list != null) && (list.Count > 0)) { return list[0]; }
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestCutSceneTable::GetData(CutSceneId={0})  Failed!!!", key_CutSceneId)); }
			return null;
		}
		//-------------------------------------------------------
		// Multi : CutSceneId
		//-------------------------------------------------------
		public static List<DBC_QuestCutSceneTable> GetAll(int key_CutSceneId)
		{
			if (ms_CashedDic == null) { ms_CashedDic = new Dictionary<int, List<DBC_QuestCutSceneTable>>(); }

			if (ms_CashedDic.ContainsKey(key_CutSceneId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// The condition is formatted from the int key, as in "CutSceneId=40".
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_CutSceneId));
					var list = ConvertToList(ms_DB.Execute(query));
					// Storing even an empty result keeps a missing id from being queried again.
					ms_CashedDic.Add(key_CutSceneId, list);
					return list;
				}
			}
			else
			{
				// Returns the cached list itself, shared across callers.
				return ms_CashedDic[key_CutSceneId];
			}
			
			// Only a missing database handle ends here.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestCutSceneTable::GetAll(CutSceneId={0})  Failed!!!", key_CutSceneId));
			return null;
		}
		public static List<DBC_QuestCutSceneTable> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));

					// Rebuilt from the full table, replacing whatever single-id lookups had
					// cached.
					ms_CashedDic = new Dictionary<int, List<DBC_QuestCutSceneTable>>();
					for (int i = 0; i < ms_CashedList.Count; ++i)
					{
						var data = ms_CashedList[i];
						if (data != null)
						{
							// Rows with the same CutSceneId share one list, kept in table order.
							if (ms_CashedDic.ContainsKey(data.CutSceneId) == false) { ms_CashedDic.Add(data.CutSceneId, new List<DBC_QuestCutSceneTable>()); }
							ms_CashedDic[data.CutSceneId].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// The database handle is null, so nothing is loaded.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestCutSceneTable::GetAll()"));
			return null;
		}
		
		
		//-------------------------------------------------------
		// dataReader에서 DBC_QuestCutSceneTable로(으)로 형변환한다.
		//-------------------------------------------------------
		static  DBC_QuestCutSceneTable ConvertTo(IDataReader dataReader)
		{
			// Returns the first row only. A null reader or an empty result gives null, and the
			// reader is disposed either way.
			if (dataReader == null)
			{
				return null;
			}
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestCutSceneTable::ConvertTo    Failed !!!"));
				return null;
			}
		}
		static List<DBC_QuestCutSceneTable> ConvertToList(IDataReader dataReader)
		{
			// A null reader yields an empty list, so callers get an empty list rather than null.
			List<DBC_QuestCutSceneTable> listData = new List<DBC_QuestCutSceneTable>();
			if (dataReader == null)
			{
				return listData;
			}
			// Every row is read before the using block disposes the reader.
			using (dataReader)
			{
				while (dataReader.Read())
				{
					listData.Add(Create(dataReader));
				}
			}
			return listData;
		}
		/// <summary>
		/// Scalar columns left NULL keep their defaults. Array columns hold values joined by '|'
		/// and are rebuilt into fresh arrays.
		/// </summary>
		static DBC_QuestCutSceneTable Create(IDataReader dataReader)
		{
			DBC_QuestCutSceneTable DataItem = new DBC_QuestCutSceneTable();
			if (dataReader.IsDBNull(0) == false)
			{
				DataItem.CutSceneId = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1) == false)
			{
				DataItem.QuestId = dataReader.GetInt32(1);
			}
			if (dataReader.IsDBNull(2))
			{
				DataItem.CutSceneBg = string.Empty;
			}
			else
			{
				DataItem.CutSceneBg = dataReader.GetString(2);
			}
			// This text is used only for splitting, and the array field keeps its zero-length
			// default when the cell is NULL.
			string values = string.Empty;
			if (dataReader.IsDBNull(3))
			{
				values = string.Empty;
			}
			else
			{
				values = dataReader.GetString(3);
				// "3|7|12" splits into three pieces, giving NpcIdArray {3, 7, 12}.
				string[] split = values.Split('|');
				int count = split.Length;
				DataItem.NpcIdArray = new int[count];
				for (int i = 0; i < count; ++i)
				{
					int Element;
					// Each piece must be an integer. An empty non-NULL cell or a trailing '|'
					// leaves an empty piece, which int.Parse rejects with a FormatException.
					Element = int.Parse(split[i]);
					DataItem.NpcIdArray[i] = Element;
				}
			}
			string values_NpcPos = string.Empty;
			if (dataReader.IsDBNull(4))
			{
				values_NpcPos = string.Empty;
			}
			else
			{
				values_NpcPos = dataReader.GetString(4);
				// Parsed the same way as NpcId, so "1|2" gives {1, 2}.
				string[] split = values_NpcPos.Split('|');
				int count = split.Length;
				DataItem.NpcPosArray = new int[count];
				for (int i = 0; i < count; ++i)
				{
					int Element;
					Element = int.Parse(split[i]);
					DataItem.NpcPosArray[i] = Element;
				}
			}
			string values_NpcAction = string.Empty;
			if (dataReader.IsDBNull(5))
			{
				values_NpcAction = string.Empty;
			}
			else
			{
				values_NpcAction = dataReader.GetString(5);
				// Each piece is parsed as an int and then cast to the enum.
				string[] split = values_NpcAction.Split('|');
				int count = split.Length;
				DataItem.NpcActionArray = new Type_NpcActionType[count];
				for (int i = 0; i < count; ++i)
				{
					Type_NpcActionType Element;
					// The cast accepts any int, whether or not the enum defines a member with that
					// value.
					Element = (Type_NpcActionType)(int.Parse(split[i]));
					DataItem.NpcActionArray[i] = Element;
				}
			}
			string values_NpcAnim = string.Empty;
			if (dataReader.IsDBNull(6))
			{
				values_NpcAnim = string.Empty;
			}
			else
			{
				values_NpcAnim = dataReader.GetString(6);
				// String pieces are kept as they are, so an empty cell becomes a one-element array
				// holding "".
				string[] split = values_NpcAnim.Split('|');
				int count = split.Length;
				DataItem.NpcAnimArray = new string[count];
				for (int i = 0; i < count; ++i)
				{
					string Element;
					// The piece is not trimmed, so spaces around a '|' stay in the value.
					Element = (split[i]);
					DataItem.NpcAnimArray[i] = Element;
				}
			}
			string values_MyAvataAnim = string.Empty;
			if (dataReader.IsDBNull(7))
			{
				values_MyAvataAnim = string.Empty;
			}
			else
			{
				values_MyAvataAnim = dataReader.GetString(7);
				// Pieces parse as ints and are cast to Ref_UserEmotion, so "2|5" gives two values,
				// 2 and 5.
				string[] split = values_MyAvataAnim.Split('|');
				int count = split.Length;
				DataItem.MyAvataAnimArray = new Ref_UserEmotion[count];
				for (int i = 0; i < count; ++i)
				{
					Ref_UserEmotion Element;
					// As with NpcAction, the cast does not check whether the value is defined.
					Element = (Ref_UserEmotion)(int.Parse(split[i]));
					DataItem.MyAvataAnimArray[i] = Element;
				}
			}
			string values_NpcScript_Kor = string.Empty;
			if (dataReader.IsDBNull(8))
			{
				values_NpcScript_Kor = string.Empty;
			}
			else
			{
				values_NpcScript_Kor = dataReader.GetString(8);
				// A script line cannot itself contain '|', since every '|' starts a new element.
				string[] split = values_NpcScript_Kor.Split('|');
				int count = split.Length;
				DataItem.NpcScript_KorArray = new string[count];
				for (int i = 0; i < count; ++i)
				{
					string Element;
					Element = (split[i]);
					DataItem.NpcScript_KorArray[i] = Element;
				}
			}
			string values_NpcScript_Eng = string.Empty;
			if (dataReader.IsDBNull(9))
			{
				values_NpcScript_Eng = string.Empty;
			}
			else
			{
				values_NpcScript_Eng = dataReader.GetString(9);
				// English lines are split the same way, and the pieces are not trimmed.
				string[] split = values_NpcScript_Eng.Split('|');
				int count = split.Length;
				DataItem.NpcScript_EngArray = new string[count];
				for (int i = 0; i < count; ++i)
				{
					string Element;
					Element = (split[i]);
					DataItem.NpcScript_EngArray[i] = Element;
				}
			}
			string values_NpcScript_Jpn = string.Empty;
			if (dataReader.IsDBNull(10))
			{
				values_NpcScript_Jpn = string.Empty;
			}
			else
			{
				values_NpcScript_Jpn = dataReader.GetString(10);
				// Japanese lines come from column 10 and are split on '|' in the same way.
				string[] split = values_NpcScript_Jpn.Split('|');
				int count = split.Length;
				DataItem.NpcScript_JpnArray = new string[count];
				for (int i = 0; i < count; ++i)
				{
					string Element;
					Element = (split[i]);
					DataItem.NpcScript_JpnArray[i] = Element;
				}
			}
			// Column 11 is read last, matching the final name in _ColumnNames.
			if (dataReader.IsDBNull(11) == false)
			{
				DataItem.IsTestData = dataReader.GetBoolean(11);
			}
			return DataItem;
		}
		
		
		//-------------------------------------------------------
		// 클래스를 메모리에서 해제한다.
		//-------------------------------------------------------
		public static void Clear()
		{
			// Drops the caches and handle so the next lookup reopens through InitDB, without
			// disposing the database.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// When force is false and data is already cached, the call returns without touching
			// the database.
			if (force == false && ms_CashedDic != null) { return; }
			Clear();
			// Disposing before registering lets the new bytes take the place of an open database
			// under this name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Parses every row, including all the split arrays, while the registered database
				// is open.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_QuestCutSceneTable ResisterDB Failed!!!");
			}
			// From here on, lookups read from the caches GetAll() filled.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
