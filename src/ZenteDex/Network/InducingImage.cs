/*
 * Image entry with a URL, an order number and a show flag.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class InducingImage
    {
        public int id;
        public string imageUrl;
        public int orderNum;
        public bool isShow;
    }
}
