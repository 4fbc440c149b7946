/*
 * Bundles the arrow type, direction, angle, offset and tween state used when spawning a UI
 * indicator, with defaults of a looping left tap arrow.
 */
using UnityEngine;

public class TIndicatorOption
{
	public float ArrowAngle = 0;
	public TArrowType ArrowType = TArrowType.TAP;
	public TArrowDirection Arrowdirection = TArrowDirection.LEFT;
	public Vector2 ArrowOffset = Vector2.zero;
	public RsUITweenAnimPlayer.eTweenSelfState AniState = RsUITweenAnimPlayer.eTweenSelfState.Loop;
}
