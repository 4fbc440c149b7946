namespace ZenteDex.GameData
{
	/// <summary>
	/// 아이템 등급 타입
	/// </summary>
	public enum Type_ItemGradeType
	{
		/// <summary>
		/// NONE is 0, so grades rise from E = 1 to SS = 7.
		/// </summary>
		NONE =0,
		E,
		D,
		C,
		B,
		A,
		S,
		SS,

		Max

	}
}
