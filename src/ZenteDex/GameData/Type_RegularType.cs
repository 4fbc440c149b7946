namespace ZenteDex.GameData
{
	/// <summary>
	/// 정기 선물 타입 종류
	/// </summary>
	public enum Type_RegularType
	{
		WEEKLYMONEY = 0,
		MONTHLYMONEY,
		SEASONMONEY,

		Max
	}
}
