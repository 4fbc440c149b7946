/*
 * Static helpers for context objects. GetContextInfo builds and caches, per Context type, a
 * name-to-type map of its public properties and fields. IsCheckOpenCondition and
 * IsCheckBuyCondition evaluate unlock and purchase rules against the global user data in
 * RsGlobalUserMgr and return an overall pass flag. When given a CDUIOpenConditionRoot, they also
 * refill its item list with one display row per checked rule and set its overall flag.
 */
using UnityEngine;

using EZData;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{
    public static class ContextUtills
    {
        /// <summary>
        /// Types not assignable to Context get null. Others are built once by MakeContextInfo and
        /// then served from TypeToContextInfo, so every later call for the same type returns the
        /// same instance.
        /// </summary>
        public static ContextClassInfo GetContextInfo(System.Type type)
        {
            if (typeof(Context).IsAssignableFrom(type) == false)
                return null;

            ContextClassInfo classInfo = null;

            if ( TypeToContextInfo.TryGetValue(type, out classInfo) == false )
            {
                classInfo = MakeContextInfo(type);
                TypeToContextInfo.Add(type, classInfo);
            }

            return classInfo;
        }

        /// <summary>
        /// Cache keyed by type; entries are only added, never removed.
        /// </summary>
        static System.Collections.Generic.Dictionary<System.Type, ContextClassInfo> TypeToContextInfo = new System.Collections.Generic.Dictionary<System.Type, ContextClassInfo>();


        /// <summary>
        /// Scans public properties, then public fields. Members of a Context type are added under
        /// their own name. Members of a Property type are added only when the name ends in
        /// Property, with every occurrence of Property removed, e.g. IsFriendProperty becomes
        /// IsFriend. A name that appears twice is kept once and logged by AddMember.
        /// </summary>
        static ContextClassInfo MakeContextInfo(System.Type type)
        {
            ContextClassInfo classInfo = new ContextClassInfo(type);

            foreach (var member in type.GetProperties())
            {
                if (typeof(Context).IsAssignableFrom(member.PropertyType))
                {
                    GetContextInfo(member.GetType());

                    classInfo.AddMember(member.Name, member.PropertyType);
                }

                if (typeof(Property).IsAssignableFrom(member.PropertyType))
                {
                    if (member.Name.EndsWith("Property"))
                        classInfo.AddMember(member.Name.Replace("Property", string.Empty), member.PropertyType);
                }
            }

            foreach (var member in type.GetFields())
            {
                if (typeof(Context).IsAssignableFrom(member.FieldType))
                {
                    GetContextInfo(member.GetType());

                    classInfo.AddMember(member.Name, member.FieldType);
                }

                if (typeof(Property).IsAssignableFrom(member.FieldType))
                {
                    if (member.Name.EndsWith("Property"))
                        classInfo.AddMember(member.Name.Replace("Property", string.Empty), member.FieldType);
                }
            }

            return classInfo;
        }

        //-- 오픈 조건 체크 --
        public static bool IsCheckOpenCondition(int[] openDataIDs, int[] openValues, CDUIOpenConditionRoot openCondition = null)
        {
            // 반환값
            bool isOpenOk = true;

            // 조건 항목의 조건 체크 결과
            bool isOpenOkItem = true;

            // 조건 목록 초기화
            if( openCondition != null )
                openCondition.OpenConditionItemCollection.Clear();

            // Rule i pairs openDataIDs[i] with openValues[i], and the loop stops at the shorter
            // array, so 3 IDs with 2 values checks only two rules. Empty arrays give true, and
            // neither array may be null.
            int nOpenValue = 0;

            for (int nIndex = 0; nIndex < openDataIDs.Length; nIndex++)
            {
                if (nIndex >= openValues.Length)
                    break;

                // Each rule starts as passed; every rule is evaluated even after one fails, so the
                // UI list shows all of them.
                isOpenOkItem = true;

                nOpenValue = openValues[nIndex];

                DBC_OpenData openData = DBC_OpenData.GetData( openDataIDs[nIndex] );

                // An ID with no DBC_OpenData row leaves the rule passed and adds no UI row, so it
                // never blocks opening.
                if ( openData != null )
                {                    
                    // Each case compares a current user figure with nOpenValue or with a target
                    // from the row; a current figure below the value fails.
                    switch (openData.OpenType)
                    {
                        case Ref_OpenType.USERLEVEL:	// 유저 레벨        레벨
                            // 현재 레벨    입력 레벨   실패 여부
                            // 30           20          실패없음
                            // 30           30          실패없음
                            // 20           20          실패없음
                            // 20           30          실패
                            if ( RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel < nOpenValue )
                                isOpenOkItem = false;
                            break;

                        // Passes when the home's FieldCount is at least nOpenValue.
                        case Ref_OpenType.HAVEROOM:		// 집 개수           비용
                            // 현재 집 개수     입력 집 개수    실패 여부
                            //               1             방법은 없으니 패스
                            if (RsGlobalUserMgr.Get.MyData.Home.FieldCount < nOpenValue)
                                isOpenOkItem = false;
                            break;

                        // World-level, world-level-all and quest-clear rules, like any unlisted
                        // type, always fail here.
                        case Ref_OpenType.WORLDLEVEL:	// 월드 레벨        레벨
                            // 결과만 반환              실패
                            isOpenOkItem = false;
                            break;
                        case Ref_OpenType.WORLDLEVELALL:	// 월드 레벨        레벨
                            // 결과만 반환              실패
                            isOpenOkItem = false;
                            break;

                        // The item comes from the row's ItemId, and nOpenValue is the minimum
                        // count held.
                        case Ref_OpenType.HAVEITEM:		// 아이템 실체         수량
                            //// 현재 아이템 개수     입력 개수   실패 여부
                            //// 30                   20          실패없음
                            //// 30                   30          실패없음
                            //// 20                   20          실패없음
                            //// 20                   30          실패
                            if (RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(openData.ItemId) < nOpenValue)
                                isOpenOkItem = false;
                            break;

                        // Delegates to IsCheckPlacementObject with the row's item group and
                        // nOpenValue.
                        case Ref_OpenType.HAVEITEMGRADE:	// 등급에 맞는 아이템 개수    등급          수량
                            // 현재 아이템 개수     입력 개수   실패 여부
                            // 30                   20          실패없음
                            // 30                   30          실패없음
                            // 20                   20          실패없음
                            // 20                   30          실패
                            if (RsGlobalUserMgr.Get.MyData.Home.IsCheckPlacementObject(openData.ItemGroupId, nOpenValue) == false)
                                isOpenOkItem = false;
                            break;

                        // nOpenValue is not used; only whether the row's ZoneId is open counts.
                        case Ref_OpenType.ZONEOPEN:		// 구역 개방        구역ID
                            // 현재 구역 개방상태   입력 구역 개방      실패 여부
                            // true         true    실패 없음
                            // true         false   실패 없음
                            // false        true    실패
                            if (RsGlobalUserMgr.Get.MyData.Home.IsCheckZoneOpen(openData.ZoneId) == false)
                                isOpenOkItem = false;
                            break;

                        case Ref_OpenType.QUESTCLEAR:	// 퀘스트 완료      퀘스트ID
                            // 결과만 반환              실패
                            isOpenOkItem = false;
                            break;

                        // Compares the profile's DisplayDecoPoint with nOpenValue.
                        case Ref_OpenType.TOTALDECO:	// 하우스 장식 합계 수치
                            if (RsGlobalUserMgr.Get.MyData.Profile.DisplayDecoPoint < nOpenValue)
                                isOpenOkItem = false;
                            break;

                        // Uses GFInfo's level for the row's NpcId as the current figure.
                        case Ref_OpenType.NPCGFLEVEL:
                            if (RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(openData.NpcId) < nOpenValue)
                                isOpenOkItem = false;
                            break;

                        default:
                            isOpenOkItem = false;
                            break;
                    }
                }

                // One failed rule makes the overall result false.
                if (isOpenOkItem == false)
                    isOpenOk = false;

                // Rows are added only for found rules; the row's Desc is a format string with
                // nOpenValue as its first argument.
                if (openCondition != null && openData != null)
                    openCondition.OpenConditionItemCollection.Add(new CDUIOpenConditionItem(isOpenOkItem, string.Format(openData.Desc, nOpenValue), openData, nOpenValue));
            }

            if (openCondition != null)
                openCondition.IsOpenConditionOk = isOpenOk;

            return isOpenOk;
        }

        //-- 구매 조건 체크 --
        public static bool IsCheckBuyCondition(DBC_ItemData ItemData, 
                                                    int CurrentCount, 
                                                    int AddCount, 
                                                    int LimitCount, 
                                                    int DecoPoint, 
                                                    Type_BuyMethodType BuyMethodType,
                                                    CDUIOpenConditionRoot openCondition)
        {
            //// 반환값
            bool isOpenOk = true;

            // 조건 목록 초기화
            if (openCondition != null)
                openCondition.OpenConditionItemCollection.Clear();


            //// 개수 제한 조건
            var isLimitItemCount = (CurrentCount + AddCount) <= LimitCount ? true : false;
            // The count limit passes when CurrentCount + AddCount <= LimitCount, e.g. 8 + 2
            // against 10 passes and 9 + 2 fails; its row is always listed when a UI root is given.
            if ( openCondition != null )
                openCondition.OpenConditionItemCollection.Add(new CDUIOpenConditionItem(isLimitItemCount, RsString.Get(Ref_GameString.Shop_Limit_Count, CurrentCount, LimitCount)));

            // The share-group row is informational: it is marked passed and does not affect the
            // result. It appears only with a UI root, item data, a nonzero group ID and a found
            // group row.
            if( openCondition != null && 
                ItemData != null &&
                ItemData.LimitShareGroupId != 0 )
            {
                DBC_LimitShareGroup limitData = RsNetGameData.Get.GetLimitShareGroupData(ItemData.LimitShareGroupId, ItemData.ItemId);

                if( limitData != null )
                {
                    openCondition.OpenConditionItemCollection.Add( new CDUIOpenConditionItem( true, limitData.TooltipDesc ) );
                }
            }


            //// 하우스 장식 제한 조건
            // 데코 비용을 보유하지 않은 상태로 구매한다면 '무료' 몬스터 구매 팝업이 뜬다
            // 여기서는 딱히 할 일이 없다.
            var freeCheck = BuyMethodType != default(Type_BuyMethodType);

            // 단, 무료 구매가 아닐 경우에는 조건을 체크해야한다.
            var isCanSetPlacementDeco = freeCheck || RsGlobalUserMgr.Get.MyData.Profile.IsRangeDecoPoint(DecoPoint);

            // 무료 구매가 아닐 경우에는 조건 체크 결과가 출력물에 영향을 끼친다.
            if (openCondition != null && DecoPoint != 0)
                openCondition.OpenConditionItemCollection.Add( new CDUIOpenConditionItem( isCanSetPlacementDeco, RsString.Get( Ref_GameString.Shop_Limit_Deco, System.Math.Abs( DecoPoint ) ) ) );


            // 최종 결과
            isOpenOk = isLimitItemCount && isCanSetPlacementDeco;
            // The deco check passes outright for any BuyMethodType other than the enum's default
            // value; otherwise Profile.IsRangeDecoPoint(DecoPoint) decides. Its row appears only
            // for a nonzero DecoPoint and shows the absolute amount, yet the check counts toward
            // the result either way. The result needs both the count and deco checks to pass.
            if ( openCondition != null )
                openCondition.IsOpenConditionOk = isOpenOk;

            return isOpenOk;
        }
    }
}
