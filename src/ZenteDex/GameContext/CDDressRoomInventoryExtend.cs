/*
 * Holds the values of the dress room expansion prompt as one shared instance created on first
 * access. SetDressRoomExtendContext reads an expansion row and sets the notice, the count, the
 * price and the price type. It then resolves that price type's icon names through
 * SetBuyPriceIconName.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDDressRoomInventoryExtend : Context
	{
		private static CDDressRoomInventoryExtend m_instance = null;

		public static CDDressRoomInventoryExtend Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDDressRoomInventoryExtend();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Each Property object holds its value, and the plain property beside it reads and writes
		/// through that object.
		/// </summary>
		private readonly PropertyString _privateTitleNameProperty = new PropertyString();

		public PropertyString TitleNameProperty
		{
			get { return _privateTitleNameProperty; }
		}

		public string TitleName
		{
			get { return TitleNameProperty.GetValue(); }
			set { TitleNameProperty.SetValue(value); }
		}

		private readonly PropertyInt _privateExtendCountProperty = new PropertyInt();

		public PropertyInt ExtendCountProperty
		{
			get { return _privateExtendCountProperty; }
		}

		public int ExtendCount
		{
			get { return ExtendCountProperty.GetValue(); }
			set { ExtendCountProperty.SetValue(value); }
		}

		private readonly PropertyInt _privateExtendPriceProperty = new PropertyInt();

		public PropertyInt ExtendPriceProperty
		{
			get { return _privateExtendPriceProperty; }
		}

		public int ExtendPrice
		{
			get { return ExtendPriceProperty.GetValue(); }
			set { ExtendPriceProperty.SetValue(value); }
		}

		private readonly PropertyString _privateLargeIconNameProperty = new PropertyString();

		public PropertyString LargeIconNameProperty
		{
			get { return _privateLargeIconNameProperty; }
		}

		public string LargeIconName
		{
			get { return LargeIconNameProperty.GetValue(); }
			set { LargeIconNameProperty.SetValue(value); }
		}

		private readonly PropertyString _privateMediumIconNameProperty = new PropertyString();

		public PropertyString MediumIconNameProperty
		{
			get { return _privateMediumIconNameProperty; }
		}

		public string MediumIconName
		{
			get { return MediumIconNameProperty.GetValue(); }
			set { MediumIconNameProperty.SetValue(value); }
		}

		private readonly PropertyString _privateSmallIconNameProperty = new PropertyString();

		public PropertyString SmallIconNameProperty
		{
			get { return _privateSmallIconNameProperty; }
		}

		public string SmallIconName
		{
			get { return SmallIconNameProperty.GetValue(); }
			set { SmallIconNameProperty.SetValue(value); }
		}

		private readonly PropertyBool _privateIsSetExtendProperty = new PropertyBool();

		public PropertyBool IsSetExtendProperty
		{
			get { return _privateIsSetExtendProperty; }
		}

		public bool IsSetExtend
		{
			get { return IsSetExtendProperty.GetValue(); }
			set { IsSetExtendProperty.SetValue(value); }
		}

		private readonly PropertyString _privateNoticeMessageProperty = new PropertyString();

		public PropertyString NoticeMessageProperty
		{
			get { return _privateNoticeMessageProperty; }
		}

		public string NoticeMessage
		{
			get { return NoticeMessageProperty.GetValue(); }
			set { NoticeMessageProperty.SetValue(value); }
		}

		//구매 비용 type icon image name
		public void SetBuyPriceIconName(int BuyPriceType)
		{
			// With no price type row, the icon names from the previous call stay.
			DBC_PriceType priceType = DBC_PriceType.GetData(BuyPriceType);
			if (priceType != null)
			{
				LargeIconName = priceType.LargeIcon;
				MediumIconName = priceType.MediumIcon;
				SmallIconName = priceType.SmallIcon;
			}
		}
        
		/// <summary>
		/// Set from the expansion row before the icon names are resolved, so both refer to the same
		/// price type.
		/// </summary>
		public Ref_PriceType CurrPriceType;

		/// <summary>
		/// A null notice uses the default expansion question, while any other string, even an empty
		/// one, is shown as given. The method returns true by assigning it to IsSetExtend, which
		/// marks the prompt as filled.
		/// </summary>
		public bool SetDressRoomExtendContext(int ExpandDataID, string noticeMessage = null)
		{
			DBC_DressroomExpandData dbData = DBC_DressroomExpandData.GetData(ExpandDataID);

			if (noticeMessage != null)
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get(Ref_GameString.Expand_Dressroom_Ask);
			}

			// Count and price are copied from the expansion row unchanged.
			ExtendCount = dbData.AddCnt;
			ExtendPrice = dbData.BuyPriceValue;
			CurrPriceType = dbData.BuyPriceType;
            
            SetBuyPriceIconName((int)CurrPriceType);
            
			return IsSetExtend = true;
		}
	}
}
