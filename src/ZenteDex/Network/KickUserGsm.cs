/*
 * Message naming a playerId and deviceId with a KickReason, which defaults to
 * duplicatedConnection, the zero member.
 */
namespace ZenteDex.Network
{
	public class KickUserGsm : Gsm_Valrinor
	{
		public enum KickReason
		{
			duplicatedConnection,
			onCsProcessing,
			leaving
		}

		public string playerId;

		public KickUserGsm.KickReason reason;

		public string deviceId;
	}
}
