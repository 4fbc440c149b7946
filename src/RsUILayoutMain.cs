/*
 * Root group of a layout, named LayoutMain and centred. Its relative rect equals its measured
 * size, and its view position is pinned to the origin before the base computes view positions.
 */
using UnityEngine;

public class RsUILayoutMain : RsUILayoutGroup
{
	public RsUILayoutMain(RsUILayout layout, eRsLayoutDir dir)
		: base(layout, dir, "LayoutMain", eRsLayoutAlign.Center)
	{
	}

	public override void CalculateRelativeRect()
	{
		base.CalculateRelativeRect();
		mRelativeRect.width = mViewRect.width;
		mRelativeRect.height = mViewRect.height;
	}

	public override void CalculateViewPos()
	{
		mViewRect.x = 0f;
		mViewRect.y = 0f;
		base.CalculateViewPos();
	}
}
