/*
 * Plays sound effects by spawning AudioSource prefabs from a SpawnPool on a manager object that
 * Get creates on first use and keeps across scene loads. Each Play overload checks the effects
 * option, asks IsPlayLimit whether an earlier play of the same name suppresses this one, spawns,
 * and records the new source with SetPlayLimit. A record is keyed by name and holds the last
 * source and its play time. Stop and StopFXSounds despawn and drop records, so later plays are not
 * limited. PlayBGM spawns without any limit.
 */
using PathologicalGames;
using ZenteDex.Network;
using UnityEngine;

public class RsSoundMgr : RsMonoSingleton
{
    /// <summary>
    /// Cleared on quit, so Get cannot build a new manager for the rest of the run.
    /// </summary>
    static bool m_IsAllowMake = true;
    private static RsSoundMgr m_Instance;

    //-------------------------------------------------
    /// class RsSound 
    /// <summary>
    /// RsSound
    /// </summary>
    private class RsSound
    {
        /// <summary>
        /// Last non-looping source spawned under a name, and when it was spawned; IsPlayLimit reads
        /// both.
        /// </summary>
        public AudioSource m_source  = null;
        public float       m_LastPlayTime = 0;
        //-------------------------------------------------
        /// <summary>
        /// RsSound
        /// </summary>
        public RsSound()
        {}
    };

    protected SpawnPool Pool;

    public enum PlayLimitType
    {
        None = 0,
        FixedTimeLimit,
        SkipPrevSound,
    }
    /// <summary>
    /// How repeats of one name are limited. FixedTimeLimit drops plays within m_FixedTimeLimit
    /// seconds of the last one. SkipPrevSound restarts a still-playing source instead of spawning.
    /// None never limits.
    /// </summary>
    public PlayLimitType m_PlayLimitType           = PlayLimitType.SkipPrevSound;
    public float         m_FixedTimeLimit          = 0.5f;
    /// <summary>
    /// Keyed by prefab name; looping sources are never added.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, RsSound> m_PlayList = new System.Collections.Generic.Dictionary<string, RsSound>();

    //-------------------------------------------------
    /// <summary>
    /// Getter
    /// </summary>
    public static bool IsInstancing
    {
        // Reports whether a manager exists without the creating side effect of Get.
        get{ return (m_Instance != null) ? true : false; }
    }

    //-------------------------------------------------
    /// <summary>
    /// Getter
    /// </summary>
    public static RsSoundMgr Get
    {
        get
        {
            // Builds the manager on the first access while playing. It comes from the resource
            // prefab when one loads, otherwise from an empty GameObject with the component added.
            // Either way it survives scene loads.
            if (m_Instance == null && Application.isPlaying && m_IsAllowMake)
            {
                var prefab = (GameObject)RsUtil.ResourcesLoad("Singleton/RsSoundMgr", eBundleNameType.Singleton_SoundMgr, false);

                if (prefab == null)
                {
                    prefab      = new GameObject();
                    prefab.name = "RsSoundMgr";
                    prefab.AddComponent<RsSoundMgr>();
                    m_Instance = prefab.GetComponent<RsSoundMgr>();

                    DontDestroyOnLoad(prefab);
                }
                else
                {
                    var go     = Instantiate(prefab);
                    m_Instance = go.GetComponent<RsSoundMgr>();

                    DontDestroyOnLoad(go);
                }
            }

            return m_Instance;
        }
    }

    //-------------------------------------------------
    /// <summary>
    /// 終了時
    /// </summary>
    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    //-------------------------------------------------
    /// <summary>
    /// OnDestroy
    /// </summary>
    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    //-------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // is previous one in scene?
        if ((Pool = gameObject.GetComponent<SpawnPool>()) == null)
        {
            // Every Play, Stop and StopFXSounds call goes through this pool.
            Pool = gameObject.AddComponent<SpawnPool>();
        }
    }

    //-------------------------------------------------
    /// <summary>
    /// Play
    /// </summary>
    public AudioSource Play(AudioSource prefab, Vector3 pos, Quaternion rot)
    {
        // With effects off, the prefab itself is returned, so a non-null return does not mean
        // anything played.
        if (!RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON)
        {
            return prefab;
        }

        if (null == prefab)
        {
            return null;
        }

        // When limited, nothing new spawns and the prefab is returned. Under SkipPrevSound, the
        // earlier instance has been restarted instead.
        if (IsPlayLimit(prefab.name))
        {
            return prefab;
        }
        
        var source = Pool.Spawn(prefab, pos, rot);
        SetPlayLimit(prefab.name, source);
        return source;
    }

    //-------------------------------------------------
    /// <summary>
    /// Play
    /// クリップを指定して、鳴らす。
    /// </summary>
    public AudioSource Play(AudioSource soundSource)
    {
        if (!RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON)
        {
            return soundSource;
        }

        if (null == soundSource)
        {
            return null;
        }

        if (IsPlayLimit(soundSource.name))
        {
            return soundSource;
        }
        
        var source = Pool.Spawn(soundSource);
        SetPlayLimit(soundSource.name, source);
        return source;
    }

    //-------------------------------------------------
    /// <summary>
    /// Play
    /// </summary>
    public AudioSource Play(AudioSource prefab, Transform parent)
    {
        if (!RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON)
        {
            return prefab;
        }
        
        if (null == prefab)
        {
            return null;
        }

        if (IsPlayLimit(prefab.name))
        {
            return prefab;
        }
        
        // Spawns under the given parent transform.
        var source = Pool.Spawn(prefab, parent);
        SetPlayLimit(prefab.name, source);
        return source;
    }

    //-------------------------------------------------
    /// <summary>
    /// Play
    /// プレハブを指定して、鳴らす。
    /// 鳴らしたクリップはSoundMgrの子オブジェクトになる。
    /// </summary>
    public AudioSource Play(string prefabName)
    {
		// A missing options store or pool is reported through RsUtil.Fabric_Exception before
		// RsGlobalLocalDBMgr.Get is read below.
		if (RsGlobalLocalDBMgr.Get == null || Pool == null) {
			RsUtil.Fabric_Exception("Sound.Mgr Prefabe Name : ",prefabName);
		}

        if (!RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON)
        {
            return null;
        }
        if (IsPlayLimit(prefabName))
        {
            return null;
        }
        // The first play of a name the pool lacks loads the prefab from the Sound bundle and
        // returns null even when it spawns a source. Once the pool contains the name, the spawned
        // source is returned.
        if (!Pool.ContainsKey(prefabName))
        {
            GameObject prefab = RsUtil.ResourcesLoad(prefabName, eBundleNameType.Sound, false) as GameObject;
            if (prefab != null)
            {
                AudioSource soundSource = prefab.GetComponent<AudioSource>();
                if (soundSource != null)
                {
                    AudioSource source = Pool.Spawn(soundSource, Vector3.zero, Quaternion.identity);
                    SetPlayLimit(prefabName, source);
                }
                else
                {
                    RsDebug.Fabric_Critical_Exception("RsSoundMgr.Play [ AudioSource is null ], prefabName = {0}", prefabName);
                    // A loaded object without an AudioSource is reported and passed to
                    // DestroyObject.
                    DestroyObject(prefab);
                }
            }
        }
        else
        {
            AudioSource source = Pool.SpawnAudioSource(prefabName);
            SetPlayLimit(prefabName, source);
            return source;
            
        }
        return null;
    }

    //-------------------------------------------------
    private bool IsPlayLimit(string name)
    {
        // Empty names and names never recorded are never limited.
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }

        RsSound rsSound = null;
        if (!m_PlayList.TryGetValue(name, out rsSound))
        {
            return false;
        }

        // Seconds since the last recorded play, on the real-time clock. For example, with
        // m_FixedTimeLimit at 0.5, a replay after 0.3 s is dropped and one after 0.6 s is allowed.
        float between
            = Time.realtimeSinceStartup - rsSound.m_LastPlayTime;

        switch (m_PlayLimitType)
        {
            case PlayLimitType.FixedTimeLimit:
                return (between < m_FixedTimeLimit);

            case PlayLimitType.SkipPrevSound:
            {
                if (null == rsSound.m_source)
                {
                    return false;
                }

                if (!rsSound.m_source.isPlaying)
                {
                    return false;
                }

                // A still-playing previous source is rewound by Stop then Play, and its time is
                // updated; the request counts as limited. A finished or missing source lets a new
                // one spawn.
                rsSound.m_source.Stop();
                rsSound.m_source.Play();
                rsSound.m_LastPlayTime = Time.realtimeSinceStartup;
                return true;
            }
            default:
                return false;
        }
    }

    //-------------------------------------------------
    void SetPlayLimit(string name, AudioSource src)
    {
        if (string.IsNullOrEmpty(name) ||
            null == src)
        {
            return;
        }

        // Looping sources are not recorded, so repeated plays of a loop each spawn.
        if (src.loop)
        {
            return;
        }

        RsSound rsSound = null;
        if (!m_PlayList.TryGetValue(name, out rsSound))
        {
            rsSound = new RsSound();

            m_PlayList.Add(name, rsSound);
        }
 
        // Overwrites any earlier entry, so only the newest source per name is tracked.
        rsSound.m_source       = src;
        rsSound.m_LastPlayTime = Time.realtimeSinceStartup;
        return;
    }

    //-------------------------------------------------
    /// <summary>
    /// Stop
    /// </summary>
    public void Stop(Transform trans)
    {
        // The record is found by trans.name, so it is dropped only when that name equals the key
        // it was recorded under.
        Pool.Despawn(trans);
        if (null != trans &&
            m_PlayList.ContainsKey(trans.name))
        {
            m_PlayList.Remove(trans.name);
        }
    }

    //-------------------------------------------------
    /// <summary>
    /// BGM の再生
    /// </summary>
    public AudioSource PlayBGM(AudioSource prefab)
    {
        // BGM spawns are neither recorded nor limited; with music off, the prefab is returned
        // unspawned.
        if (!RsGlobalLocalDBMgr.Get.GameOption.Sound_BGM_ON)
        {
            return prefab;
        }
        
        return Pool.Spawn(prefab);
    }

    //-------------------------------------------------
    /// <summary>
    /// All Stop
    /// </summary>
    public void StopFXSounds()
    {
        // Clearing the records after despawning lets every name play again without limit.
        Pool.DespawnAll();
        m_PlayList.Clear();
    }
}
