/*
 * Prepares the bindable state for a pet evolution screen. It compares the pet's buff at its
 * current evolution step with the buff at the next step and lists the materials and price needed
 * to advance. Init resets both lists, records the pet's uid and step, and builds the before and
 * after buff lists from the buff info and preset tables. It then marks each next-step item as new
 * or as a count change and fills the buff labels through UpdateInfo and the materials and price
 * through UpdateEvolutionInfo. AblePetEvolution reads the material list afterwards, and one shared
 * instance is reached through Get.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// 펫 진화 view context
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class CDPetEvolution :  EZData.Context
	{
		/// <summary>
		/// Shared instance, created on the first access to Get.
		/// </summary>
		private static CDPetEvolution m_instance = null;

		/// <summary>
		/// Uid and evolution step of the pet passed to the last Init; both are 0 after Init with
		/// null.
		/// </summary>
		private long  mPetUid			= 0;
		private int mPetEvolutionStep	= 0;

		/// <summary>
		/// One required material: the table's required count beside the count the user held when
		/// Init ran. IsEnough compares them, so 5 held against 3 required is enough.
		/// </summary>
		public class PetEvolutionMaterialItem
		{
			public int ItemId;
			public int CurrentCount;
			public int RequireCount;

			public bool IsEnough { get { return  CurrentCount >= RequireCount; } }

			public PetEvolutionMaterialItem( int itemId, int currentCount, int requireCount )
			{
				ItemId = itemId;
				CurrentCount = currentCount;
				RequireCount = requireCount;
			}
		}
		
		/// <summary>
		/// Buff items of the next evolution step, each carrying its difference from the current
		/// step; cleared at the start of every Init.
		/// </summary>
		private List<CDPetData.PetBuffItem> m_PetBuffItemList = new List<CDPetData.PetBuffItem>();

		public List<CDPetData.PetBuffItem> PetBuffItemList
		{
			get { return m_PetBuffItemList; }
		}

		/// <summary>
		/// Materials for moving from the current step to the next, filled by UpdateEvolutionInfo;
		/// cleared at the start of every Init.
		/// </summary>
		private List<PetEvolutionMaterialItem> m_PetEvolutionMaterialItemList = new List<PetEvolutionMaterialItem>();

		public List<PetEvolutionMaterialItem> PetEvolutionMaterialItemList
		{
			get { return m_PetEvolutionMaterialItemList; }
		}
		
		public static CDPetEvolution Get
		{
			get
			{
				if ( m_instance == null )
				{
					m_instance = new CDPetEvolution();
				}
				return m_instance;
			}
		}

		public long PetUid
		{
			get { return mPetUid; }
		}

		public int PetEvolutionStep
		{
			get { return mPetEvolutionStep; }
		}
		
		/// <summary>
		/// True only when every listed material is held in the required amount; an empty list, as
		/// for a step with no material row, gives true.
		/// </summary>
		public bool AblePetEvolution
		{
			get
			{
				if ( PetEvolutionMaterialItemList != null )
				{
					for( int i=0; i <PetEvolutionMaterialItemList.Count; i++ )
					{
						PetEvolutionMaterialItem item = PetEvolutionMaterialItemList[i];
						if ( item.CurrentCount < item.RequireCount )
						{
							return  false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Both lists are cleared before the null check, so Init with null leaves empty lists and a
		/// zero uid and step, while the bound text, counts and price keep their previous values.
		/// </summary>
		public void Init( CDPet cdPet )
		{
			m_PetBuffItemList.Clear();
			m_PetEvolutionMaterialItemList.Clear();

			if ( cdPet != null )
			{
				mPetUid = cdPet.PetUid;
				mPetEvolutionStep = cdPet.PetEvolutionStep;

				int petBuffPresetId = 0;
				string itemBuffText = string.Empty;
				int prevCraftingCount = 0;
				int nextCraftingCount = 0;

				//진화 전/후 버프
				List<CDPetData.PetBuffItem> prevBuffItemList = new List<CDPetData.PetBuffItem>();

				//진화 전 버프
				petBuffPresetId = GetPetBuffPresetId( cdPet.PetBuffId, cdPet.PetEvolutionStep );
				if ( petBuffPresetId > 0 )
				{
					DBC_PetBuffPresetData data = DBC_PetBuffPresetData.GetData( petBuffPresetId );
				
					if ( data != null )
					{
						prevCraftingCount = data.AddCraftCount;
						
						// The current-step items go into a local list that only serves the
						// comparison below, so the bound list holds next-step items alone.
						AddPetBuffItem( ref prevBuffItemList, data.PBPBuffType1ItemIdListArray, data.PBPBuffType1CntListArray );
					}
				}

				//진화 후 버프
				petBuffPresetId = GetPetBuffPresetId( cdPet.PetBuffId, cdPet.PetEvolutionStep+1 );
				// At step 5, step+1 is 6, which GetPetBuffPresetId maps to 0, so no next-step buff
				// is read and the item list stays empty.
				if ( petBuffPresetId > 0 )
				{
					DBC_PetBuffPresetData data = DBC_PetBuffPresetData.GetData( petBuffPresetId );
					
					if ( data != null )
					{
						itemBuffText = data.PBPName;
						nextCraftingCount = data.AddCraftCount;
						
						AddPetBuffItem( ref m_PetBuffItemList, data.PBPBuffType1ItemIdListArray, data.PBPBuffType1CntListArray );
					}
				}

				//진화 전/후 버프 차이
				for ( int i=0; i < m_PetBuffItemList.Count; i++ )
				{
					// Each next-step item is matched by id against the current-step list. The
					// first match gives the change in count as an absolute value, and an item with
					// no match is flagged new. Example: current (10, 2) with next (10, 5) and (20,
					// 1) gives item 10 an ItemAddCnt of 3 and marks item 20 IsNew; a drop from 5
					// to 2 also shows 3.
					int itemId = m_PetBuffItemList[i].ItemId;
					
					CDPetData.PetBuffItem prevItem = prevBuffItemList.Find( d => d.ItemId == itemId );
					if ( prevItem != null )
					{
						m_PetBuffItemList[i].ItemAddCnt = Mathf.Abs( m_PetBuffItemList[i].ItemCnt - prevItem.ItemCnt );
					}
					else
					{
						m_PetBuffItemList[i].IsNew = true;
					}
				}

				//버프 정보
				UpdateInfo(	cdPet.GetPetBuffType(), itemBuffText, prevCraftingCount, nextCraftingCount );

				//진화 정보
				UpdateEvolutionInfo( cdPet.PetGrade, cdPet.PetEvolutionStep );
			}
			else
			{
				mPetUid = 0;
				mPetEvolutionStep = 0;
			}
		}

		/// <summary>
		/// Maps evolution steps 1 to 5 onto the buff info row's per-step preset ids; any other
		/// step, or a missing row, yields 0, which Init treats as no preset.
		/// </summary>
		private int GetPetBuffPresetId( int petBuffId, int petEvolutionStep )
		{
			DBC_PetBuffInfo data = DBC_PetBuffInfo.GetData( petBuffId );
			
			if ( data != null )
			{
				switch( petEvolutionStep )
				{
				case 1:
					return data.PetBuffEv1 ;
				case 2:
					return data.PetBuffEv2 ;
				case 3:
					return data.PetBuffEv3 ;
				case 4:
					return data.PetBuffEv4 ;
				case 5:
					return data.PetBuffEv5 ;
				}
			}

			return 0;
		}
		
		/// <summary>
		/// Unlike CDPetData's version, this appends every id, duplicates included, and uses 1 for
		/// any missing count; nothing is added when either array is null.
		/// </summary>
		private void AddPetBuffItem( ref List<CDPetData.PetBuffItem> buffItemList, int[] itemIdArray, int[] itemCntArray )
		{
			if( itemIdArray != null && itemCntArray != null )
			{
				for ( int idx=0; idx < itemIdArray.Length; idx++ )
				{
					int itemId = itemIdArray[idx];
					int itemCnt = ( idx >=0 && idx < itemCntArray.Length ) ? itemCntArray[idx] : 1;
					
					buffItemList.Add( new CDPetData.PetBuffItem( itemId, itemCnt, 0, false ) );
				}
			}
		}

		/// <summary>
		/// The type comes from the pet, not from the preset row, and the crafting increase is the
		/// next count minus the current one: 2 before and 5 after gives PetCraftingCount 5 and
		/// PetAddCraftingCount 3. Type 1 shows no crafting numbers, and a type outside the three
		/// cases leaves every bound value as it was.
		/// </summary>
		private void UpdateInfo( Type_PetBuffType type, string buffText, int prevCraftingCount, int nextCraftingCount )
		{
			switch( type ) 
			{
			case Type_PetBuffType.GETITEMEACHTIME: //buffType=1;아이템획득시간증가
				PetGetItemBuffText = buffText;
				PetCraftingCount = 0;
				PetAddCraftingCount = 0;

				IsShowBuffItems = true;
				IsShowCraftingCount = false;
				break;
			case Type_PetBuffType.CRAFTCOUNTMAX: //buffType=2;제작횟수max증가
				PetGetItemBuffText = string.Empty;
				PetCraftingCount = nextCraftingCount;
				PetAddCraftingCount = nextCraftingCount - prevCraftingCount;

				IsShowBuffItems = false;
				IsShowCraftingCount = true;
				break;
			case Type_PetBuffType.GETITEMANDCRAFT:  //buffType=3;아이템획득시간증가 및 제작횟수max증가
				PetGetItemBuffText = buffText;
				PetCraftingCount = nextCraftingCount;
				PetAddCraftingCount = nextCraftingCount - prevCraftingCount;

				IsShowBuffItems = true;
				IsShowCraftingCount = true;
				break;
			}
		}

		/// <summary>
		/// Takes the first evolution row whose PetGrade matches. For current steps 1 to 4 it reads
		/// the material ids, counts and price for moving to the next step; any other step leaves no
		/// materials and a gold price of 0.
		/// </summary>
		private void UpdateEvolutionInfo( int petGrade, int curEvolutionStep )
		{
			List<int> itemIdList = new List<int>();
			List<int> itemValueList = new List<int>();
			Ref_PriceType priceType = Ref_PriceType.GOLD;
			int priceValue = 0;
			
			//필요재료, 소지량
			List<DBC_PetEvolutionInfo> petEvolutionnInfoList = DBC_PetEvolutionInfo.GetAll();
			if ( petEvolutionnInfoList != null )
			{
				DBC_PetEvolutionInfo	data = petEvolutionnInfoList.Find( d => d.PetGrade == petGrade );
				if ( data != null )
				{
					switch( curEvolutionStep )
					{
					case 1:
						itemIdList.AddRange( data.PetEv1To2ItemIdListArray );
						itemValueList.AddRange( data.PetEv1To2ItemValueListArray );
						priceType = data.PetEv1To2BuyPriceType;
						priceValue = data.PetEv1To2BuyPriceValue;
						break;
					case 2:
						itemIdList.AddRange( data.PetEv2To3ItemIdListArray );
						itemValueList.AddRange( data.PetEv2To3ItemValueListArray );
						priceType = data.PetEv2To3BuyPriceType;
						priceValue = data.PetEv2To3BuyPriceValue;
						break;
					case 3:
						itemIdList.AddRange( data.PetEv3To4ItemIdListArray );
						itemValueList.AddRange( data.PetEv3To4ItemValueListArray );
						priceType = data.PetEv3To4BuyPriceType;
						priceValue = data.PetEv3To4BuyPriceValue;
						break;
					case 4:
						itemIdList.AddRange( data.PetEv4To5ItemIdListArray );
						itemValueList.AddRange( data.PetEv4To5ItemValueListArray );
						priceType = data.PetEv4To5BuyPriceType;
						priceValue = data.PetEv4To5BuyPriceValue;
						break;
					}
				}
			}

			// Materials are listed only when ids and counts are both present and equal in length,
			// so the pairs line up by index; otherwise the list stays empty and
			// PetEvolutionNeedMaterial is false.
			if( itemIdList.Count > 0 && itemValueList.Count > 0 && itemIdList.Count == itemValueList.Count )
			{
				PetEvolutionNeedMaterial = true;

				for( int i=0; i < itemIdList.Count; i++ )
				{
					// The held count is read from the user's data at this moment, so the list does
					// not follow later inventory changes until Init runs again.
					int currentCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount( itemIdList[i] );

					m_PetEvolutionMaterialItemList.Add( new PetEvolutionMaterialItem( itemIdList[i], currentCount, itemValueList[i] ) );
				}
			}
			else
			{
				PetEvolutionNeedMaterial = false;
			}

			// The price values are written in every case, even when no row was found, so the
			// screen then shows the gold default with a price of 0.
			PetEvolutionPriceIcon = RsUtil.GetPriceIconName( priceType, true );
			PetEvolutionPriceIconAtlasType = ZenteDex.GameData.Type_AtlasType.UIATLAS;
			PetEvolutionPrice = priceValue;
			PetEvolutionPriceType = priceType;
		}

		/// <summary>
		/// Backing objects the view binds to; each plain property below reads and writes its value
		/// through them.
		/// </summary>
		private readonly PropertyString _privatePetGetItemBuffTextProperty = new PropertyString();
		private readonly PropertyInt _privatePetCraftingCountProperty = new PropertyInt();
		private readonly PropertyInt _privatePetAddCraftingCountProperty = new PropertyInt();

		private readonly PropertyBool _privatePetEvolutionNeedMaterialProperty = new PropertyBool();

		
		private readonly PropertyBool _privateIsShowBuffItemsProperty = new PropertyBool();
		private readonly PropertyBool _privateIsShowCraftingCountProperty = new PropertyBool();
		
		public PropertyString PetGetItemBuffTextProperty
		{
			get
			{
				return _privatePetGetItemBuffTextProperty;
			}
		}
		public string PetGetItemBuffText
		{
			get
			{
				return PetGetItemBuffTextProperty.GetValue();
			}
            
			set
			{
				PetGetItemBuffTextProperty.SetValue(value);
			}
		}

		public PropertyInt PetCraftingCountProperty
		{
			get
       			{
				return _privatePetCraftingCountProperty;
       			}
		}
		public int PetCraftingCount
		{
			get
			{
				return PetCraftingCountProperty.GetValue();
			}
            
			set
			{
				PetCraftingCountProperty.SetValue(value);
			}
		}
	
		public PropertyInt PetAddCraftingCountProperty
		{
			get
			{
				return _privatePetAddCraftingCountProperty;
			}
		}
		public int PetAddCraftingCount
		{
			get
			{
				return PetAddCraftingCountProperty.GetValue();
			}
            
			set
			{
				PetAddCraftingCountProperty.SetValue(value);
			}
		}
	
		public PropertyBool PetEvolutionNeedMaterialProperty
		{
			get
			{
				return _privatePetEvolutionNeedMaterialProperty;
			}
		}
		public bool PetEvolutionNeedMaterial
		{
			get
			{
				return PetEvolutionNeedMaterialProperty.GetValue();
			}
            
			set
			{
				PetEvolutionNeedMaterialProperty.SetValue(value);
			}
		}

		
		public PropertyBool IsShowBuffItemsProperty
		{
			get
			{
				return _privateIsShowBuffItemsProperty;
			}
		}
		public bool IsShowBuffItems
		{
			get
			{
				return IsShowBuffItemsProperty.GetValue();
			}
            
			set
			{
				IsShowBuffItemsProperty.SetValue(value);
			}
		}

		public PropertyBool IsShowCraftingCountProperty
		{
			get
			{
				return _privateIsShowCraftingCountProperty;
			}
		}
		public bool IsShowCraftingCount
		{
			get
			{
				return IsShowCraftingCountProperty.GetValue();
			}
            
			set
			{
				IsShowCraftingCountProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privatePetEvolutionPriceIconProperty = new PropertyString();
		public PropertyString PetEvolutionPriceIconProperty
		{
			get
			{
				return _privatePetEvolutionPriceIconProperty;
			}
		}
		public string PetEvolutionPriceIcon
		{
			get
			{
				return PetEvolutionPriceIconProperty.GetValue();
			}
            
			set
			{
				PetEvolutionPriceIconProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privatePetEvolutionPriceIconAtlasTypeProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
		public EZData.Property<ZenteDex.GameData.Type_AtlasType> PetEvolutionPriceIconAtlasTypeProperty
		{
			get
			{
				return _privatePetEvolutionPriceIconAtlasTypeProperty;
			}
		}
		public ZenteDex.GameData.Type_AtlasType PetEvolutionPriceIconAtlasType
		{
			get
			{
				return PetEvolutionPriceIconAtlasTypeProperty.GetValue();
			}
            
			set
			{
				PetEvolutionPriceIconAtlasTypeProperty.SetValue(value);
			}
		}

		private readonly PropertyInt _privatePetEvolutionPriceProperty = new PropertyInt();
		public PropertyInt PetEvolutionPriceProperty
		{
			get
			{
				return _privatePetEvolutionPriceProperty;
			}
		}
		public int PetEvolutionPrice
		{
			get
			{
				return PetEvolutionPriceProperty.GetValue();
			}
            
			set
			{
				PetEvolutionPriceProperty.SetValue(value);
			}
		}
		
		private readonly EZData.Property<Ref_PriceType> _privatePetEvolutionPriceTypeProperty = new EZData.Property<Ref_PriceType>();
		public EZData.Property<Ref_PriceType> PetEvolutionPriceTypeProperty
		{
			get
			{
				return _privatePetEvolutionPriceTypeProperty;
			}
		}
		public Ref_PriceType PetEvolutionPriceType
		{
			get
			{
				return PetEvolutionPriceTypeProperty.GetValue();
			}
            
			set
			{
				PetEvolutionPriceTypeProperty.SetValue(value);
			}
		}
	}
}
