namespace ZenteDex.GameData
{
	/// <summary>
	/// 도감 아이콘 태그. NONE shows no tag.
	/// </summary>
	public enum Type_Collection_Icon
	{
		NONE = 0,
	}
}
