/*
 * Loads ZoneList rows from a SQLite database obtained through RsSqliteDBMgr into static caches
 * shared by all callers. GetData returns the first row of GetAll(key), which queries by ZoneId
 * once per key, and GetAll() reads the whole table and regroups it by ZoneId. Create turns each
 * row into an object, turning NULLs into defaults and splitting '|'-joined number lists into
 * arrays. Name and Desc pick a localized column from RsLanguage.CurrentLanguage on each read.
 * Clear resets the shared state, and LoadByEditor swaps in a database from bytes, preloads it and
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using ZenteDex;

namespace ZenteDex.GameData
{
	public class DBC_ZoneList : DBC_Base
	{
		#region Init
		/// <summary>
		/// Create reads by position, so this order fixes the indexes: 0 ZoneId through 25
		/// IsTestData, with the six '|'-list columns at 11, 12 and 16 to 19.
		/// </summary>
		public static string _ColumnNames = "ZoneId,FieldId,ItemId,ZoneGroupId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,IsPass,BuyPriceType,BuyPriceValue,ZoneType,IconId,AtlasType,OpenDataId,OpenValue,ReqItemId,ReqItemValue,AnimName,AnimAttachedSkin,AnimTime,PlaceableTileCount,SortIndex,IsTestData";
		public static string _QuotedTableName = "ZoneList";
		public static string _KeyName = "ZoneId";
	
		public DBC_ZoneList()
		{
		}
	
		/// <summary>
		/// Set on the first InitDB whether or not a database was found, so a failed lookup is not
		/// retried until Clear.
		/// </summary>
		static private bool				ms_InitDB;
		static private RsSqliteDB		ms_DB;
		static private List<DBC_ZoneList>	ms_CashedList;
		/// <summary>
		/// Maps a ZoneId to all rows with that id; it is filled key by key by GetAll(key) or
		/// rebuilt whole by GetAll().
		/// </summary>
		static private Dictionary<int, List<DBC_ZoneList>>	ms_CashedDic;
	
		#endregion
	
		#region MemberVar
		// ZoneId
		public int ZoneId { get; set; }
	
		// FieldId
		public int FieldId { get; set; }
	
		// ItemId
		public int ItemId { get; set; }
	
		// ZoneGroupId
		public int ZoneGroupId { get; set; }
	
		// Name_Kor
		public string Name_Kor { get; set; }
	
		// Name_Eng
		public string Name_Eng { get; set; }
	
		// Name_Jpn
		public string Name_Jpn { get; set; }
	
		// Desc_Kor
		public string Desc_Kor { get; set; }
	
		// Desc_Eng
		public string Desc_Eng { get; set; }
	
		// Desc_Jpn
		public string Desc_Jpn { get; set; }
	
		// IsPass
		public bool IsPass { get; set; }
	
		// ZoneType
		public int ZoneType { get; set; }
	
		// IconId
		public string IconId { get; set; }
	
		// AnimName
		public string AnimName { get; set; }
	
		// AnimAttachedSkin
		public string AnimAttachedSkin { get; set; }
	
		// AnimTime
		public int AnimTime { get; set; }
	
		// PlaceableTileCount
		public int PlaceableTileCount { get; set; }
	
		// SortIndex
		public int SortIndex { get; set; }
	
		// IsTestData
		public bool IsTestData { get; set; }
	
		 /// <summary>
		 /// Reads the current language on every access, and a language other than the three listed
		 /// falls back to Name_Eng; for rows built by Create, a NULL column reads as empty, never
		 /// null.
		 /// </summary>
		 public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				    case RsLanguage.eDefine._Kor: return Name_Kor;
				    case RsLanguage.eDefine._Eng: return Name_Eng;
				    case RsLanguage.eDefine._Jpn: return Name_Jpn;
				}
				return Name_Eng;
			}
		}
		 /// <summary>
		 /// Chooses the same way as Name, with Desc_Eng as the fallback.
		 /// </summary>
		 public string Desc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				    case RsLanguage.eDefine._Kor: return Desc_Kor;
				    case RsLanguage.eDefine._Eng: return Desc_Eng;
				    case RsLanguage.eDefine._Jpn: return Desc_Jpn;
				}
				return Desc_Eng;
			}
		}
		#endregion
	
		#region OverrideFunction
		public override string ToString()
		{
			// Includes only ZoneId, FieldId and ItemId.
			string sRtn = "DBC_ZoneList[";
				sRtn += "ZoneId="; sRtn += ZoneId; sRtn += ", ";
				sRtn += "FieldId="; sRtn += FieldId; sRtn += ", ";
				sRtn += "ItemId="; sRtn += ItemId; sRtn += "]";
			return sRtn;
		}
		#endregion
	
		#region Property
		/// <summary>
		/// Cast from column 15's integer without a range check, so values with no named member pass
		/// through.
		/// </summary>
		public Type_AtlasType	AtlasType;
		/// <summary>
		/// Each array starts empty, so a NULL column leaves a usable zero-length array; a non-NULL
		/// column replaces it with one entry per '|'-separated piece.
		/// </summary>
		public Ref_PriceType[]	BuyPriceTypeArray = new Ref_PriceType[0];
		public int[]	BuyPriceValueArray = new int[0];
		public int[]	OpenDataIdArray = new int[0];
		public int[]	OpenValueArray = new int[0];
		public int[]	ReqItemIdArray = new int[0];
		public int[]	ReqItemValueArray = new int[0];
		#endregion
	
		#region StaticFunction
		static protected void InitDB()
		{
			if(ms_InitDB)
				return;
	
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
			ms_InitDB = true;
			if(null == ms_DB)
			{
				RsSqliteDBMgr.Instance.Log("DBC_ZoneList:InitDB Failed!!!");
			}
		}
	
		/// <summary>
		/// Only the first of several rows with the same ZoneId is returned; with IsOutputLog false,
		/// a miss returns null without logging.
		/// </summary>
		static public DBC_ZoneList GetData(int key_ZoneId, bool IsOutputLog = true)
		{
			List<DBC_ZoneList> lst = GetAll(key_ZoneId);
			if(null != lst && lst.Count > 0)
			{
				return lst[0];
			}
	
			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneList::GetData(ZoneId={0})  Failed!!!", key_ZoneId));
			return null;
		}
	
		static public List<DBC_ZoneList> GetAll(int key_ZoneId)
		{
			if(null == ms_CashedDic)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_ZoneList>>();
			}
			// A key is queried once and then cached even when it matched no rows, so later lookups
			// of it return an empty list without touching the database.
			if(false == ms_CashedDic.ContainsKey(key_ZoneId))
			{
				InitDB();
				if(null != ms_DB)
				{
					// Key 12, for example, becomes the filter ZoneId=12.
					string sqlStatement = 			RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName , key_ZoneId ));
					List<DBC_ZoneList> rtnList = ConvertToList(ms_DB.Execute(sqlStatement));
					ms_CashedDic.Add(key_ZoneId, rtnList);
					return rtnList;
				}
			}
			else
			{
				return ms_CashedDic[key_ZoneId];
			}
	
			// Reached only when no database is available; nothing is cached, and since InitDB
			// won't retry, each later call ends here until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneList::GetAll(ZoneId={0})  Failed!!!", key_ZoneId));
			return null;
		}
	
		static public List<DBC_ZoneList> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(null != ms_DB)
				{
					string sqlStatement = 			RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(sqlStatement));
					// A new dictionary replaces the one GetAll(key) may have filled; ZoneIds 4, 4,
					// 9 group into key 4 with two rows and key 9 with one.
					ms_CashedDic = new Dictionary<int, List<DBC_ZoneList>>();
					for(int i = 0 ; i < ms_CashedList.Count ; ++i)
					{
						DBC_ZoneList dataRow = ms_CashedList[i];
						if(null != dataRow)
						{
							if(false == ms_CashedDic.ContainsKey(dataRow.ZoneId))
							{
								ms_CashedDic.Add(dataRow.ZoneId, new List<DBC_ZoneList>());
							}
							ms_CashedDic[dataRow.ZoneId].Add(dataRow);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
	
			// Logs and returns null when there is no database; the list stays null, so later calls
			// come back to this path.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneList::GetAll()"));
			return null;
		}
	
		/// <summary>
		/// Reads a single row and disposes the reader; a result with no rows logs and returns null.
		/// </summary>
		static private DBC_ZoneList ConvertTo(IDataReader dataReader)
		{
			if(null == dataReader)
			{
				return null;
			}
	
			using(dataReader)
			{
				if( dataReader.Read() )
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneList::ConvertTo    Failed !!!"));
				return null;
			}
		}
	
		/// <summary>
		/// Never returns null: a null reader gives an empty list, and the reader is disposed after
		/// its last row.
		/// </summary>
		static private List<DBC_ZoneList> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ZoneList> rtnList = new List<DBC_ZoneList>();
			if(null == dataReader)
			{
				return rtnList;
			}
	
			using( dataReader )
			{
				while( dataReader.Read() )
				{
					rtnList.Add(Create(dataReader));
				}
			}
			return rtnList;
		}
	
		/// <summary>
		/// Integer and bool columns that are NULL keep their defaults (0, false), text columns
		/// become empty strings, and list columns keep their empty arrays.
		/// </summary>
		static private DBC_ZoneList Create(IDataReader dataReader)
		{
			DBC_ZoneList rtnData = new DBC_ZoneList();
	
			// ZoneId
			if( !dataReader.IsDBNull(0) )
			{
				rtnData.ZoneId = dataReader.GetInt32(0);
			}
			// FieldId
			if( !dataReader.IsDBNull(1) )
			{
				rtnData.FieldId = dataReader.GetInt32(1);
			}
			// ItemId
			if( !dataReader.IsDBNull(2) )
			{
				rtnData.ItemId = dataReader.GetInt32(2);
			}
			// ZoneGroupId
			if( !dataReader.IsDBNull(3) )
			{
				rtnData.ZoneGroupId = dataReader.GetInt32(3);
			}
			// Name_Kor
			if( dataReader.IsDBNull(4) )
			{
				rtnData.Name_Kor = string.Empty;
			}
			else
			{
				rtnData.Name_Kor = dataReader.GetString(4);
			}
			// Name_Eng
			if( dataReader.IsDBNull(5) )
			{
				rtnData.Name_Eng = string.Empty;
			}
			else
			{
				rtnData.Name_Eng = dataReader.GetString(5);
			}
			// Name_Jpn
			if( dataReader.IsDBNull(6) )
			{
				rtnData.Name_Jpn = string.Empty;
			}
			else
			{
				rtnData.Name_Jpn = dataReader.GetString(6);
			}
			// Desc_Kor
			if( dataReader.IsDBNull(7) )
			{
				rtnData.Desc_Kor = string.Empty;
			}
			else
			{
				rtnData.Desc_Kor = dataReader.GetString(7);
			}
			// Desc_Eng
			if( dataReader.IsDBNull(8) )
			{
				rtnData.Desc_Eng = string.Empty;
			}
			else
			{
				rtnData.Desc_Eng = dataReader.GetString(8);
			}
			// Desc_Jpn
			if( dataReader.IsDBNull(9) )
			{
				rtnData.Desc_Jpn = string.Empty;
			}
			else
			{
				rtnData.Desc_Jpn = dataReader.GetString(9);
			}
			// IsPass
			if( !dataReader.IsDBNull(10) )
			{
				rtnData.IsPass = dataReader.GetBoolean(10);
			}
			// BuyPriceType
			string BuyPriceTypeString = string.Empty;
			if( dataReader.IsDBNull(11) )
			{
				BuyPriceTypeString = string.Empty;
			}
			else
			{
				BuyPriceTypeString = dataReader.GetString(11);
			
				// '1|3' splits into '1' and '3', giving two price types cast from 1 and 3; an
				// empty non-NULL string splits into one empty piece, and Int32.Parse throws
				// FormatException on it, as it does on any non-numeric piece.
				string[] values = BuyPriceTypeString.Split('|');
				int count = values.Length;
			
				rtnData.BuyPriceTypeArray = new Ref_PriceType[count];
				for (int i = 0; i < count; i++)
				{
					// The cast keeps numbers that have no named Ref_PriceType member.
					rtnData.BuyPriceTypeArray[i] = (Ref_PriceType)Int32.Parse(values[i]);
				}
			}
			// BuyPriceValue
			string BuyPriceValueString = string.Empty;
			if( dataReader.IsDBNull(12) )
			{
				BuyPriceValueString = string.Empty;
			}
			else
			{
				BuyPriceValueString = dataReader.GetString(12);
			
				string[] values = BuyPriceValueString.Split('|');
				int count = values.Length;
			
				// Parsed on its own, so its length follows this column's piece count, not
				// BuyPriceTypeArray's.
				rtnData.BuyPriceValueArray = new int[count];
				for (int i = 0; i < count; i++)
				{
					rtnData.BuyPriceValueArray[i] = Int32.Parse(values[i]);
				}
			}
			// ZoneType
			if( !dataReader.IsDBNull(13) )
			{
				rtnData.ZoneType = dataReader.GetInt32(13);
			}
			// IconId
			if( dataReader.IsDBNull(14) )
			{
				rtnData.IconId = string.Empty;
			}
			else
			{
				rtnData.IconId = dataReader.GetString(14);
			}
			// AtlasType
			if( !dataReader.IsDBNull(15) )
			{
				rtnData.AtlasType	= (Type_AtlasType)dataReader.GetInt32(15);
			}
			// OpenDataId
			string OpenDataIdString = string.Empty;
			if( dataReader.IsDBNull(16) )
			{
				OpenDataIdString = string.Empty;
			}
			else
			{
				OpenDataIdString = dataReader.GetString(16);
			
				// The same split-and-parse rule applies: '7|8|9' gives {7, 8, 9}.
				string[] values = OpenDataIdString.Split('|');
				int count = values.Length;
			
				rtnData.OpenDataIdArray = new int[count];
				for (int i = 0; i < count; i++)
				{
					rtnData.OpenDataIdArray[i] = Int32.Parse(values[i]);
				}
			}
			// OpenValue
			string OpenValueString = string.Empty;
			if( dataReader.IsDBNull(17) )
			{
				OpenValueString = string.Empty;
			}
			else
			{
				OpenValueString = dataReader.GetString(17);
			
				string[] values = OpenValueString.Split('|');
				int count = values.Length;
			
				rtnData.OpenValueArray = new int[count];
				for (int i = 0; i < count; i++)
				{
					rtnData.OpenValueArray[i] = Int32.Parse(values[i]);
				}
			}
			// ReqItemId
			string ReqItemIdString = string.Empty;
			if( dataReader.IsDBNull(18) )
			{
				ReqItemIdString = string.Empty;
			}
			else
			{
				ReqItemIdString = dataReader.GetString(18);
			
				string[] values = ReqItemIdString.Split('|');
				int count = values.Length;
			
				rtnData.ReqItemIdArray = new int[count];
				for (int i = 0; i < count; i++)
				{
					rtnData.ReqItemIdArray[i] = Int32.Parse(values[i]);
				}
			}
			// ReqItemValue
			string ReqItemValueString = string.Empty;
			if( dataReader.IsDBNull(19) )
			{
				ReqItemValueString = string.Empty;
			}
			else
			{
				ReqItemValueString = dataReader.GetString(19);
			
				string[] values = ReqItemValueString.Split('|');
				int count = values.Length;
			
				rtnData.ReqItemValueArray = new int[count];
				for (int i = 0; i < count; i++)
				{
					rtnData.ReqItemValueArray[i] = Int32.Parse(values[i]);
				}
			}
			// AnimName
			if( dataReader.IsDBNull(20) )
			{
				rtnData.AnimName = string.Empty;
			}
			else
			{
				rtnData.AnimName = dataReader.GetString(20);
			}
			// AnimAttachedSkin
			if( dataReader.IsDBNull(21) )
			{
				rtnData.AnimAttachedSkin = string.Empty;
			}
			else
			{
				rtnData.AnimAttachedSkin = dataReader.GetString(21);
			}
			// AnimTime
			if( !dataReader.IsDBNull(22) )
			{
				rtnData.AnimTime = dataReader.GetInt32(22);
			}
			// PlaceableTileCount
			if( !dataReader.IsDBNull(23) )
			{
				rtnData.PlaceableTileCount = dataReader.GetInt32(23);
			}
			// SortIndex
			if( !dataReader.IsDBNull(24) )
			{
				rtnData.SortIndex = dataReader.GetInt32(24);
			}
			// IsTestData
			if( !dataReader.IsDBNull(25) )
			{
				rtnData.IsTestData = dataReader.GetBoolean(25);
			}
			return rtnData;
		}
		
		/// <summary>
		/// Resets the caches, the handle and the InitDB flag; the database registered with
		/// RsSqliteDBMgr is not disposed here.
		/// </summary>
		static public void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		static public void LoadByEditor(byte[] bytes, bool force = true)
		{
			// Any dictionary, even one from a few GetAll(key) calls, counts as loaded and stops a
			// non-forced reload.
			if(false == force)
			{
				if( ms_CashedDic != null)
				{
					return;
				}
			}
	
			Clear();
	
			// Disposes whatever database is held under this table name before the bytes are
			// registered under it.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Preloading fills both caches, so ZoneIds present in the table are answered from
				// memory after the DisposeDB below.
				GetAll();
			}	
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_ZoneList ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	
		#endregion
	}

}
