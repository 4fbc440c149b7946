/*
 * Shows the player's block list in a scroll view. Showing the window sends a request for the list;
 * the reply is passed to one of the SetBlockFriendList overloads, which rebuild
 * BlockFriendItemDatas as slot draw data and redraw the view together with the count label and the
 * empty-list widget. The brief-profile overload also sorts the profiles and passes their player
 * IDs to the friend context's block set. UpdateBlockFriendList removes one entry by ID and redraws
 * while keeping the scroll position, and hiding clears both the data and the layout.
 */
using System.Collections.Generic;

public class RsUIWindowBlockFriend : RsUIWindow
{
    public RsUILayoutScrollView                 BlockFriendLayoutScrollView;
    public UIWidget                             m_EmptyBlockFriendWidget;
    public UILabel                              m_BlockFriendCountLabel;


    /// <summary>
    /// Holds slot data built either from an RsFriendInfo or from a valrinor friend info;
    /// UpdateBlockFriendList checks both forms.
    /// </summary>
    private List<RsUILayoutItem.DrawData> BlockFriendItemDatas = new List<RsUILayoutItem.DrawData>();

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // The list arrives later through the request reply; because OnHideAfter clears the data,
        // the window shows no old entries in the meantime.
        _Get_Block_Friend_List();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        BlockFriendItemDatas.Clear();
        if(null != BlockFriendLayoutScrollView)
        {
            BlockFriendLayoutScrollView.ClearLayout();
        }
    }

    public void _Get_Block_Friend_List()
    {
        RsTask.Get.Request(RsRequest._Get_BlockFriend_List());
    }

    public void ShowBlockFriendWindow(List<ZenteDex.Network.RsFriendInfo> BlockFriendList)
    {
        SetBlockFriendList(BlockFriendList);
    }

    /// <summary>
    /// friendList must not be null, because its Count is read without a check.
    /// </summary>
    public void SetBlockFriendList(List<ZenteDex.Network.RsFriendInfo> friendList)
    {
        BlockFriendItemDatas.Clear();

        for (int i = 0; i < friendList.Count; ++i)
        {
            ZenteDex.Network.RsFriendInfo item = friendList[i];

            BlockFriendItemDatas.Add(new RsUILayoutBlockFriendSlot.FriendSlotData(item));
        }

        UpdateLayoutScrollView();
    }

    /// <summary>
    /// A null list leaves the block IDs unchanged but still clears the data, so the view shows the
    /// empty state.
    /// </summary>
    public void SetBlockFriendList(List<ZenteDex.Network.UserBriefProfile> friendList)
    {
        List<string> playerIdList = new List<string>();
        if (null != friendList)
        {
            // Sorts in place and returns the same list, so the caller's list is reordered too.
            friendList = SortBlockFriend(friendList);

            for (int i = 0; i < friendList.Count; ++i)
            {
                ZenteDex.Network.UserBriefProfile item = friendList[i];
                playerIdList.Add(item.playerId);
            }

            // The sorted IDs become the friend context's block set, which RsUIWindowChannelInfo
            // reads through IsBlockValrinorFriend to leave out blocked players.
            ZenteDex.GameContext.CDFriend.Get.SetBlockValrinorPlayerIds(playerIdList);
        }

        BlockFriendItemDatas.Clear();
        if (null != friendList)
        {
            List<ZenteDex.GameContext.ValrinorFriendInfo> valrinorFriendInfoList = new List<ZenteDex.GameContext.ValrinorFriendInfo>();
            for (int i = 0; i < friendList.Count; ++i)
            {
                ZenteDex.Network.UserBriefProfile item = friendList[i];
                ZenteDex.GameContext.ValrinorFriendInfo valrinorFriendInfo = new ZenteDex.GameContext.ValrinorFriendInfo(item, false, ZenteDex.Network.ValrinorSocialEntity.RelationType.BLOCK);
                valrinorFriendInfoList.Add(valrinorFriendInfo);
            }

            for (int i = 0; i < valrinorFriendInfoList.Count; ++i)
            {
                ZenteDex.GameContext.ValrinorFriendInfo item = valrinorFriendInfoList[i];
                BlockFriendItemDatas.Add(new RsUILayoutBlockFriendSlot.FriendSlotData(item));
            }
        }

        UpdateLayoutScrollView();
    }

    private List<ZenteDex.Network.UserBriefProfile> SortBlockFriend(List<ZenteDex.Network.UserBriefProfile> blockFriendList)
    {
        if (null == blockFriendList)
            return null;

        // Higher level comes first, and equal levels are ordered by playerId using string.Compare.
        // Example: (10,"b"), (10,"a") and (20,"c") sort to c, a, b.
        blockFriendList.Sort((left, right) =>
        {
            int levelLeft = left.level;
            int levelRight = right.level;

            if (levelLeft < levelRight)
            {
                return 1;
            }
            else if (levelLeft > levelRight)
            {
                return -1;
            }

            string friendIdLeft = null != left ? left.playerId : string.Empty;
            string friendIdRight = null != right ? right.playerId : string.Empty;

            int result = string.Compare(friendIdLeft, friendIdRight);
            return result;
        });

        return blockFriendList;
    }


    public void UpdateLayoutScrollView(bool IsSaveScroll = false)
    {
        if (null != BlockFriendLayoutScrollView)
        {
            // The label reads "count/max"; for example, 3 entries with a limit of 50 show "3/50".
            // The empty widget is shown only when there are no entries.
            RsUtil.SetLabelText(m_BlockFriendCountLabel, string.Format("{0}/{1}", BlockFriendItemDatas.Count, RsServerConstants.Get.USER_BLOCK_MAX));
            RsUtil.SetActive(m_EmptyBlockFriendWidget, (  BlockFriendItemDatas.Count <= 0 ) );
            // IsSaveScroll true keeps the current scroll position, which UpdateBlockFriendList
            // relies on after removing an entry.
            BlockFriendLayoutScrollView.AutoSettingLayout(IsSaveScroll, BlockFriendItemDatas.Count, BlockFriendItemDatas);
        }
    }

    public void UpdateBlockFriendList(string FriendId)
    {
        // Slots built from RsFriendInfo are matched on UserId, and valrinor-based slots on
        // briefProfile.playerId. Only the first match is removed; if nothing matches the list is
        // unchanged, but the view is still redrawn.
        RsUILayoutItem.DrawData tempBlockFriendData = null;
        for (int i = 0; i < BlockFriendItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData item = BlockFriendItemDatas[i];
            RsUILayoutBlockFriendSlot.FriendSlotData blockFriendData = item as RsUILayoutBlockFriendSlot.FriendSlotData;
            if(null != blockFriendData && null != blockFriendData.friendInfo)
            {
                if (blockFriendData.friendInfo.UserId == FriendId)
                {
                    tempBlockFriendData = item;
                    break;
                }
            }
            else if(null != blockFriendData && null != blockFriendData.valrinorFriendInfo && null != blockFriendData.valrinorFriendInfo.briefProfile)
            {
                if (blockFriendData.valrinorFriendInfo.briefProfile.playerId == FriendId)
                {
                    tempBlockFriendData = item;
                    break;
                }
            }
        }

        if (null != tempBlockFriendData)
        {
            BlockFriendItemDatas.Remove(tempBlockFriendData);
        }

        UpdateLayoutScrollView(true);
    }
}
