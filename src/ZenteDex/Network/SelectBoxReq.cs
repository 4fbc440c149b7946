/*
 * Request to open the select box boxItemId, taking the item ids chosen in selectItemIdList.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class SelectBoxReq : Req_Valrinor
	{
		public int boxItemId;

		public List<int> selectItemIdList;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/item/selectBox";
			}
		}
	}
}
