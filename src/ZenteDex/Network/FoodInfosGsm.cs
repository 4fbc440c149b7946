/*
 * Gsm_Valrinor message holding a list of UserFoodTableEx entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class FoodInfosGsm : Gsm_Valrinor
	{
		public List<UserFoodTableEx> foodInfos;
	}
}
