/*
 * Request carrying an articleId; Url returns the myhome_social getBestComment address.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetBestCommentReq : Req_Valrinor
	{
		public string articleId;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/getBestComment";
			}
		}
	}
}
