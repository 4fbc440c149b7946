/*
 * Holds rows of the NPCAIData SQLite table and caches them in static memory by AIGroupID. GetAll()
 * reads the whole table once, keeps that list and regroups it into the per-group dictionary.
 * GetAll(key) instead fills the dictionary one group at a time with a filtered query, and GetData
 * returns the first row of a group. Create turns each reader row into an instance by column
 * ordinal, so its order must follow _ColumnNames. InitDB fetches the database handle lazily, once
 * per Clear, and LoadByEditor rebuilds every cache from raw database bytes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Several rows can share one AIGroupID, so a group lookup yields a list of these records
	/// rather than a single one.
	/// </summary>
	[DBC_Class]
	public class DBC_NPCAIData : DBC_Base
	{
        [DBC_Field("AI가 속한 그룹 아이디")]
        public int AIGroupID { get; set; }
		[DBC_Field("AIID[번역_영어][번역_일본어]")]
		public int AIID { get; set; }
		[DBC_Field("시작 AI 여부 판단")]
		public bool IsStartType { get; set; }
		[DBC_Field("AI 설명")]
		public string AIDes { get; set; }
		[DBC_Field("AI 타입")]
		public int AIType { get; set; }
		[DBC_Field("이동할 좌표 X")]
		public int Move_Point_TileCoord_X { get; set; }
		[DBC_Field("이동할 좌표Y")]
		public int Move_Point_TileCoord_Y { get; set; }
		/// <summary>
		/// The Kor, Eng and Jpn arrive-text columns hold one text per language; Create stores
		/// string.Empty for a null column, and the Move_ArriveText property below picks one of
		/// them.
		/// </summary>
		[DBC_Field("이동 후 출력될 문자열[번역_영어][번역_일본어]")]
		public string Move_ArriveText_Kor { get; set; }
		[DBC_Field("이동 후 출력될 문자열[번역_영어][번역_일본어]")]
		public string Move_ArriveText_Eng { get; set; }
		[DBC_Field("이동 후 출력될 문자열[번역_영어][번역_일본어]")]
		public string Move_ArriveText_Jpn { get; set; }
		[DBC_Field("이동 후 대기시간")]
		public float Move_ArriveRestTime { get; set; }
		[DBC_Field("다음으로 실행될 AI 아이디")]
		public int Move_NextAIID { get; set; }
		[DBC_Field("이동할 목표 오브젝트 아이디")]
		public int ToTarget_Obj_ItemID { get; set; }
		[DBC_Field("목표 오브젝트로 이동 후 출력될 문자열[번역_영어][번역_일본어]")]
		public string ToTarget_ArriveText_Kor { get; set; }
		[DBC_Field("목표 오브젝트로 이동 후 출력될 문자열[번역_영어]")]
		public string ToTarget_ArriveText_Eng { get; set; }
		[DBC_Field("목표 오브젝트로 이동 후 출력될 문자열[번역_일본어]")]
		public string ToTarget_ArriveText_Jpn { get; set; }
		[DBC_Field("목표 오브젝트로 이동 후 대기시간")]
		public float ToTarget_ArriveRestTime { get; set; }
		[DBC_Field("다음으로 실행 될 AI 아이디")]
		public int ToTarget_NextAIID { get; set; }
		[DBC_Field("목표 오브젝트가 없을 경우에 실행될 AI 아이디")]
		public int NoTarget_NextAIID { get; set; }
		[DBC_Field("Totarget_TouchLinkAIID")]
		public int Totarget_TouchLinkAIID { get; set; }
		[DBC_Field("질문[번역_영어][번역_일본어]")]
		public string Talk_AskText_Kor { get; set; }
		[DBC_Field("질문[번역_영어]")]
		public string Talk_AskText_Eng { get; set; }
		[DBC_Field("질문[번역_일본어]")]
		public string Talk_AskText_Jpn { get; set; }                
		[DBC_Field("응답갯수")]
		public int ReplyCount { get; set; }
		[DBC_Field("질문 후 응답대기시간")]
		public float Talk_RestTime { get; set; }
		[DBC_Field("응답이 없을 경우 실행될 AI 아이디")]
		public int Talk_NoReplyAIID { get; set; }
		[DBC_Field("Move_TouchLinkAIID")]
		public int Move_TouchLinkAIID { get; set; }
		[DBC_Field("카메라 팔로잉 여부")]
		public bool IsAttatchCamera { get; set; }
		[DBC_Field("카메라 오프셋 X")]
		public float CameraOffset_X { get; set; }
		[DBC_Field("카메라 오프셋 Y")]
		public float CameraOffset_Y { get; set; }
		[DBC_Field("줌 값")]
		public float ZoomFactor { get; set; }
		/// <summary>
		/// Filled in Create by splitting a '|' separated column into integers; it stays this empty
		/// array when the column is null, so callers can read Length without a null check.
		/// </summary>
		[DBC_Field("응답 별 실행할 AI 목록")]
		public int[] Talk_Reply_AI_Id_ListArray = new int[0];
		/// <summary>
		/// Filled from a '|' separated column; stays empty when the column is null.
		/// </summary>
		[DBC_Field("이동 후 랜덤 실행될 애니메이션명 목록")]
		public string[] Move_Anim_NamesArray = new string[0];
		[DBC_Field("응답 목록[번역_영어][번역_일본어]")]
		public string[] Talk_ReplyTextList_KorArray = new string[0];
		[DBC_Field("응답 목록[번역_영어]")]
		public string[] Talk_ReplyTextList_EngArray = new string[0];
		[DBC_Field("응답 목록[번역_일본어]")]
		public string[] Talk_ReplyTextList_JpnArray = new string[0];

        #region extended variables

        /// <summary>
        /// Picks the Korean, English or Japanese text by RsLanguage.CurrentLanguage and returns the
        /// English text for any other language value.
        /// </summary>
        public string Move_ArriveText
        {
            get
            {
                switch( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor: return Move_ArriveText_Kor;
                    case RsLanguage.eDefine._Eng: return Move_ArriveText_Eng;
                    case RsLanguage.eDefine._Jpn: return Move_ArriveText_Jpn;
                }

                return Move_ArriveText_Eng;
            }
        }

        public string ToTarget_ArriveText
        {
            get
            {
                switch( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor: return ToTarget_ArriveText_Kor;
                    case RsLanguage.eDefine._Eng: return ToTarget_ArriveText_Eng;
                    case RsLanguage.eDefine._Jpn: return ToTarget_ArriveText_Jpn;
                }

                return ToTarget_ArriveText_Eng;
            }
        }

        public string Talk_AskText
        {
            get
            {
                switch( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor: return Talk_AskText_Kor;
                    case RsLanguage.eDefine._Eng: return Talk_AskText_Eng;
                    case RsLanguage.eDefine._Jpn: return Talk_AskText_Jpn;
                }

                return Talk_AskText_Eng;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that writes into it changes the cached row
        /// that later lookups return.
        /// </summary>
        public string[] Talk_ReplyTextListArray
        {
            get
            {
                switch( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor: return Talk_ReplyTextList_KorArray;
                    case RsLanguage.eDefine._Eng: return Talk_ReplyTextList_EngArray;
                    case RsLanguage.eDefine._Jpn: return Talk_ReplyTextList_JpnArray;
                }

                return Talk_ReplyTextList_EngArray;
            }
        }

        #endregion
        /// <summary>
        /// Shows only the three key fields, e.g. DBC_NPCAIData[AIGroupID=3, AIID=301,
        /// IsStartType=True].
        /// </summary>
        public override string ToString()
        {
            string strText = "DBC_NPCAIData[";
                   strText +=                  "AIGroupID=";
                   strText += AIGroupID.ToString();
                   strText +=                  ", ";
                   strText +=                  "AIID=";
                   strText += AIID.ToString();
                   strText +=                  ", ";
                   strText +=                  "IsStartType=";
                   strText += IsStartType.ToString();
                   strText += "]";
            return strText;
        }

		#region caching data

        /// <summary>
        /// Set once InitDB has run, even when GetDB returned null, so the handle is not requested
        /// again until Clear resets it.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Whole-table cache, filled only by GetAll(); null means the table has not been loaded.
        /// </summary>
        private static List<DBC_NPCAIData> ms_CashedList = null;
        /// <summary>
        /// Per-group cache: GetAll(key) adds one group at a time, while GetAll() replaces the whole
        /// dictionary with one built from the full table.
        /// </summary>
        private static Dictionary<int, List<DBC_NPCAIData>> ms_CashedDic = null;
        protected static void InitDB()
        {
            if(ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                // The failure is only logged; the lookup methods check ms_DB for null and return
                // null themselves.
                if(ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_NPCAIData:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row of the group in query order. When the group has no rows or there
        /// is no database, it logs (unless IsOutputLog is false) and returns null.
        /// </summary>
        public static DBC_NPCAIData GetData(int key_AIGroupID, bool IsOutputLog =true)
		{
			var allData = GetAll(key_AIGroupID);
			if(allData != null && allData.Count > 0)
			{
				return allData[0];
			}
			if(IsOutputLog == true) RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIData::GetData(AIGroupID={0})  Failed!!!", key_AIGroupID));
			return null;
		}

		public static List<DBC_NPCAIData> GetAll(int key_AIGroupID)
		{
			// Created lazily so a key lookup works without a prior GetAll().
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_NPCAIData>>();
			}
			// A key is cached even when its query returns no rows, so a missing group costs one
			// query and later calls return the same empty list.
			if(ms_CashedDic.ContainsKey(key_AIGroupID) == false)
			{
				InitDB();
				if(ms_DB != null)
				{
					// Builds a filter such as AIGroupID=12 from _KeyName and the key.
					string strCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_AIGroupID));
                    List<DBC_NPCAIData> dataList = ConvertToList(ms_DB.Execute(strCommand));
					ms_CashedDic.Add(key_AIGroupID, dataList);
					return dataList;
				}
			}
			else
			{
				// Returns the cached list itself; adding to it or removing from it changes what
				// later callers get.
				return ms_CashedDic[key_AIGroupID];
			}
			// Reached only when ms_DB is null. Nothing is cached, and InitDB does not retry, so
			// every later call for this key logs and returns null until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIData::GetAll(AIGroupID={0})  Failed!!!", key_AIGroupID));
			return null;
		}

        /// <summary>
        /// The first call loads every row and rebuilds ms_CashedDic from them, dropping any lists
        /// that GetAll(key) had cached; later calls return the same list without touching the
        /// database.
        /// </summary>
        public static List<DBC_NPCAIData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string strCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strCommand));

                    ms_CashedDic = new Dictionary<int, List<DBC_NPCAIData>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_NPCAIData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (ms_CashedDic.ContainsKey(data.AIGroupID) == false)
                            {
                                ms_CashedDic.Add(data.AIGroupID, new List<DBC_NPCAIData>());
                            }
                            ms_CashedDic[data.AIGroupID].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Reached when there is no database handle; ms_CashedList stays null, so each later
            // call logs and returns null until Clear resets InitDB.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIData::GetAll()"));
            return null;
        }

        private static DBC_NPCAIData ConvertTo(IDataReader dataReader)
        {
			if(dataReader == null) return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// Reads every row into a new list and disposes the reader through the using block; a null
        /// reader gives an empty list, so GetAll caches an empty result rather than null.
        /// </summary>
        private static List<DBC_NPCAIData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_NPCAIData> dataList = new List<DBC_NPCAIData>();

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
        /// Reads one row by ordinal in _ColumnNames order. A null number or bool column leaves 0 or
        /// false, a null text column becomes string.Empty, and a null list column keeps the empty
        /// array from the field initializer.
        /// </summary>
        private static DBC_NPCAIData Create(IDataReader dataReader)
        {
            DBC_NPCAIData data = new DBC_NPCAIData();
			
			if(dataReader.IsDBNull(0) == false) data.AIGroupID = dataReader.GetInt32(0);
			if(dataReader.IsDBNull(1) == false) data.AIID = dataReader.GetInt32(1);
			if(dataReader.IsDBNull(2) == false) data.IsStartType = dataReader.GetBoolean(2);
			if(dataReader.IsDBNull(3) == false) data.AIDes = dataReader.GetString(3); else data.AIDes = string.Empty;
			if(dataReader.IsDBNull(4) == false) data.AIType = dataReader.GetInt32(4);
			if(dataReader.IsDBNull(5) == false) data.Move_Point_TileCoord_X = dataReader.GetInt32(5);
			if(dataReader.IsDBNull(6) == false) data.Move_Point_TileCoord_Y = dataReader.GetInt32(6);
			if(dataReader.IsDBNull(7) == false) data.Move_ArriveText_Kor = dataReader.GetString(7); else data.Move_ArriveText_Kor = string.Empty;
			if(dataReader.IsDBNull(8) == false) data.Move_ArriveText_Eng = dataReader.GetString(8); else data.Move_ArriveText_Eng = string.Empty;
			if(dataReader.IsDBNull(9) == false) data.Move_ArriveText_Jpn = dataReader.GetString(9); else data.Move_ArriveText_Jpn = string.Empty;
			if(dataReader.IsDBNull(10) == false) data.Move_ArriveRestTime = dataReader.GetFloat(10);
			if(dataReader.IsDBNull(11) == false) data.Move_NextAIID = dataReader.GetInt32(11);
			if(dataReader.IsDBNull(12) == false) data.ToTarget_Obj_ItemID = dataReader.GetInt32(12);
			if(dataReader.IsDBNull(13) == false) data.ToTarget_ArriveText_Kor = dataReader.GetString(13); else data.ToTarget_ArriveText_Kor = string.Empty;
			if(dataReader.IsDBNull(14) == false) data.ToTarget_ArriveText_Eng = dataReader.GetString(14); else data.ToTarget_ArriveText_Eng = string.Empty;
			if(dataReader.IsDBNull(15) == false) data.ToTarget_ArriveText_Jpn = dataReader.GetString(15); else data.ToTarget_ArriveText_Jpn = string.Empty;
			if(dataReader.IsDBNull(16) == false) data.ToTarget_ArriveRestTime = dataReader.GetFloat(16);
			if(dataReader.IsDBNull(17) == false) data.ToTarget_NextAIID = dataReader.GetInt32(17);
			if(dataReader.IsDBNull(18) == false) data.NoTarget_NextAIID = dataReader.GetInt32(18);
			if(dataReader.IsDBNull(19) == false) data.Totarget_TouchLinkAIID = dataReader.GetInt32(19);
			if(dataReader.IsDBNull(20) == false) data.Talk_AskText_Kor = dataReader.GetString(20); else data.Talk_AskText_Kor = string.Empty;
			if(dataReader.IsDBNull(21) == false) data.Talk_AskText_Eng = dataReader.GetString(21); else data.Talk_AskText_Eng = string.Empty;
			if(dataReader.IsDBNull(22) == false) data.Talk_AskText_Jpn = dataReader.GetString(22); else data.Talk_AskText_Jpn = string.Empty;
			if(dataReader.IsDBNull(23) == false) data.ReplyCount = dataReader.GetInt32(23);
			if(dataReader.IsDBNull(24) == false) data.Talk_RestTime = dataReader.GetFloat(24);
			if(dataReader.IsDBNull(25) == false) data.Talk_NoReplyAIID = dataReader.GetInt32(25);
			if(dataReader.IsDBNull(26) == false) data.Move_TouchLinkAIID = dataReader.GetInt32(26);
			if(dataReader.IsDBNull(27) == false) data.IsAttatchCamera = dataReader.GetBoolean(27);
			if(dataReader.IsDBNull(28) == false) data.CameraOffset_X = dataReader.GetFloat(28);
			if(dataReader.IsDBNull(29) == false) data.CameraOffset_Y = dataReader.GetFloat(29);
			if(dataReader.IsDBNull(30) == false) data.ZoomFactor = dataReader.GetFloat(30);
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(31))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(31);

					// Splits on '|', e.g. "101|102|103" gives {101, 102, 103}. A token that
					// int.Parse cannot read, such as the empty one from "1||2", throws out of
					// Create and the whole query load.
					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.Talk_Reply_AI_Id_ListArray = new int[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.Talk_Reply_AI_Id_ListArray[i] = int.Parse(strArr[i]);
					}
				}
			}
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(32))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(32);

					// Names are kept as split, empty tokens included; an empty string column gives
					// one empty name.
					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.Move_Anim_NamesArray = new string[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.Move_Anim_NamesArray[i] = strArr[i];
					}
				}
			}
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(33))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(33);

					// Each language's reply list is split from its own column, so the Korean,
					// English and Japanese arrays take their lengths separately.
					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.Talk_ReplyTextList_KorArray = new string[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.Talk_ReplyTextList_KorArray[i] = strArr[i];
					}
				}
			}
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(34))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(34);

					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.Talk_ReplyTextList_EngArray = new string[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.Talk_ReplyTextList_EngArray[i] = strArr[i];
					}
				}
			}
			
			{
				string str = string.Empty;
				if(dataReader.IsDBNull(35))
				{ 
					str = string.Empty;
				}
				else
				{
					str = dataReader.GetString(35);

					string[] strArr = str.Split('|');
					int arrLen = strArr.Length;
					data.Talk_ReplyTextList_JpnArray = new string[arrLen];
					for(int i = 0; i < arrLen; ++i)
					{
						data.Talk_ReplyTextList_JpnArray[i] = strArr[i];
					}
				}
			}

            return data;
        }

        /// <summary>
        /// Drops both caches and the handle and resets InitDB, so the next lookup gets a fresh
        /// handle from RsSqliteDBMgr and queries again.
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
		/// With force false it returns at once if the per-group cache already exists. Otherwise it
		/// clears the caches, registers the bytes as this table's database, loads the whole table
		/// through GetAll() and disposes the database again.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(force == false && ms_CashedDic != null) return;

			Clear();
			// Disposes any database already registered under the table name before the new bytes
			// are registered.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				// Must run before the final DisposeDB, because this call copies the rows into the
				// caches.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_NPCAIData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			return;
		}

		#endregion

		/// <summary>
		/// This order fixes the ordinals Create reads, e.g. index 31 is Talk_Reply_AI_Id_List;
		/// inserting or reordering a name shifts every later index.
		/// </summary>
		public static string _ColumnNames = "AIGroupID,AIID,IsStartType,AIDes,AIType,Move_Point_TileCoord_X,Move_Point_TileCoord_Y,Move_ArriveText_Kor,Move_ArriveText_Eng,Move_ArriveText_Jpn,Move_ArriveRestTime,Move_NextAIID,ToTarget_Obj_ItemID,ToTarget_ArriveText_Kor,ToTarget_ArriveText_Eng,ToTarget_ArriveText_Jpn,ToTarget_ArriveRestTime,ToTarget_NextAIID,NoTarget_NextAIID,Totarget_TouchLinkAIID,Talk_AskText_Kor,Talk_AskText_Eng,Talk_AskText_Jpn,ReplyCount,Talk_RestTime,Talk_NoReplyAIID,Move_TouchLinkAIID,IsAttatchCamera,CameraOffset_X,CameraOffset_Y,ZoomFactor,Talk_Reply_AI_Id_List,Move_Anim_Names,Talk_ReplyTextList_Kor,Talk_ReplyTextList_Eng,Talk_ReplyTextList_Jpn";	// MUST BE ORDER BY
		public static string _QuotedTableName = "NPCAIData";
		/// <summary>
		/// Column used in the filter of GetAll(key); GetAll() groups by AIGroupID, ordinal 0, so
		/// both caches agree only while this names that column.
		/// </summary>
		public static string _KeyName = "AIGroupID";
    }
}
