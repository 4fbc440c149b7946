/*
 * Moves the object along a cubic Bézier curve from startPos through two control points to endPos,
 * driven by NGUI's UITweener, and writes the result as world, local or field-to-UI position.
 */
using UnityEngine;

/// <summary>
/// 베지어 곡선 이동 트윈 (시작, 조절점 둘, 끝)
/// </summary>
public class RsUITweenBezierMove : UITweener
{
	public enum ePosType
	{
		/// <summary>
		/// 월드 좌표 그대로
		/// </summary>
		World,
		/// <summary>
		/// 로컬 좌표
		/// </summary>
		Local,
		/// <summary>
		/// 필드 월드 좌표를 UI 좌표로 바꿔서
		/// </summary>
		ToUI,
	}

	public Vector3 startPos;
	public Vector3 middlePos0;
	public Vector3 middlePos1;
	public Vector3 endPos;
	public ePosType posType = ePosType.World;

	/// <summary>
	/// Cubic Bernstein form: at t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
	/// </summary>
	public static Vector3 Evaluate(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 pos = Evaluate(startPos, middlePos0, middlePos1, endPos, factor);
		switch (posType)
		{
			case ePosType.Local:
				transform.localPosition = pos;
				break;
			case ePosType.ToUI:
				// Only x and y come from the converted point; the object keeps its current z.
				Vector3 ui = RsCamera.FieldPos_To_UIPos(pos);
				transform.position = new Vector3(ui.x, ui.y, transform.position.z);
				break;
			default:
				transform.position = pos;
				break;
		}
	}

	public static RsUITweenBezierMove Begin(GameObject go, float duration, Vector3 start, Vector3 middle0, Vector3 middle1, Vector3 end, ePosType posType)
	{
		RsUITweenBezierMove comp = UITweener.Begin<RsUITweenBezierMove>(go, duration);
		comp.startPos = start;
		comp.middlePos0 = middle0;
		comp.middlePos1 = middle1;
		comp.endPos = end;
		comp.posType = posType;

		// A zero or negative duration samples the end point at once and disables the tweener, so
		// no update runs.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
