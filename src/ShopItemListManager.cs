using UnityEngine;
using System.Collections.Generic;

public class ShopItemListManager : MonoBehaviour 
{
    public static ShopItemListManager instance;

    int count;

    List<RsPlacementObject> items = new List<RsPlacementObject>();
    
    
    void Awake()
    {
        instance = this;
    }

    public void init()
    {
    }

    /// <summary>
    /// Maps realIndex onto 0..count-1. Example with count 5: realIndex 7 gives 3, 5 gives 0, -7
    /// gives 2.
    /// </summary>
    void SetItemData(GameObject go, int wrapIndex, int realIndex)
    {
        // An empty list makes count zero, so there is nothing to map and it returns before the division or modulo below.
        count = items.Count;
        if (count == 0)
            return;
        int openNum = 0;
        if (realIndex > 0)
        {
            int permit = 1 + realIndex / count;
            openNum = (permit * count) - realIndex;
            openNum = (openNum == count) ? 0 : openNum;
        }
        else
        {
            openNum = (-realIndex) % count;
        }

        ShopItemCtrl ctrl = go.GetComponent<ShopItemCtrl>();
    }
}
