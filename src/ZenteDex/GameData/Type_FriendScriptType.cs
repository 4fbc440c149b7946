namespace ZenteDex.GameData
{
	public enum Type_FriendScriptType
	{
		FSGETHEART = 1, //- 하트 필요 요구
		FSEATFOOD = 2, //- 푸드 아이템 요구 
		FSSITCHAIR = 3, //- 빈 의자 요구

		/// <summary>
		/// Values start at 1, so Max is one above the count.
		/// </summary>
		Max,
	}
}
