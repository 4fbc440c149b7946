namespace ZenteDex.GameData
{
	/// <summary>
	/// 벽 아이템 타입
	/// </summary>
	public enum Type_ItemWallType
	{
		WALLSKIN = 0,
		WALLITEM,

		Max
	}
}
