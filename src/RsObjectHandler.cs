/*
 * Spawns and owns one displayed object per component, either a pooled character (player, friend,
 * NPC, pet or custom look) or a field or farm placement object, chosen by DisplayType and an ID,
 * and keeps that object's transform, scale, sorting order, NGUI clipping and tint in step with its
 * own GameObject. Every instance registers itself in a static dictionary keyed by DisplayType, and
 * the static helpers walk it to despawn, occlude, retitle or stop all handlers at once. Awake
 * registers, OnEnable spawns, OnDisable marks the registry for DespawnProcess, and OnDestroy
 * unregisters and despawns. For characters it also runs tile path-finding moves and attach
 * actions, the name title and speech balloon that follow the character, the off-screen indicator,
 * and costume effect buffs re-fired on a timer from Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsObjectHandler : MonoBehaviour
{
    #region enum & class
    /// <summary>
    /// Selects where SpawnObject gets its look and ID: ObjectID and ObjectLook switch on this
    /// value, and it is also the key under which the handler is filed in HandlerDic.
    /// </summary>
    public enum eDisplay
    {
        MyChar,
        Friend,
        Npc,
        CloneMyChar,
        CustomCharWithID,
        FieldObject,
        FarmObject,
        RandomTestChar,
        VisitChar,
        SquareChar,
        Pet
    }

    /// <summary>
    /// SpawnOption에 들어갈 수 있는 옵션 값들.
    /// 각 값들은 비트로 동작하여, 동시에 사용 가능
    /// </summary>
    [System.FlagsAttribute]
    public enum eOption
    {
        /// <summary>
        /// Each option is its own bit, so the default UsePool | AttachToChild is 1 | 2 = 3, and
        /// each Is... property below tests one bit by masking SpawnOption with it.
        /// </summary>
        UsePool = 1,
        AttachToChild = 2,
        ClippingByNGUI = 4,
        UnDefined0 = 8,
        UnDefined1 = 16,
        AlwaysUpdateTransfromRect = 32,
        TransformByUIRect = 64,
        UseColor = 128,
        IgnoreSound = 256,
        IgnoreEffect = 512,
        IgnoreUnregisterMaterialAtDisable = 1024,
        IgnoreDialogIdea = 2048,
        ZValueAutoSetting = 4096
    }

    /// <summary>
    /// Flags returned by Move and Invoke_Move_Param, and they combine: a teleport followed by an
    /// action gives MoveImmediate | DoAction = 4 | 16 = 20. A result of 0 means nothing was done,
    /// e.g. no tile manager, an inactive object or character, or already on the target with no
    /// action.
    /// </summary>
    [System.FlagsAttribute]
    public enum eMoveResult
    {
        WaitForSeconds = 1,
        MoveByPath = 2,
        MoveImmediate = 4,
        MoveFailed = 8,
        DoAction = 16
    }

    /// <summary>
    /// Chooses the balloon prefab and sub-state in SetDialogText: Idea uses the Dialog02 prefab and
    /// the others use Dialog01, and Idea is dropped entirely when IgnoreDialogIdea is set.
    /// </summary>
    public enum eDialogKind
    {
        Normal,
        Visitor,
        Idea,
        Emotion,
    }

    /// <summary>
    /// Entry stored in the HandlerDic lists; UnRegister finds entries by comparing their Handler
    /// reference.
    /// </summary>
    public class RegisterData
    {
        public RsObjectHandler Handler = null;

        public RegisterData(RsObjectHandler handler)
        {
            Handler = handler;
        }
    }
    #endregion

    /// <summary>
    /// Static registry of live handlers, one list per DisplayType. Register inserts the newest
    /// handler at index 0, so lookups such as GetUniqueRoomChar find the most recently registered
    /// match first. The key is the DisplayType at registration time.
    /// </summary>
    private static Dictionary<eDisplay, List<RegisterData>> HandlerDic = new Dictionary<eDisplay, List<RegisterData>>();    
    /// <summary>
    /// Set by any OnDisable and consumed by DespawnProcess, so its scan of all handlers runs only
    /// after some handler was disabled.
    /// </summary>
    public static bool IsDirtyDespawnProcess = false;
    /// <summary>
    /// True while this instance is in HandlerDic; Register returns early on it, which keeps Awake
    /// and SetDisplayType from adding the handler twice.
    /// </summary>
    protected bool IsRegistered = false;
    /// <summary>
    /// Change this at runtime only through SetDisplayType: UnRegister looks the handler up under
    /// the current value, so a direct assignment leaves the entry filed under the old key.
    /// </summary>
    public eDisplay DisplayType = eDisplay.CloneMyChar;
    /// <summary>
    /// Used as ObjectID and as the ID of the default NPC look when DisplayType is Npc;
    /// DespawnObject resets it to 0 unless it is asked to keep IDs.
    /// </summary>
    [RsDisplay("DisplayType", (int)eDisplay.Npc, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcNpcData, true, true)]
    public int DisplayNpcID = 0;
    [RsDisplay("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcPlacementObject, true, true)]
    public int DisplayFieldObjectID = 0;
    [RsDisplay("DisplayType", (int)eDisplay.FarmObject, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcFarmingObject_FarmId, true, true)]
    public int DisplayFarmObjectID = 0;
    /// <summary>
    /// Pet ID and evolution level feed the RsCharLookDefault that ObjectLook builds for Pet; the
    /// cached look is rebuilt only when the ID changes, not when only the level changes.
    /// </summary>
    [RsDisplay("DisplayType", (int)eDisplay.Pet, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcPetData, true, true)]
    public int DisplayPetID = 0;
    [RsDisplay("DisplayType", (int)eDisplay.Pet, RsDisplayAttribute.eOperatorKind.Equal)]
    public int DisplayPetEvolutionLv = 0;
    /// <summary>
    /// Most bits are read inside SpawnObject, so changing them on a spawned handler takes effect on
    /// the next SpawnObject call; AttachToChild and AlwaysUpdateTransfromRect are also read every
    /// frame, and IgnoreDialogIdea at each dialog call.
    /// </summary>
    [RsBitMask(typeof(eOption))]
    public eOption SpawnOption = eOption.UsePool | eOption.AttachToChild;
    /// <summary>
    /// Up to two NGUI rects that clip the spawned renderers when ClippingByNGUI is set; SpawnObject
    /// copies them and their softness onto every RsRendererClippingByNGUI of the depth checker, and
    /// clears them when the option is off.
    /// </summary>
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.ClippingByNGUI })]
    public UIRect ClippingRectFirst = null;
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.ClippingByNGUI })]
    [RsDisplay("ClippingRectFirst", typeof(UIPanel), false)]
    public Vector2 ClippingFirstSoftness = new Vector2();
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.ClippingByNGUI })]
    public UIRect ClippingRectSecond = null;
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.ClippingByNGUI })]
    [RsDisplay("ClippingRectSecond", typeof(UIPanel), false)]
    public Vector2 ClippingSecondSoftness = new Vector2();
    /// <summary>
    /// Rect and size kind that SetTransformByNGUIRect uses to fit the object into a UI widget;
    /// TargetNGUIRectKind also picks the placement object's UI animation in SpawnObject (Small and
    /// Preview play UI_Inventory, Large plays UI_Shop).
    /// </summary>
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.TransformByUIRect })]
    public UIRect TransformRect = null;
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.TransformByUIRect })]
    public eNGUIRectKind TargetNGUIRectKind = eNGUIRectKind.Small;
    /// <summary>
    /// Tint applied through SettingVisibleColor when UseColor is set; DespawnObject resets the
    /// sprite tint to white before handing the object back.
    /// </summary>
    [RsDisplay("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, new int[] { (int)eOption.UseColor })]
    public Color VisibleColor = RsColor.white;

    /// <summary>
    /// OnEnable spawns only when SpawnAtActive is true; DespawnProcess despawns a disabled handler
    /// only when DespawnAtInActive is true.
    /// </summary>
    public bool SpawnAtActive = true;
    public bool DespawnAtInActive = true;

    /// <summary>
    /// Initial facing copied onto the character and its skeleton in SpawnObject; field objects do
    /// not use these.
    /// </summary>
    [RsDisplay("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)]
    public bool StartDirIsLeft = true;
    [RsDisplay("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)]
    public bool StartDirIsFront = true;
    /// <summary>
    /// Animation state and attached skin played at spawn unless a SettingStartAnimInfo request is
    /// pending; SettingStartAnimInfo also overwrites them, so a later respawn replays the last
    /// requested animation.
    /// </summary>
    [RsDisplay("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual, typeof(Ref_AnimationLists), true, 0, new int[] { 1010 })]
    public string StartAniState = Ref_AnimationLists.stand01.ToString();
    public string StartAttachedSkin = string.Empty;

    /// <summary>
    /// Marks the room's own or friend character: Register records the first such MyChar and Friend
    /// handler as UniqueRoomCharHandler and UniqueRoomFriendHandler, and titles, outer balloons,
    /// idea scripts and square network messages key off those slots.
    /// </summary>
    [RsDisplay("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)]
    public bool IsUniqueRoomChar = false;
    public bool IsAttachToChild { get { return (SpawnOption & eOption.AttachToChild) == eOption.AttachToChild ? true : false; } }
    public bool IsUsePool { get { return (SpawnOption & eOption.UsePool) == eOption.UsePool ? true : false; } }
    public bool IsClippingByNGUI { get { return (SpawnOption & eOption.ClippingByNGUI) == eOption.ClippingByNGUI ? true : false; } }
    public bool IsTransformByUIRect { get { return (SpawnOption & eOption.TransformByUIRect) == eOption.TransformByUIRect ? true : false; } }
    public bool IsUseColor { get { return (SpawnOption & eOption.UseColor) == eOption.UseColor ? true : false; } }
    public bool IsIgnoreSound { get { return (SpawnOption & eOption.IgnoreSound) == eOption.IgnoreSound ? true : false; } }
    public bool IsIgnoreEffect { get { return (SpawnOption & eOption.IgnoreEffect) == eOption.IgnoreEffect ? true : false; } }
    public bool IsAlwaysUpdateTransformRect { get { return (SpawnOption & eOption.AlwaysUpdateTransfromRect) == eOption.AlwaysUpdateTransfromRect; } }
    /// <summary>
    /// Every display type except FieldObject and FarmObject counts as a character, Pet included.
    /// </summary>
    public bool DisplayIsChar { get { return DisplayType != eDisplay.FieldObject && DisplayType != eDisplay.FarmObject; } }
    public bool DisplayIsFieldObject { get { return DisplayType == eDisplay.FieldObject; } }
    public bool DisplayIsFarmObject { get { return DisplayType == eDisplay.FarmObject; } }
    public bool DisplayIsPet { get { return DisplayType == eDisplay.Pet; } }
    /// <summary>
    /// UI-layer handlers are left out of SetOcclusionByUI and give their object the UI spawn type
    /// instead of Field.
    /// </summary>
    public bool IsLayerUI { get { return this.gameObject.layer == RsGameLayer.UI; } }
    public bool IsIgnoreUnregisterMaterialAtDisable { get { return (SpawnOption & eOption.IgnoreUnregisterMaterialAtDisable) == eOption.IgnoreUnregisterMaterialAtDisable; } }
    public bool IsIgnoreDialogIdea { get { return (SpawnOption & eOption.IgnoreDialogIdea) == eOption.IgnoreDialogIdea; } }
    public bool IsZValueAutoSetting { get { return (SpawnOption & eOption.ZValueAutoSetting) == eOption.ZValueAutoSetting; } }

    /// <summary>
    /// Last sorting layer and order handed to SettingSortingOrder; ReSettingSortingOrder reapplies
    /// them when there is no RsUISortingOrderSetting on this GameObject.
    /// </summary>
    protected int SortingOrder = 0;
    [RsDisplay("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)]
    public bool ApplyMyLossyScale = false;
    protected bool IsAdded_ZValueAutoSettingList = false;
    /// <summary>
    /// Shared by all handlers; its sign picks the layout mode Update uses for ZValueAutoSetting
    /// handlers: positive stacks local z by this step, negative renumbers front and back sorting
    /// orders, and 0 does neither.
    /// </summary>
    public static float ZValueAutoSettingGap = -1f;
    /// <summary>
    /// ZValueAutoSetting handlers in enable order; OnEnable appends and OnDisable removes. The
    /// modified flag below is set only on additions, so after a removal the remaining entries keep
    /// their old z or sorting values until the next addition.
    /// </summary>
    private static List<RsObjectHandler> ZValueAutoSettingList = new List<RsObjectHandler>();
    private static bool IsModified_ZValueAutoSettingList = false;
    protected string SortingLayerName = "Default";
    /// <summary>
    /// Cached look for the Npc and Pet display types; ObjectLook rebuilds it when the kind or ID no
    /// longer matches, and DespawnObject clears it unless IDs are kept.
    /// </summary>
    protected RsCharLookDefault NpcLook = null;
    /// <summary>
    /// Look supplied by InitCustomObject for the custom, random test, visit and square types;
    /// ObjectID reads the character ID from it and returns 0 while it is null.
    /// </summary>
    protected ICharLook CustomCharLook = null;
    protected long FieldObjectUniqueKey = -1;
    /// <summary>
    /// Two independent reasons to hide: the spawned object is shown only while mIsObjectActive is
    /// true and mIsOcclusionByUI is false.
    /// </summary>
    protected bool mIsObjectActive = true;
    protected bool mIsOcclusionByUI = false;

    /// <summary>
    /// Setting this reapplies the combined visibility and copies the same value onto the local
    /// player's pet handler, unless this handler is that pet; when the pet's own setter runs it
    /// skips the copy because it is the pet, so there is no recursion.
    /// </summary>
    public bool IsObjectActive
    {
        get { return mIsObjectActive; }
        set
        {
            mIsObjectActive = value;
            SetObjectRealActive(mIsObjectActive && !mIsOcclusionByUI);

            if (RsPetManager.MyPetAICtrl != null && RsPetManager.MyPetAICtrl.PetHandler != null && RsPetManager.MyPetAICtrl.PetHandler != this)
            {
                RsPetManager.MyPetAICtrl.PetHandler.IsObjectActive = value;
            }
        }
    }

    /// <summary>
    /// Set for all non-UI handlers by SetOcclusionByUI; with IsObjectActive true, setting this true
    /// hides the object and setting it false shows it again.
    /// </summary>
    public bool IsOcclusionByUI
    {
        get { return mIsOcclusionByUI; }
        set
        {
            mIsOcclusionByUI = value;
            SetObjectRealActive(mIsObjectActive && !mIsOcclusionByUI);
        }
    }

    /// <summary>
    /// 멤버 변수가 private 속성으로 되어 있으면, Inspector 창에 노출이 안되므로,
    /// 붙여놓은 GameObject에 Transfrom 정보를 display 하기 위해서 만들어 놓은 public Transfrom 변수.
    /// 값은 항상 mTrans에만 동일하게 넣어줘야 하므로 set 함수는 없다.
    /// </summary>
    public Transform MyTransform { get { if (mTrans == null) mTrans = this.transform; return mTrans; } }
    /// <summary>
    /// Backing cache for MyTransform, filled on first access.
    /// </summary>
    protected Transform mTrans = null;

    protected RsObjectChar mCharObject = null;
    protected RsFieldObject mFieldObject = null;

    /// <summary>
    /// Weak reference behind DoAttachTargetCtrl, so this handler does not keep the action
    /// controller reachable by itself.
    /// </summary>
    protected System.WeakReference mWeakActionCtrl = null;
    [System.NonSerialized]
    public RsUICharOuterPosBalloon OuterBallon = null;
    /// <summary>
    /// Anchor for the balloon dialog when the skeleton gives no UI_Cinfo position; MyTransform is
    /// used when this is null.
    /// </summary>
    public Transform TitleTransform = null;

    [System.NonSerialized]
    [HideInInspector]
    public int ItemId_IndicatorCheck = 0;

    /// <summary>
    /// Sorting component on the same GameObject, if any; Awake subscribes to its callbacks, and the
    /// negative-gap pass in Update writes its m_AddSortingOrder.
    /// </summary>
    private RsUISortingOrderSetting MySortingOrderSetting = null;

    /// <summary>
    /// Tracks a SettingStartAnimInfo request: WaitSpawn means it arrived before any object existed
    /// and SpawnObject must replay it; SettingComplete means it was applied, and a later respawn
    /// still replays it instead of the default animation.
    /// </summary>
    protected enum eAnimSettingState
    {
        None,
        WaitSpawn,
        SettingComplete
    }

    /// <summary>
    /// Arguments of the last SettingStartAnimInfo call, kept so SpawnObject can replay them once an
    /// object exists.
    /// </summary>
    protected eAnimSettingState Setting_State = eAnimSettingState.None;
    protected string Setting_AniName;
    protected string Setting_AttachedSkinName;
    protected bool Setting_ForceAni;
    protected string Setting_PrevAniName;
    protected RsSkelAnimControl.ePlayType Setting_PlayType = RsSkelAnimControl.ePlayType.AutoSetting;

    public delegate void _OnMoveStart(RsObjectHandler OwnerHandler);
    public delegate void _OnMoveComplete(RsObjectHandler OwnerHandler);
    public delegate void _OnMoveDirectly(TileCoord targetCoord);
    public delegate void _OnActionArrivedTargetCoord();
    public delegate void _OnLastMoveTargetCoordChanged(TileCoord newCoord);

    /// <summary>
    /// Callbacks owned by callers: OnMoveDirectly fires when a character is placed on a tile
    /// without walking (teleport fallback, farming and food actions), and
    /// OnLastMoveTargetCoordChanged fires from the LastMoveTargetCoord setter when a path move
    /// starts. MoveAndComplete stores m_onActionArrivedTargetCoord.
    /// </summary>
    public _OnMoveStart OnMoveStart = null;
    public _OnMoveComplete OnMoveComplete = null;
    public _OnMoveDirectly OnMoveDirectly = null;
    public _OnLastMoveTargetCoordChanged OnLastMoveTargetCoordChanged = null;
    public _OnActionArrivedTargetCoord m_onActionArrivedTargetCoord = null;

    /// <summary>
    /// Start and target of the last successful path move, which LastMovePlay uses to replay it.
    /// </summary>
    private TileCoord LastMoveStartCoord = new TileCoord();
    private TileCoord mLastMoveTargetCoord = new TileCoord();

    /// <summary>
    /// Arguments that Move saves for a delayed Invoke_Move call, because Unity's Invoke cannot pass
    /// parameters.
    /// </summary>
    private RsFieldActionCtrl InvokeActionCtrl = null;
    private TileCoord InvokeTargetCoord = new TileCoord();
    /// <summary>
    /// Nickname, profile URL and title for custom characters; ShowTitle uses the nickname and
    /// title, and SpawnObject passes the profile URL to SpawnOuterBallon.
    /// </summary>
    [HideInInspector]
    public string CustomChar_NickName = null;
    [HideInInspector]
    public string CustomChar_ProfileUrl = null;
    [HideInInspector]
    public string CustomChar_Title = null;

    /// <summary>
    /// One balloon dialog per handler, created lazily by SetTitle or SetDialogText from
    /// RsUIGlobalDialogMgr and closed by DespawnObject, SetHideBallonDialog and OnDestroy.
    /// </summary>
    private RsUIWindowBalloonDialog BalloonDialog = null;
    /// <summary>
    /// Name and title last shown, so SetDialogText can restore them after swapping the balloon to
    /// another prefab.
    /// </summary>
    protected string LastSettingName = null;
    protected string LastSettingTitle = null;

    /// <summary>
    /// Applies the combined visibility to whichever spawned objects exist; showing also refreshes
    /// the title and restarts StartAniState, while hiding also hides the title and the off-screen
    /// indicator.
    /// </summary>
    protected void SetObjectRealActive(bool active)
    {
        if (mCharObject != null)
        {
            mCharObject.gameObject.SetActive(active);
        }

        if (mFieldObject != null)
        {
            mFieldObject.gameObject.SetActive(active);
        }

        if (active)
        {
            ShowTitle();
            initCharAnimation();
        }
        else
        {
            HideTitle();

            if (OuterBallon != null)
            {
                OuterBallon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// ID of the object to spawn: the player's or friend's character ID from RsGlobalUserMgr, the
    /// configured ID for Npc, FieldObject, FarmObject and Pet, or the custom look's ID. SpawnObject
    /// treats 0 or less as nothing to spawn; e.g. a CustomCharWithID handler before
    /// InitCustomObject gives 0 and spawns nothing.
    /// </summary>
    protected int ObjectID
    {
        get
        {
            if (DisplayType == eDisplay.MyChar || DisplayType == eDisplay.CloneMyChar)
            {
                return RsGlobalUserMgr.Get.MyData.Char.Char_ID;
            }
            else if (DisplayType == eDisplay.Friend)
            {
                return RsGlobalUserMgr.Get.FriendData.Char.Char_ID;
            }
            else if (DisplayType == eDisplay.Npc)
            {
                return DisplayNpcID;
            }
            else if (DisplayType == eDisplay.CustomCharWithID
                || DisplayType == eDisplay.RandomTestChar
                || DisplayType == eDisplay.VisitChar
                || DisplayType == eDisplay.SquareChar)
            {
                if (CustomCharLook != null)
                    return CustomCharLook.GetCharID();
                return 0;
            }
            else if (DisplayType == eDisplay.FieldObject)
            {
                return DisplayFieldObjectID;
            }
            else if (DisplayType == eDisplay.FarmObject)
            {
                return DisplayFarmObjectID;
            }
            else if (DisplayType == eDisplay.Pet)
            {
                return DisplayPetID;
            }

            return 0;
        }
    }

    /// <summary>
    /// Look used to spawn and dress a character: global user data for MyChar, CloneMyChar and
    /// Friend (null until MyData is initialised), a cached default look for Npc and Pet, and
    /// CustomCharLook for the custom types. Field and farm types return null, which also keeps
    /// SpawnObject out of its character branch.
    /// </summary>
    protected ICharLook ObjectLook
    {
        get
        {
            if (DisplayType == eDisplay.MyChar || DisplayType == eDisplay.CloneMyChar)
            {
                if (RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.IsInit)
                    return RsGlobalUserMgr.Get.MyData.Char;
                return null;
            }
            else if (DisplayType == eDisplay.Friend)
            {
                if (RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.IsInit)
                    return RsGlobalUserMgr.Get.FriendData.Char;
                return null;
            }
            else if (DisplayType == eDisplay.Npc)
            {
                // The cached look is rebuilt only when it is missing, was built as a pet, or
                // carries another ID; e.g. changing DisplayNpcID from 10 to 11 makes the next read
                // create a new look.
                if (NpcLook == null || NpcLook.GetCharKind() != eRsCharKind.Npc || NpcLook.GetCharID() != DisplayNpcID)
                {
                    NpcLook = new RsCharLookDefault(eRsCharKind.Npc, DisplayNpcID, 0, 0);
                }
                return NpcLook;
            }
            else if (DisplayType == eDisplay.CustomCharWithID)
            {
                return CustomCharLook;
            }
            else if (DisplayType == eDisplay.RandomTestChar)
            {
                return CustomCharLook;
            }
            else if (DisplayType == eDisplay.VisitChar)
            {
                return CustomCharLook;
            }
            else if (DisplayType == eDisplay.SquareChar)
            {
                return CustomCharLook;
            }
            else if (DisplayType == eDisplay.Pet)
            {
                if (NpcLook == null || NpcLook.GetCharKind() != eRsCharKind.Pet || NpcLook.GetCharID() != DisplayPetID)
                {
                    NpcLook = new RsCharLookDefault(eRsCharKind.Pet, DisplayPetID, 0, DisplayPetEvolutionLv);
                }
                return NpcLook;
            }

            return null;
        }
    }

    public RsObjectChar CharObj { get { return mCharObject; } }
    public RsFieldObject FieldObj { get { return mFieldObject; } }

    /// <summary>
    /// The spawned object as its common depth-checker type, preferring the character; transform
    /// syncing, clipping, layers and sorting all go through this.
    /// </summary>
    public RsFieldDepthChecker DepthChecker
    {
        get
        {
            if (mCharObject != null)
                return mCharObject;
            if (mFieldObject != null)
                return mFieldObject;
            return null;
        }
    }

    /// <summary>
    /// Skeleton animation controller of the spawned object, or null before spawn; UpdateEffectBuff
    /// uses the null case to defer buffs until SpawnObject runs.
    /// </summary>
    public RsSkelAnimControl SkelAnimControl
    {
        get
        {
            if (mCharObject != null)
                return mCharObject.GetSkelAnimControl();
            if (mFieldObject != null)
                return mFieldObject.GetSkelAnimControl();
            return null;
        }
    }

    /// <summary>
    /// The action controller this handler is attached to. Setting a different value points the new
    /// controller's AttachedHandler at this handler and clears the old controller's
    /// AttachedHandler; the old one is read before the reference is replaced so it can still be
    /// reached. Setting the same value does nothing.
    /// </summary>
    public RsFieldActionCtrl DoAttachTargetCtrl
    {
        get
        {
            if (mWeakActionCtrl != null && mWeakActionCtrl.Target != null)
                return mWeakActionCtrl.Target as RsFieldActionCtrl;
            return null;
        }
        set
        {
            RsFieldActionCtrl prevCtrl = DoAttachTargetCtrl;
            if (value != prevCtrl)
            {
                if (value != null)
                {
                    mWeakActionCtrl = new System.WeakReference(value);

                    // Attaching the room's friend character also shows a friend script of the
                    // sit-chair type.
                    if (this == UniqueRoomFriendHandler)
                    {
                        ShowFriendScript(Type_FriendScriptType.FSSITCHAIR);
                    }

                    value.AttachedHandler = this;
                }
                else
                {
                    mWeakActionCtrl = null;
                }

                if (prevCtrl != null)
                {
                    prevCtrl.AttachedHandler = null;
                }
            }
        }
    }

    /// <summary>
    /// A title is drawn for the room's own or friend character and for visiting characters;
    /// SpawnObject and SetActiveTitleAll check this.
    /// </summary>
    public bool IsDrawTitle
    {
        get
        {
            if ((DisplayType == eDisplay.MyChar && IsUniqueRoomChar)
                || (DisplayType == eDisplay.Friend && IsUniqueRoomChar)
                || DisplayType == eDisplay.VisitChar)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The off-screen indicator is used only on the Character layer, for the room's own or friend
    /// character, NPCs, visitors and square characters.
    /// </summary>
    public bool IsDrawOuterBalloon
    {
        get
        {
            if (this.gameObject.layer == RsGameLayer.Character)
            {
                if ((DisplayType == eDisplay.MyChar && IsUniqueRoomChar)
                    || (DisplayType == eDisplay.Friend && IsUniqueRoomChar)
                    || DisplayType == eDisplay.Npc
                    || DisplayType == eDisplay.VisitChar
                    || DisplayType == eDisplay.SquareChar)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Hooks the sorting component's callbacks so its order changes reach the spawned renderers
    /// through SettingSortingOrder, then registers under the DisplayType set in the inspector.
    /// Registration here and removal in OnDestroy keep a disabled handler in the registry, which
    /// DespawnProcess relies on to find it.
    /// </summary>
    public void Awake()
    {
        MySortingOrderSetting = this.gameObject.GetComponent<RsUISortingOrderSetting>();

        if (MySortingOrderSetting != null)
        {
            MySortingOrderSetting.OnChangeSortingOrder += SettingSortingOrder;
            MySortingOrderSetting.GetUpdateRendererTarget += GetUpdateRendererTarget;
        }

        Register(this);
    }

    /// <summary>
    /// SpawnObject itself returns early when the GameObject is not active in hierarchy; the handler
    /// joins the shared ZValueAutoSetting list once and flags it for relayout in the next Update.
    /// </summary>
    public void OnEnable()
    {
        if (SpawnAtActive)
            SpawnObject();

        if (IsZValueAutoSetting)
        {
            if (!ZValueAutoSettingList.Contains(this))
            {
                ZValueAutoSettingList.Add(this);
                IsAdded_ZValueAutoSettingList = true;
                IsModified_ZValueAutoSettingList = true;
            }
        }
    }

    /// <summary>
    /// Hides the title and marks the registry dirty; the object itself stays spawned until
    /// DespawnProcess runs and finds this handler inactive.
    /// </summary>
    public void OnDisable()
    {
        HideTitle();
        IsDirtyDespawnProcess = true;

        if (IsAdded_ZValueAutoSettingList)
        {
            ZValueAutoSettingList.Remove(this);
            IsAdded_ZValueAutoSettingList = false;
        }
    }

    /// <summary>
    /// Closes the balloon and leaves the registry; UnRegister also despawns the object without
    /// keeping IDs.
    /// </summary>
    public void OnDestroy()
    {
        if (BalloonDialog != null)
        {
            BalloonDialog.CloseBalloon(true);
        }
        UnRegister(this);
    }

    /// <summary>
    /// Files the handler under its current DisplayType, creating the list on first use. The unique
    /// room slots take the first unique MyChar or Friend handler and are not overwritten while
    /// already set; UnRegister clears them.
    /// </summary>
    private static void Register(RsObjectHandler handler)
    {
        if (handler.IsRegistered)
            return;

        List<RegisterData> dataList;
        if (HandlerDic.TryGetValue(handler.DisplayType, out dataList) == false)
        {
            dataList = new List<RegisterData>();
            HandlerDic.Add(handler.DisplayType, dataList);
        }

        if (handler.IsUniqueRoomChar)
        {
            if (handler.DisplayType == eDisplay.MyChar)
            {
                if (UniqueRoomCharHandler == null)
                {
                    UniqueRoomCharHandler = handler;
                }
            }
            else if (handler.DisplayType == eDisplay.Friend)
            {
                if (UniqueRoomFriendHandler == null)
                {
                    UniqueRoomFriendHandler = handler;
                }
            }
        }

        handler.IsRegistered = true;
        dataList.Insert(0, new RegisterData(handler));
    }

    /// <summary>
    /// Finds the handler's entry under its current DisplayType, clears any unique room slot it
    /// holds, removes the entry and despawns the object with IsSaveObjectId false, which resets its
    /// display IDs and looks.
    /// </summary>
    private static void UnRegister(RsObjectHandler handler)
    {
        List<RegisterData> dataList;
        if (HandlerDic.TryGetValue(handler.DisplayType, out dataList) == false)
            return;

        RegisterData removeData = null;
        for (int i = 0; i < dataList.Count; ++i)
        {
            RegisterData data = dataList[i];
            if (data.Handler == handler)
            {
                removeData = data;
            }
        }

        if (removeData != null)
        {
            if (UniqueRoomCharHandler == removeData.Handler)
                UniqueRoomCharHandler = null;
            if (UniqueRoomFriendHandler == removeData.Handler)
                UniqueRoomFriendHandler = null;
            if (removeData.Handler != null) removeData.Handler.IsRegistered = false;

            dataList.Remove(removeData);

            if (null != removeData.Handler)
                removeData.Handler.DespawnObject();
        }
    }

    /// <summary>
    /// Despawns the object of every registered handler but keeps their IDs, so a later SpawnObject
    /// can recreate the same objects.
    /// </summary>
    public static void DespawnAllObject()
    {
        if (HandlerDic != null)
        {
            IDictionaryEnumerator e = HandlerDic.GetEnumerator();
            List<RegisterData> dataList = null;
            while (e.MoveNext())
            {
                dataList = e.Value as List<RegisterData>;

                if (dataList != null)
                {
                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        RegisterData data = dataList[i];
                        if (data.Handler != null)
                            data.Handler.DespawnObject(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 모든 캐릭터 혹은 배치물 등 상호작용이 가능한 오브젝트에게 UI에 가려지는 효과를 부여함
    /// (부여 대상이 필드가 아닌 경우 : 새치기인가요?와 같은 NPC 캐릭터)
    /// </summary>
    public static void SetOcclusionByUI(bool occlusion)
    {
        // Only non-UI-layer handlers are occluded, so characters previewed on the UI layer keep
        // their visibility.
        if(HandlerDic != null)
        {
            IDictionaryEnumerator ie = HandlerDic.GetEnumerator();
            List<RegisterData> dataList = null;

            while (ie.MoveNext())
            {
                dataList = ie.Value as List<RegisterData>;

                if (dataList != null)
                {
                    for(int i = 0; i < dataList.Count; ++i)
                    {
                        RegisterData iData = dataList[i];

                        if (iData.Handler != null && !iData.Handler.IsLayerUI)
                            iData.Handler.IsOcclusionByUI = occlusion;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refiles the handler under the new key: UnRegister first (which despawns and clears IDs),
    /// then assign, then Register. Nothing is spawned here, so the caller has to spawn again
    /// afterwards, e.g. through SpawnObject or InitCharObject.
    /// </summary>
    public void SetDisplayType(eDisplay display)
    {
        if (IsRegistered)
        {
            UnRegister(this);
        }
        DisplayType = display;
        if (IsRegistered == false)
        {
            Register(this);
        }
    }

    /// <summary>
    /// The ZValueAutoSetting layout is global: whichever handler's Update runs first after the list
    /// changed lays out every entry and clears the flag, so the work happens once per change rather
    /// than once per handler.
    /// </summary>
    void Update()
    {
        if (IsModified_ZValueAutoSettingList && ZValueAutoSettingList.Count > 0)
        {
            // Positive gap: entries get local z 0, -gap, -2·gap and so on in list order; e.g. gap
            // 0.5 and three entries give z 0, -0.5 and -1.0.
            if (ZValueAutoSettingGap > 0)
            {
                float zValue = 0f;

                for (int i = 0; i < ZValueAutoSettingList.Count; ++i)
                {
                    RsObjectHandler target = ZValueAutoSettingList[i];
                    Vector3 targetPos = target.MyTransform.localPosition;
                    targetPos.z = zValue;
                    zValue -= ZValueAutoSettingGap;
                    target.MyTransform.localPosition = targetPos;
                }
            }
            else if (ZValueAutoSettingGap < 0)
            {

                // Negative gap: entries whose sorting setting is a front type get extra orders 0,
                // 1, 2 in list order, and in a second pass back types get 0, -1, -2, so each later
                // front entry gets a higher order and each later back entry a lower one. Handlers
                // without RsUISortingOrderSetting are skipped.
                int addSortingOrder = 0;
                for (int i = 0; i < ZValueAutoSettingList.Count; ++i)
                {
                    RsObjectHandler ZObject = ZValueAutoSettingList[i];
                    
                    if (ZObject.MySortingOrderSetting != null)
                    {
                        if (ZObject.MySortingOrderSetting.m_SettingType == RsUISortingOrderSetting.eSettingType.Panel_Front ||
                            ZObject.MySortingOrderSetting.m_SettingType == RsUISortingOrderSetting.eSettingType.Widget_Front)
                        {
                            ZObject.MySortingOrderSetting.m_AddSortingOrder = addSortingOrder;
                            addSortingOrder += 1;
                            ZObject.MySortingOrderSetting.SortingOrderReSet();
                        }
                    }
                }

                addSortingOrder = 0;
                for (int i = 0; i < ZValueAutoSettingList.Count; ++i)
                {
                    RsObjectHandler ZObject = ZValueAutoSettingList[i];

                    if (ZObject.MySortingOrderSetting != null)
                    {
                        if (ZObject.MySortingOrderSetting.m_SettingType == RsUISortingOrderSetting.eSettingType.Panel_Back ||
                            ZObject.MySortingOrderSetting.m_SettingType == RsUISortingOrderSetting.eSettingType.Widget_Back)
                        {
                            ZObject.MySortingOrderSetting.m_AddSortingOrder = addSortingOrder;
                            addSortingOrder -= 1;
                            ZObject.MySortingOrderSetting.SortingOrderReSet();
                        }
                    }
                }

            }

             
            // Cleared even when the gap is 0, so a zero gap discards the pending relayout.
            IsModified_ZValueAutoSettingList = false;
        }

        // Per-frame work for this handler only: follow this transform, update the off-screen
        // indicator and re-fire timed costume effects.
        UpdateObjectTransform();
        CheckOuterBallon();
        UpdateIntervalEffectBuff();
    }

    void LateUpdate()
    {
        UpdateBalloonDialog();
    }

    private void CheckOuterBallon()
    {
        // Any exception from the indicator update is caught and discarded, so Update still goes on
        // to UpdateIntervalEffectBuff.
        try
        {
            if (OuterBallon != null && IsDrawOuterBalloon)
            {
                if (ObjectManager.instance.isEditMode)
                {
                    OuterBallon.SetActive(false);
                }
                else
                {
                    // The indicator is shown only while CheckOutOfCamera reports a side, and is
                    // rotated toward that side.
                    OuterSide outerside = CheckOutOfCamera();

                    if (outerside == OuterSide.None)
                    {
                        OuterBallon.SetActive(false);
                    }
                    else
                    {
                        OuterBallon.SetActive(true);
                        OuterBallon.SetRotation(this.MyTransform.position, outerside);
                    }
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// When the object is not parented under this handler, it copies world position and rotation
    /// every frame and rebuilds scale from this transform's world (lossy) scale.
    /// </summary>
    private void UpdateObjectTransform()
    {
        if (!IsAttachToChild)
        {
            RsFieldDepthChecker depthChecker = DepthChecker;
            if (depthChecker != null)
            {
                depthChecker.MyTransform.position = this.MyTransform.position;
                depthChecker.MyTransform.rotation = this.MyTransform.rotation;

                //Skeleton 충돌로 생기는 문제 처리
                //그룹미팅의 경우 캐릭터의 크기를 부모객체의 크기와 동일하게 만들어 줌
                //parenObj.localScale 비율 * (1/ parenObj.localScale)의 값을 계산하면 생성된 캐릭터는 부모객체와 동일한 크기가 됨
                ISkelAnimOwner animOwner = depthChecker as ISkelAnimOwner;
                if (animOwner != null
                    && animOwner.GetSkelAnimControl() != null)
                {
                    animOwner.GetSkelAnimControl().SetLocalScaleByLossyScale(this.MyTransform.lossyScale);

                    // ApplyMyLossyScale derives facing from the sign of the world x scale: x > 0
                    // faces left, and a mirrored parent with x < 0 faces right.
                    if (ApplyMyLossyScale)
                    {
                        //음수인 경우는 flip 처리되므로 해당 에러를 방지하기 위한 코드.
                        animOwner.GetSkelAnimControl().IsDirLeft = this.MyTransform.lossyScale.x > 0;
                    }
                    else
                    {
                        //IsDir 설정도 해줌(DirLeft 이어도 왼쪽응로 바라보지 않는 오브젝트들이 있음)
                        animOwner.GetSkelAnimControl().IsDirLeft = animOwner.GetSkelAnimControl().IsDirLeft;
                    }
                }
                else
                {
                    // Objects without a skeleton take this transform's world scale directly as
                    // their local scale.
                    depthChecker.MyTransform.localScale = this.MyTransform.lossyScale;
                }
            }
        }

        // With AlwaysUpdateTransfromRect the UI-rect fit is redone every frame instead of only at
        // spawn, so the fit follows changes to the rect.
        if (IsAlwaysUpdateTransformRect)
        {
            RsFieldDepthChecker depthChecker = DepthChecker;
            if (depthChecker != null)
            {
                if (IsTransformByUIRect && TransformRect != null)
                {
                    depthChecker.SetTransformByNGUIRect(TargetNGUIRectKind, TransformRect);
                }
            }
        }
    }

    /// <summary>
    /// Runs only after some OnDisable set the dirty flag; it then despawns, keeping IDs, each
    /// registered handler whose GameObject is inactive in hierarchy and that allows
    /// DespawnAtInActive.
    /// </summary>
    public static void DespawnProcess()
    {
        if (HandlerDic.Count > 0 && IsDirtyDespawnProcess)
        {
            IsDirtyDespawnProcess = false;

            IDictionaryEnumerator e = HandlerDic.GetEnumerator();
            List<RegisterData> dataList = null;
            while (e.MoveNext())
            {
                dataList = e.Value as List<RegisterData>;

                if (dataList != null)
                {
                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        RegisterData data = dataList[i];
                        if (data.Handler != null
                            && data.Handler.gameObject.activeInHierarchy == false && data.Handler.DespawnAtInActive)
                        {
                            data.Handler.DespawnObject(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates or reuses the displayed object and reapplies every setting to it. A character is
    /// respawned only when there is none or its ID or kind differs from ObjectID and ObjectLook,
    /// and only if ObjectID &gt; 0; otherwise the existing one is reinitialised in place. Pending
    /// animation, color, spawn type, layer, parenting or transform sync, UI-rect fit, clipping and
    /// sorting order are then applied to whichever object exists.
    /// </summary>
    public void SpawnObject()
    {
        if (this.gameObject.activeInHierarchy == false)
            return;

        RsUtil.BeginSample2("RsObjectHandler.SpawnObject");

        // Tells ReSettingSortingOrder to update renderers only when a new object was spawned in
        // this call.
        bool IsChangedCharOrObjectID = false;

        if (DisplayIsChar && ObjectLook != null)
        {
            if (mCharObject == null ||
                mCharObject.Char_ID != ObjectID || mCharObject.Char_Kind != ObjectLook.GetCharKind())
            {
                if (ObjectID > 0)
                {
                    // The old object goes back to its pool with IDs kept, since they still
                    // describe what has to be spawned next.
                    DespawnObject(true);

                    if (ObjectID > 0)
                    {
                        mCharObject = RsGlobalUserMgr.Get.SpawnCharacter(ObjectLook, IsUsePool);
                    }

                    IsChangedCharOrObjectID = true;
                }
            }

            if (mCharObject != null)
            {
                if (mCharObject.SkelAnimControl != null)
                {
                    mCharObject.SkelAnimControl.IsIgnoreUnregisterMaterialAtDisable = IsIgnoreUnregisterMaterialAtDisable;
                }

                // Owner link and look are set on every call, so a reused character also picks up a
                // changed look.
                mCharObject.OwnerHandler = this;
                mCharObject.InitObject(ObjectLook);

                mCharObject.StartDirIsFront = StartDirIsFront;
                mCharObject.SkelAnimControl.IsDirFront = StartDirIsFront;
                mCharObject.StartDirIsLeft = StartDirIsLeft;
                mCharObject.SkelAnimControl.IsDirLeft = StartDirIsLeft;
                // A SettingStartAnimInfo request that arrived before spawn is replayed now;
                // otherwise the start animation and skin play, and sound and effect suppression
                // are set only in that default branch.
                if (Setting_State == eAnimSettingState.WaitSpawn)
                {
                    SettingStartAnimInfo(Setting_AniName, Setting_AttachedSkinName, Setting_PlayType, Setting_ForceAni, Setting_PrevAniName);
                }
                else
                {
                    CharObj.StartAniState = StartAniState;
                    CharObj.StartAttachedSkin = StartAttachedSkin;
                    CharObj.SkelAnimControl.SetAttachedSkinAtAniState(StartAniState, StartAttachedSkin);
                    CharObj.SkelAnimControl.SetAniState(StartAniState, RsSkelAnimControl.ePlayType.AutoSetting, true, true, string.Empty);

                    CharObj.SkelAnimControl.ignoreSound = IsIgnoreSound;
                    CharObj.SkelAnimControl.ignoreEffect = IsIgnoreEffect;
                }

                // Applies costume effects that UpdateEffectBuff deferred because no skeleton
                // existed yet.
                OnSpawnEffectBuff();

                if (DisplayType == eDisplay.MyChar && IsUniqueRoomChar)
                {
                    // Removing before adding keeps a single subscription across repeated
                    // SpawnObject calls.
                    SkelAnimControl.OnAniStateChanged -= OnAniStateChanged;
                    SkelAnimControl.OnAniStateChanged += OnAniStateChanged;
                }
            }

            if (IsDrawTitle && RsGlobalLocalDBMgr.Get.GameOption.Title_Show)
            {
                ShowTitle();
            }

            // The indicator is destroyed on every spawn and, if still wanted, recreated with the
            // current profile.
            if (OuterBallon != null)
            {
                DestroyImmediate(OuterBallon.gameObject);
            }

            if (IsDrawOuterBalloon)
            {
                SpawnOuterBallon(CustomChar_ProfileUrl);
            }
        }
        else if (DisplayIsFieldObject)
        {
            // Field and farm objects are compared by SpawnUI_ItemID; when RsPrefabPool.Get is null
            // no object is left.
            if (mFieldObject == null || mFieldObject.SpawnUI_ItemID != ObjectID)
            {
                if (ObjectID > 0)
                {
                    DespawnObject(true);

                    if (RsPrefabPool.Get != null)
                    {
                        mFieldObject = RsPrefabPool.Get.Spawn_FieldObjectForUI(null, ObjectID);
                    }
                    else
                    {
                        mFieldObject = null;
                    }

                    IsChangedCharOrObjectID = true;
                }
            }
        }
        else if (DisplayIsFarmObject)
        {
            if (mFieldObject == null || mFieldObject.SpawnUI_ItemID != ObjectID)
            {
                if (ObjectID > 0)
                {
                    DespawnObject(true);

                    if (RsPrefabPool.Get != null)
                    {
                        mFieldObject = RsPrefabPool.Get.Spawn_FarmObjectForUI(null, ObjectID);
                    }
                    else
                    {
                        mFieldObject = null;
                    }

                    IsChangedCharOrObjectID = true;
                }
            }
        }

        if (mFieldObject != null)
        {
            mFieldObject.OwnerHandler = this;

            // With no pending animation request a placement object plays a UI state chosen by rect
            // kind; Preview also loops and unpauses it.
            if (Setting_State == eAnimSettingState.None)
            {
                RsPlacementObject placementObject = mFieldObject as RsPlacementObject;
                if (placementObject != null)
                {
                    if (TargetNGUIRectKind == eNGUIRectKind.Small)
                    {
                        placementObject.SetAniState(eRsPlacementAnimState.UI_Inventory, false, RsSkelAnimControl.ePlayType.Normal);
                    }
                    else if (TargetNGUIRectKind == eNGUIRectKind.Large)
                    {
                        placementObject.SetAniState(eRsPlacementAnimState.UI_Shop, false, RsSkelAnimControl.ePlayType.Normal);
                    }
                    else if (TargetNGUIRectKind == eNGUIRectKind.Preview)
                    {
                        placementObject.SetAniState(eRsPlacementAnimState.UI_Inventory, true, RsSkelAnimControl.ePlayType.Normal);

                        if (placementObject.SkelAnimControl != null)
                        {
                            placementObject.SkelAnimControl.SetLoop(true);
                            placementObject.SkelAnimControl.SetPause(false);
                        }
                    }
                }
            }
            else
            {
                SettingStartAnimInfo(Setting_AniName, Setting_AttachedSkinName, Setting_PlayType, Setting_ForceAni, Setting_PrevAniName);
            }
        }

        if (IsUseColor)
        {
            SettingVisibleColor(VisibleColor);
        }

        // Everything below acts on the spawned object and is skipped when nothing was spawned.
        RsFieldDepthChecker depthChecker = DepthChecker;
        if (depthChecker != null)
        {
            // UI-layer handlers mark the object as UI; otherwise it becomes a standing field
            // object and a field-wide depth pass runs.
            if (IsLayerUI)
            {
                depthChecker.SpawnType = eRsSpawnType.UI;
            }
            else
            {
                depthChecker.SpawnType = eRsSpawnType.Field;

                if (CharObj != null)
                {
                    CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
                }

                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
            }

            if (depthChecker.gameObject.layer != this.gameObject.layer)
            {
                depthChecker.SetLayerRecursively(this.gameObject.layer);
            }

            // AttachToChild parents the object under this transform at zero offset, so it follows
            // through the hierarchy and its skeleton is reset to unit scale; otherwise
            // UpdateObjectTransform copies the transform now and again every frame.
            if (IsAttachToChild)
            {
                depthChecker.MyTransform.parent = this.MyTransform;
                depthChecker.MyTransform.localPosition = Vector3.zero;
                depthChecker.MyTransform.localRotation = Quaternion.identity;

                if (mCharObject != null)
                {
                    mCharObject.SkelAnimControl.SetLocalScaleByLossyScale(Vector3.one);
                }                
            }
            else
            {
                UpdateObjectTransform();
            }

            if (IsTransformByUIRect && TransformRect != null)
            {
                depthChecker.SetTransformByNGUIRect(TargetNGUIRectKind, TransformRect);
            }

            // Clipping is enabled only when the option is set and at least one rect exists;
            // otherwise the clipping components get null rects, update their material and are
            // disabled, so nothing from an earlier configuration remains.
            if (IsClippingByNGUI && (ClippingRectFirst != null || ClippingRectSecond != null))
            {
                RsRendererClippingByNGUI[] clippingPanels = depthChecker.GetClippingByNGUIs(true);
                if (clippingPanels != null)
                {
                    for (int i = 0; i < clippingPanels.Length; ++i)
                    {
                        clippingPanels[i].enabled = true;
                        clippingPanels[i].FirstRect = ClippingRectFirst;
                        clippingPanels[i].FirstSoftness = ClippingFirstSoftness;
                        clippingPanels[i].SecondRect = ClippingRectSecond;
                        clippingPanels[i].SecondSoftness = ClippingSecondSoftness;
                        clippingPanels[i].UpdateMaterial();
                    }
                }
            }
            else
            {
                RsRendererClippingByNGUI[] clippingPanel0 = depthChecker.GetClippingByNGUIs(false);
                if (clippingPanel0 != null)
                {
                    for (int i = 0; i < clippingPanel0.Length; ++i)
                    {
                        clippingPanel0[i].FirstRect = null;
                        clippingPanel0[i].FirstSoftness = ClippingFirstSoftness;
                        clippingPanel0[i].SecondRect = null;
                        clippingPanel0[i].SecondSoftness = ClippingSecondSoftness;
                        clippingPanel0[i].UpdateMaterial();
                        clippingPanel0[i].enabled = false;
                    }
                }
            }

            // Sorting is reapplied after parent and layer are final; then SkeletonLateUpdate is
            // called directly instead of waiting for the next frame.
            ReSettingSortingOrder(IsChangedCharOrObjectID);

            if (mCharObject != null)
            {
                mCharObject.SkelAnimControl.SkeletonLateUpdate();
            }
        }

        RsUtil.EndSample2();
    }

    /// <summary>
    /// 저학년 모드 UI 일 때, 다른 UI에 가려지지 않게 하기 위해 캐릭터 UICamera 에 대한 Stencil 설정을 활성/비활성화
    /// </summary>
    /// <param name="enable"></param>
    public void SetEnable_RendererClippingByNGUI(bool enable)
    {
        // Searches this GameObject and its children instead of using DepthChecker, so it finds the
        // spawned object only when SpawnObject parented it here with AttachToChild.
        RsFieldDepthChecker depthChecker = this.gameObject.GetComponentInChildren<RsFieldDepthChecker>();

        if (IsClippingByNGUI && depthChecker != null)
        {
            RsRendererClippingByNGUI[] clippingPanels = depthChecker.GetClippingByNGUIs(true);
            if (clippingPanels != null)
            {
                for (int i = 0; i < clippingPanels.Length; ++i)
                {
                    clippingPanels[i].enabled = enable;
                }
            }
        }
    }
    /// <summary>
    /// Loads the indicator prefab, adds it under the field balloon panel and sets its profile icon
    /// by display type (NPC icon by ID, player and friend from profile data, visitors and square
    /// characters from the passed URL). It starts hidden until CheckOuterBallon shows it.
    /// </summary>
    public void SpawnOuterBallon(string ProfileUrl)
    {
        if(IsDrawOuterBalloon)
        {
            GameObject targetObject = (GameObject)RsUtil.ResourcesLoad("Indicator_Chr_OuterPos", eBundleNameType.UI, false);
            GameObject ob = NGUITools.AddChild(RsUIPanelFieldBalloon.Get.gameObject, targetObject);

            OuterBallon = ob.GetComponent<RsUICharOuterPosBalloon>();
            OuterBallon.targetHandler = this;

            if(DisplayType == eDisplay.Npc)
            {
                if (DisplayNpcID != 0)
                    OuterBallon.SetProfileIcon_NPC(DisplayNpcID);
            }
            else if(DisplayType == eDisplay.MyChar)
            {
                OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, DisplayType);
            }
            else if(DisplayType == eDisplay.Friend)
            {
                OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.FriendData.Profile.MainProfileUrl, DisplayType);
            }
            else if(DisplayType == eDisplay.VisitChar)
            {
                OuterBallon.SetProfileIcon(ProfileUrl, DisplayType);
            }
            else if (DisplayType == eDisplay.SquareChar)
            {
                OuterBallon.SetProfileIcon(ProfileUrl, DisplayType);
            }

            OuterBallon.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for field object previews: sets the ID and unique key and spawns; it does
    /// nothing unless DisplayType is FieldObject.
    /// </summary>
    public void SpawnFieldObjectInUI(int itemID, long itemUniqueKey = 0)
    {
        if (DisplayIsFieldObject)
        {
            DisplayFieldObjectID = itemID;
            FieldObjectUniqueKey = itemUniqueKey;
            SpawnObject();
        }
        else
        {
        }
    }

    /// <summary>
    /// Same as the overload above, but also sets the rect kind used for fitting and for the
    /// placement animation.
    /// </summary>
    public void SpawnFieldObjectInUI(int itemID, long itemUniqueKey, eNGUIRectKind rectKind)
    {
        if (DisplayIsFieldObject)
        {
            DisplayFieldObjectID = itemID;
            FieldObjectUniqueKey = itemUniqueKey;
            TargetNGUIRectKind = rectKind;
            SpawnObject();
        }
        else
        {
        }
    }

    /// <summary>
    /// Farm counterpart: sets the farm ID and rect kind and spawns, only when DisplayType is
    /// FarmObject.
    /// </summary>
    public void SpawnFarmObjectInUI(int farmID, eNGUIRectKind rectKind = eNGUIRectKind.Small)
    {
        if (DisplayIsFarmObject)
        {
            DisplayFarmObjectID = farmID;
            TargetNGUIRectKind = rectKind;
            SpawnObject();
        }
    }

    /// <summary>
    /// Callback for the sorting component: its renderer target is the spawned object's GameObject,
    /// or null before spawn.
    /// </summary>
    public GameObject GetUpdateRendererTarget()
    {
        RsFieldDepthChecker checker = this.DepthChecker;
        if (checker != null)
        {
            return checker.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Reapplies sorting only when the depth checker is an RsFieldDepthTrigger. With a sorting
    /// component it resets through that component when it has no child renderer or the sprite depth
    /// differs from its current values; without one it reapplies SortingLayerName and SortingOrder
    /// only when they differ.
    /// </summary>
    public void ReSettingSortingOrder(bool isUpdateRenderer)
    {
        RsFieldDepthTrigger checker = this.DepthChecker as RsFieldDepthTrigger;
        if (checker == null)
            return;

        MySortingOrderSetting = this.gameObject.GetComponent<RsUISortingOrderSetting>();

        if (MySortingOrderSetting != null)
        {
            if ((MySortingOrderSetting.IsHaveChildRenderer != true) || 
                (false == checker.IsSameSpriteDepth(MySortingOrderSetting.Current_SortingLayerName, MySortingOrderSetting.Current_SortingOrder)))
            {
                MySortingOrderSetting.SortingOrderReSet(isUpdateRenderer);
            }
        }
        else
        {
            if (false == checker.IsSameSpriteDepth(SortingLayerName, SortingOrder))
            {
                SettingSortingOrder(SortingLayerName, SortingOrder);
            }
        }
    }

    /// <summary>
    /// Stores and pushes the layer and order to the spawned objects. SortingOrder is passed by ref,
    /// so whatever the character's SetSpriteDepth leaves in it is what the field object receives
    /// and what stays stored.
    /// </summary>
    public void SettingSortingOrder(string sortinglayerName, int sortingOrder)
    {
        SortingLayerName = sortinglayerName;
        SortingOrder = sortingOrder;

        if (mCharObject != null)
        {
            mCharObject.SetSpriteDepth(SortingLayerName, ref SortingOrder);
        }

        if (mFieldObject != null)
        {
            mFieldObject.SetSpriteDepth(SortingLayerName, ref SortingOrder);
        }
    }

    /// <summary>
    /// Stores the values without touching renderers; a later ReSettingSortingOrder without a
    /// sorting component applies them.
    /// </summary>
    public void SettingSortingOrderOnlyValue(string sortinglayerName, int sortingOrder)
    {
        SortingLayerName = sortinglayerName;
        SortingOrder = sortingOrder;
    }

    /// <summary>
    /// The stored tint is what the next SpawnObject with UseColor reapplies.
    /// </summary>
    public void SettingVisibleColor(Color newVisibleColor)
    {
        VisibleColor = newVisibleColor;

        if (mCharObject != null)
        {
            mCharObject.SetSpriteVisibleColor(eVisibleColor.InGame, newVisibleColor);
        }

        if (mFieldObject != null)
        {
            mFieldObject.SetSpriteVisibleColor(eVisibleColor.InGame, newVisibleColor);
        }
    }

    /// <summary>
    /// Returns the spawned object to its pool after resetting tint to white and disabling clipping,
    /// so it goes back without this handler's settings. With IsSaveObjectId false the display IDs
    /// and looks are reset, so a later SpawnObject spawns nothing until new IDs are set; with true
    /// they remain for a respawn. Title, indicator and balloon are removed too.
    /// </summary>
    public void DespawnObject(bool IsSaveObjectId = false)
    {
        if (mCharObject != null)
        {
            mCharObject.SetSpriteVisibleColor(eVisibleColor.InGame, Color.white);
        }

        if (mFieldObject != null)
        {
            mFieldObject.SetSpriteVisibleColor(eVisibleColor.InGame, Color.white);
        }

        RsFieldDepthChecker depthChecker = DepthChecker;
        if (depthChecker != null)
        {
            RsRendererClippingByNGUI[] clippingPanels = depthChecker.GetClippingByNGUIs(false);
            if (clippingPanels != null)
            {
                for (int i = 0; i < clippingPanels.Length; ++i)
                {
                    if (null != clippingPanels[i])
                        clippingPanels[i].enabled = false;
                }
            }
        }


        if (mCharObject != null)
        {
            HideTitle(false);

            if (OuterBallon != null)
            {
                DestroyImmediate(OuterBallon.gameObject);
            }

            if (mCharObject.SkelAnimControl != null)
                mCharObject.SkelAnimControl.OnAniStateChanged -= OnAniStateChanged;

            // The character goes back to RsGlobalUserMgr only if that instance exists; otherwise
            // the reference is just dropped.
            if (RsGlobalUserMgr.IsInstancing)
            {
                RsGlobalUserMgr.Get.DespawnCharacter(mCharObject);
            }

            if (IsSaveObjectId == false)
            {
                DisplayNpcID = 0;
                DisplayPetID = 0;

                CustomCharLook = null;
                NpcLook = null;
            }

            mCharObject = null;
        }

        if (mFieldObject != null)
        {
            if (RsPrefabPool.IsInstancing)
            {
                RsPrefabPool.Get.Despawn_FieldObjectForUI(mFieldObject);
            }

            if (IsSaveObjectId == false)
            {
                DisplayFieldObjectID = 0;
                DisplayFarmObjectID = 0;
            }

            mFieldObject = null;
        }

        if (MySortingOrderSetting != null)
        {
            MySortingOrderSetting.UpdateRenderer();
        }

        if (BalloonDialog != null)
        {
            BalloonDialog.CloseBalloon(true);
            BalloonDialog = null;
        }
    }

    /// <summary>
    /// Accepts a look only for the custom types and then spawns or refreshes from it; for other
    /// types it returns false without storing the look.
    /// </summary>
    public bool InitCustomObject(ICharLook look)
    {
        if (DisplayType == eDisplay.CustomCharWithID
            || DisplayType == eDisplay.RandomTestChar
            || DisplayType == eDisplay.VisitChar
            || DisplayType == eDisplay.SquareChar)
        {
            CustomCharLook = look;
            return InitCharObject();
        }

        return false;
    }

    /// <summary>
    /// Respawns when the character's ID or kind no longer matches ObjectLook, moving the old
    /// character's tile coordinate onto the new one, then reapplies the look. Returns true for
    /// every character display type even when nothing could be spawned.
    /// </summary>
    public bool InitCharObject()
    {
        if (DisplayIsChar)
        {
            ICharLook look = ObjectLook;
            bool IsSameObject = false;
            TileCoord mainCoord = new TileCoord();

            if (mCharObject == null ||
                (mCharObject != null && (mCharObject.Char_ID != look.GetCharID() || mCharObject.Char_Kind != look.GetCharKind())))
            {
                if (mCharObject != null)
                {
                    IsSameObject = true;
                    mainCoord = mCharObject.MyCoord;
                }

                DespawnObject(true);
                SpawnObject();
            }

            if (mCharObject != null)
            {
                if (IsSameObject)
                {
                    mCharObject.MyCoord = mainCoord;
                }

                mCharObject.InitObject(look);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Pet version of InitCharObject with the same steps, only for the Pet display type.
    /// </summary>
    public bool InitPetObject()
    {
        if (DisplayIsPet)
        {
            ICharLook look = ObjectLook;
            bool IsSameObject = false;
            TileCoord mainCoord = new TileCoord();

            if (mCharObject == null ||
                (mCharObject != null && (mCharObject.Char_ID != look.GetCharID() || mCharObject.Char_Kind != look.GetCharKind())))
            {
                if (mCharObject != null)
                {
                    IsSameObject = true;
                    mainCoord = mCharObject.MyCoord;
                }

                DespawnObject(true);
                SpawnObject();
            }

            if (mCharObject != null)
            {
                if (IsSameObject)
                {
                    mCharObject.MyCoord = mainCoord;
                }

                mCharObject.InitObject(look);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Recolors the existing character from ObjectLook without respawning; returns false when this
    /// is not a character type or nothing is spawned.
    /// </summary>
    public bool UpdateCharColor()
    {
        if (DisplayIsChar)
        {
            if (mCharObject != null)
            {
                mCharObject.InitObjectColor(ObjectLook);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs InitCharObject on every registered handler of one display type.
    /// </summary>
    public static void InitObjectAll(eDisplay displayType)
    {
        List<RegisterData> dataList = null;
        if (HandlerDic.TryGetValue(displayType, out dataList))
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                RegisterData data = dataList[i];
                RsObjectHandler handler = data.Handler;
                if (handler != null)
                {
                    handler.InitCharObject();
                }
            }
        }
    }

    /// <summary>
    /// Static slot for the room's own character, held weakly. The getter returns null when unset or
    /// collected; the setter replaces the reference only when the value differs, and null clears
    /// it.
    /// </summary>
    public static RsObjectHandler UniqueRoomCharHandler
    {
        get
        {
            if (mWeakUniqueRoomCharHandler != null && mWeakUniqueRoomCharHandler.Target != null)
                return mWeakUniqueRoomCharHandler.Target as RsObjectHandler;
            return null;
        }
        set
        {
            if (value != null)
            {
                if (mWeakUniqueRoomCharHandler == null || mWeakUniqueRoomCharHandler.Target != value)
                {
                    mWeakUniqueRoomCharHandler = new System.WeakReference(value);
                }
                else if (mWeakUniqueRoomCharHandler.Target != null)
                {
                    RsObjectHandler handlerTemp = mWeakUniqueRoomCharHandler.Target as RsObjectHandler;
                    if (handlerTemp != value)
                        mWeakUniqueRoomCharHandler = new System.WeakReference(value);
                }
            }
            else
            {
                mWeakUniqueRoomCharHandler = null;
            }
        }
    }
    /// <summary>
    /// Friend counterpart of UniqueRoomCharHandler with the same rules.
    /// </summary>
    public static RsObjectHandler UniqueRoomFriendHandler
    {
        get
        {
            if (mWeakUniqueRoomFriendHandler != null && mWeakUniqueRoomFriendHandler.Target != null)
                return mWeakUniqueRoomFriendHandler.Target as RsObjectHandler;
            return null;
        }
        set
        {
            if (value != null)
            {
                if (mWeakUniqueRoomFriendHandler == null || mWeakUniqueRoomFriendHandler.Target != value)
                {
                    mWeakUniqueRoomFriendHandler = new System.WeakReference(value);
                }
                else if (mWeakUniqueRoomFriendHandler.Target != null)
                {
                    RsObjectHandler handlerTemp = mWeakUniqueRoomFriendHandler.Target as RsObjectHandler;
                    if (handlerTemp != value)
                        mWeakUniqueRoomFriendHandler = new System.WeakReference(value);
                }
            }
            else
            {
                mWeakUniqueRoomFriendHandler = null;
            }
        }
    }

    private static System.WeakReference mWeakUniqueRoomCharHandler = null;
    private static System.WeakReference mWeakUniqueRoomFriendHandler = null;

    /// <summary>
    /// Number of display types that have a list, not the number of handlers.
    /// </summary>
    public static int HandlerCount
    {
        get { return HandlerDic.Count; }
    }

    /// <summary>
    /// Returns the first unique-room handler of the type in list order, which is newest first.
    /// </summary>
    public static RsObjectHandler GetUniqueRoomChar(eDisplay displayType)
    {
        List<RegisterData> dataList;
        if (HandlerDic.TryGetValue(displayType, out dataList))
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                RegisterData data = dataList[i];
                RsObjectHandler handler = data.Handler;
                if (handler != null && handler.IsUniqueRoomChar)
                {
                    return handler;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a new list each call, so callers can change it without touching the registry.
    /// </summary>
    public static List<RsObjectHandler> GetHandlers(eDisplay displayType)
    {
        List<RsObjectHandler> list = new List<RsObjectHandler>();

        List<RegisterData> dataList;
        if (HandlerDic.TryGetValue(displayType, out dataList))
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                RegisterData data = dataList[i];
                RsObjectHandler handler = data.Handler;
                if (handler != null)
                {
                    list.Add(handler);
                }
            }
        }

        return list;
    }

    /// 현재 재정의를 한 npc의 위치는 화면 밖 임시 위치로 이동 하는 기능만 사용하고 있다.
    public void SetRoomOut(RsFieldActionCtrl.eActionType actionType)
    {
        // Attaches to the shared room-out controller matching the action type; other types or
        // missing controllers do nothing.
        if (actionType == RsFieldActionCtrl.eActionType.RoomOut_Host && RsFieldActionCtrl.msRoomOut_Host != null)
        {
            RsFieldActionCtrl.msRoomOut_Host.DoAttach(this, RsSkelAnimControl.ePlayType.AutoSetting);
        }
        else if (actionType == RsFieldActionCtrl.eActionType.RoomOut_Guest && RsFieldActionCtrl.msRoomOut_Guest != null)
        {
            RsFieldActionCtrl.msRoomOut_Guest.DoAttach(this, RsSkelAnimControl.ePlayType.AutoSetting);
        }
        else if (actionType == RsFieldActionCtrl.eActionType.RoomOut_Npc && RsFieldActionCtrl.msRoomOut_Npc != null)
        {
            RsFieldActionCtrl.msRoomOut_Npc.DoAttach(this, RsSkelAnimControl.ePlayType.AutoSetting);
        }
    }

    /// <summary>
    /// Converts the enum states to names; the default prevAniState Max is converted the same way.
    /// </summary>
    public void SettingStartAnimInfo(Ref_AnimationLists aniState, string attachedSkin = "", RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool forceAni = false,
        Ref_AnimationLists prevAniState = Ref_AnimationLists.Max)
    {
        SettingStartAnimInfo(RsEnum.Ref_AnimationLists_GetName(aniState), attachedSkin, playType, forceAni, RsEnum.Ref_AnimationLists_GetName(prevAniState));
    }

    /// <summary>
    /// Records the request, then applies it to whatever exists. Before spawn it is only stored as
    /// WaitSpawn and replayed by SpawnObject; with a character it stops movement, updates
    /// StartAniState and the skin and plays it; with only a field object it plays the state without
    /// touching skins.
    /// </summary>
    public void SettingStartAnimInfo(string animName, string attachedSkin = "", RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool forceAni = false,
        string prevAniName = "")
    {
        Setting_AniName = animName;
        Setting_AttachedSkinName = attachedSkin;
        Setting_PlayType = playType;
        Setting_ForceAni = forceAni;
        Setting_PrevAniName = prevAniName;

        if (CharObj == null && FieldObj == null)
        {
            Setting_State = eAnimSettingState.WaitSpawn;
        }
        else if (CharObj != null)
        {
            CharObj.StopMoveCoroutine();

            Setting_State = eAnimSettingState.SettingComplete;
            StartAniState = animName;
            StartAttachedSkin = attachedSkin;
            CharObj.StartAniState = animName;
            CharObj.StartAttachedSkin = attachedSkin;
            CharObj.SkelAnimControl.SetAttachedSkinAtAniState(animName, attachedSkin);
            CharObj.SkelAnimControl.SetAniState(animName, playType, true, forceAni, prevAniName, true);
        }
        else if (FieldObj != null)
        {
            FieldObj.StopMoveCoroutine();

            Setting_State = eAnimSettingState.SettingComplete;
            StartAniState = animName;
            StartAttachedSkin = attachedSkin;

            if (FieldObj.SkelAnimControl != null)
            {
                FieldObj.SkelAnimControl.SetAniState(animName, playType, true, forceAni, prevAniName, true);
            }
        }
    }

    /// <summary>
    /// Resets the character to stand01 before handing it to the controller's DoAttach.
    /// </summary>
    public void Attach(RsFieldActionCtrl actionCtrl)
    {
        if (CharObj != null && actionCtrl != null)
        {
            CharObj.SkelAnimControl.SetAniState(Ref_AnimationLists.stand01, RsSkelAnimControl.ePlayType.Normal, true, true, Ref_AnimationLists.Max, true);
            actionCtrl.DoAttach(this, RsSkelAnimControl.ePlayType.AutoSetting);
        }
    }

    /// <summary>
    /// 마지막으로 캐릭터들이 이동할때 쓰인 타일 좌표
    /// </summary>
    private TileCoord LastMoveTargetCoord
    {
        get { return mLastMoveTargetCoord; }
        set
        {
            mLastMoveTargetCoord = value;
            if (OnLastMoveTargetCoordChanged != null)
            {
                OnLastMoveTargetCoordChanged(value);
            }
        }
    }

    /// <summary>
    /// Puts the character back on the start tile of the last path move and walks it to the target
    /// again; CharObj must be spawned.
    /// </summary>
    public void LastMovePlay()
    {
        CharObj.SetPositionByTileCoord(LastMoveStartCoord);
        Move(LastMoveTargetCoord);
    }

    public TileCoord MoveTargetCoord
    {
        get { return LastMoveTargetCoord; }
    }

    /// <summary>
    /// Stores the arrival callback, then moves exactly as Move does.
    /// </summary>
    public eMoveResult MoveAndComplete(TileCoord targetCoord, _OnActionArrivedTargetCoord action, 
                                RsFieldActionCtrl actionCtrl = null, float waitSeconds = 0f)
    {
        m_onActionArrivedTargetCoord = action;
        return Move(targetCoord, actionCtrl, waitSeconds);
    }
    
    /// <summary>
    /// Guards, then either moves now or defers. A positive waitSeconds saves the target and
    /// controller and schedules Invoke_Move; CancelInvoke first drops any earlier scheduled call on
    /// this component, so only the latest delayed move runs.
    /// </summary>
    public eMoveResult Move(TileCoord targetCoord, RsFieldActionCtrl actionCtrl = null, float waitSeconds = 0f)
    {
        if (RsFieldTileMgr.Get == null)
            return 0;

        if (!this.gameObject.activeSelf)
            return 0;

        if (waitSeconds > 0)
        {
            InvokeTargetCoord = targetCoord;
            InvokeActionCtrl = actionCtrl;

            CancelInvoke();
            Invoke("Invoke_Move", waitSeconds);
            return eMoveResult.WaitForSeconds;
        }
        else
        {
            return Invoke_Move_Param(targetCoord, actionCtrl);
        }
    }

    public void Invoke_Move()
    {
        Invoke_Move_Param(InvokeTargetCoord, InvokeActionCtrl);
    }

    /// <summary>
    /// Core move, which needs a spawned, active character. If the character is already on the
    /// target only the action runs. Otherwise it tries a path; if none is found it teleports onto a
    /// walkable target or reports failure, and in both cases still runs the action.
    /// </summary>
    public eMoveResult Invoke_Move_Param(TileCoord targetCoord, RsFieldActionCtrl actionCtrl = null)
    {
        eMoveResult result = 0;

        if (CharObj != null && IsObjectActive)
        {
            if (!CharObj.MyCoord.Equals(targetCoord))
            {
                bool IsTargetWalkable = RsFieldTileMgr.Get.PathFinder.IsWalkable(CharObj.MyWalkableKind, targetCoord);
                // An unwalkable target while lying or sitting (state names starting with these
                // prefixes) fails at once and leaves the character in place; the own room
                // character also shows the move indicator.
                if (IsTargetWalkable == false)
                {
                    string standName = CharObj.SkelAnimControl.CurrentAniStateName;
                    if (standName.StartsWith("liebed") || standName.StartsWith("sit"))
                    {
                        if (this == UniqueRoomCharHandler && null != RsIndicatorCharMoveMgr.Get)
                        {
                            RsIndicatorCharMoveMgr.Get.Show(targetCoord);
                        }

                        result |= eMoveResult.MoveFailed;
                        return result;
                    }
                }

                Dictionary<int, List<int>> resultPaths = null;

                bool isMoveMode = true;
                // When the handler is attached to a controller on a placement object, the
                // character first steps to a free tile around that object; if none is found the
                // path search is skipped and the fallback below runs.
                if (DoAttachTargetCtrl != null)
                {
                    RsPlacementObject placementObject = DoAttachTargetCtrl.ParentOwner as RsPlacementObject;
                    if (placementObject != null)
                    {
                        TileCoord newTargetCoord = new TileCoord();
                        bool IsFindCoor = false;
                        placementObject.FindNearSurroundCoord(CharObj.MyWalkableKind, CharObj.MyCoord, ref newTargetCoord, ref IsFindCoor);
                        if (IsFindCoor)
                        {
                            CharObj.MyCoord = newTargetCoord;
                            CharObj.SetPositionByTileCoord(newTargetCoord);
                        }
                        else
                        {
                            isMoveMode = false;
                        }
                    }

                    // In the square, the own character leaving a shared action controller sends a
                    // check-out for that controller's index.
                    if (ObjectManager.instance != null
                        && ObjectManager.instance.CurFieldType == FieldType.Square
                        && this == UniqueRoomCharHandler)
                    {
                        RsFieldSharedActionCtrl actionCtrlTemp = DoAttachTargetCtrl as RsFieldSharedActionCtrl;
                        if (actionCtrlTemp != null)
                        {
                            TileCoord tempCoord = new TileCoord(0, 0);
                            RsSquareMgr.Get._SendActionCheck(tempCoord, actionCtrlTemp.Index, SendActionType.CheckOut);
                        }
                    }
                }

                // Path found: record the move, which fires OnLastMoveTargetCoordChanged, and walk;
                // in the square the own character also sends the move, with the pet's path when a
                // pet exists, through RsSquareMgr.
                if (isMoveMode && RsFieldTileMgr.Get.PathFinder.FindPath(CharObj.MyWalkableKind, CharObj.MyCoord, targetCoord, out resultPaths))
                {                    
                    LastMoveStartCoord = CharObj.MyCoord;
                    LastMoveTargetCoord = targetCoord;

                    CharObj.MoveByPath(resultPaths, actionCtrl, 0f);
                    result |= eMoveResult.MoveByPath;

                    if (ObjectManager.instance != null
                        && ObjectManager.instance.CurFieldType == FieldType.Square
                        && this == UniqueRoomCharHandler)
                    {
                        Dictionary<int, List<int>> petPaths = null;
                        if (RsPetManager.MyPetAICtrl != null)
                        {
                            petPaths = RsPetManager.MyPetAICtrl.MoveOnSquare(targetCoord);
                        }

                        RsSquareMgr.Get._SendActionMove(targetCoord, resultPaths, petPaths);
                    }
                }
                else
                {
                    // No path but a walkable target: place the character there immediately,
                    // re-sort depth, play hi01 when no action follows, and report MoveImmediate.
                    if (IsTargetWalkable)
                    {
                        CharObj.SetPositionByTileCoord(targetCoord, true);
                        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!.", true);

                        if (actionCtrl == null)
                        {
                            SettingStartAnimInfo(Ref_AnimationLists.hi01, string.Empty, 
                                RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.stand01);
                        }

                        if (OnMoveDirectly != null)
                        {
                            OnMoveDirectly(targetCoord);
                        }

                        result |= eMoveResult.MoveImmediate;
                    }
                    else if (actionCtrl == null)
                    {
                        // Unwalkable target and no action: play the no-move animation unless
                        // attached, show the indicator for the own character, and report
                        // MoveFailed.
                        if (DoAttachTargetCtrl == null)
                        {
                            SettingStartAnimInfo(Constants.DONT_MOVE_ANIMATION, string.Empty, 
                                RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.Max);
                        }

                        if (this == UniqueRoomCharHandler && null != RsIndicatorCharMoveMgr.Get)
                        {
                            RsIndicatorCharMoveMgr.Get.Show(targetCoord);
                        }

                        result |= eMoveResult.MoveFailed;
                    }
                    else
                    {
                        // Unwalkable target with an action: the indicator points at the action
                        // controller instead, and the action still runs below.
                        if (this == UniqueRoomCharHandler && null != RsIndicatorCharMoveMgr.Get)
                        {
                            RsIndicatorCharMoveMgr.Get.Show(actionCtrl);
                        }
                    }

                    // E.g. no path, a walkable target and an action yield MoveImmediate | DoAction
                    // = 20.
                    if (actionCtrl != null)
                    {
                        actionCtrl.DoAction(this);
                        result |= eMoveResult.DoAction;
                    }
                }
            }
            else if (actionCtrl != null)
            {
                actionCtrl.DoAction(this);
                result |= eMoveResult.DoAction;
            }
        }
        return result;
    }

    /// <summary>
    /// Moves to a free tile around a placement object, instantly or through Move; if no tile is
    /// found it plays the no-move animation.
    /// </summary>
    public void MoveToFieldObject(RsPlacementObject placementObject, bool instant)
    {
        if (CharObj != null && placementObject != null)
        {
            TileCoord targetCoord = new TileCoord();
            bool IsFindCoor = false;
            placementObject.FindNearSurroundCoord(CharObj.MyWalkableKind, CharObj.MyCoord, 
                ref targetCoord, ref IsFindCoor);
            if (IsFindCoor)
            {
                if (instant)
                {
                    CharObj.SetPositionByTileCoord(targetCoord, true);
                }
                else
                {
                    Move(targetCoord);
                }
            }
            else
            {
                SettingStartAnimInfo(Constants.DONT_MOVE_ANIMATION, string.Empty,  
                    RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.Max);
            }
        }
    }

    /// <summary>
    /// Coroutine a caller can wait on: it walks a found path by yielding on the character's own
    /// move coroutine, or teleports when no path exists but the target is walkable, or directly
    /// when isDirectMove is set. Unlike Move it does not check IsObjectActive and sends no
    /// callbacks or network messages.
    /// </summary>
    public IEnumerator MoveNPC(TileCoord targetCoord, bool isDirectMove = false)
    {
        if (RsFieldTileMgr.Get != null && CharObj != null)
        {
            if (!CharObj.MyCoord.Equals(targetCoord))
            {
                if (!isDirectMove)
                {
                    Dictionary<int, List<int>> resultPaths = new Dictionary<int, List<int>>();
                    if (RsFieldTileMgr.Get.PathFinder.FindPath(CharObj.MyWalkableKind,
                        CharObj.MyCoord, targetCoord, out resultPaths))
                    {
                        yield return StartCoroutine(CharObj._MoveByPath(CharObj.MyTileMgr, CharObj.SkelAnimControl,
                            resultPaths, null, true, false, 0f));
                        yield return new WaitForEndOfFrame();
                    }
                    else
                    {
                        bool targetWalkable = RsFieldTileMgr.Get.PathFinder.IsWalkable(CharObj.MyWalkableKind, targetCoord);
                        if (targetWalkable)
                        {
                            if (CharObj != null)
                            {
                                CharObj.SetPositionByTileCoord(targetCoord, true);
                            }

                            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!.", false);
                        }
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    if (CharObj != null)
                    {
                        CharObj.SetPositionByTileCoord(targetCoord, true);
                    }

                    RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!.", false);
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        
        yield return null;
    }

    public void StopMoveNPC()
    {
        // Stops the handler's coroutine named MoveNPC and the character's move coroutine; CharObj
        // must be spawned.
        StopCoroutine("MoveNPC");
        CharObj.StopMoveCoroutine();
    }

    /// <summary>
    /// Only a character in Move status stops. In the square a zero-length path on the current tile
    /// is sent with the pet's path, so the stop goes out like a normal move; then the walk ends and
    /// the stand animation plays.
    /// </summary>
    public void StopMove()
    {
        if (CharObj != null && CharObj.CurrentStatus == RsFieldDepthTrigger.eStatus.Move)
        {
            if (ObjectManager.instance.CurFieldType == FieldType.Square)
            {
                TileCoord currentCoord = CharObj.MyCoord;
                Dictionary<int, List<int>> resultPaths = null;

                if (RsFieldTileMgr.Get.PathFinder.FindPath(CharObj.MyWalkableKind, currentCoord, currentCoord, out resultPaths))
                {
                    Dictionary<int, List<int>> petPaths = null;
                    if (RsPetManager.MyPetAICtrl != null)
                    {
                        petPaths = RsPetManager.MyPetAICtrl.MoveOnSquare(currentCoord);
                    }

                    RsSquareMgr.Get._SendActionMove(currentCoord, resultPaths, petPaths);
                }
            }

            CharObj.StopMoveCoroutine();

            if (CharObj.SkelAnimControl != null)
                CharObj.SkelAnimControl.SetAniState(CharObj.StandAnimation,
                    RsSkelAnimControl.ePlayType.AutoSetting, true, true, string.Empty, true);
        }
	}

    /// <summary>
    /// Places the character at an action point, or on the NPC object when none is given, facing the
    /// NPC: standing right of it faces left. The tile is recalculated from the new world position
    /// plus the tile-centre offset and replaced by a nearby walkable tile when one is found. Moving
    /// MyTransform moves the character because it is either parented here or copies this transform
    /// each frame.
    /// </summary>
    public bool MoveToActionPos(GameObject NpcObject, string aniStateName, GameObject actionPos, string sortinglayerName, int sortingorder, bool forceAni, string attachedSkin)
    {
        if (RsFieldTileMgr.Get == null)
        {
            return false;
        }

        RsObjectChar owner = CharObj;
        if (owner == null)
        {
            return false;
        }

        bool dirIsLeft = true;
        if (actionPos != null)
        {
            MyTransform.position = actionPos.transform.position;
            if ((MyTransform.position.x > NpcObject.transform.position.x))
                dirIsLeft = true;
            else
            {
                dirIsLeft = false;
            }
        }
        else
        {
            MyTransform.position = NpcObject.transform.position;
        }

        owner.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
        owner.MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(MyTransform.position + RsFieldTileMgr.Get.TileCenterDir, true);

        TileCoord walkableTileCoord;
        if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, owner.MyCoord, owner.MyCoord, 0, 5, out walkableTileCoord))
        {
            owner.MyCoord = walkableTileCoord;
        }

        owner.SkelAnimControl.IsDirLeft = dirIsLeft;
        owner.SkelAnimControl.IsDirFront = true;
        owner.StopMoveCoroutine();

        SettingSortingOrder(sortinglayerName, sortingorder);

        owner.StartAniState = aniStateName;
        owner.StartAttachedSkin = attachedSkin;
        owner.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
        owner.SkelAnimControl.SetAniState(aniStateName, RsSkelAnimControl.ePlayType.CompleteNext, true, forceAni,
            string.Empty, true);
        
        return true;
    }

    /// <summary>
    /// Farming counterpart of MoveToActionPos: sets FarmingAction status and the target object,
    /// snaps to a walkable tile, plays the optional animation and queues a depth update. For
    /// RESERVEUSEITEMTYPE items the character is also placed on that tile at once.
    /// </summary>
    public bool FarmingAction(RsPlacementObject placementObject, string aniStateName, bool useActionPos, Vector3 actionPos, 
        string sortinglayerName, int sortingorder, bool forceAni, string attachedSkin, RsObjectHandler mirrorActionHandler)
    {
        if (RsFieldTileMgr.Get == null)
        {
            return false;
        }
        
        RsObjectChar character = CharObj;
        if (character == null)
        {
            return false;
        }

        bool dirIsLeft = true;
        if (useActionPos)
        {
            MyTransform.position = actionPos;
            if ((MyTransform.position.x > placementObject.MyTransform.position.x))
                dirIsLeft = true;
            else
            {
                dirIsLeft = false;
            }
        }
        else
        {
            MyTransform.position = placementObject.transform.position;
        }

        character.CurrentStatus = RsFieldDepthTrigger.eStatus.FarmingAction;
        character.FarmingTargetPlacementObject = placementObject;
        character.MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(MyTransform.position + RsFieldTileMgr.Get.TileCenterDir, true);

        TileCoord walkableTileCoord;
        if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, character.MyCoord, character.MyCoord, 0, 5, out walkableTileCoord))
        {
            character.MyCoord = walkableTileCoord;
        }

        if (placementObject.contextData != null && placementObject.contextData.ItemData != null && placementObject.contextData.ItemData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE)
        {
            CharObj.SetPositionByTileCoord(walkableTileCoord, true);
            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!.", true);
        }

        character.SkelAnimControl.IsDirLeft = dirIsLeft;
        character.SkelAnimControl.IsDirFront = true;
        character.StopMoveCoroutine();

        if (!string.IsNullOrEmpty(aniStateName))
        {
            character.StartAniState = aniStateName;
            character.StartAttachedSkin = attachedSkin;
            character.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
            character.SkelAnimControl.SetAniState(aniStateName, RsSkelAnimControl.ePlayType.AutoSetting, true, forceAni,
                string.Empty, true);
        }
        RsFieldDepthChecker.AddToSettingDepthDic(character);

        if (OnMoveDirectly != null)
        {
            OnMoveDirectly(walkableTileCoord);
        }

        // A partner mirrors the pose across the object. With IsFarmingActionRowStand it stands 2
        // units from this character toward the object at the same y, e.g. this at x 5 and the
        // object at x 3 puts the partner at x 3; otherwise the x offset is negated, e.g. offset
        // (2, 1) puts it at object + (-2, 1). It faces the other way and shows a get-heart script.
        if (mirrorActionHandler != null && mirrorActionHandler.CharObj != null)
        {
            Vector3 mirrorPos = this.MyTransform.position - placementObject.MyTransform.position;
            if (placementObject.IsFarmingActionRowStand)
            {
                if(mirrorPos.x > 0)
                {
                    mirrorPos.x = this.MyTransform.position.x - 2.0f;
                }
                else{
                    mirrorPos.x = this.MyTransform.position.x + 2.0f;
                }
                mirrorPos.y = this.MyTransform.position.y;
                mirrorActionHandler.MyTransform.position = mirrorPos;
            }
            else
            {
                mirrorPos.x *= -1;
                mirrorActionHandler.MyTransform.position = placementObject.MyTransform.position + mirrorPos;
            }
            
            mirrorActionHandler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.FarmingAction;
            mirrorActionHandler.CharObj.FarmingTargetPlacementObject = placementObject;
            mirrorActionHandler.CharObj.MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(mirrorActionHandler.MyTransform.position + RsFieldTileMgr.Get.TileCenterDir, true);

            TileCoord mirrorWalkableCoord;
            if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, mirrorActionHandler.CharObj.MyCoord, mirrorActionHandler.CharObj.MyCoord, 0, 5, out mirrorWalkableCoord))
            {
                mirrorActionHandler.CharObj.MyCoord = mirrorWalkableCoord;
            }
            
            if (mirrorActionHandler.OnMoveDirectly != null)
            {
                mirrorActionHandler.OnMoveDirectly(mirrorWalkableCoord);
            }

            mirrorActionHandler.CharObj.SkelAnimControl.IsDirLeft = (!dirIsLeft);
            mirrorActionHandler.CharObj.SkelAnimControl.IsDirFront = true;
            mirrorActionHandler.CharObj.StopMoveCoroutine();

            if (!string.IsNullOrEmpty(aniStateName))
            {
                mirrorActionHandler.CharObj.StartAniState = aniStateName;
                mirrorActionHandler.CharObj.StartAttachedSkin = attachedSkin;
                mirrorActionHandler.CharObj.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
                mirrorActionHandler.CharObj.SkelAnimControl.SetAniState(aniStateName, RsSkelAnimControl.ePlayType.AutoSetting, true, forceAni,
                    string.Empty, true);
            }
            RsFieldDepthChecker.AddToSettingDepthDic(mirrorActionHandler.CharObj);
            mirrorActionHandler.ShowFriendScript(Type_FriendScriptType.FSGETHEART);
        }
        return true;
    }

    /// <summary>
    /// Puts the character on a free tile around the food object, or failing that a nearby walkable
    /// tile, faces it toward the object and plays the animation with CompleteNext. A partner is
    /// placed near the character with the range arguments 3 and 20 instead of 0 and 5, faces the
    /// other way, plays the same animation and shows an eat-food script; a field depth pass
    /// follows.
    /// </summary>
    public bool FoodAction(RsPlacementObject placementObject, string aniStateName, bool forceAni, string attachedSkin, RsObjectHandler mirrorActionHandler)
    {
        if (RsFieldTileMgr.Get == null)
        {
            return false;
        }

        RsObjectChar character = CharObj;
        if (character == null)
        {
            return false;
        }

        bool dirIsLeft;
        
        TileCoord TargetWalkableCoord = new TileCoord();
        bool IsFind = false;
        placementObject.FindNearSurroundCoord(CharObj.MyWalkableKind, CharObj.MyCoord, 
            ref TargetWalkableCoord, ref IsFind);
        if (IsFind)
        {
            character.SetPositionByTileCoord(TargetWalkableCoord, false);
            character.MyCoord = TargetWalkableCoord;
        }
        else
        {
            TileCoord walkableTileCoord;
            if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, TargetWalkableCoord, character.MyCoord, 0, 5, out walkableTileCoord))
            {
                character.SetPositionByTileCoord(walkableTileCoord, false);
                character.MyCoord = walkableTileCoord;
            }
        }
        
        // A positive x difference means the character stands right of the object, so it faces
        // left.
        dirIsLeft = (character.MyTransform.position.x - placementObject.MyTransform.position.x) > 0;

        character.SkelAnimControl.IsDirLeft = dirIsLeft;
        character.SkelAnimControl.IsDirFront = true;
        character.StopMoveCoroutine();
        character.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
        character.SkelAnimControl.SetAniState(aniStateName, RsSkelAnimControl.ePlayType.CompleteNext, true, forceAni,
            string.Empty, true);

        if (mirrorActionHandler != null && mirrorActionHandler.CharObj != null)
        {
            TileCoord mirrorWalkableCoord;
            if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, character.MyCoord, mirrorActionHandler.CharObj.MyCoord, 3, 20, out mirrorWalkableCoord))
            {
                mirrorActionHandler.CharObj.SetPositionByTileCoord(mirrorWalkableCoord, false);
                mirrorActionHandler.CharObj.MyCoord = mirrorWalkableCoord;

                if (OnMoveDirectly != null)
                {
                    OnMoveDirectly(character.MyCoord);
                }
            }
            
            if (mirrorActionHandler.OnMoveDirectly != null)
            {
                mirrorActionHandler.OnMoveDirectly(mirrorWalkableCoord);
            }

            mirrorActionHandler.CharObj.SkelAnimControl.IsDirLeft = (!dirIsLeft);
            mirrorActionHandler.CharObj.SkelAnimControl.IsDirFront = true;
            mirrorActionHandler.CharObj.StopMoveCoroutine();
            mirrorActionHandler.CharObj.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
            mirrorActionHandler.CharObj.SkelAnimControl.SetAniState(aniStateName, RsSkelAnimControl.ePlayType.CompleteNext, true, forceAni,
                string.Empty, true);
            mirrorActionHandler.ShowFriendScript(Type_FriendScriptType.FSEATFOOD);
        }

        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "FoodAction", true);
        return true;
    }

    /// <summary>
    /// Sets the title for own, friend and square characters from profile or custom data, and for
    /// visitors with an empty title line; edit mode or the Title_Show option hides it. A spawned
    /// character is required.
    /// </summary>
    public void ShowTitle()
    {
        if (ObjectManager.instance == null)
        {
            return;
        }

        if (CharObj == null)
        {
            return;
        }

        if (ObjectManager.instance.isEditMode)
        {
            HideTitle();
        }
        else if (!RsGlobalLocalDBMgr.Get.GameOption.Title_Show)
        {
            HideTitle();
        }
        else if(DisplayType == eDisplay.MyChar && IsUniqueRoomChar)
        {
            SetTitle(RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Profile.Title, GetNickNameColor());
        }
        else if(DisplayType == eDisplay.Friend)
        {
            SetTitle(RsGlobalUserMgr.Get.FriendData.Profile.NickName, RsGlobalUserMgr.Get.FriendData.Profile.Title, GetNickNameColor());
        }
        else if (DisplayType == eDisplay.SquareChar)
        {
            SetTitle(CustomChar_NickName, CustomChar_Title, GetNickNameColor());
        }
        else if (DisplayType == eDisplay.VisitChar)
        {
            SetTitle(CustomChar_NickName, string.Empty);
        }
    }

    /// <summary>
    /// The own character in the square gets SquareMyCharNameColor, a square character keeps its
    /// balloon's current name color, and everything else is white.
    /// </summary>
    private Color GetNickNameColor()
    {
        if (DisplayType == eDisplay.MyChar && IsUniqueRoomChar)
        {
            if (ObjectManager.instance.CurFieldType == FieldType.Square)
                return SquareMyCharNameColor;
        }
        else if (DisplayType == eDisplay.SquareChar && BalloonDialog != null && BalloonDialog.Label_Name != null)
        {
            return BalloonDialog.Label_Name.color;
        }
        return Color.white;
    }
    /// <summary>
    /// Channels are given as 0–255 values divided by 255, the range Color expects.
    /// </summary>
    private Color SquareMyCharNameColor = new Color(183.0f / 255.0f, 227.0f / 255.0f, 60.0f / 255.0f, 1.0f);

    /// <summary>
    /// Clears name and title on the balloon but keeps the balloon itself.
    /// </summary>
    public void HideTitle(bool instant = false)
    {
        if (BalloonDialog != null)
        {
            BalloonDialog.SetName(null, null, Color.white);
            LastSettingName = null;
            LastSettingTitle = null;
        }
    }

    public void SetTitle(string charName, string title)
    {
        SetTitle(charName, title, Color.white);
    }

    /// <summary>
    /// Spawns a Dialog01 balloon if none exists, then sets name and title and remembers them for
    /// later prefab swaps.
    /// </summary>
    public void SetTitle(string charName, string title, Color NameColor)
    {
        if (BalloonDialog == null && RsUIGlobalDialogMgr.Get != null)
        {
            BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog(RsUIGlobalDialogMgr.ePrefabKind.Dialog01);
        }

        if(BalloonDialog != null)
        {
            BalloonDialog.SetName(charName, title, NameColor);
            LastSettingName = charName;
            LastSettingTitle = title;
        }
    }

    /// <summary>
    /// Swaps the balloon when the kind needs another prefab: the old one closes and the new one
    /// gets the remembered name and title. E.g. an Idea line after a Normal one replaces the
    /// Dialog01 balloon with a Dialog02 one. The default duration is float.MaxValue.
    /// </summary>
    public void SetDialogText(eDialogKind kind, string dialogText, float dialogDuration = float.MaxValue, RsUIWindowBalloonDialog._Dialog_OnClick onClick = null)
    {
        RsUIGlobalDialogMgr.ePrefabKind prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01;
        eRsUISubState subState = eRsUISubState.Dialog_Normal;

        if (IsIgnoreDialogIdea && kind == eDialogKind.Idea)
            return;

        switch (kind)
        {
            case eDialogKind.Normal:
                prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01;
                subState = eRsUISubState.Dialog_Normal;
                break;
            case eDialogKind.Visitor:
                prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01;
                subState = eRsUISubState.Dialog_Visitor;
                break;
            case eDialogKind.Idea:
                prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog02;
                subState = eRsUISubState.Dialog_Normal;
                break;
            case eDialogKind.Emotion:
                prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01;
                subState = eRsUISubState.Dialog_Emotion;
                break;
        }

        if (RsUIGlobalDialogMgr.Get != null)
        {
            if (BalloonDialog == null)
            {
                BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog(prefabKind);
            }
            else if (BalloonDialog.PrefabKind != prefabKind)
            {
                BalloonDialog.CloseBalloon(true);
                BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog(prefabKind);
                BalloonDialog.SetName(LastSettingName, LastSettingTitle, GetNickNameColor());
            }
        }

        if (BalloonDialog != null)
        {
            BalloonDialog.SetDialogText(subState, dialogText, dialogDuration, onClick);
        }
    }

    /// <summary>
    /// Uses the Dialog01 prefab with the emotion sub-state; a swapped balloon gets its title back
    /// through ShowTitle. OnDialogEmotionHide is subscribed so the next animation state change
    /// closes the emotion.
    /// </summary>
    public void SetDialogEmotion(eDialogKind kind, string IconName, float dialogDuration = float.MaxValue)
    {
        RsUIGlobalDialogMgr.ePrefabKind prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01;
        eRsUISubState subState = eRsUISubState.Dialog_Emotion;

        if (IsIgnoreDialogIdea && kind == eDialogKind.Idea)
            return;

        if (RsUIGlobalDialogMgr.Get != null)
        {
            if (BalloonDialog == null)
            {
                BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog(prefabKind);
            }
            else if (BalloonDialog.PrefabKind != prefabKind)
            {
                BalloonDialog.CloseBalloon(true);
                BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog(prefabKind);
                ShowTitle();
            }
        }

        if (BalloonDialog != null)
        {
            BalloonDialog.SetDialogEmotion(subState, IconName, dialogDuration);
        }

        if (SkelAnimControl != null)
        {
            SkelAnimControl.OnAniStateChanged += OnDialogEmotionHide;
        }
    }

    /// <summary>
    /// Runs once: closes the emotion and unsubscribes itself.
    /// </summary>
    private void OnDialogEmotionHide(string prevStateName, string newStateName)
    {
        SetHideDialogEmotion();

        if (SkelAnimControl != null)
        {
            SkelAnimControl.OnAniStateChanged -= OnDialogEmotionHide;
        }
    }

    /// <summary>
    /// Subscribed in SpawnObject for the own room character. Entering a state that uses animation
    /// skins sets hair and clothes from the state or else from the look, the attached skin from the
    /// state, accessories from the look, and then blanks accessories whose item part type is in the
    /// state's hide list. Leaving such a state restores all parts from the look and clears the
    /// attached skin.
    /// </summary>
    private void OnAniStateChanged(string prevStateName, string newStateName)
    {
        DBC_AnimationLists State = DBC_AnimationLists.GetData(newStateName);

        if (State != null && State.UseAnimationSkin)
        {
            //HairSkin
            if (!string.IsNullOrEmpty(State.HairSkin))
            {
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.hair, State.HairSkin);
            }
            else
            {
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.hair, ObjectLook.GetSkinName(SkeletonRenderer.eParts.hair));
            }
            
            //ClothesSkin
            if (!string.IsNullOrEmpty(State.ClothesSkin))
            {
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.clothes, State.ClothesSkin);
            }
            else
            {
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.clothes, ObjectLook.GetSkinName(SkeletonRenderer.eParts.clothes));
            }

            //AttachedSkin : 변경할 애니메이션에 정해진 스킨으로 설정
            SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.attached, State.AttachedSkin);

            //AccessarySkin : 이전의 옷차림 설정정보를 유지
            SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory1, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory1));
            SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory2, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory2));
            SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory3, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory3));
            SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory4, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory4));

            //Hide Accesarry(이전의 옷차림 중 변경할 애니메이션에서 감추기를 할 악세사리 찿기)
            if (State.HideAccPartTypeArray != null && State.HideAccPartTypeArray.Length > 0)
            {
                // E.g. with HideAccPartTypeArray {3} and the item in accessory slot 2 having
                // AccPartType 3, that slot's skin is set empty. Slots whose item data is missing
                // keep the default part type value 0.
                int[] nowAcc = new int[4];
                nowAcc[0] = ObjectLook.GetSkinItemID(SkeletonRenderer.eParts.accessory1);
                nowAcc[1] = ObjectLook.GetSkinItemID(SkeletonRenderer.eParts.accessory2);
                nowAcc[2] = ObjectLook.GetSkinItemID(SkeletonRenderer.eParts.accessory3);
                nowAcc[3] = ObjectLook.GetSkinItemID(SkeletonRenderer.eParts.accessory4);

                Ref_AccPartType[] accType = new Ref_AccPartType[nowAcc.Length];
                for (int i = 0; i < nowAcc.Length; ++i)
                {
                    DBC_ItemData item = DBC_ItemData.GetData(nowAcc[i]);
                    if (item != null)
                        accType[i] = item.AccPartType;
                }

                for (int HideAccIndex = 0; HideAccIndex < State.HideAccPartTypeArray.Length; ++HideAccIndex)
                {
                    for (int j = 0; j < nowAcc.Length; ++j)
                    {
                        if (State.HideAccPartTypeArray[HideAccIndex] == (int)accType[j])
                        {
                            switch (j)
                            {
                                case 0:
                                    SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory1, string.Empty);
                                    break;
                                case 1:
                                    SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory2, string.Empty);
                                    break;
                                case 2:
                                    SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory3, string.Empty);
                                    break;
                                case 3:
                                    SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory4, string.Empty);
                                    break;
                            }
                        }
                    }//for (int j = 0; j < nowAcc.Length; ++j)
                }//for (int HideAccIndex = 0; HideAccIndex < state.HideAccPartTypeArray.Length; ++HideAccIndex )
            }//if (State.HideAccPartTypeArray.Length > 0)
        }
        else
        {
            // Something is restored only when the previous state used animation skins; a change
            // between two plain states does nothing.
            State = DBC_AnimationLists.GetData(prevStateName);
            if (State != null && State.UseAnimationSkin)
            {
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.hair, ObjectLook.GetSkinName(SkeletonRenderer.eParts.hair));
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.clothes, ObjectLook.GetSkinName(SkeletonRenderer.eParts.clothes));
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.attached, string.Empty);
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory1, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory1));
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory2, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory2));
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory3, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory3));
                SkelAnimControl.SetAnimationPartsSkin(SkeletonRenderer.eParts.accessory4, ObjectLook.GetSkinName(SkeletonRenderer.eParts.accessory4));
            }
        }
    }

    public void SetHideDialogEmotion()
    {
        if (BalloonDialog != null)
        {
            BalloonDialog.CloseEmotion();
        }
    }

    /// <summary>
    /// Closes and forgets the balloon; the next SetTitle or SetDialogText spawns a new one.
    /// </summary>
    public void SetHideBallonDialog(bool instant = true)
    {
        if (BalloonDialog != null)
        {
            BalloonDialog.CloseBalloon(instant);
            BalloonDialog = null;
        }
    }

    public void SetActiveTitle(bool activeTitle)
    {
        if (activeTitle)
        {
            ShowTitle();
        }
        else
        {
            HideTitle();
        }
    }

    /// <summary>
    /// Applies only to handlers whose IsDrawTitle is true; each list is fetched again by its key.
    /// </summary>
    public static void SetActiveTitleAll(bool activeTitle)
    {
        IDictionaryEnumerator e = HandlerDic.GetEnumerator();
        while (e.MoveNext())
        {
            eDisplay eType = (eDisplay)e.Key;

            List<RegisterData> dataList = null;
            if (HandlerDic.TryGetValue(eType, out dataList))
            {
                for (int i = 0; i < dataList.Count; ++i)
                {
                    RegisterData data = dataList[i];
                    RsObjectHandler handler = data.Handler;
                    if (handler != null && handler.IsDrawTitle)
                    {
                        handler.SetActiveTitle(activeTitle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scratch values filled by GetEffectTransform through ref and shared by all handlers, since
    /// each use finishes within one call.
    /// </summary>
    private static Vector3 tempBalloonPos = new Vector3(0f, 0f, 0f);
    private static Quaternion tempBalloonRot = new Quaternion();

    /// <summary>
    /// Runs in LateUpdate, after all Update calls, placing the balloon at the skeleton's UI_Cinfo
    /// position when found, else 4 units above TitleTransform or this transform, converted from
    /// field to UI coordinates.
    /// </summary>
    public void UpdateBalloonDialog()
    {
        if (BalloonDialog != null)
        {
            // Unity overloads == so a destroyed component compares equal to null; the case is
            // reported and skipped instead of thrown.
            if (this == null)
            {
                RsUtil.Fabric_Exception("RsObjectHandler.UpdateBalloonDialog", "this is null", 2);
                return;
            }

            if (this.MyTransform == null)
            {
                RsUtil.Fabric_Exception("RsObjectHandler.UpdateBalloonDialog", "this.transform is null", 2);
                return;
            }

            if (CharObj != null && CharObj.SkelAnimControl != null)
            {
                if (CharObj.SkelAnimControl.GetEffectTransform("UI_Cinfo",
                        LansaNex.Event.eAttachType.Bone | LansaNex.Event.eAttachType.FollowPos,
                        ref tempBalloonPos, ref tempBalloonRot, "UpdateBalloonDialog"))
                {
                    //tempBalloonPos에 UI_Cinfo 트랙에서 가져온 위치가 채워져 들어가 있다.
                }
                else
                {
                    if (TitleTransform != null)
                        tempBalloonPos = TitleTransform.position;
                    else
                        tempBalloonPos = MyTransform.position;

                    tempBalloonPos.y += 4.0f;
                }
            }
            else
            {
                if (TitleTransform != null)
                    tempBalloonPos = TitleTransform.position;
                else
                    tempBalloonPos = MyTransform.position;

                tempBalloonPos.y += 4.0f;
            }
            BalloonDialog.transform.position = RsCamera.FieldPos_To_UIPos(tempBalloonPos, true);
        }
    }

    /// <summary>
    /// Eat-food and get-heart scripts come from the player's greeting data and stay 5 seconds;
    /// other types take a random table script with its own remove time.
    /// </summary>
    public void ShowFriendScript(Type_FriendScriptType scriptType)
    {
        if (scriptType == Type_FriendScriptType.FSEATFOOD || scriptType == Type_FriendScriptType.FSGETHEART)
        {
            string scriptedVisitMessage = RsGlobalUserMgr.Get.MyData.Greeting.GetVisitMessage(scriptType);
            if (!string.IsNullOrEmpty(scriptedVisitMessage))
            {
                SetDialogText(eDialogKind.Normal, scriptedVisitMessage, 5f);
            }

            return;
        }

        DBC_FriendScript randomScript = RsNetGameData.Get.GetRandomFriendScript(scriptType);
        if (randomScript != null)
        {
            SetDialogText(eDialogKind.Normal, randomScript.FsDesc, randomScript.FsRemoveTime);
        }
    }

    /// <summary>
    /// Leaving FarmingAction status drops the farming target; any status other than FurnitureAction
    /// detaches from the action controller, which also clears that controller's AttachedHandler.
    /// </summary>
    public void OnFieldDepthTriggerStatusChanged(RsFieldDepthTrigger.eStatus prevStatus, RsFieldDepthTrigger.eStatus newStatus)
    {
        //파밍액션 종료시는 식물에 대한 정보만 초기화 한다.
        if (newStatus != RsFieldDepthTrigger.eStatus.FarmingAction)
        {
            if (CharObj != null)
                CharObj.FarmingTargetPlacementObject = null;
        }

        //MoveToFieldObject 종료시는 집어 넣은 DoAttachTargetCtrl 정보를 해제해 준다.
        if (newStatus != RsFieldDepthTrigger.eStatus.FurnitureAction)
        {
            DoAttachTargetCtrl = null;
        }
    }

    /// <summary>
    /// Outside the tutorial, each completed stand01 or stand02 loop of the own room character shows
    /// a random idea script; Random.Range with ints excludes the maximum, so the index stays within
    /// 0..Count-1.
    /// </summary>
    public void OnSkelAnimEvent(eSkelAnimEvent animEvent, string prevStateName, string nextStateName)
    {
        if (false == Constants.IsStartTutorial)
        {
            if (eSkelAnimEvent.Complete == animEvent)
            {
                if (prevStateName == Ref_AnimationLists.stand01.ToString() || prevStateName == Ref_AnimationLists.stand02.ToString())
                {
                    if (this == UniqueRoomCharHandler)
                    {
                        List<DBC_IdeaScript> Ideas = DBC_IdeaScript.GetAll();
                        if (Ideas != null && Ideas.Count > 0)
                        {
                            DBC_IdeaScript data = Ideas[UnityEngine.Random.Range(0, Ideas.Count)];
                            if (data != null)
                            {
                                SetDialogText(eDialogKind.Idea, data.Desc, data.RemoveTime);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Classifies this transform's position in viewport space with a 0.1 margin on left, right and
    /// bottom and a top cutoff at 0.93. E.g. (0.5, 0.95) gives TOP, (-0.2, 0.5) gives LEFT and
    /// (0.5, 0.5) gives None. An x of exactly -0.1 or 1.1 matches no side and also gives None.
    /// </summary>
    private OuterSide CheckOutOfCamera()
    {
        if (Constants.IsStartTutorial)
        {
            return OuterSide.None;
        }

        if (CharObj == null)
        {
            return OuterSide.None;
        }

        OuterSide outerside = OuterSide.None;

        Vector3 viewPos = Camera.main.WorldToViewportPoint(transform.position);
        if (viewPos.x > -0.1f && viewPos.x < 1.1f)
        {
            if (viewPos.y > 0.93f)
            {
                outerside = OuterSide.TOP;
            }
            else if (viewPos.y < -0.1f)
            {
                outerside = OuterSide.BOTTOM;
            }
        }
        else if (viewPos.x < -0.1f)
        {
            outerside = OuterSide.LEFT;
        }
        else if (viewPos.x > 1.1f)
        {
            outerside = OuterSide.RIGHT;
        }
        else
        {
            outerside = OuterSide.None;
        }

        return outerside;
    }
      
    /// <summary>
    /// Replays StartAniState when SetObjectRealActive shows the object again.
    /// </summary>
    private void initCharAnimation()
    {
        if (CharObj != null && CharObj.SkelAnimControl != null)
        {
            CharObj.SkelAnimControl.SetAniState(StartAniState, RsSkelAnimControl.ePlayType.AutoSetting, true, true, string.Empty, true);    
        }
    }

    /// <summary>
    /// Stops all coroutines of every registered handler and of its character, including the
    /// character's move coroutine.
    /// </summary>
    public static void StopAllCoroutinesInDic()
    {
        if (HandlerDic != null)
        {
            IDictionaryEnumerator e = HandlerDic.GetEnumerator();
            List<RegisterData> dataList = null;
            while (e.MoveNext())
            {
                dataList = e.Value as List<RegisterData>;

                if (dataList != null)
                {
                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        RegisterData data = dataList[i];
                        if (data.Handler != null)
                        {
                            data.Handler.StopAllCoroutines();

                            if (data.Handler.CharObj != null)
                            {
                                data.Handler.CharObj.StopMoveCoroutine();
                                data.Handler.CharObj.StopAllCoroutines();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Square and friend characters open one of two focus menus, chosen by whether the input
    /// manager holds a square object depth checker, after closing the other menu. The player's own
    /// pet plays its touch animation and, unless the pet care mode is already current, the camera
    /// moves to it over 0.4 seconds and that mode begins.
    /// </summary>
    public void ObjectClick()
    {
        if (DisplayType == eDisplay.SquareChar || DisplayType == eDisplay.Friend)
        {
            bool isFriend = DisplayType == eDisplay.Friend;

            if (RsInputManager.instance.SquareObjectDepthChecker == null)
            {
                if (RsUIMode.WindowSquareMenuFocusCharObject.IsShowWindow)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusCharObject);
                }
                
                RsUIMode.WindowSquareMenuFocusChar.Open(this, false, isFriend);
            }
            else
            {
                if (RsUIMode.WindowSquareMenuFocusChar.IsShowWindow)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusChar);
                }

                RsUIMode.WindowSquareMenuFocusCharObject.Open(this, false, isFriend);
            }
        }
        else if (DisplayType == eDisplay.Pet)
        {
            if (RsPetManager.MyPetAICtrl != null && RsPetManager.MyPetAICtrl.PetHandler == this)
            {
                RsPetManager.MyPetAICtrl.TouchAnimation();

                if (RsUIMode.Current != eRsUIMode.Pet_Care)
                {
                    CameraCtrl.instance.MoveTweenToTarget(gameObject, 0.4f);//타겟에게 가까이 감.
                    RsUIMode.Begin(eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask);//펫 케어 창 생성
                }
            }
        }
    }

    #region 의상 설정시 이펙트 붙이기

    /// <summary>
    /// IDs whose effects are currently applied; StartEffectBuff uses it to skip duplicates.
    /// </summary>
    private List<int> m_EffectBuffItemIDList = new List<int>();
    /// <summary>
    /// Effects with a positive interval, which UpdateIntervalEffectBuff adds again when due.
    /// </summary>
    private List<EffectBuff> m_IntervalEffectBuffList = new List<EffectBuff>();
    /// <summary>
    /// Timer record for one repeating costume effect.
    /// </summary>
    private class EffectBuff
    {
        public int ItemId = 0;
        public float Interval = 0.0f;
        public float StartTime = 0.0f;

        public EffectBuff(int itemId, float interval, float startTime)
        {
            ItemId = itemId;
            Interval = interval;
            StartTime = startTime;
        }
    }

    /// <summary>
    /// 핸들러가 생성되므로, 이펙트 의상 설정 리스트를 먼저 구하되 핸들러가 생성된 이후에 UpdateEffectBuff가 실행되도록 관리
    /// </summary>
    private List<int> m_SpawnEffectBuffItemIDList = new List<int>();

    public List<int> EffectBuffItemIDList { get { return m_EffectBuffItemIDList; } set { m_EffectBuffItemIDList = value; } }
    private List<EffectBuff> IntervalEffectBuffList { get { return m_IntervalEffectBuffList; } set { m_IntervalEffectBuffList = value; } }
    public List<int> SpawnEffectBuffItemIDList { get { return m_SpawnEffectBuffItemIDList; } set { m_SpawnEffectBuffItemIDList = value; } }

    /// <summary>
    /// 핸들러 생성 후 의상 이펙트 설정
    /// </summary>
    public void OnSpawnEffectBuff()
    {
        // Called by SpawnObject once the character exists; applies the deferred list and empties
        // it. UpdateEffectBuff stores the caller's list itself, not a copy, so emptying it here
        // also empties that list.
        if (SpawnEffectBuffItemIDList.Count > 0)
        {
            UpdateEffectBuff(SpawnEffectBuffItemIDList);
            SpawnEffectBuffItemIDList.Clear();
        }
    }

    /// <summary>
    /// Replaces all buff effects: before spawn it only stores the list; afterwards it clears the
    /// tracking lists, despawns current Buff effects and starts each ID in turn.
    /// </summary>
    public void UpdateEffectBuff(List<int> itemIDList)
    {
        if (SkelAnimControl == null)
        {
            //핸들러 생성전인 경우는 핸들러 생성 후 설정 할 수 있도록 처리
            SpawnEffectBuffItemIDList = itemIDList;
            return;
        }

        EffectBuffItemIDList.Clear();
        IntervalEffectBuffList.Clear();

        SkelAnimControl.DespawnAllEffect(RsSkelEffectInfo.eKind.Buff);

        for (int i = 0; i < itemIDList.Count; ++i)
        {
            StartEffectBuff(itemIDList[i]);
        }
    }

    private void StartEffectBuff(int itemId)
    {
        if (EffectBuffItemIDList.Contains(itemId) == true)
            return;

        float interval = 0;
        // The ID is recorded only when every bone effect of the item was added; an interval above
        // 0 also starts a timer from now.
        if (AddEffectBuff(itemId, out interval))
        {
            EffectBuffItemIDList.Add(itemId);

            if (interval > 0)
            {
                IntervalEffectBuffList.Add(new EffectBuff(itemId, interval, Time.time));
            }
        }
    }

    /// <summary>
    /// Adds each BONEEFFECT buff of the item to the skeleton. The interval comes from the last such
    /// buff as BuffAddEffInterval / 100, e.g. 150 gives 1.5 seconds. Returns true when all bone
    /// effects were added, including an item with none (0 of 0), and false for an unknown item or a
    /// missing skeleton when the item has bone effects.
    /// </summary>
    private bool AddEffectBuff(int itemId, out float interval)
    {
        interval = 0;

        DBC_ItemData itemData = DBC_ItemData.GetData(itemId);

        if (itemData != null)
        {
            int totalCount = 0;
            int successedCount = 0;


            for (int i = 0; i < itemData.BuffDescArray.Length; ++i)
            {
                Ref_BuffDesc buffDesc = itemData.BuffDescArray[i];
                DBC_BuffDesc buffData = DBC_BuffDesc.GetData((int)buffDesc);

                if (buffData != null && buffData.BuffType == Type_BuffType.BONEEFFECT)
                {
                    ++totalCount;

                    bool useFollow = buffData.BuffAddEffUseFollow == 1;
                    bool useRot = buffData.BuffAddEffUseRot == 1;
                    interval = buffData.BuffAddEffInterval / (float)100;

                    if (SkelAnimControl != null)
                    {
                        SkelAnimControl.AddBuffEffectInfo(buffData.BuffAddEffName, string.Empty, useFollow, useRot);
                        ++successedCount;
                    }
                }
            }

            if (totalCount == successedCount)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Each frame, adds again any effect whose interval has passed and restarts its timer only if
    /// that succeeded; e.g. interval 1.5 and start 10.0 add it again on the first frame at or after
    /// 11.5.
    /// </summary>
    private void UpdateIntervalEffectBuff()
    {
        if (IntervalEffectBuffList == null || IntervalEffectBuffList.Count <= 0)
            return;

        for (int i = 0; i < IntervalEffectBuffList.Count; ++i)
        {
            EffectBuff each = IntervalEffectBuffList[i];
            if (Time.time - each.StartTime >= each.Interval)
            {
                float interval = 0;

                if (AddEffectBuff(each.ItemId, out interval))
                {
                    each.StartTime = Time.time;
                }
            }
        }
    }
    #endregion
}
