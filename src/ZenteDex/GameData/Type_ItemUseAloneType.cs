using System.Xml.Serialization;


namespace ZenteDex.GameData
{
	/// <summary>
	/// 단독 아이템 사용 종류 타입
	/// </summary>
	public	enum	Type_ItemUseAloneType
	{
		// FOOD 식사
		EAT = 0,
		COLORPOTION,   // 색변경 포션
		AMPLEPOTION,	// 통통한 탕약
		TICKET,		// 티겟(복권)
		/// <summary>
		/// RECIPE is fixed at 5, leaving 4 unused; the members after it are 6 to 8.
		/// </summary>
		RECIPE = 5,			// 레시피
		USETOME, // 나에게 사용
		PETFOOD, // 펫 에게 사용
		BOXITEM, // 박스 아이템
		Max,
		NONE = EAT,
	}
}
