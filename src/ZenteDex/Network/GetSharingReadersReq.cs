/*
 * Paged request for the players who shared the article in articeId, using offset and limit to
 * select the page.
 */
namespace ZenteDex.Network
{
    public class GetSharingReadersReq : Req_Valrinor
    {
        public string articeId;

        public int offset;

        public int limit;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getSharingReaders";
            }
        }
    }
}
