/*
 * Builds the skin or body color popup list from every row of the body color table, each entry
 * showing the color name with its RGBA as a Color32 and the given color kind; ColorSetting clears,
 * refills and selects the first entry.
 */
using EZData;
using ZenteDex.GameData;
using UnityEngine;


namespace ZenteDex.GameContext
{
	// 캐릭터 생성창에서 피부색 혹은 신체 색 선택할때 사용하는 팝업 리스트
	public class CDEnumCharSkinColor : CDUIPopupList
	{
		/// <summary>
		/// This is the only constructor, so the list is always filled for the given color kind when
		/// created.
		/// </summary>
		public CDEnumCharSkinColor(Type_ColorKindType ColorKindType)
		{
			ColorSetting(ColorKindType);
		}

		public void ColorSetting(Type_ColorKindType ColorKindType)
		{
			ItemCollection.Clear();

			var allItems = DBC_CharBodyColorSet.GetAll();
			if (allItems != null)
			{
				for (int i = 0; i < allItems.Count; i++)
				{
					var dbcItemType = allItems[i];
					this.ItemCollection.Add(new CDEnumCharSkinColorData(dbcItemType, ColorKindType));
				}
			}
			// Index 0 is selected even if the table supplied no rows.
			ItemCollection.SelectItem(0);
		}
	}


	public class CDEnumCharSkinColorData : CDUIPopupListItem
	{
		public CDEnumCharSkinColorData( DBC_CharBodyColorSet dbcItemType, Type_ColorKindType ColorKindType )
		{
			Name = dbcItemType.ColorName;
			ItemColor = new Color32((byte)dbcItemType.ColorR, (byte)dbcItemType.ColorG, (byte)dbcItemType.ColorB, (byte)dbcItemType.ColorA);
			this.ColorKindType = ColorKindType;
		}
		public Property<Type_ColorKindType> ColorKindTypeProperty { get { return _privateColorKindTypeProperty; } }
		readonly Property<Type_ColorKindType> _privateColorKindTypeProperty = new Property<Type_ColorKindType>();

		public Type_ColorKindType ColorKindType
		{
			get { return ColorKindTypeProperty.GetValue(); }
			set { ColorKindTypeProperty.SetValue(value); }
		}
	}
}
