/*
 * Plays background music on one AudioSource per component, picking a random clip from a configured
 * list and cross-fading between instances. Each instance joins a static list in Awake, and setting
 * CurrentStatus drives the fade: Playing fades up to the picked entry's volume, while Stopping and
 * Waiting fade down to zero. Update advances the fade with RealTime.deltaTime. When a fade ends,
 * it may hand playback to a Waiting instance, and a Stopping instance that handed over is
 * destroyed through Remove. A one-shot track parks any playing looping instance in Waiting, and
 * when the one-shot ends, that instance is played again.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;

public class RsBGMPlay : MonoBehaviour {

    /// <summary>
    /// Candidate entries. Play copies one entry's clip and volume onto currentSource and never
    /// plays the entry itself.
    /// </summary>
    public List<AudioSource> AudioSourceList = new List<AudioSource>();

    public bool IsPlayOnAwake = true;
    public bool IsDontDestroyOnLoad = true;
    public bool IsLoop = true;
    /// <summary>
    /// Fade-in target. Play sets it to the volume of the picked list entry.
    /// </summary>
    private float m_maxVolume = 1.0f;
    /// <summary>
    /// Fade target: m_maxVolume while Playing, 0 while Stopping or Waiting.
    /// </summary>
    private float m_endVolume = 1.0f;

    public float m_fadeInSeconds = 1.0f;
    public float m_fadeOutSeconds = 1.0f;

    /// <summary>
    /// Fade state. Update lerps from m_startVolume to m_endVolume as m_elapsedSeconds runs up to
    /// the fade length, and keeps the result in m_currentVolume.
    /// </summary>
    private float m_startVolume;
    private float m_currentVolume;
    private float m_elapsedSeconds;

    protected AudioSource currentSource;
    protected bool IsFadeMode;
    protected bool IsPauseMode;

    /// <summary>
    /// Every instance that ran Awake. Play and Update scan it to hand playback between instances,
    /// and Remove takes an instance out.
    /// </summary>
    private static List<RsBGMPlay> CurrentPlayList = new List<RsBGMPlay>();

    public enum eStatus
    {
        None,
        Playing,
        Waiting,
        Stopping,
        Remove
    }

    /// <summary>
    /// The instance that ran Awake last. Get returns it.
    /// </summary>
    private static RsBGMPlay instance;

    public static RsBGMPlay Get
    {
        get { return instance; }
    }

    private eStatus mCurrentStatus = eStatus.None;

    public eStatus CurrentStatus
    {
        get { return mCurrentStatus; }
        set 
        {
            // Only a real change has an effect, so assigning the same status again neither
            // restarts a fade nor calls Play.
            if (mCurrentStatus != value)
            {
                mCurrentStatus = value;
                switch (CurrentStatus)
                {
                    case eStatus.Playing:
                        // The fade-in starts from the present volume, so a fade-out cut short
                        // turns back up without a jump. For example, at 0.4 on the way down, the
                        // volume rises from 0.4 toward m_maxVolume.
                        m_startVolume = m_currentVolume;
                        m_endVolume = m_maxVolume;
                        m_elapsedSeconds = 0;
                        if (currentSource != null)
                        {
                            currentSource.volume = m_currentVolume;
                            currentSource.enabled = true;
                            currentSource.Play();
                        }
                        IsFadeMode = true;
                        break;

                    case eStatus.Stopping:
                        m_startVolume = m_currentVolume;
                        m_endVolume = 0;
                        m_elapsedSeconds = 0;
                        IsFadeMode = true;
                        break;

                    case eStatus.Waiting:
                        // Same fade-out as Stopping, but the instance is kept, so a later Play can
                        // bring it back.
                        m_startVolume = m_currentVolume;
                        m_endVolume = 0;
                        m_elapsedSeconds = 0;
                        IsFadeMode = true;
                        break;

                    case eStatus.Remove:
                        // Leaves the shared list before destruction so that no later scan reaches
                        // this instance.
                        if (CurrentPlayList.Contains(this))
                        {
                            CurrentPlayList.Remove(this);
                        }
                        DestroyObject(this.gameObject);
                        break;
                }
            }
        }
    }

    void OnDestory (){
		if (instance == this) {
			instance = null;
		}
    }

	//-------------------------------------------------
	/// <summary>
	/// OnApplicationQuit
	/// </summary>
	void OnApplicationQuit()
	{
		if (currentSource != null)
		{
			currentSource.Stop();
		}
		
		if (instance == this)
		{
			instance = null;
		}
	}

	//-------------------------------------------------
	/// <summary>
	/// OnApplicationPause
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (currentSource != null
			&& CurrentStatus != eStatus.Remove
			&& currentSource != null)
		{
			// IsPauseMode records that the pause was made here, so resuming only unpauses a source
			// this code paused, and Update freezes the fade in between.
			if (paused && currentSource.isPlaying)
			{
				IsPauseMode = true;
				currentSource.Pause();
			}
			else if (!paused && IsPauseMode)
			{
				IsPauseMode = false;
				currentSource.UnPause();
			}
		}
	}

    void Awake()
    {
        // The source starts with no clip, disabled and stopped; only Play gives it a clip.
        instance = this;
        currentSource = gameObject.GetComponent<AudioSource>();
        if (currentSource == null)
        {
            currentSource = gameObject.AddComponent<AudioSource>();
        }
        currentSource.clip = null;
        currentSource.enabled = false;
        currentSource.Stop();

        CurrentPlayList.Add(this);

        if (IsDontDestroyOnLoad)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void Play()
    {
        // With music off in the options, nothing changes, including the status of other instances.
        if (!RsGlobalLocalDBMgr.Get.GameOption.Sound_BGM_ON)
        {
            return;
        }

		if (currentSource == null) { return; }

        if (AudioSourceList.Count > 0)
        {
			int i = RsNetRandom.CreateRandomNumber(0, AudioSourceList.Count);

            AudioSource audioSource = AudioSourceList[i];

            if (audioSource != null)
            {
                m_maxVolume = audioSource.volume;
                currentSource.clip = audioSource.clip;
                currentSource.loop = IsLoop;
                // The setter ignores an unchanged status, so an instance already Playing must
                // start the new clip here; otherwise the setter starts it.
                if (CurrentStatus == eStatus.Playing)
                {
                    currentSource.enabled = true;
                    currentSource.Play();
                }
                CurrentStatus = eStatus.Playing;

                // Hand-over rule: a looping newcomer sends every other playing instance to
                // Stopping. A one-shot newcomer sends looping ones to Waiting and non-looping ones
                // to Stopping.
                for (int i2 = 0; i2 < CurrentPlayList.Count; i2++)
                {
                    RsBGMPlay communication = CurrentPlayList[i2];
                    if (communication != this &&
                        communication.CurrentStatus == eStatus.Playing)
                    {
                        if (IsLoop)
                        {
                            communication.CurrentStatus = eStatus.Stopping;
                        }
                        else
                        {
                            if (communication.IsLoop)
                            {
                                communication.CurrentStatus = eStatus.Waiting;
                            }
                            else
                            {
                                communication.CurrentStatus = eStatus.Stopping;
                            }
                        }
                    }
                }
            }
        }
    }
    
    void Start () {
        // With IsPlayOnAwake, playback begins in Start, after Awake has prepared currentSource.
        if (IsPlayOnAwake)
        {
            Play();
        }
    }

    void Update()
    {
        if (currentSource == null) { return; }

        // While paused by OnApplicationPause, the fade clock does not advance.
        if (IsPauseMode){ return; }

		float normalizedTimeValue = 0;

        // Fade length follows the status: fade-in seconds when Playing, fade-out seconds when
        // Waiting or Stopping, and 1 otherwise.
        float divideSec = 1;
        if (CurrentStatus == eStatus.Playing)
        {
            divideSec = m_fadeInSeconds;
        }
        else if (CurrentStatus == eStatus.Waiting ||
            CurrentStatus == eStatus.Stopping)
        {
            divideSec = m_fadeOutSeconds;
        }

        if (IsFadeMode)
        {
            m_elapsedSeconds += RealTime.deltaTime;
            if (divideSec > 0)
            {
                // For example, with a 2-second fade-in and 0.5 seconds elapsed, t = 0.25, so the
                // volume is a quarter of the way from m_startVolume to m_endVolume.
                normalizedTimeValue = m_elapsedSeconds / divideSec;
            }
            else
            {
                // A non-positive length uses the raw elapsed seconds; the completion check below
                // then ends the fade on its first frame.
                normalizedTimeValue = m_elapsedSeconds;
            }
            normalizedTimeValue = Mathf.Clamp01( normalizedTimeValue );
            m_currentVolume = Mathf.Lerp( m_startVolume, m_endVolume, normalizedTimeValue );
            currentSource.volume = m_currentVolume;
            // The fade is complete, so the code now decides whether another instance takes over.
            if (m_elapsedSeconds > divideSec)
            {
                IsFadeMode = false;
                bool isNextFade = false;

                bool hitFlg = false;
                // Another looping instance still Playing counts as a successor, so this source is
                // silenced.
                for (int i = 0; i < CurrentPlayList.Count; i++)
                {
                    RsBGMPlay communication = CurrentPlayList[i];
                    if (communication != this &&
                        communication.CurrentStatus == eStatus.Playing &&
                        communication.IsLoop)
                    {
                        hitFlg = true;
                        isNextFade = true;
                        break;
                    }
                }

                // Otherwise, an instance that faded out wakes the first Waiting instance and is
                // silenced.
                if (!hitFlg && CurrentStatus != eStatus.Playing)
                {
                    for (int i = 0; i < CurrentPlayList.Count; i++)
                    {
                        RsBGMPlay communication = CurrentPlayList[i];
                        if (communication != this &&
                            communication.CurrentStatus == eStatus.Waiting)
                        {
                            communication.Play();
                            isNextFade = true;
                            break;
                        }
                    }
                }

                // The source is only disabled when there is a successor. Without one, it keeps
                // running at its end volume. A Stopping instance is destroyed, and a Waiting one
                // is kept.
                if (isNextFade)
                {
                    currentSource.enabled = false;
                    currentSource.Stop();
                    if (CurrentStatus == eStatus.Stopping)
                    {
                        CurrentStatus = eStatus.Remove;
                    }
                }
            }
        }
        else if (CurrentStatus == eStatus.Playing)
        {
            // A one-shot that has finished wakes the first Waiting instance and then removes
            // itself.
            if (!IsLoop)
            {
                if (!currentSource.isPlaying)
                {
                    for (int i = 0; i < CurrentPlayList.Count; i++)
                    {
                        RsBGMPlay communication = CurrentPlayList[i];
                        if (communication != this &&
                            communication.CurrentStatus == eStatus.Waiting)
                        {
                            communication.Play();
                            break;
                        }
                    }
                    CurrentStatus = eStatus.Remove;
                }
            }
        }
    }

	public void StopBGM(){
		if (currentSource == null) { return; }
		
		// Silences at once; the Stopping fade then runs on a stopped source, and its completion
		// logic still applies.
		currentSource.Stop ();
		CurrentStatus = eStatus.Stopping;
	}
}
