using UnityEngine;

//마켓 검색을 위한 최소 개수 핸들러
public class RsUIMarketSearchCountHandler : MonoBehaviour
{
    public int minSearchCount = 1;

    /// <summary>
    /// Sends this button's minimum count to the market search window.
    /// </summary>
    public void SetModifiedSearchCount()
    {
        RsUIMode.WindowMarketSearch.SetMinSearchCount(minSearchCount);
    }
}
