/// <summary>
/// Builds the SQL text the game data tables run.
/// </summary>
public static class RsSqliteUtil
{
	/// <summary>
	/// "SELECT columns FROM table", with " WHERE where" added when a condition is given. The column
	/// list is used as written, so the reader returns the columns in that order.
	/// </summary>
	public static string ToSelectStatement(string columns, string table, string where = null)
	{
		string sql = "SELECT " + columns + " FROM " + table;
		if (string.IsNullOrEmpty(where) == false)
		{
			sql += " WHERE " + where;
		}
		return sql;
	}
}
