/*
 * Keeps one player's pet collection and applies each pet action to it, checking table data and
 * currency and then changing pet state. RsDBPetHouse owns PetDic and copies the equipped pet's
 * uid, id and evolution step into its Equip fields, which EquipPet, KeepPet, EvolvePet and
 * ReleasePet keep in step. Taming takes three calls in order: PutFood rolls a species, grade and
 * buff into TammingPetInfo and flags success, CatchPet turns that flag into a temporary pet under
 * TempPetUid, and KeepPet makes that pet permanent. RsDBPet holds per-pet state and derives its
 * table rows, remaining cooldowns, exploration stacks and capped experience and GF points from
 * stored ids and times.
 */
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenteDex.Network
{
    /// <summary>
    /// 펫 하우스 DB 정보
    /// </summary>
    [Version(1)]
    public class RsDBPetHouse : RsDBVersion, ICloneable
    {
        /// <summary>
		/// 펫 진화 단계 최대 값
		/// </summary>
        public static readonly int PET_EVOLUTION_STEP_MAX = 5;

        /// <summary>
        /// 펫 정보 리스트
        /// </summary>
        public Dictionary<long, RsDBPet> PetDic = new Dictionary<long, RsDBPet>();

        /// <summary>
        /// 펫 테밍을 위한 가 펫 정보
        /// </summary>
        public RsDBTammingPet TammingPetInfo = new RsDBTammingPet();

        /// <summary>
        /// 테밍은 펫 정보
        /// </summary>
        public long TempPetUid;

        /// <summary>
        /// 장착 펫 Uid
        /// </summary>
        public long EquipPetUid;

        /// <summary>
        /// 장착 펫 Id
        /// </summary>
        public int EquipPetId;

        /// <summary>
        /// 장착 펫 진화단계
        /// </summary>
        public int EquipPetEvolutionStep;

        /// <summary>
        /// 펫 하우스 정보(펫 담당하우스)
        /// </summary>
        public int PetHouseId = 1;

        // ========================================================================
        /// <summary>
        /// 생성자
        /// </summary>
        public RsDBPetHouse()
        {
        }

        // ========================================================================
        /// <summary>
        /// 객체 복제
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field, so reference fields such as TammingPetInfo stay
            // shared with the original. PetDic alone is then replaced with the result of
            // RsNetFunction.DeepCopyDictionary instead of being left as the shared reference.
            RsDBPetHouse clone = (RsDBPetHouse)base.MemberwiseClone();
            clone.PetDic = RsNetFunction.DeepCopyDictionary<long, RsDBPet>(PetDic, null);
            return clone;
        }

        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            // Stays false unless at least one pet reports a change, so the result tells the caller
            // whether anything in the house changed.
            bool isDirty = false;

            // The non-generic enumerator yields each value as object, hence the as-cast and null
            // check below. The loop never stops early, so every pet is updated even after the
            // first change is found.
            System.Collections.IDictionaryEnumerator iter = PetDic.GetEnumerator();
            while (iter.MoveNext())
            {
                RsDBPet pet = iter.Value as RsDBPet;
                if (pet != null)
                {
                    if (pet.UpdateUserInfo(updateKind, dbUser))
                    {
                        isDirty = true;
                    }
                }
            }

            return isDirty;
        }

        /// <summary>
        /// Builds a new pet at evolution step 1 with zero experience and GF points but does not
        /// insert it; AddPet does that. The food and default-action expiry times are set to now, so
        /// both cooldowns read zero remaining seconds and the pet can act at once.
        /// </summary>
        public RsDBPet CreatePet(long petUid, int petId, int buffId, bool isTemp)
        {
            RsDBPet pet = new RsDBPet();

            pet.PetUid = petUid;
            pet.PetId = petId;
            pet.PetEvolutionStep = 1;
            pet.PetExp = 0;
            pet.PetGFPoint = 0;
            pet.PetBuffId = buffId;
            // PetData loads the table row for the PetId assigned above; when there is no row the
            // name is empty.
            pet.PetName = (pet.PetData != null) ? pet.PetData.PetName : string.Empty;
            pet.FreeChangeNameTime = 0;
            pet.DefaultActExpireTime = RsTimeSystem.UtcNow;
            pet.FoodItemId = 0;
            pet.FoodExpireTime = RsTimeSystem.UtcNow;
            pet.EvolutionStepAtExplore = 1;
            pet.ExploreStartTime = RsTimeSystem.MinValue;

            pet.ExploreStackCount = 0;
            // CurPetBuffPresetId is computed from PetBuffId and PetEvolutionStep, so both must be
            // assigned before this lookup. A missing preset falls back to a 60 second term and a
            // cap of 1 stack.
            DBC_PetBuffPresetData dbcPetBuffPreset = DBC_PetBuffPresetData.GetData(pet.CurPetBuffPresetId, true);
            pet.ExploreTermSec = (dbcPetBuffPreset != null) ? dbcPetBuffPreset.PBPBuffType1TermTime : 60;
            pet.OriginStackCount = (dbcPetBuffPreset != null) ? dbcPetBuffPreset.PBPBuffType1TermStack : 1;

            pet.GFPointCheckTime = RsTimeSystem.UtcNow;
            pet.GFPointCheckRemainTime = 0;

            pet.IsEquip = false;
            pet.IsTemp = isTemp;

            pet.IsLocked = false;

            return pet;
        }

        /// <summary>
        /// A uid that is already present is refused, and the existing pet is not replaced.
        /// </summary>
        public bool AddPet(long petUid, int petId, int buffId, bool isTemp)
        {
            if (PetDic.ContainsKey(petUid) == false)
            {
                PetDic.Add(petUid, CreatePet(petUid, petId, buffId, isTemp));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the uid is absent. It does not touch the Equip fields; ReleasePet
        /// clears those itself.
        /// </summary>
        public bool DelPet(long petUid)
        {
            if (PetDic.ContainsKey(petUid))
            {
                PetDic.Remove(petUid);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every lookup through here calls UpdateGFPoint on the pet before returning it. Code that
        /// reads PetDic directly skips that step.
        /// </summary>
        public RsDBPet GetPet(long petUid)
        {
            if (PetDic.ContainsKey(petUid))
            {
                PetDic[petUid].UpdateGFPoint();
                return PetDic[petUid];
            }
            return null;
        }

        /// <summary>
        /// 테밍용 펫 아이템 사용
        /// </summary>
        public RES_PUT_FOOD.eResult PutFood(int foodItemId)
        {
            // Resetting first means every failed path returns with isSucces false, so CatchPet
            // cannot use a stale roll.
            TammingPetInfo.Init();

            // The item's UseAloneValue is used as the pet food row id. Unlike GiveFood, this path
            // does not check the item's use type.
            DBC_ItemData dbcItem = DBC_ItemData.GetData(foodItemId, true);
            if (dbcItem != null)
            {
                DBC_PetFoodType dbcPetFood = DBC_PetFoodType.GetData(dbcItem.UseAloneValue, true);
                if (dbcPetFood != null)
                {
                    // 펫 정보 지정
                    if (dbcPetFood.PetSpawnUsePetID)
                    {
                        // With PetSpawnUsePetID set, the species is drawn uniformly from the
                        // food's own id list, and the grade then comes from that species' row.
                        int[] arrayPetIdList = dbcPetFood.PetSpawnPetIdListArray;
                        if ((arrayPetIdList != null) && (arrayPetIdList.Length > 0))
                        {
                            // The draw is used directly as an array index, so it must stay below
                            // Length.
                            TammingPetInfo.PetId = arrayPetIdList[RsNetRandom.CreateRandomNumber(0, arrayPetIdList.Length)];
                        }
                        else
                        {
                            return RES_PUT_FOOD.eResult.NotFoundPetIdArray;
                        }

                        DBC_PetData dbcPet = DBC_PetData.GetData(TammingPetInfo.PetId, true);
                        if (dbcPet != null)
                        {
                            TammingPetInfo.PetGrade = dbcPet.PetGrade;
                        }
                        else
                        {
                            return RES_PUT_FOOD.eResult.NotFoundPetData;
                        }
                    }
                    else
                    {
                        // Otherwise the grade is rolled by weight. With weights 50, 30, 15, 4 and
                        // 1 the total is 100. A draw of 85 is not below the cumulative sums 50 and
                        // 80 but is below 95, so grade 3 is chosen.
                        int[] aryPetTable = new int[] { dbcPetFood.PetSpawnRateGrade1, dbcPetFood.PetSpawnRateGrade2, dbcPetFood.PetSpawnRateGrade3, dbcPetFood.PetSpawnRateGrade4, dbcPetFood.PetSpawnRateGrade5 };
                        int maxValue = 0;
                        foreach (int cell in aryPetTable)
                        {
                            maxValue += cell;
                        }

                        int randValue = RsNetRandom.CreateRandomNumber(0, maxValue);
                        int compareValue = 0;

                        // If no cumulative sum exceeds the draw, for example when all weights are
                        // zero, PetGrade keeps the 0 set by Init.
                        for (int i = 0; i < aryPetTable.Length; i++)
                        {
                            compareValue += aryPetTable[i];
                            if (compareValue > randValue)
                            {
                                TammingPetInfo.PetGrade = i + 1;
                                break;
                            }
                        }

                        // The candidates are all table pets of the rolled grade that are marked
                        // PetSpawnUseFood. One is picked uniformly, and an empty list fails with
                        // NotFoundPetData.
                        List<DBC_PetData> DBC_PetList = DBC_PetData.GetAll();
                        List<DBC_PetData> DBC_PetGradeList = new List<DBC_PetData>();

                        if (DBC_PetList != null && DBC_PetList.Count > 0)
                        {
                            for (int i = 0; i < DBC_PetList.Count; i++)
                            {
                                if (DBC_PetList[i].PetGrade == TammingPetInfo.PetGrade && DBC_PetList[i].PetSpawnUseFood == true)
                                {
                                    DBC_PetGradeList.Add(DBC_PetList[i]);
                                }
                            }
                        }

                        if (DBC_PetGradeList != null && DBC_PetGradeList.Count > 0)
                        {
                            TammingPetInfo.PetId = DBC_PetGradeList[RsNetRandom.CreateRandomNumber(0, DBC_PetGradeList.Count)].PetId;
                        }
                        else
                        {
                            return RES_PUT_FOOD.eResult.NotFoundPetData;
                        }
                    }
                }
                else
                {
                    return RES_PUT_FOOD.eResult.NotFoundPetFoodData;
                }

                // Both spawn paths meet here. The buff is picked uniformly among buffs of the
                // rolled grade that are not marked PetRandomBuff.
                List<DBC_PetBuffInfo> DBC_petBuffList = DBC_PetBuffInfo.GetAll();
                List<DBC_PetBuffInfo> DBC_petGradeBuffList = new List<DBC_PetBuffInfo>();

                if (DBC_petBuffList != null && DBC_petBuffList.Count > 0)
                {
                    for (int i = 0; i < DBC_petBuffList.Count; i++)
                    {
                        if (DBC_petBuffList[i].PetBuffGrade == TammingPetInfo.PetGrade && DBC_petBuffList[i].PetRandomBuff == false)
                        {
                            DBC_petGradeBuffList.Add(DBC_petBuffList[i]);
                        }
                    }
                }

                if (DBC_petGradeBuffList != null && DBC_petGradeBuffList.Count > 0)
                {
                    TammingPetInfo.PetBuffId = DBC_petGradeBuffList[RsNetRandom.CreateRandomNumber(0, DBC_petGradeBuffList.Count)].PetBuffId;
                }
                else
                {
                    return RES_PUT_FOOD.eResult.NotFoundPetBuffData;
                }

                // This is the only place that sets the flag CatchPet requires.
                TammingPetInfo.isSucces = true;
                return RES_PUT_FOOD.eResult.Success;
            }

            return RES_PUT_FOOD.eResult.NotFoundPetFoodItemData;
        }

        /// <summary>
        /// 펫 포획하기
        /// </summary>
        public RES_CATCH_PET.eResult CatchPet(int petId, int buffId, int channelNumber)
        {
            // Only a successful PutFood roll that has not yet been caught is accepted.
            if (TammingPetInfo != null && TammingPetInfo.isSucces == true)
            {
                // The uid is the current UTC tick count. If a pet already holds that uid, AddPet
                // refuses and the call returns UnDefinedError with the roll still flagged.
                TempPetUid = RsTimeSystem.UtcNow.Ticks;
                if (AddPet(TempPetUid, TammingPetInfo.PetId, TammingPetInfo.PetBuffId, true))
                {
                    // Clearing the flag means one PutFood roll yields at most one pet.
                    TammingPetInfo.isSucces = false;
                    return RES_CATCH_PET.eResult.Success;
                }
            }
            return RES_CATCH_PET.eResult.UnDefinedError;
        }

        /// <summary>
        /// 포획한 펫 보관하기
        /// </summary>
        public RES_KEEP_PET.eResult KeepPet(long petUid, bool isEquip, ref Dictionary<long, RsDBPet> changedUserPetInfoMap)
        {
            // The caller's map is emptied first and then filled with each pet this call changes.
            changedUserPetInfoMap.Clear();

            // The pet kept is the one CatchPet stored under TempPetUid. It is entered into the map
            // under the petUid argument, and when equipping, that same argument becomes
            // EquipPetUid.
            RsDBPet pet = GetPet(TempPetUid);
            if (pet != null)
            {
                pet.IsTemp = false;
                pet.IsEquip = isEquip;
                changedUserPetInfoMap.Add(petUid, pet);

                if (isEquip)
                {
                    // Any previously equipped pet is unequipped and reported as changed before the
                    // Equip fields are pointed at the new pet.
                    RsDBPet dbPet = GetPet(EquipPetUid);
                    if (dbPet != null)
                    {
                        dbPet.IsEquip = false;
                        changedUserPetInfoMap.Add(EquipPetUid, dbPet);
                    }

                    EquipPetUid = petUid;
                    EquipPetId = pet.PetId;
                    EquipPetEvolutionStep = pet.PetEvolutionStep;
                }

                // After this, a repeat call looks up uid 0 instead of the kept pet.
                TempPetUid = 0;
                return RES_KEEP_PET.eResult.Success;
            }
            return RES_KEEP_PET.eResult.UnDefinedError;
        }

        /// <summary>
        /// 펫 Release 하기
        /// </summary>
        public RES_RELEASE_PET.eResult ReleasePet(long petUid, ref int petId, ref Dictionary<int, int> defaultRewardItemMap, ref Dictionary<int, int> rewardRareItemMap)
        {
            // Fills petId and both reward maps before deleting the pet. The maps are not cleared,
            // and default rewards are inserted with Add, which throws if an id is already present,
            // so the caller should pass maps that hold none of these ids.
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                petId = pet.PetId;
                DBC_PetData dbcPet = pet.PetData;
                if (dbcPet != null)
                {
                    // All five reward arrays must exist. Each id array must match its value array
                    // in length, and the rare rate array must match too; otherwise nothing is
                    // rewarded and the pet is kept.
                    if ((dbcPet.PetRewItemIdListArray == null) ||
                        (dbcPet.PetRewItemValueListArray == null) ||
                        (dbcPet.PetRewRareItemIdListArray == null) ||
                        (dbcPet.PetRewRareItemValueListArray == null) ||
                        (dbcPet.PetRewRareItemRateListArray == null))
                    {
                        return RES_RELEASE_PET.eResult.PetDataArrayNullCheckError;
                    }

                    if ((dbcPet.PetRewItemIdListArray.Length != dbcPet.PetRewItemValueListArray.Length) ||
                        (dbcPet.PetRewRareItemIdListArray.Length != dbcPet.PetRewRareItemValueListArray.Length) ||
                        (dbcPet.PetRewRareItemIdListArray.Length != dbcPet.PetRewRareItemRateListArray.Length))
                    {
                        return RES_RELEASE_PET.eResult.PetDataArrayLengthCheckError;
                    }

                    for (int i = 0; i < dbcPet.PetRewItemIdListArray.Length; i++)
                    {
                        defaultRewardItemMap.Add(dbcPet.PetRewItemIdListArray[i], dbcPet.PetRewItemValueListArray[i]);
                    }

                    // Each rare entry is rolled PetRewRareItemLoopCnt times against
                    // PetRewRareItemRateMax. With a rate max of 100, a rate of 30, a loop count of
                    // 3 and a value of 2, each draw below 30 adds 2, so one entry yields 0, 2, 4
                    // or 6 of that item. Repeated ids accumulate.
                    for (int i = 0; i < dbcPet.PetRewRareItemIdListArray.Length; i++)
                    {
                        for (int j = 0; j < dbcPet.PetRewRareItemLoopCnt; j++)
                        {
                            int rareItemPercent = RsNetRandom.CreateRandomNumber(0, dbcPet.PetRewRareItemRateMax);
                            if (rareItemPercent < dbcPet.PetRewRareItemRateListArray[i])
                            {
                                int rareItemId = dbcPet.PetRewRareItemIdListArray[i];
                                if (rewardRareItemMap.ContainsKey(rareItemId))
                                {
                                    rewardRareItemMap[rareItemId] += dbcPet.PetRewRareItemValueListArray[i];
                                }
                                else
                                {
                                    rewardRareItemMap.Add(rareItemId, dbcPet.PetRewRareItemValueListArray[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    return RES_RELEASE_PET.eResult.NotFoundPetData;
                }

                // The pet is removed only after the rewards have been filled in; an earlier error
                // return keeps the pet. A locked pet is kept; releasing the equipped pet clears
                // the equip fields.
                if (pet.IsLocked || DelPet(petUid) == false)
                {
                    return RES_RELEASE_PET.eResult.DelPetError;
                }
                if (EquipPetUid == petUid)
                {
                    EquipPetUid = 0;
                    EquipPetId = 0;
                    EquipPetEvolutionStep = 0;
                }

                return RES_RELEASE_PET.eResult.Success;
            }

            return RES_RELEASE_PET.eResult.NotFoundPetInfo;
        }

        /// <summary>
        /// 펫에게 일상 행위를 식사시키기
        /// </summary>
        public RES_DO_DEFAULT_ACTION.eResult DoDefaultAction(long petUid, int foodPresetId)
        {
            // The default action has its own cooldown, separate from the food cooldown that
            // GiveFood uses.
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                if (pet.DefaultActExpireRemainSeconds > 0)
                {
                    return RES_DO_DEFAULT_ACTION.eResult.RemainTimeError;
                }

                // Here foodPresetId is the pet food row id itself, not an item id. The action adds
                // GF points but no experience.
                DBC_PetFoodType dbcPetFood = DBC_PetFoodType.GetData(foodPresetId, true);
                if (dbcPetFood != null)
                {
                    // TimeSpan(0, 0, s) is s seconds, so a PetEatCoolTime of 300 blocks the next
                    // action for five minutes.
                    pet.DefaultActExpireTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, dbcPetFood.PetEatCoolTime);
                    pet.AddGFPoint(dbcPetFood.PetEatAddGFPoint);

                    return RES_DO_DEFAULT_ACTION.eResult.Success;
                }
                return RES_DO_DEFAULT_ACTION.eResult.NotFoundPetFoodData;
            }
            return RES_DO_DEFAULT_ACTION.eResult.NotFoundPetInfo;
        }

        /// <summary>
        /// 펫에게 아이템 먹이기
        /// </summary>
        public RES_GIVE_FOOD.eResult GiveFood(long petUid, int foodItemId)
        {
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                // Feeding is refused while the previous meal's cooldown has any time left.
                if (pet.FoodExpireRemainSeconds > 0)
                {
                    return RES_GIVE_FOOD.eResult.RemainTimeError;
                }

                DBC_ItemData dbcItem = DBC_ItemData.GetData(foodItemId, true);
                // The item must have use type PETFOOD. Its UseAloneValue then selects the pet food
                // row, which sets the cooldown, the experience and the GF points.
                if ((dbcItem != null) && (dbcItem.UseAloneType == Type_ItemUseAloneType.PETFOOD))
                {
                    DBC_PetFoodType dbcPetFood = DBC_PetFoodType.GetData(dbcItem.UseAloneValue, true);
                    if (dbcPetFood != null)
                    {
                        pet.FoodItemId = foodItemId;
                        pet.FoodExpireTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, dbcPetFood.PetEatCoolTime);
                        // AddExp caps experience at the requirement for the current step, and
                        // AddGFPoint clamps the total to between -5000 and 5000.
                        pet.AddExp(dbcPetFood.PetEatAddExp);
                        pet.AddGFPoint(dbcPetFood.PetEatAddGFPoint);
                        return RES_GIVE_FOOD.eResult.Success;
                    }
                    return RES_GIVE_FOOD.eResult.NotFoundPetFoodData;
                }
                return RES_GIVE_FOOD.eResult.InvalidFoodItemId;
            }
            return RES_GIVE_FOOD.eResult.NotFoundPetInfo;
        }

        /// <summary>
        /// 펫 밥 주기 쿨타임 스킵
        /// </summary>
        public RES_PASS_PET_FOOD_COOL_TIME.eResult PassPetFoodCoolTime(long petUid, RsDBUser dbUser)
        {
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                // The CASH price is computed from the seconds left on the food cooldown. Payment
                // is checked and taken before the cooldown is cleared, and if payment is refused
                // the pet is left unchanged.
                int price = RsUtil.GetResetCoolTimePrice(pet.FoodExpireRemainSeconds);
                if (dbUser.Profile.IsCanPayment(Ref_PriceType.CASH, price))
                {
                    dbUser.Profile.PaymentPrice(Ref_PriceType.CASH, price);
                }
                else
                {
                    return RES_PASS_PET_FOOD_COOL_TIME.eResult.NotEnoughPayment;
                }

                // Setting FoodExpireTime to now makes FoodExpireRemainSeconds zero, so GiveFood
                // can run at once.
                pet.FoodItemId = 0;
                pet.FoodExpireTime = RsTimeSystem.UtcNow;
                return RES_PASS_PET_FOOD_COOL_TIME.eResult.Success;
            }
            return RES_PASS_PET_FOOD_COOL_TIME.eResult.NotFoundPetInfo;
        }

        /// <summary>
        /// 펫 진화
        /// </summary>
        public RES_EVOLVE_PET.eResult EvolvePet(long petUid, int nextEvolutionStep, RsDBUser dbUser)
        {
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                // The requested step must be exactly one above the current step, and this is
                // checked before the cap. A pet at step 5 that asks for step 6 passes this check
                // and is then refused by the maximum check.
                if (pet.PetEvolutionStep + 1 != nextEvolutionStep)
                {
                    return RES_EVOLVE_PET.eResult.InvalidNextStep;
                }

                if (pet.PetEvolutionStep >= PET_EVOLUTION_STEP_MAX)
                {
                    return RES_EVOLVE_PET.eResult.AlreadyMaxEvolutionStep;
                }

                // The evolution row is the first one whose PetGrade matches the pet's grade, which
                // is read from PetData.
                DBC_PetEvolutionInfo dbcPetEvolutionInfo = DBC_PetEvolutionInfo.GetAll().Find(d => d.PetGrade == pet.PetGrade);
                if (dbcPetEvolutionInfo == null)
                {
                    return RES_EVOLVE_PET.eResult.NotFoundEvolutionData;
                }

                List<int> listItemId = new List<int>();
                List<int> listItemValue = new List<int>();
                Ref_PriceType priceType = Ref_PriceType.GOLD;
                int priceValue = 0;

                // Each case copies the item costs and the price for moving from the current step
                // to the next. A step outside 1 to 4 matches no case, which leaves no items and a
                // GOLD price of 0.
                switch (pet.PetEvolutionStep)
                {
                    case 1:
                        listItemId.AddRange(dbcPetEvolutionInfo.PetEv1To2ItemIdListArray);
                        listItemValue.AddRange(dbcPetEvolutionInfo.PetEv1To2ItemValueListArray);
                        priceType = dbcPetEvolutionInfo.PetEv1To2BuyPriceType;
                        priceValue = dbcPetEvolutionInfo.PetEv1To2BuyPriceValue;
                        break;

                    case 2:
                        listItemId.AddRange(dbcPetEvolutionInfo.PetEv2To3ItemIdListArray);
                        listItemValue.AddRange(dbcPetEvolutionInfo.PetEv2To3ItemValueListArray);
                        priceType = dbcPetEvolutionInfo.PetEv2To3BuyPriceType;
                        priceValue = dbcPetEvolutionInfo.PetEv2To3BuyPriceValue;
                        break;

                    case 3:
                        listItemId.AddRange(dbcPetEvolutionInfo.PetEv3To4ItemIdListArray);
                        listItemValue.AddRange(dbcPetEvolutionInfo.PetEv3To4ItemValueListArray);
                        priceType = dbcPetEvolutionInfo.PetEv3To4BuyPriceType;
                        priceValue = dbcPetEvolutionInfo.PetEv3To4BuyPriceValue;
                        break;

                    case 4:
                        listItemId.AddRange(dbcPetEvolutionInfo.PetEv4To5ItemIdListArray);
                        listItemValue.AddRange(dbcPetEvolutionInfo.PetEv4To5ItemValueListArray);
                        priceType = dbcPetEvolutionInfo.PetEv4To5BuyPriceType;
                        priceValue = dbcPetEvolutionInfo.PetEv4To5BuyPriceValue;
                        break;
                }

                // Currency is checked and taken before any items are subtracted.
                if (dbUser.Profile.IsCanPayment(priceType, priceValue))
                {
                    dbUser.Profile.PaymentPrice(priceType, priceValue);
                }
                else
                {
                    return RES_EVOLVE_PET.eResult.NotEnoughPayment;
                }

                // Items are subtracted in pairs by index; an id with no matching value entry is
                // skipped.
                for (int i = 0; i < listItemId.Count; ++i)
                {
                    if (i < listItemValue.Count)
                    {
                        dbUser.Inventory.SubtractItem(listItemId[i], listItemValue[i]);
                    }
                }

                // Experience restarts at 0 for the new step, and EquipPetEvolutionStep is updated
                // if this is the equipped pet.
                pet.PetExp = 0;
                pet.PetEvolutionStep++;
                if (EquipPetUid == petUid)
                {
                    EquipPetEvolutionStep = pet.PetEvolutionStep;
                }

                return RES_EVOLVE_PET.eResult.Success;
            }
            return RES_EVOLVE_PET.eResult.NotFoundPetInfo;
        }

        /// <summary>
        /// 펫 이름 변경
        /// </summary>
        public RES_CHANGE_PET_NAME.eResult ChangePetName(long petUid, bool isFree, string petName, RsDBUser dbUser)
        {
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                // The free rename can be used once. A FreeChangeNameTime of 0 means it is unused,
                // and storing the current UTC ticks marks it spent. A paid rename costs 10 in
                // CASH. In both cases the name is stored as given.
                if (isFree)
                {
                    if (pet.FreeChangeNameTime == 0)
                    {
                        pet.FreeChangeNameTime = RsTimeSystem.UtcNow.Ticks;
                    }
                    else
                    {
                        return RES_CHANGE_PET_NAME.eResult.NotFreeChangeNameTime;
                    }
                }
                else
                {
                    if (dbUser.Profile.IsCanPayment(Ref_PriceType.CASH, 10))
                    {
                        dbUser.Profile.PaymentPrice(Ref_PriceType.CASH, 10);
                    }
                    else
                    {
                        return RES_CHANGE_PET_NAME.eResult.NotEnoughPayment;
                    }
                }

                pet.PetName = petName;
                return RES_CHANGE_PET_NAME.eResult.Success;
            }
            return RES_CHANGE_PET_NAME.eResult.NotFoundPet;
        }

        /// <summary>
        /// 펫 장비 장착/해제
        /// </summary>
        public RES_EQUIP_PET.eResult EquipPet(long petUid, bool isEquip, ref Dictionary<long, RsDBPet> changedUserPetInfoMap)
        {
            // The returned map lists every pet whose IsEquip this call changes: the previous and
            // the new pet when equipping, and the unequipped pet when unequipping.
            changedUserPetInfoMap.Clear();

            if (isEquip == true)
            {
                // This request is refused before any state changes, so the same uid is never
                // entered twice into the map.
                if (EquipPetUid == petUid)
                {
                    return RES_EQUIP_PET.eResult.AlreadyEquipPet;
                }
                else
                {
                    // 기존 장착 장비 해제 처리 
                    RsDBPet prevPet = GetPet(EquipPetUid);
                    if (prevPet != null)
                    {
                        prevPet.IsEquip = false;
                        changedUserPetInfoMap.Add(EquipPetUid, prevPet);
                    }

                    // On success the Equip fields are copied from the newly equipped pet.
                    RsDBPet pet = GetPet(petUid);
                    if (pet != null)
                    {
                        pet.IsEquip = true;
                        EquipPetUid = petUid;
                        EquipPetId = pet.PetId;
                        EquipPetEvolutionStep = pet.PetEvolutionStep;
                        changedUserPetInfoMap.Add(petUid, pet);
                    }
                    else
                    {
                        return RES_EQUIP_PET.eResult.NotFoundPet;
                    }
                }
            }
            else
            {
                // 펫 해제
                if (EquipPetUid != petUid)
                {
                    return RES_EQUIP_PET.eResult.NotEquipPet;
                }
                else
                {
                    // Only the equipped uid can be unequipped. The pet is read straight from
                    // PetDic, so UpdateGFPoint is not called, and the Equip fields are reset to 0
                    // afterwards.
                    if (PetDic.ContainsKey(EquipPetUid))
                    {
                        PetDic[EquipPetUid].IsEquip = false;
                        changedUserPetInfoMap.Add(EquipPetUid, PetDic[EquipPetUid]);
                    }
                    else
                    {
                        return RES_EQUIP_PET.eResult.NotFoundEquipPet;
                    }

                    EquipPetUid = 0;
                    EquipPetId = 0;
                    EquipPetEvolutionStep = 0;
                }
            }

            return RES_EQUIP_PET.eResult.Success;
        }

        /// <summary>
        /// 펫 하우스 확장
        /// </summary>
        public RES_EXPEND_PET_HOUSE.eResult ExpendPetHouse(int nextPetHouseId, RsDBUser dbUser)
        {
            // Houses are bought one at a time: the requested id must be the current PetHouseId
            // plus one, and PetHouseId starts at 1. The table row for that id sets the price,
            // which is paid before PetHouseId advances.
            if (nextPetHouseId != PetHouseId + 1)
            {
                return RES_EXPEND_PET_HOUSE.eResult.InvalidNextId;
            }

            DBC_PetHouseExpend dbcPetHouse = DBC_PetHouseExpend.GetData(nextPetHouseId, false);
            if (dbcPetHouse == null)
            {
                return RES_EXPEND_PET_HOUSE.eResult.NotFoundExpendData;
            }

            if (dbUser.Profile.IsCanPayment(dbcPetHouse.PetHouseBuyPriceType, dbcPetHouse.PetHouseBuyPriceValue))
            {
                dbUser.Profile.PaymentPrice(dbcPetHouse.PetHouseBuyPriceType, dbcPetHouse.PetHouseBuyPriceValue);
            }
            else
            {
                return RES_EXPEND_PET_HOUSE.eResult.NotEnoughPayment;
            }

            PetHouseId = nextPetHouseId;
            return RES_EXPEND_PET_HOUSE.eResult.Success;
        }

        /// <summary>
        /// 펫 탐색 보상 획득
        /// </summary>
        public RES_CONFIRM_EXPLORE_PET.eResult ConfirmExplorePet(long petUid, ref Dictionary<int, int> rewardItemInfo, RsDBUser dbUser)
        {
            // Stacks are recomputed from elapsed time first, so the rewards reflect the moment of
            // claiming.
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                pet.UpdateExploreStackCount();

                if (pet.ExploreStackCount <= 0)
                {
                    return RES_CONFIRM_EXPLORE_PET.eResult.StackCountZeroError;
                }

                // The reward table comes from the evolution step stored when exploration began,
                // not from the current step. If there is no preset row, no rewards are added, yet
                // exploration still restarts and Success is returned.
                DBC_PetBuffPresetData dbcPetBuffPreset = DBC_PetBuffPresetData.GetData(pet.ExplorePetBuffPresetId, true);
                if (dbcPetBuffPreset != null)
                {
                    int arrayPos = 0;
                    // Each stack draws one index into the item list and adds that entry's count.
                    // With 3 stacks, counts of 5 and 2 for two items, and draws of 0, 1 and 0, the
                    // first item gains 10 and the second gains 2. An index with no count entry
                    // adds nothing, and the caller's map is added to rather than cleared.
                    for (int i = 0; i < pet.ExploreStackCount; ++i)
                    {
                        arrayPos = RsNetRandom.CreateRandomNumber(0, dbcPetBuffPreset.PBPBuffType1ItemIdListArray.Length);
                        if (arrayPos < dbcPetBuffPreset.PBPBuffType1CntListArray.Length)
                        {
                            int rewardItemId = dbcPetBuffPreset.PBPBuffType1ItemIdListArray[arrayPos];
                            if (rewardItemInfo.ContainsKey(rewardItemId))
                            {
                                rewardItemInfo[rewardItemId] += dbcPetBuffPreset.PBPBuffType1CntListArray[arrayPos];
                            }
                            else
                            {
                                rewardItemInfo.Add(rewardItemId, dbcPetBuffPreset.PBPBuffType1CntListArray[arrayPos]);
                            }
                        }
                    }
                }

                // Exploration restarts now, with the current step recorded and the stack count
                // cleared.
                pet.EvolutionStepAtExplore = pet.PetEvolutionStep;
                pet.ExploreStartTime = RsTimeSystem.UtcNow;
                pet.ExploreStackCount = 0;

                return RES_CONFIRM_EXPLORE_PET.eResult.Success;
            }
            return RES_CONFIRM_EXPLORE_PET.eResult.NotFoundPetInfo;
        }

        /// <summary>
        /// 펫 잠금
        /// </summary>
        public RES_LOCK_PET.eResult LockPet(long petUid)
        {
            // A locked pet cannot be released by ReleasePet. Locking a pet that is already locked
            // returns AlreayLocked and changes nothing.
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                if (pet.IsLocked == true)
                {
                    return RES_LOCK_PET.eResult.AlreayLocked;
                }
                pet.IsLocked = true;
            }
            else
            {
                return RES_LOCK_PET.eResult.NotFoundPet;
            }

            return RES_LOCK_PET.eResult.Success;
        }

        /// <summary>
        /// 펫 잠금 해제
        /// </summary>
        public RES_UN_LOCK_PET.eResult UnLockPet(long petUid)
        {
            // Reverses LockPet; unlocking a pet that is already unlocked returns AlreayUnLocked.
            RsDBPet pet = GetPet(petUid);
            if (pet != null)
            {
                if (pet.IsLocked == false)
                {
                    return RES_UN_LOCK_PET.eResult.AlreayUnLocked;
                }
                pet.IsLocked = false;
            }
            else
            {
                return RES_UN_LOCK_PET.eResult.NotFoundPet;
            }

            return RES_UN_LOCK_PET.eResult.Success;
        }
    }

    /// <summary>
    /// Holds one PutFood roll until CatchPet consumes it. isSucces is the only sign that PetId,
    /// PetGrade and PetBuffId form a complete roll.
    /// </summary>
    [Version(1)]
    public class RsDBTammingPet : RsDBVersion
    {
        public int PetId;
        public int PetGrade;
        public int PetBuffId;
        public bool isSucces;

        public RsDBTammingPet()
        {
            Init();
        }

        /// <summary>
        /// Zeroes the roll; PutFood calls this before every attempt.
        /// </summary>
        public void Init()
        {
            PetId = 0;
            PetGrade = 0;
            PetBuffId = 0;
            isSucces = false;
        }
    }

    /// <summary>
    /// One owned pet. Its table rows are loaded lazily and fetched again when PetId or PetBuffId
    /// changes, and its cooldowns, exploration stacks and caps are derived from stored times and
    /// those rows.
    /// </summary>
    [Version(1)]
    public class RsDBPet : RsDBVersion, ICloneable
    {
        /// <summary>
        /// Caches for PetData and PetBuffInfo; each is reloaded when its id no longer matches the
        /// pet's current id.
        /// </summary>
        private DBC_PetData mPetData;
        private DBC_PetBuffInfo mPetBuffInfo;

        public long PetUid;
        public int PetId;
        public int PetEvolutionStep; // 진화 단계
        public int PetGFPoint;
        public int PetBuffId;
        public string PetName;
        public long FreeChangeNameTime;
        public DateTime DefaultActExpireTime;
        public int FoodItemId;
        public DateTime FoodExpireTime;
        public int EvolutionStepAtExplore;
        public DateTime ExploreStartTime;
        /// <summary>
        /// The seconds per exploration stack and the stack cap, both set from the buff preset in
        /// CreatePet.
        /// </summary>
        public int ExploreTermSec;
        public int OriginStackCount;
        public int ExploreStackCount;
        public Dictionary<int, int> ExploreStackItemDic = new Dictionary<int, int>();
        public DateTime GFPointCheckTime;
        public bool IsEquip;
        public bool IsTemp;
        public int PetExp;
        public int GFPointCheckRemainTime;
        public bool IsLocked;

        public RsDBPet()
        {
        }

        /// <summary>
        /// The row is reloaded whenever the cache is empty or belongs to another PetId, so changing
        /// PetId needs no manual reset. A null lookup is tried again on the next read.
        /// </summary>
        public DBC_PetData PetData
        {
            get
            {
                if (mPetData == null || mPetData.PetId != PetId)
                    mPetData = DBC_PetData.GetData(PetId, true);
                return mPetData;
            }
        }

        public int PetGrade
        {
            get
            {
                DBC_PetData dbcPetData = PetData;
                return (dbcPetData != null) ? dbcPetData.PetGrade : 1; // 1급을 기본으로 한다.
            }
        }

        public DBC_PetBuffInfo PetBuffInfo
        {
            get
            {
                if (mPetBuffInfo == null || mPetBuffInfo.PetBuffId != PetBuffId)
                    mPetBuffInfo = DBC_PetBuffInfo.GetData(PetBuffId, true);
                return mPetBuffInfo;
            }
        }

        /// <summary>
        /// The preset for the current step. ExplorePetBuffPresetId uses the step recorded when
        /// exploration started.
        /// </summary>
        public int CurPetBuffPresetId
        {
            get { return GetPetBuffPresetId(PetEvolutionStep); }
        }

        public int ExplorePetBuffPresetId
        {
            get { return GetPetBuffPresetId(EvolutionStepAtExplore); }
        }

        /// <summary>
        /// Remaining seconds are clamped at 0, so an expired cooldown reads 0 instead of a negative
        /// value.
        /// </summary>
        public float DefaultActExpireRemainSeconds
        {
            get { return Mathf.Max(0, (float)(DefaultActExpireTime - RsTimeSystem.UtcNow).TotalSeconds); }
        }

        public float FoodExpireRemainSeconds
        {
            get { return Mathf.Max(0, (float)(FoodExpireTime - RsTimeSystem.UtcNow).TotalSeconds); }
        }

        /// <summary>
        /// Time left until one exploration term after ExploreStartTime has passed; 0 once a term
        /// has elapsed.
        /// </summary>
        public float ExploreRemainSeconds
        {
            get
            {
                DateTime dt = ExploreStartTime + new TimeSpan(0, 0, ExploreTermSec);
                return Mathf.Max(0, (float)(dt - RsTimeSystem.UtcNow).TotalSeconds);
            }
        }

        /// <summary>
        /// The GF check period is fixed at 3600 seconds, one hour, counted from GFPointCheckTime.
        /// </summary>
        public float GFPointCheckRemainSeconds
        {
            get
            {
                DateTime dt = GFPointCheckTime + new TimeSpan(0, 0, 3600);
                return Mathf.Max(0, (float)(dt - RsTimeSystem.UtcNow).TotalSeconds);
            }
        }

        // ========================================================================
        /// <summary>
        /// 객체 복제
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone leaves ExploreStackItemDic and the cached table rows shared with the
            // original.
            return base.MemberwiseClone();
        }

        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            bool isDirty = false;

            // Runs only when the PetTime flag is set in updateKind; with other flags the pet is
            // unchanged and false is returned.
            if ((updateKind & eRsDBUpdate.PetTime) == eRsDBUpdate.PetTime)
            {
                // Once a full term has passed, stacks are recomputed and the pet is reported as
                // changed.
                if (ExploreRemainSeconds <= 0)
                {
                    UpdateExploreStackCount();
                    isDirty = true;
                }
                if (GFPointCheckRemainSeconds <= 0)
                {
                    UpdateGFPoint();
                    isDirty = true;
                }
            }
            return isDirty;
        }

        /// <summary>
        /// 펫 하우스 탐색
        /// </summary>
        public void UpdateExploreStackCount()
        {
            // Whole terms elapsed since ExploreStartTime become stacks. With a 60 second term, 250
            // seconds give 4 stacks, and the total is capped at OriginStackCount.
            float sec = (float)(RsTimeSystem.UtcNow - ExploreStartTime).TotalSeconds;
            // ExploreTermSec must be positive: a zero term gives an infinite float, and converting
            // that to int gives an unspecified value. Only the upper end is capped, so a start
            // time in the future can give a negative count.
            int plusStackCount = (int)(sec / ExploreTermSec);
            ExploreStackCount = plusStackCount;

            if (ExploreStackCount > OriginStackCount)
            {
                ExploreStackCount = OriginStackCount;
            }
        }

        public void UpdateGFPoint()
        {
        }

        /// <summary>
        /// 펫 버프 프리셋 ID 가져오기
        /// </summary>
        public int GetPetBuffPresetId(int petEvolutionStep)
        {
            // Maps evolution steps 1 to 5 to the buff row's PetBuffEv columns. A missing buff row
            // or any other step gives preset id 0.
            DBC_PetBuffInfo dbcPetBuff = PetBuffInfo;
            if (dbcPetBuff != null)
            {
                switch (petEvolutionStep)
                {
                    case 1: return dbcPetBuff.PetBuffEv1;
                    case 2: return dbcPetBuff.PetBuffEv2;
                    case 3: return dbcPetBuff.PetBuffEv3;
                    case 4: return dbcPetBuff.PetBuffEv4;
                    case 5: return dbcPetBuff.PetBuffEv5;
                }
            }
            return 0;
        }

        public void AddExp(int addExp)
        {
            // Experience is added first and then capped at the requirement for the next evolution,
            // taken from the last row of the level table. At grade 2 and step 3 with a requirement
            // of 500, a pet with 480 experience that gains 50 is capped at 500. Last() throws on
            // an empty table, so the table must have at least one row.
            PetExp += addExp;

            // 다음 레벨 필요 경험치를 구한다.
            DBC_PetLvTable dbcPetLv = DBC_PetLvTable.GetAll().Last();
            if (dbcPetLv != null)
            {
                // At step 5, or for a grade outside 1 to 5, the requirement is 0, so experience is
                // held at 0.
                int nextExp = GetPetExpByLvTable(dbcPetLv, PetGrade, PetEvolutionStep);
                if (PetExp > nextExp)
                {
                    PetExp = nextExp;
                }
            }
        }

        /// <summary>
        /// Picks the requirement column by grade and then by step. Combinations with no matching
        /// case fall through and return 0.
        /// </summary>
        private int GetPetExpByLvTable(DBC_PetLvTable dbcPetLvTable, int petGrade, int petEvolutionStep)
        {
            if (dbcPetLvTable != null)
            {
                switch (petGrade)
                {
                    case 1:
                        switch (petEvolutionStep)
                        {
                            case 1: return dbcPetLvTable.PetG1E1to2Exp;
                            case 2: return dbcPetLvTable.PetG1E2to3Exp;
                            case 3: return dbcPetLvTable.PetG1E3to4Exp;
                            case 4: return dbcPetLvTable.PetG1E4to5Exp;
                        }
                        break;

                    case 2:
                        switch (petEvolutionStep)
                        {
                            case 1: return dbcPetLvTable.PetG2E1to2Exp;
                            case 2: return dbcPetLvTable.PetG2E2to3Exp;
                            case 3: return dbcPetLvTable.PetG2E3to4Exp;
                            case 4: return dbcPetLvTable.PetG2E4to5Exp;
                        }
                        break;

                    case 3:
                        switch (petEvolutionStep)
                        {
                            case 1: return dbcPetLvTable.PetG3E1to2Exp;
                            case 2: return dbcPetLvTable.PetG3E2to3Exp;
                            case 3: return dbcPetLvTable.PetG3E3to4Exp;
                            case 4: return dbcPetLvTable.PetG3E4to5Exp;
                        }
                        break;

                    case 4:
                        switch (petEvolutionStep)
                        {
                            case 1: return dbcPetLvTable.PetG4E1to2Exp;
                            case 2: return dbcPetLvTable.PetG4E2to3Exp;
                            case 3: return dbcPetLvTable.PetG4E3to4Exp;
                            case 4: return dbcPetLvTable.PetG4E4to5Exp;
                        }
                        break;

                    case 5:
                        switch (petEvolutionStep)
                        {
                            case 1: return dbcPetLvTable.PetG5E1to2Exp;
                            case 2: return dbcPetLvTable.PetG5E2to3Exp;
                            case 3: return dbcPetLvTable.PetG5E3to4Exp;
                            case 4: return dbcPetLvTable.PetG5E4to5Exp;
                        }
                        break;
                }
            }
            return 0;
        }

        public void AddGFPoint(int addGFPoint)
        {
            // The sum is clamped to the range -5000 to 5000; for example, 4900 plus 300 gives
            // 5000.
            PetGFPoint += addGFPoint;

            // 경계 체크
            if (PetGFPoint < -5000)
            {
                PetGFPoint = -5000;
            }
            else if (PetGFPoint > 5000)
            {
                PetGFPoint = 5000;
            }
        }
    }
}
