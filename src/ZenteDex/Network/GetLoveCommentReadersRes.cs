/*
 * Response with a BriefPlayer list and an int loveCount.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetLoveCommentReadersRes : Res_Valrinor
	{
		public List<BriefPlayer> players;

		public int loveCount;
	}
}
