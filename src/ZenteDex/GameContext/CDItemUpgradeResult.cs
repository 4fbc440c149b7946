/*
 * Binds the result screen shown after an item upgrade. SetItemUpgradeResultUI shows the upgraded
 * item in the main slot, stores its grade, and then builds OpenCraftingList with the crafting
 * recipes that open at exactly that grade. ItemGrade must be set before SetOpenCraftingDataList
 * runs, because its filter compares against it. IsOpenCraftingByUpgrade reports whether any recipe
 * opened. Get lazily creates one shared instance.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDItemUpgradeResult : EZData.Context
    {
        static private CDItemUpgradeResult m_instance = null;
        static public CDItemUpgradeResult Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDItemUpgradeResult();
                }
                return m_instance;
            }
        }
        readonly EZData.PropertySafeInt _privateItemGradeProperty = new EZData.PropertySafeInt();
        public EZData.PropertySafeInt ItemGradeProperty
        {
            get { return _privateItemGradeProperty; }
        }
        public int ItemGrade
        {
            get { return ItemGradeProperty.GetValue(); }
            set { ItemGradeProperty.SetValue(value); }
        }
        readonly EZData.PropertyBool _privateIsOpenCraftingByUpgradeProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsOpenCraftingByUpgradeProperty
        {
            get { return _privateIsOpenCraftingByUpgradeProperty; }
        }
        public bool IsOpenCraftingByUpgrade
        {
            get { return IsOpenCraftingByUpgradeProperty.GetValue(); }
            set { IsOpenCraftingByUpgradeProperty.SetValue(value); }
        }

        readonly EZData.PropertyBool _privateIsBtnShareProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsBtnShareProperty
        {
            get { return _privateIsBtnShareProperty; }
        }
        public bool IsBtnShare
        {
            get { return IsBtnShareProperty.GetValue(); }
            set { IsBtnShareProperty.SetValue(value); }
        }

        /// <summary>
        /// Created on first use and reused afterwards, then bound to the UI slot passed in.
        /// </summary>
        public CDCommonItemInfo MainUpgradeItemSlot;

        /// <summary>
        /// Cleared and rebuilt by each SetOpenCraftingDataList call.
        /// </summary>
        public List<CDCraftingDetailSlot> OpenCraftingList = new List<CDCraftingDetailSlot>(); // 하단 Slot SetContext List

        // IS Regist Context..
        public CDItemUpgradeResult()
        {

        }


        // IF Instance Call...
        public void SetItemUpgradeResultUI(CDFieldObject UpgradeObject, Ref_CraftType CraftingType, RsUICommonItemInfo mainUpgradeItemSlot)
        {
            if (null == UpgradeObject) { return; }
            // Item_ID is read from the upgraded object, so the slot and grade show the item after
            // the upgrade.
            DBC_ItemData ItemData = DBC_ItemData.GetData(UpgradeObject.Item_ID);
            if (null == ItemData) { return; }

            if (null == MainUpgradeItemSlot) { MainUpgradeItemSlot = new CDCommonItemInfo(); }
            MainUpgradeItemSlot.SetItemDataInfo(mainUpgradeItemSlot, ItemData, 1);
            mainUpgradeItemSlot.SetContext(MainUpgradeItemSlot);

            // Must come before the call below, which compares each recipe's open value with this
            // grade.
            ItemGrade = ItemData.Grade;

            SetOpenCraftingDataList(CraftingType, UpgradeObject.Item_ID);
            IsOpenCraftingByUpgrade = (0 < OpenCraftingList.Count) ? true : false;
        }

        public void SetOpenCraftingDataList(Ref_CraftType CraftingType, int CraftObjItemId)
        {
            OpenCraftingList.Clear();
            // Candidate recipes for this craft type and crafting object item id.
            Dictionary<int, DBC_CraftingData> CraftingList = RsNetGameData.Get.GetCraftList(CraftingType, CraftObjItemId);
            foreach (KeyValuePair<int, DBC_CraftingData> CraftingData in CraftingList)
            {
                bool OpenCraftingFlag = false;
                // A recipe is included if any of its open conditions is HAVEITEMGRADE for its own
                // object group with an open value equal to ItemGrade. For example, open value 3
                // and grade 3 includes it, while grade 4 does not. OpenValueArray is indexed in
                // step with OpenDataIdArray.
                for (int i = 0; i < CraftingData.Value.OpenDataIdArray.Length; i++)
                {
                    DBC_OpenData OpenDBCData = DBC_OpenData.GetData(CraftingData.Value.OpenDataIdArray[i]);
                    // An unknown open-data id ends the whole method. Recipes already added stay,
                    // later ones are skipped, and the caller still sets IsOpenCraftingByUpgrade
                    // from that partial list.
                    if (null == OpenDBCData) { return; }

                    if (Ref_OpenType.HAVEITEMGRADE == OpenDBCData.OpenType && CraftingData.Value.CraftObjGroupId == OpenDBCData.ItemGroupId &&
                        CraftingData.Value.OpenValueArray[i]/*open_value*/ == ItemGrade)
                    {
                        OpenCraftingFlag = true;
                        break;
                    }
                }
                if (OpenCraftingFlag)
                {
                    OpenCraftingList.Add(new CDCraftingDetailSlot(CraftingData.Value));
                }
            }
        }
    }
}
