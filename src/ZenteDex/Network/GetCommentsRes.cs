/*
 * Response with a list of Comment objects and an int commentCount.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetCommentsRes : Res_Valrinor
	{
		public List<Comment> comments;

		public int commentCount;
	}
}
