/*
 * Loads world rows from a SQLite table and keeps them in static caches shared by every caller.
 * Lookups go through GetData or the GetAll overloads, which fetch the table's database once via
 * InitDB and run a select built by RsSqliteUtil. ConvertToList and Create then turn the reader
 * into objects. Besides plain columns, each row carries three pipe-separated columns that Create
 * splits into arrays. Name and Desc pick a language column each time they are read. Clear and
 * LoadByEditor reset and refill the caches.
 */
namespace ZenteDex.GameData
{
	public class DBC_WorldData : DBC_Base
	{
		/// <summary>
		/// Create reads columns by position, so this order fixes the indexes 0 to 15 used there.
		/// </summary>
		public static string _ColumnNames = "WorldId,WorldType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,OpenDataId,OpenValue,AnimName,IsSaveLevel,IsShow,SortIndex";
		public static string _QuotedTableName = "WorldData";
		public static string _KeyName = "WorldId";

        public DBC_WorldData()
		{
		}

		public int WorldId { get; set; }
		/// <summary>
		/// A public field rather than a property; Create casts the stored integer directly to the
		/// enum type.
		/// </summary>
		public Type_WorldType WorldType;
		public string IconId { get; set; }
		public Type_AtlasType AtlasType;
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public string Desc_Kor { get; set; }
		public string Desc_Eng { get; set; }
		public string Desc_Jpn { get; set; }
		/// <summary>
		/// Empty by default, so a null column leaves a zero-length array instead of null.
		/// </summary>
		public int[] OpenDataIdArray = { };
		public int[] OpenValueArray = { };
		public string[] AnimNameArray = { };
		public bool IsSaveLevel { get; set; }
		public bool IsShow { get; set; }
		public int SortIndex { get; set; }

		/// <summary>
		/// Like Desc, this uses the English text for any language other than the three handled.
		/// </summary>
		public string Name
		{
			get
			{
				switch ( RsLanguage.CurrentLanguage )
				{
					case RsLanguage.eDefine._Kor :	return Name_Kor;
					case RsLanguage.eDefine._Eng :	return Name_Eng;
					case RsLanguage.eDefine._Jpn :	return Name_Jpn;
				}

				return this.Name_Eng;
			}
		}
		public string Desc
		{
			get
			{
				switch ( RsLanguage.CurrentLanguage )
				{
					case RsLanguage.eDefine._Kor :	return Desc_Kor;
					case RsLanguage.eDefine._Eng :	return Desc_Eng;
					case RsLanguage.eDefine._Jpn :	return Desc_Jpn;
				}

				return this.Desc_Eng;
			}
		}

		/// <summary>
		/// Shows only WorldId, WorldType and IconId; a null IconId prints as nothing.
		/// </summary>
		public override string ToString()
		{		
			string szInfo = "DBC_WorldData[";
			szInfo += "WorldId=";
			szInfo += WorldId.ToString();
			szInfo += ", ";
			szInfo += "WorldType=";
			szInfo += WorldType.ToString();
			szInfo += ", ";
			szInfo += "IconId=";
			if (this.IconId != null)
				szInfo += IconId;
			szInfo += "]";

			return szInfo;
		}
		
		/// <summary>
		/// Turns true after the first attempt even if GetDB returned null, so the database is not
		/// fetched again until Clear.
		/// </summary>
		private static bool	ms_InitDB = false;
		private static RsSqliteDB	ms_DB = null;
		
		protected static void InitDB()
		{
			if ( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if ( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log( "DBC_WorldData:InitDB Failed!!!" );
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key, or null on a failed lookup or when no row matched.
		/// Passing false for IsOutputLog silences only this method's message.
		/// </summary>
		public static DBC_WorldData GetData ( int key_WorldId, bool IsOutputLog = true )
		{
            System.Collections.Generic.List< DBC_WorldData > result = GetAll( key_WorldId );	
            if ( result != null && result.Count > 0 )
                return result[0];

			if ( IsOutputLog )
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_WorldData::GetData(WorldId={0})  Failed!!!", key_WorldId ) );

			return null;
		}

		private static System.Collections.Generic.List< DBC_WorldData >		ms_CashedList = null;
		private static System.Collections.Generic.Dictionary< int, System.Collections.Generic.List< DBC_WorldData > >	ms_CashedDic = null;

		/// <summary>
		/// A miss queries with a where clause such as "WorldId=3" and stores the list, even an
		/// empty one, so that key is answered from memory afterwards. If no database is available,
		/// nothing is stored, the failure is logged and null is returned.
		/// </summary>
		public static System.Collections.Generic.List< DBC_WorldData > GetAll( int key_WorldId )
		{
			if ( ms_CashedDic == null )
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List< DBC_WorldData > >();

			if ( ms_CashedDic.ContainsKey(key_WorldId) == false )
			{
				InitDB();
				if ( ms_DB != null )
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_WorldId) );
					System.Collections.Generic.List< DBC_WorldData > result = DBC_WorldData.ConvertToList( ms_DB.Execute(query) );	
					ms_CashedDic.Add( key_WorldId,  result );
					return result;
				}
			}
			else
			{
				return ms_CashedDic[key_WorldId];
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_WorldData::GetAll(WorldId={0})  Failed!!!", key_WorldId ) );
			return null; 
		}

		public static System.Collections.Generic.List< DBC_WorldData > GetAll( )
		{
			// The full load rebuilds the dictionary from all rows and drops earlier per-key
			// entries. Keys with no rows get no entry and will still be queried by GetAll(key).
			// Rows with the same WorldId share one list in read order.
			if ( ms_CashedList == null )
			{
				InitDB();
				if ( ms_DB != null )
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null );
					ms_CashedList = DBC_WorldData.ConvertToList( ms_DB.Execute(query) );	

					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List< DBC_WorldData > >();
					for ( int i = 0; i < ms_CashedList.Count; ++i )
					{
						DBC_WorldData dbcData = ms_CashedList[i];
						if ( dbcData == null )
							continue;

						if ( ms_CashedDic.ContainsKey(dbcData.WorldId) == false )
							ms_CashedDic.Add( dbcData.WorldId, new System.Collections.Generic.List< DBC_WorldData >() );

						ms_CashedDic[dbcData.WorldId].Add( dbcData );
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_WorldData::GetAll()" ) );
			return null; 
		}
		
		/// <summary>
		/// Takes at most the first row and disposes the reader; with no row it logs and returns
		/// null.
		/// </summary>
		private static DBC_WorldData ConvertTo( System.Data.IDataReader dataReader)
		{		
			if (dataReader == null)
				return null;
		
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);				
				}

				RsSqliteDBMgr.Instance.Log( string.Format("DBC_WorldData::ConvertTo    Failed !!!" ) );
				return null;
			}	
		}

		/// <summary>
		/// Gives an empty list for a null reader and never returns null; the reader is disposed
		/// after the last row.
		/// </summary>
		private static System.Collections.Generic.List< DBC_WorldData > ConvertToList( System.Data.IDataReader dataReader)
		{		
			System.Collections.Generic.List< DBC_WorldData > DBC_WorldDatasList = new System.Collections.Generic.List< DBC_WorldData >();

			if (dataReader == null)
				return DBC_WorldDatasList;
		
			using (dataReader)
			{
				while (dataReader.Read())
				{
					DBC_WorldDatasList.Add(Create(dataReader));
				}
			}	

			return DBC_WorldDatasList;
		}
		
		/// <summary>
		/// Null numeric, enum and bool columns keep their defaults (0, the enum's zero value,
		/// false), and null text becomes an empty string.
		/// </summary>
		private static DBC_WorldData Create(System.Data.IDataReader dataReader)
		{
			DBC_WorldData dbcData = new DBC_WorldData();
			if (dataReader.IsDBNull(0) == false)
			 	dbcData.WorldId = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1) == false)
				dbcData.WorldType = (Type_WorldType)dataReader.GetInt32(1);
			if (dataReader.IsDBNull(2))
				dbcData.IconId = string.Empty;
			else
				dbcData.IconId = dataReader.GetString(2);
			if (dataReader.IsDBNull(3) == false)
				dbcData.AtlasType = (Type_AtlasType)dataReader.GetInt32(3);
			if (dataReader.IsDBNull(4))
				dbcData.Name_Kor = string.Empty;
			else
				dbcData.Name_Kor = dataReader.GetString(4);
			if (dataReader.IsDBNull(5))
				dbcData.Name_Eng = string.Empty;
			else
				dbcData.Name_Eng = dataReader.GetString(5);
			if (dataReader.IsDBNull(6))
				dbcData.Name_Jpn = string.Empty;
			else
				dbcData.Name_Jpn = dataReader.GetString(6);
			if (dataReader.IsDBNull(7))
				dbcData.Desc_Kor = string.Empty;
			else
				dbcData.Desc_Kor = dataReader.GetString(7);
			if (dataReader.IsDBNull(8))
				dbcData.Desc_Eng = string.Empty;
			else
				dbcData.Desc_Eng = dataReader.GetString(8);
			if (dataReader.IsDBNull(9))
				dbcData.Desc_Jpn = string.Empty;
			else
				dbcData.Desc_Jpn = dataReader.GetString(9);
			// A text such as "3|7|12" splits into { 3, 7, 12 }. An empty string still splits into
			// one empty element, and int.Parse then throws a FormatException, as it does for any
			// non-numeric part. That exception leaves Create and ends the whole ConvertToList
			// call.
			string arrayString_OpenDataId = string.Empty;
			if (dataReader.IsDBNull(10))
			{
				arrayString_OpenDataId = string.Empty;
			}
			else	
			{
				arrayString_OpenDataId = dataReader.GetString(10);
				string[] arrayValue = arrayString_OpenDataId.Split('|');
			
				int size = arrayValue.Length;
				dbcData.OpenDataIdArray = new int[size];
				for (int i = 0; i < size; ++i)
				{
					dbcData.OpenDataIdArray[i] = int.Parse(arrayValue[i]);
				}
			}
			// Parsed the same way into its own array, so its length follows only this column;
			// "10|20" gives two entries.
			string arrayString_OpenValue = string.Empty;
			if (dataReader.IsDBNull(11))
			{
				arrayString_OpenValue = string.Empty;
			}
			else	
			{
				arrayString_OpenValue = dataReader.GetString(11);
				string[] arrayValue = arrayString_OpenValue.Split('|');
			
				int size = arrayValue.Length;
				dbcData.OpenValueArray = new int[size];
				for (int i = 0; i < size; ++i)
				{
					dbcData.OpenValueArray[i] = int.Parse(arrayValue[i]);
				}
			}
			// Split without conversion, so "idle|run" gives { "idle", "run" }. An empty string
			// gives a single empty name rather than an empty array.
			string arrayString_AnimName = string.Empty;
			if (dataReader.IsDBNull(12))
			{
				arrayString_AnimName = string.Empty;
			}
			else	
			{
				arrayString_AnimName = dataReader.GetString(12);
				string[] arrayValue = arrayString_AnimName.Split('|');
			
				int size = arrayValue.Length;
				dbcData.AnimNameArray = new string[size];
				for (int i = 0; i < size; ++i)
				{
					dbcData.AnimNameArray[i] = arrayValue[i];
				}
			}
			// A null flag column leaves false.
			if (dataReader.IsDBNull(13) == false)
				dbcData.IsSaveLevel = dataReader.GetBoolean(13);
			if (dataReader.IsDBNull(14) == false)
				dbcData.IsShow = dataReader.GetBoolean(14);
			if (dataReader.IsDBNull(15) == false)
			 	dbcData.SortIndex = dataReader.GetInt32(15);
			return dbcData;
		}
		
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Skipped when force is false and the dictionary already exists, even if only GetAll(key)
		/// created it. Otherwise the caches are cleared and the table's database disposed before
		/// the bytes are registered, and GetAll loads every row. DisposeDB runs again at the end on
		/// both the success and failure paths, and the rows remain cached in memory.
		/// </summary>
		public static void LoadByEditor( byte[] bytes, bool force = true )
		{
			if ( force == false && ms_CashedDic != null )
				return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
			if ( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
				GetAll();
			else
				RsSqliteDBMgr.Instance.Log( "DBC_WorldData ResisterDB Failed!!!" );

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

	}
}
