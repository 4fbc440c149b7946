/*
 * Turns a fixed pool of child RsUIListViewItem widgets into a scrolling view of a larger logical
 * list. The list length is set through RealItemCount, either by Reposition or from a bound EZData
 * collection. Scroll state is a pixel offset, m_showPosition, kept between zero and m_maxPosition,
 * plus an overscroll displacement, m_dragEffectPosition. Drags, the wheel, scrollbars, momentum
 * and focus tweens all reduce their input to a normalized 0..1 amount and call SetDragAmount,
 * which clamps it and splits off the overscroll, then SetShowPosition, which moves the transform
 * and works out the top-left grid row and column. UpdateItems maps each pooled slot to a real
 * index from that offset; LateUpdate runs the per-frame motion and ends with UpdateItems, while
 * Update folds collection events into one recount per frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The item pool is whatever RsUIListViewItem components are under this object when Awake runs; the
/// RealItemCount setter dereferences mPanel, so a parent UIPanel must exist before the count is
/// set.
/// </summary>
public class RsUIListView : NguiBinding
{
    /// <summary>
    /// Only MomentumAndSpring is ever compared against, so None and Momentum behave the same here:
    /// no overscroll past the ends and no spring-back.
    /// </summary>
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    /// <summary>
    /// Horizontal and Vertical lock the other axis, both for drag offsets and for the final local
    /// position; Unrestricted keeps x and y; Custom scales the drag and wheel by dragdirection.
    /// </summary>
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom
    }

    /// <summary>
    /// Always leaves scrollbar alpha alone; OnlyIfNeeded fades a bar in whenever its axis can
    /// scroll; WhenDragging also needs an active drag ID or momentum above 0.01.
    /// </summary>
    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public Movement movement;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float momentumAmount = 35f;
    public float dragSpringStrength = 10.0f;
    public float dragEffectFalloffValue = 10.0f;
    /// <summary>
    /// LateUpdate snaps the spring-back overscroll to zero once its length is at or below this
    /// value; at the default of zero that happens only when it is exactly zero.
    /// </summary>
    public float dragSpringThreshold;
    public bool smoothDragStart = true;
    /// <summary>
    /// When set, momentum is halved after each drag event's momentum update.
    /// </summary>
    public bool iOSDragEmulation = true;
    /// <summary>
    /// Zero turns off wheel input entirely, because Scroll checks it first.
    /// </summary>
    public float scrollWheelFactor = 0.25f;

    public UIScrollBar verticalScrollBar;
    public UIScrollBar horizontalScrollBar;
    public ShowCondition showScrollBars;
    /// <summary>
    /// Per-axis mask: a zero component fixes that axis. The leftover clip space is centred, the
    /// line length is limited to the visible count, and in Custom movement drag and wheel motion on
    /// that axis is scaled to zero.
    /// </summary>
    public Vector3 dragdirection = new Vector3(1f, 0f, 0f);

    Transform m_Trans;
    UIPanel m_Panel;
    /// <summary>
    /// Built on press through the hit point, facing along the transform's back direction; every
    /// drag ray is projected onto it so finger motion is measured in the list's own plane.
    /// </summary>
    Plane mPlane;
    Vector3 mLastPos;
    bool mPressed = false;
    Vector3 mMomentum = Vector3.zero;
    /// <summary>
    /// Accumulated wheel input; LateUpdate turns it into momentum and springs it back toward zero.
    /// </summary>
    float mScroll = 0f;
    Bounds mBounds;
    bool mShouldMove = false;
    /// <summary>
    /// Raised while UpdateScrollBars writes bar values, so the bars' onChange handlers do not feed
    /// those values back into SetDragAmount.
    /// </summary>
    bool mIgnoreCallbacks = false;
    /// <summary>
    /// -10 means no touch owns the drag; the first Drag claims the current touch ID, and releasing
    /// that same touch clears it.
    /// </summary>
    int mDragID = -10;
    /// <summary>
    /// Screen-space distance the touch had already moved when the first drag event arrived; it is
    /// subtracted from later touch positions so the content does not jump by the drag threshold.
    /// </summary>
    Vector2 mDragStartOffset = Vector2.zero;
    bool mDragStarted = false;
    /// <summary>
    /// Static scratch vectors shared by every instance; each is filled and consumed within a single
    /// SetShowPosition or SetLocalPosition call.
    /// </summary>
    static Vector3 tempDragEffectPos = Vector3.zero;
    static Vector3 tempPos = Vector3.zero;
    /// <summary>
    /// Set after the first component lookup, so a UIGrid or RsUIChildWidgetAlign added later is
    /// never picked up.
    /// </summary>
    bool mInitGridInfo = false;
    UIGrid m_Grid;
    RsUIChildWidgetAlign m_Align;

    protected EZData.Collection _collection;

    RsUIListViewItem[] m_Items;

    /// <summary>
    /// Can be far larger than the number of pooled item widgets; only the pool is ever positioned.
    /// </summary>
    int m_RealItemCount;                        // List delegate arrangement RealItem count
    int m_RealIndexOffsetX;                     // X Offset real index
    int m_RealIndexOffsetY;                     // Y Offset real index

    /// <summary>
    /// Whole cells that fit inside the panel clip region on each axis, at least 1; recomputed only
    /// in the RealItemCount setter.
    /// </summary>
    int m_showCountX;
    int m_showCountY;
    /// <summary>
    /// Size of the logical grid in columns (X) and rows (Y) for the current real item count and
    /// arrangement.
    /// </summary>
    int m_listItemCountX;
    int m_listItemCountY;
    /// <summary>
    /// Dirty is raised when the top-left row or column changes; force is raised by a forced
    /// SetShowPosition. UpdateItems rebuilds slot indices only when either is set, then clears
    /// both.
    /// </summary>
    bool m_RealIndexOffsetDirty = false;
    bool m_UpdateItemForce = false;

    /// <summary>
    /// Extra pixel offset added to the draw position; it takes effect on the next SetShowPosition.
    /// </summary>
    public Vector2 m_drawOffset = new Vector2();
    /// <summary>
    /// Local position of the content before overscroll: the clip region's top-left corner shifted
    /// by the scroll offset, m_drawOffset and m_fixedOffset.
    /// </summary>
    Vector3 m_drawPosition = new Vector3();
    /// <summary>
    /// Half of the leftover clip space on each axis whose dragdirection component is zero, so the
    /// cells sit centred on that fixed axis.
    /// </summary>
    Vector2 m_fixedOffset = new Vector2();

    /// <summary>
    /// Focus tween state: FocusItemByRealIndex fills it and LateUpdate advances it; while
    /// m_FocusMove is true, momentum and spring-back are skipped.
    /// </summary>
    bool m_FocusMove;
    float m_FocusMoveSeconds;
    float m_FocusMoveElapsedSeconds;
    UITweener.Method m_FocusMoveMethod;

    public delegate void _OnDragFinished();
    public _OnDragFinished onDragFinished;
    public delegate void _OnListViewItemClick(RsUIListViewItem item);
    public _OnListViewItemClick onListViewItemClick;
    public delegate void _OnListViewItemChanged(RsUIListViewItem item);
    public _OnListViewItemChanged onListViewItemChanged;

    /// <summary>
    /// Local position captured in Awake and Reposition; SetLocalPosition restores its x or y on the
    /// axis the movement mode locks.
    /// </summary>
    Vector3 InitLocalPosition = new Vector3();
    /// <summary>
    /// Clip size seen by the last RealItemCount set; LateUpdate compares against it to rebuild the
    /// layout when the panel is resized.
    /// </summary>
    float InitClipWidth = 0;
    float InitClipHeight = 0;

    public bool disableDragIfFits = false;      // 아이템 개수가 몇개 없어 스크롤 할수 없을때 스크롤 개체를 비활성화 합니다.

    /// <summary>
    /// True when the logical grid has more columns than fit on screen, for example 7 columns with 4
    /// visible.
    /// </summary>
    public virtual bool shouldMoveHorizontally
    {
        get
        {
            return (m_listItemCountX - m_showCountX) > 0 ? true : false;
        }
    }

    public virtual bool shouldMoveVertically
    {
        get
        {
            return (m_listItemCountY - m_showCountY) > 0 ? true : false;
        }
    }

    /// <summary>
    /// Transform cached on first access.
    /// </summary>
    Transform mTrans
    {
        get
        {
            if (m_Trans == null)
            {
                m_Trans = transform;
            }
            return m_Trans;
        }
    }

    /// <summary>
    /// Cached result of RsUtil.FindInParents for a UIPanel; the lookup is repeated on every access
    /// while the result is null.
    /// </summary>
    UIPanel mPanel
    {
        get
        {
            if (m_Panel == null)
            {
                m_Panel = RsUtil.FindInParents<UIPanel>(gameObject);
            }
            return m_Panel;
        }
    }

    /// <summary>
    /// Resolves the layout source once. Each grid property below prefers UIGrid and falls back to
    /// RsUIChildWidgetAlign.
    /// </summary>
    void InitGridInfo()
    {
        if (!mInitGridInfo)
        {
            if (m_Grid == null)
            {
                m_Grid = gameObject.GetComponent<UIGrid>();
            }

            if (m_Align == null)
            {
                m_Align = gameObject.GetComponent<RsUIChildWidgetAlign>();
            }

            mInitGridInfo = true;
        }

    }

    /// <summary>
    /// Cell width in pixels from UIGrid, else RsUIChildWidgetAlign, else 0. The offset, count and
    /// overscroll math all divide or clamp by it.
    /// </summary>
    float gridCellWidth
    {
        get
        {
            InitGridInfo();

            if (m_Grid != null)
            {
                return m_Grid.cellWidth;
            }

            if (m_Align != null)
            {
                return m_Align.cellWidth;
            }

            return 0f;
        }
    }

    float gridCellHeight
    {
        get
        {
            InitGridInfo();

            if (m_Grid != null)
            {
                return m_Grid.cellHeight;
            }

            if (m_Align != null)
            {
                return m_Align.cellHeight;
            }

            return 0f;
        }
    }

    /// <summary>
    /// Both this and IsGridHorizontal are false when neither layout component is present; the
    /// RealItemCount setter and UpdateItems treat any non-vertical case as horizontal.
    /// </summary>
    bool IsGridVertical
    {
        get
        {
            InitGridInfo();

            if (m_Grid != null && m_Grid.arrangement == UIGrid.Arrangement.Vertical)
            {
                return true;
            }

            if (m_Align != null && m_Align.arrangement == RsUIChildWidgetAlign.Arrangement.Vertical)
            {
                return true;
            }

            return false;
        }
    }

    bool IsGridHorizontal
    {
        get
        {
            InitGridInfo();

            if (m_Grid != null && m_Grid.arrangement == UIGrid.Arrangement.Horizontal)
            {
                return true;
            }

            if (m_Align != null && m_Align.arrangement == RsUIChildWidgetAlign.Arrangement.Horizontal)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Cells per line before wrapping; 0 or less means a single unbroken line.
    /// </summary>
    int gridMaxPerLine
    {
        get
        {
            InitGridInfo();

            if (m_Grid != null)
            {
                return m_Grid.maxPerLine;
            }

            if (m_Align != null)
            {
                return m_Align.maxPerLine;
            }

            return 0;
        }
    }

    /// <summary>
    /// Integer division of the floored clip width by the floored cell width, at least 1. For
    /// example, a 500-pixel clip with 120-pixel cells gives 500 / 120 = 4.
    /// </summary>
    public int ShowCountX
    {
        get
        {
            if (mPanel != null)
            {
                int showCountX = Mathf.Max(1, Mathf.FloorToInt(mPanel.finalClipRegion.z) /
                    Mathf.FloorToInt(gridCellWidth));

                return showCountX;
            }

            return 0;
        }
    }

    public int ShowCountY
    {
        get
        {
            if (mPanel != null)
            {
                int showCountY = Mathf.Max(1, Mathf.FloorToInt(mPanel.finalClipRegion.w) /
                    Mathf.FloorToInt(gridCellHeight));

                return showCountY;
            }

            return 0;
        }
    }

    /// <summary>
    /// Scroll offset in pixels from the start of the list, kept between zero and m_maxPosition by
    /// SetDragAmount.
    /// </summary>
    Vector2 m_showPosition = new Vector2(0f, 0f);
    /// <summary>
    /// Largest scroll offset per axis: hidden columns or rows times the cell size, or 0 when
    /// everything fits.
    /// </summary>
    Vector2 m_maxPosition = new Vector2(0f, 0f);
    /// <summary>
    /// Overscroll displacement added directly to the draw position. x is stored with its sign
    /// flipped, matching how x scroll moves the content left; it springs back to zero in
    /// LateUpdate.
    /// </summary>
    Vector3 m_dragEffectPosition = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Makes the next RealItemCount set scroll back to the beginning.
    /// </summary>
    public void ClearStartPosition()
    {
        m_startPosition = Vector2.zero;
    }

    /// <summary>
    /// Makes the next RealItemCount set keep the current scroll offset, clamped to the new range.
    /// </summary>
    public void ShowPositionToStartPosition()
    {
        m_startPosition = m_showPosition;
    }

    /// <summary>
    /// Rebuilds the whole layout for a new logical count: visible counts, clip size snapshot, grid
    /// dimensions, centring offset and scroll range. It then reapplies m_startPosition with a
    /// forced SetShowPosition and refreshes every slot. LateUpdate calls it again with the same
    /// count whenever the clip size changes.
    /// </summary>
    public int RealItemCount
    {
        set
        {
            m_RealItemCount = value;

            m_showCountX = Mathf.Max(1, Mathf.FloorToInt(mPanel.finalClipRegion.z) /
                Mathf.FloorToInt(gridCellWidth));

            m_showCountY = Mathf.Max(1, Mathf.FloorToInt(mPanel.finalClipRegion.w) /
                Mathf.FloorToInt(gridCellHeight));

            // Snapshot used by LateUpdate to notice a panel resize.
            InitClipWidth = mPanel.finalClipRegion.z;
            InitClipHeight = mPanel.finalClipRegion.w;

            Vector2 surplus = new Vector2();

            // Pixels left after the whole visible cells, for example 500 - 4 * 120 = 20.
            surplus.x = Mathf.Max(0, mPanel.finalClipRegion.z - (m_showCountX * gridCellWidth));
            surplus.y = Mathf.Max(0, mPanel.finalClipRegion.w - (m_showCountY * gridCellHeight));

            // Vertical arrangement fills columns top to bottom, so Y is the line length and X the
            // number of columns. Example: 25 items, maxPerLine 4 and a non-zero dragdirection.y
            // give Y = 4 and X = 25 / 4 = 6, plus 1 for the remainder, so 7.
            if (IsGridVertical)
            {
                if (gridMaxPerLine <= 0)
                {
                    m_listItemCountX = 1;
                    m_listItemCountY = m_RealItemCount;
                }
                else
                {
                    m_listItemCountY = gridMaxPerLine;

                    if (dragdirection.y == 0f)
                    {
                        // On a fixed vertical axis the column is also limited to what fits on
                        // screen.
                        m_listItemCountY = Mathf.Min(gridMaxPerLine, m_showCountY);
                    }
                    else
                    {
                        m_listItemCountY = gridMaxPerLine;
                    }

                    m_listItemCountX = m_RealItemCount / m_listItemCountY;

                    if ((m_RealItemCount % m_listItemCountY) > 0)
                    {
                        m_listItemCountX = m_listItemCountX + 1;
                    }
                }
            }
            else
            {
                // Horizontal arrangement (or no layout component) fills rows left to right, so X
                // is the line length and Y = ceil(count / X). Without maxPerLine, everything is
                // one row.
                if (gridMaxPerLine <= 0)
                {
                    m_listItemCountX = m_RealItemCount;
                    m_listItemCountY = 1;
                }
                else
                {
                    m_listItemCountX = gridMaxPerLine;

                    if (dragdirection.x == 0f)
                    {
                        m_listItemCountX = Mathf.Min(gridMaxPerLine, m_showCountX);
                    }
                    else
                    {
                        m_listItemCountX = gridMaxPerLine;
                    }

                    m_listItemCountY = m_RealItemCount / m_listItemCountX;

                    if ((m_RealItemCount % m_listItemCountX) > 0)
                    {
                        m_listItemCountY = m_listItemCountY + 1;
                    }
                }
            }

            m_fixedOffset.x = 0;
            m_fixedOffset.y = 0;

            // Only axes that do not scroll are centred. With 20 pixels of surplus, x is shifted by
            // 10.
            if (dragdirection.x == 0)
            {
                m_fixedOffset.x = surplus.x / 2;
            }

            if (dragdirection.y == 0)
            {
                m_fixedOffset.y = surplus.y / 2;
            }

            // Example: 10 rows with 4 visible and 100-pixel cells give a vertical range of (10 -
            // 4) * 100 = 600 pixels.
            if (m_listItemCountX - m_showCountX > 0)
            {
                m_maxPosition.x = (m_listItemCountX - m_showCountX) * gridCellWidth;
            }
            else
            {
                m_maxPosition.x = 0;
            }

            if (m_listItemCountY - m_showCountY > 0)
            {
                m_maxPosition.y = (m_listItemCountY - m_showCountY) * gridCellHeight;
            }
            else
            {
                m_maxPosition.y = 0;
            }

            // The saved start position may come from a longer list, so it is pulled into the new
            // range before being applied.
            m_startPosition.x = Mathf.Clamp(m_startPosition.x, 0f, m_maxPosition.x);
            m_startPosition.y = Mathf.Clamp(m_startPosition.y, 0f, m_maxPosition.y);

            // Forced so the slots are reassigned even when the offset is unchanged, because the
            // count or grid shape may have changed underneath it.
            SetShowPosition(m_startPosition, Vector2.zero, true, true);
            UpdateItems();
        }
    }

    /// <summary>
    /// The setter raises the dirty flag only on a real change, so scrolling within one cell leaves
    /// the slots alone.
    /// </summary>
    public int RealIndexOffsetX
    {
        set
        {
            if (m_RealIndexOffsetX != value)
            {
                m_RealIndexOffsetDirty = true;
                m_RealIndexOffsetX = value;
            }
        }
    }

    int RealIndexOffsetY
    {
        set
        {
            if (m_RealIndexOffsetY != value)
            {
                m_RealIndexOffsetDirty = true;
                m_RealIndexOffsetY = value;
            }
        }
    }

    /// <summary>
    /// With disableDragIfFits off, input is always accepted; with it on, only when some axis has
    /// scroll range.
    /// </summary>
    bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            if (m_maxPosition.x > 0f) return true;
            if (m_maxPosition.y > 0f) return true;
            return false;
        }
    }

    bool mInitDone = false;
    void Init()
    {
        mInitDone = true;
    }

    [ContextMenu("Execute")]
    public void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
        {
            return;
        }

        InitLocalPosition = base.gameObject.transform.localPosition;

        if (!mInitDone)
        {
            Init();
        }

        InitGridInfo();

        if (m_Grid != null)
        {
            // Setting RealItemCount first fixes the scroll position and slot indices before the
            // grid repositions its children.
            RealItemCount = m_Grid.transform.childCount * 2;
            m_Grid.Reposition();
        }
        else if (m_Align != null)
        {
            RealItemCount = m_Align.transform.childCount * 2;
            m_Align.ReAlign();
        }
    }

    /// <summary>
    /// Captures the resting position, hooks both scrollbars and gathers the item pool. Slots are
    /// numbered in the order GetComponentsInChildren returns them, and UpdateItems relies on that
    /// order matching the layout's cell order.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        InitLocalPosition = base.gameObject.transform.localPosition;

        if (!mInitDone)
        {
            Init();
        }

        InitGridInfo();

        if (horizontalScrollBar != null)
        {
            // Both bar handlers read both bars and go through SetDragAmount, so dragging a bar
            // moves the list the same way a touch does.
            horizontalScrollBar.onChange.Add(new EventDelegate(OnHorizontalBar));
        }

        if (verticalScrollBar != null)
        {
            verticalScrollBar.onChange.Add(new EventDelegate(OnVerticalBar));
        }

        m_Items = gameObject.GetComponentsInChildren<RsUIListViewItem>();

        for (int i = 0; i < m_Items.Length; i++)
        {
            m_Items[i].listIndex = i;
        }
    }

    /// <summary>
    /// Returns null before Awake has gathered the pool.
    /// </summary>
    public T[] GetListItems<T>() where T : RsUIListViewItem
    {
        // Each found item is cast to T; items that are not a T come back as null entries.
        if (m_Items == null)
        {
            return null;
        }

        T[] items = new T[m_Items.Length];

        for (int i = 0; i < m_Items.Length; i++)
        {
            items[i] = m_Items[i] as T;
        }

        return items;
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Ignored while UpdateScrollBars is writing the values, which prevents a bar-to-list-to-bar
    /// loop.
    /// </summary>
    void OnHorizontalBar()
    {
        if (!mIgnoreCallbacks)
        {
            float x = (horizontalScrollBar != null) ? horizontalScrollBar.value : 0f;
            float y = (verticalScrollBar != null) ? verticalScrollBar.value : 0f;
            SetDragAmount(x, y, false);
        }
    }

    void OnVerticalBar()
    {
        if (!mIgnoreCallbacks)
        {
            float x = (horizontalScrollBar != null) ? horizontalScrollBar.value : 0f;
            float y = (verticalScrollBar != null) ? verticalScrollBar.value : 0f;
            SetDragAmount(x, y, false);
        }
    }

    /// <summary>
    /// Maps normalized amounts to a pixel offset, and anything past either end becomes overscroll.
    /// Example: range 600 and y = 1.1 give 660, which is stored as offset 600 with 60 pixels of
    /// overscroll. An axis with no range stays at 0. Any active SpringPanel is switched off first
    /// so it does not fight the new position.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        DisableSpring();

        Vector2 showPos = m_showPosition;
        Vector2 dragEffectPos = m_dragEffectPosition;

        if (m_maxPosition.x > 0)
        {
            showPos.x = m_maxPosition.x * x;

            if (showPos.x < 0f)
            {
                dragEffectPos.x = showPos.x;
                showPos.x = 0f;
            }

            if (showPos.x > m_maxPosition.x)
            {
                dragEffectPos.x = showPos.x - m_maxPosition.x;
                showPos.x = m_maxPosition.x;
            }
        }
        else
        {
            showPos.x = 0;
        }

        if (m_maxPosition.y > 0)
        {
            showPos.y = m_maxPosition.y * y;

            if (showPos.y < 0f)
            {
                dragEffectPos.y = showPos.y;
                showPos.y = 0f;
            }

            if (showPos.y > m_maxPosition.y)
            {
                dragEffectPos.y = showPos.y - m_maxPosition.y;
                showPos.y = m_maxPosition.y;
            }
        }
        else
        {
            showPos.y = 0;
        }

        // Overscroll is limited to one cell in either direction and exists only in
        // MomentumAndSpring mode; other modes stop hard at the ends.
        if (dragEffect == DragEffect.MomentumAndSpring)
        {
            dragEffectPos.x = Mathf.Clamp(dragEffectPos.x, -gridCellWidth, gridCellWidth);
            dragEffectPos.y = Mathf.Clamp(dragEffectPos.y, -gridCellHeight, gridCellHeight);
        }
        else
        {
            dragEffectPos = Vector2.zero;
        }

        SetShowPosition(showPos, dragEffectPos, true, false);
    }

    void OnHover(bool isOver)
    {
        Hover(isOver);
    }

    public void Hover(bool isOver)
    {
    }

    /// <summary>
    /// Applies a scroll offset and overscroll to the transform. Unless updateforce is set, it
    /// returns early when neither value changed, which keeps repeated per-frame calls cheap. It
    /// also updates the top-left row and column that UpdateItems reads.
    /// </summary>
    protected void SetShowPosition(Vector2 showPos, Vector2 dragEffectPos, bool updateScrollbars, bool updateforce)
    {
        // x overscroll is flipped because a growing x offset moves the content left, while a
        // growing y offset moves it up.
        tempDragEffectPos.x = -dragEffectPos.x;
        tempDragEffectPos.y = dragEffectPos.y;
        tempDragEffectPos.z = m_dragEffectPosition.z;

        if (m_showPosition.Equals(showPos) && m_dragEffectPosition.Equals(tempDragEffectPos) && updateforce == false)
        {
            return;
        }

        m_showPosition = showPos;
        m_dragEffectPosition.x = tempDragEffectPos.x;
        m_dragEffectPosition.y = tempDragEffectPos.y;

        // Top-left logical column and row. For example, a 250-pixel offset with 100-pixel cells
        // means row 2.
        RealIndexOffsetX = Mathf.Max(0, Mathf.FloorToInt(m_showPosition.x / gridCellWidth));
        RealIndexOffsetY = Mathf.Max(0, Mathf.FloorToInt(m_showPosition.y / gridCellHeight));

        if (updateforce)
        {
            m_UpdateItemForce = true;
        }

        // Starts at the clip region's left and top edges (centre minus or plus half its size),
        // then subtracts the x offset and adds the y offset, so content moves left and up as the
        // offset grows.
        m_drawPosition.x = mPanel.finalClipRegion.x - (mPanel.finalClipRegion.z * 0.5f) + m_drawOffset.x - m_showPosition.x + m_fixedOffset.x;
        m_drawPosition.y = mPanel.finalClipRegion.y + (mPanel.finalClipRegion.w * 0.5f) + m_drawOffset.y + m_showPosition.y - m_fixedOffset.y;

        SetLocalPosition(m_drawPosition + m_dragEffectPosition);

        if (updateScrollbars) UpdateScrollBars();
    }

    /// <summary>
    /// Vertical movement keeps the original local x and Horizontal keeps the original local y; the
    /// other modes use the computed position as is.
    /// </summary>
    void SetLocalPosition(Vector3 pos)
    {
        tempPos = pos;

        if (movement == Movement.Vertical)
        {
            tempPos.x = InitLocalPosition.x;
        }

        if (movement == Movement.Horizontal)
        {
            tempPos.y = InitLocalPosition.y;
        }


        mTrans.localPosition = tempPos;
    }

    /// <summary>
    /// Bar value is offset over range, and size is the visible fraction. With 4 of 10 rows visible,
    /// barSize is 0.4. When nothing scrolls, the bar is full and at 0.
    /// </summary>
    void UpdateScrollBars()
    {
        if (horizontalScrollBar != null)
        {
            mIgnoreCallbacks = true;

            if (m_maxPosition.x > 0f)
            {
                horizontalScrollBar.value = m_showPosition.x / m_maxPosition.x;
                horizontalScrollBar.barSize = (float)m_showCountX / m_listItemCountX;
            }
            else
            {
                horizontalScrollBar.value = 0f;
                horizontalScrollBar.barSize = 1f;
            }

            mIgnoreCallbacks = false;
        }

        if (verticalScrollBar != null)
        {
            mIgnoreCallbacks = true;

            if (m_maxPosition.y > 0f)
            {
                verticalScrollBar.value = m_showPosition.y / m_maxPosition.y;
                verticalScrollBar.barSize = (float)m_showCountY / m_listItemCountY;
            }
            else
            {
                verticalScrollBar.value = 0f;
                verticalScrollBar.barSize = 1f;
            }

            mIgnoreCallbacks = false;
        }
    }

    /// <summary>
    /// Assigns each pooled slot the logical index it currently shows. The slot's cell comes from
    /// the same arrangement rules the layout uses; that cell is shifted by the top-left offset and
    /// turned into a row-major index over m_listItemCountX. Nothing happens unless the offset
    /// changed or a forced refresh is pending.
    /// </summary>
    public void UpdateItems()
    {
        if (m_Items == null)
        {
            return;
        }

        if (m_RealIndexOffsetDirty || m_UpdateItemForce)
        {
            int indexX = 0;
            int indexY = 0;

            for (int i = 0; i < m_Items.Length; i++)
            {
                if (IsGridVertical)
                {
                    if (gridMaxPerLine > 0)
                    {
                        // Vertical arrangement fills columns first, so slot 5 with maxPerLine 4
                        // sits in column 1, row 1.
                        indexX = i / gridMaxPerLine;
                        indexY = i % gridMaxPerLine;
                    }
                    else
                    {
                        indexX = 0;
                        indexY = i;
                    }
                }
                else
                {
                    if (gridMaxPerLine > 0)
                    {
                        indexX = i % gridMaxPerLine;
                        indexY = i / gridMaxPerLine;
                    }
                    else
                    {
                        indexX = i;
                        indexY = 0;
                    }
                }

                // Example in horizontal arrangement with maxPerLine 3: slot 4 is at x 1, y 1. With
                // a row offset of 2 and 3 columns, the real index is 1 + (1 + 2) * 3 = 10.
                int realIndex = (indexX + m_RealIndexOffsetX) + ((indexY + m_RealIndexOffsetY) * m_listItemCountX);

                // Slots that fall past the logical grid's last column or row get -1 and the
                // OutListArea state.
                if ((indexX + m_RealIndexOffsetX >= m_listItemCountX) ||
                    (indexY + m_RealIndexOffsetY >= m_listItemCountY))
                {
                    realIndex = -1;
                    m_Items[i].CurrentState = RsUIListViewItem.eState.OutListArea;

                    if (m_UpdateItemForce)
                    {
                        m_Items[i].forceRealIndex = realIndex;
                    }
                    else
                    {
                        m_Items[i].realIndex = realIndex;
                    }
                }
                else
                {
                    // Inside the grid but past the real count, as in the unfilled tail of the last
                    // line, the slot keeps its index and gets the OutRealIndex state.
                    if (0 <= realIndex && realIndex < m_RealItemCount)
                    {
                        m_Items[i].CurrentState = RsUIListViewItem.eState.Normal;
                    }
                    else
                    {
                        m_Items[i].CurrentState = RsUIListViewItem.eState.OutRealIndex;
                    }

                    // A forced refresh writes through forceRealIndex, while a normal scroll writes
                    // realIndex.
                    if (m_UpdateItemForce)
                    {
                        m_Items[i].forceRealIndex = realIndex;
                    }
                    else
                    {
                        m_Items[i].realIndex = realIndex;
                    }
                }
            }

            m_RealIndexOffsetDirty = false;
            m_UpdateItemForce = false;
        }
    }

    void OnPress(bool pressed)
    {
        Press(pressed);
    }

    /// <summary>
    /// On press it clears momentum and wheel input, records the hit point and builds the drag
    /// plane. On release it fires onDragFinished. When the list cannot move, it returns before
    /// mPressed is written, so the previous pressed state is kept.
    /// </summary>
    public void Press(bool pressed)
    {
        if (smoothDragStart && pressed)
        {
            mDragStarted = false;
            mDragStartOffset = Vector2.zero;
        }

        if (enabled && NGUITools.GetActive(gameObject))
        {
            // Only the touch that claimed the drag releases it.
            if (!pressed && mDragID == UICamera.currentTouchID)
            {
                mDragID = -10;
            }

            // Recomputed on every press, so Drag and LateUpdate see whether the content currently
            // overflows.
            mShouldMove = shouldMove;

            if (!mShouldMove)
            {
                return;
            }

            // Save the pressed state
            mPressed = pressed;

            if (pressed)
            {
                // Remove all momentum on press
                mMomentum = Vector3.zero;
                // The plane faces the transform's back direction and passes through the hit point,
                // so later drag rays are measured in the list's own plane.
                mScroll = 0f;

                // Remember the hit position
                mLastPos = UICamera.lastHit.point;

                // Create the plane to drag along
                mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
            }
            else if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    public void OnDrag(Vector2 delta)
    {
        Drag();
    }

    /// <summary>
    /// Projects the touch onto the press plane and measures world motion since the last event. It
    /// constrains that motion to the allowed axes in local space and adds it to momentum. It then
    /// moves the view by normalizing the new offset plus any current overscroll, so SetDragAmount
    /// can re-split it at the ends.
    /// </summary>
    public void Drag()
    {
        if (enabled && NGUITools.GetActive(gameObject) && mShouldMove)
        {
            if (mDragID == -10)
            {
                mDragID = UICamera.currentTouchID;
            }

            // Lets the UICamera judge a click by how far the touch has moved.
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

            bool atSmoothDragStart = false;

            // Set the starting offset on the first drag event after pressing.
            if (smoothDragStart && !mDragStarted)
            {
                // Only the first drag event after a press records the start offset, and it
                // produces no motion.
                mDragStarted = true;
                mDragStartOffset = UICamera.currentTouch.totalDelta;
                atSmoothDragStart = true;
            }

            Ray ray = smoothDragStart ?
                UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos - mDragStartOffset) :
                UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

            float dist = 0f;

            if (mPlane.Raycast(ray, out dist))
            {
                Vector3 currentPos = ray.GetPoint(dist);
                Vector3 offset = currentPos - mLastPos;

                if (atSmoothDragStart) offset = Vector3.zero;

                // Adjust the position
                if (offset.x != 0f || offset.y != 0f)
                {
                    // x is flipped so finger motion matches the sign of the x scroll offset, which
                    // moves content the opposite way.
                    offset.x *= -1;
                    offset = mTrans.InverseTransformDirection(offset);

                    if (movement == Movement.Horizontal)
                    {
                        offset.y = 0f;
                        offset.z = 0f;
                    }
                    else if (movement == Movement.Vertical)
                    {
                        offset.x = 0f;
                        offset.z = 0f;
                    }
                    else if (movement == Movement.Unrestricted)
                    {
                        offset.z = 0f;
                    }
                    else
                    {
                        offset.Scale(dragdirection);
                    }

                    // Back to world space, where the plane point and momentum live.
                    offset = mTrans.TransformDirection(offset);
                }

                // Remember the last position
                mLastPos = currentPos;

                // Calculate the momentum
                mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);

                // With the Lerp just above, each drag event adds offset * 0.67 * 0.01 *
                // momentumAmount, about 0.23 times the offset at the default of 35, before this
                // halving.
                if (iOSDragEmulation)
                {
                    mMomentum *= 0.5f;
                }

                // Calculate the delta... 
                Vector3 localDelta = mTrans.InverseTransformPoint(offset);
                // Subtracting the transformed origin turns the world offset into a local direction
                // that includes the transform's scale and rotation.
                Vector3 localBaseDelta = mTrans.InverseTransformPoint(Vector3.zero);
                Vector3 localDragDelta = localDelta - localBaseDelta;

                // Adjust the position
                if (localDragDelta.x != 0f || localDragDelta.y != 0f)
                {
                    // Example: range 600, offset 600, stored y overscroll 40 and a delta of 10
                    // give 650 / 600. SetDragAmount then keeps the offset at 600 and raises the
                    // overscroll to 50. x subtracts the stored overscroll because its sign is
                    // flipped.
                    float x = (m_maxPosition.x > 0) ? (localDragDelta.x + m_showPosition.x - m_dragEffectPosition.x) / m_maxPosition.x : 0;
                    float y = (m_maxPosition.y > 0) ? (localDragDelta.y + m_showPosition.y + m_dragEffectPosition.y) / m_maxPosition.y : 0;

                    SetDragAmount(x, y, true);
                }
            }
        }
    }

    public void OnScroll(float delta)
    {
        Scroll(delta);
    }

    /// <summary>
    /// Only accumulates wheel input; LateUpdate turns it into momentum while the list is not
    /// pressed. A change in wheel direction discards what was accumulated, so reversing takes
    /// effect at once.
    /// </summary>
    public void Scroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && scrollWheelFactor != 0f)
        {
            DisableSpring();

            mShouldMove = shouldMove;

            if (Mathf.Sign(mScroll) != Mathf.Sign(delta))
            {
                mScroll = 0f;
            }

            mScroll += delta * scrollWheelFactor;
        }
    }

    /// <summary>
    /// Stops any SpringPanel on this object so it does not keep pulling the content while input
    /// sets the position.
    /// </summary>
    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();

        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    Vector2 m_FocusMoveTargetPosition = new Vector2(0f, 0f);
    Vector2 m_FocusMoveStartPosition = new Vector2(0f, 0f);

    /// <summary>
    /// Scrolls so the line holding realIndex sits at the fraction ratio down or across the view. It
    /// acts only when movement is Vertical or Horizontal and that axis can scroll. It does nothing
    /// if the target's first line is already visible. A non-positive duration jumps at once;
    /// otherwise LateUpdate tweens with the given easing method. It returns true only when a tween
    /// was started.
    /// </summary>
    public bool FocusItemByRealIndex(
        int realIndex,
        float MoveSeconds,
        float ratio = 0.5f,
        UITweener.Method method = UITweener.Method.Linear)
    {
        ratio = Mathf.Clamp01(ratio);
        m_FocusMove = false;
        m_FocusMoveSeconds = MoveSeconds;
        m_FocusMoveElapsedSeconds = 0f;
        m_FocusMoveTargetPosition = Vector2.zero;
        m_FocusMoveMethod = method;

        // 타켓 위치 설정 계산
        if (movement == Movement.Vertical && shouldMoveVertically)
        {
            float maxShowPosition = m_listItemCountY - m_showCountY;
            // Example: 20 rows, 4 visible, 100-pixel cells, target in row 10, ratio 0.5. Then 10 -
            // 4 + 2 = 8, and 8 / 16 of the 1600-pixel range is 800, making row 8 the top so row 10
            // sits in the middle of rows 8 to 11.
            float focusPosition = ((realIndex / m_listItemCountX) - m_showCountY) + (m_showCountY * ratio);

            m_FocusMoveTargetPosition.y = Mathf.Lerp(0f, m_maxPosition.y, Mathf.Clamp01(focusPosition / maxShowPosition));

            // Row at the target offset, shifted back by half a cell: (800 - 50) / 100 floors to 7
            // in the example above.
            int FirstRealIndex = Mathf.Max(0, Mathf.FloorToInt((m_FocusMoveTargetPosition.y - (gridCellHeight / 2f)) / gridCellHeight));

            // If that row is already among the visible rows, the view is left where it is.
            if (m_RealIndexOffsetY <= FirstRealIndex && FirstRealIndex < (m_RealIndexOffsetY + m_showCountY))
            {
                m_FocusMove = false;
            }
            else
            {
                // 이동해야하는것입니다
                m_FocusMove = true;
            }
        }
        else if (movement == Movement.Horizontal && shouldMoveHorizontally)
        {
            float maxShowPosition = m_listItemCountX - m_showCountX;
            float focusPosition = ((realIndex / m_listItemCountY) - m_showCountX) + (m_showCountX * ratio);

            m_FocusMoveTargetPosition.x = Mathf.Lerp(0f, m_maxPosition.x, Mathf.Clamp01(focusPosition / maxShowPosition));

            int FirstRealIndex = Mathf.Max(0, Mathf.FloorToInt((m_FocusMoveTargetPosition.x - (gridCellWidth / 2f)) / gridCellWidth));

            if (m_RealIndexOffsetX <= FirstRealIndex && FirstRealIndex < (m_RealIndexOffsetX + m_showCountX))
            {
                m_FocusMove = false;
            }
            else
            {
                // 이동해야하는것입니다
                m_FocusMove = true;
            }
        }

        if (m_FocusMove)
        {
            if (m_FocusMoveSeconds <= 0f)
            {
                // A zero or negative duration jumps straight to the target position.
                float x = (m_maxPosition.x > 0) ? (m_FocusMoveTargetPosition.x / m_maxPosition.x) : 0f;
                float y = (m_maxPosition.y > 0) ? (m_FocusMoveTargetPosition.y / m_maxPosition.y) : 0f;

                SetDragAmount(x, y, true);
                m_FocusMove = false;
            }
            else
            {
                // The tween starts from wherever the view is now.
                m_FocusMoveStartPosition = m_showPosition;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Offset the next RealItemCount set applies, clamped into the new range; see
    /// ClearStartPosition and ShowPositionToStartPosition.
    /// </summary>
    Vector2 m_startPosition = new Vector2(0f, 0f);

    // 추가 부분 - 콜렉 션관 리 부분 시작
    void Update()
    {
        // Collection events only raise a flag, so several inserts or removes in one frame lead to
        // a single recount here.
        if (_collection != null)
        {
            if (isDirty_Collection)
            {
                OnItemChanged();
            }
        }
        // 추가 부분 - 콜렉 션관 리 부분 끝.
    }

    /// <summary>
    /// Per-frame motion in play mode only. A focus tween, when active, replaces all other motion.
    /// Otherwise it springs back overscroll, rebuilds the layout after a clip resize, fades the
    /// scrollbars and applies momentum. It always finishes by refreshing the slots.
    /// </summary>
    void LateUpdate()
    {
        if (!Application.isPlaying) return;

        float delta = RealTime.deltaTime;

        if (m_FocusMove)
        {
            m_FocusMoveElapsedSeconds += delta;

            Vector3 showPosition = Vector2.zero;

            // Elapsed over duration is eased by the chosen UITweener method; once the time is up,
            // the tween snaps to the target and stops.
            if (m_FocusMoveElapsedSeconds < m_FocusMoveSeconds)
            {
                float ratio = Mathf.Clamp01(m_FocusMoveElapsedSeconds / m_FocusMoveSeconds);
                showPosition = Vector2.Lerp(m_FocusMoveStartPosition, m_FocusMoveTargetPosition, UITweener.EvaluateByMethod(m_FocusMoveMethod, ratio));
            }
            else
            {
                showPosition = m_FocusMoveTargetPosition;
                m_FocusMove = false;
            }

            // The tweened offset is turned back into a normalized amount so it goes through the
            // same clamping as user input.
            float x = (m_maxPosition.x > 0) ? (showPosition.x / m_maxPosition.x) : 0f;
            float y = (m_maxPosition.y > 0) ? (showPosition.y / m_maxPosition.y) : 0f;

            SetDragAmount(x, y, true);
        }
        else
        {
            // Overscroll springs back toward zero only while not pressed, so a held drag can stay
            // past the end.
            if (mShouldMove && !mPressed && dragEffect == DragEffect.MomentumAndSpring)
            {
                m_dragEffectPosition = NGUIMath.SpringLerp(m_dragEffectPosition, Vector3.zero, 10f, delta);

                if (dragSpringThreshold >= m_dragEffectPosition.magnitude)
                {
                    m_dragEffectPosition = Vector3.zero;
                }

                SetLocalPosition(m_drawPosition + m_dragEffectPosition);
                UpdateScrollBars();
            }

            if (m_RealItemCount > 0)
            {
                // A resized clip region reruns the whole layout with the same count, through the
                // RealItemCount setter.
                if (InitClipWidth != mPanel.finalClipRegion.z || InitClipHeight != mPanel.finalClipRegion.w)
                {
                    RealItemCount = m_RealItemCount;
                }
            }

            if (showScrollBars != ShowCondition.Always)
            {
                bool vertical = false;
                bool horizontal = false;

                // Under OnlyIfNeeded this always passes; under WhenDragging it passes only while a
                // touch owns the drag or momentum is above 0.01.
                if (showScrollBars != ShowCondition.WhenDragging || mDragID != -10 || mMomentum.magnitude > 0.01f)
                {
                    vertical = shouldMoveVertically;
                    horizontal = shouldMoveHorizontally;
                }

                if (verticalScrollBar)
                {
                    float a = verticalScrollBar.alpha;
                    // Fades in at 6 per second and out at 3, so a hidden bar appears in about 0.17
                    // s and a full one disappears in about 0.33 s.
                    a += vertical ? delta * 6f : -delta * 3f;
                    a = Mathf.Clamp01(a);

                    if (verticalScrollBar.alpha != a)
                    {
                        verticalScrollBar.alpha = a;
                    }
                }

                if (horizontalScrollBar)
                {
                    float a = horizontalScrollBar.alpha;
                    a += horizontal ? delta * 6f : -delta * 3f;
                    a = Mathf.Clamp01(a);

                    if (horizontalScrollBar.alpha != a)
                    {
                        horizontalScrollBar.alpha = a;
                    }
                }
            }

            // Apply momentum
            if (mShouldMove && !mPressed)
            {
                // Wheel input is pushed into momentum along the axes the movement mode allows, at
                // 0.05 per accumulated unit.
                if (movement == Movement.Horizontal)
                {
                    mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * 0.05f, 0f, 0f));
                }
                else if (movement == Movement.Vertical)
                {
                    mMomentum -= mTrans.TransformDirection(new Vector3(0f, mScroll * 0.05f, 0f));
                }
                else if (movement == Movement.Unrestricted)
                {
                    mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * 0.05f, mScroll * 0.05f, 0f));
                }
                else
                {
                    mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * dragdirection.x * 0.05f, mScroll * dragdirection.y * 0.05f, 0f));
                }

                if (mMomentum.magnitude > 0.0001f)
                {
                    mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);

                    // Move the scroll view
                    Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, 9f, delta);

                    // Calculate the delta... 
                    Vector3 localDelta = mTrans.InverseTransformPoint(offset);
                    Vector3 localBaseDelta = mTrans.InverseTransformPoint(Vector3.zero);
                    Vector3 localDragDelta = localDelta - localBaseDelta;

                    // Adjust the position
                    if (localDragDelta.x != 0f || localDragDelta.y != 0f)
                    {
                        float x = (m_maxPosition.x > 0) ? (localDragDelta.x + m_showPosition.x - m_dragEffectPosition.x) / m_maxPosition.x : 0;
                        float y = (m_maxPosition.y > 0) ? (localDragDelta.y + m_showPosition.y + m_dragEffectPosition.y) / m_maxPosition.y : 0;

                        SetDragAmount(x, y, true);
                    }

                    // Fires once, when the momentum has just fallen below the stop threshold.
                    if (mMomentum.magnitude < 0.0001f && onDragFinished != null)
                    {
                        onDragFinished();
                    }
                }
                else
                {
                    mScroll = 0f;
                    mMomentum = Vector3.zero;
                }
            }
            else
            {
                // While pressed or unable to move, wheel input is dropped and momentum keeps
                // decaying, but no motion is applied.
                mScroll = 0f;
                NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
            }
        }

        // Runs every frame but does work only when the offset changed or a forced refresh is
        // pending.
        UpdateItems();
    }

    public void OnListViewItemClick(RsUIListViewItem item)
    {
        if (onListViewItemClick != null)
        {
            onListViewItemClick(item);
        }
    }

    /// <summary>
    /// Called with an item whose index changed. After the delegate runs, a bound collection
    /// supplies that index's data context. Items not in the Normal state receive a null context.
    /// </summary>
    public void OnListViewItemChanged(RsUIListViewItem item)
    {
        if (onListViewItemChanged != null)
        {
            onListViewItemChanged(item);
        }

        if (_collection != null)
        {
            EZData.Context itemContext = null;

            if (item.CurrentState == RsUIListViewItem.eState.Normal)
            {
                itemContext = _collection.GetBaseItem(item.realIndex);
            }

            item.SetContext(itemContext);
        }
    }

    /// <summary>
    /// Real indices of the slots in the Normal state, in pool order rather than sorted.
    /// </summary>
    public List<int> GetVisibleRealIndexList()
    {
        List<int> IntList = new List<int>();

        for (uint i = 0; i < m_Items.Length; ++i)
        {
            if (m_Items[i].CurrentState == RsUIListViewItem.eState.Normal)
            {
                IntList.Add(m_Items[i].realIndex);
            }
        }

        return IntList;
    }

    /// <summary>
    /// The min, max and centre helpers return -1 when no slot is in the Normal state.
    /// </summary>
    public int GetVisibleRealIndexMin()
    {
        List<int> IntList = GetVisibleRealIndexList();

        if (IntList.Count <= 0)
        {
            return -1;
        }

        IntList.Sort((int left, int right) => { return left.CompareTo(right); });

        return IntList[0];
    }

    public int GetVisibleRealIndexMax()
    {
        List<int> IntList = GetVisibleRealIndexList();

        if (IntList.Count <= 0)
        {
            return -1;
        }

        IntList.Sort((int left, int right) => { return -left.CompareTo(right); });

        return IntList[0];
    }

    public int GetVisibleRealIndexCenter()
    {
        List<int> IntList = GetVisibleRealIndexList();

        if (IntList.Count <= 0)
        {
            return -1;
        }

        IntList.Sort((int left, int right) => { return left.CompareTo(right); });

        // For an even count this picks the upper middle: [3, 4, 5, 6] gives index 2, which is 5.
        int CenterIndex = IntList.Count / 2;

        return IntList[CenterIndex];
    }

    /// <summary>
    /// Detaches from the collection and drops it. The clear handler only raises the dirty flag, and
    /// Update acts on it only after a collection is bound again.
    /// </summary>
    protected override void Unbind()
    {
        base.Unbind();

        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection.OnItemRemove -= OnItemRemove;
            _collection.OnItemsClear -= OnItemClear;

            _collection = null;

            OnItemClear();
        }
    }

    /// <summary>
    /// Looks up the data context for Path, finds the collection there and subscribes to its change
    /// events. It then sizes the list from the collection at once instead of waiting for the next
    /// Update. If no context or collection is found, the list stays unbound.
    /// </summary>
    protected override void Bind()
    {
        base.Bind();

        NguiDataContext dataContext = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        if (dataContext == null)
        {
            return;
        }

        _collection = dataContext.FindCollection(Path, this);
        if (_collection == null)
        {
            return;
        }

        _collection.OnItemInsert += OnItemInsert;
        _collection.OnItemRemove += OnItemRemove;
        _collection.OnItemsClear += OnItemClear;
        OnItemChanged();
    }

    /// <summary>
    /// Raised by the collection event handlers and cleared by OnItemChanged.
    /// </summary>
    bool isDirty_Collection = false;

    /// <summary>
    /// Recounts from the collection while keeping the current scroll offset. The count is the
    /// larger of ItemsCount and DisplayCount, so the list never reports fewer than DisplayCount
    /// entries.
    /// </summary>
    protected virtual void OnItemChanged()
    {
        ShowPositionToStartPosition();

        if (_collection != null)
        {
            if (_collection.ItemsCount < _collection.DisplayCount)
            {
                RealItemCount = _collection.DisplayCount;
            }
            else
            {
                RealItemCount = _collection.ItemsCount;
            }
        }
        isDirty_Collection = false;
    }

    /// <summary>
    /// Insert, remove and clear only mark the list dirty; the recount happens in the next Update.
    /// </summary>
    protected virtual void OnItemInsert(int position, EZData.Context itemContext)
    {
        isDirty_Collection = true;
    }

    protected virtual void OnItemRemove(int position)
    {
        isDirty_Collection = true;
    }

    protected virtual void OnItemClear()
    {
        isDirty_Collection = true;
    }
}
