/*
 * Field speech balloon taken from a pool. Init binds a kind and key that every click and tween-end
 * callback passes back. SetTweenSelfAnimation plays a show or hide tween and records when it ends,
 * and Update fires the matching completion callback once that time passes. OnDespawned drops the
 * callbacks, so a reused balloon reports nothing until Init runs again.
 */
using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// 필드 말풍선 (RsUIPanelFieldBalloon 이 풀에서 꺼내 쓴다) - 종류/키, 아이콘, 켜기/끄기 연출, 클릭 전달.
/// 말풍선 내용은 데이터 컨텍스트로 묶는다 (SetContext)
/// </summary>
public class RsUIFieldBalloon : NguiDataContext, IPoolObject
{
	public delegate void _OnClick(Ref_BalloonIconType kind, long uniqueKey);
	public delegate void _OnTweenEnableComplete(Ref_BalloonIconType kind, long uniqueKey);
	public delegate void _OnTweenDisableComplete(Ref_BalloonIconType kind, long uniqueKey);

	public RsUITweenAnimPlayer TweenPlayer;
	public UISprite IconSprite;
	public UISprite FoodLockIconSprite;
	public GameObject FoodPasswordObject;
	public GameObject EffectObject;

	protected _OnClick mOnClick;
	protected _OnTweenEnableComplete mOnTweenEnabled;
	protected _OnTweenDisableComplete mOnTweenDisabled;

	/// <summary>
	/// -1 means no tween is pending; Update completes a tween only while this is zero or more.
	/// </summary>
	private float mTweenCompleteTime = -1f;
	private RsUITweenAnimPlayer.eTweenSelfState mTweenState = RsUITweenAnimPlayer.eTweenSelfState.None;
	private bool mShown;

	public Ref_BalloonIconType CurrentKind { get; protected set; }
	public long CurrentUniqueKey { get; protected set; }

	public void Init(Ref_BalloonIconType kind, long uniqueKey, _OnClick onClick, _OnTweenEnableComplete onTweenEnabled, _OnTweenDisableComplete onTweenDisabled, bool effectOn)
	{
		CurrentKind = kind;
		CurrentUniqueKey = uniqueKey;
		mOnClick = onClick;
		mOnTweenEnabled = onTweenEnabled;
		mOnTweenDisabled = onTweenDisabled;
		if (EffectObject != null)
			EffectObject.SetActive(effectOn);
	}

	public void SetIconImage(string spriteName)
	{
		if (IconSprite != null)
			IconSprite.spriteName = spriteName;
	}

	public void SetFoodLockIconImage(string spriteName)
	{
		if (FoodLockIconSprite != null)
			FoodLockIconSprite.spriteName = spriteName;
	}

	public void HaveFoodPassword(bool have)
	{
		// When a password object exists, only it is toggled; the lock icon is shown or hidden only
		// when there is no such object.
		if (FoodPasswordObject != null)
			FoodPasswordObject.SetActive(have);
		else if (FoodLockIconSprite != null)
			FoodLockIconSprite.gameObject.SetActive(have);
	}

	/// <summary>
	/// 켜기/끄기 연출 재생, 끝나면 연출 완료 함수를 부른다
	/// </summary>
	public void SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState state)
	{
		// Disable right after spawn shows the balloon without its action (AddBalloon, showAction false)
		bool shown = mShown;
		mShown = true;
		if (!shown && state == RsUITweenAnimPlayer.eTweenSelfState.Disable)
			return;
		float duration = 0f;
		if (TweenPlayer != null)
		{
			TweenPlayer.SetSelfTweenAnimation(state, true, true);
			duration = TweenPlayer.GetTweenSelfDuration(state);
		}
		mTweenState = state;
		mTweenCompleteTime = Time.time + duration;
		// With no TweenPlayer the duration stays 0, so the completion callback runs before this
		// method returns.
		if (duration <= 0f)
			CompleteTween();
	}

	/// <summary>
	/// 연출 없이 바로 끝 상태로
	/// </summary>
	public void SetTweenSelfAnimationInstant(RsUITweenAnimPlayer.eTweenSelfState state)
	{
		if (TweenPlayer != null)
			TweenPlayer.SetSelfTweenAnimation(state, false, true);
		mTweenState = state;
		CompleteTween();
	}

	private void CompleteTween()
	{
		// State and pending time are cleared before the callback runs, so a callback that starts
		// another tween keeps its new state and end time.
		mTweenCompleteTime = -1f;
		RsUITweenAnimPlayer.eTweenSelfState state = mTweenState;
		mTweenState = RsUITweenAnimPlayer.eTweenSelfState.None;
		if (state == RsUITweenAnimPlayer.eTweenSelfState.Enable && mOnTweenEnabled != null)
			mOnTweenEnabled(CurrentKind, CurrentUniqueKey);
		else if (state == RsUITweenAnimPlayer.eTweenSelfState.Disable && mOnTweenDisabled != null)
			mOnTweenDisabled(CurrentKind, CurrentUniqueKey);
	}

	protected virtual void Update()
	{
		if (mTweenCompleteTime >= 0f && Time.time >= mTweenCompleteTime)
			CompleteTween();
	}

	/// <summary>
	/// 같은 정렬 레이어 안에서 위젯 깊이를 차례로 매긴다 (depth 는 다음 말풍선이 쓸 값으로 늘어난다)
	/// </summary>
	public void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		int baseDepth = depth;
		int maxDepth = depth;
		for (int i = 0; i < widgets.Length; ++i)
		{
			// Every child widget, inactive ones included, gets the next depth. For example, depth
			// 10 with three widgets sets 10, 11 and 12 and returns 13; with no widgets, depth is
			// unchanged.
			int d = baseDepth + i;
			widgets[i].depth = d;
			maxDepth = Mathf.Max(maxDepth, d + 1);
		}
		depth = maxDepth;
	}

	/// <summary>
	/// z 위치 지정 (zPos 는 다음 말풍선이 쓸 값으로 조금 앞으로 당겨진다)
	/// </summary>
	public void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, p.y, zPos.z);
		// For example, zPos.z 0 puts this balloon at local z 0 and leaves -0.01 for the next one.
		zPos.z -= 0.01f;
	}

	public virtual void OnClick()
	{
		if (mOnClick != null)
			mOnClick(CurrentKind, CurrentUniqueKey);
	}

	public virtual void OnSpawned()
	{
		// Clearing mShown makes the first Disable after reuse skip its tween and callback again.
		mShown = false;
		mTweenCompleteTime = -1f;
		mTweenState = RsUITweenAnimPlayer.eTweenSelfState.None;
	}

	public virtual void OnDespawned()
	{
		// Clearing the end time keeps Update from completing a tween on a pooled balloon.
		mOnClick = null;
		mOnTweenEnabled = null;
		mOnTweenDisabled = null;
		mTweenCompleteTime = -1f;
	}
}
