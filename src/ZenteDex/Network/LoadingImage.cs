/*
 * Loading image entry: URL, resource and app flags, a show flag and a rolling time.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class LoadingImage
    {
        public int id;
        public string imageUrl;
        public bool isResource;
        public bool isApp;
        public bool isShow;
        public int rollingTime;
    }
}
