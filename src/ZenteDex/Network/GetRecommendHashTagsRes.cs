/*
 * Reply listing the recommended hash tags as plain strings, without counts.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetRecommendHashTagsRes : Res_Valrinor
    {
		public List<string> hashTags;
    }
}
