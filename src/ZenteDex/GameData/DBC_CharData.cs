/*
 * Loads character rows from the "CharData" SQLite table into DBC_CharData objects and keeps them
 * in static caches that every caller shares. Keyed lookups go through GetData or GetAll(int),
 * which check the per-key dictionary first. Only on a miss do they open the table through InitDB,
 * build a SELECT and turn each reader row into an object via ConvertToList and Create. GetAll()
 * loads the whole table once and rebuilds the dictionary from it, so later keyed lookups stay in
 * memory. Clear drops the caches and the table handle, and LoadByEditor resets everything,
 * registers a table from raw bytes and fills the caches before releasing the table again.
 */
namespace ZenteDex.GameData
{
	public class DBC_CharData : DBC_Base
    {
		public DBC_CharData() { }

		public int CharId { get; set; }
		public string ENUMName { get; set; }
		public string ResName { get; set; }
		public string BodyTypeName_Kor { get; set; }
		public string BodyTypeName_Eng { get; set; }
		public string BodyTypeName_Jpn { get; set; }
		public int DefaultHairSkinPartId { get; set; }
		public int DefaultHairColorPartId { get; set; }
		public int DefaultBodyColorPartId { get; set; }
		public int DefaultFaceSkinPartId { get; set; }
		public int DefaultEyeColorPartId { get; set; }
		public int DefaultClothSkinPartId { get; set; }
		public int CharGender { get; set; }
		public int SortIndex { get; set; }
		public bool IsTestData { get; set; }


        /// <summary>
        /// Picks the body type name for RsLanguage.CurrentLanguage; any language other than the
        /// three handled cases falls through to the English text.
        /// </summary>
        public string BodyTypeName
        {
            get
            {
                
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                    {
                        return BodyTypeName_Kor;
                    }
                    case RsLanguage.eDefine._Eng:
                    {
                        return BodyTypeName_Eng;
                    }
                    case RsLanguage.eDefine._Jpn:
                    {
                        return BodyTypeName_Jpn;
                    }
                }
                
                
                return BodyTypeName_Eng; 
            } 
        }
		
		
		
		
		
		
		/// <summary>
		/// Shows only CharId, ENUMName and ResName; a null name leaves nothing after its "=", e.g.
		/// "DBC_CharData[CharId=3, ENUMName=, ResName=]".
		/// </summary>
		public override string ToString()
		{
			string strOut = "DBC_CharData[";
			
			strOut += "CharId=";
			strOut += CharId.ToString();
			strOut += ", ";

			strOut += "ENUMName=";
			if( ENUMName != null)
			{
				strOut += ENUMName;
			}
			strOut += ", ";

			strOut += "ResName=";
			if( ResName != null)
			{
				strOut += ResName;
			}
			
			
			strOut += "]";
			
			return strOut;
		}

		/// <summary>
		/// ms_InitDB records that the table lookup was tried, not that it worked, so a null ms_DB
		/// is kept until Clear resets both.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;

		/// <summary>
		/// The order of names here fixes the reader ordinals used in Create, so reordering or
		/// inserting a column here needs the same change there.
		/// </summary>
		public static string _ColumnNames = "CharId,ENUMName,ResName,BodyTypeName_Kor,BodyTypeName_Eng,BodyTypeName_Jpn,DefaultHairSkinPartId,DefaultHairColorPartId,DefaultBodyColorPartId,DefaultFaceSkinPartId,DefaultEyeColorPartId,DefaultClothSkinPartId,CharGender,SortIndex,IsTestData";
		public static string _QuotedTableName = "CharData";
		public static string _KeyName = "CharId";
		
		/// <summary>
		/// Looks the table up only once; after a failed lookup the flag is still set, so later
		/// calls skip the lookup and ms_DB stays null.
		/// </summary>
		protected static void InitDB()
		{
			if( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log("DBC_CharData:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// ms_CashedList holds the whole table once GetAll() has run; ms_CashedDic maps each CharId
		/// to every row with that id and also keeps single-key query results.
		/// </summary>
		private static System.Collections.Generic.List<DBC_CharData> ms_CashedList = null;
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharData>> ms_CashedDic = null;
		/// <summary>
		/// Returns the first row of the keyed list, so with duplicate CharId rows only the first
		/// one read comes back; IsOutputLog silences only this method's log, not the one in
		/// GetAll(int).
		/// </summary>
		public static DBC_CharData GetData(int key_CharId, bool IsOutputLog = true)
		{		
			System.Collections.Generic.List<DBC_CharData> result = GetAll(key_CharId);
			if( result != null && result.Count > 0 )
			{
				return result[0];
			}
			
			if( IsOutputLog ) 
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharData::GetData(CharId={0})  Failed!!!", key_CharId));
			return null;
		}
		
		public static System.Collections.Generic.List<DBC_CharData> GetAll(int key_CharId)
		{			
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharData>>();
			}
			
			// A miss queries the table and caches the result even when it is empty, so an unknown
			// id such as 99 is stored as an empty list and not queried again until Clear.
			if( ms_CashedDic.ContainsKey(key_CharId) == false ) 
			{
				InitDB();
				if( ms_DB != null )
				{
					// The integer key is appended to the condition, e.g. key 7 gives "CharId=7".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName + "="+key_CharId);
					System.Collections.Generic.List<DBC_CharData> loadList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_CharId, loadList);
					return loadList;
				}
			}
			else
			{
				return ms_CashedDic[key_CharId];
			}
			
			// Reached only when the table handle is null; nothing is cached, so the next call with
			// this key goes through InitDB again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharData::GetAll(CharId={0})  Failed!!!", key_CharId));
			return null;
		}

		public static System.Collections.Generic.List<DBC_CharData> GetAll()
		{

			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// A fresh dictionary replaces any entries that earlier single-key queries
					// stored, grouping rows by CharId in read order.
					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_CharData>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_CharData data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.CharId) == false)
							{
								ms_CashedDic.Add(data.CharId, new System.Collections.Generic.List<DBC_CharData>());
							}
							ms_CashedDic[data.CharId].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharData::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads at most one row and disposes the reader; an empty result logs and returns null.
		/// </summary>
		private static DBC_CharData ConvertTo(System.Data.IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharData::ConvertTo    Failed !!!"));
				}
			}

			return null;
		}
		
		/// <summary>
		/// A null reader yields an empty list rather than null; the using block disposes the reader
		/// after the last row.
		/// </summary>
		private static System.Collections.Generic.List<DBC_CharData> ConvertToList(System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_CharData> loadList = new System.Collections.Generic.List<DBC_CharData>();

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
		/// A null integer or bool column leaves the property at 0 or false, e.g. a null column 12
		/// leaves CharGender at 0; null text columns become empty strings instead of null.
		/// </summary>
		private static DBC_CharData Create(System.Data.IDataReader dataReader)
		{
			DBC_CharData loadedData = new DBC_CharData();
						
			if( !dataReader.IsDBNull(0) ) // CharId
			{
				loadedData.CharId = dataReader.GetInt32(0);
			}
			if( dataReader.IsDBNull(1) ) // ENUMName
			{
				loadedData.ENUMName = string.Empty;
			}
			else
			{
				loadedData.ENUMName = dataReader.GetString(1);
			}
			if( dataReader.IsDBNull(2) ) // ResName
			{
				loadedData.ResName = string.Empty;
			}
			else
			{
				loadedData.ResName = dataReader.GetString(2);
			}

			if (dataReader.IsDBNull(3))     // BodyTypeName_Kor
			{
				loadedData.BodyTypeName_Kor = string.Empty;
			}
			else
			{
				loadedData.BodyTypeName_Kor = dataReader.GetString(3);
			}

			if (dataReader.IsDBNull(4))     // BodyTypeName_Eng
			{
				loadedData.BodyTypeName_Eng = string.Empty;
			}
			else
			{
				loadedData.BodyTypeName_Eng = dataReader.GetString(4);
			}

			if (dataReader.IsDBNull(5))     // BodyTypeName_Jpn
			{
				loadedData.BodyTypeName_Jpn = string.Empty;
			}
			else
			{
				loadedData.BodyTypeName_Jpn = dataReader.GetString(5);
			}

			if( !dataReader.IsDBNull(6) ) // DefaultHairSkinPartId
			{
				loadedData.DefaultHairSkinPartId = dataReader.GetInt32(6);
			}
			if( !dataReader.IsDBNull(7) ) // DefaultHairColorPartId
			{
				loadedData.DefaultHairColorPartId = dataReader.GetInt32(7);
			}
			if( !dataReader.IsDBNull(8) ) // DefaultBodyColorPartId
			{
				loadedData.DefaultBodyColorPartId = dataReader.GetInt32(8);
			}
			if( !dataReader.IsDBNull(9) ) // DefaultFaceSkinPartId
			{
				loadedData.DefaultFaceSkinPartId = dataReader.GetInt32(9);
			}
			if( !dataReader.IsDBNull(10) ) // DefaultEyeColorPartId
			{
				loadedData.DefaultEyeColorPartId = dataReader.GetInt32(10);
			}
			if( !dataReader.IsDBNull(11) ) // DefaultClothSkinPartId
			{
				loadedData.DefaultClothSkinPartId = dataReader.GetInt32(11);
			}
			if( !dataReader.IsDBNull(12) ) // CharGender
			{
				loadedData.CharGender = dataReader.GetInt32(12);
			}
			if( !dataReader.IsDBNull(13) ) // SortIndex
			{
				loadedData.SortIndex = dataReader.GetInt32(13);
			}
			if( !dataReader.IsDBNull(14) ) // IsTestData
			{
				loadedData.IsTestData = dataReader.GetBoolean(14);
			}
			
			return loadedData;
		}
		
		/// <summary>
		/// Resets the caches and the table handle together, so the next lookup reopens the table
		/// through InitDB.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// With force false, the reload is skipped whenever the dictionary exists, which includes
		/// after any GetAll(int) call, even one that failed.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if( force == false && ms_CashedDic != null )
			{
				return;
			}
			// Clearing first makes GetAll below read the newly registered bytes instead of
			// returning the old cached list.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_CharData ResisterDB Failed!!!");
			}
			// Rows that GetAll read before this release stay available from the caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		

	}
}
