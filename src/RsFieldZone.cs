/*
 * Holds one field zone's state, the default way objects in the zone show that state, and the areas
 * that belong to the zone.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsFieldZone : MonoBehaviour
{
    [HideInInspector]
    public int ZoneID = 0;

    [System.NonSerialized]
    public eRsZoneState PresetState = eRsZoneState.Closed;

    public eRsZoneState CurrentState = eRsZoneState.Closed;

    public RsFieldVisible.eKind DefaultFieldObject_VisibleKind = RsFieldVisible.eKind.ToggleActive;

    public Color DefaultFieldObject_VisibleColorTrue = RsColor.white;

    /// <summary>
    /// The default hidden tint stays white but half transparent, unlike RsFieldVisible's opaque
    /// grey.
    /// </summary>
    public Color DefaultFieldObject_VisibleColorFalse = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    [System.NonSerialized]
    public List<RsFieldArea> MyAreaList = new List<RsFieldArea>();


    /// <summary>
    /// PresetState is not serialized, so at Awake CurrentState is overwritten with Closed unless
    /// code set PresetState earlier.
    /// </summary>
    public void Awake()
    {
        CurrentState = PresetState;
    }

    public void SettingVisible(RsFieldObject fieldObject)
    {
        // Visibility here needs the state to equal Opened exactly, unlike the flag-bit test in
        // RsFieldConditionZoneState.
        bool visible = (this.CurrentState == eRsZoneState.Opened);
        switch(DefaultFieldObject_VisibleKind)
        {
            case RsFieldVisible.eKind.ToggleActive:
                fieldObject.gameObject.SetActive(visible);
                break;
            case RsFieldVisible.eKind.ColorTint:
                fieldObject.SetSpriteVisibleColor(eVisibleColor.Field, visible ? DefaultFieldObject_VisibleColorTrue : DefaultFieldObject_VisibleColorFalse);
                break;
        }
        
    }


    /// <summary>
    /// Returns the first area of the given kind, or null if there is none.
    /// </summary>
    public RsFieldArea GetFieldArea(eRsFieldAreaKind kind)
    {
        for (int i = 0; i < MyAreaList.Count; ++i)
        {
            if (kind == MyAreaList[i].Info.AreaKind)
            {
                return MyAreaList[i];
            }
        }
        return null;
    }
}
