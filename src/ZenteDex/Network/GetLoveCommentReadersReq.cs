/*
 * Paged request naming a comment by articeId and commentNo, with int offset and limit; Url uses
 * myhome_social.
 */
namespace ZenteDex.Network
{
	public class GetLoveCommentReadersReq : Req_Valrinor
	{
		public string articeId;

		public int commentNo;

		public int offset;

		public int limit;

		public override string Url
		{
			get
			{
				return "myhome_social://v1/timeline/comment/getLoveCommentReaders";
			}
		}
	}
}
