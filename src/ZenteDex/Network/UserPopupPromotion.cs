/*
 * Promotion data for a user: images, link, view point, purchase type, product, criteria rate, end
 * time and order, plus the bought count against the maximum buy count.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserPopupPromotion
    {
        public int id;
        public string imageUrl;
        public string bannerUrl;
        public string linkUrl;
        public int viewPoint;
        public int purchaseType;
        public int productItemId;
        public int criteriaRate;
        public long endTime;
        public int orderNum;
        public int buyCount;
        public int maxBuyCount;
    }
}
