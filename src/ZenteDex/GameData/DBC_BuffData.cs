/*
 * Loads buff rows from the SQLite database registered as "BuffData" and turns each row into a
 * DBC_BuffData. It keeps them in two static caches: a list of every row, and a dictionary that
 * groups rows by BuffID. GetData and GetAll(int) fill the dictionary one key at a time on a miss,
 * while GetAll() reads the whole table once and rebuilds the dictionary from it. InitDB must
 * obtain the database handle before any query can run. Clear drops caches and handle, and
 * LoadByEditor registers a database from raw bytes and preloads everything.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 버프 데이터
	/// </summary>
	public class DBC_BuffData : DBC_Base {
		
		/// <summary>
		/// Set once InitDB has asked the manager for the database, even when the answer was null,
		/// so a missing database is not requested again until Clear resets this flag.
		/// </summary>
		private static bool		ms_InitDB		= false;
		private static RsSqliteDB ms_DB			= null;
		
		/// <summary>
		/// Null until GetAll() has read the whole table; once set, GetAll() returns this same list
		/// without querying.
		/// </summary>
		private static List<DBC_BuffData> ms_CashedList				= null;
		/// <summary>
		/// Maps each BuffID to its rows; a key holding an empty list records that a lookup for it
		/// found no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_BuffData>> ms_CashedDic	= null;
		
		/// <summary>
		/// Column order here must match the ordinals Create reads: 0 is BuffID, 1 BuffType, and so
		/// on through 6 ItemGrade.
		/// </summary>
		public static string	_ColumnNames	= "BuffID,BuffType,Desc_Kor,Desc_Eng,Desc_Jpn,CraftlistId,ItemGrade";
		
		public static string	_QuotedTableName= "BuffData";
		public static string	_KeyName		= "BuffID";
		
	 	public int BuffID		{ get; set; }

		/// <summary>
		/// 1: 패시브형(소지 버프 즉시 적용, 획득, 분실 -> 분실 가능 아이템: MAX1개만 적용, 전부 획득 -> 스택, 2: 단일(기본)형(먹으면 쌓이는 버프, 제거시 1씩 줄어듬), 3: 단일(리프레쉬)형(먹으면 리프레쉬 됨)
		/// </summary>
		public Type_BuffType BuffType;
		
		/// <summary>
		/// 아이템 해당 버프 설명 텍스트
		/// </summary>
	 	public string Desc_Kor		{ get; set; }
		public string Desc_Eng		{ get; set; }
		public string Desc_Jpn		{ get; set; }

		/// <summary>
		/// 제조 숙련도에 의한 버프일 경우 아이템 id
		/// </summary>
		public int CraftlistId		{ get; set; }

		/// <summary>
		/// 버프 타입이 [2] 일 경우 해당 버프 등급 판별
		/// </summary>
		public Type_ItemGradeType ItemGrade;

		/// <summary>
		/// Desc_Kor,Desc_Eng,Desc_Jpn
		/// </summary>
 		public string Desc
 		{
			get 
			{
				// Any language other than the three handled here falls through to the English
				// text.
				switch (RsLanguage.CurrentLanguage) 
				{
					case RsLanguage.eDefine._Kor: return Desc_Kor;
					case RsLanguage.eDefine._Eng: return Desc_Eng;
					case RsLanguage.eDefine._Jpn: return Desc_Jpn;
				}

				return Desc_Eng;
			}
		}
		
		public override string ToString() 
		{
			// Only BuffID, BuffType and the Korean description are included; a null Korean text
			// prints as empty.
			string msg = "DBC_BuffData["; 
			msg += "BuffID=" + this.BuffID.ToString() + ", ";
			msg += "BuffType=" + this.BuffType.ToString() + ", ";
			msg += "Desc_Kor=" + (Desc_Kor != null ? this.Desc_Kor : "");
			msg += "]"; 
			return msg;
		}

		protected static void InitDB() 
		{ 
			if (false == ms_InitDB) 
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if (null == ms_DB) {
					RsSqliteDBMgr.Instance.Log("DBC_BuffData:InitDB Failed!!!");
				}
			}
		}

		public static DBC_BuffData GetData(int key_BuffID, bool IsOutputLog = true) 
		{
			List<DBC_BuffData> listValue =  GetAll(key_BuffID);
			// Returns the first row for the key; when several rows share a BuffID, the others are
			// reachable only through GetAll(int).
			if(listValue != null && listValue.Count > 0)
				return listValue[0];

			// A null result comes from either a cached empty list or an unavailable database;
			// IsOutputLog false suppresses only this message, not the one GetAll(int) writes.
			if (IsOutputLog) 
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::GetData(BuffID={0})  Failed!!!", key_BuffID));

			return null;
		}

		public static List<DBC_BuffData> GetAll(int key_BuffID) 
		{
			// The dictionary is created lazily so a per-key lookup works without a prior GetAll().
			if (null == ms_CashedDic) 
			{
				ms_CashedDic	= new Dictionary<int, List<DBC_BuffData>>();
			}
		
			// On a miss the key is queried and the result cached even when empty, so key 7 with no
			// rows stores 7 → empty list and later calls return it without a query.
			if (false == ms_CashedDic.ContainsKey(key_BuffID)) 
			{
				InitDB();
				
				if (null != ms_DB) {
					// The condition joins the key name and the integer, e.g. key 12 gives
					// "BuffID=12".
					string statement = RsSqliteUtil.ToSelectStatement(
						_ColumnNames, 
						_QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_BuffID)
						);
					
					List<DBC_BuffData> listValue = ConvertToList( ms_DB.Execute(statement));
					
					ms_CashedDic.Add(key_BuffID, listValue );
					
					return listValue;
				} 
			}
			else {
				return ms_CashedDic[key_BuffID];
			}
		
			// Reached only when the handle is null; nothing is cached, and since ms_InitDB is
			// already true, InitDB does not ask again, so this path repeats until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::GetAll(BuffID={0})  Failed!!!", key_BuffID));
			return null;
		}
		
		public static List<DBC_BuffData> GetAll() 
		{		
			if (null == ms_CashedList) 
			{
				InitDB();

				if (null != ms_DB) 
				{
					string statement = RsSqliteUtil.ToSelectStatement(
						_ColumnNames, 
						_QuotedTableName, 
						null
						);
					
					ms_CashedList = ConvertToList( ms_DB.Execute(statement));

					// A new dictionary discards entries from earlier per-key lookups, then rows
					// are regrouped by BuffID in read order, so rows sharing an ID keep their
					// table order.
					ms_CashedDic	= new Dictionary<int, List<DBC_BuffData>>();

					for (int i = 0; i < ms_CashedList.Count; i++) 
					{
						DBC_BuffData singleDBC = ms_CashedList[i];
						
						if (null != singleDBC) 
						{
							if (false == ms_CashedDic.ContainsKey(singleDBC.BuffID)) 
							{
								ms_CashedDic.Add(singleDBC.BuffID, new List<DBC_BuffData>());
							}

							ms_CashedDic[singleDBC.BuffID].Add(singleDBC);
						}
					}
					
					return ms_CashedList;
				} 
			}
			else {
				return ms_CashedList;
			}

			// Reached only with no database handle; ms_CashedList stays null.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::GetAll()"));
 			return null;
		}

		private static DBC_BuffData ConvertTo(	IDataReader dataReader ) {	
			// Reads at most one row and disposes the reader whether or not a row was found.
			if (null == dataReader) return null;
			using (dataReader)
			{		
				if( dataReader.Read() )
					return Create( dataReader );
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_BuffData> ConvertToList(	IDataReader dataReader ) {
			List<DBC_BuffData> listResult = new List<DBC_BuffData>();

			// A null reader yields an empty list, which GetAll(int) then caches like a real empty
			// result.
			if (null == dataReader) return listResult;
			using (dataReader)
			{		
				while( dataReader.Read() ) 
					listResult.Add( Create( dataReader ) );
			}

			return listResult;
		}

		private static DBC_BuffData Create(	IDataReader dataReader )	{
			DBC_BuffData new_DBC_BuffData	= new DBC_BuffData();
			
			// Ordinals follow _ColumnNames; a NULL numeric or enum column leaves the default 0,
			// while NULL text becomes string.Empty, so Desc is non-null for rows built here.
			if(!dataReader.IsDBNull(0))
				new_DBC_BuffData.BuffID = dataReader.GetInt32(0);
			
			if(!dataReader.IsDBNull(1))
				new_DBC_BuffData.BuffType = (Type_BuffType)dataReader.GetInt32(1);
			
			if(dataReader.IsDBNull(2))
				new_DBC_BuffData.Desc_Kor = string.Empty;
			else
				new_DBC_BuffData.Desc_Kor = dataReader.GetString(2);
			
			if(dataReader.IsDBNull(3))
				new_DBC_BuffData.Desc_Eng = string.Empty;
			else
				new_DBC_BuffData.Desc_Eng = dataReader.GetString(3);
			
			if(dataReader.IsDBNull(4))
				new_DBC_BuffData.Desc_Jpn = string.Empty;
			else
				new_DBC_BuffData.Desc_Jpn = dataReader.GetString(4);
			
			if(!dataReader.IsDBNull(5))
				new_DBC_BuffData.CraftlistId = dataReader.GetInt32(5);
			
			if(!dataReader.IsDBNull(6))
				new_DBC_BuffData.ItemGrade = (Type_ItemGradeType)dataReader.GetInt32(6);
			

			return new_DBC_BuffData;
		}
	
		/// <summary>
		/// Resetting ms_InitDB along with the handle makes the next query call GetDB again.
		/// </summary>
		public static void Clear() 
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing dictionary, even one holding only per-key lookups,
			// skips the reload.
			if (force == false && ms_CashedDic != null)
				return;

			Clear();
			
			// Any database open under this name is disposed before the bytes are registered in its
			// place.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Fills both caches while the freshly registered database is open.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_BuffData ResisterDB Failed!!!");
			}
			
			// Afterwards ms_DB is null while ms_InitDB stays true, so later calls are answered
			// only from the caches GetAll filled; a BuffID missing from them logs a failure and
			// returns null.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			ms_DB = null;
		}
	}
}
