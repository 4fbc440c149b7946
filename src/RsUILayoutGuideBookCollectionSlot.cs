/*
 * Draws one collection entry of the guide book in a recycled layout list and keeps its deadline
 * display up to date. When the layout spawns the item, UpdateLayout reads the ItemSlotData
 * attached to the owner and fills in the icon, name, tag, progress gauge and sub-state. It then
 * picks one of three time widgets from endDate and the server clock. UpdateLayout leaves endDate,
 * showTime and isDeadLine set so that Update can refresh the chosen countdown label each frame,
 * and switch the slot to its closed look once server time passes endDate. Clicking the slot opens
 * the detail window with this entry's data, guarded by a shared click flag on the main window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenteDex;
using ZenteDex.GameData;
using System;

public class RsUILayoutGuideBookCollectionSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Payload the list attaches to each layout item. UpdateLayout and the click handler read it
    /// back by casting the owner's draw data, so a payload of any other type leaves the slot
    /// untouched.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public CDGuideBookData GuideBookData = null;
        /// <summary>
        /// Passed to the item icon's SetItem together with the collection item id.
        /// </summary>
        public UIRect UIrect = null;
        public ItemSlotData(CDGuideBookData data, UIRect rect = null)
        {
            GuideBookData = data;
            UIrect = rect;
        }
    }

    public RsUISubState SubState;
    public RsUIItemIcon Group_Item_Icon = null;
    public UISprite Sprite_Tag = null;
    public UILabel Label_tab_tag = null;
    public UILabel Label_Collection_Name = null;
    public RsUIChildWidgetAlign Widget_Time_Count      = null;
    public UILabel Label_Time_Count = null;

    public RsUIChildWidgetAlign Widget_Time_Close = null;
    public UILabel Label_Time_Close = null;

    public GameObject Sprite_Amount_gauge = null;
    public UIProgressBar Sprite_Amount_gauge_fg = null;
    public UILabel Label_Collection_Amount = null;
    public RsUIChildWidgetAlign Widget_Time_Close_Notice = null;
    public UILabel Label_TimeCount_Notice = null;
    public RsUITweenAnimPlayer Sprite_icon_Time = null;

    public UISprite Sprite_closed = null;
    
    /// <summary>
    /// DateTime.MinValue means the entry has no deadline, and Update skips the countdown while it
    /// holds that value.
    /// </summary>
    private DateTime endDate = DateTime.MinValue;
    /// <summary>
    /// Colour for the amount label once the collection is complete, parsed once in Awake from the
    /// hex string.
    /// </summary>
    private Color endColor;
    /// <summary>
    /// True only while a future deadline is shown. Update does nothing while it is false, and both
    /// UpdateLayout and Update clear it when the deadline is absent or has passed.
    /// </summary>
    private bool showTime = false;
    /// <summary>
    /// Selects which label Update refreshes: true means the notice widget used under 24 hours,
    /// false means the regular countdown.
    /// </summary>
    private bool isDeadLine = false;

    protected override void Awake()
    {
        base.Awake();

        ColorUtility.TryParseHtmlString("#FFF292", out endColor);
    }

    private void Update()
    {
        // 남은 시간 체크
        if (showTime && endDate != DateTime.MinValue)
        {
            // Remaining time is refreshed every frame from the server clock. Once it reaches
            // endDate, the else branch shows the closed widget and sprite and clears both flags,
            // so later frames skip this block.
            if (RsNetwork.CalculateServerUtcNow < endDate)
            {
                if (isDeadLine == false)
                {
                    RsUtil.SetLabelText(Label_Time_Count, RsUtil.GetRemainTime(endDate));
                    Widget_Time_Count.ReAlign();
                }
                else
                {
                    RsUtil.SetLabelText(Label_TimeCount_Notice, RsUtil.GetRemainTime(endDate));
                    Widget_Time_Close_Notice.ReAlign();
                }

                RsUtil.SetActive(Sprite_closed, false);
            }
            else
            {
                RsUtil.SetActive(Widget_Time_Count, false);
                RsUtil.SetActive(Widget_Time_Close, true);
                RsUtil.SetActive(Widget_Time_Close_Notice, false);

                RsUtil.SetActive(Sprite_closed, true);

                showTime = false;
                isDeadLine = false;
            }
        }
    }

    /// <summary>
    /// Fills the slot from the owner's data each time the pooled item is spawned, then reports
    /// UpdateRect to the layout.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        UpdateLayout(owner);

        return eRsLayoutSpawnResult.UpdateRect;
    }

    /// <summary>
    /// Does nothing when the owner has no draw data or the data is not an ItemSlotData.
    /// </summary>
    public void UpdateLayout(RsUILayoutItem owner)
    {
        if (owner.mDrawData != null)
        {
            var slotData = owner.mDrawData as ItemSlotData;            
            if (slotData != null)
            {
                var data = slotData.GuideBookData;

                // Stored before any branch so that Update works from this entry's deadline, even
                // if the pooled slot was last bound to another entry.
                endDate = data.endDate;
                if (data.IconTag != ZenteDex.GameData.Type_Collection_Icon.NONE)
                {
                    RsUtil.SetActive(Label_tab_tag, false);
                    RsUtil.SetLabelText(Label_tab_tag, string.Format("{0}", data.tag));
                    RsUtil.SetWidgetColor(Sprite_Tag , RsUtil.GetColorById(data.tagColorId));
                    RsUtil.SetActive(Label_tab_tag, true);
                }
                else
                {
                    RsUtil.SetLabelText(Label_tab_tag, string.Format("{0}", string.Empty));
                    RsUtil.SetActive(Label_tab_tag, false);
                }

                Group_Item_Icon.SetItem(data.Collection_ItemId, slotData.UIrect);

                RsUtil.SetLabelText(Label_Collection_Name, string.Format("{0}", data.Collection_Name));

                if (Sprite_Amount_gauge_fg != null)
                {
                    // Casting the divisor gives a fractional ratio. For example, progress 3 of
                    // target 4 sets the bar to 0.75 and the label to 3/4.
                    float progressValue = data.ProgressValue / (float)data.TargetValue;
                    Sprite_Amount_gauge_fg.value = progressValue;
                    RsUtil.SetLabelText(Label_Collection_Amount, string.Format("{0}/{1}", data.ProgressValue, data.TargetValue));

                    // Below target keeps the normal sub-state with a white amount. Reaching or
                    // passing the target switches to the complete state, uses endColor and hides
                    // the time widgets, though the deadline block below still runs and may show a
                    // countdown again.
                    if (data.ProgressValue < data.TargetValue)
                    {
                        SubState.SetState(eRsUISubState.Window_Show, false);
                        RsUtil.SetLabelColor(Label_Collection_Amount, Color.white);
                    }
                    else
                    {
                        SubState.SetState(eRsUISubState.Book_Collection_Complete, false);
                        RsUtil.SetLabelColor(Label_Collection_Amount, endColor);
                        RsUtil.SetActive(Widget_Time_Count, false);
                        RsUtil.SetActive(Widget_Time_Close, false);

                        RsUtil.SetActive(Sprite_closed, false);
                    }
                }

                // No deadline: every time widget and the closed sprite are hidden, and Update
                // stays idle.
                if (data.endDate == DateTime.MinValue)
                {
                    showTime = false;

                    RsUtil.SetActive(Widget_Time_Count, false);
                    RsUtil.SetActive(Widget_Time_Close_Notice, false);

                    RsUtil.SetActive(Widget_Time_Close, false);
                    RsUtil.SetActive(Sprite_closed, false);
                }
                else
                {
                    if (RsNetwork.CalculateServerUtcNow < endDate)
                    {
                        showTime = true;
                        // The remaining span decides the widget. For example, 30 hours left gives
                        // TotalHours 30 and the regular countdown, while 5 hours left gives the
                        // notice widget with its animated clock icon.
                        var compareTime = endDate - RsNetwork.CalculateServerUtcNow;

                        RsUtil.SetActive(Widget_Time_Close, false);
                        RsUtil.SetActive(Sprite_closed, false);
                        if (compareTime.TotalHours < 24)
                        {
                            RsUtil.SetActive(Widget_Time_Count, false);
                            RsUtil.SetActive(Widget_Time_Close_Notice, true);

                            RsUtil.SetLabelText(Label_TimeCount_Notice, RsUtil.GetRemainTime(endDate));
                            Sprite_icon_Time.SetActiveWithTween(true, false, false);
                            Widget_Time_Close_Notice.ReAlign();
                            isDeadLine = true;
                        }
                        else
                        {
                            RsUtil.SetActive(Widget_Time_Count, true);

                            RsUtil.SetLabelText(Label_Time_Count, RsUtil.GetRemainTime(endDate));
                            RsUtil.SetActive(Widget_Time_Close_Notice, false);

                            Widget_Time_Count.ReAlign();
                            isDeadLine = false;
                        }
                    }
                    else
                    {
                        // The deadline had already passed at bind time, so the slot gets the same
                        // closed look Update applies when a deadline expires while visible.
                        RsUtil.SetActive(Widget_Time_Count, false);
                        RsUtil.SetActive(Widget_Time_Close, true);
                        RsUtil.SetActive(Widget_Time_Close_Notice, false);

                        RsUtil.SetActive(Sprite_closed, true);

                        showTime = false;
                        isDeadLine = false;
                    }
                }
            }
        }
    }

    public void OnDrawItemClick_Open()
    {
        // The main window's IsClickSlot flag blocks repeated clicks. It is set here before the
        // detail window opens, and this class never clears it.
        if (RsUIMode.WindowGuideBookMain.IsClickSlot)
        {
            return;
        }

        if (OwnerDrawData != null)
        {
            RsUIMode.WindowGuideBookMain.IsClickSlot = true;

            // Shows the detail window only if it is not already visible, then hands it this slot's
            // entry so an already open window switches to it.
            if (!RsUIMode.WindowGuideBookDetail.IsShowWindow)
            {
                RsUIWindow.ShowWindow(RsUIMode.WindowGuideBookDetail);
            }

            var slotData = OwnerDrawData as ItemSlotData;
            if (slotData != null)
            {
                RsUIMode.WindowGuideBookDetail.SetData_Collection(slotData.GuideBookData);
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }
}
