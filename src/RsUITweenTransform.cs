using UnityEngine;

/// <summary>
/// RsUITweenTransformData 하나를 이 오브젝트에 재생한다
/// </summary>
public class RsUITweenTransform : MonoBehaviour
{
	public RsUITweenTransformData tweenData = new RsUITweenTransformData();

	/// <summary>
	/// 켜질 때 처음부터 재생
	/// </summary>
	public bool playOnEnable = true;

	private float mTime = 0f;
	private bool mPlaying = false;

	public bool IsPlaying { get { return mPlaying; } }

	/// <summary>
	/// go 에 data 트윈을 시작한다 (instant 면 바로 끝 값). playSound 면 데이터의 소리를 낸다.
	/// </summary>
	public static RsUITweenTransform Begin(GameObject go, RsUITweenTransformData data, bool instant, bool playSound = true)
	{
		if (go == null || data == null)
			return null;

		RsUITweenTransform tween = go.GetComponent<RsUITweenTransform>();
		if (tween == null)
		{
			tween = go.AddComponent<RsUITweenTransform>();
			tween.playOnEnable = false;
		}

		tween.tweenData = data;
		if (playSound)
		{
			RsUITweenAnimData animData = data as RsUITweenAnimData;
			if (animData != null)
				animData.PlaySound();
		}

		if (instant)
		{
			tween.Finish();
		}
		else
		{
			tween.Play();
		}
		return tween;
	}

	void OnEnable()
	{
		if (playOnEnable)
			Play();
	}

	/// <summary>
	/// 처음부터 재생
	/// </summary>
	public void Play()
	{
		ResetToBeginning();
		mPlaying = true;
		enabled = true;
	}

	/// <summary>
	/// 처음 값으로 되돌린다
	/// </summary>
	public void ResetToBeginning()
	{
		mTime = 0f;
		if (tweenData != null)
			tweenData.Apply(gameObject, 0f);
	}

	/// <summary>
	/// 끝 값으로
	/// </summary>
	public void Finish()
	{
		mPlaying = false;
		if (tweenData != null)
			tweenData.Apply(gameObject, 1f);
	}

	void Update()
	{
		if (!mPlaying || tweenData == null)
			return;

		mTime += Time.deltaTime;
		float t = mTime - tweenData.Delay;
		if (t < 0f)
			return;

		float factor = tweenData.Duration > 0f ? t / tweenData.Duration : 1f;
		if (factor >= 1f)
		{
			Finish();
			return;
		}
		tweenData.Apply(gameObject, factor);
	}
}
