/*
 * Loading text entry with a type, article text, a progress value and a show flag.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class LoadingArticle
    {
        public int id;
        public int loadingType;
        public string article;
        public int progress;
        public bool isShow;
    }
}
