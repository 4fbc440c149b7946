/*
 * Holds the filter and sort settings for one edit-mode item category: the search type, the sort
 * kind, a descending flag per sort kind, and four placement toggles. The constructor picks
 * defaults per search type, SelectType turns the toggles into a flag combination, and CopyData
 * takes over another instance's full state.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;

//============================================================
// 에디트 — 카테고리 상태
//============================================================
public class EditCategoryStatus
{
	public EditSearchType SearchType;
	private EditSelectType mSelectType;
	public EditSortType SortType;

	public bool Sort_AMOUNT_Des;
	public bool Sort_SIZE_Des;
	public bool Sort_DECO_Des;

	public bool Toggle_INDOOR = true;
	public bool Toggle_OUTDOOR = true;
	public bool Toggle_FLOOR = true;
	public bool Toggle_WALL = true;

	/// <summary>
	/// Sets per-category defaults on top of the field initializers, where all four toggles start
	/// true. For example, FOOD sorts by TOTALCOUNT and leaves only Toggle_FLOOR on. A search type
	/// not listed keeps the default SortType with every toggle on.
	/// </summary>
	public EditCategoryStatus(EditSearchType SearchType)
	{
		this.SearchType = SearchType;

		switch (SearchType)
		{
			case EditSearchType.FOOD:
				SortType = EditSortType.TOTALCOUNT;
				Toggle_INDOOR = false;
				Toggle_OUTDOOR = false;
				Toggle_WALL = false;
				break;
			case EditSearchType.TOTAL:
				SortType = EditSortType.SORTINDEX;
				Toggle_INDOOR = true;
				Toggle_OUTDOOR = true;
				Toggle_FLOOR = true;
				Toggle_WALL = true;
				break;
			case EditSearchType.FURNITURE:
				SortType = EditSortType.DECO;
				Toggle_INDOOR = true;
				Toggle_OUTDOOR = true;
				Toggle_FLOOR = true;
				Toggle_WALL = true;
				break;
			case EditSearchType.FARMCRAFT:
				SortType = EditSortType.SIZE;
				Toggle_INDOOR = true;
				Toggle_OUTDOOR = true;
				Toggle_FLOOR = false;
				Toggle_WALL = false;
				break;
		}
	}

	public EditSelectType SelectType
	{
		get
		{
			// Builds the result from the toggles, not from mSelectType. For example, only INDOOR
			// and WALL on gives INDOOR | WALL, and all four off gives NONE.
			EditSelectType inum = EditSelectType.NONE;

			if (Toggle_INDOOR) inum = EditSelectType.INDOOR;
			if (Toggle_OUTDOOR) inum |= EditSelectType.OUTDOOR;
			if (Toggle_FLOOR) inum |= EditSelectType.FLOOR;
			if (Toggle_WALL) inum |= EditSelectType.WALL;

			// Once at least one toggle contributed a bit, any NONE bits are masked out of the
			// combination.
			if (inum != EditSelectType.NONE)
				inum &= ~EditSelectType.NONE;

			return inum;
		}
		set
		{
			mSelectType = value;
		}
	}

	public void CopyData(EditCategoryStatus data)
	{
		SearchType = data.SearchType;
		// The getter of data derives this value from data's toggles, and the toggles copied below
		// decide what this instance reports afterwards.
		SelectType = data.SelectType;

		SortType = data.SortType;

		Toggle_INDOOR = data.Toggle_INDOOR;
		Toggle_OUTDOOR = data.Toggle_OUTDOOR;
		Toggle_FLOOR = data.Toggle_FLOOR;
		Toggle_WALL = data.Toggle_WALL;

		Sort_AMOUNT_Des = data.Sort_AMOUNT_Des;
		Sort_SIZE_Des = data.Sort_SIZE_Des;
		Sort_DECO_Des = data.Sort_DECO_Des;
	}

	public override string ToString()
	{
		return string.Format("Toggle_INDOOR:{0}, Toggle_OUTDOOR:{1}, Toggle_FLOOR :{2}, Toggle_WALL:{3}", Toggle_INDOOR, Toggle_OUTDOOR, Toggle_FLOOR, Toggle_WALL);
	}
}
