/*
 * Wraps one food field object for the empty-food list and expands its item table entry into bonus
 * reward slots. The constructor calls SetFieldObject, which replaces the object and rebuilds the
 * slot list. It adds one slot per bonus item with its count, then one slot per bonus price type
 * with its value. CDFoodEmptyBonusSlot keeps each slot's four values as EZData properties.
 */
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
  public class CDFoodEmptySlot
  {
    protected CDFieldObject m_cdFieldObject;
    public CDFoodEmptySlot(CDFieldObject cdFieldObject)
    {
      this.SetFieldObject(cdFieldObject);
    }
    public CDFieldObject cdFieldObject
    {
      get { return this.m_cdFieldObject; }
    }
    public long fieldObjectUniqueKey
    {
      // Returns 0 when no object is held. itemData below has no such guard.
      get { return this.m_cdFieldObject != null ? this.m_cdFieldObject.FieldObject_UniqueKey : 0; }
    }

    public DBC_ItemData itemData
    {
      get { return this.m_cdFieldObject.ItemData; }
    }

    protected List<CDFoodEmptyBonusSlot> m_bonusSlotList = new List<CDFoodEmptyBonusSlot>();
    public List<CDFoodEmptyBonusSlot> bonusSlotList
    {
      get { return this.m_bonusSlotList; }
    }

    public void SetFieldObject(CDFieldObject cdFieldObject)
    {
      this.m_cdFieldObject = cdFieldObject;

      // The list is cleared first, so calling SetFieldObject again keeps no slots from the
      // previous object.
      this.m_bonusSlotList.Clear();

      DBC_ItemData itemData = cdFieldObject.ItemData;
      // Items with no eatable count get no bonus slots. The item-id and count arrays are read by
      // the same index, as are the price-type and price-value arrays, so each pair must have
      // matching lengths.
      if (itemData != null && itemData.EatableCnt > 0)
      {
        for (int j = 0; j < itemData.EFBonusItemIdArray.Length; j++)
        {
          CDFoodEmptyBonusSlot slotInfo = new CDFoodEmptyBonusSlot();
          slotInfo.ItemID = itemData.EFBonusItemIdArray[j];
          slotInfo.ItemCount = itemData.EFBounsCntArray[j];
          // Item slots carry Ref_PriceType.Max with price 0, while price slots below carry item id
          // 0 and count 0.
          slotInfo.PriceType = Ref_PriceType.Max;
          slotInfo.PriceValue = 0;

          this.m_bonusSlotList.Add(slotInfo);
        }

        for (int j = 0; j < itemData.EFBonusRewPriceTypeListArray.Length; j++)
        {
          CDFoodEmptyBonusSlot slotInfo = new CDFoodEmptyBonusSlot();
          slotInfo.ItemID = 0;
          slotInfo.ItemCount = 0;
          slotInfo.PriceType = itemData.EFBonusRewPriceTypeListArray[j];
          slotInfo.PriceValue = itemData.EFBonusRewPriceValueListArray[j];

          this.m_bonusSlotList.Add(slotInfo);
        }
      }
    }
  }
}

/// <summary>
/// Holds one bonus slot's item id, count, price type and price value, each in an EZData property so
/// bound UI sees updates.
/// </summary>
public class CDFoodEmptyBonusSlot : EZData.Context
{
  // ItemID
  private readonly PropertyInt   _privateItemIDProperty  = new PropertyInt();
  public PropertyInt   ItemIDProperty  { get { return _privateItemIDProperty ;}}
  public int   ItemID  { get { return ItemIDProperty .GetValue();}   set{ ItemIDProperty .SetValue(value);}}

  // ItemCount
  private readonly PropertyInt   _privateItemCountProperty  = new PropertyInt();
  public PropertyInt   ItemCountProperty  { get { return _privateItemCountProperty ;}}
  public int   ItemCount  { get { return ItemCountProperty .GetValue();}   set{ ItemCountProperty .SetValue(value);}}

  // PriceType
  private readonly Property<Ref_PriceType>   _privatePriceTypeProperty  = new Property<Ref_PriceType>();
  public Property<Ref_PriceType>   PriceTypeProperty  { get { return _privatePriceTypeProperty ;}}
  public Ref_PriceType   PriceType  { get { return PriceTypeProperty .GetValue();}   set{ PriceTypeProperty .SetValue(value);}}

  // PriceValue
  private readonly PropertyInt   _privatePriceValueProperty  = new PropertyInt();
  public PropertyInt   PriceValueProperty  { get { return _privatePriceValueProperty ;}}
  public int   PriceValue  { get { return PriceValueProperty .GetValue();}   set{ PriceValueProperty .SetValue(value);}}
}
