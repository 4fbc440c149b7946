/*
 * Draws one NPC entry of the guide book list: an open look for NPCs the player has, and a locked
 * look for ones they lack. UpdateLayout reads the owner's ItemSlotData and looks up the NPC's
 * table row. For owned NPCs it sets the sub-state, sprite, GF level and experience bar; for
 * unowned NPCs it picks a time widget from the entry's dates and the server clock. The flags it
 * leaves behind drive Update's per-frame countdown and tell the lock click handler whether the NPC
 * can no longer be obtained. The click handlers share the main window's IsClickSlot flag to ignore
 * clicks while one is handled, then open the detail window or fill the lock info window.
 */
using System;
using ZenteDex;
using ZenteDex.GameData;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RsUILayoutGuideBookNPCSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Same payload shape as the collection slot's. This slot reads the NPC id, dates, GF values
    /// and open-condition fields of GuideBookData.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public CDGuideBookData GuideBookData = null;
        public UIRect UIrect = null;
        public ItemSlotData(CDGuideBookData data, UIRect rect = null)
        {
            GuideBookData = data;
            UIrect = rect;
        }
    }

    public RsUISubState SubState;

    public UISprite Sprite_NPC_OPEN = null;
    public UISprite Sprite_NPC_LOCK = null;

    public GameObject Group_GFLevel    = null;
    public UILabel Label_Like_Value = null;

    public UILabel Label_NPC_Name    = null;
    
    public GameObject Group_ExpProgress    = null;

    public UIProgressBar GF_Exp_Progress    = null;

    // Tag
    public RsUIChildWidgetAlign Widget_Tag     = null;
    public UILabel              Label_Tag      = null;
    public UISprite             Sprite_Tag     = null;

    // TimeCount
    public RsUIChildWidgetAlign Widget_TimeCount = null;
    public UILabel Label_TimeCount = null;

    // TimeLimit
    public RsUIChildWidgetAlign Widget_TimeLimit = null;
    public RsUIChildWidgetAlign Widget_Time_Close_Notice = null;
    public UILabel Label_TimeCount_Notice = null;
    public RsUITweenAnimPlayer Sprite_icon_Time = null;

    /// <summary>
    /// Deadline of the current entry. Only unowned entries with a startDate get a countdown from
    /// it.
    /// </summary>
    private DateTime endDate = DateTime.MinValue;
    /// <summary>
    /// Set only for an unowned entry whose deadline is still ahead. Update is idle otherwise.
    /// </summary>
    private bool showTime = false;
    /// <summary>
    /// Chooses which label Update refreshes: true means the notice widget used under 24 hours,
    /// false means the regular countdown.
    /// </summary>
    private bool isDeadLine = false;
    /// <summary>
    /// True once an unowned entry's deadline has passed, whether at bind time or when Update sees
    /// it expire. OnDrawItemClick_Lock then shows a message instead of the lock info.
    /// </summary>
    private bool isClosed = false;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        // 남은 시간 체크
        if (showTime && endDate != DateTime.MinValue)
        {
            // Refreshes the countdown from server time each frame. On expiry it swaps to the limit
            // widget, stops the countdown and marks the entry closed.
            if (RsNetwork.CalculateServerUtcNow < endDate)
            {
                if (isDeadLine == false)
                {
                    RsUtil.SetLabelText(Label_TimeCount, RsUtil.GetRemainTime(endDate));
                    Widget_TimeCount.ReAlign();
                }
                else
                {
                    RsUtil.SetLabelText(Label_TimeCount_Notice, RsUtil.GetRemainTime(endDate));
                    Widget_Time_Close_Notice.ReAlign();
                }
            }
            else
            {
                RsUtil.SetActive(Widget_TimeCount, false);
                RsUtil.SetActive(Widget_TimeLimit, true);
                RsUtil.SetActive(Widget_Time_Close_Notice, false);

                showTime = false;
                isDeadLine = false;
                isClosed = true;
            }
        }
    }

    /// <summary>
    /// Refreshes the content each time the pooled item is bound, then reports UpdateRect to the
    /// layout.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        UpdateLayout(owner);

        return eRsLayoutSpawnResult.UpdateRect;
    }

    public void UpdateLayout(RsUILayoutItem owner)
    {
        if (owner.mDrawData != null)
        {
            var slotData = owner.mDrawData as ItemSlotData;
            if (slotData != null)
            {
                var data = slotData.GuideBookData;
                // Table row for the NPC, used only to decide whether the GF level and experience
                // bar apply.
                var npcData = DBC_NpcData.GetData(data.NpcId);

                // Stored for every entry, but Update only reads it while showTime is set.
                endDate = data.endDate;

                if (data.hasNPC) // 보유중
                {
                    // Owned NPCs show no time widgets and stop any countdown, whatever their
                    // dates.
                    SubState.SetState(eRsUISubState.Book_NPC_Open, false);
                    // Sprite names are built from the entry's base name: an _open suffix here and
                    // a _lock suffix in the other branch.
                    Sprite_NPC_OPEN.spriteName = string.Format("{0}_open", data.Sprite_name);

                    if(npcData.IsGFTable)
                    {
                        RsUtil.SetActive(Group_GFLevel, true);
                        RsUtil.SetActive(Group_ExpProgress, true);

                        RsUtil.SetLabelText(Label_Like_Value, string.Format("{0}", data.GF_Level));
                        if (GF_Exp_Progress != null)
                        {
                            // The bar shows progress within the current level, with beforeExp
                            // taken from the GFExp of the current level's row (zero at level 1 or
                            // below). For example, beforeExp 100, currentExp 150 and targetExp 200
                            // give (150-100)/(200-100) = 0.5.
                            float beforeExp = data.GF_Level <= 1 ? 0 : DBC_GFTable.GetData(data.GF_Level).GFExp;
                            float progressValue = (data.currentExp - beforeExp) / (data.targetExp - beforeExp);
                            GF_Exp_Progress.value = progressValue;
                        }
                    }
                    else
                    {
                        RsUtil.SetActive(Group_GFLevel, false);
                        RsUtil.SetActive(Group_ExpProgress, false);
                    }

                    RsUtil.SetLabelText(Label_NPC_Name, string.Format("{0}", data.NPC_Name));

                    RsUtil.SetActive(Widget_TimeCount, false);
                    RsUtil.SetActive(Widget_TimeLimit, false);
                    RsUtil.SetActive(Widget_Time_Close_Notice, false);

                    isDeadLine = false;
                    showTime = false;
                }
                else // 미보유
                {
                    SubState.SetState(eRsUISubState.Book_NPC_Lock, false);
                    Sprite_NPC_LOCK.spriteName = string.Format("{0}_lock", data.Sprite_name);

                    // Whether a time widget appears depends on startDate, not endDate. With no
                    // startDate there is no countdown and the entry is not treated as closed;
                    // otherwise endDate is compared with server time.
                    if (data.startDate == DateTime.MinValue)
                    {
                        showTime = false;

                        RsUtil.SetActive(Widget_TimeCount, false);
                        RsUtil.SetActive(Widget_TimeLimit, false);
                        RsUtil.SetActive(Widget_Time_Close_Notice, false);

                        isDeadLine = false;
                        isClosed = false;
                    }
                    else
                    {
                        if (RsNetwork.CalculateServerUtcNow < endDate)
                        {
                            showTime = true;
                            isClosed = false;
                            RsUtil.SetActive(Widget_TimeLimit, false);

                            // Under 24 hours left uses the notice widget with the animated clock
                            // icon. For example, 30 hours left keeps the regular countdown.
                            var compareTime = endDate - RsNetwork.CalculateServerUtcNow;

                            if (compareTime.TotalHours < 24)
                            {
                                RsUtil.SetActive(Widget_TimeCount, false);
                                RsUtil.SetActive(Widget_Time_Close_Notice, true);

                                RsUtil.SetLabelText(Label_TimeCount_Notice, RsUtil.GetRemainTime(endDate));
                                Sprite_icon_Time.SetActiveWithTween(true, false, false);
                                Widget_Time_Close_Notice.ReAlign();
                                isDeadLine = true;
                            }
                            else
                            {
                                RsUtil.SetActive(Widget_TimeCount, true);

                                RsUtil.SetLabelText(Label_TimeCount, RsUtil.GetRemainTime(endDate));
                                RsUtil.SetActive(Widget_Time_Close_Notice, false);

                                Widget_TimeCount.ReAlign();
                                isDeadLine = false;
                            }
                        }
                        else
                        {
                            // The deadline had already passed: the limit widget is shown and the
                            // entry is marked closed, so a lock click shows the not-obtainable
                            // message.
                            RsUtil.SetActive(Widget_TimeCount, false);
                            RsUtil.SetActive(Widget_TimeLimit, true);
                            RsUtil.SetActive(Widget_Time_Close_Notice, false);

                            isDeadLine = false;
                            showTime = false;
                            isClosed = true;
                        }
                    }

                }

                // The tag is shown for any icon type other than NONE, with the tag sprite coloured
                // from tagColorId.
                if (data.IconTag != ZenteDex.GameData.Type_Collection_Icon.NONE)
                {
                    RsUtil.SetActive(Label_Tag, true);
                    RsUtil.SetLabelText(Label_Tag, string.Format("{0}", data.tag));
                    RsUtil.SetWidgetColor(Sprite_Tag, RsUtil.GetColorById(data.tagColorId));
                    RsUtil.SetActive(Label_Tag, false);
                    RsUtil.SetActive(Label_Tag, true);
                }
                else
                {
                    RsUtil.SetActive(Label_Tag, false);
                }

                // Realigned after the tag label's text and visibility have changed.
                if (Widget_Tag != null)
                {
                    Widget_Tag.ReAlign();
                }
            }
        }

        // Runs on every call, including when there is no usable draw data.
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Configures a handler to display the given NPC clipped to uirect with its stand animation.
    /// The clipping rect and display settings are applied before SpawnObject.
    /// </summary>
    private void SpawnNPCHandler(RsObjectHandler handler, int npcId, UIRect uirect)
    {
        handler.ClippingRectFirst = uirect;
        handler.SetDisplayType(RsObjectHandler.eDisplay.Npc);
        handler.DisplayNpcID = npcId;
        handler.SettingStartAnimInfo(ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true);
        handler.SpawnObject();
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public void OnDrawItemClick_Open()
    {
        // While IsClickSlot is set on the main window, both the open and lock clicks return at
        // once.
        if (RsUIMode.WindowGuideBookMain.IsClickSlot)
        {
            return;
        }

        if (OwnerDrawData != null)
        {
            RsUIMode.WindowGuideBookMain.IsClickSlot = true;

            if (!RsUIMode.WindowGuideBookDetail.IsShowWindow)
            {
                RsUIWindow.ShowWindow(RsUIMode.WindowGuideBookDetail);
            }

            var slotData = OwnerDrawData as ItemSlotData;
            if (slotData != null)
            {
                // The detail window is given the NPC id rather than the whole entry.
                RsUIMode.WindowGuideBookDetail.SetData(slotData.GuideBookData.NpcId);
            }
        }
    }

    public void OnDrawItemClick_Lock()
    {
        if (RsUIMode.WindowGuideBookMain.IsClickSlot)
        {
            return;
        }

        if (OwnerDrawData != null)
        {
            RsUIMode.WindowGuideBookMain.IsClickSlot = true;

            // A closed entry shows a message and clears IsClickSlot here so that later clicks are
            // accepted.
            if (isClosed)
            {
                RsString.MsgBox(Ref_MessageBox.Collection_NPC_DontGet, null);
                RsUIMode.WindowGuideBookMain.IsClickSlot = false;
            }
            else
            {
                var slotData = OwnerDrawData as ItemSlotData;
                // NpcOpentype 1 shows the lock info as a quest requirement and 2 as an item
                // requirement. Both pass the entry's sprite name and open value list.
                if (slotData != null
                    && slotData.GuideBookData.NpcOpentype == 1)
                {
                    RsUIMode.WindowGuideBookLockInfo.SetData(slotData.GuideBookData.Sprite_name
                                                             , slotData.GuideBookData.NpcOpenValueList
                                                             , RsString.Get(Ref_GameString.Collection_NPC_NeedQuest)
                                                             , GuideBookNPCGetType.QUEST);
                }
                else if (slotData != null
                    && slotData.GuideBookData.NpcOpentype == 2)
                {
                    RsUIMode.WindowGuideBookLockInfo.SetData(slotData.GuideBookData.Sprite_name
                                                             , slotData.GuideBookData.NpcOpenValueList
                                                             , RsString.Get(Ref_GameString.Collection_NPC_NeedItem)
                                                             , GuideBookNPCGetType.ITEM);
                }
            }
        }
    }

    private void initButtonClick()
    {
    }

    public void OnClick_Goto()
    {
    }

    public void OnClick_GetReward()
    {

    }
}
