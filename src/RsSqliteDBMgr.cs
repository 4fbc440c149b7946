using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the open game data databases. A table reads the database registered under its name
/// (ResisterDBFile); a table with none reads the first default database that holds it
/// (MakeDefaultDBFile).
/// </summary>
public class RsSqliteDBMgr
{
	private static RsSqliteDBMgr m_Instance = null;

	public static bool IsInstancing
	{
		get { return m_Instance != null; }
	}

	public static RsSqliteDBMgr Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new RsSqliteDBMgr();
			}
			return m_Instance;
		}
	}

	// Log output. Unset functions write to the engine's log.
	public static Action<string> m_LogFunc_Normal = null;
	public static Action<string> m_LogFunc_Warning = null;
	public static Action<string> m_LogFunc_Error = null;

	private Dictionary<string, RsSqliteDB> m_TableDBs = new Dictionary<string, RsSqliteDB>();
	private List<RsSqliteDB> m_DefaultDBs = new List<RsSqliteDB>();

	/// <summary>
	/// Registers the database file at filePath for one table, replacing an earlier registration.
	/// False, with the reason logged, when the file is missing or not a database.
	/// </summary>
	public bool ResisterDBFile(string tableName, string filePath)
	{
		return Register(tableName, RsSqliteDB.OpenFile(tableName, filePath));
	}

	/// <summary>
	/// Registers the bytes of a database file for one table, replacing an earlier registration.
	/// </summary>
	public bool ResisterDBFile(string tableName, byte[] bytes)
	{
		return Register(tableName, RsSqliteDB.OpenBytes(tableName, bytes));
	}

	private bool Register(string tableName, RsSqliteDB db)
	{
		if (db == null)
			return false;

		DisposeDB(tableName);
		m_TableDBs[tableName] = db;
		return true;
	}

	/// <summary>
	/// Opens the bytes of a database file as a default database, which serves every table it holds
	/// that has no database of its own. Encrypted data files need a decoder this build does not
	/// carry, so with useEncryption set nothing is opened and false is returned.
	/// </summary>
	public bool MakeDefaultDBFile(bool useEncryption, byte[] customData)
	{
		if (useEncryption)
		{
			LogError("RsSqliteDBMgr.MakeDefaultDBFile: encrypted data files are not supported; ship plain files with UseEncryption off");
			return false;
		}

		RsSqliteDB db = RsSqliteDB.OpenBytes("Default" + m_DefaultDBs.Count, customData);
		if (db == null)
			return false;

		m_DefaultDBs.Add(db);
		return true;
	}

	/// <summary>
	/// The database for a table: its own registration, else the first default database holding the
	/// table, else null (logged).
	/// </summary>
	public RsSqliteDB GetDB(string tableName)
	{
		RsSqliteDB db = null;
		if (tableName != null && m_TableDBs.TryGetValue(tableName, out db))
			return db;

		for (int i = 0; i < m_DefaultDBs.Count; i++)
		{
			if (m_DefaultDBs[i].HasTable(tableName))
				return m_DefaultDBs[i];
		}

		LogWarning(string.Format("RsSqliteDBMgr.GetDB: no database holds table {0}", tableName));
		return null;
	}

	/// <summary>
	/// Closes and forgets the database registered for one table.
	/// </summary>
	public void DisposeDB(string tableName)
	{
		RsSqliteDB db = null;
		if (tableName != null && m_TableDBs.TryGetValue(tableName, out db))
		{
			m_TableDBs.Remove(tableName);
			db.Dispose();
		}
	}

	/// <summary>
	/// Closes every database. Tables that kept a database reference get null readers from it.
	/// </summary>
	public void Clear()
	{
		foreach (RsSqliteDB db in m_TableDBs.Values)
		{
			db.Dispose();
		}
		m_TableDBs.Clear();

		for (int i = 0; i < m_DefaultDBs.Count; i++)
		{
			m_DefaultDBs[i].Dispose();
		}
		m_DefaultDBs.Clear();
	}

	/// <summary>
	/// Normal log. Arguments, when given, fill the message's {0}, {1}, ... places.
	/// </summary>
	public void Log(string message, params string[] args)
	{
		if (args != null && args.Length > 0)
			message = string.Format(message, (object[])args);

		if (m_LogFunc_Normal != null)
			m_LogFunc_Normal(message);
		else
			UnityEngine.Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		if (m_LogFunc_Warning != null)
			m_LogFunc_Warning(message);
		else
			UnityEngine.Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		if (m_LogFunc_Error != null)
			m_LogFunc_Error(message);
		else
			UnityEngine.Debug.LogError(message);
	}
}
