/*
 * Keeps the client-side lucky box state as a single persistent Unity object. Init indexes the
 * goods and group tables, and the box list is then rebuilt either from server data (SetByValrinor)
 * or from the local table (InitDummyList). BuyLuckyBox checks tickets and currency and shows a
 * confirmation message box; the box and flags it stores in m_selected, m_bUseTen and m_bUseTicket
 * are read later when the answer arrives and the buy request is queued. SetBuyResult turns the
 * returned reward ids into a shuffled result list and opens the result UI. Per-box "new" tags are
 * kept in etc data, and the tags of boxes in the MyHome group are counted. SetNewTagInfo prunes
 * tags against m_lbids, so the box list must be filled before tag info arrives.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsLuckyBoxMgr : MonoBehaviour
{
    /// <summary>
    /// Group id whose boxes are counted for the new-tag badge and searched by GetLuckyBoxId.
    /// </summary>
    public const int LuckyBoxGroup_MyHome = 1;

    /// <summary>
    /// Group key that GetLayoutScrollList filters by; if no group with this id was loaded, the
    /// scroll list comes back empty.
    /// </summary>
    public static int ShowLuckyBoxGroup = 0;

    /// <summary>
    /// Set when Get creates the host object and cleared with m_instance in OnDestroy, so a Get
    /// after destruction builds a fresh host.
    /// </summary>
    private static bool m_Instancing = false;
    private static RsLuckyBoxMgr m_instance = null;

    // select
    private RsLuckyBoxData m_selected = null;
    /// <summary>
    /// Purchase flags written by BuyLuckyBox or ChangeMPointToItem and read when the confirmation
    /// callback builds the request; ChangeMPointToItem does not touch m_bUseTicket.
    /// </summary>
    private bool m_bUseTen = false;
    private bool m_bUseTicket = false;
    private bool m_bUseMPoint = false;


    /// <summary>
    /// Filled by SetBuyResult in shuffled order; an id whose table lookup gives null is still
    /// added, so readers can meet null entries.
    /// </summary>
    private List<DBC_LBGoods> m_LBGoodsResultList = new List<DBC_LBGoods>();
    /// <summary>
    /// Highest grade in the last result; reset to NoramlCapsule at the start of every SetBuyResult.
    /// </summary>
    private Ref_LBCapsuleType m_HighestCapsuleResult = Ref_LBCapsuleType.NoramlCapsule;

    /// <summary>
    /// All boxes, sorted by sortNum; m_freelbList holds the FREE-priced subset in unsorted
    /// insertion order.
    /// </summary>
    private List<RsLuckyBoxData> m_lbList = new List<RsLuckyBoxData>();
    private List<RsLuckyBoxData> m_freelbList = new List<RsLuckyBoxData>();

    /// <summary>
    /// Box id to its goods rows that passed the IsDBCShow filter in Init.
    /// </summary>
    private Dictionary<int, List<DBC_LBGoods>> m_goods = new Dictionary<int, List<DBC_LBGoods>>();
    /// <summary>
    /// Item id to the boxes offering it, in m_lbList order; a box appears once per goods row with
    /// that item, so it can be listed twice. Only SetByValrinor rebuilds it.
    /// </summary>
    private Dictionary<int, List<RsLuckyBoxData>> m_itemids = new Dictionary<int, List<RsLuckyBoxData>>();
    /// <summary>
    /// Group id to the set of box ids in that group, built once in Init.
    /// </summary>
    private Dictionary<int, HashSet<int>> m_groups = new Dictionary<int, HashSet<int>>();

    /// <summary>
    /// Box ids that have at least one goods row with LBMustItem set.
    /// </summary>
    private HashSet<int> m_mustitems = new HashSet<int>();
    /// <summary>
    /// Ids of the boxes currently in m_lbList; SetNewTagInfo drops tags whose box is not here.
    /// </summary>
    private HashSet<int> m_lbids = new HashSet<int>();

    private RsLuckyBoxTexture m_lbTexture = null;
    /// <summary>
    /// realtimeSinceStartup at the last server list; left unchanged when that list is null and by
    /// the dummy path.
    /// </summary>
    private float m_LastRefreshTime = 0f;

    /// <summary>
    /// Goods id to its daily reward count, compared against LBItemLimit in IsSlodOut.
    /// </summary>
    private Dictionary<int, int> m_dictDailyReward = new Dictionary<int, int>();


    // new tag
    private int m_nHasNewTag = 0;
    /// <summary>
    /// Box id to its new flag; an id with no entry is treated as new by every reader here.
    /// </summary>
    private Dictionary<int, bool> m_tags = new Dictionary<int, bool>();
    /// <summary>
    /// Keys of stored tags whose box is gone; filled by SetNewTagInfo and consumed, then cleared,
    /// by _Request_EtcData.
    /// </summary>
    private List<string> m_etcRemoves = new List<string>();

    /// <summary>
    /// Set to true by SetBuyResult; nothing in this class sets it back.
    /// </summary>
    public static bool IsShowLBResult = false;
    // Sprite
    private HashSet<string> m_RegisteredSpriteNames = new HashSet<string>();
    private Dictionary<int, UIAtlas> m_ttt = new Dictionary<int, UIAtlas>();

    public class RsLuckyBoxNewTagXml
    {
        [XmlElement]
        public Dictionary<int, bool> m_tags = new Dictionary<int, bool>();
    }

    public static bool IsInstancing
    {
        get { return m_Instancing; }
    }

    /// <summary>
    /// Lazily creates a host GameObject kept across scene loads and adds the manager to it.
    /// m_instance is assigned before Init runs, so code reached from Init that calls Get sees this
    /// same object.
    /// </summary>
    public static RsLuckyBoxMgr Get
    {
        get
        {
            if (null == m_instance && false == m_Instancing)
            {
                GameObject host = new GameObject("RsLuckyBoxMgr");
                DontDestroyOnLoad(host);
                m_instance = host.AddComponent<RsLuckyBoxMgr>();

                m_Instancing = true;

                m_instance.Init();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Resets the static fields only for the registered instance, so destroying a stray extra
    /// component leaves the singleton in place.
    /// </summary>
    private void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
            m_Instancing = false;
        }
    }

    public RsLuckyBoxData selectedData
    {
        get { return m_selected; }
    }

    public bool UseTenLuckyBox
    {
        get { return m_bUseTen; }
    }
    
    public bool HasSuperRareResult
    {
        // Compares enum values as ints, so any grade at or above SuperRareCapsule counts.
        get { return ((int)Ref_LBCapsuleType.SuperRareCapsule) <= ((int)m_HighestCapsuleResult); }
    }

    public Ref_LBCapsuleType HighestCapsuleResult
    {
        get { return m_HighestCapsuleResult; }
    }

    /// <summary>
    /// True when at least one free box is both shown and currently usable for free.
    /// </summary>
    public bool IsAvailableFreeLuckyBox
    {
        get
        {
            for (int i = 0; i < m_freelbList.Count; ++i)
            {
                RsLuckyBoxData data = m_freelbList[i];
                if (true == data.isShow && data.IsAvailableFree)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public int LBGoodsResultCount
    {
        get { return m_LBGoodsResultList.Count; }
    }

    public bool IsUseMPoint
    {
        get { return m_bUseMPoint; }
    }

    public bool IsUseTicket
    {
        get { return m_bUseTicket; }
    }

    public float LastRefreshTime
    {
        get { return m_LastRefreshTime; }
    }

    /// <summary>
    /// Rebuilds the goods, must-item and group indexes from the tables, then subscribes the UI
    /// event and, off the Valrinor network, fills the dummy list.
    /// </summary>
    public void Init()
    {
        m_goods.Clear();
        m_mustitems.Clear();

        List<DBC_LBGoods> goods = DBC_LBGoods.GetAll();
        if (null != goods)
        {
            for (int i = 0; i < goods.Count; ++i)
            {
                DBC_LBGoods data = goods[i];
                // Rows that IsDBCShow rejects for their test flag are left out of both indexes.
                if (false == RsUtil.IsDBCShow(true, data.IsTestData))
                    continue;

                // goods
                {
                    List<DBC_LBGoods> list = null;
                    if (false == m_goods.TryGetValue(data.LBId, out list))
                    {
                        list = new List<DBC_LBGoods>();
                        m_goods.Add(data.LBId, list);
                    }

                    list.Add(data);
                }

                // must items
                if (data.LBMustItem)
                {
                    if (false == m_mustitems.Contains(data.LBId))
                    {
                        m_mustitems.Add(data.LBId);
                    }
                }
            }
        }

        // A box id listed twice for the same group is stored once, because each group is a set.
        m_groups.Clear();
        List<DBC_LuckyBoxGroup> groups = DBC_LuckyBoxGroup.GetAll();
        if (null != groups)
        {
            for (int i = 0; i < groups.Count; ++i)
            {
                DBC_LuckyBoxGroup data = groups[i];

                HashSet<int> sets = null;
                if (false == m_groups.TryGetValue(data.LBGroupId, out sets))
                {
                    sets = new HashSet<int>();
                    m_groups.Add(data.LBGroupId, sets);
                }

                if (false == sets.Contains(data.LBId))
                {
                    sets.Add(data.LBId);
                }
            }
        }

        SetEventCallback();

        InitDummyList();
    }

    /// <summary>
    /// Replaces the box lists with server data. If lbList is null, the lists stay empty and the
    /// refresh time and item index are not updated. Each box gets its user info or zeroed free
    /// data, is sorted by sortNum, and then the item index is rebuilt.
    /// </summary>
    public void SetByValrinor(List<LuckyBox> lbList, Dictionary<int, UserLuckyBoxInfo> infoDict)
    {
        m_lbList.Clear();
        m_freelbList.Clear();
        m_lbids.Clear();

        if (null == lbList)
            return;

        m_LastRefreshTime = Time.realtimeSinceStartup;
        for (int i = 0; i < lbList.Count; ++i)
        {
            LuckyBox data = lbList[i];

            RsLuckyBoxData lbData = new RsLuckyBoxData(data.id);
            lbData.SetByValrinor(data);
            
            UserLuckyBoxInfo info = null;
            if (infoDict.TryGetValue(lbData.LBId, out info))
            {
                SetUserLuckyBoxInfo(lbData, info);
            }
            else
            {
                // With no user info, the free count and the cooldown release time are both 0.
                lbData.SetFreeData(0, 0);
            }

            if (lbData.priceType == Type_LBBuyPriceType.FREE)
            {
                m_freelbList.Add(lbData);
            }

            m_lbList.Add(lbData);
            if (false == m_lbids.Contains(lbData.LBId))
            {
                m_lbids.Add(lbData.LBId);
            }
        }

        // List.Sort is not stable, so boxes with equal sortNum can come out in any order.
        m_lbList.Sort((RsLuckyBoxData lhs, RsLuckyBoxData rhs) =>
        {
            return lhs.sortNum.CompareTo(rhs.sortNum);
        });

        // The item index is built after sorting, so each per-item list follows sortNum order.
        SetLuckyBoxByItemId();
    }

    /// <summary>
    /// For example, if box 5 has goods rows for items 100, 100 and 200, the index ends up as 100
    /// mapped to [5, 5] and 200 mapped to [5].
    /// </summary>
    private void SetLuckyBoxByItemId()
    {
        m_itemids.Clear();

        for (int i = 0; i < m_lbList.Count; ++i)
        {
            RsLuckyBoxData lbdata = m_lbList[i];

            // An unknown box id yields an empty list, so the inner loop simply does nothing.
            List<DBC_LBGoods> list = Get.GetLBGoodsList(lbdata.LBId);
            for (int ii = 0; ii < list.Count; ++ii)
            {
                DBC_LBGoods info = list[ii];

                List<RsLuckyBoxData> temp = null;
                if (false == m_itemids.TryGetValue(info.ItemId, out temp))
                {
                    temp = new List<RsLuckyBoxData>();
                    m_itemids.Add(info.ItemId, temp);
                }

                temp.Add(lbdata);
            }
        }
    }

    /// <summary>
    /// Returns the live list, which the next SetBuyResult clears and refills.
    /// </summary>
    public List<DBC_LBGoods> GetResultList()
    {
        return m_LBGoodsResultList;
    }

    /// <summary>
    /// Returns the stored list, shared with the index, or a new empty list that is not stored.
    /// </summary>
    public List<DBC_LBGoods> GetLBGoodsList(int lbid)
    {
        List<DBC_LBGoods> list = null;
        if (false == m_goods.TryGetValue(lbid, out list))
        {
            list = new List<DBC_LBGoods>();
        }

        return list;
    }

    public List<RsLuckyBoxData> GetFreeLBoxList()
    {
        return m_freelbList;
    }

    /// <summary>
    /// Fills the lists straight from the local data table when not on the Valrinor network. The
    /// item-id index is not rebuilt here.
    /// </summary>
    public void InitDummyList()
    {
        // On the Valrinor network, the server list from SetByValrinor is kept untouched.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            return;

        m_lbList.Clear();
        m_freelbList.Clear();
        m_lbids.Clear();

        List<DBC_LuckyBoxInfo> infos = DBC_LuckyBoxInfo.GetAll();
        for (int i = 0; i < infos.Count; ++i)
        {
            DBC_LuckyBoxInfo data = infos[i];

            RsLuckyBoxData lbData = new RsLuckyBoxData(data.LBId);
            m_lbList.Add(lbData);

            if (lbData.priceType == Type_LBBuyPriceType.FREE)
            {
                // Each free dummy box gets a release time 10000 past the current Unix timestamp.
                long releaseTime = RsUtil.DateTimeToUnixTimeStamp(System.DateTime.UtcNow) + 10000;
                lbData.SetFreeData(0, releaseTime);
                m_freelbList.Add(lbData);
            }

            if (false == m_lbids.Contains(lbData.LBId))
            {
                m_lbids.Add(lbData.LBId);
            }
        }

        m_lbList.Sort((RsLuckyBoxData lhs, RsLuckyBoxData rhs) =>
        {
            return lhs.sortNum.CompareTo(rhs.sortNum);
        });
    }

    /// <summary>
    /// Builds slot data for the shown boxes of group ShowLuckyBoxGroup, keeping the sortNum order
    /// of m_lbList.
    /// </summary>
    public List<RsUILayoutItem.DrawData> GetLayoutScrollList()
    {
        List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
        HashSet<int> sets = null;
        if (false == m_groups.TryGetValue(ShowLuckyBoxGroup, out sets))
        {
            return list;
        }

        for (int i = 0; i < m_lbList.Count; ++i)
        {
            RsLuckyBoxData lbData = m_lbList[i];
            if (false == sets.Contains(lbData.LBId))
                continue;

            if (true == lbData.isShow)
            {
                list.Add(new RsUILayoutLuckyBoxSlot.ItemSlotData(lbData));
            }
        }

        return list;
    }

    /// <summary>
    /// Loads the texture prefab on first use, parents it under this object and keeps it across
    /// scenes. If loading fails, it returns null and tries again on the next call.
    /// </summary>
    public Material GetLBMaterial(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;

        if (null == m_lbTexture)
        {
            GameObject go = Instantiate(RsUtil.ResourcesLoad("LuckyBoxTexture", eBundleNameType.Etc, false, false)) as GameObject;
            if (null == go)
            {
                return null;
            }
            go.transform.parent = this.transform;
            DontDestroyOnLoad(go);

            m_lbTexture = go.GetComponent<RsLuckyBoxTexture>();
            if (null == m_lbTexture)
            {
                m_lbTexture = go.AddComponent<RsLuckyBoxTexture>();
            }

            m_lbTexture.InitMaterials();
        }

        if (null != m_lbTexture)
            return m_lbTexture.GetMaterial(name);

        return null;
    }

    /// <summary>
    /// Stores the box with the mileage flag and sends the exchange request at once, without a
    /// confirmation box.
    /// </summary>
    public void ChangeMPointToItem(RsLuckyBoxData data, DBC_LBGoods dbcLBGoods)
    {
        m_selected = data;
        m_bUseTen = false;
        m_bUseMPoint = true;

        RsRequest.ChangeMPointToItem(dbcLBGoods.LBId, dbcLBGoods.LBRewardId);
    }

    /// <summary>
    /// Runs the purchase checks. The selection and flags are stored before the null check, so a
    /// null box still overwrites them. An expired box shows the timeover message instead of
    /// proceeding.
    /// </summary>
    public void BuyLuckyBox(RsLuckyBoxData data, bool useTen, bool bTicket = false)
    {
        m_selected = data;
        m_bUseTen = useTen;
        m_bUseMPoint = false;

        if (null == m_selected)
            return;

        if ( m_selected.isExpired )
        {
            RsString.MsgBox(Ref_MessageBox.Shop_Set_Timeover, OnMsgBox_Expired);
            return;
        }

        long userHavingValue = 0;
        long selectedPrice = 0;
        m_bUseTicket = false;
        // For paid boxes, the ticket is tried first. With ticketAmount 1 and 3 tickets held, a
        // single buy uses the ticket, and a ten-buy uses it only when bTicket is true. Holding 0
        // tickets never counts as enough, even when ticketAmount is 0.
        if (Type_LBBuyPriceType.GOLD == m_selected.priceType || Type_LBBuyPriceType.CASH == m_selected.priceType || Type_LBBuyPriceType.HEART == m_selected.priceType)
        {
            userHavingValue = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_selected.ticketId);
            selectedPrice = m_selected.ticketAmount;
            // 티켓이 있으면 티켓으로 사용하는 것을 우선으로 한다.
            if (false == bTicket)
            {
                m_bUseTicket = (0 < userHavingValue && selectedPrice <= userHavingValue && false == m_bUseTen);
            }
            else
            {
                m_bUseTicket = (0 < userHavingValue && false == (selectedPrice > userHavingValue));
            }
        }

        // Falls back to currency. For example, GOLD with discountValue_1 300 and 250 gold held
        // shows the not-enough box and stops.
        if (false == m_bUseTicket)
        {
            Ref_PriceType priceType = Ref_PriceType.Max;
            switch (m_selected.priceType)
            {
                case Type_LBBuyPriceType.GOLD:
                    userHavingValue = RsGlobalUserMgr.Get.MyData.Profile.Gold;
                    selectedPrice = m_bUseTen ? m_selected.discountValue_10 : m_selected.discountValue_1;
                    priceType = Ref_PriceType.GOLD;
                    break;
                case Type_LBBuyPriceType.CASH:
                    userHavingValue = RsGlobalUserMgr.Get.MyData.Profile.Cash;
                    selectedPrice = m_bUseTen ? m_selected.discountValue_10 : m_selected.discountValue_1;
                    priceType = Ref_PriceType.CASH;
                    break;
                case Type_LBBuyPriceType.HEART:
                    userHavingValue = RsGlobalUserMgr.Get.MyData.Profile.Heart;
                    selectedPrice = m_bUseTen ? m_selected.discountValue_10 : m_selected.discountValue_1;
                    priceType = Ref_PriceType.HEART;
                    break;
                case Type_LBBuyPriceType.FREE:
                    userHavingValue = 0;
                    selectedPrice = 0;
                    break;
                // Any other price type ends the purchase without a message.
                default:
                    return;
            }

            // For FREE both values are 0, so this check always passes and the free-specific checks
            // below decide.
            if (userHavingValue < selectedPrice)
            {
                RsUtil.ShowNotEnoughValueMsgBox(priceType);
                return;
            }
        }


        // Every path that proceeds ends in OnMsgBox_BuyLuckyBox, which reads the stored flags
        // rather than any locals.
        if (m_bUseTicket)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(m_selected.ticketId, true);
            string itemName = null != itemData ? itemData.Name : string.Empty;

            RsString.MsgBox(Ref_MessageBox.LuckyBox_UseTicket, OnMsgBox_BuyLuckyBox,  itemName);
        }
        else
        {
            switch (m_selected.priceType)
            {
                case Type_LBBuyPriceType.GOLD:
                case Type_LBBuyPriceType.CASH:
                case Type_LBBuyPriceType.HEART:
                    {
                        RsString.MsgBox(Ref_MessageBox.LuckyBox_Confirm, OnMsgBox_BuyLuckyBox, m_selected.title);
                    }
                    break;
                case Type_LBBuyPriceType.FREE:
                    {
                        // A free box with no count left, or one still cooling down, gets an
                        // informational box with no callback, so no request is sent.
                        if (m_selected.freeCount <= 0 )
                        {
                            RsString.MsgBox(Ref_MessageBox.LuckyBox_EndFreeType, null);
                            return;
                        }
                        else if (true == m_selected.IsShowRemainTime)
                        {
                            RsString.MsgBox(Ref_MessageBox.LuckyBox_WaitCoolTime, null, m_selected.freeRemainDateString);
                            return;
                        }
                        else
                        {
                            RsString.MsgBox(Ref_MessageBox.LuckyBox_UseFreeType, OnMsgBox_BuyLuckyBox);
                        }
                    }
                    break;
            }
        }
    }

    public void ShowTimeoverMsgBox()
    {
        RsString.MsgBox(Ref_MessageBox.Shop_Set_Timeover, OnMsgBox_Expired);
    }

    /// <summary>
    /// Only a YES answer proceeds. It closes the ticket window and queues the buy with m_selected
    /// and the current ticket and ten flags, so these must not change while the box is open.
    /// </summary>
    private void OnMsgBox_BuyLuckyBox(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (Type_MessageBoxResult.YES == result)
        {
            if (RsUIMode.WindowLuckyboxTicket.IsShowWindow)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowLuckyboxTicket);
            }
            RsTask.Get.Request(RsRequest._Buy_LuckyBox(m_selected, m_bUseTicket, m_bUseTen));
        }
    }

    /// <summary>
    /// Closes the info popup and ticket window, then queues a task that reloads the box list.
    /// </summary>
    private void OnMsgBox_Expired(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        RsUIWindowLuckyBoxInfo window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxInfo>(eRsWindowType.LuckyBox_Popup_Info);
        RsUIWindow.CloseWindow(window);
        if (RsUIMode.WindowLuckyboxTicket.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowLuckyboxTicket);
        }
        RsTask.Get.AddTaskAtNext(new RsTask_LuckyBoxList(true));
    }

    public void SetBuyResult(int reward)
    {
        List<int> list = new List<int>();
        list.Add(reward);

        SetBuyResult(list);
    }

    /// <summary>
    /// Clears the previous result, shuffles the caller's list in place, resolves each id to its
    /// goods row and tracks the highest grade. It then enters the result UI mode and shows the
    /// loading window, or the result window directly for a mileage exchange.
    /// </summary>
    public void SetBuyResult(List<int> list, bool isChangeMPoint = false)
    {
        m_HighestCapsuleResult = Ref_LBCapsuleType.NoramlCapsule;
        m_LBGoodsResultList.Clear();
        if (null == list)
        {
            return;
        }

        if (1 < list.Count)
        {
            for (int iRand = 0; iRand < list.Count; ++iRand)
            {
                // Count random swaps of index pairs in 0 to Count-1; pairs with equal indices are
                // skipped, so some entries may keep their place.
                int iSour = UnityEngine.Random.Range(0, list.Count);
                int iDest = UnityEngine.Random.Range(0, list.Count);

                if (iSour != iDest)
                {
                    int iTemp = list[iSour];
                    list[iSour] = list[iDest];
                    list[iDest] = iTemp;
                }
            }
        }

        for (int i = 0; i < list.Count; ++i)
        {
            int id = list[i];

            DBC_LBGoods lbGoods = DBC_LBGoods.GetData(id);
            m_LBGoodsResultList.Add(lbGoods);

            // Null rows are skipped here. For example, grades Normal, SuperRare and Normal leave
            // SuperRare as the highest.
            if (null != lbGoods && (int)m_HighestCapsuleResult < (int)lbGoods.LBItemGrade)
            {
                m_HighestCapsuleResult = lbGoods.LBItemGrade;
            }
        }

        IsShowLBResult = true;

        RsUIMode.Begin(eRsUIMode.LuckyBox_Result, RsUIMode.eOption.useWindowTask);
        
        if (false == isChangeMPoint)
        {
            RsUIWindowLuckyBoxLoading result = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxLoading>(eRsWindowType.LuckyBox_Progress_Loading);
            RsUIWindow.ShowWindow(result);
        }
        else
        {
            //마일리지 상품 교환.
            RsUIWindowLuckyBoxResult result = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxResult>(eRsWindowType.LuckyBox_Result);
            RsUIWindow.ShowWindow(result);
        }
    }

    /// <summary>
    /// Does nothing for a null box; a null info leaves the box's free data unchanged.
    /// </summary>
    public void SetUserLuckyBoxInfo(RsLuckyBoxData data, UserLuckyBoxInfo info)
    {
        if (null == data)
            return;

        if (null != info)
        {
            data.SetFreeData(info.freeBuyCountOnToday, info.releaseCoolTime);
        }
    }

    /// <summary>
    /// Applies the info to the box from the last BuyLuckyBox or ChangeMPointToItem.
    /// </summary>
    public void SetSelectedUserLuckyBoxInfo(UserLuckyBoxInfo info)
    {
        SetUserLuckyBoxInfo(m_selected, info);
    }

    /// <summary>
    /// Runs only on the Client network kind. It draws random goods from the selected box with
    /// repeats allowed, 10 for a ten-buy or 1 otherwise, adding only non-null rows, and publishes
    /// them as a result. A ten-buy also adds 100 MPoint and saves the user.
    /// </summary>
    public void SetDummyResult()
    {
        if (RsNetwork.Kind != eRsNetworkKind.Client)
            return;

        if (null == m_selected)
            return;

        List<int> result = new List<int>();
        List<DBC_LBGoods> list = GetLBGoodsList(m_selected.LBId);
        int count = m_bUseTen ? 10 : 1;
        while(result.Count < count)
        {
            DBC_LBGoods data = list[UnityEngine.Random.Range(0, list.Count)];
            if(data != null)
                result.Add(data.LBRewardId);
        }

        SetBuyResult(result);

        if (m_bUseTen)
        {
            RsGlobalUserMgr.Get.MyData.Profile.MPoint += 100;
            RsDBUser user = null;
            if (RsNetFunction.GetUserInfo(RsGlobalUserMgr.Get.MyData.Profile.UserID, out user))
            {
                RsNetFunction.SaveUserInfo(user);
            }
        }
    }

    /// <summary>
    /// A limit of 0 means unlimited. Otherwise the goods are sold out once the count reaches the
    /// limit: with limit 3 and count 3 this returns true. Goods with no count entry are not sold
    /// out.
    /// </summary>
    public bool IsSlodOut(int lbgoodsid)
    {
        if (null == m_dictDailyReward)
            return false;

        DBC_LBGoods lbgoods = DBC_LBGoods.GetData(lbgoodsid);
        if (null != lbgoods)
        {
            if (0 == lbgoods.LBItemLimit)
                return false;

            int count = 0;
            if (m_dictDailyReward.TryGetValue(lbgoodsid, out count))
            {
                return (lbgoods.LBItemLimit <= count);
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces all counts, keyed by each entry's own id rather than the dictionary key; if two
    /// entries share an id, the first one wins.
    /// </summary>
    public void SetLuckyBoxDailyReward(Dictionary<int, GmDailyLuckyBoxRewardCount> dict)
    {
        m_dictDailyReward.Clear();
        if (null == dict)
            return;

        System.Collections.IDictionaryEnumerator iter = dict.GetEnumerator();
        while (iter.MoveNext())
        {
            GmDailyLuckyBoxRewardCount data = iter.Value as GmDailyLuckyBoxRewardCount;
            if (m_dictDailyReward.ContainsKey(data.id))
                continue;

            m_dictDailyReward.Add(data.id, data.count);
        }
    }

    public bool HasMustItem(int lbid)
    {
        return m_mustitems.Contains(lbid);
    }

    /// <summary>
    /// True while the MyHome new-tag count is positive.
    /// </summary>
    public bool HasNew()
    {
        return (0 < m_nHasNewTag);
    }

    /// <summary>
    /// An id with no stored tag counts as new.
    /// </summary>
    public bool HasNewLuckyBox(int lbid)
    {
        bool isnew = true;
        return (m_tags.TryGetValue(lbid, out isnew)) ? isnew : true;
    }

    /// <summary>
    /// Sends the false value and lowers the count only when the tag was stored as true. Unlike
    /// _Show_LuckyBoxInfo, this does not check MyHome membership. The local tag ends up false in
    /// every case.
    /// </summary>
    public void RemoveNewTag(int lbid)
    {
        bool isnew = true;
        if (m_tags.TryGetValue(lbid, out isnew) && isnew)
        {
            --m_nHasNewTag;
            RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.LuckyBoxTagInfo, lbid.ToString(), false.ToString());
        }

        m_tags[lbid] = false;
    }

    /// <summary>
    /// Rebuilds tags from the server result, queues stored keys of vanished boxes for removal, then
    /// recounts the new tags of shown MyHome boxes.
    /// </summary>
    public void SetNewTagInfo(RsEtcDataResultGroup res)
    {
        m_tags.Clear();

        if (null != res)
        {
            for (int i = 0; i < res.m_datas.Count; ++i)
            {
                RsEtcDataResultData data = res.m_datas[i];

                int lbKey = 0;
                // Keys that are not ints are ignored; values that do not parse as bool count as
                // new.
                if (int.TryParse(data.m_key, out lbKey))
                {
                    bool isNew = true;
                    if (false == bool.TryParse(data.m_val, out isNew))
                    {
                        isNew = true;
                    }

                    m_tags.Add(lbKey, isNew);
                }
            }
        }

        // Removals are collected first because the dictionary cannot change while it is being
        // enumerated.
        List<int> removelist = new List<int>();
        m_etcRemoves.Clear();

        var iter = m_tags.GetEnumerator();
        while (iter.MoveNext())
        {
            KeyValuePair<int, bool> pair = iter.Current;
            if (false == m_lbids.Contains(pair.Key))
            {
                removelist.Add(pair.Key);
                m_etcRemoves.Add(pair.Key.ToString());
            }
        }

        for (int i = 0; i < removelist.Count; ++i)
        {
            int key = removelist[i];

            m_tags.Remove(key);
        }

        // Without a MyHome group, the set is empty and the count stays 0.
        HashSet<int> sets = null;
        if (false == m_groups.TryGetValue(LuckyBoxGroup_MyHome, out sets))
        {
            sets = new HashSet<int>();
        }

        // A box with no tag gets true. A hidden new box is set to false and not counted, and a
        // shown new box adds 1 only if it is in MyHome. For example, two shown MyHome boxes with
        // no tags give a count of 2.
        bool isnew = true;
        m_nHasNewTag = 0;
        for (int i = 0; i < m_lbList.Count; ++i)
        {
            RsLuckyBoxData data = m_lbList[i];

            if (false == m_tags.TryGetValue(data.LBId, out isnew))
            {
                m_tags[data.LBId] = true;
                isnew = true;
            }

            if (isnew)
            {
                if (false == data.isShow)
                {
                    m_tags[data.LBId] = false;
                }
                else if (true == sets.Contains(data.LBId))
                {
                    ++m_nHasNewTag;
                }
            }
        }
    }

    #region window message
    public void SetEventCallback()
    {
        RsUIGlobalWindowMgr.OnEvent_ShowHideBatchProcessingAfter += OnEvent_ShowHideBatchProcessingAfter;
    }

    /// <summary>
    /// Restarts the BGM when the UI leaves the result mode and stops it when the UI enters that
    /// mode.
    /// </summary>
    private void OnEvent_ShowHideBatchProcessingAfter(string keyName, RsUIModeArgs batchEventArgs)
    {
        // lucky box result window가 닫힐때
        if (eRsUIMode.LuckyBox_Result == batchEventArgs.EndMode && eRsUIMode.LuckyBox_Result != batchEventArgs.CurrentMode)
        {
            RsBGMPlay.Get.Play();
        }
        // lucky box result window가 열릴때, 
        if (eRsUIMode.LuckyBox_Result != batchEventArgs.EndMode && eRsUIMode.LuckyBox_Result == batchEventArgs.CurrentMode)
        {
            RsBGMPlay.Get.StopBGM();
        }
    }
    #endregion

    #region etc data
    /// <summary>
    /// Coroutine that loads the tag etc data; its callback runs SetNewTagInfo, which fills
    /// m_etcRemoves. Afterwards, each pruned key that was actually loaded is deleted from storage
    /// in turn.
    /// </summary>
    public System.Collections.IEnumerator _Request_EtcData()
    {
        yield return RsNetworkEtcData.Get.RequestGetEtcData(eEtcDataType.LuckyBoxTagInfo, Res_LuckyBoxNewTagInfo);

        // check remove tag
        if (0 < m_etcRemoves.Count)
        {
            for (int i = 0; i < m_etcRemoves.Count; ++i)
            {
                string sz = m_etcRemoves[i];
                if (false == RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.LuckyBoxTagInfo, sz))
                    continue;

                yield return RsNetworkEtcData.Get.RequestRemoveEtcData(eEtcDataType.LuckyBoxTagInfo, sz);
            }

            m_etcRemoves.Clear();
        }
    }

    /// <summary>
    /// Goes through Get so the tags land on the singleton.
    /// </summary>
    public void Res_LuckyBoxNewTagInfo(RsEtcDataResultGroup res)
    {
        Get.SetNewTagInfo(res);
    }
    #endregion

    /// <summary>
    /// Queues the coroutine as a task, so the popup opens after the tag update has been sent.
    /// </summary>
    public void ShowLuckyBoxInfo(RsLuckyBoxData lbData)
    {
        if (null == lbData)
            return;

        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Show_LuckyBoxInfo(lbData), 100, 0));
    }

    private System.Collections.IEnumerator _Show_LuckyBoxInfo(RsLuckyBoxData lbData)
    {
        if (null == lbData)
            yield break;

        // The wait window stays on while the tag update is awaited and is turned off before the
        // popup opens.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Show_LuckyBoxInfo, true, false);
        {
            bool prevNewTag = true;
            if (false == m_tags.TryGetValue(lbData.LBId, out prevNewTag))
            {
                prevNewTag = true;
            }

            // Only a previously new tag lowers the MyHome count and is saved as false, so repeated
            // opens do not push the count down twice.
            if (prevNewTag)
            {
                HashSet<int> sets = null;
                if (m_groups.TryGetValue(LuckyBoxGroup_MyHome, out sets) && sets.Contains(lbData.LBId))
                {
                    --m_nHasNewTag;
                }

                yield return RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.LuckyBoxTagInfo, lbData.LBId.ToString(), false.ToString());
            }
        }
        m_tags[lbData.LBId] = false;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Show_LuckyBoxInfo, false, false);

        {
            RsUIWindowLuckyBoxInfo window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxInfo>(eRsWindowType.LuckyBox_Popup_Info);
            if (null != window)
            {
                // The popup is filled only if the window exists; otherwise nothing is shown.
                window.ShowLuckyBoxIfno(lbData);
            }
        }
    }

    #region Sprite
    /// <summary>
    /// Registers the icon sprites of every goods row in the box.
    /// </summary>
    public void RegisterUsingIconAtlas(RsLuckyBoxData lbData)
    {
        if (null == lbData)
            return;

        // 가진 종을 얻는다.
        List<DBC_LBGoods> list = Get.GetLBGoodsList(lbData.LBId);

        RegisterUsingIconAtlas(list);
    }

    /// <summary>
    /// Each non-empty sprite name is registered with the atlas manager once until
    /// UnRegisterUsingIconAtlas runs.
    /// </summary>
    private void RegisterUsingIconAtlas(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
            return;

        if (false == m_RegisteredSpriteNames.Contains(spriteName))
        {
            m_RegisteredSpriteNames.Add(spriteName);
            RsUIAtlasMaterialMgr.Register(spriteName);
        }
    }

    /// <summary>
    /// Registers the base icon and both color variants per item; items missing from the table are
    /// skipped.
    /// </summary>
    public void RegisterUsingIconAtlas(List<DBC_LBGoods> list)
    {
        if (null == list)
            return;

        for (int i = 0; i < list.Count; ++i)
        {
            DBC_ItemData itemdata = DBC_ItemData.GetData(list[i].ItemId, false);
            if (null == itemdata)
                continue;

            RegisterUsingIconAtlas(itemdata.IconId);
            RegisterUsingIconAtlas(itemdata.IconId_ColorA);
            RegisterUsingIconAtlas(itemdata.IconId_ColorB);
        }
    }

    /// <summary>
    /// Unregisters every name registered so far, then forgets them so later calls register again.
    /// </summary>
    public void UnRegisterUsingIconAtlas()
    {
        var e = m_RegisteredSpriteNames.GetEnumerator();
        while (e.MoveNext())
        {
            string spriteName = e.Current;
            RsUIAtlasMaterialMgr.UnRegister(spriteName);
        }

        m_RegisteredSpriteNames.Clear();
    }
    #endregion

    /// <summary>
    /// Returns the first shown MyHome box, by sortNum, that offers the item, or 0 when there is
    /// none. For example, boxes 7 (hidden) and 9 (shown), both in MyHome, give 9. The stored
    /// per-item list is sorted in place.
    /// </summary>
    public int GetLuckyBoxId(int itemid)
    {
        List<RsLuckyBoxData> list = null;
        if (false == m_itemids.TryGetValue(itemid, out list))
        {
            return 0;
        }

        int lbid = 0;
        if (null != list)
        {
            list.Sort((RsLuckyBoxData lhs, RsLuckyBoxData rhs) =>
            {
                return lhs.sortNum.CompareTo(rhs.sortNum);
            });

            HashSet<int> sets = null;
            if (false == m_groups.TryGetValue(LuckyBoxGroup_MyHome, out sets))
            {
                sets = new HashSet<int>();
            }

            for (int i = 0; i < list.Count; ++i)
            { 
                if (false == sets.Contains(list[i].LBId))
                    continue;

                if (true == list[i].isShow)
                {
                    lbid = list[i].LBId;
                    break;
                }
            }
        }

        return lbid;
    }
}
