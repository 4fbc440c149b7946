/*
 * Holds the bindable display data for a temporary pet. SetTempPet stores the pet, fills in its
 * name and a grade icon, and copies whether the player already has a pet equipped. Read-only
 * accessors expose the stored pet's id, uid and evolution step. The slot count properties are
 * declared here but no method in the class sets them. A single shared instance is reached through
 * Get.
 */
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDPetTaming : EZData.Context
	{
		#region show
		
		private readonly EZData.PropertyString _privatePetNameProperty = new EZData.PropertyString();

		public EZData.PropertyString PetNameProperty
		{
			get { return _privatePetNameProperty; }
		}

		public string PetName
		{
			get { return PetNameProperty.GetValue();  }
			set { PetNameProperty.SetValue(value); }
		}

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

		private readonly EZData.PropertyInt _privatePetSlotCountProperty = new EZData.PropertyInt();

		public EZData.PropertyInt PetSlotCountProperty
		{
			get { return _privatePetSlotCountProperty; }
		}

		public int PetSlotCount
		{
			get { return PetSlotCountProperty.GetValue();  }
			set { PetSlotCountProperty.SetValue(value); }
		}

		private readonly EZData.PropertyInt _privatePetSlotMaxCountProperty = new EZData.PropertyInt();

		public EZData.PropertyInt PetSlotMaxCountProperty
		{
			get { return _privatePetSlotMaxCountProperty; }
		}

		public int PetSlotMaxCount
		{
			get { return PetSlotMaxCountProperty.GetValue();  }
			set { PetSlotMaxCountProperty.SetValue(value); }
		}
		
		private readonly EZData.PropertyString _privatePetGradeIconPathProperty = new EZData.PropertyString();

		public EZData.PropertyString PetGradeIconPathProperty
		{
			get { return _privatePetGradeIconPathProperty; }
		}

		public string PetGradeIconPath
		{
			get { return PetGradeIconPathProperty.GetValue();  }
			set { PetGradeIconPathProperty.SetValue(value); }
		}

		private readonly EZData.Property<Type_AtlasType> _privatePetGradeAtlasTypeProperty = new EZData.Property<Type_AtlasType>();

		public EZData.Property<Type_AtlasType> PetGradeAtlasTypeProperty
		{
			get { return _privatePetGradeAtlasTypeProperty; }
		}

		public Type_AtlasType PetGradeAtlasType
		{
			get { return PetGradeAtlasTypeProperty.GetValue();  }
			set { PetGradeAtlasTypeProperty.SetValue(value); }
		}

		private readonly EZData.PropertyBool _privateIsMaxSlotCountProperty = new EZData.PropertyBool();

		public EZData.PropertyBool IsMaxSlotCountProperty
		{
			get { return _privateIsMaxSlotCountProperty; }
		}

		public bool IsMaxSlotCount
		{
			get { return IsMaxSlotCountProperty.GetValue();  }
			set { IsMaxSlotCountProperty.SetValue(value); }
		}
		#endregion
		
		
		
		private static CDPetTaming m_instance = null;
		public static CDPetTaming Get
		{
			get { return m_instance ?? (m_instance = new CDPetTaming()); }
		}

		private CDPet m_tempPet;
		

		/// <summary>
		/// The tempPet argument must not be null, because it is read right away. IsEquipPet is
		/// copied once from the player's pet house and is not kept in sync afterwards.
		/// </summary>
		public void SetTempPet(CDPet tempPet)
		{
			m_tempPet = tempPet;
			PetName = tempPet.PetName;
			IsEquipPet = RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet;
			PetGradeAtlasType = Type_AtlasType.UIATLAS;
			// The grade is formatted to at least two digits. For example, grade 3 gives
			// "icon_pet_grade_03" and grade 12 gives "icon_pet_grade_12", both from the UI atlas
			// set on the line above.
			PetGradeIconPath = string.Format("icon_pet_grade_{0:00}", tempPet.PetGrade);
		}

		public CDPet tempPet
		{
			get { return m_tempPet; }
		}
		
		/// <summary>
		/// These accessors read m_tempPet directly, so they throw a NullReferenceException before
		/// SetTempPet has run.
		/// </summary>
		public int petID
		{
			get { return m_tempPet.PetId; }
		}

		public long petUId
		{
			get { return m_tempPet.PetUid; }
		}
		
		public int petEvolutionSetp
		{
			get { return m_tempPet.PetEvolutionStep; }
		}
	}
}
