/*
 * Holds rows of the NPCAIDataGroup table and caches them by AIGroupId. It uses the same scheme as
 * the NPCAIData record: a lazily fetched database handle, per-group and whole-table caches, and an
 * editor reload from bytes. Create reads seven columns by ordinal in _ColumnNames order and splits
 * the two '|' lists into int arrays.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
	[DBC_Class]
	public class DBC_NPCAIDataGroup : DBC_Base
	{
        [DBC_Field("그룹 Id")]
        public int AIGroupId { get; set; }
		[DBC_Field("AITargetType")]
		public int AITargetType { get; set; }
		[DBC_Field("AI를 사용하는 NPC 아이디")]
		public int NPCId { get; set; }
		[DBC_Field("필요 최소 호감도 레벨")]
		public int NpcGFMinLv { get; set; }
		[DBC_Field("필요 최대 호감도 레벨")]
		public int NpcGFMaxLv { get; set; }
		/// <summary>
		/// Parsed from a '|' separated column; left as this empty array when the column is null.
		/// </summary>
		[DBC_Field("AI 실행에 필요한 오픈된 Zone목록")]
		public int[] AICondition_ZoneOpenListArray = new int[0];
		/// <summary>
		/// Parsed the same way, e.g. "301|302" gives {301, 302}.
		/// </summary>
		[DBC_Field("그룹에 포함된 AI Data의 ID 목록")]
		public int[] NPCAIDataId_ListArray = new int[0];

        /// <summary>
        /// Prints the first three fields, e.g. DBC_NPCAIDataGroup[AIGroupId=2, AITargetType=1,
        /// NPCId=1005].
        /// </summary>
        public override string ToString()
        {
            string strText = "DBC_NPCAIDataGroup[";
                   strText +=                  "AIGroupId=";
                   strText += AIGroupId.ToString();
                   strText +=                  ", ";
                   strText +=                  "AITargetType=";
                   strText += AITargetType.ToString();
                   strText +=                  ", ";
                   strText +=                  "NPCId=";
                   strText += NPCId.ToString();
                   strText += "]";
            return strText;
        }

		#region caching data

        /// <summary>
        /// Set after the first InitDB even when no handle was found, so GetDB is not asked again
        /// until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static List<DBC_NPCAIDataGroup> ms_CashedList = null;
        /// <summary>
        /// Filled one group at a time by GetAll(key), or rebuilt whole by GetAll().
        /// </summary>
        private static Dictionary<int, List<DBC_NPCAIDataGroup>> ms_CashedDic = null;
        protected static void InitDB()
        {
            if(ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if(ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_NPCAIDataGroup:InitDB Failed!!!");
                }
            }
        }

		/// <summary>
		/// Returns the group's first row in query order. If there is none, it logs (unless
		/// IsOutputLog is false) and returns null.
		/// </summary>
		public static DBC_NPCAIDataGroup GetData(int key_AIGroupId, bool IsOutputLog =true)
		{
			var allData = GetAll(key_AIGroupId);
			if(allData != null && allData.Count > 0)
			{
				return allData[0];
			}
			if(IsOutputLog == true) RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIDataGroup::GetData(AIGroupId={0})  Failed!!!", key_AIGroupId));
			return null;
		}

		public static List<DBC_NPCAIDataGroup> GetAll(int key_AIGroupId)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_NPCAIDataGroup>>();
			}
			// An empty result is cached too, so a group with no rows is queried only once.
			if(ms_CashedDic.ContainsKey(key_AIGroupId) == false)
			{
				InitDB();
				if(ms_DB != null)
				{
					string strCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_AIGroupId));
                    List<DBC_NPCAIDataGroup> dataList = ConvertToList(ms_DB.Execute(strCommand));
					ms_CashedDic.Add(key_AIGroupId, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_AIGroupId];
			}
			// Reached only without a database handle; the result is not cached, so each later call
			// logs again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIDataGroup::GetAll(AIGroupId={0})  Failed!!!", key_AIGroupId));
			return null;
		}

        /// <summary>
        /// The first call loads every row and rebuilds ms_CashedDic from them, replacing entries
        /// that GetAll(key) had added; later calls return the same cached list.
        /// </summary>
        public static List<DBC_NPCAIDataGroup> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string strCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strCommand));

                    ms_CashedDic = new Dictionary<int, List<DBC_NPCAIDataGroup>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_NPCAIDataGroup data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (ms_CashedDic.ContainsKey(data.AIGroupId) == false)
                            {
                                ms_CashedDic.Add(data.AIGroupId, new List<DBC_NPCAIDataGroup>());
                            }
                            ms_CashedDic[data.AIGroupId].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIDataGroup::GetAll()"));
            return null;
        }

        private static DBC_NPCAIDataGroup ConvertTo(IDataReader dataReader)
        {
			if(dataReader == null) return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIDataGroup::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// A null reader gives an empty list, so this method never returns null.
        /// </summary>
        private static List<DBC_NPCAIDataGroup> ConvertToList(IDataReader dataReader)
        {
            List<DBC_NPCAIDataGroup> dataList = new List<DBC_NPCAIDataGroup>();

            if (dataReader == null) return dataList;

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    dataList.Add(Create(dataReader));
                }
            }
            return dataList;
        }

        /// <summary>
        /// Ordinals 0 to 6 follow _ColumnNames; null number columns stay 0, and null list columns
        /// keep their empty arrays.
        /// </summary>
        private static DBC_NPCAIDataGroup Create(IDataReader dataReader)
        {
            DBC_NPCAIDataGroup data = new DBC_NPCAIDataGroup();
			
			if(dataReader.IsDBNull(0) == false) data.AIGroupId = dataReader.GetInt32(0);
			if(dataReader.IsDBNull(1) == false) data.AITargetType = dataReader.GetInt32(1);
			if(dataReader.IsDBNull(2) == false) data.NPCId = dataReader.GetInt32(2);
			if(dataReader.IsDBNull(3) == false) data.NpcGFMinLv = dataReader.GetInt32(3);
			if(dataReader.IsDBNull(4) == false) data.NpcGFMaxLv = dataReader.GetInt32(4);
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(5))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(5);

					// "10|11" gives {10, 11}; a token int.Parse cannot read throws out of Create
					// and aborts the query load.
					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.AICondition_ZoneOpenListArray = new int[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.AICondition_ZoneOpenListArray[i] = int.Parse(strArr[i]);
					}
				}
			}
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(6))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(6);

					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.NPCAIDataId_ListArray = new int[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.NPCAIDataId_ListArray[i] = int.Parse(strArr[i]);
					}
				}
			}

            return data;
        }

        /// <summary>
        /// Resets both caches, the handle and the InitDB flag, so the next lookup fetches a handle
        /// and queries afresh.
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
		/// With force false it returns when the per-group cache exists. Otherwise it registers the
		/// bytes, fills the caches through GetAll() before the database is disposed, and logs if
		/// registering fails.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(force == false && ms_CashedDic != null) return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_NPCAIDataGroup ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			return;
		}

		#endregion

		/// <summary>
		/// Create's ordinals follow this order: AICondition_ZoneOpenList is index 5 and
		/// NPCAIDataId_List is index 6.
		/// </summary>
		public static string _ColumnNames = "AIGroupId,AITargetType,NPCId,NpcGFMinLv,NpcGFMaxLv,AICondition_ZoneOpenList,NPCAIDataId_List";	// MUST BE ORDER BY
		public static string _QuotedTableName = "NPCAIDataGroup";
		public static string _KeyName = "AIGroupId";
    }
}
