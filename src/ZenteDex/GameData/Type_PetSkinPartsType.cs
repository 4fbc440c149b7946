namespace ZenteDex.GameData
{
	public enum Type_PetSkinPartsType
	{
		/// <summary>
		/// Values start at 1; each ACC or ADD member is a variant of the base head or body part
		/// before it.
		/// </summary>
		PETSKINHEAD = 1,	// 펫_머리기본
		PETSKINHEADACC01,	// 펫_머리기본_악11
		PETSKINHEADADD01,	// 펫_머리추가_머1
		PETSKINHEADADD01ACC01,	// 펫_머리추가_머1_악11
		PETSKINHEADADD02,	// 펫_머리추가_머2
		PETSKINHEADADD02ACC01,	// 펫_머리추가_머2_악11
		PETSKINBODY,			// 펫_몸체기본
		PETSKINBODYACC01,		// 펫_몸체기본_악21
		PETSKINBODYADD01,		// 펫_몸체추가_몸1
		PETSKINBODYADD01ACC01,	// 펫_몸체추가_몸1_악21
		PETSKINBODYACC02,		// 펫_몸체기본_악22
		PETSKINBODYACC02ADD01,	// 펫_몸체기본_악22_몸21
		Max
	}
}
