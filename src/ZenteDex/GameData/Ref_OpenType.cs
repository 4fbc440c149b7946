using ZenteDex;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Values start at 1, so 0 means no condition. New kinds must go before Max to keep the
	/// existing numbers.
	/// </summary>
	public enum Ref_OpenType 
	{
		USERLEVEL = 1,	/// 유저 레벨
		HAVEROOM,		/// 필수 인테리어 보유
		WORLDLEVELALL,	/// 월드스킬 합산
		CRAFTINGLEVELALL,	/// 제작스킬 합산
		WORLDLEVEL,	/// 월드스킬 해당 스킬 확인
		CRAFTINGLEVEL,	/// 제작스킬 해당 스킬 확인
		HAVEITEM,		/// 필수 인테리어 보유
		HAVEITEMGRADE,		/// 아이템 등급 보유
		ZONEOPEN,		/// 광장 오픈
		QUESTCLEAR,		/// helpID 완료
		TOTALDECO,      /// 집꾸미기 장식포인트 합산
		NPCGFLEVEL,		//npc GF 레벨 하나라도 있는지 체크
		Max,
	}
}
