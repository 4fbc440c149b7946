using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// 가방 인벤토리 탭 핸들러
/// </summary>
public class RsUIInventoryTabHandler : MonoBehaviour
{
	// 탭의 아이템 타입정보
	public Type_InvenTapType m_TabType;

	// 타입에 따라 인벤토리 갱신
	public void UpdateTabByType()
	{
		// Passes this tab's type to the inventory window.
		RsUIMode.WindowInventory.UpdateInventoryTabByType(m_TabType);
	}
}
