/*
 * Plays named tween presets from RsUITweenAnimManager on Target. Window tweens are
 * fire-and-forget: each Play_Window_* call hands one sub-preset to RsUITweenTransform.Begin. Self
 * tweens run on this component's own coroutines: SetActiveWithTween activates the object, plays
 * Enable through _PlaySelf and then Loop through _PlayLoop, or plays Disable and deactivates the
 * object when it ends. mSelfRoutine holds the running self coroutine, and SetActiveWithTween and
 * SetSelfTweenAnimation stop it before starting another, so one enable, disable or loop drives the
 * target at a time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// UI 트윈 재생기 - RsUITweenAnimManager 의 프리셋(창 연출: WidgetTweenName, 자기 연출: SelfTweenName)을 재생한다.
/// 창 연출은 창(RsUIWindow)이 executeOrder 순서대로 부르고, 자기 연출은 켜기/끄기(SetActiveWithTween)에 쓰인다.
/// </summary>
public class RsUITweenAnimPlayer : MonoBehaviour
{
	/// <summary>
	/// None and Max map to no preset in GetSelfTweenData, so their durations are 0 and they play
	/// nothing.
	/// </summary>
	public enum eTweenSelfState
	{
		None,
		Enable,
		Disable,
		Loop,
		Max,
	}

	/// <summary>
	/// 창 연출 프리셋 이름 (RsUITweenWidgetData)
	/// </summary>
	public string WidgetTweenName = string.Empty;

	/// <summary>
	/// 자기 연출 프리셋 이름 (RsUITweenSelfData)
	/// </summary>
	public string SelfTweenName = string.Empty;

	/// <summary>
	/// 창 연출 순서, 작은 것부터 (숨길 때는 큰 것부터)
	/// </summary>
	public int executeOrder = 0;

	/// <summary>
	/// 트윈 대상, 없으면 자기 자신
	/// </summary>
	public GameObject tweenTarget;

	private eTweenSelfState mSelfState = eTweenSelfState.None;
	/// <summary>
	/// -1 means no override; any value of 0 or more, including 0, replaces the Enable tween's
	/// Duration for this player only.
	/// </summary>
	private float mSelfEnableDurationOverride = -1f;
	private Coroutine mSelfRoutine;
	/// <summary>
	/// True only while _PlaySelf runs; the endless loop routine does not set it.
	/// </summary>
	private bool mSelfTweenPlaying = false;

	protected GameObject Target
	{
		get { return tweenTarget != null ? tweenTarget : gameObject; }
	}

	protected RsUITweenWidgetData WidgetData
	{
		get
		{
			// && binds tighter than ||, so this returns null when the name is empty, or when the
			// manager is not instanced outside play mode.
			if (string.IsNullOrEmpty(WidgetTweenName) || !RsUITweenAnimManager.IsInstancing && !Application.isPlaying)
				return null;
			return RsUITweenAnimManager.Get != null ? RsUITweenAnimManager.Get.GetWidgetData(WidgetTweenName) : null;
		}
	}

	protected RsUITweenSelfData SelfData
	{
		get
		{
			if (string.IsNullOrEmpty(SelfTweenName) || !RsUITweenAnimManager.IsInstancing && !Application.isPlaying)
				return null;
			return RsUITweenAnimManager.Get != null ? RsUITweenAnimManager.Get.GetSelfData(SelfTweenName) : null;
		}
	}

	private static bool IsUse(RsUITweenAnimData data)
	{
		// A preset counts only if it exists and has UseData set; every play and duration path goes
		// through this check.
		return data != null && data.UseData;
	}

	private static float DurationOf(RsUITweenAnimData data)
	{
		return IsUse(data) ? data.TotalDuration : 0f;
	}

	//--------------------------------------------------------------------------------------
	// 창 연출

	public bool IsHaveWidgetTween
	{
		get
		{
			RsUITweenWidgetData data = WidgetData;
			// True if any one of the four window sub-presets is in use.
			return data != null && (IsUse(data.showData) || IsUse(data.showActionData) || IsUse(data.hideData) || IsUse(data.hideActionData));
		}
	}

	public float WidgetShowActionTotalDuration
	{
		get
		{
			RsUITweenWidgetData data = WidgetData;
			// TotalDuration includes Delay, and a missing or unused preset gives 0, so callers can
			// always wait on this value.
			return data != null ? DurationOf(data.showActionData) : 0f;
		}
	}

	public float WidgetHideActionTotalDuration
	{
		get
		{
			RsUITweenWidgetData data = WidgetData;
			return data != null ? DurationOf(data.hideActionData) : 0f;
		}
	}

	private void PlayWidget(RsUITweenAnimData data, bool immediate)
	{
		if (IsUse(data))
			RsUITweenTransform.Begin(Target, data, immediate);
	}

	public void Play_Window_Show(bool immediate = false)
	{
		RsUITweenWidgetData data = WidgetData;
		if (data != null) PlayWidget(data.showData, immediate);
	}

	public void Play_Window_ShowAction(bool immediate = false)
	{
		RsUITweenWidgetData data = WidgetData;
		if (data != null) PlayWidget(data.showActionData, immediate);
	}

	public void Play_Window_Hide(bool immediate = false)
	{
		RsUITweenWidgetData data = WidgetData;
		if (data != null) PlayWidget(data.hideData, immediate);
	}

	public void Play_Window_HideAction(bool immediate = false)
	{
		RsUITweenWidgetData data = WidgetData;
		if (data != null) PlayWidget(data.hideActionData, immediate);
	}

	//--------------------------------------------------------------------------------------
	// 자기 연출

	protected RsUITweenAnimData GetSelfTweenData(eTweenSelfState state)
	{
		RsUITweenSelfData data = SelfData;
		if (data == null)
			return null;
		switch (state)
		{
			case eTweenSelfState.Enable: return data.enableData;
			case eTweenSelfState.Disable: return data.disableData;
			case eTweenSelfState.Loop: return data.loopData;
		}
		return null;
	}

	public float GetTweenSelfDuration(eTweenSelfState state)
	{
		RsUITweenAnimData data = GetSelfTweenData(state);
		if (!IsUse(data))
			return 0f;
		// With Delay 0.1 and an override of 0.5, the Enable duration is 0.6, whatever Duration the
		// shared preset holds.
		if (state == eTweenSelfState.Enable && mSelfEnableDurationOverride >= 0f)
			return data.Delay + mSelfEnableDurationOverride;
		return data.TotalDuration;
	}

	public float SelfEnableTotalDuration
	{
		get { return GetTweenSelfDuration(eTweenSelfState.Enable); }
	}

	/// <summary>
	/// 이 재생기에서만 켜기 연출의 길이를 바꾼다 (공유 프리셋은 그대로)
	/// </summary>
	public void SetSelfEnableDataDuration(float duration)
	{
		mSelfEnableDurationOverride = duration;
	}

	/// <summary>
	/// 자기 연출이 재생 중인지
	/// </summary>
	public bool IsSelfTweenEnabled()
	{
		return mSelfTweenPlaying;
	}

	/// <summary>
	/// state 연출의 시작 값을 바로 적용한다. 연출이 있으면 true
	/// </summary>
	public bool ApplyBeginValue(eTweenSelfState state)
	{
		RsUITweenAnimData data = GetSelfTweenData(state);
		if (!IsUse(data))
			return false;
		// Sets the starting pose only; no coroutine is started and no sound is played.
		data.Apply(Target, 0f);
		return true;
	}

	private RsUITweenAnimData MakePlayData(eTweenSelfState state, RsUITweenAnimData data)
	{
		// Uses a fresh copy so the override never changes the shared preset. CopyTo covers the
		// transform settings, so UseData and SoundTypeName are set here as well.
		if (state == eTweenSelfState.Enable && mSelfEnableDurationOverride >= 0f)
		{
			RsUITweenAnimData copy = new RsUITweenAnimData();
			data.CopyTo(copy);
			copy.UseData = data.UseData;
			copy.SoundTypeName = data.SoundTypeName;
			copy.Duration = mSelfEnableDurationOverride;
			return copy;
		}
		return data;
	}

	/// <summary>
	/// state 연출 재생 (켜고 끄기는 하지 않는다). restart 면 처음 값부터, resetOpposite 면 반대 연출을 처음 값으로 되돌려 둔다
	/// </summary>
	public void SetSelfTweenAnimation(eTweenSelfState state, bool restart = false, bool resetOpposite = false)
	{
		RsUITweenAnimData data = GetSelfTweenData(state);
		if (resetOpposite)
		{
			// Any state other than Enable, including Loop, takes Enable as its opposite.
			eTweenSelfState opposite = state == eTweenSelfState.Enable ? eTweenSelfState.Disable : eTweenSelfState.Enable;
			RsUITweenAnimData oppositeData = GetSelfTweenData(opposite);
			if (IsUse(oppositeData))
				oppositeData.Apply(Target, 0f);
		}
		if (!IsUse(data))
			return;
		// Without restart, the tween continues from whatever pose the target holds until
		// _PlaySelf's first Apply.
		if (restart)
			data.Apply(Target, 0f);

		mSelfState = state;
		StopSelfRoutine();
		// A coroutine cannot run on an object inactive in the hierarchy, so the end value is
		// applied at once instead.
		if (gameObject.activeInHierarchy)
			mSelfRoutine = StartCoroutine(_PlaySelf(state, data, false));
		else
			data.Apply(Target, 1f);
	}

	public void SelfEnable()
	{
		SetActiveWithTween(true, false, false);
	}

	public void SelfDisable()
	{
		SetActiveWithTween(false, false, false);
	}

	/// <summary>
	/// 켜기/끄기 연출과 함께 켜고 끈다. is_forward_enable 이면 연출을 바로 끝 값으로,
	/// is_ignore_disable_tween 이면 끄기 연출 없이 바로 끈다
	/// </summary>
	public void SetActiveWithTween(bool is_on, bool is_forward_enable, bool is_ignore_disable_tween = false)
	{
		// Stopping first keeps an earlier disable from deactivating the object after this call,
		// and an earlier enable from starting its loop.
		StopSelfRoutine();

		if (is_on)
		{
			mSelfState = eTweenSelfState.Enable;
			// Activation comes first because the coroutine below needs an active object.
			if (!gameObject.activeSelf)
				gameObject.SetActive(true);

			RsUITweenAnimData data = GetSelfTweenData(eTweenSelfState.Enable);
			if (IsUse(data))
			{
				data = MakePlayData(eTweenSelfState.Enable, data);
				// If a parent is still inactive, the routine cannot start, so the tween jumps to
				// its end; PlayLoop then skips the loop for the same reason.
				if (is_forward_enable || !gameObject.activeInHierarchy)
				{
					data.Apply(Target, 1f);
					PlayLoop();
				}
				else
				{
					mSelfRoutine = StartCoroutine(_PlaySelf(eTweenSelfState.Enable, data, false));
				}
			}
			else
			{
				PlayLoop();
			}
		}
		else
		{
			mSelfState = eTweenSelfState.Disable;
			RsUITweenAnimData data = GetSelfTweenData(eTweenSelfState.Disable);
			// With no usable Disable tween, an ignore request or an inactive hierarchy, the object
			// is switched off at once; the end pose is still applied unless the tween is ignored.
			if (is_ignore_disable_tween || !IsUse(data) || !gameObject.activeInHierarchy)
			{
				if (IsUse(data) && !is_ignore_disable_tween)
					data.Apply(Target, 1f);
				gameObject.SetActive(false);
			}
			else if (is_forward_enable)
			{
				// Here is_forward_enable skips the Disable tween by jumping to its end pose.
				data.Apply(Target, 1f);
				gameObject.SetActive(false);
			}
			else
			{
				// Passing true makes _PlaySelf deactivate the object once the tween ends.
				mSelfRoutine = StartCoroutine(_PlaySelf(eTweenSelfState.Disable, data, true));
			}
		}
	}

	private void PlayLoop()
	{
		RsUITweenAnimData loop = GetSelfTweenData(eTweenSelfState.Loop);
		// No loop is started without a usable Loop preset or while inactive, and mSelfState then
		// stays as it was.
		if (IsUse(loop) && gameObject.activeInHierarchy)
		{
			mSelfState = eTweenSelfState.Loop;
			mSelfRoutine = StartCoroutine(_PlayLoop(loop));
		}
	}

	private void StopSelfRoutine()
	{
		if (mSelfRoutine != null)
		{
			StopCoroutine(mSelfRoutine);
			mSelfRoutine = null;
		}
		mSelfTweenPlaying = false;
	}

	private IEnumerator _PlaySelf(eTweenSelfState state, RsUITweenAnimData data, bool deactivateAtEnd)
	{
		// The sound plays at the start, before the delay has passed.
		mSelfTweenPlaying = true;
		data.PlaySound();
		float time = 0f;
		while (true)
		{
			float t = time - data.Delay;
			if (t >= 0f)
			{
				// With Delay 0.2 and Duration 0.4, at time 0.4 t is 0.2 and factor 0.5; Duration 0
				// gives factor 1 as soon as the delay passes.
				float factor = data.Duration > 0f ? t / data.Duration : 1f;
				data.Apply(Target, Mathf.Min(1f, factor));
				if (factor >= 1f)
					break;
			}
			// The first Apply happens in the same frame as the start, before the first yield.
			yield return null;
			time += Time.deltaTime;
		}
		mSelfTweenPlaying = false;
		mSelfRoutine = null;

		// Only a finished Enable tween hands over to the loop; a Disable tween ends by
		// deactivating the object.
		if (deactivateAtEnd)
			gameObject.SetActive(false);
		else if (state == eTweenSelfState.Enable)
			PlayLoop();
	}

	private IEnumerator _PlayLoop(RsUITweenAnimData data)
	{
		// The 0.01 floor avoids dividing by zero. With Duration 0.5, at time 1.2 the factor is 0.2
		// / 0.5 = 0.4; Delay is not used, and the loop runs until it is stopped or the object is
		// deactivated.
		float length = Mathf.Max(0.01f, data.Duration);
		float time = 0f;
		while (true)
		{
			data.Apply(Target, (time % length) / length);
			yield return null;
			time += Time.deltaTime;
		}
	}

	void OnDisable()
	{
		// Unity stops a component's coroutines when its GameObject is deactivated, so the handle
		// and flag are cleared to match.
		mSelfRoutine = null;
		mSelfTweenPlaying = false;
	}
}
