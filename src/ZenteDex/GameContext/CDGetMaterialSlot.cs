/*
 * Data-bound view of one place where a material can be obtained, built from either a crafting
 * recipe or a minigame. Each constructor works out whether every open condition is met and fills
 * the name, level, icon and atlas. Every value has a Property object for UI binding and a plain
 * accessor that reads and writes through it.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDGetMaterialSlot : Context
    {
        /// <summary>
        /// Only the field matching the constructor used is set; the other stays null.
        /// </summary>
        public DBC_CraftingData dbcCraftingData = null;
        public DBC_MinigameData dbcMinigameData = null;

        private readonly PropertyBool _privateIsOpenGetPlaceProperty = new PropertyBool();
        private readonly PropertyString _privateGetPlaceNameProperty = new PropertyString();
        private readonly PropertyInt _privateGetPlaceLevelProperty = new PropertyInt();
        private readonly PropertyString _privateGetPlaceIconNameProperty = new PropertyString();
        private readonly Property<Type_AtlasType> _privateIconAtlasTypeProperty = new Property<Type_AtlasType>();

        private UIAtlas setAtlas = null;

        public CDGetMaterialSlot(DBC_CraftingData dbcCraftingData)
        {
            // A null argument returns early, leaving every bound value at its initial state.
            if(dbcCraftingData == null)
                return;

            this.dbcCraftingData = dbcCraftingData;

            // OpenValueArray is indexed in step with OpenDataIdArray. The flag ends up true only
            // if every condition passes, and the loop stops at the first one that fails.
            for (int i = 0; i < dbcCraftingData.OpenDataIdArray.Length; i++)
            {
                IsOpenGetPlace = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcCraftingData.OpenDataIdArray[i], dbcCraftingData.OpenValueArray[i]);
                if (!IsOpenGetPlace)
                    break;
            }

            IconAtlasType   = dbcCraftingData.AtlasType;
            GetPlaceName    = dbcCraftingData.Name;
            // Crafting places always show level 1.
            GetPlaceLevel   = 1;
            GetPlaceIconName = dbcCraftingData.IconId;
        }

        public CDGetMaterialSlot(DBC_MinigameData dbcMinigameData)
        {
            if(dbcMinigameData == null)
                return;

            this.dbcMinigameData = dbcMinigameData;

            for (int i = 0; i < dbcMinigameData.OpenDataIdArray.Length; i++)
            {
                IsOpenGetPlace = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcMinigameData.OpenDataIdArray[i], dbcMinigameData.OpenValueArray[i]);
                if (!IsOpenGetPlace)
                    break;
            }

            // Atlas and icon come from the minigame's world. If that world is missing, the open
            // flag is already set but the name, level, icon and atlas are left unset.
            DBC_WorldData dbcData = DBC_WorldData.GetData(dbcMinigameData.WorldId);
            if(dbcData == null)
                return;

            IconAtlasType   = dbcData.AtlasType;
            GetPlaceName    = dbcMinigameData.Name;
            GetPlaceLevel   = dbcMinigameData.MinigameLevel;
            GetPlaceIconName = dbcData.IconId;
        }

        public PropertyBool IsOpenGetPlaceProperty
        {
            get { return _privateIsOpenGetPlaceProperty; }
        }

        public bool IsOpenGetPlace
        {
            get { return IsOpenGetPlaceProperty.GetValue(); }
            set { IsOpenGetPlaceProperty.SetValue(value); }
        }

        public PropertyString GetPlaceNameProperty
        {
            get { return _privateGetPlaceNameProperty; }
        }

        public string GetPlaceName
        {
            get { return GetPlaceNameProperty.GetValue(); }
            set { GetPlaceNameProperty.SetValue(value); }
        }

        public PropertyInt GetPlaceLevelProperty
        {
            get { return _privateGetPlaceLevelProperty; }
        }

        public int GetPlaceLevel
        {
            get { return GetPlaceLevelProperty.GetValue(); }
            set { GetPlaceLevelProperty.SetValue(value); }
        }

        public PropertyString GetPlaceIconNameProperty
        {
            get { return _privateGetPlaceIconNameProperty; }
        }

        public string GetPlaceIconName
        {
            get { return GetPlaceIconNameProperty.GetValue(); }
            set { GetPlaceIconNameProperty.SetValue(value); }
        }

        public Property<Type_AtlasType> IconAtlasTypeProperty
        {
            get { return _privateIconAtlasTypeProperty; }
        }

        public Type_AtlasType IconAtlasType
        {
            get { return _privateIconAtlasTypeProperty.GetValue(); }
            set { _privateIconAtlasTypeProperty.SetValue(value); }
        }
    }
}
