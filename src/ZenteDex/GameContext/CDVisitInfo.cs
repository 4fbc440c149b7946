/*
 * Shared state for visiting another user's home: who is being visited, flags and strings for the
 * previous and next visit targets, heart and gift display, and today's visit count. Each is
 * exposed as a bindable property paired with a plain accessor. It also keeps the filtered friend
 * list and the per-friend lists of object keys already used for heart balloons and food, whose
 * checks enforce daily caps from RsServerConstants. The class is reached through the lazily
 * created Get instance.
 */
using System.Collections.Generic;
using UnityEngine;

using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Each private Property field is exposed twice: the XxxProperty getter hands out the object
	/// itself, and the plain Xxx accessor goes through GetValue/SetValue so writes notify only on a
	/// real change.
	/// </summary>
	public class CDVisitInfo : Context
	{
        /// <summary>
        /// Two possible sources for the visited user; UserID reads VisitUser first and falls back
        /// to VisitUserValrinor.
        /// </summary>
        public RsFriendInfo VisitUser;
        public ValrinorFriendInfo VisitUserValrinor;

        // 방문 친구 정보
        private readonly PropertyBool _privateIsFriendProperty = new PropertyBool();
        // 이전 방문 유저 아이디
        private readonly PropertyString _privatePrevUserIDProperty = new PropertyString();
        // 다음 방문 유저 아이디
        private readonly PropertyString _privateNextUserIDProperty = new PropertyString();

        // 이전 방문 이용저가 하트를 주었는지 최대치인지
        private readonly PropertyBool _privateIsPrevUserHeartProperty = new PropertyBool();
        // 다음 방문 이용저가 하트를 주었는지 최대치인지
        private readonly PropertyBool _privateIsNextUserHeartProperty = new PropertyBool();
        // 이전 방문 이용저가 하트를 주었는지 최대치인지
        private readonly PropertyBool _privateIsPrevEatFoodProperty = new PropertyBool();
        // 다음 방문 유저 하트를 주었는지 최대치인지
        private readonly PropertyBool _privateIsNextEatFoodProperty = new PropertyBool();

        // 내 하트가 최대치 인지
        private readonly PropertyBool _privateMyHeartFullProperty = new PropertyBool();
        // 하트 갯수를 보여주는지
        private readonly PropertyBool _privateIsShowHeartCountProperty = new PropertyBool();

        // 선물 탭
        private readonly PropertyBool _privateIsGiftProperty = new PropertyBool();
        private readonly PropertyBool _privateIsGiftTagProperty = new PropertyBool();

        // 리스트가 없습니다.
        private readonly PropertyBool _privateIsListNoneProperty = new PropertyBool();
        private readonly PropertyString _privateListNoneMsgProperty = new PropertyString();

        //!< 오늘 받은 하트 갯수
        private readonly PropertySafeInt _privateTodayVisitedProperty = new PropertySafeInt();
        /// <summary>
        /// Keys of field objects already collected from this friend; IsAcquireObject caps the count
        /// and rejects repeats. Both key lists are public and may be set to null, which the methods
        /// treat as empty.
        /// </summary>
        public List<long> AcquireObjectUniqueKeyList = new List<long>();
        public List<long> EatFoodUniqueKeyList = new List<long>();

        public List<RsFriendInfo> FriendInfoList = new List<RsFriendInfo>();
        public List<RsFriendInfo> MyVisitorList = new List<RsFriendInfo>();
        public CDVisitInfo()
        {
        }

        /// <summary>
        /// Backing instance for Get; it is created on first access and reused after that. The
        /// public constructor can still make separate instances that Get never returns.
        /// </summary>
        private static CDVisitInfo m_instance = null;
        public static CDVisitInfo Get
        {            
            get
            {
                if( m_instance == null )
                {
                    m_instance = new CDVisitInfo();                    
                }
                return m_instance;
            }
        }

        #region Property
        public PropertyBool IsFriendProperty { get { return _privateIsFriendProperty; } }
        public bool IsFriend { get { return IsFriendProperty.GetValue(); } set { IsFriendProperty.SetValue(value); } }        
        
        public PropertyString	 PrevUserIDProperty { get { return _privatePrevUserIDProperty; } }
        public string	 PrevUserID { get { return PrevUserIDProperty.GetValue(); } set { PrevUserIDProperty.SetValue(value); } }        
        
        public PropertyString	 NextUserIDProperty { get { return _privateNextUserIDProperty; } }
        public string	 NextUserID { get { return NextUserIDProperty.GetValue(); } set { NextUserIDProperty.SetValue(value); } }

        public PropertyBool IsPrevUserHeartProperty { get { return _privateIsPrevUserHeartProperty; } }
        public bool IsPrevUserHeart { get { return IsPrevUserHeartProperty.GetValue(); } set { IsPrevUserHeartProperty.SetValue(value); } }


        public PropertyBool IsNextUserHeartProperty { get { return _privateIsNextUserHeartProperty; } }
        public bool IsNextUserHeart { get { return IsNextUserHeartProperty.GetValue(); } set { IsNextUserHeartProperty.SetValue(value); } }

        public PropertyBool IsPrevEatFoodProperty { get { return _privateIsPrevEatFoodProperty; } }
        public bool IsPrevEatFood { get { return IsPrevEatFoodProperty.GetValue(); } set { IsPrevEatFoodProperty.SetValue(value); } }

        public PropertyBool IsNextEatFoodProperty { get { return _privateIsNextEatFoodProperty; } }
        public bool IsNextEatFood { get { return IsNextEatFoodProperty.GetValue(); } set { IsNextEatFoodProperty.SetValue(value); } }

        public PropertyBool MyHeartFullProperty { get { return _privateMyHeartFullProperty; } }
        public bool MyHeartFull { get { return MyHeartFullProperty.GetValue(); } set { MyHeartFullProperty.SetValue(value); } }        

        public PropertyBool IsShowHeartCountProperty { get { return _privateIsShowHeartCountProperty; } }
        public bool IsShowHeartCount { get { return IsShowHeartCountProperty.GetValue(); } set { IsShowHeartCountProperty.SetValue(value); } }

        public PropertyBool IsGiftProperty { get { return _privateIsGiftProperty; } }
        public bool IsGift { get { return IsGiftProperty.GetValue(); } set { IsGiftProperty.SetValue(value); } }
        
        public PropertyBool IsGiftTagProperty { get { return _privateIsGiftTagProperty; } }
        public bool IsGiftTag { get { return IsGiftTagProperty.GetValue(); } set { IsGiftTagProperty.SetValue(value); } }       

        public PropertyBool IsListNoneProperty { get { return _privateIsListNoneProperty; } }
        public bool IsListNone { get { return IsListNoneProperty.GetValue(); } set { IsListNoneProperty.SetValue(value); } }

        public PropertyString	 ListNoneMsgProperty { get { return _privateListNoneMsgProperty; } }
        public string	 ListNoneMsg { get { return ListNoneMsgProperty.GetValue(); } set { ListNoneMsgProperty.SetValue(value); } }

        /// <summary>
        /// Today's count lives in a PropertySafeInt, so it is held in a SafeInt rather than a plain
        /// field.
        /// </summary>
        public PropertySafeInt	 TodayVisitedProperty { get { return _privateTodayVisitedProperty; } }
        public int	 TodayVisited { get { return TodayVisitedProperty.GetValue(); } set { TodayVisitedProperty.SetValue(value); } }
        #endregion

        /// <summary>
        /// Prefers VisitUser; otherwise the Valrinor profile, then its brief profile; returns an empty
        /// string when none is set.
        /// </summary>
        public string	UserID
        {
            get 
            {
                if( VisitUser != null )
                {
                    return VisitUser.UserId;
                }
                else if(VisitUserValrinor != null)
                {
                    if(VisitUserValrinor.profile != null)
                    {
                        return VisitUserValrinor.profile.playerId;
                    }
                    else if( VisitUserValrinor.briefProfile != null)
                    {
                        return VisitUserValrinor.briefProfile.playerId;
                    }
                }

                return string.Empty;
            }
        }        

        /// <summary>
        /// Rebuilds FriendInfoList from list, keeping only entries whose IsFriend is true, in their
        /// original order; e.g. three entries with the middle one not a friend leave two. list must
        /// not be null.
        /// </summary>
        public void SetFriendInfoList( List<RsFriendInfo> list )
        {
            FriendInfoList.Clear();

            for( int i = 0; i < list.Count; i++ )
            {
                RsFriendInfo temp = list[i];
                if( temp.IsFriend == true )
                {
                    FriendInfoList.Add( temp );
                }
            }
        }

        //!< 해당 오브젝트를 딴 (에너지 풍선) 캐릭터 인지
        public bool IsAcquireObject(long FieldObject_UniqueKey)
        {
            // A null list allows any key. Otherwise a key is refused once the list reaches
            // DAILY_HEART_BALLOON_MAX_PER_FRIEND entries or when it is already present; e.g. with
            // a cap of 3 and keys {10, 20}, 30 is allowed and 20 is refused, and after {10, 20,
            // 30} every key is refused.
            if (AcquireObjectUniqueKeyList == null)
                return true;

            // The cap is checked before the duplicate scan, so a full list refuses even a key it
            // already contains.
            if (AcquireObjectUniqueKeyList.Count >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND)
                return false;

            for (var i = 0; i < AcquireObjectUniqueKeyList.Count; i++)
            {
                var it = AcquireObjectUniqueKeyList[i];

                if (it == FieldObject_UniqueKey)
                    return false;
            }

            return true;

        }

        /// <summary>
        /// A null list counts as zero.
        /// </summary>
        public int GetAcquireObjectCount()
        {
            if (AcquireObjectUniqueKeyList == null)
                return 0;

            return AcquireObjectUniqueKeyList.Count;
        }

        //!< 모이를 줄수있는지
        public bool IsCanEatFoodObject(long fieldObject_UniqueKey)
        {
            // Same rules as IsAcquireObject with the food cap DAILY_FOOD_BALLOON_MAX_PER_FRIEND:
            // null allows any key, while a full list or a repeated key refuses it.
            if (EatFoodUniqueKeyList == null)
                return true;

            if (EatFoodUniqueKeyList.Count >= RsServerConstants.Get.DAILY_FOOD_BALLOON_MAX_PER_FRIEND)
                return false;

            for (var i = 0; i < EatFoodUniqueKeyList.Count; i++)
            {
                var it = EatFoodUniqueKeyList[i];

                if (it == fieldObject_UniqueKey)
                    return false;
            }

            return true;
        }

        public void AddEatFoodObject(long fieldObject_UniqueKey)
        {
            // Refused keys (repeats or over the cap) are dropped silently. A null list passes the
            // check and is then replaced by a new list holding just this key.
            if( IsCanEatFoodObject(fieldObject_UniqueKey) == false )
                return;

            if (EatFoodUniqueKeyList == null)
                EatFoodUniqueKeyList = new List<long>();

            EatFoodUniqueKeyList.Add(fieldObject_UniqueKey);
        }

        /// <summary>
        /// Returns the stored food key count, or zero for a null list.
        /// </summary>
        public int EatFoodCount()
        {
            if (EatFoodUniqueKeyList == null)
                return 0;

            return EatFoodUniqueKeyList.Count;
        }
	}
}
