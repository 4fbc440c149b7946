using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Values start at 1, leaving 0 unused. Max is 4.
	/// </summary>
	public enum Ref_OpenTooltipType 
	{
		OPENCONDITION = 1,			/// 개방 조건
		UPGRADECONDITION,				/// 업그레이드 조건
		BUYCONDITION,				/// 파는 설비	
		Max,
	}
}
