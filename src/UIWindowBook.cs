/// <summary>
/// Book kinds of the guide book's reward steps (DBC_BookData.BookType): the NPC book counts likes,
/// the rank book counts rewards.
/// </summary>
public class UIWindowBook
{
	public enum eBOOK_TYPE
	{
		NONE = 0,
		BOOK = 1,
		RANK = 2,
	}
}
