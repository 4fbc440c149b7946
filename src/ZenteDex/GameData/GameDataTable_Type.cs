
/*
 * Enumerations of game-data type codes; each one ends with a Max member set one above its highest
 * real value.
 */
namespace ZenteDex.GameData
{
	public enum Type_AITargetType
	{
		NPCQUEST = 1,
		NPCVISIT = 2,
		FRIENDGUESTBOOK = 3, // 맞친구 목록에서 방명록 보러가기
		Max = 4,
	};
	
	public enum Type_AchieveFilterType
	{
		AT_QUEST = 1,
		AT_NPC = 2,
		AT_COLLECTION = 3,
		AT_MISSION = 4,
		Max = 5,
	};
	
	/// <summary>
	/// Values are implicit, so BRONZE is 0, GOLD is 2 and Max is 3; reordering members renumbers
	/// them.
	/// </summary>
	public enum Type_AchieveGrade
	{
		BRONZE, // 브론즈
		SILVER, // 실버
		GOLD, // 골드
		Max,
	};
	
	public enum Type_AtlasType
	{
		UIATLAS = 0,
		ICONATLAS = 1,
		INGAMEATLAS = 2,
		LUCKYBOXGOODSATLAS = 3,
		ROOM = 4,
		SEASONSHOP = 5,
		LUCKYBOXATLAS = 6,
		Max = 7,
	};
	
	public enum Type_BoxItemType
	{
		RANDOM = 1, // 랜덤뽑기박스
		SELECT = 2, // 선택신청박스
		Max = 3,
	};
}
