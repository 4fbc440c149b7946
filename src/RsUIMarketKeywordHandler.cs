/*
 * Passes the current text of KeywordLabel to one of three searches: the market, the request
 * selection, or the collection book. A null label makes every method do nothing.
 */
using UnityEngine;

public class RsUIMarketKeywordHandler : MonoBehaviour
{
    public UILabel KeywordLabel;

    public void SearchMarketItemByKeyword()
    {
        if(KeywordLabel != null)
        {
            RsUIMode.WindowMarketMain.SearchMarketItemByKeyword(KeywordLabel.text);
        }
    }

    public void SearchRequestItemByKeyword()
    {
        if(KeywordLabel != null)
        {
            RsUIMode.WindowRequestSelect.SearchRequestItemByKeyword(KeywordLabel.text);
        }
    }

    public void SearchBookItemByKeyword()
    {
        if( KeywordLabel != null )
        {
            RsCollectionSearchManager.Get.SearchItemByKeyword( KeywordLabel.text );
        }
    }
}
