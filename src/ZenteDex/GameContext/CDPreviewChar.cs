/*
 * Builds a shop-preview character that shows one item on a body type allowed to wear it.
 * SetPreveiwItem checks the item's required body types against a source character. On a match it
 * copies that character and its equipment; otherwise it switches to the first allowed body type
 * and loads that body's default parts. In both cases it then calls PreivewItemEquip, which picks a
 * slot from the item's skin type, builds an equip item with new keys and the given colors, and
 * adds it. One shared instance is reached through Get.
 */
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 상점 Preview에서 사용되는 CDChar
    /// </summary>
    public class CDPreviewChar : CDChar
    {
        /// <summary>
        /// Lazily created shared instance; the constructor stays public, so separate instances can
        /// also be made.
        /// </summary>
        static private CDPreviewChar mInstance = null;
        public static CDPreviewChar Get
        {
            get
            {
                // Created on first access; later calls return the same object.
                if (mInstance == null) mInstance = new CDPreviewChar();
                return mInstance;
            }
        }

        public CDPreviewChar() : base()
        {

        }

        /// <summary>
        /// Returns false when the character or item data is not found, or when the item lists no
        /// required body types; otherwise returns true after equipping the preview.
        /// </summary>
        public bool SetPreveiwItem(CDChar other, int itemID, int SkinColorIdA, int SkinColorIdB)
        {
            DBC_CharData bodyData = DBC_CharData.GetData(other.Char_ID);
            DBC_ItemData itemData = DBC_ItemData.GetData(itemID);

            if (itemData != null && bodyData != null && itemData.ReqBodyTypeArray.Length > 0)
            {
                bool matchReqBody = false;

                for (int i = 0; i < itemData.ReqBodyTypeArray.Length; i++)
                {
                    // Each entry's integer value is compared with Char_ID, so an entry that casts
                    // to 3 matches a character whose Char_ID is 3.
                    if ((int)itemData.ReqBodyTypeArray[i] == other.Char_ID)
                    {
                        matchReqBody = true;
                        break;
                    }
                }

                // Runs before either branch, so both start from the cleared state instead of from
                // the previous preview.
                Clear();
              
                if (matchReqBody)  // 성별이 같다면 Clone
                {
                    // The source character's data is copied in and each of its items is
                    // re-equipped in its own slot. The previewed item is then added on top of the
                    // current outfit.
                    RsNetFunction.CopyTo(this, other);
                    Dictionary<RsDBChar.eEquip, CDEquipItem>.Enumerator clothIter = other.EquipItems.GetEnumerator();
                    while (clothIter.MoveNext())
                        ItemEquip(clothIter.Current.Value, clothIter.Current.Key);

                    PreivewItemEquip(itemID, SkinColorIdA, SkinColorIdB);
                }
                else
                {
                    // Falls back to the first listed body type; the outer check guarantees the
                    // array is not empty.
                    bodyData = DBC_CharData.GetData((int)itemData.ReqBodyTypeArray[0]);

                    if (itemData != null)
                    {
                        this.Char_ID = (int)itemData.ReqBodyTypeArray[0];
                        // That body's default parts replace the source character's appearance.
                        EyeColorDataID = bodyData.DefaultEyeColorPartId;
                        HairSkinDataID = bodyData.DefaultHairSkinPartId;
                        HairColorDataID = bodyData.DefaultHairColorPartId;
                        ClothSkinDataID = bodyData.DefaultClothSkinPartId;
                        BodyColorDataID = bodyData.DefaultBodyColorPartId;
                        FaceSkinDataID = bodyData.DefaultFaceSkinPartId;

                        PreivewItemEquip(itemID, SkinColorIdA, SkinColorIdB);
                    }
                    else
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 아이템 옵션 장착
        /// </summary>
        public CDEquipItem PreivewItemEquip(int itemID, int SkinColorIdA, int SkinColorIdB)
        {
            // Zero or negative ids return null before any lookup.
            if (itemID <= 0) return null;

            DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
            if (itemData != null)
            {
                // Clothes is the default, so skin types with no case in the switch also go to the
                // Clothes slot.
                RsDBChar.eEquip slotType = RsDBChar.eEquip.Clothes;

                switch (itemData.SkinType)
                {
                    case Type_ItemCharSkinType.HAIR: // 일반 헤어 스킨.
                        slotType = RsDBChar.eEquip.Hair;
                        break;
                    case Type_ItemCharSkinType.EYE: // 눈 타입을 바꾸어 준다. (컬러는 옵션)
                        slotType = RsDBChar.eEquip.Eye;
                        break;
                    case Type_ItemCharSkinType.CLOTHES:  // 옷
                        slotType = RsDBChar.eEquip.Clothes;
                        break;
                    case Type_ItemCharSkinType.ZACC: // 악세서리 
                        CDEquipItem acc1 = null, acc2 = null, acc3 = null, acc4 = null;
                        EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out acc1);
                        EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out acc2);
                        EquipItems.TryGetValue(RsDBChar.eEquip.Accessory3, out acc3);
                        EquipItems.TryGetValue(RsDBChar.eEquip.Accessory4, out acc4);

                        // The first slot holding an accessory of the same part type is reused, so
                        // that item is replaced. If none matches, the first empty slot is used,
                        // and if all four hold other parts, Accessory1 is used. Example: slots 1
                        // and 2 hold other parts and slot 3 is empty, so Accessory3 is chosen.
                        if (acc1 != null && acc1.ItemData.AccPartType == itemData.AccPartType)
                            slotType = RsDBChar.eEquip.Accessory1;
                        else if (acc2 != null && acc2.ItemData.AccPartType == itemData.AccPartType)
                            slotType = RsDBChar.eEquip.Accessory2;
                        else if (acc3 != null && acc3.ItemData.AccPartType == itemData.AccPartType)
                            slotType = RsDBChar.eEquip.Accessory3;
                        else if (acc4 != null && acc4.ItemData.AccPartType == itemData.AccPartType)
                            slotType = RsDBChar.eEquip.Accessory4;
                        else if (acc1 == null)
                            slotType = RsDBChar.eEquip.Accessory1;
                        else if (acc2 == null)
                            slotType = RsDBChar.eEquip.Accessory2;
                        else if (acc3 == null)
                            slotType = RsDBChar.eEquip.Accessory3;
                        else if (acc4 == null)
                            slotType = RsDBChar.eEquip.Accessory4;
                        else
                            slotType = RsDBChar.eEquip.Accessory1;

                        break;

                }

                CDEquipItem equipItem = new CDEquipItem();
                equipItem.Item_ID = itemID;                

                equipItem.Item_Count = 1;
                // Every call takes new unique and client keys from the shared key generator.
                equipItem.Item_UniqueKey = RsKeyGenerator.Instance.NewKey("PreivewEquip", "PreviewEquip.UniqueKey");
                equipItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey("PreivewEquip", "PreviewEquip.ClientKey");

                // A passed color id is applied only when the item data enables that color channel;
                // otherwise it is ignored.
                if (itemData.IsSkinColorA)
                {
                    equipItem.SkinColorIdA = SkinColorIdA;
                }

                if (itemData.IsSkinColorB)
                {
                    equipItem.SkinColorIdB = SkinColorIdB;
                }

                // 아이템 장착
                AddEquip(slotType, equipItem);

                // Returns the new item; SetPreveiwItem ignores this value.
                return equipItem;
            }

            return null;
        }
    }
}
