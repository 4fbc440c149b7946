/*
 * Places a field character on tile coordinates and walks it along pathfinder routes, keeping its
 * status, tile coordinate, sorting depth and skeleton facing in step as it moves. Position reads
 * and writes go through the weakly held owner handler's transform when one is alive, and fall back
 * to this object's own transform. The walk runs as a coroutine flagged by IsMoveCoroutine. The
 * stop and restart methods clear that flag and stop every coroutine on this behaviour, so any
 * other coroutine started here stops too. Status changes are reported to the owner handler, and
 * the skeleton controller is built lazily on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ZenteDex;




public class RsFieldDepthTrigger : RsFieldDepthChecker, ISkelAnimOwner
{
	public enum eStatus{
		None,
		Stand,
		Move,
		FurnitureAction,
		FarmingAction,
		RoomOut,
	}
	
	// 현재 상태 
	private eStatus mCurrentStatus = eStatus.None;
	public eStatus CurrentStatus{
		get {
			return mCurrentStatus;
		}
		set {
			// Notifies the owner handler with the old and new status before storing the new one;
			// setting the same status again sends nothing.
			if(mCurrentStatus != value){
				if(OwnerHandler != null){
					OwnerHandler.OnFieldDepthTriggerStatusChanged(mCurrentStatus,value);
				}
				mCurrentStatus  = value;
			}
		}
	}

	protected bool IsMoveCoroutine = false;

	/// <summary>
	/// World units per second, since the movers multiply it by seconds: 5 × a 0.02 s fixed step
	/// moves 0.1 units per step.
	/// </summary>
	public virtual float CurrentSpeed{
		get{
			return 5;
		}
	}
	public    virtual string WalkAnimation{
		get{
			return ZenteDex.GameData.Ref_AnimationLists.walk01.ToString();
		}
	}
	public    virtual string StandAnimation{
		get{
			return ZenteDex.GameData.Ref_AnimationLists.stand01.ToString();
			
		}
	}
	public virtual eRsWalkableKind MyWalkableKind{
		get{
			return eRsWalkableKind.CharObject;
		}
	}

	/// <summary>
	/// True for every spawn type other than Pool.
	/// </summary>
	public bool IsAllowWaitState{
		get{
			return (SpawnType != eRsSpawnType.Pool);
		}
	}
	
	
	public Transform BalloonTargetTrans = null; // 말풍선 위치 결정을 위한 타겟 찾기 
	[HideInInspector]
	public Transform ProgressTargetTrans = null; // 프로그래스바 위치 결정을 위한 타겟 찾기
	public Vector3 BalloonTargetPosition = Vector3.zero;     // 말풍선을 위한 전체 포지션 offset
	public Vector3 ProgressTargetPosition = Vector3.zero;    // 프로그래스바를 위한 전체 포지션 offset 
	public Vector3 CharTargetPosition = Vector3.zero;        // 캐릭터를 위한 전체 포지션 offset 
	public GameObject UpgradeEffectObject = null;
	public Transform CameraTargetTrans = null;
	
	// Skeleton 정보	
	public SkeletonAnimation SkelFront = null;
	public SkeletonAnimation SkelBack  = null;
	
	private RsSkelAnimControl mSkelAnimControl = null;

	public RsSkelAnimControl GetSkelAnimControl(){
		return SkelAnimControl;
	}
	public GameObject MyObject(){
		return gameObject;
	}
	
	public MonoBehaviour MyMonoBehaviour(){
		return this;
	}
	
	
	public Vector3 	GetLossyScale(){
		Vector3 result;
		result = gameObject.transform.lossyScale;
		return result;
	}
	public Vector3 	GetLocalScale(){
		Vector3 result;
		result = gameObject.transform.localScale;
		return result;
	}
	/// <summary>
	/// Applies the scale first, then lets subclasses update facing through
	/// SettingDirLeftByLocalScale, which does nothing here.
	/// </summary>
	public void 	SetLocalScale(Vector3 scale,bool isDirLeft){
		gameObject.transform.localScale = scale;
		SettingDirLeftByLocalScale(isDirLeft);
	}
	public bool IsCashingMode{
		get{
			return m_IsCashingMode;
		}
	}
	public bool IsCashingClearAtReset{
		get{
			return m_IsCashingClearAtReset;
		}
	}
	public int CashingKind{
		get{
			return m_CashingKind;
		}
	}
	public int CashingInstID{
		get{
			return m_CashingInstID;
		}
	}
	protected bool m_IsCashingMode			= false;
	protected bool m_IsCashingClearAtReset	= false;
	protected int  m_CashingKind			= 0;
	protected int  m_CashingInstID			= 0;
	
	/// <summary>
	/// Stores the four mesh-caching values, then has the skeleton controller re-read them; reading
	/// SkelAnimControl here builds the controller if a skeleton is assigned.
	/// </summary>
	public void SetMeshCashingInfo(bool useCashing,bool isCashingClearAtReset, int kind,int instID){
		m_IsCashingMode = useCashing;
		m_IsCashingClearAtReset = isCashingClearAtReset;
		m_CashingKind = kind;
		m_CashingInstID = instID;
		
		if(SkelAnimControl != null){
			SkelAnimControl.InitSkelMeshCashingInfo();
		}
	}
	/// <summary>
	/// Relays skeleton animation events to the owner handler, dropping them when none is alive.
	/// </summary>
	public void OnSkelAnimEvent(eSkelAnimEvent animEvent,string prevStateName,string nextStateName){
		RsObjectHandler handler = OwnerHandler;
		if(handler != null){
			handler.OnSkelAnimEvent(animEvent, prevStateName, nextStateName);
		}
	}

	/// <summary>
	/// Built on first read, and only once SkelFront or SkelBack is assigned; until then it returns
	/// null and retries on every read. OnInitSkelAnimControl runs right after the controller is set
	/// up.
	/// </summary>
	public RsSkelAnimControl SkelAnimControl{
		get{
			if(mSkelAnimControl == null){
				if(SkelFront != null || SkelBack != null){
					mSkelAnimControl = new RsSkelAnimControl();
					mSkelAnimControl.InitAnimControl(this,SkelFront,SkelBack);
					OnInitSkelAnimControl();
				}
			}
			return mSkelAnimControl;
		}
	}
	
	
	public virtual void OnInitSkelAnimControl(){
		
	}
	public virtual void SettingDirLeftByLocalScale(bool isDirLeft){
	}
	/// <summary>
	/// Held weakly, so this object does not keep the handler alive; once the handler is collected,
	/// OwnerHandler reads as null.
	/// </summary>
	protected WeakReference mWeakOwnerHandler = null;
	public RsObjectHandler OwnerHandler{
		get{
			if(mWeakOwnerHandler != null && mWeakOwnerHandler.Target != null){
				return mWeakOwnerHandler.Target as RsObjectHandler;
			}
			return null;
		}
		set{
			// A new WeakReference is made only when the handler differs from the current one; null
			// clears it.
			if(value != null){
				if(mWeakOwnerHandler == null || OwnerHandler != value){
					mWeakOwnerHandler = new WeakReference(value);
				}
			}else{
				mWeakOwnerHandler = null;
			}
		}
	}

	/// <summary>
	/// Unlike SetPosition and GetPosition, this always uses this object's own transform, not the
	/// owner handler's.
	/// </summary>
	public	Vector3 RayPosition{
		get{
			return transform.position;
			
		}
		set{
			transform.position = value;
		}
	}	

	/// <summary>
	/// Filled by CalculateAreaInfo from the tile manager's TileCenterDir x and y, with z kept at 0.
	/// </summary>
	protected Vector3 CenterAddPos = new Vector3();

	public	Vector3 GridCenterPosition{
		get{
			return RayPosition + CenterAddPos;
		}
	}

	[NonSerialized]
	public	bool    initBalloonPos = false;
	protected Vector3 lastMyPoos = new Vector3();
	protected Vector3 lastBalloonPos = new Vector3();
	/// <summary>
	/// Picks, in order: the target transform's position, this position plus BalloonTargetPosition,
	/// the top third of the combined collider bounds, or GridCenterPosition. The result is cached.
	/// It is rebuilt only on first read or when this object has moved more than 0.001 units
	/// (squared distance over 1e-6), so a moving BalloonTargetTrans is not re-read while this
	/// object stands still.
	/// </summary>
	public  Vector3 BalloonPosition{
		get{
			Vector3 result = new Vector3();
			// 최적화를 위해 말풍선은 자기 위치가 변경되는 경우에만 재계산함 
			if(initBalloonPos == false || Vector3.SqrMagnitude(lastMyPoos - transform.position) > 1e-06f){
				initBalloonPos = true;
				lastMyPoos = transform.position;
				if(BalloonTargetTrans != null){
					lastBalloonPos  = BalloonTargetTrans.position;	
				}else if(BalloonTargetPosition != Vector3.zero){
					lastBalloonPos  = transform.position + BalloonTargetPosition;
				}else{
					Collider[] colliders = MyColliders;
					if(colliders.Length > 0){
						Bounds totalBound = new Bounds(colliders[0].bounds.center,colliders[0].bounds.size);
						for(int i = 1 ; i < colliders.Length;++i){
							totalBound.Encapsulate(colliders[i].bounds);
						}
						
						// For combined bounds of height 3 centred at y 1, the balloon sits at y 2.
						lastBalloonPos  = totalBound.center + new Vector3(0,totalBound.size.y / 3,0);	// 고도를 3분의 1만 추가 
					}else{
						lastBalloonPos = GridCenterPosition;
					}
				}
			}
			result = lastBalloonPos;	
			return result;
		}
	}
	public Vector3 ProgressPosition{
		get{
			Vector3 result = new Vector3();
			// A zero offset means no offset; any other offset is added to the current position.
			// CharPosition follows the same rule.
			if(ProgressTargetPosition != Vector3.zero){
				result = transform.position + ProgressTargetPosition;
			}else{
				result = transform.position;
			}
			return result;
		}
	}
	public Vector3 CharPosition{
		get{
			Vector3 result = new Vector3();
			if(CharTargetPosition != Vector3.zero){
				result = transform.position + CharTargetPosition;
			}else{
				result = transform.position;
			}
			return result;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
	}
	
	public override void CalculateAreaInfo(){
		if(MyTileMgr!=null){
			CenterAddPos.x = MyTileMgr.TileCenterDir.x;
			CenterAddPos.y = MyTileMgr.TileCenterDir.y;
			CenterAddPos.z = 0;
		}
	}

	protected string SortingLayerName = "Default";
	protected int    SortingOrder     = -1  ;


	/// <summary>
	/// Only records the layer name and order so IsSameSpriteDepth can compare them later; depth
	/// itself is not changed.
	/// </summary>
	public override void SetSpriteDepth(string sortinglayerName, ref int depth) {
		SortingLayerName = sortinglayerName;
		SortingOrder = depth;
	}

	public bool IsSameSpriteDepth(string sortinglayerName, int depth){
		if(SortingLayerName.Equals(sortinglayerName) && SortingOrder == depth){
			return true;
		}
		return false;
	}


	public override void SetLayerRecursively(int layer){
		base.SetLayerRecursively(layer);
		if (SkelAnimControl != null){
			SkelAnimControl.SetLayerRecursively(layer);
		}
	}
	/// <summary>
	/// Null tile info is ignored. With no tile manager, the tile's stored position is used;
	/// otherwise the world position is rebuilt from the coordinate at the object Z value. Status
	/// ends as Stand.
	/// </summary>
	public void SetPositionByTileInfo(RsFieldTileInfo tileInfo){
		if(tileInfo != null){
			SetCoordinateByTileInfo(tileInfo);
			if(MyTileMgr == null){
				SetPosition(tileInfo.position);
			}else{
				SetPosition(MyTileMgr.GetWorldPosByTileCoord(tileInfo.coordinate, eRsFieldZValue.Object));
			}

			CurrentStatus = eStatus.Stand;
		}
	}
	public void SetPositionByTileCoord(TileCoord coord,bool withDirLook = false){
		if(MyTileMgr == null){
			return;
		}
		// Faces the skeleton along the jump from the old position to the new one.
		if(withDirLook){
			Vector3 befor = GetPosition();
			SetPositionByTileInfo(MyTileMgr.GetTileInfo(coord));
			Vector3 curPos = GetPosition();
			
			Vector3 dir = curPos - befor;
			SkelAnimControl.SetDir(dir);
		}else{
			SetPositionByTileInfo(MyTileMgr.GetTileInfo(coord));
		}
	}
	public void SetPositionByNodeID(int _id){
		if(MyTileMgr == null){
			return;
		}
		SetPositionByTileInfo(MyTileMgr.GetTileInfo(_id));
	}
	/// <summary>
	/// Moves the owner handler's transform when one is alive, so the whole handler hierarchy moves
	/// with this object.
	/// </summary>
	public void SetPosition(Vector3 pos){
		RsObjectHandler handler = OwnerHandler;
		if(handler!=null){
			handler.transform.position = pos;
		}else{
			transform.position = pos;
		}
	}
	public Vector3 GetPosition(){
		RsObjectHandler handler = OwnerHandler;
		// Falls back to this transform, then to Vector3.zero.
		if(handler!=null && handler.transform!=null){
			return handler.transform.position;
		}else if(transform!=null){
			return transform.position;
		}else{
			return Vector3.zero;
		}
	}
	public Transform MoveTransform{
		get{
			RsObjectHandler handler = OwnerHandler;
			if(handler != null){
				return handler.transform;
			}
			return transform;
		}
	}
	public bool SetCoordinateByTileCoord(TileCoord coord){
		if(MyTileMgr == null){
			return false;
		}		
		return SetCoordinateByTileInfo(MyTileMgr.GetTileInfo(coord));
	}
	/// <summary>
	/// Returns true only when the coordinate actually changed; null tile info returns false.
	/// </summary>
	public bool SetCoordinateByTileInfo(RsFieldTileInfo tileInfo){
		bool result = false;
		if(tileInfo!=null){
			if(MyCoord.Equals(tileInfo.coordinate) == false){
				MyCoord = tileInfo.coordinate;
				result = true;
			}
		}
		return result;
	}

	public bool SetTileCoordByPosition(){
		bool resultChange = false;
		if(MyTileMgr!=null){
			// TileCenterDir is added before the lookup, as the walk does at each goal node. Status
			// becomes Stand only when the coordinate changes.
			TileCoord fieldCoord = MyTileMgr.GetTileCoordByWorldPos(GetPosition() + MyTileMgr.TileCenterDir,true);	
			if(MyCoord.Equals(fieldCoord) == false){
				MyCoord = fieldCoord;
				CurrentStatus = eStatus.Stand;
				resultChange = true;
			}
		}
		return resultChange;
	}
	
	
	
	
	/// <summary>
	/// Does nothing unless a move is flagged. Hides the move indicator only for the unique room
	/// character.
	/// </summary>
	public void StopMoveCoroutine(){
		if(IsMoveCoroutine){
			if(OwnerHandler == RsObjectHandler.UniqueRoomCharHandler){
			RsIndicatorCharMoveMgr.Get.Hide();
			}
			if(GetSkelAnimControl() != null){
				GetSkelAnimControl().StopAnimationCoroutine();
			}
			StopAllCoroutines();
			IsMoveCoroutine = false;
		}
	}
	protected override void OnEnable() {
		base.OnEnable ();
		// A move can still be flagged when the object is enabled again; it is cleared and the
		// stand animation is replayed.
		if(IsMoveCoroutine){
			StopMoveCoroutine();
			if(SkelAnimControl!=null){
				SkelAnimControl.SetAniState(StandAnimation,RsSkelAnimControl.ePlayType.AutoSetting,true,true);
			}
		}
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
	}

	public virtual void OnSpawned(){
		// Marks the balloon cache as valid, so BalloonPosition keeps its last value until this
		// object moves.
		initBalloonPos = true;
	}

	public virtual void OnDespawned(){
		// Forwards the despawn to each non-null clipping component.
		RsRendererClippingByNGUI[] clippingList = GetClippingByNGUIs();
		if(clippingList != null && clippingList.Length > 0){
			for(int i = 0 ; i < clippingList.Length;++i){
				if(clippingList[i] != null){
					clippingList[i].OnDespawned();
				}
			}
		}
	}

	/// <summary>
	/// Fast-forwards a path by the distance covered in PassSecond, then walks the rest by
	/// coroutine. The dictionary's keys, in enumeration order, are the node sequence; each fully
	/// passed edge is removed from both the key list and resultPaths. Example: speed 5 and 2
	/// seconds give 10 units. With edges of 4 and 8, the first is consumed, leaving 6, and the
	/// character is placed 6 units along the second edge before the coroutine walks on from there.
	/// Needs MyTileMgr to be set.
	/// </summary>
	public void MoveByPath(Dictionary<int, List<int>> resultPaths,float PassSecond ){

		// Negative elapsed time is treated as zero.
		PassSecond = Math.Max(PassSecond,0);

		float nowSpeed = CurrentSpeed;
		float forwardByPassTime = nowSpeed * PassSecond;
		List<int> remainNodes = resultPaths.Keys.ToList<int>(); 
		while(remainNodes.Count>1){
			int startID = remainNodes[0];
			int goalID = remainNodes[1];
			
			RsNode startNode = MyTileMgr.PathFinder.GetNode(startID);
			RsNode goalNode = MyTileMgr.PathFinder.GetNode(goalID);
			
			Vector3 startPos = GetPosition();
			startPos = new Vector3(startNode.position.x,startNode.position.y,startPos.z);
			Vector3 goalPos = new Vector3(goalNode.position.x,goalNode.position.y,startPos.z);
			Vector3 dir = goalPos - startPos; 
			float totalDistance = dir.magnitude;
			
			dir.Normalize();
			// Strictly greater: a distance that ends exactly on a node is placed there by the else
			// branch, and the coroutine continues.
			if(forwardByPassTime > totalDistance){
				forwardByPassTime -= totalDistance;
				remainNodes.RemoveAt(0);
				resultPaths.Remove(startID);
				// The last node was reached, so the character is placed at the goal and no
				// coroutine starts.
				if(remainNodes.Count == 1){
					SetPosition(goalPos);
					break;
				}
			}else{
				SetPosition(startPos + dir * forwardByPassTime);
				// Null action and no wait; the coroutine starts from the current position, not
				// from the edge's start node.
				MoveByPath( resultPaths,null,0);
				break;
			}
		}
	}

	/// <summary>
	/// Unlike StopMoveCoroutine, this runs whether or not a move is flagged, forces Stand and
	/// leaves the move indicator as it is.
	/// </summary>
	public void StopByPath(){
		CurrentStatus = eStatus.Stand;
		IsMoveCoroutine = false;

		if(GetSkelAnimControl() != null){
			GetSkelAnimControl().StopAnimationCoroutine();
		}
		StopAllCoroutines();
	}
	/// <summary>
	/// Cancels any running move first, then starts the walk with stand on completion, the default
	/// speed, off-screen node skipping and the given start delay.
	/// </summary>
	public void MoveByPath(Dictionary<int, List<int>> resultPaths
		,RsFieldActionCtrl        actionCtrl,float waitSeconds){
		CurrentStatus = eStatus.Stand;
		IsMoveCoroutine = false;
		
		if(GetSkelAnimControl() != null){
			GetSkelAnimControl().StopAnimationCoroutine();
		}
		StopAllCoroutines();
		
		StartCoroutine(_MoveByPath(MyTileMgr,SkelAnimControl,resultPaths,actionCtrl,true,false,0,true,waitSeconds));
		
	}
		
	/// <summary>
	/// Walks node to node in fixed-update steps, then optionally stands and runs actionCtrl on the
	/// owner handler. The repeated this == null checks catch an object destroyed by Unity while the
	/// coroutine was suspended; each such exit clears IsMoveCoroutine.
	/// </summary>
	public IEnumerator _MoveByPath( RsFieldTileMgr fieldTileMgr
	                               ,RsSkelAnimControl skelAnimControl 
	                               ,Dictionary<int, List<int>> resultPaths 
	                               ,RsFieldActionCtrl actionCtrl
	                               ,bool completeIsStand = true
	                               ,bool useCustomSpeed = false
	                               ,float  customSpeed = 0
	                               ,bool needSkipNode = false
		,float waitSeconds = 0.0f){

		
		// Set before the delay so StopMoveCoroutine can cancel a move that is still waiting.
		IsMoveCoroutine = true;
		if (waitSeconds > 0.0f) {
			yield return new WaitForSeconds (waitSeconds);
		}
		if(this == null || fieldTileMgr == null || skelAnimControl == null || fieldTileMgr.PathFinder == null){
			IsMoveCoroutine = false;
			yield break;
		}
		float nowSpeed = CurrentSpeed;
		if(useCustomSpeed){
			nowSpeed = customSpeed;
		}
		CurrentStatus = eStatus.Move;
		
		if(OwnerHandler != null && OwnerHandler.OnMoveStart != null){
			OwnerHandler.OnMoveStart(OwnerHandler);
		}
		
		List<int> remainNodes = resultPaths.Keys.ToList<int>();
		// Square fields never skip nodes.
		if(ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
			needSkipNode = false;

		// Leading nodes outside the camera bound are jumped over: the character teleports to the
		// last off-screen node before the first visible one, and the path is found again from
		// there to the final node. Without a camera controller every node counts as visible, so
		// nothing is skipped.
		if(needSkipNode){
			Vector3 resetStartPos = GetPosition();
			Vector3 endedGoalPos = Vector3.zero;
			bool changeStartPos = false;
			for(int i = 0 ; i < remainNodes.Count;++i){
				RsNode targetNode = fieldTileMgr.PathFinder.GetNode(remainNodes[i]);
				Vector3 startPos = new Vector3(targetNode.position.x,targetNode.position.y,resetStartPos.z);
				bool isInCamBound = CameraCtrl.instance != null?CameraCtrl.instance.IsContainCameraBound(startPos):true;
				if(isInCamBound == false){
					resetStartPos = startPos;
					changeStartPos = true;
				}else{
					break;
				}
			}
			if(changeStartPos){
				RsNode endedNode = fieldTileMgr.PathFinder.GetNode(remainNodes[remainNodes.Count-1]);
				endedGoalPos = new Vector3(endedNode.position.x,endedNode.position.y,resetStartPos.z);
				SetPosition(resetStartPos);
				MyCoord = fieldTileMgr.GetTileCoordByWorldPos(resetStartPos, true);
				TileCoord goalCoord = fieldTileMgr.GetTileCoordByWorldPos(endedGoalPos, true);
				// Only the local resultPaths is replaced; the caller's dictionary variable is not
				// reassigned.
				fieldTileMgr.PathFinder.FindPath(MyWalkableKind,MyCoord,goalCoord,out resultPaths);
				remainNodes.Clear();
				remainNodes = resultPaths.Keys.ToList<int>();
			}
		}

		if(remainNodes.Count >0){
			yield return new WaitForFixedUpdate();
		}
		
		if(this == null || fieldTileMgr == null || skelAnimControl == null || fieldTileMgr.PathFinder == null){
			IsMoveCoroutine = false;
			yield break;
		}
		
		// indicator 표기 
		bool isMyChar = OwnerHandler == RsObjectHandler.UniqueRoomCharHandler;
		bool isTutorial = (null == RsInputManager.instance) ?false : RsInputManager.instance.GetStopTouch();
		if(isMyChar && false == isTutorial){
			if(RsIndicatorCharMoveMgr.Get != null){
				if(null != actionCtrl){
					RsIndicatorCharMoveMgr.Get.Show(actionCtrl,true);
				}else{
					if(0 < remainNodes.Count){
						int nodeId = remainNodes[remainNodes.Count-1];
						RsNode node =fieldTileMgr.PathFinder.GetNode(nodeId);
						Vector3 startPos = GetPosition();
						Vector3 goalPos = new Vector3(node.position.x,node.position.y,startPos.z);
						RsIndicatorCharMoveMgr.Get.Show(goalPos,true);
					}
				}
				
			}
		}
		while(remainNodes.Count>1){
			if(this == null || fieldTileMgr == null || skelAnimControl == null || fieldTileMgr.PathFinder == null){
				IsMoveCoroutine = false;
				yield break;
			}
			// 옵션 체크
			while((RsUtil.PerformanceOption & eRsPerformanceOption.ObjectMoveStop) == eRsPerformanceOption.ObjectMoveStop){
				yield return null;
			}
			
			int startID = remainNodes[0];
			int goalID  = remainNodes[1];

			RsNode goalNode = fieldTileMgr.PathFinder.GetNode(goalID);
			if(goalNode == null){
				IsMoveCoroutine = false;
				yield break;
			}
			List<int> crossIDs = null;
			// A start node without an entry ends the walk without OnMoveComplete, the stand step
			// or the action.
			if(resultPaths.TryGetValue(startID,out crossIDs) == false){
				IsMoveCoroutine = false;
				yield break;
			}
			remainNodes.RemoveAt(0);
			// The edge starts from the real position, so an offset left by the fast-forward
			// MoveByPath is kept.
			Vector3 startPos = GetPosition();
			Vector3 goalPos = new Vector3(goalNode.position.x,goalNode.position.y,startPos.z);
			Vector3 dir = goalPos - startPos; 
			
			skelAnimControl.SetDir(dir);
			skelAnimControl.SetAniState(WalkAnimation,RsSkelAnimControl.ePlayType.Normal,true,false);
			
			float totalDistance 	= dir.magnitude;
			float remainDistance        = dir.magnitude;
			dir.Normalize();

			// A zero-length edge skips straight to the snap below.
			if(remainDistance > float.Epsilon){
				while(remainDistance > 0){
				
					// 옵션 체크
					while((RsUtil.PerformanceOption & eRsPerformanceOption.ObjectMoveStop) == eRsPerformanceOption.ObjectMoveStop){
						yield return null;
					}
					
					// At speed 5 and a 0.02 s fixed step, each step moves 0.1 units, so a 0.35
					// unit edge takes three steps and the snap covers the last 0.05.
					float moveDis = nowSpeed * Time.fixedDeltaTime;

					if(remainDistance > moveDis){
						// Any exception in a step is swallowed, and the walk goes on.
						try{
							SetPosition(GetPosition() + dir * moveDis);
							remainDistance -= moveDis;
							SetCoordinateByCrossIDs(totalDistance - remainDistance,totalDistance,crossIDs);
						}catch(Exception){
						}
						yield return new WaitForFixedUpdate();
						if(this == null || fieldTileMgr == null || skelAnimControl == null || fieldTileMgr.PathFinder == null){
							IsMoveCoroutine = false;
							yield break;
						}
					}else{
						break;
					}
				}
			}
			// Snapping to the goal covers the final partial step and any floating-point drift.
			SetPosition(goalPos);
			SetCoordinateByTileInfo(fieldTileMgr.GetTileInfoByWorldPos(goalPos + fieldTileMgr.TileCenterDir));
			if(IsDynamicObject()){
				// The formatted string only tags which goal node triggered the depth update.
				SettingDepth(eSettingDepthOption.DynamicObject,string.Format("_MoveByPath.GoalNode.{0}",goalID),false);
			}else{
				SettingDepth(eSettingDepthOption.Field,string.Format("_MoveByPath.GoalNode.{0}",goalID),false);
			}
		}
		
		// Fires after the last edge, before the indicator is hidden and before the stand pause.
		if(OwnerHandler != null && OwnerHandler.OnMoveComplete != null){
			OwnerHandler.OnMoveComplete(OwnerHandler);
		}

		yield return new WaitForFixedUpdate();
		if(this == null || fieldTileMgr == null || skelAnimControl == null || fieldTileMgr.PathFinder == null){
			IsMoveCoroutine = false;
			yield break;
		}
		// 목표 지점 도착..
		if(isMyChar && RsIndicatorCharMoveMgr.Get != null){
			// indicator 숨김 처리 
			RsIndicatorCharMoveMgr.Get.Hide();
		}
		
		
		if(completeIsStand ){
			CurrentStatus = eStatus.Stand;
			skelAnimControl.SetAniState(StandAnimation,RsSkelAnimControl.ePlayType.AutoSetting,true,true);
			SettingDepth(eSettingDepthOption.Field,string.Format("_MoveByPath.CompleteIsStand"),false);
			
			// A 0.2 second pause in the stand pose before any action runs.
			yield return new WaitForSeconds(0.2f);
			if(this == null || fieldTileMgr == null || skelAnimControl == null || fieldTileMgr.PathFinder == null){
				IsMoveCoroutine = false;
				yield break;
			}
			
		}
		
		
		// The action needs a live owner handler; otherwise it is skipped.
		if(actionCtrl!=null && OwnerHandler!=null){
			actionCtrl.DoAction(OwnerHandler);
		}
		IsMoveCoroutine = false;
		
	}

	/// <summary>
	/// Splits the edge into equal slices, one per crossed tile, and takes the tile of the slice
	/// reached. Example: a total of 2.0 with four IDs gives 0.5 slices, so 1.2 travelled picks
	/// index 2. An index equal to the count, reached when current equals total, is rejected. Depth
	/// is set again on every call, even when the coordinate does not change.
	/// </summary>
	private bool SetCoordinateByCrossIDs(float current,float total,List<int> crossIDs){
		if(crossIDs != null && crossIDs.Count > 0 && total > 0){
			int index = Mathf.FloorToInt(current / (total / crossIDs.Count));
			if(0 <= index && index < crossIDs.Count && MyTileMgr != null){
				RsFieldTileInfo tileInfo = MyTileMgr.GetTileInfo(crossIDs[index]);
				SetCoordinateByTileInfo(tileInfo);
				if(IsDynamicObject()){
					SettingDepth(eSettingDepthOption.DynamicObject,string.Format("_MoveByPath.SetCoordinateByCrossIDs.{0}",crossIDs[index]),false);
				}else{
					SettingDepth(eSettingDepthOption.Field,string.Format("_MoveByPath.SetCoordinateByCrossIDs.{0}",crossIDs[index]),false);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Passes the spawn type to the skeleton controller, building it first if a skeleton is
	/// assigned.
	/// </summary>
	protected override void OnChangeSpawnType (eRsSpawnType spawnType)
	{
		base.OnChangeSpawnType (spawnType);
		if(SkelAnimControl != null){
			SkelAnimControl.SetSpawnType(spawnType);
		}
	}
	
	
}
