/*
 * Holds the bindable state for a pet-house tooltip: four show toggles, a lock flag and a lock
 * caption. Each value lives in an EZData property object, and a plain C# property reads and writes
 * through it, so code and bound views share one value. A single shared instance is created on
 * first use and reached through Get. No method in this class sets any of the values.
 */
using EZData;

public class CDPetHouseTooltip : EZData.Context
{
	#region show

	/// <summary>
	/// The readonly property object is what a view binds to, and the bool wrapper below only
	/// forwards to it. Replacing the object would cut existing bindings, so it is never reassigned.
	/// </summary>
	private readonly EZData.PropertyBool _privateIsShowSendProperty = new EZData.PropertyBool();

	public EZData.PropertyBool IsShowSendProperty
	{
		get { return _privateIsShowSendProperty; }
	}

	public bool IsShowSend
	{
		get { return IsShowSendProperty.GetValue();  }
		set { IsShowSendProperty.SetValue(value); }
	}
	
	private readonly EZData.PropertyBool _privateIsShowHouseProperty = new EZData.PropertyBool();

	public EZData.PropertyBool IsShowHouseProperty
	{
		get { return _privateIsShowHouseProperty; }
	}

	public bool IsShowHouse
	{
		get { return IsShowHouseProperty.GetValue();  }
		set { IsShowHouseProperty.SetValue(value); }
	}

	private readonly EZData.PropertyBool _privateIsShowEquipProperty = new EZData.PropertyBool();

	public EZData.PropertyBool IsShowEquipProperty
	{
		get { return _privateIsShowEquipProperty; }
	}

	public bool IsShowEquip
	{
		get { return IsShowEquipProperty.GetValue();  }
		set { IsShowEquipProperty.SetValue(value); }
	}

	private readonly EZData.PropertyBool _privateIsShowInfoProperty = new EZData.PropertyBool();

	public EZData.PropertyBool IsShowInfoProperty
	{
		get { return _privateIsShowInfoProperty; }
	}

	public bool IsShowInfo
	{
		get { return IsShowInfoProperty.GetValue();  }
		set { IsShowInfoProperty.SetValue(value); }
	}
	
	/// <summary>
	/// IsLock and LockText are paired state: the flag and the caption shown with it. They are set
	/// independently, so callers must keep them consistent.
	/// </summary>
	private readonly EZData.PropertyBool _privateIsLockProperty = new EZData.PropertyBool();

	public EZData.PropertyBool IsLockProperty
	{
		get { return _privateIsLockProperty; }
	}

	public bool IsLock
	{
		get { return IsLockProperty.GetValue();  }
		set { IsLockProperty.SetValue(value); }
	}

	private readonly EZData.PropertyString _privateLockTextProperty = new EZData.PropertyString();

	public EZData.PropertyString LockTextProperty
	{
		get { return _privateLockTextProperty; }
	}

	public string LockText
	{
		get { return LockTextProperty.GetValue();  }
		set { LockTextProperty.SetValue(value); }
	}

	#endregion
	
	
	private static CDPetHouseTooltip m_instance = null;
	/// <summary>
	/// The ?? assignment builds the instance on the first read, and every later read returns that
	/// same object.
	/// </summary>
	public static CDPetHouseTooltip Get
	{
		get { return m_instance ?? (m_instance = new CDPetHouseTooltip()); }
	}
}
