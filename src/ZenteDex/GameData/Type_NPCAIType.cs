namespace ZenteDex.GameData
{
	/// <summary>
	/// NPC 대기 타입 종류
	/// </summary>
	public enum Type_NPCAIType
	{
		None = 0,
		MoveToPoints,	// 이동 및 대기
		MoveToTarget,	// 오브젝트로 이동
		Talking,		// 대화하기

		Max
	}

}
