namespace ZenteDex.GameData
{
	/// <summary>
	/// NPC 스크립트 타입
	/// </summary>
	public enum Type_NpcScriptType
	{
		HELLO = 0,
		TALK,

		Max
	}

}
