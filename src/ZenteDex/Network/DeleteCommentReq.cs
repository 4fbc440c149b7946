/*
 * Request naming a comment by articleId plus int commentNo; Url uses the myhome_social scheme.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class DeleteCommentReq : Req_Valrinor
	{
		public string articleId;

		public int commentNo;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/deleteComment";
			}
		}
	}
}
