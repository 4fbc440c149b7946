/*
 * Request that writes a comment on articleId with the content, the commenter's nickname and level,
 * and the list tagePlayerIds of tagged player ids. The reply returns the new Comment.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class WriteCommentReq : Req_Valrinor
    {
        public string articleId;

        public string content;

        public string commenterNickname;

        public int commenterLevel;

        public List<string> tagePlayerIds;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/comment/writeComment";
            }
        }
    }
}
