/*
 * Supplies the bindable texts and the optional price display for a room-rename dialog through one
 * shared instance created on first use. Callers fill it with one of two initialisers. Init sets
 * the title, description and button text and hides the price. InitViewPrice sets the same texts
 * and also shows a price icon and a price string. Each value is exposed both as a property object
 * for binding and as a plain getter and setter that go through it.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDRoomNameEdit : Context
	{
		// 인스턴스.
		
		static CDRoomNameEdit m_instance = null;
		/// <summary>
		/// Created on first access; later calls return the same object, so the dialog's values stay
		/// until an initialiser overwrites them.
		/// </summary>
		public static CDRoomNameEdit Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDRoomNameEdit();
				}
				return m_instance;
			}
		}
		
		// 바인딩 변수.

		private readonly Property<string> _privateNameChangeTitleProperty = new Property<string>();
		public Property<string> NameChangeTitleProperty
		{
			get
			{
				return this._privateNameChangeTitleProperty;
			}
		}
		public string NameChangeTitle
		{
			get
			{
				return this.NameChangeTitleProperty.GetValue();
			}
			set
			{
				this.NameChangeTitleProperty.SetValue(value);
			}
		}

		private readonly Property<string> _privateNameChangeDescProperty = new Property<string>();
		public Property<string> NameChangeDescProperty
		{
			get
			{
				return this._privateNameChangeDescProperty;
			}
		}
		public string NameChangeDesc
		{
			get
			{
				return this.NameChangeDescProperty.GetValue();
			}
			set
			{
				this.NameChangeDescProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateNameChangeBtnTextProperty = new PropertyString();
		public PropertyString NameChangeBtnTextProperty
		{
			get
			{
				return this._privateNameChangeBtnTextProperty;
			}
		}
		public string NameChangeBtnText
		{
			get
			{
				return this.NameChangeBtnTextProperty.GetValue();
			}
			set
			{
				this.NameChangeBtnTextProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsViewChangePriceProperty = new PropertyBool();
		public PropertyBool IsViewChangePriceProperty
		{
			get
			{
				return this._privateIsViewChangePriceProperty;
			}
		}
		public bool IsViewChangePrice
		{
			get
			{
				return this.IsViewChangePriceProperty.GetValue();
			}
			set
			{
				this.IsViewChangePriceProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateChangePriceIconProperty = new PropertyString();
		public PropertyString ChangePriceIconProperty
		{
			get
			{
				return this._privateChangePriceIconProperty;
			}
		}
		public string ChangePriceIcon
		{
			get
			{
				return this.ChangePriceIconProperty.GetValue();
			}
			set
			{
				this.ChangePriceIconProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateChangePriceStringProperty = new PropertyString();
		public PropertyString ChangePriceStringProperty
		{
			get
			{
				return this._privateChangePriceStringProperty;
			}
		}
		public string ChangePriceString
		{
			get
			{
				return this.ChangePriceStringProperty.GetValue();
			}
			set
			{
				this.ChangePriceStringProperty.SetValue(value);
			}
		}

		// 생성자.
		public CDRoomNameEdit()
		{
		}
		
		// 멤버 함수.

		public void Init(string nameChangeTitle, string nameChangeDesc, string nameChangeBtnText) {
			// Clears the price string and hides the price, but leaves ChangePriceIcon holding
			// whatever the last InitViewPrice set.
			this.NameChangeTitle = nameChangeTitle;
			this.NameChangeDesc = nameChangeDesc;
			this.NameChangeBtnText = nameChangeBtnText;
			this.IsViewChangePrice = false;
			this.ChangePriceString = string.Empty;
		}

		public void InitViewPrice(string nameChangeTitle, string nameChangeDesc, string nameChangeBtnText, string changePriceIcon, string changePriceString) {
			// Writes all five values on every call, so nothing left over from an earlier Init
			// affects the priced variant.
			this.NameChangeTitle = nameChangeTitle;
			this.NameChangeDesc = nameChangeDesc;
			this.NameChangeBtnText = nameChangeBtnText;
			this.IsViewChangePrice = true;
			this.ChangePriceIcon = changePriceIcon;
			this.ChangePriceString = changePriceString;
		}
	}
}
