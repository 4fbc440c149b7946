/*
 * Request for the ids of players who loved an article, named by the articeId field, via
 * getLoveReaderIds.
 */
namespace ZenteDex.Network
{
    public class GetLoveReaderIdsReq : Req_Valrinor
    {
        public string articeId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getLoveReaderIds";
            }
        }
    }
}
