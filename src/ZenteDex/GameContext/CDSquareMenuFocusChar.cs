/*
 * Shared observable state for the focused-character menu: whether the character is moving, whether
 * the menu shows, and the icon's name and atlas type. The values are only stored here. Callers set
 * them and read them back through the plain properties or the Property objects behind them, and
 * code that goes through Get shares one instance.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDSquareMenuFocusChar : Context
	{
		/// <summary>
		/// Created lazily and reused. The public constructor can still make other instances.
		/// </summary>
		public static CDSquareMenuFocusChar Get {
			get {
				if (m_instance == null) {
					m_instance = new CDSquareMenuFocusChar ();
				}
				return m_instance;
			}
		}

		public CDSquareMenuFocusChar()
		{
			
		}

		#region IsCharMove
		/// <summary>
		/// The value is kept only in the PropertyBool; IsCharMove reads and writes through it.
		/// </summary>
		private readonly PropertyBool _privateIsCharMoveProperty = new PropertyBool();
		public PropertyBool IsCharMoveProperty
		{
			get
			{
				return _privateIsCharMoveProperty;
			}
		}
		
		public bool IsCharMove
		{
			get
			{
				return this.IsCharMoveProperty.GetValue();
			}
			
			set
			{
				this.IsCharMoveProperty.SetValue(value);
			}
		}
		#endregion

		#region IsMenuShow
		private readonly PropertyBool _privateIsMenuShowProperty = new PropertyBool();
		public PropertyBool IsMenuShowProperty
		{
			get
			{
				return _privateIsMenuShowProperty;
			}
		}
		
		public bool IsMenuShow
		{
			get
			{
				return this.IsMenuShowProperty.GetValue();
			}
			
			set
			{
				this.IsMenuShowProperty.SetValue(value);
			}
		}
		#endregion

		#region ObjectIconName
		private readonly PropertyString _privateObjectIconNameProperty = new PropertyString();
		public PropertyString ObjectIconNameProperty
		{
			get
			{
				return _privateObjectIconNameProperty;
			}
		}
		
		public string ObjectIconName
		{
			get
			{
				return this.ObjectIconNameProperty.GetValue();
			}
			
			set
			{
				this.ObjectIconNameProperty.SetValue(value);
			}
		}
		#endregion

		#region ObjectIconType
		/// <summary>
		/// Uses the generic EZData.Property with the Type_AtlasType enum, in the same get/set
		/// pattern as the typed properties. The icon name and atlas type are separate properties,
		/// so changing one leaves the other as it was.
		/// </summary>
		private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateObjectIconTypeProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
		public EZData.Property<ZenteDex.GameData.Type_AtlasType> ObjectIconTypeProperty
		{
			get
			{
				return _privateObjectIconTypeProperty;
			}
		}
		
		public ZenteDex.GameData.Type_AtlasType ObjectIconType
		{
			get
			{
				return this.ObjectIconTypeProperty.GetValue();
			}
			
			set
			{
				this.ObjectIconTypeProperty.SetValue(value);
			}
		}
		#endregion

		/// <summary>
		/// Backing field for Get.
		/// </summary>
		private static CDSquareMenuFocusChar m_instance = null;
	}
}
