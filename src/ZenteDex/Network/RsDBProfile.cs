/*
 * Holds a player's profile: identity text, profile image URLs, currencies, social counters, the
 * equipped pet and decoration scores, with numeric values kept in Safe wrappers behind properties.
 * The Sub methods and PaymentPrice check the balance first and change nothing when it is short,
 * while the Add methods and the follower counters change values without checks. Decoration scoring
 * runs as a sequence. ClearCalculateDecoPoint resets four accumulators and the AddCalculate
 * methods feed them. GetCalculateDecoPoint then combines them with the preset base and a
 * buff-adjusted tile penalty, and ApplyDecoPoint stores the result only if something changed.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBProfile : RsDBVersion, ICloneable 
	{   
        /// <summary>
        /// UserID and NickName start as a fixed placeholder; InitByServer replaces UserID but not
        /// NickName.
        /// </summary>
        public string UserID = "테스트유저";
        public string NickName = "테스트유저";
        public string TodayMessage = "좋은 하루 되세요!";
        public int MainProfileUrlIdx = 0;
        public string ProfileUrl;
        public string Profile2Url;
        public string Profile3Url;
        public string Title;

        SafeInt64 m_Gold = new SafeInt64();
        SafeInt m_Heart = new SafeInt();
        SafeInt m_Cash_Free = new SafeInt();
        SafeInt m_Cash_Pay = new SafeInt();
        SafeInt64 m_MPoint = new SafeInt64();
        SafeInt m_DecoPoint = new SafeInt();
        SafeInt m_DecoBonusRate = new SafeInt();
        SafeInt m_PlusDecoPoint = new SafeInt();
        SafeInt m_MinusDecoPoint = new SafeInt();
        SafeFloat m_DecoPenalty = new SafeFloat();
        SafeInt m_Gender = new SafeInt();
        SafeInt m_Rank = new SafeInt();
        public DateTime Birthday = RsTimeSystem.MinValue;
        public bool ShowBirthday;
        SafeInt m_StarTreeID = new SafeInt();
        SafeInt m_Followers = new SafeInt();
        SafeInt m_Following = new SafeInt();
        SafeInt m_TodayVisited = new SafeInt();
        public DateTime LastPlayTime = RsTimeSystem.MinValue;
        SafeInt m_EquipedPetId = new SafeInt();
        SafeInt m_EquipedPetEvolutionStep = new SafeInt();

        /// <summary>
        /// Accumulators for one decoration scoring pass, reset by ClearCalculateDecoPoint. As plain
        /// ints, they are copied by value when Clone runs MemberwiseClone.
        /// </summary>
        protected int mCalculateDecoPointPlus;
        protected int mCalculateDecoPointMinus;
        protected int mCalculateTotalTileCount;
        protected int mCalculateUseTileCount;

        public long Gold
        {
            get { return m_Gold.Get(); }
            set { m_Gold.Set(value); }
        }
        public int Heart
        {
            get { return m_Heart.Get(); }
            set { m_Heart.Set(value); }
        }
        public int Cash_Free
        {
            get { return m_Cash_Free.Get(); }
            set { m_Cash_Free.Set(value); }
        }
        public int Cash_Pay
        {
            get { return m_Cash_Pay.Get(); }
            set { m_Cash_Pay.Set(value); }
        }
        public long MPoint
        {
            get { return m_MPoint.Get(); }
            set { m_MPoint.Set(value); }
        }
        public int DecoPoint
        {
            get { return m_DecoPoint.Get(); }
            set { m_DecoPoint.Set(value); }
        }
        public int DecoBonusRate
        {
            get { return m_DecoBonusRate.Get(); }
            set { m_DecoBonusRate.Set(value); }
        }
        public int PlusDecoPoint
		{
            get { return m_PlusDecoPoint.Get(); }
            set { m_PlusDecoPoint.Set(value); }
        }
        public int MinusDecoPoint
        {
            get { return m_MinusDecoPoint.Get(); }
            set { m_MinusDecoPoint.Set(value); }
        }
        public float DecoPenalty
        {
			get { return m_DecoPenalty.Get(); }
            set { m_DecoPenalty.Set(value); }
        }
        public int Gender
        {
            get { return m_Gender.Get(); }
            set { m_Gender.Set(value); }
        }
        public int Rank
        {
            get { return m_Rank.Get(); }
            set { m_Rank.Set(value); }
        }
        public int StarTreeID
        {
            get { return m_StarTreeID.Get(); }
            set { m_StarTreeID.Set(value); }
        }
        public int Followers
        {
            get { return m_Followers.Get(); }
            set { m_Followers.Set(value); }
        }
        public int Following
        {
            get { return m_Following.Get(); }
            set { m_Following.Set(value); }
        }
        public int TodayVisited
        { 
            get { return m_TodayVisited.Get(); }
            set { m_TodayVisited.Set(value); }
        }

        public int EquippedPetId
        {
            get { return m_EquipedPetId.Get(); }
            set { m_EquipedPetId.Set(value); }
        }

        public int EquippedPetEvolutionStep
        {
            get { return m_EquipedPetEvolutionStep.Get(); }
            set { m_EquipedPetEvolutionStep.Set(value); }
        }

        public object Clone()
        {
            // The two ID strings are copied explicitly, and each Safe wrapper is replaced by its
            // own copy, so setting currency on the clone leaves the original alone.
            RsDBProfile _RsDBProfile = (RsDBProfile)base.MemberwiseClone();
            _RsDBProfile.UserID         = string.Copy   (UserID);
            _RsDBProfile.NickName       = string.Copy   (NickName);
            _RsDBProfile.m_Gold = new SafeInt64(Gold);
            _RsDBProfile.m_Heart = new SafeInt(Heart);
            _RsDBProfile.m_Cash_Free = new SafeInt(Cash_Free);
            _RsDBProfile.m_Cash_Pay = new SafeInt(Cash_Pay);
            _RsDBProfile.m_MPoint = new SafeInt64(MPoint);
            _RsDBProfile.m_DecoPoint = new SafeInt(DecoPoint);
            _RsDBProfile.m_DecoBonusRate = new SafeInt(DecoBonusRate);
            _RsDBProfile.m_PlusDecoPoint = new SafeInt(PlusDecoPoint);
            _RsDBProfile.m_MinusDecoPoint = new SafeInt(MinusDecoPoint);
            _RsDBProfile.m_DecoPenalty = new SafeFloat(DecoPenalty);
            _RsDBProfile.m_Gender = new SafeInt(Gender);
            _RsDBProfile.m_Rank = new SafeInt(Rank);
            _RsDBProfile.m_StarTreeID = new SafeInt(StarTreeID);
            _RsDBProfile.m_Followers = new SafeInt(Followers);
            _RsDBProfile.m_Following = new SafeInt(Following);
            _RsDBProfile.m_TodayVisited = new SafeInt(TodayVisited);
            _RsDBProfile.m_EquipedPetId = new SafeInt(EquippedPetId);
            _RsDBProfile.m_EquipedPetEvolutionStep = new SafeInt(EquippedPetEvolutionStep);
            return _RsDBProfile;
        }

        /// <summary>
        /// Seeds a new account. Heart, gold and both cash kinds come from the server preset,
        /// profile slot 1 is selected, and the three URLs come from separate calls to
        /// GetRandomProfileUrl. All other counters keep their current values.
        /// </summary>
        public void InitByServer(string userid)
        {
            UserID = userid;
            Heart = RsNetGameData.Get.UserPreset.Heart;
            Gold = RsNetGameData.Get.UserPreset.Gold;
            Cash_Free = RsNetGameData.Get.UserPreset.CashFree;
            Cash_Pay = RsNetGameData.Get.UserPreset.CashPay;


            MainProfileUrlIdx = 1;
            ProfileUrl = RsNetFunction.GetRandomProfileUrl();
            Profile2Url = RsNetFunction.GetRandomProfileUrl();
            Profile3Url = RsNetFunction.GetRandomProfileUrl();
        }

        public void AddGold(long gold)
        {
            Gold += gold;
        }

        /// <summary>
        /// An exact balance succeeds: Gold 100 with gold 100 leaves 0 and returns true, while gold
        /// 101 returns false and leaves Gold untouched. A negative argument passes the check and
        /// raises Gold.
        /// </summary>
        public bool SubGold(long gold)
        {
            if (Gold < gold) return false;
            Gold -= gold;
            return true;
        }

        /// <summary>
        /// Adds to paid cash, whereas AddPrice with CASH adds to free cash.
        /// </summary>
        public void AddCash(int value)
        {
            Cash_Pay += value;
        }

        public bool SubCash(int value)
        {
            if (Cash_Pay < value) return false;
            Cash_Pay -= value;
            return true;
        }

        public void AddCashfree(int value)
        {
            Cash_Free += value;
        }

        public bool SubCashfree(int value)
        {
            if (Cash_Free < value) return false;
            Cash_Free -= value;
            return true;
        }

        public void AddHeart(int value)
        {
            Heart += value;
        }

        public bool SubHeart(int value)
        {
            if (Heart < value) return false;
            Heart -= value;
            return true;
        }

        /// <summary>
        /// The follower and following counters have no bounds, so SubFollowers on 0 gives -1.
        /// </summary>
        public void AddFollowers()
        {
            Followers ++;
        }
        public void SubFollowers()
        {
            Followers --;
        }

        public void AddFollowing()
        {
            Following ++;
        }
        public void SubFollowing()
        {
            Following --;
        }
        public void AddTodayVisited()
        {
            TodayVisited ++;
        }

        ////////////////////////////////////////////////////////
        /// 장착 펫 정보 설정
        //////
        public void SetEquipPetInfo(int id, int step)
        {
            EquippedPetId               = id;
            EquippedPetEvolutionStep    = step;
        }

        ///////////////////////////////////////////////////////////////
        /// 가격 지불
        //////
        public bool IsCanPayment(Ref_PriceType priceType, int priceValue)
        {
            // CASH counts free and paid cash together, and DEFAULT is always payable; any type
            // without a case, such as REALCASH, reports false.
            switch(priceType)
            {
                case Ref_PriceType.GOLD:
                    if(Gold >= priceValue)
                        return true;
                    break;

                case Ref_PriceType.CASH:
                    if(Cash_Free + Cash_Pay >= priceValue)
                        return true;
                    break;

                case Ref_PriceType.HEART:
                    if(Heart >= priceValue)
                        return true;
                    break;
                
                case Ref_PriceType.DEFAULT:
                    return true;
            }

            return false;
        }

        public bool PaymentPrice(Ref_PriceType priceType, int priceValue)
        {
            // A price of 0 or less fails even when payable, so a zero-cost DEFAULT purchase
            // returns false, while a positive DEFAULT price returns true with nothing deducted.
            if (IsCanPayment(priceType, priceValue) && priceValue > 0)
            {
                switch (priceType)
                {
                case Ref_PriceType.GOLD:
                    Gold -= priceValue;
                    break;

                case Ref_PriceType.CASH:
                        // Paid cash is spent first and free cash covers the rest: Cash_Pay 30,
                        // Cash_Free 50 and price 50 leave Cash_Pay 0 and Cash_Free 30.
                        if (Cash_Pay >= priceValue)
                            Cash_Pay -= priceValue;
                        else
                        {
                            priceValue -= Cash_Pay;
                            Cash_Pay = 0;
                            Cash_Free -= priceValue;
                        }
                    break;

                case Ref_PriceType.HEART:
                    Heart -= priceValue;
                    break;
                }

                return true;
            }
            return false;
        }

        ///////////////////////////////////////////////////////////////
        /// 가격 추가
        //////
        public void AddPrice(Ref_PriceType priceType, int priceValue)
        {
            // CASH credits free cash and REALCASH credits paid cash; DEFAULT and unlisted types
            // change nothing, and the amount is not checked for sign.
            switch (priceType)
            {
            case Ref_PriceType.GOLD:
                Gold += priceValue;
                break;

            case Ref_PriceType.CASH:
                Cash_Free += priceValue;
                break;

            case Ref_PriceType.HEART:
                Heart += priceValue;
                break;

            case Ref_PriceType.REALCASH:
                Cash_Pay += priceValue;
                break;
            }
        }

        /// <summary>
        /// 장식 점수 계산초기화
        /// </summary>
        public void ClearCalculateDecoPoint()
        {
            mCalculateDecoPointPlus = 0;
            mCalculateDecoPointMinus = 0;
            mCalculateTotalTileCount = 0;
            mCalculateUseTileCount = 0;
        }

        /// <summary>
        /// 점수계산
        /// </summary>
        /// <param name="point">올릴 점수</param>
        public void AddCalculateDecoPoint(int point)
        {
            // Positive points go to the plus total and all others to the minus total, so the minus
            // total holds a negative sum and a point of zero has no effect.
            if (point > 0)
                mCalculateDecoPointPlus += point;
            else
                mCalculateDecoPointMinus += point;
        }

        /// <summary>
        /// 타입 타일 개수 체크
        /// </summary>
        /// <param name="tileCount"></param>
        public void AddCalculateUseTileCount(int tileCount)
        {
            // The used-tile and total-tile counts become the usage ratio in GetCalculateDecoPoint;
            // neither count is checked for sign.
            mCalculateUseTileCount += tileCount;
        }

        /// <summary>
        /// 총합 타일 개수 체크
        /// </summary>
        /// <param name="tileCount"></param>
        public void AddCalculateTotalTileCount(int tileCount)
        {
            mCalculateTotalTileCount += tileCount;
        }

        /// <summary>
        /// decoPoint adds the plus total, the preset base and the already negative minus total:
        /// plus 120, base 10 and minus -30 give decoPoint 100, plusDeco 130 and minusDeco -30. The
        /// tile ratio is a percentage, so 30 tiles used of 120 gives 25, and a penalty buff of 40
        /// then gives a penalty of 0.01 × 25 × 60 = 15.
        /// </summary>
        public void GetCalculateDecoPoint(RsDBUser dbUser, ref int decoPoint, ref int plusDeco, ref int minusDeco, ref float decoPanelty)
        {
            decoPoint = mCalculateDecoPointPlus + RsNetGameData.Get.UserPreset.DecoPoint + mCalculateDecoPointMinus;
            plusDeco = mCalculateDecoPointPlus + RsNetGameData.Get.UserPreset.DecoPoint;
            minusDeco = mCalculateDecoPointMinus;

            // 활용도 계산
            float _ratio = (100 * mCalculateUseTileCount) / (float)mCalculateTotalTileCount;

            // 배치감점 계산
            int penaltyValue = RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_DECOPENALTY);

            // 패널티가 100%이상일때
            if (100 < penaltyValue)
            {
                // 패널티 해제
                decoPanelty = 0.0f;
            }
            else
            {
                // For a finite ratio, a buff of exactly 100 also yields 0 because of the (100 -
                // penaltyValue) factor. The ratio division is done in float, so a total tile count
                // of 0 gives infinity or NaN rather than an exception.
                decoPanelty = 0.01f * _ratio * (100.0f - penaltyValue);
            }
        }

        /// <summary>
        /// Writes DecoBonusRate and the four score fields only when at least one of them differs,
        /// comparing the float penalty exactly, and returns true in that case so the caller knows a
        /// change happened.
        /// </summary>
        public bool ApplyDecoPoint(int newDecoPoint, int newPlusDeco, int newMinusDeco, float newDecoPenalty)
        {
            if (DecoPoint != newDecoPoint || PlusDecoPoint != newPlusDeco || MinusDecoPoint != newMinusDeco || DecoPenalty != newDecoPenalty)
            {
                // The bonus rate is looked up from the new point alone, before the stored point is
                // replaced.
                DecoBonusRate = RsNetGameData.Get.GetDecoBonusRate(newDecoPoint);
                DecoPoint = newDecoPoint;
                PlusDecoPoint = newPlusDeco;
                MinusDecoPoint = newMinusDeco;
                DecoPenalty = newDecoPenalty;

                return true;
            }

            return false;
        }
	}
}
