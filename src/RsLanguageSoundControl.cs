/*
 * Picks the Korean or the English audio clip for the current language and assigns it to the
 * AudioSource on this object when it wakes. In play mode only, it then drops the reference to the
 * clip not chosen.
 */
using UnityEngine;
using ZenteDex.GameData;



[ExecuteInEditMode]
public class RsLanguageSoundControl : MonoBehaviour {
	public AudioClip	sound_Kor = null;
	public AudioClip	sound_Eng = null;

	private void Awake() {
		AudioSource source = this.gameObject.GetComponent<AudioSource>();
		if(source != null)
		{
			source.clip = GetAudioClip(RsLanguage.CurrentLanguage);
			RemoveUnUsedAudioClip(source.clip);
		}
	}

    public AudioClip GetAudioClip(RsLanguage.eDefine define)
    {
        switch (RsLanguage.CurrentLanguage)
        {
            case RsLanguage.eDefine.KOREA:
                return sound_Kor;
            default:
                return sound_Eng;
        }
    }

	private void RemoveUnUsedAudioClip(AudioClip selectedClip)
	{
		// Edit mode keeps both references, so inspector assignments survive.
		if (Application.isPlaying)
		{
			if (sound_Kor != selectedClip)
				sound_Kor = null;
			if (sound_Eng != selectedClip)
				sound_Eng = null;
		}
	}
}
