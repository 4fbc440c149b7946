/*
 * Shop set display data: resource names, names and descriptions in Korean, English and Japanese
 * fields, price, sale rate, sort index, date range and sales-day text rows.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserShopSetInfo
    {
        public int shopSetId;
        public string bannerResName;
        public string iconResName;
        public string previewResName;
        /// <summary>
        /// Each language has its own field, so adding a language means adding both a name field and
        /// a description field.
        /// </summary>
        public string name_Kor;
        public string name_Eng;
        public string name_Jpn;
        public string desc_Kor;
        public string desc_Eng;
        public string desc_Jpn;
        public int buyPriceType;
        public int buyPriceValue;
        public int saleRate;
        public int iconTag;
        public int sortIndex;
        public long startDate;
        public long endDate;
        public bool showSalesDay;
        public string salesDayUpperRow;
        public string salesDayUnderRow;
    }
}
