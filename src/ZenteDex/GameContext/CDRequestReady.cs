/*
 * Backs the form for posting a new request: the player picks an item count and a unit price, and
 * the context works out reward, commission and total cost. SetCountInfo and SetPriceInfo store
 * values and disable the plus and minus buttons at their limits. UpdatePriceInfo then recomputes
 * the gold amounts from CountValue, PriceValue and ItemData, and enables the request button only
 * when the player's gold covers the total. UpdatePriceInfo does nothing while ItemData is null, so
 * ItemData must be set first. RecentRequestPrice keeps a formatted text copy of itself up to date,
 * and Get returns the one shared instance.
 */
namespace ZenteDex.GameContext
{
    using EZData;
    using ZenteDex.GameData;

    public class CDRequestReady : Context
    {
        /// <summary>
        /// Backing store for Get; null until Get is first read.
        /// </summary>
        private static CDRequestReady m_instance = null;
        public int PriceChangeUnit;
        /// <summary>
        /// Limits written by SetPriceInfo before the price buttons are evaluated.
        /// </summary>
        public int PriceMinValue;
        public int PriceMaxValue;
        /// <summary>
        /// Supplies SellPriceValue for the commission. While it is null, UpdatePriceInfo leaves
        /// every value unchanged.
        /// </summary>
        public DBC_ItemData ItemData;
        private readonly PropertySafeInt _privateCountValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateCountMaxValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privatePriceValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateRewardValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateCommissionValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateAllPriceValueProperty = new PropertySafeInt();
        private readonly PropertyBool _privateIsEnableAddCountButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsEnableMinusCountButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsEnableAddPriceButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsEnableMinusPriceButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsEnableRequestButtonProperty = new PropertyBool();
        private readonly PropertyString _privateHaveItemCountProperty = new PropertyString();
        private readonly PropertyString _privateRecentRequestPriceTextProperty = new PropertyString();
        private readonly PropertyInt _privateRecentRequestPriceProperty = new PropertyInt();

        public CDRequestReady()
        {
        }

        public PropertySafeInt CountValueProperty
        {
            get
            {
                return this._privateCountValueProperty;
            }
        }

        public int CountValue
        {
            get
            {
                return this.CountValueProperty.GetValue();
            }
            set
            {
                this.CountValueProperty.SetValue(value);
            }
        }

        public PropertySafeInt CountMaxValueProperty
        {
            get
            {
                return this._privateCountMaxValueProperty;
            }
        }

        public int CountMaxValue
        {
            get
            {
                return this.CountMaxValueProperty.GetValue();
            }
            set
            {
                this.CountMaxValueProperty.SetValue(value);
            }
        }

        public PropertySafeInt PriceValueProperty
        {
            get
            {
                return this._privatePriceValueProperty;
            }
        }

        public int PriceValue
        {
            get
            {
                return this.PriceValueProperty.GetValue();
            }
            set
            {
                this.PriceValueProperty.SetValue(value);
            }
        }

        public PropertySafeInt RewardValueProperty
        {
            get
            {
                return this._privateRewardValueProperty;
            }
        }

        public int RewardValue
        {
            get
            {
                return this.RewardValueProperty.GetValue();
            }
            set
            {
                this.RewardValueProperty.SetValue(value);
            }
        }

        public PropertySafeInt CommissionValueProperty
        {
            get
            {
                return this._privateCommissionValueProperty;
            }
        }

        public int CommissionValue
        {
            get
            {
                return this.CommissionValueProperty.GetValue();
            }
            set
            {
                this.CommissionValueProperty.SetValue(value);
            }
        }

        public PropertySafeInt AllPriceValueProperty
        {
            get
            {
                return this._privateAllPriceValueProperty;
            }
        }

        public int AllPriceValue
        {
            get
            {
                return this.AllPriceValueProperty.GetValue();
            }
            set
            {
                this.AllPriceValueProperty.SetValue(value);
            }
        }

        public PropertyBool IsEnableAddCountButtonProperty
        {
            get
            {
                return this._privateIsEnableAddCountButtonProperty;
            }
        }

        public bool IsEnableAddCountButton
        {
            get
            {
                return this.IsEnableAddCountButtonProperty.GetValue();
            }
            set
            {
                this.IsEnableAddCountButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsEnableMinusCountButtonProperty
        {
            get
            {
                return this._privateIsEnableMinusCountButtonProperty;
            }
        }

        public bool IsEnableMinusCountButton
        {
            get
            {
                return this.IsEnableMinusCountButtonProperty.GetValue();
            }
            set
            {
                this.IsEnableMinusCountButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsEnableAddPriceButtonProperty
        {
            get
            {
                return this._privateIsEnableAddPriceButtonProperty;
            }
        }

        public bool IsEnableAddPriceButton
        {
            get
            {
                return this.IsEnableAddPriceButtonProperty.GetValue();
            }
            set
            {
                this.IsEnableAddPriceButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsEnableMinusPriceButtonProperty
        {
            get
            {
                return this._privateIsEnableMinusPriceButtonProperty;
            }
        }

        public bool IsEnableMinusPriceButton
        {
            get
            {
                return this.IsEnableMinusPriceButtonProperty.GetValue();
            }
            set
            {
                this.IsEnableMinusPriceButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsEnableRequestButtonProperty
        {
            get
            {
                return this._privateIsEnableRequestButtonProperty;
            }
        }

        public bool IsEnableRequestButton
        {
            get
            {
                return this.IsEnableRequestButtonProperty.GetValue();
            }
            set
            {
                this.IsEnableRequestButtonProperty.SetValue(value);
            }
        }

        public PropertyString HaveItemCountProperty
        {
            get
            {
                return this._privateHaveItemCountProperty;
            }
        }

        public string HaveItemCount
        {
            get
            {
                return this.HaveItemCountProperty.GetValue();
            }
            set
            {
                this.HaveItemCountProperty.SetValue(value);
            }
        }

        public PropertyString RecentRequestPriceTextProperty
        {
            get
            {
                return this._privateRecentRequestPriceTextProperty;
            }
        }

        public string RecentRequestPriceText
        {
            get
            {
                return this.RecentRequestPriceTextProperty.GetValue();
            }
            set
            {
                this.RecentRequestPriceTextProperty.SetValue(value);
            }
        }

        public PropertyInt RecentRequestPriceProperty
        {
            get
            {
                return this._privateRecentRequestPriceProperty;
            }
        }

        public int RecentRequestPrice
        {
            get
            {
                return this.RecentRequestPriceProperty.GetValue();
            }
            set
            {
                this.RecentRequestPriceProperty.SetValue(value);
                // Zero shows as "-". Other values get group separators from the current culture,
                // for example 1234567 becomes "1,234,567" where the separator is a comma.
                this.RecentRequestPriceText = (value != 0) ? string.Format("{0:#,0}", value) : "-";
            }
        }

        public static CDRequestReady Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDRequestReady();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Values are stored as given, without clamping. The lowest count is fixed at 1, so Count 1
        /// with MaxCount 5 enables plus and disables minus, and Count 5 disables plus.
        /// </summary>
        public void SetCountInfo(int Count, int MaxCount)
        {
            this.CountValue = Count;
            this.CountMaxValue = MaxCount;
            this.IsEnableAddCountButton = (this.CountValue >= MaxCount) ? false : true;
            this.IsEnableMinusCountButton = (this.CountValue <= 1) ? false : true;
        }

        public void SetPriceInfo(int CurrentPrice, int MinPrice, int MaxPrice)
        {
            // The limits are stored before the price, so the button checks below compare against
            // the new limits.
            this.PriceMinValue = MinPrice;
            this.PriceMaxValue = MaxPrice;
            this.PriceValue = CurrentPrice;
            // No clamping is done: a price of 120 with a maximum of 100 disables plus and leaves
            // minus enabled.
            this.IsEnableAddPriceButton = (this.PriceValue >= this.PriceMaxValue) ? false : true;
            this.IsEnableMinusPriceButton = (this.PriceValue <= this.PriceMinValue) ? false : true;
        }

        /// <summary>
        /// The commission is the count times the margin over the sell price, divided by
        /// REQUEST_COMMISION_RATE and rounded up. Say count 3, sell price 100 and rate 10. A price
        /// of 120 gives margin 60, commission 6, total 366. A price of 125 gives margin 75, which
        /// is 7.5 rounded up to 8, so the total is 383.
        /// </summary>
        public void UpdatePriceInfo()
        {
            if (this.ItemData != null)
            {
                int reward = this.CountValue * this.PriceValue;
                // The count-times-margin product is computed in int, and only the division is done
                // in double.
                double exactCommission = (this.CountValue * (this.PriceValue - this.ItemData.SellPriceValue)) / ((double) RsServerConstants.Get.REQUEST_COMMISION_RATE);
                int commission = (int) exactCommission;
                // A positive remainder means the division was not exact, so the commission is
                // bumped up by one. With a negative margin, for example −5 with rate 10, the cast
                // gives 0 and the remainder −5 is not positive, so the commission stays 0.
                if (((float) ((this.CountValue * (this.PriceValue - this.ItemData.SellPriceValue)) % RsServerConstants.Get.REQUEST_COMMISION_RATE)) > 0f)
                {
                    commission = ((int) exactCommission) + 1;
                }
                int allPrice = reward + commission;
                this.RewardValue = reward;
                this.CommissionValue = commission;
                this.AllPriceValue = allPrice;
                // The button compares against AllPriceValue as just stored, so it reflects this
                // recalculation.
                this.IsEnableRequestButton = RsGlobalUserMgr.Get.MyData.Profile.Gold >= this.AllPriceValue;
            }
        }
    }
}
