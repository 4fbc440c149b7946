/*
 * Loads rows of the CharPartData table from an SQLite database into DBC_CharPartData objects and
 * keeps them in static caches. GetData and the keyed GetAll query one id through the database
 * handle that InitDB fetches lazily. ConvertToList and Create turn the reader into objects, and
 * the result is stored per id. The unkeyed GetAll reads the whole table once and rebuilds the
 * per-id dictionary from it. Clear drops the caches and the handle, and LoadByEditor uses it to
 * reload the table from raw bytes, fill the cache, then dispose the database again.
 */
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using UnityEngine;


namespace ZenteDex.GameData
{
public class DBC_CharPartData : DBC_Base
{
	/// <summary>
	/// The order here fixes the ordinals Create reads: CharPartId is 0, Name_Kor 2 and IsTestData
	/// 24. Adding or moving a name needs the same shift in Create, or values land in the wrong
	/// fields or the reads fail.
	/// </summary>
	public static string _ColumnNames = "CharPartId,CharPartType,Name_Kor,Name_Eng,Name_Jpn,IconId,IconId_ColorA,IconId_ColorB,ReqBodyType,DefaultCharId,DefaultEyeColorId,DefaultHairSkin,DefaultHairColorId,DefaultClothSkin,DefaultClothSkinColorAMeterialType,DefaultClothSkinColorAId,DefaultClothSkinColorBMeterialType,DefaultClothSkinColorBId,DefaultBodyColorId,DefaultFaceSkin,IconTagType,IsCreate,IsDressroom,SortIndex,IsTestData";
	public static string _QuotedTableName = "CharPartData";
	public static string _KeyName = "CharPartId";
	// member variables
 	public int CharPartId { get; set; }
 	/// <summary>
 	/// Enum-typed members like this are plain fields, not properties. Create fills them by casting
 	/// the stored integer, so a number with no named member is still kept as is.
 	/// </summary>
 	public Type_CharPartType CharPartType;
 	public string Name_Kor { get; set; }
 	public string Name_Eng { get; set; }
 	public string Name_Jpn { get; set; }
	/// <summary>
	/// Follows RsLanguage.CurrentLanguage, and any language other than the three listed falls back
	/// to Name_Eng. Create turns NULL text into string.Empty, so rows read from the database give
	/// empty strings here, not null.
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
 	public string IconId { get; set; }
 	public string IconId_ColorA { get; set; }
 	public string IconId_ColorB { get; set; }
 	public Ref_CharData ReqBodyType;
 	public int DefaultCharId { get; set; }
 	public int DefaultEyeColorId { get; set; }
 	public string DefaultHairSkin { get; set; }
 	public int DefaultHairColorId { get; set; }
 	public string DefaultClothSkin { get; set; }
 	public Type_ColorKindType DefaultClothSkinColorAMeterialType;
 	public int DefaultClothSkinColorAId { get; set; }
 	public Type_ColorKindType DefaultClothSkinColorBMeterialType;
 	public int DefaultClothSkinColorBId { get; set; }
 	public int DefaultBodyColorId { get; set; }
 	public string DefaultFaceSkin { get; set; }
 	public Ref_IconTagType IconTagType;
 	public bool IsCreate { get; set; }
 	public bool IsDressroom { get; set; }
 	public int SortIndex { get; set; }
 	public bool IsTestData { get; set; }
	
	
	#region [    Override Function     ]
	/// <summary>
	/// Prints only CharPartId, CharPartType and Name_Kor. A null Name_Kor leaves the text after the
	/// equals sign blank.
	/// </summary>
	public override string ToString() {
		string result = "DBC_CharPartData[";
		result += "CharPartId=";
		result += CharPartId.ToString();
		result += ", ";
		result += "CharPartType=";
		result += CharPartType.ToString();
		result += ", ";
		result += "Name_Kor=";
		if(Name_Kor != null) {
			result += Name_Kor;
		}
		result += "]";
		
		return result;
	}
	#endregion [    Override Function     ]
	
	#region [   DB Funciton   ] 
	/// <summary>
	/// Records that a lookup was attempted, not that it succeeded.
	/// </summary>
	private static bool ms_InitDB = false;
	private static RsSqliteDB ms_DB = null;
	protected static void InitDB() {
		if(!ms_InitDB) {
			ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
			// Set even when GetDB returned null, so later calls skip the lookup and keep seeing a
			// null ms_DB until Clear resets both fields.
			ms_InitDB = true;
			if(ms_DB == null) {
			RsSqliteDBMgr.Instance.Log("DBC_CharPartData:InitDB Failed!!!");
			}
		}
	}
	
	//	CharPartId = integer is primary key or unique with value not -1
    public static DBC_CharPartData GetData(int key_CharPartId, bool IsOutputLog = true) {		
		// Takes the first row of the keyed GetAll, so with duplicate ids the earliest row read
		// wins. An empty list and a null list (no database) both end in null.
		List<DBC_CharPartData> resDataList = GetAll(key_CharPartId);
		if(resDataList != null && resDataList.Count > 0) {
			return resDataList[0];
		}

		if(IsOutputLog) {
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharPartData::GetData(CharPartId={0})  Failed!!!", key_CharPartId));
		}
        return null;
    }
	//	CharPartId = integer is primary key or unique with value not -1
    public static List<DBC_CharPartData> GetAll(int key_CharPartId) {
		// Created lazily so a keyed lookup works before any full load. A non-null dictionary also
		// makes LoadByEditor with force false skip its reload.
		if(ms_CashedDic == null) {
			ms_CashedDic = new Dictionary<int, List<DBC_CharPartData>>();
		}
		if(!ms_CashedDic.ContainsKey(key_CharPartId)) {
			InitDB();
			if(ms_DB != null) {
				// The WHERE text is formatted from the key, e.g. key 1001 gives CharPartId=1001.
				string sqlCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_CharPartId));
				List<DBC_CharPartData> newDataList = ConvertToList(ms_DB.Execute(sqlCommand));
				// Cached even when empty, so an id with no row is answered from memory afterwards
				// with no new query.
				ms_CashedDic.Add(key_CharPartId, newDataList);
				return newDataList;
			}
		}
		else return ms_CashedDic[key_CharPartId];

		// Reached only when the id is not cached and no database handle exists. Nothing is stored,
		// so the next call for this id takes the same path.
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharPartData::GetAll(CharPartId={0})  Failed!!!", key_CharPartId));
        return null;
    }
	
	//	Get All Data
    public static List<DBC_CharPartData> GetAll() {
		// ms_CashedList also serves as the full-load flag: once set, every later call returns the
		// same list object without querying.
		if(ms_CashedList == null) {
			InitDB();
			if(ms_DB != null) {
				string sqlCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName);
				ms_CashedList = ConvertToList(ms_DB.Execute(sqlCommand));

				// Replaced, not merged, so entries cached earlier by the keyed GetAll are dropped
				// and rebuilt from this full read. Rows that share an id collect in one list in
				// reader order.
				ms_CashedDic = new Dictionary<int, List<DBC_CharPartData>>();
				for(int i=0; i<ms_CashedList.Count; i++) {
					DBC_CharPartData oneData = ms_CashedList[i];
					if(oneData != null) {
						if(!ms_CashedDic.ContainsKey(oneData.CharPartId)) {
							ms_CashedDic.Add(oneData.CharPartId, new List<DBC_CharPartData>());
						}
						ms_CashedDic[oneData.CharPartId].Add(oneData);
					}
				}

				return ms_CashedList;
			}
		}
		else return ms_CashedList;
		
		// ms_CashedList stays null here, so a later call after Clear can try the full read again.
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharPartData::GetAll()"));
        return null;
    }
	
	//	convert from DataReader to DBC_CharPartData
	private static DBC_CharPartData ConvertTo(IDataReader dataReader) {
        // Reads at most one row and disposes the reader on every path that reaches the using
        // block. When no row exists it logs and returns null.
        if(dataReader == null) {
        	return null;			
		}

		using (dataReader) {
			if(dataReader.Read()) {
				return Create(dataReader);
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharPartData::ConvertTo    Failed !!!"));
			return null;
		}
	}

	//	convert from DataReader to DBC_CharPartData
	private static List<DBC_CharPartData> ConvertToList(IDataReader dataReader) {
		List<DBC_CharPartData> list = new List<DBC_CharPartData>();
		// A null reader yields an empty list rather than null, and the keyed GetAll then caches
		// that empty list.
		if(dataReader == null) {
        	return list;			
		}
		
		// The using block disposes the reader after the last row, and also if Create throws
		// partway.
		using (dataReader) {
			while(dataReader.Read()) {
				list.Add( Create(dataReader) );
			}
		}
		
		return list;
	}

    private static DBC_CharPartData Create(IDataReader dataReader) {
        DBC_CharPartData _char_part_data = new DBC_CharPartData ();
        // Integer, enum and bool columns that are NULL leave the field at its default of 0 or
        // false. Text columns that are NULL become string.Empty instead.
        if(!dataReader.IsDBNull(0)) {
            _char_part_data.CharPartId = dataReader.GetInt32(0);
        }
        if(!dataReader.IsDBNull(1)) {
            _char_part_data.CharPartType = (Type_CharPartType)dataReader.GetInt32(1);
        }
        if(dataReader.IsDBNull(2)) {
            _char_part_data.Name_Kor = string.Empty;
        }
        else {
            _char_part_data.Name_Kor = dataReader.GetString(2);
        }
        if(dataReader.IsDBNull(3)) {
            _char_part_data.Name_Eng = string.Empty;
        }
        else {
            _char_part_data.Name_Eng = dataReader.GetString(3);
        }
        if(dataReader.IsDBNull(4)) {
            _char_part_data.Name_Jpn = string.Empty;
        }
        else {
            _char_part_data.Name_Jpn = dataReader.GetString(4);
        }
        if(dataReader.IsDBNull(5)) {
            _char_part_data.IconId = string.Empty;
        }
        else {
            _char_part_data.IconId = dataReader.GetString(5);
        }
        if(dataReader.IsDBNull(6)) {
            _char_part_data.IconId_ColorA = string.Empty;
        }
        else {
            _char_part_data.IconId_ColorA = dataReader.GetString(6);
        }
        if(dataReader.IsDBNull(7)) {
            _char_part_data.IconId_ColorB = string.Empty;
        }
        else {
            _char_part_data.IconId_ColorB = dataReader.GetString(7);
        }
        if(!dataReader.IsDBNull(8)) {
            _char_part_data.ReqBodyType = (Ref_CharData)dataReader.GetInt32(8);
        }
        if(!dataReader.IsDBNull(9)) {
            _char_part_data.DefaultCharId = dataReader.GetInt32(9);
        }
        if(!dataReader.IsDBNull(10)) {
            _char_part_data.DefaultEyeColorId = dataReader.GetInt32(10);
        }
        if(dataReader.IsDBNull(11)) {
            _char_part_data.DefaultHairSkin = string.Empty;
        }
        else {
            _char_part_data.DefaultHairSkin = dataReader.GetString(11);
        }
        if(!dataReader.IsDBNull(12)) {
            _char_part_data.DefaultHairColorId = dataReader.GetInt32(12);
        }
        if(dataReader.IsDBNull(13)) {
            _char_part_data.DefaultClothSkin = string.Empty;
        }
        else {
            _char_part_data.DefaultClothSkin = dataReader.GetString(13);
        }
        if(!dataReader.IsDBNull(14)) {
            _char_part_data.DefaultClothSkinColorAMeterialType = (Type_ColorKindType)dataReader.GetInt32(14);
        }
        if(!dataReader.IsDBNull(15)) {
            _char_part_data.DefaultClothSkinColorAId = dataReader.GetInt32(15);
        }
        if(!dataReader.IsDBNull(16)) {
            _char_part_data.DefaultClothSkinColorBMeterialType = (Type_ColorKindType)dataReader.GetInt32(16);
        }
        if(!dataReader.IsDBNull(17)) {
            _char_part_data.DefaultClothSkinColorBId = dataReader.GetInt32(17);
        }
        if(!dataReader.IsDBNull(18)) {
            _char_part_data.DefaultBodyColorId = dataReader.GetInt32(18);
        }
        if(dataReader.IsDBNull(19)) {
            _char_part_data.DefaultFaceSkin = string.Empty;
        }
        else {
            _char_part_data.DefaultFaceSkin = dataReader.GetString(19);
        }
        if(!dataReader.IsDBNull(20)) {
            _char_part_data.IconTagType = (Ref_IconTagType)dataReader.GetInt32(20);
        }
        if(!dataReader.IsDBNull(21)) {
            _char_part_data.IsCreate = dataReader.GetBoolean(21);
        }
        if(!dataReader.IsDBNull(22)) {
            _char_part_data.IsDressroom = dataReader.GetBoolean(22);
        }
        if(!dataReader.IsDBNull(23)) {
            _char_part_data.SortIndex = dataReader.GetInt32(23);
        }
        if(!dataReader.IsDBNull(24)) {
            _char_part_data.IsTestData = dataReader.GetBoolean(24);
        }
        return _char_part_data;
    }
    /////////////////////////////////////////////////////////////////////////////

	private static List<DBC_CharPartData> ms_CashedList = null;
	private static Dictionary<int, List<DBC_CharPartData>> ms_CashedDic = null;

    /////////////////////////////////////////////////////////////////////////////
	public static void Clear() {
		// Resetting ms_InitDB as well as ms_DB lets the next InitDB call ask RsSqliteDBMgr for the
		// database again.
		ms_CashedList = null;
		ms_CashedDic = null;

		ms_DB = null;
		ms_InitDB = false;
	}

	public static void LoadByEditor(byte[] bytes, bool force = true) {
		// With force false, any existing dictionary skips the reload, even one holding only keyed
		// lookups.
		if(!force && ms_CashedDic != null) {
			return;
		}

		Clear();

		// The table's database is disposed before the new bytes are registered and again after
		// GetAll has filled the caches. From then on, the loaded rows live only in the static
		// fields.
		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
			GetAll();
		}
		else {
			RsSqliteDBMgr.Instance.Log("DBC_CharPartData ResisterDB Failed!!!");
		}
		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
    /////////////////////////////////////////////////////////////////////////////
	#endregion [   DB Funciton   ]
}
}
