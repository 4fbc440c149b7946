namespace ZenteDex.GameData
{
	/// <summary>
	/// 구글 업적 단계  타입
	/// </summary>
	public enum Type_GoogleAchieveSteptype
	{
		HEART = 0,
		FOOD,
		REQUEST,

		Max
	}
}
