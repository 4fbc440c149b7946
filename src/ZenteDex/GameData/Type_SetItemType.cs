namespace ZenteDex.GameData
{
	/// <summary>
	/// 세트 아이템  타입
	/// </summary>
	public enum Type_SetItemType
	{
		NONE = 0,
		AVATAR,
		FUNITURE,

		Max
	}
}
