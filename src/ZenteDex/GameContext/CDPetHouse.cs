/*
 * Keeps the player's pet collection for the UI and publishes bindable flags, counts and buff text
 * derived from it. The collection loads from either of two record shapes, UserInfo with
 * UserGameData or RsDBPetHouse. Add, change and delete calls then keep it current. Each of these
 * paths ends in UpdateEquipPet and/or UpdatePetHouseSlotCount. Together these rebuild the equipped
 * pet's buff display and compare slot use against a capacity looked up from DBC_PetHouseExpend by
 * petHouseId. Equipped state comes from each CDPet's IsEquip flag; EquipPetUid caches that pet's
 * uid and mirrors it into IsEquipPet. A temporary pet is held apart in TempPet, outside PetList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// 真升魔记 - 宠物 家
	/// </summary>
	public class CDPetHouse : EZData.Context
	{
		#region show
		private readonly EZData.PropertyBool _privateIsEquipPetProperty = new EZData.PropertyBool();

		public EZData.PropertyBool IsEquipPetProperty
		{
			get { return _privateIsEquipPetProperty; }
		}

		public bool IsEquipPet
		{
			get { return IsEquipPetProperty.GetValue();  }
			set { IsEquipPetProperty.SetValue(value); }
		}

		private readonly EZData.PropertyBool _privateIsPetHouseSlotExpendProperty = new EZData.PropertyBool();

		public EZData.PropertyBool IsPetHouseSlotExpendProperty
		{
			get { return _privateIsPetHouseSlotExpendProperty; }
		}

		public bool IsPetHouseSlotExpend
		{
			get { return IsPetHouseSlotExpendProperty.GetValue();  }
			set { IsPetHouseSlotExpendProperty.SetValue(value); }
		}

		private readonly EZData.PropertyInt _privateCurPetHouseSlotCountProperty = new EZData.PropertyInt();

		public EZData.PropertyInt CurPetHouseSlotCountProperty
		{
			get { return _privateCurPetHouseSlotCountProperty; }
		}

		public int CurPetHouseSlotCount
		{
			get { return CurPetHouseSlotCountProperty.GetValue();  }
			set { CurPetHouseSlotCountProperty.SetValue(value); }
		}

		private readonly EZData.PropertyInt _privatePetHouseSlotCountProperty = new EZData.PropertyInt();

		public EZData.PropertyInt PetHouseSlotCountProperty
		{
			get { return _privatePetHouseSlotCountProperty; }
		}

		public int PetHouseSlotCount
		{
			get { return PetHouseSlotCountProperty.GetValue();  }
			set { PetHouseSlotCountProperty.SetValue(value); }
		}

		private readonly EZData.Property<Type_EnoughInventory> _privateEnoughtInventoryTypeProperty = new EZData.Property<Type_EnoughInventory>();

		public EZData.Property<Type_EnoughInventory> EnoughtInventoryTypeProperty
		{
			get { return _privateEnoughtInventoryTypeProperty; }
		}

		public Type_EnoughInventory EnoughtInventoryType
		{
			get { return EnoughtInventoryTypeProperty.GetValue();  }
			set { EnoughtInventoryTypeProperty.SetValue(value); }
		}

		private readonly EZData.PropertyBool _privateIsHaveTempPetProperty = new EZData.PropertyBool();

		public EZData.PropertyBool IsHaveTempPetProperty
		{
			get { return _privateIsHaveTempPetProperty; }
		}

		public bool IsHaveTempPet
		{
			get { return IsHaveTempPetProperty.GetValue();  }
			set { IsHaveTempPetProperty.SetValue(value); }
		}

		private readonly EZData.PropertyBool _privateEnableEvolutionProperty = new EZData.PropertyBool();

		public EZData.PropertyBool EnableEvolutionProperty
		{
			get { return _privateEnableEvolutionProperty; }
		}

		public bool EnableEvolution
		{
			get { return EnableEvolutionProperty.GetValue();  }
			set { EnableEvolutionProperty.SetValue(value); }
		}
		
		private readonly EZData.PropertyBool _privateIsShowBuffType1Property = new EZData.PropertyBool();

		public EZData.PropertyBool IsShowBuffType1Property
		{
			get { return _privateIsShowBuffType1Property; }
		}

		public bool IsShowBuffType1
		{
			get { return IsShowBuffType1Property.GetValue();  }
			set { IsShowBuffType1Property.SetValue(value); }
		}

        private readonly EZData.PropertyBool _privateIsShowBuffType2Property = new EZData.PropertyBool();

        public EZData.PropertyBool IsShowBuffType2Property
        {
            get { return _privateIsShowBuffType2Property; }
        }

        public bool IsShowBuffType2
        {
            get { return IsShowBuffType2Property.GetValue();  }
            set { IsShowBuffType2Property.SetValue(value); }
        }

        private readonly EZData.PropertyString _privateEquipPetBuffTextProperty = new EZData.PropertyString();

		public EZData.PropertyString EquipPetBuffTextProperty
		{
			get { return _privateEquipPetBuffTextProperty; }
		}

		public string EquipPetBuffText
		{
			get { return EquipPetBuffTextProperty.GetValue();  }
			set { EquipPetBuffTextProperty.SetValue(value); }
		}

        private readonly EZData.PropertyInt _privateEquipPetCraftingCountProperty = new EZData.PropertyInt();

        public EZData.PropertyInt EquipPetCraftingCountProperty
        {
            get { return _privateEquipPetCraftingCountProperty; }
        }

        public int EquipPetCraftingCount
        {
            get { return EquipPetCraftingCountProperty.GetValue();  }
            set { EquipPetCraftingCountProperty.SetValue(value); }
        }
        #endregion
        
        #region property
        /// <summary>
        /// Backing field for EquipPetUid. Writing the property also refreshes IsEquipPet, so any
        /// uid above 0 counts as equipped.
        /// </summary>
        private long mEquipPetUid;

		public long EquipPetUid
		{
			get { return mEquipPetUid; }
			set { mEquipPetUid = value; IsEquipPet = mEquipPetUid > 0; }
		}

		/// <summary>
		/// Holds only non-temporary pets, because AddPet routes temporary ones to TempPet. GetPet,
		/// ChangePet and DelPet search this list alone.
		/// </summary>
		public List<CDPet> PetList = new List<CDPet>();

		private CDPet mTempPet;
		public CDPet TempPet
		{
			get { return mTempPet; }
			// IsHaveTempPet follows whether a temp pet is held, so assigning null clears the flag.
			set { mTempPet = value; IsHaveTempPet = (mTempPet != null); }
		}

		public CDPet EquipPet
		{
			get { return GetEquipPet(); }
		}

		private List<CDPetData.PetBuffItem> m_PetBuffItemList = new List<CDPetData.PetBuffItem>();
		public List<CDPetData.PetBuffItem> PetBuffItemList
		{
			get { return m_PetBuffItemList; }
		}
		
		#endregion
		
		/// <summary>
		/// PetList is cleared before the null check, so a null userInfo leaves an empty list while
		/// other state is untouched. petHouseId changes only when userGameData is given. Its setter
		/// also refreshes the expand flag and slot counts.
		/// </summary>
		public void SetByDB(UserInfo userInfo, UserGameData userGameData)
		{
			PetList.Clear();
			if (userInfo == null)
			{
				return;
			}

            if (userGameData != null)
            {
                petHouseId = userGameData.petHouseId;    
            }
			
			if (userInfo.userPetInfo != null)
			{
				List<UserPetInfo> list = userInfo.userPetInfo.Values.ToList();
				if (list != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						UserPetInfo item = list[i];
						AddPet(item);
					}
				}
			}
			// This raw value is replaced right after by UpdateEquipPet. That call takes the uid
			// from whichever listed pet has IsEquip set, or 0 if none does.
			mEquipPetUid = userInfo.equippedPetUid;
			UpdateEquipPet();
			// Each AddPet already refreshed the counts, but this call still covers the case where
			// no pets were added.
			UpdatePetHouseSlotCount();
		}
		
		public void SetByDB(RsDBPetHouse petHouse)
		{
			PetList.Clear();
			if (petHouse == null)
			{
				return;
			}
			petHouseId = petHouse.PetHouseId;

			if (petHouse.PetDic != null)
			{
				List<RsDBPet> list = petHouse.PetDic.Values.ToList();
				if (list != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						RsDBPet item = list[i];
						AddPet(item);
					}
				}
			}
			mEquipPetUid = petHouse.EquipPetUid;
			UpdateEquipPet();
			UpdatePetHouseSlotCount();
		}


		/// <summary>
		/// Find returns the first pet flagged as equipped, so if several are flagged, list order
		/// decides. Only the found branch refreshes the buff details.
		/// </summary>
		private void UpdateEquipPet()
		{
			CDPet equipPet = PetList.Find((pet => pet.IsEquip));
			if (equipPet != null)
			{
				EquipPetUid = equipPet.PetUid;
				UpdateEquipPetBuff();
			}
			else
			{
				EquipPetUid = 0;
                IsShowBuffType1 = false;
                IsShowBuffType2 = false;
            }

			UpdatePetHouseSlotCount();
		}

		/// <summary>
		/// Both flags are reset before the switch. GETITEMEACHTIME shows type 1, CRAFTCOUNTMAX
		/// shows type 2, GETITEMANDCRAFT shows both, and any other type shows neither. This method
		/// is public, so it can be called after a pet's buff changes without a full reload.
		/// </summary>
		public void UpdateEquipPetBuff()
		{
			CDPet equipPet = GetEquipPet();
			if (equipPet != null)
			{
                IsShowBuffType1 = false;
                IsShowBuffType2 = false;
                switch (equipPet.GetPetBuffType())
				{
					case Type_PetBuffType.GETITEMEACHTIME:
						IsShowBuffType1 = true;
						break;
					case Type_PetBuffType.CRAFTCOUNTMAX:
						IsShowBuffType2 = true;
						break;
                    case Type_PetBuffType.GETITEMANDCRAFT:
                        IsShowBuffType1 = true;
                        IsShowBuffType2 = true;
                        break;
                }
				UpdatePetBuffInfo(equipPet.GetPetBuffPresetId());
			}
		}

		/// <summary>
		/// Starts from an empty name, a craft count of 0 and a cleared item list. A preset id of 0
		/// or below, or one with no data record, publishes those empty values. The switch reads the
		/// preset record's own PBPBuffType, not the pet's type. For example, a CRAFTCOUNTMAX preset
		/// with AddCraftCount 3 gives an EquipPetCraftingCount of 3 and no items.
		/// </summary>
		private void UpdatePetBuffInfo(int petBuffPresetId)
		{
			string petBuffName = string.Empty;
			int addCraftCount = 0;
			m_PetBuffItemList.Clear();
            if (petBuffPresetId > 0)
            {
				DBC_PetBuffPresetData DBData = DBC_PetBuffPresetData.GetData(petBuffPresetId);
				if (DBData != null)
				{
					switch ((Type_PetBuffType)DBData.PBPBuffType)
					{
						case Type_PetBuffType.GETITEMEACHTIME:
							AddPetBuffItem(DBData.PBPBuffType1ItemIdListArray, DBData.PBPBuffType1CntListArray);
							break;
						case Type_PetBuffType.CRAFTCOUNTMAX:
							addCraftCount = DBData.AddCraftCount;
							break;
						case Type_PetBuffType.GETITEMANDCRAFT:
							AddPetBuffItem(DBData.PBPBuffType1ItemIdListArray, DBData.PBPBuffType1CntListArray);
							addCraftCount = DBData.AddCraftCount;
							break;
					}
					petBuffName = DBData.PBPName;
				}
            }

            EquipPetBuffText = petBuffName;
            EquipPetCraftingCount = addCraftCount;
        }

		/// <summary>
		/// Pairs ids with counts by index, and an id with no matching count gets 1. A repeated id
		/// keeps only its first entry. For example, ids [5,7,5] with counts [2] add (5,2) and
		/// (7,1), then skip the second 5. If either array is null, nothing is added.
		/// </summary>
		private void AddPetBuffItem(int[] itemIdArray, int[] itemCntArray)
		{
			if (itemIdArray != null && itemCntArray != null)
			{
				for (int i = 0; i < itemIdArray.Length; i++)
				{
					int itemId = itemIdArray[i];
					int itemCnt = (i >= 0 && i < itemCntArray.Length) ? itemCntArray[i] : 1;
					if (m_PetBuffItemList.Find((item => item.ItemId == itemId)) == null)
					{
						m_PetBuffItemList.Add(new CDPetData.PetBuffItem(itemId, itemCnt, 0, false));
					}
				}
			}
		}

		/// <summary>
		/// Only pets that are neither temporary nor equipped take a house slot. For example, four
		/// listed pets with one equipped give 3.
		/// </summary>
		private void UpdateCurPetHouseSlotCount()
		{
			int curPetHouseSlotCount = 0;
			for (int i = 0; i < PetList.Count; i++)
			{
				if (!PetList[i].IsTemp && !PetList[i].IsEquip)
				{
					curPetHouseSlotCount++;
				}
			}
			CurPetHouseSlotCount = curPetHouseSlotCount;
		}
		
		/// <summary>
		/// If no expand record is found, the previous PetHouseSlotCount stays in use.
		/// </summary>
		private void UpdatePetHouseSlotCount()
		{
			UpdateCurPetHouseSlotCount();

			DBC_PetHouseExpend expendData = DBC_PetHouseExpend.GetData(petHouseId, true);
			if (expendData != null)
			{
				PetHouseSlotCount = expendData.PetHouseSlotNum;	
			}

			// At least one free slot is needed for EnoughInventory. For example, a capacity of 5
			// with 4 used is enough, but 5 used is lacking.
			EnoughtInventoryType = (PetHouseSlotCount - CurPetHouseSlotCount > 0) ? Type_EnoughInventory.EnoughInventory : Type_EnoughInventory.LackInventory;
		}
		
		/// <summary>
		/// Returns the first pet with the uid, or null when none matches. This includes temp pets,
		/// which are not in PetList.
		/// </summary>
		public CDPet GetPet(long petUid)
		{
			return PetList.Find((pet => pet.PetUid == petUid));
		}

		/// <summary>
		/// Recomputing the equipped pet matters when the deleted pet was the equipped one, because
		/// then no listed pet remains flagged and EquipPetUid drops to 0.
		/// </summary>
		public bool DelPet(long petUid)
		{
			CDPet delPet = GetPet(petUid);
			if (delPet != null)
			{
				PetList.Remove(delPet);
				UpdateEquipPet();
				UpdatePetHouseSlotCount();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rejects null and uids already in PetList. The duplicate check does not look at TempPet,
		/// so a new temporary record simply replaces the held one.
		/// </summary>
		public bool AddPet(UserPetInfo userPetInfo)
		{
			if (userPetInfo == null || GetPet(userPetInfo.petUid) != null)
			{
				return false;
			}
			CDPet pet = new CDPet();
			pet.SetByDB(userPetInfo);

			if (userPetInfo.isTemp)
			{
				TempPet = pet;
			}
			else
			{
				PetList.Add(pet);
			}
			// UpdateEquipPet then recomputes the uid from PetList alone, so this assignment only
			// lasts for a pet that went into the list.
			if (pet.IsEquip)
			{
				EquipPetUid = pet.PetUid;
			}
			UpdatePetHouseSlotCount();
			UpdateEquipPet();
			return true;
		}

		/// <summary>
		/// Same flow as the UserPetInfo overload, reading the RsDBPet field names.
		/// </summary>
		public bool AddPet(RsDBPet userPetInfo)
		{
			if (userPetInfo == null || GetPet(userPetInfo.PetUid) != null)
			{
				return false;
			}
			CDPet pet = new CDPet();
			pet.SetByDB(userPetInfo);

			if (userPetInfo.IsTemp)
			{
				TempPet = pet;
			}
			else
			{
				PetList.Add(pet);
			}
			if (pet.IsEquip)
			{
				EquipPetUid = pet.PetUid;
			}
			UpdatePetHouseSlotCount();
			UpdateEquipPet();
			return true;
		}
		
		/// <summary>
		/// Unknown uids are skipped silently. The final refresh runs even for a null or empty map.
		/// </summary>
		public void ChangePetByList(Dictionary<long, UserPetInfo> changedUserPetInfoMap)
		{
			if (changedUserPetInfoMap != null)
			{
				List<UserPetInfo> list = changedUserPetInfoMap.Values.ToList();
				for (int i = 0; i < list.Count; i++)
				{
					UserPetInfo item = list[i];
					ChangePet(item);
				}
			}
			UpdateEquipPet();
			UpdatePetHouseSlotCount();
		}
		
		public void ChangePetByList(Dictionary<long, RsDBPet> changedUserPetInfoMap)
		{
			if (changedUserPetInfoMap != null)
			{
				List<RsDBPet> list = changedUserPetInfoMap.Values.ToList();
				for (int i = 0; i < list.Count; i++)
				{
					RsDBPet item = list[i];
					ChangePet(item);
				}
			}
			UpdateEquipPet();
			UpdatePetHouseSlotCount();
		}
		
		/// <summary>
		/// Updates an existing pet in place and returns false, without adding anything, when the
		/// uid is not in PetList.
		/// </summary>
		public bool ChangePet(UserPetInfo userPetInfo)
		{
			if (userPetInfo != null)
			{
				CDPet pet = GetPet(userPetInfo.petUid);
				if (pet != null)
				{
					pet.SetByDB(userPetInfo);
					UpdateEquipPet();
					return true;
				}
			}
			return false;
		}

		public bool ChangePet(RsDBPet userPetInfo)
		{
			if (userPetInfo != null)
			{
				CDPet pet = GetPet(userPetInfo.PetUid);
				if (pet != null)
				{
					pet.SetByDB(userPetInfo);
					UpdateEquipPet();
					return true;
				}
			}
			return false;
		}

		public CDPet GetEquipPet()
		{
			return GetPet(EquipPetUid);
		}

		/// <summary>
		/// Returns a new list, so callers can change it freely. It uses the same filter as the slot
		/// count, so after an update its Count equals CurPetHouseSlotCount.
		/// </summary>
		public List<CDPet> GetPetList()
		{
			List<CDPet> list = new List<CDPet>();
			for (int i = 0; i < PetList.Count; i++)
			{
				if (!PetList[i].IsEquip && !PetList[i].IsTemp)
				{
					list.Add(PetList[i]);
				}
			}
			return list;
		}
		
		#region
		/// <summary>
		/// Setting the id also checks whether a record exists for the next id. For example, id 3
		/// looks up 4, and if a record is found, IsPetHouseSlotExpend becomes true. The setter then
		/// reloads capacity for the new id.
		/// </summary>
		public int petHouseId
		{
			get { return mPetHouseId; }
			set
			{
				mPetHouseId = value;
				IsPetHouseSlotExpend = (DBC_PetHouseExpend.GetData(value + 1, false) != null) ? true : false;
				UpdatePetHouseSlotCount();
			}
		}
		private int mPetHouseId = 0;
		#endregion
	}
}
