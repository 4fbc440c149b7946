/*
 * Builds the bindable state for a pet info screen: the pet's buff items, its crafting-count bonus,
 * and which action buttons are enabled. InitPetData reads the pet's buff preset through
 * UpdatePetBuffInfo and sets the button flags. InitPetDataByEvolution shows the buff of a later
 * evolution step instead and turns off evolution and renaming. Reflash repeats InitPetData for the
 * stored pet, and one shared instance is reached through Get.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// 펫 정보 view context: 펫 정보,별자리, 펫 해방
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class CDPetData : CDUIOpenConditionRoot
	{
		private static CDPetData m_instance = null;

		private CDPet m_cdPet = null;

		/// <summary>
		/// One buff reward entry; ItemAddCnt and IsNew stay 0 and false here and are filled by
		/// CDPetEvolution when it compares evolution steps.
		/// </summary>
		public class PetBuffItem
		{
			public int ItemId;
			public int ItemCnt;
			public int ItemAddCnt;
			public bool IsNew;

			public PetBuffItem( int itemId, int itemCnt, int itemAddCnt = 0, bool isNew = false )
			{
				ItemId = itemId;
				ItemCnt = itemCnt;
				ItemAddCnt = itemAddCnt;
				IsNew = isNew;
			}
		}

		/// <summary>
		/// Rebuilt from scratch by every UpdatePetBuffInfo call; PetBuffItemList returns this same
		/// object, so anyone holding it sees the new contents.
		/// </summary>
		private List<PetBuffItem> m_PetBuffItemList = new List<PetBuffItem>();
		public List<PetBuffItem> PetBuffItemList
		{
			get { return m_PetBuffItemList; }
		}
		
		public static CDPetData Get
		{
			get
			{
				if ( m_instance == null )
				{
					m_instance = new CDPetData();
				}
				return m_instance;
			}
		}

		public CDPet Pet
		{
			get
			{
				return m_cdPet;
			}
		}

		/// <summary>
		/// A null pet, or a pet without PetData, leaves every value from the previous call in
		/// place. A temp pet gets all four buttons turned off. Otherwise Keep and Equip are
		/// opposites driven by IsEquip, and Evolution needs max level without max evolution.
		/// </summary>
		public void InitPetData( CDPet cdPet)
		{	
			if ( cdPet != null && cdPet.PetData != null )
			{
				m_cdPet = cdPet;
				
				//펫버프
				UpdatePetBuffInfo( cdPet.GetPetBuffPresetId( 0 ) );

				//진화 버튼
				EnableEvolution = cdPet.IsTemp ? false : (cdPet.IsMaxLv && !cdPet.IsMaxEvolution);

				//보관 버튼
				EnableKeep = cdPet.IsTemp ? false : cdPet.IsEquip;

				//장착 버튼
				EnableEquip = cdPet.IsTemp ? false : !cdPet.IsEquip;

				//이름 변경 버튼
				EnableChangeName = !cdPet.IsTemp;

				//진화 정보
				IsEvolutionInfo = false;
			}
		}

		/// <summary>
		/// Only IsEvolutionInfo, EnableEvolution and EnableChangeName are set here; EnableKeep and
		/// EnableEquip keep the values from the last InitPetData.
		/// </summary>
		public void InitPetDataByEvolution( CDPet cdPet, int addEvolutionStep )
		{
			if ( cdPet != null && cdPet.PetData != null )
			{
				m_cdPet = cdPet;
				
				//펫버프 
				UpdatePetBuffInfo( cdPet.GetPetBuffPresetId( addEvolutionStep ) );

				IsEvolutionInfo = true;
				EnableEvolution = false;
				EnableChangeName = false;
			}
		}

		/// <summary>
		/// Clears the item list, then starts from empty text, a zero crafting count and both
		/// sections hidden, so an id of 0 or less, a missing row or an unmatched buff type shows
		/// nothing. Type 2 adds no items, and types 1 and 3 show the item section only when at
		/// least one item was added.
		/// </summary>
		private void UpdatePetBuffInfo( int petBuffPresetId )
		{
			m_PetBuffItemList.Clear();

			string itemBuffText = string.Empty;
			int petCraftingCount = 0;

			bool isShowGetItemBuff = false;
			bool isShowCraftingCount = false;

			if ( petBuffPresetId > 0 )
			{
				DBC_PetBuffPresetData data = DBC_PetBuffPresetData.GetData( petBuffPresetId );
				if ( data != null )
				{
					// The preset's numeric type is cast to Type_PetBuffType; values outside the
					// three cases leave the defaults above.
					switch( (Type_PetBuffType)data.PBPBuffType )
					{
					case Type_PetBuffType.GETITEMEACHTIME: //buffType=1;아이템획득시간증가
						isShowGetItemBuff = AddPetBuffItem( data.PBPBuffType1ItemIdListArray, data.PBPBuffType1CntListArray );
						itemBuffText = data.PBPName;
						break;
					case Type_PetBuffType.CRAFTCOUNTMAX: //buffType=2;제작횟수max증가
						isShowCraftingCount = true;
						petCraftingCount = data.AddCraftCount;
						break;
					case Type_PetBuffType.GETITEMANDCRAFT:  //buffType=3;아이템획득시간증가 및 제작횟수max증가
						isShowGetItemBuff = AddPetBuffItem( data.PBPBuffType1ItemIdListArray, data.PBPBuffType1CntListArray );
						itemBuffText = data.PBPName;
						isShowCraftingCount = true;
						petCraftingCount = data.AddCraftCount;
						break;
					}
				}
			}

			PetGetItemBuffText = itemBuffText;
			PetCraftingCount = petCraftingCount;

			IsShowGetItemBuff = isShowGetItemBuff;
			IsShowCraftingCount = isShowCraftingCount;

		}

		/// <summary>
		/// Adds one entry per id in order, skipping ids already in the list, so the first count
		/// wins; a missing count defaults to 1. Example: ids [10, 20, 10] with counts [3] give (10,
		/// 3) and (20, 1). Because the caller cleared the list just before, the result is true
		/// exactly when this call added something.
		/// </summary>
		private bool AddPetBuffItem( int[] itemIdArray, int[] itemCntArray )
		{
			if( itemIdArray != null && itemCntArray != null )
			{
				for ( int idx=0; idx < itemIdArray.Length; idx++ )
				{
					int itemId = itemIdArray[idx];
					int itemCnt = ( idx >=0 && idx < itemCntArray.Length ) ? itemCntArray[idx] : 1;

					if ( m_PetBuffItemList.Find( item => item.ItemId == itemId ) == null )
					{
						m_PetBuffItemList.Add( new PetBuffItem( itemId, itemCnt ) );
					}
				}

				return m_PetBuffItemList.Count > 0;
			}

			return false;
		}
		/// <summary>
		/// Re-runs InitPetData on the stored pet, which also resets IsEvolutionInfo to false; with
		/// no stored pet it changes nothing.
		/// </summary>
		public void Reflash()
		{ 
			InitPetData( Pet );
		}

		/// <summary>
		/// Backing objects the view binds to; each plain property below reads and writes its value
		/// through them.
		/// </summary>
		private readonly PropertyString _privatePetGetItemBuffTextProperty = new PropertyString();
		private readonly PropertyInt _privatePetCraftingCountProperty = new PropertyInt();
		
		private readonly PropertyBool _privateEnableEvolutionProperty = new PropertyBool();
		private readonly PropertyBool _privateEnableKeepProperty = new PropertyBool();
		private readonly PropertyBool _privateEnableEquipProperty = new PropertyBool();
		private readonly PropertyBool _privateEnableChangeNameProperty = new PropertyBool();
		private readonly PropertyBool _privateIsEvolutionInfoProperty = new PropertyBool();

		private readonly PropertyBool _privateIsShowGetItemBuffProperty = new PropertyBool();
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

		public PropertyBool EnableEvolutionProperty
		{
			get
			{
				return _privateEnableEvolutionProperty;
			}
		}
		public bool EnableEvolution
		{
			get
			{
				return EnableEvolutionProperty.GetValue();
			}
            
			set
			{
				EnableEvolutionProperty.SetValue(value);
			}
		}

		public PropertyBool EnableKeepProperty
		{
			get
			{
				return _privateEnableKeepProperty;
			}
		}
		public bool EnableKeep
		{
			get
			{
				return EnableKeepProperty.GetValue();
			}
            
			set
			{
				EnableKeepProperty.SetValue(value);
			}
		}

		public PropertyBool EnableEquipProperty
		{
			get
			{
				return _privateEnableEquipProperty;
			}
		}
		public bool EnableEquip
		{
			get
			{
				return EnableEquipProperty.GetValue();
			}
            
			set
			{
				EnableEquipProperty.SetValue(value);
			}
		}

		public PropertyBool EnableChangeNameProperty
		{
			get
			{
				return _privateEnableChangeNameProperty;
			}
		}
		public bool EnableChangeName
		{
			get
			{
				return EnableChangeNameProperty.GetValue();
			}
            
			set
			{
				EnableChangeNameProperty.SetValue(value);
			}
		}

		public PropertyBool IsEvolutionInfoProperty
		{
			get
			{
				return _privateIsEvolutionInfoProperty;
			}
		}
		public bool IsEvolutionInfo
		{
			get
			{
				return IsEvolutionInfoProperty.GetValue();
			}
            
			set
			{
				IsEvolutionInfoProperty.SetValue(value);
			}
		}


		public PropertyBool IsShowGetItemBuffProperty
		{
			get
			{
				return _privateIsShowGetItemBuffProperty;
			}
		}
		public bool IsShowGetItemBuff
		{
			get
			{
				return IsShowGetItemBuffProperty.GetValue();
			}
            
			set
			{
				IsShowGetItemBuffProperty.SetValue(value);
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
	}
}
