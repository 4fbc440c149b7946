/*
 * Describes one open condition: whether it is met, its text, an icon from the open type table and
 * an optional item id. All values are set once in the constructor, which derives the icon and item
 * from a DBC_OpenData entry when one is given.
 */
namespace ZenteDex.GameContext
{
	using EZData;
	using ZenteDex.GameData;
	using ZenteDex.Network;

	public class CDUIOpenConditionItem : Context
	{
		private readonly PropertyBool _privateIsConditionOkProperty = new PropertyBool();
		public PropertyBool IsConditionOkProperty => this._privateIsConditionOkProperty;
		public bool IsConditionOk
		{
			get
			{
				return this.IsConditionOkProperty.GetValue();
			}
			set
			{
				this.IsConditionOkProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateDescriptionProperty = new PropertyString();
		public PropertyString DescriptionProperty => this._privateDescriptionProperty;
		public string Description
		{
			get
			{
				return this.DescriptionProperty.GetValue();
			}
			set
			{
				this.DescriptionProperty.SetValue(value);
			}
		}

		private readonly Property<Type_AtlasType> _privateIconAtlasProperty = new Property<Type_AtlasType>();
		public Property<Type_AtlasType> IconAtlasProperty => this._privateIconAtlasProperty;
		public Type_AtlasType IconAtlas
		{
			get
			{
				return this.IconAtlasProperty.GetValue();
			}
			set
			{
				this.IconAtlasProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateIconNameProperty = new PropertyString();
		public PropertyString IconNameProperty => this._privateIconNameProperty;
		public string IconName
		{
			get
			{
				return this.IconNameProperty.GetValue();
			}
			set
			{
				this.IconNameProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowIconSpriteProperty = new PropertyBool();
		public PropertyBool IsShowIconSpriteProperty => this._privateIsShowIconSpriteProperty;
		public bool IsShowIconSprite
		{
			get
			{
				return this.IsShowIconSpriteProperty.GetValue();
			}
			set
			{
				this.IsShowIconSpriteProperty.SetValue(value);
			}
		}

		private readonly PropertyInt _privateItem_IDProperty = new PropertyInt();
		public PropertyInt Item_IDProperty => this._privateItem_IDProperty;
		public int Item_ID
		{
			get
			{
				return this.Item_IDProperty.GetValue();
			}
			set
			{
				this.Item_IDProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Without dbcOpenData the icon name, atlas and item id keep their defaults;
		/// IsShowIconSprite is true in every case.
		/// </summary>
		public CDUIOpenConditionItem(bool isOk, string desc, DBC_OpenData dbcOpenData = null, int openValue = 0)
		{
			this.IsConditionOk = isOk;
			this.Description = desc;
			this.IsShowIconSprite = true;

			if (dbcOpenData == null)
				return;

			// The icon comes from the open type row. If that row is missing, the icon name is
			// emptied, the atlas is set to Type_AtlasType.Max and the item id to 0.
			var openTypeData = DBC_OpenType.GetData((int)dbcOpenData.OpenType);
			if (openTypeData != null)
			{
				this.IconName = openTypeData.MediumIcon;
				this.IconAtlas = openTypeData.AtlasType;
				// Only the two item-based open types carry an item id; every other type gets 0.
				if (dbcOpenData.OpenType == Ref_OpenType.HAVEITEM)
				{
					this.Item_ID = dbcOpenData.ItemId;
				}
				else if (dbcOpenData.OpenType == Ref_OpenType.HAVEITEMGRADE)
				{
					// The item is the next grade in the item group for openValue, and it is kept
					// only if the item table has it; otherwise the id is 0.
					int itemId = RsNetGameData.Get.GetNextGradeItemID(dbcOpenData.ItemGroupId, openValue);
					var itemData = DBC_ItemData.GetData(itemId);
					if (itemData != null)
						this.Item_ID = itemData.ItemId;
					else
						this.Item_ID = 0;
				}
				else
				{
					this.Item_ID = 0;
				}
			}
			else
			{
				this.IconName = string.Empty;
				this.IconAtlas = Type_AtlasType.Max;
				this.Item_ID = 0;
			}
		}
	}
}
