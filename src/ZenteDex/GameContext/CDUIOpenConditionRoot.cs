/*
 * Holds the summary of a set of open conditions: whether they are met, an icon name and atlas, a
 * description, and a collection of CDUIOpenConditionItem rows. Each value sits in an EZData
 * property or collection behind a plain accessor. Nothing in this class fills them, so callers set
 * every field.
 */
namespace ZenteDex.GameContext
{
	using EZData;
	using ZenteDex.GameData;
	using ZenteDex.Network;

	public class CDUIOpenConditionRoot : Context
	{
		private readonly PropertySafeBool _privateIsOpenConditionOkProperty = new PropertySafeBool();
		public PropertySafeBool IsOpenConditionOkProperty => this._privateIsOpenConditionOkProperty;
		public bool IsOpenConditionOk
		{
			get
			{
				return this.IsOpenConditionOkProperty.GetValue();
			}
			set
			{
				this.IsOpenConditionOkProperty.SetValue(value);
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

		private readonly Property<Type_AtlasType> _privateAtlasTypeProperty = new Property<Type_AtlasType>();
		public Property<Type_AtlasType> AtlasTypeProperty => this._privateAtlasTypeProperty;
		public Type_AtlasType AtlasType
		{
			get
			{
				return this.AtlasTypeProperty.GetValue();
			}
			set
			{
				this.AtlasTypeProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateOpenDescProperty = new PropertyString();
		public PropertyString OpenDescProperty => this._privateOpenDescProperty;
		public string OpenDesc
		{
			get
			{
				return this.OpenDescProperty.GetValue();
			}
			set
			{
				this.OpenDescProperty.SetValue(value);
			}
		}

		/// <summary>
		/// The field is readonly, so the collection instance never changes; rows are added to or
		/// removed from it rather than replacing it.
		/// </summary>
		private readonly Collection<CDUIOpenConditionItem> _privateOpenConditionItemCollection = new Collection<CDUIOpenConditionItem>();
		public Collection<CDUIOpenConditionItem> OpenConditionItemCollection => this._privateOpenConditionItemCollection;
	}
}
