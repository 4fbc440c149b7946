namespace ZenteDex.GameData
{
	/// <summary>
	/// 펫 푸드 버프 쿨타임 표시
	/// </summary>
	public enum Type_PetFoodCoolTimeShowType
	{
		SHOWICON=1,//아이콘으로 표시
		SHOWUI,//UI로 표시

		Max

	}
}
