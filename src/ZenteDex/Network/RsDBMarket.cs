/*
 * Holds a user's personal-shop state: a dictionary of listed items keyed by a generated unique
 * key, plus the current slot-expansion index. Items enter through AddMarketItem, which builds a
 * Normal-state RsDBMarketItem, and leave through RemoveMarketItem. Lookups and per-item counts
 * read the same dictionary. MarketOpenSlot raises the expansion index one step at a time, up to
 * the game-data maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    // 개인상점 판매정보
    [VersionAttribute(1)]
    public class RsDBMarket : RsDBVersion, ICloneable
    {
        // 판매중인 상품 정보들
        public Dictionary<long,RsDBMarketItem> m_MyMarketProducts = new Dictionary<long, RsDBMarketItem>();

        // 확장 슬롯 정보
        // 현재 확장 슬롯 인덱스
        private SafeInt m_MarketExpandId = new SafeInt();
        /// <summary>
        /// MarketOpenSlot changes this only in steps of one and never beyond MarketExpandMaxId,
        /// though this public setter accepts any value.
        /// </summary>
        public int MarketExpandId { get { return m_MarketExpandId.Get(); } set { m_MarketExpandId.Set(value); } }


        public object Clone()
        {
            RsDBMarket clone = (RsDBMarket)MemberwiseClone();
            // MemberwiseClone copies only the dictionary reference, so it is replaced here;
            // without this, adding or removing a listing on the clone would also change the
            // original.
            clone.m_MyMarketProducts = RsNetFunction.DeepCopyDictionary<long, RsDBMarketItem>(m_MyMarketProducts);	// 딥카피를 수행을 수동으로...
            return clone;
        }


        public void InitByServer(string userid,RsDBUser dbUser)
        { }


        //----------------------------------------------------
        // 판매 아이템 관련
        //----------------------------------------------------
        public Dictionary<long, RsDBMarketItem> GetMyMarketProducts() { return m_MyMarketProducts; }
        /// <summary>
        /// Returns null when the key is absent rather than throwing, so callers must check the
        /// result.
        /// </summary>
        public RsDBMarketItem FindMarketItem(long Uniquekey)
        {
            if (m_MyMarketProducts.ContainsKey(Uniquekey) == true)
                return m_MyMarketProducts[Uniquekey];
            return null;
        }

        // 마켓에 아이템 등록
        public RsDBMarketItem AddMarketItem(string userid,int ItemId, int ItemCount, int RewardUnitValue, int SkinColorIdA, int SkinColorIdB)
        {
            long NewKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBMarket.AddProduct");
            // New listings start in the Normal state, with SignUpTime set to the current
            // RsTimeSystem time by the constructor.
            RsDBMarketItem NewItem = new RsDBMarketItem(userid, NewKey, ItemId, ItemCount, RewardUnitValue, SkinColorIdA, SkinColorIdB);
            // If the generated key is already present, or the dictionary is null, the new item is
            // discarded and null is returned, so a null result means nothing was listed.
            if (m_MyMarketProducts != null && m_MyMarketProducts.ContainsKey(NewKey) == false)
            {
                m_MyMarketProducts.Add(NewKey, NewItem);
                return NewItem;
            }
            return null;
        }
        public bool RemoveMarketItem(long Uniquekey)
        {
            // Returns false and leaves the dictionary untouched when the key is absent.
            if (m_MyMarketProducts.ContainsKey(Uniquekey) == true)
            {
                m_MyMarketProducts.Remove(Uniquekey);
                return true;
            }
            return false;
        }

        // 개인 상점 슬롯 확장
        public bool MarketOpenSlot()
        {
            // Example: with MarketExpandId 2 and MarketExpandMaxId 3, NewExpandId is 3, so the
            // index becomes 3 and true is returned; a second call computes 4, fails the check and
            // leaves the index at 3.
            int NewExpandId = (MarketExpandId + 1);
            bool bSuccess = (NewExpandId <= RsNetGameData.Get.MarketExpandMaxId);
            if (bSuccess == true)
            {
                MarketExpandId = NewExpandId;
                return true;
            }
            return false;
        }

        // 특정 아이템의 갯수 체크(독점 거래 체크)
        public int GetMarketItemCount(int ItemId)
        {
            int ItemCount = 0;
            foreach (KeyValuePair<long, RsDBMarketItem> Kvp in m_MyMarketProducts)
            {
                // Only Normal-state listings count, so items in any other state, including None
                // from the parameterless constructor, are ignored; three listings of item 100 with
                // one not Normal give 2.
                if (Kvp.Value.ItemId == ItemId && Kvp.Value.MarketItemState == eMarketItemState.Normal)
                    ItemCount++;
            }
            return ItemCount;
        }
        /// <summary>
        /// Uses the same filter as GetMarketItemCount, so for the same ItemId the list's Count
        /// equals that method's result; the list is new but holds the stored item objects.
        /// </summary>
        public List<RsDBMarketItem> GetMarketItems(int ItemId)
        {
            List<RsDBMarketItem> Items = new List<RsDBMarketItem>();
            foreach (KeyValuePair<long, RsDBMarketItem> Kvp in m_MyMarketProducts)
            {
                if (Kvp.Value.ItemId == ItemId && Kvp.Value.MarketItemState == eMarketItemState.Normal)
                    Items.Add(Kvp.Value);
            }
            return Items;
        }
    } // class RsDBMarket


    /// <summary>
    /// One shop listing: seller id, unique key, item id and count, unit price, two skin-colour ids,
    /// listing time and buyer display details.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBMarketItem : RsDBVersion, ICloneable
    {
        public eMarketItemState MarketItemState; // 아이템 거래 상태
        public string UserID; // 등록자 정보

        // 각 항목마다 유일하게 설정해줘야 하는 넘버
        private SafeInt64 m_UniqueKey = new SafeInt64(); // 판매 상품 마다 가지는 유니크 키 
        public Int64 UniqueKey { get { return m_UniqueKey.Get(); } set { m_UniqueKey.Set(value); } }

        private SafeInt m_ItemId = new SafeInt();
        public int ItemId { get { return m_ItemId.Get(); } set { m_ItemId.Set(value); } }

        private SafeInt m_ItemCount = new SafeInt(); 
        public int ItemCount { get { return m_ItemCount.Get(); } set { m_ItemCount.Set(value); } }

        private SafeInt m_RewardValue = new SafeInt(); // 아이템 단위 가격
        public int RewardUnitValue { get { return m_RewardValue.Get(); } set { m_RewardValue.Set(value); } }
        /// <summary>
        /// Computed on each read as unit price times count, for example 150 × 4 = 600; because it
        /// is not stored, it follows later changes to either value.
        /// </summary>
        public int RewardAllValue { get { return ((RewardUnitValue) * ItemCount); } }

        private SafeFloat m_CommissionRate = new SafeFloat(); // 수수료 퍼센트

        private SafeInt m_SkinColorIdA = new SafeInt();
        public int SkinColorIdA { get { return m_SkinColorIdA.Get(); } set { m_SkinColorIdA.Set(value); } }

        private SafeInt m_SkinColorIdB = new SafeInt();
        public int SkinColorIdB { get { return m_SkinColorIdB.Get(); } set { m_SkinColorIdB.Set(value); } }

        public DateTime SignUpTime = new DateTime();

        // 구매한 사람 정보(닉네임, 프로필 사진 주소)
        public string PurchaseUserProfileUrl = string.Empty;
        public string PurchaseUserNickName = string.Empty;



        /// <summary>
        /// Used when no listing data is supplied; state None keeps such an item out of RsDBMarket's
        /// Normal-only counts and lists.
        /// </summary>
        public RsDBMarketItem()
        {
            MarketItemState = eMarketItemState.None;
        }
        public RsDBMarketItem(string UserID, long UniqueKey,int ItemId, int ItemCount, int RewardUnitValue, int SkinColorIdA, int SkinColorIdB)
        {
            this.UserID = UserID;

            this.MarketItemState = eMarketItemState.Normal;
            this.UniqueKey = UniqueKey;
            this.ItemId = ItemId;
            this.ItemCount = ItemCount;
            this.RewardUnitValue = RewardUnitValue;
            this.SignUpTime = RsTimeSystem.UtcNow;
            this.SkinColorIdA = SkinColorIdA;
            this.SkinColorIdB = SkinColorIdB;
        }

        public object Clone()
        {
            // Shallow copy only: each field is copied as MemberwiseClone copies it, with no
            // per-field handling like RsDBMarket.Clone gives its dictionary.
            RsDBMarketItem clone = (RsDBMarketItem)MemberwiseClone();
            return clone;
        }
    } // class RsDBMarketItem

} // end namespace ZenteDex.Network
