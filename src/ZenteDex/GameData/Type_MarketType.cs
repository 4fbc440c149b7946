namespace ZenteDex.GameData
{
	/// <summary>
	/// 마켓 타입
	/// </summary>
	public enum Type_MarketType
	{
		APPLE = 0,
		GOOGLEPLAY,
		/// <summary>
		/// With WELVEVIO at 101, Max is 102.
		/// </summary>
		WELVEVIO = 101,

		Max
	}

}
