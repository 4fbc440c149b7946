/*
 * Reply carrying the Comment that writeComment created.
 */
namespace ZenteDex.Network
{
    public class WriteCommentRes : Res_Valrinor
    {
        public Comment comment;
    }
}
