/*
 * Loading screen content: image, article and inducing image lists, banned word and lucky box guide
 * URLs, and an isTestData flag.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetLoadingImageRes : Res_Valrinor
    {
        public List<LoadingImage> loadingImages;

        public List<LoadingArticle> loadingArticles;

        public List<InducingImage> inducingImages;

        public string bannedWordUrl;

        public string luckyBoxGuideUrl;

        public bool isTestData;
    }
}
