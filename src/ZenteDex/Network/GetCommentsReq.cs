/*
 * Paged request with an articleId plus int offset and limit; Url returns the myhome_social
 * getComments address.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetCommentsReq : Req_Valrinor
	{
		public string articleId;

		public int offset;

		public int limit;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/getComments";
			}
		}
	}
}
