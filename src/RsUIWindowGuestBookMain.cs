/*
 * Shows a guest book in a scroll view, for the local user's own home or for another user's, and
 * loads its entries from the server in pages. Two collections are kept in step: mGuestBookList
 * holds the GuestBook records, and GuestBookLayoutItemDatas holds the scroll view layout items
 * built from them. A refresh clears both and rebuilds an empty layout that ends in a paging slot.
 * Server responses come back through SetGuestBookNotice, SetGuestBookDatas, AddOneGuestBookData,
 * ModifyGuestbook, AddGuestBookComment and the Remove methods, which update the records and slots;
 * the add and remove paths also set the remove button and the empty sprite. When the scroll view
 * refreshes the paging slot while bPaging is set, offset advances and the next page is requested.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDGuestBook))]
public class RsUIWindowGuestBookMain : RsUIWindow
{
	/// <summary>
	/// Scroll view that holds every guest book row and the paging slot. OnAwakeUI routes its layout
	/// events to OnLayoutEvent.
	/// </summary>
	public RsUILayoutScrollView GuestBookScrollView;
	public GameObject Widget_Alarm;
	public RsUIButton Button_Write_Main;
	public RsUIButton Button_Write_Friend;
	
	/// <summary>
	/// Records currently loaded, including the notice when there is one. It is cleared by init and
	/// must stay in step with GuestBookLayoutItemDatas.
	/// </summary>
	private List<GuestBook> mGuestBookList = new List<GuestBook>();
	public GameObject Sprite_Empty;	
	/// <summary>
	/// Layout items added to the scroll view. After InitLayoutScroll the first entry is the paging
	/// slot, so a Count of 1 means no article rows are shown, and "Count &gt; 1" is the test for a
	/// non-empty book.
	/// </summary>
	private List<RsUILayoutItem> GuestBookLayoutItemDatas = new List<RsUILayoutItem>();
	private List<RsUILayoutDrawItem> GuestBookLayoutDrawItemDatas = new List<RsUILayoutDrawItem>();
	public UIRect m_Rect;
	[HideInInspector] public RsUISubState SubState;
	/// <summary>
	/// Offset sent with the most recent page request, copied from offset in LoadGuestBook.
	/// </summary>
	private int lastoffset = 0;
	/// <summary>
	/// Set once a page has delivered rows. The paging slot's RefreshItem event consumes it to send
	/// exactly one next-page request, and it stays false after an empty page, which ends paging.
	/// </summary>
	private bool bPaging = false;
    public Color SlotColor_Normal = Color.white;
    public Color SlotColor_Sceret = Color.white;
    /// <summary>
    /// Page size sent to the server. OpenGuestBook overwrites it with GUESTBOOK_LOADING_COUNT, so
    /// the inspector value is replaced before the first load.
    /// </summary>
    public int limit = 50;
	/// <summary>
	/// 공지글
	/// </summary>
	public bool hasNotice;
	/// <summary>
	/// Start index of the next page. OnLayoutEvent raises it by GUESTBOOK_LOADING_COUNT for each
	/// page, and init and ChangeGuestBook set it back to 0.
	/// </summary>
	public int offset = 0;
	
	public RsUIChildWidgetAlign Widget_Group_Btn;	public RsUIButton Button_Refresh;	public RsUIButton Button_Remove;
	/// <summary>
	/// Owner of the book on screen. It is compared with myId to decide whether the book is the
	/// local user's own, and a value starting with "npc" turns off paging and hides other users'
	/// private entries.
	/// </summary>
	[HideInInspector] public string hostId;
	[HideInInspector] public string myId;
	[HideInInspector] public string avatarSP = "_AVT_";

	/// <summary>
	/// The book's notice, kept apart from the list so SetGuestBookDatas can put it at the front of
	/// a batch when the layout is rebuilt.
	/// </summary>
	private GuestBook currnetNotice;
	/// <summary>
	/// Group created by InitLayoutScroll that AddLayoutItem attaches rows to. It only exists after
	/// InitLayoutScroll has run.
	/// </summary>
	private RsUILayoutGroup VerticalGroup;
	/// <summary>
	/// Guards InitGuestBook and InitWithHostId so that repeated calls do not reload. init and
	/// ChangeGuestBook clear it.
	/// </summary>
	private bool hasInit = false;
	/// <summary>
	/// Guest book entry that the next submitted comment goes to. SetCommentTargetId sets it, and it
	/// is cleared only when the server confirms the comment.
	/// </summary>
	private string CommentTarget_GBId = string.Empty;

	public RsUIWindowGuestBookMain() {

	}

	/// <summary>
	/// On each enable, the remove and refresh buttons start hidden. The alarm widget is hidden on a
	/// friend's home and shown on the user's own home; on any other field type it keeps its current
	/// state.
	/// </summary>
	private void OnEnable()
	{
		Button_Remove.gameObject.SetActive(false);
		SetRefreshButton(false);
		if (ObjectManager.instance.CurFieldType == FieldType.FriendHome)
		{
			Widget_Alarm.SetActive(false);
		}
		else if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
		{
			Widget_Alarm.SetActive(true);
		}
	}

	private void OnDisable() {

	}
	
	private void UI_OnClick(GameObject obj)
	{
	}
	
	/// <summary>
	/// A slot colour left at white in the inspector is replaced by the colour parsed from its hex
	/// string, and any other colour is kept. The method also binds the CDGuestBook context, resets
	/// the remaining text count to the body maximum and routes layout events to OnLayoutEvent.
	/// </summary>
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
        if(SlotColor_Normal == Color.white)
            ColorUtility.TryParseHtmlString("#FFFDF9FF", out SlotColor_Normal);
        if (SlotColor_Sceret == Color.white)
            ColorUtility.TryParseHtmlString("#FFECABFF", out SlotColor_Sceret);

        this.SetContext(CDGuestBook.Get);
		this.SubState = base.gameObject.GetComponent<RsUISubState>();
		CDGuestBook.Get.IsShowRefesh = false;
		if (Widget_Group_Btn != null)
			Widget_Group_Btn.ReAlign();
		
		CDGuestBook.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
		
		GuestBookScrollView.onLayoutEvent = new RsUILayout.LayoutEventFunc(OnLayoutEvent);
	}

	/// <summary>
	/// Only RefreshItem is handled, and only for an item that carries paging-slot data. Because
	/// bPaging is cleared before the request, further refreshes of the same slot while the page is
	/// loading send nothing. For example, with a loading count of 20, offset goes from 0 to 20 and
	/// entries are requested from offset 20 with the current limit.
	/// </summary>
	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		switch (layoutEvent)
		{
		case eRsLayoutEvent.RefreshItem:
			if(hostId.StartsWith("npc"))
				return;

			RsUILayoutPagingSlot.SlotData slotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
			if(slotData == null)
				return;
			if(bPaging)
			{
				bPaging = false;
				offset += RsServerConstants.Get.GUESTBOOK_LOADING_COUNT;
				LoadGuestBook(hostId);
			}
			break;
		}
	}

	/// <summary>
	/// Resets all paging and list state before the window appears, so nothing left from an earlier
	/// host shows.
	/// </summary>
	protected override void OnShowBefore() 
	{
		base.OnShowBefore();
		init();
	}

	/// <summary>
	/// On the user's own home this clears the unread article count and keeps only notices as
	/// unread. For example, 2 notices and 3 timeline alarms give a social alarm count of 5. It then
	/// starts loading; InitGuestBook does nothing if it has already run since the last reset.
	/// </summary>
	protected override void OnShowAfter() 
	{
		base.OnShowAfter();
		if(ObjectManager.instance.CurFieldType == FieldType.MyHome)
		{
			CDGuestBook.Get.UnreadArticleCount = 0;
			CDGuestBook.Get.UnreadCount = CDGuestBook.Get.NoticeCount;
			CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
			InitGuestBook();
		}
	}
	
	/// <summary>
	/// Resets on hide so the next show starts from an empty list and offset 0.
	/// </summary>
	protected override void OnHideAfter() 
	{
		base.OnHideAfter();
		init();
	}

	/// <summary>
	/// Returns the window to its starting state. Items are released and the layout cleared before
	/// InitLayoutScroll builds a new empty layout, so the only layout item left is the paging slot.
	/// </summary>
	private void init()
	{
		lastoffset = 0;
		offset = 0;
		hasNotice = false;
		hasInit = false;
		bPaging = false;

		mGuestBookList.Clear();
		currnetNotice = null;

        GuestBookScrollView.UnUseItemAll();
        GuestBookScrollView.ClearLayout(false);
        GuestBookLayoutItemDatas.Clear();

		if(ObjectManager.instance.CurFieldType == FieldType.MyHome)
		{
			CDGuestBook.Get.UnreadArticleCount = 0;
		}

        InitLayoutScroll(false);
    }

	/// <summary>
	/// Uses ordinary string equality, so an id that is unset on both sides also counts as the
	/// user's own book.
	/// </summary>
	public bool IsMyGuestBook()
	{
		if (this.myId == this.hostId)
		{
			return true;
		}
		return false;
	}

    public void InitByMainButton()
    {
    }

    /// <summary>
    /// Runs once per reset. The host is the local user on the user's own home and otherwise the
    /// friend in FriendData. OnRefresh then starts the notice-then-page loading chain, while the
    /// sub-state change is queued to run as a later task.
    /// </summary>
    public void InitGuestBook()
	{
		if(!hasInit)
		{
			hasInit = true;
			if (!this.IsShowWindow)
			{
				this.ShowWindow();
			}
			this.myId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			
			if(ObjectManager.instance.CurFieldType == FieldType.MyHome)
			{
				SetSubState(eRsUISubState.Window_Show);
				Widget_Alarm.SetActive(true);
				this.hostId = this.myId;
			}
			else
			{
				SetSubState(eRsUISubState.Guestbook_Friend);
				Widget_Alarm.SetActive(false);
				this.hostId = RsGlobalUserMgr.Get.FriendData.Friend_UserId;
			}
			CDGuestBook.Get.IsShowRefesh = false;
			if (Widget_Group_Btn != null)
				Widget_Group_Btn.ReAlign();
			
			this.OnRefresh();
		}
	}

	/// <summary>
	/// Resets the paging counters and hasInit but leaves the loaded records in place. Those are
	/// cleared later, when the delayed SetGuestBookSubstate calls OnRefresh, which calls init.
	/// </summary>
	public void ChangeGuestBook(string id)
	{
		lastoffset = 0;
		offset = 0;
		hasNotice = false;
		hasInit = false;
		CDGuestBook.Get.IsShowRefesh = false;
		if (Widget_Group_Btn != null)
		{
			Widget_Group_Btn.ReAlign();
		}
		InitWithHostId(id);
	}

	/// <summary>
	/// The sub-state set-up is delayed by half a second through Invoke. Invoke finds the method by
	/// name, so renaming SetGuestBookSubstate stops it from running.
	/// </summary>
	public void InitWithHostId(string id)
	{	
		if(!hasInit)
		{
			hasInit = true;
			this.myId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			this.hostId = id;
			Invoke("SetGuestBookSubstate", 0.5f);
		}
	}

	/// <summary>
	/// Only the user's own book shows the window here; for another user's book just the sub-state
	/// and the alarm widget change. Both paths end in OnRefresh, which reloads from offset 0.
	/// </summary>
	private void SetGuestBookSubstate()
	{
		if(IsMyGuestBook())
		{
			this.ShowWindow();
			SetSubState(eRsUISubState.Window_Show);
			Widget_Alarm.SetActive(true);
		}
		else
		{
			SetSubState(eRsUISubState.Guestbook_Friend);
			Widget_Alarm.SetActive(false);
		}
		CDGuestBook.Get.IsShowRefesh = false;
		if (Widget_Group_Btn != null)
			Widget_Group_Btn.ReAlign();
		this.OnRefresh();
	}

    #region Button
    /// <summary>
    /// On someone else's book the refresh button is hidden whatever the active argument is.
    /// </summary>
    public void SetRefreshButton(bool active)
    {
        if (Button_Refresh == null)
            return;

        if (!IsMyGuestBook())
        {
            Button_Refresh.gameObject.SetActive(false);
        }
        else
        {
            Button_Refresh.gameObject.SetActive(active);
        }
        if (Widget_Group_Btn != null)
            Widget_Group_Btn.ReAlign();
    }

    /// <summary>
    /// On the user's own book the button is always visible, and active only sets whether it can be
    /// pressed. On someone else's book it is hidden.
    /// </summary>
    public void SetRemoveButton(bool active)
    {
        if (Button_Remove == null)
            return;

        if (!IsMyGuestBook())
        {
            Button_Remove.gameObject.SetActive(false);
        }
        else
        {
            Button_Remove.gameObject.SetActive(true);
            Button_Remove.isEnabled = active;
        }
        if (Widget_Group_Btn != null)
            Widget_Group_Btn.ReAlign();
    }

    public void OnRefresh()
    {
        init();
        // init has just reset the paging state. The refresh button is then hidden until something
        // shows it again.
        SetRefreshButton(false);

        GuestBookScrollView.UnUseItemAll();
        mGuestBookList.Clear();
        GuestBookLayoutItemDatas.Clear();

        // Loading is chained: the notice request comes first, and its response reaches
        // SetGuestBookNotice, which then requests the first page. Requests are sent only on the
        // Valrinor network; on any other kind nothing loads.
        GetGuestNotice(hostId);
    }

    /// <summary>
    /// Does nothing when no records are loaded. After the user confirms, the request carries the
    /// guestBookId of the first record, or of the second when the first is the notice.
    /// </summary>
    public void OnClick_RemoveAll()
    {
        if (mGuestBookList.Count < 1)
            return;

        RsString.MsgBox(Ref_MessageBox.Guestbook_DeleteAll_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
        {
            if (result == Type_MessageBoxResult.YES)
            {
                string writerId = string.Empty;
                if (mGuestBookList[0].type == GuestBook.Type.NOTICE)
                {
                    writerId = mGuestBookList[1].guestBookId;
                }
                else
                {
                    writerId = mGuestBookList[0].guestBookId;
                }
                RsTask.Get.Request(RsRequest.SetGuestBook_RemoveAll(writerId));
            }
        });
    }

    /// <summary>
    /// Reloads the whole book from offset 0 before showing the completion message.
    /// </summary>
    public void OnResRemoveAll()
    {
        OnRefresh();
        RsString.MsgBox(Ref_MessageBox.Guestbook_DeleteAllFinish);
    }
    #endregion

    #region GuestBook
    public void GetActivityCount()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBook_ActivityCount());
        }
    }

    /// <summary>
    /// The response is expected to reach SetGuestBookNotice, which continues the load.
    /// </summary>
    public void GetGuestNotice(string UserId)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBookNotice(UserId));
        }
    }

    /// <summary>
    /// A null notice only clears hasNotice. A notice is stored as currnetNotice and added to the
    /// records. In both cases the first page is then requested.
    /// </summary>
    public void SetGuestBookNotice(GuestBook notice)
    {
        if (notice == null)
        {
            hasNotice = false;
        }
        else
        {
            hasNotice = true;
            currnetNotice = notice;
            mGuestBookList.Add(notice);
        }
        OpenGuestBook(hostId);
    }

    /// <summary>
    /// Sets the page size before loading, so that page and the ones after it use the server's
    /// count.
    /// </summary>
    public void OpenGuestBook(string UserId)
    {
        limit = RsServerConstants.Get.GUESTBOOK_LOADING_COUNT;
        LoadGuestBook(UserId);
    }

    /// <summary>
    /// Records the offset being requested in lastoffset, even when the network kind means no
    /// request is sent.
    /// </summary>
    public void LoadGuestBook(string UserId)
    {
        lastoffset = offset;
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBook(UserId, lastoffset, limit));
        }
    }

    /// <summary>
    /// A notice arriving alone replaces currnetNotice before it is added like any other record.
    /// </summary>
    public void AddOneGuestBookData(GuestBook book)
    {
        if (book.type == GuestBook.Type.NOTICE)
        {
            hasNotice = true;
            currnetNotice = book;
        }
        SetGuestBookOneData(book);
    }

    /// <summary>
    /// The layout list is emptied first, so the Count check that follows is always true:
    /// InitLayoutScroll runs, paging is re-armed, and the paging slot plus every record of the
    /// freshly sorted mGuestBookList is added again. For example, a layout Count of 2 after a
    /// notice arrives means the paging slot and that notice only, so removal stays disabled.
    /// </summary>
    public void SetGuestBookOneData(GuestBook mBook)
    {
        GuestBookLayoutItemDatas.Clear();
        if (GuestBookLayoutItemDatas.Count == 0)
        {
            InitLayoutScroll(false);
            bPaging = true;
        }

        mGuestBookList.Add(mBook);
        mGuestBookList = SortArticle(mGuestBookList);

        AddLayoutItem(mGuestBookList);

        if (GuestBookLayoutItemDatas.Count > 1)
        {
            bool active = false;
            if (GuestBookLayoutItemDatas.Count == 2 && mBook.type == GuestBook.Type.NOTICE)
            {
                active = false;
            }
            else
            {
                active = true;
            }
            SetRemoveButton(active);
            Sprite_Empty.SetActive(false);
        }
        else
        {
            SetRemoveButton(false);
            Sprite_Empty.SetActive(true);
        }
        GuestBookScrollView.RefreshScrollView(true);
    }

    /// <summary>
    /// Takes one page from the server. An empty page sets bPaging to false, which stops further
    /// paging. When the layout list is empty, the layout is rebuilt and currnetNotice leads the
    /// batch. Entries whose writer is blocked by the user, or who has blocked the user, are dropped
    /// from both the records and the rows.
    /// </summary>
    public void SetGuestBookDatas(List<GuestBook> GuestBookList, bool bShowPosSave = false)
    {
        List<GuestBook> newList = new List<GuestBook>();

        if(GuestBookList.Count == 0)
        {
            bPaging = false;
        }

        if (GuestBookLayoutItemDatas.Count == 0)
        {
            InitLayoutScroll(bShowPosSave);
            if (currnetNotice != null)
            {
                newList.Add(currnetNotice);
            }
        }

        for (int i = 0; i < GuestBookList.Count; ++i)
        {
            bool bGuestBookShow = true;
            bGuestBookShow = !CDFriend.Get.IsBlockValrinorFriend(GuestBookList[i].guestId) && !CDFriend.Get.IsBlockerValrinorFriend(GuestBookList[i].guestId);
            if (bGuestBookShow == true)
            {
                mGuestBookList.Add(GuestBookList[i]);
                newList.Add(GuestBookList[i]);
            }
        }

        // Only this batch is sorted. Its rows are appended after rows already shown, so order
        // across pages follows arrival order.
        newList = SortArticle(newList);
        AddLayoutItem(newList);

        // Counts include the paging slot. A Count of 1 is the paging slot alone, and a Count of 2
        // with a notice is taken as the notice alone; removal is enabled only when there is
        // something besides these.
        bool active = false;
        if(GuestBookLayoutItemDatas.Count == 1)
        {
            active = false;
        }
        else if(GuestBookLayoutItemDatas.Count == 2)
        {
            if(hasNotice)
            {
                active = false;
            }
            else
            {
                active = true;
            }
        }
        else if(GuestBookLayoutItemDatas.Count > 2)
        {
            active = true;
        }
        SetRemoveButton(active);

        if (GuestBookLayoutItemDatas.Count > 1)
        {
            Sprite_Empty.SetActive(false);
        }
        else
        {
            Sprite_Empty.SetActive(true);
        }

        // Paging is re-armed only after a non-empty page, so the next paging-slot refresh asks for
        // more.
        if (GuestBookList.Count > 0)
        {
            bPaging = true;
        }
    }

    /// <summary>
    /// Replaces the stored record with the same guestBookId. It then updates the slot of the
    /// matching kind, notice or regular. The content is parsed again, and if parsing fails the slot
    /// keeps its earlier parsed data but still redraws with the new record.
    /// </summary>
    public void ModifyGuestbook(GuestBook book)
    {
        for (int i = 0; i < mGuestBookList.Count; ++i)
        {
            if (book.guestBookId == mGuestBookList[i].guestBookId)
            {
                mGuestBookList[i] = book;
                break;
            }
        }

        if (book != null)
        {
            if (book.type == GuestBook.Type.NOTICE)
            {
                for (int i = 0; i < GuestBookLayoutItemDatas.Count; ++i)
                {
                    var layoutItem = GuestBookLayoutItemDatas[i];

                    RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData dd = layoutItem.mDrawData as RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData;
                    if (dd != null)
                    {
                        if (dd.mGuestBook.guestBookId == book.guestBookId)
                        {
                            dd.mGuestBook = book;
                            if (!string.IsNullOrEmpty(book.content))
                            {
                                try
                                {
                                    dd.cdMainContent = book.content.ToObject<GuestBookJson>();
                                    if (!string.IsNullOrEmpty(dd.cdMainContent.avatarJson))
                                    {
                                        dd.mAvatar = dd.cdMainContent.avatarJson.ToObject<GameFeed_Avatar>();
                                    }
                                }
                                catch (Exception e)
                                {
                                }
                            }
                            var item = layoutItem.GetDrawItem<RsUILayoutGuestBookNoticeSlot>();
                            item.UpdataSlotInfo_Valrinor(dd);
                            layoutItem.IsDirtyViewRect = true;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < GuestBookLayoutItemDatas.Count; ++i)
                {
                    var layoutItem = GuestBookLayoutItemDatas[i];
                    RsUILayoutGuestBookSlot.GuestBookSlotData dd = layoutItem.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;
                    if (dd != null)
                    {
                        if (dd.mGuestBook.guestBookId == book.guestBookId)
                        {
                            dd.mGuestBook = book;
                            if (!string.IsNullOrEmpty(book.content))
                            {
                                try
                                {
                                    dd.cdMainContent = book.content.ToObject<GuestBookJson>();
                                    if (!string.IsNullOrEmpty(dd.cdMainContent.avatarJson))
                                    {
                                        dd.mAvatar = dd.cdMainContent.avatarJson.ToObject<GameFeed_Avatar>();
                                    }
                                }
                                catch(Exception e)
                                {                                   
                                }
                            }
                            var item = layoutItem.GetDrawItem<RsUILayoutGuestBookSlot>();
                            item.UpdataSlotInfo_Valrinor(dd);
                            layoutItem.IsDirtyViewRect = true;
                        }
                    }
                }
            }
        }
        GuestBookScrollView.RefreshScrollView(true);
    }

    /// <summary>
    /// When bShowPosSave is true, the view first moves back to its start position. The layout built
    /// here is top space, the VerticalGroup that later rows are attached to together with the
    /// bottom space, and then a separate group holding the single paging slot, which is recorded as
    /// the first layout item.
    /// </summary>
    private void InitLayoutScroll(bool bShowPosSave = false)
    {
        if (bShowPosSave)
            GuestBookScrollView.ShowPositionToStartPosition();

        if (GuestBookScrollView != null)
        {
            GuestBookScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
            if (GuestBookScrollView.MainTopSpace > 0)
                GuestBookScrollView.AddSpace(1, GuestBookScrollView.MainTopSpace);

            VerticalGroup = GuestBookScrollView.BeginVertical("TimelineActivity_Slot_BeginVertical", eRsLayoutAlign.Center);

            if (GuestBookScrollView.MainBottomSpace > 0)
                GuestBookScrollView.AddSpace(1, GuestBookScrollView.MainBottomSpace);
            GuestBookScrollView.EndVertical();

            //Paging
            GuestBookScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot", eRsLayoutAlign.Center);
            GuestBookScrollView.BeginHorizontal(string.Format("TimelineActivity_PageMoreSlot_BeginHorizontal. "), eRsLayoutAlign.TopLeft);
            RsUILayoutItem.DrawData drawData = new RsUILayoutPagingSlot.SlotData();
            Type prefabType = GetPrefabType(drawData);
            if (prefabType == null)
            {
                return;
            }

            RsUILayoutItem item = GuestBookScrollView.AddItem(prefabType, drawData);

            if (item != null)
                GuestBookLayoutItemDatas.Add(item);

            GuestBookScrollView.EndHorizontal();
            GuestBookScrollView.EndVertical();

            GuestBookScrollView.EndLayoutScroll();
        }
    }

    /// <summary>
    /// bPaging is saved and cleared while rows are attached and the view refreshes, so that any
    /// RefreshItem event raised by this refresh does not request a page. It is restored at the end.
    /// </summary>
    public void AddLayoutItem(List<GuestBook> guestBookList)
    {
        if (guestBookList == null || guestBookList.Count == 0)
        {
            return;
        }
        bool savedPaging = bPaging;
        bPaging = false;
        List<RsUILayoutItem.DrawData> drawList = new List<RsUILayoutItem.DrawData>();

        for (int i = 0; i < guestBookList.Count; ++i)
        {
            GuestBook book = guestBookList[i];

            bool bShow = true;
            // For a host id starting with "npc", private entries written by someone other than the
            // local user are hidden.
            if (hostId.StartsWith("npc"))
            {
                if (book.guestId != RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
                    if (book.type == GuestBook.Type.PRIVATE)
                    {
                        bShow = false;
                    }
                }
            }

            GuestBookJson maindata = null;
            GuestBookJson commentdata = null;
            if (!string.IsNullOrEmpty(book.content))
            {
                try
                {
                    maindata = book.content.ToObject<GuestBookJson>();
                }
                catch(Exception e)
                {                    
                }
            }
            if (!string.IsNullOrEmpty(book.comment))
            {
                try
                {
                    commentdata = book.comment.ToObject<GuestBookJson>();
                }
                catch (Exception e)
                {
                }
            }
            // Entries whose content is empty or cannot be parsed get no row. A notice becomes a
            // notice slot and its comment is not used.
            if (bShow && maindata != null)
            {
                if (book.type == GuestBook.Type.NOTICE)
                {
                    drawList.Add(new RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData(book, m_Rect, maindata, true));
                }
                else
                {
                    drawList.Add(new RsUILayoutGuestBookSlot.GuestBookSlotData(book, m_Rect, maindata, commentdata));
                }
            }
        }

        // Each row gets its own horizontal group inside VerticalGroup, with the main left and
        // right spaces placed on either side of the slot when they are positive.
        for (int i = 0; i < drawList.Count; ++i)
        {
            RsUILayoutGroup horizontalGroup = GuestBookScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);
            if (GuestBookScrollView.MainLeftSpace > 0)
                GuestBookScrollView.AttachSpace(horizontalGroup, GuestBookScrollView.MainLeftSpace, 1);

            RsUILayoutItem.DrawData drawData = drawList[i];
            Type prefabType = GetPrefabType(drawData);
            if (prefabType == null)
            {
                return;
            }
            RsUILayoutItem item = GuestBookScrollView.AttachItem(horizontalGroup, prefabType, drawData);

            if (item != null)
                GuestBookLayoutItemDatas.Add(item);

            if (GuestBookScrollView.MainRightSpace > 0)
                GuestBookScrollView.AttachSpace(horizontalGroup, GuestBookScrollView.MainRightSpace, 1);
        }

        GuestBookScrollView.RefreshScrollView(true);
        bPaging = savedPaging;
    }

    /// <summary>
    /// Copies the new comment and its time into the stored record, then points the matching regular
    /// slot at that record and parses the comment and its avatar again. If no record matches, only
    /// the view refresh happens.
    /// </summary>
    public void AddGuestBookComment(GuestBook book)
    {
        GuestBook board = null;

        for (int i = 0; i < mGuestBookList.Count; ++i)
        {
            GuestBook tmpB = mGuestBookList[i];
            if(tmpB.guestBookId == book.guestBookId)
            {
                tmpB.comment = book.comment;
                tmpB.commentTime = book.commentTime;
                board = tmpB;
                break;
            }
        }

        if (board != null)
        {
            for (int i = 0; i < GuestBookLayoutItemDatas.Count; ++i)
            {
                var layoutItem = GuestBookLayoutItemDatas[i];
                RsUILayoutGuestBookSlot.GuestBookSlotData dd = layoutItem.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;

                if (dd != null)
                {
                    if (dd.mGuestBook.guestBookId == book.guestBookId)
                    {
                        dd.mGuestBook = board;
                        if (!string.IsNullOrEmpty(board.comment))
                        {
                            try
                            {
                                dd.cdComment = board.comment.ToObject<GuestBookJson>();
                                if (!string.IsNullOrEmpty(dd.cdComment.avatarJson))
                                {
                                    dd.commentAvatar = dd.cdComment.avatarJson.ToObject<GameFeed_Avatar>();
                                }
                            }
                            catch(Exception e)
                            {                                
                            }
                        }
                        var item = layoutItem.GetDrawItem<RsUILayoutGuestBookSlot>();
                        item.UpdataSlotInfo_Valrinor(dd);
                        layoutItem.IsDirtyViewRect = true;
                    }
                }
            }
        }
        GuestBookScrollView.RefreshScrollView(true);
    }

    /// <summary>
    /// Removes the current notice's record and slot.
    /// </summary>
    public bool RemoveNotice()
    {
        return RemoveLayoutItem(currnetNotice.guestBookId, GuestBook.Type.NOTICE);
    }

    /// <summary>
    /// Removes the record with this id, then detaches the first slot of the given kind with the
    /// same id. It returns true only when a slot was found.
    /// </summary>
    public bool RemoveLayoutItem(string removedBookId, GuestBook.Type gbType)
    {
		bool bRemove = false;
        for (int i = 0; i < mGuestBookList.Count; ++i)
        {
            GuestBook item = mGuestBookList[i];
            if (item.guestBookId == removedBookId)
            {
                this.mGuestBookList.Remove(item);
                break;
            }
        }

        for (int i = 0; i < GuestBookLayoutItemDatas.Count; ++i)
        {
            var layoutItem = GuestBookLayoutItemDatas[i];

			if(gbType == GuestBook.Type.NOTICE)
			{
				RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData dd = layoutItem.mDrawData as RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData;
				if(dd != null)
				{
					if (dd.mGuestBook.guestBookId == removedBookId)
					{
						mGuestBookList.Remove(currnetNotice);
						hasNotice = false;
						currnetNotice = null;
						// The layout item is detached and taken out of GuestBookLayoutItemDatas, so
						// later count checks on that list no longer include it.
						layoutItem.Detach();
						GuestBookLayoutItemDatas.RemoveAt(i);
						GuestBookScrollView.RefreshScrollView(true);
						bRemove = true;
						break;
					}
				}
			}
			else
			{
				RsUILayoutGuestBookSlot.GuestBookSlotData dd = layoutItem.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;
				if (dd != null)
				{
					if (dd.mGuestBook.guestBookId == removedBookId)
                    {
                        dd.cdMainContent = null;
                        dd.cdComment = null;
						layoutItem.Detach();
						GuestBookLayoutItemDatas.RemoveAt(i);
						GuestBookScrollView.RefreshScrollView(true);
						bRemove = true;
						break;
					}
				}
			}
        }

        // Unlike the add paths, this check counts records, not layout items. For example, a single
        // remaining record that is the notice leaves removal disabled, while one ordinary record
        // enables it.
        bool bRemoveActive = false;
        if (mGuestBookList.Count == 0)
        {
            bRemoveActive = false;
        }
        else if (mGuestBookList.Count == 1)
        {
            if (mGuestBookList[0].type == GuestBook.Type.NOTICE)
            {
                bRemoveActive = false;
            }
            else
            {
                bRemoveActive = true;
            }
        }
        else if (mGuestBookList.Count > 1)
        {
            bRemoveActive = true;
        }
        SetRemoveButton(bRemoveActive);

        if (mGuestBookList.Count > 0)
        {
            Sprite_Empty.SetActive(false);
        }
        else
        {
            Sprite_Empty.SetActive(true);
        }

        return bRemove;
    }

    /// <summary>
    /// Clears the comment text and time on the stored record and drops the matching slot's parsed
    /// comment before redrawing it. It returns true only when both the record and its slot were
    /// found.
    /// </summary>
    public bool RemoveComment(string removedBookId)
    {
        GuestBook book = null;

        if (mGuestBookList != null)
        {
            for (int i = 0; i < mGuestBookList.Count; ++i)
            {
                GuestBook item = mGuestBookList[i];
                if (item != null && item.guestBookId == removedBookId)
                {
                    item.comment = string.Empty;
                    item.commentTime = 0;
                    book = item;
                    break;
                }
            }
        }

        if (book != null)
        {
            try
            {
                for (int i = 0; i < GuestBookLayoutItemDatas.Count; ++i)
                {
                    var layoutItem = GuestBookLayoutItemDatas[i];
                    RsUILayoutGuestBookSlot.GuestBookSlotData dd = layoutItem.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;
                    if (dd != null)
                    {
                        if (dd.mGuestBook.guestBookId == removedBookId)
                        {
                            dd.mGuestBook = book;
							dd.cdComment = null;
                            var item = layoutItem.GetDrawItem<RsUILayoutGuestBookSlot>();
                            item.UpdataSlotInfo_Valrinor(dd);
                            layoutItem.IsDirtyViewRect = true;
                            GuestBookScrollView.RefreshScrollView(true);
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        return false;
    }

    /// <summary>
    /// Sorts the given list in place and returns that same list. For example, two ordinary entries
    /// with regTime 100 and 200 come out as 200 and then 100, with any notice ahead of both.
    /// </summary>
    private List<GuestBook> SortArticle(List<GuestBook> ArticleList)
    {
        // Notices come first and the rest are newest first by regTime. List.Sort makes no promise
        // of stable order for equal times.
        ArticleList.Sort(delegate (GuestBook left, GuestBook right)
        {
            if (left.type == GuestBook.Type.NOTICE && right.type != GuestBook.Type.NOTICE)
            {
                return -1;
            }
            else if (right.type == GuestBook.Type.NOTICE && left.type != GuestBook.Type.NOTICE)
            {
                return 1;
            }
            else if (left.regTime == right.regTime)
            {
                return 0;
            }
            else if (left.regTime < right.regTime)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });

        return ArticleList;
    }

    /// <summary>
    /// Maps each kind of draw data to the slot prefab type that displays it. Any other kind, or
    /// null, yields null, and the callers then stop adding.
    /// </summary>
    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutGuestBookSlot.GuestBookSlotData GuestBookData = drawData as RsUILayoutGuestBookSlot.GuestBookSlotData;

            if (GuestBookData != null)
            {
                return typeof(RsUILayoutGuestBookSlot);
            }

            RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData GuestBookNoticeData = drawData as RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData;

            if (GuestBookNoticeData != null)
            {
                return typeof(RsUILayoutGuestBookNoticeSlot);
            }

            RsUILayoutPagingSlot.SlotData paging = drawData as RsUILayoutPagingSlot.SlotData;

            if (paging != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// The state change is queued as the next task rather than applied at once, so code that runs
    /// right after this call still sees the old sub-state.
    /// </summary>
    public void SetSubState(eRsUISubState state) 
	{
		RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SetSubstate(state)));
	}

	/// <summary>
	/// Sets the state, then yields until the end of the frame before the task ends.
	/// </summary>
	IEnumerator SetSubstate(eRsUISubState state) 
	{
		this.SubState.SetState(state);
		 
		yield return new WaitForEndOfFrame();
	}
	
	protected override void OnUpdateUI() {

	}

	public void SetCommentTargetId(string targetId)
	{
		this.CommentTarget_GBId = targetId;
	}

	/// <summary>
	/// Sends nothing without a target entry or a non-empty message. The payload carries the local
	/// user's id, nickname, level and avatar JSON, and the target stays set until the server
	/// confirms the comment.
	/// </summary>
	public void OnSubmitComment(string msg)
	{
		if ( string.IsNullOrEmpty(CommentTarget_GBId) || string.IsNullOrEmpty(msg) )
			return;

		GuestBookJson jData = new GuestBookJson();
		jData.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		jData.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		jData.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		jData.avatarJson = this.GetAvatarJsonString();
		jData.content = msg;
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			RsTask.Get.Request(RsRequest.GetGuestBook_Comment_Write(this.CommentTarget_GBId, jData));
		}
	}

	/// <summary>
	/// The target is cleared before the comment is merged into the list and its slot.
	/// </summary>
	public void OnRegistGuestbookCommentComplete(GuestBook guestBook)
	{
		this.CommentTarget_GBId = string.Empty;
        AddGuestBookComment(guestBook);
	}

	private string GetAvatarJsonString() 
	{
		CDChar cAvatar = RsGlobalUserMgr.Get.MyData.Char;
		GameFeed_Avatar fAvatar = cAvatar.GetGameFeedAvatar();
		return fAvatar.ToJson();		
	}

	/// <summary>
	/// Returns the first record with this id, or null when none is loaded.
	/// </summary>
	public GuestBook GetGuestBookData(string gbId)
	{
		GuestBook book = null;
		for (int i = 0; i < mGuestBookList.Count; ++i)
		{
			GuestBook item = mGuestBookList[i];
			if(item.guestBookId == gbId)
			{
				book = item;
				break;
			}
		}

		return book;
	}
}
