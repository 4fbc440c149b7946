/*
 * Popup list of item types, filled from the item type table on construction with the first entry
 * selected. Each entry keeps the row's value, name and medium icon, plus the value cast to
 * Ref_ItemType.
 */
using EZData;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{
	public class CDEnumItemType : CDUIPopupList
	{
		public CDEnumItemType()
		{
			CollectSetting();
		}

		public void CollectSetting()
		{
	        ItemCollection.Clear();

			var allItems = DBC_ItemType.GetAll();
	        if (allItems != null)
	        {
		        for (int i = 0; i < allItems.Count; i++)
		        {
			        var dbcItemType = allItems[i];
					this.ItemCollection.Add(new CDEnumItemTypeData(dbcItemType));
		        }
	        }
			ItemCollection.SelectItem(0);
		}
	}

	public class CDEnumItemTypeData : CDUIPopupListItem
	{
		public CDEnumItemTypeData( DBC_ItemType dbcItemType )
		{
			Value = dbcItemType.Value;
			Name = dbcItemType.Name;
			IconName = dbcItemType.MediumIcon;
			// A value with no matching Ref_ItemType member still casts, since C# enums accept any
			// value of their underlying type.
			ItemType = (Ref_ItemType)dbcItemType.Value;
		}

		public Property<Ref_ItemType> ItemTypeProperty { get { return _privateItemTypeProperty; } }
		readonly Property<Ref_ItemType> _privateItemTypeProperty = new Property<Ref_ItemType>();

		public Ref_ItemType ItemType
		{
			get { return ItemTypeProperty.GetValue(); }
			set { ItemTypeProperty.SetValue(value); }
		}
	}
}
