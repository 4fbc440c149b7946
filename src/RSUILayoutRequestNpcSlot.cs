/*
 * Fills one NPC request slot in a request list. Depending on the request state it shows either a
 * wait panel with cooldown-event highlighting or the request info: the required item count, up to
 * three rewards, an NPC playing a random animation, and event or buff highlighting. SetRequestSlot
 * drives the rest in a fixed order: clear every event effect, write the count, lay out rewards,
 * set the character, then re-apply effects. Reward widgets and labels are indexed by
 * eNpcRewardValueKind and effect objects by eNpcEventKind, so the inspector arrays must be ordered
 * to match those enums. The static helpers take all their widgets as arguments and touch no
 * instance state.
 */
using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutRequestNpcSlot : RsUILayoutRequestBaseSlot
{
    /// <summary>
    /// Copied from the request item on each SetRequestSlot call; hidden from the inspector because
    /// it is runtime state.
    /// </summary>
    [HideInInspector] public eOtherRequestState otherState;

    public RsObjectHandler m_CharacterObjectHandler;

    public UIWidget m_WaitWidget;
    public UIWidget m_RequestInfoWidget;

    public RsUIChildWidgetAlign m_RewardAlign;
    /// <summary>
    /// Indexed by eNpcRewardValueKind: Exp 0, Gold 1, Heart 2, Cash 3, NpcGF 4, item slots 5 to 7.
    /// The labels array uses the same order.
    /// </summary>
    public UIWidget[] m_NpcRewardWidgets;
    public UILabel[] m_NpcRewardLabels;
    /// <summary>
    /// Item icon handler per item slot: entries 0 to 2 serve Item1 to Item3. The lookups return
    /// null unless the array has at least three entries, and the sprite and skin-colour arrays
    /// below follow the same rule.
    /// </summary>
    public RsObjectHandler[] m_RewardItemObjectHandler;
    public UISprite[] m_RewardItemSprite;
    public UISprite[] m_RewardItemSkinColorBGLayerA;
    public UISprite[] m_RewardItemSkinColorBGLayerB;

    public UISprite m_RequestItemCountLabelBG;

    /// <summary>
    /// Indexed by eNpcEventKind: CoolTime 0, Count 1, Gold 2, Exp 3, NpcGF 4. A kind past the
    /// array's end only skips the object toggle.
    /// </summary>
    public GameObject[] m_EventEffect;
    /// <summary>
    /// Highlight colour for labels and the count background while an event or buff applies; the two
    /// default colours restore them otherwise.
    /// </summary>
    public Color m_EventLabelColor;
    public Color m_DefalutLabelColor;
    public Color m_DefalutCountBGColor;

    /// <summary>
    /// Slot data for an NPC request: the player's request entry plus the DBC_RequestData row that
    /// supplies the NPC id, animations and rewards.
    /// </summary>
    public class RequestNpcSlotData : RsUILayoutRequestBaseSlot.RequestSlotData
    {
        DBC_RequestData m_RequestData;
        public RequestNpcSlotData(CDRequestItem cdRequestItem, DBC_RequestData dbcRequestData )
        {
            this.cdRequestItem = cdRequestItem;
            m_RequestData = dbcRequestData;
        }

        public DBC_RequestData RequestData
        {
            get { return m_RequestData; }
        }
    }

    /// <summary>
    /// Event highlights a slot can show; each value is also the index into m_EventEffect.
    /// </summary>
    public enum eNpcEventKind
    {
        CoolTime = 0,
        Count,
        Gold,
        Exp,
        NpcGF,
    }

    /// <summary>
    /// Item reward slots share their numbers with eNpcRewardValueKind (5, 6, 7), so one free-widget
    /// index can be cast to both enums.
    /// </summary>
    public enum eNpcRewardItemKind : int
    {
        None = 0,
        Item1 = (int)eNpcRewardValueKind.Item1,
        Item2 = (int)eNpcRewardValueKind.Item2,
        Item3 = (int)eNpcRewardValueKind.Item3,
        Max = 99,
    }


    /// <summary>
    /// Doubles as the index into the reward widget and label arrays; None (-1) marks a reward type
    /// with no widget.
    /// </summary>
    public enum eNpcRewardValueKind : int
    {
        None = -1,
        Exp = 0,
        Gold,
        Heart,
        Cash,
        NpcGF,
        Item1,
        Item2,
        Item3,
        Max,
    }


    public override void SetRequestSlot( RsUILayoutRequestBaseSlot.RequestSlotData Data )
    {
        this.otherState = Data.cdRequestItem.RequestState;
        
        // Wait shows only the wait panel and Normal only the info panel; any other state shows
        // neither of them.
        RsUtil.SetActive( m_WaitWidget, this.otherState == eOtherRequestState.Wait );
        RsUtil.SetActive( m_RequestInfoWidget, this.otherState == eOtherRequestState.Normal );
         
        // 이벤트 초기화
        ResetEventEffect();

        // Effects and label colours were just cleared so nothing from an earlier call stays lit.
        // Every state other than Wait, not only Normal, takes this branch.
        if( this.otherState != eOtherRequestState.Wait )
        {
            SetRequestCountInfo( Data );

            // Count info is written before this cast, so non-NPC data still gets its count but no
            // rewards, character or effects.
            RequestNpcSlotData NpcData = Data as RequestNpcSlotData;
            if( NpcData == null )
            {
                return;
            }
            // The Gold, Exp and NpcGF highlights below recolour the reward labels this call fills.
            SetRewardValue( NpcData );

            SetNpcCharacter( this.m_CharacterObjectHandler, NpcData, this.ParentRect );

            // Passing false still switches the effect object off and restores the default colour.
            SetActiveEventEffect(eNpcEventKind.Count, ZenteDex.GameContext.CDRequest.Get.IsEventRequestCountBuff);
            SetActiveEventEffect(eNpcEventKind.NpcGF, ZenteDex.GameContext.CDRequest.Get.IsEventRewardNpcGFBuff);

            // 골드, 경험치
            if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardGoldBuff)
            {
                SetActiveEventEffect(eNpcEventKind.Gold, true);
            }
            else
            {
                // Without a gold event no effect object is shown, but the label is still
                // highlighted when the player has a flat or percentage NPC-request gold buff. Exp
                // below follows the same rule.
                SetColorEventLabel(eNpcEventKind.Gold, IsRequestGoldBuff());
            }
            if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardExpBuff)
            {
                SetActiveEventEffect(eNpcEventKind.Exp, true);
            }
            else
            {
                SetColorEventLabel(eNpcEventKind.Exp, IsRequestExpBuff());
            }
            
        }
        else
        {
            // In Wait only the cooldown event is checked; the other effects stay off from the
            // reset.
            SetActiveEventEffect(eNpcEventKind.CoolTime, ZenteDex.GameContext.CDRequest.Get.IsEventCoolTimeBuff);
        }
    }
    
    public override void SetRequestCountInfo( RsUILayoutRequestBaseSlot.RequestSlotData Data )
    {
        if (Data.cdRequestItem != null)
        {
            // Lets the user data build colour-tagged count text for the required item and count,
            // given four NGUI colour tags and the count-event flag.
            string strText = RsGlobalUserMgr.Get.MyData.GetItemCountTextApplyColor(
                Data.cdRequestItem.ItemId, Data.cdRequestItem.ItemCount, "[6c9231FF]", "[e88414FF]",
                "[d46a64FF]", "[ad8b81FF]", true, true, ZenteDex.GameContext.CDRequest.Get.IsEventRequestCountBuff
            );
            RsUtil.SetLabelText( this.m_RequestItemCountLabel, strText );
            UpdateCountLabelAnchor();

            SetIsDoneSprite( Data );
        }
        
    }

    /// <summary>
    /// True if either the flat or the percentage NPC-request gold buff is positive; used only to
    /// tint the gold label when no gold event runs.
    /// </summary>
    bool IsRequestGoldBuff()
    {
        return RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTGOLD) > 0 ||
            RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTGOLD_PERCENTAGE) > 0;
    }

    bool IsRequestExpBuff()
    {
        return RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTEXP) > 0 ||
            RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTEXP_PERCENTAGE) > 0;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if( this.m_RewardItemObjectHandler != null )
        {
            // Releases the icon object of every reward item handler, whether or not its slot was
            // used.
            foreach( RsObjectHandler ObjectHandler in this.m_RewardItemObjectHandler )
            {
                ObjectHandler.DespawnObject();
            }
        }
    }

    public static void SetNpcCharacter( RsObjectHandler CharacterObjectHandler, RequestNpcSlotData NpcData,
                                        UIRect ParentRect = null )
    {
        // NpcData itself must be non-null. With no handler or no request row nothing happens.
        if( CharacterObjectHandler != null && NpcData.RequestData != null )
        {
            // Picks one of the row's animation names at random. The length check below skips the
            // animation when the array is empty or the index falls outside it.
            int RandomIndex = RsNetRandom.CreateRandomNumber( 0, NpcData.RequestData.AnimNameArray.Length );
            if( NpcData.RequestData.AnimNameArray.Length > RandomIndex )
            {
                string AnimationName = NpcData.RequestData.AnimNameArray[RandomIndex];
                if( ParentRect != null )
                {
                    // When given, ParentRect becomes the handler's first clipping rect before the
                    // animation call.
                    CharacterObjectHandler.ClippingRectFirst = ParentRect;
                }

                RsUtil.SetCharacterAnim( CharacterObjectHandler, eRsCharKind.Npc, NpcData.RequestData.NpcId, AnimationName, string.Empty );
            }
        }
    }

    public override void SetRewardValue( RsUILayoutRequestBaseSlot.RequestSlotData Data )
    {
        RequestNpcSlotData NpcData = Data as RequestNpcSlotData;
        if( NpcData == null )
        {
            return;
        }

        // 전부 초기화
        foreach( UIWidget NpcRewardWidget in this.m_NpcRewardWidgets )
        {
            // All widgets must be hidden before the three rewards are placed. Item rewards take
            // the first inactive widget from index 5 on, so a widget left active from an earlier
            // call would push items to a later slot or leave none free.
            RsUtil.SetActive( NpcRewardWidget, false );
        }

        // The row's three reward columns are applied in order with buffs included, so item rewards
        // fill Item1, Item2 and Item3 in the order they appear. For example, rewards Gold, Item,
        // Item use widgets 1, 5 and 6.
        SetRewardByType( NpcData.RequestData.RewType1, NpcData.RequestData.RewStatusValue1, NpcData.RequestData.RewItemId1, NpcData.RequestData.RewItemCnt1, NpcData.RequestData.RewGfValue1
        , this.m_NpcRewardWidgets, this.m_NpcRewardLabels, this.m_RewardItemObjectHandler, this.m_RewardItemSprite, this.m_RewardItemSkinColorBGLayerA, this.m_RewardItemSkinColorBGLayerB
        , this.ParentRect, true );

        SetRewardByType( NpcData.RequestData.RewType2, NpcData.RequestData.RewStatusValue2, NpcData.RequestData.RewItemId2, NpcData.RequestData.RewItemCnt2, NpcData.RequestData.RewGfValue2
        , this.m_NpcRewardWidgets, this.m_NpcRewardLabels, this.m_RewardItemObjectHandler, this.m_RewardItemSprite, this.m_RewardItemSkinColorBGLayerA, this.m_RewardItemSkinColorBGLayerB
        , this.ParentRect, true );

        SetRewardByType( NpcData.RequestData.RewType3, NpcData.RequestData.RewStatusValue3, NpcData.RequestData.RewItemId3, NpcData.RequestData.RewItemCnt3, NpcData.RequestData.RewGfValue3
        , this.m_NpcRewardWidgets, this.m_NpcRewardLabels, this.m_RewardItemObjectHandler, this.m_RewardItemSprite, this.m_RewardItemSkinColorBGLayerA, this.m_RewardItemSkinColorBGLayerB
        , this.ParentRect, true );

        // 위치 다시시킴. 화면보정.
        foreach( UIWidget NpcRewardWidget in this.m_NpcRewardWidgets )
        {
            // Only the widgets just shown get their anchors refreshed; the align component then
            // re-lays out the children.
            if (RsUtil.GetActive(NpcRewardWidget) == false)
                continue;

            NpcRewardWidget.UpdateAnchors();
        }
        
        if( this.m_RewardAlign != null )
        {
            this.m_RewardAlign.ReAlign();
        }
    }

    public static int GetNpcBuffReward(Ref_RewardType RewardType, int StatusValue, int GfNpcValue, bool isOnlyBuff = false)
    {
        switch( RewardType )
        {
        case Ref_RewardType.EXP:
            if( StatusValue > 0 )
            {
                // The flat buff is added first, then the percentage buff and the event bonus scale
                // the sum. For example, base 100, flat 20, percent 10 and an event rate of 1.5
                // (bonus 50) give 120 * 160 / 100 = 192, or 92 when isOnlyBuff asks for the
                // increase alone.
                int RewardValue = StatusValue + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTEXP);

                int EventRewardRate = 0;
                if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardExpBuff)
                {
                    // The event rate is a multiplier turned into whole extra percent: 1.5 becomes
                    // 50 and 1.0 becomes 0. Convert.ToInt32 rounds to nearest.
                    EventRewardRate = System.Convert.ToInt32(ZenteDex.GameContext.CDRequest.Get.RewardExpBuffRate * 100 - 100);
                }

                // Multiplying before dividing keeps integer precision. The division truncates, so
                // 125 * 110 / 100 gives 137.
                RewardValue = RewardValue
                    * (100 + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTEXP_PERCENTAGE) + EventRewardRate) / 100;

                return (isOnlyBuff ? (RewardValue - StatusValue) : RewardValue);
            }
            break;

        case Ref_RewardType.GOLD:
            if( StatusValue > 0 )
            {
                // Same formula as EXP, using the gold flat, percentage and event buffs.
                int RewardValue = StatusValue + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTGOLD);

                int EventRewardRate = 0;
                if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardGoldBuff)
                {
                    EventRewardRate = System.Convert.ToInt32(ZenteDex.GameContext.CDRequest.Get.RewardGoldBuffRate * 100 - 100);
                }

                RewardValue = RewardValue
                    * (100 + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTGOLD_PERCENTAGE) + EventRewardRate) / 100;

                return (isOnlyBuff ? (RewardValue - StatusValue) : RewardValue);
            }
            break;

        case Ref_RewardType.GOODFEELING:
            if( GfNpcValue > 0 )
            {
                // Good feeling has no player buff; only the event rate multiplies it. For example,
                // 10 * 1.5 = 15, or 5 with isOnlyBuff. Without the event the value is returned
                // unchanged, which is 0 extra when isOnlyBuff is set.
                int RewardValue = GfNpcValue;

                if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardNpcGFBuff)
                {
                    RewardValue = System.Convert.ToInt32(GfNpcValue * ZenteDex.GameContext.CDRequest.Get.RewardNpcGfBuffRate);
                }

                return (isOnlyBuff ? (RewardValue - GfNpcValue) : RewardValue);
            }
            break;

        default:
            break;
        }
        // Non-positive base values and any other reward type yield 0.
        return 0;
    }


    public static void SetRewardByType( Ref_RewardType rewardType, int StatusValue, int ItemId, int ItemCount,
                                        int GfNpcValue, 
                                        UIWidget[] NpcRewardWidgets, UILabel[] NpcRewardLabels,
                                        RsObjectHandler[] RewardItemObjectHandler, UISprite[] RewardItemSprite,
                                        UISprite[] RewardItemSkinColorBGLayerA, UISprite[] RewardItemSkinColorBGLayerB,
                                        UIRect ParentRect = null, bool checkBuff = false )
    {
        string rewardValueStr = string.Empty;
        eNpcRewardValueKind valueKind = eNpcRewardValueKind.None;
        eNpcRewardItemKind itemKind = eNpcRewardItemKind.None;

        // Each reward type maps to a fixed widget index. Only EXP, GOLD and GOODFEELING include
        // buffs, and only when checkBuff is set.
        switch( rewardType )
        {
        case Ref_RewardType.EXP:
            // The #,0 format groups thousands, so 12345 shows as 12,345 in cultures that use a
            // comma.
            rewardValueStr = string.Format( "{0:#,0}", checkBuff ? GetNpcBuffReward(rewardType, StatusValue, GfNpcValue) : StatusValue );
            valueKind = eNpcRewardValueKind.Exp;
            break;

        case Ref_RewardType.GOLD:
            rewardValueStr = string.Format( "{0:#,0}", checkBuff ? GetNpcBuffReward(rewardType, StatusValue, GfNpcValue) : StatusValue );
            valueKind = eNpcRewardValueKind.Gold;
            break;

        case Ref_RewardType.HEART:
            rewardValueStr = string.Format( "{0:#,0}", StatusValue );
            valueKind = eNpcRewardValueKind.Heart;
            break;

        case Ref_RewardType.CASH:
            rewardValueStr = string.Format( "{0:#,0}", StatusValue );
            valueKind = eNpcRewardValueKind.Cash;
            break;

        case Ref_RewardType.GOODFEELING:
            // Good feeling is shown with a plus sign and no grouping, such as +15, and reads
            // GfNpcValue rather than StatusValue.
            rewardValueStr = string.Format( "+{0}", checkBuff ? GetNpcBuffReward(rewardType, StatusValue, GfNpcValue) : GfNpcValue );
            valueKind = eNpcRewardValueKind.NpcGF;
            break;

        case Ref_RewardType.ITEM:
            rewardValueStr = string.Format( "{0:#,0}", ItemCount );

            // Item 은 비어있는 것 찾아 넣는다.
            for( int Index = (int)eNpcRewardValueKind.Item1;
                    Index < (int)eNpcRewardValueKind.Max; Index++ )
            {
                // Scans widget indices 5 to 7 for the first hidden one. When all three are active,
                // or the array has fewer than six entries, valueKind stays None and the item is
                // not shown.
                if( NpcRewardWidgets.Length > Index )
                {
                    if( RsUtil.GetActive(NpcRewardWidgets[Index]) == false )
                    {
                        valueKind = (eNpcRewardValueKind)Index;
                        itemKind = (eNpcRewardItemKind)Index;
                        break;
                    }
                }
            }

            break;
        }

        // Draws only when the kind has both a widget and a label at its index; a null label stops
        // the method before the widget is shown.
        if( valueKind != eNpcRewardValueKind.None && NpcRewardLabels.Length > (int)valueKind &&
            NpcRewardWidgets.Length > (int)valueKind )
        {
            if (null == NpcRewardLabels[(int)valueKind])
                return;

            RsUtil.SetActive( NpcRewardWidgets[(int)valueKind], true );
            RsUtil.SetLabelText( NpcRewardLabels[(int)valueKind], rewardValueStr );

            // Items also need an icon. The widget and count label are already set, and the icon
            // and skin background follow only when the handler, the item row and the sprite are
            // all found.
            if( rewardType == Ref_RewardType.ITEM )
            {
                RsObjectHandler ItemObjectHandler = GetRewardItemObjectHandler( itemKind, RewardItemObjectHandler );
                if( ItemObjectHandler != null )
                {
                    bool isFrame = false;
                    DBC_ItemData ItemData = DBC_ItemData.GetData( ItemId, true );
                    if (ItemData == null) return;

                    UISprite RewardItemIconSprite = GetRewardItemSprite( itemKind, RewardItemSprite );
                    if( RewardItemIconSprite != null )
                    {
                        if( ParentRect != null )
                            ItemObjectHandler.ClippingRectFirst = ParentRect;

                        RsUtil.SetTk2dSprite( 
                            ItemObjectHandler, 
                            ItemData, RewardItemIconSprite, out isFrame );
                    }
                    else return;

                    // Skin colour layers are applied after the icon, for the same item slot.
                    SetRewardItemSkinColorBGLayer( itemKind, ItemData,
                        RewardItemSkinColorBGLayerA, RewardItemSkinColorBGLayerB );
                }
                else return;
            }
        }
        else return;
    }

    /// <summary>
    /// Maps Item1 to Item3 to entries 0 to 2; arrays with fewer than three entries and any other
    /// kind give null.
    /// </summary>
    static RsObjectHandler GetRewardItemObjectHandler( eNpcRewardItemKind itemKind, RsObjectHandler[] RewardItemObjectHandler )
    {
        if( RewardItemObjectHandler.Length < 3 )
        {
            return null;
        }

        switch( itemKind )
        {
        case eNpcRewardItemKind.Item1: return RewardItemObjectHandler[0];
        case eNpcRewardItemKind.Item2: return RewardItemObjectHandler[1];
        case eNpcRewardItemKind.Item3: return RewardItemObjectHandler[2];
        }

        return null;
    }

    /// <summary>
    /// Same mapping and length rule as GetRewardItemObjectHandler, for the icon sprites.
    /// </summary>
    static UISprite GetRewardItemSprite( eNpcRewardItemKind itemKind, UISprite[] RewardItemSprite )
    {
        if( RewardItemSprite.Length < 3 )
        {
            return null;
        }

        switch( itemKind )
        {
        case eNpcRewardItemKind.Item1: return RewardItemSprite[0];
        case eNpcRewardItemKind.Item2: return RewardItemSprite[1];
        case eNpcRewardItemKind.Item3: return RewardItemSprite[2];
        }

        return null;
    }

    /// <summary>
    /// Same mapping and length rule, for the first skin-colour layer.
    /// </summary>
    static UISprite GetRewardItemSkinColorBGLayerA( eNpcRewardItemKind itemKind, UISprite[] RewardItemSkinColorBGLayerA )
    {
        if( RewardItemSkinColorBGLayerA.Length < 3 )
        {
            return null;
        }

        switch( itemKind )
        {
        case eNpcRewardItemKind.Item1: return RewardItemSkinColorBGLayerA[0];
        case eNpcRewardItemKind.Item2: return RewardItemSkinColorBGLayerA[1];
        case eNpcRewardItemKind.Item3: return RewardItemSkinColorBGLayerA[2];
        }

        return null;
    }

    /// <summary>
    /// Same mapping and length rule, for the second skin-colour layer.
    /// </summary>
    static UISprite GetRewardItemSkinColorBGLayerB( eNpcRewardItemKind itemKind, UISprite[] RewardItemSkinColorBGLayerB )
    {
        if( RewardItemSkinColorBGLayerB.Length < 3 )
        {
            return null;
        }

        switch( itemKind )
        {
        case eNpcRewardItemKind.Item1: return RewardItemSkinColorBGLayerB[0];
        case eNpcRewardItemKind.Item2: return RewardItemSkinColorBGLayerB[1];
        case eNpcRewardItemKind.Item3: return RewardItemSkinColorBGLayerB[2];
        }

        return null;
    }

    /// <summary>
    /// The skin colour background is applied only when both layers exist for the slot.
    /// </summary>
    static void SetRewardItemSkinColorBGLayer( eNpcRewardItemKind itemKind, DBC_ItemData ItemData, UISprite[] RewardItemSkinColorBGLayerA, UISprite[] RewardItemSkinColorBGLayerB )
    {
        UISprite skinColorBGLayerA = GetRewardItemSkinColorBGLayerA( itemKind, RewardItemSkinColorBGLayerA );
        UISprite skinColorBGLayerB = GetRewardItemSkinColorBGLayerB( itemKind, RewardItemSkinColorBGLayerB );
        if( skinColorBGLayerA != null && skinColorBGLayerB != null )
        {
            RsUtil.SetIconSkinColorBGLayer( ItemData, skinColorBGLayerA, skinColorBGLayerB );
        }
    }
    
    public override void OnClickRequestSlot(RsUILayoutRequestBaseSlot.RequestSlotData Data)
    {
        // A waiting request hands off to _Pass_WaitTime_Request instead of opening the info
        // window. Non-NPC data in other states is ignored.
        if (Data.cdRequestItem.RequestState != eOtherRequestState.Wait)
        {
            RequestNpcSlotData NpcData = Data as RequestNpcSlotData;
            if( NpcData == null )
            {
                return;
            }
            RsUIMode.WindowRequestInfo.SetRequestInfoByNpc( NpcData );
        }
        else
        {
            _Pass_WaitTime_Request();
        }
    }

    void ResetEventEffect()
    {
        // Enum.GetValues returns an array typed as eNpcEventKind[], so the cast succeeds and all
        // five kinds are switched off, label colours included.
        eNpcEventKind[] Kinds = Enum.GetValues(typeof(eNpcEventKind)) as eNpcEventKind[];
        foreach (eNpcEventKind Kind in Kinds)
        {
            SetActiveEventEffect(Kind, false);
        }
    }

    void SetActiveEventEffect(eNpcEventKind kind, bool active)
    {
        int Index = (int)kind;
        // Kinds beyond the effect array's length skip the object toggle but still get their label
        // colour set.
        if (Index >= 0 && Index < this.m_EventEffect.Length)
        {
            this.m_EventEffect[Index].SetActive(active);
        }

        // 이벤트 효과, 라벨 색 효과
        SetColorEventLabel(kind, active);
    }

    // 이벤트 상황, 라벨 색 처리시키는 것
    void SetColorEventLabel(eNpcEventKind kind, bool enable)
    {
        // CoolTime colours the base slot's wait-time label and Count colours the count background
        // with its own default; the remaining kinds colour their reward label.
        switch (kind)
        {
        case eNpcEventKind.CoolTime:
            RsUtil.SetLabelColor( this.m_WaitRemainLabel, (enable ? this.m_EventLabelColor : this.m_DefalutLabelColor ) );
            break;

        case eNpcEventKind.Count:
            RsUtil.SetWidgetColor( this.m_RequestItemCountLabelBG, (enable ? this.m_EventLabelColor : this.m_DefalutCountBGColor) );
            break;
        default:
            RsUtil.SetLabelColor( this.GetLabelByNpcEventKind(kind), (enable ? this.m_EventLabelColor : this.m_DefalutLabelColor) );
            break;
        }
    }

    // NpcEventKind 에 표기할 때 사용하는 라벨
    UILabel GetLabelByNpcEventKind(eNpcEventKind kind)
    {
        // Returns the reward label for Gold (1), Exp (0) or NpcGF (4), matching
        // eNpcRewardValueKind. Other kinds would fall to index 0, but SetColorEventLabel, the only
        // caller, never passes them.
        int Index = 0;
        switch (kind)
        {
        case eNpcEventKind.Gold: Index = 1; break;
        case eNpcEventKind.Exp: Index = 0; break;
        case eNpcEventKind.NpcGF: Index = 4; break;
        default: break;
        }

        // A label array too short for the index yields null.
        if (Index >= 0 && Index < this.m_NpcRewardLabels.Length)
        {
            return m_NpcRewardLabels[Index];
        }
        return null;
    }
}
