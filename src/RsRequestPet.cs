/*
 * Sends pet-care and field-cleanup requests to the server and applies each reply to the local user
 * data, the spawned pet and any open windows. Each public coroutine shows a packet wait window, in
 * most cases waits half a second, and then builds the request type that RsNetwork.Kind selects. It
 * yields that request with a matching handler and hides the wait window afterwards. Handlers stop
 * on a non-success result; on success they apply the reply to the shared RsGlobalUserMgr data and
 * refresh windows or the pet. The empty-plate request hands its id list to its handler through the
 * static ResPutAwayEmptyPlateList_UniqueKey, which must be set before the request goes out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;



//===============================================================//
/// <summary>
/// Valrinor, Client 네트워크 프로토콜이 같은 static Request 함수 모음(UI에서 직접 IEnumerator를 호출해도 됨)
/// </summary>
public static partial class RsRequest
{
    //===============================================================//
    /// <summary>
    /// 잔반 정리
    /// </summary>
    public static IEnumerator PutAwayEmptyPlateList( List<long> fieldObjectIds )
    {
        // This wait window uses its own lock id instead of CheckOnce, and opens without the
        // half-second delay the pet requests use; it is closed at the end of the coroutine, after
        // the yielded request returns.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._PutAwayEmptyPlateList, true, false );

        // Only the Valrinor kind sends anything here; the Client kind just yields one frame, so no
        // plates are put away in that mode.
        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            PutAwayEmptyPlateListReq req = new PutAwayEmptyPlateListReq();
            req.fieldObjectIds = fieldObjectIds;
            // The handler receives only the reply, so the requested ids are parked in this shared
            // static before sending; the list reference is stored rather than copied, and each
            // later call replaces it.
            ResPutAwayEmptyPlateList_UniqueKey	= fieldObjectIds;
            yield return RsNetwork.Get.RequestValrinor<PutAwayEmptyPlateListRes>( req, OnResPutAwayEmptyPlateList_Valrinor );
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            yield return null;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._PutAwayEmptyPlateList, false, false );
    }
    /// <summary>
    /// Handles the Valrinor reply by removing each requested object from the local home fields,
    /// queuing a field refresh, and then applying rewards, money and inventory.
    /// </summary>
    static eCommonResponse OnResPutAwayEmptyPlateList_Valrinor( Ref_CmdResult cmdResult, PutAwayEmptyPlateListRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        // Connection failures and timeouts return PassThrough, while other non-success results
        // return NextExecute; in both cases no local data is touched.
        if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR )
            return eCommonResponse.PassThrough;

        else if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;
        
        //--------------------------------------------------

		ModifiedInfo<long, UserFieldObject> objMI = null;
		// If the static was never set, no objects are removed and no field task is queued, but the
		// reward and money updates below still run.
		if( ResPutAwayEmptyPlateList_UniqueKey != null )
		{
			int iCount = ResPutAwayEmptyPlateList_UniqueKey.Count;
			for( int i=0; i<iCount; ++i )
			{
				long nUniqueKey = ResPutAwayEmptyPlateList_UniqueKey[i];
				
				// Each id must resolve to both its field and its field object in the home data; an
				// id missing either one is logged and skipped, and the loop goes on with the next
				// id.
				CDField cliZidPar = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldObjectUniqueKey(nUniqueKey);
				if(cliZidPar != null)
				{
					CDFieldObject cliFoid = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(nUniqueKey);
					if(cliFoid != null)
					{
						// The ModifiedInfo is created lazily on the first match, so it stays null
						// when nothing matched. Example: ids [7, 8] where only 8 is found gives
						// removed = [8].
						if( objMI == null )
						{
							objMI = new ModifiedInfo<long, UserFieldObject>();
							objMI.removed = new List<long>();
						}
						objMI.removed.Add( nUniqueKey );
						// The object leaves the local field immediately; the task queued below
						// receives the same ids through objMI.
						cliZidPar.RemoveFieldObject(cliFoid);
					}
					else
					{
						RsDebug.LogError("RsRequest / OnResPutAwayObjectList_Valrinor - CDFieldObject is null, idx:"+nUniqueKey);
					}
				}
				else
				{
					RsDebug.LogError("RsRequest / OnResPutAwayObjectList_Valrinor - CDField is null, idx:"+nUniqueKey);
				}
			}
		}

		if( objMI != null )
		{
			// The setting task for the current field is queued only when at least one object was
			// removed, and it is given objMI as its modification info.
			RsTask.Get.AddTaskAtNext( new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow, null, null, objMI, false ) );
		}

		

		// Reward playback and the scroll refresh run whether or not any object was removed.
		RsUIMode.WindowFoodEmptyList.PlayRewardAction( res, ResPutAwayEmptyPlate_UniqueKey );
		RsUIMode.WindowFoodEmptyList.UpdateScrollView(0, false, true);

		// Money and stack-item inventory from the reply are applied after the window calls above.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.money );
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo( res.stackItemInventory );
        
		// Returns PassThrough after any successful reply, even when none of the ids was found
		// locally.
		return ZenteDex.Network.eCommonResponse.PassThrough;
	}

    //==================================================================================================//
    //펫 기본 액션(따라오기, 목욕, 활성화)
    //==================================================================================================//
    public static IEnumerator _DoDefaultAction( long petUid, int foodPresetId )
    {
        // CheckOnce holds the wait window while the request runs; the half-second delay below
        // happens with the window already showing.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );

        yield return new WaitForSeconds(0.5f);

        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            DoDefaultActionReq req = new DoDefaultActionReq();
            req.petUid = petUid;
            req.foodPresetId = foodPresetId;
            // Valrinor handlers take an extra Res_ValrinorSubInfo argument, while the Client
            // handler below has no such parameter.
            yield return RsNetwork.Get.RequestValrinor<DoDefaultActionRes>( req, OnResDoDefaultAction_Valrinor );
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            REQ_DO_DEFAULT_ACTION req = new REQ_DO_DEFAULT_ACTION();
            req.petUid = petUid;
            req.foodPresetId = foodPresetId;
            yield return RsNetwork.Get.Request<RES_DO_DEFAULT_ACTION>( req, OnResDoDefaultAction_Client );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, false, false );
    }
    static eCommonResponse OnResDoDefaultAction_Valrinor( Ref_CmdResult cmdResult, DoDefaultActionRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );

        // The care window is notified only after ChangePet has applied the reply.
        RsUIMode.WindowPetCare.OnEndDefaultAction();

        // MyPetAICtrl can be null; in that case only the data and the window are updated.
        if( RsPetManager.MyPetAICtrl != null )
            RsPetManager.MyPetAICtrl.PlayPetAnimation( Ref_AnimationLists.Pet_love01, false );


        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Performs the same steps as the Valrinor handler, for the Client reply type.
    /// </summary>
    static eCommonResponse OnResDoDefaultAction_Client( Ref_CmdResult cmdResult, RES_DO_DEFAULT_ACTION res, EventArgs args )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );

        RsUIMode.WindowPetCare.OnEndDefaultAction();

        if( RsPetManager.MyPetAICtrl != null )
            RsPetManager.MyPetAICtrl.PlayPetAnimation( Ref_AnimationLists.Pet_love01, false );


        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    //==================================================================================================//
    //먹이 주기
    //==================================================================================================//
    public static IEnumerator _GiveFood( long petUid, int foodItemId, int itemCount )
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );

        yield return new WaitForSeconds(0.5f);

        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            GiveFoodReq req = new GiveFoodReq();
            req.petUid = petUid;
            req.foodItemId = foodItemId;
            // Only the Valrinor request carries the client's item count; the Client request sends
            // just the pet and food id.
            req.foodItemCliCnt = itemCount;
            yield return RsNetwork.Get.RequestValrinor<GiveFoodRes>( req, OnResGiveFood_Valrinor );
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            REQ_GIVE_FOOD req = new REQ_GIVE_FOOD();
            req.petUid = petUid;
            req.foodItemId = foodItemId;
            yield return RsNetwork.Get.Request<RES_GIVE_FOOD>( req, OnResGiveFood_Client );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, false, false );
    }
    static eCommonResponse OnResGiveFood_Valrinor( Ref_CmdResult cmdResult, GiveFoodRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        CDPet cliMyPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
        // The level is read before ChangePet and again afterwards from the same object, so a
        // level-up is only detected if ChangePet updates this CDPet in place. With no equipped
        // pet, both reads are 0 and the happy-animation branch runs.
        int nMyPetLv1 = cliMyPet != null ? cliMyPet.PetLv : 0;


        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );


        // The Valrinor inventory update takes only the modified info, while the Client handler
        // also passes the post box and the equipped items.
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo( res.stackItemInventory );
        // LateUpdateInfo is called once, after both the pet and inventory changes are applied.
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


        int nMyPetLv2 = cliMyPet != null ? cliMyPet.PetLv : 0;
        // Example: level 4 before and 5 after takes the level-up branch; 5 before and 5 after
        // plays the happy animation instead.
        if( nMyPetLv1 < nMyPetLv2 )
        {
            if( RsPetManager.MyPetAICtrl != null )
                RsPetManager.MyPetAICtrl.LevelUpAnimation();

            // The max-level message appears only when the pet has reached its level cap but can
            // still evolve.
            if( cliMyPet != null && cliMyPet.IsMaxLv && cliMyPet.IsMaxEvolution == false )
        	    RsString.MsgBox( Ref_MessageBox.Pet_Levelup_Max );


            if(cliMyPet != null)
            {
				DBC_PetData cliPetData = DBC_PetData.GetData(cliMyPet.PetId);
				if (cliPetData != null)
				{
					// The action log records the pet grade, the new level nMyPetLv2 and the pet
					// id, and is skipped when the pet's table data is missing.
					RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.petLevelUp, cliPetData.PetGrade.ToString(), nMyPetLv2.ToString(), cliPetData.PetId.ToString());
				}
            }
		}
        else
        {
            if( RsPetManager.MyPetAICtrl != null )
                RsPetManager.MyPetAICtrl.PlayPetAnimation( Ref_AnimationLists.Pet_happy01, false );
        }


        // The care list is rebuilt from a fresh GetEquipPet call rather than from the cliMyPet
        // captured earlier.
        RsUIMode.WindowPetCare.ShowPetCareList( RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet() );


        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Mirrors the Valrinor feed handler for the Client reply types.
    /// </summary>
    static eCommonResponse OnResGiveFood_Client( Ref_CmdResult cmdResult, RES_GIVE_FOOD res, EventArgs args )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        CDPet cliMyPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
        int nMyPetLv1 = cliMyPet != null ? cliMyPet.PetLv : 0;


        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );


        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo( res.stackItemInventory, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems );
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


        // Same before/after level comparison as the Valrinor handler, which relies on the same
        // in-place update of cliMyPet; this path writes no action log.
        int nMyPetLv2 = cliMyPet != null ? cliMyPet.PetLv : 0;
        if( nMyPetLv1 < nMyPetLv2 )
        {
            if( RsPetManager.MyPetAICtrl != null )
                RsPetManager.MyPetAICtrl.LevelUpAnimation();

            if( cliMyPet != null && cliMyPet.IsMaxLv && cliMyPet.IsMaxEvolution == false )
                RsString.MsgBox( Ref_MessageBox.Pet_Levelup_Max );
        }
        else
        {
            if( RsPetManager.MyPetAICtrl != null )
                RsPetManager.MyPetAICtrl.PlayPetAnimation( Ref_AnimationLists.Pet_happy01, false );
        }


        RsUIMode.WindowPetCare.ShowPetCareList( RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet() );


        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    //==================================================================================================//
    //펫 먹이 쿨타임 패스
    //==================================================================================================//
    public static IEnumerator _PassPetFoodCoolTime( long petUid )
    {
        // As in the other pet requests, the wait window opens before the half-second delay and
        // closes after the request yields back.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );

        yield return new WaitForSeconds(0.5f);

        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            PassPetFoodCoolTimeReq req = new PassPetFoodCoolTimeReq();
            req.petUid = petUid;
            yield return RsNetwork.Get.RequestValrinor<PassPetFoodCoolTimeRes>( req, OnResPassPetFoodCoolTime_Valrinor );
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            REQ_PASS_PET_FOOD_COOL_TIME req = new REQ_PASS_PET_FOOD_COOL_TIME();
            req.petUid = petUid;
            yield return RsNetwork.Get.Request<RES_PASS_PET_FOOD_COOL_TIME>( req, OnResPassPetFoodCoolTime_Client );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, false, false );
    }
    static eCommonResponse OnResPassPetFoodCoolTime_Valrinor( Ref_CmdResult cmdResult, PassPetFoodCoolTimeRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );
        // The Valrinor reply carries money as userMoney, while the Client reply carries it as
        // Profile; both are passed to Profile.SetByDB before LateUpdateInfo.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.userMoney );
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


        RsUIMode.WindowPetCare.ShowPetCareList( RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet() );


        return eCommonResponse.PassThrough;
    }
    static eCommonResponse OnResPassPetFoodCoolTime_Client( Ref_CmdResult cmdResult, RES_PASS_PET_FOOD_COOL_TIME res, EventArgs args )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.Profile );
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


        RsUIMode.WindowPetCare.ShowPetCareList( RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet() );


        return eCommonResponse.PassThrough;
    }

    //==================================================================================================//
    //펫 진화
    //==================================================================================================//
    public static IEnumerator _EvolvePet( long petUid, int nextEvId )
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );

        yield return new WaitForSeconds(0.5f);

        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            EvolvePetReq req = new EvolvePetReq();
            req.petUid = petUid;
            req.nextEvId = nextEvId;
            yield return RsNetwork.Get.RequestValrinor<EvolvePetRes>( req, OnResEvolvePet_Valrinor );
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            REQ_EVOLVE_PET req = new REQ_EVOLVE_PET();
            req.petUid = petUid;
            req.nextEvId = nextEvId;
            yield return RsNetwork.Get.Request<RES_EVOLVE_PET>( req, OnResEvolvePet_Client );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, false, false );
    }
    static eCommonResponse OnResEvolvePet_Valrinor( Ref_CmdResult cmdResult, EvolvePetRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsUIMode.Begin( eRsUIMode.Pet_Evolution_Result, RsUIMode.eOption.useWindowTask );


        // The result window is opened and filled before ChangePet, so SetInfo receives the pet id
        // and evolution step stored locally before this reply is applied. A null
        // changedUserPetInfo skips SetInfo, and ChangePet below is then called with null.
        if( res.changedUserPetInfo != null  )
        {
            // The Valrinor reply names the field petUid, while the Client reply uses PetUid.
            CDPet pet = RsGlobalUserMgr.Get.MyData.PetHouse.GetPet( res.changedUserPetInfo.petUid );
            if( pet != null )
            {
                RsUIMode.WindowPetEvolutionResult.SetInfo( pet.PetId, pet.PetEvolutionStep ); 
            }
        }


        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo( res.stackItemInventory );
        
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.userMoney );
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        
        // The pet is despawned and spawned again only after the pet, inventory and money data are
        // in place.
        RsPetManager.Get.DespawnMyPet();
        RsPetManager.Get.SpawnMyPet();
        
        // Reflash is called last, after the respawn.
        ZenteDex.GameContext.CDPetData.Get.Reflash();
        
        return eCommonResponse.PassThrough;
    }
    static eCommonResponse OnResEvolvePet_Client( Ref_CmdResult cmdResult, RES_EVOLVE_PET res, EventArgs args )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsUIMode.Begin( eRsUIMode.Pet_Evolution_Result, RsUIMode.eOption.useWindowTask );

        if( res.changedUserPetInfo != null  )
        {
            CDPet pet = RsGlobalUserMgr.Get.MyData.PetHouse.GetPet( res.changedUserPetInfo.PetUid );
            if( pet != null )
            {
                RsUIMode.WindowPetEvolutionResult.SetInfo( pet.PetId, pet.PetEvolutionStep ); 
            }
        }


        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo( res.stackItemInventory, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems );

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.Profile );
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        RsPetManager.Get.DespawnMyPet();
        RsPetManager.Get.SpawnMyPet();

        ZenteDex.GameContext.CDPetData.Get.Reflash();

        return eCommonResponse.PassThrough;
    }

    //==================================================================================================//
    //펫 이름 바꾸기
    //==================================================================================================//
    public static IEnumerator _ChangePetName( long petUid, bool isFree, string petName )
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );

        yield return new WaitForSeconds(0.5f);

        // isFree and petName are sent unchanged in both request kinds; the name is not checked
        // here, and rejected names come back through the reply's errorCode.
        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            ChangePetNameReq req = new ChangePetNameReq();
            req.petUid = petUid;
            req.isFree = isFree;
            req.petName = petName;
            yield return RsNetwork.Get.RequestValrinor<ChangePetNameRes>( req, OnResChangePetName_Valrinor );
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            REQ_CHANGE_PET_NAME req = new REQ_CHANGE_PET_NAME();
            req.petUid = petUid;
            req.isFree = isFree;
            req.petName = petName;
            yield return RsNetwork.Get.Request<RES_CHANGE_PET_NAME>( req, OnResChangePetName_Client );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, false, false );
    }
    static eCommonResponse OnResChangePetName_Valrinor( Ref_CmdResult cmdResult, ChangePetNameRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        if( res.errorCode == 100012 )
        {
            // errorCode 100012 and 100011 map to the equal-name and contained-word message boxes,
            // each shown with res.bannedWord; neither case changes any local data.
            RsString.MsgBox( Ref_MessageBox.Make_Account_Failed_Nick_Equal, null, res.bannedWord );
            return eCommonResponse.PassThrough;
        }        
        else if( res.errorCode == 100011 )
        {
            RsString.MsgBox( Ref_MessageBox.Make_Account_Failed_Nick_Included, null, res.bannedWord );
            return eCommonResponse.PassThrough;
        }  
        else if( res.errorCode == 0 )
        {

            // Only errorCode 0 applies the reply; any other code not matched above falls through
            // to PassThrough with nothing changed or shown.
            RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );

            RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.userMoney );
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


            // The popup info, catch success and pet house windows are each checked on their own,
            // so several can update from one reply; all three are skipped when changedUserPetInfo
            // is null.
            if( res.changedUserPetInfo != null )
            {
                if( RsUIMode.WindowPetPopupInfo.IsShowWindow )
                {
                    RsUIMode.WindowPetPopupInfo.OnEndRenamePet( res.changedUserPetInfo.petName );
                }

				if (RsUIMode.WindowPetCatchSuccess.IsShowWindow)
				{
					// These windows receive the pet looked up again from PetHouse after ChangePet,
					// not the raw reply object.
					RsUIMode.WindowPetCatchSuccess.UpdatePetInfo(RsGlobalUserMgr.Get.MyData.PetHouse.GetPet(res.changedUserPetInfo.petUid));
				}

				if( RsUIMode.WindowPetHouse.IsShowWindow )
				{
					RsUIMode.WindowPetHouse.UpdatePetInfo( RsGlobalUserMgr.Get.MyData.PetHouse.GetPet(res.changedUserPetInfo.petUid) );
				}
            }


            // The room name edit window is closed on any successful rename, even when
            // changedUserPetInfo is null.
            if( RsUIMode.WindowRoomNameEdit.IsShowWindow )
            {
                RsUIWindow.CloseWindow( RsUIMode.WindowRoomNameEdit );
            }
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Mirrors the Valrinor rename handler with the Client field names PetName, PetUid and Profile.
    /// </summary>
    static eCommonResponse OnResChangePetName_Client( Ref_CmdResult cmdResult, RES_CHANGE_PET_NAME res, EventArgs args )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        if( res.errorCode == 100012 )
        {
            RsString.MsgBox( Ref_MessageBox.Make_Account_Failed_Nick_Equal, null, res.bannedWord );
            return eCommonResponse.PassThrough;
        }        
        else if( res.errorCode == 100011 )
        {
            RsString.MsgBox( Ref_MessageBox.Make_Account_Failed_Nick_Included, null, res.bannedWord );
            return eCommonResponse.PassThrough;
        }  
        else if( res.errorCode == 0 )
        {

            RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet( res.changedUserPetInfo );

            RsGlobalUserMgr.Get.MyData.Profile.SetByDB( res.Profile );
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


            if( res.changedUserPetInfo != null )
            {
                if( RsUIMode.WindowPetPopupInfo.IsShowWindow )
                {
                    RsUIMode.WindowPetPopupInfo.OnEndRenamePet( res.changedUserPetInfo.PetName );
                }

				if (RsUIMode.WindowPetCatchSuccess.IsShowWindow)
				{
					RsUIMode.WindowPetCatchSuccess.UpdatePetInfo(RsGlobalUserMgr.Get.MyData.PetHouse.GetPet(res.changedUserPetInfo.PetUid));
				}

				if( RsUIMode.WindowPetHouse.IsShowWindow )
				{
					RsUIMode.WindowPetHouse.UpdatePetInfo( RsGlobalUserMgr.Get.MyData.PetHouse.GetPet(res.changedUserPetInfo.PetUid) );
				}
            }


            if( RsUIMode.WindowRoomNameEdit.IsShowWindow )
            {
                RsUIWindow.CloseWindow( RsUIMode.WindowRoomNameEdit );
            }
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    //==================================================================================================//
    //펫 장착
    //==================================================================================================//
    public static IEnumerator _EquipPet( long petUid, bool isEquip )
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );

        yield return new WaitForSeconds(0.5f);

        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            EquipPetReq req		= new EquipPetReq();
            req.petUid			= petUid;
            req.isEquip		= isEquip;
            yield return RsNetwork.Get.RequestValrinor<EquipPetRes>( req, OnResEquipPet_Valrinor );

            // In Valrinor mode an unequip despawns the pet after the reply, even though the handler
            // already respawns it.
            if( isEquip == false )
                RsPetManager.Get.DespawnMyPet();
        }
        else if( RsNetwork.Kind == eRsNetworkKind.Client )
        {
            // The Client branch does no extra despawn after the reply; only its handler's respawn
            // applies.
            REQ_EQUIP_PET req		= new REQ_EQUIP_PET();
            req.petUid			= petUid;
            req.isEquip			= isEquip;
            yield return RsNetwork.Get.Request<RES_EQUIP_PET>( req, OnResEquipPet_Client );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, false, false );
    }
    /// <summary>
    /// Applies the changed pet map from the reply and then refreshes the windows, the spawned pet,
    /// the field balloon, the square state and the UI mode, in that order.
    /// </summary>
    static eCommonResponse OnResEquipPet_Valrinor( Ref_CmdResult cmdResult, EquipPetRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult != Ref_CmdResult.SUCCESS )
            return eCommonResponse.NextExecute;

        //--------------------------------------------------

        RsGlobalUserMgr.Get.MyData.PetHouse.ChangePetByList( res.changedUserPetInfoMap );

        // Only one of the two windows is refreshed; the pet house window takes precedence when
        // both are shown.
        if( RsUIMode.WindowPetHouse.IsShowWindow )
        {
            RsUIMode.WindowPetHouse.UpdateInfo();
        }
        else if( RsUIMode.WindowPetCatchSuccess.IsShowWindow )
        {
            RsUIMode.WindowPetCatchSuccess.UpdateScrollView();
        }

        // Equip and unequip both despawn and then respawn; which pet appears, if any, depends on
        // the PetHouse data just updated.
        RsPetManager.Get.DespawnMyPet();
        RsPetManager.Get.SpawnMyPet();

        ZenteDex.GameContext.CDPetData.Get.Reflash();

        // The balloon panel may not exist; when it does, the PETBUFFGETITEM balloon is removed
        // after every successful equip change.
        if( RsUIPanelFieldBalloon.Get != null )
		    RsUIPanelFieldBalloon.Get.RemoveBalloon( Ref_BalloonIconType.PETBUFFGETITEM );


		// In the Square field, the equipped pet is reported to the square manager with its id and
		// evolution step and true, or with 0, 0 and false when no pet is equipped after the
		// change.
		if( ObjectManager.instance.CurFieldType == FieldType.Square)
		{
			CDPet myPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
			if( myPet != null )
				RsSquareMgr.Get._PetChange_ModifyPlayer2Req( myPet.PetId, myPet.PetEvolutionStep, true );
			else
				RsSquareMgr.Get._PetChange_ModifyPlayer2Req( 0/*petid*/, 0/*정수*/, false );
		}
          

        // The pet care mode is ended only if it is the current mode, after all data and spawn
        // updates have run.
        if (RsUIMode.Current == eRsUIMode.Pet_Care)
        {
            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);
        }

        return eCommonResponse.PassThrough;
    }
}
