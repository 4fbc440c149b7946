/*
 * Pressing and dragging moves this object, or a clone of it when cloneOnDrag is set, and reports
 * start, move, release and end to the RsUILayoutDrawItem on the moving object. While a clone
 * exists, the original keeps it in mCloneItem and passes each drag move and the drag end to it.
 * The clone ends the drag on the hovered object and then destroys itself. StopDragging ends a drag
 * from outside the drag messages.
 */
using UnityEngine;

/// <summary>
/// 끌어다 놓기 - 누른 채 끌면 이 오브젝트(또는 cloneOnDrag 이면 복제본)가 손가락을 따라가고,
/// 시작/이동/놓기/끝을 RsUILayoutDrawItem 에 알린다
/// </summary>
public class RsUIDragDropItem : MonoBehaviour
{
	/// <summary>
	/// 끌 때 복제본을 만들어 끈다 (원본은 제자리)
	/// </summary>
	public bool cloneOnDrag = false;

	protected bool mDragging = false;
	protected bool mIsClone = false;
	protected RsUIDragDropItem mCloneItem;
	private RsUILayoutDrawItem mDrawItem;

	public RsUILayoutDrawItem LayoutDrawItem
	{
		get
		{
			if (mDrawItem == null)
				mDrawItem = GetComponent<RsUILayoutDrawItem>();
			return mDrawItem;
		}
	}

	public bool IsDragging
	{
		// Stays true while a clone is being dragged, even though the original itself is not
		// moving.
		get { return mDragging || (mCloneItem != null && mCloneItem.mDragging); }
	}

	void OnDragStart()
	{
		if (!enabled || mDragging)
			return;

		RsUILayoutDrawItem drawItem = LayoutDrawItem;
		if (drawItem != null && !drawItem.IsCanDragDrop())
			return;

		if (cloneOnDrag)
		{
			GameObject clone = null;
			if (drawItem != null)
				clone = drawItem.MakeDraggingCloneObject(transform.parent != null ? transform.parent.gameObject : gameObject, gameObject);
			// When the draw item makes no clone, a plain copy is placed under the same parent with
			// the same local position, rotation and scale.
			if (clone == null)
			{
				clone = Instantiate(gameObject);
				clone.transform.parent = transform.parent;
				clone.transform.localPosition = transform.localPosition;
				clone.transform.localRotation = transform.localRotation;
				clone.transform.localScale = transform.localScale;
			}

			RsUIDragDropItem cloneItem = clone.GetComponent<RsUIDragDropItem>();
			if (cloneItem == null)
				cloneItem = clone.AddComponent<RsUIDragDropItem>();
			// The clone is marked so that it never clones again and destroys itself at drag end.
			cloneItem.cloneOnDrag = false;
			cloneItem.mIsClone = true;
			mCloneItem = cloneItem;

			RsUILayoutDrawItem cloneDraw = cloneItem.LayoutDrawItem;
			if (cloneDraw != null)
				cloneDraw.OnDragDropClone(gameObject);
			cloneItem.StartDragging();
		}
		else
		{
			StartDragging();
		}
	}

	protected virtual void StartDragging()
	{
		mDragging = true;
		RsUILayoutDrawItem drawItem = LayoutDrawItem;
		if (drawItem != null)
			drawItem.OnDragDropStart();
	}

	void OnDrag(Vector2 delta)
	{
		// The original stays in place; only the clone follows the drag.
		if (mCloneItem != null)
		{
			mCloneItem.OnDragMove(delta);
			return;
		}
		if (mDragging)
			OnDragMove(delta);
	}

	protected virtual void OnDragMove(Vector2 delta)
	{
		Vector3 local = transform.localPosition;
		Vector3 parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		// The delta is divided by the parent's scale and multiplied by the UIRoot's x scale; for
		// example, a parent scale of 0.5, a root scale of 1 and a delta of 10 give a local move of
		// 20. An axis with zero scale uses 1.
		float sx = parentScale.x != 0f ? 1f / parentScale.x : 1f;
		float sy = parentScale.y != 0f ? 1f / parentScale.y : 1f;
		transform.localPosition = new Vector3(local.x + delta.x * sx * GetPixelSize(), local.y + delta.y * sy * GetPixelSize(), local.z);

		RsUILayoutDrawItem drawItem = LayoutDrawItem;
		if (drawItem != null)
			drawItem.OnDragDropMove(delta);
	}

	private float GetPixelSize()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		return root != null ? root.transform.lossyScale.x : 1f;
	}

	void OnDragEnd()
	{
		if (mCloneItem != null)
		{
			RsUIDragDropItem clone = mCloneItem;
			// mCloneItem is cleared before the end is passed on, so later drag messages no longer
			// reach the destroyed clone.
			mCloneItem = null;
			clone.EndDragging(UICamera.hoveredObject);
			return;
		}
		if (mDragging)
			EndDragging(UICamera.hoveredObject);
	}

	protected virtual void EndDragging(GameObject surface)
	{
		mDragging = false;
		RsUILayoutDrawItem drawItem = LayoutDrawItem;
		if (drawItem != null)
		{
			// The release is reported before the end, with a flag telling whether this object is a
			// clone.
			drawItem.OnDragDropRelease(surface, mIsClone);
			drawItem.OnDragDropEnd();
		}
		if (mIsClone)
			Destroy(gameObject);
	}

	/// <summary>
	/// 끌고 있던 것을 그 자리에서 끝낸다
	/// </summary>
	public void StopDragging(GameObject surface = null)
	{
		if (mCloneItem != null)
		{
			RsUIDragDropItem clone = mCloneItem;
			mCloneItem = null;
			clone.EndDragging(surface);
		}
		else if (mDragging)
		{
			EndDragging(surface);
		}
	}
}
