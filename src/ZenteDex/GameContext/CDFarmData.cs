/*
 * Builds the display data for a farm panel, either from a DBC_FarmData record or from plain
 * values, and applies the current user's buff values to experience and growth time. One shared
 * CDFarmData, reached through Get, holds string, int and bool property objects, plus one
 * single-item slot and three multi-item slots of type CDFarmGetItemInfo. InitFarmData uses the
 * farm type and make type to choose what to show: the owned count of the first harvest item in the
 * single slot, up to three distinct harvest items in the multi slots, or neither. InitData fills
 * the same fields for the drop skill case, with no buffs. Each slot loads the owned count and icon
 * for its item id through SetGetItemInfo, and HideInfo clears it.
 */
using EZData;
using ZenteDex.GameData;
using System;
using UnityEngine;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Panel data kept as a lazily created shared instance. InitFarmData passes this object as the
    /// target of the open-condition check, so the inherited CDUIOpenConditionRoot state is filled
    /// there too.
    /// </summary>
    public class CDFarmData : CDUIOpenConditionRoot
    {
        /// <summary>
        /// 収穫アイテム１種類
        /// </summary>
        public CDFarmGetItemInfo OneType;

        /// <summary>
        /// 収穫アイテム複数種類１
        /// </summary>
        public CDFarmGetItemInfo MultiType1;

        /// <summary>
        /// 収穫アイテム複数種類２
        /// </summary>
        public CDFarmGetItemInfo MultiType2;

        /// <summary>
        /// 収穫アイテム複数種類３
        /// </summary>
        public CDFarmGetItemInfo MultiType3;

        /// <summary>
        /// 収穫アイテム複数種類配列
        /// </summary>
        private CDFarmGetItemInfo[] MultiTypes;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDFarmData()
        {
            // All four slots exist from construction, so later code never null-checks them.
            OneType = new CDFarmGetItemInfo();
            MultiType1 = new CDFarmGetItemInfo();
            MultiType2 = new CDFarmGetItemInfo();
            MultiType3 = new CDFarmGetItemInfo();
            // The array holds the same slot objects as MultiType1 to MultiType3. A slot filled
            // through MultiTypes[i] is therefore visible through the matching public field. The
            // array must be filled after the fields are assigned.
            MultiTypes = new CDFarmGetItemInfo[3];
            MultiTypes[0] = MultiType1;
            MultiTypes[1] = MultiType2;
            MultiTypes[2] = MultiType3;
        }

        // シングルトン変数
        static private CDFarmData m_instance = null;

        /// <summary>
        /// インスタンス
        /// </summary>
        static public CDFarmData Get
        {
            get
            {
                // The instance is created on first access and then reused, so every Init call
                // overwrites what the previous caller set.
                if (m_instance == null)
                {
                    m_instance = new CDFarmData();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// 畑データ初期化(フィールドマップ)
        /// </summary>
        public void InitFarmData(DBC_FarmData dbcFarmData)
        {
            // オープン条件
            ContextUtills.IsCheckOpenCondition(dbcFarmData.OpenDataIdArray, dbcFarmData.OpenValueArray, this);

            FarmName = dbcFarmData.Name;
            FarmDesc = dbcFarmData.Desc;

            // The buff is a percentage of the base experience, clamped at 0 and truncated by
            // integer division. For example, UserExp 200 with a buff of 15 gives 200*15/100 = 30,
            // and a negative buff gives 0. UserExp itself keeps the unbuffed value.
            UserBuffExp = dbcFarmData.UserExp * Math.Max(0, RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_FARMEXP)) / 100;
            IsShowUserBuffExp = UserBuffExp > 0;
            UserExp = dbcFarmData.UserExp;

            // The flat time buff is subtracted first and the result is clamped at 0. For example,
            // GrowthTime 600 with a flat buff of 60 gives 540.
            int growthTime = Mathf.Max(0, dbcFarmData.GrowthTime - RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_FARMTIME));
            // The percentage buff then scales the already reduced time. Continuing the example, a
            // buff of 10 gives 540*90/100 = 486. A percentage above 100 would make the product
            // negative, so it is clamped to 0.
            growthTime = Mathf.Max(0, growthTime * (100 - RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_FARMTIME_PERCENTAGE)) / 100);
            // The buffed time is shown only when it is strictly shorter than the base time. With
            // the numbers above, 600 > 486, so the text reads 486.
            IsShowBuffGrowthTime = dbcFarmData.GrowthTime > growthTime;
            if (IsShowBuffGrowthTime)
            {
                GrowthTimeText = RsUtil.GetLabelTime(growthTime, false);
            }
            else
            {
                GrowthTimeText = RsUtil.GetLabelTime(dbcFarmData.GrowthTime, false);
            }

            // For crop farms of the one-to-multi type, only the single slot is used. It shows how
            // many of the first harvest item the user owns.
            if (dbcFarmData.FarmType == Type_FarmType.ONETOMULTITYPE && dbcFarmData.MakeType == Type_MakeType.CROP)
            {
                // A null or empty item list counts as 0 owned. The single slot is then hidden and
                // the flag is false, but the count text is still written as "0".
                int haveCount = dbcFarmData.GetItemIdArray != null && dbcFarmData.GetItemIdArray.Length > 0 ?
                    RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcFarmData.GetItemIdArray[0], false, false, false) : 0;
                IsShowGetItemHaveCount = haveCount > 0;
                OneType.IsShow = IsShowGetItemHaveCount;
                MultiType1.IsShow = false;
                MultiType2.IsShow = false;
                MultiType3.IsShow = false;
                // This writes OneType's count text, not the GetItemHaveCount property declared on
                // this class.
                SetGetItemHaveCount(haveCount);
            }
            else if ((dbcFarmData.FarmType == Type_FarmType.ONETOMULTITYPE &&
                    (dbcFarmData.MakeType == Type_MakeType.FISHING || dbcFarmData.MakeType == Type_MakeType.MINING)) ||
                    (dbcFarmData.FarmType == Type_FarmType.USEITEMTYPE ||
                        dbcFarmData.FarmType == Type_FarmType.RESERVETYPE ||
                        dbcFarmData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE))
            {
                // Fishing and mining farms of the one-to-multi type, and the use-item and reserve
                // types, list their items in the multi slots. The flag is true only when at least
                // one slot was filled. The rare list is skipped only for MINING.
                OneType.IsShow = false;
                IsShowGetItemHaveCount =
                    SetFarmItemInfos(dbcFarmData, dbcFarmData.MakeType == Type_MakeType.MINING ? false : true);
            }
            else
            {
                // Any other combination changes only this flag. Slot visibility stays as the
                // previous call left it on this shared instance.
                IsShowGetItemHaveCount = false;
            }
        }

        /// <summary>
        /// 畑データ初期化(ドロップスキル)
        /// </summary>
        public void InitData(string name, string desc, int exp, int time, int count)
        {
            FarmName = name;
            FarmDesc = desc;
            UserExp = exp;
            // The drop skill path formats the raw time and clears both buff indicators, so no buff
            // is applied here.
            GrowthTimeText = RsUtil.GetLabelTime(time, false);
            UserBuffExp = 0;
            IsShowUserBuffExp = false;
            IsShowBuffGrowthTime = false;

            // The count controls both flags the same way as the crop branch. A count of 0 hides
            // the single slot while still writing "0".
            IsShowGetItemHaveCount = count > 0;
            OneType.IsShow = IsShowGetItemHaveCount;
            MultiType1.IsShow = false;
            MultiType2.IsShow = false;
            MultiType3.IsShow = false;
            SetGetItemHaveCount(count);
        }

        /// <summary>
        /// 畑：採取個数設定
        /// </summary>
        public void SetGetItemHaveCount(int count)
        {
            // Counts above 999 are capped in the text. For example, 1500 shows "999+" and 999
            // shows "999".
            OneType.GetItemHaveCount = (count > 999 ? "999+" : count.ToString());
        }

        /// <summary>
        /// 畑：収穫アイテム情報を設定
        /// </summary>
        private bool SetFarmItemInfos(DBC_FarmData dbcFarmData, bool IsCheckRareItemList)
        {
            // 初期化
            for (int i = 0; i < MultiTypes.Length; i++)
            {
                // Every slot is reset to ItemId 0 and hidden before filling. Without this, ids
                // left from a previous farm would make IsContainItemId skip items and would leave
                // stale slots visible.
                MultiTypes[i].HideInfo();
            }
            // The index of the next free slot. It also counts the slots filled, which decides the
            // return value.
            int mTypesNo = 0;

            // 取得アイテムリスト設定
            if (dbcFarmData.GetItemIdArray != null)
            {
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; i++)
                {
                    // Once all three slots are used, the remaining ids are ignored. For example,
                    // items {5,5,7} and rare {9,11} fill 5, 7 and 9; the duplicate 5 is skipped
                    // and 11 is dropped.
                    if (MultiTypes.Length > mTypesNo)
                    {
                        // Ids already placed in a slot are skipped, so an item never appears twice
                        // across both lists.
                        if (!IsContainItemId(dbcFarmData.GetItemIdArray[i]))
                        {
                            MultiTypes[mTypesNo].SetGetItemInfo(dbcFarmData.GetItemIdArray[i]);
                            mTypesNo++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // レアアイテムリスト設定
            if (dbcFarmData.RareItemIdArray != null && IsCheckRareItemList)
            {
                // Rare items fill only the slots the normal list left free, so normal items always
                // come first.
                for (int i = 0; i < dbcFarmData.RareItemIdArray.Length; i++)
                {
                    if (MultiTypes.Length > mTypesNo)
                    {
                        if (!IsContainItemId(dbcFarmData.RareItemIdArray[i]))
                        {
                            MultiTypes[mTypesNo].SetGetItemInfo(dbcFarmData.RareItemIdArray[i]);
                            mTypesNo++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // The result is true when at least one slot was filled. InitFarmData stores it as
            // IsShowGetItemHaveCount.
            return (mTypesNo > 0 ? true : false);
        }

        /// <summary>
        /// 収穫アイテム情報にすでに同じIDが存在するか
        /// </summary>
        private bool IsContainItemId(int ItemId)
        {
            // All three slots are checked, including ones not filled in this call; those hold 0
            // after HideInfo.
            foreach (CDFarmGetItemInfo multiType in MultiTypes)
            {
                if (multiType.ItemId == ItemId)
                {
                    return true;
                }
            }
            return false;
        }
        /********************
         * CDProperty一覧
         * ********************/
        /// <summary>
        /// FarmName Property
        /// </summary>
        readonly PropertyString _privateFarmNameProperty = new PropertyString();
        /// <summary>
        /// Each value lives in a readonly property object exposed as ...Property. The plain
        /// accessor reads and writes through GetValue and SetValue on that same object, and the
        /// other properties below follow this pattern.
        /// </summary>
        public PropertyString FarmNameProperty { get { return _privateFarmNameProperty; } }
        public string FarmName { get { return FarmNameProperty.GetValue(); } set { FarmNameProperty.SetValue(value); } }

        /// <summary>
        /// FarmDesc Property
        /// </summary>
        readonly PropertyString _privateFarmDescProperty = new PropertyString();
        public PropertyString FarmDescProperty { get { return _privateFarmDescProperty; } }
        public string FarmDesc { get { return FarmDescProperty.GetValue(); } set { FarmDescProperty.SetValue(value); } }

        /// <summary>
        /// UserExp Property
        /// </summary>
        readonly PropertyInt _privateUserExpProperty = new PropertyInt();
        public PropertyInt UserExpProperty { get { return _privateUserExpProperty; } }
        public int UserExp { get { return UserExpProperty.GetValue(); } set { UserExpProperty.SetValue(value); } }

        /// <summary>
        /// GrowthTimeText Property
        /// </summary>
        readonly PropertyString _privateGrowthTimeTextProperty = new PropertyString();
        public PropertyString GrowthTimeTextProperty { get { return _privateGrowthTimeTextProperty; } }
        public string GrowthTimeText { get { return GrowthTimeTextProperty.GetValue(); } set { GrowthTimeTextProperty.SetValue(value); } }

        /// <summary>
        /// GetItemHaveCount Property
        /// </summary>
        readonly PropertyString _privateGetItemHaveCountProperty = new PropertyString();
        public PropertyString GetItemHaveCountProperty { get { return _privateGetItemHaveCountProperty; } }
        public string GetItemHaveCount { get { return GetItemHaveCountProperty.GetValue(); } set { GetItemHaveCountProperty.SetValue(value); } }

        /// <summary>
        /// IsShowGetItemHaveCount Property
        /// </summary>
        readonly PropertyBool _privateIsShowGetItemHaveCountProperty = new PropertyBool();
        public PropertyBool IsShowGetItemHaveCountProperty { get { return _privateIsShowGetItemHaveCountProperty; } }
        public bool IsShowGetItemHaveCount { get { return IsShowGetItemHaveCountProperty.GetValue(); } set { IsShowGetItemHaveCountProperty.SetValue(value); } }

        /// <summary>
        /// IsShowUserBuffExp Property
        /// </summary>
        readonly PropertyBool _privateIsShowUserBuffExpProperty = new PropertyBool();
        public PropertyBool IsShowUserBuffExpProperty { get { return _privateIsShowUserBuffExpProperty; } }
        public bool IsShowUserBuffExp { get { return IsShowUserBuffExpProperty.GetValue(); } set { IsShowUserBuffExpProperty.SetValue(value); } }


        /// <summary>
        /// UserBuffExp Property
        /// </summary>
        readonly PropertyInt _privateUserBuffExpProperty = new PropertyInt();
        public PropertyInt UserBuffExpProperty { get { return _privateUserBuffExpProperty; } }
        public int UserBuffExp { get { return UserBuffExpProperty.GetValue(); } set { UserBuffExpProperty.SetValue(value); } }

        /// <summary>
        /// IsShowBuffGrowthTime Property
        /// </summary>
        readonly PropertyBool _privateIsShowBuffGrowthTimeProperty = new PropertyBool();
        public PropertyBool IsShowBuffGrowthTimeProperty { get { return _privateIsShowBuffGrowthTimeProperty; } }
        public bool IsShowBuffGrowthTime { get { return IsShowBuffGrowthTimeProperty.GetValue(); } set { IsShowBuffGrowthTimeProperty.SetValue(value); } }
    }

    /// <summary>
    /// A single harvest item slot holding its id, visibility, owned count text and icon. CDFarmData
    /// fills and clears it.
    /// </summary>
    public class CDFarmGetItemInfo : Context
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDFarmGetItemInfo()
        {
        }

        /// <summary>
        /// 畑収穫アイテムのアイテムID
        /// </summary>
        private int m_ItemId;

        /// <summary>
        /// 畑収穫アイテムのアイテムID
        /// </summary>
        public int ItemId
        {
            get { return m_ItemId; }
        }

        /********************
         * CDProperty一覧
         * ********************/
        /// <summary>
        /// IsShow Property
        /// </summary>
        readonly PropertyBool _privateIsShowProperty = new PropertyBool();
        public PropertyBool IsShowProperty { get { return _privateIsShowProperty; } }
        public bool IsShow { get { return IsShowProperty.GetValue(); } set { IsShowProperty.SetValue(value); } }

        /// <summary>
        /// GetItemHaveCount Property
        /// </summary>
        readonly PropertyString _privateGetItemHaveCountProperty = new PropertyString();
        public PropertyString GetItemHaveCountProperty { get { return _privateGetItemHaveCountProperty; } }
        public string GetItemHaveCount { get { return GetItemHaveCountProperty.GetValue(); } set { GetItemHaveCountProperty.SetValue(value); } }

        /// <summary>
        /// IconAtlasType Property
        /// </summary>
        readonly EZData.Property<Type_AtlasType> _privateIconAtlasTypeProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> IconAtlasTypeProperty { get { return _privateIconAtlasTypeProperty; } }
        public Type_AtlasType IconAtlasType { get { return IconAtlasTypeProperty.GetValue(); } set { IconAtlasTypeProperty.SetValue(value); } }

        /// <summary>
        /// IconSpriteName Property
        /// </summary>
        readonly PropertyString _privateIconSpriteNameProperty = new PropertyString();
        public PropertyString IconSpriteNameProperty { get { return _privateIconSpriteNameProperty; } }
        public string IconSpriteName { get { return IconSpriteNameProperty.GetValue(); } set { IconSpriteNameProperty.SetValue(value); } }

        /// <summary>
        /// 収穫アイテム情報設定
        /// </summary>
        public void SetGetItemInfo(int ItemId)
        {
            // The id is set first so that IsContainItemId sees this item while later entries are
            // processed.
            m_ItemId = ItemId;
            IsShow = true;
            // The owned count is read at fill time and capped at "999+" like the single slot.
            int haveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemId, false, false, false);
            GetItemHaveCount = (haveCount > 999 ? "999+" : haveCount.ToString());
            // When no item record is found, a fallback atlas and a fixed sprite name are used so
            // the slot still has an icon to show.
            DBC_ItemData itemData = DBC_ItemData.GetData(ItemId, true);
            if (itemData != null)
            {
                IconAtlasType = itemData.AtlasType;
                IconSpriteName = itemData.IconId;
            }
            else
            {
                IconAtlasType = Type_AtlasType.ICONATLAS;
                IconSpriteName = "dummy_item_icon";
            }
        }

        /// <summary>
        /// 収穫アイテム情報非表示
        /// </summary>
        public void HideInfo()
        {
            // Resetting the id to 0 keeps a hidden slot from matching real item ids in
            // IsContainItemId.
            m_ItemId = 0;
            IsShow = false;
        }
    }
}
