namespace ZenteDex.GameData
{
	/// <summary>
	/// Common base of the game data row classes (DBC_*). Each row class reads its own table through
	/// RsSqliteDBMgr and keeps its own static caches.
	/// </summary>
	public class DBC_Base
	{
	}
}
