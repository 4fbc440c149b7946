/*
 * Serializable duration in seconds with an animation curve, defaulting to a linear zero-to-one
 * ramp.
 */
using UnityEngine;

/// <summary>
/// 外部からアクセスさせるカーブ設定用
/// </summary>
[System.Serializable]
public class RsCurveParam {
	public float Seconds = 0.0f;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public RsCurveParam(){}
	public RsCurveParam(float seconds) { this.Seconds = seconds; }
}
