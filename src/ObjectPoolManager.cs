/*
 * Wraps a PathologicalGames SpawnPool on the same GameObject and exposes spawn and despawn calls
 * for furniture placement objects and for NPC, friend and pet handler prefabs. Awake finds or adds
 * the pool and publishes this component through the static instance, so no call works before Awake
 * has run. Furniture spawning follows UseSpawnPool: with pooling on, a prefab is loaded only when
 * its name is not yet in the pool; with it off, a fresh copy is instantiated. Either way the
 * result is set up as an RsPlacementObject. All handler spawns go through the pool whatever the
 * flag says.
 */
using UnityEngine;
using System;
using PathologicalGames;
using ZenteDex;
using ZenteDex.GameContext;

public class ObjectPoolManager : MonoBehaviour {
    public static bool IsDestroyAllDespawned = false;

    public static ObjectPoolManager instance = null;    
    /// <summary>
    /// Chooses pooled spawning or plain Instantiate for furniture, and Despawn reads it again, so
    /// it must not change while furniture objects spawned under the other setting are still alive.
    /// </summary>
    public static bool UseSpawnPool = true;
    public static bool UseCachingLoad = true;
    protected SpawnPool mObjectPool = null;

    void Awake() {
        mObjectPool = gameObject.GetComponent<SpawnPool>();
        if (mObjectPool == null) {
            mObjectPool = gameObject.AddComponent<SpawnPool>();
        }
        instance = this;
    }
#region  furniture
    /// <summary>
    /// Returns null if the prefab fails to load, and also if the spawned object has no
    /// RsPlacementObject component.
    /// </summary>
    public RsPlacementObject Spawn(Transform target, CDFieldObject furniture, eRsSpawnType spawnType = eRsSpawnType.Field) {
        Transform trans = null;
        if (UseSpawnPool) {
            // The pool is keyed by prefab name: the first request loads the prefab and registers
            // it through Spawn(go), and later requests spawn it by name.
            if (!mObjectPool.ContainsKey(furniture.PrefabName)) {
                RsFieldLoadingDebug.FunctionBegin("ObjectManger.Spawn.mObjectPool.ResourcesLoad");
                GameObject go = (GameObject)RsUtil.ResourcesLoad(furniture.PrefabName, furniture.PrefabBundleNameType, false, UseCachingLoad);
                if (go == null) return null;
                RsFieldLoadingDebug.FunctionEnd("ObjectManger.Spawn.mObjectPool.ResourcesLoad");

                RsFieldLoadingDebug.FunctionBegin("ObjectManger.Spawn.mObjectPool.Spawn");
                trans = mObjectPool.Spawn(go);
                RsFieldLoadingDebug.FunctionEnd("ObjectManger.Spawn.mObjectPool.Spawn");
            }
            else {
                RsFieldLoadingDebug.FunctionBegin("ObjectManger.Spawn.mObjectPool.Spawn");
                trans = mObjectPool.Spawn(furniture.PrefabName);
                RsFieldLoadingDebug.FunctionEnd("ObjectManger.Spawn.mObjectPool.Spawn");
            }
        }
        else {
            GameObject resoure = (GameObject)RsUtil.ResourcesLoad(furniture.PrefabName, furniture.PrefabBundleNameType, false, UseCachingLoad);
            if (resoure == null) {
                return null;
            }
            GameObject prefab = Instantiate(resoure);
            if (prefab == null) return null;
            // Sends the OnSpawned message that the pool would otherwise send, so components get
            // the same setup call without pooling.
            prefab.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            trans = prefab.transform;
        }

        if (trans == null) return null;

        RsFieldLoadingDebug.FunctionBegin("ObjectManger.Spawn.SetComponent");
        RsPlacementObject placementObj = trans.gameObject.GetComponent<RsPlacementObject>();
        if (placementObj != null) {
            placementObj.SpawnType = spawnType;
            placementObj.InitAnimation();
            placementObj.LoadedBundleNameType = furniture.PrefabBundleNameType;
            placementObj.LoadedPrefabName = furniture.PrefabName;
            // The caching key XORs the hashes of Item_ID and PrefabName, so one prefab used by
            // different items gets different keys.
            placementObj.SetMeshCashingInfo(true, false, 3, furniture.Item_ID.GetHashCode() ^ furniture.PrefabName.GetHashCode());

            if (placementObj.ObjectKind == eRsFieldObjectKind.Carpet)
                trans.position = Constants.CARPET_DEFAULT_POSITION;
            else 
                trans.position = Constants.FURNITURE_DEFAULT_POSITION;
            // Assigning Transform.parent keeps the world position, so the default position set
            // above survives the reparenting.
            if (target != null)
                trans.parent = target;

            placementObj.SetContextData(furniture);
            placementObj.LoadData();
        }

        RsFieldLoadingDebug.FunctionEnd("ObjectManger.Spawn.SetComponent");
        return placementObj;
    }

    public void Despawn(RsPlacementObject fur) {
        if (UseSpawnPool) {
            mObjectPool.Despawn(fur.transform);
        }
        else {
            DestroyObject(fur.gameObject);
        }
    }

    /// <summary>
    /// Goes only to the pool, so furniture created with pooling off is not removed here.
    /// </summary>
    public void DespawnAll() {
        mObjectPool.DespawnAll();
    }

#endregion

  public RsObjectHandler SpawnNPCHandler(Transform parent, Vector3 pos)
  {
    Transform npc = RsUtil.SpawnWithBundle(mObjectPool, string.Format("{0}{1}", Constants.PREFABS_CHARACTER, "NPC_Handler"), eBundleNameType.Character);
     if (parent != null)
         npc.parent = parent;

     RsObjectHandler handler = npc.gameObject.GetComponent<RsObjectHandler>();
     // A zero position means the default; Vector3 == compares with a small tolerance, while the
     // friend and pet spawns use exact Equals.
     if (pos != Vector3.zero)
         handler.transform.position = pos;
     else
         handler.transform.position = Constants.NPC_DEFAULT_POSITION;

     return handler;
  }

  public void  DespawnNPC(RsObjectHandler npc)
  {
      mObjectPool.Despawn(npc.transform);
  }

  public RsObjectHandler SpawnFriendHandler(Transform parent, Vector3 pos)
  {
      // Loaded straight from Resources, not through the bundle loader used for NPC and pet
      // handlers.
      GameObject   go = Resources.Load(string.Format("{0}{1}", Constants.PREFABS_NPC, "FriendVisitRoom")) as GameObject;
      Transform  npc = mObjectPool.Spawn(go);

      if (parent != null)
          npc.parent = parent;

      RsObjectHandler handler = npc.gameObject.GetComponent<RsObjectHandler>();

      if (!pos.Equals(Vector3.zero))
          handler.transform.position = pos;
      else
          handler.transform.position = Constants.NPC_DEFAULT_POSITION;

      return handler;
  }
  public void  DespawnFriend(RsObjectHandler npc)
  {  
      mObjectPool.Despawn(npc.transform);
   }

 public void DestroyAllDespawned()
  {
      if (UseSpawnPool && mObjectPool != null)
          mObjectPool.DestroyAllDespawned();
  }

 public RsObjectHandler SpawnPetHandler(Transform parent, Vector3 pos) {
         // Caching is turned off here whatever UseCachingLoad says.
         GameObject objectCharacterPet = RsUtil.ResourcesLoad(string.Format("{0}{1}", Constants.PREFABS_CHARACTER, "Pet_Handler")
            , eBundleNameType.Character
            , false
            ,false) as GameObject;
        Transform goChar = mObjectPool.Spawn(objectCharacterPet);

      if (parent != null)
          goChar.parent = parent;

      RsObjectHandler handler = goChar.gameObject.GetComponent<RsObjectHandler>();

        if (!pos.Equals(Vector3.zero))
          handler.transform.position = pos;
      else
          handler.transform.position = Constants.NPC_DEFAULT_POSITION;
      return handler;
  }
  public void  DespawnPet(RsObjectHandler pet)
  {
      // A null pet, or any exception from the pool, is ignored without a message.
      try {
        if( pet!= null && pet.transform!=null)
          mObjectPool.Despawn(pet.transform);
      }
      catch(Exception)
      {

      }
  }
}
