/*
 * Request naming a comment by articleId and commentNo with content text and a tagePlayerIds list
 * of player id strings; Url uses myhome_social.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class ModifyCommentReq : Req_Valrinor
	{
		public string articleId;

		public int commentNo;

		public string content;

		public List<string> tagePlayerIds;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/modifyComment";
			}
		}
	}
}
