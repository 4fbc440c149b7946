using ZenteDex.GameData;

/// <summary>
/// One buff line of an outfit, perfume or pet: which buff, its value, and how it changed against
/// another set of buffs. Buffs whose description is of the add/remove kind carry an item id instead
/// of an amount.
/// </summary>
public class BuffValueInfo
{
	public enum eBuffValueStatus
	{
		None,
		Added,
		Removed,
		Increased,
		Decreased,
		SameBuffNameAdd,
		SameBuffNameRemove,
		SameBuffNameAdd_ItemId,
		SameBuffNameRemove_ItemId,
	}

	public Ref_BuffDesc BuffDesc;
	public int DefaultValue;
	public int ChangeValue;
	public int ItemId;
	public eBuffValueStatus CurBuffValueStatus = eBuffValueStatus.None;

	/// <summary>
	/// True when the buff's description is of the add/remove kind, whose value is an item id.
	/// </summary>
	public bool UsedItemIdType()
	{
		DBC_BuffDesc dbcBuffDesc = DBC_BuffDesc.GetData((int)BuffDesc, false);
		return dbcBuffDesc != null && dbcBuffDesc.IsAddRemoveType;
	}

	/// <summary>
	/// The item id for add/remove buffs, else the amount.
	/// </summary>
	public int GetValue()
	{
		return UsedItemIdType() ? ItemId : DefaultValue;
	}

	/// <summary>
	/// With None, the status follows ChangeValue: a gain is Increased and a loss Decreased, and no
	/// change stays None. Any other status is taken as given.
	/// </summary>
	public void UpdateStatus(eBuffValueStatus status)
	{
		if (status == eBuffValueStatus.None)
		{
			if (ChangeValue > 0)
				status = eBuffValueStatus.Increased;
			else if (ChangeValue < 0)
				status = eBuffValueStatus.Decreased;
		}
		CurBuffValueStatus = status;
	}
}
