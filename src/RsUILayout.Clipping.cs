using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RsUILayout - 정보영역 (1.이름 2.파일명만 사용할것 3.UniqueKey가 중요)
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// RsUILayout 클리핑 가시 영역
	/// </summary>
	protected Rect m_LayoutClipViewRect;

	/// <summary>
	/// RsUILayout 클리핑계산 대상의 가시평면 영역 - 대부분 UIPanel이 custom material에 등록하는 값들을 쓰는게 목표
	/// </summary>
	public virtual Rect LayoutClipRealRect
	{
		get
		{
			return m_LayoutClipViewRect;
		}
	}

	protected Vector2 m_LayoutStartOffset;

	/// <summary>
	/// 클리핑의 기준이되는 포인트 핸들러 - 클리핑의 원점은 컨텐츠의 시작인 경계선이 된다
	/// </summary>
	public virtual Vector2 LayoutStartOffset
	{
		get
		{
			// The base offset is zero; subclasses override it to move the clipping origin.
			return Vector2.zero;
		}
	}

	public virtual eRsLayoutClippingKind LayoutClippingKind
	{
		get
		{
			// The base class does no clipping; subclasses with a scroll view supply a kind and a
			// LayoutClipRealRect.
			return eRsLayoutClippingKind.None;
		}
	}

	public virtual eRsLayoutDespawnKind LayoutDespawnKind
	{
		get
		{
			return eRsLayoutDespawnKind.ClippingOut;
		}
	}

	private Transform m_Trans;

	protected Transform mTrans
	{
		get
		{
			// The transform is cached after first access so it is not fetched again on every call.
			if (m_Trans == null)
			{
				m_Trans = transform;
			}
			return m_Trans;
		}
	}
}


/// <summary>
/// RsUILayout - 부가정보
/// </summary>
public partial class RsUILayout : MonoBehaviour
{
	/// <summary>
	/// 이벤트 핸들러
	/// </summary>
	/// <param name="layoutEvent"></param>
	/// <param name="item"></param>
	/// <param name="drawItem"></param>
	public delegate void LayoutEventFunc(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem);

	/// <summary>
	/// 관련 정보 갱신이 필요할때 프로퍼티에 의해 활성화됨(레이아웃 개선해야함)
	/// </summary>
	public bool IsRelativeDirty { set; get; }

	public bool IsWaitRefresh { set; get; }

	/// <summary>
	/// 모든 레이아웃
	/// </summary>
	public static Dictionary<int, WeakReference> msLayoutDic = new Dictionary<int, WeakReference>();

	/// <summary>
	/// 남은 아이템 일괄 파괴 허용 여부
	/// </summary>
	public static bool IsDestroyAllDespawned = false;

	/// <summary>
	/// 전체 레이아웃 크기
	/// </summary>
	public float TotalWidth
	{
		get
		{
			return mMainLayoutGroup != null ? mMainLayoutGroup.mViewRect.width : 0.0f;
		}
	}

	/// <summary>
	/// 전체 레이아웃 크기
	/// </summary>
	public float TotalHeight
	{
		get
		{
			return mMainLayoutGroup != null ? mMainLayoutGroup.mViewRect.height : 0.0f;
		}
	}

	public int MainTopSpace
	{
		get
		{
			// The overlay band is reserved only on the edge selected by OverlayPosKind; the other
			// three edges return zero.
			return OverlayPosKind == eRsLayoutOverlayPos.Top ? OverlaySpace : 0;
		}
	}

	public int MainBottomSpace
	{
		get
		{
			return OverlayPosKind == eRsLayoutOverlayPos.Bottom ? OverlaySpace : 0;
		}
	}

	public int MainLeftSpace
	{
		get
		{
			return OverlayPosKind == eRsLayoutOverlayPos.Left ? OverlaySpace : 0;
		}
	}

	public int MainRightSpace
	{
		get
		{
			return OverlayPosKind == eRsLayoutOverlayPos.Right ? OverlaySpace : 0;
		}
	}
}
