/*
 * Holds the bindable data for a colour popup that shows one colour and optionally a second one.
 * The constructor and SetPopupColorInfo look up each colour's name in DBC_ColorListData and its
 * value through RsUtil.GetColorById. The second colour, and a number icon, appear only when a
 * second id is given.
 */
using EZData;
using ZenteDex.GameData;
using UnityEngine;

namespace ZenteDex.GameContext
{
	public class CDPopupColorInfo : EZData.Context
	{
		#region show
		
		private readonly EZData.PropertyString _privateColorNameProperty = new EZData.PropertyString();

		public EZData.PropertyString ColorNameProperty
		{
			get { return _privateColorNameProperty; }
		}

		public string ColorName
		{
			get { return ColorNameProperty.GetValue();  }
			set { ColorNameProperty.SetValue(value); }
		}

		private readonly EZData.Property<UnityEngine.Color> _privateColorValueProperty = new EZData.Property<UnityEngine.Color>();

		public EZData.Property<UnityEngine.Color> ColorValueProperty
		{
			get { return _privateColorValueProperty; }
		}

		public UnityEngine.Color ColorValue
		{
			get { return ColorValueProperty.GetValue();  }
			set { ColorValueProperty.SetValue(value); }
		}

		#region color b

		private readonly EZData.PropertyBool _privateIsShowColorBProperty = new EZData.PropertyBool();

		public EZData.PropertyBool IsShowColorBProperty
		{
			get { return _privateIsShowColorBProperty; }
		}

		public bool IsShowColorB
		{
			get { return IsShowColorBProperty.GetValue();  }
			set { IsShowColorBProperty.SetValue(value); }
		}

		private readonly EZData.PropertyString _privateColorNameBProperty = new EZData.PropertyString();

		public EZData.PropertyString ColorNameBProperty
		{
			get { return _privateColorNameBProperty; }
		}

		public string ColorNameB
		{
			get { return ColorNameBProperty.GetValue();  }
			set { ColorNameBProperty.SetValue(value); }
		}

		private readonly EZData.Property<UnityEngine.Color> _privateColorValueBProperty = new EZData.Property<UnityEngine.Color>();

		public EZData.Property<UnityEngine.Color> ColorValueBProperty
		{
			get { return _privateColorValueBProperty; }
		}

		public UnityEngine.Color ColorValueB
		{
			get { return ColorValueBProperty.GetValue();  }
			set { ColorValueBProperty.SetValue(value); }
		}
		#endregion

		private readonly EZData.PropertyBool _privateIsShowNumberIconProperty = new EZData.PropertyBool();

		public EZData.PropertyBool IsShowNumberIconProperty
		{
			get { return _privateIsShowNumberIconProperty; }
		}

		public bool IsShowNumberIcon
		{
			get { return IsShowNumberIconProperty.GetValue();  }
			set { IsShowNumberIconProperty.SetValue(value); }
		}
		#endregion

		public CDPopupColorInfo(int colorId, int colorId_B)
		{
			SetPopupColorInfo(colorId, colorId_B);
		}

		/// <summary>
		/// Public, so an existing popup can be reused. An id of 0, or an id with no data record,
		/// leaves the earlier name and colour in place.
		/// </summary>
		public void SetPopupColorInfo(int colorId, int colorId_B)
		{
			if (colorId != 0)
			{
				DBC_ColorListData data = DBC_ColorListData.GetData(colorId);
				if (data != null)
				{
					ColorName = data.Name;
					ColorValue = RsUtil.GetColorById(colorId);
				}
			}

			// The B flag is cleared first, so the second colour only shows when its record is
			// actually found.
			IsShowColorB = false;
			if (colorId_B != 0)
			{
				DBC_ColorListData data_B = DBC_ColorListData.GetData(colorId_B);
				if (data_B != null)
				{
					ColorNameB = data_B.Name;
					ColorValueB = RsUtil.GetColorById(colorId_B);
					IsShowColorB = true;
				}
			}


			// This depends only on the id being nonzero, not on the lookup succeeding. For
			// example, colorId_B 9 with no record gives IsShowColorB false but IsShowNumberIcon
			// true.
			IsShowNumberIcon = (colorId_B == 0) ? false : true;
		}
	}
}
