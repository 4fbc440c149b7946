/*
 * Draws one blocked player's level, nickname and profile image, and on click asks whether to
 * unblock that player. The spawn method reads FriendSlotData from owner.mDrawData, while the click
 * and response methods read it from OwnerDrawData. Res_RemoveBlock is the message box callback,
 * and it turns the answer into a friend edit request.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

/// <summary>
/// One blocked-player entry. The data holds either a game friend info or a Valrinor info, and the
/// game one is checked first.
/// </summary>
public class RsUILayoutBlockFriendSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Each one-argument constructor fills one source and leaves the other null; with the
    /// parameterless constructor both stay null, so spawn draws nothing and the response method
    /// returns without a request.
    /// </summary>
    public class FriendSlotData : RsUILayoutItem.DrawData
    {
        public RsFriendInfo friendInfo;
        public ZenteDex.GameContext.ValrinorFriendInfo valrinorFriendInfo;

        public FriendSlotData() { }
        public FriendSlotData(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }
        public FriendSlotData(ZenteDex.GameContext.ValrinorFriendInfo valrinorFriendInfo)
        {
            this.valrinorFriendInfo = valrinorFriendInfo;
        }
    }

    public UILabel m_FriendNickNameLabel;
    public UILabel m_FriendLevelLabel;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;
    
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            FriendSlotData itemData = owner.mDrawData as FriendSlotData;
            // The game friend info takes precedence when both sources are set; the Valrinor branch
            // needs briefProfile to be present.
            if (itemData != null && itemData.friendInfo != null)
            {
                RsUtil.SetLabelText(m_FriendLevelLabel, itemData.friendInfo.Level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, itemData.friendInfo.NickName);
                RsUtil.SetProfileImage(itemData.friendInfo, m_UrlLoader, m_DefaultProfileSprite, null, true);
            }
            else if (itemData != null && itemData.valrinorFriendInfo != null && itemData.valrinorFriendInfo.briefProfile != null)
            {
                RsUtil.SetLabelText(m_FriendLevelLabel, itemData.valrinorFriendInfo.briefProfile.level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, itemData.valrinorFriendInfo.briefProfile.nickname);
                RsUtil.SetProfileImage(itemData.valrinorFriendInfo.briefProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true, null, true);
            }
        }

        // Runs whether or not any data was drawn.
        this.EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// Opens the unblock question with the player's nickname as the message argument and
    /// Res_RemoveBlock as the callback that handles the answer.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (this.OwnerDrawData != null)
        {
            FriendSlotData itemData = this.OwnerDrawData as FriendSlotData;
            if (itemData != null && itemData.friendInfo != null)
            {
                RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Ask, Res_RemoveBlock, itemData.friendInfo.NickName);    //차단해제
            }
            else if (itemData != null && itemData.valrinorFriendInfo != null)
            {
                // briefProfile is not null-checked here, unlike the other Valrinor branches.
                RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Ask, Res_RemoveBlock, itemData.valrinorFriendInfo.briefProfile.nickname);    //차단해제
            }
        }
    }

    /// <summary>
    /// Reads the player id and nickname again from the draw data when the user answers, using the
    /// same precedence as spawn.
    /// </summary>
    private void Res_RemoveBlock(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        string playerId = string.Empty;
        string nickName = string.Empty;
        if (this.OwnerDrawData != null)
        {
            FriendSlotData friendSlotData = this.OwnerDrawData as FriendSlotData;
            if (friendSlotData != null && friendSlotData.friendInfo != null)
            {
                playerId = friendSlotData.friendInfo.UserId;
                nickName = friendSlotData.friendInfo.NickName;
            }
            else if(friendSlotData != null && friendSlotData.valrinorFriendInfo != null && friendSlotData.valrinorFriendInfo.briefProfile != null)
            {
                playerId = friendSlotData.valrinorFriendInfo.briefProfile.playerId;
                nickName = friendSlotData.valrinorFriendInfo.briefProfile.nickname;
            }
        }
        // Without a player id no request can be built, so the answer is ignored.
        if (string.IsNullOrEmpty(playerId)) return;

        switch (result)
        {
            // OkYes sends RemoveBlock and No sends Block_AddFollow; any other result sends
            // nothing.
            case Type_MessageBoxResult.OkYes:
                {
                    // 2017.01.17 while remove 문제 수정 위해 3번째 인자 nullptr 제거.
                    RsTask.Get.Request(RsRequest._Edit_Friend(playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock, nickName), false);
                } break;
            case Type_MessageBoxResult.No:
                {
                    // 2017.01.17 while remove 문제 수정 위해 3번째 인자 nullptr 제거.
                    RsTask.Get.Request(RsRequest._Edit_Friend(playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.Block_AddFollow, nickName), false);
                } break;
        }
    }
}
