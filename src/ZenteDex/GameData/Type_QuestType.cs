/*
 * Quest kinds numbered zero to four, so Max is five; MAINSTORYQUEST is MAINQUEST.
 */
namespace ZenteDex.GameData
{
	/// <summary>
	/// 퀘스트 타입
	/// </summary>
	public enum Type_QuestType
	{
		MAINQUEST =0,
		SUBQUEST = 1,
		EVENTQUEST = 2,
		DAILYQUEST = 3,
		WEEKLYQUEST = 4,

		Max,
		MAINSTORYQUEST = MAINQUEST,
	}
}
