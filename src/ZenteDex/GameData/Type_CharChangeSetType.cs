namespace ZenteDex.GameData
{
	/// <summary>
	/// 캐릭터 변경 창 타입
	/// </summary>
	public enum Type_CharChangeSetType
	{
		CREATECHAR=0,
		CHANGECHAR,
		CHANGENICKNAME,

		Max
	}

}
