/*
 * Holds one serializable tween setting and turns a progress value into transform and widget
 * changes. Apply passes the factor through Evaluate (a curve or an easing method), then, for each
 * flag set in calculateType, blends mFrom toward mTo and writes the result to the target. CopyTo
 * clones a setting so one copy can change without touching the other.
 */
using System;
using UnityEngine;

/// <summary>
/// UI 트윈 한 개의 설정 - 무엇을(calculateType) 어디서(mFrom) 어디로(mTo) 얼마 동안(Duration) 바꿀지
/// </summary>
[Serializable]
public class RsUITweenTransformData
{
	/// <summary>
	/// Flags can be combined; Bezier is read only inside the Position branch, so it has no effect
	/// unless Position is set too.
	/// </summary>
	[Flags]
	public enum eCalculateType
	{
		None = 0,
		Position = 1 << 0,
		Rotation = 1 << 1,
		Scale = 1 << 2,
		Color = 1 << 3,
		Alpha = 1 << 4,
		/// <summary>
		/// Position 을 mBezierControl0/1 을 지나는 베지어 곡선으로
		/// </summary>
		Bezier = 1 << 5,
	}

	/// <summary>
	/// 트윈 값 하나 - Trans 가 있으면 그 트랜스폼의 값을, 없으면 적힌 값을 쓴다
	/// </summary>
	[Serializable]
	public class Unit
	{
		/// <summary>
		/// When set, Trans is read on every Apply, so the tween follows that transform as it moves.
		/// </summary>
		public Transform Trans;
		public Vector3 Pos = Vector3.zero;
		public Vector3 Rot = Vector3.zero;
		public Vector3 Scale = Vector3.one;
		public Color Color = Color.white;
		public float Alpha = 1f;

		public Vector3 GetPos(bool worldSpace)
		{
			if (Trans != null)
				return worldSpace ? Trans.position : Trans.localPosition;
			return Pos;
		}

		public Vector3 GetRot(bool worldSpace)
		{
			if (Trans != null)
				return worldSpace ? Trans.eulerAngles : Trans.localEulerAngles;
			return Rot;
		}

		/// <summary>
		/// Scale always uses localScale, whatever worldSpacePos says.
		/// </summary>
		public Vector3 GetScale()
		{
			return Trans != null ? Trans.localScale : Scale;
		}

		public void CopyTo(Unit target)
		{
			target.Trans = Trans;
			target.Pos = Pos;
			target.Rot = Rot;
			target.Scale = Scale;
			target.Color = Color;
			target.Alpha = Alpha;
		}
	}

	public eCalculateType calculateType = eCalculateType.Position;

	public Unit mFrom = new Unit();
	public Unit mTo = new Unit();
	public Unit mBezierControl0 = new Unit();
	public Unit mBezierControl1 = new Unit();

	/// <summary>
	/// 위치/회전을 월드 좌표로
	/// </summary>
	public bool worldSpacePos = false;

	public float Delay = 0f;
	public float Duration = 0.3f;

	public UITweener.Method method = UITweener.Method.Linear;
	public bool useCurve = false;
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

	/// <summary>
	/// Delay + Duration
	/// </summary>
	public float TotalDuration
	{
		get { return Delay + Duration; }
	}

	/// <summary>
	/// 설정을 target 에 복사한다. owner 가 주어지면 Trans 가 없는 값들은 owner 의 현재 값에서 시작한다.
	/// </summary>
	public void CopyTo(RsUITweenTransformData target, Transform owner = null)
	{
		if (target == null)
			return;

		target.calculateType = calculateType;
		mFrom.CopyTo(target.mFrom);
		mTo.CopyTo(target.mTo);
		mBezierControl0.CopyTo(target.mBezierControl0);
		mBezierControl1.CopyTo(target.mBezierControl1);
		target.worldSpacePos = worldSpacePos;
		target.Delay = Delay;
		target.Duration = Duration;
		target.method = method;
		target.useCurve = useCurve;
		target.curve = curve != null ? new AnimationCurve(curve.keys) : null;

		// A zero from position counts as unset: with Position on and no Trans, the copy starts
		// from the owner's current position.
		if (owner != null && target.mFrom.Trans == null && (calculateType & eCalculateType.Position) != 0 && mFrom.Pos == Vector3.zero)
		{
			target.mFrom.Pos = worldSpacePos ? owner.position : owner.localPosition;
		}
	}

	/// <summary>
	/// 진행도(0~1)에 method/curve 를 적용한 값
	/// </summary>
	public float Evaluate(float factor)
	{
		// Only the input is clamped; a custom curve can still return values outside 0 to 1.
		factor = Mathf.Clamp01(factor);
		if (useCurve && curve != null)
			return curve.Evaluate(factor);

		switch (method)
		{
			case UITweener.Method.EaseIn:
				// At 0.5, EaseIn gives 1 − sin(π/4) ≈ 0.293, EaseOut gives about 0.707, and
				// EaseInOut gives 0.5.
				return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
			case UITweener.Method.EaseOut:
				return Mathf.Sin(0.5f * Mathf.PI * factor);
			case UITweener.Method.EaseInOut:
				return factor - Mathf.Sin(factor * 2f * Mathf.PI) / (2f * Mathf.PI);
			case UITweener.Method.BounceIn:
				return 1f - Bounce(1f - factor);
			case UITweener.Method.BounceOut:
				return Bounce(factor);
		}
		return factor;
	}

	private static float Bounce(float t)
	{
		// Bounce(0) is 0, and Bounce(1) reaches the last branch with t ≈ 0.0455, giving 0.015625 +
		// 0.984375 = 1.
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	/// <summary>
	/// target 에 진행도 factor(0~1) 의 값을 적용한다
	/// </summary>
	public void Apply(GameObject target, float factor)
	{
		// None writes nothing, even to components that already exist.
		if (target == null || calculateType == eCalculateType.None)
			return;

		float v = Evaluate(factor);
		Transform t = target.transform;

		if ((calculateType & eCalculateType.Position) != 0)
		{
			Vector3 p0 = mFrom.GetPos(worldSpacePos);
			Vector3 p3 = mTo.GetPos(worldSpacePos);
			Vector3 pos;
			if ((calculateType & eCalculateType.Bezier) != 0)
			{
				Vector3 p1 = mBezierControl0.GetPos(worldSpacePos);
				Vector3 p2 = mBezierControl1.GetPos(worldSpacePos);
				float u = 1f - v;
				// This is the same curve as RsUITweenBezierMove.Evaluate.
				pos = u * u * u * p0 + 3f * u * u * v * p1 + 3f * u * v * v * p2 + v * v * v * p3;
			}
			else
			{
				// LerpUnclamped lets curve values past 0 to 1 overshoot the endpoints.
				pos = Vector3.LerpUnclamped(p0, p3, v);
			}
			if (worldSpacePos) t.position = pos; else t.localPosition = pos;
		}

		if ((calculateType & eCalculateType.Rotation) != 0)
		{
			// Euler angles are blended per axis, so going from 350 to 10 passes through 180 rather
			// than taking the short 20° turn.
			Quaternion rot = Quaternion.Euler(Vector3.LerpUnclamped(mFrom.GetRot(worldSpacePos), mTo.GetRot(worldSpacePos), v));
			if (worldSpacePos) t.rotation = rot; else t.localRotation = rot;
		}

		if ((calculateType & eCalculateType.Scale) != 0)
		{
			t.localScale = Vector3.LerpUnclamped(mFrom.GetScale(), mTo.GetScale(), v);
		}

		if ((calculateType & (eCalculateType.Color | eCalculateType.Alpha)) != 0)
		{
			// Color needs a UIWidget and Alpha a UIRect; each is skipped when its component is
			// absent.
			UIWidget widget = target.GetComponent<UIWidget>();
			if ((calculateType & eCalculateType.Color) != 0 && widget != null)
				widget.color = Color.LerpUnclamped(mFrom.Color, mTo.Color, v);
			if ((calculateType & eCalculateType.Alpha) != 0)
			{
				UIRect rect = target.GetComponent<UIRect>();
				if (rect != null)
					rect.alpha = Mathf.LerpUnclamped(mFrom.Alpha, mTo.Alpha, v);
			}
		}
	}
}
