namespace ZenteDex.GameData
{
	/// <summary>
	/// 아이템 배치 타입
	/// </summary>
	public enum Type_ItemPlaceType
	{
		FUNITURETYPE = 0,
		SKINTYPE,
		PRODUCETYPE,

		Max
	}

}
