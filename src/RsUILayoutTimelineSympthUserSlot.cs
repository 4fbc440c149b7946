/*
 * Draws one player row with nickname, level and photo, and opens that player's profile on click.
 * SlotData copies the BriefPlayer's fields when built, so later changes to that player object
 * don't reach the row.
 */
using UnityEngine;
using ZenteDex.Network;

public class RsUILayoutTimelineSympthUserSlot : RsUILayoutDrawItem
{
	public UILabel 				nickname;
	public UILabel				level;
	public RsUIUrlImageLoader	photo;
	public class SlotData : RsUILayoutItem.DrawData
	{
		public string nickname;
		public string profileUrl;
		public int level;
		public string playerId;

		public SlotData()
		{
		}

		public SlotData(BriefPlayer player, int nlevel)
		{
			playerId = player.playerId;
			nickname = player.nickname;
			profileUrl = player.profileUrl;
			level = player.level;
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if(owner.mDrawData != null)
		{
			SlotData param = owner.mDrawData as SlotData;
			if (param != null)
			{
				nickname.text = param.nickname;
				level.text = param.level.ToString();
				RsUtil.SetProfileImage(param.profileUrl, photo, null, true, true);
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public void OnDrawItemClick()
	{
		if(OwnerDrawData != null)
		{
			SlotData NewData = OwnerDrawData as SlotData;
			if (NewData != null)
			{
				// Comparing with the local user's ID picks the own profile window instead of a
				// profile request for another player.
				if(NewData.playerId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(NewData.playerId, NewData.nickname));
				}
			}
		}
	}
}
