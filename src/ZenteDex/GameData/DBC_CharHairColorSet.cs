/*
 * Loads hair colour entries from the "CharHairColorSet" SQLite table into DBC_CharHairColorSet
 * objects holding localized names, an icon tag, a sort index and RGBA values. Keyed requests
 * through GetData or GetAll(int) use a static dictionary and query the table only when a key is
 * missing. GetAll() reads every row once and rebuilds that dictionary grouped by HairColorID. Rows
 * become objects in Create, whose ordinals must match _ColumnNames. LoadByEditor resets the state,
 * registers the table from supplied bytes, fills the caches and releases the table.
 */
namespace ZenteDex.GameData
{
	public class DBC_CharHairColorSet : DBC_Base
	{
		/// <summary>
		/// Filled in Create from the integer in column 5, cast to Ref_IconTagType.
		/// </summary>
		public Ref_IconTagType IconTagType;

		public DBC_CharHairColorSet() { }

		public int HairColorID { get; set; }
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
		/// Maps the current language to one of the three name properties, defaulting to the English
		/// one for any other value.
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
		/// Outputs HairColorID and the Korean and English names; the Japanese name is left out.
		/// </summary>
		public override string ToString()
		{
			string strOut = "DBC_CharHairColorSet[";
			
			strOut += "HairColorID=";
			strOut += HairColorID.ToString();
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
		/// Together these make InitDB a single attempt whose result, including null, lasts until
		/// Clear.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;

		/// <summary>
		/// Create reads columns by position in this order, so IconTagType at 5 shifts SortIndex to
		/// 6 and the colour channels to 7 through 10.
		/// </summary>
		public static string _ColumnNames = "HairColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,IconTagType,SortIndex,ColorR,ColorG,ColorB,ColorA,IsTestData";
		public static string _QuotedTableName = "CharHairColorSet";
		public static string _KeyName = "HairColorID";
		
		/// <summary>
		/// After the first call the flag blocks further GetDB calls, even when the first one
		/// returned null.
		/// </summary>
		protected static void InitDB()
		{
			if( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log("DBC_CharHairColorSet:InitDB Failed!!!");
				}
			}
		}
		
		private static System.Collections.Generic.List<DBC_CharHairColorSet> ms_CashedList = null;
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharHairColorSet>> ms_CashedDic = null;
		/// <summary>
		/// Takes the first row of the keyed list; with several rows sharing a HairColorID the rest
		/// are ignored.
		/// </summary>
		public static DBC_CharHairColorSet GetData(int key_HairColorID, bool IsOutputLog = true)
		{		
			System.Collections.Generic.List<DBC_CharHairColorSet> result = GetAll(key_HairColorID);
			if( result != null && result.Count > 0 )
			{
				return result[0];
			}
			
			if( IsOutputLog ) 
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharHairColorSet::GetData(HairColorID={0})  Failed!!!", key_HairColorID));
			return null;
		}
		
		public static System.Collections.Generic.List<DBC_CharHairColorSet> GetAll(int key_HairColorID)
		{			
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharHairColorSet>>();
			}
			
			// A queried key is cached even when no row matched, so repeated requests for a missing
			// id skip the database.
			if( ms_CashedDic.ContainsKey(key_HairColorID) == false ) 
			{
				InitDB();
				if( ms_DB != null )
				{
					// The key is written into the condition as text, e.g. 4 gives "HairColorID=4".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName + "="+key_HairColorID);
					System.Collections.Generic.List<DBC_CharHairColorSet> loadList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_HairColorID, loadList);
					return loadList;
				}
			}
			else
			{
				return ms_CashedDic[key_HairColorID];
			}
			
			// Reached when the table handle is null; the key stays uncached and the method returns
			// null.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharHairColorSet::GetAll(HairColorID={0})  Failed!!!", key_HairColorID));
			return null;
		}

		public static System.Collections.Generic.List<DBC_CharHairColorSet> GetAll()
		{

			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Replaces the dictionary outright, then adds each non-null row to the list
					// for its HairColorID.
					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharHairColorSet>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_CharHairColorSet data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.HairColorID) == false)
							{
								ms_CashedDic.Add(data.HairColorID, new System.Collections.Generic.List<DBC_CharHairColorSet>());
							}
							ms_CashedDic[data.HairColorID].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharHairColorSet::GetAll()"));
			return null;
		}

		/// <summary>
		/// Only the first row is read; the reader is disposed either way and a missing row logs
		/// before null is returned.
		/// </summary>
		private static DBC_CharHairColorSet ConvertTo(System.Data.IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharHairColorSet::ConvertTo    Failed !!!"));
				}
			}

			return null;
		}
		
		/// <summary>
		/// Never returns null: a null reader gives an empty list, and the using block disposes the
		/// reader.
		/// </summary>
		private static System.Collections.Generic.List<DBC_CharHairColorSet> ConvertToList(System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_CharHairColorSet> loadList = new System.Collections.Generic.List<DBC_CharHairColorSet>();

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
		/// Each null integer column keeps 0, e.g. a null column 7 leaves ColorR at 0, and a null
		/// IsTestData stays false; null names become empty strings.
		/// </summary>
		private static DBC_CharHairColorSet Create(System.Data.IDataReader dataReader)
		{
			DBC_CharHairColorSet loadedData = new DBC_CharHairColorSet();
						
			if( !dataReader.IsDBNull(0) ) // HairColorID
			{
				loadedData.HairColorID = dataReader.GetInt32(0);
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
		/// Drops both caches and the handle and clears the flag, so the table is looked up afresh
		/// on the next request.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// With force false, an existing dictionary from any earlier lookup makes this return at
		/// once.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if( force == false && ms_CashedDic != null )
			{
				return;
			}
			// Disposing before registering lets the new bytes take the table name's place, and
			// Clear makes GetAll reload from them.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_CharHairColorSet ResisterDB Failed!!!");
			}
			// Releases the table once GetAll has copied its rows into the caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		

	}
}
