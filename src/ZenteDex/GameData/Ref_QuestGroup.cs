namespace ZenteDex.GameData
{
	/// <summary>
	/// QuestInfoTable.QuestGroupId values the code names. None (0): the quest is in no group of
	/// linked quests.
	/// </summary>
	public enum Ref_QuestGroup : int
	{
		None = 0,
	}
}
