/*
 * Holds one pet's state on the client and fills it from either of two server records. It derives
 * display values from static data tables: level and experience progress from the level table, and
 * the good-feeling band name, gauge and mood from the good-feeling table, plus a grade icon. Most
 * state sits in bindable Property objects, so setting a plain property also updates whatever is
 * bound to it. Four CDPetTimer instances drive exploration, default action, food and good-feeling
 * decay, and their callbacks refresh the pet care window, show an exploration balloon, or lower
 * the good-feeling point and rearm. SetByDB sets up the derived values and timers, and it assigns
 * PetExp only after PetId and PetEvolutionStep, because the level calculation reads both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Each plain property reads and writes its backing Property object. IsMaxEvolution and IsAngry
	/// compute on every read, and PetData and PetBuffInfo cache their table rows.
	/// </summary>
	public class CDPet : Context
	{
		/// <summary>
		/// Evolution steps run from 1 up to this value. At this step UpdatePetLv shows a fixed full
		/// gauge and reuses the level table's step-4 columns.
		/// </summary>
		public static readonly int PET_EVOLUTION_STEP_MAX = 5;
		/// <summary>
		/// A good-feeling point at or below this counts as angry in IsAngry and as BAD status in
		/// UpdateGFPoint.
		/// </summary>
		public static readonly int PET_GF_POINT_GOOD_MIN = -1000;

		// 현재 규칙
		// 직접 접근 : PetId PetBuffId PetName FoodItemId
		// 프로퍼티 : PetEvolutionStep PetGFPoint IsEquip IsLocked
		// 타이머 : PetExploreTimer(탐사타이머) PetDefaultActTimer(기본행동타이머) PetFoodTimer(먹이타이머) PetGFPointCheckTimer(좋아요 1시간당 -10)
		#region 직접 접근 변수
		public long PetUid;
		public int PetId;
		public int PetBuffId;
		public long FreeChangeNameTime;
		public DateTime DefaultActExpireTime;
		public int FoodItemId;
		public DateTime FoodExpireTime;
		public int EvolutionStepAtExplore;
		public DateTime ExploreStartTime;
		/// <summary>
		/// Seconds added to ExploreStartTime to get the moment exploration completes.
		/// </summary>
		public int ExploreTermSec;
		public int OriginStackCount;
		public int ExploreStackCount;
		/// <summary>
		/// The next moment the good-feeling point drops. SetByDB sets it to the server's check time
		/// plus one decrease interval, and each decay tick moves it forward one more interval.
		/// </summary>
		public DateTime GFPointCheckTime;
		public bool IsTemp;
		private DBC_PetData dbcPetData;
		private DBC_PetBuffInfo dbcPetBuffInfo;

		/// <summary>
		/// Written only by UpdatePetLv, and exposed through PetLv.
		/// </summary>
		private int mPetLv = 1; // 레벨 런타임에서 계산
		private int mPetExp = 0; // exp계산용
		#endregion

		#region Property 변수
		private readonly PropertyString _privatePetNameProperty = new PropertyString();
		private readonly PropertyInt _privatePetEvolutionStepProperty = new PropertyInt();
		private readonly PropertyInt _privatePetGFPointProperty = new PropertyInt();
		private readonly PropertyBool _privateIsEquipProperty = new PropertyBool();
		private readonly PropertyBool _privateIsLockedProperty = new PropertyBool();
		private readonly PropertyBool _privateIsMaxLvProperty = new PropertyBool();
		private readonly PropertyString _privatePetLvTextProperty = new PropertyString();
		private readonly PropertyInt _privatePetExpCurProperty = new PropertyInt();
		private readonly PropertyInt _privatePetExpMaxProperty = new PropertyInt();
		private readonly PropertyInt _privatePetGFPointCurProperty = new PropertyInt();
		private readonly PropertyInt _privatePetGFPointMaxProperty = new PropertyInt();
		private readonly PropertyString _privatePetGFNameProperty = new PropertyString();
		private readonly PropertyString _privatePetGFDescProperty = new PropertyString();
		private readonly Property<Type_PetStatus> _privatePetStatusTypeProperty = new Property<Type_PetStatus>();
		private readonly PropertyString _privatePetGFSpriteNameProperty = new PropertyString();
		private readonly Property<Type_AtlasType> _privatePetGFAtlasTypeProperty = new Property<Type_AtlasType>();
		private readonly PropertyString _privatePetGradeSpriteNameProperty = new PropertyString();
		private readonly Property<Type_AtlasType> _privatePetGradeAtlasTypeProperty = new Property<Type_AtlasType>();
		private readonly PropertyBool _privateIsMaxEvolutionProperty = new PropertyBool();
		#endregion

		#region Property
		public PropertyString PetNameProperty { get { return _privatePetNameProperty; } }
		public string PetName
		{
			get { return PetNameProperty.GetValue(); }
			set { PetNameProperty.SetValue(value); }
		}
		public PropertyInt PetEvolutionStepProperty { get { return _privatePetEvolutionStepProperty; } }
		public int PetEvolutionStep
		{
			get { return PetEvolutionStepProperty.GetValue(); }
			set { PetEvolutionStepProperty.SetValue(value); }
		}
		public PropertyInt PetGFPointProperty { get { return _privatePetGFPointProperty; } }
		public int PetGFPoint
		{
			get { return PetGFPointProperty.GetValue(); }
			set { PetGFPointProperty.SetValue(value); }
		}
		public PropertyBool IsEquipProperty { get { return _privateIsEquipProperty; } }
		public bool IsEquip
		{
			get { return IsEquipProperty.GetValue(); }
			set { IsEquipProperty.SetValue(value); }
		}
		public PropertyBool IsLockedProperty { get { return _privateIsLockedProperty; } }
		public bool IsLocked
		{
			get { return IsLockedProperty.GetValue(); }
			set { IsLockedProperty.SetValue(value); }
		}
		public PropertyBool IsMaxLvProperty { get { return _privateIsMaxLvProperty; } }
		public bool IsMaxLv
		{
			get { return IsMaxLvProperty.GetValue(); }
			set { IsMaxLvProperty.SetValue(value); }
		}
		public PropertyString PetLvTextProperty { get { return _privatePetLvTextProperty; } }
		// 만랩일때는 MAX로 표시돼 있어서 int가 아니다.
		public string PetLvText
		{
			get { return PetLvTextProperty.GetValue(); }
			set { PetLvTextProperty.SetValue(value); }
		}
		public PropertyInt PetExpCurProperty { get { return _privatePetExpCurProperty; } }
		public int PetExpCur
		{
			get { return PetExpCurProperty.GetValue(); }
			set { PetExpCurProperty.SetValue(value); }
		}
		public PropertyInt PetExpMaxProperty { get { return _privatePetExpMaxProperty; } }
		public int PetExpMax
		{
			get { return PetExpMaxProperty.GetValue(); }
			set { PetExpMaxProperty.SetValue(value); }
		}
		public PropertyInt PetGFPointCurProperty { get { return _privatePetGFPointCurProperty; } }
		public int PetGFPointCur
		{
			get { return PetGFPointCurProperty.GetValue(); }
			set { PetGFPointCurProperty.SetValue(value); }
		}
		public PropertyInt PetGFPointMaxProperty { get { return _privatePetGFPointMaxProperty; } }
		public int PetGFPointMax
		{
			get { return PetGFPointMaxProperty.GetValue(); }
			set { PetGFPointMaxProperty.SetValue(value); }
		}
		public PropertyString PetGFNameProperty { get { return _privatePetGFNameProperty; } }
		public string PetGFName
		{
			get { return PetGFNameProperty.GetValue(); }
			set { PetGFNameProperty.SetValue(value); }
		}
		public PropertyString PetGFDescProperty { get { return _privatePetGFDescProperty; } }
		public string PetGFDesc
		{
			get { return PetGFDescProperty.GetValue(); }
			set { PetGFDescProperty.SetValue(value); }
		}
		public Property<Type_PetStatus> PetStatusTypeProperty { get { return _privatePetStatusTypeProperty; } }
		public Type_PetStatus PetStatusType
		{
			get { return PetStatusTypeProperty.GetValue(); }
			set { PetStatusTypeProperty.SetValue(value); }
		}
		public PropertyString PetGFSpriteNameProperty { get { return _privatePetGFSpriteNameProperty; } }
		public string PetGFSpriteName
		{
			get { return PetGFSpriteNameProperty.GetValue(); }
			set { PetGFSpriteNameProperty.SetValue(value); }
		}
		public Property<Type_AtlasType> PetGFAtlasTypeProperty { get { return _privatePetGFAtlasTypeProperty; } }
		public Type_AtlasType PetGFAtlasType
		{
			get { return PetGFAtlasTypeProperty.GetValue(); }
			set { PetGFAtlasTypeProperty.SetValue(value); }
		}
		public PropertyString PetGradeSpriteNameProperty { get { return _privatePetGradeSpriteNameProperty; } }
		public string PetGradeSpriteName
		{
			get { return PetGradeSpriteNameProperty.GetValue(); }
			set { PetGradeSpriteNameProperty.SetValue(value); }
		}
		public Property<Type_AtlasType> PetGradeAtlasTypeProperty { get { return _privatePetGradeAtlasTypeProperty; } }
		public Type_AtlasType PetGradeAtlasType
		{
			get { return PetGradeAtlasTypeProperty.GetValue(); }
			set { PetGradeAtlasTypeProperty.SetValue(value); }
		}
		public PropertyBool IsMaxEvolutionProperty { get { return _privateIsMaxEvolutionProperty; } }
		public bool IsMaxEvolution
		{
			get
			{
				// The backing property is refreshed only when this getter runs, so bound views see
				// the change after something reads IsMaxEvolution, as UpdatePetLv does.
				IsMaxEvolutionProperty.SetValue(PetEvolutionStep == PET_EVOLUTION_STEP_MAX);
				return IsMaxEvolutionProperty.GetValue();
			}
		}
		#endregion

		#region 데이터, 타이머
		// PetId로 데이터 셋팅
		public DBC_PetData PetData
		{
			get
			{
				// The cached row is reused while its PetId still matches. Changing PetId reloads
				// it on the next read, and an id of zero or less clears the cache and returns
				// null.
				if (dbcPetData == null || dbcPetData.PetId != PetId)
				{
					if (PetId > 0)
					{
						dbcPetData = DBC_PetData.GetData(PetId, true);
					}
					else
					{
						dbcPetData = null;
					}
				}
				return dbcPetData;
			}
		}
		// PetBuffId로 데이터 셋팅
		public DBC_PetBuffInfo PetBuffInfo
		{
			get
			{
				// Same caching rule as PetData, keyed on PetBuffId.
				if (dbcPetBuffInfo == null || dbcPetBuffInfo.PetBuffId != PetBuffId)
				{
					if (PetBuffId > 0)
					{
						dbcPetBuffInfo = DBC_PetBuffInfo.GetData(PetBuffId, true);
					}
					else
					{
						dbcPetBuffInfo = null;
					}
				}
				return dbcPetBuffInfo;
			}
		}
		/// <summary>
		/// Each timer is held as a CDPetTimer so InitTimer can take a completion callback, while
		/// callers only get the CDTimer view.
		/// </summary>
		private CDPetTimer mPetExploreTimer = new CDPetTimer();
		public CDTimer PetExploreTimer { get { return mPetExploreTimer; } }
		private CDPetTimer mPetDefaultActTimer = new CDPetTimer();
		public CDTimer PetDefaultActTimer { get { return mPetDefaultActTimer; } }
		private CDPetTimer mPetFoodTimer = new CDPetTimer();
		public CDTimer PetFoodTimer { get { return mPetFoodTimer; } }
		private CDPetTimer mPetGFPointCheckTimer = new CDPetTimer();
		public CDTimer PetGFPointCheckTimer { get { return mPetGFPointCheckTimer; } }
		/// <summary>
		/// A timer counts as cooling down while its remaining seconds are above zero.
		/// </summary>
		public bool IsCoolTimeExploreCheck { get { return mPetExploreTimer.RemainSeconds > 0.0f; } }
		public bool IsCoolTimeDefaultAct { get { return mPetDefaultActTimer.RemainSeconds > 0.0f; } }
		public bool IsCoolTimeFood { get { return mPetFoodTimer.RemainSeconds > 0.0f; } }
		public bool IsCoolTimeGFPointCheck { get { return mPetGFPointCheckTimer.RemainSeconds > 0.0f; } }
		#endregion

		#region 펫 정보
		public int PetGrade
		{
			get
			{
				// Without a data row the grade falls back to 1, which selects the grade-1
				// experience columns and the 01 grade icon.
				if(PetData != null)
				{
					return PetData.PetGrade;
				}
				return 1;
			}
		}
		// mPetExp는 0일수도 있다. 그러면 0이 들어오고 그건 mPetExp = 0과 같은 방식이다.
		public int PetExp
		{
			get { return mPetExp; }
			set
			{
				// The level is recalculated when the value changes, and also whenever the stored
				// value is 0, so a first assignment of 0 still fills the level fields. An
				// unchanged nonzero value skips recalculation even if the grade or evolution step
				// changed.
				if (mPetExp != value || mPetExp == 0)
				{
					mPetExp = value;
					UpdatePetLv();
				}
			}
		}
		// 계산된 레벨 가져가기
		public int PetLv { get { return mPetLv; } }

		/// <summary>
		///  기분이 안좋은상태
		/// </summary>
		public bool IsAngry
		{
			get
			{
				// Each read compares its result with the previous read and calls OnChagePetAngry.
				// The switch to angry therefore takes effect the first time any caller reads this.
				bool bAngry = PetGFPoint <= PET_GF_POINT_GOOD_MIN;
				OnChagePetAngry(lastAngryStatus, bAngry);
				lastAngryStatus = bAngry;
				return bAngry;
			}
		}
		/// <summary>
		/// Starts false, so a pet that is already angry on its first read counts as a fresh change
		/// to angry.
		/// </summary>
		private bool lastAngryStatus;

		private static int mPetGFTotalPoint = 0; // PetGFTotalPoint = mPetGFMaxPoint(max) - mPetGFMinPoint(min)
		private static int mPetGFMinPoint = 0;
		private static int mPetGFMaxPoint = 0;
		// 스태틱 리소스 데이터에서 최대값(max) 최소값(min) 얻기
		public static void InitPetGFPoint()
		{
			// Both bounds start at 0 and only widen, so the minimum never rises above 0 and the
			// maximum never falls below 0. Example: bands -3000..-1000 and -999..2000 give min
			// -3000, max 2000 and total 5000.
			List<DBC_PetGoodFeelingTable> petGFList = DBC_PetGoodFeelingTable.GetAll();
			for (int i = 0; i < petGFList.Count; ++i)
			{
				DBC_PetGoodFeelingTable tableInfo = petGFList[i];
				if (mPetGFMinPoint > tableInfo.PetGFMinValue)
					mPetGFMinPoint = tableInfo.PetGFMinValue;
				if (mPetGFMaxPoint < tableInfo.PetGFMaxValue)
					mPetGFMaxPoint = tableInfo.PetGFMaxValue;
			}
			mPetGFTotalPoint = mPetGFMaxPoint - mPetGFMinPoint;
		}
		/// <summary>
		/// Each getter reruns InitPetGFPoint while its cached value is 0, which is true before the
		/// table has been read and whenever a bound stays at 0.
		/// </summary>
		public static int PetGFTotalPoint { get { if (mPetGFTotalPoint == 0) InitPetGFPoint(); return mPetGFTotalPoint; } }
		public static int PetGFMinPoint { get { if (mPetGFMinPoint == 0) InitPetGFPoint(); return mPetGFMinPoint; } }
		public static int PetGFMaxPoint { get { if (mPetGFMaxPoint == 0) InitPetGFPoint(); return mPetGFMaxPoint; } }

		/// <summary>
		/// The decrease amount comes from server constants only on the Valrinor network kind. Other
		/// kinds use 10 points.
		/// </summary>
		private int PET_GF_POINT_DECREASE_POINT
		{
			get
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					return RsServerConstants.Get.PET_GF_POINT_DECREASE_POINT;
				}

				return 10;
			}
		}

		/// <summary>
		/// This is the decrease interval in seconds. It comes from server constants only on Valrinor,
		/// and is 3600 otherwise.
		/// </summary>
		private int PET_GF_POINT_DECREASE_TIME
		{
			get
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					return RsServerConstants.Get.PET_GF_POINT_DECREASE_TIME;
				}

				return 3600;
			}
		}
		#endregion

		#region 갱신

		public void SetByDB(UserPetInfo petInfo)
		{
			// 펫 데이터 셋팅
			PetUid = petInfo.petUid;
			// PetId and PetEvolutionStep are set well before PetExp further down, because the
			// PetExp setter's level calculation reads the grade through PetData and also reads the
			// evolution step.
			PetId = petInfo.petId;
			PetEvolutionStep = petInfo.evolutionStep;
			// IsAngry and UpdateGFPoint, both used at the end of this method, read this value.
			PetGFPoint = petInfo.petGFPoint;
			PetBuffId = petInfo.buffId;
			PetName = petInfo.petName;
			FreeChangeNameTime = petInfo.freeChangeNameTime;
			DefaultActExpireTime = RsUtil.UnixTimeStampToDateTime(petInfo.defaultActExpireTime);
			FoodItemId = petInfo.foodItemId;
			FoodExpireTime = RsUtil.UnixTimeStampToDateTime(petInfo.foodExpireTime);
			EvolutionStepAtExplore = petInfo.evStepAtExplore;
			ExploreStartTime = RsUtil.UnixTimeStampToDateTime(petInfo.exploreStartTime);
			ExploreTermSec = petInfo.exploreTermSec;
			OriginStackCount = petInfo.originStackCount;
			ExploreStackCount = petInfo.exploreStackCount;
			// Adding one decrease interval to the server's last check time turns it into the
			// moment of the next decrease.
			GFPointCheckTime = RsUtil.UnixTimeStampToDateTime(petInfo.gfPointCheckTime).AddSeconds(PET_GF_POINT_DECREASE_TIME);
			// Called before IsEquip is overwritten, so it compares the old equip state with the
			// new one.
			OnChangeEquipStaus(IsEquip, petInfo.isEquip);
			IsEquip = petInfo.isEquip;
			IsTemp = petInfo.isTemp;
			IsLocked = petInfo.isLocked;
			PetExp = petInfo.petExp;

			// 데이터 최종 셋팅
			if (PetData != null)
			{
				if (string.IsNullOrEmpty(PetName))
				{
					// A pet without a custom name shows the name from its data row.
					PetName = PetData.PetName;
				}
			}

			// 타이머 셋팅
			if (IsEquip == true)
			{
				// 기분이 나쁘지 않을 때만 탐험 타이머 동작
				if (ExploreStartTime.Year > 2000 && !IsAngry)
				    mPetExploreTimer.InitTimer(ExploreStartTime.AddSeconds(ExploreTermSec), OnExploreCompleteTimer);
			}
			// Timers for an unequipped pet are passed in paused, and CDPetTimer then keeps its
			// earlier callback and end time. The explore timer above starts only for an equipped
			// pet that is not angry and whose start time falls after the year 2000. Reading
			// IsAngry there also updates the stored angry state.
			mPetDefaultActTimer.InitTimer(DefaultActExpireTime, OnDefaultActCompleteTimer, !IsEquip);
			mPetFoodTimer.InitTimer(FoodExpireTime, OnFoodCompleteTimer, !IsEquip);
			mPetGFPointCheckTimer.InitTimer(GFPointCheckTime, OnGFPointCheckCompleteTimer, !IsEquip); // 장착하고 있을때만 체크

			// 몬스터 상태도 즉시 체크합니다.
			if (IsEquip == true && RsPetManager.MyPetAICtrl != null)
				RsPetManager.MyPetAICtrl.IsPetAngry = IsAngry;

			// 펫 그레이드
			PetGradeSpriteName = string.Format("icon_pet_grade_{0:00}", PetGrade);
			// The grade sprite name is zero-padded to two digits, so grade 3 gives
			// icon_pet_grade_03.
			PetGradeAtlasType = Type_AtlasType.UIATLAS;

			// 인지도 갱신
			UpdateGFPoint();
		}

		/// <summary>
		/// Fills the pet from an RsDBPet by copying its members into this object, then runs the
		/// same finishing steps as the other overload. PetExp is assigned after the copy, so the
		/// level is computed with the copied grade and evolution step.
		/// </summary>
		public void SetByDB(RsDBPet petInfo)
		{
			// 펫 데이터 셋팅
			OnChangeEquipStaus(IsEquip, petInfo.IsEquip);
			// OnChangeEquipStaus has already seen the old IsEquip before this copy overwrites it.
			RsNetFunction.CopyTo(this, petInfo);
			PetExp = petInfo.PetExp;

			// 데이터 최종 셋팅
			if (PetData != null)
			{
				if (string.IsNullOrEmpty(PetName))
				{
					PetName = PetData.PetName;
				}
			}

			// 타이머 셋팅
			if (IsEquip == true)
			{
				// 기분이 나쁘지 않을 때만 탐험 타이머 동작
				if (ExploreStartTime.Year > 2000 && !IsAngry)
					mPetExploreTimer.InitTimer(ExploreStartTime.AddSeconds(ExploreTermSec), OnExploreCompleteTimer);
			}
			mPetDefaultActTimer.InitTimer(DefaultActExpireTime, OnDefaultActCompleteTimer, !IsEquip);
			mPetFoodTimer.InitTimer(FoodExpireTime, OnFoodCompleteTimer, !IsEquip);
			mPetGFPointCheckTimer.InitTimer(GFPointCheckTime, OnGFPointCheckCompleteTimer, !IsEquip); // 장착하고 있을때만 체크

			// 몬스터 상태도 즉시 체크합니다.
			if (IsEquip == true && RsPetManager.MyPetAICtrl != null)
				RsPetManager.MyPetAICtrl.IsPetAngry = IsAngry;

			// 펫 그레이드
			PetGradeSpriteName = string.Format("icon_pet_grade_{0:00}", PetGrade);
			PetGradeAtlasType = Type_AtlasType.UIATLAS;

			// 인지도 갱신
			UpdateGFPoint();
		}

		/// <summary>
		/// Derives the displayed level, gauge and MAX flag from PetExp. PetExp is a running total,
		/// compared against each level row's cumulative threshold for the pet's grade and evolution
		/// step.
		/// </summary>
		private void UpdatePetLv()
		{
			// The last row of the level table gives the max level, or 30 if that row is null.
			int maxLevel = DBC_PetLvTable.GetAll().Last() != null ? DBC_PetLvTable.GetAll().Last().PetLv : 30;
			// At max evolution no level progress is shown. The level becomes 1, and current and
			// max experience are both set to the gap between the last two level rows, taken from
			// the step-4 columns because step 5 has none, so the gauge reads full.
			if (IsMaxEvolution)
			{
				DBC_PetLvTable maxLvTableInfo = DBC_PetLvTable.GetData(maxLevel - 1, true);
				DBC_PetLvTable curLvTableInfo = DBC_PetLvTable.GetData(maxLevel, true);
				if (curLvTableInfo != null)
				{
					int curEvolutionStep = PetEvolutionStep - 1;
					int maxLvMaxExp = GetPetExpByLvTable(maxLvTableInfo, PetGrade, curEvolutionStep);
					int curLvMaxExp = GetPetExpByLvTable(curLvTableInfo, PetGrade, curEvolutionStep);
					mPetLv = 1;
					PetExpCur = curLvMaxExp - maxLvMaxExp;
					PetExpMax = curLvMaxExp - maxLvMaxExp;
					IsMaxLv = true;
				}
			}
			else
			{
				// 계산 하기
				int curLv = 1;
				// Example with thresholds 100, 250 and 450 and PetExp 300: the first two rows are
				// reached, so the level is the second row's and prevExp is 250. The third row
				// breaks the loop with curExp 450, giving PetExpCur 50 and PetExpMax 200.
				int curExp = 0;
				int prevExp = 0;
				List<DBC_PetLvTable> petlvTableList = DBC_PetLvTable.GetAll();
				for (int i = 0; i < petlvTableList.Count; ++i)
				{
					curExp = GetPetExpByLvTable(petlvTableList[i], PetGrade, PetEvolutionStep);
					if (PetExp >= curExp)
					{
						curLv = petlvTableList[i].PetLv;
					}
					else
					{
						break;
					}
					// prevExp does not advance on the last row. Experience past the final
					// threshold therefore keeps prevExp at the second-to-last threshold and curExp
					// at the final one.
					if (i < petlvTableList.Count - 1)
						prevExp = curExp;
				}
				// 레벨과 경험치 셋팅
				mPetLv = curLv;
				PetExpCur = PetExp - prevExp;
				PetExpMax = curExp - prevExp;
				// MAX applies when the level reached equals the level of the last row. The level
				// text just below then shows MAX instead of a number.
				IsMaxLv = petlvTableList.Last() != null ? petlvTableList.Last().PetLv == curLv : curLv == maxLevel;
			}

			// 펫 레벨 텍스트 셋팅
			PetLvText = IsMaxLv ? "MAX" : PetLv.ToString();
		}

		/// <summary>
		/// Takes the first band whose inclusive range holds the point. If no band matches, the
		/// earlier name and description stay.
		/// </summary>
		public void UpdateGFPoint()
		{
			int gfPoint = PetGFPoint;

			// 인지도 정보 갱신
			List<DBC_PetGoodFeelingTable> petGFList = DBC_PetGoodFeelingTable.GetAll();
			for (int i = 0; i < petGFList.Count; ++i)
			{
				DBC_PetGoodFeelingTable tableInfo = petGFList[i];
				if (gfPoint >= tableInfo.PetGFMinValue && gfPoint <= tableInfo.PetGFMaxValue)
				{
					PetGFName = tableInfo.PetGFName;
					PetGFDesc = tableInfo.PetGFDesc;
					break;
				}
			}
			// Shifts the point by half the total span to place it on the gauge. Example with a
			// total of 5000: a point of -1000 shows as 1500 of 5000.
			PetGFPointCur = gfPoint + PetGFTotalPoint / 2; // GoodFeeling 포인트 계산시 연결성을 위해 중앙을 기준으로 옮긴다
			PetGFPointMax = PetGFTotalPoint;

			// 펫 상태 셋팅
			PetStatusType = gfPoint <= PET_GF_POINT_GOOD_MIN ? Type_PetStatus.BAD : Type_PetStatus.GOOD;
			// GOOD uses icon_property_NPClike and BAD uses the _01 variant.
			PetGFSpriteName = PetStatusType == Type_PetStatus.GOOD ? "icon_property_NPClike" : "icon_property_NPClike_01";
			PetGFAtlasType = Type_AtlasType.UIATLAS;
		}
		// 펫 경험치 가져오기
		private int GetPetExpByLvTable(DBC_PetLvTable dbcPetLvTable, int petGrade, int petEvolutionStep)
		{
			// Only grades 1 to 5 with evolution steps 1 to 4 map to a column. A null row or any
			// other pair returns 0. Example: grade 2 at step 3 reads PetG2E3to4Exp.
			if (dbcPetLvTable != null)
			{
				switch (petGrade)
				{
					case 1:
						{
							switch (petEvolutionStep)
							{
								case 1: return dbcPetLvTable.PetG1E1to2Exp;
								case 2: return dbcPetLvTable.PetG1E2to3Exp;
								case 3: return dbcPetLvTable.PetG1E3to4Exp;
								case 4: return dbcPetLvTable.PetG1E4to5Exp;
							}
						}
						break;
					case 2:
						{
							switch (petEvolutionStep)
							{
								case 1: return dbcPetLvTable.PetG2E1to2Exp;
								case 2: return dbcPetLvTable.PetG2E2to3Exp;
								case 3: return dbcPetLvTable.PetG2E3to4Exp;
								case 4: return dbcPetLvTable.PetG2E4to5Exp;
							}
						}
						break;
					case 3:
						{
							switch (petEvolutionStep)
							{
								case 1: return dbcPetLvTable.PetG3E1to2Exp;
								case 2: return dbcPetLvTable.PetG3E2to3Exp;
								case 3: return dbcPetLvTable.PetG3E3to4Exp;
								case 4: return dbcPetLvTable.PetG3E4to5Exp;
							}
						}
						break;
					case 4:
						{
							switch (petEvolutionStep)
							{
								case 1: return dbcPetLvTable.PetG4E1to2Exp;
								case 2: return dbcPetLvTable.PetG4E2to3Exp;
								case 3: return dbcPetLvTable.PetG4E3to4Exp;
								case 4: return dbcPetLvTable.PetG4E4to5Exp;
							}
						}
						break;
					case 5:
						{
							switch (petEvolutionStep)
							{
								case 1: return dbcPetLvTable.PetG5E1to2Exp;
								case 2: return dbcPetLvTable.PetG5E2to3Exp;
								case 3: return dbcPetLvTable.PetG5E3to4Exp;
								case 4: return dbcPetLvTable.PetG5E4to5Exp;
							}
						}
						break;
				}
			}
			return 0;
		}

		// 현재 펫의 버프타입 가져오기
		public Type_PetBuffType GetPetBuffType()
		{
			if (PetBuffInfo != null)
				return PetBuffInfo.PetBuffType;
			// Max is returned when there is no buff row.
			return Type_PetBuffType.Max;
		}
		// 전환 단계간의 버프정보(진화 단계가 올라가면, 자동 변경되는 버프 정보가 필요하므로, EV + 현재단계를 추가 정보로 사용한다)
		public int GetPetBuffPresetId(int addEvolutionStep = 0)
		{
			if (PetBuffInfo != null)
			{
				// addEvolutionStep lets callers look up a later stage: at step 2 with 1 added,
				// PetBuffEv3 is returned. A total outside 1 to 5, or a missing buff row, gives 0.
				switch (PetEvolutionStep + addEvolutionStep)
				{
					case 1: return PetBuffInfo.PetBuffEv1;
					case 2: return PetBuffInfo.PetBuffEv2;
					case 3: return PetBuffInfo.PetBuffEv3;
					case 4: return PetBuffInfo.PetBuffEv4;
					case 5: return PetBuffInfo.PetBuffEv5;
				}
			}
			return 0;
		}
		#endregion

		#region 기분, 행동
		public bool isCompleteExplore;
		// 탐험 완료
		void OnExploreCompleteTimer()
		{
			// The flag lets the callback act only once per exploration. It is cleared when the pet
			// is unequipped or turns angry.
			if (isCompleteExplore)
				return;
			isCompleteExplore = true;
			// 장착중일때만 풍선 아이콘 표시
			if (IsEquip)
				RsPetManager.Get.ShowExploreBallon(PetUid);
		}
		// 기본행동 완료
		void OnDefaultActCompleteTimer()
		{
			// 원격으로 열려있으면 그 화면 갱신
			if (CDPetCare.Get.Pet != null && CDPetCare.Get.Pet.PetUid == PetUid && RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Pet_Care) && RsUIMode.WindowPetCare.IsShowWindow)
			{
				// Refreshes the care window only when it is open and showing this same pet.
				RsUIMode.WindowPetCare.OnEndDefaultAction();
			}
		}
		// 먹이완료
		void OnFoodCompleteTimer()
		{
			// 원격으로 열려있으면 그 화면 갱신
			if (CDPetCare.Get.Pet != null && CDPetCare.Get.Pet.PetUid == PetUid &&  RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Pet_Care) && RsUIMode.WindowPetCare.IsShowWindow)
			{
				// Uses the same check as the default action callback, but ends the food display
				// instead.
				RsUIMode.WindowPetCare.OnEndGiveFood();
			}
		}
		// 인지도 체크시간 지남 : 한시간씩 지날때 마다 -10씩
		void OnGFPointCheckCompleteTimer()
		{
			// Example with a decrease of 10 and a minimum of -3000: -2995 becomes -3005, is
			// clamped to -3000, and the timer is not restarted. A point that stays at or above the
			// minimum instead moves the check time forward one interval and rearms this callback.
			int lastPetGFPoint = PetGFPoint; // 굿피링 셋팅전에 포인트 잠시 보관해 놓을곳

			// 1시간 경과
			PetGFPoint -= PET_GF_POINT_DECREASE_POINT;
			// 최소값체크
			if (PetGFPoint < PetGFMinPoint)
			{
				PetGFPoint = PetGFMinPoint;
			}
			else
			{
				GFPointCheckTime = GFPointCheckTime.AddSeconds(PET_GF_POINT_DECREASE_TIME);
				mPetGFPointCheckTimer.InitTimer(GFPointCheckTime, OnGFPointCheckCompleteTimer);
			}

			// 몬스터에게 펫 기분 던짐
			if (IsEquip && RsPetManager.MyPetAICtrl != null)
				RsPetManager.MyPetAICtrl.IsPetAngry = IsAngry;
			// 인지도 갱신
			if (lastPetGFPoint != PetGFPoint)
			{
				// Skipped when the point ends up where it started, as happens for a pet already at
				// the minimum, since the clamp restores it.
				UpdateGFPoint();
			}
		}

		/// <summary>
		/// Unequipping pauses the exploration timer and clears the completion flag, so a later
		/// exploration can show the balloon again. Equipping changes nothing here.
		/// </summary>
		void OnChangeEquipStaus(bool lastEquip, bool newEquip)
		{
			if (lastEquip && !newEquip)
			{
				mPetExploreTimer.IsPause = true;
				isCompleteExplore = false;
			}
			else if (!lastEquip && newEquip)
			{

			}
		}

		/// <summary>
		/// Acts only on a change from not angry to angry. Calming down does nothing here.
		/// </summary>
		void OnChagePetAngry(bool lastStatus, bool newStatus)
		{
			if (!lastStatus && newStatus)
			{
				// 펫이 돌아왓다 알림
				mPetExploreTimer.IsPause = true;
				isCompleteExplore = false;

				if (RsUIPanelFieldBalloon.Get != null)
					RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.PETBUFFGETITEM);
			}
		}
		#endregion
	}
	/// <summary>
	/// Adds a completion callback to CDTimer.
	/// </summary>
	public class CDPetTimer : CDTimer
	{
		public delegate void _OnCompleteCallBack();
		_OnCompleteCallBack OnCompleteCallBack;

		/// <summary>
		/// When paused, only the pause flag is set, and the callback and end time from any earlier
		/// call are kept. Otherwise the timer runs from the latest server packet time to
		/// completeTime.
		/// </summary>
		public void InitTimer(DateTime completeTime, _OnCompleteCallBack onCompleteCallBack, bool isPause = false)
		{
			IsPause = isPause;
			if (!IsPause)
			{
				OnCompleteCallBack = onCompleteCallBack;
				InitTimer(RsNetwork.PacketRecvServerTime, completeTime);
			}
		}

		/// <summary>
		/// The base completion runs first and then the stored callback. OnGFPointCheckCompleteTimer
		/// rearms this same timer from inside that callback.
		/// </summary>
		protected override void OnCompleteTimer()
		{
			// 타이머 끝
			base.OnCompleteTimer();

			// 함수 콜백
			if (OnCompleteCallBack != null)
				OnCompleteCallBack();
		}
	}
}
