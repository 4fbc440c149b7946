/*
 * Carries the same object id and target item id as BeginUpgradeFieldObjectReq, plus an isPass flag
 * that the response echoes. The response also returns DecoInfo, money and the updated field
 * object.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CompleteUpgradeFieldObjectReq : Req_Valrinor
	{

		public bool isPass ;

		public long fieldObjectId ;
		public int targetItemId ;

		public CompleteUpgradeFieldObjectReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/object/upgrade/complete"; } }
	}

	public class CompleteUpgradeFieldObjectRes : Res_Valrinor
	{

		public DecoInfo decoInfo ;

		public bool isPass ;

		public UserMoney money ;

		public UserFieldObject updatedFieldObject ;

		public CompleteUpgradeFieldObjectRes() : base() {}
	}
}
