/*
 * Thirteen id or type selectors numbered zero to twelve; Max is thirteen.
 */
namespace ZenteDex.GameData
{
	// 퀘스트 및 발자국 연동
	public enum Type_QuestStepValue1Type
	{
		ITEMID = 0,
		ZONEID,
		INVENID,
		DRESSROOMID,
		NPCID,
		FARMID,
		MAKETYPE,
		CRAFTTYPE,
		QUESTID,
		ACHIEVEID,
		GAMEFEEDTYPE,
		LBID,
		PETGRADE,

		Max
	}
}
