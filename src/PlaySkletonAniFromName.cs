/*
 * Plays named animations on the SkeletonAnimation found on the same GameObject, and can chain a
 * second animation after the first. setSkeletonAnim plays one clip once and schedules a follow-up
 * through a coroutine. That coroutine calls setSkeletonAnim again with no follow-up, so the chain
 * ends on a looping clip. setSkeletonAnimReturnStand acts only while the stand clip is playing,
 * and ends back on looping stand. Start runs Init, which fills the name properties, before caching
 * the component; calls made before Start find no component and do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaySkletonAniFromName : MonoBehaviour
{
	void Init()
	{
		isLoopTrue = true;
		isLoopFalse = false;

		hoorayAnimName = "hooray";
		runningAnimName = "running";
		running2AnimName = "running2";
		smellingAnimName = "smelling";
		standAnimName = "stand01";
		totteringAnimName = "tottering";
		tottering2AnimName = "tottering2";
		walkingAnimName = "walk01";
	}

	void Start ()
	{
		Init();
		MyskeletonAni = GetComponent<SkeletonAnimation> ();
	}

	// Update is called once per frame
	void Update ()
	{		
	}

	public void setSkeletonAnim(string Animname, string NextAnimname)
	{
		if (MyskeletonAni != null)
		{
			if (!String.IsNullOrEmpty(NextAnimname))
			{
				MyskeletonAni.loop = false;
				// The follow-up starts 0.4 seconds before the first clip ends; for a 1.5 second
				// clip it starts after 1.1 seconds and then loops.
				StartCoroutine (playNextAnim (MyskeletonAni.skeleton.data.FindAnimation (Animname).duration - 0.4f, NextAnimname));
			}
			else
			{
				MyskeletonAni.loop = true;
			}
			MyskeletonAni.AnimationName = Animname;
		}
	}

	IEnumerator playNextAnim(float DelayTime, string Animname)
	{
		yield return new WaitForSeconds(DelayTime);

		setSkeletonAnim (Animname, null);
	}

	//스탠드로 자동 변경
	public void setSkeletonAnimReturnStand(string Animname, string NextAnimname)
	{
		if (MyskeletonAni != null) 
		{
			StartCoroutine (playNextAnimreturnStand (Animname, NextAnimname));
		}
	}

	//스탠드로 자동 변경
	IEnumerator playNextAnimreturnStand(string Animname, string NextAnimname)
	{
		// If the character is not on the stand clip, the coroutine ends at once and neither
		// animation plays.
		if (MyskeletonAni.AnimationName == standAnimName)
		{
			//Main Anim
			MyskeletonAni.loop = true;
			MyskeletonAni.AnimationName = Animname;
			yield return new WaitForSeconds(MyskeletonAni.skeleton.data.FindAnimation(Animname).duration);

			//Next Anim
			if (!String.IsNullOrEmpty(NextAnimname))
			{
				MyskeletonAni.loop = false;
				MyskeletonAni.AnimationName = NextAnimname;
				Debug.Log(MyskeletonAni.skeleton.data.FindAnimation(NextAnimname).duration);
				yield return new WaitForSeconds(MyskeletonAni.skeleton.data.FindAnimation(NextAnimname).duration);
			}


			MyskeletonAni.loop = true;
			MyskeletonAni.AnimationName = standAnimName;
		}
	}

	public bool isLoopTrue
	{
		get;
		set;
	}
	
	public bool isLoopFalse
	{
		get;
		set;
	}

	public string hoorayAnimName
	{
		get;
		set;
	}
	public string runningAnimName
	{
		get;
		set;
	}
	public string running2AnimName
	{
		get;
		set;
	}
	public string smellingAnimName
	{
		get;
		set;
	}
	public string standAnimName
	{
		get;
		set;
	}
	public string totteringAnimName
	{
		get;
		set;
	}
	public string tottering2AnimName
	{
		get;
		set;
	}
	public string walkingAnimName
	{
		get;
		set;
	}

	private SkeletonAnimation MyskeletonAni;
}
