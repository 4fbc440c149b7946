using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// RsUILayout
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// 아이템이 생성될 오브젝트
	/// </summary>
	private Transform m_ItemAttachTarget;

	/// <summary>
	/// 사용중인 아이템들이 달릴 공간
	/// </summary>
	private Transform m_ItemUseNode;

	/// <summary>
	/// 미사용중인 아이템들이 달릴 공간
	/// </summary>
	private Transform m_ItemUnUnseNode;

	public enum eRegisterKind
	{
		None,
		List,
		/// <summary>
		/// UniqueKey가 사용돼야함
		/// </summary>
		UniqueKeyDic,
	};

	/// <summary>
	/// LayoutPrefab에 사용될 원본 프리팹
	/// </summary>
	public RsUILayoutDrawItemPrefabInfo[] m_LayoutBasePrefab;

	/// <summary>
	/// 오토 글루핑 아이템 ArrayNum
	/// </summary>
	public int AutolayoutItemPrefabNum = 0;

	/// <summary>
	/// 오토 글루핑 그룹 ArrayNum
	/// </summary>
	public int AutolayoutGroupPrefabNum = -1;

	/// <summary>
	/// 오토 글루핑 프레임 ArrayNum
	/// </summary>
	public int AutolayoutFramePrefabNum = -1;

	/// <summary>
	/// 오토 레이아웃 가로
	/// </summary>
	public eRsLayoutDir AutoLayoutDirection = eRsLayoutDir.Horizontal;

	/// <summary>
	/// 오토 레이아웃 줄간격, 가로시엔 여백이 넓어지며 세로시엔 좁아진다
	/// </summary>
	public int AutoLayoutGroupSpacing = 0;

	/// <summary>
	/// 오토 레이아웃 줄간격 수동셋팅, 옵션 (옵션끄면 Width가 계속 변한다.)
	/// </summary>
	public bool AutoLayoutGroupSizeFixMode = false;

	/// <summary>
	/// 오토 레이아웃시 한 줄단위에 필요한 아이템 개수
	/// </summary>
	[NonSerialized]
	public int AutoLayoutItemCountForLine = 1;

	/// <summary>
	/// 오토 레이아웃시 미리 생성할 아이템 갯수
	/// </summary>
	[NonSerialized]
	public int AutolayoutMakeItemCount = 7;

	/// <summary>
	/// 오버레이 보여지는 위치
	/// </summary>
	public eRsLayoutOverlayPos OverlayPosKind;

	/// <summary>
	/// 스크롤에 오버레이로 보여줄 연출 - Show 상태명
	/// </summary>
	[RsEnumString(typeof(eRsUISubState), true)]
	public string OverlaySubState_ShowName = "LayoutOverlay_Show";

	/// <summary>
	/// 스크롤에 오버레이로 보여줄 연출 - Hide 상태명
	/// </summary>
	[RsEnumString(typeof(eRsUISubState), true)]
	public string OverlaySubState_HideName = "LayoutOverlay_Hide";

	/// <summary>
	/// 스크롤에 오버레이로 보여줄 연출 애니
	/// </summary>
	public RsUISubState OverlaySubState;

	/// <summary>
	/// 오버레이가 상단에 보일 경우 스크롤영역으로부터 떨어질 간격
	/// </summary>
	public int OverlaySpace = 0;

	/// <summary>
	/// 오버레이 화면 갱신 임계값
	/// </summary>
	public float OverlayApplyThreshold = 2.0f;

	/// <summary>
	/// OverlayPosKind와 PositionOffset이 일치되는지 체크
	/// </summary>
	public bool OverlayShowPosMatch = false;

	/// <summary>
	/// 블록이 지워진 이후에 이동될 월드 포지션
	/// </summary>
	public static Vector3 UnUsedItemWorldPos = new Vector3(-1000.0f, -1000.0f, -1000.0f);

	/// <summary>
	/// 아이템들이 달릴 대상
	/// </summary>
	public Transform ItemAttachTarget
	{
		// Lazily resolves the attach target to this transform and creates the UseNode and
		// UnUseNode children on first access, so the pool nodes exist before any item is parented.
		get
		{
			if (m_ItemAttachTarget == null)
			{
				m_ItemAttachTarget = mTrans;

				m_ItemUseNode = RsUtil.FindChildOrMake(m_ItemAttachTarget, "UseNode");
				m_ItemUnUnseNode = RsUtil.FindChildOrMake(m_ItemAttachTarget, "UnUseNode");

				// The unused node is parked at UnUsedItemWorldPos, so pooled items that stay under
				// it sit far outside the visible area.
				m_ItemUnUnseNode.position = UnUsedItemWorldPos;
			}

			return m_ItemAttachTarget;
		}
		set
		{
			// A null value falls back to this component's own transform, so the target is never
			// left null after a set.
			if (value != null)
			{
				m_ItemAttachTarget = value;
			}
			else
			{
				m_ItemAttachTarget = mTrans;
			}

			// The child nodes are looked up again under the new target on every set, so the use
			// and unuse nodes always belong to the current target.
			m_ItemUseNode = RsUtil.FindChildOrMake(m_ItemAttachTarget, "UseNode");
			m_ItemUnUnseNode = RsUtil.FindChildOrMake(m_ItemAttachTarget, "UnUseNode");

			m_ItemUnUnseNode.position = UnUsedItemWorldPos;
		}
	}

	/// <summary>
	/// 현재 스크롤내에 존재하는 아이템들이 달릴 세븟나
	/// </summary>
	private Transform UseAttachNode
	{
		get
		{
			return m_ItemUseNode;
		}
	}

	/// <summary>
	/// 현재 스크롤내에 존재하지 않는 아이템들이 달릴 세븟나
	/// </summary>
	private Transform UnUseAttachNode
	{
		get
		{
			return m_ItemUnUnseNode;
		}
	}
}


/// <summary>
/// RsUILayout - 레이아웃 그리기
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// 생성 리스트로부터 한 종류의 아이템 생성
	/// </summary>
	/// <param name="basePrefabType"></param>
	/// <param name="immediateUse"></param>
	private RsUILayoutDrawItem MakeItem(Type basePrefabType, bool immediateUse)
	{
		// Ensures the prefab list is registered before the lookup; otherwise GetBasePrefab would
		// find nothing on a fresh component.
		InitBasePrefab();

		RsUILayoutDrawItem item = null;
		RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
		if (prefabType == null)
			return null;

		// Returns null before instantiating when the type has no registered prefab, so callers
		// must handle a null item.
		GameObject makeItem = RsUtil.PrefabToGameObject(prefabType.mObject, true, "RsUILayout.MakeItem");
		makeItem.SetActive(true);

		item = makeItem.GetComponent<RsUILayoutDrawItem>();
		// CreateIndex is stamped before the prefab counter is incremented below, so the first item
		// of a type gets the counter's starting value and each later one gets the next value.
		item.CreateIndex = prefabType.CreateIndex;

		// An item made for immediate use is parented to UseNode and a pre-made one to UnUseNode;
		// NGUI is told about the parent change so widgets rebind to the right panel.
		if (immediateUse)
		{
			if (item.transform.parent != UseAttachNode)
			{
				item.transform.parent = UseAttachNode;
				NGUITools.MarkParentAsChanged(item.gameObject);
			}
		}
		else
		{
			if (item.transform.parent != UnUseAttachNode)
			{
				item.transform.parent = UnUseAttachNode;
				NGUITools.MarkParentAsChanged(item.gameObject);
			}
		}

		// The local transform is reset first, then the world position is moved to the unused spot;
		// an immediately used item gets its real local position from UseItem afterwards.
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		item.transform.position = UnUsedItemWorldPos;

		item.mLayoutSystem = this;

		// Every child widget is marked dirty so NGUI redraws the fresh instance under its new
		// parent.
		UIWidget[] widgets = makeItem.GetComponentsInChildren<UIWidget>();
		if (widgets != null && widgets.Length > 0)
		{
			for (int i = 0; i < widgets.Length; ++i)
			{
				widgets[i].SetDirty();
			}
		}
		item.OnCreateDrawItem();

		prefabType.CreateIndex++;

		return item;
	}

	/// <summary>
	/// 미리 아이템을 생성시킨다
	/// </summary>
	/// <param name="basePrefabType"></param>
	/// <param name="preMakeCount"></param>
	private void PreMakeItem(Type basePrefabType, int preMakeCount)
	{
		// Pre-made items go only into the remain pool; the used pool is fetched just so both
		// entries exist for the type.
		Dictionary<int, RsUILayoutDrawItem> remainDic = null;
		Dictionary<int, RsUILayoutDrawItem> usedDic = null;
		GetPrefabDic(basePrefabType, out remainDic, out usedDic);

		RsUILayoutDrawItem newItem = null;
		for (int i = 0; i < preMakeCount; ++i)
		{
			newItem = MakeItem(basePrefabType, false);

			if (newItem != null)
			{
				// Instance IDs are the pool keys, so a duplicate ID is skipped rather than added
				// twice, which would throw.
				if (remainDic.ContainsKey(newItem.GetInstanceID()))
				{
					// 이 오브젝트는 이미 저장되어 있습니다!
					continue;
				}
				remainDic.Add(newItem.GetInstanceID(), newItem);
			}
		}
	}

	/// <summary>
	/// 생성 리스트로부터 한 종류의 아이템 생성 (RegistCount == 0 인 경우만 생성)
	/// </summary>
	/// <param name="basePrefabType"></param>
	/// <param name="localPos"></param>
	/// <param name="owner"></param>
	public RsUILayoutDrawItem UseItem(Type basePrefabType, Vector3 localPos, RsUILayoutItem owner)
	{
		// Takes the first pooled item the enumerator yields; dictionary order is not meaningful,
		// so any free item may be reused.
		InitBasePrefab();

		RsUILayoutDrawItem item = null;
		Dictionary<int, RsUILayoutDrawItem> remainDic = null;
		Dictionary<int, RsUILayoutDrawItem> usedDic = null;
		GetPrefabDic(basePrefabType, out remainDic, out usedDic);

		if (remainDic.Count > 0)
		{
			IDictionaryEnumerator iter = remainDic.GetEnumerator();

			if (iter.MoveNext())
			{
				item = iter.Value as RsUILayoutDrawItem;
				// The item is removed from the remain pool before reuse so it is never in both
				// pools at once.
				remainDic.Remove(item.GetInstanceID());
			}

			item.gameObject.SetActive(true);
			if (item.transform.parent != UseAttachNode)
			{
				item.transform.parent = UseAttachNode;
				NGUITools.MarkParentAsChanged(item.gameObject);
			}
		}
		else
		{
			// With an empty pool a new instance is made directly under UseNode; this may return
			// null when the type is unregistered.
			item = MakeItem(basePrefabType, true);
		}

		if (item != null)
		{
			if (usedDic.ContainsKey(item.GetInstanceID()))
			{
				// 이 오브젝트는 이미 저장되어 있습니다!
			}
			else
			{
				usedDic.Add(item.GetInstanceID(), item);
			}

			// The local position is set before OnSpawnedDrawItem so the spawn callback sees the
			// final placement.
			item.transform.localPosition = localPos;

			eRsLayoutSpawnResult spawnResult = item.OnSpawnedDrawItem(owner);
			// When the item reports UpdateRect, its drawn size plus the prefab's adjust padding
			// becomes the owner's view rect. For example, drawHeight 80 with AdjustHeight 10 gives
			// 90.
			if (spawnResult == eRsLayoutSpawnResult.UpdateRect)
			{
				float width = item.drawWidth;
				float height = item.drawHeight;

				RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
				if (prefabType != null)
				{
					width += prefabType.AdjustWidth;
					height += prefabType.AdjustHeight;
				}

				// The dirty flag is raised only on a real size change, which makes EndLayout and
				// Refresh run the layout pass again.
				if (owner.mViewRect.width != width || owner.mViewRect.height != height)
				{
					owner.mViewRect.width = width;
					owner.mViewRect.height = height;
					IsRelativeDirty = true;
				}
			}
		}

		return item;
	}

	/// <summary>
	/// 사용중인 아이템을 미사용으로 돌림
	/// </summary>
	/// <param name="basePrefabType"></param>
	/// <param name="item"></param>
	public void UnUseItem(Type basePrefabType, RsUILayoutDrawItem item)
	{
		// Missing pools are created here so the lookups below never fail, even for a type never
		// used before.
		Dictionary<int, RsUILayoutDrawItem> remainDic;
		if (!mRemainItemDic.TryGetValue(basePrefabType, out remainDic))
		{
			remainDic = new Dictionary<int, RsUILayoutDrawItem>();
			mRemainItemDic.Add(basePrefabType, remainDic);
		}

		Dictionary<int, RsUILayoutDrawItem> usedDic;
		if (!mUsedItemDic.TryGetValue(basePrefabType, out usedDic))
		{
			usedDic = new Dictionary<int, RsUILayoutDrawItem>();
			mUsedItemDic.Add(basePrefabType, usedDic);
		}

		// Items that are not in the used pool are ignored, so calling this twice, or with a
		// foreign item, does nothing.
		if (usedDic.ContainsKey(item.GetInstanceID()) == false)
			return;

		usedDic.Remove(item.GetInstanceID());

		if (remainDic.ContainsKey(item.GetInstanceID()))
			return;

		// The item is reparented and moved off-screen before OnDespawnedDrawItem and deactivated
		// last, so the callback still runs on an active object.
		if (item.transform.parent != UnUseAttachNode)
		{
			item.transform.parent = UnUseAttachNode;
			NGUITools.MarkParentAsChanged(item.gameObject);
		}

		item.transform.position = UnUsedItemWorldPos;
		remainDic.Add(item.GetInstanceID(), item);

		item.OnDespawnedDrawItem();

		item.gameObject.SetActive(false);
	}

	/// <summary>
	/// 사용된 모든 아이템을 미사용으로 돌림
	/// </summary>
	public void UnUseItemAll()
	{
		// Every used item of every type moves to its remain pool, and each used dictionary is
		// emptied after its loop; it is not changed while being enumerated.
		IDictionaryEnumerator iterBase = mUsedItemDic.GetEnumerator();
		while (iterBase.MoveNext())
		{
			Type basePrefabType = iterBase.Key as Type;
			Dictionary<int, RsUILayoutDrawItem> usedDic = iterBase.Value as Dictionary<int, RsUILayoutDrawItem>;

			Dictionary<int, RsUILayoutDrawItem> remainDic = null;
			if (!mRemainItemDic.TryGetValue(basePrefabType, out remainDic))
			{
				remainDic = new Dictionary<int, RsUILayoutDrawItem>();
				mRemainItemDic.Add(basePrefabType, remainDic);
			}

			IEnumerator<KeyValuePair<int, RsUILayoutDrawItem>> iter = usedDic.GetEnumerator();
			while (iter.MoveNext())
			{
				KeyValuePair<int, RsUILayoutDrawItem> pair = iter.Current;
				RsUILayoutDrawItem item = pair.Value;

				// UnUseAttachNode is null until ItemAttachTarget has been read or set, so
				// reparenting is skipped in that state.
				if (UnUseAttachNode != null)
				{
					if (item.transform.parent != UnUseAttachNode)
					{
						item.transform.parent = UnUseAttachNode;
						NGUITools.MarkParentAsChanged(item.gameObject);
					}
				}

				item.transform.position = UnUsedItemWorldPos;

				item.OnDespawnedDrawItem();

				item.gameObject.SetActive(false);
				// Add throws if the same instance ID is already in the remain pool; an item can
				// only be here when it also sat in the used pool.
				remainDic.Add(pair.Key, pair.Value);
			}

			usedDic.Clear();
		}
	}

	/// <summary>
	/// 아이템 검색하기
	/// </summary>
	/// <param name="onlyUsedItem"></param>
	/// <param name="checkAssignableFrom"></param>
	public List<T> FindDrawItems<T>(bool onlyUsedItem = true, bool checkAssignableFrom = false) where T : RsUILayoutDrawItem
	{
		// With checkAssignableFrom, every pool whose key type is T or derives from T is searched;
		// without it, only the pool keyed exactly by typeof(T) is searched. Used items always come
		// before remaining ones in the list.
		List<T> baseList = new List<T>();
		T item = null;

		Dictionary<int, RsUILayoutDrawItem> usedDic = null;

		if (checkAssignableFrom)
		{
			IDictionaryEnumerator iterBase = mUsedItemDic.GetEnumerator();
			while (iterBase.MoveNext())
			{
				Type usedType = (Type)iterBase.Key;

				usedDic = iterBase.Value as Dictionary<int, RsUILayoutDrawItem>;

				if (typeof(T).IsAssignableFrom(usedType) && usedDic != null)
				{
					IDictionaryEnumerator iter = usedDic.GetEnumerator();
					while (iter.MoveNext())
					{
						RsUILayoutDrawItem workItem = iter.Value as RsUILayoutDrawItem;

						item = workItem as T;

						if (item != null)
						{
							baseList.Add(item);
						}
					}
				}
			}
		}
		else
		{
			if (mUsedItemDic.TryGetValue(typeof(T), out usedDic))
			{
				IDictionaryEnumerator iter = usedDic.GetEnumerator();
				while (iter.MoveNext())
				{
					RsUILayoutDrawItem workItem = iter.Value as RsUILayoutDrawItem;

					item = workItem as T;

					if (item != null)
					{
						baseList.Add(item);
					}
				}
			}
		}

		// Inactive pooled items are appended only when onlyUsedItem is false.
		if (!onlyUsedItem)
		{
			Dictionary<int, RsUILayoutDrawItem> remainDic = null;

			if (checkAssignableFrom)
			{
				IDictionaryEnumerator iterBase = mRemainItemDic.GetEnumerator();
				while (iterBase.MoveNext())
				{
					Type usedType = (Type)iterBase.Key;

					remainDic = iterBase.Value as Dictionary<int, RsUILayoutDrawItem>;

					if (typeof(T).IsAssignableFrom(usedType) && remainDic != null)
					{
						IDictionaryEnumerator iter = remainDic.GetEnumerator();
						while (iter.MoveNext())
						{
							RsUILayoutDrawItem workItem = iter.Value as RsUILayoutDrawItem;

							item = workItem as T;

							if (item != null)
							{
								baseList.Add(item);
							}
						}
					}
				}
			}
			else
			{
				if (mRemainItemDic.TryGetValue(typeof(T), out remainDic))
				{
					IDictionaryEnumerator iter = remainDic.GetEnumerator();
					while (iter.MoveNext())
					{
						RsUILayoutDrawItem workItem = iter.Value as RsUILayoutDrawItem;

						item = workItem as T;

						if (item != null)
						{
							baseList.Add(item);
						}
					}
				}
			}
		}

		return baseList;
	}
}


/// <summary>
/// RsUILayout - 레이아웃 계산하기
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// 레이아웃 최상위 노드
	/// </summary>
	private RsUILayoutMain mMainLayoutGroup;

	public RsUILayoutMain MainLayoutGroup
	{
		get
		{
			return mMainLayoutGroup;
		}
	}

	/// <summary>
	/// 임시 부모 그룹
	/// </summary>
	private RsUILayoutGroup tempParentGroup;

	/// <summary>
	/// 임시 자식 그룹
	/// </summary>
	private RsUILayoutGroup tempCurrentGroup;

	/// <summary>
	/// 레이아웃 초기화
	/// </summary>
	public void ClearLayout(bool withDrawItem = false)
	{
		// Items are returned to the pools before registrations are cleared; the pools themselves
		// are kept for reuse.
		UnUseItemAll();
		UnRegisterLayoutItemAll();

		// Setting null resets the attach target to this transform and refetches its nodes.
		ItemAttachTarget = null;

		mMainLayoutGroup = null;
		tempParentGroup = null;
		tempCurrentGroup = null;
	}

	/// <summary>
	/// 레이아웃 시작
	/// </summary>
	public RsUILayoutMain BeginLayout(eRsLayoutDir dir, Transform target = null)
	{
		// The flag is set first so EndLayout will compute the new tree at least once.
		IsRelativeDirty = true;

		UnUseItemAll();
		UnRegisterLayoutItemAll();

		// The target is reassigned after all items are unused, so they are parked under the
		// previous target's unuse node.
		ItemAttachTarget = target;

		mMainLayoutGroup = new RsUILayoutMain(this, dir);
		tempParentGroup = null;
		tempCurrentGroup = mMainLayoutGroup;

		return mMainLayoutGroup;
	}

	/// <summary>
	/// 레이아웃 종료
	/// </summary>
	public void EndLayout()
	{
		if (mMainLayoutGroup == null)
			return;

		// Calculating can spawn items whose size change sets the flag again, so the loop repeats
		// until a pass leaves the layout stable.
		while (IsRelativeDirty)
		{
			IsRelativeDirty = false;

			mMainLayoutGroup.CalculateRelativeRect();
			mMainLayoutGroup.CalculateViewPos();
		}
	}

	/// <summary>
	/// 레이아웃 화면 갱신
	/// </summary>
	public void Refresh(Vector2 pos)
	{
		if (mMainLayoutGroup == null)
		{
			return;
		}

		// Pending size changes are resolved before clipping so clipping uses current rects.
		if (IsRelativeDirty)
		{
			mMainLayoutGroup.CalculateRelativeRect();
			mMainLayoutGroup.CalculateViewPos();
			IsRelativeDirty = false;
		}

		// Clipping is measured from the scroll position shifted by LayoutStartOffset, using the
		// subclass's clip kind and rect.
		mMainLayoutGroup.CalculateClipping(pos + LayoutStartOffset, LayoutClippingKind, LayoutClipRealRect, false);

		// Items spawned by clipping may resize and set the flag again, so relayout and clipping
		// repeat until stable.
		while (IsRelativeDirty)
		{
			IsRelativeDirty = false;

			mMainLayoutGroup.CalculateRelativeRect();
			mMainLayoutGroup.CalculateViewPos();
			mMainLayoutGroup.CalculateClipping(pos + LayoutStartOffset, LayoutClippingKind, LayoutClipRealRect, false);
		}

		OnRefreshAfter();
	}

	/// <summary>
	/// 레이아웃 화면 갱신 직후에 뭐할건지 적어주세요
	/// </summary>
	protected virtual void OnRefreshAfter() { }

	/// <summary>
	/// 현재 그룹 변경
	/// </summary>
	public void SetCurrentGroup(RsUILayoutGroup group)
	{
		// Requires a group with a parent of type RsUILayoutGroup; the cast throws on any other
		// parent type.
		tempParentGroup = (RsUILayoutGroup)group.mParent;
		tempCurrentGroup = group;
	}

	/// <summary>
	/// 부모대상지정
	/// </summary>
	public void ParentToCurrent()
	{
		// Steps one level up: the parent becomes current and the grandparent becomes parent. Past
		// the root, both end up null.
		RsUILayoutGroup backParent = tempParentGroup != null ? tempParentGroup.mParent as RsUILayoutGroup : null;
		RsUILayoutGroup backCurrent = tempParentGroup;

		tempParentGroup = backParent;
		tempCurrentGroup = backCurrent;
	}

	/// <summary>
	/// 새로운 그룹 추가 (Local Space 기준)
	/// </summary>
	public RsUILayoutGroup BeginVertical(
				string name,
				eRsLayoutAlign align = eRsLayoutAlign.Center,
				int insertPosition = -1,
				Type basePrefabType = null,
				RsUILayoutItem.DrawData drawData = null)
	{
		RsUILayoutGroup group = new RsUILayoutGroup(this, eRsLayoutDir.Vertical, name, align, basePrefabType, drawData);
		// Half of each adjust value goes on each side as spacing. For example, AdjustWidth 10
		// gives 5 on the left and 5 on the right.
		if (basePrefabType != null)
		{
			RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
			if (prefabType != null)
				group.SetSpacing(prefabType.AdjustWidth * 0.5f, prefabType.AdjustWidth * 0.5f, prefabType.AdjustHeight * 0.5f, prefabType.AdjustHeight * 0.5f);
		}

		// The current group becomes the parent for nesting. With no current and no parent group,
		// as before BeginLayout, the AttachChild call throws.
		if (tempCurrentGroup != null)
			tempParentGroup = tempCurrentGroup;

		tempCurrentGroup = group;

		tempParentGroup.AttachChild(group, insertPosition);

		return tempCurrentGroup;
	}

	/// <summary>
	/// 종료
	/// </summary>
	public void EndVertical()
	{
		// Only closes a vertical group, so mismatched End calls are ignored.
		if (tempCurrentGroup == null || tempCurrentGroup.mDir != eRsLayoutDir.Vertical)
			return;

		tempCurrentGroup.CalculateRelativeRect();

		// Current is cleared before ParentToCurrent, which restores both pointers from
		// tempParentGroup.
		tempCurrentGroup = null;
		ParentToCurrent();
	}

	/// <summary>
	/// 자식추가
	/// </summary>
	public RsUILayoutGroup AttachVertical(RsUILayoutRect parentRect,
					string name,
					eRsLayoutAlign align = eRsLayoutAlign.Center,
					int insertPosition = -1,
					Type basePrefabType = null,
					RsUILayoutItem.DrawData drawData = null)
	{
		if (parentRect == null)
			return null;

		RsUILayoutGroup newChild = new RsUILayoutGroup(this, eRsLayoutDir.Vertical, name, align, basePrefabType, drawData);
		if (basePrefabType != null)
		{
			RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
			if (prefabType != null)
				newChild.SetSpacing(prefabType.AdjustWidth * 0.5f, prefabType.AdjustWidth * 0.5f, prefabType.AdjustHeight * 0.5f, prefabType.AdjustHeight * 0.5f);
		}

		parentRect.AttachChild(newChild, insertPosition);

		return newChild;
	}

	/// <summary>
	/// 새로운 그룹 추가 (Local Space 기준)
	/// </summary>
	public RsUILayoutGroup BeginHorizontal(
			string name,
			eRsLayoutAlign align = eRsLayoutAlign.Center,
			int insertPosition = -1,
			Type basePrefabType = null,
			RsUILayoutItem.DrawData drawData = null)
	{
		RsUILayoutGroup group = new RsUILayoutGroup(this, eRsLayoutDir.Horizontal, name, align, basePrefabType, drawData);
		if (basePrefabType != null)
		{
			RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
			if (prefabType != null)
				group.SetSpacing(prefabType.AdjustWidth * 0.5f, prefabType.AdjustWidth * 0.5f, prefabType.AdjustHeight * 0.5f, prefabType.AdjustHeight * 0.5f);
		}

		if (tempCurrentGroup != null)
			tempParentGroup = tempCurrentGroup;

		tempCurrentGroup = group;

		tempParentGroup.AttachChild(group, insertPosition);

		return group;
	}

	/// <summary>
	/// 종료
	/// </summary>
	public void EndHorizontal()
	{
		if (tempCurrentGroup == null || tempCurrentGroup.mDir != eRsLayoutDir.Horizontal)
			return;

		tempCurrentGroup.CalculateRelativeRect();

		tempCurrentGroup = null;
		ParentToCurrent();
	}

	/// <summary>
	/// 자식추가
	/// </summary>
	public RsUILayoutGroup AttachHorizontal(RsUILayoutRect parentRect,
					string name,
					eRsLayoutAlign align = eRsLayoutAlign.Center,
					int insertPosition = -1,
					Type basePrefabType = null,
					RsUILayoutItem.DrawData drawData = null)
	{
		if (parentRect == null)
			return null;

		RsUILayoutGroup newChild = new RsUILayoutGroup(this, eRsLayoutDir.Horizontal, name, align, basePrefabType, drawData);
		if (basePrefabType != null)
		{
			RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
			if (prefabType != null)
				newChild.SetSpacing(prefabType.AdjustWidth * 0.5f, prefabType.AdjustWidth * 0.5f, prefabType.AdjustHeight * 0.5f, prefabType.AdjustHeight * 0.5f);
		}

		parentRect.AttachChild(newChild, insertPosition);

		return newChild;
	}

	/// <summary>
	/// 간격 추가
	/// </summary>
	public void AddSpace(int sizeX, int sizeY)
	{
		RsUILayoutGroup parent = null;
		// Falls back to the parent after an End call cleared the current group; does nothing when
		// neither is set.
		if (tempCurrentGroup == null)
		{
			if (tempParentGroup == null)
				return;

			parent = tempParentGroup;
		}
		else
		{
			parent = tempCurrentGroup;
		}

		AttachSpace(parent, sizeX, sizeY);
	}

	/// <summary>
	/// 간격 추가
	/// </summary>
	public void AttachSpace(RsUILayoutRect parentRect, int sizeX, int sizeY = 1, int insertPosition = -1)
	{
		if (parentRect == null)
			return;

		parentRect.AttachChild(new RsUILayoutSpace(this, sizeX, sizeY), insertPosition);
	}

	/// <summary>
	/// 아이템 추가
	/// </summary>
	public RsUILayoutItem AttachItem(RsUILayoutRect parentRect, Type basePrefabType, RsUILayoutItem.DrawData callbackObj, eRsLayoutAlign align, int wCount, int hCount, int insertPosition = -1)
	{
		if (parentRect == null)
			return null;

		RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
		if (prefabType == null)
			return null;

		RsUILayoutItem newItem = new RsUILayoutItem(this, basePrefabType, callbackObj, align);
		// The size is per cell times the count. For example, Width 100, AdjustWidth 10 and wCount
		// 3 give 330.
		newItem.mViewRect.width = prefabType.Width * wCount + prefabType.AdjustWidth * wCount;
		newItem.mViewRect.height = prefabType.Height * hCount + prefabType.AdjustHeight * hCount;

		parentRect.AttachChild(newItem, insertPosition);
		return newItem;
	}

	/// <summary>
	/// 아이템 추가
	/// </summary>
	public RsUILayoutItem AddItem(Type basePrefabType, RsUILayoutItem.DrawData callbackObj, int insertPosition = -1)
	{
		RsUILayoutGroup parent = null;
		if (tempCurrentGroup == null)
		{
			if (tempParentGroup == null)
				return null;

			parent = tempParentGroup;
		}
		else
		{
			parent = tempCurrentGroup;
		}

		// This overload has no alignment, so the item is centred and sized as a single cell.
		return AttachItem(parent, basePrefabType, callbackObj, insertPosition);
	}

	/// <summary>
	/// 아이템 추가
	/// </summary>
	public RsUILayoutItem AttachItem(RsUILayoutRect parentRect, Type basePrefabType, RsUILayoutItem.DrawData callbackObj, int insertPosition = -1)
	{
		if (parentRect == null)
			return null;

		RsUILayoutBasePrefab prefabType = GetBasePrefab(basePrefabType);
		if (prefabType == null)
			return null;

		RsUILayoutItem newItem = new RsUILayoutItem(this, basePrefabType, callbackObj, eRsLayoutAlign.Center);
		newItem.mViewRect.width = prefabType.Width + prefabType.AdjustWidth;
		newItem.mViewRect.height = prefabType.Height + prefabType.AdjustHeight;

		parentRect.AttachChild(newItem, insertPosition);
		return newItem;
	}

	/// <summary>
	/// 아이템 추가
	/// </summary>
	public RsUILayoutItem AttachItem(RsUILayoutItem layoutItem, eRsLayoutAlign align, int insertPosition = -1)
	{
		// Unlike the other overloads, the item's size is overwritten with a single cell plus
		// padding, even if it was set before.
		RsUILayoutBasePrefab prefabType = GetBasePrefab(layoutItem.GetBasePrefabType());
		if (prefabType == null)
			return null;

		RsUILayoutGroup group = null;
		if (tempCurrentGroup == null)
		{
			if (tempParentGroup == null)
				return null;

			group = tempParentGroup;
		}
		else
		{
			group = tempCurrentGroup;
		}

		layoutItem.mViewRect.width = prefabType.Width + prefabType.AdjustWidth;
		layoutItem.mViewRect.height = prefabType.Height + prefabType.AdjustHeight;

		group.AttachChild(layoutItem, insertPosition);
		return layoutItem;
	}
}


/// <summary>
/// RsUILayout - 이벤트 처리
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	//--------------------------------------------------------------------------------------
	// 유니크 키 처리

	private Dictionary<long, RsUILayoutItem> UniqueItemDic = new Dictionary<long, RsUILayoutItem>();

	//--------------------------------------------------------------------------------------
	// 일반 리스트 처리

	/// <summary>
	/// 소유하고 있는 레이아웃 아이템들
	/// </summary>
	private List<RsUILayoutItem> HaveItemList = new List<RsUILayoutItem>();

	//--------------------------------------------------------------------------------------

	/// <summary>
	/// 연결된 레이아웃 이벤트 함수
	/// </summary>
	private LayoutEventFunc mLayoutEventFunc = null;

	/// <summary>
	/// 프리팹 초기화 여부
	/// </summary>
	private bool mInitBasePrefab = false;

	/// <summary>
	/// 아이템 관리 사전
	/// </summary>
	public void UnRegisterLayoutItemAll()
	{
		UniqueItemDic.Clear();
		HaveItemList.Clear();
	}

	/// <summary>
	/// 아이템 관리 사전
	/// </summary>
	public void UnRegisterLayoutItem(RsUILayoutItem item)
	{
		if (HaveItemList.Contains(item))
		{
			HaveItemList.Remove(item);
		}

		// Removal is by key alone, so an item whose key is mapped to a different item still
		// removes that mapping.
		if (item.mDrawData != null && UniqueItemDic.ContainsKey(item.mDrawData.UniqueKey))
		{
			UniqueItemDic.Remove(item.mDrawData.UniqueKey);
		}
	}

	/// <summary>
	/// 아이템 관리 사전
	/// </summary>
	public void RegisterLayoutItem(RsUILayoutItem item)
	{
		HaveItemList.Add(item);

		// Only positive keys are indexed, and the first item with a key wins; later duplicates
		// stay only in the list.
		if (item.mDrawData != null && item.mDrawData.UniqueKey > 0 && UniqueItemDic.ContainsKey(item.mDrawData.UniqueKey) == false)
		{
			UniqueItemDic[item.mDrawData.UniqueKey] = item;
		}
	}

	/// <summary>
	/// 등록된 레이아웃 아이템 목록 돌려주기
	/// </summary>
	public List<RsUILayoutItem> GetLayoutItems()
	{
		// Returns the live list, not a copy, so later registrations change what the caller holds.
		return HaveItemList;
	}

	/// <param name="uniqueKey"></param>
	public RsUILayoutItem GetLayoutItem(long uniqueKey)
	{
		// The indexer throws when the key is not registered.
		return UniqueItemDic[uniqueKey];
	}

	public LayoutEventFunc onLayoutEvent { get { return mLayoutEventFunc; } set { mLayoutEventFunc = value; } }

	public virtual void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		if (mLayoutEventFunc != null)
		{
			mLayoutEventFunc(layoutEvent, item, drawItem);
		}
	}

	/// <summary>
	/// 레이아웃 시작직전에 불려진다
	/// </summary>
	protected virtual void OnAwakeLayout() { }

	/// <summary>
	/// 레이아웃 시작직전에 불려진다
	/// </summary>
	protected virtual void OnStartLayout() { }

	/// <summary>
	/// 보통 Update가 끝나고 불려진다
	/// </summary>
	protected virtual void OnLateUpdateLayout() { }

	/// <summary>
	/// 파라미터로 넘어온 Layout내에 등록된 Drag가 정상작동하도록 해줍니다. (개별 레이아웃 요소의 Press, Drag 이벤트를 정지시킴)
	/// </summary>
	public virtual void OnPressLayoutItem(bool pressed) { }

	/// <summary>
	/// 파라미터로 넘어온 Layout내에 등록된 Drag가 정상작동하도록 해줍니다. (개별 레이아웃 요소의 Press, Drag 이벤트를 정지시킴)
	/// </summary>
	public virtual void OnDragLayoutItem(Vector2 delta) { }

	public virtual void OnScrollLayoutItem(float delta) { }

	/// <summary>
	/// 생성, Constructor
	/// </summary>
	void Awake()
	{
		// A weak reference keeps the static registry from holding destroyed layouts alive;
		// OnDestroy removes this entry.
		msLayoutDic[GetInstanceID()] = new WeakReference(this);

		InitBasePrefab();

		OnAwakeLayout();

		// The overlay sub state is kept out of window show and hide actions so only the layout
		// drives it.
		if (OverlaySubState != null)
		{
			OverlaySubState.IgnoreWindowShowHideAction = true;
		}
	}

	/// <summary>
	/// 파괴, Destructor
	/// </summary>
	protected virtual void OnDestroy()
	{
		WeakReference weak;
		if (msLayoutDic.TryGetValue(GetInstanceID(), out weak) == true)
		{
			msLayoutDic.Remove(GetInstanceID());
		}
	}

	/// <summary>
	/// 프리팹 초기화
	/// </summary>
	protected void InitBasePrefab(bool force = false)
	{
		// With force, the prefab list is rebuilt, but existing pools are kept and PreMakeItem adds
		// new instances to them.
		if (mInitBasePrefab == false || force == true)
		{
			mInitBasePrefab = true;

			ItemAttachTarget = null;

			UnRegisterBasePrefabAll();

			if (m_LayoutBasePrefab != null)
			{
				for (int i = 0; i < m_LayoutBasePrefab.Length; ++i)
				{
					if (m_LayoutBasePrefab[i] == null)
						continue;

					if (m_LayoutBasePrefab[i].Prefab == null)
					{
						continue;
					}

					UIWidget widget = m_LayoutBasePrefab[i].Prefab.GetComponent<UIWidget>();
					if (widget != null)
					{
						// The size comes from the prefab's root UIWidget. Prefabs without one are
						// logged and left unregistered, so their types are never found.
						RegisterBasePrefab(m_LayoutBasePrefab[i].Prefab.gameObject, i, widget.width, widget.height, m_LayoutBasePrefab[i].AdjustWidth, m_LayoutBasePrefab[i].AdjustHeight, m_LayoutBasePrefab[i].PremakeCount);
					}
					else
					{
						Debug.LogError("RsUILayoutScrollView layoutBasePrefab must have Widget!!!");
					}
				}
			}
		}
	}

	void Start()
	{
		OnStartLayout();
	}

	void Update()
	{
		OnUpdateLayout();
	}

	protected virtual void OnUpdateLayout()
	{

	}

	/// <summary>
	/// Update가 끝나고 불려진다
	/// </summary>
	void LateUpdate()
	{
		OnLateUpdateLayout();
	}
}


/// <summary>
/// RsUILayout - 등록된 블록프리팹 관리
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// 별도의 인스턴스로 취급할 BasePrefab을 Array 단위로 관리한다
	/// </summary>
	private List<RsUILayoutBasePrefab> mLayoutBasePrefabList = new List<RsUILayoutBasePrefab>();

	/// <summary>
	/// BasePrefab 관리 제거
	/// </summary>
	public void UnRegisterBasePrefabAll()
	{
		mLayoutBasePrefabList.Clear();
	}

	/// <summary>
	/// 별도의 BasePrefab 실체 등록 (Paging을 사용하고 싶다면 기본 BasePrefab을 살려둬야합니다.)
	/// </summary>
	public Type RegisterBasePrefab(GameObject item, int arrayNum, float width, float height, float adjustWidth, float adjustHeight, int preMakeCount)
	{
		RsUILayoutDrawItem layoutItem = item.GetComponent<RsUILayoutDrawItem>();
		if (layoutItem == null)
		{
			// Without a draw item component, nothing is registered and the base type is returned
			// as a marker.
			return typeof(RsUILayoutDrawItem);
		}

		Type basePrefabType = layoutItem.GetType();

		mLayoutBasePrefabList.Add(new RsUILayoutBasePrefab(basePrefabType, item, arrayNum, width, height, adjustWidth, adjustHeight));

		// Pre-making only happens in play mode, so the editor does not instantiate pooled objects.
		if (Application.isPlaying)
			PreMakeItem(basePrefabType, preMakeCount);

		return basePrefabType;
	}

	/// <summary>
	/// 원하는 ArrayNum 종류의 프리팹 타입 얻기
	/// </summary>
	public RsUILayoutBasePrefab GetBasePrefab(int arrayNum)
	{
		InitBasePrefab();

		for (int i = 0; i < mLayoutBasePrefabList.Count; ++i)
		{
			// Matches only when the list position equals arrayNum, so skipping a null or invalid
			// array entry shifts later entries and their lookup fails.
			if (i == arrayNum && mLayoutBasePrefabList[i].ArrayNum == arrayNum)
				return mLayoutBasePrefabList[i];
		}

		return null;
	}

	/// <summary>
	/// 원하는 찾는 타입의 프리팹 얻기
	/// </summary>
	public RsUILayoutBasePrefab GetBasePrefab(Type basePrefabType, bool IsDebugLog = true)
	{
		InitBasePrefab();

		for (int i = 0; i < mLayoutBasePrefabList.Count; ++i)
		{
			// The first registration of a type wins, so two prefabs sharing one draw item type
			// cannot both be looked up by type.
			if (mLayoutBasePrefabList[i].PrefabType == basePrefabType)
				return mLayoutBasePrefabList[i];
		}

		return null;
	}

	/// <summary>
	/// 아이템 일체 파괴
	/// </summary>
	public void DestroyItemAll()
	{
		DestroyUsedItem();
		DestroyRemainItem();
	}

	/// <summary>
	/// 사용중인 아이템 일체 파괴(기존 레이아웃에선 없었다)
	/// </summary>
	public void DestroyUsedItem()
	{
		if (mUsedItemDic != null)
		{
			IDictionaryEnumerator enu = mUsedItemDic.GetEnumerator();

			while (enu.MoveNext())
			{
				Dictionary<int, RsUILayoutDrawItem> usedDic = enu.Value as Dictionary<int, RsUILayoutDrawItem>;
				if (usedDic != null)
				{
					if (usedDic.Count > 0)
					{
						IDictionaryEnumerator iter = usedDic.GetEnumerator();
						while (iter.MoveNext())
						{
							RsUILayoutDrawItem layoutItem = iter.Value as RsUILayoutDrawItem;
							if (layoutItem != null)
							{
								// OnRemoveDrawItem runs before the object is destroyed; both pool
								// maps are cleared afterwards, so every type gets new empty pools
								// on next use.
								layoutItem.OnRemoveDrawItem();
								GameObject.DestroyObject(layoutItem.gameObject);
							}
						}

						usedDic.Clear();
					}
				}
			}

			mUsedItemDic.Clear();
		}
	}

	/// <summary>
	/// 남은 아이템 일체 파괴
	/// </summary>
	public void DestroyRemainItem()
	{
		if (mRemainItemDic != null)
		{
			IDictionaryEnumerator enu = mRemainItemDic.GetEnumerator();

			while (enu.MoveNext())
			{
				Dictionary<int, RsUILayoutDrawItem> remainDic = enu.Value as Dictionary<int, RsUILayoutDrawItem>;
				if (remainDic != null)
				{
					if (remainDic.Count > 0)
					{
						IDictionaryEnumerator iter = remainDic.GetEnumerator();
						while (iter.MoveNext())
						{
							RsUILayoutDrawItem layoutItem = iter.Value as RsUILayoutDrawItem;
							if (layoutItem != null)
							{
								layoutItem.OnRemoveDrawItem();
								GameObject.DestroyObject(layoutItem.gameObject);
							}
						}

						remainDic.Clear();
					}
				}
			}

			mRemainItemDic.Clear();
		}
	}

	/// <summary>
	/// 모든 남은 아이템의 파괴지시(메모리정리 해야될 시점에 호출), 담당 객체의 InActive에만 적용하는 것도 가능
	/// </summary>
	/// <param name="onlyInActive"></param>
	public static void DestroyAllDespawned(bool onlyInActive = false)
	{
		if (msLayoutDic.Count > 0)
		{
			// Does nothing unless the static IsDestroyAllDespawned switch has been turned on.
			if (IsDestroyAllDespawned)
			{
				IDictionaryEnumerator iter = msLayoutDic.GetEnumerator();

				while (iter.MoveNext())
				{
					WeakReference weak = iter.Value as WeakReference;
					if (weak != null)
					{
						// Layouts that have been collected are skipped; with onlyInActive, only
						// layouts hidden in the hierarchy drop their pools.
						if (weak.Target != null)
						{
							RsUILayout layout = weak.Target as RsUILayout;
							if (layout != null)
							{
								if (onlyInActive == false || layout.gameObject.activeInHierarchy == false)
								{
									layout.DestroyRemainItem();
								}
							}
						}
					}
				}
			}
		}
	}
}


/// <summary>
/// RsUILayout - 등록된 블록프리팹 사용, 해체
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// 미리 준비되어있는 아이템 목록 (남은 아이템)
	/// </summary>
	private Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>> mRemainItemDic = new Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>>();

	/// <summary>
	/// 사용중인 아이템 목록
	/// </summary>
	private Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>> mUsedItemDic = new Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>>();

	/// <summary>
	/// 남은 아이템,사용중인 아이템을 구해온다
	/// </summary>
	/// <param name="basePrefabType"></param>
	/// <param name="remainDic"></param>
	/// <param name="usedDic"></param>
	private void GetPrefabDic(Type basePrefabType, out Dictionary<int, RsUILayoutDrawItem> remainDic, out Dictionary<int, RsUILayoutDrawItem> usedDic)
	{
		// Creates an empty pool pair on first use of a type, so the out values are never null.
		if (!mRemainItemDic.TryGetValue(basePrefabType, out remainDic))
		{
			remainDic = new Dictionary<int, RsUILayoutDrawItem>();
			mRemainItemDic.Add(basePrefabType, remainDic);
		}

		if (!mUsedItemDic.TryGetValue(basePrefabType, out usedDic))
		{
			usedDic = new Dictionary<int, RsUILayoutDrawItem>();
			mUsedItemDic.Add(basePrefabType, usedDic);
		}
	}

}
