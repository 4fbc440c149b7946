/*
 * Fills one buff row: the table description, the formatted value and a marker showing whether the
 * buff was added, removed, raised or lowered. Colours come from the dress-room window's settings.
 * Empty hides and blanks the row.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIListViewItemBuff : RsUIListViewItem {

	public UILabel BuffName;
	public UILabel BuffValue;
	public UILabel ChangeValue;
	public UISprite ChangeBg;

	public void SetBuffInfo(BuffValueInfo buff)
	{
		gameObject.SetActive(true);
		// Neither table lookup is null-checked, so buff.BuffDesc and its ValueFormat must exist in
		// the tables.
		DBC_BuffDesc BuffData = DBC_BuffDesc.GetData((int)buff.BuffDesc);
		DBC_ValueFormatType	FormatType = DBC_ValueFormatType.GetData((int)BuffData.ValueFormat);
		// With ValueInDesc, the description is a format string with the value put in {0}, and the
		// value label stays empty. Otherwise the description and the value go into separate
		// labels.
		if (BuffData.ValueInDesc)
		{
			BuffName.text = string.Format(BuffData.Desc, RsUtil.GetBuffValueFormat(FormatType, buff.GetValue()));
			BuffValue.text = string.Empty;
		}else{
			BuffName.text = BuffData.Desc;
			BuffValue.text = RsUtil.GetBuffValueFormat(FormatType,buff.GetValue());
		}
		
		// The value colour follows DefaultValue, not the current value.
		if (buff.DefaultValue != 0)
		{
			BuffValue.color = RsUIMode.WindowDressRoom.BuffPlusColor;
		}else
		{
			BuffValue.color = RsUIMode.WindowDressRoom.BuffZeroColor;
		}
		
		switch (buff.CurBuffValueStatus)
		{
		case BuffValueInfo.eBuffValueStatus.None:
			ChangeValue.text = string.Empty;
			break;
		case BuffValueInfo.eBuffValueStatus.Added:
			ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgPlusColor;
			ChangeValue.text = RsString.Get(Ref_GameString.Buff_Add);					
			break;
		case BuffValueInfo.eBuffValueStatus.Removed:
			ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgMinusColor;
			ChangeValue.text = RsString.Get(Ref_GameString.Buff_Remove);		
			break;
		case BuffValueInfo.eBuffValueStatus.Increased:
			ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgPlusColor;
			// Changes are shown as an absolute amount after an arrow. TIME formats go through
			// BuffChangeTime instead of the table format, so a ChangeValue of -90 shows 90 in the
			// chosen unit.
			ChangeValue.text = string.Format("▲ {0}",(FormatType.Value == (int)Ref_ValueFormatType.TIME)?BuffChangeTime(Mathf.Abs(buff.ChangeValue)):RsUtil.GetBuffValueFormat(FormatType,Mathf.Abs(buff.ChangeValue)));
			break;
		case BuffValueInfo.eBuffValueStatus.Decreased:
			ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgMinusColor;
			ChangeValue.text = string.Format("▼ {0}",(FormatType.Value == (int)Ref_ValueFormatType.TIME)?BuffChangeTime(Mathf.Abs(buff.ChangeValue)):RsUtil.GetBuffValueFormat(FormatType,Mathf.Abs(buff.ChangeValue)));
			break;
		}

	}

	/// <summary>
	/// Picks the largest unit whose count is at least 1, truncating by integer division: 59 gives
	/// 59 seconds, 90 gives 1 minute, 7200 gives 2 hours and 90000 gives 1 day.
	/// </summary>
	string BuffChangeTime(int Value)
	{
		if (Value < 60)
			return string.Format("{0} {1}",Value.ToString(),RsString.Get(Ref_GameString.Time_Second));
		else if(Value < 60*60)
			return string.Format("{0} {1}", (Value/60).ToString(),RsString.Get(Ref_GameString.Time_Minute));
		else if(Value < 60*60*24)
			return string.Format("{0} {1}", (Value/(60*60)).ToString(), RsString.Get(Ref_GameString.Time_Hour));
		else
			return string.Format("{0} {1}", (Value/(60*60*24)).ToString(),RsString.Get(Ref_GameString.Time_Day));
	}

	public void Empty()
	{
		gameObject.SetActive(false);
		BuffName.text = string.Empty;
		BuffValue.text = string.Empty;
		ChangeValue.text = string.Empty;
		ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgZeroColor;	
	}
}
