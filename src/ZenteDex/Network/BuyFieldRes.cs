/*
 * Response echoing shopId and fieldId with a UserMoney, one UserField and a list of UserZone
 * records.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyFieldRes : Res_Valrinor
	{
		public const long serialVersionUID = 185205273352991632L;

		public int shopId;

		public int fieldId;

		public UserMoney userMoney;

		public UserField field;

		public List<UserZone> zones;
	}
}
