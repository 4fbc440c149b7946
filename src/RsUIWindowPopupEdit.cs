/*
 * Edits the profile's gender and birthday using three scroll-wheel lists for year, month and day.
 * ShowProfileEditWindow reads the gender and the ShowBirthday flag from the profile and centers
 * each wheel on the saved birthday, or on a default date. It also snapshots the flag. Toggling
 * ShowBirthday writes to the profile directly, so OnButton_Close restores the snapshot.
 * OnButton_Edit reads the centered wheel values, or the default date when the birthday is hidden,
 * validates them and sends an edit request without closing the window.
 */
using System;
using System.Collections.Generic;

public class RsUIWindowPopupEdit : RsUIWindow
{
	/// <summary>
	/// With current UTC year Y, the year wheel lists Y-150 through Y, which is 151 entries.
	/// </summary>
	private const int YEAR_DEPTH = 150;

	/// <summary>
	/// While the birthday is hidden, the default year is Y-25, paired with month 1 and day 1.
	/// </summary>
	private const int DEFAULT_BEFORE_YEAR = 25;

	private ZenteDex.Network.RsFriendInfo.eGender m_CurrentGender;

	public RsUILayoutScrollView YearLayout;

	public RsUILayoutScrollView MonthLayout;

	public RsUILayoutScrollView DayLayout;

	public UIWidget m_ShowBirthDayWidget;

	public UIWidget[] m_SelectBgWidget;

	public RsUIToggledObjects m_maleToggledObject;

	public RsUIToggledObjects m_femaleToggledObject;

	public RsUIToggledObjects m_genderToggledObject;

	/// <summary>
	/// The ShowBirthday value captured when the window opened, restored by OnButton_Close and used
	/// by OnShowAfter.
	/// </summary>
	private bool OrignShowBirthday;

	private List<string> m_TextList = new List<string>();

	private List<string> YearText = new List<string>();

	private List<string> MonthText = new List<string>();

	private List<string> DayText = new List<string>();

	private List<RsUILayoutItem> YearDrawItems = new List<RsUILayoutItem>();

	private List<RsUILayoutItem> MonthDrawItems = new List<RsUILayoutItem>();

	private List<RsUILayoutItem> DayDrawItems = new List<RsUILayoutItem>();

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetDateData();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		RsUtil.SetActive(m_ShowBirthDayWidget, !OrignShowBirthday);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		// Items and layouts are cleared on hide; UpdateLayoutScroll rebuilds them on the next
		// ShowProfileEditWindow.
		YearDrawItems.Clear();
		if (YearLayout != null)
		{
			YearLayout.ClearLayout(false);
		}
		MonthDrawItems.Clear();
		if (MonthLayout != null)
		{
			MonthLayout.ClearLayout(false);
		}
		DayDrawItems.Clear();
		if (DayLayout != null)
		{
			DayLayout.ClearLayout(false);
		}
	}

	public void SetDateData()
	{
		YearText.Clear();
		int year = ZenteDex.Network.RsTimeSystem.UtcNow.Year;
		for (int i = year - 150; i <= year; i++)
		{
			YearText.Add(i.ToString());
		}
		MonthText.Clear();
		for (int j = 1; j <= 12; j++)
		{
			MonthText.Add(j.ToString());
		}
		DayText.Clear();
		// DaysInMonth for January is always 31, so the day wheel lists 1 to 31 for every month.
		// IsValidDate then rejects combinations such as month 2, day 30.
		for (int k = 1; k <= DateTime.DaysInMonth(ZenteDex.Network.RsTimeSystem.UtcNow.Year, 1); k++)
		{
			DayText.Add(k.ToString());
		}
	}

	public void UpdateLayoutScroll()
	{
		// Focus values are unpadded strings, such as "1", so they match the unpadded wheel texts
		// produced by SetDateData.
		string yearValue = ((!RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday) ? (ZenteDex.Network.RsTimeSystem.UtcNow.Year - 25).ToString() : RsGlobalUserMgr.Get.MyData.Profile.Birthday.Year.ToString());
		string monthValue = ((!RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday) ? "1" : RsGlobalUserMgr.Get.MyData.Profile.Birthday.Month.ToString());
		string dayValue = ((!RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday) ? "1" : RsGlobalUserMgr.Get.MyData.Profile.Birthday.Day.ToString());
		SetCalendarScroll(YearLayout, YearText, ref YearDrawItems, yearValue);
		SetCalendarScroll(MonthLayout, MonthText, ref MonthDrawItems, monthValue);
		SetCalendarScroll(DayLayout, DayText, ref DayDrawItems, dayValue);
	}

	private void SetCalendarScroll(RsUILayoutScrollView ScorllView, List<string> DateDatas, ref List<RsUILayoutItem> DrawItems, string ForcusValue)
	{
		if (!(ScorllView != null))
		{
			return;
		}
		List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
		// Wraps the entries in two blank slots at each end; the month wheel, for example, gets 16
		// slots. A blank slot centered later parses to 0 in GetCenterDateValue.
		for (int i = 0; i < 2; i++)
		{
			list.Add(new RsUILayoutTextSlot.TextData(string.Empty));
		}
		for (int j = 0; j < DateDatas.Count; j++)
		{
			list.Add(new RsUILayoutTextSlot.TextData(DateDatas[j]));
		}
		for (int k = 0; k < 2; k++)
		{
			list.Add(new RsUILayoutTextSlot.TextData(string.Empty));
		}
		// Assigned through ref so the caller's field holds the new draw items, which OnHideAfter
		// clears.
		DrawItems = ScorllView.AutoSettingLayout(false, list.Count, list);
		for (int l = 0; l < DrawItems.Count; l++)
		{
			RsUILayoutItem layoutItem = DrawItems[l];
			// Only the first slot whose text equals the focus value is centered. If nothing
			// matches, such as a saved year outside the 151-year range, the wheel is not
			// refocused.
			if (layoutItem.mDrawData is RsUILayoutTextSlot.TextData textData && textData.Text == ForcusValue)
			{
				ScorllView.FocusLayoutRect(layoutItem, eRsLayoutAlign.Center);
				break;
			}
		}
	}

	public void ShowProfileEditWindow()
	{
		ZenteDex.Network.RsFriendInfo.eGender gender = (ZenteDex.Network.RsFriendInfo.eGender)RsGlobalUserMgr.Get.MyData.Profile.Gender;
		m_CurrentGender = gender;
		SetGenderToggledObject();
		SetActiveBirthdayInfo();
		UpdateLayoutScroll();
		// Captured before ShowWindow so that OnShowAfter sees the value for this opening.
		OrignShowBirthday = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
		this.ShowWindow();
	}

	public void OnButton_ChangeShowBirthday()
	{
		RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday = !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
		SetActiveBirthdayInfo();
	}

	private void SetActiveBirthdayInfo()
	{
		RsUtil.SetActive(m_ShowBirthDayWidget, !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
		if (m_SelectBgWidget != null)
		{
			UIWidget[] selectBgWidget = m_SelectBgWidget;
			for (int i = 0; i < selectBgWidget.Length; i++)
			{
				RsUtil.SetActive(selectBgWidget[i], RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
			}
		}
	}

	public void OnButton_Edit()
	{
		// When the birthday is hidden, the wheels are ignored and the fixed default date is sent
		// along with the flag.
		int year = ((!RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday) ? (ZenteDex.Network.RsTimeSystem.UtcNow.Year - 25) : GetCenterDateValue(YearLayout));
		int month = ((!RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday) ? 1 : GetCenterDateValue(MonthLayout));
		int day = ((!RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday) ? 1 : GetCenterDateValue(DayLayout));
		if (!IsValidDate(year, month, day))
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Profile_Birthday_Error);
			return;
		}
		DateTime birthday = new DateTime(year, month, day);
		bool showBirthday = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
		RsTask.Get.Request(RsRequest._Edit_Info((int)m_CurrentGender, birthday, showBirthday));
	}

	private bool IsValidDate(int year, int month, int day)
	{
		int[] daysInMonth = new int[12] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
		// Month must be 1 to 12. GetCenterDateValue returns 0 on failure, which is rejected here.
		if (year <= 0 || month < 1 || month > 12)
		{
			return false;
		}
		int maxDay = daysInMonth[month - 1];
		// Leap years are divisible by 4 but not by 100, or divisible by 400; a year divisible by
		// 100 but not 400 keeps 28 days in February.
		if (month == 2 && ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0))
		{
			maxDay = 29;
		}
		if (day <= 0 || day > maxDay)
		{
			return false;
		}
		return true;
	}

	public void OnButton_Close()
	{
		RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday = OrignShowBirthday;
		this.CloseWindow();
	}

	public int GetCenterDateValue(RsUILayoutScrollView Layout)
	{
		// Returns 0 when there is no centered text slot, the slot has no text data, or the text is
		// not a number, as with the blank padding slots.
		RsUILayoutDrawItem centerLayoutItem = Layout.GetCenterLayoutItem<RsUILayoutTextSlot>();
		if (centerLayoutItem != null)
		{
			RsUILayoutTextSlot.TextData textData = centerLayoutItem.OwnerDrawData as RsUILayoutTextSlot.TextData;
			if (textData != null)
			{
				int result = 0;
				if (int.TryParse(textData.Text, out result))
				{
					return result;
				}
			}
		}
		return 0;
	}

	public void UpdateGenderTabByType(ZenteDex.Network.RsFriendInfo.eGender GenderType)
	{
		// Reselecting the current gender does nothing; a change updates the three toggled objects.
		if (m_CurrentGender != GenderType)
		{
			m_CurrentGender = GenderType;
			SetGenderToggledObject();
		}
	}

	/// <summary>
	/// For Male, FeMale or None, exactly one object is active; any other gender value leaves all
	/// three off.
	/// </summary>
	private void SetGenderToggledObject()
	{
		if (m_maleToggledObject != null)
		{
			m_maleToggledObject.SetActive(m_CurrentGender == ZenteDex.Network.RsFriendInfo.eGender.Male);
		}
		if (m_femaleToggledObject != null)
		{
			m_femaleToggledObject.SetActive(m_CurrentGender == ZenteDex.Network.RsFriendInfo.eGender.FeMale);
		}
		if (m_genderToggledObject != null)
		{
			m_genderToggledObject.SetActive(m_CurrentGender == ZenteDex.Network.RsFriendInfo.eGender.None);
		}
	}
}
