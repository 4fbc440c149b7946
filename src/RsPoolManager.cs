using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TeltavikObjectPool
{
    public PoolType type = PoolType.SINGLE_OBJECT;
    public GameObject prefab;
    public Transform defaultParent;
    public Dictionary<string/*key*/, GameObject> singlePool;
    public Stack<GameObject> clonePool;/// Stack 구조로 pop()시키면 stack안에 있던 값이 pop()되고 pop()된 값은 틀정목록에서 제거됨.
    public int poolSize = 10;
    public string PrefabPath = string.Empty;
    
    public void init()
    {
        if (type == PoolType.CLONE_OBJECT)
        {
            initClone();
        }
        else
        {
            initSingle();
        }
    }

    private void initSingle()
    {
        singlePool = new Dictionary<string, GameObject>();
        if (PrefabPath != string.Empty)
        {
            List<Object> newObjects = new List<Object>(Resources.LoadAll(PrefabPath));
            
            for (int i = 0; i < newObjects.Count; i++)
            {
                GameObject temp = Object.Instantiate((GameObject)newObjects[i]);
                temp.transform.parent = defaultParent;
                temp.name = temp.name.Replace("(Clone)", string.Empty);
                temp.SetActive(false);
                ResultLog("name ="+temp.name);
                singlePool.Add(temp.name, temp);
            }
        }
#if DEBUG
        ResultLog("singlePools count = " + singlePool.Count);
#endif
    }

    private void initClone()
    {
        clonePool = new Stack<GameObject>(poolSize);

        for (int i = 0; i < poolSize; i++)
        {
            GameObject temp = Object.Instantiate(prefab);
            temp.transform.parent = defaultParent;
            temp.SetActive(false);
            
            clonePool.Push(temp);
        }
#if DEBUG
        ResultLog("clonePools count = " + clonePool.Count);
#endif
    }

    public GameObject Pop()
    {        
        return Pop(Vector3.zero);
    }

    public GameObject Pop(Vector3 position)
    {
        return Pop(position, defaultParent);
    }

    public GameObject Pop(Vector3 position, Transform parent)
    {
        GameObject temp = clonePool.Count > 0 ? clonePool.Pop() : Object.Instantiate(prefab);
        temp.transform.position = position;
        temp.transform.parent = parent;
        temp.SetActive(true);
#if DEBUG
        ResultLog(" Pop object is " + temp.name);
#endif    
        return temp;
    }

    public GameObject Pop(string key)
    {
        return Pop(key, Vector3.zero, null);
    }

    public GameObject Pop(string key, Vector3 position)
    {
        return Pop(key, position, defaultParent);
    }

    public GameObject Pop(string key, Vector3 position, Transform parent)
    {
        GameObject temp = singlePool[key];

        temp.transform.position = position;
        temp.transform.parent = parent;
        temp.SetActive(true);
#if DEBUG
        ResultLog(" Pop object is " + temp.name);
#endif
        return temp;
    }

    public void Push(GameObject obj)
    {
        obj.SetActive(false);
        clonePool.Push(obj);
    }

    public void Push(string key, GameObject obj)
    {
        obj.SetActive(false);

        if (singlePool.ContainsValue(obj))
        {
            obj.transform.parent = defaultParent;
        }
        else
        {
            singlePool.Add(key, obj);
        }
    }

    private void ResultLog(string str)
    {
    }
}
