/*
 * Sends a colorKind and color pair to the character color address. The response echoes the two
 * ints back rather than returning a character object.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CharChangeColorReq : Req_Valrinor
	{
		public int colorKind ;
		public int color ;

		public CharChangeColorReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/change/color"; } }
	}

	public class CharChangeColorRes : Res_Valrinor
	{
		public int colorKind ;
		public int color ;

		public CharChangeColorRes() : base() {}
	}
}
