/*
 * Shows one hashtag label in a layout list. TagSlotData carries the tag text, and its fullest
 * constructor also hands width, height and their maxima to the inherited SetLengthCount.
 */
using UnityEngine;

public class RsUILayoutTimelineHashTagSlot : RsUILayoutDrawItem
{
	public UILabel			Tag;

	public class TagSlotData : RsUILayoutItem.DrawData
	{
		public string	strTag;
		
		public TagSlotData()
		{
		}
		
		public TagSlotData(string Tag)
		{
			strTag = Tag;
		}
		
		public TagSlotData(string Tag, int w, int h, int wMax, int hMax)
		{
			strTag = Tag;
			SetLengthCount(w, h, wMax, hMax);
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if(owner.mDrawData != null)
		{
			TagSlotData DataSet = owner.mDrawData as TagSlotData;
			if (DataSet != null)
			{
				Tag.text = DataSet.strTag;
				EventExecuteUpdateInfo();
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}
}
