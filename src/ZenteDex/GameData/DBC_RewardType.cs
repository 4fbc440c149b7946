/*
 * Loads rows of the RewardType table into records that give each reward value its localized names,
 * atlas type and icon names. It follows the same static caching scheme as the request data: a
 * lazily fetched database handle, a full-row list and a dictionary keyed by Value. GetData returns
 * the first row for a value, Clear drops every cache, and LoadByEditor installs table bytes before
 * filling the caches and releasing the database.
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


	public class DBC_RewardType : DBC_Base
	{
		private static bool						ms_InitDB = false;
		private static RsSqliteDB				ms_DB;
		private static List<DBC_RewardType>	ms_CashedList;
		/// <summary>
		/// Maps each Value to its rows; an empty list marks a value that was queried but has no
		/// rows.
		/// </summary>
		private static Dictionary<int, List<DBC_RewardType>>	ms_CashedDic;
		
		public DBC_RewardType() : base()
		{
		}
		
		public int		Value { get; set; }
		public string	Name_Kor { get; set; }
		public string	Name_Eng { get; set; }
		public string	Name_Jpn { get; set; }
		/// <summary>
		/// Cast from the integer in column 4 and left at its default when that column is NULL.
		/// </summary>
		public Type_AtlasType AtlasType;
		public string	SmallIcon { get; set; }
		public string	MediumIcon { get; set; }
		public string	LargeIcon { get; set; }
		public string	XLargeIcon { get; set; }

		/// <summary>
		/// Falls back to the English name for any language other than the three handled cases.
		/// </summary>
		public string Name
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:return Name_Kor;
				case RsLanguage.eDefine._Eng:return Name_Eng;
				case RsLanguage.eDefine._Jpn:return Name_Jpn;
				}
				return Name_Eng;
			}
		}
		

		/// <summary>
		/// Null names are skipped, so a missing name appears as "Name_Kor=, ".
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_RewardType[";
			str += "Value=";
			str += this.Value.ToString();
			str += ", ";
			str += "Name_Kor=";
			if(this.Name_Kor != null)
			{
				str += this.Name_Kor;
			}
			str += ", ";
			str += "Name_Eng=";
			if(this.Name_Eng != null)
			{
				str += this.Name_Eng;
			}
			str += "]";
			return str;
		}
		
		protected static void InitDB()
		{
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// Marked before the null check, so a missing database is neither re-fetched nor
				// re-logged until Clear.
				ms_InitDB = true;
				
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_RewardType:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the value; an empty or null result gives null and logs unless
		/// IsOutputLog is false.
		/// </summary>
		public static DBC_RewardType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_RewardType> listDBC = GetAll(key_Value);
			if(listDBC != null && 0<listDBC.Count)
			{
				return listDBC[0];
			}
			else
			{
				if(IsOutputLog == true) RsSqliteDBMgr.Instance.Log(string.Format("DBC_RewardType::GetData(Value={0})  Failed!!!", key_Value));
			}
			
			return null;
		}

		/// <summary>
		/// Queries one value on a cache miss and caches the list, including an empty one, so the
		/// value is never queried twice.
		/// </summary>
		public static List<DBC_RewardType> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_RewardType>>();
			}

			// 캐쉬 되지 않았을 경우 쿼리해서 입력 후 리턴
			if(ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				
				if(ms_DB != null)
				{
					// For example, value 3 gives the condition "Value=3".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_RewardType> DBC_RewardTypes = ConvertToList(ms_DB.Execute(sql));

					ms_CashedDic.Add(key_Value, DBC_RewardTypes);

					return DBC_RewardTypes;
				}	
			}
			// 캐쉬 되었을 경우 바로 리턴
			else
			{
				return ms_CashedDic[key_Value];
			}
			
			// Reached only without a database handle; nothing is cached, so the next call retries.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_RewardType::GetAll(Value={0})  Failed!!!", key_Value));
			
			return null;
		}
			
		/// <summary>
		/// The first successful call loads every row; later calls return the same cached list.
		/// </summary>
		public static List<DBC_RewardType> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();

				if(ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Rebuilt from the full result, replacing entries added by earlier keyed
					// lookups.
					ms_CashedDic = new Dictionary<int, List<DBC_RewardType>>();
					for(int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_RewardType DBC = ms_CashedList[i];
						if(DBC != null)
						{
							// Rows sharing a Value are grouped in query order.
							if(!ms_CashedDic.ContainsKey(DBC.Value))
							{
								ms_CashedDic.Add(DBC.Value, new List<DBC_RewardType>());
							}
							
							ms_CashedDic[DBC.Value].Add(DBC);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_RewardType::GetAll()"));
			
			return null;
		}

		private static DBC_RewardType ConvertTo(IDataReader dataReader)
		{
			if(dataReader != null)
			{
				using(dataReader)
				{
					if(dataReader.Read())
					{
						return Create(dataReader);
					}
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_RewardType::ConvertTo    Failed !!!"));
				}
			}
			return null;
		}

		private static List<DBC_RewardType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_RewardType> retList = new List<DBC_RewardType>();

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
		/// Reads columns by index in _ColumnNames order; NULL text becomes string.Empty, and a NULL
		/// Value keeps 0.
		/// </summary>
		private static DBC_RewardType Create(IDataReader dataReader)
		{
			DBC_RewardType item = new DBC_RewardType();
			
			if(dataReader.IsDBNull(0) == false)
			{
				item.Value = dataReader.GetInt32(0);
			}
			if(dataReader.IsDBNull(1) == false)
			{
				item.Name_Kor = dataReader.GetString(1);
			}
			else
			{
				item.Name_Kor = string.Empty;
			}
			if(dataReader.IsDBNull(2) == false)
			{
				item.Name_Eng = dataReader.GetString(2);
			}
			else
			{
				item.Name_Eng = string.Empty;
			}
			if(dataReader.IsDBNull(3) == false)
			{
				item.Name_Jpn = dataReader.GetString(3);
			}
			else
			{
				item.Name_Jpn = string.Empty;
			}
			if(dataReader.IsDBNull(4) == false)
			{
				item.AtlasType = (Type_AtlasType)dataReader.GetInt32(4);
			}
			if(dataReader.IsDBNull(5) == false)
			{
				item.SmallIcon = dataReader.GetString(5);
			}
			else
			{
				item.SmallIcon = string.Empty;
			}
			if(dataReader.IsDBNull(6) == false)
			{
				item.MediumIcon = dataReader.GetString(6);
			}
			else
			{
				item.MediumIcon = string.Empty;
			}
			if(dataReader.IsDBNull(7) == false)
			{
				item.LargeIcon = dataReader.GetString(7);
			}
			else
			{
				item.LargeIcon = string.Empty;
			}
			if(dataReader.IsDBNull(8) == false)
			{
				item.XLargeIcon = dataReader.GetString(8);
			}
			else
			{
				item.XLargeIcon = string.Empty;
			}

			return item;
		}

		/// <summary>
		/// Lets the next lookup fetch the handle again and re-query.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList	= null;
			ms_CashedDic	= null;
			ms_DB			= null;
			ms_InitDB		= false;
		}

		/// <summary>
		/// With force false, it returns early once the key dictionary exists, including after only
		/// keyed lookups; otherwise it registers the bytes and loads every row into the caches
		/// before releasing the database.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(force == false && ms_CashedDic != null)
				return;
			
			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_RewardType ResisterDB Failed!!!");
			}
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		/// <summary>
		/// The column order must match the indexes used in Create.
		/// </summary>
		public static string			_ColumnNames = "Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon,LargeIcon,XLargeIcon";
		public static string 			_QuotedTableName = "RewardType";
		public static string 			_KeyName = "Value";
	}
}
