/*
 * Holds tooltip state: the text, whether the arrow points up, and whether a custom color applies.
 * Each value is stored in an EZData property behind a plain accessor. One shared instance is
 * reached through Get, and InitString sets only the text.
 */
using EZData;

namespace ZenteDex.GameContext
{
	public class CDTooltipString : Context
	{
		private readonly PropertyString _privateTooltipTextProperty = new PropertyString();
		public PropertyString TooltipTextProperty => _privateTooltipTextProperty;
		public string TooltipText
		{
			get
			{
				return TooltipTextProperty.GetValue();
			}
			set
			{
				TooltipTextProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsUpArrowProperty = new PropertyBool();
		public PropertyBool IsUpArrowProperty => _privateIsUpArrowProperty;
		public bool IsUpArrow
		{
			get
			{
				return IsUpArrowProperty.GetValue();
			}
			set
			{
				IsUpArrowProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsCustomColorProperty = new PropertyBool();
		public PropertyBool IsCustomColorProperty => _privateIsCustomColorProperty;
		public bool IsCustomColor
		{
			get
			{
				return IsCustomColorProperty.GetValue();
			}
			set
			{
				IsCustomColorProperty.SetValue(value);
			}
		}

		#region static

		static CDTooltipString m_instance = null;

		#region public

		/// <summary>
		/// Created on first access and reused after that; the implicit public constructor can still
		/// make other instances.
		/// </summary>
		public static CDTooltipString Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDTooltipString();
				}

				return m_instance;
			}
		}

		#endregion

		/// <summary>
		/// Leaves IsUpArrow and IsCustomColor as they were.
		/// </summary>
		public void InitString(string str)
		{
			TooltipText = str;
		}

		#endregion
	}
}
