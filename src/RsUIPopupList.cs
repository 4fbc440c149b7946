using System;
using UnityEngine;

/// <summary>
/// 목록에서 하나를 고르는 팝업 - 항목은 데이터 컨텍스트, 닫힐 때 고른 항목을 알린다
/// </summary>
public class RsUIPopupList : MonoBehaviour
{
	public EZData.Context CurrentSelectedItem { get; protected set; }

	/// <summary>
	/// 팝업이 닫힐 때 고른 항목이 바뀌었으면 불린다
	/// </summary>
	public event Action<EZData.Context> OnPopupItemSelectChangedAtClose;

	private EZData.Context mSelectedAtOpen;

	public void Open()
	{
		mSelectedAtOpen = CurrentSelectedItem;
		gameObject.SetActive(true);
	}

	public void Select(EZData.Context item)
	{
		CurrentSelectedItem = item;
	}

	public void Close()
	{
		gameObject.SetActive(false);
		if (CurrentSelectedItem != mSelectedAtOpen && OnPopupItemSelectChangedAtClose != null)
			OnPopupItemSelectChangedAtClose(CurrentSelectedItem);
		mSelectedAtOpen = CurrentSelectedItem;
	}
}
