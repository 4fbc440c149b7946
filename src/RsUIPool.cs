/*
 * Pools instantiated UI GameObjects, grouped first by component type and then by an integer kind,
 * so that released objects can be reactivated instead of instantiated again. UseItem registers a
 * pool entry on first use, takes an idle object from RemainItemDic or builds one through MakeItem,
 * parents it under UseAttachNode, records it in UsedItemDic and broadcasts OnSpawned. UnUseItem
 * and both UnUseItemAll overloads reverse this: they reparent under UnUseAttachNode, broadcast
 * OnDespawned, deactivate, reset the local transform, then keep the object for reuse or destroy it
 * depending on UseSpawnPool. Both dictionaries are keyed by GameObject.GetInstanceID().
 * DestroyAllDespawned drops idle objects and forgets kinds with nothing in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RsUIPool
{
    /// <summary>
    /// Bookkeeping for one type and kind: the registered prefab plus the in-use and idle objects,
    /// both dictionaries keyed by the GameObject's instance ID.
    /// </summary>
    public class PoolData
    {
        public string PrefabName;
        /// <summary>
        /// Set from the first UseItem call for this type and kind; MakePoolData never replaces it,
        /// and GetPrefabGO returns it.
        /// </summary>
        public GameObject PrefabGO;
        public Dictionary<int, GameObject> UsedItemDic = new Dictionary<int, GameObject>();
        public Dictionary<int, GameObject> RemainItemDic = new Dictionary<int, GameObject>();
    }

    /// <summary>
    /// Parent for objects handed out; when it is null, UseItem leaves the object under whatever
    /// parent it already has.
    /// </summary>
    Transform m_ItemUseNode; public Transform UseAttachNode { get { return m_ItemUseNode; } set { m_ItemUseNode = value; } }
    /// <summary>
    /// Parent for idle objects, applied on every release.
    /// </summary>
    Transform m_ItemUnUnseNode; public Transform UnUseAttachNode { get { return m_ItemUnUnseNode; } set { m_ItemUnUnseNode = value; } }
    /// <summary>
    /// Callback that UseItem runs only on a newly created object, never on one taken from the idle
    /// set.
    /// </summary>
    public delegate void _MakeFunc(MonoBehaviour newComponent);

    public static Vector3 UnUsedItemWorldPos = new Vector3(-1000, -1000, -1000);

    /// <summary>
    /// Outer key is typeof(TItem), inner key is the caller's kind, so the same kind under two
    /// component types gives two separate pools.
    /// </summary>
    private Dictionary<Type, Dictionary<int, PoolData>> mTypeDic = new Dictionary<Type, Dictionary<int, PoolData>>();
    public Dictionary<Type, Dictionary<int, PoolData>> TypeDic { get { return mTypeDic; } }
    /// <summary>
    /// When false, UseItem always creates a new object and released objects are destroyed instead
    /// of being kept.
    /// </summary>
    public bool UseSpawnPool = true;

    public RsUIPool()
    {
    }

    /// <summary>
    /// Builds one instance from the prefab through RsUtil.PrefabToGameObject, or, when prefabGO is
    /// null, an empty GameObject with a TItem component added. Returns null if instantiation fails
    /// or the object has no TItem. It does not touch the pool dictionaries; UseItem registers the
    /// result.
    /// </summary>
    TItem MakeItem<TItem>(GameObject prefabGO, bool immediateUse) where TItem : MonoBehaviour
    {
        Type type = typeof(TItem);
        TItem newComponent = null;
        GameObject newGO = null;
        if (prefabGO != null)
        {
            newGO = RsUtil.PrefabToGameObject(prefabGO, true, "RsUIPool.MakeItem");
            if (newGO == null)
            {
                return null;
            }
        }
        else
        {
            newGO = new GameObject();
            newGO.AddComponent(type);
        }
        newGO.SetActive(true);
        newComponent = newGO.GetComponent<TItem>();
        if (newComponent != null)
        {
            // When immediateUse is true but UseAttachNode is null, the else branch parents the
            // object under UnUseAttachNode instead.
            if (immediateUse && UseAttachNode != null)
            {
                RsUtil.SetParentTransform(newComponent.gameObject, UseAttachNode);
            }
            else if (UnUseAttachNode != null)
            {
                RsUtil.SetParentTransform(newComponent.gameObject, UnUseAttachNode);
            }

            // 생성시 local Transform을 Reset한다.(Ugui Instance에서도 문제가 없을지 확인 필요.)
            newComponent.transform.localPosition = Vector3.zero;
            newComponent.transform.localRotation = Quaternion.identity;
            newComponent.transform.localScale = Vector3.one;
        }
        return newComponent;
    }

    /// <summary>
    /// Returns the prefab registered for this type and kind, or null if UseItem has never been
    /// called for them.
    /// </summary>
    public GameObject GetPrefabGO<TItem>(int kind) where TItem : MonoBehaviour, IPoolObject
    {
        PoolData theData = GetPoolData<TItem>(kind);
        if (theData != null)
        {
            return theData.PrefabGO;
        }
        return null;
    }

    /// <summary>
    /// Get-or-create lookup. A new entry reads prefabGO.name, so prefabGO must not be null here;
    /// UseItem returns early on a null prefab before calling this.
    /// </summary>
    PoolData MakePoolData<TItem>(GameObject prefabGO, int kind) where TItem : MonoBehaviour, IPoolObject
    {

        PoolData itemData = null;
        Type type = typeof(TItem);
        Dictionary<int, PoolData> thePrefabDic = null;
        if (mTypeDic.TryGetValue(type, out thePrefabDic) == false)
        {
            thePrefabDic = new Dictionary<int, PoolData>();
            mTypeDic.Add(type, thePrefabDic);
        }

        if (thePrefabDic.TryGetValue(kind, out itemData) == false)
        {
            itemData = new PoolData();
            itemData.PrefabGO = prefabGO;
            itemData.PrefabName = prefabGO.name;
            thePrefabDic.Add(kind, itemData);
        }


        return itemData;
    }

    /// <summary>
    /// Lookup only: returns null when the type or the kind is absent and never creates an entry, so
    /// release and count methods do nothing for unknown kinds.
    /// </summary>
    PoolData GetPoolData<TItem>(int kind) where TItem : MonoBehaviour, IPoolObject
    {
        PoolData itemData = null;
        Type type = typeof(TItem);
        Dictionary<int, PoolData> thePrefabDic = null;
        if (mTypeDic.TryGetValue(type, out thePrefabDic) == true)
        {
            if(thePrefabDic.TryGetValue(kind, out itemData))
            {
                return itemData;
            }
        }
        return null;
    }

    /// <summary>
    /// Hands out one TItem for the prefab and kind, or null when prefabGO is null or creation
    /// fails. localPos is applied after parenting and after the transform reset, so it is relative
    /// to UseAttachNode when that node is set.
    /// </summary>
    public TItem UseItem<TItem>(GameObject prefabGO, Vector3 localPos, int kind = 0, _MakeFunc makeFunc = null) where TItem : MonoBehaviour, IPoolObject
    {
        if (prefabGO == null)
        {
            return null;
        }

        // 반환할
        Type type = typeof(TItem);
        TItem newComponent = null;

        // 프리팹 정보 얻어옴. 
        PoolData poolData = MakePoolData<TItem>(prefabGO, kind);

        // Reuse path: takes whichever idle entry the enumerator yields first; dictionary order
        // follows no rule the caller can rely on.
        if (poolData.RemainItemDic.Count > 0 && UseSpawnPool)
        {
            // 재생성 가능한 갯수 확인.
            IDictionaryEnumerator enumerator = poolData.RemainItemDic.GetEnumerator();
            if (enumerator.MoveNext())
            {
                GameObject newGo = enumerator.Value as GameObject;
                if (newGo != null)
                {
                    newComponent = newGo.GetComponent<TItem>();
                }
                else
                {
                    newComponent = null;
                }

                // Removes by the object's instance ID when the component was found, otherwise by
                // the enumerator key, so an idle entry whose GameObject was destroyed or lacks
                // TItem is discarded. The enumerator is not advanced after the removal, so
                // changing the dictionary here does not break it.
                if (newComponent != null)
                {
                    // 사용 아이템에는 넣어주고, 사용하지 않은 아이템은 지우자.
                    poolData.RemainItemDic.Remove(newComponent.gameObject.GetInstanceID());
                }
                else
                {
                    poolData.RemainItemDic.Remove((int)enumerator.Key);
                }

                // 지워주고, 리매이닝에서 대기중인 Item을 가져온다.
            }

            // UseSpawnPool 인 경우 그냥 Reset을 시켜준다.
            if (newComponent != null)
            {
                RsUtil.SetParentTransform(newComponent.gameObject, UseAttachNode);
            }
            else
            {
                // The idle entry was unusable, so a fresh object is built; one call discards at
                // most one stale idle entry.
                newComponent = MakeItem<TItem>(prefabGO, true);
                if (makeFunc != null)
                {
                    makeFunc(newComponent);
                }
            }
        }
        else
        {
            // 생성한 아이템이 없는 경우 ( 한번도 안만들었거나, UseSpawnPool 가 false 인 경우)
            // Item 을 생성하고, 가져온다. (사용중인 아이템 리스트를 만들사.)
            newComponent = MakeItem <TItem>(prefabGO, true);
            if (makeFunc != null)
            {
                makeFunc(newComponent);
            }
        }

        // Make, Use 공통으로 가져온다.
        if (newComponent != null)
        {
            // Reparenting runs on both paths; with a null UseAttachNode the object keeps its
            // current parent.
            if (UseAttachNode != null)
            {
                RsUtil.SetParentTransform(newComponent.gameObject, UseAttachNode);
            }
            // 로컬위치 초기화 
            newComponent.transform.localPosition = Vector3.zero;
            newComponent.transform.localRotation = Quaternion.identity;
            newComponent.transform.localScale = Vector3.one;

            // 사용할 아이템에 추가
            if (poolData.UsedItemDic.ContainsKey(newComponent.gameObject.GetInstanceID()) == false)
            {
                // Guarded because Dictionary.Add throws on a key that is already present.
                poolData.UsedItemDic.Add(newComponent.gameObject.GetInstanceID(), newComponent.gameObject);
            }
            // 사용하는 로컬 위치 지정.
            newComponent.transform.localPosition = localPos;
            newComponent.gameObject.SetActive(true);

            // Broadcast last, once position and activation are final, to every receiver on the
            // object and its children; SendMessageOptions.DontRequireReceiver means none has to
            // exist.
            newComponent.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        }

        return newComponent;
    }

    /// <summary>
    /// Returns false when no pool entry exists, when the item is not in UsedItemDic (so releasing
    /// the same item twice returns false the second time), or when it is already idle. On success
    /// it returns true after reparenting, despawning and either keeping or destroying the object.
    /// </summary>
    public bool UnUseItem<TItem>(TItem item, int kind = 0) where TItem : MonoBehaviour, IPoolObject
    {
        PoolData poolData = GetPoolData<TItem>(kind);

        if (poolData != null)
        {
            if (poolData.UsedItemDic.ContainsKey(item.gameObject.GetInstanceID()))
            {
                poolData.UsedItemDic.Remove(item.gameObject.GetInstanceID());
            }
            else
            {
                return false;
            }

            // An item found in RemainItemDic here has already been taken out of UsedItemDic above;
            // it stays idle, none of the despawn steps run and the call returns false.
            if (poolData.RemainItemDic.ContainsKey(item.gameObject.GetInstanceID()) == false)
            {
                RsUtil.SetParentTransform(item.gameObject, UnUseAttachNode);

                // 비활성화 호출.
                item.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
                // Deactivated only after OnDespawned, so receivers run while the object is still
                // active.
                item.gameObject.SetActive(false);

                // 로컬위치 초기화 
                item.gameObject.transform.localPosition = Vector3.zero;
                item.gameObject.transform.localRotation = Quaternion.identity;
                item.gameObject.transform.localScale = Vector3.one;

                if (this.UseSpawnPool)
                {
                    poolData.RemainItemDic.Add(item.gameObject.GetInstanceID(), item.gameObject);
                }
                else
                {
                    // 풀에서 파괴한다.
                    UnityEngine.Object.DestroyObject(item.gameObject);
                }

                return true;
            }

        }

        return false;
    }


    /// <summary>
    /// Releases every in-use object of one type and kind. Objects already present in RemainItemDic
    /// are skipped without being despawned again.
    /// </summary>
    public void UnUseItemAll<TItem>(int kind = 0) where TItem : MonoBehaviour, IPoolObject
    {
        PoolData poolData = GetPoolData<TItem>(kind);

        if (poolData != null)
        {
            IDictionaryEnumerator e = poolData.UsedItemDic.GetEnumerator();
            while (e.MoveNext())
            {
                GameObject newComponent = e.Value as GameObject;
                if (poolData.RemainItemDic.ContainsKey(newComponent.GetInstanceID()) == true)
                {
                    continue;
                }
                else
                {
                    RsUtil.SetParentTransform(newComponent, UnUseAttachNode);
                }

                // 생성 재생성 시키기 위해서 사용.
                TItem item = newComponent.GetComponent<TItem>();


                // 재사용 내용에 추가한다.
                newComponent.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);

                // 비활성화 호출.
                newComponent.SetActive(false);

                // 로컬위치 초기화 
                newComponent.transform.localPosition = Vector3.zero;
                newComponent.transform.localRotation = Quaternion.identity;
                newComponent.transform.localScale = Vector3.one;

                if (this.UseSpawnPool)
                {
                    poolData.RemainItemDic.Add(newComponent.GetInstanceID(), newComponent);
                }
                else
                {
                    // 풀에서 파괴한다.
                    UnityEngine.Object.DestroyObject(item.gameObject);
                }
            }

            // Cleared once after the loop, because removing entries while enumerating UsedItemDic
            // would invalidate the enumerator.
            poolData.UsedItemDic.Clear();

        }
    }

    /// <summary>
    /// Releases every in-use object of every type and kind, reusing each object's UsedItemDic key
    /// as its RemainItemDic key.
    /// </summary>
    public void UnUseItemAll()
    {
        // 모든 PoolData 를 순회하면서 지워준다.
        IDictionaryEnumerator theTypeDicEnumerator = mTypeDic.GetEnumerator();
        while (theTypeDicEnumerator.MoveNext())
        {
            Type theType = theTypeDicEnumerator.Key as Type;
            Dictionary<int, PoolData> thePrefabDic = theTypeDicEnumerator.Value as Dictionary<int, PoolData>;
            IDictionaryEnumerator theDataDicEnumerator = thePrefabDic.GetEnumerator();

            while (theDataDicEnumerator.MoveNext())
            {
                int kind = (int)theDataDicEnumerator.Key;
                PoolData poolData = theDataDicEnumerator.Value as PoolData;
                // Recreates the idle dictionary if it was set to null, so the Add below has a
                // target.
                if (poolData.RemainItemDic == null)
                {
                    poolData.RemainItemDic = new Dictionary<int, GameObject>();
                }

                IDictionaryEnumerator enumerator = poolData.UsedItemDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    int id = (int)enumerator.Key;
                    GameObject newComponent = enumerator.Value as GameObject;
                    RsUtil.SetParentTransform(newComponent, UnUseAttachNode);
                    newComponent.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);

                    // 비활성화 호출.
                    newComponent.SetActive(false);

                    // 로컬위치 초기화 
                    newComponent.transform.localPosition = Vector3.zero;
                    newComponent.transform.localRotation = Quaternion.identity;
                    newComponent.transform.localScale = Vector3.one;

                    // Same keep-or-destroy choice as in UnUseItem, made per object.
                    if (this.UseSpawnPool)
                    {
                        poolData.RemainItemDic.Add(id, newComponent);
                    }
                    else
                    {
                        // 풀에서 파괴한다.
                        UnityEngine.Object.DestroyObject(newComponent);
                    }
                }

                poolData.UsedItemDic.Clear();
            }

        }
    }

    // kind 를 지정해서 갯수를 확인.
    public int GetUsedCount<TItem>(int kind) where TItem : MonoBehaviour, IPoolObject
    {
        // Returns 0 when the type or kind was never registered.
        PoolData poolData = GetPoolData<TItem>(kind);
        if (poolData != null && poolData.UsedItemDic != null)
        {
            return poolData.UsedItemDic.Count;
        }

        return 0;
    }

    /// <summary>
    /// Sums in-use objects over every kind of the type; for example, kinds 0 and 1 with 2 and 3 in
    /// use give 5.
    /// </summary>
    public int GetUsedCount<TItem>() where TItem : MonoBehaviour, IPoolObject
    {
        Type type = typeof(TItem);
        int resultCount = 0;

        Dictionary<int, PoolData> theDic = null;
        if (mTypeDic.TryGetValue(typeof(TItem), out theDic) == true)
        {
            if (theDic != null)
            {
                IDictionaryEnumerator enumerator = theDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    PoolData theData = enumerator.Value as PoolData;
                    if (theData != null && theData.UsedItemDic != null)
                    {
                        resultCount += theData.UsedItemDic.Count;
                    }
                }
            }
        }

        return resultCount;
    }

    /// <summary>
    /// Collects the TItem components of in-use objects over every kind of the type into a new list.
    /// Destroyed objects and objects without TItem are skipped, and the list is empty when nothing
    /// is in use.
    /// </summary>
    public List<TItem> GetUsedItems<TItem>() where TItem : MonoBehaviour, IPoolObject
    {
        Type type = typeof(TItem);
        List<TItem> resultList = new List<TItem>();

        Dictionary<int, PoolData> theDic = null;
        if (mTypeDic.TryGetValue(typeof(TItem), out theDic) == true)
        {
            if (theDic != null)
            {
                IDictionaryEnumerator enumerator = theDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    PoolData theData = enumerator.Value as PoolData;
                    if (theData != null && theData.UsedItemDic != null && theData.UsedItemDic.Count > 0)
                    {
                        IDictionaryEnumerator itemEnum = theData.UsedItemDic.GetEnumerator();
                        while (itemEnum.MoveNext())
                        {
                            GameObject theItemGo = itemEnum.Value as GameObject;
                            if (theItemGo != null)
                            {
                                TItem theComp = theItemGo.GetComponent<TItem>();
                                if (theComp != null)
                                {
                                    resultList.Add(theComp);
                                }
                            }
                        }
                    }
                }
            }
        }

        return resultList;
    }

    // 현재 사용중이지 않은 모든 객체를 삭제하는 기능. (시간이 오래걸리므로 제한적으로 사용하자)
    public void DestroyAllDespawned()
    {
        // Destroys every idle object, then removes each kind whose UsedItemDic is empty, so the
        // next UseItem for that kind registers the prefab it is given. Type entries themselves
        // stay in mTypeDic, even when empty.
        if (mTypeDic.Count > 0)
        {
            IDictionaryEnumerator theTypeDicEnumerator = mTypeDic.GetEnumerator();
            while (theTypeDicEnumerator.MoveNext())
            {
                Dictionary<int, PoolData> thePrefabDic = theTypeDicEnumerator.Value as Dictionary<int, PoolData>;

                if (thePrefabDic != null && thePrefabDic.Count > 0)
                {
                    // Kinds to drop are collected first and removed after the loop, because
                    // removing from thePrefabDic while enumerating it would break the enumerator.
                    List<int> deleteKindList = null;

                    IDictionaryEnumerator theDataDicEnumerator = thePrefabDic.GetEnumerator();
                    while (theDataDicEnumerator.MoveNext())
                    {
                        int kind = (int)theDataDicEnumerator.Key;
                        PoolData poolData = theDataDicEnumerator.Value as PoolData;

                        if (poolData != null)
                        {
                            // 재사용 객체를 삭제.
                            if (poolData.RemainItemDic != null && poolData.RemainItemDic.Count > 0)
                            {
                                IDictionaryEnumerator enumerator = poolData.RemainItemDic.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    GameObject newComponent = enumerator.Value as GameObject;
                                    if (newComponent != null)
                                    {
                                        // Object.Destroy takes effect at the end of the frame, but
                                        // the idle dictionary is cleared right away, so these
                                        // objects cannot be handed out again.
                                        UnityEngine.Object.Destroy(newComponent);
                                    }
                                }
                                poolData.RemainItemDic.Clear();
                            }

                            if (poolData.UsedItemDic != null && poolData.UsedItemDic.Count <= 0)
                            {
                                // 사용객체가 하나도 없을 떈, 해당 객체를 지운다.
                                if (deleteKindList == null) deleteKindList = new List<int>();
                                deleteKindList.Add(kind);
                            }
                        }
                    }

                    // 지워줘야 하는 객체를 지운다. (사용중이 아닌 객체)
                    if (deleteKindList != null)
                    {
                        for (int i = 0; i < deleteKindList.Count; ++i)
                        {
                            int theKind = deleteKindList[i];

                            // 지우떈 Item 이 없는 kind 를 지운다. 
                            thePrefabDic.Remove(theKind);
                        }
                    }
                }
            }
        }
    }
}
