/*
 * An inventory item placed as a skin. It carries a place-skin type plus zone, field-object and
 * item keys, which are stored in SafeInt/SafeInt64 wrappers behind plain int/long properties.
 * Every constructor assigns a new client key from RsKeyGenerator, and one also fills the item from
 * a ZoneSkinInfo. GetItemPlaceSkinType prefers the item's data over the stored placeSkinType
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDSkinItem : CDInventoryItem
	{
		public Type_ItemPlaceSkinType placeSkinType;

		SafeInt		m_Zone_UniqueKey		 = new SafeInt();
		SafeInt64   m_FieldObject_UniqueKey  = new SafeInt64();
		SafeInt64   m_Item_UniqueKey		 = new SafeInt64();


		public CDSkinItem()
		{
			this.Item_ClientKey = RsKeyGenerator.Instance.NewKey("Local Client", "CDFieldObject.Create");

			// Max stands as the type when none is given. GetItemPlaceSkinType returns it only
			// while ItemData is null.
			placeSkinType = Type_ItemPlaceSkinType.Max;
		}

		public CDSkinItem(Type_ItemPlaceSkinType skinType)
		{
			this.Item_ClientKey = RsKeyGenerator.Instance.NewKey("Local Client", "CDFieldObject.Create");

			placeSkinType = skinType;
		}

		public CDSkinItem(int zoneid, ZoneSkinInfo info)
		{
			this.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");

			// The zone key and item id come from the ZoneSkinInfo, and the type is taken from
			// info.type.
			Zone_UniqueKey = info.zoneSeq;
			Item_ID = info.skinItemId;

			placeSkinType = info.type;
		}

		/// <summary>
		/// 존에서 고유한 번호 Table 별로 다 다른다
		/// </summary>
		public int Zone_UniqueKey
		{
			get { return m_Zone_UniqueKey.Get(); }
			set { m_Zone_UniqueKey.Set (value);} 
		}

		/// <summary>
		/// 유니크 번호
		/// </summary>
		public long FieldObject_UniqueKey
		{
			get { return m_FieldObject_UniqueKey.Get(); }
			set { m_FieldObject_UniqueKey.Set(value); }
		}

		/// <summary>
		/// 아이템 번호
		/// </summary>
		public long Item_UniqueKey
		{
			get { return m_Item_UniqueKey.Get(); }
			set { m_Item_UniqueKey.Set(value); }
		}

		public void SetByDB(RsDBSkinItem dbSkinItem)
		{
			RsNetFunction.CopyTo(this, dbSkinItem);
		}

		public void SetByDB(int zoneid, int uniqueKey, int itemid)
		{
			// uniqueKey goes into Zone_UniqueKey and itemid into Item_ID.
			Zone_UniqueKey = uniqueKey;
			this.Item_ID = itemid;
		}

		public void SetItem(CDSkinItem item)
		{
			RsNetFunction.CopyTo(this, item);

			// Reads ItemData after the copy, so the copied item must resolve to item data here.
			placeSkinType = ItemData.PlaceSkinType;
		}

		public Type_ItemPlaceSkinType GetItemPlaceSkinType()
		{
			if (ItemData == null) 
			{
				return placeSkinType;
			}

			return ItemData.PlaceSkinType;
		}


		public override string ToString()
		{
			// The item name is only looked up when Item_ID is non-zero; otherwise an empty string
			// is printed.
			string dump = string.Format("[CDSkinItem] Zone_UniqueKey : {0}, Item_Name : {1}, Item_ID : {2}, ItemClientKey : {3}",
										Zone_UniqueKey, 
										Item_ID != 0 ? ItemData.Name : string.Empty, 
										Item_ID,
										Item_ClientKey);
			return dump;
		}

	    /// <summary>
	    /// Resets the item key, client key, id and count. The zone and field-object keys and
	    /// placeSkinType keep their values.
	    /// </summary>
	    public void Clear()
	    {
	        Item_UniqueKey = 0;
	        Item_ClientKey = 0;
	        Item_ID = 0;
	        Item_Count = 0;
	    }
	}
}
