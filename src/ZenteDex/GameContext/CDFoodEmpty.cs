/*
 * Builds the list of the player's home foods that have no servings left, and exposes a price value
 * and two flags as bindable properties. A single shared instance is created on the first access to
 * Get. Each read of GetFoodEmptySlotList clears and refills one cached list from the home food
 * list of RsGlobalUserMgr, so references returned earlier see the new contents. Entries are sorted
 * by the item's SortIndex, then by ItemId.
 */
using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
namespace ZenteDex.GameContext
{
  public class CDFoodEmpty : EZData.Context
  {
    // PriceValue
    private readonly PropertyInt   _privatePriceValueProperty  = new PropertyInt();
    public PropertyInt   PriceValueProperty  { get { return _privatePriceValueProperty ;}}
    /// <summary>
    /// Each value lives in an EZData property object, and the plain accessors read and write
    /// through it so bound UI can observe changes.
    /// </summary>
    public int   PriceValue  { get { return PriceValueProperty .GetValue();}   set{ PriceValueProperty .SetValue(value);}}

    // IsAbleRefresh
    private readonly PropertyBool   _privateIsAbleRefreshProperty  = new PropertyBool();
    public PropertyBool   IsAbleRefreshProperty  { get { return _privateIsAbleRefreshProperty ;}}
    public bool   IsAbleRefresh  { get { return IsAbleRefreshProperty .GetValue();}   set{ IsAbleRefreshProperty .SetValue(value);}}

    // IsPlura
    // 팔수 있는 음식이 여러개인지 체크
    private readonly PropertyBool   _privateIsPluralProperty  = new PropertyBool();
    public PropertyBool   IsPluraProperty  { get { return _privateIsPluralProperty ;}}
    public bool   IsPlura  { get { return IsPluraProperty .GetValue();}   set{ IsPluraProperty .SetValue(value);}}

    //----------------------------------------
    private static CDFoodEmpty m_instance = null;
    public static CDFoodEmpty Get
    {
      get
      {
        if (m_instance == null)
        {
          m_instance = new CDFoodEmpty();
        }
        return m_instance;
      }
    }

    protected List<CDFoodEmptySlot> m_foodEmptySlotList = new List<CDFoodEmptySlot>();

    public List<CDFoodEmptySlot> GetFoodEmptySlotList
    {
      get
      {
        m_foodEmptySlotList.Clear();

        List<CDFieldObject> foodFieldObjectlist = RsGlobalUserMgr.Get.MyData.Home.GetAllFoodList();
        if (foodFieldObjectlist != null)
        {
          int foodListCount = foodFieldObjectlist.Count;
          for (int i = 0; i < foodListCount; ++i)
          {
            CDFieldObject foodFieldObject = foodFieldObjectlist[i];
            if (foodFieldObject != null)
            {
              // An object qualifies only when its stored RemainCount is 0 and the recount of
              // EatableCnt minus eaters is also 0. If the stored value is 0 but the recount is
              // positive, the object is left out and the mismatch is reported.
              if (foodFieldObject.RemainCount == 0)
              {
                //음식 여분이 없는 재료만 모은다
                DBC_ItemData dbcItemData = foodFieldObject.ItemData;

                if (dbcItemData != null)
                {
                  int remainEatingCount = System.Math.Max(0, dbcItemData.EatableCnt - foodFieldObject.EatingUserSlotList.Count);
                  if (remainEatingCount == 0)
                  {
                    CDFoodEmptySlot slotInfo = new CDFoodEmptySlot(foodFieldObject);
                    m_foodEmptySlotList.Add(slotInfo);
                  }
                  else
                  {
                    RsUtil.Fabric_Exception("CDFoodEmpty.GetFoodEmptySlotList", string.Format("fieldObject_uniqueKey : {0}, remainCount : {1}, remainEatingCount : {2}", foodFieldObject.FieldObject_UniqueKey, foodFieldObject.RemainCount, remainEatingCount));
                  }
                }
              }
            }
          }

          if (m_foodEmptySlotList.Count > 0)
          {
            m_foodEmptySlotList.Sort(
              delegate (CDFoodEmptySlot lhs, CDFoodEmptySlot rhs)
              {
                // Ties on SortIndex are broken by ItemId. itemData is non-null for every entry,
                // because only objects with item data were added.
                var sortIndexResult = lhs.itemData.SortIndex.CompareTo(rhs.itemData.SortIndex);
                if (sortIndexResult == 0)
                {
                  return lhs.itemData.ItemId.CompareTo(rhs.itemData.ItemId);
                }
                else
                {
                  return sortIndexResult;
                }
              }
            );
          }
        }
        return m_foodEmptySlotList;
      }
    }
  }
}
