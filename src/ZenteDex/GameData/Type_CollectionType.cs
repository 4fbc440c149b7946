namespace ZenteDex.GameData
{	/// <summary>
	/// 도감 타입
	/// </summary>
	public enum Type_CollectionType
	{
		CT_CRAFTING = 1,// 제작 도감
		CT_FARMING = 2,	// 재배 도감
		CT_CASH = 3,	// 캐시 도감 
		CT_SPECIAL = 4,   // 특별 도감
		
		Max

	}

}
