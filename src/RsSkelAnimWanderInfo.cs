/*
 * Makes a field object wander over walkable tiles near its position. Awake caches the
 * RsFieldDepthTrigger owner. StartWandering collects walkable tiles in a square around the owner
 * and starts the endless _WanderProcess coroutine. The coroutine moves through rounds of random
 * path moves, waiting between them; each move point and the shared WalkableCoords array are
 * recomputed from the owner's current coordinate. StopWandering ends it. Each Min/Max pair is
 * drawn through RsNetRandom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ZenteDex.Network;


public class RsSkelAnimWanderInfo : MonoBehaviour
{
    public enum eMoveKind
    {
        Animal,
        GuestbookUser,
        HomeOwner
    }

    #region [ - -  Dev variables  - - ]

    public eMoveKind MoveKind = eMoveKind.Animal;

    #endregion 

    #region [ - -  Fields  - - ]

    protected RsFieldDepthTrigger OwnerObject = null;
    protected TileCoord[] WalkableCoords = null;

    #endregion

    #region [ - -  Properties  - - ]

    public bool IsWanderMode { get; protected set; }    

    public float MoveSpeed = 5.0f;

    public float FirstWaitSecondsMin = 1.0f; //무브전에 쉬는시간 ( 0보다 크면 쉼 )
    public float FirstWaitSecondsMax = 3.0f;

    public int WanderTileRangeMin = 10;
    public int WanderTileRangeMax = 15;

    public int MovePointCountMin = 3;
    public int MovePointCountMax = 5;

    public float MoveCompleteWaitSecondsMin = 5.0f; //목적지에 도착후 쉬는 시간 ( 0보다 크면 쉼 )
    public float MoveCompleteWaitSecondsMax = 10.0f;

    public int ResettingForCompleteCountMin = 5;
    public int ResettingForCompleteCountMax = 10;
    public float ResettingWaitSecondsMin = 2.0f; //ResettingForCompleteCount 만큼 돌고 쉬는 시간 ( 0보다 크면 쉼 )
    public float ResettingWaitSecondsMax = 5.0f;

    #endregion

    #region [ - -  Protected variable  - - ]

    protected TileCoord SettingTileCoord = new TileCoord();
    

    #endregion

    #region [ - -  Methods  - - ]

    public void Awake()
    {
        this.OwnerObject = this.gameObject.GetComponent<RsFieldDepthTrigger>();
    }

	public bool StartWandering(bool setWanderRange = true)
	{
        // Returns false when both range bounds are non-positive with no owner, or when the maximum
        // range is non-positive.
        if ((OwnerObject == null && WanderTileRangeMin <= 0) || WanderTileRangeMax <= 0)
            return false;

        if (null != OwnerObject && OwnerObject.GetSkelAnimControl() != null)
        {
            OwnerObject.GetSkelAnimControl().StopAnimationCoroutine();
        }        
        
        if (setWanderRange)
        {
            SettingWanderRangeTileCoords(this.OwnerObject.MyCoord);
        }
        // This stops any earlier wander loop before a new one starts, so only one runs at a time.
        this.StopAllCoroutines();

        // With setWanderRange false, the WalkableCoords left by the last computation are reused;
        // an empty set or zero speed starts nothing.
        if (WalkableCoords != null && WalkableCoords.Length > 0 && this.MoveSpeed > 0.0f)
        {
            this.StartCoroutine(_WanderProcess());
            return true;
        }
        return false;
	}

	private void SettingWanderRangeTileCoords(TileCoord findCoord)
	{
		var walkableCoords = new List<TileCoord>();
    	// The square is count by count tiles centred on findCoord using integer halving. With
    	// count 11 the offsets run -5..5; with count 10 they run -5..4.
    	var count = RsNetRandom.CreateRandomNumber(WanderTileRangeMin, WanderTileRangeMax);
    	for (int y = 0; y < count; ++y)
    	{
    		for (int x = 0; x < count; ++x)
    		{
    			var newCoord = new TileCoord(x + findCoord.x - count / 2, y + findCoord.y - count / 2);
    			var tileInfo = RsFieldTileMgr.Get.GetTileInfo(newCoord);
    			// Coordinates with no tile info are skipped.
    			if (tileInfo != null)
    			{
    				// Which flag decides walkability depends on the owner's runtime type. An owner
    				// of neither type collects nothing.
    				if (this.OwnerObject is RsObjectChar && tileInfo.IsWalkableChar)
    				{
    					walkableCoords.Add(newCoord);
    				}
    				else if (this.OwnerObject is RsFieldObject && tileInfo.IsWalkableFieldObj)
    				{
    					walkableCoords.Add(newCoord);
    				}
    			}
    		}
    	}

    	WalkableCoords = walkableCoords.ToArray();
	}

	public void StopWandering()
	{
        if (IsWanderMode)
        {
            if (null != OwnerObject && OwnerObject.GetSkelAnimControl() != null)
            {
                OwnerObject.GetSkelAnimControl().StopAnimationCoroutine();
            }
            this.StopAllCoroutines();
            IsWanderMode = false;
        }
    }

    private IEnumerator _WanderProcess()
    {
        // The flag is raised when the coroutine body begins, and StopWandering acts only while it
        // is set.
        IsWanderMode = true;

        var firstWaitSeconds = RsNetRandom.CreateRandomSingle(FirstWaitSecondsMin, FirstWaitSecondsMax);
        if (firstWaitSeconds > 0.0f)
        {
            yield return new WaitForSeconds(firstWaitSeconds);
        }

        for (;;)
        {
        	var currentCompleteCount = Mathf.Max(1, RsNetRandom.CreateRandomNumber(ResettingForCompleteCountMin, ResettingForCompleteCountMax));
        	for (var rsc = 0; rsc < currentCompleteCount; ++rsc)
        	{
        		var currentMovePointCount = Mathf.Max(1, RsNetRandom.CreateRandomNumber(MovePointCountMin, MovePointCountMax));
        		for (var mpc = 0; mpc < currentMovePointCount; ++mpc)
        		{
		            //적당히 방황         
        			SettingWanderRangeTileCoords(this.OwnerObject.MyCoord);

		            // An empty set waits one second, then continue moves on to the next move
		            // point.
		            if (WalkableCoords.Length <= 0)
		            {
		                yield return new WaitForSeconds(1.0f);
		                continue;
		            }
		            Dictionary<int, List<int>> resultPaths = null;                    
		            bool findPath = false;
		            bool error = false;
		            // Outcomes are recorded in flags and yielded after the try, because C# forbids
		            // yield return inside a try that has a catch clause.
		            try
		            {            
		                var coord = WalkableCoords[RsNetRandom.CreateRandomNumber(0, WalkableCoords.Length)];                                
		                // If the owner already stands on the chosen tile, no path is sought, and
		                // the 1 s wait follows.
		                if (!OwnerObject.MyCoord.Equals(coord))
		                    findPath = RsFieldTileMgr.Get.PathFinder.FindPath(OwnerObject.MyWalkableKind, OwnerObject.MyCoord, coord, out resultPaths);
		            }
		            catch(Exception ex)
		            {
		                // Any exception from tile lookup or pathfinding is reported and turns into
		                // a 3 s wait instead of ending the loop.
		                RsUtil.Fabric_Exception(string.Format("RsSkelAnimWanderInfo Error1 [ name={0} ]", this.gameObject.name), ex.ToString(), 2);
		                error = true;                        
		            }

		            if (findPath && resultPaths != null)
		            {                                
		                // The coroutine waits for the whole move. The boolean after null is true
		                // only on the round's last move point: with three points, only when mpc is
		                // 2.
		                yield return StartCoroutine(this.OwnerObject._MoveByPath(this.OwnerObject.MyTileMgr, this.OwnerObject.SkelAnimControl, resultPaths, null,
		                                                                    (mpc == currentMovePointCount - 1) ? true : false, true,
		                                                                    MoveSpeed, false, 0.0f));
		                yield return null;
		            }
		            else if (error)
		            {
		                yield return new WaitForSeconds(3.0f);
		            }
		            else
		            {
		                yield return new WaitForSeconds(1.0f);
		            }
        		}

                // Rest after each round; a zero or negative draw waits only one frame.
                var cycleWaitSeconds = RsNetRandom.CreateRandomSingle(MoveCompleteWaitSecondsMin, MoveCompleteWaitSecondsMax);
        		if (cycleWaitSeconds > 0.0f)
        		{
        			yield return new WaitForSeconds(cycleWaitSeconds);
        		}
        		else
        		{
        			yield return null;
        		}    		   		
        	}
			
            // This longer rest comes after all currentCompleteCount rounds.
            var resettingWaitSeconds = RsNetRandom.CreateRandomSingle(ResettingWaitSecondsMin, ResettingWaitSecondsMax);
            if (resettingWaitSeconds > 0.0f)
            {     //쉰다
                yield return new WaitForSeconds(resettingWaitSeconds);
            }
            else
            {
                yield return null;
            }

            // Only GuestbookUser movers make an extra trip at reset, toward a region floor that
            // does not contain their current tile.
            if (this.MoveKind == eMoveKind.GuestbookUser) //리셋 시점에 도장깨기
            {
                //도장깨기
                var regionFloorList = RsFieldTileMgr.Get.GetAreaList(false, eRsFieldAreaKind.RegionFloor); //모든 구역 받아옴
                var otherRegionFloorList = new List<RsFieldArea>();
                for (int i = 0; i < regionFloorList.Count; ++i)
                {
                    var area = regionFloorList[i];
                    if (!area.Info.CheckInArea(this.OwnerObject.MyCoord, false)) //현재 구역 제외
                    {
                        otherRegionFloorList.Add(area);
                    }
                }

                // If every region contains the current tile, no trip is made.
                if (otherRegionFloorList.Count > 0)
                {
                    bool findPath = false;
                    bool error = false;
                    Dictionary<int, List<int>> resultPaths = null;
                    try
                    {
                        //적당히 배회 지점 설정, 여기부터 다시 반복시작                                                                    
                        SettingWanderRangeTileCoords(otherRegionFloorList[RsNetRandom.CreateRandomNumber(0, otherRegionFloorList.Count)].Info.CenterCoord);
                        // WalkableCoords now surrounds the other region's centre; the next pass
                        // recomputes it around the owner. Unlike the normal move, an
                        // already-reached tile is not excluded here.
                        if (WalkableCoords.Length > 0)
                        {
                            var coord = WalkableCoords[RsNetRandom.CreateRandomNumber(0, WalkableCoords.Length)];
                            findPath = RsFieldTileMgr.Get.PathFinder.FindPath(OwnerObject.MyWalkableKind, OwnerObject.MyCoord, coord, out resultPaths);
                        }
                    }
                    catch (Exception ex)
                    {
                        RsUtil.Fabric_Exception(string.Format("RsSkelAnimWanderInfo Error2 [ name={0} ]", this.gameObject.name), ex.ToString(), 2);
                        error = true;
                    }

                    if (findPath && resultPaths != null)
                    {
                        // Both flags are true for this single trip, and its failures use the same
                        // 3 s and 1 s waits.
                        yield return StartCoroutine(this.OwnerObject._MoveByPath(this.OwnerObject.MyTileMgr, this.OwnerObject.SkelAnimControl, resultPaths, null,
                                                                            true, true,
                                                                            MoveSpeed, false, 0.0f)); //여기에서의 타일 업데이트는 리젼 업데이트에 문제가 있을수 있음
                        yield return null;
                    }
                    else if (error)
                    {
                        yield return new WaitForSeconds(3.0f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(1.0f);
                    }
                }
            }
        }
    }
    #endregion
}
