using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using PathologicalGames;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsGlobalUserMgr : RsMonoSingleton
{
    #region [ Attribute ] *******************************************************************************************************************

    // 스태틱 인스턴스 선언
    static private RsGlobalUserMgr m_Instance;
    static private bool m_IsAllowMake = true;

    // UnityEngine.PCPX.OBJECT_PKG.PoolPackageCharObject 관련...
    protected SpawnPool mObjectPool = null;

    private ClientData m_GameData;

    static public bool IsInstancing
    {
        get { return ( m_Instance != null ) ? true : false; }
    }

    // 스태틱 인스턴스 가져옴
    static public RsGlobalUserMgr Get
    {
        get
        {
            if( m_Instance == null && m_IsAllowMake ) {

                // 게임오브젝트 만들어서 엔진에 컴포넌트 등록
                GameObject kObject = new GameObject();
                kObject.name = "RsGlobalUserMgr";
                kObject.layer = LayerMask.NameToLayer( "Character" );
                m_Instance = kObject.AddComponent< RsGlobalUserMgr >();
                DontDestroyOnLoad( kObject );
            }
            else {
                
            }

            return m_Instance;
        }
    }

    #endregion


    #region [ Unity Event ] *****************************************************************************************************************

    private void OnApplicationPause (bool paused)
    {
        if( paused ) {
            RsLocalNotificationMgr.Get.SetNotificationAll();
        }
        else { 
            RsLocalNotificationMgr.Get.RemoveNotificationAll();
        }
    }

    /// <summary>
    /// 게임이 종료 혹은 씬이 전처리 될 경우에 호출
    /// </summary>
    private void OnApplicationQuit()
    {
        // local-notification일단 설정
        RsLocalNotificationMgr.Get.SetNotificationAll();

        if( this.mObjectPool != null ) {
            this.mObjectPool.DespawnAll();
            this.mObjectPool = null;
        }

        // 더이상 만들 수 없음
        if( m_Instance == this ) {
            m_Instance = null;
            m_IsAllowMake = false;
        }
    }

    /// <summary>
    /// 메모리 해제
    /// </summary>
    private void OnDestroy()
    {
        if( m_Instance == this ) {
            m_Instance = null;
        }
    }

    #endregion


    #region [ Function ] ********************************************************************************************************************

    public ClientData ClientData
    {
        get { return this.m_GameData; }
    }

    public CDUser MyData
    {
        get
        {
            if( m_GameData != null ) {
                return m_GameData.MyData;
            }
            return null;
        }
    }

    public CDFriendHome FriendData
    {
        get
        {
            if( m_GameData != null ) {
                return m_GameData.FriendData;
            }
            return null;
        }
    }

    public override bool Init ()
    {
        base.Init();

        // 데이터 만들기...
        if( this.m_GameData == null ) {
            SafeValueTick.ignoreScan ++;
            SafeValueTick.isInitValue = true;
            this.m_GameData = new ClientData();
            SafeValueTick.isInitValue = false;
            SafeValueTick.ignoreScan --;

            return true;
        }
        return false;
    }

    public void Awake ()
    {
        this.mObjectPool = base.gameObject.GetComponent<SpawnPool>();
        if( this.mObjectPool == null ) {
            this.mObjectPool = base.gameObject.AddComponent<SpawnPool>();
        }
        this.mObjectPool.dontDestroyOnLoad = true;
    }

    // 유저 데이터 전체 클리어
    public void Clear ()
    {
        if( this.m_GameData != null ) {
            this.m_GameData.Clear();
        }
    }

    public void SettingContext()
    {
        NguiRootContext kContext = RsUIGlobalWindowMgr.Get.gameObject.GetComponent< NguiRootContext >();
        if( kContext == null ) {
            kContext = RsUIGlobalWindowMgr.Get.gameObject.AddComponent< NguiRootContext >();
        }
        kContext.SetContext( this.m_GameData );

        kContext = RsUIGlobalCommon.Get.gameObject.GetComponent< NguiRootContext >();
        if( kContext == null ) {
            kContext = RsUIGlobalCommon.Get.gameObject.AddComponent< NguiRootContext >();
        }
        kContext.SetContext( this.m_GameData );
    }

    // 캐싱 프로세스
    public IEnumerator ResourcesCashingProcess()
    {
        RsUtil.BeginAssetBundle( eBundleNameType.Character );
        {
            // 캐릭터 텍스쳐 캐싱...
            List< DBC_CharData > kDbcCharDataAll = DBC_CharData.GetAll();
            for( int i = 0; i < kDbcCharDataAll.Count; ++ i ) {
                DBC_CharData kData = kDbcCharDataAll[ i ];
                if( kData != null ) {
                    RsUtil.ResourcesLoad( kData.ResName, eBundleNameType.Character, false, true );
                }
                yield return null;
            }

        }
        RsUtil.EndAssetBundle( eBundleNameType.Character );
        yield return null;
    }

    // 캐릭터 생성
    public RsObjectChar SpawnCharacter( ICharLook charLook, bool usePool )
    {
        string kResName = string.Empty;

        // pc
        if( charLook.GetCharKind() == eRsCharKind.Player ) {

            DBC_CharData kDbCharData = DBC_CharData.GetData( charLook.GetCharID() );
            if( kDbCharData != null ) {
                kResName = kDbCharData.ResName;
            }
            else {
                return null;
            }
        }
        // npc
        else if( charLook.GetCharKind() == eRsCharKind.Npc ) {
            DBC_NpcData kDbcNpcData = DBC_NpcData.GetData( charLook.GetCharID() );
            if( kDbcNpcData != null ) {
                kResName = kDbcNpcData.NpcObjName; 
            }
            else {
                return null;
            }
        }
        // 펫 
        else if( charLook.GetCharKind() == eRsCharKind.Pet )
        {
            DBC_PetData kDbCharData = DBC_PetData.GetData( charLook.GetCharID() );
            if( kDbCharData != null )
            {
                switch( charLook.GetCharEolutionLv() )
                {
                    case 2: kResName = kDbCharData.PetE2PrefabName; break;
                    case 3: kResName = kDbCharData.PetE3PrefabName; break;
                    case 4: kResName = kDbCharData.PetE4PrefabName; break;
                    case 5: kResName = kDbCharData.PetE5PrefabName; break;
                    default : kResName = kDbCharData.PetE1PrefabName; break;
                }
            }
            else {
                return null;
            }
        }
        else {
            return null;
        }

        Transform kTransform = null;
        if( usePool == true ) {
            kTransform = RsUtil.SpawnWithBundle( this.mObjectPool, kResName, eBundleNameType.Character );
        }
        else {
            GameObject daObject = ( GameObject )RsUtil.ResourcesLoad( kResName, eBundleNameType.Character, false, false );
            if( daObject != null ) {
                kTransform = RsUtil.PrefabToGameObject( daObject, false, string.Empty ).transform;
            }
        }

        if( kTransform != null ) {
            RsObjectChar rsObjectChar = kTransform.GetComponent< RsObjectChar >();
            if( rsObjectChar != null ) {
                rsObjectChar.AllowStartAniState = false;
                rsObjectChar.SetMeshCashingInfo( true, true, ( int )charLook.GetCharKind(), rsObjectChar.GetInstanceID() );	// 임시로 외형 정보를 설정~
                rsObjectChar.CreateType = ( usePool == true ) ? RsObjectChar.eCreateType.UsePool : RsObjectChar.eCreateType.Instantiate;
                if( usePool == false ) {
                    rsObjectChar.OnSpawned();
                }
                return rsObjectChar;
            }
            else {
                if( usePool == true ) {
                    this.mObjectPool.Despawn( kTransform );
                }
                else {
                    Transform.DestroyObject( kTransform.gameObject );
                }
            }
        }
        else {
        }

        return null;
    }

    // 캐릭터 반환
    public void DespawnCharacter( RsObjectChar objectChar )
    {
        if( objectChar != null ) {
            if( objectChar.CreateType == RsObjectChar.eCreateType.UsePool ) {
                this.mObjectPool.Despawn( objectChar.transform );
            }
            else {
                objectChar.gameObject.BroadcastMessage( "OnDespawned", SendMessageOptions.DontRequireReceiver );
                Transform.DestroyObject( objectChar.gameObject );
            }
        }
    }
#if UNITY_EDITOR
    // 캐릭터 생성함수 ( testMode가 활성화 되었을 시, jsonMacro를 통해서 이 함수를 사용함.. )
    public RsObjectChar SpawnCharacter( int charID, eRsCharKind charKind, bool usePool )
    {
        string resName = string.Empty;
        if( charKind == eRsCharKind.Player )
        {
            DBC_CharData dbcCharData = DBC_CharData.GetData( charID );
            if( dbcCharData != null ) {
                resName = dbcCharData.ResName;
            }
            else {
                return null;
            }
        }
        else if( charKind == eRsCharKind.Npc )
        {
            DBC_NpcData dbcNpcData = DBC_NpcData.GetData( charID );
            if( dbcNpcData != null ) {
                resName = dbcNpcData.NpcObjName; 
            }
            else {
                return null;
            }
        }
        else {
            return null;
        }
        
        Transform trans = null;
        if( usePool == true ) {
            trans = RsUtil.SpawnWithBundle( this.mObjectPool, resName, eBundleNameType.Character );
        }
        else {
            GameObject daObject = ( GameObject )RsUtil.ResourcesLoad( resName, eBundleNameType.Character, false, false );
            if( daObject != null ) {
                trans = RsUtil.PrefabToGameObject( daObject, false, string.Empty ).transform;
            }
        }

        if( trans != null ) {
            RsObjectChar rsObjectChar = trans.GetComponent< RsObjectChar >();
            if( rsObjectChar != null ) { 
                rsObjectChar.SetMeshCashingInfo( true, true, (int)charKind, rsObjectChar.GetInstanceID() );	// 임시로 외형 정보를 설정~
                rsObjectChar.AllowStartAniState = false;
                rsObjectChar.CreateType = ( usePool == true ) ? RsObjectChar.eCreateType.UsePool : RsObjectChar.eCreateType.Instantiate;

                if( usePool == false ) {
                    rsObjectChar.OnSpawned();
                }
                
                return rsObjectChar;
            }
            else {
                if( usePool == true ) {
                    this.mObjectPool.Despawn( trans );
                }
                else {
                    Transform.DestroyObject( trans.gameObject );
                }
            }
        }

        return null;
    }
#endif

    private void Update()
    {
        if( this.m_GameData != null ) {
            this.m_GameData.MyHudDisplay.Update();
        }

        RsObjectHandler.DespawnProcess();
    }

    public void SettingRoomCharHide( eRsSettingFieldOption posSetKind )
    {
        // UniqueRoomCharObj가 뒤늦게 초기화 되었다면...
        if( ( posSetKind & eRsSettingFieldOption.CharIsShow ) != eRsSettingFieldOption.CharIsShow ) {
            if( RsObjectHandler.UniqueRoomCharHandler != null ) {
                RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
            }

            if( RsFriendAvatarManager.GET != null ) {
                RsFriendAvatarManager.GET.DespawnAllImmediate();
            }
        }
        if( ( posSetKind & eRsSettingFieldOption.FriendVisit ) == eRsSettingFieldOption.FriendVisit
        ||  ( posSetKind & eRsSettingFieldOption.SquareVisit ) == eRsSettingFieldOption.SquareVisit ) {
            DespawnEveryNPCs();
        }
        else {
            if( RsObjectHandler.UniqueRoomFriendHandler != null ) {
                RsObjectHandler.UniqueRoomFriendHandler.IsObjectActive = false;
            }
        }
    }

    public void DespawnEveryNPCs()
    {
        if( RsFriendAvatarManager.GET != null ) {
            RsFriendAvatarManager.GET.DespawnAllImmediate();
        }
        if( RsNPCManager.Get != null ) {
            RsNPCManager.Get.DespawnEveryNPC();
            RsNPCManager.Get.SetSummonNPCActive( false, true );
            RsNPCManager.Get.DespawnEveryQuestNPC();
        }
    }

    public void SettingRoomCharPosition( eRsSettingFieldOption posSetKind, TileCoord prevCoord )
    {
        if( RsObjectHandler.UniqueRoomCharHandler != null && RsObjectHandler.UniqueRoomCharHandler.CharObj != null ) {
            this.SettingRoomCharPosition( posSetKind, prevCoord, RsObjectHandler.UniqueRoomCharHandler );
        }
        if( RsObjectHandler.UniqueRoomFriendHandler != null )
        {
            posSetKind = posSetKind & ( ~eRsSettingFieldOption.UsePrevCoord );
            if( ( posSetKind & eRsSettingFieldOption.FriendVisit ) == eRsSettingFieldOption.FriendVisit ) {
                posSetKind |= eRsSettingFieldOption.CharIsShow;
                RsObjectHandler.UniqueRoomFriendHandler.SpawnObject();
                if( RsObjectHandler.UniqueRoomFriendHandler.CharObj != null ) {
                    RsObjectHandler.UniqueRoomFriendHandler.CharObj.OnClickPlayer = new RsObjectChar._OnClickPlayer( RsObjectHandler.UniqueRoomFriendHandler.ObjectClick );
                }
            }
            else {
                if( RsObjectHandler.UniqueRoomFriendHandler.CharObj != null ) {
                    RsObjectHandler.UniqueRoomFriendHandler.CharObj.OnClickPlayer = null;
                }
                RsObjectHandler.UniqueRoomFriendHandler.DespawnObject( false );
            }
            this.SettingRoomCharPosition( posSetKind, prevCoord, RsObjectHandler.UniqueRoomFriendHandler );
        }
    }

    // AStar에서 하는 일이긴 하지만~ 몇가지 기능이 추가되어야 함으로... 해당 함수는 이곳에 구현한다.. 외부에서 이 함수를 사용할 지 모르니~
    // 미션 방이 아니라면 출입문 형태에 따라서 PC들의 위치를 선정해주어야 함.
    private void SettingRoomCharPosition( eRsSettingFieldOption posSetKind, TileCoord prevCoord, RsObjectHandler handler )
    {
        if( handler == null || handler.CharObj == null ) {
            return;
        }

        bool kIsShow = ( ( posSetKind & eRsSettingFieldOption.CharIsShow ) == eRsSettingFieldOption.CharIsShow );
        bool kIsFirstSet = ( ( posSetKind & eRsSettingFieldOption.CharIsFirstSet ) == eRsSettingFieldOption.CharIsFirstSet );
        bool kSetStandAni = ( ( posSetKind & eRsSettingFieldOption.CharSetStandAni ) == eRsSettingFieldOption.CharSetStandAni );
        bool kUsePrevCoord = ( ( posSetKind & eRsSettingFieldOption.UsePrevCoord ) == eRsSettingFieldOption.UsePrevCoord );		// 이전 TileCoord가 둬도 좋은 곳이라면 그대로 사용

        handler.IsObjectActive = kIsShow;

        RsFieldTileMgr kTileMgr = RsFieldTileMgr.Get;
        if( kIsShow == true && kTileMgr != null ) {

            // 캐릭터 위치 및 이동될 위치 정하기..
            if( kIsFirstSet == false && kUsePrevCoord == true ) {
                RsFieldTileInfo kTileInfo = kTileMgr.GetTileInfo( prevCoord );
                if( kTileInfo != null && kTileInfo.IsWalkable( eRsWalkableKind.CharObject ) ) {
                    handler.CharObj.SetPositionByTileCoord( prevCoord, false );
                }
                else {
                    TileCoord kNextPos;
                    if( kTileMgr.GetNearWalkableTileCoord( eRsWalkableKind.CharObject, prevCoord, prevCoord, 0, 10, out kNextPos ) ) {
                        handler.CharObj.SetPositionByTileCoord( kNextPos, false );
                    }
                    else {
                        kIsFirstSet = true;
                    }
                }
            }
            if( kIsFirstSet == true ) {
                // 출입문이 존재하는지 체크
                bool kIsSetDoor = false;

                List< RsFieldArea > kDoorAreaList = kTileMgr.GetAreaList( false, eRsFieldAreaKind.Door );
                if( kDoorAreaList.Count > 0 ) {
                    List< TileCoord > kTileCoordList = kDoorAreaList[ 0 ].Info.GetTileCoords( false, false );
                    if( kTileCoordList.Count > 0 ) {

                        int kRandomIndex = RsNetRandom.CreateRandomNumber( 0, kTileCoordList.Count );
                        handler.CharObj.SetPositionByTileCoord( kTileCoordList[ kRandomIndex ], false );
                        kIsSetDoor = true;
                    }
                }

                // 출입문이 설정되어 있지 않다면?
                if( kIsSetDoor == false ) {
                    handler.SetRoomOut( RsFieldActionCtrl.eActionType.RoomOut_Host );
                }
            }

            // Stand 애니... (미션방 혹은 초기 설정일 경우에만...)
            if( kSetStandAni == true || kIsFirstSet == true ) {
                handler.SettingStartAnimInfo( Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting );
            }
        }
    }
    #endregion
}
