namespace ZenteDex.GameData
{
	public enum Type_NpcActionType
	{
		IN = 0,		// 입장
		TALK,		// 대화
		OUT,			// 퇴장
		
		Max
	}
}
