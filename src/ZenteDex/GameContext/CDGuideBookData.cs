using System;
using System.Collections.Generic;
using ZenteDex.GameData;

/// <summary>
/// What one guide book slot shows: a collection book (item, progress towards the target, period) or
/// an NPC page (whether the player has the NPC, friendship level and exp, how it is unlocked).
/// A date of DateTime.MinValue means no limit.
/// </summary>
public class CDGuideBookData : EZData.Context
{
	// collection book
	public int BookId;
	public bool isComplete;
	public int Collection_ItemId;
	public string Collection_Name = string.Empty;
	public string Collection_Desc = string.Empty;
	/// <summary>The items the book asks for.</summary>
	public List<int> CollectionIds = new List<int>();
	public int ProgressValue;
	public int TargetValue;

	// period and tag of the slot
	public DateTime startDate = DateTime.MinValue;
	public DateTime endDate = DateTime.MinValue;
	public Type_Collection_Icon IconTag = Type_Collection_Icon.NONE;
	public string tag = string.Empty;
	public int tagColorId;

	// NPC page
	public int NpcId;
	public string NPC_Name = string.Empty;
	public string Sprite_name = string.Empty;
	public bool hasNPC;
	public int GF_Level;
	public float currentExp;
	public float targetExp;
	/// <summary>
	/// How a locked NPC is unlocked: 1 by quests, 2 by items; NpcOpenValueList holds their ids.
	/// </summary>
	public int NpcOpentype;
	public List<int> NpcOpenValueList = new List<int>();
}
