/*
 * Makes a spawned pet follow its owner around the field and drives the pet's animations. Init
 * stores the owner and pet handlers and subscribes to their move events. Each owner move start
 * restarts the PlayPetAI loop on the pet handler. While the owner keeps moving, that loop checks
 * once a second whether the pet is too far away and walks it toward the owner, or along a stored
 * path in the Square field. Update keeps the balloon anchored, stops a pet that has stalled, and
 * repeats the angry animation. Reset removes the event subscriptions and runs on destroy and on
 * despawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using UnityEngine;

public class RsPetAICtrl : MonoBehaviour
{
    public Transform TalkBtnPos;
    public Transform ActionPos;
    [System.NonSerialized]
    [HideInInspector]
    public RsObjectHandler OwnerHandler = null;
    [System.NonSerialized]
    [HideInInspector]
    public RsObjectHandler PetHandler = null;
    /// <summary>
    /// Cached in Init. PlayPetAI fetches them again if they are null, and Reset does not clear
    /// them.
    /// </summary>
    Transform Transform_OwnerHandler = null;
    Transform Transform_PetHandler = null;
    public bool isMyPet = false;
    Coroutine AI_Coroutine;
    private enum FollowType { MYPET, OTHERPET }

    /// <summary>
    /// OnOwnerMoving is set by the owner's move events and is the loop condition of PlayPetAI.
    /// OnPetMoving decides whether a walk animation starts and whether CheckStop runs.
    /// </summary>
    private bool OnOwnerMoving = false;
    private bool OnPetMoving = false;

    public bool IsPetAngry { get { return mIsPetAngry; } set { mIsPetAngry = value; } }
    private bool mIsPetAngry = false;
    private float mPetAngryTime = 0f;
    /// <summary>
    /// Held weakly so this controller does not keep the balloon UI alive. The getter returns null
    /// once the target is gone, and the setter builds a new WeakReference only when the target
    /// changes.
    /// </summary>
    private WeakReference mWeakBalloon /* RsUIFieldBalloonInfo */;
    public RsUIFieldBalloonInfo UIBalloonInfo
    {
        get
        {
            if (mWeakBalloon != null && mWeakBalloon.Target != null)
                return mWeakBalloon.Target as RsUIFieldBalloonInfo;
            return null;
        }
        set
        {
            if (mWeakBalloon == null || mWeakBalloon.Target != value)
                mWeakBalloon = new WeakReference(value);
        }
    }
    private bool IsHaveBalloon
    {
        get
        {
            return mWeakBalloon != null && mWeakBalloon.Target != null ? true : false;
        }
    }

    /// <summary>
    /// Must run before the animation methods, because PlayPetAnimation dereferences PetHandler
    /// without a null check. The subscriptions made here are removed in Reset.
    /// </summary>
    public void Init(RsObjectHandler _OwnerHandler, RsObjectHandler _PetHandler, bool isMyPet = false, bool isAngry = false)
    {
        OwnerHandler = _OwnerHandler;
        PetHandler = _PetHandler;
        this.isMyPet = isMyPet;

        Transform_OwnerHandler = OwnerHandler.transform;
        Transform_PetHandler = PetHandler.transform;

        OwnerHandler.OnMoveStart += OnOwnerMoveStart;
        OwnerHandler.OnMoveComplete += OnOwnerMoveComplete;
        OwnerHandler.OnMoveDirectly += MoveDirect;
        PetHandler.OnMoveStart += OnPetMoveStart;
        PetHandler.OnMoveComplete += OnPetMoveComplete;
        PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_stand01);
        IsPetAngry = isAngry;
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        Reset();
    }

    void Update()
    {
        // The balloon follows TalkBtnPos every frame, so it tracks the pet while it walks.
        if (UIBalloonInfo != null)
        {
            UIBalloonInfo.SrcWorldPos = TalkBtnPos.position;
        }

        if (OnPetMoving)
        {
            CheckStop();
        }

        if(IsPetAngry)
        {
            CheckAngry();
        }
    }

    private float lastTime = 0;
    private Vector3 lastPos;
    /// <summary>
    /// Samples the pet's position about once a second while OnPetMoving is set. If two samples are
    /// exactly equal, the pet is treated as stuck. It then stops every coroutine here and on the
    /// pet handler, which also ends PlayPetAI, halts path movement and returns to standing.
    /// lastTime of 0 means no sample has been taken yet. For example, with a move starting at t=5,
    /// the first check after t=6 compares positions and stores the new sample.
    /// </summary>
    private void CheckStop()
    {
        if(lastTime == 0)
            lastTime = Time.time;

        if(Time.time - lastTime > 1.0f)
        {
            lastTime = Time.time;

            if(lastPos.Equals(Transform_PetHandler.position))
            {
                // Zeroing lets the next move start a fresh one-second window instead of reusing
                // the old time.
                lastTime = 0;
                OnPetMoving = false;
                StopAllCoroutines();
                PetHandler.StopAllCoroutines();
                PetHandler.CharObj.StopMoveCoroutine();
                PetHandler.CharObj.StopByPath();
                PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_stand01, true);
            }

            lastPos = (Transform_PetHandler.position);
        }
    }

    /// <summary>
    /// While angry, this fires every 8 seconds, counted from the first call. At t=3 the timer
    /// starts, and at t=11 it resets and may play the angry animation.
    /// </summary>
    private void CheckAngry()
    {
        if(mPetAngryTime == 0)
            mPetAngryTime = Time.time;

        if(Time.time - mPetAngryTime >= 8.0f)
        {
            mPetAngryTime = Time.time;
            // Only an idle, standing pet switches to angry, so walking or happy animations are
            // never interrupted.
            if(!OnPetMoving && IsPlayAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_stand01))
            {
                PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_angry01);
            }
        }
    }

    /// <summary>
    /// Each handler is unsubscribed and cleared only when it still has a CharObj. Otherwise its
    /// reference is kept.
    /// </summary>
    void Reset()
    {
        AI_Coroutine = null;
        StopAllCoroutines();
        if (OwnerHandler != null && OwnerHandler.CharObj != null)
        {
            OwnerHandler.OnMoveStart -= OnOwnerMoveStart;
            OwnerHandler.OnMoveComplete -= OnOwnerMoveComplete;
            OwnerHandler.OnMoveDirectly -= MoveDirect;
            OwnerHandler = null;
        }
        if (PetHandler != null && PetHandler.CharObj != null)
        {
            PetHandler.OnMoveStart -= OnPetMoveStart;
            PetHandler.OnMoveComplete -= OnPetMoveComplete;
            PetHandler = null;
        }
    }

    /// <summary>
    /// Runs on every owner move start. If no owner is set yet, the passed handler is adopted and
    /// the pet is placed next to it. Without both handlers, the pet is despawned.
    /// </summary>
    public void OnOwnerMoveStart(RsObjectHandler _OwnerHandler)
    {
        OnOwnerMoving = true;

        if (OwnerHandler == null)
        {
            OwnerHandler = _OwnerHandler;
            InitPostion();
        }

        if (OwnerHandler != null && PetHandler != null)
        {
            try
            {
                // The follow loop runs on PetHandler, so stopping the previous one there keeps a
                // single loop alive.
                if (m_Routine != null) { PetHandler.StopCoroutine(m_Routine); }

                // This also calls OnPetMoveComplete, which clears OnPetMoving and plays stand. The
                // next follow step can then start the walk animation again.
                StopMoveByPath();
                m_Routine = PetHandler.StartCoroutine(PlayPetAI());
            }
            catch (System.Exception e) { Debugger.LogError(e); }
        }
        else
        {
            DespawnImmediate();
        }
    }

    public void OnOwnerMoveComplete(RsObjectHandler _OwnerHandler)
    {
        // Clearing this lets PlayPetAI leave its loop after its current one-second wait.
        OnOwnerMoving = false;

        if (OwnerHandler == null)
        {
            OwnerHandler = _OwnerHandler;
            InitPostion();
        }

        // Still null only when the passed handler was null as well.
        if (OwnerHandler == null)
        {
            DespawnImmediate();
        }
    }

    public void OnPetMoveStart(RsObjectHandler _OwnerHandler)
    {
        OnPetMoving = true;
    }

    public void OnPetMoveComplete(RsObjectHandler _OwnerHandler)
    {
        OnPetMoving = false;
        PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_stand01, true);
    }

    public void OnClick()
    {

    }

    private Coroutine m_Routine = null;

    /// <summary>
    /// Starts after 0.1 s, then checks once per second while the owner moves. Distances use
    /// Vector2, so z is ignored. With distanceFromOwner 3, an owner at (0,0) and a pet at (4,0)
    /// give dis 4, so the pet follows. In the Square field, a pet that is not the player's own
    /// follows only when the owner is nearer than the pet to OwnerTargetPosition.
    /// </summary>
    public IEnumerator PlayPetAI()
    {
        yield return new WaitForSeconds(0.1f);

        while (OnOwnerMoving)
        {
            if (OwnerHandler == null || PetHandler == null)
                yield break;

            if (Transform_OwnerHandler == null)
                Transform_OwnerHandler = OwnerHandler.transform;
            if (Transform_PetHandler == null)
                Transform_PetHandler = PetHandler.transform;

            float delay = 1.0f;
            float dis = Vector2.Distance(Transform_OwnerHandler.position, Transform_PetHandler.position);

            if (ObjectManager.instance.CurFieldType == FieldType.Square && isMyPet == false)
            {
                float Owner_DIS = Vector2.Distance(Transform_OwnerHandler.position, OwnerTargetPosition);
                float Pet_DIS = Vector2.Distance(Transform_PetHandler.position, OwnerTargetPosition);

                if (Owner_DIS < Pet_DIS && dis > RsPetManager.Get.distanceFromOwner)
                {
                    FollowToOnwer(FollowType.OTHERPET);
                }
            }
            else if (dis > RsPetManager.Get.distanceFromOwner)
            {
                FollowToOnwer(FollowType.MYPET);
            }

            yield return new WaitForSeconds(delay);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Compares the skeleton's current state name with the enum member's name.
    /// </summary>
    private bool IsPlayAnimation(ZenteDex.GameData.Ref_AnimationLists status)
    {
        if (PetHandler != null && PetHandler.SkelAnimControl != null && PetHandler.SkelAnimControl.CurrentAniStateName == status.ToString())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// MYPET looks for a walkable tile around the owner's current tile and moves the pet there. The
    /// walk animation starts only if the pet was idle. OTHERPET replays the path stored by
    /// MoveOnSquare. Exceptions are logged and swallowed.
    /// </summary>
    void FollowToOnwer(FollowType followType)
    {
        try
        {
            if (OwnerHandler == null || OwnerHandler.IsObjectActive == false)
                return;

            if (followType == FollowType.MYPET) // In Not SQUARE
            {
                TileCoord referenceCoord = OwnerHandler.CharObj.MyCoord;
                TileCoord baseCoord;
                if (RsFieldTileMgr.Get != null && RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, referenceCoord, referenceCoord, 3, 30, out baseCoord))
                {
                    if (!OnPetMoving) { PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_walk01); }
                    // Set before Move so CheckStop begins watching for a stall at once.
                    OnPetMoving = true;

                    if (PetHandler != null && PetHandler.IsObjectActive && PetHandler.CharObj.isActiveAndEnabled)
                    {
                        PetHandler.Move(baseCoord);
                    }
                }
            }
            else if (followType == FollowType.OTHERPET && SquarePaths != null) // In SQUARE
            {
                MoveOnSquareByPath(SquarePaths);
            }
        }
        catch (System.Exception e) { Debugger.LogError(e); }
        finally { }
    }

    /// <summary>
    /// Subscribed to the owner's direct-move event. It places the pet on a walkable tile near the
    /// given coordinate instead of walking it there, cancels any movement, refreshes depth sorting
    /// and plays stand. If no tile is found, nothing changes.
    /// </summary>
    public void MoveDirect(TileCoord baseCoord)
    {
        try
        {
            TileCoord findCoord;
            if (OwnerHandler.CharObj != null && PetHandler.CharObj != null)
            {
                if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, baseCoord, baseCoord, 1, 4, out findCoord))
                {
                    StopAllCoroutines();
                    PetHandler.CharObj.StopMoveCoroutine();
                    PetHandler.CharObj.StopByPath();
                    PetHandler.CharObj.SetPositionByTileCoord(findCoord, false);
                    RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "MoveDirect.MoveDirect Failed!", true);
                    OnPetMoving = false;
                    PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_stand01, true);
                }
            }
        }
        catch (System.Exception e) { Debugger.LogError(e); }
        finally { }
    }

    /// <summary>
    /// Finds a walkable tile near baseCoord and a path to it from the pet's tile. The path and the
    /// target's world position are stored for PlayPetAI's Square branch. Returns null when there is
    /// no pet, no tile, no path or an exception.
    /// </summary>
    public Dictionary<int, List<int>> MoveOnSquare(TileCoord baseCoord)
    {
        try
        {
            if (PetHandler == null || PetHandler.CharObj == null)
                return null;

            Dictionary<int, List<int>> resultPaths;
            TileCoord targetCoord;

            if (RsFieldTileMgr.Get != null && RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, baseCoord, baseCoord, 3, 30, out targetCoord))
            {
                if (RsFieldTileMgr.Get.PathFinder.FindPath(eRsWalkableKind.CharObject, PetHandler.CharObj.MyCoord, targetCoord, out resultPaths))
                {
                    SetSquarePaths(resultPaths, RsFieldTileMgr.Get.GetWorldPosByTileCoord(targetCoord));
                    return resultPaths;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        catch (System.Exception e) { Debugger.LogError(e); return null; }
    }

    /// <summary>
    /// Ignored while the pet is already moving, so a walk in progress is never restarted. ts is
    /// passed on to MoveByPath.
    /// </summary>
    public void MoveOnSquareByPath(Dictionary<int, List<int>> resultPaths, float ts = 0f)
    {
        if (!OnPetMoving)
        {
            PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_walk01);
            OnPetMoving = true;

            if (PetHandler != null && PetHandler.IsObjectActive && PetHandler.CharObj.isActiveAndEnabled)
            {
                PetHandler.CharObj.MoveByPath(resultPaths, null, ts);
            }
        }
    }

    public void StopMoveByPath()
    {
        if (PetHandler != null) { PetHandler.CharObj.StopByPath(); }
        OnPetMoveComplete(PetHandler);
    }

    private Dictionary<int, List<int>> SquarePaths = new Dictionary<int, List<int>>();
    private Vector2 OwnerTargetPosition;

    /// <summary>
    /// Keeps the given dictionary by reference, without copying it. Before that, the previously
    /// held dictionary is emptied.
    /// </summary>
    public void SetSquarePaths(Dictionary<int, List<int>> resultPaths, Vector2 targetPos)
    {
        SquarePaths.Clear();
        SquarePaths = resultPaths;
        OwnerTargetPosition = targetPos;
    }

    /// <summary>
    /// Does nothing when the pet already shows that state, even with force set. Otherwise force is
    /// passed through.
    /// </summary>
    public void PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists status, bool force = false)
    {
        if (PetHandler.SkelAnimControl.CurrentAniStateName != status.ToString())
        {
            PetHandler.SettingStartAnimInfo(status, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, force, ZenteDex.GameData.Ref_AnimationLists.Max);
        }
    }

    /// <summary>
    /// Turns the owner to face front and toward the pet, and the pet toward the owner. With the
    /// owner at x=2 and the pet at x=5, the owner's IsDirLeft is false and the pet's is true. The
    /// owner plays search_down and the pet plays happy.
    /// </summary>
    public void TouchAnimation()
    {
        try
        {
            Vector3 ownerPos = OwnerHandler.CharObj.GetPosition();
            Vector3 petPos = PetHandler.CharObj.GetPosition();
            OwnerHandler.SkelAnimControl.IsDirFront = true;
            OwnerHandler.SkelAnimControl.IsDirLeft = (petPos.x - ownerPos.x) < 0 ? true : false;
            ZenteDex.GameData.Ref_AnimationLists ownerHandlerStatus = ZenteDex.GameData.Ref_AnimationLists.search_down;
            if (OwnerHandler.SkelAnimControl.CurrentAniStateName != ownerHandlerStatus.ToString())
            {
                OwnerHandler.SettingStartAnimInfo(ownerHandlerStatus, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }

            PetHandler.SkelAnimControl.IsDirLeft = (petPos.x - ownerPos.x) > 0 ? true : false;
            PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_happy01, true);
        }
        catch (Exception e) { Debugger.LogError(e); }
    }

    /// <summary>
    /// Uses the same facing as TouchAnimation, but plays no pet animation.
    /// </summary>
    public void GiveFoodAnimation()
    {
        try
        {
            Vector3 ownerPos = OwnerHandler.CharObj.GetPosition();
            Vector3 petPos = PetHandler.CharObj.GetPosition();
            OwnerHandler.SkelAnimControl.IsDirFront = true;
            OwnerHandler.SkelAnimControl.IsDirLeft = (petPos.x - ownerPos.x) < 0 ? true : false;
            ZenteDex.GameData.Ref_AnimationLists ownerHandlerStatus = ZenteDex.GameData.Ref_AnimationLists.search_down;
            if (OwnerHandler.SkelAnimControl.CurrentAniStateName != ownerHandlerStatus.ToString())
            {
                OwnerHandler.SettingStartAnimInfo(ownerHandlerStatus, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }

            PetHandler.SkelAnimControl.IsDirLeft = (petPos.x - ownerPos.x) > 0 ? true : false;
        }
        catch (Exception e) { Debugger.LogError(e); }
    }

    public void LevelUpAnimation()
    {
        PetHandler.SkelAnimControl.IsDirLeft = true;
        PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists.Pet_levelup01);
    }

    /// <summary>
    /// Deactivating stops the pet handler's coroutines, which ends the follow loop.
    /// </summary>
    public void SetActive(bool flag)
    {
        if (PetHandler != null)
        {
            if (flag == false)
                PetHandler.StopAllCoroutines();
            PetHandler.IsObjectActive = flag;
        }
    }

    /// <summary>
    /// The coroutine runs on the manager, so this controller's StopAllCoroutines or Reset cannot
    /// cancel it.
    /// </summary>
    public void DespawnUnit()
    {
        RsPetManager.Get.StartCoroutine(Despawn());
    }

    private IEnumerator Despawn()
    {
        if (PetHandler != null)
        {
            // Stopped before the 1.5 s wait so the pet does not keep following while it waits to
            // be pooled.
            PetHandler.StopAllCoroutines();

            yield return new WaitForSeconds(1.5f);

            PetHandler.DespawnObject(false);
            ObjectPoolManager.instance.DespawnPet(PetHandler);
            Reset();
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Same as Despawn, without the delay. The handler goes back to the pool and the subscriptions
    /// are removed.
    /// </summary>
    public void DespawnImmediate()
    {
        if (PetHandler != null)
        {
            PetHandler.StopAllCoroutines();
            PetHandler.DespawnObject(false);
            ObjectPoolManager.instance.DespawnPet(PetHandler);
            Reset();
        }
    }

    /// <summary>
    /// Places the pet on a walkable tile near the owner's tile. It returns silently if either
    /// handler or CharObj is missing.
    /// </summary>
    public void InitPostion()
    {
        try
        {
            if (OwnerHandler == null || PetHandler == null)
                return;

            if (OwnerHandler.CharObj == null || PetHandler.CharObj == null)
                return;

            TileCoord baseCoord;
            if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, OwnerHandler.CharObj.MyCoord, OwnerHandler.CharObj.MyCoord, 3, 30, out baseCoord))
            {
                PetHandler.CharObj.MyCoord = baseCoord;
                PetHandler.CharObj.SetPositionByTileCoord(baseCoord);
            }
        }
        catch (System.Exception e) { Debugger.LogError(e); }
    }
}
