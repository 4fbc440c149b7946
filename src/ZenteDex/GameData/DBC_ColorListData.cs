/*
 * Maps the ColorListData table to DBC_ColorListData objects: a base colour as four integer
 * channels, localized names, and four parallel lists of custom colour channels. Each list is
 * stored in the database as pipe-separated text and parsed into an int array by Create. Rows are
 * looked up by ColorId through a per-id dictionary cache or read all at once into a list cache.
 * Both caches are filled from a database handle that InitDB fetches once. Clear resets that state,
 * and LoadByEditor reloads it from raw bytes.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using UnityEngine;


namespace ZenteDex.GameData
{
public class DBC_ColorListData : DBC_Base
{
	/// <summary>
	/// These positions are the ordinals Create reads: IsTestData is 2, the base channels 6 to 9 and
	/// the four custom lists 11 to 14. A change here must be matched in Create.
	/// </summary>
	public static string _ColumnNames = "ColorId,Name_Kor,IsTestData,Name_Eng,Name_Jpn,CustomColorId,ColorR,ColorG,ColorB,ColorA,CustomColorsCnt,CustomColorsRList,CustomColorsGList,CustomColorsBList,CustomColorsAList";
	public static string _QuotedTableName = "ColorListData";
	public static string _KeyName = "ColorId";
	// member variables
 	public int ColorId { get; set; }
 	public string Name_Kor { get; set; }
 	public bool IsTestData { get; set; }
 	public string Name_Eng { get; set; }
 	public string Name_Jpn { get; set; }
	/// <summary>
	/// Falls back to Name_Eng for any language beyond the three listed.
	/// </summary>
	public string Name {
		get {
			switch(RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return Name_Kor;
				case RsLanguage.eDefine._Eng:
					return Name_Eng;
				case RsLanguage.eDefine._Jpn:
					return Name_Jpn;
			}
			return Name_Eng;
		}
	}
 	public int CustomColorId { get; set; }
 	public int ColorR { get; set; }
 	public int ColorG { get; set; }
 	public int ColorB { get; set; }
 	public int ColorA { get; set; }
 	public int CustomColorsCnt { get; set; }
 	/// <summary>
 	/// Starts empty so a NULL list column leaves a zero-length array, never null.
 	/// </summary>
 	public int[] CustomColorsRListArray = new int[0] { };
 	public int[] CustomColorsGListArray = new int[0] { };
 	public int[] CustomColorsBListArray = new int[0] { };
 	public int[] CustomColorsAListArray = new int[0] { };
	
	
	#region [    Override Function     ]
	/// <summary>
	/// Prints ColorId, Name_Kor and IsTestData only. A null Name_Kor is left blank.
	/// </summary>
	public override string ToString() {
		string result = "DBC_ColorListData[";
		result += "ColorId=";
		result += ColorId.ToString();
		result += ", ";
		result += "Name_Kor=";
		if(Name_Kor != null) {
			result += Name_Kor;
		}
		result += ", ";
		result += "IsTestData=";
		result += IsTestData.ToString();
		result += "]";
		
		return result;
	}
	#endregion [    Override Function     ]
	
	#region [   DB Funciton   ] 
	private static bool ms_InitDB = false;
	private static RsSqliteDB ms_DB = null;
	protected static void InitDB() {
		if(!ms_InitDB) {
			ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
			// Set before the null check, so a failed lookup stays failed until Clear.
			ms_InitDB = true;
			if(ms_DB == null) {
			RsSqliteDBMgr.Instance.Log("DBC_ColorListData:InitDB Failed!!!");
			}
		}
	}
	
	//	ColorId = integer is primary key or unique with value not -1
    public static DBC_ColorListData GetData(int key_ColorId, bool IsOutputLog = true) {		
		// Returns the first row for the id, or null when the list is empty or could not be read.
		List<DBC_ColorListData> resDataList = GetAll(key_ColorId);
		if(resDataList != null && resDataList.Count > 0) {
			return resDataList[0];
		}

		if(IsOutputLog) {
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::GetData(ColorId={0})  Failed!!!", key_ColorId));
		}
        return null;
    }
	//	ColorId = integer is primary key or unique with value not -1
    public static List<DBC_ColorListData> GetAll(int key_ColorId) {
		if(ms_CashedDic == null) {
			ms_CashedDic = new Dictionary<int, List<DBC_ColorListData>>();
		}
		if(!ms_CashedDic.ContainsKey(key_ColorId)) {
			InitDB();
			if(ms_DB != null) {
				// Formats the filter as name and value, e.g. key 12 gives ColorId=12.
				string sqlCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ColorId));
				List<DBC_ColorListData> newDataList = ConvertToList(ms_DB.Execute(sqlCommand));
				// Empty results are cached too, so repeat lookups of a missing id do not query
				// again.
				ms_CashedDic.Add(key_ColorId, newDataList);
				return newDataList;
			}
		}
		else return ms_CashedDic[key_ColorId];

		// Reached when the id is uncached and no database handle exists. Nothing is added to the
		// cache.
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::GetAll(ColorId={0})  Failed!!!", key_ColorId));
        return null;
    }
	
	//	Get All Data
    public static List<DBC_ColorListData> GetAll() {
		if(ms_CashedList == null) {
			InitDB();
			if(ms_DB != null) {
				string sqlCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName);
				ms_CashedList = ConvertToList(ms_DB.Execute(sqlCommand));

				// The dictionary is rebuilt from the full list, so earlier per-id entries are
				// discarded and ids that appear twice share one list in reader order.
				ms_CashedDic = new Dictionary<int, List<DBC_ColorListData>>();
				for(int i=0; i<ms_CashedList.Count; i++) {
					DBC_ColorListData oneData = ms_CashedList[i];
					if(oneData != null) {
						if(!ms_CashedDic.ContainsKey(oneData.ColorId)) {
							ms_CashedDic.Add(oneData.ColorId, new List<DBC_ColorListData>());
						}
						ms_CashedDic[oneData.ColorId].Add(oneData);
					}
				}

				return ms_CashedList;
			}
		}
		else return ms_CashedList;
		
		// ms_CashedList stays null on this path.
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::GetAll()"));
        return null;
    }
	
	//	convert from DataReader to DBC_ColorListData
	private static DBC_ColorListData ConvertTo(IDataReader dataReader) {
        if(dataReader == null) {
        	return null;			
		}

		using (dataReader) {
			// Converts only the first row. The using block disposes the reader whether or not a
			// row exists.
			if(dataReader.Read()) {
				return Create(dataReader);
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::ConvertTo    Failed !!!"));
			return null;
		}
	}

	//	convert from DataReader to DBC_ColorListData
	private static List<DBC_ColorListData> ConvertToList(IDataReader dataReader) {
		List<DBC_ColorListData> list = new List<DBC_ColorListData>();
		// A null reader gives an empty list, which the keyed GetAll still caches.
		if(dataReader == null) {
        	return list;			
		}
		
		using (dataReader) {
			while(dataReader.Read()) {
				list.Add( Create(dataReader) );
			}
		}
		
		return list;
	}

    private static DBC_ColorListData Create(IDataReader dataReader) {
        DBC_ColorListData _color_list_data = new DBC_ColorListData ();
        // NULL integer and bool columns keep 0 or false, and NULL names become string.Empty.
        if(!dataReader.IsDBNull(0)) {
            _color_list_data.ColorId = dataReader.GetInt32(0);
        }
        if(dataReader.IsDBNull(1)) {
            _color_list_data.Name_Kor = string.Empty;
        }
        else {
            _color_list_data.Name_Kor = dataReader.GetString(1);
        }
        if(!dataReader.IsDBNull(2)) {
            _color_list_data.IsTestData = dataReader.GetBoolean(2);
        }
        if(dataReader.IsDBNull(3)) {
            _color_list_data.Name_Eng = string.Empty;
        }
        else {
            _color_list_data.Name_Eng = dataReader.GetString(3);
        }
        if(dataReader.IsDBNull(4)) {
            _color_list_data.Name_Jpn = string.Empty;
        }
        else {
            _color_list_data.Name_Jpn = dataReader.GetString(4);
        }
        if(!dataReader.IsDBNull(5)) {
            _color_list_data.CustomColorId = dataReader.GetInt32(5);
        }
        if(!dataReader.IsDBNull(6)) {
            _color_list_data.ColorR = dataReader.GetInt32(6);
        }
        if(!dataReader.IsDBNull(7)) {
            _color_list_data.ColorG = dataReader.GetInt32(7);
        }
        if(!dataReader.IsDBNull(8)) {
            _color_list_data.ColorB = dataReader.GetInt32(8);
        }
        if(!dataReader.IsDBNull(9)) {
            _color_list_data.ColorA = dataReader.GetInt32(9);
        }
        if(!dataReader.IsDBNull(10)) {
            // Read as stored. Create sizes the channel arrays by the number of pipe-separated
            // parts, not by this count.
            _color_list_data.CustomColorsCnt = dataReader.GetInt32(10);
        }
        string strCustomColorsRList = string.Empty;
        if(dataReader.IsDBNull(11)) {
            strCustomColorsRList = string.Empty;
        }
        else {
            strCustomColorsRList = dataReader.GetString(11);
            // Split on the pipe character, so "255|128|0" gives parts "255", "128" and "0", and
            // the array becomes [255, 128, 0].
            string[] CustomColorsRListList = strCustomColorsRList.Split('|');
            int len = CustomColorsRListList.Length;
            _color_list_data.CustomColorsRListArray = new int[len];
            for(int cti=0; cti<len; cti++) {
                // int.Parse throws on any part that is not an integer. The exception leaves Create
                // and ConvertToList, and the using block there still disposes the reader.
                _color_list_data.CustomColorsRListArray[cti] = int.Parse(CustomColorsRListList[cti]);
            }
        }
        string strCustomColorsGList = string.Empty;
        if(dataReader.IsDBNull(12)) {
            strCustomColorsGList = string.Empty;
        }
        else {
            strCustomColorsGList = dataReader.GetString(12);
            // The green list follows the same rules as the red one: one array slot per
            // pipe-separated part, parsed with int.Parse.
            string[] CustomColorsGListList = strCustomColorsGList.Split('|');
            int len = CustomColorsGListList.Length;
            _color_list_data.CustomColorsGListArray = new int[len];
            for(int cti=0; cti<len; cti++) {
                _color_list_data.CustomColorsGListArray[cti] = int.Parse(CustomColorsGListList[cti]);
            }
        }
        string strCustomColorsBList = string.Empty;
        if(dataReader.IsDBNull(13)) {
            strCustomColorsBList = string.Empty;
        }
        else {
            strCustomColorsBList = dataReader.GetString(13);
            // The blue list is parsed the same way. The four arrays are built independently, so
            // their lengths match only if the stored lists do.
            string[] CustomColorsBListList = strCustomColorsBList.Split('|');
            int len = CustomColorsBListList.Length;
            _color_list_data.CustomColorsBListArray = new int[len];
            for(int cti=0; cti<len; cti++) {
                _color_list_data.CustomColorsBListArray[cti] = int.Parse(CustomColorsBListList[cti]);
            }
        }
        string strCustomColorsAList = string.Empty;
        if(dataReader.IsDBNull(14)) {
            strCustomColorsAList = string.Empty;
        }
        else {
            strCustomColorsAList = dataReader.GetString(14);
            // The alpha list is parsed the same way. A NULL column keeps the empty array from the
            // field initializer.
            string[] CustomColorsAListList = strCustomColorsAList.Split('|');
            int len = CustomColorsAListList.Length;
            _color_list_data.CustomColorsAListArray = new int[len];
            for(int cti=0; cti<len; cti++) {
                _color_list_data.CustomColorsAListArray[cti] = int.Parse(CustomColorsAListList[cti]);
            }
        }
        return _color_list_data;
    }
    /////////////////////////////////////////////////////////////////////////////

	private static List<DBC_ColorListData> ms_CashedList = null;
	private static Dictionary<int, List<DBC_ColorListData>> ms_CashedDic = null;

    /////////////////////////////////////////////////////////////////////////////
	public static void Clear() {
		ms_CashedList = null;
		ms_CashedDic = null;

		// Dropping the handle with the flag makes the next InitDB fetch the database again.
		ms_DB = null;
		ms_InitDB = false;
	}

	public static void LoadByEditor(byte[] bytes, bool force = true) {
		// With force false, a dictionary created by any earlier lookup is enough to skip the
		// reload.
		if(!force && ms_CashedDic != null) {
			return;
		}

		Clear();

		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		// GetAll loads every row into both caches while the registered database is open. The
		// DisposeDB call that follows leaves the rows only in memory.
		if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
			GetAll();
		}
		else {
			RsSqliteDBMgr.Instance.Log("DBC_ColorListData ResisterDB Failed!!!");
		}
		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
    /////////////////////////////////////////////////////////////////////////////
	#endregion [   DB Funciton   ]
}
}
