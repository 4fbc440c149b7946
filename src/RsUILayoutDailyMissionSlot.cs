/*
 * Fills one row of the daily mission list from the CDDailyMission carried in ItemSlotData. When
 * the layout spawns the row, OnSpawnedDrawItem runs UpdateLayout. UpdateLayout picks a sub-state
 * from the mission state and draws the mission icon as a sprite, an item icon or a spawned field
 * object. It then writes the title, the description and a clamped progress/target text, and
 * rebuilds the reward widgets. SetRewardInfo also fills rewardInfo, which OnClick_GetReward later
 * hands to the daily mission window, so a reward click depends on an earlier layout pass. The
 * button handlers are wired once in Awake and read myMission and myMissionId from the most recent
 * pass.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
using UnityEngine.Events;

public class RsUILayoutDailyMissionSlot : RsUILayoutDrawItem
{
    public UILabel Label_Mission_Title;
    public UILabel Label_Mission_Desc;
    public UILabel Label_status_value_normal;
    public UILabel Label_status_value_reward;
    public UILabel Label_status_value_complete;


    public RsUIButton Btn_goto_collect;
    public RsUIButton Btn_Reward;


    /// <summary>
    /// Chooses which of the Normal, Reward, Completed and Complete views is visible, based on the
    /// mission state in UpdateLayout.
    /// </summary>
    public RsUISubState SubState;

    /// <summary>
    /// Holds a field object spawned for some item missions. UpdateLayout despawns any previous one
    /// first because the slot can be redrawn with another mission.
    /// </summary>
    public RsObjectHandler objectHandler;

    public RsUIChildWidgetAlign Widget_Reward_Align;

    public RsUIItemIcon ItemSlot;

    /// <summary>
    /// Widgets 1 to 4 are shown for gold, cash, heart and exp rewards in that order. Widgets 5 to 7
    /// are item icons for item rewards. Each Reward_AmountN label belongs to the widget with the
    /// same number.
    /// </summary>
    public GameObject Reward_Widget1;
    public GameObject Reward_Widget2;
    public GameObject Reward_Widget3;
    public GameObject Reward_Widget4;
    public RsUIItemIcon Reward_Widget5;
    public RsUIItemIcon Reward_Widget6;
    public RsUIItemIcon Reward_Widget7;

    public UILabel Reward_Amount1;
    public UILabel Reward_Amount2;
    public UILabel Reward_Amount3;
    public UILabel Reward_Amount4;
    public UILabel Reward_Amount5;
    public UILabel Reward_Amount6;
    public UILabel Reward_Amount7;


    //rsui_daily_mission_slot 프리팹에 할당할 데이터 
    private CDDailyMission myMission;

    /// <summary>
    /// Copied from myMission in UpdateLayout and stays 0 until a row with ItemSlotData has been
    /// drawn.
    /// </summary>
    public int myMissionId = 0;

    /// <summary>
    /// Rebuilt on every layout pass. It holds only rewards whose amount is above zero, each paired
    /// with the widget it is drawn on.
    /// </summary>
    private List<RewardActionInfo> rewardInfo = new List<RewardActionInfo>();

    protected override void Awake()
    {
        base.Awake();
        // Registering here means it happens once per component instance rather than on every
        // spawn, so a reused row does not collect extra handlers.
        initButtonClick();
    }

    private void initButtonClick()
    {
        // EventDelegate refers to the handler by its method name as a string, so renaming
        // OnClick_Goto or OnClick_GetReward means changing these strings too.
        EventDelegate onClick_Goto = new EventDelegate(this, "OnClick_Goto");
        EventDelegate.Add(Btn_goto_collect.onClick, onClick_Goto);

        EventDelegate onClick_GetReward = new EventDelegate(this, "OnClick_GetReward");
        EventDelegate.Add(Btn_Reward.onClick, onClick_GetReward);
    }


    public void OnClick_Goto()
    {
        // Progress and target are cast to int for the window's shortcut handler. myMission must
        // already have been set by UpdateLayout.
        RsUIMode.WindowDailyMissionMain.OnClickShortCut(myMissionId, (int)myMission.progressValue, (int)myMission.targetValue);
    }

    public void OnClick_GetReward()
    {
        // 진행 상태가 아닌 보상 완료로 진행이 되는 경우
        // 퀘스트 보상  요청을 해준다.
        if (myMission.CurrentState != DailyMissionState.COMPLETED)
            return;

        // Passes the list built by SetRewardInfo so the window receives each reward's type, amount
        // and on-screen widget along with the mission id and time.
        RsUIMode.WindowDailyMissionMain.OnClickStepRewardComplete(rewardInfo, myMissionId, myMission.missionTime);

    }

    /// <summary>
    /// Maps raw reward codes to the enum: 1 is EXP, 2 GOLD, 3 HEART, 4 CASH and 5 ITEM, and any
    /// other code gives Max. SetRewardInfo only calls this after matching the code against the
    /// enum's int values.
    /// </summary>
    private Ref_RewardType GetRefRewardType(int type)
    {
        Ref_RewardType refType = Ref_RewardType.Max;
        switch (type)
        {
            case 1:
                refType = Ref_RewardType.EXP;
                break;
            case 2:
                refType = Ref_RewardType.GOLD;
                break;
            case 3:
                refType = Ref_RewardType.HEART;
                break;
            case 4:
                refType = Ref_RewardType.CASH;
                break;
            case 5:
                refType = Ref_RewardType.ITEM;
                break;
        }

        return refType;
    }


    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        // Any non-None layout result could work here, but this slot returns UpdateRect, whereas
        // the other slot types in this set return None.
        base.OnSpawnedDrawItem(owner);

        UpdateLayout(owner);



        return eRsLayoutSpawnResult.UpdateRect;
    }

    public void UpdateLayout(RsUILayoutItem owner)
    {
        // Clears a model left over from an earlier mission. Without this step, a row whose new
        // mission needs no model would still show the old one.
        if (objectHandler.FieldObj != null)
            objectHandler.DespawnObject(false);

        if (owner.mDrawData != null)
        {
            // If the draw data is missing or is not ItemSlotData, every widget keeps its previous
            // content, but EventExecuteUpdateInfo below still runs.
            ItemSlotData myData = owner.mDrawData as ItemSlotData;
            if(myData != null)
            {
                myMission = myData.MissionData;
                myMissionId = myMission.missionId;

                // COMPLETEDEFFECT shows the Complete view once and then moves the mission to
                // REWARDED, so the next redraw shows the Completed view instead.
                switch (myMission.CurrentState)
                {
                    case DailyMissionState.PROGRESSING:
                        SubState.SetState(eRsUISubState.Daily_Mission_Normal);

                        // The goto button is hidden for the OPENUI shortcut type and shown for
                        // other types. Outside PROGRESSING this method leaves its active flag
                        // unchanged.
                        if(myMission.shortCutType==Type_ShortcutType.OPENUI)
                        {
                            RsUtil.SetActive(Btn_goto_collect, false);
                        }
                        else
                        {
                            RsUtil.SetActive(Btn_goto_collect, true);
                        }


                        break;

                    case DailyMissionState.COMPLETED:
                        SubState.SetState(eRsUISubState.Daily_Mission_Reward);
                        break;

                    case DailyMissionState.REWARDED:
                        SubState.SetState(eRsUISubState.Daily_Mission_Completed);
                        break;

                    case DailyMissionState.COMPLETEDEFFECT:
                        SubState.SetState(eRsUISubState.Daily_Mission_Complete);
                        myMission.CurrentState = DailyMissionState.REWARDED;
                        break;
                }

                // Icon type 2 takes the sprite named by StepTypeIcon from the icon atlas, falling
                // back to "dummy_item_icon". Every other icon type is drawn according to
                // StepValue1Type.
                if (myMission.StepTypeIconType == 2)    //IconType - Money
                {
                    
                    string spriteName = RsUIAtlasManager.Get.GetSpriteName(Type_AtlasType.ICONATLAS, myMission.StepTypeIcon, "dummy_item_icon");
                    RsUtil.SetActive(ItemSlot.Icon, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot.Icon, Type_AtlasType.ICONATLAS, spriteName);
                }
                else
                {
                    // itemId is used only by the ITEMID case; the atlas type is used by the other
                    // cases.
                    int itemId = myMission.mission_icon_itemId;
                    Type_AtlasType type = myMission.mAtlasType;



                    switch (myMission.StepValue1Type)
                    {


                        case Type_QuestStepValue1Type.ZONEID:
                        case Type_QuestStepValue1Type.NPCID:
                        case Type_QuestStepValue1Type.FARMID:
                            {
                                RsUtil.SetActive(ItemSlot.Icon, true);
                                RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot.Icon, type, myMission.IconName);

                            }
                            break;

                        case Type_QuestStepValue1Type.ITEMID:
                            {
                                // If there is no item data for the id, the icon is left as it was.
                                DBC_ItemData itemData = DBC_ItemData.GetData(itemId);

                                if (itemData != null)
                                {
                                    if (objectHandler != null)
                                    {
                                        // Only place items whose place type is NONE or PRODUCETYPE
                                        // get a field object. It is a small rect clipped by the
                                        // row's FirstRect, and the flat icon is hidden.
                                        if (itemData.ItemType == Ref_ItemType.PLACEITEM)
                                        {
                                            // 세로 배치일 경우
                                            if (itemData.PlaceType == Type_ItemPlaceType.NONE ||
                                                itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                                            {
                                                RsUtil.SetActive(ItemSlot.Icon, false);
                                                objectHandler.ClippingRectFirst = myData.FirstRect;
                                                objectHandler.DisplayType = RsObjectHandler.eDisplay.FieldObject;
                                                objectHandler.SpawnFieldObjectInUI(itemData.ItemId, 0, eNGUIRectKind.Small);
                                            }
                                        }

                                    }

                                    // Falls back to a flat item icon when no field object was
                                    // spawned and the icon type is 1.
                                    if (objectHandler.FieldObj == null && myMission.StepTypeIconType == 1)
                                    {
                                        ItemSlot.SetItem(itemId, Ref_IconDataType.ITEM);
                                    }
                                }
                            }
                            break;


                        default:
                            {
                                RsUtil.SetActive(ItemSlot.Icon, true);
                                RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot.Icon, type, myMission.IconName);
                            }
                            break;
                    }
                }

                RsUtil.SetLabelText(Label_Mission_Title, myMission.mission_Title);
                RsUtil.SetLabelText(Label_Mission_Desc, myMission.mission_Desc);
                // The clamp writes back into the shared mission object. For example, progress 7
                // with target 5 becomes 5 and displays "5/5".
                if(myMission.progressValue > myMission.targetValue)
                {
                    myMission.progressValue = myMission.targetValue;
                }
                string status_value = string.Format("{0}/{1}", myMission.progressValue, myMission.targetValue);
                // All three status labels get the same text, so the label of whichever sub-state
                // is active is current.
                RsUtil.SetLabelText(Label_status_value_normal, status_value);
                RsUtil.SetLabelText(Label_status_value_reward, status_value);
                RsUtil.SetLabelText(Label_status_value_complete, status_value);


                // Reward widgets are rebuilt last, after the icon and labels.
                SetRewardInfo(myMission.givenRewards);
            }
        }
        // Runs after every call, including when no ItemSlotData was present.
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Hides all seven widgets and clears rewardInfo, then shows a widget for each reward. Gold,
    /// cash, heart and exp each have one widget, so a repeated type overwrites that widget's label
    /// and adds a second entry that points to the same widget. A reward type with no case shows
    /// nothing and is added only if its itemAmount is above zero.
    /// </summary>
    private void SetRewardInfo(List<Reward> givenRewards)
    {
        // Widgets 5 to 7 are RsUIItemIcon components, so their GameObjects are taken here to hide
        // them alongside the first four.
        GameObject[] rewards = new GameObject[] { Reward_Widget1, Reward_Widget2, Reward_Widget3, Reward_Widget4, Reward_Widget5.gameObject, Reward_Widget6.gameObject, Reward_Widget7.gameObject };

        for(int i=0; i<rewards.Length; i++)
        {
            if(rewards[i] != null)
                rewards[i].SetActive(false);
        }

        rewardInfo.Clear();

        int itemCount = 0;
        for (int i=0; i<givenRewards.Count; i++)
        {
            Reward rewardObj = givenRewards[i];
           
            RewardActionInfo info = new RewardActionInfo();

            switch (rewardObj.rewardType)
            {
                case (int)Ref_RewardType.GOLD:
                    {
                        // gold
                        Reward_Widget1.SetActive(true);
                        RsUtil.SetLabelText(Reward_Amount1, rewardObj.statusValue.ToString());

                        info.rewardType = GetRefRewardType(rewardObj.rewardType);
                        info.itemAmount = rewardObj.statusValue;
                        info.Obj_position = Reward_Widget1.gameObject;
                    }
                    break;
                case (int)Ref_RewardType.CASH:
                    {
                        // cash
                        Reward_Widget2.SetActive(true);
                        RsUtil.SetLabelText(Reward_Amount2, rewardObj.statusValue.ToString());

                        info.rewardType = GetRefRewardType(rewardObj.rewardType);
                        info.itemAmount = rewardObj.statusValue;
                        info.Obj_position = Reward_Widget2.gameObject;
                    }
                    break;
                case (int)Ref_RewardType.HEART:
                    {
                        //heart
                        Reward_Widget3.SetActive(true);
                        RsUtil.SetLabelText(Reward_Amount3, rewardObj.statusValue.ToString());

                        info.rewardType = GetRefRewardType(rewardObj.rewardType);
                        info.itemAmount = rewardObj.statusValue;
                        info.Obj_position = Reward_Widget3.gameObject;
                    }
                    break;
                case (int)Ref_RewardType.EXP:
                    {
                        // exp
                        Reward_Widget4.SetActive(true);
                        RsUtil.SetLabelText(Reward_Amount4, rewardObj.statusValue.ToString());

                        info.rewardType = GetRefRewardType(rewardObj.rewardType);
                        info.itemAmount = rewardObj.statusValue;
                        info.Obj_position = Reward_Widget4.gameObject;
                    }
                    break;
                case (int)Ref_RewardType.ITEM:
                    {
                        // item
                        // 최대 3개까지 보여주고, 그 이상은 뒤에 -_-
                        info.itemid = rewardObj.itemId;
                        info.itemAmount = rewardObj.itemCnt;
                        info.rewardType = GetRefRewardType(rewardObj.rewardType);

                        if (itemCount == 0)
                        {
                            Reward_Widget5.gameObject.SetActive(true);
                            Reward_Widget5.SetItem(rewardObj.itemId, Ref_IconDataType.ITEM);
                            RsUtil.SetLabelText(Reward_Amount5, rewardObj.itemCnt.ToString());

                            info.Obj_position = Reward_Widget5.gameObject;

                        }
                        else if (itemCount == 1)
                        {
                            Reward_Widget6.gameObject.SetActive(true);
                            Reward_Widget6.SetItem(rewardObj.itemId, Ref_IconDataType.ITEM);
                            RsUtil.SetLabelText(Reward_Amount6, rewardObj.itemCnt.ToString());

                            info.Obj_position = Reward_Widget6.gameObject;

                        }
                        else if (itemCount == 2)
                        {
                            Reward_Widget7.gameObject.SetActive(true);
                            Reward_Widget7.SetItem(rewardObj.itemId, Ref_IconDataType.ITEM);
                            RsUtil.SetLabelText(Reward_Amount7, rewardObj.itemCnt.ToString());

                            info.Obj_position = Reward_Widget7.gameObject;
                        }

                        if (itemCount < 2)
                        {
                            itemCount += 1;
                        }
                    }
                    break;
            }

            // A reward with zero amount is still displayed but is not passed on for claiming.
            if(info.itemAmount > 0)
                rewardInfo.Add(info);
        }

        // Re-runs the alignment over the reward widgets after their active states have changed.
        Widget_Reward_Align.ReAlign();
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            ItemSlotData data = OwnerDrawData as ItemSlotData;
            if (data != null)
            {
            }
        }
    }

    /// <summary>
    /// FirstRect is the clipping rect given to the field object that UpdateLayout spawns for
    /// placeable items.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public CDDailyMission MissionData;
        public UIRect FirstRect;
        public ItemSlotData(CDDailyMission missionData, UIRect rect)
        {
            MissionData = missionData;
            FirstRect = rect;
        }
    }
}
