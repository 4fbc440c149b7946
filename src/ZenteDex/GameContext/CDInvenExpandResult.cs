/*
 * Lazily created singleton of bindable values that describe an expansion result. The values say
 * whether the inventory or a room was expanded, give the amount, the room's name and icon, and
 * flags for default, pet house and avatar storage. Each value lives in an EZData property so bound
 * views update when a setter runs. Nothing here resets the values, so they keep whatever the last
 * caller wrote.
 */
using ZenteDex.GameData;
using UnityEngine;

namespace ZenteDex.GameContext
{
	public class CDInvenExpandResult : EZData.Context
	{
		#region - singleton -

		private static CDInvenExpandResult m_instance = null;

		/// <summary>
		/// Created on first access and never replaced.
		/// </summary>
		public static CDInvenExpandResult Get
		{
			get
			{
				if (m_instance == null) {
					m_instance = new CDInvenExpandResult ();
				}
				return m_instance;
			}
		}

		#endregion

		/// <summary>
		/// Each public value reads and writes through its property object. The backing fields are
		/// initialized with the instance, so it does not matter that they are declared after the
		/// properties.
		/// </summary>
		public bool IsInventory
		{
			get { return IsInventoryProperty.GetValue(); }
			set { IsInventoryProperty.SetValue(value); }
		}
		private readonly EZData.PropertyBool _privateIsInventoryProperty = new EZData.PropertyBool();
		public EZData.PropertyBool IsInventoryProperty
		{
			get { return _privateIsInventoryProperty; }
		}

		/// <summary>
		/// The expansion amount is a plain int, unlike the 64-bit counters elsewhere.
		/// </summary>
		public int ExpandValue
		{
			get { return ExpandValueProperty.GetValue(); }
			set { ExpandValueProperty.SetValue(value); }
		}
		private readonly EZData.PropertyInt _privateExpandValueProperty = new EZData.PropertyInt();
		public EZData.PropertyInt ExpandValueProperty
		{
			get { return _privateExpandValueProperty; }
		}

		public bool IsRoom
		{
			get { return IsRoomProperty.GetValue(); }
			set { IsRoomProperty.SetValue(value); }
		}
		private readonly EZData.PropertyBool _privateIsRoomProperty = new EZData.PropertyBool();
		public EZData.PropertyBool IsRoomProperty
		{
			get { return _privateIsRoomProperty; }
		}

		public string RoomName
		{
			get { return RoomNameProperty.GetValue(); }
			set { RoomNameProperty.SetValue(value); }
		}
		private readonly EZData.PropertyString _privateRoomNameProperty = new EZData.PropertyString();
		public EZData.PropertyString RoomNameProperty
		{
			get { return _privateRoomNameProperty; }
		}

		/// <summary>
		/// Atlas and icon name are set separately, so a view bound to both needs both updated to
		/// show a consistent icon.
		/// </summary>
		public Type_AtlasType RoomIconAtlas
		{
			get { return RoomIconAtlasProperty.GetValue(); }
			set { RoomIconAtlasProperty.SetValue(value); }
		}
		private readonly EZData.Property<Type_AtlasType> _privateRoomIconAtlasProperty = new EZData.Property<Type_AtlasType>();
		public EZData.Property<Type_AtlasType> RoomIconAtlasProperty
		{
			get { return _privateRoomIconAtlasProperty; }
		}

		public string RoomIconName
		{
			get { return RoomIconNameProperty.GetValue(); }
			set { RoomIconNameProperty.SetValue(value); }
		}
		private readonly EZData.PropertyString _privateRoomIconNameProperty = new EZData.PropertyString();
		public EZData.PropertyString RoomIconNameProperty
		{
			get { return _privateRoomIconNameProperty; }
		}

		/// <summary>
		/// IsDefault, IsPetHouse and IsAvatarStorage are independent flags; nothing here keeps them
		/// mutually exclusive.
		/// </summary>
		public bool IsDefault
		{
			get { return IsDefaultProperty.GetValue(); }
			set { IsDefaultProperty.SetValue(value); }
		}
		private readonly EZData.PropertyBool _privateIsDefaultProperty = new EZData.PropertyBool();
		public EZData.PropertyBool IsDefaultProperty
		{
			get { return _privateIsDefaultProperty; }
		}

		public bool IsPetHouse
		{
			get { return IsPetHouseProperty.GetValue(); }
			set { IsPetHouseProperty.SetValue(value); }
		}
		private readonly EZData.PropertyBool _privateIsPetHouseProperty = new EZData.PropertyBool();
		public EZData.PropertyBool IsPetHouseProperty
		{
			get { return _privateIsPetHouseProperty; }
		}
		
		public bool IsAvatarStorage
		{
			get { return IsAvatarStorageProperty.GetValue(); }
			set { IsAvatarStorageProperty.SetValue(value); }
		}
		private readonly EZData.PropertyBool _privateIsAvatarStorageProperty = new EZData.PropertyBool();
		public EZData.PropertyBool IsAvatarStorageProperty
		{
			get { return _privateIsAvatarStorageProperty; }
		}
	}
}
