/*
 * Sends a changeSetType plus a map of character part changes with int keys and int values. The
 * response returns a map of the same shape along with the updated money.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CharChangePartReq : Req_Valrinor
	{


		public int changeSetType ;
		public Dictionary< int, int > charPartChangeInfos ;

		public CharChangePartReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/change/part"; } }
	}

	public class CharChangePartRes : Res_Valrinor
	{

		public UserMoney money ;

		public Dictionary< int, int > charPartChangeInfos ;

		public CharChangePartRes() : base() {}
	}
}
