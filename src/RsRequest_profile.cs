/*
 * Sends profile-related requests (pet release, avatar presets, the avatar in use, equipped items,
 * shop sale groups, lucky boxes) and applies their replies to local user data and open windows.
 * Each public coroutine raises a packet-wait lock, builds the request type that matches
 * RsNetwork.Kind, yields on the network call with the matching handler, then lowers the lock. Most
 * flows have one handler per back end, Valrinor or Client, with the same steps written twice. The
 * pet and avatar handlers return NextExecute on a non-SUCCESS result without touching state, and
 * otherwise update MyData and CDAvatarPreset, refresh the windows that are showing, and return
 * PassThrough. The unequip flow passes state from coroutine to handler through IsCurAvatarChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;


public static partial class RsRequest
{
	/// <summary>
	/// Handles a release-pet reply. The removed uid is matched first against the pending TempPet
	/// and then against the pets in the house, and the pet found is cleared or deleted.
	/// </summary>
	private static eCommonResponse OnResSendToStarPetCenter(Ref_CmdResult cmdResult, ReleasePetRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // A null pet house skips the data update, but the window refresh and the notice below
        // still run.
        CDPetHouse cdPetHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
        if (cdPetHouse != null)
        {
            // A TempPet match clears only TempPet and skips the house lookup, so GetPet is reached
            // only for uids that are not the pending pet.
            if (cdPetHouse.TempPet != null && cdPetHouse.TempPet.PetUid == res.removedPetUid)
            {
                cdPetHouse.TempPet = null;
            }
            else
            {
                CDPet cdPet = cdPetHouse.GetPet(res.removedPetUid);
                if (cdPet != null)
                {
                    // Despawning and balloon cleanup apply only when the released pet was
                    // equipped; an unequipped pet is just deleted.
                    if (cdPet.IsEquip)
                    {
                        RsPetManager.Get.DespawnMyPet();

                        // The buff balloon is removed only when this pet's exploration was
                        // complete and the balloon panel exists.
                        if (cdPet.isCompleteExplore)
                        {
                            if (RsUIPanelFieldBalloon.Get != null)
                                RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.PETBUFFGETITEM);
                        }
                        
                        //광장이면 패킷 송신
                        if(ObjectManager.instance.CurFieldType == FieldType.Square)
                            RsSquareMgr.Get._PetChange_ModifyPlayer2Req(0, 0, false);
                    }

                    // Deletion comes after the equipped checks, which read IsEquip and
                    // isCompleteExplore from the same CDPet.
                    cdPetHouse.DelPet(cdPet.PetUid);
                }
            }
        }

        // At most one window is refreshed: the pet house if it is showing, otherwise the
        // catch-success window if that is showing.
        if (RsUIMode.WindowPetHouse != null && RsUIMode.WindowPetHouse.IsShowWindow)
        {
            RsUIMode.WindowPetHouse.UpdateInfo();
        }
        else if (RsUIMode.WindowPetCatchSuccess != null && RsUIMode.WindowPetCatchSuccess.IsShowWindow)
        {
            RsUIMode.WindowPetCatchSuccess.UpdateScrollView();
        }

        // The notice is shown after any successful reply, even when no matching pet was found
        // locally.
        RsString.Notice(RsString.Get(Ref_MessageBox.Pet_Mail_Noti));

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Client counterpart of the release handler. It despawns an equipped pet but, unlike the
	/// Valrinor version, does no balloon removal and sends no square packet.
	/// </summary>
	private static eCommonResponse OnResSendToStarPetCenter_Client(Ref_CmdResult cmdResult, RES_RELEASE_PET res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		CDPetHouse cdPetHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
		if (cdPetHouse != null)
		{
			if (cdPetHouse.TempPet != null && cdPetHouse.TempPet.PetUid == res.removedPetUid)
			{
				cdPetHouse.TempPet = null;
			}
			else
			{
				CDPet cdPet = cdPetHouse.GetPet(res.removedPetUid);
				if (cdPet != null)
				{
					if (cdPet.IsEquip)
					{
						RsPetManager.Get.DespawnMyPet();
					}

					cdPetHouse.DelPet(cdPet.PetUid);
				}
			}
		}

		if (RsUIMode.WindowPetHouse != null && RsUIMode.WindowPetHouse.IsShowWindow)
		{
			RsUIMode.WindowPetHouse.UpdateInfo();
		}
		else if (RsUIMode.WindowPetCatchSuccess != null && RsUIMode.WindowPetCatchSuccess.IsShowWindow)
		{
			RsUIMode.WindowPetCatchSuccess.UpdateScrollView();
		}

		RsString.Notice(RsString.Get(Ref_MessageBox.Pet_Mail_Noti));

        return eCommonResponse.PassThrough;
    }

	#region 아바타 네임 체인지
	/// <summary>
	/// Renames an avatar preset. The wait window stays up through the 0.5 second pause and the
	/// request. If Kind is neither back end, no request is sent, but the lock is still lowered.
	/// </summary>
	public static IEnumerator _AvatarNameChange(int avatarId, string avatarName)
	{
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.5f);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			AvatarNameChangeReq req = new AvatarNameChangeReq();
			req.avatarId = avatarId;
			req.avatarName = avatarName;
			yield return RsNetwork.Get.RequestValrinor<AvatarNameChangeRes>(req, OnResAvatarNameChange_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_AVATAR_NAME_CHANGE req = new REQ_AVATAR_NAME_CHANGE();
			req.avatarId = avatarId;
			req.avatarName = avatarName;
			yield return RsNetwork.Get.Request<RES_AVATAR_NAME_CHANGE>(req, OnResAvatarNameChange_Client);
		}

        // Reached once the yielded request coroutine completes.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResAvatarNameChange_Valrinor(Ref_CmdResult cmdResult, AvatarNameChangeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // A successful reply with a null avatar leaves all local state as it was.
        if (res.userAvatar != null)
        {
            // The preset entry is replaced and the preset window refreshed whether it is showing
            // or not. The live avatar is overwritten only when the renamed preset is the one in
            // use.
            CDAvatarPreset.Get.SetAvatar(res.userAvatar);
            RsUIMode.WindowAvatarPreset.ReflashInfo();

            if (res.userAvatar.isUse)
            {
                RsGlobalUserMgr.Get.MyData.Avatar.SetByDB(res.userAvatar);
            }
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Same steps as the Valrinor handler; the Client avatar type exposes the in-use flag as IsUse.
    /// </summary>
    private static eCommonResponse OnResAvatarNameChange_Client(Ref_CmdResult cmdResult, RES_AVATAR_NAME_CHANGE res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		if (res.userAvatar != null)
		{
			CDAvatarPreset.Get.SetAvatar(res.userAvatar);
			RsUIMode.WindowAvatarPreset.ReflashInfo();

			if (res.userAvatar.IsUse)
			{
				RsGlobalUserMgr.Get.MyData.Avatar.SetByDB(res.userAvatar);
			}
		}

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region 장비 프리셋 받아오기
	/// <summary>
	/// Fetches the whole preset list, with a 0.2 second pause instead of the 0.5 seconds the other
	/// avatar requests use.
	/// </summary>
	public static IEnumerator _GetAvatarList()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.2f);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetAvatarListReq req = new GetAvatarListReq();
            yield return RsNetwork.Get.RequestValrinor<GetAvatarListRes>(req, OnResGetAvatarList_Valrinor);
        }
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_GET_AVATAR_LIST req = new REQ_GET_AVATAR_LIST();
			yield return RsNetwork.Get.Request<RES_GET_AVATAR_LIST>(req, OnResGetAvatarList_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    private static eCommonResponse OnResGetAvatarList_Valrinor(Ref_CmdResult cmdResult, GetAvatarListRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The server list replaces the local preset list, and the preset window is updated only if
        // it is showing.
        CDAvatarPreset.Get.SetList(res.userAvatarList);
        if (RsUIMode.WindowAvatarPreset.IsShowWindow)
        {
            RsUIMode.WindowAvatarPreset.UpdateInfo();
        }

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Client twin of the list handler, with identical steps.
	/// </summary>
	private static eCommonResponse OnResGetAvatarList_Client(Ref_CmdResult cmdResult, RES_GET_AVATAR_LIST res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		CDAvatarPreset.Get.SetList(res.userAvatarList);
		if (RsUIMode.WindowAvatarPreset.IsShowWindow)
		{
			RsUIMode.WindowAvatarPreset.UpdateInfo();
		}

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region 장비 슬롯 확장
	/// <summary>
	/// Buys an extra preset slot. The request carries a back-end-specific copy of cdAvatar, made by
	/// Clone_Valrinor or Clone_Client.
	/// </summary>
	public static IEnumerator _AvatarSlotExpand(CDAvatar cdAvatar)
	{
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.5f);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			AvatarSlotExpandReq req = new AvatarSlotExpandReq();
			req.userAvatar = cdAvatar.Clone_Valrinor();
            yield return RsNetwork.Get.RequestValrinor<AvatarSlotExpandRes>(req, OnResAvatarSlotExpand_Valrinor);
        }
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_AVATAR_SLOT_EXPAND req = new REQ_AVATAR_SLOT_EXPAND();
			req.userAvatar = cdAvatar.Clone_Client();
			yield return RsNetwork.Get.Request<RES_AVATAR_SLOT_EXPAND>(req, OnResAvatarSlotExpand_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

    /// <summary>
    /// The new money values go to both MyData.Profile and the edit-mode profile so the two copies
    /// agree. LateUpdateInfo runs only after both are set.
    /// </summary>
    private static eCommonResponse OnResAvatarSlotExpand_Valrinor(Ref_CmdResult cmdResult, AvatarSlotExpandRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.userMoney);
		CDEditMode.Get.EditProfile.SetByDB (res.userMoney);
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        // The new slot's avatar joins the presets only after the money update.
        CDAvatarPreset.Get.AddAvatar(res.userAvatar);

        // In MyHome the dress room is rolled back in place. Elsewhere the scene type is reset to
        // DRESS_ROOM before the Room_Dress mode is ended.
        if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
        {
            RsUIMode.WindowDressRoom.RollBackDressRoom();
        }
        else
        {
            RsUIMode.WindowDressRoom.SetSceneType(RsUIWindowDressRoom.DressRoomSceneType.DRESS_ROOM);
            RsUIMode.End(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);   //프리셋 슬롯 변경을 위해서 기존 드레스 룸, 프리셋 다 닫아준다.
        }

        // The name-edit window is closed and the preset window shown again so that it opens with
        // the new slot.
        RsUIWindow.CloseWindow(RsUIMode.WindowRoomNameEdit);
        RsUIWindow.ShowWindow(RsUIMode.WindowAvatarPreset);

        //인벤토리 슬롯에서 넘어왔으면 인벤토리 슬롯으로 결과창 다시 띄워줌.
        RsUIMode.WindowInventoryExpandResult.OpenAvatarStorage();

        // The success box is raised last, after every window change.
        RsString.MsgBox(Ref_MessageBox.AvatarInventory_Expand_Success);

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Client version of the slot handler. Money arrives as res.Profile instead of res.userMoney;
	/// the steps and their order are otherwise the same.
	/// </summary>
	private static eCommonResponse OnResAvatarSlotExpand_Client(Ref_CmdResult cmdResult, RES_AVATAR_SLOT_EXPAND res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
		CDEditMode.Get.EditProfile.SetByDB(res.Profile);
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		CDAvatarPreset.Get.AddAvatar(res.userAvatar);

		if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
		{
			RsUIMode.WindowDressRoom.RollBackDressRoom();
		}
		else
		{
			RsUIMode.WindowDressRoom.SetSceneType(RsUIWindowDressRoom.DressRoomSceneType.DRESS_ROOM);
			RsUIMode.End(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);   //프리셋 슬롯 변경을 위해서 기존 드레스 룸, 프리셋 다 닫아준다.
		}

		RsUIWindow.CloseWindow(RsUIMode.WindowRoomNameEdit);
		RsUIWindow.ShowWindow(RsUIMode.WindowAvatarPreset);

		//인벤토리 슬롯에서 넘어왔으면 인벤토리 슬롯으로 결과창 다시 띄워줌.
		RsUIMode.WindowInventoryExpandResult.OpenAvatarStorage();

		RsString.MsgBox(Ref_MessageBox.AvatarInventory_Expand_Success);

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region 사용 중인 아바타 변경
	/// <summary>
	/// Switches the avatar in use to avatarId.
	/// </summary>
	public static IEnumerator _CharChange(int avatarId)
	{
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.5f);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			CharChangeReq req = new CharChangeReq();
			req.avatarId = avatarId;
            yield return RsNetwork.Get.RequestValrinor<CharChangeRes>(req, OnResCharChange_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_CHAR_CHANGE req = new REQ_CHAR_CHANGE();
			req.avatarId = avatarId;
			yield return RsNetwork.Get.Request<RES_CHAR_CHANGE>(req, OnResCharChange_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

    private static eCommonResponse OnResCharChange_Valrinor(Ref_CmdResult cmdResult, CharChangeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The whole update is skipped when the reply has no modified-avatar info or there is no
        // local user.
        if (res.modifiedUserAvatarInfo != null)
        {
            CDUser cdUser = RsGlobalUserMgr.Get.MyData;
            if (cdUser != null)
            {
                // Captured before any update so the dress room can tell whether the character
                // changed. For example, an old id of 3 and a new id of 5 passes true to
                // UpdatePreviewChar, while the same id passes false.
                int oldCharId = cdUser.Avatar.CharacterId;

                // updated is a dictionary and only its values are used. A value that is not a
                // UserAvatar is skipped. Each remaining avatar is stored in the presets, and one
                // flagged isUse also becomes the live avatar.
                System.Collections.IDictionaryEnumerator enu = res.modifiedUserAvatarInfo.updated.GetEnumerator();
                while (enu.MoveNext())
                {
                    UserAvatar userAvatar = enu.Value as UserAvatar;
                    if (userAvatar != null)
                    {
                        CDAvatarPreset.Get.SetAvatar(userAvatar);

                        if (userAvatar.isUse)
                        {
                            cdUser.Avatar.SetByDB(userAvatar);
                        }
                    }
                }

                // 적용중 아바타 업데이트
                var randomList = new List<CDInventoryUniqItem>();
                // Collects the inventory unique items whose AvatarId matches the live avatar. For
                // example, with AvatarId 7 only items tagged 7 are kept. A null or empty inventory
                // list gives an empty list, which is still passed on.
                if (cdUser.Inventory.UniqueItemList != null && cdUser.Inventory.UniqueItemList.Count > 0)
                {
                    for (int i = 0; i < cdUser.Inventory.UniqueItemList.Count; i++)
                    {
                        if (cdUser.Inventory.UniqueItemList[i].AvatarId == cdUser.Avatar.AvatarId)
                        {
                            randomList.Add(cdUser.Inventory.UniqueItemList[i]);
                        }
                    }
                }

                // The character is rebuilt from the live avatar and its matched items. This must
                // follow the loop, which is what sets cdUser.Avatar.
                cdUser.Char.SetByDB(cdUser.Avatar, randomList);

                // 콜리전
                RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);

                if (RsUIMode.WindowAvatarPreset.IsShowWindow)
                {
                    RsUIMode.WindowAvatarPreset.ReflashInfo();
                }

                if (RsUIMode.WindowDressRoom.IsShowWindow)
                {
                    // True only when the switch changed the character id.
                    RsUIMode.WindowDressRoom.UpdatePreviewChar(oldCharId != cdUser.Avatar.CharacterId);
                }

                // In the square, a dress-change packet is sent after the local character has been
                // rebuilt.
                if (ObjectManager.instance.CurFieldType == FieldType.Square)
                    RsSquareMgr.Get.DressChange_ModifyPlayer2Req();

                // The confirmation box is shown only when the user exists and the reply carried
                // avatar info.
                RsString.MsgBox(Ref_MessageBox.AvatarInventory_Preset_Change);
            }
        }

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Client version of the avatar switch. After the avatar loop it follows the Valrinor handler
	/// step for step.
	/// </summary>
	private static eCommonResponse OnResCharChange_Client(Ref_CmdResult cmdResult, RES_CHAR_CHANGE res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		if (res.modifiedUserAvatarInfo != null)
		{
			CDUser cdUser = RsGlobalUserMgr.Get.MyData;
			if (cdUser != null)
			{
				int oldCharId = cdUser.Avatar.CharacterId;

			    // The Client reply is a plain sequence of avatars rather than a dictionary, so
			    // each element is used directly, without a type or null check.
			    foreach (var userAvatar in res.modifiedUserAvatarInfo)
			    {
					CDAvatarPreset.Get.SetAvatar(userAvatar);

					if (userAvatar.IsUse)
					{
						cdUser.Avatar.SetByDB(userAvatar);
					}
				}


				// 적용중 아바타 업데이트
				var randomList = new List<CDInventoryUniqItem>();
				if (cdUser.Inventory.UniqueItemList != null && cdUser.Inventory.UniqueItemList.Count > 0)
				{
					for (int i = 0; i < cdUser.Inventory.UniqueItemList.Count; i++)
					{
						if (cdUser.Inventory.UniqueItemList[i].AvatarId == cdUser.Avatar.AvatarId)
						{
							randomList.Add(cdUser.Inventory.UniqueItemList[i]);
						}
					}
				}

				cdUser.Char.SetByDB(cdUser.Avatar, randomList);

				// 콜리전
				RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);

				if (RsUIMode.WindowAvatarPreset.IsShowWindow)
				{
					RsUIMode.WindowAvatarPreset.ReflashInfo();
				}

				if (RsUIMode.WindowDressRoom.IsShowWindow)
				{
					RsUIMode.WindowDressRoom.UpdatePreviewChar(oldCharId != cdUser.Avatar.CharacterId);
				}

                if (ObjectManager.instance.CurFieldType == FieldType.Square)
                    RsSquareMgr.Get.DressChange_ModifyPlayer2Req();

                RsString.MsgBox(Ref_MessageBox.AvatarInventory_Preset_Change);
			}
		}

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region 해당 아바타에 장착된 모든 아이템 해제
	/// <summary>
	/// Removes every item equipped to avatarId. The handler reads IsCurAvatarChanged to decide
	/// whether the shown character must be rebuilt.
	/// </summary>
	public static IEnumerator _UnequipAllAvatarEquipedItem(int avatarId)
	{
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.5f);

        // Set before the request yields because the handler reads it. For example, a live AvatarId
        // of 4 with avatarId 4 gives true, and avatarId 6 gives false.
        IsCurAvatarChanged = (RsGlobalUserMgr.Get.MyData.Avatar.AvatarId == avatarId);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			UnequipAllAvatarEquipedItemReq req = new UnequipAllAvatarEquipedItemReq();
			req.avatarId = avatarId;
            yield return RsNetwork.Get.RequestValrinor<UnequipAllAvatarEquipedItemRes>(req, OnResUnequipAllAvatarEquipedItem_Valrinor);
        }
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM req = new REQ_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM();
			req.avatarId = avatarId;
			yield return RsNetwork.Get.Request<RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM>(req, OnResUnequipAllAvatarEquipedItem_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

    private static eCommonResponse OnResUnequipAllAvatarEquipedItem_Valrinor(Ref_CmdResult cmdResult, UnequipAllAvatarEquipedItemRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        CDUser cdUser = RsGlobalUserMgr.Get.MyData;
        if (cdUser != null)
        {
            // Each updated dress-room item is found in the inventory by using its id as the unique
            // key and is overwritten from the server data. Ids missing locally are ignored.
            System.Collections.IDictionaryEnumerator enu = res.modifiedUserDressroomItemInfo.updated.GetEnumerator();
            while (enu.MoveNext())
            {
                UserDressroomItem modifiedItem = enu.Value as UserDressroomItem;
                if (modifiedItem != null)
                {
                    CDInventoryUniqItem inventoryUniqItem = cdUser.Inventory.GetUniqItemByUniqueKey(modifiedItem.id);
                    if (inventoryUniqItem != null)
                    {
                        inventoryUniqItem.SetByDB(modifiedItem);
                    }
                }
            }

            // Collected again after the item updates, so items whose AvatarId no longer matches
            // the live avatar drop out before the character is rebuilt.
            var randomList = new List<CDInventoryUniqItem>();
            if (cdUser.Inventory.UniqueItemList != null && cdUser.Inventory.UniqueItemList.Count > 0)
            {
                for (int i = 0; i < cdUser.Inventory.UniqueItemList.Count; i++)
                {
                    if (cdUser.Inventory.UniqueItemList[i].AvatarId == cdUser.Avatar.AvatarId)
                    {
                        randomList.Add(cdUser.Inventory.UniqueItemList[i]);
                    }
                }
            }
            cdUser.Char.SetByDB(cdUser.Avatar, randomList);

            // The flag is cleared here so a later reply cannot reuse it. The object rebuild and
            // the square packet run only when the cleared avatar was the live one.
            if (IsCurAvatarChanged)
            {
                IsCurAvatarChanged = false;
                RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);

                if (ObjectManager.instance.CurFieldType == FieldType.Square)
                    RsSquareMgr.Get.DressChange_ModifyPlayer2Req();
            }
        }

        // The windows refresh even when there is no local user.
        if (RsUIMode.WindowAvatarPreset.IsShowWindow)
        {
            RsUIMode.WindowAvatarPreset.ReflashInfo();
        }

        if (RsUIMode.WindowDressRoom.IsShowWindow)
        {
            // Passes false because this reply leaves cdUser.Avatar, and so its character id, as it
            // was.
            RsUIMode.WindowDressRoom.UpdatePreviewChar(false);
        }

        RsString.MsgBox(Ref_MessageBox.AvatarInventory_Undress_Success);

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// The Client reply lists only the changed unique keys. Each matching local item gets AvatarId
	/// 0 instead of full server data; for example, keys [11, 12] with only 11 present locally
	/// resets item 11 alone.
	/// </summary>
	private static eCommonResponse OnResUnequipAllAvatarEquipedItem_Client(Ref_CmdResult cmdResult, RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		CDUser cdUser = RsGlobalUserMgr.Get.MyData;
		if (cdUser != null)
		{
			for (int i = 0; i < res.changedItemUniqueKeys.Count; i++)
			{
				CDInventoryUniqItem inventoryUniqItem = cdUser.Inventory.GetUniqItemByUniqueKey(res.changedItemUniqueKeys[i]);
				if (inventoryUniqItem != null)
				{
					inventoryUniqItem.AvatarId = 0;
				}
			}

			var randomList = new List<CDInventoryUniqItem>();
			if (cdUser.Inventory.UniqueItemList != null && cdUser.Inventory.UniqueItemList.Count > 0)
			{
				for (int i = 0; i < cdUser.Inventory.UniqueItemList.Count; i++)
				{
					if (cdUser.Inventory.UniqueItemList[i].AvatarId == cdUser.Avatar.AvatarId)
					{
						randomList.Add(cdUser.Inventory.UniqueItemList[i]);
					}
				}
			}
			// Rebuilds the character from the same live-avatar match as the other handlers.
			cdUser.Char.SetByDB(cdUser.Avatar, randomList);

			// Unlike the Valrinor handler, this one does not send the square dress-change packet when
			// the current avatar is cleared.
			if (IsCurAvatarChanged)
			{
				IsCurAvatarChanged = false;
				RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
			}
		}

		if (RsUIMode.WindowAvatarPreset.IsShowWindow)
		{
			RsUIMode.WindowAvatarPreset.ReflashInfo();
		}

		if (RsUIMode.WindowDressRoom.IsShowWindow)
		{
			RsUIMode.WindowDressRoom.UpdatePreviewChar(false);
		}

		RsString.MsgBox(Ref_MessageBox.AvatarInventory_Undress_Success);

		return eCommonResponse.PassThrough;
	}
	#endregion


	#region 잭팟빌리지 (2017. 01. 31)

	#region 잭팟빌리지 - 상점 판매 그룹
	/// <summary>
	/// Only the Valrinor back end supports sale groups; on the other back end this just toggles its
	/// own lock.
	/// </summary>
	public static IEnumerator _Cash_GetSaleGroup()
    {
        // Uses its own _GetSaleGroup lock instead of CheckOnce, and no pause comes before the
        // request.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSaleGroup, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetSaleGroupReq req = new GetSaleGroupReq();
            yield return RsNetwork.Get.RequestValrinor<GetSaleGroupRes>(req, OnRes_Cash_GetSaleGroup_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSaleGroup, false);
    }

    private static eCommonResponse OnRes_Cash_GetSaleGroup_Valrinor(Ref_CmdResult cmdResult, GetSaleGroupRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // A failed result stores nothing but still returns PassThrough, the same value as on
        // success, unlike the avatar handlers.
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            // 상점 패킷에 판매 그룹 정보를 넘겨준다
            RsBillingMgr.Get.SetSaleGroup(res.cashGoodsSaleGroup, res.presentShopSaleGroup);
        }

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 잭팟빌리지 - 럭키박스

    /// <summary>
    /// Like the sale group request, this runs only on the Valrinor back end.
    /// </summary>
    public static IEnumerator _LuckyBox_GetLuckyBox()
    {
        // Uses its own _GetLuckyBox lock and, as with the sale group request, no pause.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetLuckyBox, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetLuckyBoxReq req = new GetLuckyBoxReq();
            yield return RsNetwork.Get.RequestValrinor<GetLuckyBoxRes>(req, OnRes_LuckyBox_GetLuckyBox);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetLuckyBox, false);
    }

    private static eCommonResponse OnRes_LuckyBox_GetLuckyBox(Ref_CmdResult cmdResult, GetLuckyBoxRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // The lucky box definitions and the user's lucky box states reach RsLuckyBoxMgr together
        // in one call. A failure leaves both unchanged and still returns PassThrough.
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            RsLuckyBoxMgr.Get.SetByValrinor(res.luckyBoxes, res.userLuckyBoxInfos);
        }

        return eCommonResponse.PassThrough;
    }

    #endregion

    #endregion

}
