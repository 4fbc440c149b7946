/*
 * Holds one popup list entry: an integer value, an icon name, a display name, a selection flag and
 * a color. Each is stored in its own EZData property, and the plain accessors only get or set that
 * property's value, so both routes see the same data.
 */
namespace ZenteDex.GameContext
{
	using EZData;
	using UnityEngine;

	public class CDUIPopupListItem : Context
	{
		private readonly PropertyInt _privateValueProperty = new PropertyInt();
		public PropertyInt ValueProperty => this._privateValueProperty;
		public int Value
		{
			get
			{
				return this.ValueProperty.GetValue();
			}
			set
			{
				this.ValueProperty.SetValue(value);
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

		private readonly PropertyString _privateNameProperty = new PropertyString();
		public PropertyString NameProperty => this._privateNameProperty;
		public string Name
		{
			get
			{
				return this.NameProperty.GetValue();
			}
			set
			{
				this.NameProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Nothing here links IsSelected across items, so keeping to a single selection is up to
		/// the caller.
		/// </summary>
		private readonly PropertyBool _privateIsSelectedProperty = new PropertyBool();
		public PropertyBool IsSelectedProperty => this._privateIsSelectedProperty;
		public bool IsSelected
		{
			get
			{
				return this.IsSelectedProperty.GetValue();
			}
			set
			{
				this.IsSelectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Color32 stores the color as four bytes, one per channel, each from 0 to 255.
		/// </summary>
		private readonly Property<Color32> _privateItemColorProperty = new Property<Color32>();
		public Property<Color32> ItemColorProperty => this._privateItemColorProperty;
		public Color32 ItemColor
		{
			get
			{
				return this.ItemColorProperty.GetValue();
			}
			set
			{
				this.ItemColorProperty.SetValue(value);
			}
		}
	}
}
