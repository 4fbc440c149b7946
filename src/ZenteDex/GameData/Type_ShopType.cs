namespace ZenteDex.GameData
{
	/// <summary>
	/// 상점 타입
	/// </summary>
	public enum Type_ShopType
	{
		NORMALSHOP = 1,
		MONEYSHOP,
		NPCSHOP,
		GIFTSHOP,
		ROOMSHOP,
		Max,
	}

}
