/*
 * Reads rows of the CharBodyColorSet SQLite table into DBC_CharBodyColorSet objects holding
 * localized names, an icon tag and RGBA components. Lookups by BodyColorID query only the matching
 * rows and cache them per key. GetAll() reads the whole table once and regroups it by id. Clear
 * and LoadByEditor reset or reload the static state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_CharBodyColorSet : DBC_Base
    {
    
		public DBC_CharBodyColorSet()
		{
		}
		
		#region Property
	
		public int BodyColorID { get; set; } 
		public string ColorName_Kor { get; set; } 
		public string ColorName_Eng { get; set; } 
		public string ColorName_Jpn { get; set; } 
		/// <summary>
		/// This is a plain field rather than a property. Create fills it by casting the stored
		/// integer to the enum.
		/// </summary>
		public Ref_IconTagType IconTagType;
		public int ColorId { get; set; } 
		public int SortIndex { get; set; } 
		public int ColorR { get; set; } 
		public int ColorG { get; set; } 
		public int ColorB { get; set; } 
		public int ColorA { get; set; } 
		public bool IsTestData { get; set; } 

		/// <summary>
		/// Chooses the name column for the current language; any language other than the three
		/// listed falls back to the English name.
		/// </summary>
		public string ColorName
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						return ColorName_Kor;
					case RsLanguage.eDefine._Eng:
						return ColorName_Eng;
					case RsLanguage.eDefine._Jpn:
						return ColorName_Jpn;
				}

				return ColorName_Eng;
			}
		}
	
		/// <summary>
		/// Prints only the id and the Korean and English names.
		/// </summary>
		public override string ToString()
		{
			String ret = "DBC_CharBodyColorSet["; 
			ret += "BodyColorID="; ret += BodyColorID; ret += ", ";
			ret += "ColorName_Kor="; if (ColorName_Kor != null){ ret += ColorName_Kor; } ret += ", ";
			ret += "ColorName_Eng="; if (ColorName_Eng != null){ ret += ColorName_Eng; } 
			ret += "]";
			return ret;
		}

		#endregion
	
		#region Static	
		
		/// <summary>
		/// Stays true after a failed GetDB, so the null handle is kept until Clear.
		/// </summary>
		static bool ms_InitDB;
		static RsSqliteDB    ms_DB;
		static List<DBC_CharBodyColorSet> ms_CashedList;
		/// <summary>
		/// Per-id cache filled by GetAll(int) and rebuilt by GetAll(); a key with no rows maps to
		/// an empty list.
		/// </summary>
		static Dictionary<int, List<DBC_CharBodyColorSet>> ms_CashedDic;
		
        /// <summary>
		/// DB Init
		/// </summary>	
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB     = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_CharBodyColorSet:InitDB Failed!!!");
            }
        }
        
        /// <summary>
        /// Returns the first cached row for the id, or null with an optional log line when the list
        /// is null or empty.
        /// </summary>
        public static new DBC_CharBodyColorSet GetData(int key_BodyColorID, bool IsOutputLog = true)
		{
			List<DBC_CharBodyColorSet> list = GetAll(key_BodyColorID);

			if (list is { Count: > 0 }) return list[0];

			if(IsOutputLog) RsSqliteDBMgr.Instance.Log($"DBC_CharBodyColorSet::GetData(BodyColorID={key_BodyColorID})  Failed!!!");

			return null;
		}
		
		public static List<DBC_CharBodyColorSet> GetAll(int key_BodyColorID)
		{
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_CharBodyColorSet>>();

            if (!ms_CashedDic.ContainsKey(key_BodyColorID))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string QueryString   = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, $"{_KeyName}={key_BodyColorID}" );
                    List<DBC_CharBodyColorSet> CashedList = ConvertToList(ms_DB.Execute(QueryString));

                    // The result is stored even when empty, so repeated lookups of a missing id do
                    // not query again.
                    ms_CashedDic.Add(key_BodyColorID, CashedList);

                    return CashedList;
                }
            }
            else
                return ms_CashedDic[key_BodyColorID];

			// Reached only when the database could not be obtained, and the failure is not cached.
			RsSqliteDBMgr.Instance.Log($"DBC_CharBodyColorSet::GetAll(BodyColorID={key_BodyColorID})  Failed!!!");
            return null;
         }
		/// <summary>
		/// Reads the full table once and regroups it by BodyColorID; rows sharing an id land in one
		/// list in read order, replacing any keyed entries cached earlier.
		/// </summary>
		public static List<DBC_CharBodyColorSet> GetAll()
		{
			if (ms_CashedList == null)
            {
				InitDB();
				if (ms_DB != null)
				{
					string QueryString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(QueryString));

                    ms_CashedDic = new Dictionary<int, List<DBC_CharBodyColorSet>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        var element = ms_CashedList[i];
                        if (element != null)
                        {
                            if (!ms_CashedDic.ContainsKey(element.BodyColorID))
                                ms_CashedDic.Add(element.BodyColorID, new List<DBC_CharBodyColorSet>());

                            ms_CashedDic[element.BodyColorID].Add(element);
                        }
                    }

                    return ms_CashedList;
				}
			}
            else
            {
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log($"DBC_CharBodyColorSet::GetAll()");
            return null;
		}
		
		/// <summary>
		/// Builds an object from the first row only, and logs and returns null when the reader is
		/// empty.
		/// </summary>
		private static DBC_CharBodyColorSet ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
                return null;

			using (dataReader)
			{
                if (dataReader.Read())
                    return Create(dataReader);

				RsSqliteDBMgr.Instance.Log($"DBC_CharBodyColorSet::ConvertTo    Failed !!!");
                return null;
            }
        }

        /// <summary>
        /// Collects every row and disposes the reader; a null reader yields an empty list.
        /// </summary>
        private static List<DBC_CharBodyColorSet> ConvertToList(IDataReader dataReader)
		{
			List<DBC_CharBodyColorSet> cache = new List<DBC_CharBodyColorSet>();
			
			if (dataReader == null)
                return cache;
			
			using (dataReader)
			{
                while (dataReader.Read())
                {
					cache.Add(Create(dataReader));
                }
            }

            return cache;
        }

		/// <summary>
		/// Ordinal 4 is ColorId and 5 is IconTagType here, which differs from the order the members
		/// are declared in; Create follows this list.
		/// </summary>
		public static string _ColumnNames    = "BodyColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,IconTagType,SortIndex,ColorR,ColorG,ColorB,ColorA,IsTestData";
		public static string _QuotedTableName= "CharBodyColorSet";
		public static string _KeyName        = "BodyColorID";

        private static DBC_CharBodyColorSet Create(IDataReader dataReader)
        {
			DBC_CharBodyColorSet element = new DBC_CharBodyColorSet();
		
		if(!dataReader.IsDBNull(0)) element.BodyColorID = dataReader.GetInt32(0);
		if(!dataReader.IsDBNull(1)) element.ColorName_Kor = dataReader.GetString(1);
		else element.ColorName_Kor = string.Empty;
		if(!dataReader.IsDBNull(2)) element.ColorName_Eng = dataReader.GetString(2);
		else element.ColorName_Eng = string.Empty;
		if(!dataReader.IsDBNull(3)) element.ColorName_Jpn = dataReader.GetString(3);
		else element.ColorName_Jpn = string.Empty;
		if(!dataReader.IsDBNull(4)) element.ColorId = dataReader.GetInt32(4);
		// The raw integer is cast without range checking, so a value outside the enum's members is
		// kept as is.
		if(!dataReader.IsDBNull(5)) element.IconTagType = (Ref_IconTagType)(dataReader.GetInt32(5));
		if(!dataReader.IsDBNull(6)) element.SortIndex = dataReader.GetInt32(6);
		if(!dataReader.IsDBNull(7)) element.ColorR = dataReader.GetInt32(7);
		if(!dataReader.IsDBNull(8)) element.ColorG = dataReader.GetInt32(8);
		if(!dataReader.IsDBNull(9)) element.ColorB = dataReader.GetInt32(9);
		if(!dataReader.IsDBNull(10)) element.ColorA = dataReader.GetInt32(10);
		if(!dataReader.IsDBNull(11)) element.IsTestData = dataReader.GetBoolean(11);

			return element;
        }
		
		/// <summary>
		/// Resets both caches and the handle, so the next lookup starts over from InitDB.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB         = null;
			ms_InitDB     = false;
		}
		
        /// <summary>
        /// Skips the work only when force is false and a per-id dictionary already exists.
        /// Otherwise the table is reloaded from the given bytes through GetAll(), and the database
        /// is disposed both before registering and after loading.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null) return;

			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
				GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_CharBodyColorSet ResisterDB Failed!!!");

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

		#endregion
    }
}
