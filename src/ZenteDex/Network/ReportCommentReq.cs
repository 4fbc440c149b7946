/*
 * Request naming a comment by articleId and commentNo, with reportType sent as a free string; Url
 * uses myhome_social.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class ReportCommentReq : Req_Valrinor
	{
		public string articleId;

		public int commentNo;

		public string reportType;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/reportComment";
			}
		}
	}
}
