using System;
using System.Data;
using System.Data.SQLite;

/// <summary>
/// One open game data database: a file opened read-only, or the bytes of a database file loaded
/// into memory. The tables read it through Execute.
/// </summary>
public class RsSqliteDB : IDisposable
{
	private SQLiteConnection m_Connection = null;
	private string m_Name = null;

	private RsSqliteDB(string name, SQLiteConnection connection)
	{
		m_Name = name;
		m_Connection = connection;
	}

	public string Name { get { return m_Name; } }

	public bool IsOpen { get { return m_Connection != null; } }

	/// <summary>
	/// Opens an existing database file read-only. Returns null, with the reason logged, when the
	/// file is missing or is not a database.
	/// </summary>
	public static RsSqliteDB OpenFile(string name, string filePath)
	{
		if (string.IsNullOrEmpty(filePath) || System.IO.File.Exists(filePath) == false)
		{
			RsSqliteDBMgr.LogError(string.Format("RsSqliteDB[{0}] file not found: {1}", name, filePath));
			return null;
		}

		SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
		builder.DataSource = filePath;
		builder.ReadOnly = true;
		builder.FailIfMissing = true;
		builder.Pooling = false;
		return Open(name, builder.ConnectionString, null);
	}

	/// <summary>
	/// Loads the bytes of a database file into an in-memory database. Returns null, with the reason
	/// logged, when there are no bytes or they are not a database.
	/// </summary>
	public static RsSqliteDB OpenBytes(string name, byte[] bytes)
	{
		if (bytes == null || bytes.Length <= 0)
		{
			RsSqliteDBMgr.LogError(string.Format("RsSqliteDB[{0}] no data", name));
			return null;
		}
		return Open(name, "Data Source=:memory:;Pooling=False", bytes);
	}

	private static RsSqliteDB Open(string name, string connectionString, byte[] bytes)
	{
		SQLiteConnection connection = new SQLiteConnection(connectionString);
		try
		{
			connection.Open();
			if (bytes != null)
			{
				connection.Deserialize("main", bytes, true);
			}
			// Reading the schema fails here, not at the first table read, when the data is not a
			// database.
			using (SQLiteCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT count(*) FROM sqlite_master";
				command.ExecuteScalar();
			}
		}
		catch (Exception e)
		{
			connection.Dispose();
			RsSqliteDBMgr.LogError(string.Format("RsSqliteDB[{0}] open failed: {1}", name, e.Message));
			return null;
		}
		return new RsSqliteDB(name, connection);
	}

	/// <summary>
	/// True when the database holds a table of that name.
	/// </summary>
	public bool HasTable(string tableName)
	{
		if (m_Connection == null)
			return false;

		try
		{
			using (SQLiteCommand command = m_Connection.CreateCommand())
			{
				command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@name";
				command.Parameters.AddWithValue("@name", tableName);
				return Convert.ToInt64(command.ExecuteScalar()) > 0;
			}
		}
		catch (Exception e)
		{
			RsSqliteDBMgr.LogError(string.Format("RsSqliteDB[{0}] HasTable({1}) failed: {2}", m_Name, tableName, e.Message));
			return false;
		}
	}

	/// <summary>
	/// Runs a query and returns its reader, positioned before the first row; the caller disposes
	/// it. Returns null, with the reason logged, when the database was closed or the query fails.
	/// </summary>
	public IDataReader Execute(string sql)
	{
		if (m_Connection == null)
		{
			RsSqliteDBMgr.LogError(string.Format("RsSqliteDB[{0}] is closed: {1}", m_Name, sql));
			return null;
		}

		try
		{
			// The command is released when the reader it returns is disposed.
			using (SQLiteCommand command = m_Connection.CreateCommand())
			{
				command.CommandText = sql;
				return command.ExecuteReader();
			}
		}
		catch (Exception e)
		{
			RsSqliteDBMgr.LogError(string.Format("RsSqliteDB[{0}] {1} failed: {2}", m_Name, sql, e.Message));
			return null;
		}
	}

	public void Dispose()
	{
		if (m_Connection != null)
		{
			m_Connection.Dispose();
			m_Connection = null;
		}
	}
}
