/*
 * Holds the bindable state of an item sell popup: the chosen count, the total price, and whether
 * the plus and minus buttons are enabled. SetItemSellWindow must run first, since it stores the
 * unit price and maximum count that UpdatePrice reuses on every count change.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDPopupItemSell : EZData.Context
	{
		#region Singleton
		static CDPopupItemSell m_instance = null;
		public static CDPopupItemSell Get {
			get
			{
				if (m_instance == null) {
					m_instance = new CDPopupItemSell();
				}
				return m_instance;
			}
		}
		#endregion
		
		private readonly PropertySafeInt _privateItemCountProperty = new PropertySafeInt();
		public PropertySafeInt ItemCountProperty
		{
			get
			{
				return _privateItemCountProperty;
			}
			
		}
		public int ItemCount
		{
			get
			{
				return ItemCountProperty.GetValue();
			}
			
			set
			{
				ItemCountProperty.SetValue(value);
			}
			
		}
		
		private readonly PropertySafeInt _privateItemMaxCountProperty = new PropertySafeInt();
		public PropertySafeInt ItemMaxCountProperty
		{
			get
			{
				return _privateItemMaxCountProperty;
			}
			
		}
		public int ItemMaxCount
		{
			get
			{
				return ItemMaxCountProperty.GetValue();
			}
			
			set
			{
				ItemMaxCountProperty.SetValue(value);
			}
			
		}
		
		private readonly PropertySafeInt _privatePriceValueProperty = new PropertySafeInt();
		public PropertySafeInt PriceValueProperty
		{
			get
			{
				return _privatePriceValueProperty;
			}
			
		}
		public int PriceValue
		{
			get
			{
				return PriceValueProperty.GetValue();
			}
			
			set
			{
				PriceValueProperty.SetValue(value);
			}
			
		}

		private readonly PropertyBool _privateIsEnableAddCountButtonProperty = new PropertyBool();
		public PropertyBool IsEnableAddCountButtonProperty
		{
			get
			{
				return _privateIsEnableAddCountButtonProperty;
			}
			
		}
		public bool IsEnableAddCountButton
		{
			get
			{
				return IsEnableAddCountButtonProperty.GetValue();
			}
			
			set
			{
				IsEnableAddCountButtonProperty.SetValue(value);
			}
			
		}

		private readonly PropertyBool _privateIsEnableMinusCountButtonProperty = new PropertyBool();
		public PropertyBool IsEnableMinusCountButtonProperty
		{
			get
			{
				return _privateIsEnableMinusCountButtonProperty;
			}
			
		}
		public bool IsEnableMinusCountButton
		{
			get
			{
				return IsEnableMinusCountButtonProperty.GetValue();
			}
			
			set
			{
				IsEnableMinusCountButtonProperty.SetValue(value);
			}
			
		}
		/// <summary>
		/// Unit price stored by SetItemSellWindow. If UpdatePrice runs before it, this is 0 and
		/// every total comes out 0.
		/// </summary>
		private int ItemPrice;

		/// <summary>
		/// Starts at a count of 1. A maximum of 5 and a unit price of 30 give a total of 30, plus
		/// enabled and minus disabled. A maximum of 1 disables both buttons.
		/// </summary>
		public void SetItemSellWindow(int ItemMaxCount, int ItemPrice)
		{
			this.ItemPrice = ItemPrice;
			this.ItemMaxCount = ItemMaxCount;
			ItemCount = 1;
			PriceValue = ItemCount * ItemPrice;
			IsEnableAddCountButton = ItemCount < ItemMaxCount ? true : false;
			IsEnableMinusCountButton = ItemCount > 1 ? true : false;
		}

		/// <summary>
		/// Does not clamp the count; the caller keeps it within 1 to ItemMaxCount. A count of 3 at
		/// a unit price of 30 gives a total of 90, and both buttons are enabled when the maximum is
		/// 5.
		/// </summary>
		public void UpdatePrice(int CurrentItemCount)
		{
			ItemCount = CurrentItemCount;
			PriceValue = ItemCount * ItemPrice;
			IsEnableAddCountButton = ItemCount < ItemMaxCount ? true : false;
			IsEnableMinusCountButton = ItemCount > 1 ? true : false;
		}
	}
}
