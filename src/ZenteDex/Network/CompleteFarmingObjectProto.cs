/*
 * Completes farming on one object, identified by fieldSeq and a long farmingObjectId. The response
 * echoes fieldSeq and returns the money and the farming object's updated state.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CompleteFarmingObjectReq : Req_Valrinor
	{
		public int fieldSeq ;
		public long farmingObjectId ;

		public CompleteFarmingObjectReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/farming/complete"; } }
	}

	public class CompleteFarmingObjectRes : Res_Valrinor
	{
		public const long serialVersionUID = 8146731816533677803L;

		public int fieldSeq ;
		public UserMoney money ;
		public UserFieldObject userFieldObject ;

		public CompleteFarmingObjectRes() : base() {}
	}
}
