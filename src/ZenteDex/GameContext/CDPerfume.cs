/*
 * Holds the three perfume buff slots for the UI, rebuilds them from either of two server
 * snapshots, and tracks perfumes whose time ran out until they are reported. The constructor wires
 * every slot's timer callbacks to AddExpiredPerfumeItem and CheckExpired, so a slot that expires
 * on the client queues its item id and slot index here and triggers a check. CheckExpired sends an
 * expired-perfume request only after Init has enabled checking and while the queue is non-empty,
 * then recomputes IsShowPerfume. NoticeExpired later hands each queued item to the room-top window
 * and empties the queue. SetByDB refills the slots in place, keeping a perfume in the slot it
 * already occupies.
 */
using System.Collections.Generic;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDPerfume : Context
    {
        #region FIELD
        /// <summary>
        /// 향수 슬롯 최대 갯수.
        /// </summary>
        public static readonly int PERFUME_SLOT_MAX = 3;

        /// <summary>
        /// 향수슬롯 데이터.
        /// </summary>
        CDPerfumeSlot[] m_PerfumeSlots;

        /// <summary>
        /// 결과창에서 실행된 프로젝트라면 끈다.
        /// </summary>
        bool EnableCheckExpired = false;

        /// <summary>
        /// 선택한 슬롯 인덱스.
        /// </summary>
        public int SelectedIndex = -1;
        /// <summary>
        /// 만료된 향수 아이템들
        /// </summary>
        List<ExpiredPerfumeItem> m_ExpiredPerfumeItems = new List<ExpiredPerfumeItem>();
        #endregion

        #region CLASS
        /// <summary>
        /// Queue entry for a perfume whose time ran out: the item id plus the slot index reported
        /// with the notice. AddExpiredPerfumeItem keeps at most one entry per item id.
        /// </summary>
        private class ExpiredPerfumeItem
        {
            /// <summary>
            /// 아이템 아이디
            /// </summary>
            public int ItemId = 0;
            /// <summary>
            /// 슬롯 인덱스
            /// </summary>
            public int SlotIndex = 0;

            public ExpiredPerfumeItem(int itemId, int slotIndex)
            {
                ItemId = itemId;
                this.SlotIndex = slotIndex;
            }
        }
        #endregion

        #region CONSTRUCT
        /// <summary>
        /// Builds the fixed array of PERFUME_SLOT_MAX slots and gives each its position and the two
        /// callbacks. CDPerfumeSlot.Init leaves these untouched, and SetByDB uses Init to reset
        /// unclaimed slots, so the wiring only needs to be set once here.
        /// </summary>
        public CDPerfume()
        {
            SelectedIndex = -1;
            if (m_PerfumeSlots == null)
            {
                m_PerfumeSlots = new CDPerfumeSlot[PERFUME_SLOT_MAX];
            }

            for (int i = 0; i < PERFUME_SLOT_MAX; ++i)
            {
                if (m_PerfumeSlots[i] == null)
                {
                    m_PerfumeSlots[i] = new CDPerfumeSlot();
                }
                m_PerfumeSlots[i].SlotIndex = i;
                m_PerfumeSlots[i].AddExpiredFunc = AddExpiredPerfumeItem;
                m_PerfumeSlots[i].CheckExpiredFunc = CheckExpired;
            }
        }
        #endregion

        #region PROPERTY
        /// <summary>
        /// 첫번째 향수 슬롯.
        /// </summary>
        public CDPerfumeSlot Slot1
        {
            get { return PerfumeSlots[0]; }
        }

        /// <summary>
        /// 두번째 향수 슬롯.
        /// </summary>
        public CDPerfumeSlot Slot2
        {
            get { return PerfumeSlots[1]; }
        }

        /// <summary>
        /// 세번째 향수 슬롯.
        /// </summary>
        public CDPerfumeSlot Slot3
        {
            get { return PerfumeSlots[2]; }
        }

        /// <summary>
        /// 현재 선택된 향수 슬롯
        /// </summary>
        public CDPerfumeSlot Current
        {
            get
            {
                // Returns null while nothing is selected (SelectedIndex starts at -1) or the index
                // is out of range, so callers such as UpdateTimeText check for null first.
                if(SelectedIndex >= 0 && SelectedIndex < m_PerfumeSlots.Length)
                {
                    return m_PerfumeSlots[SelectedIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// 슬롯
        /// </summary>
        public CDPerfumeSlot[] PerfumeSlots { get { return m_PerfumeSlots; } }

        /// <summary>
        /// 만료된 향수 아이템들
        /// </summary>
        List<ExpiredPerfumeItem> ExpiredPerfumeItems { get { return m_ExpiredPerfumeItems; } }
        #endregion

        #region METHOD
        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {
            // Checking stays off until this runs, so expiries queued earlier are only requested
            // now; the immediate CheckExpired sends any that are already queued.
            EnableCheckExpired = true;
            CheckExpired();
        }

        /// <summary>
        /// 비어있는 슬롯 찾기.
        /// </summary>
        int GetEmptySlot()
        {
            for (int i = 0; i < PERFUME_SLOT_MAX; ++i)
            {
                // A slot the client cleared after expiry counts as free, just like an empty one.
                // The lowest such index wins, and -1 means all three slots are Used or End.
                if ( (PerfumeSlots[i].CurrentStatus == CDPerfumeSlot.eStatus.Empty) || (PerfumeSlots[i].CurrentStatus == CDPerfumeSlot.eStatus.RemoveByClient))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// itemId 와 일치하는 슬롯 찾기
        /// </summary>
        void FindPerfume(int itemId)
        {
            System.Predicate<CDPerfumeSlot> match = (CDPerfumeSlot p) => { return p.ItemId == itemId; };
            System.Array.Find(PerfumeSlots, match);
        }

        /// <summary>
        /// 만료된 아이템 저장.
        /// </summary>
        void AddExpiredPerfumeItem(int itemId, int slotIndex)
        {
            // Deduplicates by item id only: a second expiry for the same item keeps the first
            // entry and its slot index.
            System.Predicate<ExpiredPerfumeItem> match = (ExpiredPerfumeItem d) => { return d.ItemId == itemId; };
            ExpiredPerfumeItem find = ExpiredPerfumeItems.Find(match);
            if (find == null)
            {
                ExpiredPerfumeItems.Add(new ExpiredPerfumeItem(itemId, slotIndex));
            }
        }

        public CDPerfumeSlot GetPerfumeSlot(int index)
        {
            // Out-of-range indices, including the -1 no-selection value, yield null instead of
            // throwing.
            if (index < 0 || index >= PERFUME_SLOT_MAX)
                return null;
            else
                return PerfumeSlots[index];
        }

        /// <summary>
        /// 선택한 슬롯 인덱스 정하기.
        /// </summary>
        public void SelectSlot(int index)
        {
            // The index is stored even when it is out of range, and Current and GetCurrentSlot
            // then return null. Name and unlimited time text are pushed to the bound properties
            // only for a valid slot; limited time text is filled later by UpdateTimeText.
            SelectedIndex = index;

            CDPerfumeSlot data = GetPerfumeSlot(index);
            if(data != null)
            {
                SelectedPerfumeName = data.Name;
                if(data.IsUnlimited == true)
                {
                    SelectedPerfumeTimeText = RsString.Get(Ref_GameString.Buff_Time_Unlimit);
                }
            }
        }

        /// <summary>
        /// 현재 선택한 향수
        /// </summary>
        public CDPerfumeSlot GetCurrentSlot()
        {
            if (SelectedIndex >= 0 && SelectedIndex < PERFUME_SLOT_MAX)
            {
                return m_PerfumeSlots[SelectedIndex];
            }

            return null;
        }


        /// <summary>
        /// 향수 슬롯이 다 찼는지 검사.
        /// true 면 다 찬 상태.
        /// </summary>
        public bool IsFullSlot()
        {
            // Counts slots whose item data resolved (IsEnable), not slots in Used status. With
            // PERFUME_SLOT_MAX at 3, three enabled slots mean full.
            CDPerfumeSlot[] matchs = System.Array.FindAll(PerfumeSlots, (CDPerfumeSlot slot) => { return slot.IsEnable == true; });
            return matchs.Length >= PERFUME_SLOT_MAX;
        }

        /// <summary>
        /// GroupId 가 같은 슬롯 찾기.
        /// </summary>
        public bool IsSameGroup(int groupId, ref CDPerfumeSlot sameSlot)
        {
            // Returns the first enabled slot in the same group. When none matches, sameSlot is
            // left as the caller passed it and the method returns false.
            CDPerfumeSlot result = System.Array.Find<CDPerfumeSlot>(PerfumeSlots, (CDPerfumeSlot slot) => 
            {
                return slot.IsEnable && slot.GroupId == groupId;
            });

            if (result != null)
            {
                sameSlot = result;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 현재 슬롯에 존재하는 버프의 해당 팩터값을 반환
        /// </summary>
        public List<int> GetBuffValues(Ref_BuffDesc buffDesc)
        {
            // Collects factor values from every slot's item data under the given buff description,
            // so two perfumes with the same buff both contribute; e.g. slot values [5] and [3, 2]
            // give [5, 3, 2].
            var result = new List<int>();
            foreach (var slot in PerfumeSlots)
            {
                if (slot != null)
                {
                    var itemBuff = RsUtil.GetItemBuffValues(slot.ItemData);
                    if (itemBuff.ContainsKey(buffDesc))
                    {
                        result.AddRange(itemBuff[buffDesc]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 현재 슬롯에 존재하는 버프의 해당 팩터값의 총합을 반환
        /// </summary>
        public int GetBuffValue(Ref_BuffDesc buffDesc)
        {
            // Sums the list from GetBuffValues; for [5, 3, 2] the total is 10, and it is 0 when no
            // slot carries the buff.
            int result = 0;
            List<int> values = GetBuffValues(buffDesc);
            for (int i = 0, length = values.Count; i < length; i++)
            {
                var value = values[i];
                result += value;
            }
            return result;
        }

        /// <summary>
        /// 남은 시간 텍스트를 갱신한다.
        /// </summary>
        public void UpdateTimeText()
        {
            // Unlimited perfumes keep the fixed text set by SelectSlot, so only timed ones are
            // refreshed from the slot's remaining time.
            if (Current != null && !Current.IsUnlimited)
            {
                Current.UpdateTimeText();
                SelectedPerfumeTimeText = Current.RemainTimeText;
            }
        }

        /// <summary>
        /// 향수 사용 표시.
        /// 이 변수는 CDRoomTop.IsShowPerfume 함수에서만 사용해야한다.
        /// </summary>
        public void UpdateShowPerfume(bool isUpdateNotice)
        {
            // The indicator hides only when no slot is in use and there is nothing to notify. A
            // pending notice keeps it shown even when every slot is empty.
            if (IsEmptyPerfume && isUpdateNotice == false)
            {
                IsShowPerfume = false;
            }
            else
            {
                IsShowPerfume = true;
            }
            
        }

        /// <summary>
        /// CDPerfumeSlot의 갯수만큼 slot이 Used(사용중)인 경우의 ItemID 리스트를 만든다.
        /// </summary>
        public List<int> GetItemIDList()
        {
            // Only Used slots count; End, Empty and RemoveByClient slots are skipped, so the list
            // may hold fewer than three ids.
            List<int> itemIDList = new List<int>();
            for (int i = 0; i < CDPerfume.PERFUME_SLOT_MAX; ++i)
            {
                CDPerfumeSlot slot = GetPerfumeSlot(i);
                if (slot.CurrentStatus == CDPerfumeSlot.eStatus.Used)
                {
                    itemIDList.Add(slot.ItemId);
                }
            }

            return itemIDList;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, adding the item ids of in-use slots
        /// whose first buff is a bone effect.
        /// </summary>
        public void GetEffectBuffItemIDList(ref List<int> effectBuffIDList)
        {
            for (int i = 0; i < CDPerfume.PERFUME_SLOT_MAX; ++i)
            {
                CDPerfumeSlot slot = GetPerfumeSlot(i);
                if (slot.CurrentStatus == CDPerfumeSlot.eStatus.Used && slot.IsEffectBuff)
                {
                    effectBuffIDList.Add(slot.ItemId);
                }
            }
        }

        #endregion

        #region NETWORK
        /// <summary>
        /// DB에서 읽은 데이터 넣기.
        /// </summary>
        public void SetByDB(RsDBPerfume dbPerfume)
        {
            // The expired queue is rebuilt from this snapshot, so entries queued by client timers
            // are dropped before the server list is read.
            ExpiredPerfumeItems.Clear();

            //dbPerfume.ListSlot 의 수가 0 일 수도 있다.
            if (dbPerfume != null)
            {
                // usedSlotList records the slot indices claimed by valid perfumes; every other
                // slot is reset afterwards.
                List<int> usedSlotList = new List<int>();
                List<int> expiredSlotList = new List<int>();
                List<RsDBPerfumeSlot> pendingSlotList = new List<RsDBPerfumeSlot>();

                foreach (RsDBPerfumeSlot dbSlot in dbPerfume.Slots.Values)
                {
                    if (dbSlot != null)
                    {
                        //이미 유효시간이 지났다면
                        if (dbSlot.IsExpired)
                        {
                            // Expired server entries never occupy a slot; they only become notices
                            // below.
                            expiredSlotList.Add(dbSlot.ItemId);
                        }
                        //유효한 시간의 향수라면
                        else
                        {
                            // A perfume that is already shown is updated in the slot it occupies,
                            // so its position stays the same across refreshes.
                            CDPerfumeSlot sameSlot = System.Array.Find(PerfumeSlots, (CDPerfumeSlot p) => { return p.ItemId == dbSlot.ItemId; });
                            //향수아이템이 이미 슬롯에 들어있다면
                            if (sameSlot != null)
                            {
                                // CDPerfumeSlot.SetByDB ends with the slot in Used status when the
                                // item id is positive, so GetEmptySlot will not hand it out again
                                // in this pass.
                                sameSlot.SetByDB(dbSlot);
                                usedSlotList.Add(sameSlot.SlotIndex);
                            }
                            //아직 향수아이템을 슬롯에 넣지 않았다면
                            else
                            {
                                // A new perfume takes the lowest free slot. Slots still holding
                                // items from the previous snapshot do not count as free yet.
                                int i = GetEmptySlot();
                                // If all three slots are taken, further valid server slots wait
                                // until unclaimed slots are reset.
                                if (i >= 0 && i < PerfumeSlots.Length)
                                {
                                    PerfumeSlots[i].SetByDB(dbSlot);
                                    usedSlotList.Add(i);
                                }
                                else
                                {
                                    pendingSlotList.Add(dbSlot);
                                }

                            }
                        }
                    }
                }

                // Any slot not claimed in this pass is reset to Empty. This clears perfumes the
                // server no longer reports and frees room for the pending ones.
                for (int i = 0; i < PERFUME_SLOT_MAX; i++)
                {
                    if (usedSlotList.Contains(i) == false)
                        PerfumeSlots[i].Init();
                }

                // Pending perfumes fill the freed slots in arrival order. Any beyond the number of
                // free slots get no slot.
                for (int p = 0; p < pendingSlotList.Count; p++)
                {
                    int slot = GetEmptySlot();
                    if (slot >= 0 && slot < PerfumeSlots.Length)
                    {
                        PerfumeSlots[slot].SetByDB(pendingSlotList[p]);
                        usedSlotList.Add(slot);
                    }
                }

                // Expired items get consecutive slot indices starting at the first free slot; e.g.
                // first free slot 1 with two expired items gives indices 1 and 2, which
                // NoticeExpired later passes to the room-top window.
                int emptySlot = GetEmptySlot();
                for(int i =0;i<expiredSlotList.Count;i++)
                {
                    AddExpiredPerfumeItem(expiredSlotList[i], emptySlot + i);
                }

                // Perfumes placed from the pending list count as claims here too.
                IsEmptyPerfume = usedSlotList.Count == 0;
            }

            // Runs even for a null snapshot, so the request and the visibility flag follow the
            // now-cleared queue.
            CheckExpired();
        }

        /// <summary>
        /// DB에서 읽은 데이터 넣기.
        /// </summary>
        public void SetByDB(Dictionary<int, UserItemConsumingBuff> itemConsumingBuffInfo)
        {
            // Same reconciliation as the RsDBPerfumeSlot overload, driven by consuming-buff
            // records: isDisplayExpired decides expiry, and slots are matched and filled by item
            // id.
            ExpiredPerfumeItems.Clear();

            if (itemConsumingBuffInfo != null)
            {
                List<int> usedSlotList = new List<int>();
                List<int> expiredSlotList = new List<int>();
                List<UserItemConsumingBuff> pendingBuffList = new List<UserItemConsumingBuff>();

                foreach (UserItemConsumingBuff itemConsumingBuff in itemConsumingBuffInfo.Values)
                {
                    if (itemConsumingBuff != null)
                    {
                        //이미 유효시간이 지났다면
                        if (itemConsumingBuff.isDisplayExpired)
                        {
                            expiredSlotList.Add(itemConsumingBuff.itemId);
                        }
                        //유효한 시간의 향수라면
                        else
                        {
                            CDPerfumeSlot sameSlot = System.Array.Find(PerfumeSlots, (CDPerfumeSlot p) => { return p.ItemId == itemConsumingBuff.itemId; });
                            //향수아이템이 이미 슬롯에 들어있다면
                            if (sameSlot != null)
                            {
                                sameSlot.SetByDB(itemConsumingBuff);
                                usedSlotList.Add(sameSlot.SlotIndex);
                            }
                            //아직 향수아이템을 슬롯에 넣지 않았다면
                            else
                            {
                                int i = GetEmptySlot();
                                if (i >= 0 && i < PerfumeSlots.Length)
                                {
                                    PerfumeSlots[i].SetByDB(itemConsumingBuff);
                                    usedSlotList.Add(i);
                                }
                                else
                                {
                                    pendingBuffList.Add(itemConsumingBuff);
                                }

                            }
                        }
                    }
                }

                for (int i = 0; i < PERFUME_SLOT_MAX; i++)
                {
                    if (usedSlotList.Contains(i) == false)
                        PerfumeSlots[i].Init();
                }

                for (int p = 0; p < pendingBuffList.Count; p++)
                {
                    int slot = GetEmptySlot();
                    if (slot >= 0 && slot < PerfumeSlots.Length)
                    {
                        PerfumeSlots[slot].SetByDB(pendingBuffList[p]);
                        usedSlotList.Add(slot);
                    }
                }

                int emptySlot = GetEmptySlot();
                for (int i = 0; i < expiredSlotList.Count; i++)
                {
                    AddExpiredPerfumeItem(expiredSlotList[i], emptySlot + i);
                }

                IsEmptyPerfume = usedSlotList.Count == 0;
            }
            
            CheckExpired();
        }

        /// <summary>
        /// 체크할 목록이 존재하는지 확인 후, 유효시간이 지난 향수가 있는지 체크한다.(주기적으로 수행됨)
        /// </summary>
        private void CheckExpired()
        {
            // Sends the expired-perfume request without waiting for its result. Only NoticeExpired
            // or a new SetByDB empties the queue.
            if (EnableCheckExpired && ExpiredPerfumeItems.Count > 0)
            {
                RsTask.Get.Request(RsRequest._ExpiredPerfume(), false, null);
            }
            
            // The notice flag is true when the room-top window reports a pending perfume notice or
            // expiries are queued, and either keeps the indicator visible.
            UpdateShowPerfume(RsUIMode.WindowRoomTop.IsUpdatePerfumeNotice() || ExpiredPerfumeItems.Count > 0);
        }

        /// <summary>
        /// Does nothing until Init has run, which leaves the queue intact. Otherwise it forwards
        /// every queued item id and slot index to the room-top window and clears the queue, so each
        /// expiry is announced once.
        /// </summary>
        public void NoticeExpired()
        {
            if (EnableCheckExpired == false)
                return;

            if (ExpiredPerfumeItems.Count > 0)
            {
                for (int i = 0; i < ExpiredPerfumeItems.Count; ++i)
                {
                    ExpiredPerfumeItem expItem = ExpiredPerfumeItems[i];
                    if (expItem != null)
                    {
                        RsUIMode.WindowRoomTop.AddPerfumeNotice(expItem.ItemId, expItem.SlotIndex);
                    }
                }
                ExpiredPerfumeItems.Clear();
            }
        }
        #endregion

        #region PROPERTY
        /// <summary>
        /// Each bindable value pairs a Property object for UI binding with a plain property that
        /// reads and writes through it.
        /// </summary>
        public PropertyString SelectedPerfumeNameProperty { get { return _privateSelectedPerfumeNameProperty; } }
        private readonly PropertyString _privateSelectedPerfumeNameProperty = new PropertyString();

        public string SelectedPerfumeName
        {
            get { return SelectedPerfumeNameProperty.GetValue(); }
            set { SelectedPerfumeNameProperty.SetValue(value); }
        }

        public PropertyString SelectedPerfumeTimeTextProperty { get { return _privateSelectedPerfumeTimeTextProperty; } }
        private readonly PropertyString _privateSelectedPerfumeTimeTextProperty = new PropertyString();

        public string SelectedPerfumeTimeText
        {
            get { return SelectedPerfumeTimeTextProperty.GetValue(); }
            set { SelectedPerfumeTimeTextProperty.SetValue(value); }
        }

        public PropertyBool IsEmptyPerfumeProperty { get { return _privateIsEmptyPerfumeProperty; } }
        private readonly PropertyBool _privateIsEmptyPerfumeProperty = new PropertyBool();

        public bool IsEmptyPerfume
        {
            get { return IsEmptyPerfumeProperty.GetValue(); }
            set { IsEmptyPerfumeProperty.SetValue(value); }
        }

        public PropertyBool IsShowPerfumeProperty { get { return _privateIsShowPerfumeProperty; } }
        private readonly PropertyBool _privateIsShowPerfumeProperty = new PropertyBool();

        public bool IsShowPerfume
        {
            get { return IsShowPerfumeProperty.GetValue(); }
            set { IsShowPerfumeProperty.SetValue(value); }
        }
        #endregion
    }
}
