/*
 * Holds one character's look for rendering. Body type and part IDs live in bindable EZData
 * properties, equipped items sit in a dictionary keyed by slot, and a per-dyeing-slot array
 * records which colors need recomputing. The SetByDB overloads and SetByNpcPlayerID load this
 * state from a server record, a user profile, an avatar, game-feed data or an NPC ID string.
 * Setters and equip changes only raise dirty flags; GetDyeingPartsInfos later resolves each slot's
 * color and material kind from the equipped item, falling back to character-part table defaults.
 * Static helpers build a random character from the data tables, and further members sum equipment
 * buffs and convert to and from the compact game-feed form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext {
    public class CDChar : EZData.Context, ZenteDex.GameContext.ICharLook {
        /// <summary>
        /// Either Player or Npc. Only the SetByDB overloads and SetByNpcPlayerID assign it, so a
        /// newly constructed instance keeps the enum's default until one of them runs.
        /// GetDyeingColor, GetSkinName and GetColorKindType return fixed defaults for any kind
        /// other than Player.
        /// </summary>
        private eRsCharKind Char_Kind;
        /// <summary>
        /// Filled on first use by SetDyeingDirtyAll with every eDyeingPartKind value, Max included,
        /// and shared by all instances.
        /// </summary>
        public static SkeletonRenderer.eDyeingPartKind[] dyeingPartsKindValues;

        /// <summary>
        /// Backing stores for the appearance IDs. Each public int wrapper below reads and writes
        /// through one of these, so code holding a Property object sees the same value as the
        /// wrapper.
        /// </summary>
        private readonly EZData.PropertyInt _privateChar_IDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateEyeColorDataIDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateHairSkinDataIDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateHairColorDataIdProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateHairAccColorDataIDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateClothSkinDataIDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateBodyColorDataIDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateFaceSkinDataIDProperty = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateZAccessory1Property = new EZData.PropertyInt();
        private readonly EZData.PropertyInt _privateZAccessory2Property = new EZData.PropertyInt();

        /// <summary>
        /// Separator SetByNpcPlayerID uses to split IDs such as "npc.12" into a prefix and a
        /// number.
        /// </summary>
        protected char[] splitChars = new char[] { '.' };
        /// <summary>
        /// Equipped items keyed by slot, so there is at most one item per slot. The plain
        /// dictionary Add calls in the profile and record loaders expect the slot to be empty,
        /// while AddEquip and ItemEquip replace whatever is there.
        /// </summary>
        protected Dictionary<RsDBChar.eEquip, CDEquipItem> m_EquipItems = new Dictionary<RsDBChar.eEquip, CDEquipItem>();

        /// <summary>
        /// One entry per dyeing slot, indexed by the integer value of eDyeingPartKind from 0 to
        /// Max-1. Entries are written in place through the index: setters only raise isDirty, and
        /// GetDyeingPartsInfos fills in color, apply kind, custom index and material kind.
        /// </summary>
        protected RsDyeingPartsInfo[] m_DyeingPartsInfos = new RsDyeingPartsInfo[(int)SkeletonRenderer.eDyeingPartKind.Max];

        #region GENERATED

        /// <summary>
        /// Returns the property object itself. Calling SetValue on it changes the value without the
        /// SetDyeingDirtyAll call that the Char_ID wrapper makes; the same holds for every Property
        /// getter below.
        /// </summary>
        public PropertyInt Char_IDProperty {
            get { return _privateChar_IDProperty; }
        }

        /// <summary>
        /// A new body type can change every color and material lookup, so the setter flags all
        /// dyeing slots rather than one.
        /// </summary>
        public int Char_ID {
            get { return Char_IDProperty.GetValue(); }
            set {
                Char_IDProperty.SetValue(value);
                SetDyeingDirtyAll();
            }
        }
        public PropertyInt EyeColorDataIDProperty {
            get { return _privateEyeColorDataIDProperty; }
        }

        /// <summary>
        /// The eye color ID is only the fallback for the Eye slot in GetDyeingColor, so only that
        /// slot is flagged.
        /// </summary>
        public int EyeColorDataID {
            get { return EyeColorDataIDProperty.GetValue(); }
            set {
                EyeColorDataIDProperty.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Eye);
            }
        }

        public PropertyInt HairSkinDataIDProperty {
            get { return _privateHairSkinDataIDProperty; }
        }

        /// <summary>
        /// Hair skin and hair color both flag only the Hair slot; the Hair_Acc slot is flagged by
        /// HairAccColorDataID instead.
        /// </summary>
        public int HairSkinDataID {
            get { return HairSkinDataIDProperty.GetValue(); }
            set {
                HairSkinDataIDProperty.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Hair);
            }
        }

        public PropertyInt HairColorDataIdProperty {
            get { return _privateHairColorDataIdProperty; }
        }

        public int HairColorDataID {
            get { return HairColorDataIdProperty.GetValue(); }
            set {
                HairColorDataIdProperty.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Hair);
            }
        }

        public PropertyInt HairAccColorDataIDProperty {
            get { return _privateHairAccColorDataIDProperty; }
        }

        public int HairAccColorDataID {
            get { return HairAccColorDataIDProperty.GetValue(); }
            set {
                HairAccColorDataIDProperty.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Hair_Acc);
            }
        }

        public PropertyInt ClothSkinDataIDProperty {
            get { return _privateClothSkinDataIDProperty; }
        }

        /// <summary>
        /// The cloth skin ID is the fallback for both cloth color channels, so CA and CB are both
        /// flagged.
        /// </summary>
        public int ClothSkinDataID {
            get { return ClothSkinDataIDProperty.GetValue(); }
            set {
                ClothSkinDataIDProperty.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.CA);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.CB);
            }
        }

        public PropertyInt BodyColorDataIDProperty {
            get { return _privateBodyColorDataIDProperty; }
        }

        public int BodyColorDataID {
            get { return BodyColorDataIDProperty.GetValue(); }
            set {
                BodyColorDataIDProperty.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Body);
            }
        }

        public PropertyInt FaceSkinDataIDProperty {
            get { return _privateFaceSkinDataIDProperty; }
        }

        /// <summary>
        /// Unlike the other ID setters, this one flags no dyeing slot. In this class the face ID
        /// feeds the face skin name in GetSkinName, not any dyeing lookup.
        /// </summary>
        public int FaceSkinDataID {
            get { return FaceSkinDataIDProperty.GetValue(); }
            set {
                FaceSkinDataIDProperty.SetValue(value);
            }
        }

        public PropertyInt ZAccessory1Property {
            get { return _privateZAccessory1Property; }
        }

        /// <summary>
        /// Each Zacc accessory ID flags its slot's A and B channels together; ZAccessory2 does the
        /// same for the second slot.
        /// </summary>
        public int ZAccessory1 {
            get { return ZAccessory1Property.GetValue(); }
            set {
                ZAccessory1Property.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc1_Zacca);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc1_Zaccb);
            }
        }

        public PropertyInt ZAccessory2Property {
            get { return _privateZAccessory2Property; }
        }

        public int ZAccessory2 {
            get { return ZAccessory2Property.GetValue(); }
            set {
                ZAccessory2Property.SetValue(value);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc2_Zacca);
                SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc2_Zaccb);
            }
        }
        #endregion

        /// <summary>
        /// Returns the live dictionary, not a copy. Adding or removing through it skips the dirty
        /// flagging that AddEquip, RemoveEquip and ItemEquip perform.
        /// </summary>
        public Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems {
            get { return m_EquipItems; }
        }

        public CDChar() {
        }

        /// <summary>
        /// Empties only the equipment. Body type and part IDs keep their values.
        /// </summary>
        public virtual void Clear() {
            ClearEquip();
        }

        /// <summary>
        /// Once the map is empty, each slot's color falls back to part defaults or to nothing, so
        /// every equipment-linked dyeing slot is flagged.
        /// </summary>
        public void ClearEquip() {
            m_EquipItems.Clear();
            SetEquipDirtyAll();
        }

        public void SetByDB(RsDBChar dbChar) {
            Char_Kind = eRsCharKind.Player;

            // RsNetFunction.CopyTo fills this object from the record before the equipment is
            // rebuilt.
            RsNetFunction.CopyTo(this, dbChar);

            // ClearEquip empties the map and flags all slots. The loop below therefore needs no
            // dirty call of its own, and its plain Add cannot hit a duplicate key, because the
            // source dictionary's keys are unique.
            ClearEquip();

            foreach (var dic in dbChar.EquipItemDic) {
                RsDBEquipItem dbEquipItem = dic.Value;
                CDEquipItem equipItem = new CDEquipItem();
                equipItem.SetByDB(dbEquipItem);

                SetDyeingColor(equipItem);

                // The item goes into the same slot key it had in the record, with no check of its
                // item type.
                EquipItems.Add(dic.Key, equipItem);
            }    

            CheckCharData();
        }

        /// <summary>
        /// A null dictionary is passed on as a null list. If the profile is non-null, the list
        /// overload still clears the equipment, so the character ends up with nothing equipped.
        /// </summary>
        public void SetByDB(UserProfile userProfile, Dictionary<long, UserDressroomItem> equipItemDic) {
            Char_Kind = eRsCharKind.Player;

            SetByDB(userProfile, equipItemDic != null ? equipItemDic.Values.ToList() : null);
        }

        public void SetByDB(UserProfile userProfile, Dictionary<long, UserDressroomItem> equipItemDic, UserAvatar userAvatar) {
            Char_Kind = eRsCharKind.Player;

            // Only items whose avatarId matches the given avatar are kept. For example, items with
            // avatarIds 1, 2, 1 and an avatar of 1 give two items. If the dictionary or the avatar
            // is null, the list stays empty rather than null, so a non-null profile ends with no
            // equipment.
            List<UserDressroomItem> userDressroomItemList = equipItemDic != null ? equipItemDic.Values.ToList() : null;
            List<UserDressroomItem> originList = new List<UserDressroomItem>();
            if(userDressroomItemList != null && userAvatar != null)
            {
                for(int i = 0; i < userDressroomItemList.Count; i++)
                {
                    if(userDressroomItemList[i].avatarId == userAvatar.avatarId)
                    {
                        originList.Add(userDressroomItemList[i]);
                    }
                }
            }               
            SetByDB(userProfile, originList);
        }

        public void SetByDB(UserProfile userProfile, List<UserDressroomItem> equipItems) {
            // A null profile leaves IDs and equipment unchanged, but Char_Kind is not reset and
            // CheckCharData still runs.
            if (userProfile != null) {
                Char_Kind = eRsCharKind.Player;

                // Each assignment goes through a property setter, so the matching dyeing slots get
                // flagged; Char_ID alone flags all of them.
                Char_ID = userProfile.characterId;
                EyeColorDataID = userProfile.eyeColorId;
                HairSkinDataID = userProfile.hairSkinId;
                HairColorDataID = userProfile.hairColorId;
                ClothSkinDataID = userProfile.clothSkinId;
                BodyColorDataID = userProfile.bodyColorId;
                FaceSkinDataID = userProfile.faceSkinId;

                // The map is cleared and every slot flagged first, because the loop below adds
                // with the plain dictionary Add and does no flagging itself.
                EquipItems.Clear();
                SetEquipDirtyAll();

                if (equipItems != null) {
                    for (int i = 0; i < equipItems.Count; i++) {
                        var userEquip = equipItems[i];
                        CDEquipItem equipItem = new CDEquipItem();
                        equipItem.SetByDB(userEquip);

                        SetDyeingColor(equipItem);

                        // ItemData is the item's table row as resolved by CDEquipItem; it can be
                        // null, and such items are skipped by the check below.
                        DBC_ItemData baseItemData = equipItem.ItemData;

                        // Max means "no slot". It stays Max for items whose data is missing or is
                        // not a CLOTHITEM, and those items are dropped.
                        RsDBChar.eEquip equipPart = RsDBChar.eEquip.Max;
                        if (baseItemData != null && baseItemData.ItemType == Ref_ItemType.CLOTHITEM) {
                            // The slot comes from the item's skin type together with its accessory
                            // slot, via RsUtil.ConvertEquipPart; the result may still be Max,
                            // which is filtered next.
                            equipPart = RsUtil.ConvertEquipPart(baseItemData.SkinType, equipItem.AccessorySlot);
                        }

                        if (equipPart != RsDBChar.eEquip.Max) {
                            CDEquipItem oldEquipItem;
                            // If two items map to one slot, the first one stays. The second is
                            // dropped after both are logged and the clash is reported through
                            // RsUtil.Fabric_Exception. The CDAvatar overload behaves the other way
                            // round, keeping the later item.
                            if (!EquipItems.TryGetValue(equipPart, out oldEquipItem)) {
                                EquipItems.Add(equipPart, equipItem);
                            } else {
                                RsUtil.Fabric_Log(string.Format("[ oldItemID = {0}, oldItemName = {1}, newItemID = {2}, newItemName = {3} ]",
                                    oldEquipItem.Item_ID, oldEquipItem.ItemName, equipItem.Item_ID, equipItem.ItemName));
                                RsUtil.Fabric_Exception(string.Format("CDChar.EquipItem ContainsKey = {0}", equipPart));
                            }
                        }
                    }
                }

            }

            CheckCharData();
        }

        public void SetByDB(CDAvatar avatar, List<CDInventoryUniqItem> equipItems) {
            if (avatar != null) {
                Char_Kind = eRsCharKind.Player;

                Char_ID = avatar.CharacterId;
                EyeColorDataID = avatar.EyeColorId;
                HairSkinDataID = avatar.HairSkinId;
                HairColorDataID = avatar.HairColorId;
                ClothSkinDataID = avatar.ClothSkinId;
                BodyColorDataID = avatar.BodyColorId;
                FaceSkinDataID = avatar.FaceSkinId;

                EquipItems.Clear();
                SetEquipDirtyAll();

                // The list is walked in order, so with duplicate slots the item later in the list
                // is the one left in place by AddEquip.
                for (int i = 0; i < equipItems.Count; i++) {
                    var userEquip = equipItems[i];
                    CDEquipItem equipItem = new CDEquipItem();
                    // A new CDEquipItem receives the inventory item's values through CopyTo, so
                    // the equipped entry is a separate object from the inventory entry.
                    userEquip.CopyTo(equipItem);
                    equipItem.SetByDB();

                    DBC_ItemData baseItemData = equipItem.ItemData;
                    // As in the profile overload, only CLOTHITEM data that maps to a real slot is
                    // equipped; other items are skipped silently.
                    if (baseItemData != null && baseItemData.ItemType == Ref_ItemType.CLOTHITEM) {
                        RsDBChar.eEquip equipPart = RsUtil.ConvertEquipPart(baseItemData.SkinType, equipItem.AccessorySlot);
                        if (equipPart != RsDBChar.eEquip.Max) {
                            // AddEquip replaces any item already in the slot and flags that slot's
                            // dyeing channels.
                            AddEquip(equipPart, equipItem);
                        }
                    }
                }
            }

            CheckCharData();
        }

        public void SetByDB(GameFeed_Avatar AvatarInfo) {
            // A null feed returns before anything changes, including Char_Kind, and CheckCharData
            // does not run.
            if (AvatarInfo == null) return;

            Char_Kind = eRsCharKind.Player;

            // The short feed fields map to the part IDs exactly as GetGameFeedAvatar writes them:
            // CI body type, EC eye color, HS hair skin, HC hair color, CS cloth skin, BC body
            // color, FS face skin.
            Char_ID = AvatarInfo.CI;
            EyeColorDataID = AvatarInfo.EC;
            HairSkinDataID = AvatarInfo.HS;
            HairColorDataID = AvatarInfo.HC;
            ClothSkinDataID = AvatarInfo.CS;
            BodyColorDataID = AvatarInfo.BC;
            FaceSkinDataID = AvatarInfo.FS;

            EquipItems.Clear();
            SetEquipDirtyAll();

            // Feed entries already carry their slot, so no item-type check or slot conversion
            // happens. Only the item ID and the two color IDs are restored, and AddEquip replaces
            // per slot.
            foreach (var dic in AvatarInfo.Equips) {
                RsDBChar.eEquip equip = dic.Key;
                GameFeed_Equip equipItem = dic.Value;

                CDEquipItem Item = new CDEquipItem();
                Item.SetByDB(equipItem.ID, equipItem.CA, equipItem.CB);

                AddEquip(equip, Item);
            }

            CheckCharData();
        }

        private void CheckCharData() {
            DBC_CharData DBCharData = DBC_CharData.GetData(Char_ID);
            DBC_CharPartData DBC_EyeColorData = DBC_CharPartData.GetData(EyeColorDataID);
            DBC_CharPartData DBC_HairSkinData = DBC_CharPartData.GetData(HairSkinDataID);
            DBC_CharPartData DBC_HairColorData = DBC_CharPartData.GetData(HairColorDataID);
            DBC_CharPartData DBC_ClothSkinData = DBC_CharPartData.GetData(ClothSkinDataID);
            DBC_CharPartData DBC_BodyColorData = DBC_CharPartData.GetData(BodyColorDataID);
            DBC_CharPartData DBC_FaceSkinData = DBC_CharPartData.GetData(FaceSkinDataID);
        }

        /// <summary>
        /// Turns an NPC player ID into an NPC character ID and switches the kind to Npc. When the
        /// string cannot be read, it falls back to the first NPC table row.
        /// </summary>
        public void SetByNpcPlayerID(string npcPlayerID) {
            bool findID = false;
            int id = 0;

            // Empty segments are removed, so "npc.12" and "npc..12" both give ["npc", "12"]. Any
            // segments after the second are ignored, so "npc.5.x" reads 5.
            string[] splits = npcPlayerID.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length >= 2) {
                // The prefix must equal "npc" exactly, including case. For "npc.abc",
                // Convert.ToInt32 throws, the exception is swallowed and findID stays false, so
                // the fallback below is used.
                if (splits[0] == "npc") {
                    try {
                        id = Convert.ToInt32(splits[1]);
                        findID = true;
                    } catch (Exception) {
                    }
                }
            }

            // The fallback is the first row of the NPC table, or 0 when the table is empty.
            if (!findID) {
                var npcDatas = DBC_NpcData.GetAll();
                if (npcDatas.Count > 0) {
                    id = npcDatas[0].NpcId;
                }
            }
            // Only the kind and the ID change; equipment and part IDs stay as they were. With kind
            // Npc the color and skin lookups return defaults, and setting Char_ID still flags
            // every dyeing slot.
            Char_Kind = eRsCharKind.Npc;
            Char_ID = id;
        }

        public eRsCharKind GetCharKind() {
            return Char_Kind;
        }

        public int GetCharID() {
            return Char_ID;
        }

        public long GetCharUniqueKey() {
            return 0;
        }

        public int GetCharEolutionLv() {
            return 0;
        }

        /// <summary>
        /// Resolves one dyeing slot into the three outputs through a color ID. For Player
        /// characters the ID is the equipped item's own color if non-zero, else the item data's
        /// default color, else a character-part table default. RsUtil.GetColorListData then turns
        /// that ID into color, apply kind and custom index. Other kinds get white, Default and 0,
        /// with no table lookup.
        /// </summary>
        private void GetDyeingColor(SkeletonRenderer.eDyeingPartKind dyeing, ref Color compareColor, ref RsCharColorTable.eApplyKind applyKind, ref int customIndex) {
            if (Char_Kind != eRsCharKind.Player) {
                compareColor = Color.white;
                applyKind = RsCharColorTable.eApplyKind.Default;
                customIndex = 0;
                return;
            }

            // -1 remains when nothing supplies a color: an empty accessory slot, a part ID missing
            // from the table, or a slot kind with no case below, such as Max. It is still handed
            // to GetColorListData.
            int colorID = -1;

            switch (dyeing) {
                case SkeletonRenderer.eDyeingPartKind.Eye: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Eye, out item)) {
                            // A stored color of 0 means the item was not given its own color, so
                            // the item data's default is used. For example, SkinColorIdA 12 gives
                            // 12, while SkinColorIdA 0 with data SkinColorAId 7 gives 7.
                            if (item.SkinColorIdA != 0) {
                                colorID = item.SkinColorIdA;
                            } else {
                                colorID = item.ItemData.SkinColorAId;
                            }
                        } else {
                            // With no eye item, the default eye color comes from the part row for
                            // EyeColorDataID.
                            DBC_CharPartData partData = DBC_CharPartData.GetData(EyeColorDataID);
                            if (partData != null) {
                                colorID = partData.DefaultEyeColorId;
                            }
                        }
                    }
                    break;
                // Hair uses the hair item's A color. The same item's B color feeds the Hair_Acc
                // slot further down.
                case SkeletonRenderer.eDyeingPartKind.Hair: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out item)) {
                            if (item.SkinColorIdA != 0) {
                                colorID = item.SkinColorIdA;
                            } else {
                                colorID = item.ItemData.SkinColorAId;
                            }
                        } else {
                            // Without a hair item, the hair color part row gives the default.
                            DBC_CharPartData partData = DBC_CharPartData.GetData(HairColorDataID);
                            if (partData != null) {
                                colorID = partData.DefaultHairColorId;
                            }
                        }
                    }
                    break;
                // Body color never comes from equipment, only from the part row for
                // BodyColorDataID.
                case SkeletonRenderer.eDyeingPartKind.Body: {
                        DBC_CharPartData partData = DBC_CharPartData.GetData(BodyColorDataID);
                        if (partData != null) {
                            colorID = partData.DefaultBodyColorId;
                        }
                    }
                    break;
                // CA reads the clothes item's A channel. With no clothes it falls back to the
                // cloth skin part row's A default; CB below mirrors this with the B channel.
                case SkeletonRenderer.eDyeingPartKind.CA: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out item)) {
                            if (item.SkinColorIdA != 0) {
                                colorID = item.SkinColorIdA;
                            } else {
                                colorID = item.ItemData.SkinColorAId;
                            }
                        } else {
                            DBC_CharPartData partData = DBC_CharPartData.GetData(ClothSkinDataID);
                            if (partData != null) {
                                colorID = partData.DefaultClothSkinColorAId;
                            }
                        }
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.CB: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out item)) {
                            if (item.SkinColorIdB != 0) {
                                colorID = item.SkinColorIdB;
                            } else {
                                colorID = item.ItemData.SkinColorBId;
                            }
                        } else {
                            DBC_CharPartData partData = DBC_CharPartData.GetData(ClothSkinDataID);
                            if (partData != null) {
                                colorID = partData.DefaultClothSkinColorBId;
                            }
                        }
                    }
                    break;
                // Accessory slots 1 and 2 have no part-table fallback, so an empty slot leaves -1.
                case SkeletonRenderer.eDyeingPartKind.Acc1_Zacca: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out item)) {
                            if (item.SkinColorIdA != 0) {
                                colorID = item.SkinColorIdA;
                            } else {
                                colorID = item.ItemData.SkinColorAId;
                            }
                        }
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.Acc2_Zacca: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out item)) {
                            if (item.SkinColorIdA != 0) {
                                colorID = item.SkinColorIdA;
                            } else {
                                colorID = item.ItemData.SkinColorAId;
                            }
                        }
                    }
                    break;
                // Slots 3 and 4 use the shared helper, which makes the same
                // own-color-then-data-default choice and gives -1 for an empty slot.
                case SkeletonRenderer.eDyeingPartKind.Acc3_Zacca: {
                        colorID = GetDyeingAccColorID(RsDBChar.eEquip.Accessory3, true);
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.Acc4_Zacca: {
                        colorID = GetDyeingAccColorID(RsDBChar.eEquip.Accessory4, true);
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.Acc1_Zaccb: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out item)) {
                            if (item.SkinColorIdB != 0) {
                                colorID = item.SkinColorIdB;
                            } else {
                                colorID = item.ItemData.SkinColorBId;
                            }
                        }
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.Acc2_Zaccb: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out item)) {
                            if (item.SkinColorIdB != 0) {
                                colorID = item.SkinColorIdB;
                            } else {
                                colorID = item.ItemData.SkinColorBId;
                            }
                        }
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.Acc3_Zaccb: {
                        colorID = GetDyeingAccColorID(RsDBChar.eEquip.Accessory3, false);
                    }
                    break;
                case SkeletonRenderer.eDyeingPartKind.Acc4_Zaccb: {
                        colorID = GetDyeingAccColorID(RsDBChar.eEquip.Accessory4, false);
                    }
                    break;
                // Hair_Acc takes the hair item's B color. Without a hair item the result is 0 when
                // the hair color row exists and -1 when it does not.
                case SkeletonRenderer.eDyeingPartKind.Hair_Acc: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out item)) {
                            if (item.SkinColorIdB != 0) {
                                colorID = item.SkinColorIdB;
                            } else {
                                colorID = item.ItemData.SkinColorBId;
                            }
                        } else {
                            // 머리카락2안씀 
                            DBC_CharPartData partData = DBC_CharPartData.GetData(HairColorDataID);
                            if (partData != null) {
                                colorID = 0;
                            }
                        }
                    }
                    break;
            }

            // Runs for every Player slot, including those still at -1; the results land in the
            // caller's refs.
            RsUtil.GetColorListData(colorID, ref compareColor, ref applyKind, ref customIndex);
        }

        /// <summary>
        /// Returns the A or B channel of the item in an accessory slot: its own color ID if
        /// non-zero, otherwise its data default. An empty slot gives -1, matching the inline
        /// accessory cases.
        /// </summary>
        private int GetDyeingAccColorID(RsDBChar.eEquip euqip, bool SkinColorA) {
            CDEquipItem item;
            if (EquipItems.TryGetValue(euqip, out item)) {
                if (SkinColorA) {
                    if (item.SkinColorIdA != 0) {
                        return item.SkinColorIdA;
                    } else {
                        return item.ItemData.SkinColorAId;
                    }
                } else {
                    if (item.SkinColorIdB != 0) {
                        return item.SkinColorIdB;
                    } else {
                        return item.ItemData.SkinColorBId;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the skin name for a render part. An equipped item's SkinName takes priority;
        /// hair and clothes fall back to part-table defaults, accessories to an empty string, and
        /// face always comes from FaceSkinDataID. Non-Player kinds get an empty string, while a
        /// part with no case here gets null.
        /// </summary>
        public string GetSkinName(SkeletonRenderer.eParts parts) {
            if (Char_Kind != eRsCharKind.Player) {
                return string.Empty;
            }

            switch (parts) {
                case SkeletonRenderer.eParts.hair: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out item)) {
                            return item.SkinName;
                        } else {
                            var partData = DBC_CharPartData.GetData(HairSkinDataID);
                            if (partData != null) {
                                return partData.DefaultHairSkin;
                            }
                            return string.Empty;
                        }
                    }
                // The face is never taken from equipment, only from the part row for
                // FaceSkinDataID.
                case SkeletonRenderer.eParts.face: {
                        var partData = DBC_CharPartData.GetData(FaceSkinDataID);
                        if (partData != null) {
                            return partData.DefaultFaceSkin;
                        }
                        return string.Empty;
                    }
                case SkeletonRenderer.eParts.clothes: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out item)) {
                            return item.SkinName;
                        } else {
                            var partData = DBC_CharPartData.GetData(ClothSkinDataID);
                            if (partData != null) {
                                return partData.DefaultClothSkin;
                            }
                            return string.Empty;
                        }

                    }
                case SkeletonRenderer.eParts.accessory1: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out item)) {
                            return item.SkinName;
                        } else {
                            return string.Empty;
                        }
                    }
                case SkeletonRenderer.eParts.accessory2: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out item)) {
                            return item.SkinName;
                        } else {
                            return string.Empty;
                        }
                    }
                case SkeletonRenderer.eParts.accessory3: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory3, out item)) {
                            return item.SkinName;
                        } else {
                            return string.Empty;
                        }
                    }
                case SkeletonRenderer.eParts.accessory4: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory4, out item)) {
                            return item.SkinName;
                        } else {
                            return string.Empty;
                        }
                    }
            }

            // Reached only for parts with no case above, because every case returns.
            return null;
        }

        /// <summary>
        /// Gives the material kind for a dyeing slot, chosen the same way as colors: from the
        /// equipped item's data (A or B channel) when the slot is occupied, otherwise from
        /// part-table defaults or a fixed kind. The item data is fetched again by Item_ID from
        /// DBC_ItemData rather than read from item.ItemData.
        /// </summary>
        private Type_ColorKindType GetColorKindType(SkeletonRenderer.eDyeingPartKind dyeing) {
            if (Char_Kind != eRsCharKind.Player) {
                // Non-Player kinds, and slots with no case below, get LEATHER.
                return Type_ColorKindType.LEATHER;
            }

            switch (dyeing) {
                case SkeletonRenderer.eDyeingPartKind.Eye: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Eye, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorAMeterialType;
                        } else {
                            return Type_ColorKindType.EYE;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Hair: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorAMeterialType;
                        } else {
                            // Without a hair item, Hair and Hair_Acc both read the part row for
                            // HairSkinDataID, falling back to HAIR when that row is missing.
                            var partData = DBC_CharPartData.GetData(HairSkinDataID);
                            if (partData != null) {
                                return partData.DefaultClothSkinColorAMeterialType;
                            }
                            return Type_ColorKindType.HAIR;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Hair_Acc: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorBMeterialType;
                        } else {
                            var partData = DBC_CharPartData.GetData(HairSkinDataID);
                            if (partData != null) {
                                return partData.DefaultClothSkinColorAMeterialType;
                            }
                            return Type_ColorKindType.HAIR;
                        }
                    }
                // Body always reports BODY, whatever the part IDs are.
                case SkeletonRenderer.eDyeingPartKind.Body: {
                        return Type_ColorKindType.BODY;
                    }
                case SkeletonRenderer.eDyeingPartKind.CA: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);

                            return itemData.SkinColorAMeterialType;
                        } else {
                            var partData = DBC_CharPartData.GetData(ClothSkinDataID);
                            if (partData != null) {
                                return partData.DefaultClothSkinColorAMeterialType;
                            }
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.CB: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);

                            return itemData.SkinColorBMeterialType;
                        }
                        {
                            var partData = DBC_CharPartData.GetData(ClothSkinDataID);
                            if (partData != null) {
                                return partData.DefaultClothSkinColorBMeterialType;
                            }
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                // Empty accessory slots report CLOTH for both channels; slots 2 to 4 below follow
                // the same pattern.
                case SkeletonRenderer.eDyeingPartKind.Acc1_Zacca: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorAMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc1_Zaccb: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorBMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc2_Zacca: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorAMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc2_Zaccb: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorBMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc3_Zacca: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory3, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorAMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc3_Zaccb: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory3, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorBMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc4_Zacca: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory4, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorAMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
                case SkeletonRenderer.eDyeingPartKind.Acc4_Zaccb: {
                        CDEquipItem item;
                        if (EquipItems.TryGetValue(RsDBChar.eEquip.Accessory4, out item)) {
                            var itemData = DBC_ItemData.GetData(item.Item_ID);
                            return itemData.SkinColorBMeterialType;
                        } else {
                            return Type_ColorKindType.CLOTH;
                        }
                    }
            }

            return Type_ColorKindType.LEATHER;
        }

        /// <summary>
        /// Maps a render part to its equip slot and returns the equipped item's ID, or 0 when the
        /// slot is empty.
        /// </summary>
        public int GetSkinItemID(SkeletonRenderer.eParts parts) {
            RsDBChar.eEquip tempEquip = RsDBChar.eEquip.Max;
            switch (parts) {
                case SkeletonRenderer.eParts.hair:
                    tempEquip = RsDBChar.eEquip.Hair;
                    break;
                case SkeletonRenderer.eParts.clothes:
                    tempEquip = RsDBChar.eEquip.Clothes;
                    break;
                case SkeletonRenderer.eParts.accessory1:
                    tempEquip = RsDBChar.eEquip.Accessory1;
                    break;
                case SkeletonRenderer.eParts.accessory2:
                    tempEquip = RsDBChar.eEquip.Accessory2;
                    break;
                case SkeletonRenderer.eParts.accessory3:
                    tempEquip = RsDBChar.eEquip.Accessory3;
                    break;
                case SkeletonRenderer.eParts.accessory4:
                    tempEquip = RsDBChar.eEquip.Accessory4;
                    break;

            }
            // Parts without a mapping, such as face, leave the slot at Max. That key is looked up
            // as it is and gives 0 unless something is stored under Max.
            CDEquipItem eqipItem = null;
            m_EquipItems.TryGetValue(tempEquip, out eqipItem);

            if (eqipItem != null) {
                return eqipItem.Item_ID;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the slot is empty.
        /// </summary>
        public CDEquipItem GetSkinEquipItem(RsDBChar.eEquip equip) {
            CDEquipItem eqipItem = null;
            m_EquipItems.TryGetValue(equip, out eqipItem);
            return eqipItem;
        }

        private RsCharColorTable.eApplyKind GetColorApplyKind(SkeletonRenderer.eDyeingPartKind dyeing) {
            return RsCharColorTable.eApplyKind.Default;
        }

        private int GetCustomColorIndex(SkeletonRenderer.eDyeingPartKind dyeing) {
            return 0;
        }

        /// <summary>
        /// Translates an equip slot into the dyeing slots that read it: Hair to Hair, Eye to Eye,
        /// and Clothes and each accessory to their A and B channels. Slots not listed, Max
        /// included, flag nothing.
        /// </summary>
        protected void SetEquipDirty(RsDBChar.eEquip equip) {
            switch (equip) {
                case RsDBChar.eEquip.Hair:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Hair);
                    break;
                case RsDBChar.eEquip.Eye:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Eye);
                    break;
                case RsDBChar.eEquip.Clothes:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.CA);
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.CB);
                    break;
                case RsDBChar.eEquip.Accessory1:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc1_Zacca);
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc1_Zaccb);
                    break;
                case RsDBChar.eEquip.Accessory2:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc2_Zacca);
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc2_Zaccb);
                    break;
                case RsDBChar.eEquip.Accessory3:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc3_Zacca);
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc3_Zaccb);
                    break;
                case RsDBChar.eEquip.Accessory4:
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc4_Zacca);
                    SetDyeingDirty(SkeletonRenderer.eDyeingPartKind.Acc4_Zaccb);
                    break;
            }
        }

        /// <summary>
        /// Shared cache of all eEquip values, filled on first use. It includes Max, which
        /// SetEquipDirty ignores.
        /// </summary>
        public static RsDBChar.eEquip[] equipValues = null;
        protected void SetEquipDirtyAll() {
            if (equipValues == null) {
                equipValues = Enum.GetValues(typeof(RsDBChar.eEquip)) as RsDBChar.eEquip[];
            }

            for (int i = 0; i < equipValues.Length; i++) {
                SetEquipDirty(equipValues[i]);
            }
        }

        /// <summary>
        /// Indices outside 0 to Max-1 are ignored. This is what skips the Max entry that
        /// SetDyeingDirtyAll passes, since Enum.GetValues includes it.
        /// </summary>
        protected void SetDyeingDirty(SkeletonRenderer.eDyeingPartKind dyeing) {
            if (0 <= (int)dyeing && (int)dyeing < (int)SkeletonRenderer.eDyeingPartKind.Max) {
                m_DyeingPartsInfos[(int)dyeing].isDirty = true;
            }
        }

        protected void SetDyeingDirtyAll() {
            if (dyeingPartsKindValues == null) {
                dyeingPartsKindValues = Enum.GetValues(typeof(SkeletonRenderer.eDyeingPartKind)) as SkeletonRenderer.eDyeingPartKind[];
            }

            for (int i = 0; i < dyeingPartsKindValues.Length; i++) {
                SetDyeingDirty(dyeingPartsKindValues[i]);
            }
        }

        /// <summary>
        /// Refreshes every slot on each call, in index order, whether it was flagged or not, then
        /// clears its isDirty. The returned array is the internal one, so later setter calls change
        /// isDirty in what the caller holds.
        /// </summary>
        public RsDyeingPartsInfo[] GetDyeingPartsInfos() {
            for (int i = 0; i < m_DyeingPartsInfos.Length; i++) {
                // Index i is cast back to the enum, which relies on the dyeing kinds being
                // numbered 0 to Max-1 with no gaps.
                m_DyeingPartsInfos[i].colorKind = GetColorKindType((SkeletonRenderer.eDyeingPartKind)i);
                GetDyeingColor(
                    (SkeletonRenderer.eDyeingPartKind)i,
                    ref m_DyeingPartsInfos[i].compareColor,
                    ref m_DyeingPartsInfos[i].applyKind,
                    ref m_DyeingPartsInfos[i].customIndex);
                m_DyeingPartsInfos[i].isDirty = false;
            }
            return m_DyeingPartsInfos;
        }

        public bool UseDyeingColor() {
            return true;
        }

        public bool UsePartsSkin() {
            return true;
        }

        public void SetDyeingColor(CDEquipItem EquipItem) {
        }

        #region EQUIP_ITEM
        /// <summary>
        /// First calls SetByDB() on the item itself, then replaces any item in the slot and flags
        /// that slot's dyeing channels.
        /// </summary>
        public void AddEquip(RsDBChar.eEquip equip, CDEquipItem item) {
            item.SetByDB();
            if (EquipItems.ContainsKey(equip)) {
                EquipItems.Remove(equip);
            }
            EquipItems.Add(equip, item);
            SetEquipDirty(equip);
        }

        /// <summary>
        /// Flags the slot only when something was actually removed.
        /// </summary>
        public void RemoveEquip(RsDBChar.eEquip equip) {
            if (EquipItems.ContainsKey(equip)) {
                EquipItems.Remove(equip);
                SetEquipDirty(equip);
            }
        }

        /// <summary>
        /// Scans every slot. If several items share the key, the last one visited is the one
        /// removed.
        /// </summary>
        public bool RemoveEquipByUniqueKey(long uniqueKey) {
            RsDBChar.eEquip delItem = RsDBChar.eEquip.Max;


            foreach (var dic in m_EquipItems) {
                CDEquipItem item = dic.Value;
                if (item != null && item.Item_UniqueKey == uniqueKey) {
                    delItem = dic.Key;
                }
            }

            if (delItem != RsDBChar.eEquip.Max) {
                if (EquipItems.Remove(delItem)) {
                    SetEquipDirty(delItem);
                }
            }
            return false;
        }

        /// <summary>
        /// True when any required body type in the item's data has the same integer value as
        /// Char_ID. An empty requirement list gives false.
        /// </summary>
        public bool IsReqBodyType(CDInventoryUniqItem item) {
            Ref_CharData[] arrBodyType = item.ItemData.ReqBodyTypeArray;

            foreach (var bodyType in arrBodyType) {

                if ((int)bodyType == Char_ID) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts a new CDEquipItem, filled from the inventory item, into a slot. With the default of
        /// Max, the slot is derived from the item data. The old occupant is removed and flagged
        /// first, then AddEquip stores the new item and flags the slot again. Returns the new item,
        /// not the one it replaced.
        /// </summary>
        public CDEquipItem ItemEquip(CDInventoryUniqItem UniqueItem, RsDBChar.eEquip ItemEquipType = RsDBChar.eEquip.Max) {
            if (UniqueItem == null)
                return null;

            if (ItemEquipType == RsDBChar.eEquip.Max) {
                ItemEquipType = GetItemEquipType(UniqueItem.ItemData);
            }

            // GetItemEquipType gives Max only when ItemData is null, so in practice this path is a
            // null item-data case or an explicit Max.
            if (ItemEquipType == RsDBChar.eEquip.Max) {
                return null;
            }

            CDEquipItem outEquipItem = null;
            if (EquipItems.TryGetValue(ItemEquipType, out outEquipItem)) {
                EquipItems.Remove(ItemEquipType);
                SetEquipDirty(ItemEquipType);
            }

            outEquipItem = new CDEquipItem();
            RsNetFunction.CopyTo(outEquipItem, UniqueItem);
            AddEquip(ItemEquipType, outEquipItem);

            return outEquipItem;
        }

        /// <summary>
        /// Maps a skin type to a slot. Every ZACC item goes to Accessory1, and any skin type not
        /// listed falls through to Clothes, so Max comes back only for null data.
        /// </summary>
        public static RsDBChar.eEquip GetItemEquipType(DBC_ItemData dbcItemData) {
            if (dbcItemData == null) return RsDBChar.eEquip.Max;

            switch (dbcItemData.SkinType) {
                case Type_ItemCharSkinType.HAIR:
                    return RsDBChar.eEquip.Hair;
                case Type_ItemCharSkinType.EYE:
                    return RsDBChar.eEquip.Eye;
                case Type_ItemCharSkinType.CLOTHES:
                    return RsDBChar.eEquip.Clothes;
                case Type_ItemCharSkinType.ZACC:
                    return RsDBChar.eEquip.Accessory1;
            }

            return RsDBChar.eEquip.Clothes;
        }

        /// <summary>
        /// Matches by unique key, so it finds this exact inventory item rather than any copy with
        /// the same item ID.
        /// </summary>
        public CDEquipItem GetEquipItem(CDInventoryUniqItem UniqueItem) {
            foreach (var dic in EquipItems) {
                CDEquipItem item = dic.Value;
                if (item != null && item.Item_UniqueKey == UniqueItem.Item_UniqueKey) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns whatever occupies the slot this item would use, even if it is a different item;
        /// GetEquipItem is the exact-match lookup.
        /// </summary>
        public CDEquipItem GetEquipItemType(CDInventoryUniqItem UniqueItem) {
            CDEquipItem outEquipItem = null;
            if (EquipItems.TryGetValue(GetItemEquipType(UniqueItem.ItemData), out outEquipItem)) {
                return outEquipItem;
            }
            return null;
        }

        public bool IsEquipItem(CDInventoryUniqItem UniqueItem) {
            foreach (var dic in EquipItems) {
                CDEquipItem item = dic.Value;
                if (item != null && item.Item_UniqueKey == UniqueItem.Item_UniqueKey) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches by item ID, so any copy of the same item counts as equipped.
        /// </summary>
        public bool IsEquipItemId(int ItemId) {
            foreach (var dic in EquipItems) {
                CDEquipItem item = dic.Value;
                if (item != null && item.Item_ID == ItemId) {
                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// BODYTYPE maps to Char_ID. Types not listed give 0.
        /// </summary>
        public int GetCharPartID(Type_CharPartType partType) {
            switch (partType) {
                case Type_CharPartType.EYECOLOR:
                    return EyeColorDataID;
                case Type_CharPartType.HAIRSKIN:
                    return HairSkinDataID;
                case Type_CharPartType.HAIRCOLOR:
                    return HairColorDataID;
                case Type_CharPartType.CLOTHESSKIN:
                    return ClothSkinDataID;
                case Type_CharPartType.BODYCOLOR:
                    return BodyColorDataID;
                case Type_CharPartType.FACESKIN:
                    return FaceSkinDataID;
                case Type_CharPartType.BODYTYPE:
                    return Char_ID;
            }
            return 0;
        }

        /// <summary>
        /// Writes go through the property setters, so dyeing slots are flagged as those setters do.
        /// Types not listed change nothing.
        /// </summary>
        public void SetCharPartID(Type_CharPartType partType, int partID) {
            switch (partType) {
                case Type_CharPartType.EYECOLOR:
                    EyeColorDataID = partID;
                    break;
                case Type_CharPartType.HAIRSKIN:
                    HairSkinDataID = partID;
                    break;
                case Type_CharPartType.HAIRCOLOR:
                    HairColorDataID = partID;
                    break;
                case Type_CharPartType.CLOTHESSKIN:
                    ClothSkinDataID = partID;
                    break;
                case Type_CharPartType.BODYCOLOR:
                    BodyColorDataID = partID;
                    break;
                case Type_CharPartType.FACESKIN:
                    FaceSkinDataID = partID;
                    break;
                case Type_CharPartType.BODYTYPE:
                    Char_ID = partID;
                    break;
            }
        }

        // 캐릭터 생성 or 드레스룸 셔플링에서 사용
        public static CDChar MakeRandomChar() {
            // Built in two passes: first body type and part IDs from the part table, then eye,
            // hair and clothes items from the item table, each filtered to the chosen body type.
            CDChar MakeCharData = new CDChar();
            {
                List<DBC_CharPartData> DBCList = DBC_CharPartData.GetAll();
                List<DBC_CharPartData> CharPartDataList = new List<DBC_CharPartData>();

                if (DBCList != null && DBCList.Count > 0) {
                    for (int i = 0; i < DBCList.Count; i++) {
                        // Only rows marked for creation or for the dressroom are candidates.
                        if (DBCList[i].IsCreate || DBCList[i].IsDressroom) {
                            CharPartDataList.Add(DBCList[i]);
                        }
                    }
                }

                List<DBC_CharPartData> BodyTypeList = new List<DBC_CharPartData>();
                for (int i = 0; i < CharPartDataList.Count; i++) {
                    if (CharPartDataList[i].CharPartType == Type_CharPartType.BODYTYPE) {
                        BodyTypeList.Add(CharPartDataList[i]);
                    }
                }

                // Without any body-type row no character can be built, so this returns null; it is
                // the only null result.
                if (BodyTypeList.Count <= 0) {
                    return null;
                }

                // The random number is used directly as a list index, so CreateRandomNumber(0, n)
                // must yield 0 to n-1. The chosen row's DefaultCharId becomes the body type, and
                // the Char_ID setter flags every dyeing slot.
                MakeCharData.Char_ID = BodyTypeList[RsNetRandom.CreateRandomNumber(0, BodyTypeList.Count)].DefaultCharId;

                List<DBC_CharPartData> PartDataList = new List<DBC_CharPartData>();
                for (int i = 0; i < CharPartDataList.Count; i++) {
                    // A part row applies only if its required body type equals the chosen Char_ID.
                    // For example, with Char_ID 2 only rows requiring body type 2 are kept.
                    if ((int)CharPartDataList[i].ReqBodyType == MakeCharData.Char_ID) {
                        PartDataList.Add(CharPartDataList[i]);
                    }
                }

                if (PartDataList.Count > 0) {
                    List<DBC_CharPartData> EyeColorPartDataList = new List<DBC_CharPartData>();
                    List<DBC_CharPartData> HairSkinPartDataList = new List<DBC_CharPartData>();
                    List<DBC_CharPartData> HairColorPartDataList = new List<DBC_CharPartData>();
                    List<DBC_CharPartData> ClothesSkinPartDataList = new List<DBC_CharPartData>();
                    List<DBC_CharPartData> BodyColorPartDataList = new List<DBC_CharPartData>();
                    List<DBC_CharPartData> FaceSkinPartDataList = new List<DBC_CharPartData>();

                    for (int i = 0; i < PartDataList.Count; i++) {
                        switch (PartDataList[i].CharPartType) {
                            case Type_CharPartType.EYECOLOR:
                                EyeColorPartDataList.Add(PartDataList[i]);
                                break;
                            case Type_CharPartType.HAIRSKIN:
                                HairSkinPartDataList.Add(PartDataList[i]);
                                break;
                            case Type_CharPartType.HAIRCOLOR:
                                HairColorPartDataList.Add(PartDataList[i]);
                                break;
                            case Type_CharPartType.CLOTHESSKIN:
                                ClothesSkinPartDataList.Add(PartDataList[i]);
                                break;
                            case Type_CharPartType.BODYCOLOR:
                                BodyColorPartDataList.Add(PartDataList[i]);
                                break;
                            case Type_CharPartType.FACESKIN:
                                FaceSkinPartDataList.Add(PartDataList[i]);
                                break;
                        }
                    }

                    // Each part list is drawn from independently. An empty list leaves that ID as
                    // the new instance had it.
                    if (EyeColorPartDataList.Count > 0) {
                        MakeCharData.EyeColorDataID = EyeColorPartDataList[RsNetRandom.CreateRandomNumber(0, EyeColorPartDataList.Count)].CharPartId;
                    }

                    if (HairSkinPartDataList.Count > 0) {
                        MakeCharData.HairSkinDataID = HairSkinPartDataList[RsNetRandom.CreateRandomNumber(0, HairSkinPartDataList.Count)].CharPartId;
                    }

                    if (HairColorPartDataList.Count > 0) {
                        MakeCharData.HairColorDataID = HairColorPartDataList[RsNetRandom.CreateRandomNumber(0, HairColorPartDataList.Count)].CharPartId;
                    }

                    if (ClothesSkinPartDataList.Count > 0) {
                        MakeCharData.ClothSkinDataID = ClothesSkinPartDataList[RsNetRandom.CreateRandomNumber(0, ClothesSkinPartDataList.Count)].CharPartId;
                    }

                    if (BodyColorPartDataList.Count > 0) {
                        MakeCharData.BodyColorDataID = BodyColorPartDataList[RsNetRandom.CreateRandomNumber(0, BodyColorPartDataList.Count)].CharPartId;
                    }

                    if (FaceSkinPartDataList.Count > 0) {
                        MakeCharData.FaceSkinDataID = FaceSkinPartDataList[RsNetRandom.CreateRandomNumber(0, FaceSkinPartDataList.Count)].CharPartId;
                    }
                }
            }

            {
                List<DBC_ItemData> DBCItemData = DBC_ItemData.GetAll();
                List<DBC_ItemData> ItemDataList = new List<DBC_ItemData>();

                if (DBCItemData != null && DBCItemData.Count > 0) {
                    for (int i = 0; i < DBCItemData.Count; i++) {
                        // Only cloth items that RsUtil.IsDBCShow accepts for their show and test
                        // flags are candidates.
                        if (DBCItemData[i].ItemType == Ref_ItemType.CLOTHITEM && RsUtil.IsDBCShow(DBCItemData[i].IsShow, DBCItemData[i].IsTestData)) {
                            ItemDataList.Add(DBCItemData[i]);
                        }
                    }
                }

                List<DBC_ItemData> BodyItemDataList = new List<DBC_ItemData>();
                if (ItemDataList != null && ItemDataList.Count > 0) {
                    for (int i = 0; i < ItemDataList.Count; i++) {
                        // An item is added once for each entry in its required body types that
                        // matches Char_ID.
                        for (int j = 0; j < ItemDataList[i].ReqBodyTypeArray.Length; j++) {
                            if ((int)ItemDataList[i].ReqBodyTypeArray[j] == MakeCharData.Char_ID) {
                                BodyItemDataList.Add(ItemDataList[i]);
                            }
                        }
                    }
                }

                if (BodyItemDataList != null && BodyItemDataList.Count > 0) {
                    List<DBC_ItemData> EyeItemDataList = new List<DBC_ItemData>();
                    List<DBC_ItemData> HairItemDataList = new List<DBC_ItemData>();
                    List<DBC_ItemData> ClothesItemDataList = new List<DBC_ItemData>();
                    for (int i = 0; i < BodyItemDataList.Count; i++) {
                        // Only eye, hair and clothes skin types are collected. Accessories are
                        // never randomized, so those slots stay empty.
                        switch (BodyItemDataList[i].SkinType) {
                            case Type_ItemCharSkinType.EYE:
                                EyeItemDataList.Add(BodyItemDataList[i]);
                                break;
                            case Type_ItemCharSkinType.HAIR:
                                HairItemDataList.Add(BodyItemDataList[i]);
                                break;
                            case Type_ItemCharSkinType.CLOTHES:
                                ClothesItemDataList.Add(BodyItemDataList[i]);
                                break;
                        }
                    }

                    if (EyeItemDataList.Count > 0) {
                        // AddEquip stores each generated item and flags its slot's dyeing
                        // channels.
                        MakeCharData.AddEquip(RsDBChar.eEquip.Eye, MakeRandomEquip(EyeItemDataList[RsNetRandom.CreateRandomNumber(0, EyeItemDataList.Count)]));
                    }

                    if (HairItemDataList.Count > 0) {
                        MakeCharData.AddEquip(RsDBChar.eEquip.Hair, MakeRandomEquip(HairItemDataList[RsNetRandom.CreateRandomNumber(0, HairItemDataList.Count)]));
                    }

                    if (ClothesItemDataList.Count > 0) {
                        MakeCharData.AddEquip(RsDBChar.eEquip.Clothes, MakeRandomEquip(ClothesItemDataList[RsNetRandom.CreateRandomNumber(0, ClothesItemDataList.Count)]));
                    }
                }
            }

            return MakeCharData;
        }

        /// <summary>
        /// Builds an equip item straight from the item data, with a new client key from
        /// RsKeyGenerator, a count of 1 and random A and B colors drawn independently.
        /// Item_UniqueKey is not assigned here.
        /// </summary>
        private static CDEquipItem MakeRandomEquip(DBC_ItemData dbcItemData) {
            return new CDEquipItem() {
                Item_ID = dbcItemData.ItemId,
                Item_ClientKey = RsKeyGenerator.Instance.NewKey("System", "MakeRandomEquip"),
                Item_Count = 1,
                SkinName = dbcItemData.SkinName,
                ItemName = dbcItemData.Name,

                SkinColorIdA = GetRandomColorID(),
                SkinColorIdB = GetRandomColorID(),
            };
        }

        /// <summary>
        /// Picks one color table row at random. An empty table or a null row gives 0, and a 0 color
        /// makes GetDyeingColor fall back to the item data's default.
        /// </summary>
        private static int GetRandomColorID() {
            List<DBC_ColorListData> colorList = DBC_ColorListData.GetAll();
            if (colorList.Count > 0) {
                DBC_ColorListData colorData = colorList[RsNetRandom.CreateRandomNumber(0, colorList.Count)];
                if (colorData != null) {
                    return colorData.ColorId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Collects the raw values of one buff kind from every equipped item's data, in dictionary
        /// order, without summing them.
        /// </summary>
        public List<int> GetBuffValues(Ref_BuffDesc buffDesc) {
            List<int> valueList = new List<int>();
            foreach (var dic in EquipItems) {
                CDEquipItem equipItem = dic.Value;

                if (equipItem != null) {
                    Dictionary<Ref_BuffDesc, List<int>> equipValueDic = RsUtil.GetItemBuffValues(equipItem.ItemData);
                    // Items whose buff map lacks this kind add nothing.
                    if (equipValueDic.ContainsKey(buffDesc)) {
                        valueList.AddRange(equipValueDic[buffDesc]);
                    }
                }
            }

            return valueList;
        }

        /// <summary>
        /// Sums GetBuffValues. For example, hair giving [5] and clothes giving [3, 2] total 10; no
        /// items, or no matching buff, gives 0.
        /// </summary>
        public int GetBuffValue(Ref_BuffDesc buffDesc) {
            int total = 0;

            var buffValueList = GetBuffValues(buffDesc);
            for (int i = 0; i < buffValueList.Count; i++) {
                int value = buffValueList[i];
                total += value;
            }

            return total;
        }

        /// <summary>
        /// The inverse of the GameFeed_Avatar SetByDB overload: the seven part IDs, plus the item
        /// ID and both color IDs for each slot. Zacc accessory IDs and item unique keys are not
        /// carried over.
        /// </summary>
        public GameFeed_Avatar GetGameFeedAvatar() {
            GameFeed_Avatar AvatarInfo = new GameFeed_Avatar();

            AvatarInfo.CI = GetCharPartID(Type_CharPartType.BODYTYPE);
            AvatarInfo.EC = GetCharPartID(Type_CharPartType.EYECOLOR);
            AvatarInfo.HS = GetCharPartID(Type_CharPartType.HAIRSKIN);
            AvatarInfo.HC = GetCharPartID(Type_CharPartType.HAIRCOLOR);
            AvatarInfo.CS = GetCharPartID(Type_CharPartType.CLOTHESSKIN);
            AvatarInfo.BC = GetCharPartID(Type_CharPartType.BODYCOLOR);
            AvatarInfo.FS = GetCharPartID(Type_CharPartType.FACESKIN);

            foreach (var dic in EquipItems) {
                RsDBChar.eEquip equip = dic.Key;
                CDEquipItem item = dic.Value;

                GameFeed_Equip equipItem = new GameFeed_Equip();
                equipItem.ID = item.Item_ID;
                equipItem.CA = item.SkinColorIdA;
                equipItem.CB = item.SkinColorIdB;

                // Indexer assignment, so each slot appears once.
                AvatarInfo.Equips[equip] = equipItem;
            }
            return AvatarInfo;
        }

        /// <summary>
        /// Reads the Char_ID of the global user's own character through RsGlobalUserMgr and
        /// compares it with 100; this instance's own fields are not consulted.
        /// </summary>
        public bool IsGenderGirl() {
            if (RsGlobalUserMgr.Get.MyData.Char.Char_ID == 100) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so the list must be non-null and
        /// repeated calls keep adding IDs. Only items that RsUtil.IsEffectBuffItem accepts are
        /// added, by their data's item ID.
        /// </summary>
        public void GetEffectBuffItemIDList(ref List<int> effectBuffIDList) {
            foreach (var dic in EquipItems) {       
                CDEquipItem item = dic.Value;
                if (item != null && RsUtil.IsEffectBuffItem(item.ItemData)) {
                    effectBuffIDList.Add(item.ItemData.ItemId);
                }
            }    
        }
    }
}
