/*
 * Keeps greeting messages for a profile: three heart-type and three food-type editable strings,
 * lines grouped by type from the DBC_FriendScript table, and the messages shown on a visited home.
 * Init lazily gathers the six properties into m_hearts and m_foods, which the index-based
 * GetGreetingMessage and SetGreetingMessage overloads read and write, so each of those calls Init
 * first. InitDBCMsg loads the table lines once, and SetRandomMessage and SetVisitMessage draw up
 * to three random lines per type from them. m_bGreetingSetting and m_bNeedReqGreetring track
 * whether greetings are set and whether they still need requesting; SetByDB,
 * SetGreetingMessage(res) and SetRandomMessageResult change them.
 */
using EZData;
using System;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    public class CDProfileGreeting : Context
    {
        private PropertyString _privatePopupEdit_TitleProperty = new PropertyString();
        public PropertyString PopupEdit_TitleProperty { get { return _privatePopupEdit_TitleProperty;} }
        public string PopupEdit_Title { get { return PopupEdit_TitleProperty.GetValue(); } set { PopupEdit_TitleProperty.SetValue(value); } }

        private PropertyString _privateHeartMessage01Property = new PropertyString();
        public PropertyString HeartMessage01Property { get { return _privateHeartMessage01Property;} }
        public string HeartMessage01 { get { return HeartMessage01Property.GetValue(); } set { HeartMessage01Property.SetValue(value); } }

        private PropertyString _privateHeartMessage02Property = new PropertyString();
        public PropertyString HeartMessage02Property { get { return _privateHeartMessage02Property;} }
        public string HeartMessage02 { get { return HeartMessage02Property.GetValue(); } set { HeartMessage02Property.SetValue(value); } }

        private PropertyString _privateHeartMessage03Property = new PropertyString();
        public PropertyString HeartMessage03Property { get { return _privateHeartMessage03Property;} }
        public string HeartMessage03 { get { return HeartMessage03Property.GetValue(); } set { HeartMessage03Property.SetValue(value); } }
        
        private PropertyString _privateFoodMessage01Property = new PropertyString();
        public PropertyString FoodMessage01Property { get { return _privateFoodMessage01Property;} }
        public string FoodMessage01 { get { return FoodMessage01Property.GetValue(); } set { FoodMessage01Property.SetValue(value); } }

        private PropertyString _privateFoodMessage02Property = new PropertyString();
        public PropertyString FoodMessage02Property { get { return _privateFoodMessage02Property;} }
        public string FoodMessage02 { get { return FoodMessage02Property.GetValue(); } set { FoodMessage02Property.SetValue(value); } }

        private PropertyString _privateFoodMessage03Property = new PropertyString();
        public PropertyString FoodMessage03Property { get { return _privateFoodMessage03Property;} }
        public string FoodMessage03 { get { return FoodMessage03Property.GetValue(); } set { FoodMessage03Property.SetValue(value); } }

        /// <summary>
        /// Guards Init so the lists are built only once. The lists hold the same property objects
        /// as the Message properties, so writing through an index changes the property itself.
        /// </summary>
        bool m_bInit = false;
        bool m_bGreetingSetting = false;
        List<PropertyString> m_hearts = new List<PropertyString>();
        List<PropertyString> m_foods = new List<PropertyString>();
        /// <summary>
        /// Copied from the user's profile in SetByDB and forced true by SetRandomMessageResult.
        /// </summary>
        public bool isSetGreeting
        {
            get
            {
                return m_bGreetingSetting;
            }
        }
        /// <summary>
        /// Starts true and is reset to true by SetByDB. SetGreetingMessage(res) and
        /// SetRandomMessageResult clear it.
        /// </summary>
        bool m_bNeedReqGreetring = true;
        public bool isNeedReqGreeting
        {
            get
            {
                return m_bNeedReqGreetring;
            }
        }

        public void Init()
        {
            // List position 0, 1 and 2 maps to Message01, 02 and 03; the get and set overloads
            // rely on this order.
            if( m_bInit )
                return;
            m_bInit = true;
            m_hearts.Clear();
            m_foods.Clear();

            m_hearts.Add(HeartMessage01Property);
            m_hearts.Add(HeartMessage02Property);
            m_hearts.Add(HeartMessage03Property);

            m_foods.Add(FoodMessage01Property);
            m_foods.Add(FoodMessage02Property);
            m_foods.Add(FoodMessage03Property);
        }

        /// <summary>
        /// Maps each script type to its table descriptions, in table order. Only FSGETHEART and
        /// FSEATFOOD are kept.
        /// </summary>
        Dictionary<GameData.Type_FriendScriptType, List<string>> m_DBCMsg = new Dictionary<GameData.Type_FriendScriptType, List<string>>();
        bool m_bInitDBCMsg = false;
        public void InitDBCMsg()
        {
            if (m_bInitDBCMsg) return;
            // The flag is set only after the loop, so a null table still counts as loaded and is
            // not read again.
            m_DBCMsg.Clear();

            List<GameData.DBC_FriendScript> dbcList = GameData.DBC_FriendScript.GetAll();
            if(dbcList != null)
            {
                for( int i=0;i<dbcList.Count;++i )
                {
                    // Skips rows that RsUtil.IsDBCShow rejects, given the row's IsTestData, and
                    // any row whose type is neither of the two greeting types.
                    if (!RsUtil.IsDBCShow(true,dbcList[i].IsTestData)) continue;
                    if( dbcList[i].FsType != GameData.Type_FriendScriptType.FSGETHEART && dbcList[i].FsType != GameData.Type_FriendScriptType.FSEATFOOD )
                        continue;

                    List<string> listParam = null;
                    // Creates a type's list the first time that type appears, so later rows of the
                    // same type are appended to it.
                    if( !m_DBCMsg.TryGetValue(dbcList[i].FsType, out listParam ) )
                    {
                        listParam = new List<string>();
                        m_DBCMsg.Add(dbcList[i].FsType,listParam);
                    }
                    listParam.Add(dbcList[i].FsDesc);
                }
            }
            m_bInitDBCMsg = true;
        }
        public void SetByDB(Network.UserInfo userInfo)
        {
            // Init runs even when userInfo is null. A null userInfo leaves both flags unchanged.
            Init();
            if(userInfo == null)
            {
                return;
            }
            m_bGreetingSetting = userInfo.profile.greetingSetting;
            // Each load from the user data marks the greetings as needing a new request.
            m_bNeedReqGreetring = true;
        }

        /// <summary>
        /// Messages for the home being visited, keyed by type. GetVisitMessage picks one from here.
        /// </summary>
        Dictionary<GameData.Type_FriendScriptType, List<string>> m_VisitMsg = new Dictionary<GameData.Type_FriendScriptType, List<string>>();
        public void SetVisitMessage(Network.VisitToOtherHomeRes res)
        {
            // bSet stays true, which means using random table lines, when res or its profile is
            // null. Otherwise it is the inverse of the owner's greetingSetting. For example,
            // greetingSetting true gives bSet false, so the server's greetings are used.
            bool bSet = true;
            if (res != null && res.info.profile != null)
            {
                bSet = !res.info.profile.greetingSetting;
            }
            if (bSet)
            {
                InitDBCMsg();
                m_VisitMsg.Clear();
                var iter = m_DBCMsg.GetEnumerator();
                while (iter.MoveNext())
                {
                    var kv = iter.Current;
                    // Each type gets at most three random lines from the table; a type with fewer
                    // lines keeps all of them.
                    var listMsg = GetRandomGreetingList(kv.Value, 3);
                    m_VisitMsg[kv.Key] = listMsg;
                }
            }
            else
            {
                if (res == null) return;
                // Returning here keeps the previous visit messages instead of clearing them.
                if (res.greetings == null) return;

                m_VisitMsg.Clear();
                for (int i = 0; i < res.greetings.Count; ++i)
                {
                    var greeting = res.greetings[i];
                    // typeValue is cast straight to the enum. Entries with the same type append to
                    // one list.
                    var type = (GameData.Type_FriendScriptType)greeting.typeValue;
                    List<string> listMsg = null;
                    if( !m_VisitMsg.TryGetValue(type,out listMsg))
                    {
                        listMsg = new List<string>();
                        m_VisitMsg.Add(type, listMsg);
                    }
                    // Null or empty greetings are skipped, so a type can end with fewer than three
                    // lines or an empty list.
                    if (!string.IsNullOrEmpty(greeting.greeting1))
                    {
                        listMsg.Add(greeting.greeting1);
                    }
                    if (!string.IsNullOrEmpty(greeting.greeting2))
                    {
                        listMsg.Add(greeting.greeting2);
                    }
                    if (!string.IsNullOrEmpty(greeting.greeting3))
                    {
                        listMsg.Add(greeting.greeting3);
                    }
                }
            }
        }

        /// <summary>
        /// Draws up to three random lines per type into a temporary dictionary and writes them to
        /// the six properties by position. If a type has fewer than three lines, the remaining
        /// properties get an empty string. The flags are left unchanged here.
        /// </summary>
        public void SetRandomMessage(  )
        {
            InitDBCMsg();
            Dictionary<GameData.Type_FriendScriptType, List<string>> dicRandomMsg = new Dictionary<GameData.Type_FriendScriptType, List<string>>();
            var iter = m_DBCMsg.GetEnumerator();
            while (iter.MoveNext())
            {
                var kv = iter.Current;
                var listMsg = GetRandomGreetingList( kv.Value, 3 );
                dicRandomMsg[kv.Key] = listMsg;
            }

            HeartMessage01 = GetGreetingMessage(dicRandomMsg, GameData.Type_FriendScriptType.FSGETHEART, 0);
            HeartMessage02 = GetGreetingMessage(dicRandomMsg, GameData.Type_FriendScriptType.FSGETHEART, 1);
            HeartMessage03 = GetGreetingMessage(dicRandomMsg, GameData.Type_FriendScriptType.FSGETHEART, 2);

            FoodMessage01 = GetGreetingMessage(dicRandomMsg, GameData.Type_FriendScriptType.FSEATFOOD, 0);
            FoodMessage02 = GetGreetingMessage(dicRandomMsg, GameData.Type_FriendScriptType.FSEATFOOD, 1);
            FoodMessage03 = GetGreetingMessage(dicRandomMsg, GameData.Type_FriendScriptType.FSEATFOOD, 2);
        }
        /// <summary>
        /// Marks greetings as set and no longer needing a request, then opens the Profile_Greeting
        /// window.
        /// </summary>
        public void SetRandomMessageResult()
        {
            m_bGreetingSetting = true;
            m_bNeedReqGreetring = false;
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Greeting, true);
        }
        public void SetGreetingMessage( Network.GetGreetingsRes res )
        {
            // A null response leaves the flag set, so the greetings still count as needing a
            // request.
            if (res == null) return;

            for (int i = 0; i < res.greetings.Count; ++i)
            {
                var greeting = res.greetings[i];
                // The literals 1 and 2 are compared directly, and any other typeValue is ignored.
                // Strings are assigned as received, including null or empty ones.
                if (greeting.typeValue == 1)
                {
                    HeartMessage01 = greeting.greeting1;
                    HeartMessage02 = greeting.greeting2;
                    HeartMessage03 = greeting.greeting3;
                }
                else if (greeting.typeValue == 2)
                {
                    FoodMessage01 = greeting.greeting1;
                    FoodMessage02 = greeting.greeting2;
                    FoodMessage03 = greeting.greeting3;
                }
            }
            m_bNeedReqGreetring = false;
        }
        /// <summary>
        /// Returns an empty string for an unknown type or an empty list, and the only entry when
        /// there is one. Otherwise Range(0, Count) excludes its upper bound, so three entries give
        /// an index of 0, 1 or 2.
        /// </summary>
        public string GetVisitMessage( GameData.Type_FriendScriptType type)
        {
            List<string> listMsg = null;
            if( m_VisitMsg.TryGetValue(type,out listMsg) )
            {
                if (listMsg.Count <= 0)
                    return string.Empty;
                else if (listMsg.Count == 1)
                    return listMsg[0];

                int idx = UnityEngine.Random.Range(0, listMsg.Count);
                return listMsg[idx];
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns entry n of the type's list, or an empty string if the type is missing or n is
        /// outside 0 to Count - 1.
        /// </summary>
        protected string GetGreetingMessage( Dictionary<GameData.Type_FriendScriptType, List<string>> dic, GameData.Type_FriendScriptType type, int n )
        {
            List<string> listMsg = null;
            if (dic.TryGetValue(type, out listMsg))
            {
                if (0 <= n && n < listMsg.Count)
                    return listMsg[n];
            }
            return string.Empty;
        }
        /// <summary>
        /// Copies the list, then removes random entries until no more than nCnt remain. Survivors
        /// keep their original order. For example, 5 lines with nCnt 3 means two removals, leaving
        /// 3. A null list gives an empty list.
        /// </summary>
        protected List<string> GetRandomGreetingList( List<string> list, int nCnt )
        {
            List<string> listRet = new List<string>();
            if(list != null)
            {
                listRet.AddRange(list);
                while( nCnt < listRet.Count)
                {
                    int idxDel = UnityEngine.Random.Range(0, listRet.Count);
                    listRet.RemoveAt(idxDel);
                }
            }
            return listRet;
        }
        /// <summary>
        /// Reads through the index lists. Any other type, or a param outside 0 to 2, gives an empty
        /// string.
        /// </summary>
        public string GetGreetingMessage( GameData.Type_FriendScriptType type, int param = 0 )
        {
            Init();
            switch(type)
            {
                case GameData.Type_FriendScriptType.FSGETHEART:
                    if (0 <= param && param < m_hearts.Count)
                        return m_hearts[param].GetValue();
                    break;
                case GameData.Type_FriendScriptType.FSEATFOOD:
                    if (0 <= param && param < m_foods.Count)
                        return m_foods[param].GetValue();
                    break;
            }
            return string.Empty;
        }
        /// <summary>
        /// A param out of range or an unhandled type is ignored silently.
        /// </summary>
        public void SetGreetingMessage( GameData.Type_FriendScriptType type, string txt, int param = 0 )
        {
            Init();
            switch(type)
            {
                case GameData.Type_FriendScriptType.FSGETHEART:
                    if( 0 <= param && param < m_hearts.Count )
                        m_hearts[param].SetValue(txt);
                    break;
                case GameData.Type_FriendScriptType.FSEATFOOD:
                    if (0 <= param && param < m_foods.Count)
                        m_foods[param].SetValue(txt);
                    break;
            }
        }
    }
}
