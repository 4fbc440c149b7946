using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RsUILayout - 스크롤 뷰
/// UIPanel 의 클리핑 영역을 보이는 영역으로 삼고, 보여줄 위치(ShowPosition)만큼 아이템들을 밀어서 그린다.
/// ShowPosition.x 는 오른쪽으로, ShowPosition.y 는 아래로 스크롤한 양 (0 ~ mMaxPosition)
/// </summary>
public class RsUILayoutScrollView : RsUILayout
{
	public enum eResizeKind
	{
		None,
		/// <summary>
		/// AutoSettingLayout 마다 보이는 영역에 맞춰 한 줄 아이템 개수를 다시 계산한다
		/// </summary>
		AutoGroup,
	}

	public delegate void OnDragNotification();

	/// <summary>
	/// 클리핑 영역을 가진 패널 (없으면 부모에서 찾는다)
	/// </summary>
	public UIPanel mPanel;

	/// <summary>
	/// 세로 스크롤바 (0 = 맨 위, 1 = 맨 아래)
	/// </summary>
	public UIProgressBar verticalScrollBar;

	/// <summary>
	/// 가로 스크롤바 (0 = 맨 왼쪽, 1 = 맨 오른쪽)
	/// </summary>
	public UIProgressBar horizontalScrollBar;

	public eResizeKind ResizeKind = eResizeKind.None;

	/// <summary>
	/// true 면 끌어도 스크롤하지 않는다 (편집 중 아이템을 끌 때)
	/// </summary>
	[NonSerialized]
	public bool SetStopDrag = false;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	/// <summary>
	/// 최대 스크롤 위치 (컨텐츠 크기 - 보이는 영역 크기)
	/// </summary>
	[NonSerialized]
	public Vector2 mMaxPosition = Vector2.zero;

	/// <summary>
	/// 레이아웃 방향 (BeginLayoutScroll)
	/// </summary>
	protected eRsLayoutDir mScrollDir = eRsLayoutDir.Vertical;

	protected Vector2 mShowPosition = Vector2.zero;
	protected Vector2 mStartPosition = Vector2.zero;

	protected bool mIsPressed = false;
	protected bool mIsDragging = false;

	// FocusLayoutRect 의 이동
	protected bool mIsMoving = false;
	protected Vector2 mMoveFrom;
	protected Vector2 mMoveTo;
	protected float mMoveDuration;
	protected float mMoveTime;

	protected float mLastVerticalBarValue = -1f;
	protected float mLastHorizontalBarValue = -1f;

	public override eRsLayoutClippingKind LayoutClippingKind
	{
		get { return eRsLayoutClippingKind.Clipping; }
	}

	public override Rect LayoutClipRealRect
	{
		get
		{
			m_LayoutClipViewRect = CalculateClipRect();
			return m_LayoutClipViewRect;
		}
	}

	/// <summary>
	/// 컨텐츠의 시작(왼쪽 위) = 클리핑 영역의 왼쪽 위
	/// </summary>
	public override Vector2 LayoutStartOffset
	{
		get
		{
			Rect clip = LayoutClipRealRect;
			m_LayoutStartOffset = new Vector2(clip.xMin, clip.yMax);
			return m_LayoutStartOffset;
		}
	}

	/// <summary>
	/// 보이는 영역 크기
	/// </summary>
	public Vector2 ViewSize
	{
		get
		{
			Rect clip = LayoutClipRealRect;
			return new Vector2(clip.width, clip.height);
		}
	}

	public bool shouldMoveVertically
	{
		get { return TotalHeight > ViewSize.y + 0.5f; }
	}

	public bool shouldMoveHorizontally
	{
		get { return TotalWidth > ViewSize.x + 0.5f; }
	}

	protected override void OnAwakeLayout()
	{
		FindPanel();
		CalculateAutoLayoutItemCountForLine();
	}

	/// <summary>
	/// 처음 보일 때 다시 배치 (보이기 전에 채운 아이템은 위젯을 찾지 못해 자리를 잡지 못했다)
	/// </summary>
	protected override void OnStartLayout()
	{
		RefreshScrollView(true);
	}

	protected UIPanel FindPanel()
	{
		if (mPanel == null)
		{
			mPanel = GetComponent<UIPanel>();
			if (mPanel == null)
				mPanel = RsUtil.FindInParents<UIPanel>(gameObject);
		}
		return mPanel;
	}

	/// <summary>
	/// 패널의 클리핑 영역을 이 레이아웃의 로컬 좌표로
	/// </summary>
	protected Rect CalculateClipRect()
	{
		UIPanel panel = FindPanel();
		if (panel == null)
		{
			return new Rect(0f, -Screen.height, Screen.width, Screen.height);
		}

		Vector4 cr = panel.finalClipRegion;
		Transform panelTrans = panel.transform;
		Vector3 min = panelTrans.TransformPoint(new Vector3(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f, 0f));
		Vector3 max = panelTrans.TransformPoint(new Vector3(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f, 0f));
		min = mTrans.InverseTransformPoint(min);
		max = mTrans.InverseTransformPoint(max);
		return Rect.MinMaxRect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Max(min.x, max.x), Mathf.Max(min.y, max.y));
	}

	/// <summary>
	/// 오토 레이아웃 아이템 크기로부터 한 줄에 들어갈 개수 계산
	/// </summary>
	protected void CalculateAutoLayoutItemCountForLine()
	{
		RsUILayoutBasePrefab prefab = GetBasePrefab(AutolayoutItemPrefabNum);
		if (prefab == null)
			return;

		Vector2 view = ViewSize;
		float cell;
		float length;
		if (AutoLayoutDirection == eRsLayoutDir.Vertical)
		{
			cell = prefab.Width + prefab.AdjustWidth;
			length = view.x;
		}
		else
		{
			cell = prefab.Height + prefab.AdjustHeight;
			length = view.y;
		}

		if (cell > 0f)
			AutoLayoutItemCountForLine = Mathf.Max(1, Mathf.FloorToInt((length + 0.5f) / cell));
	}

	//--------------------------------------------------------------------------------------
	// 레이아웃 구성

	/// <summary>
	/// 스크롤 레이아웃 시작, saveShowPosition 이 false 면 보여줄 위치를 처음으로
	/// </summary>
	public RsUILayoutMain BeginLayoutScroll(eRsLayoutDir dir, bool saveShowPosition = false, Transform target = null)
	{
		mScrollDir = dir;
		mIsMoving = false;
		if (!saveShowPosition)
			mShowPosition = Vector2.zero;

		return BeginLayout(dir, target);
	}

	/// <summary>
	/// 스크롤 레이아웃 종료 - 크기를 계산하고 스크롤 범위를 갱신한다
	/// </summary>
	public void EndLayoutScroll()
	{
		EndLayout();
		UpdateMaxPosition();
	}

	/// <summary>
	/// 방향 기준 간격 추가 (세로면 높이, 가로면 너비)
	/// </summary>
	/// <summary>
	/// 스크롤 방향 기준 간격 추가
	/// </summary>
	public void AddSpace(int size)
	{
		AddSpace(mScrollDir, size);
	}

	/// <summary>
	/// 방향 기준 간격 붙이기 (세로면 높이, 가로면 너비)
	/// </summary>
	public void AttachSpace(RsUILayoutRect parentRect, int size, eRsLayoutDir dir)
	{
		if (dir == eRsLayoutDir.Vertical)
			AttachSpace(parentRect, 1, size);
		else
			AttachSpace(parentRect, size, 1);
	}

	public void AddSpace(eRsLayoutDir dir, int size)
	{
		if (dir == eRsLayoutDir.Vertical)
			AddSpace(1, size);
		else
			AddSpace(size, 1);
	}

	/// <summary>
	/// 오토 레이아웃 - AutoLayoutDirection 방향으로 스크롤하고, 한 줄에 AutoLayoutItemCountForLine 개씩
	/// AutolayoutItemPrefabNum 아이템을 배치한다. 배치된 아이템 목록을 돌려준다.
	/// </summary>
	public List<RsUILayoutItem> AutoSettingLayout<T>(bool isSaveScroll, int dataTotalCount, IList<T> itemDatas) where T : RsUILayoutItem.DrawData
	{
		List<RsUILayoutItem> items = new List<RsUILayoutItem>();

		if (ResizeKind == eResizeKind.AutoGroup)
			CalculateAutoLayoutItemCountForLine();

		if (isSaveScroll)
			ShowPositionToStartPosition();

		BeginLayoutScroll(AutoLayoutDirection, isSaveScroll);

		RsUILayoutBasePrefab itemPrefab = GetBasePrefab(AutolayoutItemPrefabNum);
		RsUILayoutBasePrefab groupPrefab = AutolayoutGroupPrefabNum >= 0 ? GetBasePrefab(AutolayoutGroupPrefabNum) : null;
		Type groupType = groupPrefab != null ? groupPrefab.PrefabType : null;

		if (itemPrefab != null && itemDatas != null)
		{
			bool vertical = AutoLayoutDirection == eRsLayoutDir.Vertical;
			int countForLine = Mathf.Max(1, AutoLayoutItemCountForLine);
			int total = Mathf.Min(dataTotalCount, itemDatas.Count);

			if (vertical && MainTopSpace > 0) AddSpace(1, MainTopSpace);
			if (!vertical && MainLeftSpace > 0) AddSpace(MainLeftSpace, 1);

			for (int i = 0; i < total; i += countForLine)
			{
				string lineName = string.Format("{0}_AutoLine_{1}", name, i / countForLine);
				if (vertical)
					BeginHorizontal(lineName, eRsLayoutAlign.TopLeft, -1, groupType, null);
				else
					BeginVertical(lineName, eRsLayoutAlign.TopLeft, -1, groupType, null);

				for (int j = i; j < i + countForLine && j < total; ++j)
				{
					RsUILayoutItem item = AddItem(itemPrefab.PrefabType, itemDatas[j]);
					if (item != null)
					{
						items.Add(item);
						RegisterLayoutItem(item);
					}
				}

				if (vertical)
					EndHorizontal();
				else
					EndVertical();

				if (AutoLayoutGroupSpacing != 0 && i + countForLine < total)
				{
					if (vertical)
						AddSpace(1, AutoLayoutGroupSpacing);
					else
						AddSpace(AutoLayoutGroupSpacing, 1);
				}
			}

			if (vertical && MainBottomSpace > 0) AddSpace(1, MainBottomSpace);
			if (!vertical && MainRightSpace > 0) AddSpace(MainRightSpace, 1);
		}

		EndLayoutScroll();

		if (isSaveScroll)
			ApplyStartPosition();
		else
			RefreshScrollView();

		return items;
	}

	public List<RsUILayoutItem> AutoSettingLayoutArray<T>(bool saveShowPosition, int count, T[] datas) where T : RsUILayoutItem.DrawData
	{
		return AutoSettingLayout<T>(saveShowPosition, count, datas);
	}

	/// <summary>
	/// 블록 레이아웃 - 한 줄에 countForLine 칸, 데이터마다 wCount 칸을 차지한다.
	/// 줄의 남는 칸은 emptyType 아이템으로 채운다.
	/// </summary>
	public List<RsUILayoutItem> SetBlockLayoutView<T>(Type slotType, Type emptyType, List<T> datas, int countForLine, eRsLayoutDir dir, eRsLayoutAlign align) where T : RsUILayoutItem.DrawData
	{
		List<RsUILayoutItem> items = new List<RsUILayoutItem>();
		countForLine = Mathf.Max(1, countForLine);
		bool vertical = dir == eRsLayoutDir.Vertical;

		BeginLayoutScroll(dir, true);
		if (vertical && MainTopSpace > 0) AddSpace(1, MainTopSpace);
		if (!vertical && MainLeftSpace > 0) AddSpace(MainLeftSpace, 1);

		int used = countForLine;
		int lineIndex = 0;
		RsUILayoutGroup line = null;
		for (int i = 0; datas != null && i < datas.Count; ++i)
		{
			T data = datas[i];
			int cells = Mathf.Clamp(data.wCount, 1, countForLine);
			if (used + cells > countForLine)
			{
				if (line != null)
					FillEmpty(line, emptyType, countForLine - used);
				line = vertical
					? AttachHorizontal(MainLayoutGroup, string.Format("{0}_Block_{1}", name, lineIndex++), align)
					: AttachVertical(MainLayoutGroup, string.Format("{0}_Block_{1}", name, lineIndex++), align);
				used = 0;
			}

			RsUILayoutItem item = vertical
				? AttachItem(line, slotType, data, align, cells, Mathf.Max(1, data.hCount))
				: AttachItem(line, slotType, data, align, Mathf.Max(1, data.hCount), cells);
			if (item != null)
			{
				items.Add(item);
				RegisterLayoutItem(item);
			}
			used += cells;
		}
		if (line != null)
			FillEmpty(line, emptyType, countForLine - used);

		if (vertical && MainBottomSpace > 0) AddSpace(1, MainBottomSpace);
		if (!vertical && MainRightSpace > 0) AddSpace(MainRightSpace, 1);
		EndLayoutScroll();
		RefreshScrollView();
		return items;
	}

	private void FillEmpty(RsUILayoutGroup line, Type emptyType, int cells)
	{
		if (emptyType == null)
			return;
		for (int i = 0; i < cells; ++i)
			AttachItem(line, emptyType, null);
	}

	//--------------------------------------------------------------------------------------
	// 스크롤 위치

	protected void UpdateMaxPosition()
	{
		Vector2 view = ViewSize;
		mMaxPosition.x = Mathf.Max(0f, TotalWidth - view.x);
		mMaxPosition.y = Mathf.Max(0f, TotalHeight - view.y);
	}

	protected Vector2 ClampShowPosition(Vector2 pos)
	{
		pos.x = Mathf.Clamp(pos.x, 0f, mMaxPosition.x);
		pos.y = Mathf.Clamp(pos.y, 0f, mMaxPosition.y);
		return pos;
	}

	/// <summary>
	/// 현재 보여주는 위치
	/// </summary>
	public Vector2 GetShowPosition()
	{
		return mShowPosition;
	}

	/// <summary>
	/// 보여줄 위치 변경 (pos + addPos), refresh 가 true 면 바로 다시 그린다
	/// </summary>
	public void SetShowPosition(Vector2 pos, Vector2 addPos = default(Vector2), bool refresh = true)
	{
		mIsMoving = false;
		UpdateMaxPosition();
		mShowPosition = ClampShowPosition(pos + addPos);
		if (refresh)
			RefreshScrollView();
	}

	/// <summary>
	/// 현재 보여주는 위치를 시작 위치로 기억
	/// </summary>
	public void ShowPositionToStartPosition()
	{
		mStartPosition = mShowPosition;
	}

	public void ClearStartPosition()
	{
		mStartPosition = Vector2.zero;
	}

	/// <summary>
	/// 기억한 시작 위치로 이동
	/// </summary>
	public void ApplyStartPosition()
	{
		SetShowPosition(mStartPosition);
	}

	/// <summary>
	/// 스크롤 범위를 다시 계산하고 화면 갱신
	/// </summary>
	public void RefreshScrollView()
	{
		RefreshScrollView(false, true);
	}

	/// <summary>
	/// relayout 이면 크기부터 다시 계산하고, clampPosition 이면 보여줄 위치를 스크롤 범위 안으로 맞춘다
	/// </summary>
	public void RefreshScrollView(bool relayout, bool clampPosition = true)
	{
		if (MainLayoutGroup == null)
			return;

		if (relayout)
			IsRelativeDirty = true;

		UpdateMaxPosition();
		if (clampPosition)
			mShowPosition = ClampShowPosition(mShowPosition);
		Refresh(new Vector2(-mShowPosition.x, mShowPosition.y));
		UpdateMaxPosition();
		UpdateScrollBars();
	}

	/// <summary>
	/// 아이템이 보이는 영역의 align 위치에 오도록 스크롤
	/// </summary>
	public void FocusLayoutRect(RsUILayoutRect rect, eRsLayoutAlign align = eRsLayoutAlign.Center, float duration = 0f)
	{
		if (rect == null || MainLayoutGroup == null)
			return;

		UpdateMaxPosition();
		Vector2 view = ViewSize;
		Rect r = rect.mViewRect;
		Vector2 target = mShowPosition;

		switch (align)
		{
			case eRsLayoutAlign.TopLeft: target = new Vector2(r.xMin, r.yMin); break;
			case eRsLayoutAlign.Top: target = new Vector2(r.center.x - view.x * 0.5f, r.yMin); break;
			case eRsLayoutAlign.TopRight: target = new Vector2(r.xMax - view.x, r.yMin); break;
			case eRsLayoutAlign.Left: target = new Vector2(r.xMin, r.center.y - view.y * 0.5f); break;
			case eRsLayoutAlign.Center: target = new Vector2(r.center.x - view.x * 0.5f, r.center.y - view.y * 0.5f); break;
			case eRsLayoutAlign.Right: target = new Vector2(r.xMax - view.x, r.center.y - view.y * 0.5f); break;
			case eRsLayoutAlign.BottomLeft: target = new Vector2(r.xMin, r.yMax - view.y); break;
			case eRsLayoutAlign.Bottom: target = new Vector2(r.center.x - view.x * 0.5f, r.yMax - view.y); break;
			case eRsLayoutAlign.BottomRight: target = new Vector2(r.xMax - view.x, r.yMax - view.y); break;
		}

		// 스크롤 방향이 아닌 축은 움직이지 않는다
		if (mScrollDir == eRsLayoutDir.Vertical)
			target.x = mShowPosition.x;
		else
			target.y = mShowPosition.y;

		target = ClampShowPosition(target);

		if (duration <= 0f)
		{
			SetShowPosition(target);
		}
		else
		{
			mIsMoving = true;
			mMoveFrom = mShowPosition;
			mMoveTo = target;
			mMoveDuration = duration;
			mMoveTime = 0f;
		}
	}

	/// <summary>
	/// 월드 좌표가 보이는 영역 안에 있는지
	/// </summary>
	public bool IsInClippingRect(float worldX, float worldY)
	{
		Vector3 local = mTrans.InverseTransformPoint(new Vector3(worldX, worldY, mTrans.position.z));
		return LayoutClipRealRect.Contains(new Vector2(local.x, local.y));
	}

	/// <summary>
	/// 보이는 영역 가운데에 가장 가까운 T 아이템
	/// </summary>
	public RsUILayoutDrawItem GetCenterLayoutItem<T>() where T : RsUILayoutDrawItem
	{
		Rect clip = LayoutClipRealRect;
		Vector2 center = clip.center;
		RsUILayoutDrawItem best = null;
		float bestDistance = float.MaxValue;

		List<T> items = FindDrawItems<T>(true, false);
		for (int i = 0; i < items.Count; ++i)
		{
			Vector3 pos = items[i].transform.localPosition;
			float distance = (new Vector2(pos.x, pos.y) - center).sqrMagnitude;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = items[i];
			}
		}
		return best;
	}

	/// <summary>
	/// 사용중인 모든 아이템의 정보 갱신 이벤트 실행
	/// </summary>
	public void EventExecuteUpdateInfos()
	{
		List<RsUILayoutDrawItem> items = FindDrawItems<RsUILayoutDrawItem>(true, true);
		for (int i = 0; i < items.Count; ++i)
		{
			items[i].EventExecuteUpdateInfo();
		}
	}

	/// <summary>
	/// 오버레이 연출 보이기/숨기기
	/// </summary>
	public void SetOverlaySubState(bool show, bool instant = false)
	{
		if (OverlaySubState == null)
			return;
		OverlaySubState.SetState(show ? OverlaySubState_ShowName : OverlaySubState_HideName, instant);
	}

	//--------------------------------------------------------------------------------------
	// 터치

	public override void OnPressLayoutItem(bool pressed)
	{
		mIsPressed = pressed;
		if (pressed)
		{
			mIsMoving = false;
		}
		else if (mIsDragging)
		{
			mIsDragging = false;
			if (onDragFinished != null)
				onDragFinished();
		}
	}

	public override void OnDragLayoutItem(Vector2 delta)
	{
		if (SetStopDrag)
			return;

		if (!mIsDragging)
		{
			mIsDragging = true;
			if (onDragStarted != null)
				onDragStarted();
		}

		// 위로 끌면(delta.y > 0) 아래 내용이 보인다, 왼쪽으로 끌면(delta.x < 0) 오른쪽 내용이 보인다
		Vector2 pos = mShowPosition;
		if (mScrollDir == eRsLayoutDir.Vertical)
			pos.y += delta.y;
		else
			pos.x -= delta.x;
		SetShowPosition(pos);
	}

	public override void OnScrollLayoutItem(float delta)
	{
		Vector2 pos = mShowPosition;
		if (mScrollDir == eRsLayoutDir.Vertical)
			pos.y -= delta * 100f;
		else
			pos.x -= delta * 100f;
		SetShowPosition(pos);
	}

	void OnPress(bool pressed)
	{
		OnPressLayoutItem(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		OnDragLayoutItem(delta);
	}

	void OnScroll(float delta)
	{
		OnScrollLayoutItem(delta);
	}

	protected override void OnUpdateLayout()
	{
		if (mIsMoving)
		{
			mMoveTime += Time.deltaTime;
			float t = mMoveDuration > 0f ? Mathf.Clamp01(mMoveTime / mMoveDuration) : 1f;
			mShowPosition = ClampShowPosition(Vector2.Lerp(mMoveFrom, mMoveTo, t));
			if (t >= 1f)
				mIsMoving = false;
			RefreshScrollView();
			return;
		}

		// 스크롤바를 다른 곳에서 옮겼다면 따라간다
		bool changed = false;
		Vector2 pos = mShowPosition;
		if (verticalScrollBar != null && !Mathf.Approximately(verticalScrollBar.value, mLastVerticalBarValue))
		{
			pos.y = verticalScrollBar.value * mMaxPosition.y;
			changed = true;
		}
		if (horizontalScrollBar != null && !Mathf.Approximately(horizontalScrollBar.value, mLastHorizontalBarValue))
		{
			pos.x = horizontalScrollBar.value * mMaxPosition.x;
			changed = true;
		}
		if (changed)
			SetShowPosition(pos);
	}

	protected void UpdateScrollBars()
	{
		if (verticalScrollBar != null)
		{
			verticalScrollBar.value = mMaxPosition.y > 0f ? mShowPosition.y / mMaxPosition.y : 0f;
			mLastVerticalBarValue = verticalScrollBar.value;
		}
		if (horizontalScrollBar != null)
		{
			horizontalScrollBar.value = mMaxPosition.x > 0f ? mShowPosition.x / mMaxPosition.x : 0f;
			mLastHorizontalBarValue = horizontalScrollBar.value;
		}
	}
}
