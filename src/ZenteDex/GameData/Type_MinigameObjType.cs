namespace ZenteDex.GameData
{
	public enum Type_MinigameObjType
	{
		SINGLE = 1,		// 오브젝트 1개짜리
		/// <summary>
		/// GROUP is marked in its comment as three objects.
		/// </summary>
		GROUP = 2,		// 오브젝트 3개짜리
		Max
	}
}
