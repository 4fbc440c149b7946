/*
 * Response type that declares no members of its own.
 */
namespace ZenteDex.Network
{
	public class DeleteCommentRes : Res_Valrinor
	{
	}
}
