/*
 * Drives the item upgrade window: for a field object it finds the item one grade higher in the
 * same group and binds that item's name, description, grade, deco point, growth time, price and
 * materials. SetItemUpgradeUI is the entry point. It fills ItemMaterialSlotList through
 * CDItemMaterialSlot.SetItemMaterialSlot and lays out the slots, and SetIsPossibleUpgrade combines
 * that list with IsRangeDecoPoint into IsPossibleUpgrade. UpdateUIByItemChange repeats the
 * material and possibility steps against the stored nextItemData when owned items change. Get
 * lazily creates one shared instance, though the public constructor allows others.
 */
using UnityEngine;
using System.Collections.Generic;
using static RsUIMode;

namespace ZenteDex.GameContext
{
    public class CDItemUpgrade : EZData.Context
    {
        static private CDItemUpgrade m_instance = null;
        /// <summary>
        /// Creates the shared instance on first access and returns the same one afterwards.
        /// </summary>
        static public CDItemUpgrade Get
        {
            get
            {
                if (m_instance == null) 
                { 
                    m_instance = new CDItemUpgrade(); 
                }
                return m_instance;
            }
        }


        readonly EZData.PropertyString _privateItemNameProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemNameProperty
        {
            get { return _privateItemNameProperty; }
        }
        public string ItemName
        {
            get { return ItemNameProperty.GetValue(); }
            set { ItemNameProperty.SetValue(value); }
        }

        readonly EZData.PropertyString _privateItemDescProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemDescProperty
        {
            get { return _privateItemDescProperty; }
        }
        public string ItemDesc
        {
            get { return ItemDescProperty.GetValue(); }
            set { ItemDescProperty.SetValue(value); }
        }


        readonly EZData.PropertyString _privateItemGradeProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemGradeProperty
        {
            get { return _privateItemGradeProperty; }
        }
        public string ItemGrade
        {
            get { return ItemGradeProperty.GetValue(); }
            set { ItemGradeProperty.SetValue(value); }
        }

        readonly EZData.PropertyString _privateItemNextGradeProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemNextGradeProperty
        {
            get { return _privateItemNextGradeProperty; }
        }
        public string ItemNextGrade
        {
            get { return ItemNextGradeProperty.GetValue(); }
            set { ItemNextGradeProperty.SetValue(value); }
        }


        readonly EZData.PropertyString _privateItemDecoPointProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemDecoPointProperty
        {
            get { return _privateItemDecoPointProperty; }
        }
        public string ItemDecoPoint
        {
            get { return ItemDecoPointProperty.GetValue(); }
            set { ItemDecoPointProperty.SetValue(value); }
        }

        readonly EZData.PropertyString _privateItemNextDecoPointProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemNextDecoPointProperty
        {
            get { return _privateItemNextDecoPointProperty; }
        }
        public string ItemNextDecoPoint
        {
            get { return ItemNextDecoPointProperty.GetValue(); }
            set { ItemNextDecoPointProperty.SetValue(value); }
        }

        readonly EZData.PropertySafeInt _privateItemUpgradePriceProperty = new EZData.PropertySafeInt();
        public EZData.PropertySafeInt ItemUpgradePriceProperty
        {
            get { return _privateItemUpgradePriceProperty; }
        }
        public int ItemUpgradePrice
        {
            get { return ItemUpgradePriceProperty.GetValue(); }
            set { ItemUpgradePriceProperty.SetValue(value); }
        }

        readonly EZData.PropertyBool _privateEnoughPriceProperty = new EZData.PropertyBool();
        public EZData.PropertyBool EnoughPriceProperty
        {
            get { return _privateEnoughPriceProperty; }
        }
        public bool EnoughPrice
        {
            get { return EnoughPriceProperty.GetValue(); }
            set { EnoughPriceProperty.SetValue(value); }
        }


        readonly EZData.PropertyString _privateLargeIconNameProperty = new EZData.PropertyString();
        public EZData.PropertyString LargeIconNameProperty
        {
            get { return _privateLargeIconNameProperty; }
        }
        public string LargeIconName
        {
            get { return LargeIconNameProperty.GetValue(); }
            set { LargeIconNameProperty.SetValue(value); }
        }

        readonly EZData.PropertyString _privateMediumIconNameProperty = new EZData.PropertyString();
        public EZData.PropertyString MediumIconNameProperty
        {
            get { return _privateMediumIconNameProperty; }
        }
        public string MediumIconName
        {
            get { return MediumIconNameProperty.GetValue(); }
            set { MediumIconNameProperty.SetValue(value); }
        }

        readonly EZData.PropertyString _privateSmallIconNameProperty = new EZData.PropertyString();
        public EZData.PropertyString SmallIconNameProperty
        {
            get { return _privateSmallIconNameProperty; }
        }
        public string SmallIconName
        {
            get { return SmallIconNameProperty.GetValue(); }
            set { SmallIconNameProperty.SetValue(value); }
        }



        readonly EZData.PropertyBool _privateIsRangeDecoPointProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsRangeDecoPointProperty
        {
            get { return _privateIsRangeDecoPointProperty; }
        }
        public bool IsRangeDecoPoint
        {
            get { return IsRangeDecoPointProperty.GetValue(); }
            set { IsRangeDecoPointProperty.SetValue(value); }
        }


        readonly EZData.PropertySafeInt _privateRequireDecoPointProperty = new EZData.PropertySafeInt();
        public EZData.PropertySafeInt RequireDecoPointProperty
        {
            get { return _privateRequireDecoPointProperty; }
        }
        public int RequireDecoPoint
        {
            get { return RequireDecoPointProperty.GetValue(); }
            set { RequireDecoPointProperty.SetValue(value); }
        }


        readonly EZData.PropertyString _privateGrowthTimeTextProperty = new EZData.PropertyString();
        public EZData.PropertyString GrowthTimeTextProperty
        {
            get { return _privateGrowthTimeTextProperty; }
        }
        public string GrowthTimeText
        {
            get { return GrowthTimeTextProperty.GetValue(); }
            set { GrowthTimeTextProperty.SetValue(value); }
        }



        readonly EZData.PropertyBool _privateIsPossibleUpgradeProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsPossibleUpgradeProperty
        {
            get { return _privateIsPossibleUpgradeProperty; }
        }
        public bool IsPossibleUpgrade
        {
            get { return IsPossibleUpgradeProperty.GetValue(); }
            set { IsPossibleUpgradeProperty.SetValue(value); }
        }


        readonly EZData.PropertyBool _privateIsShowLargeSlotBGProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsShowLargeSlotBGProperty
        {
            get { return _privateIsShowLargeSlotBGProperty; }
        }
        public bool IsShowLargeSlotBG
        {
            get { return IsShowLargeSlotBGProperty.GetValue(); }
            set { IsShowLargeSlotBGProperty.SetValue(value); }
        }


        readonly EZData.PropertyBool _privateIsShowSmallSlotBGProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsShowSmallSlotBGProperty
        {
            get { return _privateIsShowSmallSlotBGProperty; }
        }
        public bool IsShowSmallSlotBG
        {
            get { return IsShowSmallSlotBGProperty.GetValue(); }
            set { IsShowSmallSlotBGProperty.SetValue(value); }
        }


        readonly EZData.PropertyBool _privateIsExistMaterialProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsExistMaterialProperty
        {
            get { return _privateIsExistMaterialProperty; }
        }
        public bool IsExistMaterial
        {
            get { return IsExistMaterialProperty.GetValue(); }
            set { IsExistMaterialProperty.SetValue(value); }
        }

        /// <summary>
        /// The object being upgraded. It is assigned only after SetItemUpgradeUI's null checks
        /// pass.
        /// </summary>
        public CDFieldObject CraftingObject;
        public CDCommonItemInfo TopItemInfo; // 상위 Unit 오브젝트..

        /// <summary>
        /// Refilled by CDItemMaterialSlot.SetItemMaterialSlot, which clears it first.
        /// </summary>
        public List<CDItemMaterialSlot> ItemMaterialSlotList = new List<CDItemMaterialSlot>();

        /// <summary>
        /// Set to the next grade's item, or to null in the MAX branch. It is left untouched when
        /// SetItemUpgradeUI returns early on a -1 key.
        /// </summary>
        private ZenteDex.GameData.DBC_ItemData nextItemData;
        public ZenteDex.GameData.DBC_ItemData NextItemData { get { return nextItemData; } }

        /// <summary>
        /// Recomputed by each SetIsPossibleUpgrade call.
        /// </summary>
        public bool EnoughMaterial = false;


        // IS Regist Context..
        public CDItemUpgrade()
        {

        }

        // IF Instance Call...
        public void SetItemUpgradeUI(CDFieldObject CraftingObject, RsUICommonItemInfo TopInfo, RsUIItemMaterialSlot[] ItemMaterialSlots)
        {
            // Either missing object leaves every property exactly as the previous call set it.
            if (null == CraftingObject) { return; }
            if (null == CraftingObject.ItemData) { return; }
            this.CraftingObject = CraftingObject;

            // Three outcomes: -1 returns at once and keeps all earlier properties, including
            // ItemGrade, 0 takes the MAX branch, and any other id is loaded as the next item.
            int DBCKey = RsNetGameData.Get.GetNextGradeItemID(CraftingObject.ItemData.ItemGroupId, (CraftingObject.ItemData.Grade + 1));
            if(-1 == DBCKey)
            {
                // 최대 등급!
                return;
            }
            else if(0 != DBCKey)
            {
                nextItemData = ZenteDex.GameData.DBC_ItemData.GetData(DBCKey);

                if (null == TopItemInfo) { TopItemInfo = new CDCommonItemInfo(); }
                // TopItemInfo is created once and reused. It shows the next grade's item, not the
                // current one.
                TopItemInfo.SetItemDataInfo(TopInfo, nextItemData, 1);
                TopInfo.SetContext(TopItemInfo);

                ItemNextGrade = nextItemData.Grade.ToString();
                ItemNextDecoPoint = nextItemData.DecoPoint.ToString();

                ItemName = nextItemData.Name;
                ItemDesc = RsString.GetWithFormat(nextItemData.Desc);
                // The deco point change between grades. For example, current 10 and next 7 gives
                // -3 and the negative branch.
                int DecoPoint = nextItemData.DecoPoint - CraftingObject.ItemData.DecoPoint;

                // Reset so that a zero or positive change always shows 0.
                RequireDecoPoint = 0;
                // 데코포인트 > 0 (증가), = 0 (변화없음), < 0 (감소)
                if (DecoPoint < 0)
                {
                    // The player's calculated deco point for the next item, with the current
                    // object's client key passed in the array. A negative result marks the change
                    // as out of range.
                    RequireDecoPoint = RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(nextItemData.ItemId, null, null, new long[] { CraftingObject.FieldObject_ClientKey });
                    if (RequireDecoPoint < 0)
                        IsRangeDecoPoint = false;
                    else
                        IsRangeDecoPoint = true;
                    // Only the size is kept for display. A result of -5 gives IsRangeDecoPoint
                    // false and RequireDecoPoint 5.
                    RequireDecoPoint = System.Math.Abs(RequireDecoPoint);
                }
                else
                {
                    IsRangeDecoPoint = true;
                }
                
                // GrowthTime is used as seconds and TimeSpan splits it. For example, 3725 gives 0
                // days, 1 hour, 2 minutes and 5 seconds.
                System.TimeSpan UpgradeTime = new System.TimeSpan(0, 0, 0, nextItemData.GrowthTime);
                GrowthTimeText = RsUtil.GetLabelTime(UpgradeTime.Days, UpgradeTime.Hours, UpgradeTime.Minutes, UpgradeTime.Seconds, false);
                
                // The price type enum is passed as its int value for the DBC_PriceType lookup.
                SetBuyPriceIconName((int)nextItemData.BuyPriceType);

                ItemUpgradePrice = nextItemData.BuyPriceValue;
                // EnoughPrice is whatever Profile.PaymentPrice returns for this price type and
                // amount.
                EnoughPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(nextItemData.BuyPriceType, ItemUpgradePrice);

                // The materials must be refreshed before SetIsPossibleUpgrade, because that method
                // reads ItemMaterialSlotList.
                CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots, nextItemData.ReqItemIdArray, nextItemData.ReqItemValueArray, ref ItemMaterialSlotList);
                SetMaterialPosition(ItemMaterialSlots, nextItemData);
                IsExistMaterial = (nextItemData.ReqItemIdArray.Length > 0) ? true : false;

                // 현재 조건은 부족한 재료가 하나라도 있다면 무조건 false임
                SetIsPossibleUpgrade();
            }
            else
            {
                // The MAX branch never calls SetIsPossibleUpgrade; it clears the next grade and
                // marks the upgrade as not possible.
                nextItemData = null;
                IsPossibleUpgrade = false;
                ItemNextGrade = "MAX";
                ItemNextDecoPoint = string.Empty;
                ItemName = CraftingObject.ItemData.Name;
                ItemDesc = RsString.GetWithFormat(CraftingObject.ItemData.Desc);

                // At MAX the slots list the current item's own requirements. EnoughMaterial and
                // IsRangeDecoPoint keep their earlier values.
                CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots, CraftingObject.ItemData.ReqItemIdArray, CraftingObject.ItemData.ReqItemValueArray, ref ItemMaterialSlotList);
                SetMaterialPosition(ItemMaterialSlots, CraftingObject.ItemData);
                IsExistMaterial = (CraftingObject.ItemData.ReqItemIdArray.Length > 0) ? true : false;
            }

            // Runs after both the next-grade and the MAX branch, so the current grade and deco
            // point always come from the object being upgraded.
            ItemGrade = CraftingObject.ItemData.Grade.ToString();
            ItemDecoPoint = CraftingObject.ItemData.DecoPoint.ToString();
        }

        // 열쇠 지급 시, UI 업데이트 해줄 곳.
        public void UpdateUIByItemChange(RsUIItemMaterialSlot[] ItemMaterialSlots)
        {
            // After the MAX branch nextItemData is null, so this does nothing. IsRangeDecoPoint is
            // not recalculated here; it stays as the last SetItemUpgradeUI left it.
            if (null != nextItemData)
            {
                CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots, nextItemData.ReqItemIdArray, nextItemData.ReqItemValueArray, ref ItemMaterialSlotList);
                SetIsPossibleUpgrade();
            }
        }

        /// <summary>
        /// Starts from true and stops at the first slot with LackMaterial. Empty filler slots are
        /// in the list too, and they keep the enum's default EnoughMaterialType because
        /// SetCraftingRecipeDetail returns before assigning it.
        /// </summary>
        public void SetIsPossibleUpgrade()
        {
            EnoughMaterial = true;
            for(int i = 0; i < ItemMaterialSlotList.Count; i++)
            {
                CDItemMaterialSlot Material = ItemMaterialSlotList[i];
                if(Type_EnoughMaterial.LackMaterial == Material.EnoughMaterialType)
                {
                    EnoughMaterial = false;
                    break;
                }
            }

            // An upgrade needs both a deco point within range and every material.
            IsPossibleUpgrade = (IsRangeDecoPoint && EnoughMaterial) ? true : false;
        }

        /// <summary>
        /// The background depends on the number of materials: 0 shows neither, 1–2 show the small
        /// one, 3 or more show the large one. Slots are moved onto WindowItemUpgrade's odd or even
        /// anchor objects by index.
        /// </summary>
        public void SetMaterialPosition(RsUIItemMaterialSlot[] ItemMaterialSlots, ZenteDex.GameData.DBC_ItemData dbcItemData)
        {
            int MaterialCount = dbcItemData.ReqItemIdArray.Length;
            IsShowLargeSlotBG = ((MaterialCount > 0) && ((3 <= MaterialCount) ? true : false)) ? true : false;
            IsShowSmallSlotBG = ((MaterialCount > 0) && ((2 >= MaterialCount) ? true : false)) ? true : false;

            // Slots are moved only if both the UI slot array and the anchor array have at least
            // MaterialCount entries. Slots past MaterialCount keep their positions.
            if (null != ItemMaterialSlots && ItemMaterialSlots.Length >= MaterialCount && 1 == MaterialCount % 2)
            {
                GameObject[] GOArray = WindowItemUpgrade.OddPosition;
                if(null != GOArray && GOArray.Length >= MaterialCount)
                {
                    for (int i = 0; i < MaterialCount; i++)
                    {
                        ItemMaterialSlots[i].transform.position = GOArray[i].transform.position;
                    }
                }
            }
            else if (null != ItemMaterialSlots && ItemMaterialSlots.Length >= MaterialCount && 0 == MaterialCount % 2)
            {
                GameObject[] GOArray = WindowItemUpgrade.EvenPosition;
                if(null != GOArray && GOArray.Length >= MaterialCount)
                {
                    for (int i = 0; i < MaterialCount; i++)
                    {
                        ItemMaterialSlots[i].transform.position = GOArray[i].transform.position;
                    }
                }
            }
        }

        /// <summary>
        /// For an unknown price type all three icon names keep their previous values.
        /// </summary>
        public void SetBuyPriceIconName(int BuyPriceType)
        {
            ZenteDex.GameData.DBC_PriceType dbcPriceType;
            dbcPriceType = ZenteDex.GameData.DBC_PriceType.GetData(BuyPriceType);
            if (null != dbcPriceType)
            {
                LargeIconName = dbcPriceType.LargeIcon;
                MediumIconName = dbcPriceType.MediumIcon;
                SmallIconName = dbcPriceType.SmallIcon;
                return;
            }
        }
    }
}
