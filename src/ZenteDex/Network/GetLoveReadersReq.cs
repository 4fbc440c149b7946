/*
 * Paged request for the players who loved the article in articeId. The offset and limit fields
 * pick the page, unlike the id-only getLoveReaderIds.
 */
namespace ZenteDex.Network
{
    public class GetLoveReadersReq : Req_Valrinor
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
                return "myhome_social://v1/timeline/article/getLoveReaders";
            }
        }
    }
}
