namespace ZenteDex.GameData
{
	/// <summary>
	/// 아이템 사용 타입
	/// </summary>
	public enum Type_ItemUseType
	{
		ALONE = 0,
		ROOMVISITOR,
		FRIEND,

		Max,
		DEFAULT = ALONE,
		Normal = ALONE,
	}

}
