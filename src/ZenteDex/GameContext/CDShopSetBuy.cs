/*
 * Holds the name and description of a costume set being bought, as observable strings in one
 * shared instance. SetBuyInfo fills both from a UserShopSetInfo through RsRequest lookups.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDShopSetBuy : Context //코스튬 세트 정보
	{
		/// <summary>
		/// Created lazily on first access and reused for every later access.
		/// </summary>
		public static CDShopSetBuy Get {
			get {
				if (m_instance == null) {
					m_instance = new CDShopSetBuy ();
				}
				return m_instance;
			}
		}

		public CDShopSetBuy()
		{
			
		}

		#region ShopSetName
		private readonly PropertyString _privateShopSetNameProperty = new PropertyString();
		public PropertyString ShopSetNameProperty
		{
			get
			{
				return _privateShopSetNameProperty;
			}
		}

		public string ShopSetName
		{
			get
			{
				return this.ShopSetNameProperty.GetValue();
			}

			set
			{
				this.ShopSetNameProperty.SetValue(value);
			}
		}
		#endregion


		#region ShopSetDesc
		private readonly PropertyString _privateShopSetDescProperty = new PropertyString();
		public PropertyString ShopSetDescProperty
		{
			get
			{
				return _privateShopSetDescProperty;
			}
		}

		public string ShopSetDesc
		{
			get
			{
				return this.ShopSetDescProperty.GetValue();
			}

			set
			{
				this.ShopSetDescProperty.SetValue(value);
			}
		}
		#endregion

		/// <summary>
		/// Overwrites both strings from the given set, so the previous set's text does not carry
		/// over.
		/// </summary>
		public void SetBuyInfo(UserShopSetInfo ShopSetInfo)
		{
			ShopSetName = RsRequest.GetName(ShopSetInfo);
			ShopSetDesc = RsRequest.GetDesc(ShopSetInfo);
		}

		private static CDShopSetBuy m_instance = null;
	}
}
