/*
 * Shows the local player's profile popup: character animation, star tree sprite, equipped pet, up
 * to five profile images and a horizontal list of recent visitors. Showing the window queues a
 * profile update request, and the ShowProfileWindow overloads write received data into the global
 * profile, set up the visuals and bind CDPopupProfile as context. The visitor list is paged: a
 * request asks for 50 history entries starting at Offset, and the UserVisitHistoryEx overload of
 * SetVisitFriendLayoutView appends slots plus, after a full page, a paging slot whose binding
 * requests the next page. Hiding releases every loaded texture and resets the paging state and
 * layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;


[ContextLink(typeof(CDPopupProfile))]
public class RsUIWindowPopupProfile : RsUIWindow
{
    public RsObjectHandler m_CharacterObjectHandler;

    public RsObjectHandler m_TreeObjectHandler;
    
    public RsObjectHandler m_PetObjectHandler;

    public UISprite m_TreeSprite;

    /// <summary>
    /// Scroll view for visitor slots; OnAwakeUI routes its layout events to OnLayoutEvent, which is
    /// how the paging slot triggers the next page.
    /// </summary>
    public RsUILayoutScrollView VisitFriendLayout;

    /// <summary>
    /// Each of the five profile URLs is loaded into the main loader and the plain loader with the
    /// same number, so both show the same image; all ten are released on hide.
    /// </summary>
    public RsUIUrlImageLoader m_MainUrlLoader;

    public RsUIUrlImageLoader m_MainUrlLoader2;

    public RsUIUrlImageLoader m_MainUrlLoader3;

    public RsUIUrlImageLoader m_MainUrlLoader4;

    public RsUIUrlImageLoader m_MainUrlLoader5;

    public RsUIUrlImageLoader m_UrlLoader;

    public RsUIUrlImageLoader m_UrlLoader2;

    public RsUIUrlImageLoader m_UrlLoader3;

    public RsUIUrlImageLoader m_UrlLoader4;

    public RsUIUrlImageLoader m_UrlLoader5;

    public RsUIChildWidgetAlign m_NameWidget;

    private List<RsUILayoutItem> ItemDatas = new List<RsUILayoutItem>();
    /// <summary>
    /// Items attached by the paged visitor view, with at most one paging slot, always the last one
    /// added. Its emptiness gates OnButton_ShowVisitorList, so the first page is only requested
    /// while nothing has been attached since the last hide.
    /// </summary>
    private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    /// <summary>
    /// Scratch list rebuilt on every page with that page's visitors who are not blocked.
    /// </summary>
    private List<RsUILayoutItem.DrawData> VisitorItemDatas = new List<RsUILayoutItem.DrawData>();

    /// <summary>
    /// Count of history entries already received. It starts at 0, grows by the page size after each
    /// full page and is reset on hide; a value of 0 also tells the paged view to build a fresh
    /// scroll structure.
    /// </summary>
    private int Offset;
    /// <summary>
    /// True when the last page was full, so more entries may exist; only then does binding the
    /// paging slot request another page.
    /// </summary>
    private bool IsRequest;

    /// <summary>
    /// Group created by BeginHorizontal on the first page; every later slot row is attached inside
    /// it.
    /// </summary>
    private RsUILayoutGroup VerticalGroup;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (VisitFriendLayout != null)
        {
            // Without this hookup the paging slot would bind without ever requesting the next
            // page.
            VisitFriendLayout.onLayoutEvent = this.OnLayoutEvent;
        }
    }

    protected override void OnShowBefore()
    {
        // The share badge is shown only when the profile has a non-empty Title and the platform
        // reports IsIdpKakao2.
        CDPopupProfile.Get.IsShowKakaoShareBadge = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Title) && RsPlatformMgr.Get.IsIdpKakao2;

        base.OnShowBefore();

        // Closes the friend profile window so it is not left open alongside this one.
        if (RsUIMode.WindowFriendProfile.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowFriendProfile);
        }

        // 캐릭터
        if (m_CharacterObjectHandler != null)
        {
            m_CharacterObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.Max);
        }

        // Passing false keeps _Get_MyProfile from calling ShowWindow again while the window is
        // already being shown.
        _Get_MyProfile(false);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    /// <summary>
    /// With IsShowWindow true the window is shown before the profile update request is queued; with
    /// false only the request is sent.
    /// </summary>
    public void _Get_MyProfile(bool IsShowWindow  = false)
    {
        if (IsShowWindow)
        {
            ShowWindow();
        }

        RsTask.Get.Request(RsRequest._Profile_Update());
    }
    
    /// <summary>
    /// A null userInfo returns with nothing changed. The profile must be stored first, because
    /// SetProfileUrl below reads the image URLs from the global profile rather than from userInfo.
    /// </summary>
    public void ShowProfileWindow(FriendInfo userInfo, int todayVisitCount)
    {
        if (userInfo == null)
            return;

        var myProfile = RsGlobalUserMgr.Get.MyData.Profile;

        // 프로필 DB저장
        myProfile.SetByDB(userInfo.profile);
        
        // SNS
        myProfile.SetSocialInfo(todayVisitCount, userInfo.socialInfo);

        // 캐릭터
        if (this.m_CharacterObjectHandler != null)
        {
            // Plays the hi01 greeting, with stand01 passed as the following animation.
            this.m_CharacterObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.hi01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.stand01);
        }

        // 나무
        if (this.m_TreeObjectHandler != null && m_TreeSprite != null && userInfo.profile != null)
        {
            // The tree sprite comes from the item row for the profile's starTree id.
            var data = DBC_ItemData.GetData(userInfo.profile.starTree);

            bool isAffecetHome;
            RsUtil.SetTk2dSprite(this.m_TreeObjectHandler, data, m_TreeSprite, out isAffecetHome);
        }

        // 펫
        if (this.m_PetObjectHandler != null && userInfo.profile != null)
        {
            // Type, pet id and evolution step are set before SpawnObject is called.
            this.m_PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
            this.m_PetObjectHandler.DisplayPetID = userInfo.profile.equippedPetId;
            this.m_PetObjectHandler.DisplayPetEvolutionLv = userInfo.profile.equippedPetEvolutionStep;

            // If no pet data row exists for the equipped id, any displayed pet is despawned
            // instead of spawned.
            var petInfo = DBC_PetData.GetData(userInfo.profile.equippedPetId, false);
            if (petInfo != null)
            {
                this.m_PetObjectHandler.SpawnObject();
            }
            else
            {
                this.m_PetObjectHandler.DespawnObject();
            }
        }
        // Runs after SetByDB so the new URLs are used; the popup data is prepared before it
        // becomes the context and the update event refreshes the view.
        SetProfileUrl();
        CDPopupProfile.Get.SetProfilePopup();
        SetContext(CDPopupProfile.Get);
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// dbProfile must not be null: it goes to SetByDB and is read for the tree and pet ids. Unlike
    /// the FriendInfo overload, this one sets no social info and also fills the visitor list.
    /// </summary>
    public void ShowProfileWindow(RsDBProfile dbProfile,List<RsFriendInfo> VisitFriendInfo)
    {
        var myProfile = RsGlobalUserMgr.Get.MyData.Profile;

        // 프로필 DB저장
        myProfile.SetByDB(dbProfile);

        // 캐릭터
        if (this.m_CharacterObjectHandler != null)
        {
            this.m_CharacterObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.hi01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.stand01);
        }

        // 나무
        if (this.m_TreeObjectHandler != null && m_TreeSprite != null)
        {
            var data = DBC_ItemData.GetData(dbProfile.StarTreeID);

            bool isAffecetHome;
            RsUtil.SetTk2dSprite(this.m_TreeObjectHandler, data, m_TreeSprite, out isAffecetHome);
        }

        // 펫
        if (this.m_PetObjectHandler != null)
        {
            this.m_PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
            this.m_PetObjectHandler.DisplayPetID = dbProfile.EquippedPetId;
            this.m_PetObjectHandler.DisplayPetEvolutionLv = dbProfile.EquippedPetEvolutionStep;

            var petInfo = DBC_PetData.GetData(dbProfile.EquippedPetId, false);
            if (petInfo != null)
            {
                this.m_PetObjectHandler.SpawnObject();
            }
            else
            {
                this.m_PetObjectHandler.DespawnObject();
            }
        }
        SetVisitFriendLayoutView(VisitFriendInfo);

        SetProfileUrl();
        CDPopupProfile.Get.SetProfilePopup();
        SetContext(CDPopupProfile.Get);
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Non-paged fill: one FriendSlotData per entry, with no block filtering, all laid out at once
    /// by AutoSettingLayout. A null list or missing scroll view leaves the view unchanged; an empty
    /// list gives zero slots.
    /// </summary>
    public void SetVisitFriendLayoutView(List<RsFriendInfo> VisitFriendInfo)
    {
        
        if (VisitFriendInfo != null && VisitFriendLayout != null)
        {
            List<RsUILayoutItem.DrawData> ItemData = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < VisitFriendInfo.Count; i++)
            {
                var friend = VisitFriendInfo[i];
                ItemData.Add(new RsUILayoutProfileVisitSlot.FriendSlotData(friend));
            }
            ItemDatas = VisitFriendLayout.AutoSettingLayout(false, ItemData.Count, ItemData);
        }
    }

    /// <summary>
    /// For each of the five slots only a non-empty URL is loaded; an empty one leaves that pair of
    /// loaders showing whatever they already hold.
    /// </summary>
    public void SetProfileUrl()
    {
        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl))
        {
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl, m_MainUrlLoader, null, true, true);
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl, m_UrlLoader, null, true, true);
        }
        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url))
        {
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url, m_MainUrlLoader2, null, true, true);
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url, m_UrlLoader2, null, true, true);
        }

        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url))
        {
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url, m_MainUrlLoader3, null, true, true);
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url, m_UrlLoader3, null, true, true);
        }
        
        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url))        {            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url, m_MainUrlLoader4, null, true, true);            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url, m_UrlLoader4, null, true, true);        }
        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile5Url))        {            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile5Url, m_MainUrlLoader5, null, true, true);            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile5Url, m_UrlLoader5, null, true, true);        }
    }


    public void OnButton_ShowEditWindow()
    {
        RsUIMode.WindowProfileEdit.ShowProfileEditWindow();
    }

    public void OnButton_ShowEditAchievementWindow()
    {
        // 칭호 UI로 다이렉트 이동 요청
        RsUIMode.WindowAchievementMain.ShowTitleNamesTab();
        // The title tab is requested before the achievement mode begins.
        RsUIMode.Begin(eRsUIMode.Achievement, RsUIMode.eOption.useWindowTask);
    }

    public void OnButton_SelectFirstSlot()
    {
        // Slot indices are 1-based, from 1 to 5.
        CDPopupProfile.Get.SetCurrentSlotIdx(1);
    }

    public void OnButton_SelectSecondSlot()
    {
        CDPopupProfile.Get.SetCurrentSlotIdx(2);
    }

    public void OnButton_SelectThirdSlot()
    {
        CDPopupProfile.Get.SetCurrentSlotIdx(3);
    }

    public void OnButton_SelectFourthSlot()
    {
        CDPopupProfile.Get.SetCurrentSlotIdx(4);
    }

    public void OnButton_SelectFifthSlot()
    {
        CDPopupProfile.Get.SetCurrentSlotIdx(5);
    }
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.BindData:
                {
                    // Only a paging slot carries SlotData; any other bound item returns here.
                    RsUILayoutPagingSlot.SlotData data = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                    if (data == null)
                        return;

                    if (this.IsRequest == true)
                    {
                        // Requests the next 50 entries starting at Offset; the response is
                        // expected to come back through the paged SetVisitFriendLayoutView.
                        RsTask.Get.Request(RsRequest._GetMyRoomVisitHistory(Offset, 50));
                    }
                    break;
                }
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        ReleaseLoadedTexture();
    }

    /// <summary>
    /// Frees textures held by all ten profile image loaders and by the image loader of every
    /// visitor slot currently drawn.
    /// </summary>
    private void ReleaseLoadedTexture()
    {
        if (m_MainUrlLoader != null)
        {
            m_MainUrlLoader.ReleaseLoadedTexture();
        }
        if (m_MainUrlLoader2 != null)
        {
            m_MainUrlLoader2.ReleaseLoadedTexture();
        }
        if (m_MainUrlLoader3 != null)
        {
            m_MainUrlLoader3.ReleaseLoadedTexture();
        }
        if (m_MainUrlLoader4 != null)
        {
            m_MainUrlLoader4.ReleaseLoadedTexture();
        }
        if (m_MainUrlLoader5 != null)
        {
            m_MainUrlLoader5.ReleaseLoadedTexture();
        }

        if (m_UrlLoader != null)
        {
            m_UrlLoader.ReleaseLoadedTexture();
        }
        if (m_UrlLoader2 != null)
        {
            m_UrlLoader2.ReleaseLoadedTexture();
        }
        if (m_UrlLoader3 != null)
        {
            m_UrlLoader3.ReleaseLoadedTexture();
        }
        if (m_UrlLoader4 != null)
        {
            m_UrlLoader4.ReleaseLoadedTexture();
        }
        if (m_UrlLoader5 != null)
        {
            m_UrlLoader5.ReleaseLoadedTexture();
        }

        if (VisitFriendLayout != null)
        {
            // This local holds the visitor slots found in the scroll view and hides the
            // LayoutItems field within this block.
            var LayoutItems = VisitFriendLayout.FindDrawItems<RsUILayoutProfileVisitSlot>();
            if (LayoutItems != null)
            {
                for (int i = 0; i < LayoutItems.Count; i++)
                {
                    RsUILayoutProfileVisitSlot ProfileVisitSlot = LayoutItems[i];
                    if (ProfileVisitSlot != null && ProfileVisitSlot.m_UrlLoader != null)
                    {
                        ProfileVisitSlot.m_UrlLoader.ReleaseLoadedTexture();
                    }
                }
            }
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Resetting here makes the next open start again from the first page and rebuild the
        // scroll structure.
        Offset = 0;
        IsRequest = false;

        LayoutItems.Clear();

        this.VisitFriendLayout.ClearLayout();
    }

    public void OnButton_ShowVisitorList()
    {
        // Requests only when nothing is attached yet and at least one visit was recorded today;
        // once the first page is shown, further presses do nothing.
        if ((LayoutItems.Count == 0) && (RsGlobalUserMgr.Get.MyData.Profile.TodayVisited > 0))
        {
            ShowVisitorListProcess();
        }

    }

    public void OnButton_ShareKakaoBadge()
    {
        RsUIMode.WindowKakaoShare.ShowTitlePostBadge();
    }

    private void ShowVisitorListProcess()
    {
        RsTask.StartCoroutine(KaKaoFriendsWaitProcess());
    }
    /// <summary>
    /// Waits a frame at a time until the friend response is done, locking global input only while
    /// waiting, then requests 50 entries from Offset.
    /// </summary>
    private IEnumerator KaKaoFriendsWaitProcess()
    {
        if (RsKaKaoFriendInfo.Get.IsResponseDone == false)
        {
            RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.KaKaoFriendsWaitProcess, true);
            while (RsKaKaoFriendInfo.Get.IsResponseDone == false)
            {
                yield return null;
            }
            RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.KaKaoFriendsWaitProcess, false);
        }

        RsTask.Get.Request(RsRequest._GetMyRoomVisitHistory(Offset, 50));
        yield return null;
    }


    /// <summary>
    /// Appends one page of visit history. On the first page (Offset 0) it builds a new horizontal
    /// scroll with one group that later pages reuse.
    /// </summary>
    public void SetVisitFriendLayoutView(List<UserVisitHistoryEx> VisitHistoryEx)
    {
        if (Offset == 0 && VisitFriendLayout != null)
        {
            VisitFriendLayout.BeginLayoutScroll(eRsLayoutDir.Horizontal, true);
            VerticalGroup = VisitFriendLayout.BeginHorizontal("ProfileVisit_BeginHorizontal");
            VisitFriendLayout.EndHorizontal();
            VisitFriendLayout.EndLayoutScroll();
        }
        VisitorItemDatas.Clear();
        if (VisitHistoryEx != null && VisitFriendLayout != null)
        {
            // Entries are sorted, then blocked visitors are skipped. Paging still counts every
            // received entry: 50 received with 3 blocked gives 47 slots, yet Offset grows by 50.
            VisitHistoryEx = RsUtil.SortUserVisitHistory(VisitHistoryEx);
            
            for (int i = 0; i < VisitHistoryEx.Count; i++)
            {
                var friend = VisitHistoryEx[i];
                
                // 차단된 방문자는 제외
                if (false == CDFriend.Get.IsBlockValrinorFriend(friend.playerId))
                {
                    var tempData = new RsUILayoutProfileVisitSlot.FriendSlotData(friend);
                    VisitorItemDatas.Add(tempData);
                }
            }

            // The old paging slot is taken out of the list and the scroll view so that only the
            // newest page ends with one.
            RsUILayoutItem find = null;
            for (int i = 0; i < LayoutItems.Count; i++)
            {
                var item = this.LayoutItems[i];
                var data = item.mDrawData as RsUILayoutPagingSlot.SlotData;
                if (data != null)
                {
                    find = item;
                    break;
                }
            }

            if (find != null)
            {
                this.LayoutItems.Remove(find);
                find.Detach();
            }

            for (int i = 0; i < VisitorItemDatas.Count; i++)
            {
                // Every visitor slot gets its own horizontal group inside the shared group.
                RsUILayoutGroup _BeginHorizontal = VisitFriendLayout.AttachHorizontal(this.VerticalGroup, "VerticalGroup_BeginHorizontal.");

                RsUILayoutItem.DrawData ItemData = VisitorItemDatas[i];
                Type _type = GetPrefabType(ItemData);
                if (_type == null)
                {
                    return;
                }

                RsUILayoutItem childitem = VisitFriendLayout.AttachItem(_BeginHorizontal, _type, ItemData);
                if (childitem != null)
                {
                    this.LayoutItems.Add(childitem);
                }
            }

            // 50 is the page size used by every request, so a full page means more entries may
            // follow; a shorter page ends paging by clearing IsRequest.
            if (VisitHistoryEx.Count >= 50)
            {
                this.IsRequest = true;

                this.Offset += VisitHistoryEx.Count;

                this.VisitFriendLayout.ShowPositionToStartPosition();

                // The paging slot is attached after the visitor slots, so it always ends the list.
                RsUILayoutGroup _BeginHorizontal = VisitFriendLayout.AttachHorizontal(this.VerticalGroup, "VerticalGroup_BeginHorizontal.");

                RsUILayoutItem.DrawData Data = new RsUILayoutPagingSlot.SlotData();
                Type _type = GetPrefabType(Data);
                if (_type == null)
                {
                    return;
                }
                var child = VisitFriendLayout.AttachItem(_BeginHorizontal, _type, Data);

                if (child != null)
                {
                    this.LayoutItems.Add(child);
                }
            }
            else
            {
                this.IsRequest = false;
            }
            
            // The scroll view is refreshed with the new items before the start position is
            // applied.
            VisitFriendLayout.RefreshScrollView();
            this.VisitFriendLayout.ApplyStartPosition();
        }
    }

    /// <summary>
    /// Maps draw data to the slot type that displays it; null or any other data type gives null.
    /// </summary>
    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutProfileVisitSlot.FriendSlotData FriendSlotData = drawData as RsUILayoutProfileVisitSlot.FriendSlotData;
            if (FriendSlotData != null)
            {
                return typeof(RsUILayoutProfileVisitSlot);
            }

            RsUILayoutPagingSlot.SlotData slotData = drawData as RsUILayoutPagingSlot.SlotData;
            if (slotData != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }
        return null;
    }

    public void ReAlignName()
    {
        if(m_NameWidget != null)
        {
            m_NameWidget.ReAlign();
        }
    }

    public void OnButton_EditMessage()
    {
        RsUIMode.WindowProfileEditMessage.ShowPopupEditTodayMessage();
    }

    public void OnButton_GreetingMessage()
    {
        // If no greeting is set yet, the server is asked to set a random one; otherwise the
        // current message is fetched.
        if (!RsGlobalUserMgr.Get.MyData.Greeting.isSetGreeting)
        {
            RsTask.Get.Request(RsRequest._Greeting_SetRandomMessage());
        }
        else
        {
            RsTask.Get.Request(RsRequest._Greeting_GetMessage());
        }
    }
}
