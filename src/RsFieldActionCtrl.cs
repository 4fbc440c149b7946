/*
 * Carries out an interaction on a field object when a character handler uses it. DoActionStart
 * chooses by MoveType whether to act at once, place the character on the target tile and act, or
 * walk there by passing itself to handler.Move. DoAction then dispatches on ActionType to
 * attaching (sitting, room-out spots), animation, crafting, UI mode or window changes, leaving the
 * channel, the lucky box or pet taming. The attached character is kept as a weak reference
 * mirrored in the handler's DoAttachTargetCtrl, and depth setters pass the sorting order down to
 * it. Static fields hold the last registered room-out controller of each kind, and Update polls
 * the parent placement's upgrade state every frame.
 */
using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsFieldActionCtrl : MonoBehaviour
{
    /// <summary>
    /// Callback that receives the parent placement's contextData (or null) once a crafting action
    /// has opened its window.
    /// </summary>
    public delegate void DoActionResultFunc( CDFieldObject fieldObject );

    /// <summary>
    /// Selects the branch taken by DoAction; the three RoomOut values also register this controller
    /// in the matching static field during Awake.
    /// </summary>
    public enum eActionType
    {
        TargetToAttach,
        Only_Animation,
        RoomOut_Host,
        RoomOut_Guest,
        RoomOut_Npc,
        Play_Crafting,
        UI_BeginMode,
        UI_EndMode,
        UI_ShowWindow,
        UI_HideWindow,
        GoHome,
        ShowLuckyBox,
        PetTaming,
    }

    /// <summary>
    /// Read only by DoActionStart to decide how the character reaches the target before DoAction
    /// runs.
    /// </summary>
    public enum eMoveType
    {
        None, // No action
        Instant, // Move immediately
        Walk, // Walk to target
    }

    /// <summary>
    /// Found in Awake by searching this object and its parents; cast to RsPlacementObject or
    /// RsFieldObject where those specific APIs are needed.
    /// </summary>
    protected RsFieldDepthChecker mParentOwner;
    public RsFieldDepthChecker ParentOwner { get { return mParentOwner; } }
    [HideInInspector]
    public eActionType ActionType;
    [HideInInspector]
    public eMoveType MoveType = eMoveType.Walk;
    [HideInInspector]
    public Ref_CraftType CraftingType = Ref_CraftType.Max;

    /// <summary>
    /// Stored as a string and compared against eRsUIMode names via ToString, so it must match an
    /// enum name exactly.
    /// </summary>
    [RsEnumStringAttribute( typeof(eRsUIMode), true )]
    [HideInInspector]
    public string UIMode;
    [RsEnumStringAttribute( typeof(eRsWindowType), true )]
    [HideInInspector]
    public string UIWindowType;

    /// <summary>
    /// Used only by the ShowLuckyBox action, which copies it into RsLuckyBoxMgr.ShowLuckyBoxGroup.
    /// </summary>
    [RsDisplay( "ActionType", (int)eActionType.ShowLuckyBox, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcLuckyboxGroup )]
    public int LuckyBoxGroupId = 1;
    /// <summary>
    /// Zero means no item; a nonzero id makes DoCrafting take the item-based path and lets
    /// IsPublicCraftObj look up the item data.
    /// </summary>
    public int CraftObjItemId;
    /// <summary>
    /// Layer and order are recorded by SetSpriteDepth and SetSpriteZPos, and DoAttachAction applies
    /// them to a character sitting here.
    /// </summary>
    protected string mSortingLayerName = "Field";
    public string SortingLayerName { get { return mSortingLayerName; } set { mSortingLayerName = value; } }
    public int SortingOrder {  get;  set; }

    [HideInInspector]
    [RsEnumStringAttribute( typeof( Ref_AnimationLists ), true, 0, null, new int[] { 1010 } )]
    public string animStateName = string.Empty;
    [HideInInspector]
    public bool IsLookRightSide;
    [HideInInspector]
    public bool IsDirLeft_AtRoomOut = true;

    /// <summary>
    /// A weak reference, so this controller does not keep the handler alive; once the target is
    /// collected the getter returns null.
    /// </summary>
    protected System.WeakReference mWeakAttachedHandler;
    /// <summary>
    /// Keeps both sides in sync: setting handler B while A is attached stores a weak reference to
    /// B, points B.DoAttachTargetCtrl at this, then clears A.DoAttachTargetCtrl. Assigning the same
    /// handler does nothing; assigning null clears the reference and the old handler's link.
    /// </summary>
    public RsObjectHandler AttachedHandler
    {
        set
        {
            var oldTarget = AttachedHandler;
            if (value != oldTarget)
            {
                if (value != null)
                {
                    mWeakAttachedHandler = new WeakReference( value );
                    // Replace it because it could not be attached multiple times
                    value.DoAttachTargetCtrl = this;
                }
                else
                {
                    mWeakAttachedHandler = null;
                }

                if (oldTarget != null)
                {
                    oldTarget.DoAttachTargetCtrl = null;
                }
            }
        }
        get
        {
            if (mWeakAttachedHandler != null && mWeakAttachedHandler.Target != null)
            {
                return mWeakAttachedHandler.Target as RsObjectHandler;
            }
            return null;
        }
    }
    /// <summary>
    /// Stored by DoActionStart only when a callback is given, and consumed then cleared by
    /// DoCrafting, so it persists across non-crafting actions.
    /// </summary>
    private RsFieldActionCtrl.DoActionResultFunc m_ResultFunc;

    /// <summary>
    /// Last controller of each room-out kind to run Awake wins; OnDestroy clears the slot.
    /// </summary>
    public static RsFieldActionCtrl msRoomOut_Host;
    public static RsFieldActionCtrl msRoomOut_Guest;
    public static RsFieldActionCtrl msRoomOut_Npc;

	public Ref_SquareObjectIcon SquareObjectIcon;

	RsPlacementObject mParentPlacementObject;

    /// <summary>
    /// ActionType is a serialized field, so the inspector value decides the static registration
    /// here.
    /// </summary>
    protected virtual void Awake()
    {
        mParentOwner = gameObject.GetComponentInParent<RsFieldDepthChecker>();
		// Used only for the chair-facing override in DoAttachAction.
		mParentPlacementObject = mParentOwner.GetComponent<RsPlacementObject>();
        if ( ActionType == eActionType.RoomOut_Host )
        {
            msRoomOut_Host = this;
        }
        else if( ActionType == eActionType.RoomOut_Guest )
        {
            msRoomOut_Guest = this;
        }
        else if( ActionType == eActionType.RoomOut_Npc )
        {
            msRoomOut_Npc = this;
        }
    }

    /// <summary>
    /// Each slot is cleared only if it still refers to this instance, so a newer controller
    /// registered later is not wiped.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (RsFieldActionCtrl.msRoomOut_Host == this)
        {
            RsFieldActionCtrl.msRoomOut_Host = null;
        }
        if (RsFieldActionCtrl.msRoomOut_Guest == this)
        {
            RsFieldActionCtrl.msRoomOut_Guest = null;
        }
        if( RsFieldActionCtrl.msRoomOut_Npc == this )
        {
            RsFieldActionCtrl.msRoomOut_Npc = null;
        }
    }

    // Start moving => Stop moving => Execute action
    public void DoActionStart( RsObjectHandler handler, TileCoord targetCoord, bool isValidTargetCoord, RsFieldActionCtrl.DoActionResultFunc resultFunc = null )
    {
        // A null resultFunc keeps any callback stored by an earlier call.
        if (resultFunc != null)
        {
            m_ResultFunc = resultFunc;
        }
        if (MoveType == eMoveType.None)
        {
            // Execute the action immediately because it does not require a move
            DoAction( handler );
        }
        else if (MoveType == eMoveType.Instant)
        {
            // Instantly move to target location and do action
            if( DoActionByFieldType() )
            {
                handler.Move( targetCoord, null, 0f );
            }
            else if( isValidTargetCoord )
            {
		        // The character is placed directly on the tile, its area recomputed and
		        // OnMoveDirectly notified before the action runs.
		        if( handler.CharObj != null )
		        {
		            handler.CharObj.SetPositionByTileCoord( targetCoord, true );
                    handler.CharObj.CalculateAreaInfo();
                    if (handler.OnMoveDirectly != null)
                    {
                        handler.OnMoveDirectly(targetCoord);
                    }
		        }
                DoAction( handler );
                // Dynamic objects are re-sorted after the action so the teleported character's
                // depth matches its new tile.
                RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsFieldActionCtrl.DoActionStart" );
            }
            else
            {
                DoAction( handler );
            }
        }
        else if (MoveType == eMoveType.Walk)
        {
            // Move to target location and do action
            if (isValidTargetCoord)
            {
                // The handler receives this controller along with the target; an invalid target
                // falls through to acting in place.
                handler.Move( targetCoord, this );
            }
            else
            {
                DoAction( handler );
            }
        }
    }

    // Executed by Action object type
    public void DoAction( RsObjectHandler handler )
    {
        if (handler.CharObj != null)
        {
            // Any walk in progress is stopped before the action takes over the character.
            handler.CharObj.StopMoveCoroutine();
        }
		// During the tutorial a Post_main UI mode does nothing; the inner if is the body of the
		// outer one.
		if(Constants.IsStartTutorial)
		if(UIMode == eRsUIMode.Post_main.ToString()) {
			return;
		}
        switch ( ActionType )
        {
        case eActionType.TargetToAttach:
            // All attach and room-out kinds share DoAttach; only the static registration in Awake
            // tells them apart.
            DoAttach( handler );
            break;
        case eActionType.Only_Animation:
            DoAnimation( handler );
            break;
        case eActionType.RoomOut_Host:
            DoAttach( handler );
            break;
        case eActionType.RoomOut_Guest:
            DoAttach( handler );
            break;
        case eActionType.RoomOut_Npc:
            DoAttach( handler );
            break;
        case eActionType.Play_Crafting:
            DoCrafting( handler );
            break;
        case eActionType.UI_BeginMode:
			// The exchange item is emptied before the exchange machine mode begins.
			if( UIMode == eRsUIMode.ExchangeMachine.ToString() )  {
				CDExchangeItem.Get.SetEmpty();
			}
            // In the square the unique room character is reset to standing before the mode starts.
            if (ObjectManager.instance.CurFieldType == FieldType.Square)
            {
                if (RsObjectHandler.UniqueRoomCharHandler != null)
                {
                    RsObjectHandler.UniqueRoomCharHandler.SettingStartAnimInfo( Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting );
                }
            }

			// In a friend's home Market opens the friend variant, while Inventory and RoomEdit
			// return without starting a mode or animating the handler.
			if(ObjectManager.instance.isFriendHome) {
				if(UIMode == eRsUIMode.Market.ToString()) {
					RsUIMode.Begin(eRsUIMode.Market_Friend, RsUIMode.eOption.useWindowTask);
				} else if(UIMode == eRsUIMode.Inventory.ToString()
					 || UIMode == eRsUIMode.RoomEdit.ToString()) {
					return;
				} else {
					RsUIMode.Begin( UIMode, RsUIMode.eOption.useWindowTask );
				}
			} else {
            	RsUIMode.Begin( UIMode, RsUIMode.eOption.useWindowTask );
			}

            // Handler may be null for UI actions; the animation is then skipped.
            if( handler != null )
            {
                handler.SettingStartAnimInfo(animStateName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
            break;
        case eActionType.UI_EndMode:
            RsUIMode.End( UIMode, RsUIMode.eOption.useWindowTask );
            if( handler != null )
            {
				handler.SettingStartAnimInfo(animStateName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
            break;
        case eActionType.UI_ShowWindow:
            RsUIGlobalWindowMgr.Get.ShowWindow( UIWindowType, true );
            if( handler != null )
            {
                handler.SettingStartAnimInfo(animStateName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
            break;
        case eActionType.UI_HideWindow:
            RsUIGlobalWindowMgr.Get.ShowWindow( UIWindowType, false );
            if( handler != null )
            {
                handler.SettingStartAnimInfo(animStateName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
            break;
        case eActionType.GoHome:
			// Leaves whichever channel RsSquareMgr currently reports as joined.
			RsSquareMgr.Get._ChannelLeave( RsSquareMgr.Get.m_CurChannelID );
            break;
        case eActionType.ShowLuckyBox:
            // The group is set before the mode begins, so the lucky box UI has it when it opens.
            RsLuckyBoxMgr.ShowLuckyBoxGroup = LuckyBoxGroupId;
            RsUIMode.Begin(eRsUIMode.LuckyBox_Main, RsUIMode.eOption.useWindowTask);
            break;
        case eActionType.PetTaming:
            // Plays the search animation, then shows the catch-success window if a temporary pet
            // is held, otherwise the ready window, and finally fires the handler's arrival
            // callback.
            handler.CharObj.SkelAnimControl.SetAniState(Ref_AnimationLists.search_down, RsSkelAnimControl.ePlayType.Normal, true, true, Ref_AnimationLists.Max);
            if (RsGlobalUserMgr.Get.MyData.PetHouse.IsHaveTempPet)
                RsUIMode.WindowPetCatchSuccess.ShowPetCatch();
            else
                RsUIMode.WindowPetReady.ShowPetReady();
            if(handler.m_onActionArrivedTargetCoord != null) {
				handler.m_onActionArrivedTargetCoord();
            }
            break;

        default:
            break;
        }
    }

    void Update()
    {
        // Upgrade completion is polled every frame instead of being driven by an event.
        CheckFinishUpgrade();
    }

    // Upgrade 완료 되었는지 체크
    public void CheckFinishUpgrade()
    {
        // Owners that are not placement objects skip the upgrade check; CheckUpgradeEffect then
        // also does nothing.
        RsPlacementObject parentPlacement = mParentOwner as RsPlacementObject;

        if( parentPlacement != null && parentPlacement.contextData != null )
        {
            if( parentPlacement.contextData.UpgradeState == eFieldObjectState.UpgradeProgress )
            {
                // Only while the state is UpgradeProgress and the context reports completion is
                // the home field object, found by client key, marked UpgradeFinish and the balloon
                // and tooltip updated.
                if ( parentPlacement.contextData.CheckFinishUpgrade() == true )
                {
                    CDFieldObject fieldObj = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByClientKey( parentPlacement.contextData.FieldObject_ClientKey );
                    if( fieldObj != null )
                    {
                        fieldObj.UpgradeState = eFieldObjectState.UpgradeFinish;

                        if (RsUIPanelFieldBalloon.Get != null)
                        {
                            RsUIPanelFieldBalloon.Get.ChangeUpgradeProgressToFinish( fieldObj );
                        }

                        if (RsUIMode.WindowTooltipString.IsShowWindow)
                        {
                            RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
                        }
                    }
                }
            }
        }

        CheckUpgradeEffect(parentPlacement);
    }

    /// <summary>
    /// Keeps the upgrade effect active exactly while the state equals UpgradeProgress, toggling it
    /// only when the active flag differs.
    /// </summary>
    private void CheckUpgradeEffect(RsPlacementObject parentPlacement)
    {
        if (parentPlacement != null && parentPlacement.UpgradeEffectObject != null && parentPlacement.contextData != null)
        {
            bool isActive = parentPlacement.contextData.UpgradeState == eFieldObjectState.UpgradeProgress;
            if (isActive != parentPlacement.UpgradeEffectObject.gameObject.activeSelf)
            {
                RsUtil.SetActive(parentPlacement.UpgradeEffectObject, isActive);
            }
        }
    }

    /// <summary>
    /// True sends the Instant path to handler.Move; false makes it teleport and act. In a friend's
    /// home it is false for Request when the friend flag is set, for Market whenever friend data
    /// exists and for public craft objects. In the square it is false for Request, Market, Shop_NPC
    /// and public craft objects, after resetting the room character to standing. Any other field
    /// type gives false. Example: in the square a Shop_NPC begin-mode gives false, so the character
    /// is placed and the shop opens at once.
    /// </summary>
    public bool DoActionByFieldType()
    {
        // Friend Home Field
        if(ObjectManager.instance.CurFieldType == FieldType.FriendHome)
        {
            switch(ActionType)
            {
            case eActionType.UI_BeginMode:
                {
                    if(UIMode == eRsUIMode.Request.ToString()
                       && RsGlobalUserMgr.Get.FriendData != null && RsGlobalUserMgr.Get.FriendData.IsFriend == true)
                    {
                        return false;
                    }

                    if(UIMode == eRsUIMode.Market.ToString()
                       && RsGlobalUserMgr.Get.FriendData != null)
                    {
                        return false;
                    }

                    break;
                }
            case eActionType.Play_Crafting:
                {
                    if(IsPublicCraftObj() == true)
                    {
                        return false;
                    }

                    break;
                }
            }

            return true;
        }
        // Town Field
        else if(ObjectManager.instance.CurFieldType == FieldType.Square)
        {
            if( RsObjectHandler.UniqueRoomCharHandler != null )
            {
                RsObjectHandler.UniqueRoomCharHandler.SettingStartAnimInfo( Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting );
            }

            switch(ActionType)
            {
            case eActionType.UI_BeginMode:
                {
                    if(UIMode == eRsUIMode.Request.ToString())
                    {
                        return false;
                    }

                    if(UIMode == eRsUIMode.Market.ToString())
                    {
                        return false;
                    }

                    if(UIMode == eRsUIMode.Shop_NPC.ToString())
                    {
                        return false;
                    }

                    break;
                }
            case eActionType.Play_Crafting:
                {
                    if(IsPublicCraftObj() == true)
                    {
                        return false;
                    }

                    break;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// An id of zero returns false without a data lookup; otherwise the item's PublicCraftObj flag
    /// decides.
    /// </summary>
    private bool IsPublicCraftObj()
    {
        if(0 == CraftObjItemId)
        {
            return false;
        }

        var itemData = DBC_ItemData.GetData(CraftObjItemId);
        if(itemData != null && itemData.PublicCraftObj == true)
        {
            return true;
        }

        return false;
    }

    // Play Crafting
    public void DoCrafting( RsObjectHandler handler )
    {
        // Max marks a controller with no crafting type, and the method returns before touching any
        // UI.
        if(CraftingType == Ref_CraftType.Max)
        {
            return;
        }

		// Cleared first so the item-based path leaves no stale tool; only the plain crafting
		// branch sets it again.
		RsUIMode.WindowCraftingMake.CraftingTool = null;

        RsPlacementObject parentPlacement = mParentOwner as RsPlacementObject;
        // Item-based path: faces the character toward the placement's front side, plays the
        // animation, and opens the detail window for CraftObjItemId, passing null context when
        // there is no placement, then fires and clears the callback.
        if(0 != CraftObjItemId)
        {
            if(handler != null && handler.CharObj != null)
            {
                if(parentPlacement != null)
                {
                    handler.CharObj.SkelAnimControl.IsDirLeft = parentPlacement.FrontSide == eRsFrontSide.LEFT ? true : false;
                    handler.CharObj.SkelAnimControl.IsDirFront = true;
                }

                handler.CharObj.SkelAnimControl.SetAniState( animStateName, RsSkelAnimControl.ePlayType.CompleteNext, true, true);
            }

            RsUIMode.WindowCraftingDetail.SetPublicObject(this.gameObject);

            RsUIMode.WindowCraftingDetail.SetCraftingDetail( CraftingType, CraftObjItemId, (parentPlacement != null) ? parentPlacement.contextData : null );

            if(m_ResultFunc != null)
            {
                m_ResultFunc(parentPlacement != null ? parentPlacement.contextData : null);
                m_ResultFunc = null;
            }

            return;
        }

        if(parentPlacement == null)
        {
            return;
        }

        if(parentPlacement.contextData == null)
        {
            return;
        }

        // UpgradeState is tested as bit flags; progress is checked first, so if both bits were set
        // the progress balloon wins.
        if((parentPlacement.contextData.UpgradeState & eFieldObjectState.UpgradeProgress) == eFieldObjectState.UpgradeProgress)
        {
            if(RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon( parentPlacement.contextData );
            }

            if(handler.CharObj != null)
            {
                handler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
                handler.CharObj.SkelAnimControl.SetAniState(Ref_AnimationLists.stand01, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
        }
        else if((parentPlacement.contextData.UpgradeState & eFieldObjectState.UpgradeFinish) == eFieldObjectState.UpgradeFinish)
        {
            // A finished upgrade requests the result for this placement and crafting type instead
            // of opening crafting.
            RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult( parentPlacement, CraftingType );

            if(handler.CharObj != null)
            {
                handler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
                handler.CharObj.SkelAnimControl.SetAniState(Ref_AnimationLists.stand01, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
        }
        else
        {
            if(handler.CharObj != null)
            {
                if(parentPlacement != null)
                {
                    handler.CharObj.SkelAnimControl.IsDirLeft = parentPlacement.FrontSide == eRsFrontSide.LEFT ? true : false;
                    handler.CharObj.SkelAnimControl.IsDirFront = true;
                }

                handler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
                handler.CharObj.SkelAnimControl.SetAniState( animStateName, RsSkelAnimControl.ePlayType.CompleteNext, true, true);
            }

			// Plain crafting records the placement as the tool and opens the detail window for the
			// placement's own Item_ID.
			RsUIMode.WindowCraftingMake.CraftingTool = parentPlacement;
            RsUIMode.WindowCraftingDetail.SetCraftingDetail( CraftingType, ((parentPlacement != null) ? parentPlacement.contextData.Item_ID : 0), (parentPlacement != null) ? parentPlacement.contextData : null );
        }

        // Reached by every placement branch, each of which has already required a placement with
        // contextData.
        if(m_ResultFunc != null)
        {
            m_ResultFunc(parentPlacement.contextData);
            m_ResultFunc = null;
        }
	}

    /// <summary>
    /// Plays the configured animation if there is a handler, then re-sorts dynamic objects without
    /// the default option.
    /// </summary>
    public virtual void DoAnimation(RsObjectHandler handler)
    {
        if( handler != null )
        {
            handler.SettingStartAnimInfo(animStateName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
        RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.DynamicObject, string.Format("RsFieldActionCtrl.DoAction.Only_Animation"), false );
    }

    // Room out chair
	public virtual void DoAttach( RsObjectHandler handler, RsSkelAnimControl.ePlayType playType=RsSkelAnimControl.ePlayType.AutoSetting )
    {
		if( handler.CharObj != null )
		{
	        if( AttachedHandler == null )
	        {
				if( IsAttachImmediate(handler) )
				{
                	DoAttachAction(handler, playType);
				}
	        }
	        else
	        {
	            // block interacted action
	            handler.SettingStartAnimInfo(Constants.DONT_MOVE_ANIMATION, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
	        }
		}
    }

    /// <summary>
    /// Rechecks occupancy because subclasses or callers may reach it without DoAttach. It ties the
    /// handler to this controller, snaps it to this transform, faces it toward the owner's front
    /// side, plays and records the start animation and applies this spot's depth.
    /// </summary>
    public virtual void DoAttachAction(RsObjectHandler handler, RsSkelAnimControl.ePlayType playType=RsSkelAnimControl.ePlayType.AutoSetting)
    {
        if (handler.CharObj != null)
        {
            if (AttachedHandler == null)
            {
                // Set field depth trigger status
                handler.CharObj.FarmingTargetPlacementObject = null;
                handler.DoAttachTargetCtrl = this;
                handler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.FurnitureAction;

                RsFieldObject parentFieldObject = mParentOwner as RsFieldObject;
                if (parentFieldObject != null)
                {
                    handler.CharObj.SkelAnimControl.IsDirLeft = parentFieldObject.FrontSide == eRsFrontSide.LEFT ? true : false;
                    handler.CharObj.SkelAnimControl.IsDirFront = true;
                }

                // set target position and play animation
                handler.transform.position = this.transform.position;
                handler.CharObj.StartAniState = animStateName;
                handler.CharObj.SkelAnimControl.SetAniState(animStateName, playType, true, true);

                // set depth
                int depth = SortingOrder;
                handler.CharObj.SetSpriteDepth(SortingLayerName, ref depth );

                RsFieldDepthChecker.AddToSettingDepthDic( handler.CharObj );

                // Runs after the front-side facing, so for a right-looking chair the placement's
                // flip overrides it.
                if (animStateName == Ref_AnimationLists.sitchairstart01.ToString() && IsLookRightSide == true && mParentPlacementObject != null )
                {
                    handler.CharObj.SkelAnimControl.IsDirFront = true;
                    handler.CharObj.SkelAnimControl.IsDirLeft = mParentPlacementObject.IsFlip;
                }

                DoSummonNPCAction(animStateName, parentFieldObject);

                if( ParentOwner != null )
                {
                    // The owner's own sprites are re-sorted from its starting order so they stay
                    // consistent with the seated character.
                    int parentDepth = ParentOwner.MyStartSortingOrder;
                    ParentOwner.SetSpriteDepth(ParentOwner.MyLastSortingLayerName, ref parentDepth);
                }

				if (handler.OnMoveDirectly != null && parentFieldObject != null)
				{
					// The move callback is only given a coordinate when the owner is a field object.
					TileCoord coord = parentFieldObject.AreaInfo.StartCoord;
					handler.OnMoveDirectly(coord);
				}
            }
            else
            {
                // block interacted action
                handler.SettingStartAnimInfo(Constants.DONT_MOVE_ANIMATION, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
            }
        }
    }

	/// <summary>
	/// Base version always allows attaching; overrides can delay the attach.
	/// </summary>
	public virtual bool IsAttachImmediate( RsObjectHandler handler )
	{
		return true;
	}

    /// <summary>
    /// Records the layer and order, then passes the running depth down: an attached character
    /// consumes it through its own SetSpriteDepth, otherwise it advances by one. Example: depth 10
    /// with nobody attached stores 10 and leaves the caller with 11.
    /// </summary>
    public void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        SortingLayerName = sortinglayerName;
        SortingOrder = depth;

        if (AttachedHandler != null)
        {
            if (AttachedHandler.CharObj != null)
            {
                AttachedHandler.CharObj.SetSpriteDepth(SortingLayerName, ref depth);
            }
            else
            {
                ++depth;
            }
        }
        else
        {
            ++depth;
        }
    }

    /// <summary>
    /// Records layer and order and forwards the z position to an attached character; with none,
    /// zPos is left as given.
    /// </summary>
    public void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
    {
        SortingLayerName = sortinglayerName;
        SortingOrder = depth;

        if (AttachedHandler != null && AttachedHandler.CharObj != null)
        {
            AttachedHandler.CharObj.SetSpriteZPos(sortinglayerName, depth, ref zPos);
        }
    }


    /// <summary>
    /// Only in the player's own home: sitting down on a chair that is not multi-seat, or with no
    /// field-object owner, triggers a random SIT1 summon action, and lying on a bed triggers LIE1.
    /// </summary>
    public void DoSummonNPCAction(string animName, RsFieldObject parentFieldObject)
    {
        if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
            return;

        if (animName.Equals(Ref_AnimationLists.sitchairstart01.ToString()))
        {
            if(parentFieldObject == null || parentFieldObject.isMultiChair == false)
                RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.SIT1);
        }
        else if (animName.Equals(Ref_AnimationLists.liebedstart01.ToString()))
        {
            RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.LIE1);
        }
    }

    /// <summary>
    /// Always returns null without touching hitInfo, so this controller never reports a raycast
    /// hit.
    /// </summary>
    public RsFieldDepthChecker RayCastOver(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo )
    {
        return null;
    }
}
