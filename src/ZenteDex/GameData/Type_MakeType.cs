namespace ZenteDex.GameData
{
	/// <summary>
	/// 재배 방식 타입
	/// </summary>
	public enum Type_MakeType
	{
		CROP = 1,
		TREE,
		TIMBER,
		LIVESTOCK,
		INSECT,
		FISHING,
		MINING,
		GATHERING,
		/// <summary>
		/// There is a gap from GATHERING (8) to CAVE (11); 9 and 10 are not members.
		/// </summary>
		CAVE = 11,

		Max
	}
}
