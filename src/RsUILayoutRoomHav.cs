/*
 * Draws one owned room in a room list and routes its buttons to visit, swap, upgrade and rename
 * actions. UpdateSlotInfo stores the room info and sets the level, name, decoration bonus, new tag
 * and upgrade or max marker. It also picks the plain icon or the location icon according to the
 * list's location view. The click handlers act on the stored room info and do nothing while it is
 * null.
 */
using UnityEngine;


using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutRoomHav : RsUILayoutDrawItem
{
		public class ItemSlotData : RsUILayoutItem.DrawData
		{
				public CDRoomInfo m_roominfo;

				public ItemSlotData(CDRoomInfo data)
				{
						this.m_roominfo = data;
				}
		}

		public GameObject NewTagRoot;
		public GameObject UpgradeRoot;
		public GameObject UpgradeMaxRoot;

		public GameObject RoomIconRoot;
		public GameObject RoomIconLocationRoot;
		public UISprite m_RoomIcon;
		public UISprite m_RoomLocationIcon;
		public UISprite m_RoomLocationBg;
		public UILabel m_NameLabel;
		public UILabel m_DecoLabel;
		public UILabel m_LevelLabel;
		public RsUITweenTransform m_tweener;

		public Type_AtlasType RoomAllIconAtlas = Type_AtlasType.ROOM;
		public string RoomAllIconName = "icon_room_all";
		
		/// <summary>
		/// The room shown by this slot. UpdateSlotInfo sets it, and the click handlers and
		/// RefreshSlotInfo read it.
		/// </summary>
		CDRoomInfo m_roominfo = null;
		
		public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
		{
				base.OnSpawnedDrawItem(owner);

				if (owner.mDrawData != null)
				{
						ItemSlotData slot = owner.mDrawData as ItemSlotData;
						if (slot != null)
						{
								this.UpdateSlotInfo(slot.m_roominfo);
						}
				}
				this.EventExecuteUpdateInfo();
				
				return eRsLayoutSpawnResult.None;
		}
		
		public void RefreshSlotInfo()
		{
				this.UpdateSlotInfo(this.m_roominfo);
		}
		public void UpdateSlotInfo(CDRoomInfo data)
		{
				bool		bNewTag = true;
				// The value is stored before the null test, so null clears the slot's room but
				// leaves the old labels. The update event still fires.
				this.m_roominfo = data;				
				if (this.m_roominfo != null)
				{
						// A room below its field's maximum level shows the upgrade marker. Any
						// other room shows the max marker.
						bool bUpgradable = (this.m_roominfo.m_Level < this.m_roominfo.FieldData.MaxLv);
						RsUtil.SetActive(this.UpgradeRoot, (1 == (bUpgradable ? 1 : 0)));
						RsUtil.SetActive(this.UpgradeMaxRoot, (0 == (bUpgradable ? 1 : 0)));

						// bNewTag is always true, so the tag is shown exactly when the room list
						// reports a new tag for this room's key.
						RsUtil.SetActive(this.NewTagRoot, (bNewTag == RsUIWindowRoomList.HasNewTag(this.m_roominfo.Field_UniqueKey)));

						RsUtil.SetLabelText(this.m_NameLabel, this.m_roominfo.RoomName);
						RsUtil.SetLabelText(this.m_DecoLabel, string.Format("+{0}", this.m_roominfo.m_LimitedDeco.ToString("n0")));
						RsUtil.SetLabelText(this.m_LevelLabel, string.Format("{0}", this.m_roominfo.m_Level));
						
						// Unlike the buy slot, these roots are toggled through the tween-aware
						// helper.
						RsUtil.SetActiveWithTweenPlayer(this.RoomIconRoot, (RsUIWindowRoomList.ON_LocationView == false));
						RsUtil.SetActiveWithTweenPlayer(this.RoomIconLocationRoot, (RsUIWindowRoomList.ON_LocationView == true));
						// The location icon uses the field icon name with "_a" appended, over the
						// shared all-rooms background.
						RsUIAtlasManager.Get.SetSpriteInfo(m_RoomLocationIcon, this.m_roominfo.FieldData.FieldAtlasType, this.m_roominfo.FieldData.FieldIcon + "_a");
						RsUIAtlasManager.Get.SetSpriteInfo(m_RoomLocationBg, RoomAllIconAtlas, RoomAllIconName);
						RsUIAtlasManager.Get.SetSpriteInfo(m_RoomIcon, this.m_roominfo.FieldData.FieldAtlasType, this.m_roominfo.FieldData.FieldIcon);
				}
				this.EventExecuteUpdateInfo();
		}
		
		public void OnClick_Visit()
		{
				if (this.m_roominfo != null)
				{
						RsTask.Get.Request(RsRequest._Room_Visit(this.m_roominfo.Field_UniqueKey));
				}
		}
		
		public void OnClick_Swap()
		{
				if (this.m_roominfo != null)
				{
						RsUIMode.WindowRoomSwap.ShowRoomSwap(this.m_roominfo);
				}
		}
		
		/// <summary>
		/// Handles the item on click upgrade.
		/// </summary>	
		public void OnClick_Upgrade()
		{
				if (this.m_roominfo == null)
				{
						return;
				}
				
				// Same level test as the markers, so a room at or above max level opens no upgrade
				// window.
				if (this.m_roominfo.FieldData.MaxLv <= this.m_roominfo.m_Level)
				{
						return;
				}

				RsUIMode.WindowRoomUpgrade.ShowWindow(this.m_roominfo);
		}
		
		public void OnClick_SetRoomName()
		{
				if (this.m_roominfo == null)
				{
						return;
				}
				
				// The rename popup is looked up by window type, and nothing happens if it is not
				// found.
				RsUIWindowRoomNameEdit nameEdit = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomNameEdit>(eRsWindowType.SubRoom_Popup_Room_Name_Edit);
				if (null != nameEdit)
				{
						nameEdit.ShowSetRoomName(this.m_roominfo.Field_UniqueKey, this.m_roominfo.RoomName);
				}
		}
		
		/// <summary>
		/// Restarts the tween from its start. StopTweener resets it the same way but leaves it
		/// disabled.
		/// </summary>
		public void ResetTweenerToBeginning()
		{
				if (null != this.m_tweener)
				{
						this.m_tweener.ResetToBeginning();
						this.m_tweener.enabled = true;
				}
		}
		
		public void StopTweener()
		{
				if (null != this.m_tweener)
				{
						this.m_tweener.ResetToBeginning();
						this.m_tweener.enabled = false;
				}
		}
}
