namespace ZenteDex.GameData
{
	/// <summary>
	/// 펫 버프 타입
	/// </summary>
	public enum Type_PetBuffType
	{
		GETITEMEACHTIME = 1,	//매 타임 아이템을 획득한다
		/// <summary>
		/// The value1 and value2 in these comments are the bounds of a range.
		/// </summary>
		CRAFTCOUNTMAX,	//Craft Touch Max x {value1} ~ {value2}
		GETITEMANDCRAFT,	//매 타임 아이템을 획득한다 ({value1} ~ {value2})

		Max
	}
}
