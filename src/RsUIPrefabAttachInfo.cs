/*
 * Describes one UI prefab spawned under AttachTrans through RsUIGlobalCommon, and tracks the
 * resulting UIPanel through a small state machine. Spawn creates the panel, gives it an
 * RsUIPrefabAttachRoot that points back at this info, and caches the panel's RsUITweenAnimPlayer
 * children. Despawn breaks that link and hands the panel back. SelfEnable, SelfDisable and
 * SelfDisableInstant switch the tween players on or off, and IsSelfDisableTweenFinished lets a
 * caller poll whether hiding has finished. Info and root refer to each other only through
 * WeakReference.
 */
using System;
using UnityEngine;

[Serializable]
public class RsUIPrefabAttachInfo
{
    /// <summary>
    /// Spawn after a successful Spawn or SelfEnable, DisableTween after either disable call,
    /// Despawn after any Despawn call even with no panel, and None before any of them.
    /// </summary>
    public enum eState
    {
        None,
        Spawn,
        DisableTween,
        Despawn,
    }

    [NonSerialized]
    public _OnUpdate onUpdate;
    public delegate void _OnUpdate();

    // Spawn 할 UIPanel 에 추가할 프리팹
    public GameObject PrefabObject;
    public Transform AttachTrans;
    public int AddPanelDepth = 1; // UIPanel depth 에 추가할 값.

    public Vector3 Pos = new Vector3(0, 0, 0);
    public Vector3 Angle = new Vector3(0, 0, 0);
    public Vector3 Scale = new Vector3(1,1,1);

    public bool ApplyFirstWidgetPivot = false; // 첫번쨰 Widget 의 pivot 과 일치시켜줌.
    public UIWidget.Pivot Pivot = UIWidget.Pivot.Center;

    // SpawnInstace
    // UIPanel instance
    protected WeakReference mInstanceWeak;
    /// <summary>
    /// Assigning a panel re-reads its RsUITweenAnimPlayer components, inactive ones included, so
    /// tweenPlayers always belongs to the last panel assigned; assigning null clears them.
    /// </summary>
    public UIPanel InstancePanel { get { if (mInstanceWeak != null && mInstanceWeak.Target != null) return mInstanceWeak.Target as UIPanel; return null; }
        set {
            // A new WeakReference is made only when the target changes.
            if (this.mInstanceWeak == null || this.mInstanceWeak.Target != value)
            {
                this.mInstanceWeak = new WeakReference(value);
            }

            if (value != null)
            {
                tweenPlayers = value.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
            }
            else
            {
                tweenPlayers = null;
            }
        }
    }
    protected RsUITweenAnimPlayer[] tweenPlayers;

    public eState CurrentState { get; protected set; }

    // 꼭 state 에 맞는 함수를 호출해야 한다.
    public RsUIPrefabAttachInfo()
    {
        CurrentState = eState.None;
    }

    /// <summary>
    /// Spawns only in play mode and only while no live panel is held, so repeated calls do not
    /// create duplicates; the state changes only when a panel came back.
    /// </summary>
    public void Spawn()
    {
        if (Application.isPlaying && InstancePanel == null)
        {
            InstancePanel = RsUIGlobalCommon.Get.Spawn_UIPrefab<UIPanel>(PrefabObject, AttachTrans, Pos, Angle, Scale, AddPanelDepth, ApplyFirstWidgetPivot, Pivot);
            if (InstancePanel != null)
            {
                // Reuses a root component the prefab already carries before adding a new one.
                RsUIPrefabAttachRoot root= InstancePanel.GetComponent< RsUIPrefabAttachRoot>();
                if (root == null)
                    root = InstancePanel.gameObject.AddComponent< RsUIPrefabAttachRoot>();

                root.AttachInfo = this;
                CurrentState = eState.Spawn;
            }
        }
    }

    /// <summary>
    /// root.AttachInfo is cleared before the panel is handed back, so the root's SelfDisable and
    /// OnDisable no longer reach this info.
    /// </summary>
    public void Despawn()
    {
        if (InstancePanel != null)
        {
            Transform trans = InstancePanel.transform;
            RsUIPrefabAttachRoot root= InstancePanel.GetComponent<RsUIPrefabAttachRoot>();
            root.AttachInfo = null;
            InstancePanel = null;

            RsUIGlobalCommon.Get.Despawn_UIPrefab(trans);
        }
        CurrentState = eState.Despawn;
    }

    /// <summary>
    /// Spawns when needed, then shows each tween player through RsUtil.SetActiveWithTweenPlayer.
    /// </summary>
    public void SelfEnable()
    {
        this.Spawn();
        if (InstancePanel != null && tweenPlayers != null)
        {
            CurrentState = eState.Spawn;
            for (int i = 0; i < tweenPlayers.Length; ++i)
            {
                RsUtil.SetActiveWithTweenPlayer(tweenPlayers[i].gameObject, true);
            }
        }
    }

    public void SelfDisable()
    {
        if (InstancePanel != null && tweenPlayers != null)
        {
            CurrentState = eState.DisableTween;
            for (int i = 0; i < tweenPlayers.Length; ++i)
            {
                RsUtil.SetActiveWithTweenPlayer(tweenPlayers[i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// Same as SelfDisable but passes extra flags to the helper; the root's OnDisable calls this
    /// one.
    /// </summary>
    public void SelfDisableInstant()
    {
        if (InstancePanel != null && tweenPlayers != null)
        {
            CurrentState = eState.DisableTween;
            for (int i = 0; i < tweenPlayers.Length; ++i)
            {
                RsUtil.SetActiveWithTweenPlayer(tweenPlayers[i].gameObject, false, true, false);
            }
        }
    }

    // 내려가는 연출이 끝났는지.
    public bool IsSelfDisableTweenFinished()
    {
        // In DisableTween, true once no tween player reports IsSelfTweenEnabled; in Spawn, true if
        // the panel object is inactive; false otherwise, including when no panel is held.
        if(this.CurrentState == eState.DisableTween)
        {
            if(InstancePanel != null && tweenPlayers != null)
            {
                for(int i = 0; i < tweenPlayers.Length; ++i)
                {
                    if (tweenPlayers[i].IsSelfTweenEnabled() == true)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        else if (this.CurrentState == eState.Spawn)
        {
            if(InstancePanel != null && !InstancePanel.gameObject.activeSelf)
            {
                return true;
            }

        }

        return false;
    }
}

/// <summary>
/// Component on the spawned panel that forwards disable requests back to its RsUIPrefabAttachInfo.
/// </summary>
public class RsUIPrefabAttachRoot : MonoBehaviour
{
    WeakReference mWeakAttachInfo;
    public RsUIPrefabAttachInfo AttachInfo { get { if (mWeakAttachInfo != null && mWeakAttachInfo.Target != null) return mWeakAttachInfo.Target as RsUIPrefabAttachInfo; return null; }
        set
        {
            if (this.mWeakAttachInfo == null || this.mWeakAttachInfo.Target != value)
            {
                this.mWeakAttachInfo = new WeakReference(value);
            }
        }
    }

    // Tween 이 있는 최적화 된 Disable
    public void SelfDisable()
    {
        // With no linked info it just deactivates the object.
        if (AttachInfo != null)
            AttachInfo.SelfDisable();
        else
            gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        // Instance가 비활성화가 되었다면, 바로 데이터를 날리고, Completed 를 바로 호출해주자.
        if (AttachInfo != null)
            AttachInfo.SelfDisableInstant();
    }

    /// <summary>
    /// Drops the back link so later disables skip the info.
    /// </summary>
    public void OnDespawn()
    {
        AttachInfo = null;
    }

}
