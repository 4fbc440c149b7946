namespace ZenteDex.GameData
{
	/// <summary>
	/// 구매 방식 타입
	/// </summary>
	public enum Type_BuyMethodType
	{
		BUYEDITMODE = 0,
		BUYINVENADD,
		BUYUSERADD,
		BUYIAP,

		Max,
		NONE = BUYEDITMODE,
		ROOM = BUYEDITMODE,
	}

}
