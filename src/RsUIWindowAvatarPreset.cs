/*
 * Lists the user's avatar presets as scroll slots sorted by id, plus an expand slot when a further
 * expansion exists. On show, if no presets are loaded, it requests them from the server; otherwise
 * it rebuilds the list directly. Hiding empties the slot data and lays out the empty list.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDAvatarPreset))]
public class RsUIWindowAvatarPreset : RsUIWindow
{
    public RsUILayoutScrollView LayoutScroll;

    private List<RsUILayoutItem> LayoutItemList;

    private List<RsUILayoutItem.DrawData> mAvatarPresetSlotDatas = new List<RsUILayoutItem.DrawData>();

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDAvatarPreset.Get);
        if (CDAvatarPreset.Get.AvatarDic.Count == 0) // 서버에서 아바타 프리셋 리스트를 받아오는 동안은 0일 가능성이 있기때문에 서버요청
        {
            RsTask.Get.Request(RsRequest._GetAvatarList(), false, null, 100);
        }
        else
        {
            CDAvatarPreset.Get.UpdateAvatarExpandId();
            UpdateInfo();
        }

        // Opening the window halts the room character's movement.
        RsObjectHandler.UniqueRoomCharHandler.StopMove();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Slot data is emptied and laid out again so that no stale slots stay in the scroll view.
        mAvatarPresetSlotDatas.Clear();
        UpdateLayoutScrollView();
    }

    public void UpdateInfo()
    {
        mAvatarPresetSlotDatas.Clear();

        List<CDAvatar> avatarList = CDAvatarPreset.Get.GetListSortById();
        for (int i = 0; i < avatarList.Count; i++)
        {
            CDAvatar avatarData = avatarList[i];
            
            if (avatarData != null)
            {
                mAvatarPresetSlotDatas.Add(RsUILayoutAvatarPresetSlot.SlotData.CreateAvatarSlot(avatarData));
            }
        }

        // The expand slot always goes last and appears only when expansion data exists beyond the
        // current AvatarExpandId.
        if (RsNetGameData.Get.IsNextAvatarExpandData(CDAvatarPreset.Get.AvatarExpandId))
        {
            mAvatarPresetSlotDatas.Add(RsUILayoutAvatarPresetSlot.SlotData.CreateExpandSlot());
        }


        UpdateLayoutScrollView();
    }

    public void UpdateLayoutScrollView(bool showPosSave = false)
    {
        if (LayoutScroll != null)
        {
            LayoutItemList = LayoutScroll.AutoSettingLayout(showPosSave, mAvatarPresetSlotDatas.Count, mAvatarPresetSlotDatas);

            LayoutScroll.RefreshScrollView(true);
        }
    }

    /// <summary>
    /// Lays out the existing slot data again with showPosSave set, without rebuilding it from
    /// CDAvatarPreset.
    /// </summary>
    public void ReflashInfo()
    {
        UpdateLayoutScrollView(true);
    }
}
