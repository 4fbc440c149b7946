/*
 * Parameterless request for recommended hash tags from the social hashtag route.
 */
namespace ZenteDex.Network
{
    public class GetRecommendHashTagsReq : Req_Valrinor
    {
		public override string Url 
		{
			get {
				return "myhome_social://v1/timeline/hashtag/getRecommendHashTags";
			}
		}
    }
}
