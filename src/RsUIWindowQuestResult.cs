/*
 * Shows the quest-completion window. It loads the quest's title, NPC and up to three reward slots
 * into the CDQuestMain context, and records one RewardActionInfo per reward so that closing the
 * window can send each reward to the result panel. Each public SetQuestInfo overload first shows
 * the window and calls the private SetQuestInfo to load quest data. It then passes every reward
 * through SetReward and SetBuffValue, and calls EventExecuteUpdateInfo last. Closing through
 * ClickClose sets bRewardAction, and OnHideActionStart then replays the stored rewards into
 * RsUIPanelResultObjMgr.
 */
using System.Collections.Generic;
using System;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;
using ZenteDex.Network;

/// <summary>
/// One reward, recorded while the window is filled and replayed when it hides. Obj_position is the
/// widget the reward animation starts from; SetReward fills every field except npcID.
/// </summary>
public class RewardActionInfo {
    public Ref_RewardType rewardType;
    public int itemid;
    public int itemAmount;
    public int npcID;
    public GameObject Obj_position;

    public RewardActionInfo() { }
    public RewardActionInfo(Ref_RewardType _rewardType, int _itemId, int _itemAmount, int _npcID, GameObject _obj_position) {
        rewardType = _rewardType;
        itemid = _itemId;
        itemAmount = _itemAmount;
        npcID = _npcID;
        Obj_position = _obj_position;
    }
}

[ContextLink(typeof(CDQuestMain))]
public class RsUIWindowQuestResult : RsUIWindow
{
    public RsObjectHandler ObjectHandlerNpc;

    public RsUIChildWidgetAlign ChildWidgetAlign;
    public GameObject RewardItems;
    public RsUIItemIcon[] RewardItemIcon;

    public UISprite Sprite_Reward_Gold;
    public UISprite Sprite_Reward_Cash;
    public UISprite SPrite_Reward_Heart;
    public UISprite SPrite_Reward_Exp;

    public GameObject obj_Reward_npc1;
    public GameObject obj_Reward_npc2;
    public GameObject obj_Reward_npc3;
    public GameObject obj_Reward_Item1;
    public GameObject obj_Reward_Item2;
    public GameObject obj_Reward_Item3;
    public GameObject obj_Reward_field1;
    public GameObject obj_Reward_field2;
    public GameObject obj_Reward_field3;

    /// <summary>
    /// True only after ClickClose, and OnShowBefore clears it, so the reward replay in
    /// OnHideActionStart runs only when the window was closed through ClickClose after it was last
    /// shown.
    /// </summary>
    bool bRewardAction = false;
    /// <summary>
    /// Cleared and rebuilt by each public SetQuestInfo call, one entry per reward, and read in
    /// OnHideActionStart.
    /// </summary>
    List<RewardActionInfo> RewardActionInfos = new List<RewardActionInfo>();

    protected override void OnAwakeUI() {
        base.OnAwakeUI();
        SetContext(CDQuestMain.Get);
        // Activates every child of RewardItems once at awake, before any reward data is set.
        for (int i = 0; i < RewardItems.transform.childCount; i++) {
            RewardItems.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    protected override void OnShowBefore() {
        base.OnShowBefore();
        if (RsUIMode.WindowQuestMain.IsShowWindow) {
            RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
        }
        // Every show starts with the flag cleared, so a hide without ClickClose plays no rewards.
        // The public SetQuestInfo calls ShowWindow first, so this runs before any reward is
        // recorded.
        bRewardAction = false;
    }

    protected override void OnShowAfter() {
        base.OnShowAfter();
    }

    protected override void OnHideActionStart() {
        base.OnHideActionStart();
        
        // A close that did not go through ClickClose skips both the reward replay and
        // CDHudDisplay.SettingEnd.
        if (!bRewardAction) return;
        for (int i = 0; i < RewardActionInfos.Count; i++) {
            RewardActionInfo rewardInfo = RewardActionInfos[i];
            // Each reward starts with its own index of 0, which is passed by ref to the panel
            // manager.
            int nMainIndex = 0;
            
            Ref_PriceType priceType;
            // A reward that found no free slot keeps a null position and starts from this window's
            // transform. For example, a fourth item reward finds all three item slots taken in
            // SetRewItem.
            Vector3 startPos = rewardInfo.Obj_position != null ? rewardInfo.Obj_position.transform.position : this.transform.position;
            // Only EXP, GOLD, CASH, HEART and ITEM add a panel entry; GOODFEELING, ZONE and other
            // types are recorded but skipped here. The user's current total is read from the
            // global user data at hide time.
            switch (rewardInfo.rewardType) {
                case Ref_RewardType.EXP:
                    RsUIPanelResultObjMgr.Get.AddExp(rewardInfo.itemAmount, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref nMainIndex, false, startPos);
                    break;
                case Ref_RewardType.GOLD:
                    priceType = Ref_PriceType.GOLD;
                    RsUIPanelResultObjMgr.Get.AddPrice(priceType, rewardInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref nMainIndex, false, startPos);
                    break;
                case Ref_RewardType.CASH:
                    priceType = Ref_PriceType.CASH;
                    RsUIPanelResultObjMgr.Get.AddPrice(priceType, rewardInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref nMainIndex, false, startPos);
                    break;
                case Ref_RewardType.HEART:
                    priceType = Ref_PriceType.HEART;
                    RsUIPanelResultObjMgr.Get.AddPrice(priceType, rewardInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref nMainIndex, false, startPos);
                    break;
                case Ref_RewardType.ITEM:
                    RsUIPanelResultObjMgr.Get.AddItem(rewardInfo.itemid, rewardInfo.itemAmount, ref nMainIndex, false, startPos);
                    break;
            }
        }
        CDHudDisplay.SettingEnd();
    }
    
    /// <summary>
    /// Loads the quest title, reward description and NPC name into CDQuestMain and spawns the
    /// requesting NPC. It calls DataInit and empties the three item icons first. The public
    /// overloads call this before any SetReward, whose slot methods each take the first slot whose
    /// id is 0.
    /// </summary>
    private void SetQuestInfo(int QuestID) {
        CDQuestMain.Get.DataInit();
        RewardItemIcon[0].EmptySlot();
        RewardItemIcon[1].EmptySlot();
        RewardItemIcon[2].EmptySlot();

        //퀘스트
        DBC_QuestInfoTable dbcQuestInfoTable = DBC_QuestInfoTable.GetData(QuestID, true);

        // An unknown quest ID leaves the title, description and NPC name unchanged and spawns no
        // NPC.
        if (dbcQuestInfoTable != null) {
            DBC_NpcData dbcNpcData = DBC_NpcData.GetData(dbcQuestInfoTable.ReqNpcId, true);            

            // Five empty strings are passed as format arguments, so any placeholders in RewDesc
            // are filled with nothing.
            CDQuestMain.Get.RewDesc = RsString.GetWithFormat(this, dbcQuestInfoTable.RewDesc, new object[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty });
            CDQuestMain.Get.QuestTitle = dbcQuestInfoTable.QuestTitle;
            if (dbcNpcData != null) {
                CDQuestMain.Get.NpcName = dbcNpcData.NpcName;
            }
            
            SetNpcObject(ObjectHandlerNpc, dbcQuestInfoTable.ReqNpcId, dbcQuestInfoTable.RewNpcAnim);
        }        
    }

    /// <summary>
    /// Returns false only when the gender check is set and the character's Char_ID is 200; callers
    /// then take the _Male item id. With the check off it always returns true.
    /// </summary>
    bool IsGenderGirl(bool QuestRewardGender) {
        if (QuestRewardGender) {
            CDChar MyChar = RsGlobalUserMgr.Get.MyData.Char;
            if (MyChar.Char_ID == 200)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Records one reward. IsRewTypeStatusValue writes the four status types, while ITEM,
    /// GOODFEELING and ZONE go to their first free slot. Any other type gets only an entry with a
    /// null position. itemAmount starts as the status value plus the buff: 100 EXP with buff 20
    /// gives 120, while CDQuestMain.RewExp keeps 100.
    /// </summary>
    private void SetReward(Ref_RewardType RewardType, int RewStatusValue, int ItemID, int ItemCnt, int GfNpcID, int GfNpcValue, int nZoneID, int RewBuffValue = 0) {
        RewardActionInfo rewardInfo = new RewardActionInfo();
        rewardInfo.rewardType = RewardType;
        rewardInfo.itemAmount = RewStatusValue + RewBuffValue;
        rewardInfo.itemid = ItemID;

        if (!IsRewTypeStatusValue(RewardType, RewStatusValue, ref rewardInfo.Obj_position)) {
            if (RewardType == Ref_RewardType.ITEM) {
                // For items, the assignment inside the argument replaces itemAmount with ItemCnt
                // and drops the status value and the buff. For example, an ItemCnt of 3 makes the
                // panel add 3 of the item.
                this.SetRewItem(ItemID, rewardInfo.itemAmount = ItemCnt, ref rewardInfo.Obj_position);
            } else if (RewardType == Ref_RewardType.GOODFEELING) {
                this.SetRewGF(GfNpcID, GfNpcValue, ref rewardInfo.Obj_position);
            } else if (RewardType == Ref_RewardType.ZONE) {
                this.SetRewZone(nZoneID, ref rewardInfo.Obj_position);
            }
        }
        RewardActionInfos.Add(rewardInfo);
    }

    /// <summary>
    /// For the four status types, stores the unbuffed value in CDQuestMain, points objPos at the
    /// matching sprite and returns true. Every other type returns false and leaves objPos
    /// untouched.
    /// </summary>
    bool IsRewTypeStatusValue(Ref_RewardType RewardType, int RewStatusValue, ref GameObject objPos) {
        switch (RewardType) {
            case Ref_RewardType.EXP:
                objPos = SPrite_Reward_Exp.gameObject;
                CDQuestMain.Get.RewExp = RewStatusValue;
                return true;
            case Ref_RewardType.GOLD:
                objPos = Sprite_Reward_Gold.gameObject;
                CDQuestMain.Get.RewGold = RewStatusValue;
                return true;
            case Ref_RewardType.HEART:
                objPos = SPrite_Reward_Heart.gameObject;
                CDQuestMain.Get.RewHeart = RewStatusValue;
                return true;
            case Ref_RewardType.CASH:
                objPos = Sprite_Reward_Cash.gameObject;
                CDQuestMain.Get.RewCash = RewStatusValue;
                return true;
            default:
                return false;
        }
    }
    
    /// <summary>
    /// Only EXP and GOLD buffs are handled. A buff of 0 or less hides the buff display and stores
    /// 0; for example, -5 becomes 0 with the show flag false.
    /// </summary>
    public void SetBuffValue(int rewardType, int buffedValue) {
        switch (rewardType) {
        case (int)Ref_RewardType.EXP:
            CDQuestMain.Get.IsShowRewBuffExp = buffedValue > 0;
            CDQuestMain.Get.RewBuffExp = Math.Max(0, buffedValue);
            break;
        case (int)Ref_RewardType.GOLD:
            CDQuestMain.Get.IsShowRewBuffGold = buffedValue > 0;
            CDQuestMain.Get.RewBuffGold = Math.Max(0, buffedValue);
            break;
        }
    }
    
    /// <summary>
    /// Fills the first of the three item slots whose id is 0 and points objPos at that slot's
    /// object. With all three filled, nothing is stored or shown and objPos keeps its value.
    /// </summary>
    private void SetRewItem(int ItemId, int ItemCnt, ref GameObject objPos) {
        if (CDQuestMain.Get.RewItemId1 == 0) {
            CDQuestMain.Get.RewItemId1 = ItemId;
            CDQuestMain.Get.RewItemCnt1 = ItemCnt;
            objPos = obj_Reward_Item1;
            RewardItemIcon[0].SetItem(ItemId, Ref_IconDataType.ITEM);
        } else if (CDQuestMain.Get.RewItemId2 == 0) {
            CDQuestMain.Get.RewItemId2 = ItemId;
            CDQuestMain.Get.RewItemCnt2 = ItemCnt;
            objPos = obj_Reward_Item2;
            RewardItemIcon[1].SetItem(ItemId, Ref_IconDataType.ITEM);
        } else if (CDQuestMain.Get.RewItemId3 == 0) {
            CDQuestMain.Get.RewItemId3 = ItemId;
            CDQuestMain.Get.RewItemCnt3 = ItemCnt;
            objPos = obj_Reward_Item3;
            RewardItemIcon[2].SetItem(ItemId, Ref_IconDataType.ITEM);
        }
    }

    /// <summary>
    /// Follows the same first-free-slot rule for good-feeling rewards and also looks up the NPC's
    /// icon for the chosen slot.
    /// </summary>
    private void SetRewGF(int NpcId, int GfValue, ref GameObject objPos) {
        if (CDQuestMain.Get.RewNpcId1 == 0) {
            CDQuestMain.Get.RewNpcId1 = NpcId;
            CDQuestMain.Get.RewNpcValue1 = GfValue;
            CDQuestMain.Get.RewNpcIcon1 = DBC_NpcData.GetData(NpcId, true).NpcIcon;
            objPos = obj_Reward_npc1;
        } else if (CDQuestMain.Get.RewNpcId2 == 0) {
            CDQuestMain.Get.RewNpcId2 = NpcId;
            CDQuestMain.Get.RewNpcValue2 = GfValue;
            CDQuestMain.Get.RewNpcIcon2 = DBC_NpcData.GetData(NpcId, true).NpcIcon;
            objPos = obj_Reward_npc2;
        } else if (CDQuestMain.Get.RewNpcId3 == 0) {
            CDQuestMain.Get.RewNpcId3 = NpcId;
            CDQuestMain.Get.RewNpcValue3 = GfValue;
            CDQuestMain.Get.RewNpcIcon3 = DBC_NpcData.GetData(NpcId, true).NpcIcon;
            objPos = obj_Reward_npc3;
        }
    }

    /// <summary>
    /// Follows the same first-free-slot rule for zones. The zone row is looked up before the slot
    /// check, so it is read even when all three slots are taken.
    /// </summary>
    private void SetRewZone(int OpenZoneID, ref GameObject objPos) {
        DBC_ZoneList dbcZone = DBC_ZoneList.GetData(OpenZoneID, true);

        if (CDQuestMain.Get.Field1 == 0) {
            CDQuestMain.Get.Field1 = OpenZoneID;
            CDQuestMain.Get.FieldName1 = dbcZone.Name;
            CDQuestMain.Get.FieldIconName1 = dbcZone.IconId;
            objPos = obj_Reward_field1;
        } else if (CDQuestMain.Get.Field2 == 0) {
            CDQuestMain.Get.Field2 = OpenZoneID;
            CDQuestMain.Get.FieldName2 = dbcZone.Name;
            CDQuestMain.Get.FieldIconName2 = dbcZone.IconId;
            objPos = obj_Reward_field2;
        } else if (CDQuestMain.Get.Field3 == 0) {
            CDQuestMain.Get.Field3 = OpenZoneID;
            CDQuestMain.Get.FieldName3 = dbcZone.Name;
            CDQuestMain.Get.FieldIconName3 = dbcZone.IconId;
            objPos = obj_Reward_field3;
        }
    }
    
    /// <summary>
    /// DisplayNpcID and DisplayType are set before SpawnObject so that the spawn uses them. An
    /// empty NpcAnim skips the start-animation setup.
    /// </summary>
    private void SetNpcObject(RsObjectHandler ObjectHandler, int NpcId, string NpcAnim = "") {
        ObjectHandler.DisplayNpcID = NpcId;
        ObjectHandler.DisplayType = RsObjectHandler.eDisplay.Npc;
        if (NpcAnim.Length != 0)
            ObjectHandler.SettingStartAnimInfo(NpcAnim, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);
        ObjectHandler.SpawnObject();
    }

    /// <summary>
    /// Only sets the flag that lets OnHideActionStart replay the rewards; it changes no other
    /// state.
    /// </summary>
    public void ClickClose() {
        bRewardAction = true;
    }

    /// <summary>
    /// Shows the window, loads quest data, then records each reward in the list together with its
    /// buff. A null list falls back to the quest table's three fixed reward columns, with no buff
    /// and no SetBuffValue call. An empty list records nothing.
    /// </summary>
    public void SetQuestInfo(int QuestID, List<QuestRewardInfo> rewards) {
        this.ShowWindow();
        SetQuestInfo(QuestID);

        RewardActionInfos.Clear();
        if (rewards != null) {
            for (int i = 0; i < rewards.Count; i++) {
                QuestRewardInfo rewardInfo = rewards[i];

                // Item ids from this list are used as given, without the IsGenderGirl choice made
                // in the table path.
                SetReward(rewardInfo.RewardType, rewardInfo.StatusValue, rewardInfo.ItemId, rewardInfo.ItemCount, rewardInfo.GFNpcId, rewardInfo.GFValue, rewardInfo.ZoneId, rewardInfo.BuffValue);
                SetBuffValue((int)rewardInfo.RewardType, rewardInfo.BuffValue);
            }
        } else {
            DBC_QuestInfoTable dbcQuestInfoTable = DBC_QuestInfoTable.GetData(QuestID, true);
            if (dbcQuestInfoTable != null) {
                RewardActionInfos.Clear();

                SetReward(dbcQuestInfoTable.RewType1, dbcQuestInfoTable.RewStatusValue1, IsGenderGirl(dbcQuestInfoTable.IsGenderCheck1) ? dbcQuestInfoTable.RewItemId1 : dbcQuestInfoTable.RewItemId1_Male, dbcQuestInfoTable.RewItemCnt1, dbcQuestInfoTable.RewGfNpcId1, dbcQuestInfoTable.RewGfValue1, dbcQuestInfoTable.RewZoneId1, 0);
                SetReward(dbcQuestInfoTable.RewType2, dbcQuestInfoTable.RewStatusValue2, IsGenderGirl(dbcQuestInfoTable.IsGenderCheck2) ? dbcQuestInfoTable.RewItemId2 : dbcQuestInfoTable.RewItemId2_Male, dbcQuestInfoTable.RewItemCnt2, dbcQuestInfoTable.RewGfNpcId2, dbcQuestInfoTable.RewGfValue2, dbcQuestInfoTable.RewZoneId2, 0);
                SetReward(dbcQuestInfoTable.RewType3, dbcQuestInfoTable.RewStatusValue3, IsGenderGirl(dbcQuestInfoTable.IsGenderCheck3) ? dbcQuestInfoTable.RewItemId3 : dbcQuestInfoTable.RewItemId3_Male, dbcQuestInfoTable.RewItemCnt3, dbcQuestInfoTable.RewGfNpcId3, dbcQuestInfoTable.RewGfValue3, dbcQuestInfoTable.RewZoneId3, 0);
            }
        }

        EventExecuteUpdateInfo();
    }
        /// <summary>
        /// Follows the same flow as the QuestRewardInfo overload, for server rewards. Here the item
        /// id also goes through IsGenderGirl, and the integer rewardType is cast to Ref_RewardType.
        /// </summary>
        public void SetQuestInfo(int QuestID, List<ZenteDex.Network.GivenReward> rewards) {
        this.ShowWindow();
        SetQuestInfo(QuestID);

        RewardActionInfos.Clear();
        if (rewards != null) {
            for (int i = 0; i < rewards.Count; i++) {
                ZenteDex.Network.GivenReward rewardInfo = rewards[i];

                SetReward((Ref_RewardType)rewardInfo.reward.rewardType, rewardInfo.reward.statusValue, IsGenderGirl(rewardInfo.reward.genderCheck) ? rewardInfo.reward.itemId : rewardInfo.reward.itemIdForMale, rewardInfo.reward.itemCnt, rewardInfo.reward.gfNpcId, rewardInfo.reward.gfValue, rewardInfo.reward.zoneId, rewardInfo.reward.buffedValue);
                SetBuffValue(rewardInfo.reward.rewardType, rewardInfo.reward.buffedValue);
            }
        } else {
            DBC_QuestInfoTable dbcQuestInfoTable = DBC_QuestInfoTable.GetData(QuestID, true);
            if (dbcQuestInfoTable != null) {
                RewardActionInfos.Clear();

                SetReward(dbcQuestInfoTable.RewType1, dbcQuestInfoTable.RewStatusValue1, IsGenderGirl(dbcQuestInfoTable.IsGenderCheck1) ? dbcQuestInfoTable.RewItemId1 : dbcQuestInfoTable.RewItemId1_Male, dbcQuestInfoTable.RewItemCnt1, dbcQuestInfoTable.RewGfNpcId1, dbcQuestInfoTable.RewGfValue1, dbcQuestInfoTable.RewZoneId1, 0);
                SetReward(dbcQuestInfoTable.RewType2, dbcQuestInfoTable.RewStatusValue2, IsGenderGirl(dbcQuestInfoTable.IsGenderCheck2) ? dbcQuestInfoTable.RewItemId2 : dbcQuestInfoTable.RewItemId2_Male, dbcQuestInfoTable.RewItemCnt2, dbcQuestInfoTable.RewGfNpcId2, dbcQuestInfoTable.RewGfValue2, dbcQuestInfoTable.RewZoneId2, 0);
                SetReward(dbcQuestInfoTable.RewType3, dbcQuestInfoTable.RewStatusValue3, IsGenderGirl(dbcQuestInfoTable.IsGenderCheck3) ? dbcQuestInfoTable.RewItemId3 : dbcQuestInfoTable.RewItemId3_Male, dbcQuestInfoTable.RewItemCnt3, dbcQuestInfoTable.RewGfNpcId3, dbcQuestInfoTable.RewGfValue3, dbcQuestInfoTable.RewZoneId3, 0);
            }
        }

        EventExecuteUpdateInfo();
    }

}
