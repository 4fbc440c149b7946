/*
 * Keeps one manager object alive across scene loads and tracks RsTaskGroup objects by instance ID
 * through weak references, so the dictionaries do not keep groups alive. Register stores a group
 * and parents it under the manager. Remove either destroys the group's GameObject or, when both
 * the group's UseOnce and the static UsePool are set, clears it and moves it into
 * UnUsedTaskGroupDic. GetUnUsedTaskGroup later takes one group back out of that pool.
 * StopAllTaskGroup clears every live group, sends the use-once ones through Remove, and then stops
 * the manager's coroutines.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class RsTaskGroupManager : MonoBehaviour
{
    #region Unhelp

    private static RsTaskGroupManager m_Instance;

    /// <summary>
    /// OnApplicationQuit sets this to false, so Get returns null after quitting instead of building
    /// a new manager.
    /// </summary>
    private static bool m_IsAllowMake = true;

    public static bool IsInstancing
    {
        get { return m_Instance != null ? true : false; }
    }

    public static RsTaskGroupManager Get
    {
        get
        {
            // Builds the named GameObject and component only while no instance exists and creation
            // is allowed. DontDestroyOnLoad lets the same manager survive scene loads.
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject oT = new GameObject();
                oT.name = "RsTaskGroupManager";
                oT.AddComponent<RsTaskGroupManager>();
                m_Instance = oT.GetComponent<RsTaskGroupManager>();
                GameObject.DontDestroyOnLoad(oT);
            }

            return m_Instance;
        }
    }


    private void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        // The static field is cleared only when it points at this component, so a second copy
        // being torn down leaves the registered instance in place.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    #endregion

    #region Help

    #region TaskGroup

    /// <summary>
    /// Keyed by GetInstanceID. Entries whose targets have died are not purged here; Register
    /// overwrites them when the same ID comes back.
    /// </summary>
    public Dictionary<int, WeakReference> TaskGroupDic = new Dictionary<int, WeakReference>();

    /// <summary>
    /// Holds cleared use-once groups, keyed by the same instance ID and reusing the same
    /// WeakReference that Remove took from TaskGroupDic.
    /// </summary>
    public Dictionary<int, WeakReference> UnUsedTaskGroupDic = new Dictionary<int, WeakReference>();

    public static bool UsePool;

    /// <summary>
    /// Returns false for null, or when the ID already maps to a live group. Otherwise it reparents
    /// the group under the manager and writes a new weak entry, replacing any dead one.
    /// </summary>
    public bool Register(RsTaskGroup taskGroup)
    {

        if ( taskGroup != null)
        {
            WeakReference taskGroupRef = null;
            if (TaskGroupDic.TryGetValue(taskGroup.GetInstanceID(), out taskGroupRef))
            {
                RsTaskGroup target_taskGroup = taskGroupRef.Target as RsTaskGroup;
                if (target_taskGroup != null)
                {
                    return false;
                }
            }

            taskGroup.transform.parent = this.transform;
            TaskGroupDic[taskGroup.GetInstanceID()] = new WeakReference(taskGroup);

            return true;
        }

        return false;
    }

    public bool Remove(RsTaskGroup taskGroup)
    {
        if (taskGroup == null)
        {
            return false;
        }

        WeakReference taskGroupRef = null;
        if (TaskGroupDic.TryGetValue(taskGroup.GetInstanceID(), out taskGroupRef))
        {
            RsTaskGroup target_taskGroup = taskGroupRef.Target as RsTaskGroup;
            // Removal happens only if the stored entry refers to this very object. In any other
            // case the method returns false and changes nothing.
            if (target_taskGroup == taskGroup)
            {
                TaskGroupDic.Remove(taskGroup.GetInstanceID());

                //释放
                if (taskGroup.UseOnce && UsePool)
                {
                    taskGroup.Clear();

                    UnUsedTaskGroupDic[taskGroup.GetInstanceID()] = taskGroupRef;
                }
                else
                {
                    GameObject.DestroyObject(taskGroup.gameObject);
                }

                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Walks the pool and stops at the first entry whose target is still alive, collecting the keys
    /// of dead entries along the way. Those keys are deleted after the loop, because changing a
    /// Dictionary while enumerating it throws. For example, if the walk meets key 5 with a dead
    /// target and then key 9 with a live one, both entries are removed and group 9 is returned. If
    /// no entry is alive, the result is null.
    /// </summary>
    public RsTaskGroup GetUnUsedTaskGroup()
    {
        if (UnUsedTaskGroupDic.Count > 0)
        {
            List<int> disableIDList = null;
            IDictionaryEnumerator enumerator = UnUsedTaskGroupDic.GetEnumerator();
            RsTaskGroup taskGroup = null;
            while (enumerator.MoveNext())
            {
                WeakReference taskGroupRef = enumerator.Value as WeakReference;
                if (taskGroupRef != null && taskGroupRef.Target != null)
                {
                    taskGroup = taskGroupRef.Target as RsTaskGroup;
                }

                if (taskGroup != null)
                {
                    break;
                }
                else
                {
                    if (disableIDList == null)
                    {
                        disableIDList = new List<int>();
                    }
                    disableIDList.Add((int)enumerator.Key);
                }
            }

            if (disableIDList != null)
            {
                for (int i = 0; i < disableIDList.Count; ++i)
                {
                    int index = disableIDList[i];
                    UnUsedTaskGroupDic.Remove(index);
                }
            }

            if (taskGroup != null)
            {
                UnUsedTaskGroupDic.Remove(taskGroup.GetInstanceID());
                return taskGroup;
            }
        }

        return null;
    }

    public bool ClearAllCoroutines()
    {
        StopAllCoroutines();

        return true;
    }

    /// <summary>
    /// Calls Clear on every live group. Use-once groups are gathered during the walk and passed to
    /// Remove only afterwards, since Remove deletes from TaskGroupDic while it is being enumerated.
    /// Groups that are not use-once stay registered.
    /// </summary>
    public void StopAllTaskGroup()
    {
        IDictionaryEnumerator enumerator = TaskGroupDic.GetEnumerator();
        List<RsTaskGroup> removeTaskGroupList = null;
        while (enumerator.MoveNext())
        {
            WeakReference taskGroupRef = enumerator.Value as WeakReference;
            if (taskGroupRef != null && taskGroupRef.Target != null)
            {
                RsTaskGroup taskGroup = taskGroupRef.Target as RsTaskGroup;
                if (taskGroup != null)
                {
                    if (taskGroup.UseOnce)
                    {
                        if (removeTaskGroupList == null)
                        {
                            removeTaskGroupList = new List<RsTaskGroup>();
                        }
                        removeTaskGroupList.Add(taskGroup);
                    }

                    taskGroup.Clear();
                }
            }
        }

        if (removeTaskGroupList != null)
        {
            for (int i = 0; i < removeTaskGroupList.Count; ++i)
            {
               RsTaskGroup removeGroup  = removeTaskGroupList[i];

                Remove(removeGroup);
            }
        }

        // Stops only the coroutines that were started on this manager component.
        StopAllCoroutines();
    }
    #endregion
    #endregion
}
