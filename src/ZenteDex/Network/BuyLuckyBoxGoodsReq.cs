/*
 * Request to buy one chosen reward from a lucky box; unlike the draw requests, it names the reward
 * directly through luckyBoxRewardId.
 */
namespace ZenteDex.Network
{
    public class BuyLuckyBoxGoodsReq : Req_Valrinor
    {
        public int luckyBoxId;

        public int luckyBoxRewardId;

        public int channelNumber;

        public int luckyBoxGroupId;

        public int fieldId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/luckyBox/buyLuckyBoxGoods";
            }
        }
    }
}
