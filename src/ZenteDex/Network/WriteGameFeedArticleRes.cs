/*
 * Reply with the written Article and an int share price type and value.
 */
namespace ZenteDex.Network
{
    public class WriteGameFeedArticleRes : Res_Valrinor
    {
        public Article article;

        public int sharePriceType;

        public int sharePriceValue;
    }
}
