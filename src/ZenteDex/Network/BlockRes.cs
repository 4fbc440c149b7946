/*
 * Response pairing a success flag with an ErrorReason that reads none when left at its default.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BlockRes : Res_Valrinor
	{
		public enum ErrorReason
		{
			none,
			exceedBlockCount
		}

		public bool success;

		public BlockRes.ErrorReason reason;
	}
}
