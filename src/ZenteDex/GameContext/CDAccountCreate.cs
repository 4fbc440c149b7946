/*
 * Holds the character chosen during account creation as a lazily created singleton built on
 * CDChar. The first access to Get creates the instance and runs InitParts. InitParts takes the
 * character id from RsNetGameData's UserPreset, copies that character's default eye, hair, cloth,
 * body and face part ids from its table row, resets the star tree choice and equips the preset
 * clothing. The nickname, nickname-valid and tree-selection values are held in property objects
 * and exposed next to plain getters and setters.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
    public class CDAccountCreate : CDChar
    {
        private static CDAccountCreate mInstance;
        private DBC_CharData mDefaultCharData;

        private readonly PropertySafeInt _privateStarTreeIDProperty = new PropertySafeInt();
		public PropertySafeInt StarTreeIDProperty { get { return _privateStarTreeIDProperty; } }
		public int StarTreeID { get {return StarTreeIDProperty.GetValue(); } set {
            StarTreeIDProperty.SetValue(value);
            // Tree selection counts as OK only for a positive id other than 3099: 5 gives true,
            // while 0, -1 and 3099 all give false.
            IsTreeSelectOk = value <= 0 || value == 3099 ? false : true;
            } }

        private readonly PropertyBool _privateValidNickNameProperty = new PropertyBool();
        public PropertyBool ValidNickNameProperty { get { return _privateValidNickNameProperty; } }
        public bool ValidNickName { get { return ValidNickNameProperty.GetValue(); } set { ValidNickNameProperty.SetValue(value); } }

        private readonly PropertyString _privateNickNameProperty = new PropertyString();
        public PropertyString NickNameProperty { get { return _privateNickNameProperty; } }
        public string NickName { get { return NickNameProperty.GetValue(); } set { NickNameProperty.SetValue(value); } }

        private readonly PropertySafeBool _privateIsTreeSelectOkProperty = new PropertySafeBool();
		public PropertySafeBool IsTreeSelectOkProperty { get { return _privateIsTreeSelectOkProperty; } }
		public bool IsTreeSelectOk { get {return IsTreeSelectOkProperty.GetValue(); } set {IsTreeSelectOkProperty.SetValue(value); } }

        public CDAccountCreate() { }

        public static CDAccountCreate Get
        {
            get
            {
                if (CDAccountCreate.mInstance == null)
                {
                    CDAccountCreate.mInstance = new CDAccountCreate();
                    CDAccountCreate.mInstance.InitParts();
                }

                return CDAccountCreate.mInstance;
            }
        }

        private DBC_CharData DefaultCharData
        {
            get
            {
                if(mDefaultCharData == null)
                {
                    // Looked up once from the preset character id and cached, so a later change to
                    // UserPreset.CharId is not picked up here.
                    mDefaultCharData = DBC_CharData.GetData(RsNetGameData.Get.UserPreset.CharId, true);
                }

                return mDefaultCharData;
            }
        }

        public void InitParts()
        {
            // Char_ID must be set before SettingPresetEquipItem runs, because that method filters
            // preset rows by it.
            this.Char_ID = RsNetGameData.Get.UserPreset.CharId;
            this.EyeColorDataID = this.DefaultCharData.DefaultEyeColorPartId;
            this.HairSkinDataID = this.DefaultCharData.DefaultHairSkinPartId;
            this.HairColorDataID = this.DefaultCharData.DefaultHairColorPartId;
            this.ClothSkinDataID = this.DefaultCharData.DefaultClothSkinPartId;
            this.BodyColorDataID = this.DefaultCharData.DefaultBodyColorPartId;
            this.FaceSkinDataID = this.DefaultCharData.DefaultFaceSkinPartId;
            // Starting at 3099 leaves IsTreeSelectOk false until a different tree id is set.
            StarTreeID = 3099;
            SettingPresetEquipItem();

        }

        /// <summary>
        /// 데이터에 정의된대로 장비아이템
        /// </summary>
        public void SettingPresetEquipItem()
        {
            // Equipment is cleared first, so if the preset table is empty or has no matching rows,
            // the character ends up with nothing equipped.
            this.ClearEquip();
            List<DBC_InvenPreset> PresetData = DBC_InvenPreset.GetAll();
            if(PresetData == null || PresetData.Count < 1)
                return;

            List<DBC_InvenPreset> SameCharPresetData = new List<DBC_InvenPreset>();

            for (int i = 0; i < PresetData.Count; i++)
            {
                // Only rows for this character that are marked IsEquip are taken.
                if(PresetData[i].CharId == this.Char_ID && PresetData[i].IsEquip)
                {
                    SameCharPresetData.Add(PresetData[i]);
                }
            }

            if(SameCharPresetData == null || SameCharPresetData.Count < 1)
                return;
            
            if(SameCharPresetData != null)
            {
                for (int i = 0; i < SameCharPresetData.Count; i++)
                {
                    DBC_InvenPreset PresetItem = SameCharPresetData[i];
                    CDEquipItem equipItem = new CDEquipItem();
                    equipItem.SetByDB(PresetItem.ItemId, 0, 0);

                    // Items whose table data cannot be found, or whose type is not CLOTHITEM, are
                    // skipped silently; each accepted item goes to the slot that GetItemEquipType
                    // picks.
                    if(equipItem.ItemData != null)
                    {
                        if(equipItem.ItemData.ItemType == Ref_ItemType.CLOTHITEM)
                        {                           
                            AddEquip(GetItemEquipType(equipItem.ItemData), equipItem);
                        }
                    }
                }
            }
        }
    }
}
