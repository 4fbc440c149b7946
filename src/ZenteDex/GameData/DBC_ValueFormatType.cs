/*
 * Loads rows of a SQLite table of per-value format strings in three languages and caches them in
 * static memory. Callers read rows through GetData or either GetAll overload. InitDB fetches the
 * table's database once from RsSqliteDBMgr, and ConvertToList and Create turn each query reader
 * into objects. Rows are kept both as one full list and as a dictionary from Value to its rows.
 * Clear drops all of this shared state, and LoadByEditor registers a byte image of the table and
 * fills the caches.
 */
namespace ZenteDex.GameData
{
	public class DBC_ValueFormatType : DBC_Base
	{
		/// <summary>
		/// Create reads fields by position 0 to 3, not by name, so this column order must match
		/// those indexes.
		/// </summary>
		public static string _ColumnNames = "Value,ValueFormat_Kor,ValueFormat_Eng,ValueFormat_Jpn";
		public static string _QuotedTableName = "ValueFormatType";
		public static string _KeyName = "Value";

        public DBC_ValueFormatType()
		{
		}

		public int Value { get; set; }
		public string ValueFormat_Kor { get; set; }
		public string ValueFormat_Eng { get; set; }
		public string ValueFormat_Jpn { get; set; }

		/// <summary>
		/// Any language other than the three handled falls back to the English column.
		/// </summary>
		public string ValueFormat
		{
			get
			{
				switch ( RsLanguage.CurrentLanguage )
				{
					case RsLanguage.eDefine._Kor :	return ValueFormat_Kor;
					case RsLanguage.eDefine._Eng :	return ValueFormat_Eng;
					case RsLanguage.eDefine._Jpn :	return ValueFormat_Jpn;
				}

				return this.ValueFormat_Eng;
			}
		}

		/// <summary>
		/// A null format string is written as nothing after its equals sign.
		/// </summary>
		public override string ToString()
		{		
			string szInfo = "DBC_ValueFormatType[";
			szInfo += "Value=";
			szInfo += Value.ToString();
			szInfo += ", ";
			szInfo += "ValueFormat_Kor=";
			if (this.ValueFormat_Kor != null)
				szInfo += ValueFormat_Kor;
			szInfo += ", ";
			szInfo += "ValueFormat_Eng=";
			if (this.ValueFormat_Eng != null)
				szInfo += ValueFormat_Eng;
			szInfo += "]";

			return szInfo;
		}
		
		/// <summary>
		/// Set true after the first attempt even when GetDB returns null, so a missing database is
		/// not requested again until Clear resets it.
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
					RsSqliteDBMgr.Instance.Log( "DBC_ValueFormatType:InitDB Failed!!!" );
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key in read order, or null when the lookup failed or
		/// matched nothing. IsOutputLog false silences only this method's message, not the one
		/// GetAll may write.
		/// </summary>
		public static DBC_ValueFormatType GetData ( int key_Value, bool IsOutputLog = true )
		{
            System.Collections.Generic.List< DBC_ValueFormatType > result = GetAll( key_Value );	
            if ( result != null && result.Count > 0 )
                return result[0];

			if ( IsOutputLog )
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ValueFormatType::GetData(Value={0})  Failed!!!", key_Value ) );

			return null;
		}

		private static System.Collections.Generic.List< DBC_ValueFormatType >		ms_CashedList = null;
		private static System.Collections.Generic.Dictionary< int, System.Collections.Generic.List< DBC_ValueFormatType > >	ms_CashedDic = null;

		public static System.Collections.Generic.List< DBC_ValueFormatType > GetAll( int key_Value )
		{
			if ( ms_CashedDic == null )
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List< DBC_ValueFormatType > >();

			// On a cache miss for key 5, the where clause built below is "Value=5". The resulting
			// list is stored even when empty, so that key is not queried again. With no database,
			// nothing is stored, the failure is logged and null is returned, and the next call for
			// the key takes this path again.
			if ( ms_CashedDic.ContainsKey(key_Value) == false )
			{
				InitDB();
				if ( ms_DB != null )
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value) );
					System.Collections.Generic.List< DBC_ValueFormatType > result = DBC_ValueFormatType.ConvertToList( ms_DB.Execute(query) );	
					ms_CashedDic.Add( key_Value,  result );
					return result;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ValueFormatType::GetAll(Value={0})  Failed!!!", key_Value ) );
			return null; 
		}

		public static System.Collections.Generic.List< DBC_ValueFormatType > GetAll( )
		{
			// The first full load rebuilds the dictionary from every row and replaces any per-key
			// entries. After it, a key absent from the table has no entry, so a later GetAll(key)
			// still queries the database for it.
			if ( ms_CashedList == null )
			{
				InitDB();
				if ( ms_DB != null )
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null );
					ms_CashedList = DBC_ValueFormatType.ConvertToList( ms_DB.Execute(query) );	

					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List< DBC_ValueFormatType > >();
					for ( int i = 0; i < ms_CashedList.Count; ++i )
					{
						DBC_ValueFormatType dbcData = ms_CashedList[i];
						if ( dbcData == null )
							continue;

						if ( ms_CashedDic.ContainsKey(dbcData.Value) == false )
							ms_CashedDic.Add( dbcData.Value, new System.Collections.Generic.List< DBC_ValueFormatType >() );

						ms_CashedDic[dbcData.Value].Add( dbcData );
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ValueFormatType::GetAll()" ) );
			return null; 
		}
		
		/// <summary>
		/// Reads at most one row and disposes the reader in both cases.
		/// </summary>
		private static DBC_ValueFormatType ConvertTo( System.Data.IDataReader dataReader)
		{		
			if (dataReader == null)
				return null;
		
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);				
				}

				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ValueFormatType::ConvertTo    Failed !!!" ) );
				return null;
			}	
		}

		/// <summary>
		/// Never returns null: a null reader gives an empty list, and the using block disposes the
		/// reader once all rows are read.
		/// </summary>
		private static System.Collections.Generic.List< DBC_ValueFormatType > ConvertToList( System.Data.IDataReader dataReader)
		{		
			System.Collections.Generic.List< DBC_ValueFormatType > DBC_ValueFormatTypesList = new System.Collections.Generic.List< DBC_ValueFormatType >();

			if (dataReader == null)
				return DBC_ValueFormatTypesList;
		
			using (dataReader)
			{
				while (dataReader.Read())
				{
					DBC_ValueFormatTypesList.Add(Create(dataReader));
				}
			}	

			return DBC_ValueFormatTypesList;
		}
		
		/// <summary>
		/// A null Value stays 0, while null text columns become empty strings rather than null.
		/// </summary>
		private static DBC_ValueFormatType Create(System.Data.IDataReader dataReader)
		{
			DBC_ValueFormatType dbcData = new DBC_ValueFormatType();
			if (dataReader.IsDBNull(0) == false)
			 	dbcData.Value = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1))
				dbcData.ValueFormat_Kor = string.Empty;
			else
				dbcData.ValueFormat_Kor = dataReader.GetString(1);
			if (dataReader.IsDBNull(2))
				dbcData.ValueFormat_Eng = string.Empty;
			else
				dbcData.ValueFormat_Eng = dataReader.GetString(2);
			if (dataReader.IsDBNull(3))
				dbcData.ValueFormat_Jpn = string.Empty;
			else
				dbcData.ValueFormat_Jpn = dataReader.GetString(3);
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
		/// With force false, the load is skipped whenever the dictionary exists, including when
		/// only GetAll(key) created it. Otherwise the caches are cleared, the table's database is
		/// disposed, the bytes are registered under the table name and GetAll fills both caches.
		/// The final DisposeDB runs whether or not registration succeeded, and the loaded rows stay
		/// cached.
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
				RsSqliteDBMgr.Instance.Log( "DBC_ValueFormatType ResisterDB Failed!!!" );

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

	}
}
