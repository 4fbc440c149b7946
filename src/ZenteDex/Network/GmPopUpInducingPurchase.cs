/*
 * Popup purchase configuration: image, banner and link strings, purchase and connect types, level
 * and criteria limits, buy cap, display time, start and end times, and order. UserPopupPromotion
 * carries a subset of these fields plus buyCount.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class GmPopUpInducingPurchase
    {
        public int id;
        public string imageUrl;
        public string bannerUrl;
        public string linkUrl;
        public int viewPoint;
        public int purchaseType;
        public int displayTime;
        public int productItemId;
        public int criteriaRate;
        public int criteriaLevel;
        public int minLevel;
        public int maxLevel;
        public int connectType;
        public int connectTypeValue;
        public int maxBuyCount;
        public long startTime;
        public long endTime;
        public int orderNum;
    }
}
