/*
 * Reads rows of the BookCollection SQLite table into DBC_BookCollection objects and keeps them in
 * two static caches: a list of every row, and a dictionary from BookCollectionId to the rows
 * carrying that id. The dictionary fills one key at a time through GetAll(int), or all at once
 * when GetAll() loads the whole table. Every query first calls InitDB to get the database handle
 * from RsSqliteDBMgr, and Create maps each reader row by column position. Clear drops both caches
 * and the handle, and LoadByEditor relies on that to reload the table from supplied bytes.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_BookCollection : DBC_Base
	{
		/// <summary>
		/// Create reads columns by ordinal in exactly this order, so reordering this list means
		/// changing Create's indices to match.
		/// </summary>
		public static string _ColumnNames = "BookCollectionId,BookId,ReqItemId,SortIndex,IsTestData,IsShow";
		public static string _QuotedTableName = "BookCollection";
		public static string _KeyName = "BookCollectionId";

		public DBC_BookCollection()
		{
		}
		
		public int BookCollectionId { get; set; }
		public int BookId { get; set; }
		public int ReqItemId { get; set; }
		public int SortIndex { get; set; }
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }

		public override string ToString()
		{
			string retval = "DBC_BookCollection[";
			retval += "BookCollectionId=";
			retval += BookCollectionId.ToString();
			retval += ", ";
			retval += "BookId=";
			retval += BookId.ToString();
			retval += ", ";
			retval += "ReqItemId=";
			retval += ReqItemId.ToString();
			retval += "]";
			return retval;
		}

		/// <summary>
		/// The flag is set even when GetDB returns null, so a failed open is not retried until
		/// Clear resets it; until then lookups log and return null.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                { RsSqliteDBMgr.Instance.Log("DBC_BookCollection:InitDB Failed!!!"); }
            }
        }

		static private List<DBC_BookCollection> ms_CashedList = null;
		static private Dictionary<int, List<DBC_BookCollection>> ms_CashedDic = null;

		/// <summary>
		/// Returns the first row cached for the id, or null when there is none; IsOutputLog only
		/// suppresses the failure log.
		/// </summary>
		public static DBC_BookCollection GetData(int key_BookCollectionId, bool IsOutputLog = true)
		{
			List<DBC_BookCollection> retList = GetAll(key_BookCollectionId);
			if( retList != null && retList.Count > 0) {	return retList[0]; }

			if( IsOutputLog ) {	RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookCollection::GetData(BookCollectionId={0})  Failed!!!", key_BookCollectionId)); }
			return null;
		}

		/// <summary>
		/// Whatever the query returns is cached, even an empty list, so an id with no rows is
		/// queried only once; when the handle is null nothing is cached.
		/// </summary>
		public static List<DBC_BookCollection> GetAll(int key_BookCollectionId)
		{
			if (ms_CashedDic == null) { ms_CashedDic = new Dictionary<int, List<DBC_BookCollection>>(); }
			if (!ms_CashedDic.ContainsKey(key_BookCollectionId))
			{
				InitDB();
				if (ms_DB != null)
				{
					// For id 12 the filter passed on is "BookCollectionId=12".
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_BookCollectionId));
					List<DBC_BookCollection> retval = ConvertToList(ms_DB.Execute(stmt));
					ms_CashedDic.Add(key_BookCollectionId, retval);
					return retval;
				}
			}
			else { return ms_CashedDic[key_BookCollectionId]; }

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookCollection::GetAll(BookCollectionId={0})  Failed!!!", key_BookCollectionId));
			return null;
		}


		public static List<DBC_BookCollection> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(stmt));

					// The rebuilt dictionary replaces any per-key entries cached earlier, so ids
					// missing from the table are absent again and GetAll(int) will query them
					// anew.
					ms_CashedDic = new Dictionary<int, List<DBC_BookCollection>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_BookCollection data = ms_CashedList[i];
						if (data != null)
						{
							if (!ms_CashedDic.ContainsKey(data.BookCollectionId)) { ms_CashedDic.Add(data.BookCollectionId, new List<DBC_BookCollection>()); }
							ms_CashedDic[data.BookCollectionId].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else { return ms_CashedList; }

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookCollection::GetAll()"));
			return null;
		}


		/// <summary>
		/// Only the first row is read; with no rows it logs and returns null, and the using block
		/// disposes the reader either way.
		/// </summary>
		private static DBC_BookCollection ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null) { return null; }
			using(dataReader) {
				if (dataReader.Read()) { return Create(dataReader); }
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookCollection::ConvertTo    Failed !!!"));
			}
			return null;
		}

		private static List<DBC_BookCollection> ConvertToList(IDataReader dataReader)
		{
			List<DBC_BookCollection> retval = new List<DBC_BookCollection>();
			if (dataReader == null) { return retval; }
			using(dataReader) {
				while (dataReader.Read()) { retval.Add(Create(dataReader)); }
			}
			return retval;
		}

		private static DBC_BookCollection Create(IDataReader dataReader)
		{
			DBC_BookCollection retval = new DBC_BookCollection();
			// A NULL column leaves the default 0 or false in place.
			if(!dataReader.IsDBNull(0)) { retval.BookCollectionId = dataReader.GetInt32(0);}
			if(!dataReader.IsDBNull(1)) { retval.BookId = dataReader.GetInt32(1);}
			if(!dataReader.IsDBNull(2)) { retval.ReqItemId = dataReader.GetInt32(2);}
			if(!dataReader.IsDBNull(3)) { retval.SortIndex = dataReader.GetInt32(3);}
			if(!dataReader.IsDBNull(4)) { retval.IsTestData = dataReader.GetBoolean(4);}
			if(!dataReader.IsDBNull(5)) { retval.IsShow = dataReader.GetBoolean(5);}
			return retval;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// Any earlier lookup creates the dictionary, so a non-forced call skips reloading
			// after even one GetData.
			if (!force && ms_CashedDic != null) { return; }

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// GetAll pulls the full table into both caches before the handle is disposed below, so
			// ids present in the table are then served from memory.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) { GetAll(); }
			else { RsSqliteDBMgr.Instance.Log("DBC_BookCollection ResisterDB Failed!!!"); }
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

	}
}
