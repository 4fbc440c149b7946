/*
 * Loads eye colour entries from the "CharEyeColorSet" SQLite table into DBC_CharEyeColorSet
 * objects, each carrying localized names, an icon tag, a sort index and RGBA components. GetData
 * and GetAll(int) serve keyed requests from a static dictionary and query the table through InitDB
 * only on a miss. GetAll() reads every row once and regroups them by EyeColorID. Each row is built
 * by Create from reader ordinals that follow _ColumnNames. LoadByEditor clears the state,
 * registers the table from bytes, fills the caches and then releases both the table and the
 * handle.
 */
namespace ZenteDex.GameData
{
	public class DBC_CharEyeColorSet : DBC_Base
	{
		/// <summary>
		/// A plain field rather than a property, filled from column 5 by an integer cast.
		/// </summary>
		public Ref_IconTagType IconTagType;

		public DBC_CharEyeColorSet() { }

		public int EyeColorID { get; set; }
		public string ColorName_Kor { get; set; }
		public string ColorName_Eng { get; set; }
		public string ColorName_Jpn { get; set; }
		public int ColorId { get; set; }
		public int SortIndex { get; set; }
		public int ColorR { get; set; }
		public int ColorG { get; set; }
		public int ColorB { get; set; }
		public int ColorA { get; set; }
		public bool IsTestData { get; set; }
		
		
		
		/// <summary>
		/// Returns the name for RsLanguage.CurrentLanguage, and the English name for any language
		/// not listed.
		/// </summary>
		public string ColorName
        {
            get
            {
                
                    switch (RsLanguage.CurrentLanguage)
                    {
                        case RsLanguage.eDefine._Kor:
                        {
                            return ColorName_Kor;
                        }
                        case RsLanguage.eDefine._Eng:
                        {
                            return ColorName_Eng;
                        }
                        case RsLanguage.eDefine._Jpn:
                        {
                            return ColorName_Jpn;
                        }
                    }
                
                return ColorName_Eng; 
            } 
        }
		
		
		
		
		
		
		/// <summary>
		/// Includes EyeColorID and the Korean and English names only; a null name prints as nothing
		/// after its "=".
		/// </summary>
		public override string ToString()
		{
			string strOut = "DBC_CharEyeColorSet[";
			
			strOut += "EyeColorID=";
			strOut += EyeColorID.ToString();
			strOut += ", ";

			strOut += "ColorName_Kor=";
			if( ColorName_Kor != null)
			{
				strOut += ColorName_Kor;
			}
			strOut += ", ";

			strOut += "ColorName_Eng=";
			if( ColorName_Eng != null)
			{
				strOut += ColorName_Eng;
			}
			
			
			strOut += "]";
			
			return strOut;
		}

		/// <summary>
		/// The flag marks that the lookup happened, so a null handle from a failed lookup persists
		/// until Clear.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;

		/// <summary>
		/// IconTagType sits at ordinal 5 between ColorId and SortIndex, so SortIndex is read from 6
		/// and ColorR to ColorA from 7 to 10.
		/// </summary>
		public static string _ColumnNames = "EyeColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,IconTagType,SortIndex,ColorR,ColorG,ColorB,ColorA,IsTestData";
		public static string _QuotedTableName = "CharEyeColorSet";
		public static string _KeyName = "EyeColorID";
		
		/// <summary>
		/// GetDB runs only while the flag is false; the result, null or not, is reused by every
		/// later query.
		/// </summary>
		protected static void InitDB()
		{
			if( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log("DBC_CharEyeColorSet:InitDB Failed!!!");
				}
			}
		}
		
		private static System.Collections.Generic.List<DBC_CharEyeColorSet> ms_CashedList = null;
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharEyeColorSet>> ms_CashedDic = null;
		/// <summary>
		/// Gives the first row for the id, or null with an optional log when none exist or the
		/// table is unavailable.
		/// </summary>
		public static DBC_CharEyeColorSet GetData(int key_EyeColorID, bool IsOutputLog = true)
		{		
			System.Collections.Generic.List<DBC_CharEyeColorSet> result = GetAll(key_EyeColorID);
			if( result != null && result.Count > 0 )
			{
				return result[0];
			}
			
			if( IsOutputLog ) 
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharEyeColorSet::GetData(EyeColorID={0})  Failed!!!", key_EyeColorID));
			return null;
		}
		
		public static System.Collections.Generic.List<DBC_CharEyeColorSet> GetAll(int key_EyeColorID)
		{			
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharEyeColorSet>>();
			}
			
			// An empty query result is cached too, so an EyeColorID with no row is not queried
			// again until Clear.
			if( ms_CashedDic.ContainsKey(key_EyeColorID) == false ) 
			{
				InitDB();
				if( ms_DB != null )
				{
					// Builds the condition by concatenation, e.g. id 12 gives "EyeColorID=12".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName + "="+key_EyeColorID);
					System.Collections.Generic.List<DBC_CharEyeColorSet> loadList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_EyeColorID, loadList);
					return loadList;
				}
			}
			else
			{
				return ms_CashedDic[key_EyeColorID];
			}
			
			// Only a null table handle reaches here, and no entry is cached for the key.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharEyeColorSet::GetAll(EyeColorID={0})  Failed!!!", key_EyeColorID));
			return null;
		}

		public static System.Collections.Generic.List<DBC_CharEyeColorSet> GetAll()
		{

			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// The new dictionary discards earlier per-key results and groups rows by
					// EyeColorID, keeping duplicates in read order.
					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharEyeColorSet>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_CharEyeColorSet data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.EyeColorID) == false)
							{
								ms_CashedDic.Add(data.EyeColorID, new System.Collections.Generic.List<DBC_CharEyeColorSet>());
							}
							ms_CashedDic[data.EyeColorID].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharEyeColorSet::GetAll()"));
			return null;
		}

		/// <summary>
		/// Builds an object from the first row only and disposes the reader; with no row it logs
		/// and returns null.
		/// </summary>
		private static DBC_CharEyeColorSet ConvertTo(System.Data.IDataReader dataReader)
		{
			if( dataReader == null ) {return null;};

			using ( dataReader )
			{
				if(dataReader.Read())
				{
					return Create(dataReader);
				}
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharEyeColorSet::ConvertTo    Failed !!!"));
				}
			}

			return null;
		}
		
		/// <summary>
		/// Returns an empty list for a null reader and disposes the reader once reading ends.
		/// </summary>
		private static System.Collections.Generic.List<DBC_CharEyeColorSet> ConvertToList(System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_CharEyeColorSet> loadList = new System.Collections.Generic.List<DBC_CharEyeColorSet>();

			if( dataReader == null ) {return loadList;};
			
			using ( dataReader )
			{
				while(dataReader.Read())
				{
					loadList.Add(Create(dataReader));
				}
			}
			return loadList;
		}

		/// <summary>
		/// Null numeric columns keep their defaults, e.g. a null column 10 leaves ColorA at 0, and
		/// null names become empty strings.
		/// </summary>
		private static DBC_CharEyeColorSet Create(System.Data.IDataReader dataReader)
		{
			DBC_CharEyeColorSet loadedData = new DBC_CharEyeColorSet();
						
			if( !dataReader.IsDBNull(0) ) // EyeColorID
			{
				loadedData.EyeColorID = dataReader.GetInt32(0);
			}
			if( dataReader.IsDBNull(1) ) // ColorName_Kor
			{
				loadedData.ColorName_Kor = string.Empty;
			}
			else
			{
				loadedData.ColorName_Kor = dataReader.GetString(1);
			}
			if( dataReader.IsDBNull(2) ) // ColorName_Eng
			{
				loadedData.ColorName_Eng = string.Empty;
			}
			else
			{
				loadedData.ColorName_Eng = dataReader.GetString(2);
			}
			if( dataReader.IsDBNull(3) ) // ColorName_Jpn
			{
				loadedData.ColorName_Jpn = string.Empty;
			}
			else
			{
				loadedData.ColorName_Jpn = dataReader.GetString(3);
			}
			if( !dataReader.IsDBNull(4) ) // ColorId
			{
				loadedData.ColorId = dataReader.GetInt32(4);
			}
			if( !dataReader.IsDBNull(5) ) // IconTagType
			{
				loadedData.IconTagType = (Ref_IconTagType)dataReader.GetInt32(5);
			}
			if( !dataReader.IsDBNull(6) ) // SortIndex
			{
				loadedData.SortIndex = dataReader.GetInt32(6);
			}
			if( !dataReader.IsDBNull(7) ) // ColorR
			{
				loadedData.ColorR = dataReader.GetInt32(7);
			}
			if( !dataReader.IsDBNull(8) ) // ColorG
			{
				loadedData.ColorG = dataReader.GetInt32(8);
			}
			if( !dataReader.IsDBNull(9) ) // ColorB
			{
				loadedData.ColorB = dataReader.GetInt32(9);
			}
			if( !dataReader.IsDBNull(10) ) // ColorA
			{
				loadedData.ColorA = dataReader.GetInt32(10);
			}
			if( !dataReader.IsDBNull(11) ) // IsTestData
			{
				loadedData.IsTestData = dataReader.GetBoolean(11);
			}
			
			return loadedData;
		}
		
		/// <summary>
		/// Returning to this state makes the next lookup re-run InitDB and rebuild both caches.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// When force is false and the dictionary already exists, nothing is reloaded.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if( force == false && ms_CashedDic != null )
			{
				return;
			}
			// Clear must precede GetAll so the caches are rebuilt from the new bytes rather than
			// returned as they were.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_CharEyeColorSet ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// The handle is cleared after release while ms_InitDB stays true, so InitDB does not
			// look the table up again before Clear; keyed requests that miss the cache then log
			// and return null.
			ms_DB = null;
		}
		

	}
}
