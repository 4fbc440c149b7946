/*
 * Static entry points that spawn particle effects through the RsEffectPool singleton and return
 * them to it. Each spawn asks the pool for an RsEffectControl, then calls its Init with the pool
 * type, prefab name, optional target transform, attach flags, placement, scale and mirror flag,
 * and Init does the actual placing. The HUD variants also configure the control's lazily added
 * render-queue or sorting-order component and apply it at once. The despawn helpers clear the
 * control's owner and stop its particles before handing its transform back to the pool.
 */
using System;
using UnityEngine;
using PathologicalGames;

public static class RsEffect
{
  /// <summary>
  /// Bit flags combined with '&amp;' tests in RsEffectControl; FollowPosRot is 3, FollowAll is 7,
  /// Child is 8.
  /// </summary>
  [Flags]
  public enum eAttachType
  {
    None = 0,
    FollowPos = 1,
    FollowRot = 1 << 1,
    FollowScale = 1 << 2,
    FollowPosRot = FollowPos | FollowRot,
    FollowAll = FollowPos | FollowRot | FollowScale,
    Child = 1 << 3,
    /// <summary>
    /// AutoHudScale is 20: it sets the FollowScale bit (4) as well as 16. ApplyCurrentScale tests
    /// it with '!= 0', so FollowScale alone also selects the HUD scale path.
    /// </summary>
    AutoHudScale = (1 << 2) | (1 << 4),
    FollowPos_AutoHudScale = FollowPos | AutoHudScale,
    FollowPosRot_AutoHudScale = FollowPos | FollowRot | AutoHudScale,
    Child_AutoHudScale = Child | AutoHudScale,
    PosY_Zero = 1 << 5,
    Prefab_Rot = 1 << 6,
  };

  public enum ePool
  {
    GameEffect,
    HudEffect,
  }

  /// <summary>
  /// Returns false instead of failing when the pool singleton does not exist yet.
  /// </summary>
  public static bool IsHaveEffect(string objName)
  {
    if (RsEffectPool.Get == null)
    {
      return false;
    }
    return RsEffectPool.Get.IsHaveEffect(objName);
  }

  /// <summary>
  /// With no target transform, Init places the effect in world space at pos with rot's Euler
  /// angles.
  /// </summary>
  public static RsEffectControl Spawn( GameObject obj, Vector3 pos, Quaternion rot, Vector3 scale, bool xMirror )
  {
    if( RsEffectPool.Get == null )
      return null;

    // Returns null when the pool has no pool singleton or the pool returns no control; callers
    // must handle null.
    RsEffectControl effectCtrl = RsEffectPool.Get.Spawn_Effect( obj, pos, rot );
    if( effectCtrl != null )
      effectCtrl.Init( ePool.GameEffect, obj.ToString(), null, eAttachType.None, pos, rot.eulerAngles, scale, xMirror );

    return effectCtrl;
  }

  public static RsEffectControl Spawn( string objName, Vector3 pos, Quaternion rot, Vector3 scale, bool xMirror )
  {
    if( RsEffectPool.Get == null )
      return null;

    RsEffectControl effectCtrl = RsEffectPool.Get.Spawn_Effect( objName, pos, rot );
    if( effectCtrl != null )
      effectCtrl.Init( ePool.GameEffect, objName, null, eAttachType.None, pos, rot.eulerAngles, scale, xMirror );

    return effectCtrl;
  }

  /// <summary>
  /// Requires RsEffectPool.Get and trans to be non-null, because neither is checked. Rotation comes
  /// from trans when the FollowRot bit is set, otherwise from the prefab's local rotation when
  /// Prefab_Rot is set, otherwise identity.
  /// </summary>
  public static RsEffectControl Spawn( GameObject obj, Transform trans, eAttachType attachType, Vector3 vecOffset, Vector3 scale, bool xMirror )
  {
    Quaternion rot = Quaternion.identity;
    if( (attachType & eAttachType.FollowRot) == eAttachType.FollowRot )
    {
      rot = trans.rotation;
    }
    else if( (attachType & eAttachType.Prefab_Rot) == eAttachType.Prefab_Rot )
    {
      rot = obj.transform.localRotation;
    }

    // Scales the offset by the uniform factor of scale. For example, scale (2,2,2) has magnitude
    // 3.464, divided by 1.732 gives 2, so offset (0,1,0) becomes (0,2,0).
    vecOffset *= scale.magnitude / Vector3.one.magnitude;

    RsEffectControl effectCtrl = RsEffectPool.Get.Spawn_Effect( obj, trans.position + vecOffset, rot );
    if( effectCtrl != null )
      effectCtrl.Init( ePool.GameEffect, obj.ToString(), trans, attachType, vecOffset, Vector3.zero, scale, xMirror );

    return effectCtrl;
  }

  /// <summary>
  /// This overload has only a prefab name, so unlike the GameObject overload it cannot honour
  /// Prefab_Rot.
  /// </summary>
  public static RsEffectControl Spawn( string objName, Transform trans, eAttachType attachType, Vector3 vecOffset, Vector3 scale, bool xMirror )
  {
    Quaternion rot = Quaternion.identity;
    if( (attachType & eAttachType.FollowRot) == eAttachType.FollowRot )
    {
      rot = trans.rotation;
    }

    vecOffset *= scale.magnitude / Vector3.one.magnitude;

    RsEffectControl effectCtrl = RsEffectPool.Get.Spawn_Effect( objName, trans.position + vecOffset, rot );
    if( effectCtrl != null )
      effectCtrl.Init( ePool.GameEffect, objName, trans, attachType, vecOffset, Vector3.zero, scale, xMirror );

    return effectCtrl;
  }

  public static RsEffectControl SpawnHudBase( GameObject obj, ePool poolType, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, Transform trans = null, eAttachType attachType = eAttachType.None)
  {
    RsEffectControl effectCtrl = null;

    // Spawned at the origin with identity rotation; Init then sets the real position, angle and
    // attachment.
    effectCtrl = RsEffectPool.Get.Spawn_Effect(obj, Vector3.zero, Quaternion.identity);
    if (effectCtrl != null)
      effectCtrl.Init(poolType, obj.ToString(), trans, attachType, pos, angle, scale, xMirror  );

    return effectCtrl;
  }

  public static RsEffectControl SpawnHud(GameObject obj, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, Transform trans = null, eAttachType attachType = eAttachType.None)
  {
    return SpawnHudBase(obj, ePool.HudEffect, pos, angle, scale,xMirror, trans, attachType);
  }

  /// <summary>
  /// Returns null for a null prefab. Reading MyRenderQueueSetting adds the component on first use.
  /// Update is called immediately so the queue value applies before the next frame.
  /// </summary>
  public static RsEffectControl SpawnHud_RenderQueueSetting(GameObject obj, UIPanel panel, UIWidget widget, RsUIRenderQueueSetting.eSettingType setting, Transform trans, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, eAttachType attachType = eAttachType.FollowPos_AutoHudScale, int renderQueueValue = 20000)
  {
    if (obj == null) 
      return null;
    
    RsEffectControl effectCtrl = null;
    effectCtrl = SpawnHud(obj, pos, angle, scale, xMirror, trans, attachType);
    if (effectCtrl != null)
    {
      RsUIRenderQueueSetting renderQueueSetting = effectCtrl.MyRenderQueueSetting;
      renderQueueSetting.m_Panel = panel;
      renderQueueSetting.m_Widget = widget;
      renderQueueSetting.m_SettingType = setting;
      renderQueueSetting.m_OnlyValueRenderQueue = renderQueueValue;

      renderQueueSetting.Update(); 
    }

    return effectCtrl;
  }

  /// <summary>
  /// Same flow as the render-queue variant, but fills the sorting-order component and runs its
  /// LateUpdate at once.
  /// </summary>
  public static RsEffectControl SpawnHud_SortingOrderSetting(GameObject obj, UIPanel panel, UIWidget widget, RsUISortingOrderSetting.eSettingType setting, Transform trans, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, eAttachType attachType = eAttachType.FollowPos_AutoHudScale, int sortingOrder = 20000)
  {
    if (obj == null)
      return null;

    RsEffectControl effectCtrl = null;
    effectCtrl = SpawnHud(obj, pos, angle, scale, xMirror, trans, attachType);
    if (effectCtrl != null)
    {
      RsUISortingOrderSetting renderQueueSetting = effectCtrl.MySortingOrderSetting;
      renderQueueSetting.m_Panel = panel;
      renderQueueSetting.m_Widget = widget;
      renderQueueSetting.m_SettingType = setting;
      renderQueueSetting.m_OnlyValueSortingOrder = sortingOrder;

      renderQueueSetting.LateUpdate();
    }

    return effectCtrl;
  }

  public static void DeSpawn( RsEffectControl effectCtrl, bool lateDespawn = false )
  {
    // Controls that are not spawned are skipped. Since IsSpawned is cleared in OnDespawned, a
    // second despawn of the same control does nothing.
    if( effectCtrl == null || effectCtrl.IsSpawned == false)
      return;

    effectCtrl.MyOwner = null;
    effectCtrl.StopParticles();

    bool bValidDespawn = true;

    // When the pool is not instancing, the effect stays stopped and ownerless but is not returned
    // to the pool.
    if (RsEffectPool.IsInstancing == false)
      return;

    if (bValidDespawn)
    {
      RsEffectPool.Get.DeSpawn_Effect(effectCtrl.transform, lateDespawn);
    }
  }

  /// <summary>
  /// With OnlyLoop true, only looping effects are despawned. Non-looping ones are left to despawn
  /// themselves in LateUpdate once their lifetime ends. In every case the owner is detached and the
  /// caller's variable is set to null.
  /// </summary>
  public static void DeSpawnEffectCtrl( ref RsEffectControl effectCtrl, bool OnlyLoop = true, bool lateDespawn = false )
  {
    if( effectCtrl != null )
    {
      if( OnlyLoop == false || effectCtrl.IsLoopEffect )
      {
        RsEffect.DeSpawn( effectCtrl, lateDespawn );
      }

      effectCtrl.MyOwner = null;
      effectCtrl = null;
    }
  }

  /// <summary>
  /// The reference is passed by value here, so the caller's variable keeps pointing at the control.
  /// </summary>
  public static void DeSpawnEffectCtrl( RsEffectControl effectCtrl, bool OnlyLoop = true )
  {
    DeSpawnEffectCtrl( ref effectCtrl, OnlyLoop, false );
  }
}
