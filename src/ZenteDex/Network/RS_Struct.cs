/*
 * Holds the player-side records for avatars, character appearance and equipment, cash promotions
 * and a few related records. Each class implements ICloneable with MemberwiseClone, and where it
 * holds a dictionary it also swaps in a fresh one. RsDBAvatarStorage keeps avatars keyed by id
 * with one marked current, and seeds avatar 1 from the part ids held by the user's RsDBChar.
 * Renaming, slot expansion and switching change the stored avatars and report through the result
 * enums of the matching response types. RsDBChar keeps its ids behind SafeInt wrappers and files
 * equipped items by slot; buff values are summed from those items' item data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenteDex.Network
{
    #region Account & Char
    /// <summary>
    /// Avatar container for one user: AvatarDic holds every avatar by its AvatarId, and CurAvatarId
    /// picks the one in use. Expansion derives new ids from the dictionary count, so the code
    /// relies on ids running 1..Count without gaps.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBAvatarStorage : RsDBVersion, ICloneable
    {
        /// <summary>
        /// Keyed by RsDBAvatar.AvatarId; the key and the avatar's own AvatarId are kept equal by
        /// InitByServer and AvatarSlotExpand.
        /// </summary>
        public Dictionary<int, RsDBAvatar> AvatarDic = new Dictionary<int, RsDBAvatar>();
        
        /// <summary>
        /// Starts at 1, the id InitByServer gives the first avatar; CharChange moves it only after
        /// the target avatar is found.
        /// </summary>
        public int CurAvatarId = 1;

        /// <summary>
        /// MemberwiseClone copies CurAvatarId, and the dictionary reference is then replaced by the
        /// result of RsNetFunction.DeepCopyDictionary so the copy does not share the same
        /// dictionary object.
        /// </summary>
        public object Clone()
        {
            RsDBAvatarStorage copy = (RsDBAvatarStorage)MemberwiseClone();
            copy.AvatarDic = RsNetFunction.DeepCopyDictionary(AvatarDic);
            return copy;
        }

        /// <summary>
        /// Resolves through GetAvatar, so it yields null rather than throwing when CurAvatarId has
        /// no entry.
        /// </summary>
        public RsDBAvatar CurAvatar
        {
            get
            {
                return GetAvatar(CurAvatarId);
            }
        }

        /// <summary>
        /// Builds avatar 1 from the user's current character parts and registers it. Dictionary.Add
        /// throws ArgumentException if key 1 already exists, so this runs once on an empty storage.
        /// The userid argument is not read.
        /// </summary>
        public void InitByServer(string userid, RsDBUser dbUser)
        {
            CurAvatarId = 1;

            RsDBAvatar storageAvatar = new RsDBAvatar();
            {
                storageAvatar.AvatarId = CurAvatarId;
                storageAvatar.IsUse = true;

                // The lookup uses CurAvatarId, so it must come after CurAvatarId is reset to 1
                // above. When no expand-data row exists, the name falls back to a fixed literal.
                ZenteDex.GameData.DBC_AvatarInventoryExpandData avatarExpandData = ZenteDex.GameData.DBC_AvatarInventoryExpandData.GetData(CurAvatarId);
                if (avatarExpandData != null)
                {
                    storageAvatar.AvatarName = avatarExpandData.SlotDefaultName;
                }
                else
                {
                    storageAvatar.AvatarName = "DefaultName";
                }

                // Each index 0 to 6 is cast to Type_CharPartType and copied from the character. A
                // cast value that matches no case in SetPartId is ignored by its switch.
                for (int partTypeIndex = 0; partTypeIndex < 7; ++partTypeIndex)
                {
                    ZenteDex.GameData.Type_CharPartType partType = (ZenteDex.GameData.Type_CharPartType)partTypeIndex;
                    storageAvatar.SetPartId(partType, dbUser.Char.GetCharPartID(partType));
                }
            }

            // Every inventory buff item whose unique key matches an equipped item is tagged with
            // the new avatar's id. Equipped items with no inventory entry are skipped, because
            // ContainsKey is checked first.
            List<RsDBEquipItem> equipItemList = dbUser.Char.EquipItemDic.Values.ToList();
            foreach (RsDBEquipItem equipItem in equipItemList)
            {
                if (dbUser.Inventory.m_InventoryBuffItemDict.ContainsKey(equipItem.Item_UniqueKey) == true)
                {
                    dbUser.Inventory.m_InventoryBuffItemDict[equipItem.Item_UniqueKey].AvatarId = storageAvatar.AvatarId;
                }
            }
            // Added last, so an exception from the loop above leaves the dictionary without the
            // avatar.
            AvatarDic.Add(storageAvatar.AvatarId, storageAvatar);
        }



        /// <summary>
        /// ContainsKey guards the indexer, so a missing id returns null instead of raising
        /// KeyNotFoundException.
        /// </summary>
        public RsDBAvatar GetAvatar(int avatarId)
        {
            if (AvatarDic.ContainsKey(avatarId) == true)
            {
                return AvatarDic[avatarId];
            }
            return null;
        }

        /// <summary>
        /// Returns a new list each call, sorted ascending by AvatarId. For example, keys 3, 1, 2
        /// give avatars 1, 2, 3, and callers may change the list without touching AvatarDic.
        /// </summary>
        public List<RsDBAvatar> GetListSortById()
        {
            List<RsDBAvatar> avatatList = AvatarDic.Values.ToList();
            avatatList.Sort(delegate (RsDBAvatar left, RsDBAvatar right)
            {
                return left.AvatarId.CompareTo(right.AvatarId);
            });
            return avatatList;
        }

        /// <summary>
        /// The name is stored exactly as given, with no length or content check. Only an unknown
        /// avatarId yields NotFoundAvatar.
        /// </summary>
        public RES_AVATAR_NAME_CHANGE.eResult AvatarNameChange(int avatarId, string avatarName)
        {
            RsDBAvatar avatar = GetAvatar(avatarId);
            if (avatar != null)
            {
                avatar.AvatarName = avatarName;
                return RES_AVATAR_NAME_CHANGE.eResult.Success;
            }

            return RES_AVATAR_NAME_CHANGE.eResult.NotFoundAvatar;
        }

        /// <summary>
        /// Buys one more avatar slot and stores userAvatar in it. The caller's object is
        /// overwritten in place: it gets the next id and is marked not in use. A null avatar yields
        /// UnDefinedError.
        /// </summary>
        public RES_AVATAR_SLOT_EXPAND.eResult AvatarSlotExpand(RsDBAvatar userAvatar, RsDBUser dbUser)
        {
            if (userAvatar != null)
            {
                // The next id is Count + 1. With avatars 1 and 2 stored, the new one gets id 3.
                userAvatar.AvatarId = AvatarDic.Count + 1;
                userAvatar.IsUse = false;

                if (GetAvatar(userAvatar.AvatarId) == null)
                {
                    ZenteDex.GameData.Ref_PriceType priceType = ZenteDex.GameData.Ref_PriceType.GOLD;
                    int price = 0;
                    int expandStep = 1;   //임시 최초 슬롯 개방 1
                    // Finds the expand row whose MaxCnt equals the current avatar count. A larger
                    // AvatarId in that row raises expandStep, and the price then comes from row
                    // expandStep + 1. For example, with 2 avatars and a matching row whose
                    // AvatarId is 2, the price is read from row 3.
                    ZenteDex.GameData.DBC_AvatarInventoryExpandData dbcAvatarInventeryExpandData = ZenteDex.GameData.DBC_AvatarInventoryExpandData.GetAll().Find(d => d.MaxCnt == AvatarDic.Count);
                    if (dbcAvatarInventeryExpandData != null)
                    {
                        if (expandStep < dbcAvatarInventeryExpandData.AvatarId)
                        {
                            expandStep = dbcAvatarInventeryExpandData.AvatarId;
                        }
                    }

                    // Each branch either sets priceType and price from the next row or returns
                    // NotFoundExpandData. The GOLD and 0 defaults therefore never reach the
                    // payment check.
                    if(RsNetGameData.Get.IsNextAvatarExpandData(expandStep) == true)
                    {
                        ZenteDex.GameData.DBC_AvatarInventoryExpandData dbcNextAvatarExpandData = ZenteDex.GameData.DBC_AvatarInventoryExpandData.GetData(expandStep + 1);
                        if (dbcNextAvatarExpandData != null)
                        {
                            priceType = dbcNextAvatarExpandData.BuyPriceType;
                            price = dbcNextAvatarExpandData.BuyPriceValue;
                        }
                        else
                        {
                            return RES_AVATAR_SLOT_EXPAND.eResult.NotFoundExpandData;
                        }
                    }
                    else
                    {
                        return RES_AVATAR_SLOT_EXPAND.eResult.NotFoundExpandData;
                    }

                    // Payment is taken before the avatar is added. If IsCanPayment fails, nothing
                    // is charged and the dictionary is unchanged.
                    if (dbUser.Profile.IsCanPayment(priceType, price) == true)
                    {
                        dbUser.Profile.PaymentPrice(priceType, price);
                    }
                    else
                    {
                        return RES_AVATAR_SLOT_EXPAND.eResult.NotEnoughPayment;
                    }

                    // Reached only when no avatar holds the new id, so Add cannot hit a duplicate
                    // key here.
                    AvatarDic.Add(userAvatar.AvatarId, userAvatar);
                    return RES_AVATAR_SLOT_EXPAND.eResult.Success;
                }
                return RES_AVATAR_SLOT_EXPAND.eResult.Success;
            }
            return RES_AVATAR_SLOT_EXPAND.eResult.UnDefinedError;
        }

        /// <summary>
        /// Switches the in-use avatar. modifiedUserAvatarInfo must be non-null, and it receives
        /// each avatar whose IsUse flag changed.
        /// </summary>
        public RES_CHAR_CHANGE.eResult CharChange(int avatarId, ref List<RsDBAvatar> modifiedUserAvatarInfo)
        {
            RsDBAvatar avatar = CurAvatar;
            if (avatar != null)
            {
                // The current avatar is cleared and listed before the target is looked up. With an
                // unknown avatarId, it stays cleared and listed while CurAvatarId keeps its old
                // value.
                avatar.IsUse = false;
                modifiedUserAvatarInfo.Add(avatar);

                // When avatarId equals CurAvatarId, the same object is listed twice and ends with
                // IsUse set to true.
                avatar = GetAvatar(avatarId);
                if (avatar != null)
                {
                    avatar.IsUse = true;
                    modifiedUserAvatarInfo.Add(avatar);

                    CurAvatarId = avatarId;

                    return RES_CHAR_CHANGE.eResult.Success;
                }
            }
            return RES_CHAR_CHANGE.eResult.NotFoundAvatar;
        }

        /// <summary>
        /// Replaces the caller's reference with a fresh list sorted by id, so the incoming list is
        /// neither read nor filled.
        /// </summary>
        public RES_GET_AVATAR_LIST.eResult GetAvatarList(ref List<RsDBAvatar> userAvatarList)
        {
            userAvatarList = GetListSortById();
            return RES_GET_AVATAR_LIST.eResult.Success;
        }

        public RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM.eResult UnequipAllAvatarEquipedItem(int avatarId)
        {
            if (GetAvatar(avatarId) != null)
            {
                return RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM.eResult.Success;
            }
            return RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM.eResult.NotFoundAvatar;
        }
    }

    /// <summary>
    /// One avatar slot: a display name, the in-use flag and one id per appearance part. SetPartId
    /// and GetPartId address these by Type_CharPartType.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBAvatar : RsDBVersion, ICloneable
    {
        public int AvatarId;
        public string AvatarName;

        public int CharacterId;
        public int EyeColorId;
        public int HairSkinId;
        public int HairColorId;
        public int ClothSkinId;
        public int BodyColorId;
        public int FaceSkinId;

        public bool IsUse;


        /// <summary>
        /// Every field is a value type or string, so MemberwiseClone alone gives a copy whose field
        /// assignments do not reach the original.
        /// </summary>
        public object Clone()
        {
            RsDBAvatar copy = (RsDBAvatar)MemberwiseClone();
            return copy;
        }

        /// <summary>
        /// Zeroes the six skin and color parts. CharacterId, which SetPartId maps to BODYTYPE, is
        /// left unchanged.
        /// </summary>
        public void UnequipAll()
        {
            SetPartId(ZenteDex.GameData.Type_CharPartType.EYECOLOR, 0);
            SetPartId(ZenteDex.GameData.Type_CharPartType.HAIRSKIN, 0);
            SetPartId(ZenteDex.GameData.Type_CharPartType.HAIRCOLOR, 0);
            SetPartId(ZenteDex.GameData.Type_CharPartType.CLOTHESSKIN, 0);
            SetPartId(ZenteDex.GameData.Type_CharPartType.BODYCOLOR, 0);
            SetPartId(ZenteDex.GameData.Type_CharPartType.FACESKIN, 0);
        }

        /// <summary>
        /// BODYTYPE writes CharacterId, and each other listed part writes its own field. Any part
        /// type outside these cases is ignored.
        /// </summary>
        public void SetPartId(ZenteDex.GameData.Type_CharPartType partType, int partId)
        {
            switch (partType)
            {
                case ZenteDex.GameData.Type_CharPartType.EYECOLOR: { EyeColorId = partId; } break;
                case ZenteDex.GameData.Type_CharPartType.HAIRSKIN: { HairSkinId = partId; } break;
                case ZenteDex.GameData.Type_CharPartType.HAIRCOLOR: { HairColorId = partId; } break;
                case ZenteDex.GameData.Type_CharPartType.CLOTHESSKIN: { ClothSkinId = partId; } break;
                case ZenteDex.GameData.Type_CharPartType.BODYCOLOR: { BodyColorId = partId; } break;
                case ZenteDex.GameData.Type_CharPartType.FACESKIN: { FaceSkinId = partId; } break;
                case ZenteDex.GameData.Type_CharPartType.BODYTYPE: { CharacterId = partId; } break;
            }
        }

        /// <summary>
        /// Reads the same mapping as SetPartId and returns 0 for a part type it does not list.
        /// </summary>
        public int GetPartId(ZenteDex.GameData.Type_CharPartType partType)
        {
            switch (partType)
            {
                case ZenteDex.GameData.Type_CharPartType.EYECOLOR: { return EyeColorId; }
                case ZenteDex.GameData.Type_CharPartType.HAIRSKIN: { return HairSkinId; }
                case ZenteDex.GameData.Type_CharPartType.HAIRCOLOR: { return HairColorId; }
                case ZenteDex.GameData.Type_CharPartType.CLOTHESSKIN: { return ClothSkinId; }
                case ZenteDex.GameData.Type_CharPartType.BODYCOLOR: { return BodyColorId; }
                case ZenteDex.GameData.Type_CharPartType.FACESKIN: { return FaceSkinId; }
                case ZenteDex.GameData.Type_CharPartType.BODYTYPE: { return CharacterId; }
            }
            return 0;
        }

    }
    #endregion


    /// <summary>
    /// Display and purchase data for one promotion entry; EndDate is held as a raw long.
    /// </summary>
    public class RsDBCashPromotionInfo : ICloneable
    {
        public int PromotionId;
        public int ShowType;
        public int PurchaseType;
        public int ItemId;
        public int BuyCount;
        public int BuyCountMax;
        public int ShowRate;
        public int SortNum;
        public string ImageUrl;
        public string BannerUrl;
        public long EndDate;

        /// <summary>
        /// Holds only ints, a long and strings, so a memberwise copy is independent at field level.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Promotions keyed by int; Clone gives each entry its own RsDBCashPromotionInfo.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBCashPromotion : RsDBVersion, ICloneable
    {
        public System.Collections.Generic.Dictionary<int, RsDBCashPromotionInfo> PromotionList = new System.Collections.Generic.Dictionary<int, RsDBCashPromotionInfo>();

        public object Clone()
        {
            RsDBCashPromotion copy = (RsDBCashPromotion)MemberwiseClone();
            {
                // A new dictionary is filled with Clone() of every value. Changing an entry in the
                // copy leaves the original's entries untouched, and key order follows enumeration
                // of the source.
                copy.PromotionList = new System.Collections.Generic.Dictionary<int, RsDBCashPromotionInfo>();
                System.Collections.Generic.Dictionary<int, RsDBCashPromotionInfo>.Enumerator it = PromotionList.GetEnumerator();
                while (it.MoveNext() == true)
                {
                    copy.PromotionList.Add(it.Current.Key, (RsDBCashPromotionInfo)it.Current.Value.Clone());
                }
            }
            return copy;
        }
    }


    /// <summary>
    /// The player's character: a character id, six appearance part ids and the equipped items by
    /// slot. Each id is stored through a SafeInt and exposed as a plain int property.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBChar : RsDBVersion, ICloneable
    {
        public enum eEquip
        {
            Hair,
            Eye,
            Clothes,
            Accessory1,
            Accessory2,
            Accessory3,
            Accessory4,
            Max,
        }

        /// <summary>
        /// Starts at 100, the same value InitByServer assigns before looking up the character data
        /// row.
        /// </summary>
        SafeInt m_Char_ID = new SafeInt(100);

        public int Char_ID
        {
            get { return m_Char_ID.Get(); }
            set { m_Char_ID.Set(value); }
        }

        /// <summary>
        /// These default-construct, and each is read and written only through Get and Set on its
        /// property below.
        /// </summary>
        SafeInt m_EyeColorDataID = new SafeInt();
        SafeInt m_HairSkinDataID = new SafeInt();
        SafeInt m_HairColorDataID = new SafeInt();
        SafeInt m_ClothSkinDataID = new SafeInt();
        SafeInt m_BodyColorDataID = new SafeInt();
        SafeInt m_FaceSkinDataID = new SafeInt();

        public int EyeColorDataID
        {
            get { return m_EyeColorDataID.Get(); }
            set { m_EyeColorDataID.Set(value); }
        }
        public int HairSkinDataID
        {
            get { return m_HairSkinDataID.Get(); }
            set { m_HairSkinDataID.Set(value); }
        }
        public int HairColorDataID
        {
            get { return m_HairColorDataID.Get(); }
            set { m_HairColorDataID.Set(value); }
        }
        public int ClothSkinDataID
        {
            get { return m_ClothSkinDataID.Get(); }
            set { m_ClothSkinDataID.Set(value); }
        }
        public int BodyColorDataID
        {
            get { return m_BodyColorDataID.Get(); }
            set { m_BodyColorDataID.Set(value); }
        }
        public int FaceSkinDataID
        {
            get { return m_FaceSkinDataID.Get(); }
            set { m_FaceSkinDataID.Set(value); }
        }

        /// <summary>
        /// One item per slot; assigning through the indexer in AddEquipItem replaces whatever the
        /// slot held.
        /// </summary>
        public Dictionary<eEquip, RsDBEquipItem> EquipItemDic = new Dictionary<eEquip, RsDBEquipItem>();
        protected Dictionary<ZenteDex.GameData.Type_BuffType, int> BuffValueDic = new Dictionary<ZenteDex.GameData.Type_BuffType, int>();
        /// <summary>
        /// The memberwise copy shares the SafeInt instances with the original. Only EquipItemDic is
        /// swapped, for the result of RsNetFunction.DeepCopyDictionary.
        /// </summary>
        public object Clone()
        {
            RsDBChar copy = (RsDBChar)MemberwiseClone();
            copy.EquipItemDic = RsNetFunction.DeepCopyDictionary(EquipItemDic);
            return copy;
        }

        /// <summary>
        /// Char_ID is set first because the data row is looked up by it, and all six part ids then
        /// take that row's defaults. The userid argument is not read.
        /// </summary>
        public void InitByServer(string userid)
        {
            Char_ID = 100;
            ZenteDex.GameData.DBC_CharData tempCharData = ZenteDex.GameData.DBC_CharData.GetData(Char_ID);
            EyeColorDataID = tempCharData.DefaultEyeColorPartId;
            HairSkinDataID = tempCharData.DefaultHairSkinPartId;
            HairColorDataID = tempCharData.DefaultHairColorPartId;
            ClothSkinDataID = tempCharData.DefaultClothSkinPartId;
            BodyColorDataID = tempCharData.DefaultBodyColorPartId;
            FaceSkinDataID = tempCharData.DefaultFaceSkinPartId;
        }

        public int GetEquipItemCount()
        {
            return EquipItemDic.Count;
        }

        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            return false;
        }

        /// <summary>
        /// Gathers the values listed under buffDesc for every equipped item, in dictionary
        /// enumeration order. Items whose data has no entry for buffDesc add nothing, so an empty
        /// or unmatched equipment set gives an empty list.
        /// </summary>
        public List<int> GetBuffValues(ZenteDex.GameData.Ref_BuffDesc buffDesc)
        {
            List<int> listBuffValues = new List<int>();
            IDictionaryEnumerator it = EquipItemDic.GetEnumerator();
            while (it.MoveNext())
            {
                RsDBEquipItem equip = it.Value as RsDBEquipItem;
                if (equip != null)
                {
                    // RsUtil.GetItemBuffValues maps each buff description on the item's data to a
                    // list of values, and only the list for buffDesc is appended.
                    Dictionary<ZenteDex.GameData.Ref_BuffDesc, List<int>> equipBuffValues = RsUtil.GetItemBuffValues(equip.GetDBCItemData());
                    if (equipBuffValues.ContainsKey(buffDesc) == true)
                    {
                        listBuffValues.AddRange(equipBuffValues[buffDesc]);
                    }
                }
            }
            return listBuffValues;
        }

        /// <summary>
        /// Adds up the values from GetBuffValues with plain int addition. For example, two equipped
        /// items giving [5] and [10] produce 15, and no matches produce 0.
        /// </summary>
        public int GetBuffValue(ZenteDex.GameData.Ref_BuffDesc buffDesc)
        {
            int result = 0;
            List<int> listBuffValues = GetBuffValues(buffDesc);
            for (int i = 0; i < listBuffValues.Count; ++i)
            {
                int buffValue = listBuffValues[i];
                result += buffValue;
            }
            return result;
        }

        /// <summary>
        /// Scans equipped items one by one and returns true on the first whose Item_UniqueKey
        /// matches.
        /// </summary>
        public bool IsEquipItem(long UniqueKey)
        {
            IDictionaryEnumerator it = EquipItemDic.GetEnumerator();
            while (it.MoveNext())
            {
                RsDBEquipItem equip = it.Value as RsDBEquipItem;
                if (equip.Item_UniqueKey == UniqueKey)
                    return true;
            }
            return false;
        }

        public void ClearEquipItem()
        {
            EquipItemDic.Clear();
        }

        /// <summary>
        /// Builds a new RsDBEquipItem whose fields are copied from uniqItem, then files it by the
        /// item data's SkinType. A skin type outside the four handled cases stores nothing, yet
        /// still returns true.
        /// </summary>
        public bool AddEquipItem(RsDBUniqItem uniqItem)
        {
            RsDBEquipItem equipItem = new RsDBEquipItem();
            // The copy is separate from the inventory's RsDBUniqItem, so later changes to one do
            // not alter the other's fields.
            RsNetFunction.CopyTo(equipItem, uniqItem);

            ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(uniqItem.Item_ID);
            // EYE, HAIR and CLOTHES fill their own slots, and ZACC always goes to Accessory1,
            // replacing any item already there.
            switch (itemData.SkinType)
            {
                case ZenteDex.GameData.Type_ItemCharSkinType.EYE:
                    EquipItemDic[eEquip.Eye] = equipItem;
                    break;
                case ZenteDex.GameData.Type_ItemCharSkinType.HAIR:
                    EquipItemDic[eEquip.Hair] = equipItem;
                    break;
                case ZenteDex.GameData.Type_ItemCharSkinType.CLOTHES:
                    EquipItemDic[eEquip.Clothes] = equipItem;
                    break;
                case ZenteDex.GameData.Type_ItemCharSkinType.ZACC:
                    EquipItemDic[eEquip.Accessory1] = equipItem;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Same mapping as RsDBAvatar.GetPartId, except that BODYTYPE reads Char_ID. Unlisted part
        /// types return 0.
        /// </summary>
        public int GetCharPartID(ZenteDex.GameData.Type_CharPartType partType)
        {
            switch (partType)
            {
                case ZenteDex.GameData.Type_CharPartType.EYECOLOR: { return EyeColorDataID; }
                case ZenteDex.GameData.Type_CharPartType.HAIRSKIN: { return HairSkinDataID; }
                case ZenteDex.GameData.Type_CharPartType.HAIRCOLOR: { return HairColorDataID; }
                case ZenteDex.GameData.Type_CharPartType.CLOTHESSKIN: { return ClothSkinDataID; }
                case ZenteDex.GameData.Type_CharPartType.BODYCOLOR: { return BodyColorDataID; }
                case ZenteDex.GameData.Type_CharPartType.FACESKIN: { return FaceSkinDataID; }
                case ZenteDex.GameData.Type_CharPartType.BODYTYPE: { return Char_ID; }
            }
            return 0;
        }

        /// <summary>
        /// Mirror of GetCharPartID: BODYTYPE writes Char_ID, and unlisted part types leave every
        /// field unchanged.
        /// </summary>
        public void SetCharPartID(ZenteDex.GameData.Type_CharPartType partType, int partID)
        {
            switch (partType)
            {
                case ZenteDex.GameData.Type_CharPartType.EYECOLOR: { EyeColorDataID = partID; } break;
                case ZenteDex.GameData.Type_CharPartType.HAIRSKIN: { HairSkinDataID = partID; } break;
                case ZenteDex.GameData.Type_CharPartType.HAIRCOLOR: { HairColorDataID = partID; } break;
                case ZenteDex.GameData.Type_CharPartType.CLOTHESSKIN: { ClothSkinDataID = partID; } break;
                case ZenteDex.GameData.Type_CharPartType.BODYCOLOR: { BodyColorDataID = partID; } break;
                case ZenteDex.GameData.Type_CharPartType.FACESKIN: { FaceSkinDataID = partID; } break;
                case ZenteDex.GameData.Type_CharPartType.BODYTYPE: { Char_ID = partID; } break;
            }
        }

    }
    /// <summary>
    /// An RsDBUniqItem placed in an equipment slot; MemberwiseClone copies all of its inherited
    /// fields.
    /// </summary>
    public class RsDBEquipItem : RsDBUniqItem, ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Two strings per record, a user id and a profile URL.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBEater : RsDBVersion, ICloneable
    {
        public string UserID;
        public string ProfileUrl;

        public object Clone()
        {
            RsDBEater copy = (RsDBEater)MemberwiseClone();
            // Non-null strings are copied into new instances so the clone holds its own references.
            copy.UserID = UserID == null ? null : string.Copy(UserID);
            copy.ProfileUrl = ProfileUrl == null ? null : string.Copy(ProfileUrl);
            return copy;
        }
    }

    /// <summary>
    /// RsDBFarm record with its own unique key and an item id stored through SafeInt.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBCollectFarm : RsDBFarm, ICloneable
    {
        public long CollectFarm_UniqueKey;
        SafeInt m_Item_ID = new SafeInt();

        public int Item_ID
        {
            get { return m_Item_ID.Get(); }
            set { m_Item_ID.Set(value); }
        }

        /// <summary>
        /// The memberwise copy shares m_Item_ID with the original. Only the inherited RareItemDic
        /// is replaced, with the result of RsNetFunction.DeepCopyDictionary.
        /// </summary>
        public object Clone()
        {
            RsDBCollectFarm copy = (RsDBCollectFarm)MemberwiseClone();
            copy.RareItemDic = RsNetFunction.DeepCopyDictionary(RareItemDic);
            return copy;
        }
    }
}
