/*
 * Shows one achievement title in a list slot, with its medal sprite, title name and description,
 * and lets the player apply or clear it as the profile title. On spawn, the owner's ItemSlotData
 * compares its achievement id with the profile's TitleID. The slot then fills its widgets from
 * DBC_AchieveInfoTable and shows either the use button or the unuse button and the mark. Clicks
 * pass the cached mAchieveId, or 0, to the achievement window and flip the buttons locally. An
 * indicator anchored on Slot_Body is spawned or removed through RsUIPanelIndicatorMgr according to
 * the draw data's IndicatorOption.
 */
using System;
using ZenteDex;
using UnityEngine;

public class RsUILayoutTitleNameSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Per-row data: the achievement record, whether it is the player's current title, and which
    /// indicator option the row should show.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public bool isUsingTile = false;

        private eRsIndicatorOption m_IndicatorOption = eRsIndicatorOption.None;
        /// <summary>
        /// The first constructor replaces this instance with the caller's reference. The second
        /// constructor copies into this freshly allocated one, so it depends on this initializer.
        /// </summary>
        private ZenteDex.GameContext.CDAchievementInfo m_AchieveSetInfo = new ZenteDex.GameContext.CDAchievementInfo();

        public ItemSlotData(ZenteDex.GameContext.CDAchievementInfo dbcAchieveSetInfo)
        {
            m_AchieveSetInfo = dbcAchieveSetInfo;
        }
        /// <summary>
        /// Copies the network record's fields into m_AchieveSetInfo instead of keeping a reference
        /// to the network object.
        /// </summary>
        public ItemSlotData(ZenteDex.Network.RsDBAchievementInfo dbcAchieveSetInfo)
        {
            ZenteDex.Network.RsNetFunction.CopyTo(m_AchieveSetInfo, dbcAchieveSetInfo);
        }

        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }
        public ZenteDex.GameContext.CDAchievementInfo AchieveSetInfo
        {
            get { return m_AchieveSetInfo; }
        }

        /// <summary>
        /// TitleID 0 means no title is applied, so the flag stays false even for a record whose
        /// m_AchievementId is also 0. Otherwise the flag is true only on an exact id match, e.g.
        /// TitleID 12 against id 12.
        /// </summary>
        public void CheckUsingTitle()
        {
            if (RsGlobalUserMgr.Get.MyData.Profile.TitleID == 0)
            {
                isUsingTile = false;
                return;
            }
            else if (AchieveSetInfo.m_AchievementId == RsGlobalUserMgr.Get.MyData.Profile.TitleID)
            {
                isUsingTile = true;
                return;
            }

            isUsingTile = false;
        }
    }

    //-------------
    public UISprite Slot_Body = null;
    public UILabel Label_Title = null;
    public UILabel Label_Info = null;
    public UISprite Sprite_Medal = null;
    // 적용 유무 표시 
    public UISprite Sprite_Mark = null;
    public RsUIButton Btn_UseTitle = null;
    public RsUIButton Btn_UnUseTitle = null;

    /// <summary>
    /// Cached at spawn so that the click handlers know which achievement this row stands for.
    /// </summary>
    private int mAchieveId = 0;

    public bool isShowIndicator = false;

    protected override void Awake()
    {
        base.Awake();
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Runs before the draw-data type check, so the indicator is refreshed on every spawn
        // whatever the owner holds.
        UpdateIndicator();

        // Exact type comparison, so a subclass of ItemSlotData takes the None path and the slot is
        // left unfilled.
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData itemData = owner.mDrawData as ItemSlotData;
            if (itemData.AchieveSetInfo != null)
            {
                // Recomputed on each spawn, so the flag follows the profile's current TitleID
                // rather than the value from when the data was built.
                itemData.CheckUsingTitle();
                
                SetTitleSlot(itemData.AchieveSetInfo);
                CheckButtonUpdate(itemData.isUsingTile);

                mAchieveId = itemData.AchieveSetInfo.m_AchievementId;
            }

            EventExecuteUpdateInfo();
            // UpdateRect is returned only for a valid ItemSlotData. Every other case returns None.
            return eRsLayoutSpawnResult.UpdateRect;
        }
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (OwnerItem != null)
        {
            ItemSlotData drawData = OwnerItem.GetDrawData<ItemSlotData>();
            if (drawData != null)
            {
                isShowIndicator = false;
                DespawnIndicator();
            }
        }
    }

    public void SetTitleSlot(ZenteDex.GameContext.CDAchievementInfo data)
    {
        // If no table row exists, the method returns early and the widgets keep whatever they
        // showed before.
        ZenteDex.GameData.DBC_AchieveInfoTable dbcInfo = ZenteDex.GameData.DBC_AchieveInfoTable.GetData(data.m_AchievementId);
        if (dbcInfo == null)
        {
            return;
        }

        // 스프라이트 
        if (Sprite_Medal != null)
        {
            Sprite_Medal.spriteName = dbcInfo.IconId;
        }

        // 타이틀 
        if (Label_Title != null)
        {
            Label_Title.text = dbcInfo.TitleName;
        }

        // 내용 
        if (Label_Info != null)
        {
            Label_Info.text = dbcInfo.AchieveDescription;
        }
    }

    public void OnClickUse()
    {
        RsUIMode.WindowAchievementMain.SetUseAchieveTitle(mAchieveId);
        // Buttons are flipped immediately without rereading the profile. Other rows are not
        // touched here.
        CheckButtonUpdate(true);
    }

    public void OnClickUnUse()
    {
        RsUIMode.WindowAchievementMain.SetUseAchieveTitle(0);
        CheckButtonUpdate(false);
    }

    /// <summary>
    /// Shows the unuse button and the applied mark when isUsing is true, and only the use button
    /// otherwise. All three widgets must be assigned, because none is null-checked.
    /// </summary>
    private void CheckButtonUpdate(bool isUsing)
    {
        if (isUsing == true)
        {
            Btn_UseTitle.gameObject.SetActive(false);

            Btn_UnUseTitle.gameObject.SetActive(true);
            Sprite_Mark.gameObject.SetActive(true);
        }
        else
        {
            Btn_UseTitle.gameObject.SetActive(true);

            Btn_UnUseTitle.gameObject.SetActive(false);
            Sprite_Mark.gameObject.SetActive(false);
        }
    }
        
    /// <summary>
    /// Spawns the indicator only when the owner's ItemSlotData carries an option other than None. A
    /// missing owner, missing data or None despawns it and clears isShowIndicator.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption IndiOption = null)
    {
        if (OwnerItem != null)
        {
            ItemSlotData drawData = OwnerItem.GetDrawData<ItemSlotData>();
            if (drawData != null && drawData.IndicatorOption != eRsIndicatorOption.None)
            {
                SpawnIndicator(drawData.IndicatorOption, IndiOption);
                isShowIndicator = true;
            }
            else
            {
                isShowIndicator = false;
                DespawnIndicator();
            }
        }
        else
        {
            isShowIndicator = false;
            DespawnIndicator();
        }
    }

    public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption IndiOption = null)
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            // The optional TIndicatorOption is forwarded only when given, choosing between the
            // manager's two overloads.
            if (IndiOption == null)
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(Slot_Body, option);
            else
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(Slot_Body, option, IndiOption);
        }
    }

    public void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(Slot_Body);
        }
    }
}
