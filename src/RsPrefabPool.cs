/*
 * A singleton component that keeps one RsUIPool of field objects shown in UI and hands out pooled
 * copies of item and farm prefabs. Get creates the singleton on first use, either by cloning a
 * prefab loaded from resources or by building a bare GameObject, and Awake gives the pool its two
 * attach nodes. The spawn methods look up a database record, pick an asset bundle, take the prefab
 * from the pool or load it, and let the pool produce an instance that MakeItemFunc_UI makes inert.
 * Each spawned object remembers its ID, and the despawn methods use it to return the object to the
 * pool. ResourcesCashingProcess is a coroutine that pre-caches place-item prefabs one per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

//=================================================
// ê›íËÉRÉìÉ|Å[ÉlÉìÉgPrefabì«Ç›çûÇ›
//=================================================
public class RsPrefabPool : MonoBehaviour
{
    #region UIó A
    /// <summary>
    /// Marked NonSerialized, so Unity does not copy it when the prefab is cloned; each component
    /// instance gets a new pool from the field initializer.
    /// </summary>
    [System.NonSerialized]
    public RsUIPool FieldObjectForUI = new RsUIPool();
    public static bool IsDestroyAllDespawned;
    #endregion

    #region êÈíË
    public static bool UseSpawnPool
    {
        get
        {
            return mUseSpawnPool;
        }
        set
        {
            mUseSpawnPool = value;
            // Checks IsInstancing instead of reading Get, so setting the flag never creates the
            // singleton. A prefab clone made later by Get copies the stored value.
            if( IsInstancing )
            {
                Get.FieldObjectForUI.UseSpawnPool = value;
            }
        }
    }
    public static bool IsInstancing
    {
        get
        {
            // Reads the backing field directly, so querying it never creates the instance.
            return ( m_Instance != null );
        }
    }
    /// <summary>
    /// Passed as the last argument of ResourcesLoad by both spawn methods when a prefab has to be
    /// loaded.
    /// </summary>
    public static bool UseCachingLoad = true;
    #endregion

    #region ÉpÉuÉäÉbÉNÉÅÉ\ÉbÉh
    public static RsPrefabPool Get
    {
        get
        {
            // m_IsAllowMake turns false in OnApplicationQuit, so nothing is recreated during
            // shutdown and Get can then return null.
            if( m_Instance == null && m_IsAllowMake )
            {
                GameObject Wk = (GameObject)RsUtil.ResourcesLoad( "Singleton/RsPrefabPool", eBundleNameType.Singleton_PrefabPool ,false, false );//ÉVÉìÉOÉãÉgÉìÇÕïKÇ∏èââÒÉçÅ[Éh
                
                if( Wk == null )
                {//ÉVÉìÉOÉãÉgÉìçÏÇÈÅH
                    // If no prefab is found, a bare object is built instead. AddComponent runs
                    // Awake at once, so the attach nodes exist before m_Instance is set.
                    Wk = new GameObject();
                    Wk.name = "RsPrefabPool";
                    Wk.AddComponent<RsPrefabPool>();
                    m_Instance = Wk.GetComponent<RsPrefabPool>();

                    GameObject.DontDestroyOnLoad( Wk );
                }
                else
                {
                    // Instantiate also runs Awake on the clone. The loaded asset itself is never
                    // used as the instance.
                    GameObject Clone = GameObject.Instantiate(Wk);
                    m_Instance = Clone.GetComponent<RsPrefabPool>();
                    m_Instance.FieldObjectForUI.UseSpawnPool = mUseSpawnPool;
                    GameObject.DontDestroyOnLoad(Clone);
                }
            }//if( m_Instance == null )
            return m_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        // Clears the reference only if this object is the singleton, so destroying a stray
        // duplicate leaves the live instance registered.
        if(m_Instance == this)
        {
            m_Instance = null;
        }
    }
    void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
    #endregion

    public void Init()
    {
    }

    void Awake()
    {
        // The last argument is true in both calls. Used items hang under UseNode and unused ones
        // under UnUseNode.
        FieldObjectForUI.UseAttachNode   = RsUtil.FindChildOrMake( transform, "UseNode" , true );
        FieldObjectForUI.UnUseAttachNode = RsUtil.FindChildOrMake( transform, "UnUseNode", true );
        // Moves the unused node, and every pooled object under it, to the pool's parking position.
        FieldObjectForUI.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
    }

    #region ÉLÉÉÉbÉVÉÖÉçÅ[Éh
    public IEnumerator ResourcesCashingProcess()//ÉäÉ\Å[ÉXÉLÉÉÉbÉVÉÖÉçÅ[ÉhÉvÉçÉZÉX
    {
        // Both bundles are opened before the loop and closed after it, in reverse order.
        RsUtil.BeginAssetBundle(eBundleNameType.furnitures);
        RsUtil.BeginAssetBundle(eBundleNameType.FarmingObjs);
        var ItemDB_Dic = ZenteDex.GameData.DBC_ItemData.GetAll();
        if (ItemDB_Dic != null)
        {
            // The loop yields once per entry, including null and skipped ones, so 300 entries take
            // about 300 frames.
            for( int I = 0; I < ItemDB_Dic.Count; ++I )
            {//ëSÉAÉCÉeÉÄÉäÉX
                DBC_ItemData ItemDB = ItemDB_Dic[I];
                if (ItemDB == null) { continue; }
                // Only place items whose PlaceType is FURNITURE or PRODUCETYPE get a bundle. Every
                // other entry keeps None and is not cached.
                eBundleNameType BNT = eBundleNameType.None;
                string PrefabName  = ItemDB.ResId;
                if( ItemDB.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM )
                {//ÇªÇÍÇ™åûíuïiÇ»ÇÁ
                    if( ItemDB.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.FURNITURE )
                    {//âÔèäÇ™â∆ãÔìfçﬁ
                        BNT = eBundleNameType.furnitures;
                    }
                    else
                    if( ItemDB.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE )
                    {//âÔèäÇ™ÉvÉçÉ_ÉNÉgìfçﬁ
                        BNT = eBundleNameType.FarmingObjs;
                    }
                }

                if( BNT != eBundleNameType.None )
                {//ÉäÉ\Å[ÉXì«çûÇ›
                    RsUtil.ResourcesCashing( PrefabName, BNT );
                }
                yield return null;
            }
        }
        RsUtil.EndAssetBundle(eBundleNameType.FarmingObjs);
        RsUtil.EndAssetBundle(eBundleNameType.furnitures);
        yield break;
    }
    #endregion

    #region UIóp
    // ItemIDÇ©ÇÁUIêpÇÃFieldObjectÇê∂ê¨
    public RsFieldObject Spawn_FieldObjectForUI( Transform parent , Int32 Item_ID )
    {
        DBC_ItemData ItemData = DBC_ItemData.GetData( Item_ID, true );
        if (ItemData != null) 
        {
            RsFieldObject Spawned_Obj;
            eBundleNameType BundleType = eBundleNameType.None;
            String PrefabName = ItemData.ResId;
            // An item with no resource name returns null before the pool or a load is tried.
            if (string.IsNullOrEmpty(PrefabName))
            {
                return null;
            }

            // Uses the same bundle mapping as the caching coroutine. Items outside it keep None
            // and are still passed to ResourcesLoad with None.
            if( ItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM )
            {//ÇªÇÍÇ™åûíuïiÇ»ÇÁ
                if( ItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.FURNITURE )
                {//âÔèäÇ™â∆ãÔìfçﬁ
                    BundleType = eBundleNameType.furnitures;
                }
                else
                if( ItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE )
                {//âÔèäÇ™ÉvÉçÉ_ÉNÉgìfçﬁ
                    BundleType = eBundleNameType.FarmingObjs;
                }
            }

            // Looks in the pool first, keyed by the item ID. A load happens only when the pool
            // returns no prefab.
            GameObject obj = FieldObjectForUI.GetPrefabGO<RsFieldObject>(Item_ID);
            if (obj == null) 
            {
                obj = (GameObject)RsUtil.ResourcesLoad( PrefabName, BundleType ,false, UseCachingLoad );
                if( obj == null )
                {
                    // ÉÇÉfÉãÇ™ë∂ç›ÇµÇ»Ç¢
                    return null;
                }
            }

            // The pool uses Item_ID as its key and receives MakeItemFunc_UI as the setup callback
            // for the instance.
            Spawned_Obj = FieldObjectForUI.UseItem<RsFieldObject>(obj, Vector3.zero, Item_ID, MakeItemFunc_UI );
            if( Spawned_Obj != null )
            {
                Spawned_Obj.SpawnType = eRsSpawnType.UI;
                // The stored ID is the key that the despawn methods pass back to UnUseItem.
                Spawned_Obj.SpawnUI_ItemID = Item_ID;
                // 親の設定
                RsUtil.SetParentTransform( Spawned_Obj.gameObject, parent );
            }
            return Spawned_Obj;
        }
        return null;
    }

    // farmIDÇ©ÇÁUIêpÇÃFieldObjectÇê∂ê¨
    public RsFieldObject Spawn_FarmObjectForUI( Transform parent , int farmID )
    {
        DBC_FarmData FarmData = DBC_FarmData.GetData( farmID, true );
        if (FarmData != null) 
        {
            RsFieldObject Spawned_Obj;
            // Farm objects always use the FarmingObjs bundle. The resource name is not checked for
            // emptiness here, unlike the item path.
            eBundleNameType BundleType = eBundleNameType.FarmingObjs;
            String PrefabName = FarmData.ResId;

            // Farm IDs go into the same pool and key space as item IDs.
            GameObject obj = FieldObjectForUI.GetPrefabGO<RsFieldObject>(farmID);
            if (obj == null) 
            {
                obj = (GameObject)RsUtil.ResourcesLoad( PrefabName, BundleType ,false, UseCachingLoad );
                if( obj == null )
                {
                    // ÉÇÉfÉãÇ™ë∂ç›ÇµÇ»Ç¢
                    return null;
                }
            }

            Spawned_Obj = FieldObjectForUI.UseItem<RsFieldObject>(obj, Vector3.zero, farmID, MakeItemFunc_UI );
            if( Spawned_Obj != null )
            {
                Spawned_Obj.SpawnType = eRsSpawnType.UI;
                Spawned_Obj.SpawnUI_ItemID = farmID;
                // 親の設定
                RsUtil.SetParentTransform( Spawned_Obj.gameObject, parent );
            }
            return Spawned_Obj;
        }
        return null;
    }

    /// <summary>
    /// Makes a spawned object inert for UI display. It disables every collider and every
    /// RsFieldActionCtrl, and hides sprites that use an additive shader. Each search includes
    /// inactive children, so objects that are switched on later are covered too.
    /// </summary>
    private void MakeItemFunc_UI( MonoBehaviour newBehavior )
    {
        // UI上に表示されるとき用に初期化をする
        if( newBehavior != null )
        {
            // コライダー系無効
            Collider[] colliders = newBehavior.gameObject.GetComponentsInChildren<Collider>( true );
            for( int i=0; i<colliders.Length; ++i )
            {
                colliders[i].enabled = false;
            }

            // tk2dSpriteのアタッチされているUI上で正しい矩形が取れずクリックできないときがある不具合の対処
            tk2dBaseSprite[] tk2dSprites = newBehavior.gameObject.GetComponentsInChildren<tk2dBaseSprite>( true );
            for (int i = 0; i < tk2dSprites.Length; ++i) 
            {
                tk2dSprites[i].UseAdjustedMeshBounds = false;
                // A null Collection or a non-additive shader falls into the empty branch. Such
                // sprites only have UseAdjustedMeshBounds turned off.
                if ((tk2dSprites[i].Collection == null) || 
                    (tk2dSprites[i].Collection.inst.ShaderType != tk2dSpriteCollectionData.eShaderType.Additive)) 
                {
                }
                else
                {
                    tk2dSprites[i].gameObject.SetActive(false); // 加算バグ
                }
            }

            // FieldActionの再生の無効化
            RsFieldActionCtrl[] fieldActCtrls = newBehavior.gameObject.GetComponentsInChildren<RsFieldActionCtrl>( true );
            for( int i=0; i<fieldActCtrls.Length; ++i )
            {
                fieldActCtrls[i].enabled = false;
            }
        }
    }

    // UIêpÇÃFieldObjectÇÃï‘ãp
    public void Despawn_FieldObjectForUI( RsFieldObject fieldObj )
    {
        // A null argument is ignored. Otherwise the object is returned under the ID it stored when
        // it was spawned.
        if( fieldObj != null )
        {
            FieldObjectForUI.UnUseItem( fieldObj, fieldObj.SpawnUI_ItemID );
        }
    }

    // UIêpÇÃÇ∑Ç◊ÇƒÇÃFieldObjectÇÃï‘ãp
    public void DespawnAll_FieldObjectForUI()
    {
        // Releases everything in the shared pool, including farm objects, because both kinds share
        // one pool.
        FieldObjectForUI.UnUseItemAll();
    }
    public void Despawn_FarmObjectForUI(RsFieldObject fieldObj)
    {
        if (fieldObj != null)
        {
            FieldObjectForUI.UnUseItem(fieldObj, fieldObj.SpawnUI_ItemID);
        }
    }

    // UIêpÇÃÇ∑Ç◊ÇƒÇÃFieldObjectÇÃï‘ãp
    public void DespawnAll_FarmObjectForUI()
    {
        // Has the same effect as DespawnAll_FieldObjectForUI, because it works on the same pool.
        FieldObjectForUI.UnUseItemAll();
    }

    public void DestroyAllDespawned()
    {
        // Passes the call to the pool, which handles the objects that are currently despawned.
        FieldObjectForUI.DestroyAllDespawned();
    }
    #endregion

    /// <summary>
    /// Backing field for UseSpawnPool. It defaults to true, so pooling is on until it is switched
    /// off.
    /// </summary>
    static private bool           mUseSpawnPool = true;
    static private bool     mIsDestroyAllDespawned = true;
    /// <summary>
    /// Gates Get's lazy creation. It starts true and is set false only on application quit.
    /// </summary>
    static private bool   m_IsAllowMake = true;
    #region ÉÅÉìÉoëÆê´
    /// <summary>
    /// Set by Get and cleared by OnDestroy or OnApplicationQuit, but only when the object being
    /// destroyed is this instance.
    /// </summary>
    static private RsPrefabPool m_Instance = null;            // Singleton
    #endregion
}
