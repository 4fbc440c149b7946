/*
 * Request naming a comment by articleId and commentNo with a loveOrNot flag; Url uses
 * myhome_social.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class LoveCommentReq : Req_Valrinor
	{
		public string articleId;

		public int commentNo;

		public bool loveOrNot;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/loveComment";
			}
		}
	}
}
