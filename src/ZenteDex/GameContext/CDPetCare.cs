/*
 * Holds the view state for one pet's care screen as bindable EZData properties, built from a CDPet
 * and a default-action table id. InitPetData stores both, reads the action's food-type row to set
 * the cooldown maximum and the GF point reward, then calls UpdateTimeText. UpdateTimeText copies
 * the pet's default-action and food timers into text, remaining seconds and a reset price, and can
 * be called again to refresh them for the same pet. One shared instance is reached through Get.
 */
using ZenteDex.GameData;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// 펫 보살피기 view context  
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class CDPetCare :  EZData.Context
	{
		/// <summary>
		/// Shared instance, created on the first access to Get and reused after that.
		/// </summary>
		private static CDPetCare m_instance = null;

		/// <summary>
		/// Pet whose timers feed the properties; while it is null, UpdateTimeText and UpdateGFPoint
		/// do nothing and IsCoolTimeFood returns false.
		/// </summary>
		private CDPet			mPet					= null;
		/// <summary>
		/// Cached table row for PetDefaultActionId; see PetDefaultAction.
		/// </summary>
		private DBC_PetDefaultAction	dbcPetDefaultAction		= null;

		/// <summary>
		/// Table id of the default action; -1 until InitPetData sets it.
		/// </summary>
		private int			PetDefaultActionId		= -1;

		public static CDPetCare Get
		{
			get
			{
				if ( m_instance == null )
				{
					m_instance = new CDPetCare();
				}
				return m_instance;
			}
		}

		public CDPet Pet
		{
			get
			{
				return mPet;
			}
		}

		public DBC_PetDefaultAction PetDefaultAction
		{
			get
			{
				// The row is looked up again whenever the cache is empty or holds another id, so
				// changing PetDefaultActionId is enough to switch rows; when the lookup finds
				// nothing, it is retried on every read.
				if ( dbcPetDefaultAction == null || dbcPetDefaultAction.PDAID != PetDefaultActionId )
				{
					dbcPetDefaultAction = DBC_PetDefaultAction.GetData( PetDefaultActionId );
				}
				return dbcPetDefaultAction;
			}
		}

		public bool IsCoolTimeFood
		{
			get
			{
				if ( mPet != null )
					return mPet.IsCoolTimeFood;

				return   false;
			}
		}
		
		/// <summary>
		/// Backing objects for the bound values below; the view binds to these objects, and each
		/// plain property reads or writes through their GetValue and SetValue.
		/// </summary>
		private readonly PropertyBool _privateIsEmptyFoodProperty = new PropertyBool();

		private readonly PropertyBool _privateIsShowGFPointProperty = new PropertyBool();
		private readonly PropertyBool _privateIsCoolTimeDefaultActProperty = new PropertyBool();
		private readonly PropertyString _privateDefaultActCoolTimeTextProperty = new PropertyString();
		private readonly PropertyInt _privateDefaultActCoolTimeCurProperty = new PropertyInt();
		private readonly PropertyInt _privateDefaultActCoolTimeMaxProperty = new PropertyInt();
		private readonly PropertyInt _privateDefaultActGFPointProperty = new PropertyInt();

		private readonly PropertyString _privateFoodCoolTimeTextProperty = new PropertyString();
		private readonly PropertyInt _privateResetFoodCoolTimePriceProperty = new PropertyInt();
		
		/// <summary>
		/// When the action row or its food-type row is missing, DefaultActCoolTimeMax and
		/// DefaultActGFPoint keep their earlier values. Both are set before UpdateTimeText because
		/// IsShowGFPoint is derived from DefaultActGFPoint there.
		/// </summary>
		public void InitPetData( CDPet cdPet, int petDefaultActionId )
		{
			mPet = cdPet;
			PetDefaultActionId = petDefaultActionId;
			if ( PetDefaultAction != null )
			{
				DBC_PetFoodType petFoodType = DBC_PetFoodType.GetData( PetDefaultAction.PDAFoodId );

				if ( petFoodType != null )
				{
					DefaultActCoolTimeMax = petFoodType.PetEatCoolTime;
					DefaultActGFPoint = petFoodType.PetEatAddGFPoint;
				}
			}

			UpdateTimeText();
		}

		/// <summary>
		/// IsCoolTimeDefaultAct is set first because IsShowGFPoint reads it: the point shows only
		/// when the action is off cooldown and grants more than 0. While the food timer is not
		/// running, FoodCoolTimeText and ResetFoodCoolTimePrice keep the values they held before.
		/// </summary>
		public void UpdateTimeText()
		{
			if ( mPet != null )
			{
				IsCoolTimeDefaultAct = mPet.IsCoolTimeDefaultAct;
				IsShowGFPoint = !IsCoolTimeDefaultAct && DefaultActGFPoint > 0;

				if ( IsCoolTimeDefaultAct )
				{
					DefaultActCoolTimeText = mPet.PetDefaultActTimer.RemainTimeText;
					DefaultActCoolTimeCur = (int)mPet.PetDefaultActTimer.RemainSeconds;
				}
				else
				{
					DefaultActCoolTimeCur = 0; // 이 부분 에니메이션 미리 멈추기 위한 일시적인 방법
				}

				if( IsCoolTimeFood )
				{
					FoodCoolTimeText = mPet.PetFoodTimer.RemainTimeText; 
					
					ResetFoodCoolTimePrice = GetResetCoolTimePrice( mPet.PetFoodTimer.RemainSeconds );

				}
				
			}
		}

		/// <summary>
		/// Forwards to the pet; does nothing when no pet is set.
		/// </summary>
		public void UpdateGFPoint()
		{
			if ( mPet != null )
			{
				mPet.UpdateGFPoint();
			}
		}

		/// <summary>
		/// Charges one unit per started hour, with at least 1: 3600 seconds or less, including 0,
		/// gives 1; 5400 gives quotient 1.5 with remainder 1800, so 2.5 truncated to 2; 7200 gives
		/// quotient 2 with remainder 0, so 2.
		/// </summary>
		public int GetResetCoolTimePrice( float remainSeconds  )
		{
			int price = 0;
			float oneHour = 3600f;

			if ( remainSeconds <= oneHour)
			{
				price = 1;
			}
			else
			{
				float quotient = remainSeconds / oneHour;
				float remainder = remainSeconds % oneHour;

				price = (int)( remainder > 0 ? quotient + 1f : quotient );
			}
			
			return price;
		}
		
		
		/// <summary>
		/// 펫 기본 행동
		/// </summary>
		public PropertyBool IsEmptyFoodProperty
		{
			get
			{
				return _privateIsEmptyFoodProperty;
			}
		}
		public bool IsEmptyFood
		{
			get
			{
				return IsEmptyFoodProperty.GetValue();
			}
            
			set
			{
				IsEmptyFoodProperty.SetValue(value);
			}
		}


		

		public PropertyBool IsShowGFPointProperty
		{
			get
			{
				return _privateIsShowGFPointProperty;
			}
		}
		public bool IsShowGFPoint
		{
			get
			{
				return IsShowGFPointProperty.GetValue();
			}
            
			set
			{
				IsShowGFPointProperty.SetValue(value);
			}
		}

		public PropertyBool IsCoolTimeDefaultActProperty
		{
			get
			{
				return _privateIsCoolTimeDefaultActProperty;
			}
		}
		public bool IsCoolTimeDefaultAct
		{
			get
			{
				return IsCoolTimeDefaultActProperty.GetValue();
			}
            
			set
			{
				IsCoolTimeDefaultActProperty.SetValue(value);
			}
		}

		public PropertyString DefaultActCoolTimeTextProperty
		{
			get
       			{
				return _privateDefaultActCoolTimeTextProperty;
       			}
		}
		public string DefaultActCoolTimeText
		{
			get
			{
				return DefaultActCoolTimeTextProperty.GetValue();
			}
            
			set
			{
				DefaultActCoolTimeTextProperty.SetValue(value);
			}
		}

		public PropertyInt DefaultActCoolTimeCurProperty
		{
			get
			{
				return _privateDefaultActCoolTimeCurProperty;
			}
		}
		public int DefaultActCoolTimeCur
		{
			get
			{
				return DefaultActCoolTimeCurProperty.GetValue();
			}
            
			set
			{
				DefaultActCoolTimeCurProperty.SetValue(value);
			}
		}


		public PropertyInt DefaultActCoolTimeMaxProperty
		{
			get
			{
				return _privateDefaultActCoolTimeMaxProperty;
			}
		}
		public int DefaultActCoolTimeMax
		{
			get
			{
				return DefaultActCoolTimeMaxProperty.GetValue();
			}
            
			set
			{
				DefaultActCoolTimeMaxProperty.SetValue(value);
			}
		}
		
		public PropertyInt DefaultActGFPointProperty
		{
			get
			{
				return _privateDefaultActGFPointProperty;
			}
		}
		public int DefaultActGFPoint
		{
			get
			{
				return DefaultActGFPointProperty.GetValue();
			}
            
			set
			{
				DefaultActGFPointProperty.SetValue(value);
			}
		}
		

		
		/// <summary>
		/// 펫 먹이 주기
		/// </summary>
		public PropertyString FoodCoolTimeTextProperty
		{
			get
       			{
				return _privateFoodCoolTimeTextProperty;
       			}
		}
		public string FoodCoolTimeText
		{
			get
			{
				return FoodCoolTimeTextProperty.GetValue();
			}
            
			set
			{
				FoodCoolTimeTextProperty.SetValue(value);
			}
		}

		public PropertyInt ResetFoodCoolTimePriceProperty
		{
			get
       			{
				return _privateResetFoodCoolTimePriceProperty;
       			}
		}
		public int ResetFoodCoolTimePrice
		{
			get
			{
				return ResetFoodCoolTimePriceProperty.GetValue();
			}
            
			set
			{
				ResetFoodCoolTimePriceProperty.SetValue(value);
			}
		}
	}
}
