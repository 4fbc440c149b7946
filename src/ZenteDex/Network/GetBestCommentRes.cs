/*
 * Response holding a single Comment object.
 */
namespace ZenteDex.Network
{
	public class GetBestCommentRes : Res_Valrinor
	{
		public Comment comment;
	}
}
