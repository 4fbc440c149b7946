/*
 * Holds the bindable display state of one mining slot: its icon's atlas and sprite name, plus
 * flags for ampoule use, opened state and button enablement. SetMineSlotData fills the icon from a
 * static farm record. SetMinSlotFarmData does the same from a live farm, and also looks at the
 * farm's status and ampoule use. In both, a farm of type RESERVEUSEITEMTYPE shows the icon of the
 * item it consumes, and any other farm shows its own icon. A completed live farm instead shows the
 * first item it can yield. IsOpenedSlot and IsEnableButton are never assigned here, so callers set
 * them directly.
 */
using UnityEngine;
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
    public class CDMineSlot : EZData.Context
    {

        #region
        /// <summary>
        /// Each setting pairs a readonly EZData property object, exposed through its ...Property
        /// accessor, with a plain accessor that reads and writes through that same object via
        /// GetValue and SetValue.
        /// </summary>
        readonly PropertyBool _privateIsUsingAmpouleProperty = new PropertyBool();
        public PropertyBool IsUsingAmpouleProperty { get { return _privateIsUsingAmpouleProperty; } }
        public bool IsUsingAmpoule { get { return IsUsingAmpouleProperty.GetValue(); } set { IsUsingAmpouleProperty.SetValue(value); } }
        #endregion

        #region
        readonly PropertyBool _privateIsOpenedSlotProperty = new PropertyBool();
        public PropertyBool IsOpenedSlotProperty { get { return _privateIsOpenedSlotProperty; } }
        public bool IsOpenedSlot { get { return IsOpenedSlotProperty.GetValue(); } set { IsOpenedSlotProperty.SetValue(value);} }
        #endregion

        #region 
        readonly PropertyString _privateSlotIconNameProperty = new PropertyString();
        public PropertyString SlotIconNameProperty { get { return _privateSlotIconNameProperty; } }
        public string SlotIconName { get { return SlotIconNameProperty.GetValue(); } set { SlotIconNameProperty.SetValue(value); } }
        #endregion

        #region
        readonly EZData.Property<Type_AtlasType> _privateSlotIconAtalsTypeProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> SlotIconAtalsTypeProperty { get { return _privateSlotIconAtalsTypeProperty; } }
        public Type_AtlasType SlotIconAtalsType { get { return SlotIconAtalsTypeProperty.GetValue(); } set { SlotIconAtalsTypeProperty.SetValue(value);} }
        #endregion

        #region
        readonly PropertyBool _privateIsEnableButtonProperty = new PropertyBool();
        public PropertyBool IsEnableButtonProperty { get { return _privateIsEnableButtonProperty; } }
        public bool IsEnableButton { get { return IsEnableButtonProperty.GetValue(); } set { IsEnableButtonProperty.SetValue(value); } }
        #endregion


        /// <summary>
        /// Returns false only for a null record, with no property touched. When the consumed item's
        /// record cannot be found, it still returns true and leaves the previous icon in place.
        /// IsUsingAmpoule is not changed here.
        /// </summary>
        public bool SetMineSlotData(DBC_FarmData dbcFarmData)
        {
            if (dbcFarmData == null)
                return false;

            //슬롯 채굴 중 재화별 슬롯정보 표시만 남김
            if (dbcFarmData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE )
            {
                DBC_ItemData dbcItemData = DBC_ItemData.GetData(dbcFarmData.UseItemId, true);
                if (dbcItemData != null)
                {
                    SlotIconAtalsType = dbcItemData.AtlasType;
                    SlotIconName = dbcItemData.IconId;
                }
            }
            //광석(돌),은광(수정),를 채굴할 수 있는 광부들의 아이콘 
            else
            {
                SlotIconAtalsType = dbcFarmData.AtlasType;
                SlotIconName = dbcFarmData.IconId;
            }

            return true;
        }

        /// <summary>
        /// A null farm, or a farm without FarmData, clears IsUsingAmpoule, returns false and keeps
        /// the old icon. The Complete status is checked before the farm type, so a completed
        /// RESERVEUSEITEMTYPE farm shows its yield item rather than the consumed item.
        /// </summary>
        public bool SetMinSlotFarmData(CDFarm cdFarm)
        {
            if (cdFarm == null || cdFarm.FarmData == null)
            {
                IsUsingAmpoule = false;
                return false;
            }

            DBC_FarmData dbcFarmData = cdFarm.FarmData;

            //채굴이 완료됐으면 일정확률로 얻을 수 있던 희귀아이템 조회하여 슬롯에 표시
            if (cdFarm.CurrentStatus ==  CDFarm.eStatus.Complete)
            {
                // Despite its name, this always takes the first entry. GetItemIdArray is
                // preferred, and RareItemIdArray is used only when the first array is null or
                // empty. If both are empty, the lookup below runs with id 0.
                int randomItem = 0;

                //채굴 완료했다면 얻을 수 있는 아이템중 첫번째 아이템 ID로 슬롯 표시
                if (dbcFarmData.GetItemIdArray != null && dbcFarmData.GetItemIdArray.Length > 0)
                    randomItem = dbcFarmData.GetItemIdArray[0];

                //원석 채굴했다면 얻을 수 있는 희귀 아이템중 첫번째 아이템 ID로 슬롯 표시
                else if (dbcFarmData.RareItemIdArray != null && dbcFarmData.RareItemIdArray.Length > 0)
                    randomItem = dbcFarmData.RareItemIdArray[0];

                DBC_ItemData dbcItemData = DBC_ItemData.GetData(randomItem, true);
                if (dbcItemData != null)
                {
                    SlotIconAtalsType = dbcItemData.AtlasType;
                    SlotIconName = dbcItemData.IconId;
                }
                //없을 수도 있다고함.
                else
                {
                    // A failed lookup, including the id 0 case above, falls back to a fixed sprite
                    // in ICONATLAS, so a completed slot never keeps a stale icon.
                    SlotIconAtalsType = Type_AtlasType.ICONATLAS;
                    SlotIconName = "dummy_item_icon";
                }
            }
            //슬롯 채굴 중 재화별 슬롯정보 표시만 남김
            else if (dbcFarmData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE)
            {
                DBC_ItemData dbcItemData = DBC_ItemData.GetData(dbcFarmData.UseItemId, true);
                if (dbcItemData != null)
                {
                    SlotIconAtalsType = dbcItemData.AtlasType;
                    SlotIconName = dbcItemData.IconId;
                }
            }
            //광석(돌),은광(수정),를 채굴할 수 있는 광부들의 아이콘 
            else
            {
                SlotIconAtalsType = dbcFarmData.AtlasType;
                SlotIconName = dbcFarmData.IconId;
            }

            // Set only while mining is still running. For example, a farm with IsAmpouleItem true
            // whose status is Complete yields false.
            IsUsingAmpoule = (cdFarm.IsAmpouleItem == true && (cdFarm.CurrentStatus != CDFarm.eStatus.Complete));

            return true;
        }
    }
}
