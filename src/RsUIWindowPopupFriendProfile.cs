/*
 * Shows a popup with another player's profile: portraits through pairs of URL image loaders, the
 * character model with a greeting animation, the star-tree sprite, an optional pet and a
 * horizontally scrolling list of recent visitors. The friend, favorite and block buttons send edit
 * requests through RsTask, some only after a confirmation message box, and UpdateByEditFriend
 * later folds the returned edit flags into the shared CDPopupFriendProfile context and refreshes
 * the view. Visitor history arrives in pages of 50 requested by offset. SetVisitFriendLayoutView
 * appends each page and, when the page was full, a trailing paging slot whose layout event
 * requests the next page. Hiding releases loaded textures and resets the paging state. The photo
 * buttons keep the index of the shown portrait so the left and right moves can skip empty slots.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

/// <summary>
/// Popup for another player's profile. It serves two data sources: RsFriendInfo through
/// ShowFriendProfileWindow and ValrinorFriendInfo through ShowValrinorFriendProfileWindow. Whichever
/// field is non-null decides the target player for every button.
/// </summary>
[ContextLink(typeof(CDPopupFriendProfile))]
public class RsUIWindowPopupFriendProfile : RsUIWindow
{
    public RsObjectHandler m_CharacterObjectHandler = null;
    public RsObjectHandler m_TreeObjectHandler = null;
    public RsObjectHandler m_PetObjectHandler = null;

    public UISprite m_TreeSprite = null;
    /// <summary>
    /// Each main loader has a plain twin; SetProfileImage gives both members of a pair the same
    /// URL, and ReleaseLoadedTexture frees both on hide.
    /// </summary>
    public RsUIUrlImageLoader m_MainUrlLoader = null;
    public RsUIUrlImageLoader m_MainUrlLoader2 = null;
    public RsUIUrlImageLoader m_MainUrlLoader3 = null;
    public RsUIUrlImageLoader m_MainUrlLoader4 = null;
    public RsUIUrlImageLoader m_MainUrlLoader5 = null;

    public RsUIUrlImageLoader m_UrlLoader = null;
    public RsUIUrlImageLoader m_UrlLoader2 = null;
    public RsUIUrlImageLoader m_UrlLoader3 = null;
    public RsUIUrlImageLoader m_UrlLoader4 = null;
    public RsUIUrlImageLoader m_UrlLoader5 = null;

	/// <summary>
	/// Each Show method sets only its own field, and neither this nor hiding clears the other one.
	/// GetPlayerId, GetPlayerNickName and IsFriend test m_CurrentFriendInfo first, so once it has
	/// been set it takes precedence over m_ValrinorFriendInfo.
	/// </summary>
	private RsFriendInfo m_CurrentFriendInfo = null;
	private ValrinorFriendInfo m_ValrinorFriendInfo = null;

	public RsUISubStateHandler m_VisitSubStateHandler = null;

	/// <summary>
	/// Set by OnShowBefore when the own profile window had to be closed for this popup; read by
	/// OnButton_CloseWindow to reopen it.
	/// </summary>
	private bool ShowProfileWhenClose = false;

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		// Reset on every show so a value left from an earlier showing cannot reopen the own
		// profile.
		ShowProfileWhenClose = false;
		if(RsUIMode.WindowProfile.IsShowWindow)
		{
			ShowProfileWhenClose = true;
			RsUIWindow.CloseWindow( RsUIMode.WindowProfile );
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	public void OnButton_CloseWindow()
	{
		CloseWindow();
		// Only this button restores the own profile, and it does so after this window is closed;
		// OnHideAfter does not reopen it.
		if(ShowProfileWhenClose)
		{
			RsUIMode.WindowProfile._Get_MyProfile(true);
		}
	}

	/// <summary>
	/// Entry point for the Valrinor data source. Visitor slots from the previously shown player are
	/// cleared first, so a reused popup never mixes two players' visitor lists.
	/// </summary>
	public void ShowValrinorFriendProfileWindow(ValrinorFriendInfo friendInfo, int todayVisitCount, List<UserDressroomItem>equipedDressroomItems)
	{
		ClearVisitLayout();

		if( m_VisitSubStateHandler != null )
		{
			m_VisitSubStateHandler.OnSettingSubState();
		}
		m_ValrinorFriendInfo = friendInfo;

		// The context is filled with the new player's data before SetContext binds it to this
		// window.
		CDPopupFriendProfile.Get.SetValrinorFriendProfile(friendInfo, todayVisitCount);

		SetProfileImage(friendInfo);

		SetContext( CDPopupFriendProfile.Get );

		if(m_CharacterObjectHandler != null)
		{
			// The outfit comes from the equipedDressroomItems argument, not from friendInfo.
			RsUtil.SetFriendChar(m_CharacterObjectHandler, friendInfo.profile, equipedDressroomItems);

			m_CharacterObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.hi01,
				string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.stand01);
		}
		if(m_TreeObjectHandler != null && m_TreeSprite != null)
		{
			DBC_ItemData Starttree = DBC_ItemData.GetData(friendInfo.profile.starTree, true);
			bool IsMovie = false;
			// The IsMovie result is not used here.
			RsUtil.SetTk2dSprite(m_TreeObjectHandler, Starttree, m_TreeSprite, out IsMovie);
		}

		if(m_PetObjectHandler != null)
		{
			// An equippedPetId of 0 or less means no pet: the id and evolution level are zeroed
			// and the spawned pet is removed, so one from the previously shown player does not
			// stay.
			if(friendInfo.profile.equippedPetId > 0)
			{
				m_PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
				m_PetObjectHandler.DisplayPetID = friendInfo.profile.equippedPetId;
				m_PetObjectHandler.DisplayPetEvolutionLv = friendInfo.profile.equippedPetEvolutionStep;
				m_PetObjectHandler.SpawnObject();
			}
			else
			{ 
				m_PetObjectHandler.DisplayPetID = 0;
				m_PetObjectHandler.DisplayPetEvolutionLv = 0;
				m_PetObjectHandler.DespawnObject(false);
			}
		}

		CDPopupFriendProfile.Get.IsFriendHome = false;
		// IsFriendHome is true only while in a friend's home whose owner is this profile's player;
		// viewing some other player's profile while in friend A's home leaves it false.
		if(ObjectManager.instance.isFriendHome && RsGlobalUserMgr.Get.FriendData != null && friendInfo.profile.playerId == RsGlobalUserMgr.Get.FriendData.Friend_UserId)
		{
			CDPopupFriendProfile.Get.IsFriendHome = true;
		}

		EventExecuteUpdateInfo();
		this.ShowWindow();
	}

	/// <summary>
	/// Entry point for the RsFriendInfo data source. Unlike the Valrinor path, it does not clear the
	/// visitor layout or touch the pet handler.
	/// </summary>
	public void ShowFriendProfileWindow(RsFriendInfo friendInfo)
	{
		// m_ValrinorFriendInfo keeps any earlier value here.
		m_CurrentFriendInfo = friendInfo;

		CDPopupFriendProfile.Get.SetFriendProfile(friendInfo);

		SetProfileImage(friendInfo);

		SetContext( CDPopupFriendProfile.Get );

		if(m_CharacterObjectHandler != null)
		{
			RsUtil.SetFriendChar(m_CharacterObjectHandler, friendInfo.FriendChar);

			m_CharacterObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.hi01,
				string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.stand01);
		}
		if(m_TreeObjectHandler != null && m_TreeSprite != null)
		{
			DBC_ItemData Starttree = DBC_ItemData.GetData(friendInfo.StarTree, true);
			bool IsMovie = false;
			RsUtil.SetTk2dSprite(m_TreeObjectHandler, Starttree, m_TreeSprite, out IsMovie);
		}

		// Unlike the Valrinor path, this mirrors isFriendHome without checking whose home it is.
		CDPopupFriendProfile.Get.IsFriendHome = ObjectManager.instance.isFriendHome;
		
		this.ShowWindow();
	}

	/// <summary>
	/// Sets the first three loader pairs unconditionally, even for empty URLs; the fourth and fifth
	/// pairs are not touched.
	/// </summary>
	private void SetProfileImage(RsFriendInfo friendInfo)
	{
		RsUtil.SetProfileImage(friendInfo.ProfileURL, m_MainUrlLoader);
		RsUtil.SetProfileImage(friendInfo.Profile2URL, m_MainUrlLoader2);
		RsUtil.SetProfileImage(friendInfo.Profile3URL, m_MainUrlLoader3);

		RsUtil.SetProfileImage(friendInfo.ProfileURL, m_UrlLoader);
		RsUtil.SetProfileImage(friendInfo.Profile2URL, m_UrlLoader2);
		RsUtil.SetProfileImage(friendInfo.Profile3URL, m_UrlLoader3);
	}

	/// <summary>
	/// Empty URLs are skipped, so that loader keeps whatever it had. Only pairs four and five are
	/// first set to an empty URL before the new one is loaded.
	/// </summary>
	private void SetProfileImage(ValrinorFriendInfo friendInfo)
	{
		if(string.IsNullOrEmpty(friendInfo.profile.profile1Url) == false)
		{
			RsUtil.SetProfileImage(friendInfo.profile.profile1Url, m_MainUrlLoader);
			RsUtil.SetProfileImage(friendInfo.profile.profile1Url, m_UrlLoader);
		}
		if(string.IsNullOrEmpty(friendInfo.profile.profile2Url) == false)
		{
			RsUtil.SetProfileImage(friendInfo.profile.profile2Url, m_MainUrlLoader2);
			RsUtil.SetProfileImage(friendInfo.profile.profile2Url, m_UrlLoader2);
		}
		if(string.IsNullOrEmpty(friendInfo.profile.profile3Url) == false)
		{
			RsUtil.SetProfileImage(friendInfo.profile.profile3Url, m_MainUrlLoader3);
			RsUtil.SetProfileImage(friendInfo.profile.profile3Url, m_UrlLoader3);
		}
		if(string.IsNullOrEmpty(friendInfo.profile.profile4Url) == false)
		{
			// 재사용 이슈 리셋
			RsUtil.SetProfileImage(string.Empty, m_MainUrlLoader4);
			RsUtil.SetProfileImage(string.Empty, m_UrlLoader4);

			RsUtil.SetProfileImage(friendInfo.profile.profile4Url, m_MainUrlLoader4);
			RsUtil.SetProfileImage(friendInfo.profile.profile4Url, m_UrlLoader4);
		}
		if(string.IsNullOrEmpty(friendInfo.profile.profile5Url) == false)
		{
			// 재사용 이슈 리셋
			RsUtil.SetProfileImage(string.Empty, m_MainUrlLoader5);
			RsUtil.SetProfileImage(string.Empty, m_UrlLoader5);

			RsUtil.SetProfileImage(friendInfo.profile.profile5Url, m_MainUrlLoader5);
			RsUtil.SetProfileImage(friendInfo.profile.profile5Url, m_UrlLoader5);
		}
	}

	public void OnButton_VisitFriend()
	{
		// IsMyVisitor only selects the friend-room top state. The visit request is sent in both
		// cases.
		if(IsMyVisitor)
		{
			RsUIMode.WindowFriendRoomTop.StateMyVisitor();
		}
		else
		{
			RsUIMode.WindowFriendRoomTop.StateFriendVisit();
		}
		// 접속하려는 플레이어의 홈에 자기 자신을 방문기록에 남기기 위해 GetPlayerId 를 사용한다
		RsRequest.UserVisit(GetPlayerId(), false);
	}

	public void OnButton_FavoriteFriend()
	{
		// Needs a loaded player, and favorites are only offered for friends, as judged by
		// IsFriend.
		if(m_CurrentFriendInfo == null && m_ValrinorFriendInfo == null)
		{
			return;
		}
		if(IsFriend() == false)
		{
			return;
		}

		// This toggles on the context's current IsFavorite. The flag itself changes only when
		// UpdateByEditFriend receives the result.
		if(CDPopupFriendProfile.Get.IsFavorite == true)
		{

			RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite, GetPlayerNickName()) );
		}
		else
		{
			RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite, GetPlayerNickName()) );
		}
	}

	public void OnButton_Friend()
	{
		if(m_CurrentFriendInfo == null && m_ValrinorFriendInfo == null)
		{
			return;
		}

		// Removing a friend always asks for confirmation. Adding asks only when the player is on
		// the block list, which is the Valrinor or the regular list depending on RsNetwork.Kind.
		// Otherwise the request is sent at once.
		if(CDPopupFriendProfile.Get.IsFriend == true)
		{
			RsString.MsgBox( Ref_MessageBox.Friend_Unfollow_Ask, Res_RemoveFriend, GetPlayerNickName( ) );
		}
		else
		{
			if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				if(CDFriend.Get.IsBlockValrinorFriend(GetPlayerId()) == true)
				{
					RsString.MsgBox( Ref_MessageBox.Friend_Unblock_And_Add_Ask, Res_AddFriend, GetPlayerNickName() );
				}
				else
				{
					RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, GetPlayerNickName()) );
				}
			}
			else
			{
				if(CDFriend.Get.IsBlockFriend(GetPlayerId()) == true)
				{
					RsString.MsgBox( Ref_MessageBox.Friend_Unblock_And_Add_Ask, Res_AddFriend, GetPlayerNickName() );
				}
				else
				{
					RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, GetPlayerNickName()) );
				}
			}
		}
	}

	/// <summary>
	/// Only Ok acts. Unblocking and adding go as one combined flag value, so UpdateByEditFriend
	/// later sees both bits together.
	/// </summary>
	private void Res_AddFriend( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		switch(result)
		{
			case Type_MessageBoxResult.Ok	: RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock | REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, GetPlayerNickName()) ); break;
		}
	}

	private void Res_RemoveFriend( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		switch(result)
		{
			case Type_MessageBoxResult.Ok	: RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, GetPlayerNickName()) ); break;
		}
	}

	public void OnButton_Block()
	{
		// Unblocking is immediate. Blocking asks for confirmation only while
		// IsEnoughBlockFriendCount allows another block; otherwise a message shows USER_BLOCK_MAX.
		// This handler has no check that a player is loaded, and GetPlayerId then yields an empty
		// string.
		if(CDPopupFriendProfile.Get.IsBlock == true)
		{
			RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock, GetPlayerNickName()) );
		}
		else
		{
			if(CDFriend.Get.IsEnoughBlockFriendCount() == true)
			{
				RsString.MsgBox( Ref_MessageBox.Friend_Block_Ask, Res_AddBlock, GetPlayerNickName() );
			}
			else
			{
				RsString.MsgBox( Ref_MessageBox.Friend_Cannot_Block, null, RsServerConstants.Get.USER_BLOCK_MAX );
			}
		}
	}

	private void Res_AddBlock( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		switch(result)
		{
			case Type_MessageBoxResult.Ok	: RsTask.Get.Request( RsRequest._Edit_Friend( GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock, GetPlayerNickName()) ); break;
		}
	}

	/// <summary>
	/// Each flag is tested by mask, so one combined value can change several context flags. For
	/// RemoveBlock | AddFriend, IsFriend becomes true; the AddBlock bit is absent, so the else
	/// branch sets IsBlock to false. If both favorite bits are set, RemoveFavorite runs second and
	/// wins; for the block pair, AddBlock wins because of the else.
	/// </summary>
	public void UpdateByEditFriend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState)
	{
		if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
		{
			CDPopupFriendProfile.Get.IsFavorite = true;
		}
		if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
		{
			CDPopupFriendProfile.Get.IsFavorite = false;
		}

		if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
		{
			CDPopupFriendProfile.Get.IsFriend = true;
		}
		if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
		{
			CDPopupFriendProfile.Get.IsFriend = false;
		}

		if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
		{
			// Blocking plays the sad animation and also clears IsFriend, whatever other bits are
			// set.
			if(m_CharacterObjectHandler != null)
			{
				m_CharacterObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.sad01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.Max);
			}
			CDPopupFriendProfile.Get.IsFriend = false;
			CDPopupFriendProfile.Get.IsBlock = true;
		}
		else if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
		{
			CDPopupFriendProfile.Get.IsBlock = false;
		}

		// The view is refreshed once after all flags are applied.
		EventExecuteUpdateInfo();
	}

	private string GetPlayerId()
	{
		// When neither info field is set, the result is an empty string, as it is in
		// GetPlayerNickName.
		string PlayerId = string.Empty;
		if(m_CurrentFriendInfo != null)
		{
			PlayerId = m_CurrentFriendInfo.UserId;
		}
		else if(m_ValrinorFriendInfo != null)
		{
			PlayerId = m_ValrinorFriendInfo.profile.playerId;
		}
		return PlayerId;
	}

	private string GetPlayerNickName()
	{
		string NickName = string.Empty;
		if(m_CurrentFriendInfo != null)
		{
			NickName = m_CurrentFriendInfo.NickName;
		}
		else if(m_ValrinorFriendInfo != null)
		{
			NickName = m_ValrinorFriendInfo.profile.nickname;
		}
		return NickName;
	}

	private bool IsFriend()
	{
		if(m_CurrentFriendInfo != null)
		{
			// The result is true when either the snapshot or the context says friend. A friend
			// added in this session passes, but one removed in this session also still passes
			// while the snapshot's IsFriend is true.
			return m_CurrentFriendInfo.IsFriend || CDPopupFriendProfile.Get.IsFriend;
		}
		else if(m_ValrinorFriendInfo != null)
		{
			return m_ValrinorFriendInfo.IsFriend || CDPopupFriendProfile.Get.IsFriend;
		}
		return false;
	}

	/// <summary>
	/// Set by callers before the visit button is used; OnHideAfter sets it back to false.
	/// </summary>
	public bool IsMyVisitor = false;


#region HorizontalLayout
    public RsUILayoutScrollView VisitFriendLayout;
    /// <summary>
    /// Offset counts the history records already received and is the offset for the next request.
    /// IsRequest is true while the last page was full, so more may exist.
    /// </summary>
    private int Offset = 0;
    private bool IsRequest = false;

    /// <summary>
    /// LayoutItems holds every item attached to the scroll view, with at most one paging slot at
    /// the end. VisitorItemDatas holds only the current page and is cleared for each one.
    /// </summary>
    private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    private List<RsUILayoutItem.DrawData> VisitorItemDatas = new List<RsUILayoutItem.DrawData>();

    /// <summary>
    /// Created on the first page (Offset 0); the slots of every later page are attached under it.
    /// </summary>
    private RsUILayoutGroup VerticalGroup = null;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (VisitFriendLayout != null)
        {
            // Routes the scroll view's layout events to OnLayoutEvent.
            VisitFriendLayout.onLayoutEvent = OnLayoutEvent;
        }
    }
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.OnHideListRenderer:
                {
                    RsUILayoutPagingSlot.SlotData drawData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                    // Items whose draw data is not a paging slot end handling here.
                    if (drawData == null) { return; }

                    // The next page of 50 starts at Offset and is requested only while IsRequest
                    // says the last page was full.
                    if (IsRequest) { RsTask.Get.Request(RsRequest._GetFriendRoomVisitHistory(CDPopupFriendProfile.Get.CurrentPlayerId, Offset, 50)); }
                }
                break;
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Textures are released before the base hide work finishes.
        ReleaseLoadedTexture();
    }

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
            // Visitor slots own their own loaders, which are freed here as well.
            List<RsUILayoutProfileVisitSlot> VisitSlotList = VisitFriendLayout.FindDrawItems<RsUILayoutProfileVisitSlot>();
            if(VisitSlotList != null)
            {
                for (int i = 0; i < VisitSlotList.Count; ++i)
                {
                    RsUILayoutProfileVisitSlot VisitSlot = VisitSlotList[i];
                    if (VisitSlot != null && VisitSlot.m_UrlLoader != null)
                    {
                        VisitSlot.m_UrlLoader.ReleaseLoadedTexture();
                    }
                }
            }
        }
    }
    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // With Offset back to 0, the next SetVisitFriendLayoutView rebuilds the scroll structure
        // from scratch.
        Offset = 0;
        IsRequest = false;

        IsMyVisitor = false;

        ClearVisitLayout();
    }

    /// <summary>
    /// Empties both lists and the scroll view. Called when a Valrinor profile is shown and after
    /// hiding.
    /// </summary>
    private void ClearVisitLayout()
    {
        VisitorItemDatas.Clear();

        if (LayoutItems != null)
            LayoutItems.Clear();

        if (VisitFriendLayout != null)
        {
            VisitFriendLayout.ClearLayout();
        }
    }
    public void OnButton_ShowVisitorList()
    {
        // Requests the first page only when nothing is listed yet and the player had visitors
        // today. Later pages come through the paging slot.
        if(LayoutItems.Count == 0)
        {
            if(CDPopupFriendProfile.Get.TodayVisited > 0)
            {
                RsTask.Get.Request(RsRequest._GetFriendRoomVisitHistory(CDPopupFriendProfile.Get.CurrentPlayerId, Offset, 50));
            }
        }
    }

    /// <summary>
    /// Receives one page of history. For example, a first page of 50 records builds the scroll
    /// structure, attaches the unblocked visitors, sets IsRequest, moves Offset to 50 and adds a
    /// paging slot. A following page of 20 removes that slot, appends its visitors and clears
    /// IsRequest, with no new paging slot.
    /// </summary>
    public void SetVisitFriendLayoutView(List<UserVisitHistoryEx> VisitHistoryEx)
    {
        if (Offset == 0 && VisitFriendLayout != null)
        {
            VisitFriendLayout.BeginLayoutScroll(eRsLayoutDir.Horizontal);

            VerticalGroup = VisitFriendLayout.BeginHorizontal("ProfileVisit_BeginHorizontal", eRsLayoutAlign.Center);
            VisitFriendLayout.EndHorizontal();

            VisitFriendLayout.EndLayoutScroll();
        }

        VisitorItemDatas.Clear();

        if (VisitHistoryEx != null && VisitFriendLayout != null)
        {
            // Sorting happens before blocked players are filtered out.
            VisitHistoryEx = RsUtil.SortUserVisitHistory(VisitHistoryEx);

            for (int i = 0; i < VisitHistoryEx.Count; ++i)
            {
                var page = VisitHistoryEx[i];

                // Only the Valrinor block list is checked here. Skipped players still count in
                // VisitHistoryEx.Count, so Offset tracks server records, not shown slots.
                if (CDFriend.Get.IsBlockValrinorFriend(page.playerId))
                {
                    continue;
                }

                RsUILayoutProfileVisitSlot.FriendSlotData Data = new RsUILayoutProfileVisitSlot.FriendSlotData(page);

                VisitorItemDatas.Add(Data);
            }

            // The old paging slot is taken out of LayoutItems and the scroll view before the new
            // visitors are added. At most one paging slot is kept, and it stays at the tail.
            RsUILayoutItem RemoveItem = null;
            for (int i = 0; i < LayoutItems.Count; ++i)
            {
                RsUILayoutItem item = LayoutItems[i];
                RsUILayoutPagingSlot.SlotData PagingData = item.mDrawData as RsUILayoutPagingSlot.SlotData;
                if (PagingData != null)
                {
                    RemoveItem = item;
                    break;
                }
            }

            if(RemoveItem != null)
            {
                LayoutItems.Remove(RemoveItem);
                RemoveItem.Detach();
            }

            for (int i = 0; i < VisitorItemDatas.Count; ++i)
            {
                // Each visitor gets its own horizontal group under VerticalGroup.
                RsUILayoutGroup HorizontalGroup = VisitFriendLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);

                RsUILayoutItem.DrawData LayoutData = VisitorItemDatas[i];
                Type prefabType = GetPrefabType(LayoutData);
                if (prefabType == null) { return; }

                RsUILayoutItem item = VisitFriendLayout.AttachItem(HorizontalGroup, prefabType, LayoutData);
                if (item != null)
                {
                    LayoutItems.Add(item);
                }
            }

            // 50 matches the page size of both requests. A shorter page means the history is
            // exhausted.
            if (VisitHistoryEx.Count >= 50)
            {
                IsRequest = true;
                Offset += VisitHistoryEx.Count;

                VisitFriendLayout.ShowPositionToStartPosition();

                RsUILayoutGroup HorizontalGroup = VisitFriendLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);

                var LayoutData = new RsUILayoutPagingSlot.SlotData();
                Type prefabType = GetPrefabType(LayoutData);
                if (prefabType == null) { return; }

                RsUILayoutItem item = VisitFriendLayout.AttachItem(HorizontalGroup, prefabType, LayoutData);
                if (item != null)
                {
                    LayoutItems.Add(item);
                }
            }
            else
            {
                IsRequest = false;
            }

            // The scroll view is refreshed after all items and any paging slot are attached.
            VisitFriendLayout.RefreshScrollView(true);
            VisitFriendLayout.ApplyStartPosition();
        }
    }
    /// <summary>
    /// Maps the draw data's type to its slot prefab type, and returns null for null or any other
    /// data.
    /// </summary>
    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutProfileVisitSlot.FriendSlotData FriendData = drawData as RsUILayoutProfileVisitSlot.FriendSlotData;
            if (FriendData != null) { return typeof(RsUILayoutProfileVisitSlot); }

            RsUILayoutPagingSlot.SlotData SlotData = drawData as RsUILayoutPagingSlot.SlotData;
            if (SlotData != null) { return typeof(RsUILayoutPagingSlot); }
        }

        return null;
    }
#endregion

    public void OnButton_ShowFriendPicture_First()
    {
        // Photo preview works only for the Valrinor data source. Each button records its index so
        // the move buttons know where they are.
        if (m_ValrinorFriendInfo == null || string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile1Url))
            return;

        CurrentShowUrl = 1;
        CheckEnableMoveButton();

        RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile1Url);
    }

    public void OnButton_ShowFriendPicture_Second()
    {
        if (m_ValrinorFriendInfo == null || string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url))
            return;

        CurrentShowUrl = 2;
        CheckEnableMoveButton();

        RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile2Url);
    }

    public void OnButton_ShowFriendPicture_Third()
    {
        if (m_ValrinorFriendInfo == null || string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile3Url))
            return;

        CurrentShowUrl = 3;
        CheckEnableMoveButton();

        RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile3Url);
    }

    public void OnButton_ShowFriendPicture_Fourth()
    {
        if (m_ValrinorFriendInfo == null || string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile4Url))
            return;

        CurrentShowUrl = 4;
        CheckEnableMoveButton();

        RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile4Url);
    }

    public void OnButton_ShowFriendPicture_Fifth()
    {
        if (m_ValrinorFriendInfo == null || string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile5Url))
            return;

        CurrentShowUrl = 5;
        CheckEnableMoveButton();

        RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile5Url);
    }


    /// <summary>
    /// The index (1 to 5) of the portrait last opened in preview, 0 before any. Hiding does not
    /// reset it.
    /// </summary>
    private int CurrentShowUrl = 0;
    private void CheckEnableMoveButton()
    {
        if (m_ValrinorFriendInfo == null || m_ValrinorFriendInfo.profile == null)
            return;

        // Move-button states are set on the CDPopupProfile context from the current index and the
        // profile's URLs.
        CDPopupProfile.Get.SetActiveMoveButton(CurrentShowUrl, m_ValrinorFriendInfo.profile);
    }

    /// <summary>
    /// Right opens the nearest non-empty slot with a higher index; left opens the nearest non-empty
    /// slot with a lower one. With URLs only in slots 1, 3 and 5 and index 1, right skips empty
    /// slot 2 and opens 3; from 5, left skips slot 4 and opens 3. Nothing happens when no slot
    /// qualifies.
    /// </summary>
    public void MoveProfileFriendButton(bool IsRight)
    {
        if (m_ValrinorFriendInfo == null || m_ValrinorFriendInfo.profile == null)
            return;

        if (IsRight == true)
        {
            if(string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url) == false && CurrentShowUrl < 2)
            {
                OnButton_ShowFriendPicture_Second();
                return;
            }
            else if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile3Url) == false && CurrentShowUrl < 3)
            {
                OnButton_ShowFriendPicture_Third();
                return;
            }
            else if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile4Url) == false && CurrentShowUrl < 4)
            {
                OnButton_ShowFriendPicture_Fourth();
                return;
            }
            else if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile5Url) == false && CurrentShowUrl < 5)
            {
                OnButton_ShowFriendPicture_Fifth();
                return;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile4Url) == false && CurrentShowUrl > 4)
            {
                OnButton_ShowFriendPicture_Fourth();
                return;
            }
            else if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile3Url) == false && CurrentShowUrl > 3)
            {
                OnButton_ShowFriendPicture_Third();
                return;
            }
            else if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url) == false && CurrentShowUrl > 2)
            {
                OnButton_ShowFriendPicture_Second();
                return;
            }
            else if (string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profileUrl) == false && CurrentShowUrl > 1)
            {
                OnButton_ShowFriendPicture_First();
                return;
            }
        }
    }
}
