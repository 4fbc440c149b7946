/*
 * Abstract node of a layout tree. Each rect keeps its children, a weak parent link, a depth, an
 * alignment and three rects: relative position, on-screen view position and the real rect in
 * engine space. Layout runs in order: subclasses fill mRelativeRect in CalculateRelativeRect,
 * CalculateViewPos pushes view positions from each parent down to its children, and
 * CalculateClipping turns them into real rects, tests them against a clip rect and sets the
 * clipped and visible flags down the tree. Visibility combines the rect's own active flag, the
 * flag inherited from its ancestors and clipping, and every change marks the layout dirty.
 * Attaching and detaching keep the layout's item registry in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class RsUILayoutRect
{
    public static Dictionary<long, WeakReference> MakeDic = null;
    public static int Debug_Count = 0;

    public RsUILayout mLayout;
    public List<RsUILayoutRect> mChildRect = new List<RsUILayoutRect>();

    public eRsLayoutAlign mAlign = eRsLayoutAlign.Center;

    /// <summary>
    /// Filled by CalculateRealRect from mViewRect and an offset, with the y axis flipped.
    /// </summary>
    public Rect mRealRect;

    // 자신의 화면상 위치
    public Rect mViewRect;
    // 자신의 상대적 위치 (자신의 부모와 관계하여)
    public Rect mRelativeRect;

    /// <summary>
    /// A child does not keep its parent alive through this link; mParent returns null once the
    /// parent has been collected.
    /// </summary>
    private WeakReference mWeakParent;
    public int mDepth;

    private bool m_ActiveByParent = true;
    private bool m_ActiveSelf = true;

    /// <summary>
    /// Set true when the last clipping pass found this rect overlapping the clip rect.
    /// </summary>
    private bool m_bClippingRectIn = false;
    // 클리핑 레이어에 벗어난 경우
    private bool m_bClipped = false;
    // 실제 엔진상 보임/숨김 여부 (결국 이게 레이아웃 상에서도 최종적으로 보여질 지 여부)
    private bool m_bVisible = false;

    // 마지막 계산에 사용된 offset
    private Vector2 LastOffset = new Vector2();

    public RsUILayoutRect(RsUILayout layout, eRsLayoutAlign align)
    {
        mLayout = layout;
        mAlign = align;
    }

    public RsUILayoutRect mParent
    {
        get
        {
            if (mWeakParent != null)
            {
                return mWeakParent.Target as RsUILayoutRect;
            }
            return null;
        }
        set
        {
            if (value == null)
            {
                mWeakParent = null;
            }
            else
            {
                mWeakParent = new WeakReference(value);
            }
        }
    }

    /// <summary>
    /// Pushes the change down: each child becomes active-by-parent only if this value and this
    /// rect's own active flag are both true. The recursion stops at any child whose flag does not
    /// change.
    /// </summary>
    private bool mActiveByParent
    {
        get { return m_ActiveByParent; }
        set
        {
            if (m_ActiveByParent != value)
            {
                m_ActiveByParent = value;

                for (int i = 0; i < mChildRect.Count; ++i)
                {
                    RsUILayoutRect childRect = mChildRect[i];
                    childRect.mActiveByParent = value && m_ActiveSelf;
                }
            }
        }
    }

    /// <summary>
    /// Children receive this rect's inherited flag combined with its new own flag.
    /// </summary>
    private bool mActiveSelf
    {
        get { return m_ActiveSelf; }
        set
        {
            if (m_ActiveSelf != value)
            {
                m_ActiveSelf = value;

                for (int i = 0; i < mChildRect.Count; ++i)
                {
                    RsUILayoutRect childRect = mChildRect[i];
                    childRect.mActiveByParent = m_ActiveByParent && value;
                }
            }
        }
    }

    public bool Active
    {
        get
        {
            return m_ActiveSelf && m_ActiveByParent;
        }
        // Visibility is recomputed here only for this rect; descendants get a new inherited flag,
        // but their mVisible changes only when their mClipped is next assigned, as
        // CalculateClipping does for the whole subtree.
        set
        {
            mActiveSelf = value;
            mVisible = m_ActiveSelf && m_ActiveByParent && !m_bClipped;
        }
    }

    public bool mClippingRectIn
    {
        get
        {
            return m_bClippingRectIn;
        }
        set
        {
            if (m_bClippingRectIn != value)
            {
                m_bClippingRectIn = value;
                OnChangedClippingRectIn(value);
            }
        }
    }

    public bool mClipped
    {
        get
        {
            return m_bClipped;
        }
        set
        {
            if (m_bClipped != value)
            {
                m_bClipped = value;
            }

            // Runs even when the clipped value is unchanged, so active-flag changes made since the
            // last pass reach mVisible.
            mVisible = m_ActiveSelf && m_ActiveByParent && !m_bClipped;
        }
    }

    public bool mVisible
    {
        get
        {
            return m_bVisible;
        }
        set
        {
            if (m_bVisible != value)
            {
                // The layout is marked dirty before OnChangedVisible runs, and only when
                // visibility actually changes.
                if (mLayout != null)
                {
                    mLayout.IsRelativeDirty = true;
                }

                m_bVisible = value;
                OnChangedVisible(value);
            }
        }
    }

    /// <summary>
    /// Searches depth-first through the whole subtree, checking direct children before descending;
    /// this rect itself does not count.
    /// </summary>
    public bool IsInChildren(RsUILayoutRect findObj)
    {
        if (mChildRect.Contains(findObj))
            return true;

        for (int i = 0; i < mChildRect.Count; i++)
        {
            RsUILayoutRect childRect = mChildRect[i];
            if (childRect.IsInChildren(findObj))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A rect with a parent is first removed from it. A negative insertPosition appends; any other
    /// value goes to List.Insert, which throws for a position larger than the child count.
    /// </summary>
    public virtual void AttachChild(RsUILayoutRect rect, int insertPosition)
    {
        if (rect == null)
            return;

        if (rect.mParent != null)
        {
            rect.mParent.DetachChild(rect);
        }

        // Registered after the old parent's detach unregistered it, before reparenting, with this
        // rect's layout; a null mLayout throws here.
        if (rect is RsUILayoutItem)
        {
            mLayout.RegisterLayoutItem(rect as RsUILayoutItem);
        }

        rect.mLayout = mLayout;
        if (mLayout != null)
        {
            mLayout.IsRelativeDirty = true;
        }
        rect.mParent = this;
        // Only the attached rect's depth is set; its own descendants keep the depths they had.
        rect.mDepth = mDepth + 1;

        if (insertPosition < 0)
        {
            mChildRect.Add(rect);
        }
        else
        {
            mChildRect.Insert(insertPosition, rect);
        }
    }

    public virtual void DetachChild(RsUILayoutRect rect)
    {
        if (rect == null)
            return;

        // A rect that is not a direct child is ignored, so the layout is neither marked dirty nor
        // changed in its registry.
        if (mChildRect.Contains(rect))
        {
            mChildRect.Remove(rect);
            rect.mParent = null;

            if (mLayout != null)
            {
                mLayout.IsRelativeDirty = true;
            }

            if (rect is RsUILayoutItem)
            {
                mLayout.UnRegisterLayoutItem(rect as RsUILayoutItem);
            }
        }

        return;
    }

    /// <summary>
    /// After removal the whole detached subtree is made invisible; a rect with no parent is left as
    /// it is.
    /// </summary>
    public virtual void Detach()
    {
        if (mParent != null)
        {
            mParent.DetachChild(this);
            SetVisibleRecursively(false);
        }
    }

    public virtual void DetachChildAll()
    {
        // Iterates a copy because Detach removes each child from mChildRect during the loop.
        List<RsUILayoutRect> childList = new List<RsUILayoutRect>(mChildRect);

        for (int i = 0; i < childList.Count; ++i)
        {
            RsUILayoutRect childRect = childList[i];

            // Grandchildren are detached before their parent, so the tree is taken apart from the
            // bottom up.
            childRect.DetachChildAll();
            childRect.Detach();
        }
    }

    protected void SetVisibleRecursively(bool visible)
    {
        mVisible = visible;

        for (int i = 0; i < mChildRect.Count; ++i)
        {
            RsUILayoutRect childRect = mChildRect[i];
            childRect.SetVisibleRecursively(visible);
        }
    }

    public virtual void CalculateViewPos()
    {
        // 자신의 레이아웃 기본 BG 영역 산출
        if (mViewRect.width != mRelativeRect.width || mViewRect.height != mRelativeRect.height)
        {
            float offsetX = mRelativeRect.width - mViewRect.width;
            float offsetY = mRelativeRect.height - mViewRect.height;

            switch (mAlign)
            {
                case eRsLayoutAlign.TopLeft: break;

                case eRsLayoutAlign.Top: mViewRect.x += (offsetX / 2f); break;

                case eRsLayoutAlign.TopRight: mViewRect.x += offsetX; break;

                case eRsLayoutAlign.Left: mViewRect.y += (offsetY / 2f); break;

                case eRsLayoutAlign.Center:
                    mViewRect.x += (offsetX / 2f);
                    mViewRect.y += (offsetY / 2f);
                    break;

                case eRsLayoutAlign.Right:
                    mViewRect.x += offsetX;
                    mViewRect.y += (offsetY / 2f);
                    break;

                case eRsLayoutAlign.BottomLeft: mViewRect.y += offsetY; break;

                case eRsLayoutAlign.Bottom:
                    mViewRect.x += (offsetX / 2f);
                    mViewRect.y += offsetY;
                    break;

                case eRsLayoutAlign.BottomRight:
                    mViewRect.x += offsetX;
                    mViewRect.y += offsetY;
                    break;
            }
        }

        for (int i = 0; i < mChildRect.Count; ++i)
        {
            RsUILayoutRect childRect = mChildRect[i];

            // A child's view position is this rect's view position plus the child's relative
            // position; the recursion then places the whole subtree.
            childRect.mViewRect.x = mViewRect.x + childRect.mRelativeRect.x;
            childRect.mViewRect.y = mViewRect.y + childRect.mRelativeRect.y;

            // 자식위치 산출
            childRect.CalculateViewPos();
        }
    }

    // 자신의 상대 위치를 계산한다.
    public abstract void CalculateRelativeRect();

    /// <summary>
    /// Negates y and moves it down by the height: a view rect at y 10 with height 50 and an offset
    /// y of 0 gets a real y of -60, which is its lower edge in a y-up space.
    /// </summary>
    public virtual void CalculateRealRect(Vector2 offset)
    {
        mRealRect.x = mViewRect.x + offset.x;
        mRealRect.y = -mViewRect.y - mViewRect.height + offset.y;
        mRealRect.width = mViewRect.width;
        mRealRect.height = mViewRect.height;
    }

    public virtual void CalculateItemPos()
    {
    }

    // 클리핑 레이어에 자신이 덮였는지 여부를 판단
    // parentClippingRectOut == true 인 경우는 자식레벨은 모두 clipping 레이어에 가려진다.
    public virtual void CalculateClipping(Vector2 offset, eRsLayoutClippingKind layerClippingKind,
        Rect clipRect, bool parentClippingRectOut = false)
    {
        LastOffset = offset;

        bool clippingRectOut = false;

        // Once an ancestor lies outside the clip rect, descendants skip their own real-rect and
        // overlap tests and count as outside too.
        if (parentClippingRectOut == true)
        {
            clippingRectOut = true;
        }
        else
        {
            CalculateRealRect(offset);

            // 실제 출력되는 위치 계산
            if (clipRect.Overlaps(mRealRect) == true)
            {
                clippingRectOut = false;
            }
            else
            {
                clippingRectOut = true;
            }
        }

        if (clippingRectOut == true)
        {
            // Only the Clipping kind hides rects that lie outside; with other kinds they stay
            // visible but are marked as not inside the clip rect.
            mClipped = layerClippingKind == eRsLayoutClippingKind.Clipping ? true : false;
            mClippingRectIn = false;
        }
        else
        {
            mClipped = false;
            mClippingRectIn = true;
        }

        // Item positions are computed only for rects that are not clipped, so clipped subtrees are
        // skipped.
        if (mClipped == false)
            CalculateItemPos();

        for (int i = 0; i < mChildRect.Count; ++i)
        {
            RsUILayoutRect childRect = mChildRect[i];

            // Every child gets the same offset and clip rect, plus this rect's outside state.
            childRect.CalculateClipping(offset, layerClippingKind, clipRect, clippingRectOut);
        }
    }

    /// <summary>
    /// Empty hook, called only when the inside-clip-rect state actually changes.
    /// </summary>
    public virtual void OnChangedClippingRectIn(bool rectIn)
    {
    }

    /// <summary>
    /// Empty hook, called after the layout has been marked dirty for a visibility change.
    /// </summary>
    public virtual void OnChangedVisible(bool visible)
    {
    }

    /// <summary>
    /// The base version prints nothing and only recurses into the children with the depth raised by
    /// one.
    /// </summary>
    public virtual void OutputDebug(int depth)
    {
        for (int i = 0; i < mChildRect.Count; ++i)
        {
            RsUILayoutRect childRect = mChildRect[i];
            childRect.OutputDebug(depth + 1);
        }
    }
}
