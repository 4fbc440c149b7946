/*
 * Drives a character object on the tile field. It forwards enable, spawn, despawn and destroy
 * events to its skeleton animation controller, and works out which depth layer the character
 * belongs to from the tile it stands on. The depth checker calls GetRoomLayerKind, SetSpriteDepth
 * or SetSpriteZPos and the visible-color methods to order and tint the skeleton parts.
 * CalculateAreaInfo must run before the layer query, since the tile status it stores decides how
 * stairs and walls are handled. Touch release fires the NPC and player click delegates, and in
 * edit mode Update keeps the facing in step with the start flags.
 */
using UnityEngine;
using ZenteDex;
using System;

[ExecuteInEditMode]
public class RsObjectChar : RsFieldDepthTrigger
{
	public enum eCreateType
	{
		Instantiate = 0,
		UsePool,
	}

	[RsEnumStringAttribute(typeof(ZenteDex.GameData.Ref_AnimationLists), true, 0, null,
		new int[] {
			(int)ZenteDex.GameData.Ref_AnimationLists.stand01,
		})]
	public string StartAniState = ZenteDex.GameData.Ref_AnimationLists.stand01.ToString();

	public string StartAttachedSkin = string.Empty;
	/// <summary>
	/// Set false before Start to skip playing StartAniState.
	/// </summary>
	protected bool m_AllowStartAniState = true;
	public bool StartDirIsLeft = true;
	public bool StartDirIsFront = true;

	protected eRsTileStatus CurrentTileStatus;

	/// <summary>
	/// Two tints multiplied together in SetSpriteVisibleColor.
	/// </summary>
	private UnityEngine.Color FieldVisibleColor = UnityEngine.RsColor.white;
	private UnityEngine.Color InGameVisibleColor = UnityEngine.RsColor.white;

	[System.NonSerialized]
	public RsFieldAreaInfo AreaInfo = new RsFieldAreaInfo();
	public float MoveSpeed = 5f;

    public delegate void _OnClickNPC();
    public _OnClickNPC OnClickNPC;

    public delegate void _OnClickPlayer();
    public _OnClickPlayer OnClickPlayer;

	/// <summary>
	/// The stair this character registered with while on a stair tile; cleared when it steps off,
	/// despawns or is destroyed.
	/// </summary>
	private RsFieldStair StepOnStair;

	/// <summary>
	/// Layer kind last returned, reused while the character is on a wall tile.
	/// </summary>
	protected RsFieldDepthChecker.eLayerKind LastLayerKind = RsFieldDepthChecker.eLayerKind.Furniture_Floor;

	private RsPlacementObject mFarmingTargetPlacementObject;

	public override void OnInitSkelAnimControl()
	{
		if(SkelAnimControl != null)
		{
			SkelAnimControl.IsDirLeft = StartDirIsLeft;
			SkelAnimControl.IsDirFront = StartDirIsFront;

			SkelAnimControl.SetMaterialNull_Is_DrawSkip(true);
		}
	}

	public override float CurrentSpeed
	{
		get
		{
			return MoveSpeed;
		}
	}

	public bool AllowStartAniState
	{
		get { return m_AllowStartAniState; }
		set { m_AllowStartAniState = value; }
	}

	public RsPlacementObject FarmingTargetPlacementObject
	{
		get
		{
			return mFarmingTargetPlacementObject;
		}

		set
		{
			if(mFarmingTargetPlacementObject != value)
			{
				if(mFarmingTargetPlacementObject != null)
				{
					// The field is cleared before calling RemoveFarmingActionChar, so a re-entrant
					// set to null finds nothing to remove.
					RsPlacementObject temp = mFarmingTargetPlacementObject;
					mFarmingTargetPlacementObject = null;
					temp.RemoveFarmingActionChar(this);
				}

				mFarmingTargetPlacementObject = value;
				if(value != null)
					value.AddFarmingActionChar(this);
			}
		}
	}

	public eRsCharKind Char_Kind { get; protected set; }
	public int Char_ID { get; protected set; }

	public eCreateType CreateType
	{
		get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();
		SkelAnimControl.OnAwake();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if(SkelAnimControl != null)
		{
			SkelAnimControl.OnEnable();
		}

		if(SpawnType == eRsSpawnType.Field)
		{
			CurrentRoomLayerKind = GetRoomLayerKind();
			// A changed layer kind asks the depth checker to recalculate layer kinds too, not only
			// dynamic objects.
			if(LastApplyRoomLayerKind != CurrentRoomLayerKind)
			{
				RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind | RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsObjectChar.Enabled", false);
			}
			else
			{
				RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsObjectChar.Enabled", false);
			}
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if(SkelAnimControl != null)
		{
			SkelAnimControl.OnDisable();
		}
	}

	public override void OnSpawned()
	{
		base.OnSpawned();

		if(SkelAnimControl != null)
		{
			SkelAnimControl.OnSpawned();
		}
	}

	public override void OnDespawned()
	{
		base.OnDespawned();

		// Animation coroutines and this object's coroutines stop first, then the stair link and
		// stay triggers are released before the controller despawns; clearing the farming target
		// last also removes this character from that object.
		if(SkelAnimControl != null)
		{
			SkelAnimControl.StopAnimationCoroutine();
		}

		StopAllCoroutines();

		if(StepOnStair != null)
		{
			StepOnStair.UnRegisterObjectChar(this);
			StepOnStair = null;
		}
		
		ClearStayTriggerByDespawn();

		if(SkelAnimControl != null)
		{
			SkelAnimControl.OnDespawned();
		}	
		OwnerHandler = null;

		FarmingTargetPlacementObject = null;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(StepOnStair != null)
		{
			StepOnStair.UnRegisterObjectChar(this);
			StepOnStair = null;
		}

		if(SkelAnimControl != null)
		{
			SkelAnimControl.OnDestroy();
		}
		OwnerHandler = null;
	}

	public void InitObject(ZenteDex.GameContext.ICharLook look)
	{
		Char_Kind = look.GetCharKind();
		Char_ID = look.GetCharID();

		if(SkelAnimControl != null)
		{
			SkelAnimControl.SetLook(look);
		}
	}

	public void InitObjectColor(ZenteDex.GameContext.ICharLook look)
	{
		if(SkelAnimControl != null)
		{	
			SkelAnimControl.SetLookColor(look);
		}
	}

	public void Start()
	{
		if(AllowStartAniState)
		{	
			SkelAnimControl.SetAttachedSkinAtAniState(StartAniState, StartAttachedSkin);
			SkelAnimControl.SetAniState(StartAniState, RsSkelAnimControl.ePlayType.AutoSetting,true, true);
		}
	}

	public void Update()
	{
		CurrentRoomLayerKind = GetRoomLayerKind();

		if(SkelAnimControl != null)
		{
			if(!Application.isPlaying)
			{
				// Only outside play mode, so inspector edits of the start facing show at once.
				if(SkelAnimControl.IsDirLeft != StartDirIsLeft)
				{
					SkelAnimControl.IsDirLeft = StartDirIsLeft;
				}
				if(SkelAnimControl.IsDirFront != StartDirIsFront)
				{
					SkelAnimControl.IsDirFront = StartDirIsFront;
				}
			}
			SkelAnimControl.UpdateEffectTransform();
		}
	}

	public void InitByLoadingScene(eRsSceneType sceneType)
	{
		// Replaces the start state with walk01 and plays it right away.
		StartAniState = RsEnum.Ref_AnimationLists_GetName(ZenteDex.GameData.Ref_AnimationLists.walk01);
		StartAttachedSkin = string.Empty;

		SkelAnimControl.SetAttachedSkinAtAniState(ZenteDex.GameData.Ref_AnimationLists.walk01, null);
		SkelAnimControl.SetAniState(ZenteDex.GameData.Ref_AnimationLists.walk01, RsSkelAnimControl.ePlayType.AutoSetting,true, true);
	}

	//RsFieldDepthTrigger
	public override bool IsUseDepthChecker()
	{
		// Depth sorting applies only to characters spawned on the field.
		if(SpawnType == eRsSpawnType.Field)
		{
			return true;
		}

		return false;
	}

	//RsFieldDepthTrigger
	public override TileCoord GetFirstTileCoordinate()
	{
		return MyCoord;
	}

	//RsFieldDepthTrigger
	public override TileCoord GetLeftTileCoordinate()
	{
		return AreaInfo.Mid0;
	}

	//RsFieldDepthTrigger
	public override TileCoord GetRightTileCoordinate()
	{
		return AreaInfo.Mid1;
	}

	//RsFieldDepthTrigger
	public override TileCoord GetLastTileCoordinate()
	{
		return AreaInfo.EndCoord;
	}

	//override
	public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
	{
		// On a stair tile the character is kept out of room layer sorting; while not yet linked,
		// it registers with each stair whose expanded area edge contains its tile.
		if((CurrentTileStatus & eRsTileStatus.Stair) == eRsTileStatus.Stair)
		{
			if(StepOnStair == null && MyTileMgr != null)
			{
				var listStairArea = MyTileMgr.GetAreaList(false, eRsFieldAreaKind.Stair);
				for(int i=0; i<listStairArea.Count; ++i)
				{
					RsFieldArea stairArea = listStairArea[i];
					if(stairArea.Info.CheckInExpandEdge(MyCoord, false))
					{
						RsFieldStair stair = stairArea.gameObject.FindInParents<RsFieldStair>();
						if(stair != null)
						{
							StepOnStair = stair;
							StepOnStair.RegisterObjectChar(this);
						}
					}
				}
			}
			LastLayerKind = RsFieldDepthChecker.eLayerKind.NoSettingChar;
			return RsFieldDepthChecker.eLayerKind.NoSettingChar;
		}
		else
		{
			// On a left or right wall tile the previous layer kind is reused and any stair link is
			// kept.
			if((CurrentTileStatus & (eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight)) != 0)
			{
				return LastLayerKind;
			}

			if(StepOnStair != null)
			{
				StepOnStair.UnRegisterObjectChar(this);
				StepOnStair = null;
			}
		}

		// Off stairs and walls, only standing or moving characters sort with floor furniture.
		if(CurrentStatus == eStatus.Stand || CurrentStatus == eStatus.Move)
		{
			{
				LastLayerKind = RsFieldDepthChecker.eLayerKind.Furniture_Floor;
				return RsFieldDepthChecker.eLayerKind.Furniture_Floor;
			}
		}
		LastLayerKind = RsFieldDepthChecker.eLayerKind.NoSettingChar;
		return RsFieldDepthChecker.eLayerKind.NoSettingChar;
	}

	//RsFieldDepthTrigger
	public override void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		// The start order is recorded before the base call can change depth.
		MyStartSortingOrder = depth;

		MyLastSortingLayerName = sortinglayerName;
		base.SetSpriteDepth(sortinglayerName, ref depth);

		// With d as depth after the base call: the controller gets d as start order, the owner and
		// both skeleton halves get d+1, the origin order is d+2 when a skeleton half exists and
		// d+1 otherwise, and the caller resumes one past the origin plus the field gap. With d =
		// 10 and a front skeleton that gives 10, 11 and 12, and depth returns 13 plus the gap.
		int startSortingOrder = depth++;

		if(OwnerHandler != null)
		{
			OwnerHandler.SettingSortingOrderOnlyValue(sortinglayerName, depth);
		}

		bool hasSkelSortingOrder = false;

		if(SkelFront != null)
		{
			SkelFront.SetSpriteDepth(sortinglayerName, depth);
			hasSkelSortingOrder = true;
		}
		if(SkelBack != null)
		{
			SkelBack.SetSpriteDepth(sortinglayerName, depth);
			hasSkelSortingOrder = true;
		}

		if(hasSkelSortingOrder)
		{
			depth = depth + 1;
		}

		int originDepth = depth++;

		SkelAnimControl.SetSpriteDepth(sortinglayerName, startSortingOrder, originDepth);

		MyLastSortingOrder = depth;
		depth = depth + Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP;
	}

	//RsFieldDepthTrigger
	public override void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
	{
		// Unlike SetSpriteDepth, every part shares one sorting order and the caller's depth is not
		// advanced.
		MyStartSortingOrder = depth;

		MyLastSortingLayerName = sortinglayerName;
		base.SetSpriteZPos(sortinglayerName, depth, ref zPos);

		if(OwnerHandler != null)
		{
			OwnerHandler.SettingSortingOrderOnlyValue(sortinglayerName, depth);
		}

		if(SkelFront != null && SkelFront.MyRenderer != null)
		{
			SkelFront.MyRenderer.sortingLayerName = sortinglayerName;
			SkelFront.MyRenderer.sortingOrder = depth;
		}
		if(SkelBack != null && SkelBack.MyRenderer != null)
		{
			SkelBack.MyRenderer.sortingLayerName = sortinglayerName;
			SkelBack.MyRenderer.sortingOrder = depth;
		}

		SkelAnimControl.SetSpriteZPos(sortinglayerName, depth, ref zPos);

		MyLastSortingOrder = depth;
	}

	//RsFieldDepthTrigger
	public override Color GetSpriteVisibleColor(eVisibleColor kind)
	{
		if(kind == eVisibleColor.Field)
			return FieldVisibleColor;
		else if(kind == eVisibleColor.InGame)
			return InGameVisibleColor;

		return Color.white;
	}

	//RsFieldDepthTrigger
	public override void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
	{
		if(kind == eVisibleColor.Field)
			FieldVisibleColor = newVisibleColor;
		else if(kind == eVisibleColor.InGame)
			InGameVisibleColor = newVisibleColor;

		// Both tints multiply, so a white field tint with an in-game tint of (0.5, 0.5, 0.5, 1)
		// gives (0.5, 0.5, 0.5, 1). Other kinds change neither tint but still reapply it.
		Color visibleColor = FieldVisibleColor * InGameVisibleColor;
		SkelAnimControl.SetTintColor(visibleColor);
	}

	public override void CalculateAreaInfo()
	{
		base.CalculateAreaInfo();

		// Reset first so a missing tile manager or tile leaves no stale stair or wall flags.
		CurrentTileStatus = 0;
		if(RsFieldTileMgr.Get != null)
		{
			RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.GetTileInfo(MyCoord);
			if(tileInfo != null)
			{
				CurrentTileStatus = tileInfo.Status | tileInfo.StatusByArea;
			}
		}

		// The character covers a single floor tile at its own coordinate.
		AreaInfo.Init(eRsFieldAreaKind.Floor, MyCoord, MyCoord);
	}

	public override bool IsDynamicObject()
	{
		return true;
	}

	public override RsFieldAreaInfo GetMyAreaInfo()
	{
		return AreaInfo;
	}

	public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
	{
		// A player with no click handler is skipped by ray casts, so touches pass it by.
		if(Char_Kind == eRsCharKind.Player && OnClickPlayer == null)	//Insp:FarmingSystem 플레이어는 터치필요없음
			return false;

		return base.RayCast(kind, ray, ref hitInfo);
	}

	//RsRayCastTouchObject
	public override bool OnDownObject()
	{
		return true;
	}

	//RsRayCastTouchObject
	public override bool OnReleaseObject(bool isCancel)
	{
        // Both delegates run when both are set, and the release always counts as handled.
        if (OnClickNPC != null)
        {
            OnClickNPC();
        }

        if (OnClickPlayer != null)
        {
            OnClickPlayer();
        }
		return true;
	}
}
