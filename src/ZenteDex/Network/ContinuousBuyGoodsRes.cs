/*
 * Response with a UserMoney, a DecoInfo and a list of UserFieldObject.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class ContinuousBuyGoodsRes : Res_Valrinor
	{
		public UserMoney money;

		public DecoInfo decoInfo;

		public List<UserFieldObject> fieldObjectList;
	}
}
