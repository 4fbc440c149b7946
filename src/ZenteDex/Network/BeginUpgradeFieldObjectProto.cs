/*
 * Starts an upgrade of one placed field object toward targetItemId. The response reports money,
 * the changed object, and stack item and dressroom item changes.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class BeginUpgradeFieldObjectReq : Req_Valrinor
	{

		public long fieldObjectId ;
		public int targetItemId ;

		public BeginUpgradeFieldObjectReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/object/upgrade/begin"; } }
	}

	public class BeginUpgradeFieldObjectRes : Res_Valrinor
	{

		public UserMoney money ;

		public UserFieldObject updatedFieldObject ;

		/// <summary>
		/// Stack item changes are keyed by int and dressroom item changes by long, the same key
		/// types used in the other responses here.
		/// </summary>
		public ModifiedInfo< int, UserStackItem > modifiedStackItems ;
		public ModifiedInfo< long, UserDressroomItem > modifiedDressroomItems ;

		public BeginUpgradeFieldObjectRes() : base() {}
	}
}
