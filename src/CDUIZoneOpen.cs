/*
 * Holds the values a zone-open screen shows: the zone's identity and icon, the required materials,
 * the payment amounts and the result text. One shared instance is reached through Get.
 * InitZoneOpen fills every field from a zone table row, checks the player's owned counts against
 * each requirement, and asks the network layer for the payment breakdown. SetRoomUpgrade can then
 * swap the result text for a room-upgrade message and switch to that mode. Each plain property
 * reads and writes through its matching property object.
 */
using EZData;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections.Generic;

public class CDUIZoneOpen : CDUIOpenConditionRoot
{
    /// <summary>
    /// Created by Get on first access and reused after that.
    /// </summary>
    private static CDUIZoneOpen m_instance = null;
    private readonly PropertyInt _privateZone_IDProperty = new PropertyInt();
    private readonly PropertyString _privateZoneNameProperty = new PropertyString();
    private readonly PropertyString _privateZoneDescProperty = new PropertyString();
    private readonly Property<Type_AtlasType> _privateZoneIconAtlasProperty = new Property<Type_AtlasType>();
    private readonly PropertyString _privateZoneIconNameProperty = new PropertyString();
    private readonly Collection<CDItemMaterialSlot> _privateReqItemCollection = new Collection<CDItemMaterialSlot>(false);
    private readonly PropertySafeBool _privateIsReqItemAllOkProperty = new PropertySafeBool();
    /// <summary>
    /// This is a plain field, not a property object. SetRoomUpgrade sets it to true, and
    /// InitZoneOpen resets it to false.
    /// </summary>
    public bool IsRoomUpgrade;
    private readonly PropertySafeInt _privateGoldValueProperty = new PropertySafeInt();
    private readonly PropertySafeInt _privateCashValueProperty = new PropertySafeInt();
    private readonly PropertySafeInt _privateHeartValueProperty = new PropertySafeInt();
    private readonly PropertySafeInt _privateActionPointValueProperty = new PropertySafeInt();
    private readonly PropertyString _privateResultTitleProperty = new PropertyString();
    private readonly PropertyString _privateResultDescProperty = new PropertyString();
    private readonly PropertyBool _privateIsBtnShareProperty = new PropertyBool();
    private readonly PropertySafeBool _privateIsPassCashProperty = new PropertySafeBool();

    public static CDUIZoneOpen Get
    {
        get
        {
            if (CDUIZoneOpen.m_instance == null)
                CDUIZoneOpen.m_instance = new CDUIZoneOpen();
            return CDUIZoneOpen.m_instance;
        }
    }

    public PropertyInt Zone_IDProperty => this._privateZone_IDProperty;

    public int Zone_ID
    {
        get => this.Zone_IDProperty.GetValue();
        set => this.Zone_IDProperty.SetValue(value);
    }

    public PropertyString ZoneNameProperty => this._privateZoneNameProperty;

    public string ZoneName
    {
        get => this.ZoneNameProperty.GetValue();
        set => this.ZoneNameProperty.SetValue(value);
    }

    public PropertyString ZoneDescProperty => this._privateZoneDescProperty;

    public string ZoneDesc
    {
        get => this.ZoneDescProperty.GetValue();
        set => this.ZoneDescProperty.SetValue(value);
    }

    public Property<Type_AtlasType> ZoneIconAtlasProperty => this._privateZoneIconAtlasProperty;

    public Type_AtlasType ZoneIconAtlas
    {
        get => this.ZoneIconAtlasProperty.GetValue();
        set => this.ZoneIconAtlasProperty.SetValue(value);
    }

    public PropertyString ZoneIconNameProperty => this._privateZoneIconNameProperty;

    public string ZoneIconName
    {
        get => this.ZoneIconNameProperty.GetValue();
        set => this.ZoneIconNameProperty.SetValue(value);
    }

    public Collection<CDItemMaterialSlot> ReqItemCollection => this._privateReqItemCollection;

    public PropertySafeBool IsReqItemAllOkProperty => this._privateIsReqItemAllOkProperty;

    public bool IsReqItemAllOk
    {
        get => this.IsReqItemAllOkProperty.GetValue();
        set => this.IsReqItemAllOkProperty.SetValue(value);
    }

    public PropertySafeInt GoldValueProperty => this._privateGoldValueProperty;

    public int GoldValue
    {
        get => this.GoldValueProperty.GetValue();
        set => this.GoldValueProperty.SetValue(value);
    }

    public PropertySafeInt CashValueProperty => this._privateCashValueProperty;

    public int CashValue
    {
        get => this.CashValueProperty.GetValue();
        set => this.CashValueProperty.SetValue(value);
    }

    public PropertySafeInt HeartValueProperty => this._privateHeartValueProperty;

    public int HeartValue
    {
        get => this.HeartValueProperty.GetValue();
        set => this.HeartValueProperty.SetValue(value);
    }

    public PropertySafeInt ActionPointValueProperty => this._privateActionPointValueProperty;

    public int ActionPointValue
    {
        get => this.ActionPointValueProperty.GetValue();
        set => this.ActionPointValueProperty.SetValue(value);
    }

    public PropertyString ResultTitleProperty => this._privateResultTitleProperty;

    public string ResultTitle
    {
        get => this.ResultTitleProperty.GetValue();
        set => this.ResultTitleProperty.SetValue(value);
    }

    public PropertyString ResultDescProperty => this._privateResultDescProperty;

    public string ResultDesc
    {
        get => this.ResultDescProperty.GetValue();
        set => this.ResultDescProperty.SetValue(value);
    }

    public PropertyBool IsBtnShareProperty => this._privateIsBtnShareProperty;

    public bool IsBtnShare
    {
        get => this.IsBtnShareProperty.GetValue();
        set => this.IsBtnShareProperty.SetValue(value);
    }

    public PropertySafeBool IsPassCashProperty => this._privateIsPassCashProperty;

    public bool IsPassCash
    {
        get => this.IsPassCashProperty.GetValue();
        set => this.IsPassCashProperty.SetValue(value);
    }

    public void InitZoneOpen(DBC_ZoneList dbcZoneList)
    {
        // Passes this object to the open-condition check before the zone fields are filled. The
        // call's return value is not used.
        ContextUtills.IsCheckOpenCondition(dbcZoneList.OpenDataIdArray, dbcZoneList.OpenValueArray, this);
        this.Zone_ID = dbcZoneList.ZoneId;
        this.ZoneName = dbcZoneList.Name;
        this.ZoneDesc = dbcZoneList.Desc;
        this.ZoneIconAtlas = dbcZoneList.AtlasType;
        this.ZoneIconName = dbcZoneList.IconId;
        // Cleared first so that calling this again for another zone does not keep the previous
        // zone's slots.
        this.ReqItemCollection.Clear();
        bool isReqItemAllOk = true;
        // Holds the owned counts in the same order as the slots added below. The payment
        // calculation uses these counts.
        List<int> havingCountList = new List<int>();
        // An index is used only if it also has a required amount, so any ids beyond the end of the
        // amount array are skipped. With no requirements the flag stays true. Example: ids [A,B],
        // amounts [3,5] and owned [4,2] give slots A×3 and B×5, and the flag ends false because 2
        // < 5.
        for (int index = 0; index < dbcZoneList.ReqItemIdArray.Length; ++index)
        {
            if (index < dbcZoneList.ReqItemValueArray.Length)
            {
                int currentCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcZoneList.ReqItemIdArray[index], true, true, false);
                havingCountList.Add(currentCount);
                if (currentCount < dbcZoneList.ReqItemValueArray[index])
                    isReqItemAllOk = false;
                this.ReqItemCollection.Add(new CDItemMaterialSlot(dbcZoneList.ReqItemIdArray[index], dbcZoneList.ReqItemValueArray[index]));
            }
        }
        this.IsReqItemAllOk = isReqItemAllOk;
        RsNetZoneOpenPayInfo info;
        // IsPassCash takes the calculation's boolean result. The gold, heart and cash amounts are
        // copied from info whichever way the calculation returns.
        if (RsNetFunction.CalculateZoneOpenPayInfo(dbcZoneList, havingCountList.ToArray(), out info))
            this.IsPassCash = true;
        else
            this.IsPassCash = false;
        this.GoldValue = info.GoldValue;
        this.HeartValue = info.HeartValue;
        this.CashValue = info.PassCashValue;
        this.ResultTitle = RsString.Get(Ref_GameString.Zone_Open_Success_Title, dbcZoneList.Name);
        this.ResultDesc = RsString.Get(Ref_GameString.Zone_Open_Success);
        // Clears the room-upgrade mode that an earlier SetRoomUpgrade call may have left set.
        this.IsRoomUpgrade = false;
    }

    public void SetRoomUpgrade(CDRoomInfo roominfo)
    {
        // A null room leaves every field unchanged.
        if (roominfo == null)
            return;
        this.IsRoomUpgrade = true;
        // The share button is turned off for the upgrade result.
        this.IsBtnShare = false;
        // Reads the entries at m_Level − 1 and m_Level and passes them as the two values in the
        // upgrade text. For example, m_Level 2 reads entries 1 and 2. m_Level must be at least 1
        // and below the array length.
        int index1 = roominfo.FieldData.MaxDecoPointEachLevelListArray[roominfo.m_Level - 1];
        int index2 = roominfo.FieldData.MaxDecoPointEachLevelListArray[roominfo.m_Level];
        this.ResultTitle = RsString.Get(Ref_GameString.BuyRoom_UpgradeComplete);
        this.ResultDesc = RsString.Get(Ref_GameString.BuyRoom_UpgradeInfo, index1, index2);
    }
}
