using UnityEngine;

/// <summary>
/// 시장보기 요청물품 서브핸들러
/// </summary>
public class RsUIMarketTabHandler : MonoBehaviour
{
	public eMarketTabType m_TabType;

	public void UpdateTabByType()
	{
		// Passes this tab's type to the market window's request-select list.
		RsUIMode.WindowMarketMain.UpdateRequestSelectTabByType(m_TabType);
	}
}
