/*
 * Binds one material slot used for crafting and upgrades: which item is needed, how many the
 * player owns against how many are required, whether that is enough, and how its icon is drawn. A
 * slot is filled either by the (ItemID, Count) constructor or through SetCraftingRecipeDetail
 * against an RsUIItemMaterialSlot, which also draws the icon via SetIconSprite. The static
 * SetItemMaterialSlot turns parallel id/count arrays into one context per UI slot and marks the
 * leftover slots empty. SetCraftingRareSlot does the same for rare items, showing at most two of
 * them. ItemHaveCount and ItemRequireCount are kept after setup so UpdateSelectedCount can rescale
 * the required total later.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    public class CDItemMaterialSlot : EZData.Context
    {
        readonly EZData.PropertyString _privateRequireCountTextProperty = new EZData.PropertyString();
        public EZData.PropertyString RequireCountTextProperty
        {
            get { return _privateRequireCountTextProperty; }
        }
        public string RequireCountText
        {
            get { return RequireCountTextProperty.GetValue(); }
            set { RequireCountTextProperty.SetValue(value); }
        }


        readonly EZData.PropertyString _privateItemIconNameProperty = new EZData.PropertyString();
        public EZData.PropertyString ItemIconNameProperty
        {
            get { return _privateItemIconNameProperty; }
        }
        public string ItemIconName
        {
            get { return ItemIconNameProperty.GetValue(); }
            set { ItemIconNameProperty.SetValue(value); }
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

        readonly EZData.PropertyBool _privateIsShowGradeProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsShowGradeProperty
        {
            get { return _privateIsShowGradeProperty; }
        }
        public bool IsShowGrade
        {
            get { return IsShowGradeProperty.GetValue(); }
            set { IsShowGradeProperty.SetValue(value); }
        }


        readonly EZData.Property<ZenteDex.GameData.Type_ItemGradeType> _privateItemGradeTypeProperty = new EZData.Property<ZenteDex.GameData.Type_ItemGradeType>();
        public EZData.Property<ZenteDex.GameData.Type_ItemGradeType> ItemGradeTypeProperty
        {
            get { return _privateItemGradeTypeProperty; }
        }
        public ZenteDex.GameData.Type_ItemGradeType ItemGradeType
        {
            get { return ItemGradeTypeProperty.GetValue(); }
            set { ItemGradeTypeProperty.SetValue(value); }
        }



        readonly EZData.PropertyBool _privateIsEmptyMaterialSlotProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsEmptyMaterialSlotProperty
        {
            get { return _privateIsEmptyMaterialSlotProperty; }
        }
        public bool IsEmptyMaterialSlot
        {
            get { return IsEmptyMaterialSlotProperty.GetValue(); }
            set { IsEmptyMaterialSlotProperty.SetValue(value); }
        }


        readonly EZData.PropertyBool _privateIsShowMaterialSlotProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsShowMaterialSlotProperty
        {
            get { return _privateIsShowMaterialSlotProperty; }
        }
        public bool IsShowMaterialSlot
        {
            get { return IsShowMaterialSlotProperty.GetValue(); }
            set { IsShowMaterialSlotProperty.SetValue(value); }
        }



        readonly EZData.Property<Type_EnoughMaterial> _privateEnoughMaterialTypeProperty = new EZData.Property<Type_EnoughMaterial>();
        public EZData.Property<Type_EnoughMaterial> EnoughMaterialTypeProperty
        {
            get { return _privateEnoughMaterialTypeProperty; }
        }
        public Type_EnoughMaterial EnoughMaterialType
        {
            get { return EnoughMaterialTypeProperty.GetValue(); }
            set { EnoughMaterialTypeProperty.SetValue(value); }
        }


        readonly EZData.PropertyBool _privateIsShowItemIconProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsShowItemIconProperty
        {
            get { return _privateIsShowItemIconProperty; }
        }
        public bool IsShowItemIcon
        {
            get { return IsShowItemIconProperty.GetValue(); }
            set { IsShowItemIconProperty.SetValue(value); }
        }

        readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateIconAtlasTypeProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
        public EZData.Property<ZenteDex.GameData.Type_AtlasType> IconAtlasTypeProperty
        {
            get { return _privateIconAtlasTypeProperty; }
        }
        public ZenteDex.GameData.Type_AtlasType IconAtlasType
        {
            get { return IconAtlasTypeProperty.GetValue(); }
            set { IconAtlasTypeProperty.SetValue(value); }
        }


        /// <summary>
        /// ItemID is what the ItemData getter looks up. ItemRequireCount is the count for a single
        /// craft, and UpdateSelectedCount multiplies it.
        /// </summary>
        public int ItemID = 0;
        public int ItemRequireCount = 0;

        /// <summary>
        /// Read from the player's data only when the slot is set up. UpdateSelectedCount reuses
        /// this stored value and does not read it again.
        /// </summary>
        private int ItemHaveCount = 0;

        public CDOutGameItemSlot BaseItemInfo = null;

        /// <summary>
        /// Cache behind the ItemData getter, keyed by the item's own ItemId.
        /// </summary>
        private ZenteDex.GameData.DBC_ItemData m_ItemData;

        // IS Regist Context..
        public CDItemMaterialSlot() 
        {

        }


        // IS CLIENT CREATE CRAFTING...
        public CDItemMaterialSlot(int ItemID, int Count)
        {
            // The slot is made visible before the lookup, so an unknown id still leaves a shown
            // slot with no count text and no BaseItemInfo.
            IsShowMaterialSlot = true;
            this.ItemID = ItemID;
            // This is the ItemData property, so ItemID has to be assigned on the line above before
            // it is read.
            if (null == ItemData) { return; }


            ItemHaveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemID);
            ItemRequireCount = Count;

            // Owning 3 with 5 required gives "3/5" and LackMaterial. Owning exactly the required
            // count counts as EnoughMaterial.
            RequireCountText = string.Format("{0}/{1}", ItemHaveCount, Count);
            EnoughMaterialType = (ItemHaveCount >= Count) ? Type_EnoughMaterial.EnoughMaterial : Type_EnoughMaterial.LackMaterial;
            

            // Inside a constructor BaseItemInfo is still its null initializer, so a new
            // CDOutGameItemSlot is always created here.
            if(null == BaseItemInfo) { BaseItemInfo = new CDOutGameItemSlot(); }

            BaseItemInfo.InitItemSlot(ItemData, 1, 0, 0);
        }

        /// <summary>
        /// Same setup as the public SetCraftingRecipeDetail, which can also be called again later
        /// to refill an existing context.
        /// </summary>
        public CDItemMaterialSlot(RsUIItemMaterialSlot ItemSlot, bool IsEmptyMaterialSlot, int ItemID, int Count, bool IsActive)
        {
            SetCraftingRecipeDetail(ItemSlot, IsEmptyMaterialSlot, ItemID, Count, IsActive);
        }


        /// <summary>
        /// The cache is reloaded whenever the public ItemID no longer matches the cached item. A
        /// null lookup result leaves the cache empty, so the lookup runs again on every access.
        /// </summary>
        public ZenteDex.GameData.DBC_ItemData ItemData
        {
            get
            {
                if (null == m_ItemData || m_ItemData.ItemId != ItemID)
                {
                    m_ItemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID);
                }
                return m_ItemData;
            }
        }

        /// <summary>
        /// Order matters here. Visibility, ItemID and the empty flag are written before any early
        /// return, so even an empty or unresolved slot reports them.
        /// </summary>
        public void SetCraftingRecipeDetail(RsUIItemMaterialSlot ItemSlot, bool IsEmptyMaterialSlot, int ItemID, int Count, bool IsActive)
        {
            IsShowMaterialSlot = IsActive;

            this.ItemID = ItemID;
            this.IsEmptyMaterialSlot = IsEmptyMaterialSlot;
            // An empty slot despawns whatever object its UI slot holds and returns. Its count
            // text, enough state and icon keep their previous or default values.
            if (IsEmptyMaterialSlot)
            {
                if (null != ItemSlot && null != ItemSlot.m_ObjectHandler)
                    ItemSlot.m_ObjectHandler.DespawnObject(false);
                return;
            }

            // This local shadows the ItemData property and bypasses its cache.
            ZenteDex.GameData.DBC_ItemData ItemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID);
            if (null == ItemData) { return; }
            // Without a UI slot the method stops here, so no counts are computed.
            if (null == ItemSlot) { return; }
            
            // The icon is drawn before the counts. SetIconSprite also needs the slot's
            // m_ObjectHandler.
            SetIconSprite(ItemSlot, ItemData);

            ItemHaveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemID);
            ItemRequireCount = Count;

            RequireCountText = string.Format("{0}/{1}", ItemHaveCount, Count);
            EnoughMaterialType = (ItemHaveCount >= Count) ? Type_EnoughMaterial.EnoughMaterial : Type_EnoughMaterial.LackMaterial;


            if (null == BaseItemInfo) { BaseItemInfo = new CDOutGameItemSlot(); }

            // Passes the same arguments as the (ItemID, Count) constructor, so both paths give the
            // same base item info.
            BaseItemInfo.InitItemSlot(ItemData, 1, 0, 0);
        }

        /// <summary>
        /// Does nothing unless the slot, its object handler and the item data all exist. It first
        /// fills the UI slot's own base item info, then sets the tk2d sprite, and then mirrors the
        /// result into the bindable icon properties.
        /// </summary>
        public void SetIconSprite(RsUIItemMaterialSlot ItemSlot, ZenteDex.GameData.DBC_ItemData dbcItemData)
        {
            if (null == ItemSlot || null == ItemSlot.m_ObjectHandler || null == dbcItemData)
                return;

            // BASE ITEM SLOT PROCESSING..
            if(null != ItemSlot.m_BaseItemInfo)
                ItemSlot.m_BaseItemInfo.SetItemSlot(dbcItemData, 1, 0, 0);

            bool iFind;
            // iFind reports whether the sprite was found, and IsShowItemIcon below copies it to
            // hide the icon otherwise.
            RsUtil.SetTk2dSprite(ItemSlot.m_ObjectHandler, dbcItemData, ItemSlot.m_ItemIconSprite, out iFind);
            // Looks the name up by atlas type and the icon id as text, with "dummy_item_icon" as
            // the third argument.
            ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
            IsShowItemIcon = iFind;
            IconAtlasType = dbcItemData.AtlasType;
        }


        /// <summary>
        /// Example: owning 3 with 2 required per craft and makeCount 4 gives "3/8". Only the text
        /// changes; EnoughMaterialType still reflects a single craft.
        /// </summary>
        public void UpdateSelectedCount(int makeCount)
        {
            RequireCountText = string.Format("{0}/{1}", ItemHaveCount, ItemRequireCount*makeCount);
        }


        /// <summary>
        /// Returns unchanged if the two arrays differ in length or the list is null. Otherwise it
        /// clears the list and adds one context per UI slot. ItemMaterialSlots needs at least as
        /// many entries as ReqItemIDArray. Example: 5 UI slots and 2 requirements give filled slots
        /// 0–1, empty hidden slots 2–4, and a list of 5.
        /// </summary>
        public static void SetItemMaterialSlot(RsUIItemMaterialSlot[] ItemMaterialSlots, int[] ReqItemIDArray, int[] ReqItemValueArray, ref List<CDItemMaterialSlot> ItemMaterialSlotList)
        {
            if (ReqItemIDArray.Length != ReqItemValueArray.Length) { return; }
            if (null == ItemMaterialSlotList) { return; }

            ItemMaterialSlotList.Clear();
            int index = 0;

            for (int j = 0; j < ReqItemIDArray.Length; j++)
            {
                CDItemMaterialSlot itemMaterialSlot = new CDItemMaterialSlot(ItemMaterialSlots[j], false,
                     ReqItemIDArray[j], ReqItemValueArray[j], true);

                // Each context is bound to its UI slot and also added to the caller's list, which
                // readers such as CDItemUpgrade.SetIsPossibleUpgrade scan.
                ItemMaterialSlots[j].SetContext(itemMaterialSlot);
                ItemMaterialSlotList.Add(itemMaterialSlot);
                index++;
            }

            // Starts where the filled slots ended. Here index always equals ReqItemIDArray.Length.
            for (int j = index; j < ItemMaterialSlots.Length; j++)
            {
                CDItemMaterialSlot materialSlot = new CDItemMaterialSlot(ItemMaterialSlots[j], true, 0, 0, false);

                ItemMaterialSlots[j].SetContext(materialSlot);
                ItemMaterialSlotList.Add(materialSlot);
            }
        }
        /// <summary>
        /// The length check only applies when both arrays exist. If either one is null, the list is
        /// cleared and no UI slot is shown or hidden.
        /// </summary>
        public static void SetCraftingRareSlot(RsUIItemMaterialSlot[] CraftingRareSlots, ZenteDex.GameData.DBC_CraftingData CraftingData,
            ref List<CDItemMaterialSlot> CraftingRareSlotList)
        {
            if (null != CraftingData.RareItemIdArray && null != CraftingData.RareItemUIShowArray &&
                CraftingData.RareItemIdArray.Length != CraftingData.RareItemUIShowArray.Length) { return; }
            if (null == CraftingRareSlotList) { return; }

            CraftingRareSlotList.Clear();
            int index = 0;

            if (null != CraftingData.RareItemIdArray && null != CraftingData.RareItemUIShowArray)
            {
                for (int i = 0; i < CraftingData.RareItemIdArray.Length; i++)
                {
                    // Rare slot i is paired with rare item i. Items whose show flag is false, or
                    // that lie beyond the flag array, take no slot.
                    if (CraftingData.RareItemUIShowArray.Length > i && CraftingData.RareItemUIShowArray[i])
                    {
                        RsUtil.SetActive(CraftingRareSlots[i], true);
                        // A required count of 0 makes the text "owned/0" and the state always
                        // EnoughMaterial.
                        CDItemMaterialSlot itemMaterialSlot = new CDItemMaterialSlot(CraftingRareSlots[i], false, CraftingData.RareItemIdArray[i], 0, true);

                        CraftingRareSlots[i].SetContext(itemMaterialSlot);
                        CraftingRareSlotList.Add(itemMaterialSlot);
                        index++;

                        // After two shown rare items the method returns before the hiding loop
                        // below, so slots it did not use keep their current active state.
                        if (2 <= index)
                        {
                            return;
                        }
                    }
                }

                // Hides every UI slot whose show flag is false or missing. This is reached only
                // when fewer than two rare items were shown.
                for (int i = 0; i < CraftingRareSlots.Length; i++)
                {
                    if (CraftingData.RareItemUIShowArray.Length > i && CraftingData.RareItemUIShowArray[i]) { continue; }
                    RsUtil.SetActive(CraftingRareSlots[i], false);
                }
            }
        }
    }
}
