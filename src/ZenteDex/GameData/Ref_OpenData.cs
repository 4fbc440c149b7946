namespace ZenteDex.GameData
{
	/// <summary>
	/// OpenData row ids that the code looks for by name.
	/// </summary>
	public enum Ref_OpenData : int
	{
		/// 캐시 상품 (the open value groups shop goods)
		CashGoods = 100,
	}
}
