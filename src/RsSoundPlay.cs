/*
 * Plays the prefab sound through RsSoundMgr each time the component is enabled and remembers the
 * returned instance only when it loops, so OnDisable can stop it by its transform and forget it.
 * The instance is held through a WeakReference, so once its target is collected the getter reports
 * null and Play may start a new sound.
 */
using System;
using UnityEngine;

// 音效播放类：MonoBehaviour 附件，控制播放、绑定对象生命周期
public class RsSoundPlay : MonoBehaviour
{
	/// <summary>
	/// 音效预制体（原型），AudioSource声源存放点
	/// </summary>
	public AudioSource soundPrefab;

	// 音效实例的若引用（避免强引用导致泄漏）
	protected WeakReference mWeaksoundInst;

	/// <summary>
	/// 音效实例（读写均通过弱引用，避免强引用）
	/// </summary>
	public AudioSource soundInst
	{
		get
		{
			bool isDangling = (mWeaksoundInst != null && mWeaksoundInst.Target != null);
			// Returns null both when nothing was stored and when the referenced object no longer
			// exists.
			return isDangling ? mWeaksoundInst.Target as AudioSource : null;
		}
		set
		{
            if (value != null)
            {
                bool isDangling = (mWeaksoundInst == null || soundInst != value);
                if (isDangling)
                    mWeaksoundInst = new WeakReference(value);
                else            // 走到这里说明 mWeaksoundInst != null && mWeaksoundInst.Target != null
                {
                    AudioSource old = mWeaksoundInst.Target as AudioSource;
                    if (old != value)
                    {
                        mWeaksoundInst = new WeakReference(value);
                    }
                }
            }           
            else
            {
                mWeaksoundInst = null;
            }
        }
	}

	void Start()
	{}

    void OnEnable()
    {   
        Play();
    }

    void OnDisable()
    {   
        if (null != soundInst)
        {
            if ( RsSoundMgr.Get != null)
                RsSoundMgr.Get.Stop(soundInst.transform);
            // Clearing the instance lets the next OnEnable start the sound again, since Play skips
            // while an instance is remembered.
            soundInst = null;
        }
    }

    private void Play()
    {
        if (null != soundPrefab && soundInst == null && RsSoundMgr.Get != null)
        {
            AudioSource soundInstTemp = RsSoundMgr.Get.Play(soundPrefab, transform.position, transform.rotation);
            // One-shot sounds are not kept, so OnDisable has nothing to stop for them.
            if (soundInstTemp.loop)        // 只记录循环音效的实例
            {
                soundInst = soundInstTemp;               
            }            
        }
    }
}
