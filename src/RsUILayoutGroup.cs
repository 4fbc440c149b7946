/*
 * A layout rect that stacks its children in one direction and sizes itself from them.
 * CalculateRelativeRect first lets each child compute its own size. It then sums active children
 * along mDir, takes their maximum across it, and gives each active child a running offset. With
 * IsCalculateRect off, children are neither recalculated nor repositioned, but the group's size is
 * still summed from their current view sizes. SettingItemPos stretches the group's own draw item
 * widget over its real rect, inset by the spacing.
 */
using ZenteDex.GameData;
using System;
using UnityEngine;

public class RsUILayoutGroup : RsUILayoutItem
{
	public eRsLayoutDir mDir;

	public string mName = string.Empty;

	public float ItemSpacingLeft;

	public float ItemSpacingRight;

	public float ItemSpacingTop;

	public float ItemSpacingBottom;

	public bool IsCalculateRect = true;

	public RsUILayoutGroup(RsUILayout layout, eRsLayoutDir dir, string name, eRsLayoutAlign align, Type baseItemType = null, DrawData drawData = null)
		: base(layout, baseItemType, drawData, align)
	{
		mDir = dir;
		mName = name;
		IsCalculateRect = true;
	}

	public override string ToString()
	{
		return mName;
	}

	public void SetSpacing(float left, float right, float top, float bottom)
	{
		ItemSpacingLeft = left;
		ItemSpacingRight = right;
		ItemSpacingTop = top;
		ItemSpacingBottom = bottom;
	}

	/// <summary>
	/// For example, vertical active children of 100x40 and 120x60 give a 120x100 group, with y
	/// offsets 0 and 40.
	/// </summary>
	public override void CalculateRelativeRect()
	{
		// An inactive group keeps the size it had before.
		if (!Active)
		{
			return;
		}
		mViewRect.width = 0f;
		mViewRect.height = 0f;
		float offset = 0f;
		if (IsCalculateRect)
		{
			for (int i = 0; i < mChildRect.Count; i++)
			{
				RsUILayoutRect childRect = mChildRect[i];
				childRect.CalculateRelativeRect();
			}
		}
		switch (mDir)
		{
		case eRsLayoutDir.Vertical:
		{
			for (int j = 0; j < mChildRect.Count; j++)
			{
				RsUILayoutRect childRect = mChildRect[j];
				// Inactive children add no size and get no offset, though the later pass still
				// sets their width and height.
				if (childRect.Active)
				{
					mViewRect.width = Mathf.Max(mViewRect.width, childRect.mViewRect.width);
					mViewRect.height += childRect.mViewRect.height;
					if (IsCalculateRect)
					{
						childRect.mRelativeRect.x = 0f;
						childRect.mRelativeRect.y = offset;
					}
					offset += childRect.mViewRect.height;
				}
			}
			break;
		}
		case eRsLayoutDir.Horizontal:
		{
			for (int k = 0; k < mChildRect.Count; k++)
			{
				RsUILayoutRect childRect = mChildRect[k];
				if (childRect.Active)
				{
					mViewRect.width += childRect.mViewRect.width;
					mViewRect.height = Mathf.Max(mViewRect.height, childRect.mViewRect.height);
					if (IsCalculateRect)
					{
						childRect.mRelativeRect.x = offset;
						childRect.mRelativeRect.y = 0f;
					}
					offset += childRect.mViewRect.width;
				}
			}
			break;
		}
		}
		if (!IsCalculateRect)
		{
			return;
		}
		switch (mDir)
		{
		case eRsLayoutDir.Vertical:
			for (int l = 0; l < mChildRect.Count; l++)
			{
				RsUILayoutRect childRect = mChildRect[l];
				// Every child spans the full cross size, so vertical rows all take the widest
				// child's width.
				childRect.mRelativeRect.width = mViewRect.width;
				childRect.mRelativeRect.height = childRect.mViewRect.height;
			}
			break;
		case eRsLayoutDir.Horizontal:
			for (int m = 0; m < mChildRect.Count; m++)
			{
				RsUILayoutRect childRect = mChildRect[m];
				childRect.mRelativeRect.width = childRect.mViewRect.width;
				childRect.mRelativeRect.height = mViewRect.height;
			}
			break;
		}
	}

	public override void SettingItemPos()
	{
		RsUILayoutDrawItem drawItem = GetDrawItem();
		if (!(drawItem != null) || !(drawItem.mWidget != null))
		{
			return;
		}
		// For example, a real width of 200 with left and right spacing of 10 gives a widget width
		// of 180 after flooring.
		drawItem.mWidget.width = Mathf.FloorToInt(mRealRect.width - ItemSpacingLeft - ItemSpacingRight);
		drawItem.mWidget.height = Mathf.FloorToInt(mRealRect.height - ItemSpacingTop - ItemSpacingBottom);
		Vector2 pivotOffset = drawItem.mWidget.pivotOffset;
		// Moves from the widget's pivot to its edge, then by the spacing inset. For example, pivot
		// x 0.5, width 180 and left spacing 10 give offsetX -100, so the item sits at real x +
		// 100.
		float offsetX = (0f - pivotOffset.x) * drawItem.mWidget.width - ItemSpacingLeft;
		float offsetY = (0f - pivotOffset.y) * drawItem.mWidget.height - ItemSpacingTop;
		if (drawItem.transform == drawItem.mWidget.transform)
		{
			// The widget is on the draw item itself, so the item is positioned directly.
			drawItem.transform.localPosition = new Vector3(mRealRect.x - offsetX, mRealRect.y - offsetY, 0f);
			return;
		}
		// The widget is a child object, so its local offset is subtracted to land the widget, not
		// its parent, on the rect.
		float x = drawItem.mWidget.transform.localPosition.x;
		float y = drawItem.mWidget.transform.localPosition.y;
		drawItem.transform.localPosition = new Vector3(mRealRect.x - offsetX - x, mRealRect.y - offsetY - y, 0f);
	}
}
