namespace ZenteDex.GameData
{
	/// <summary>
	/// 바닥 아이템 타입
	/// </summary>
	public enum Type_ItemFloorType
	{
		CARPET = 0,	// 카펫 
		FUNITURE,	// 가구
		PROPS,		// 소품
		PARTITION,	


		Max,
		CARPETTYPE = CARPET,
		AVAILABLE = CARPET,
	}

}
