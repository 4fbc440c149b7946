/*
 * Component on each pooled effect instance. Awake caches its particle systems, renderers,
 * mirror-capable materials and original local scale. Init (called from RsEffect) then places or
 * attaches the object, applies scale, plays particles and computes the lifetime. Every LateUpdate
 * it follows its target, refreshes mirror materials and advances the timer, then despawns through
 * RsEffect (if pooled) or deactivates itself. The owner is held by a weak reference, and a looping
 * effect whose owner has been collected despawns itself. OnDespawned, from the pool, resets
 * attachment, owner and UI ordering state for the next reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;


/// <summary>
/// Told from LateUpdate, just before an automatic despawn, if it is still alive.
/// </summary>
public abstract class RsEffectOwner
{
  public abstract void OnDespawnedEffect(RsEffectControl ctrl);
}

public class RsEffectControl : MonoBehaviour
{
  /// <summary>
  /// Keeps each system's emission module so Stop and Play can toggle emission without fetching it
  /// again.
  /// </summary>
  public class ParticleInfo
  {
    public ParticleSystem ps;
    public ParticleSystem.EmissionModule psemit;
  }

  private string PrefabName;
  private ParticleInfo[] ParticleInfos;
  private Renderer[] MyRenderers;

  /// <summary>
  /// Remembers that an owner was set, so LateUpdate can tell a collected owner (weak target null)
  /// from never having had one.
  /// </summary>
  protected bool IsHaveOwner = false;
  protected System.WeakReference mWeakMyOwner = null;

  /// <summary>
  /// Weak reference, so the effect does not keep its owner alive. The setter makes a new reference
  /// only when the target differs; null clears both fields.
  /// </summary>
  public RsEffectOwner MyOwner
  {
    get { return (mWeakMyOwner != null && mWeakMyOwner.Target != null) ? mWeakMyOwner.Target as RsEffectOwner : null; }
    set
    {
      if( value != null )
      {
        IsHaveOwner = true;

        if( mWeakMyOwner == null || mWeakMyOwner.Target != value )
          mWeakMyOwner = new System.WeakReference( value );
        else
        {
          RsEffectOwner prevOwner = mWeakMyOwner.Target as RsEffectOwner;
          if( prevOwner != value )
            mWeakMyOwner = new System.WeakReference( value );
        }
      }
      else
      {
        IsHaveOwner = false;
        mWeakMyOwner = null;
      }
    }
  }

  private bool m_IsLoopEffect = false;
  public bool IsLoopEffect
  {
    get
    {
      return m_IsLoopEffect;
    }
    protected set
    {
      m_IsLoopEffect = value;
    }
  }

  /// <summary>
  /// Longest duration plus start delay over all systems. For durations 1.5 and 2 with delays 0.5
  /// and 0, it is 2.
  /// </summary>
  public float maxLifeTime { get; protected set; }
  private float elapedLifeTime;
  /// <summary>
  /// Set at the end of Init and cleared in OnDespawned; RsEffect.DeSpawn ignores controls where it
  /// is false.
  /// </summary>
  [System.NonSerialized]
  [HideInInspector]
  public bool IsSpawned = false;
  /// <summary>
  /// Set by the SpawnPool callbacks; it decides whether an expired effect returns to the pool or is
  /// only deactivated.
  /// </summary>
  protected bool IsSpawndByPool = false;

  [HideInInspector]
  public RsEffect.ePool poolType;
  private Transform AttachTrans;
  private bool m_xMirror;
  private RsEffect.eAttachType AttachType;

  private RsUIRenderQueueSetting m_RenderQueueSetting = null;
  /// <summary>
  /// Reading this adds the component on first access, so it never returns null.
  /// </summary>
  public RsUIRenderQueueSetting MyRenderQueueSetting
  {
    get
    {
      if (m_RenderQueueSetting == null)
        m_RenderQueueSetting = gameObject.AddComponent<RsUIRenderQueueSetting>();
      return m_RenderQueueSetting;
    }
  }
  private RsUISortingOrderSetting m_SortingOrderSetting = null;
  public RsUISortingOrderSetting MySortingOrderSetting
  {
    get
    {
      if( m_SortingOrderSetting == null )
        m_SortingOrderSetting = gameObject.AddComponent<RsUISortingOrderSetting>();
      return m_SortingOrderSetting;
    }
  }

  /// <summary>
  /// Captured once in Awake, so each later scale is multiplied by the prefab's own scale instead of
  /// compounding on reuse.
  /// </summary>
  private Vector3 PrefabLocalScale = Vector3.one;
  private Vector3 m_posOffset = Vector3.zero;
  private Vector3 m_rotOffset = Vector3.zero;
  /// <summary>
  /// Last requested scale, used to skip non-forced calls with the same input; starts at zero so any
  /// first real scale differs.
  /// </summary>
  private Vector3 m_initScale = Vector3.zero;
  private Vector3 m_currentScale = Vector3.one;
  
  bool IsScaleApplied = false;

  public int socketType = -1;

  private List<Material> MirrorMaterials = new List<Material>();

  /// <summary>
  /// When true, an expired non-looping effect waits until no particle system is alive. When false,
  /// it despawns as soon as its lifetime passes.
  /// </summary>
  private bool m_DespawnByParticleAlive = true;
  public bool DespawnByParticleAlive
  {
    get
    {
      return m_DespawnByParticleAlive;
    }
    set
    {
      m_DespawnByParticleAlive = value;
    }
  }

  private float particleScale = 1.0f;
  private float lastParticleScale = 1.0f;

  private bool isPause = false;

  public string GetPrefabName()
  {
    return PrefabName;
  }

  // Use this for initialization
  void Awake()
  {
    // Without the includeInactive argument, systems on inactive children are not cached, while the
    // renderer search below includes inactive ones.
    ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();

    List<ParticleInfo> ParticleInfoList = new List<ParticleInfo>();

    for( int i = 0; i < particles.Length; i++)
    {
      ParticleInfo pi = new ParticleInfo();
      pi.ps = particles[ i ];
      pi.psemit = particles[ i ].emission;

      ParticleInfoList.Add( pi );
    }

    ParticleInfos = ParticleInfoList.ToArray();

    //내 하부의 모든 Renderer를 검색하여 Mirror Shader Property가 존재하는 Material 필터링
    MyRenderers = GetComponentsInChildren<Renderer>( true );

    MirrorMaterials.Clear();
    for (int i = 0; i < MyRenderers.Length; i++)
    {
      if (MyRenderers[i] != null )
      {
        //Shader 변경 후 material에 애클세스하여 shader값이 변경되는 경우 완전체로 돌아온다. 용두사미이므로 처음부터 변경된 shader정보를 얻은 후 처리한다.
        Material mat = MyRenderers[i].material;

        // Reading Renderer.material gives the renderer its own material copy, so mirror values set
        // later affect only this instance. Only materials with both the mirror and world-position
        // properties are kept.
        if (mat != null && mat != null && mat.HasProperty( RsUtil.PropID_Mirror ) && mat.HasProperty( RsUtil.PropID_WorldPos ))
        {
          MirrorMaterials.Add( mat );
        }
      }
    }

    PrefabLocalScale = transform.localScale;

    m_currentScale = transform.localScale;

    ReapplyShaders();
  }

  private void RegistMirrorMaterial( Material originalMat )
  {
  }

  /// <summary>
  /// Resets the timer whenever the object is reactivated; Init resets it again after placement.
  /// </summary>
  void OnEnable()
  {
    InitLifeTime();
  }


  /// <summary>
  /// IsLoopEffect becomes true if any single system loops, and null systems are skipped.
  /// </summary>
  private void InitLifeTime()
  {
    maxLifeTime = 0;
    IsLoopEffect = false;

    if (ParticleInfos != null)
    {
      for (int i = 0; i < ParticleInfos.Length; i++)
      {
        ParticleSystem psys = ParticleInfos[i].ps;
        if (psys == null) continue;

        if (maxLifeTime < psys.main.duration + psys.main.startDelayMultiplier)
        {
          maxLifeTime = psys.main.duration + psys.main.startDelayMultiplier;
        }
        if (psys.main.loop == true)
        {
          IsLoopEffect = true;
        }
      }
    }
    
    elapedLifeTime = 0;
  }



  /// <summary>
  /// Returns early when not forced and the requested scale equals the last one within
  /// float.Epsilon. The final scale is request × prefab scale × HUD factor. For example, request
  /// (1,1,1) with prefab scale (2,2,2) and no HUD factor gives (2,2,2).
  /// </summary>
  public void ApplyCurrentScale(Vector3 scale, bool force)
  {
    if (!force && Mathf.Abs(m_initScale.x - scale.x) <= float.Epsilon && Mathf.Abs(m_initScale.y - scale.y) <= float.Epsilon && Mathf.Abs(m_initScale.z - scale.z) <= float.Epsilon)
      return;

    m_initScale = scale;

    Vector3 trs_scale = Vector3.one;

    // HUD factor applies only to HUD-pool effects with an attach target and either bit of
    // AutoHudScale.
    if (poolType == RsEffect.ePool.HudEffect && (AttachType & RsEffect.eAttachType.AutoHudScale) != 0)
    {
      if (AttachTrans != null)
      {
        float fRValue = 2.0f;
        float fDValue = 2.0f;

        if (UIRoot.GetUIRootHeightInfo(AttachTrans.gameObject, ref fRValue, ref fDValue) == true)
        {
          if (fDValue > 0)
          {
            trs_scale = RsUtil.GetRelativeScaleUIRoot(AttachTrans.gameObject);

            if (fDValue > 0)
            {
              // Relative scale to the UI root times R over D. For example, relative 0.01, R 2, D 4
              // gives 0.005 per axis.
              trs_scale.x = (trs_scale.x * fRValue) / fDValue;
              trs_scale.y = (trs_scale.y * fRValue) / fDValue;
              trs_scale.z = (trs_scale.z * fRValue) / fDValue;
            }
          }
        }
      }
    }

    Vector3 lastScale = m_currentScale;

    m_currentScale.x = scale.x * PrefabLocalScale.x * trs_scale.x;
    m_currentScale.y = scale.y * PrefabLocalScale.y * trs_scale.y;
    m_currentScale.z = scale.z * PrefabLocalScale.z * trs_scale.z;

    // A second early exit for non-forced calls: the input changed but the resulting scale did not.
    if (force == false)
    {
      if (Mathf.Abs(lastScale.x - m_currentScale.x) <= float.Epsilon && Mathf.Abs(lastScale.y - m_currentScale.y) <= float.Epsilon && Mathf.Abs(lastScale.z - m_currentScale.z) <= float.Epsilon)
        return;
    }

    //localscale이 0일 시점에 파티클 발동처리시 0으로 나누게되서 dash-1.#IND00이 발생하는 경우가 있었다.
    transform.localScale = m_currentScale;

    // The transform is already scaled; effects without particle systems stop here and never set
    // IsScaleApplied.
    if ((ParticleInfos == null) || (ParticleInfos.Length == 0))
      return;
      
    // Clamped above zero so a zero scale cannot produce a zero particle scale; for (2,2,2) it is
    // about 3.46.
    particleScale = Mathf.Max(m_currentScale.magnitude, 0.0000001f);

    for( int i = 0; i < ParticleInfos.Length; i++)
    {
      ParticleSystem psys = ParticleInfos[ i ].ps;
      if( psys != null )
      {
        ApplyScale( psys );
      }
    }

    IsScaleApplied = true;
    lastParticleScale = particleScale;
  }

	/// <summary>
	/// Order matters. Particles are stopped before the transform moves, the scale is forced, mirror
	/// values use the new position, and only then do particles play and the lifetime get
	/// recomputed. Returns whether the effect loops.
	/// </summary>
	public bool Init( RsEffect.ePool pool, string name, Transform trans, RsEffect.eAttachType attachType, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror )
  {
    isPause = false;

    StopParticles();

		m_xMirror = xMirror;
    poolType = pool;
    PrefabName = name;
    AttachTrans = trans;
    AttachType = attachType;

    // Child mode parents the effect to the target, so pos and angle become local and no follow
    // offsets are kept.
    if( (attachType & RsEffect.eAttachType.Child) != 0 && AttachTrans != null )
    {
      transform.parent = AttachTrans;
      transform.localPosition = pos;
      transform.localEulerAngles = angle;

      m_posOffset = Vector3.zero;
      m_rotOffset = Vector3.zero;
    }
    else if( attachType == RsEffect.eAttachType.None || attachType == RsEffect.eAttachType.AutoHudScale )
    {
      if( AttachTrans == null )
      {
        transform.position = pos;
        transform.eulerAngles = angle;

        m_posOffset = Vector3.zero;
        m_rotOffset = Vector3.zero;
      }
      else
      {
        // With a target but no follow bits, the effect is placed once relative to the target;
        // UpdateAttachInfo then never moves it.
        transform.position = AttachTrans.position + pos;
        transform.localRotation = Quaternion.identity;

        m_posOffset = Vector3.zero;
        m_rotOffset = Vector3.zero;
      }
    }
    else if( AttachTrans != null )
    {
      // Follow modes keep pos and angle as offsets that UpdateAttachInfo reapplies every
      // LateUpdate.
      m_posOffset = pos;
      m_rotOffset = angle;

      UpdateAttachInfo();
    }
    else
    {
      // Follow flags without a target fall back to plain world placement.
      transform.position = pos;
      transform.rotation = Quaternion.Euler(angle);
    }

    // Forced, so the scale is always reapplied on reuse even if the requested value matches the
    // previous spawn.
    ApplyCurrentScale(scale, true);

    UpdateMirrorMaterial();

    PlayParticles();
    
		InitLifeTime();

    IsSpawned = true;

		return IsLoopEffect;
  }

  /// <summary>
  /// owner must be non-null; its layer is copied to this object and all children.
  /// </summary>
  public void SettingLayer(GameObject owner)
  {
    RsUtil.SetLayerRecursively( gameObject, owner.layer );
  }
  
  protected void ReapplyShaders( )
  {
  }
  
  void ApplyScale( ParticleSystem particle )
  {
    if (IsScaleApplied)
    {
      RevertScale( particle );
    }
  }

  void RevertScale( ParticleSystem particle )
  {
  }

  /// <summary>
  /// Mirror is -1 when mirrored and 1 otherwise; the world position is pushed every LateUpdate so
  /// the shader tracks movement.
  /// </summary>
  void UpdateMirrorMaterial()
  {
  	//Update MirrorMaterails
    if( MirrorMaterials.Count > 0 )
    {
      for( int i = 0; i < MirrorMaterials.Count; i++ )
      {
        Material mat = MirrorMaterials[i];

        mat.SetFloat( RsUtil.PropID_Mirror, (m_xMirror == true) ? -1.0f : 1.0f );
        mat.SetVector( RsUtil.PropID_WorldPos, gameObject.transform.position );
      }
    }
  }

  public void OnSpawned( SpawnPool pool )
  {
    IsSpawndByPool = true;
  }

  /// <summary>
  /// Clears the target, owner and UI ordering links so a reused instance does not inherit the
  /// previous panel or widget.
  /// </summary>
  public void OnDespawned( SpawnPool pool )
  {
    StopParticles();
    IsSpawndByPool = false;

    AttachTrans = null;
    AttachType = RsEffect.eAttachType.None;
    MyOwner = null;
    if (m_RenderQueueSetting != null)
    {
      m_RenderQueueSetting.m_SettingType = RsUIRenderQueueSetting.eSettingType.None;
      m_RenderQueueSetting.m_Widget = null;
      m_RenderQueueSetting.m_Panel = null;
    }
    if (m_SortingOrderSetting != null)
    {
      m_SortingOrderSetting.m_SettingType = RsUISortingOrderSetting.eSettingType.None;
      m_SortingOrderSetting.m_Widget = null;
      m_SortingOrderSetting.m_Panel = null;
    }

    IsSpawned = false;

    if (IsScaleApplied)
    {
      if (ParticleInfos != null)
      {
        for (int i = 0; i < ParticleInfos.Length; i++)
        {
          ParticleSystem psys = ParticleInfos[i].ps;
          if (psys != null)
          {
            RevertScale(psys);
          }
        }
      }

      lastParticleScale = 1.0f;

      IsScaleApplied = false;
    }
  }

  void Start()
  {
  }

  /// <summary>
  /// The FollowPos bit places the effect at target plus offset, and PosY_Zero then flattens y. For
  /// example, target (3,5,0) with offset (0,1,0) gives (3,6,0), or (3,0,0) with PosY_Zero. The
  /// FollowRot bit adds the offset Euler angles to the target's.
  /// </summary>
  private void UpdateAttachInfo()
  {
    if (AttachTrans != null)
    {
      if( (AttachType & RsEffect.eAttachType.FollowPos) == RsEffect.eAttachType.FollowPos)
      {
        Vector3 newPos = AttachTrans.position + m_posOffset;

        gameObject.transform.position = AttachTrans.position + m_posOffset;

        if( (AttachType & RsEffect.eAttachType.PosY_Zero) == RsEffect.eAttachType.PosY_Zero)
        {
          newPos.y = 0;
          gameObject.transform.position = newPos;
        }
      }

      if( (AttachType & RsEffect.eAttachType.FollowRot) != 0)
      {
        gameObject.transform.eulerAngles = AttachTrans.eulerAngles + m_rotOffset;
      }
    }
  }

	/// <summary>
	/// Following and mirror refresh run before the timer, so even a frame that ends in despawn
	/// updates the position first.
	/// </summary>
	void LateUpdate()
	{
    UpdateMirrorMaterial();
    UpdateAttachInfo();

    if( isPause == false )
    {
      elapedLifeTime += Time.deltaTime;
    }

    bool bDespawn = false;

    // For example, with maxLifeTime 2, a non-looping effect becomes eligible on the first frame
    // where more than 2 unpaused seconds have passed.
    if( maxLifeTime < elapedLifeTime)
    {
      if( !IsLoopEffect )
      {
        //자동 삭제효과가 꺼져있는 경우 유효파티클 계산을 무시하고 라이프타임대로 디스폰처리해준다.
        if (DespawnByParticleAlive && ParticleInfos != null && ParticleInfos.Length > 0)
        {
          bDespawn = true;

          for (int i = 0; i < ParticleInfos.Length; i++)
          {
            ParticleSystem psys = ParticleInfos[i].ps;
            if (psys != null && psys.IsAlive() == true)
            {
              bDespawn = false;
              break;
            }
          }
        }
        else
        {
          bDespawn = true;
        }
      }
    }

    //Destroy when the owner of the effect is null
    if (IsLoopEffect && IsHaveOwner && MyOwner == null)
    {
      // Looping effects never expire by time; they end only through this check or an explicit
      // despawn.
      bDespawn = true;
    }


    if (bDespawn)
    {
      // The owner is notified first because RsEffect.DeSpawn clears it.
      if (MyOwner != null)
      {
        MyOwner.OnDespawnedEffect(this);
      }

      // Pooled instances return to the pool. Others are only deactivated, and OnEnable restarts
      // their timer when they are shown again.
      if ( IsSpawndByPool == true )
      {
        RsEffect.DeSpawn( this );
      }
      else
      {
        MyOwner = null;
        RsUtil.SetActive( gameObject, false );
      }
    }
	}

  /// <summary>
  /// While paused, the lifetime timer stops. With bPause true, each live system's playback speed is
  /// set to 0; an inactive object only records the flag.
  /// </summary>
  public void OnPauseMode( bool bPause )
  {
    isPause = bPause;

    if (ParticleInfos == null)
      return;

    //check self active
    if (gameObject.activeSelf == false)
      return;

    for (int i = 0; i < ParticleInfos.Length; i++)
    {
      ParticleSystem ps = ParticleInfos[i].ps;

      if(ps && ps.IsAlive() && bPause == true )
      {
        ps.playbackSpeed = 0.0f;
      }
    }
  }

  /// <summary>
  /// Gets the maximum duration.
  /// </summary>
  /// <returns>The maximum duration.</returns>
  public float GetMaxDuration()
  {
    // Unlike maxLifeTime, this ignores start delay. Durations 1.5 and 2 give 2, and no systems
    // gives 0.
    float fMaxDuration = 0;
    if (ParticleInfos != null)
    {
      for (int i = 0; i < ParticleInfos.Length; i++)
      {
        ParticleSystem ps = ParticleInfos[i].ps;
        if (ps != null)
        {
          if (ps.duration > fMaxDuration)
          {
            fMaxDuration = ps.duration;
          }
        }
      }
    }

    return fMaxDuration;
  }

  /// <summary>
  /// Determines whether this instance is active
  /// </summary>
  /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
  public bool IsActive()
  {
    // True as soon as any cached system is alive; false when none are cached.
    if (ParticleInfos != null)
    {
      for (int i = 0; i < ParticleInfos.Length; i++)
      {
        ParticleSystem ps = ParticleInfos[i].ps;
        if (ps != null)
        {
          if (ps.IsAlive() == true)
          {
            return true;
          }
        }
      }
    }

    return false;
  }

  [ContextMenu("StopParticles")]
  public void StopParticles()
  {
    if (ParticleInfos != null)
    {
      for (int i = 0; i < ParticleInfos.Length; i++)
      {
        ParticleSystem ps = ParticleInfos[i].ps;
        if (ps != null)
        {
          // Emission is disabled as well as stopped; PlayParticles re-enables it.
          ParticleInfos[i].psemit.enabled = false;
          ps.Stop();
        }
      }
    }
  }

  [ContextMenu("PlayParticles")]
  public void PlayParticles()
  {
    if (ParticleInfos != null)
    {
      for (int i = 0; i < ParticleInfos.Length; i++)
      {
        ParticleSystem ps = ParticleInfos[i].ps;
        if (ps != null)
        {
          ParticleInfos[i].psemit.enabled = true;
          ps.Play();
        }
      }
    }
  }

  public void SettingSortingOrder(string sortinglayerName, int sortingOrder)
  {
    // Defers to a valid render-queue or sorting-order component. Reading these properties adds the
    // components if missing, so they are never null here. Otherwise every cached renderer,
    // including inactive ones, gets the layer and order.
    if (MyRenderQueueSetting != null && MyRenderQueueSetting.IsValid == true)
      return;

    if (MySortingOrderSetting != null && MySortingOrderSetting.IsValid == true)
      return;

    for( int i = 0; i < MyRenderers.Length; ++i )
    {
      MyRenderers[ i ].sortingLayerName = sortinglayerName;
      MyRenderers[ i ].sortingOrder = sortingOrder;
    }
  }

  public void SettingSpriteZPos(string sortinglayerName, int sortingOrder, ref Vector3 zPos)
  {
  }
}
