/*
 * Watches an Animator every frame and turns state changes into messages. For each layer it
 * compares the current state's fullPathHash with the one seen last frame. On a change it sends
 * OnAnimationEnd for the old state and OnAnimationStart for the new one, but only for hashes added
 * through RegisterHash.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 애니메이션 상태 변경 정보
/// </summary>
public class RsAnimChangeInfo
{
	public int layerIndex;
	public int startHash;

	public RsAnimChangeInfo(int layer, int hash)
	{
		layerIndex = layer;
		startHash = hash;
	}
}

/// <summary>
/// Animator 상태 감시 - 등록된 상태(fullPathHash)로 들어가거나 나올 때
/// OnAnimationStart / OnAnimationEnd(RsAnimChangeInfo) 메시지를 보낸다
/// </summary>
public class RsAnimControl : MonoBehaviour
{
	public bool useLookWeight = true;

	private Animator mAnimator;
	private HashSet<int> mRegisteredHash = new HashSet<int>();
	private int[] mLastHash = new int[0];

	public void RegisterHash(int hash)
	{
		mRegisteredHash.Add(hash);
	}

	void Awake()
	{
		mAnimator = GetComponent<Animator>();
	}

	void Update()
	{
		if (mAnimator == null || !mAnimator.enabled)
			return;

		int layerCount = mAnimator.layerCount;
		// A change in layer count reallocates the history with zeros, so every layer's current
		// state counts as newly entered on that frame.
		if (mLastHash.Length != layerCount)
			mLastHash = new int[layerCount];

		for (int layer = 0; layer < layerCount; ++layer)
		{
			int hash = mAnimator.GetCurrentAnimatorStateInfo(layer).fullPathHash;
			int prev = mLastHash[layer];
			if (hash == prev)
				continue;

			mLastHash[layer] = hash;
			// A previous hash of 0 means no state has been seen yet, so the first frame sends only
			// a start.
			if (prev != 0 && mRegisteredHash.Contains(prev))
				SendMessage("OnAnimationEnd", new RsAnimChangeInfo(layer, prev), SendMessageOptions.DontRequireReceiver);
			if (mRegisteredHash.Contains(hash))
				SendMessage("OnAnimationStart", new RsAnimChangeInfo(layer, hash), SendMessageOptions.DontRequireReceiver);
		}
	}
}
