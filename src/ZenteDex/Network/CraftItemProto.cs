/*
 * Crafts count units of craftingId at one field object. The response returns the user level and
 * experience, money, stack and dressroom item changes, a map of rare gacha items, and separate
 * buffed experience and buffed item maps.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CraftItemReq : Req_Valrinor
	{
		public long fieldObjectId ;
		public int craftingId ;
		public int count ;

		public CraftItemReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/object/craft"; } }
	}

	public class CraftItemRes : Res_Valrinor
	{
		public const long serialVersionUID = 7817243868603951736L;

		public int craftingId ;
		public int userLevel ;
		/// <summary>
		/// userExp is a long while userLevel is an int; the same split appears in the harvest
		/// responses.
		/// </summary>
		public long userExp ;
		public UserMoney money ;
		public ModifiedInfo< int, UserStackItem > modifiedStackItems ;
		public ModifiedInfo< long, UserDressroomItem > modifiedDressroomItems ;
		public Dictionary< int, int > gachaRareItems ;
		/// <summary>
		/// An int, unlike the long userExp above.
		/// </summary>
		public int buffedExp ;
		public Dictionary< int, int > buffedItemInfo ;

		public CraftItemRes() : base() {}
	}
}
