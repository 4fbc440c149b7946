/*
 * Shows, hides or greys out a field object according to the states of numbered zones.
 * ConditionList is an AND of conditions, and each condition is an AND of zone-state checks, tested
 * against a dictionary of zones keyed by ID. SettingVisible applies the result by toggling the
 * object, or by tinting every RsFieldDepthChecker under it. The remaining members report which
 * zones the conditions mention.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsFieldVisible : MonoBehaviour
{
    public enum eKind
    {
        ToggleActive,
        ColorTint,
    }

    public eKind DisplayKind = eKind.ToggleActive;


    public Color ColorTrue = RsColor.white;
    /// <summary>
    /// Default ColorTint colour for a failed condition: half-brightness grey, fully opaque.
    /// </summary>
    public Color ColorFalse = new Color(0.5f, 0.5f, 0.5f, 1.0f);

    protected bool mIsVisible = false;
    public bool IsVisible
    {
        get { return mIsVisible; }
        set { mIsVisible = value; }
    }

    public List<RsFieldConditionData> ConditionList = new List<RsFieldConditionData>();

    /// <summary>
    /// Stores the result in IsVisible before applying it. ColorTint also reaches inactive children.
    /// </summary>
    public void SettingVisible(Dictionary<int, RsFieldZone> zoneDic)
    {
        this.IsVisible = IsConditionOk(zoneDic);
        
        switch (DisplayKind)
        {
            case eKind.ToggleActive: gameObject.SetActive(this.IsVisible); break;
            case eKind.ColorTint: 
                RsFieldDepthChecker[] rcs = gameObject.GetComponentsInChildren<RsFieldDepthChecker>(true);
                for(int i = 0; i < rcs.Length; ++i)
                {
                    rcs[i].SetSpriteVisibleColor(eVisibleColor.Field, this.IsVisible ? ColorTrue : ColorFalse);
                }
                break; 
        }
    }

    /// <summary>
    /// An empty ConditionList means visible. The first failing condition returns false.
    /// </summary>
    public bool IsConditionOk(Dictionary<int, RsFieldZone> zoneDic)
    {
        for (int i = 0; i < ConditionList.Count; ++i)
        {
            RsFieldConditionData data = ConditionList[i];
            if (false == data.IsConditionOk(zoneDic))
            {
                return false;
            }
        }
        return true;
    }


    public bool IsHaveZoneIDInCondition(int zoneID)
    {
        for (int i = 0; i < ConditionList.Count; ++i)
        {
            RsFieldConditionData data = ConditionList[i];
            if (data.IsHaveZoneIDInCondition(zoneID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives a zone ID only in the simplest case: exactly one condition holding one check that
    /// requires Opened. Any other setup returns -1.
    /// </summary>
    public int GetUniqueZoneID()
    {
        if (ConditionList.Count == 1 && ConditionList[0].ZoneStateList.Count == 1 && ConditionList[0].ZoneStateList[0].ZoneState == eRsZoneState.Opened)
        {
            return ConditionList[0].ZoneStateList[0].ZoneID;
        }
        return -1;
    }

    /// <summary>
    /// Counts zone checks across all conditions. A zone named in two checks counts twice.
    /// </summary>
    public int ConditionZoneCount
    {
        get
        {
            int total = 0;
            for (int i = 0; i < ConditionList.Count; ++i)
            {
                RsFieldConditionData data = ConditionList[i];
                total += data.ZoneStateList.Count;
            }
            return total;
        }
    }
}

/// <summary>
/// A single condition, true only when every zone check in ZoneStateList passes. An empty list
/// passes.
/// </summary>
[System.Serializable]
public class RsFieldConditionData
{
    public List<RsFieldConditionZoneState> ZoneStateList = new List<RsFieldConditionZoneState>();
    public bool IsConditionOk(Dictionary<int, RsFieldZone> zoneDic)
    {
        for (int i = 0; i < ZoneStateList.Count; ++i)
        {
            RsFieldConditionZoneState data = ZoneStateList[i];
            if(false == data.IsConditionOk(zoneDic))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsHaveZoneIDInCondition(int zoneID)
    {
        for (int i = 0; i < ZoneStateList.Count; ++i)
        {
            RsFieldConditionZoneState data = ZoneStateList[i];

            if(data.ZoneID == zoneID)
            {
                return true;
            }
        }
        return false;
    }

    
}

[System.Serializable]
public class RsFieldConditionZoneState
{
    public int ZoneID;

    public eRsZoneState ZoneState;

    public bool IsConditionOk(Dictionary<int, RsFieldZone> zoneDic)
    {
        RsFieldZone zoneValue;
        // A zone ID missing from the dictionary fails the check. ZoneState is used as a bit mask:
        // the check passes when the zone's current state shares at least one bit with it.
        if(zoneDic.TryGetValue(this.ZoneID, out zoneValue))
        {
            if (0 == (zoneValue.CurrentState & this.ZoneState))
            {
                return false;
            }
            return true;
        }
        return false;
    }
}
