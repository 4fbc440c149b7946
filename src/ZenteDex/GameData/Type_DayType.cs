/*
 * Weekdays from SUN (zero) to SAT (six), the order System.DayOfWeek uses.
 */
using UnityEngine;

namespace ZenteDex.GameData
{
	public	enum	Type_DayType
	{
		SUN = 0,		// 일요일
		MON,
		TUE,
		WED,
		THU,
		FRI,
		SAT,
		
		Max
	}
}
