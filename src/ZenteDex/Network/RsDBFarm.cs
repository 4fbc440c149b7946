/*
 * Holds one farm plot's saved state and the server-side rules that move it from planting to
 * harvest. InitFarming sets the plot to Producing, works out the completion time from the table
 * growth time and user buffs, then calls CalculateProduceItem, which rolls rare, bonus and quest
 * items into RareItemDic and computes RewardUserExp. UpdateUserInfo, once time has run out, or a
 * paid DoFarmingComplete switches the state to Complete. DoHarvestReward then grants the table
 * items, each RareItemDic entry and RewardUserExp. Between planting and harvest, DoUseAmpoule can
 * change the exp, the completion time and RareItemDic.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// 2016-11-18~(버전 1) 농장DB 버전
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBFarm : RsDBVersion, System.ICloneable
    {
        /// <summary>
        /// Result codes from DoHarvestReward and DoFarmingComplete; each failure code names the
        /// first check that rejected the request.
        /// </summary>
        public enum eFarmResult
        {
            Success = 0,
            NotFarmingObject = 1,
            NotFarmingComplete = 2,
            AlreadyComplete = 3,
            /// <summary>
            /// Returned both when the price type differs from the table's and when the offered
            /// value is below the price the server computes.
            /// </summary>
            MissmathPassPrice = 4,
            NotEnoughPassPrice = 5,
        }

        /// <summary>
        /// 전체 정보 열거값
        /// </summary>
        public eRsFarmState FarmState;

        /// <summary>
        /// 캐쉬 변수
        /// </summary>
        DBC_FarmData mFarmData = null;

        /// <summary>
        /// 전체 정보 변수 - 재배 물건 ID
        /// </summary>
        SafeInt m_Farm_ID = new SafeInt();

        /// <summary>
        /// 전체 정보 변수 - 재배 시작 시간
        /// </summary>
        public DateTime StartTime = RsTimeSystem.MinValue;

        /// <summary>
        /// 전체 정보 변수 - 재배 완료 시간
        /// </summary>
        public DateTime CompleteTime = RsTimeSystem.MinValue;

        /// <summary>
        /// 전체 정보 변수 - 보상의 userExp
        /// </summary>
        SafeInt m_RewardUserExp = new SafeInt();

        /// <summary>
        /// 전체 정보 변수 - 사용하는 물약 아이템 ID
        /// </summary>
        SafeInt m_AmpouleItem_ID = new SafeInt();

        /// <summary>
        /// 전체 정보 변수 - 획득 아이템ID, Value
        /// </summary>
        public Dictionary<int, int> RareItemDic = new Dictionary<int, int>();

        /// <summary>
        /// 프로퍼티 : 재배 물건 ID
        /// </summary>
        public int Farm_ID { get { return m_Farm_ID.Get(); } set { m_Farm_ID.Set(value); } }

        /// <summary>
        /// 프로퍼티 : 남은 초
        /// </summary>
        public float RemainSeconds { get { return UnityEngine.Mathf.Max( 0, (float)(CompleteTime - RsTimeSystem.UtcNow).TotalSeconds); } }

        /// <summary>
        /// Set by CalculateProduceItem, can be raised by FARMEXP or FARMEXPLIMIT ampoules, and is
        /// granted in full by DoHarvestReward.
        /// </summary>
        public int RewardUserExp { get { return m_RewardUserExp.Get(); } set { m_RewardUserExp.Set(value); } }

        /// <summary>
        /// Cleared at the start of every DoUseAmpoule call and after a harvest; it holds an id only
        /// after DoUseAmpoule passes its table, item and inventory checks.
        /// </summary>
        public int AmpouleItem_ID { get { return m_AmpouleItem_ID.Get(); } set { m_AmpouleItem_ID.Set(value); } }

        /// <summary>
        /// 로우 알! DB에는 없고, 밭정보가 모여있는 DBC_FarmTable id를 보고 데이터를 가져와서 사용한다
        /// </summary>
        public DBC_FarmData FarmData
        {
            get
            {
                // The cached row is reloaded whenever Farm_ID no longer matches it, so assigning
                // Farm_ID is enough to switch rows. A Farm_ID of zero or below gives null, which
                // the Do methods report as NotFarmingObject.
                if (mFarmData == null || mFarmData.FarmId != Farm_ID)
                    mFarmData = (Farm_ID > 0) ? DBC_FarmData.GetData(Farm_ID, true) : null;

                return mFarmData;
            }
        }

        /// <summary>
        /// 경과 시간
        /// </summary>
        public double GrowthSeconds { get { return (CompleteTime - StartTime).TotalSeconds; } }

        /// <summary>
        /// 밭변수 복사하기
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone leaves the clone sharing reference-type fields with this instance,
            // so RareItemDic is reassigned from RsNetFunction.DeepCopyDictionary.
            RsDBFarm dbFarm = (RsDBFarm)this.MemberwiseClone();

            //RareItemArray
            dbFarm.RareItemDic = RsNetFunction.DeepCopyDictionary( this.RareItemDic, null);

            return dbFarm;
        }

        /// <summary>
        /// 농사 시작
        /// </summary>
        public bool InitFarming(DBC_FarmData dbcFarmData, double elapsedSeconds, RsDBUser dbUser)
        {
            // With no table row nothing is changed and false is returned; every other path returns
            // true.
            if (dbcFarmData == null)
                return false;

            Farm_ID = dbcFarmData.FarmId;
            FarmState = eRsFarmState.Producing;
            // elapsedSeconds moves the start back by whole seconds only: 12.7 puts StartTime 12
            // seconds before now.
            StartTime = RsTimeSystem.UtcNow - new TimeSpan( 0, 0, 0, (int)Math.Floor(elapsedSeconds));

            // The flat reduction comes first and the percentage second, each clamped at zero with
            // integer truncation. For example, GrowthTime 600, BN_FARMTIME 60 and
            // BN_FARMTIME_PERCENTAGE 10 give 600-60=540, then 540*90/100=486 seconds.
            int growthTime = UnityEngine.Mathf.Max(0, dbcFarmData.GrowthTime - dbUser.GetBuffValue(Ref_BuffDesc.BN_FARMTIME));
            growthTime = UnityEngine.Mathf.Max(0, growthTime * (100 - dbUser.GetBuffValue(Ref_BuffDesc.BN_FARMTIME_PERCENTAGE)) / 100);

            // Counting from the moved-back start means the elapsed time already counts toward
            // growth.
            CompleteTime = StartTime + new TimeSpan(0, 0, growthTime);

            // Harvest contents are rolled here, at planting; the harvest later grants what was
            // rolled plus any ampoule changes.
            CalculateProduceItem( dbcFarmData, dbUser);

            return true;
        }

        /// <summary>
        /// 생산품 결정 및 확률 계산
        /// </summary>
        public void CalculateProduceItem(DBC_FarmData dbcFarmData, RsDBUser dbUser)
        {
            // 재배 결과치 초기화
            RareItemDic.Clear();

            // 재배 희귀 아이템 확률 총합 구하기
            int rareRateMax = 0;
            for (int i = 0; i < dbcFarmData.RareItemRateArray.Length; i++)
            {
                rareRateMax = dbcFarmData.RareItemRateArray[i];
            }

            // 재배 희귀 아이템 확률 상승 수치
            int buffRareRate = dbUser.GetBuffValue(Ref_BuffDesc.BN_RARERATE);

            // 재배 희귀 아이템 확률 수량 상승 수치
            int addRareItemValue = 0;
            // BN_RAREOUTPUT is compared with a roll of 0 to 100, and a single roll per planting
            // decides whether every rare draw gets one extra unit.
            if (RsNetRandom.CreateRandomNumber(0, 100) < dbUser.GetBuffValue(Ref_BuffDesc.BN_RAREOUTPUT))
            {
                addRareItemValue = 1;
            }

            // 재배 희귀 아이템
            if (dbcFarmData.RareItemIdArray.Length > 0 && dbcFarmData.RareItemRateArray.Length > 0)
            {
                // RareItemCnt separate draws are made, so the same rare item can be picked more
                // than once and its counts add up.
                for (int i = 0; i < dbcFarmData.RareItemCnt; i++)
                {
                    int[] rareItemRate = new int[dbcFarmData.RareItemRateArray.Length];
                    for (int j = 0; j < dbcFarmData.RareItemRateArray.Length; j++)
                    {
                        // Each table rate is scaled by the profile deco bonus plus the rare buff:
                        // a rate of 20 with DecoBonusRate 10 and buff 15 becomes 20*125/100=25.
                        // The max passed to SelectChance stays the table's RareItemRateMax.
                        rareItemRate[j] = dbcFarmData.RareItemRateArray[j] * (100 + dbUser.Profile.DecoBonusRate + buffRareRate) / 100;
                    }

                    int select = RsNetFunction.SelectChance(rareItemRate, dbcFarmData.RareItemRateMax);
                    // A negative index, or one past either the id or the value array, means this
                    // draw adds nothing.
                    if (0 <= select &&
                        select < dbcFarmData.RareItemIdArray.Length &&
                        select < dbcFarmData.RareItemValueArray.Length)
                    {
                        int rareItemId = dbcFarmData.RareItemIdArray[select];
                        // The extra unit from the BN_RAREOUTPUT roll is added to each successful
                        // draw.
                        int rareItemValue = dbcFarmData.RareItemValueArray[select] + addRareItemValue;

                        int prevValue = 0;
                        // TryGetValue leaves prevValue at 0 for a new key, so counts add to any
                        // existing entry instead of replacing it.
                        RareItemDic.TryGetValue(rareItemId, out prevValue);
                        RareItemDic[rareItemId] = prevValue + rareItemValue;
                    }
                }
            }

            // 다른 아이템
            int addOutputRate = RsNetRandom.CreateRandomNumber(0, 100);
            // On success each GetItemIdArray id gets one unit in RareItemDic. This comes on top of
            // the normal table quantities that DoHarvestReward grants separately.
            if (addOutputRate < dbUser.GetBuffValue(Ref_BuffDesc.BN_FARMOUTPUT))
            {
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; i++)
                {
                    int itemId = dbcFarmData.GetItemIdArray[i];
                    int prevValue = 0;
                    RareItemDic.TryGetValue(itemId, out prevValue);
                    RareItemDic[itemId] = prevValue + 1;
                }
            }


            // 농사퀘스트 함정 :
            // DBC_QUEST_TABLE에 저장된 DBC_QuestStepTable id의 DBC_QuestStepTable.Category가 열거값 ADVENTURE_Get_Item_From_List이고  
            // DBC_QuestStepTable.Value5Array에 저장된 FarmID 중 하나와 이번에 재배한 FarmID가 일치하면 
            // DBC_QuestStepTable.Value1의 아이템 아이디를 재배 결과에 포함시킨다.
            // DBC_QuestStepTable.Value4Array는 -> [최소겟수,최대겟수]를 저장하고
            // DBC_QuestStepTable.Value3은 -> 확률을 넣는다
            Dictionary<int, int> stepDic = dbUser.Quest.GetStepTypeDict(Ref_StepType.GET_ITEM_FROM_LIST);
            // Value3 is a fraction compared after scaling by 100, so 0.3 passes on rolls below 30.
            // A farm id listed twice in Value5Array gets two separate rolls.
            if (stepDic != null)
            {
                System.Collections.IDictionaryEnumerator enumerator = stepDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                	DBC_QuestStepTable tableStepData = DBC_QuestStepTable.GetData((int)enumerator.Key);

                    foreach( int farmId in tableStepData.Value5Array) {

                        if( this.Farm_ID == farmId &&
                            RsNetRandom.CreateRandomNumber( 0, 100) < tableStepData.Value3 * 100f) {

                            int getItem = tableStepData.Value1;
                            // The bounds are the first and last elements of Value4Array, so a
                            // one-element array passes the same number as both bounds.
                            int value = RsNetRandom.CreateRandomNumber( tableStepData.Value4Array[0], tableStepData.Value4Array[tableStepData.Value4Array.Length-1]);

                            int prevValue = 0;
                            RareItemDic.TryGetValue(getItem, out prevValue);
                            RareItemDic[getItem] = prevValue + value;
                        }
                    }
                }
			}

            // 재배 경험치 지급량 계산하기
            this.RewardUserExp = dbcFarmData.UserExp * Math.Max( 0, 100 + dbUser.GetBuffValue(Ref_BuffDesc.BN_FARMEXP)) / 100;
        }

        /// <summary>
        /// 갱신 체크하기
        /// </summary>
        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            bool updateResult = false;

            // Only Producing moves to Complete, and only when the FarmingTime flag is set and no
            // time remains. True is returned only when the state actually changed.
            if ((((updateKind & eRsDBUpdate.FarmingTime) == eRsDBUpdate.FarmingTime) &&
                 (this.FarmState == eRsFarmState.Producing) && (this.RemainSeconds <= 0)))
            {
                this.FarmState = eRsFarmState.Complete;
                updateResult = true;
            }

            return updateResult;
        }

        /// <summary>
        /// 보상 수령 처리
        /// </summary>
        public eFarmResult DoHarvestReward(string userid, ref RsDBUser dbUser, Res_Base sendData)
        {
            // The checks run in this order, so a missing table row is reported before a state that
            // is not Complete.
            DBC_FarmData tableData = this.FarmData;
            if (tableData == null)
                return eFarmResult.NotFarmingObject;

            if (this.FarmState != eRsFarmState.Complete)
                return eFarmResult.NotFarmingComplete;

            // Normal items are granted only at indexes present in both the id and the value
            // arrays; an id without a matching value is skipped.
            for (int i = 0; i < tableData.GetItemIdArray.Length; i++)
            {
                if (i < tableData.GetItemValueArray.Length)
                    dbUser.Inventory.AddItemToInventory(userid, "Harvest Normal", tableData.GetItemIdArray[i], tableData.GetItemValueArray[i], false, ref dbUser, sendData.LevelUpInfo);
            }

            // Every RareItemDic entry is granted as "Harvest Rare", including bonus normal-item
            // units and quest items. An entry zeroed by a FARMOUTPUT ampoule is passed with value
            // 0.
            System.Collections.IDictionaryEnumerator enumerator = RareItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int itemId = (int)enumerator.Key;
                int value = (int)enumerator.Value;

                dbUser.Inventory.AddItemToInventory(userid, "Harvest Rare", itemId, value, false, ref dbUser, sendData.LevelUpInfo);
            }

            // 경험치 획득
            dbUser.LevelInfo.AddUserExp(this.RewardUserExp, ref dbUser.Home, sendData.LevelUpInfo);

            // Only the ampoule id is cleared here; FarmState, the times and RareItemDic keep their
            // values.
            this.AmpouleItem_ID = 0;

            return eFarmResult.Success;
        }

        /// <summary>
        /// 재배 완료 처리
        /// </summary>
        public eFarmResult DoFarmingComplete(string userid, Ref_PriceType passPriceType, int passPriceValue, ref RsDBProfile profile)
        {
            DBC_FarmData tableData = this.FarmData;
            if (tableData == null)
                return eFarmResult.NotFarmingObject;

            // Any state other than Complete is accepted, not only Producing.
            if (this.FarmState == eRsFarmState.Complete)
                return eFarmResult.AlreadyComplete;

            if (passPriceType != tableData.PassPriceType)
                return eFarmResult.MissmathPassPrice;

            int serverPassPriceValue = 0;
            // The price scales with remaining time against the table GrowthTime, not the buffed
            // time. For example, PassPriceValue 30 and GrowthTime 600 cost ceil(30*100/600)=5 with
            // 100 seconds left and ceil(5.05)=6 with 101 seconds left. It drops to 0 once time is
            // up or when the table price is 0.
            if ((tableData.PassPriceValue > 0) &&
                (this.RemainSeconds > 0))
                serverPassPriceValue = (int)Math.Ceiling((double)(tableData.PassPriceValue * this.RemainSeconds) / tableData.GrowthTime);

            // The client value may exceed the server price; affordability is then checked against
            // that client value, and that value is what gets charged.
            if (serverPassPriceValue > passPriceValue)
                return eFarmResult.MissmathPassPrice;

            if (!profile.IsCanPayment(passPriceType, passPriceValue))
                return eFarmResult.NotEnoughPassPrice;

            profile.PaymentPrice(tableData.PassPriceType, passPriceValue);

            this.FarmState = eRsFarmState.Complete;

            return eFarmResult.Success;
        }

        /// <summary>
        /// 물약 사용 처리
        /// </summary>
        public RES_USE_AMPOULE.eResult DoUseAmpoule(int ampouleItemId, double elapsedSeconds, ref RsDBUser dbUser)
        {
            DBC_FarmData tableFarm = this.FarmData;

            // The id is cleared before validation, so any rejected call leaves no ampoule
            // recorded.
            this.AmpouleItem_ID = 0;

            if (tableFarm == null)
                return RES_USE_AMPOULE.eResult.NotFarmingObject;

            // A farm with an empty ampoule list rejects every ampoule.
            if (tableFarm.AmpouleItemIdArray.Length > 0)
            {
                if (!Array.Exists( tableFarm.AmpouleItemIdArray, itemId => itemId == ampouleItemId))
                    return RES_USE_AMPOULE.eResult.NotFarmingAmpoule;
            }
            else
            {
                return RES_USE_AMPOULE.eResult.NotFarmingAmpoule;
            }
            
            // 물약 정보 확인
            DBC_ItemData tableItem = DBC_ItemData.GetData( ampouleItemId);
            if (tableItem == null)
                return RES_USE_AMPOULE.eResult.NotAmpouleItem;

            // At least one must be held; the item is not removed from the inventory in this
            // method.
            int itemCnt = dbUser.Inventory.GetItemCount( ampouleItemId, dbUser);
            if (itemCnt < 1)
                return RES_USE_AMPOULE.eResult.NotEnoughItemCount;

            // 사용 상태로 등록
            this.AmpouleItem_ID = ampouleItemId;

            // 아이템 버프 처리
            int totalBuffPercent = 0;

            // 버프값 뽑기
            Dictionary<Ref_BuffDesc, List<int>> dicDesc = RsUtil.GetItemBuffValues(tableItem);

			// Each buff description on the item is handled once, using the sum of its parameter
			// values.
			System.Collections.IDictionaryEnumerator enumerator = dicDesc.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Ref_BuffDesc desc = (Ref_BuffDesc)enumerator.Key;
                List<int> buffParamValueList = enumerator.Value as List<int>;
				
				DBC_BuffDesc tableDesc = DBC_BuffDesc.GetData( (int)desc );
				if (tableDesc == null)
					continue;
				
	            totalBuffPercent = 0;

	            // 버프 서술 배열 수만큼 반복한다
	            for (int i = 0; i < buffParamValueList.Count; i++)
	            {
			        // totalBuffPercent is reset for each desc, so it sums only this desc's
			        // values.
			        int t_BuffValue = buffParamValueList[i];

	                // 버프 종합하기
	                totalBuffPercent += t_BuffValue;
	            }

	            switch (tableDesc.BuffType)
	            {
                    // BONEEFFECT has no effect on the farm.
                    case Type_BuffType.BONEEFFECT: { break; }

                    case Type_BuffType.FARMEXP:
	                {
	                    // The increase is based on the unbuffed table UserExp and added to the exp
	                    // already rolled: UserExp 200 with a total of 25 adds 50.
	                    this.RewardUserExp += (tableFarm.UserExp * Math.Max(0, totalBuffPercent)) / 100;
	                    break;
	                }

                case Type_BuffType.FARMEXPLIMIT:// 경험치 획득량을 늘리고 최대 획득량을 지정한다.
                {
                    // The same increase, capped at BuffFarmExpLimitMax: 200*80/100=160 with a cap
                    // of 100 adds 100.
                    this.RewardUserExp += Math.Min(tableDesc.BuffFarmExpLimitMax, (tableFarm.UserExp * Math.Max(0, totalBuffPercent)) / 100);
                    break;
                }


          case Type_BuffType.FARMOUTPUT: // 다른 아이템 드랍 확률 증가
                        {
                            // The user's own BN_FARMOUTPUT buff is added to the item's chance and
                            // the bonus is re-rolled. Existing counts for GetItemIdArray ids are
                            // first set to 0, keys kept, which also discards quest units under the
                            // same ids; on success each id gets exactly one unit.
                            totalBuffPercent += dbUser.GetBuffValue(Ref_BuffDesc.BN_FARMOUTPUT);

                            // 다른 아이템
                            for (int t_IndexA = 0; t_IndexA < tableFarm.GetItemIdArray.Length; t_IndexA++)
                            {
                                int itemId =tableFarm.GetItemIdArray[t_IndexA];

                                // 기본 수급품 갯수 지우기
                                if (RareItemDic.ContainsKey(itemId))
                                {
                                    RareItemDic[itemId] = 0;
                                }
                            }

                            int addOutputRate = RsNetRandom.CreateRandomNumber(0, 100);

                            if (addOutputRate < totalBuffPercent)
                            {
                                for (int t_IndexA = 0; t_IndexA < tableFarm.GetItemIdArray.Length; t_IndexA++)
                                {
                                    int itemId =tableFarm.GetItemIdArray[t_IndexA];

                                    int prevValue = 0;
                                    RareItemDic.TryGetValue(itemId, out prevValue);
                                    RareItemDic[itemId] = prevValue + 1;
                                }
                            }
                        }
                        break;
                    
                    case Type_BuffType.FARMTIME:
                        {
                            // The total is taken as seconds. Pulling CompleteTime into the past
                            // lets the next FarmingTime update complete the plot; a negative total
                            // extends growth.
                            this.CompleteTime -= new TimeSpan( 0, 0, totalBuffPercent);

                        }
                        break;

                    case Type_BuffType.RAREOUTPUT:
                        {
                            // Only BN_RAREOUTPUT_FORFISH acts here; other RAREOUTPUT descriptions
                            // change nothing.
                            switch (desc)
                            {
                                // 한방 물고기 확률 증가를 사용했을 때
                                case Ref_BuffDesc.BN_RAREOUTPUT_FORFISH:
                                    {
                                        int totalBuffPercent2 = RsNetRandom.CreateRandomNumber(0, 100);

                                        if (totalBuffPercent2 < totalBuffPercent)
                                        {
                                            // 재배 희귀 아이템
                                            int select = RsNetFunction.SelectChance(tableFarm.RareItemRateArray, tableFarm.RareItemRateMax);
                                            // This extra draw uses the unscaled table rates,
                                            // unlike CalculateProduceItem, and adds exactly one
                                            // unit.
                                            if (0 <= select &&
                                                select < tableFarm.RareItemIdArray.Length)
                                            {
                                                int rareItemId = tableFarm.RareItemIdArray[select];
                                                int rareItemValue = 1;

                                                int prevValue = 0;
                                                RareItemDic.TryGetValue(rareItemId, out prevValue);
                                                RareItemDic[rareItemId] = prevValue + rareItemValue;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;

                    case Type_BuffType.FARMGETITEM:
                        {
                            // For this buff type the parameter values are item ids, not
                            // percentages. Each id that has item data is rolled separately, and
                            // the summed total is not used.
                            for( int i=0; i < buffParamValueList.Count; i++) {

                                int getItemId = buffParamValueList[i];
                                if (DBC_ItemData.GetData(getItemId, true) != null)
                                {
                                    // The rate is in hundredths of a percent, so
                                    // BuffFarmAddItemRate 2500 means 25%. The +1 on the max count
                                    // below makes the max itself a possible result.
                                    int getItemRate = RsNetRandom.CreateRandomNumber(0, 10000); //0~99.99

                                    if (getItemRate < tableDesc.BuffFarmAddItemRate)
                                    {
                                        //최소값과 최대값사이에서 재배 획득량 추가하기
                                        int getItemValue = RsNetRandom.CreateRandomNumber(tableDesc.BuffFarmAddItemMinCnt, tableDesc.BuffFarmAddItemMaxCnt + 1);

                                        int prevValue = 0;
                                        RareItemDic.TryGetValue(getItemId, out prevValue);
                                        RareItemDic[getItemId] = prevValue + getItemValue;
                                    }
                                }
                            }
                        }
                        break;                    
	            }
            }
            // Success is returned even when no description had a table entry or any effect.
            return RES_USE_AMPOULE.eResult.Success;
        }
    }
}
