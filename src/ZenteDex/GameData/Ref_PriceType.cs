using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
	public enum Ref_PriceType 	/// Ref_Item.csv의 data6 index
	{

        /// Unity 2017의 FB SDK가 구글플레이에서 현지화 금액으로 금액이 안 내려오므로 이를 타개하기 위해 방안 마련 
        /// 하트 구매를 응용해 예비 목록을 추가 하고 RowIndex를 사용
        /// EX) 값어치가 6 이면 아이템 ID는 18이 됨(12(아이템 시작 ID)+6(값어치))
        /// 혹시 모르니 REFPRICETYPE.GOLD ~ (Max - 1) 범위 까지는 침범 하지 않는 방식으로 진행

        ///- Lev - 용도아이템(임시, item_id ref 기준 / 하트 ref 3) / 급속성장 Lev1 18p / 레벨업Lev2 19p ~ Lev10 27p /보유제작스킬Lev1 + 1p / Lev2 + 2p / Lev3 + 3p /+var
        GOLD = 0,  
        /// <summary>
        /// The numbers have gaps: 4 is unused, and REALCASH and DEFAULT sit at 98 and 99. Code that
        /// loops from GOLD up to Max must skip the unused values.
        /// </summary>
        CASH = 1,
		HEART = 2,  
        ACTIONPOINT = 3,
        MPOINT = 5,

        /// <summary>
        /// The values 98 and 99 stay apart from the normal currency range. Max is 100.
        /// </summary>
        REALCASH = 98,  
        DEFAULT = 99,
        Max = 100,
    }
}
