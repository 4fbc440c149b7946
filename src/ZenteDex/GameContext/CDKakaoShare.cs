/*
 * Holds the state for a KakaoTalk share prompt in one lazily created shared instance: four flags
 * and two strings. Each is kept in an EZData property object, with a plain value accessor over it.
 * SetKakaoShare takes a share kind and rewrites the flags and the message together. For a known
 * kind it leaves exactly one of the three post flags on. TitleBadge is only ever written from
 * outside this class.
 */
using EZData;
using ZenteDex.GameData;
using System;

namespace ZenteDex.GameContext
{
    public class CDKakaoShare : Context
    {
        /// <summary>
        /// Backing field for Get; it stays null until the first access, and after that every caller
        /// shares the same instance.
        /// </summary>
        private static CDKakaoShare m_instance = null;
        /// <summary>
        /// Each backing property object is created once and is readonly, so anything holding a
        /// Property accessor's result keeps the same object for the instance's lifetime.
        /// </summary>
        private readonly PropertyBool _privateIsPostBadgeProperty = new PropertyBool();
        private readonly PropertyBool _privateIsLevelUpPostFeedProperty = new PropertyBool();
        private readonly PropertyBool _privateIsRoomSharePostFeedProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowMainMsgProperty = new PropertyBool();

        private readonly PropertyString _privateTitleBadgeProperty = new PropertyString();
        private readonly PropertyString _privateShareMainMsgProperty = new PropertyString();
        public static CDKakaoShare Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDKakaoShare();
                }
                return m_instance;
            }
        }


        #region PropertyDefine
        /// <summary>
        /// Returns the property object itself, for code that needs the container rather than its
        /// value; IsPostBadge below reads and writes through this same object.
        /// </summary>
        public PropertyBool IsPostBadgeProperty
        {
            get
            {
                return _privateIsPostBadgeProperty;
                #line hidden
            }
        }

        public  Boolean IsPostBadge
        {
            get {
                return IsPostBadgeProperty.GetValue();
            }
            set {
                IsPostBadgeProperty.SetValue(value);
            }

        }
        public PropertyBool IsLevelUpPostFeedProperty
        {
            get
            {
                return _privateIsLevelUpPostFeedProperty;
                #line hidden
            }
        }

        public Boolean IsLevelUpPostFeed
        {
            get
            {
                return IsLevelUpPostFeedProperty.GetValue();
            }
            set
            {
                IsLevelUpPostFeedProperty.SetValue(value);
            }

        }
        public PropertyBool IsRoomSharePostFeedProperty
        {
            get
            {
                return _privateIsRoomSharePostFeedProperty;
                #line hidden
            }
        }

        public Boolean IsRoomSharePostFeed
        {
            get
            {
                return IsRoomSharePostFeedProperty.GetValue();
            }
            set
            {
                IsRoomSharePostFeedProperty.SetValue(value);
            }

        }

        public PropertyBool IsShowMainMsgProperty
        {
            get
            {
                return _privateIsShowMainMsgProperty;
                #line hidden
            }
        }

        public Boolean IsShowMainMsg
        {
            get
            {
                return IsShowMainMsgProperty.GetValue();
            }
            set
            {
                IsShowMainMsgProperty.SetValue(value);
            }

        }





        public PropertyString TitleBadgeProperty
        {
            get
            {
                return _privateTitleBadgeProperty;
                #line hidden
            }
        }

        /// <summary>
        /// Not set by SetKakaoShare; it keeps whatever an outside caller last wrote.
        /// </summary>
        public String TitleBadge
        {
            get
            {
                return TitleBadgeProperty.GetValue();
            }
            set
            {
                TitleBadgeProperty.SetValue(value);
            }

        }
        public PropertyString ShareMainMsgProperty
        {
            get
            {
                return _privateShareMainMsgProperty;
                #line hidden
            }
        }

        public String ShareMainMsg
        {
            get
            {
                return ShareMainMsgProperty.GetValue();
            }
            set
            {
                ShareMainMsgProperty.SetValue(value);
            }

        }







        #endregion

        /// <summary>
        /// Sets all four flags and the message in one pass, so switching between share kinds never
        /// leaves an earlier kind's flag on. For example, Room_Feed after Title_Badge turns
        /// IsPostBadge back to false. An enum value with no case leaves every field as it was, and
        /// nothing here sets IsShowMainMsg back to false.
        /// </summary>
        public void SetKakaoShare(eKakaoShareType shareType)
        {
            switch (shareType)
            {
                case eKakaoShareType.Title_Badge:
                    IsPostBadge = true;
                    IsLevelUpPostFeed = false;
                    IsRoomSharePostFeed = false;
                    IsShowMainMsg = true;
                    // The message text comes from the string table under a key specific to each
                    // share kind, so each case shows its own prompt.
                    ShareMainMsg = RsString.Get(Ref_GameString.Dsc_Kakao_Profile_Badge_Share);
                    break;
                case eKakaoShareType.LevelUp_Feed:
                    IsPostBadge = false;
                    IsLevelUpPostFeed = true;
                    IsRoomSharePostFeed = false;
                    IsShowMainMsg = true;
                    ShareMainMsg = RsString.Get(Ref_GameString.Dsc_Kakao_Profile_Levelup_Feed_Share);
                    break;
                case eKakaoShareType.Room_Feed:
                    IsPostBadge = false;
                    IsLevelUpPostFeed = false;
                    IsRoomSharePostFeed = true;
                    IsShowMainMsg = true;
                    ShareMainMsg = RsString.Get(Ref_GameString.Dsc_Kakao_Profile_Capture_Feed_Share);
                    break;
            }
        }

    }
}
