/*
 * Balloon over a zone in the zone edit window, with on and off icons, a name and a normal or
 * selected sub-state. SetData fills the icons and name. The SetState methods and
 * OnClick_EditBallon switch the selection and let the window recolour the zone's items to match
 * isSelect. Clicking first resets every balloon through the window, then toggles this one, and
 * focuses the camera on the zone.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


[ContextLink(typeof(CDZone))]
public class RsUIZoneEditFieldBalloon : RsUIFieldBalloon
{
	public int ZoneId;
	public string ZoneName;

	public UISprite Icon_On;
	public UISprite Icon_Off;

	public UILabel Label_ZoneName;

	public bool isSelect;

	public RsUISubState Substate;

	public GameObject ZoneObject;
	
	public RsUIZoneEditFieldBalloon() { }

	public void SetData(int zoneId, string name, bool isSeleted = false)
	{
		// The sub-state is fetched lazily, so SetData works even when none was assigned.
		if (Substate == null) Substate = gameObject.GetComponent<RsUISubState>();

		ZoneId = zoneId;
		ZoneName = name;

		DBC_ZoneIconType zoneIcon = DBC_ZoneIconType.GetData(ZoneId);
		if (zoneIcon != null)
		{
			// The on sprite name is the off name with "Off" replaced by "On"; for example,
			// "Zone_Off" becomes "Zone_On".
			string onSpriteName = zoneIcon.IconSpriteName.Replace("Off", "On");
			string offSpriteName = zoneIcon.IconSpriteName;

			RsUIAtlasManager.Get.SetSpriteInfo(Icon_On, zoneIcon.AtlasType, onSpriteName);
            RsUIAtlasManager.Get.SetSpriteInfo(Icon_Off, zoneIcon.AtlasType, offSpriteName);

			RsUtil.SetLabelText(Label_ZoneName, ZoneName);

			// When no icon data exists for the zone, the name label and sub-state are left
			// unchanged. SetData does not change isSelect.
			if (isSeleted == true)
			{
				Substate.SetState(eRsUISubState.ViewField_Icon_Select);
			}
			else
			{
				Substate.SetState(eRsUISubState.ViewField_Icon_Nomal);
			}
		}
	}

	public void SetStateNormal(bool ResetOther = false)
	{
		if (ResetOther == true) RsUIMode.WindowZoneEdit.ResetBallonMode();

		isSelect = false;
		Substate.SetState(eRsUISubState.ViewField_Icon_Nomal);

		SetZoneColor();
	}

	public void SetStateSelect(bool ResetOther = false)
	{
		if (ResetOther == true) RsUIMode.WindowZoneEdit.ResetBallonMode();

		isSelect = true;
		Substate.SetState(eRsUISubState.ViewField_Icon_Select);

		SetZoneColor();
	}

	public void OnClick_EditBallon()
	{
        if (Substate != null)
        {
            RsUIMode.WindowZoneEdit.ResetBallonMode();

            // The branch reads isSelect before it flips below, so it acts on the old state. Only a
            // change to selected narrows the inventory to this zone's items.
            if (isSelect == false)
            {
                Substate.SetState(eRsUISubState.ViewField_Icon_Select);
                RsUIMode.WindowZoneEdit.UpdateInventoryOnlyZoneItem(ZoneId, false, true);
            }
            else
            {
                Substate.SetState(eRsUISubState.ViewField_Icon_Nomal);
            }

            CameraCtrl.instance.FocusTarget(ZoneObject);
            isSelect = !isSelect;

            SetZoneColor();
        }
    }

	public void SetZoneColor()
	{
		RsUIMode.WindowZoneEdit.SetSelectZoneItemsColor(isSelect);
	}
}
