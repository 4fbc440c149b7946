/*
 * Response carrying a single int questId.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class ResetQuestRes : Res_Valrinor
	{
		public int questId;
	}
}
