/*
 * Holds the shop's season-off sale as observable values: sale name, description and rate, plus a
 * running tally of the items picked for purchase (count, original total, current total).
 * SetSeasonOffInfo sets the sale and decides whether the sale widget shows. InitSeasonOffBuyInfo
 * resets the tally, and UpdateSeasonOffBuyInfo then moves it one item at a time. Both buy methods
 * read SaleRateValue to set IsShowSaleLine, so SetSeasonOffInfo should run first for that flag to
 * use the current rate. Code that goes through Get shares one instance.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDShopSeasonOffInfo : Context //시즌 오프 정보
	{
		/// <summary>
		/// Creates the instance on first access and returns the same one after that. The public
		/// constructor can still build separate instances, and Get never returns those.
		/// </summary>
		public static CDShopSeasonOffInfo Get {
			get {
				if (m_instance == null) {
					m_instance = new CDShopSeasonOffInfo ();
				}
				return m_instance;
			}
		}

		public CDShopSeasonOffInfo()
		{
			
		}

		#region SeasonOffName
		/// <summary>
		/// Each value lives only in its Property object. The plain property reads and writes
		/// through that object, so code holding SeasonOffNameProperty sees every change made
		/// through SeasonOffName.
		/// </summary>
		private readonly PropertyString _privateSeasonOffNameProperty = new PropertyString();
		public PropertyString SeasonOffNameProperty
		{
			get
			{
				return _privateSeasonOffNameProperty;
			}
		}

		public string SeasonOffName
		{
			get
			{
				return this.SeasonOffNameProperty.GetValue();
			}

			set
			{
				this.SeasonOffNameProperty.SetValue(value);
			}
		}
		#endregion


		#region SeasonOffDesc
		private readonly PropertyString _privateSeasonOffDescProperty = new PropertyString();
		public PropertyString SeasonOffDescProperty
		{
			get
			{
				return _privateSeasonOffDescProperty;
			}
		}

		public string SeasonOffDesc
		{
			get
			{
				return this.SeasonOffDescProperty.GetValue();
			}

			set
			{
				this.SeasonOffDescProperty.SetValue(value);
			}
		}
		#endregion


		#region SaleRateValue
		private readonly PropertyInt _privateSaleRateValueProperty = new PropertyInt();
		public PropertyInt SaleRateValueProperty
		{
			get
			{
				return _privateSaleRateValueProperty;
			}
		}
		
		public int SaleRateValue
		{
			get
			{
				return this.SaleRateValueProperty.GetValue();
			}

			set
			{
				this.SaleRateValueProperty.SetValue(value);
			}
		}
		#endregion

		#region IsShowSaleWidget
		private readonly PropertyBool _privateIsShowSaleWidgetProperty = new PropertyBool();
		public PropertyBool IsShowSaleWidgetProperty
		{
			get
			{
				return _privateIsShowSaleWidgetProperty;
			}
		}

		public bool IsShowSaleWidget
		{
			get
			{
				return this.IsShowSaleWidgetProperty.GetValue();
			}

			set
			{
				this.IsShowSaleWidgetProperty.SetValue(value);
			}
		}
		#endregion


		#region OrignPrice
		private readonly PropertyInt _privateOrignPriceProperty = new PropertyInt();
		public PropertyInt OrignPriceProperty
		{
			get
			{
				return _privateOrignPriceProperty;
			}
		}
		
		public int OrignPrice
		{
			get
			{
				return this.OrignPriceProperty.GetValue();
			}

			set
			{
				this.OrignPriceProperty.SetValue(value);
			}
		}
		#endregion


		#region CurrentPrice
		private readonly PropertyInt _privateCurrentPriceProperty = new PropertyInt();
		public PropertyInt CurrentPriceProperty
		{
			get
			{
				return _privateCurrentPriceProperty;
			}
		}
		
		public int CurrentPrice
		{
			get
			{
				return this.CurrentPriceProperty.GetValue();
			}

			set
			{
				this.CurrentPriceProperty.SetValue(value);
			}
		}
		#endregion


		#region SelectItemCount
		private readonly PropertyInt _privateSelectItemCountProperty = new PropertyInt();
		public PropertyInt SelectItemCountProperty
		{
			get
			{
				return _privateSelectItemCountProperty;
			}
		}
		
		public int SelectItemCount
		{
			get
			{
				return this.SelectItemCountProperty.GetValue();
			}

			set
			{
				this.SelectItemCountProperty.SetValue(value);
			}
		}
		#endregion


		#region IsShowSaleLine
		private readonly PropertyBool _privateIsShowSaleLineProperty = new PropertyBool();
		public PropertyBool IsShowSaleLineProperty
		{
			get
			{
				return _privateIsShowSaleLineProperty;
			}
		}

		public bool IsShowSaleLine
		{
			get
			{
				return this.IsShowSaleLineProperty.GetValue();
			}

			set
			{
				this.IsShowSaleLineProperty.SetValue(value);
			}
		}
		#endregion

		public void SetSeasonOffInfo(string Name, string Desc, int SaleRate)
		{
			SeasonOffName = Name;
			SeasonOffDesc = Desc;
			SaleRateValue = SaleRate;

            // The widget shows only for a positive rate, so a rate of 0 or below hides it.
            IsShowSaleWidget = SaleRate > 0 ? true : false;
        }

		/// <summary>
		/// With the default arguments the tally is reset to zero, which also makes IsShowSaleLine
		/// false.
		/// </summary>
		public void InitSeasonOffBuyInfo(int ItemCount = 0, int ItemOrignPrice = 0, int ItemCurrentPrice = 0)
		{
			SelectItemCount = ItemCount;
			OrignPrice = ItemOrignPrice;
			CurrentPrice = ItemCurrentPrice;

			// The sale line needs both an active sale and a selection. Example: with a rate of 20
			// and 0 items it is false; once one item is selected it becomes true.
			IsShowSaleLine = SaleRateValue > 0 && SelectItemCount > 0 ? true : false;
		}

		public void UpdateSeasonOffBuyInfo(bool IsAdd, int ItemOrignPrice, int ItemCurrentPrice)
		{
			// Adds or removes one item and its prices, with no clamping. Example: count 2,
			// original 3000, current 2400; removing an item priced 1000/800 gives 1, 2000, 1600.
			// The totals only return to earlier values if the caller passes the same prices used
			// when the item was added.
			SelectItemCount += IsAdd ? 1 : -1;
			OrignPrice += IsAdd ? ItemOrignPrice : (-ItemOrignPrice);
			CurrentPrice += IsAdd ? ItemCurrentPrice : (-ItemCurrentPrice);

			IsShowSaleLine = SaleRateValue > 0 && SelectItemCount > 0 ? true : false;
		}

		/// <summary>
		/// Backing field for Get. It stays null until the first access.
		/// </summary>
		private static CDShopSeasonOffInfo m_instance = null;
	}
}
