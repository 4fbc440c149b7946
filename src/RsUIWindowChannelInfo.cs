/*
 * Shows the other players in the current square channel. On show it requests channel info if the
 * chat server connection is active, otherwise it closes, and it also closes an open friend profile
 * window. The reply comes in through SetChannelInfo_New, which stores the channel ID and counts in
 * the CDChannelInfo context bound in OnAwakeUI, updates the square manager's player table, and
 * rebuilds the slot list from that table.
 */
using System.Collections.Generic;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDChannelInfo))]
public class RsUIWindowChannelInfo : RsUIWindow
{
    public RsUILayoutScrollView m_SlotLayout;



    private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDChannelInfo.Get);
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        if (RsSquareMgr.Get.IsChatServerConnecting)
        {
            RsTask.Get.Request(RsRequest._GetChannelInfoReq_New(RsSquareMgr.Get.m_CurChannelID));
        }
        else
        {
            CloseWindow();
        }

		if (
			RsUIMode.WindowFriendProfile.IsShowWindow 
			) 
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowFriendProfile);
		}

    }



    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        m_ItemDatas.Clear();

        if (null != m_SlotLayout)
        {
            m_SlotLayout.ClearLayout();
        }
    }

    public void SetChannelInfo_New(GetChannelInfo2Res res)
    {
        CDChannelInfo.Get.ChannelID = res.channelId;
        // The count includes every entry in playerInfos, the player's own character and blocked
        // players among them, even though the list built below leaves those out.
        CDChannelInfo.Get.PlayerCount = res.playerInfos.Count;
        CDChannelInfo.Get.PlayerMaxCount = res.maxChannelMemberSize;

        RsSquareMgr.Get.UpdateChannelPlayers_New(res);

        UpdateLayoutScroll();
    }

    
    public void UpdateLayoutScroll()
    {
        if (null == m_SlotLayout)
            return;

        var datas = new List<RsUILayoutItem.DrawData>();

        // The table is read through a non-generic enumerator, so the list follows dictionary
        // order; the player's own character and blocked players are skipped.
        System.Collections.IDictionaryEnumerator enumerator = RsSquareMgr.Get.ChannelPlayerInfos.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var item = enumerator.Value as ChannelPlayerInfo;
            if (item.bMyChar == false)
            {
                if (CDFriend.Get.IsBlockValrinorFriend(item._PlayerInfo.playerId))
                    continue;

                datas.Add(new RsUILayoutFriendVisitSlot.FriendSlotData(item));
            }
        }

        // Always rebuilt with scroll saving off, so each update starts from the top.
        m_ItemDatas = m_SlotLayout.AutoSettingLayout(false, datas.Count, datas);
    }

    
    public void OnButton_Timeline()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Square_Valrinor(Ref_GameFeed.CHATCHANNEL, CDChannelInfo.Get.ChannelID, false);
    }
}
