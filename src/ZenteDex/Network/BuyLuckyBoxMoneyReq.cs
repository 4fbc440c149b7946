/*
 * Request to draw from a lucky box with currency; count sets how many draws, so the matching
 * response returns a rewardIds list rather than one id.
 */
namespace ZenteDex.Network
{
    public class BuyLuckyBoxMoneyReq : Req_Valrinor
    {
        public int luckyBoxId;

        public int count;

        public int channelNumber;

        public int luckyBoxGroupId;

        public int fieldId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/luckyBox/buyWithMoney";
            }
        }
    }
}
