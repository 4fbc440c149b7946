namespace ZenteDex.GameData
{
	public enum Type_BuffType
	{
		/// <summary>
		/// Values start at 1; 0 is not a buff type.
		/// </summary>
		FARMEXP = 1,  //일반 시장 Farming GatherExpUp
		CRAFTEXP = 2,  //일반시장 Crafting CraftExpUp
		FARMOUTPUT = 3,  //일반시장 Farming GatherMoreChangeUp
		CRAFTOUTPUT = 4,  //일반시장 Crafting CraftMoreChangeUp
		FARMTIME = 5,  //일반시장 Farming GatherTimeDown
		CRAFTTIME = 6,  //일반시장 Crafting CraftTimeDown
		RARERATE = 7,  //일반시장 업체, 확성기 RareChanceUp
		RAREOUTPUT = 8,  //일반시장 업체, 확성기 RareOutputUp
		DECOPENALTY = 9,  //일반시장 Farming DecoTimeDown

		/// <summary>
		/// The _PERCENTAGE members are paired with the flat buff of the same name as a rate.
		/// </summary>
		FARMTIME_PERCENTAGE = 10,
		QUESTEXP = 11, //- 퀘스트 경험치 관련 버프
		QUESTEXP_PERCENTAGE = 12, //- 퀘스트 경험치 증감율 관련 버프
		QUESTGOLD = 13, //- 퀘스트 골드 관련 버프
		QUESTGOLD_PERCENTAGE = 14,   //- 퀘스트 골드 증감율 관련 버프
		NPCREQUESTEXP = 15,   //- npc 의뢰 경험치 관련 버프
		NPCREQUESTEXP_PERCENTAGE = 16,   //- npc 의뢰 경험치 증감 관련 버프
		NPCREQUESTGOLD = 17,   //- npc 의뢰 골드 관련 버프
		NPCREQUESTGOLD_PERCENTAGE = 18,   //- npc 의뢰 골드 증감 관련 버프
		CRAFTGOLD = 19,   //- craft 골드 관련 버프
		CRAFTGOLD_PERCENTAGE = 20,   //- craft 골드 증감 관련 버프
		CRAFTTOUCHBONUS = 21,   //- craft touchbonus 관련 버프
		CRAFTTOUCHBONUS_PERCENTAGE = 22,  //- craft touchbonus 증가 관련 버프
		CRAFTTOUCHMAX = 23,   //- craft touchmax 관련 버프
		CRAFTTOUCHMAX_PERCENTAGE = 24,   //- craft touchmax 증가 관련 버프
		FARMGETITEM = 25,   //- farmgetitem 관련 버프
		BONEEFFECT = 26,   //- 화석 효과
		FARMEXPLIMIT = 27,
		CRAFTCOUNTMAX = 28,

		/// <summary>
		/// Max follows the last member, so it is 29; add new buffs before it.
		/// </summary>
		Max,
	}
}
