/*
 * Reads the PetSkinInfo SQLite table into DBC_PetSkinInfo objects and keeps them in static caches
 * keyed by PetSkinId. GetData calls GetAll(key). On a cache miss, GetAll(key) opens the table's
 * database once through InitDB, runs a SELECT filtered on the key, and turns each row into an
 * object through ConvertToList and Create. GetAll() loads the whole table and rebuilds the per-id
 * dictionary from it. Clear drops the caches and the database handle. LoadByEditor registers raw
 * database bytes, fills the caches and then disposes the database.
 */
using UnityEngine;
using ZenteDex;
using System;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	/// <summary>
	/// One row of the pet skin table. Create fills the properties by column ordinal, so each
	/// property's meaning depends on the column order in _ColumnNames.
	/// </summary>
	[System.Serializable]
	public class DBC_PetSkinInfo : DBC_Base
	{
		public int		PetSkinId { get; set; }
		public int		PetSkinGrade { get; set; }
		public string		PetSkinHeadSkinName { get; set; }
		public string		PetSkinHeadAcc01 { get; set; }
		public string		PetSkinHeadAdd01 { get; set; }
		public string		PetSkinHeadAdd01Acc01 { get; set; }
		public string		PetSkinHeadAdd02 { get; set; }
		public string		PetSkinHeadAdd02Acc01 { get; set; }
		public string		PetSkinBody { get; set; }
		public string		PetSkinBodyAcc01 { get; set; }
		public string		PetSkinBodyAdd01 { get; set; }
		public string		PetSkinBodyAdd01Acc01 { get; set; }
		public string		PetSkinBodyAdd02 { get; set; }
		public string		PetSkinBodyAdd02Acc01 { get; set; }
		public bool		IsTestData { get; set; }
		public bool		IsShow { get; set; }


		public DBC_PetSkinInfo()
		{
		}

		/// <summary>
		/// Summarizes only the id, grade and head skin name. A null name leaves nothing after the
		/// equals sign, e.g. id 3 and grade 2 give DBC_PetSkinInfo[PetSkinId=3, PetSkinGrade=2,
		/// PetSkinHeadSkinName=].
		/// </summary>
		public override string ToString()
		{
			string desc = "DBC_PetSkinInfo[";
			desc = desc + "PetSkinId=" + PetSkinId.ToString();
			desc = desc + ", " + "PetSkinGrade=" + PetSkinGrade.ToString();
			desc = desc + ", " + "PetSkinHeadSkinName=";
			if (PetSkinHeadSkinName != null)
			{
				desc = desc + PetSkinHeadSkinName;
			}
			desc = desc + "]";
			return desc;
		}


		/* DB(Sqlite) Util */
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;


		/// <summary>
		/// ms_InitDB is set even when GetDB returns null, so a failed lookup is not retried until
		/// Clear or LoadByEditor resets the flag.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{ 
				ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_PetSkinInfo._QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PetSkinInfo:InitDB Failed!!!");
				}
			}
			return;
		}

	
		/* data */
		public static string _ColumnNames = "PetSkinId,PetSkinGrade,PetSkinHeadSkinName,PetSkinHeadAcc01,PetSkinHeadAdd01,PetSkinHeadAdd01Acc01,PetSkinHeadAdd02,PetSkinHeadAdd02Acc01,PetSkinBody,PetSkinBodyAcc01,PetSkinBodyAdd01,PetSkinBodyAdd01Acc01,PetSkinBodyAdd02,PetSkinBodyAdd02Acc01,IsTestData,IsShow";
		/// <summary>
		/// This name is both the table in the generated SELECT and the key for RsSqliteDBMgr. The
		/// column list above must keep the order of the ordinals read in Create.
		/// </summary>
		public static string _QuotedTableName = "PetSkinInfo";

		/* key */
		public static string _KeyName = "PetSkinId";


		/// <summary>
		/// Returns the first row cached for the id, so when ids repeat only the earliest row read
		/// is reachable here. Returns null when there is no row or no database, and logs unless
		/// IsOutputLog is false.
		/// </summary>
		public static DBC_PetSkinInfo GetData(int key_PetSkinId, bool IsOutputLog = true)
		{ 
			List<DBC_PetSkinInfo> all = DBC_PetSkinInfo.GetAll(key_PetSkinId);
			if (all != null && all.Count > 0)
			{
				return all[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetSkinInfo::GetData(PetSkinId={0})  Failed!!!", key_PetSkinId));
			}
			return null;
		}

		/// <summary>
		/// GetAll(key) fills these per-id lists one at a time, while GetAll() fills them all at
		/// once. ms_CashedList holds the full table once GetAll() has run.
		/// </summary>
		private static Dictionary<int, List<DBC_PetSkinInfo>> ms_CashedDic = null;
		private static List<DBC_PetSkinInfo> ms_CashedList = null;

		public static List<DBC_PetSkinInfo> GetAll(int key_PetSkinId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_PetSkinInfo>>();
			}

			// A cached entry is returned without a new query, even if it is an empty list for an
			// id with no rows.
			if (ms_CashedDic.ContainsKey(key_PetSkinId) == false)
			{
				DBC_PetSkinInfo.InitDB();
				if (DBC_PetSkinInfo.ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(DBC_PetSkinInfo._ColumnNames, DBC_PetSkinInfo._QuotedTableName,
																DBC_PetSkinInfo._KeyName + "=" + key_PetSkinId);

					IDataReader dataReader = DBC_PetSkinInfo.ms_DB.Execute(sql);
					List<DBC_PetSkinInfo> list = DBC_PetSkinInfo.ConvertToList(dataReader);
					// The list is stored even when empty, so an id that is absent is not queried
					// again until Clear.
					ms_CashedDic.Add(key_PetSkinId, list);
					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_PetSkinId];
			}

			// Reached only when no database is available. Nothing is cached in this case, so the
			// next call for the id runs this path again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetSkinInfo::GetAll(PetSkinId={0})  Failed!!!", key_PetSkinId));
			return null;
		}

		public static List<DBC_PetSkinInfo> GetAll()
		{
			// ms_CashedList also acts as the loaded flag: once it is set, later calls return it
			// without touching the database.
			if (ms_CashedList == null)
			{
				DBC_PetSkinInfo.InitDB();
				if (DBC_PetSkinInfo.ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(DBC_PetSkinInfo._ColumnNames, DBC_PetSkinInfo._QuotedTableName, null);

					IDataReader dataReader = DBC_PetSkinInfo.ms_DB.Execute(sql);
					ms_CashedList = DBC_PetSkinInfo.ConvertToList(dataReader);

					// Replaces any dictionary built by per-id lookups and groups every row by
					// PetSkinId. For example, rows with ids 5, 7, 5 give 5 -> [first, third] and 7
					// -> [second].
					ms_CashedDic = new Dictionary<int, List<DBC_PetSkinInfo>>();
					for (int index = 0; index < ms_CashedList.Count; index++)
					{
						DBC_PetSkinInfo data = ms_CashedList[index];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.PetSkinId) == false)
							{
								ms_CashedDic.Add(data.PetSkinId, new List<DBC_PetSkinInfo>());
							}
							ms_CashedDic[data.PetSkinId].Add(data);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			// Reached when no database is available. ms_CashedList stays null, so the next call
			// tries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetSkinInfo::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads at most one row and disposes the reader in both outcomes. A reader with no rows is
		/// logged and yields null.
		/// </summary>
		private static DBC_PetSkinInfo ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}

			using (dataReader)
			{
				if (dataReader.Read())
				{
					return DBC_PetSkinInfo.Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetSkinInfo::ConvertTo    Failed !!!"));
				return null;
			}
		}

		/// <summary>
		/// The reader is drained and then disposed. A null reader gives an empty list rather than
		/// null, and GetAll(key) then caches that empty list.
		/// </summary>
		private static List<DBC_PetSkinInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_PetSkinInfo> list = new List<DBC_PetSkinInfo>();

			if (dataReader == null)
			{
				return list;
			}

			using (dataReader)
			{
				while (dataReader.Read())
				{
					list.Add(DBC_PetSkinInfo.Create(dataReader));
				}
			}

			return list;
		}

		/// <summary>
		/// Reads ordinals 0 to 15 in _ColumnNames order. NULL text columns become string.Empty,
		/// while NULL int and bool columns keep their defaults of 0 and false.
		/// </summary>
		private static DBC_PetSkinInfo Create (IDataReader dataReader)
		{
			DBC_PetSkinInfo dataRef = new DBC_PetSkinInfo();
			if (!(dataReader.IsDBNull( 0)))    { dataRef.PetSkinId = dataReader.GetInt32(0);    }
			if (!(dataReader.IsDBNull( 1)))    { dataRef.PetSkinGrade = dataReader.GetInt32(1);    }
			if (!(dataReader.IsDBNull( 2)))    { dataRef.PetSkinHeadSkinName = dataReader.GetString(2);    } else { dataRef.PetSkinHeadSkinName = string.Empty; }
			if (!(dataReader.IsDBNull( 3)))    { dataRef.PetSkinHeadAcc01 = dataReader.GetString(3);    } else { dataRef.PetSkinHeadAcc01 = string.Empty; }
			if (!(dataReader.IsDBNull( 4)))    { dataRef.PetSkinHeadAdd01 = dataReader.GetString(4);    } else { dataRef.PetSkinHeadAdd01 = string.Empty; }
			if (!(dataReader.IsDBNull( 5)))    { dataRef.PetSkinHeadAdd01Acc01 = dataReader.GetString(5);    } else { dataRef.PetSkinHeadAdd01Acc01 = string.Empty; }
			if (!(dataReader.IsDBNull( 6)))    { dataRef.PetSkinHeadAdd02 = dataReader.GetString(6);    } else { dataRef.PetSkinHeadAdd02 = string.Empty; }
			if (!(dataReader.IsDBNull( 7)))    { dataRef.PetSkinHeadAdd02Acc01 = dataReader.GetString(7);    } else { dataRef.PetSkinHeadAdd02Acc01 = string.Empty; }
			if (!(dataReader.IsDBNull( 8)))    { dataRef.PetSkinBody = dataReader.GetString(8);    } else { dataRef.PetSkinBody = string.Empty; }
			if (!(dataReader.IsDBNull( 9)))    { dataRef.PetSkinBodyAcc01 = dataReader.GetString(9);    } else { dataRef.PetSkinBodyAcc01 = string.Empty; }
			if (!(dataReader.IsDBNull( 10)))    { dataRef.PetSkinBodyAdd01 = dataReader.GetString(10);    } else { dataRef.PetSkinBodyAdd01 = string.Empty; }
			if (!(dataReader.IsDBNull( 11)))    { dataRef.PetSkinBodyAdd01Acc01 = dataReader.GetString(11);    } else { dataRef.PetSkinBodyAdd01Acc01 = string.Empty; }
			if (!(dataReader.IsDBNull( 12)))    { dataRef.PetSkinBodyAdd02 = dataReader.GetString(12);    } else { dataRef.PetSkinBodyAdd02 = string.Empty; }
			if (!(dataReader.IsDBNull( 13)))    { dataRef.PetSkinBodyAdd02Acc01 = dataReader.GetString(13);    } else { dataRef.PetSkinBodyAdd02Acc01 = string.Empty; }
			if (!(dataReader.IsDBNull( 14)))    { dataRef.IsTestData = dataReader.GetBoolean(14);    }
			if (!(dataReader.IsDBNull( 15)))    { dataRef.IsShow = dataReader.GetBoolean(15);    }
			return dataRef;
		}

		/// <summary>
		/// Resets the caches and the handle, so the next lookup runs InitDB and queries again. It
		/// does not dispose the database itself.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;

			ms_DB = null;
			ms_InitDB = false;
			return;
		}

		/// <summary>
		/// With force false, the reload is skipped if a dictionary already exists, including one
		/// built by a single per-id lookup. Otherwise the old state is cleared, any database under
		/// the table name is disposed, the bytes are registered, and the whole table is read into
		/// the caches.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null)
			{
				return;
			}

			DBC_PetSkinInfo.Clear();
			RsSqliteDBMgr.Instance.DisposeDB(DBC_PetSkinInfo._QuotedTableName);

			bool res = RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetSkinInfo._QuotedTableName, bytes);
			if (res)
			{
				DBC_PetSkinInfo.GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_PetSkinInfo ResisterDB Failed!!!");
			}

			// After the database is disposed and the flags are reset, requests are served from the
			// caches, and any cache miss goes through InitDB again.
			RsSqliteDBMgr.Instance.DisposeDB(DBC_PetSkinInfo._QuotedTableName);
			ms_DB = null;
			ms_InitDB = false;
		}
	}

}
