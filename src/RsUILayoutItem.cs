/*
 * A leaf rect in the layout tree that stands for one data row. It holds a prefab type and
 * DrawData, measures itself from the prefab or its live draw item, and spawns or releases that
 * draw item as its visibility changes. The draw item is held only weakly, so GetDrawItem returns
 * null once the item is released or destroyed. On becoming visible it asks the layout for a draw
 * item, positions it, runs its update hooks and raises SpawnDrawItem. On becoming hidden it
 * returns the item only when the layout's despawn kind is ClippingOut.
 */
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUILayoutItem : RsUILayoutRect
{
	public class DrawData
	{
		public static Dictionary<long, WeakReference> MakeDic;

		public int wCount;

		public int hCount;

		public static int Debug_Count;

		/// <summary>
		/// The -1 defaults mean no key and no index. RealIndex is copied into the draw item on
		/// spawn.
		/// </summary>
		public virtual long UniqueKey => -1L;

		public virtual int RealIndex => -1;

		/// <summary>
		/// Each count is clamped to the range 1..max. For example, w=5 with wMax=3 gives 3, and w=0
		/// or a negative w gives 1.
		/// </summary>
		public void SetLengthCount(int w, int h, int wMax, int hMax)
		{
			wCount = 1;
			hCount = 1;
			if (w > 0)
			{
				wCount = ((w <= wMax) ? w : wMax);
			}
			if (h > 0)
			{
				hCount = ((h <= hMax) ? h : hMax);
			}
		}
	}

	protected System.Type mBasePrefabType;

	protected WeakReference mInstObject;

	protected DrawData m_DrawData;

	/// <summary>
	/// The view size is recomputed only while this is true, and CalculateRelativeRect clears it.
	/// </summary>
	protected bool mIsDirtyViewRect;

	public DrawData mDrawData => m_DrawData;

	public bool IsDirtyViewRect
	{
		get
		{
			return mIsDirtyViewRect;
		}
		set
		{
			mIsDirtyViewRect = value;
		}
	}

	public RsUILayoutItem(RsUILayout layout, System.Type baseItemType, DrawData drawData, eRsLayoutAlign align = eRsLayoutAlign.Center)
		: base(layout, align)
	{
		mBasePrefabType = baseItemType;
		m_DrawData = drawData;
	}

	public System.Type GetBasePrefabType()
	{
		return mBasePrefabType;
	}

	public T GetDrawItem<T>() where T : RsUILayoutDrawItem
	{
		if (mInstObject != null && mInstObject.Target != null)
		{
			return mInstObject.Target as T;
		}
		return null;
	}

	public RsUILayoutDrawItem GetDrawItem()
	{
		return GetDrawItem<RsUILayoutDrawItem>();
	}

	public T GetDrawData<T>() where T : DrawData
	{
		return m_DrawData as T;
	}

	public override string ToString()
	{
		return mBasePrefabType.ToString();
	}

	protected void SetDrawData(DrawData drawData)
	{
		m_DrawData = drawData;
	}

	public override void CalculateRelativeRect()
	{
		if (!mIsDirtyViewRect)
		{
			return;
		}
		// A live draw item's size takes precedence over the prefab's stored size, and the
		// adjustment is added either way. For example, a widget width of 100 plus AdjustWidth 4
		// gives 104. If no prefab is found, the size is left unchanged but the flag is still
		// cleared.
		RsUILayoutBasePrefab basePrefab = mLayout.GetBasePrefab(mBasePrefabType, true);
		if (basePrefab != null)
		{
			RsUILayoutDrawItem drawItem = GetDrawItem();
			if (drawItem != null)
			{
				mViewRect.width = drawItem.drawWidth + basePrefab.AdjustWidth;
				mViewRect.height = drawItem.drawHeight + basePrefab.AdjustHeight;
			}
			else
			{
				mViewRect.width = basePrefab.Width + basePrefab.AdjustWidth;
				mViewRect.height = basePrefab.Height + basePrefab.AdjustHeight;
			}
		}
		mIsDirtyViewRect = false;
	}

	public override void CalculateRealRect(Vector2 offset)
	{
		base.CalculateRealRect(offset);
	}

	public override void CalculateItemPos()
	{
		SettingItemPos();
	}

	public virtual void SettingItemPos()
	{
		RsUILayoutDrawItem drawItem = GetDrawItem();
		if (!(drawItem != null) || !(drawItem.mWidget != null))
		{
			return;
		}
		Vector3[] localCorners = drawItem.mWidget.localCorners;
		// Corners 0 and 2 are opposite corners, so their midpoint is the widget's centre in local
		// space. Subtracting it centres the widget on the real rect whatever its pivot.
		Vector2 cornerCenter = (localCorners[2] + localCorners[0]) / 2f;
		drawItem.transform.localPosition = new Vector3(mRealRect.center.x - cornerCenter.x, mRealRect.center.y - cornerCenter.y, 0f);
	}

	public override void OnChangedClippingRectIn(bool rectIn)
	{
		RsUILayoutDrawItem drawItem = GetDrawItem();
		if (drawItem != null)
		{
			drawItem.OnClippingRectInDrawItem(this, rectIn);
		}
	}

	public override void OnChangedVisible(bool visible)
	{
		// An item without a prefab type never spawns a draw item.
		if (mBasePrefabType == null)
		{
			return;
		}
		RsUILayoutDrawItem drawItem = GetDrawItem();
		if (visible && drawItem == null)
		{
			// The position passed here is only a starting point; SettingItemPos then places the
			// item from the real rect.
			drawItem = mLayout.UseItem(mBasePrefabType, new Vector3(mViewRect.x, mViewRect.y, 0f), this);
			if (drawItem != null)
			{
				mInstObject = new WeakReference(drawItem);
			}
			SettingItemPos();
			if (drawItem != null)
			{
				drawItem.EventExecuteUpdateInfo();
				drawItem.OnUpdateDrawItem(this);
			}
			mLayout.OnLayoutEvent(eRsLayoutEvent.SpawnDrawItem, this, drawItem);
		}
		else if (!visible && drawItem != null && mLayout.LayoutDespawnKind == eRsLayoutDespawnKind.ClippingOut)
		{
			// With any other despawn kind, hidden items keep their draw item.
			mLayout.UnUseItem(mBasePrefabType, drawItem);
			mInstObject = null;
			mLayout.OnLayoutEvent(eRsLayoutEvent.DespawnDrawItem, this, null);
		}
	}
}
