/*
 * An equipped unique item that also holds a skin name. Each SetByDB overload takes any given
 * source values, then looks the item ID up in the item table and copies the skin name; when no
 * entry is found, SkinName keeps its old value. A skin color change only sets IsDirtySkinColorID.
 */
using ZenteDex.GameData;
using ZenteDex.Network;


namespace ZenteDex.GameContext
{
	public class CDEquipItem : CDInventoryUniqItem
	{
		public string SkinName;

		public CDEquipItem() { }


		public bool IsDirtySkinColorID { get; set; }

		public override object Clone()
		{
			CDEquipItem item = new CDEquipItem();
			CopyTo(item);
			return item;
		}

		public void SetByDB( RsDBEquipItem equipItem )
		{
			this.CopyTo( equipItem );
			var dbcItemData = DBC_ItemData.GetData(equipItem.Item_ID);
			if( dbcItemData != null )
			{
				SkinName = dbcItemData.SkinName;
			}
		}

		/// <summary>
		/// The base fills the item first, then the name is looked up by the dressroom row's itemId.
		/// </summary>
		public override void SetByDB(UserDressroomItem userDressroomItem)
		{
			base.SetByDB(userDressroomItem);

			var dbcItemData = DBC_ItemData.GetData(userDressroomItem.itemId);
			if (dbcItemData != null)
			{
				SkinName = dbcItemData.SkinName;
			}
		}

		public void SetByDB()
		{
			var dbcItemData = DBC_ItemData.GetData(Item_ID);
			if( dbcItemData != null )
			{
				SkinName = dbcItemData.SkinName;
			}
		}

		/// <summary>
		/// The ID and both colors are set before the lookup, so the skin name matches the new ID.
		/// </summary>
		public void SetByDB( int itemID, int colorA, int colorB )
		{
			Item_ID = itemID;
			SkinColorIdA = colorA;
			SkinColorIdB = colorB;
			var dbcItemData = DBC_ItemData.GetData(Item_ID);
			if( dbcItemData != null )
			{
				SkinName = dbcItemData.SkinName;
			}
		}

		/// <summary>
		/// Nothing here clears the flag.
		/// </summary>
		public override void OnChangeSkinColorID()
		{
			IsDirtySkinColorID = true;
		}

	}

}
