namespace ZenteDex.GameData
{
	/// <summary>
	/// 색상 타입
	/// </summary>
	public enum Type_ColorKindType
	{
		EYE = 0,
		HAIR,
		BODY,
		CLOTH,
		LEATHER,
		SILK,
		METAL,

		Max
	}
}
