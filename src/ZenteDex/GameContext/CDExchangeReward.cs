/*
 * Holds one exchange reward for binding: SetItem stores the item id and per-unit amount, and
 * SetItemCount multiplies that amount by the chosen count into RewardValue. Reward objects are
 * reused across selections, so SetItem followed by SetItemCount refreshes one fully.
 */
using EZData;

namespace ZenteDex.GameContext
{
    public class CDExchangeReward : Context
    {
        private int m_ItemId;
        private int m_ItemValue;

        public CDExchangeReward() : base() { }

        public PropertyBool IsShowProperty { get { return _privateIsShowProperty; } }
        private readonly PropertyBool _privateIsShowProperty = new PropertyBool();
        public bool IsShow {
            get { return this.IsShowProperty.GetValue(); }
            set { this.IsShowProperty.SetValue(value); }
        }

        public PropertyInt ItemIdProperty { get { return _privateItemIdProperty; } }
        private readonly PropertyInt _privateItemIdProperty = new PropertyInt();
        public int ItemId {
            get { return this.ItemIdProperty.GetValue(); }
            set { this.ItemIdProperty.SetValue(value); }
        }

        public PropertyInt RewardValueProperty { get { return _privateRewardValueProperty; } }
        private readonly PropertyInt _privateRewardValueProperty = new PropertyInt();
        public int RewardValue {
            get { return this.RewardValueProperty.GetValue(); }
            set { this.RewardValueProperty.SetValue(value); }
        }

        public void SetItem(int id, int value)
        {
            m_ItemId = id;
            m_ItemValue = value;
            this.ItemId = m_ItemId;
        }

        /// <summary>
        /// RewardValue is recomputed only here; a unit amount of 5 at count 3 gives 15, and SetItem
        /// alone leaves the previous value showing.
        /// </summary>
        public void SetItemCount(int nCnt)
        {
            this.RewardValue = m_ItemValue * nCnt;
        }

    }
}
