using UnityEngine;

/// <summary>
/// 위젯을 가리키는 표시(화살표) - 대상 위젯 위치를 따라가고, 자기 연출(RsUITweenAnimPlayer)을 재생한다
/// </summary>
public class RsUIIndicator : MonoBehaviour, IPoolObject
{
	/// <summary>
	/// 풀 구분 (튜토리얼 화살표 종류)
	/// </summary>
	[System.NonSerialized]
	public int indicatorKind = 0;

	public RsUITweenAnimPlayer TweenPlayer;

	/// <summary>
	/// 회전시킬 대상, 없으면 자기 자신
	/// </summary>
	public Transform RotationTarget;

	protected UIWidget mTarget;

	public UIWidget Target { get { return mTarget; } }

	/// <summary>
	/// 대상 위젯이 사라졌는지 (파괴되었거나 지정되지 않음)
	/// </summary>
	public bool IsTargetNull { get { return mTarget == null; } }

	/// <summary>
	/// 대상 위젯이 화면에 켜져 있는지
	/// </summary>
	public bool IsTargetActive { get { return mTarget != null && mTarget.gameObject.activeInHierarchy && mTarget.enabled; } }

	/// <summary>
	/// 대상을 놓고 연출을 멈춘다 (풀로 돌아가기 전에)
	/// </summary>
	public void Clear()
	{
		mTarget = null;
		if (TweenPlayer != null)
			TweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.None);
	}

	public virtual void Init(UIWidget target)
	{
		mTarget = target;
		FollowTarget();
	}

	public void SetRotation(Quaternion rot)
	{
		Transform t = RotationTarget != null ? RotationTarget : transform;
		t.localRotation = rot;
	}

	public void SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState state)
	{
		if (TweenPlayer == null)
			TweenPlayer = GetComponentInChildren<RsUITweenAnimPlayer>();
		if (TweenPlayer != null)
			TweenPlayer.SetSelfTweenAnimation(state, true, false);
	}

	protected void FollowTarget()
	{
		if (mTarget == null)
			return;
		Vector3 targetPos = mTarget.transform.position;
		transform.position = new Vector3(targetPos.x, targetPos.y, transform.position.z);
	}

	protected virtual void LateUpdate()
	{
		FollowTarget();
	}

	public virtual void OnSpawned()
	{
	}

	public virtual void OnDespawned()
	{
		mTarget = null;
	}
}
