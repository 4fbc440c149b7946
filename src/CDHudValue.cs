/*
 * Animates a displayed 64-bit number from a start value to a target over ChangeSeconds, under a
 * status machine. SettingBegin moves a counter from None to WaitResultObj. SetTargetByOriginal or
 * OnResultObjectIsZero then moves it toward ZeroResultObj and sets a target. Once per frame,
 * Update interpolates while the status is one of the three waiting ones. After the value settles
 * in ZeroResultObj, Update re-reads the original value and either retargets or switches to
 * ForceUpdate. CDHudLevelInfo and CDHudInventoryGageInfo repeat the interpolation and, after each
 * displayed change, derive extra bound values: level and experience progress, or inventory slot
 * usage.
 */
using System;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class CDHudValue : EZData.Context
{
	///--------------------------------------------------------------------------------------------
	public delegate Int64 _GetOrigianlValue();

	/// <summary>
	/// Supplies the authoritative value. It must be assigned before SetTargetByOriginal,
	/// SettingEnd, OnResultObjectIsZero or the ZeroResultObj branch of Update runs, since those
	/// call it unguarded.
	/// </summary>
	public _GetOrigianlValue GetOriginalValue;
	public const float ChangeSeconds = 0.5F;

	///--------------------------------------------------------------------------------------------
	public delegate void _OnStatusChange();

	public _OnStatusChange OnStatusChange;

	///--------------------------------------------------------------------------------------------
	private eRsHudStatus mStatus;

	public eRsHudStatus Status
	{
		get { return mStatus; }

		// The callback fires on every assignment, including one that sets the same status again.
		set
		{
			mStatus = value;

			if (null != OnStatusChange)
			{
				OnStatusChange();
			}
		}
	}

	/// <summary>
	/// Seconds since the current target was set; reset to 0 by SetTargetValue.
	/// </summary>
	protected float Target_ElapsedSeconds;

	protected Int64 StartValue;
	protected Int64 TargetValue;

	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// DisplayValue property.
	/// </summary>
	private readonly EZData.PropertyInt64 _privateDisplayValueProperty = new EZData.PropertyInt64();

	/// <summary>
	/// DisplayValue public property access.
	/// </summary>
	public EZData.PropertyInt64 DisplayValueProperty
	{
		get { return _privateDisplayValueProperty; }
	}

	/// <summary>
	/// The DisplayValue value.
	/// </summary>
	public Int64 DisplayValue
	{
		get { return DisplayValueProperty.GetValue(); }
		set { DisplayValueProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------

	public override string ToString()
	{
		return string.Format("Status = {0}, Display = {1}, Start = {2}, Target = {3}, ElapsedSeconds = {4}",
			Status, DisplayValue, StartValue, TargetValue, Target_ElapsedSeconds);
	}

	/// <summary>
	/// Jumps straight to the value with no animation and collapses start and target onto it. It
	/// works only in None and returns false in any other status, so derived classes use the result
	/// to decide whether to refresh their extra fields.
	/// </summary>
	public virtual bool SetValue(Int64 value)
	{
		if (eRsHudStatus.None == Status)
		{
			TargetValue = value;
			StartValue = value;

			DisplayValue = value;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts a new animation from whatever is currently displayed, so retargeting in the middle of
	/// an animation continues smoothly instead of jumping back to the old start. It is refused in
	/// None.
	/// </summary>
	public virtual bool SetTargetValue(Int64 value)
	{
		if (eRsHudStatus.None != Status)
		{
			TargetValue = value;
			Target_ElapsedSeconds = 0f;
			StartValue = DisplayValue;

			return true;
		}

		return false;
	}

	public void SetTargetByOriginal()
	{
		// WaitResultObj becomes ZeroResultObj here, so Update will later compare the settled
		// display against the original value again.
		if (Status == eRsHudStatus.WaitResultObj)
		{
			Status = eRsHudStatus.ZeroResultObj;
		}

		SetTargetValue(GetOriginalValue());
	}

	public void Update()
	{
		// Counters in None or ForceUpdate are not animated.
		if (eRsHudStatus.WaitResultObj == Status ||
		    eRsHudStatus.HaveResultObj == Status ||
		    eRsHudStatus.ZeroResultObj == Status)
		{
			bool isChanged = false;

			if (UpdateValue())
			{
				isChanged = true;
			}

			// UpdateValue returns false both when the display is already at the target and on the
			// frame it snaps there, so this check can run on the same frame the animation ends.
			if (isChanged == false && eRsHudStatus.ZeroResultObj == Status)
			{
				Int64 currOrg = GetOriginalValue();

				// If the original changed again during the animation, a new animation starts
				// toward it. Otherwise the counter leaves the waiting states.
				if (DisplayValue != currOrg)
				{
					SetTargetValue(currOrg);
				}
				else
				{
					Status = eRsHudStatus.ForceUpdate;
					SetValue(currOrg);
				}
			}
		}
	}

	/// <summary>
	/// Linear interpolation with floor: Start 100, Target 200 and 0.2s elapsed give t = 0.4 and a
	/// display of 100 + floor(40) = 140. When counting down, Start 200 and Target 100 give 200 +
	/// floor(-40) = 160. Once 0.5s have elapsed it snaps to the target and returns false. It
	/// returns true only while still in the middle of the animation.
	/// </summary>
	public virtual bool UpdateValue()
	{
		if (DisplayValue != TargetValue)
		{
			Target_ElapsedSeconds += Time.deltaTime;

			if (Target_ElapsedSeconds < ChangeSeconds)
			{
				float t = Mathf.Clamp01(Target_ElapsedSeconds/ChangeSeconds);
				Int64 delta = (TargetValue - StartValue);

				DisplayValue = StartValue + (Int64) Math.Floor((double) delta*t);

				return true;
			}

			DisplayValue = TargetValue;
		}

		return false;
	}

	/// <summary>
	/// Only a counter in None is marked. Calling this again while it is already waiting or
	/// animating changes nothing.
	/// </summary>
	public virtual void SettingBegin()
	{
		if (eRsHudStatus.None == Status)
		{
			Status = eRsHudStatus.WaitResultObj;
		}
	}

	/// <summary>
	/// Only a counter still in WaitResultObj, which never received a target, is ended here.
	/// SetValue afterwards applies only if the status is None.
	/// </summary>
	public virtual void SettingEnd()
	{
		if (Status == eRsHudStatus.WaitResultObj)
		{
			Status = eRsHudStatus.ForceUpdate;
			SetValue(GetOriginalValue());
		}
	}

	/// <summary>
	/// From HaveResultObj this hands control to Update's ZeroResultObj re-check. From None it tries
	/// a direct SetValue. Any other status is left unchanged.
	/// </summary>
	public void OnResultObjectIsZero()
	{
		if (Status == eRsHudStatus.HaveResultObj)
		{
			Status = eRsHudStatus.ZeroResultObj;
		}
		else if (eRsHudStatus.None == Status)
		{
			SetValue(GetOriginalValue());
		}
	}
}

/// <summary>
/// Experience counter. DisplayValue holds total experience, and every displayed change is converted
/// into the level, the experience gained within that level and the experience that level needs.
/// </summary>
public class CDHudLevelInfo : CDHudValue
{
	public CDHudLevelInfo()
	{
	}

	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// DisplayLevel property.
	/// </summary>
	private readonly EZData.PropertyInt64 _privateDisplayLevelProperty = new EZData.PropertyInt64();

	/// <summary>
	/// DisplayLevel public property access.
	/// </summary>
	public EZData.PropertyInt64 DisplayLevelProperty
	{
		get { return _privateDisplayLevelProperty; }
	}

	/// <summary>
	/// The DisplayLevel value.
	/// </summary>
	public Int64 DisplayLevel
	{
		get { return DisplayLevelProperty.GetValue(); }
		set { DisplayLevelProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// DisplayCurExp property.
	/// </summary>
	private readonly EZData.PropertyInt64 _privateDisplayCurExpProperty = new EZData.PropertyInt64();

	/// <summary>
	/// DisplayCurExp public property access.
	/// </summary>
	public EZData.PropertyInt64 DisplayCurExpProperty
	{
		get { return _privateDisplayCurExpProperty; }
	}

	/// <summary>
	/// The DisplayCurExp value.
	/// </summary>
	public Int64 DisplayCurExp
	{
		get { return DisplayCurExpProperty.GetValue(); }
		set { DisplayCurExpProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// DisplayMaxExp property.
	/// </summary>
	private readonly EZData.PropertyInt64 _privateDisplayMaxExpProperty = new EZData.PropertyInt64();

	/// <summary>
	/// DisplayMaxExp public property access.
	/// </summary>
	public EZData.PropertyInt64 DisplayMaxExpProperty
	{
		get { return _privateDisplayMaxExpProperty; }
	}

	/// <summary>
	/// The DisplayMaxExp value.
	/// </summary>
	public Int64 DisplayMaxExp
	{
		get { return DisplayMaxExpProperty.GetValue(); }
		set { DisplayMaxExpProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// IsMaxLevel property. This value has a default of false.
	/// </summary>
	private readonly EZData.PropertyBool _privateIsMaxLevelProperty = new EZData.PropertyBool();

	/// <summary>
	/// IsMaxLevel public property access.
	/// </summary>
	public EZData.PropertyBool IsMaxLevelProperty
	{
		get { return _privateIsMaxLevelProperty; }
	}

	/// <summary>
	/// The IsMaxLevel value.
	/// </summary>
	public bool IsMaxLevel
	{
		get { return IsMaxLevelProperty.GetValue(); }
		set { IsMaxLevelProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------

	public override string ToString()
	{
		return string.Format("Status = {0}, Level = {1}, Current = {2}, Start = {3}, Target = {4}, Display_Cur = {5}, Display_Max = {6}, ElapsedSeconds = {7}",
			Status, DisplayLevel, DisplayValue, StartValue, TargetValue, DisplayCurExp, DisplayMaxExp, Target_ElapsedSeconds);
	}

	/// <summary>
	/// The level breakdown is skipped while SafeValueTick.isInitValue is true; only the raw value
	/// is set then.
	/// </summary>
	public override bool SetValue(Int64 value)
	{
		if (base.SetValue(value))
		{
			if (!SafeValueTick.isInitValue)
				SettingInfo();

			return true;
		}

		return false;
	}

	public override bool SetTargetValue(Int64 value)
	{
		if (base.SetTargetValue(value))
		{
			SettingInfo();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same interpolation as the base class, but SettingInfo runs on every frame that changes the
	/// display, including the final snap.
	/// </summary>
	public override bool UpdateValue()
	{
		if (DisplayValue != TargetValue)
		{
			Target_ElapsedSeconds += Time.deltaTime;

			if (Target_ElapsedSeconds < ChangeSeconds)
			{
				float t = Mathf.Clamp01(Target_ElapsedSeconds/ChangeSeconds);
				Int64 delta = (TargetValue - StartValue);

				DisplayValue = StartValue + (Int64) Math.Floor((double) delta*t);
				SettingInfo();

				return true;
			}

			DisplayValue = TargetValue;
			SettingInfo();
		}

		return false;
	}

	/// <summary>
	/// DisplayValue is narrowed to int before the lookup. Example: if curTbl.UserExp is 100,
	/// nextLvTable.UserExp is 250 and calcTotalExp is 160, the display shows 60 of 150. When the
	/// level table has no row for the level, only DisplayLevel is updated and the experience fields
	/// keep their previous values.
	/// </summary>
	public void SettingInfo()
	{
		int currExp = (int) DisplayValue;
		int userLevel = 0;
		Int64 calcTotalExp = 0;

		RsNetGameData.Get.GetUserLevelInfoByExp(currExp, 0, ref userLevel, ref calcTotalExp);

		// At or above MaxUserLevel the level is clamped to the maximum and the experience fields
		// are zeroed.
		if (userLevel < RsNetGameData.Get.MaxUserLevel)
		{
			DisplayLevel = userLevel;

			DBC_LevelTable curTbl = DBC_LevelTable.GetData(userLevel);

			if (null != curTbl)
			{
				DBC_LevelTable nextLvTable = DBC_LevelTable.GetData(userLevel + 1);

				if (null != nextLvTable)
				{
					DisplayCurExp = (calcTotalExp - curTbl.UserExp);
					DisplayMaxExp = (nextLvTable.UserExp - curTbl.UserExp);
					IsMaxLevel = false;
				}
				else
				{
					DisplayCurExp = 0;
					DisplayMaxExp = 0;
					IsMaxLevel = true;
				}
			}
		}
		else
		{
			DisplayLevel = RsNetGameData.Get.MaxUserLevel;
			DisplayCurExp = 0;
			DisplayMaxExp = 0;
			IsMaxLevel = true;
		}
	}
}

/// <summary>
/// Inventory fill counter. DisplayValue holds the used slot count, and each displayed change
/// recomputes the count, the fill percentage, the free slots and the enough/lack flag.
/// </summary>
public class CDHudInventoryGageInfo : CDHudValue
{
	/// <summary>
	/// Slots left under this counter's displayed value; recomputed in SettingInfo.
	/// </summary>
	public Int32 RemainInventorySlotCount;

	public CDHudInventoryGageInfo()
	{
	}

	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// CurrentInventorySlotCount property.
	/// </summary>
	private readonly EZData.PropertySafeInt _privateCurrentInventorySlotCountProperty = new EZData.PropertySafeInt();

	/// <summary>
	/// CurrentInventorySlotCount public property access.
	/// </summary>
	public EZData.PropertySafeInt CurrentInventorySlotCountProperty
	{
		get { return _privateCurrentInventorySlotCountProperty; }
	}

	/// <summary>
	/// The CurrentInventorySlotCount value.
	/// </summary>
	public Int32 CurrentInventorySlotCount
	{
		get { return CurrentInventorySlotCountProperty.GetValue(); }
		set { CurrentInventorySlotCountProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// CurrentInventorySlotPercent property.
	/// </summary>
	private readonly EZData.PropertySafeInt _privateCurrentInventorySlotPercentProperty = new EZData.PropertySafeInt();

	/// <summary>
	/// CurrentInventorySlotPercent public property access.
	/// </summary>
	public EZData.PropertySafeInt CurrentInventorySlotPercentProperty
	{
		get { return _privateCurrentInventorySlotPercentProperty; }
	}

	/// <summary>
	/// The CurrentInventorySlotPercent value.
	/// </summary>
	public Int32 CurrentInventorySlotPercent
	{
		get { return CurrentInventorySlotPercentProperty.GetValue(); }
		set { CurrentInventorySlotPercentProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// EnoughtInventoryType property.
	/// </summary>
	private readonly EZData.Property<Type_EnoughInventory> _privateEnoughtInventoryTypeProperty = new EZData.Property<Type_EnoughInventory>();

	/// <summary>
	/// EnoughtInventoryType public property access.
	/// </summary>
	public EZData.Property<Type_EnoughInventory> EnoughtInventoryTypeProperty
	{
		get { return _privateEnoughtInventoryTypeProperty; }
	}

	/// <summary>
	/// The EnoughtInventoryType value.
	/// </summary>
	public Type_EnoughInventory EnoughtInventoryType
	{
		get { return EnoughtInventoryTypeProperty.GetValue(); }
		set { EnoughtInventoryTypeProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// InventoryToolTipText property. This value has a default of null.
	/// </summary>
	private readonly EZData.PropertyString _privateInventoryToolTipTextProperty = new EZData.PropertyString();

	/// <summary>
	/// InventoryToolTipText public property access.
	/// </summary>
	public EZData.PropertyString InventoryToolTipTextProperty
	{
		get { return _privateInventoryToolTipTextProperty; }
	}

	/// <summary>
	/// The InventoryToolTipText value.
	/// </summary>
	public string InventoryToolTipText
	{
		get { return InventoryToolTipTextProperty.GetValue(); }
		set { InventoryToolTipTextProperty.SetValue(value); }
	}
	///--------------------------------------------------------------------------------------------

	private bool IsActionSubState = true;

	public override string ToString()
	{
		return string.Format(
			"Status = {0}, Display = {1}, Start = {2}, Target = {3}, ElapsedSeconds = {4} InvenCount = {5} InvenPercent = {6}",
			Status, DisplayValue, StartValue, TargetValue, Target_ElapsedSeconds, CurrentInventorySlotCount,
			CurrentInventorySlotPercent);
	}

	public override bool SetValue(Int64 value)
	{
		if (base.SetValue(value))
		{
			SettingInfo();
			return true;
		}

		return false;
	}

	public override bool SetTargetValue(Int64 value)
	{
		if (base.SetTargetValue(value))
		{
			SettingInfo();
			return true;
		}

		return false;
	}

	public override bool UpdateValue()
	{
		if (DisplayValue != TargetValue)
		{
			Target_ElapsedSeconds += Time.deltaTime;

			if (Target_ElapsedSeconds < ChangeSeconds)
			{
				float t = Mathf.Clamp01(Target_ElapsedSeconds/ChangeSeconds);
				Int64 delta = (TargetValue - StartValue);

				DisplayValue = StartValue + (Int64) Math.Floor((double) delta*t);
				SettingInfo();

				return true;
			}

			DisplayValue = TargetValue;
			SettingInfo();
		}

		return false;
	}

	public override void SettingBegin()
	{
		base.SettingBegin();
		IsActionSubState = true;
	}

	public override void SettingEnd()
	{
		base.SettingEnd();
	}

	/// <summary>
	/// Example: 45 used of 60 slots gives 75 percent and 15 remaining, which is Enough. With 5 or
	/// fewer remaining it becomes Lack. The capacity falls back to 0 when the user or inventory
	/// data is missing.
	/// </summary>
	public void SettingInfo()
	{
		int currentValue = (int) DisplayValue;

		CurrentInventorySlotCount = currentValue;
		int inventoryMaxSlot = (RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.Inventory != null) ? RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotCount : 0 ;
		CurrentInventorySlotPercent = (int)(CurrentInventorySlotCount / (float)inventoryMaxSlot * 100f);

		RemainInventorySlotCount = inventoryMaxSlot - CurrentInventorySlotCount;
		EnoughtInventoryType = RemainInventorySlotCount > 5 ? Type_EnoughInventory.EnoughInventory : Type_EnoughInventory.LackInventory;

		SetInventoryTooltipSubState();
	}

	/// <summary>
	/// The tooltip text and the main menu sub-state use the inventory object's own
	/// RemainInventorySlotCount and EnoughtInventoryType, not the values this counter just
	/// computed.
	/// </summary>
	public void SetInventoryTooltipSubState()
	{
		if (RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.Inventory != null && IsActionSubState)
		{
			InventoryToolTipText = RsGlobalUserMgr.Get.MyData.Inventory.RemainInventorySlotCount == 0 ? RsString.Get(Ref_GameString.Dsc_Inven_Tooltip_Full) : RsString.Get(Ref_GameString.Dsc_Inven_Tooltip);
            RsUIMode.WindowMainMenu.InventoryTooltipSubState(RsGlobalUserMgr.Get.MyData.Inventory.EnoughtInventoryType == Type_EnoughInventory.LackInventory);
            IsActionSubState = false;
		}
	}
}
