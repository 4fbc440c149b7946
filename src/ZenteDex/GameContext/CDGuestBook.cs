/*
 * A guestbook data context kept as a lazily created singleton. It holds the recent guestbook
 * entries used to spawn home visitors, plus EZData properties for notice, unread and
 * remaining-text counts and an activity title. Each value is a backing Property with a plain
 * get/set wrapper. Only UnreadArticleCount has a side effect: setting it also updates
 * IsShowRefesh.
 */
using UnityEngine;
using System.Collections.Generic;
using EZData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDGuestBook : EZData.Context
    {
        /// <summary>
        /// Shared with RsFriendAvatarManager, which trims, refills and clears this list.
        /// </summary>
        public List<GuestBook> recentGuestBooks = new List<GuestBook>();

        public CDGuestBook()
        {
        }

        private static CDGuestBook m_instance = null;

        /// <summary>
        /// Created on first read and then kept, because nothing in this class replaces it.
        /// </summary>
        public static CDGuestBook Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDGuestBook();
                }
                return m_instance;
            }
        }

        readonly Property<int> _privateNoticeCountProperty = new Property<int>();
        public Property<int> NoticeCountProperty
        {
            get { return _privateNoticeCountProperty; }
        }
        public int NoticeCount
        {
            get { return NoticeCountProperty.GetValue(); }
            set { NoticeCountProperty.SetValue(value); }
        }
        readonly Property<int> _privateUnreadArticleCountProperty = new Property<int>();
        public Property<int> UnreadArticleCountProperty
        {
            get { return _privateUnreadArticleCountProperty; }
        }
        public int UnreadArticleCount
        {
            get { return UnreadArticleCountProperty.GetValue(); }
            // The refresh flag follows the count only while the game is playing and the player's
            // own guestbook is open. For example, setting 2 there shows refresh and setting 0
            // hides it. In any other status or guestbook the flag is cleared. The flag is written
            // before the count, so its listeners still see the old count.
            set 
            {
                if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Playing)
                {
                    if (RsUIMode.WindowGuestBookMain.IsMyGuestBook())
                    {
                        IsShowRefesh = value > 0 ? true : false;
                    }
                    else
                    {
                        IsShowRefesh = false;
                    }
                }
                else
                {
                    IsShowRefesh = false;
                }
                
                UnreadArticleCountProperty.SetValue(value); 
            }
        }
        readonly Property<int> _privateUnreadCountProperty = new Property<int>();
        public Property<int> UnreadCountProperty
        {
            get { return _privateUnreadCountProperty; }
        }
        public int UnreadCount
        {
            get { return UnreadCountProperty.GetValue(); }
            set { UnreadCountProperty.SetValue(value); }
        }
        readonly Property<int> _privateRemainTextProperty = new Property<int>();
        public Property<int> RemainTextProperty
        {
            get { return _privateRemainTextProperty; }
        }
        public int RemainText
        {
            get { return RemainTextProperty.GetValue(); }
            set { RemainTextProperty.SetValue(value); }
        }
        /// <summary>
        /// The refresh flag starts false.
        /// </summary>
        readonly PropertyBool _privateIsShowRefeshProperty = new PropertyBool(false);
        public PropertyBool IsShowRefeshProperty
        {
            get { return _privateIsShowRefeshProperty; }
        }
        public bool IsShowRefesh
        {
            get { return IsShowRefeshProperty.GetValue(); }
            set { IsShowRefeshProperty.SetValue(value); }
        }
        readonly Property<string> _privateActivityTitleProperty = new Property<string>();
        public Property<string> ActivityTitleProperty
        {
            get { return _privateActivityTitleProperty; }
        }
        public string ActivityTitle
        {
            get { return ActivityTitleProperty.GetValue(); }
            set { ActivityTitleProperty.SetValue(value); }
        }
    }
}
