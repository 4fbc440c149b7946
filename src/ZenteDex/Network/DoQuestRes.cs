/*
 * Response carrying a single int stepId.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class DoQuestRes : Res_Valrinor
	{
		public int stepId;
	}
}
