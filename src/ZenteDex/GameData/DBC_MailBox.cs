/*
 * Loads mailbox entries from the "MailBox" SQLite table on demand and caches them statically,
 * keyed by the Value column. The lookup, caching, Clear and LoadByEditor flow works the same way
 * as in DBC_LuckyBoxInfo: InitDB opens the database once, GetAll(int) caches per-key query
 * results, GetAll() loads every row and rebuilds the key dictionary, and Create maps columns by
 * position.
 */
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


namespace ZenteDex.GameData
{
	public class DBC_MailBox : DBC_Base
	{
		public DBC_MailBox(){}

		public int Value { get; set; }
		public string Desc { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public bool IsExpire { get; set; }
		public int ExpireTime { get; set; }
		public int NpcId { get; set; }
		public bool IsTestData { get; set; }
		/// <summary>
		/// Returns the name for RsLanguage.CurrentLanguage, falling back to Name_Eng for any other
		/// language.
		/// </summary>
		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor : return Name_Kor;
					case RsLanguage.eDefine._Eng : return Name_Eng;
					case RsLanguage.eDefine._Jpn : return Name_Jpn;
				}
				return Name_Eng;
			}
		}

		/// <summary>
		/// Prints only Value, Desc and Name_Kor, and a null text field prints as nothing.
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_MailBox[";
			result += "Value=";
			result += Value.ToString();
			result += ", ";
			result += "Desc=";
			if (Desc != null)
			{
				result += Desc;
			}
			result += ", ";
			result += "Name_Kor=";
			if (Name_Kor != null)
			{
				result += Name_Kor;
			}
			result += "]";
			return result;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		//!@ Get Data
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_MailBox> ms_CashedList;
		private static Dictionary<int, List<DBC_MailBox>> ms_CashedDic;
		/// <summary>
		/// After one failed attempt, ms_DB stays null until Clear resets ms_InitDB.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_MailBox:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row whose Value matches, or null when the lookup fails or is empty.
		/// </summary>
		public static DBC_MailBox GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_MailBox> listResult = GetAll(key_Value);
			if (listResult != null && listResult.Count > 0)
			{
				return listResult[0];
			}
			
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}
		/// <summary>
		/// Queries with the condition "Value=&lt;key&gt;", for example "Value=3". It caches the
		/// result even when empty, but returns null without caching when no database is available.
		/// </summary>
		public static List<DBC_MailBox> GetAll(int key_Value)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_MailBox>>();
			}
			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_MailBox> listResult = ConvertToList(ms_DB.Execute(statement));
					ms_CashedDic.Add(key_Value, listResult);
					return listResult;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		/// <summary>
		/// On the first successful call it loads every row, then regroups the rows by Value,
		/// replacing entries that GetAll(int) cached earlier.
		/// </summary>
		public static List<DBC_MailBox> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(statement));
					ms_CashedDic = new Dictionary<int, List<DBC_MailBox>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_MailBox pData = ms_CashedList[i];
						if (pData != null)
						{
							if (ms_CashedDic.ContainsKey(pData.Value) == false)
							{
								ms_CashedDic.Add(pData.Value, new List<DBC_MailBox>());
							}
							ms_CashedDic[pData.Value].Add(pData);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::GetAll()"));
			return null;
		}

		private static DBC_MailBox ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}

			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::ConvertTo    Failed !!!"));
				}
			}

			return null;
		}
		private static List<DBC_MailBox> ConvertToList(IDataReader dataReader)
		{
			List<DBC_MailBox> listResult = new List<DBC_MailBox>();
			if (dataReader == null)
			{
				return listResult;
			}

			using (dataReader)
			{
				while (dataReader.Read())
				{
					listResult.Add(Create(dataReader));
				}
			}

			return listResult;
		}

		/// <summary>
		/// Column indexes follow _ColumnNames. A NULL bool or int stays false or 0, and a NULL text
		/// column becomes string.Empty.
		/// </summary>
		private static DBC_MailBox Create(IDataReader dataReader)
		{
			DBC_MailBox pMemberInfo = new DBC_MailBox();

			if (!dataReader.IsDBNull(0))
				pMemberInfo.Value = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1))
				pMemberInfo.Desc = string.Empty;
			else
				pMemberInfo.Desc = dataReader.GetString(1);
			if (dataReader.IsDBNull(2))
				pMemberInfo.Name_Kor = string.Empty;
			else
				pMemberInfo.Name_Kor = dataReader.GetString(2);
			if (dataReader.IsDBNull(3))
				pMemberInfo.Name_Eng = string.Empty;
			else
				pMemberInfo.Name_Eng = dataReader.GetString(3);
			if (dataReader.IsDBNull(4))
				pMemberInfo.Name_Jpn = string.Empty;
			else
				pMemberInfo.Name_Jpn = dataReader.GetString(4);
			if (!dataReader.IsDBNull(5))
				pMemberInfo.IsExpire = dataReader.GetBoolean(5);
			if (!dataReader.IsDBNull(6))
				pMemberInfo.ExpireTime = dataReader.GetInt32(6);
			if (!dataReader.IsDBNull(7))
				pMemberInfo.NpcId = dataReader.GetInt32(7);
			if (!dataReader.IsDBNull(8))
				pMemberInfo.IsTestData = dataReader.GetBoolean(8);

			return pMemberInfo;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Unless force is false and a dictionary exists, it swaps in the byte image, loads every
		/// row into the caches, and then disposes the database.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null)
			{
				return;
			}

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_MailBox ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		/// <summary>
		/// The position of each name here is the index Create reads for that field.
		/// </summary>
		public static string _ColumnNames = "Value,Desc,Name_Kor,Name_Eng,Name_Jpn,IsExpire,ExpireTime,NpcId,IsTestData";
		public static string _QuotedTableName = "MailBox";
		public static string _KeyName = "Value";
	}
}
