/*
 * Holds the values shown by an achievement result popup in one shared instance that is created on
 * first use. The values are a title, a grade icon name, gold, cash, experience and heart rewards,
 * a reward item id, three item icon names, an item count and a share flag. Each displayed value
 * lives in an EZData property object, so views can bind to the object while game code reads and
 * writes the plain property beside it. The achievement id is kept apart in a SafeInt and drives a
 * cached table lookup that is refreshed whenever the id changes. init resets the displayed values
 * to empty text and zero.
 */
using EZData;
namespace ZenteDex.GameContext
{
    /** Result 업적평가결과 표시 팝업*/
    public class CDAchieveResult : EZData.Context
    {
        #region DBC_Data
        /// <summary>
        /// Cache for AchieveInfoTable. Only that getter replaces it, and init never writes it, so
        /// it survives a reset until the id changes.
        /// </summary>
        private GameData.DBC_AchieveInfoTable mDbcAchieveInfoTable;
        #endregion

        #region 싱글톤
        /// <summary>
        /// Backing field for Get; it stays null until Get is first read.
        /// </summary>
        private static CDAchieveResult m_instance = null;

        /// <summary>
        /// Creates the instance on first access and returns that same object afterwards. The
        /// constructor is public, so code that calls new gets a separate instance that does not
        /// share these values.
        /// </summary>
        public static CDAchieveResult Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDAchieveResult();
                }

                return m_instance;
            }
        }
        #endregion

        #region Non-Property
        /// <summary>
        /// The id is read and written through SafeInt's Get and Set. It is not wrapped in an EZData
        /// property like the displayed values.
        /// </summary>
        private SafeInt m_AchieveID = new SafeInt();

        public CDAchieveResult()
        {
        }

        /// <summary>
        /// Setting this does not reload the table data by itself; the new id takes effect the next
        /// time AchieveInfoTable is read.
        /// </summary>
        public int AchieveID
        {
            get { return m_AchieveID.Get(); }
            set { m_AchieveID.Set(value); }
        }

        #endregion//Non-Proper

        #region Property - AchieveTitle
        /// <summary>
        /// Every displayed value below follows the same pattern. A readonly property object is
        /// created once, a getter exposes it for binding, and a plain property reads through
        /// GetValue and writes through SetValue, so views and code share one stored value.
        /// </summary>
        private readonly PropertyString _privateAchieveTitleProperty = new PropertyString();
        public PropertyString AchieveTitleProperty
        {
            get { return _privateAchieveTitleProperty; }
        }
        public string AchieveTitle
        {
            get { return AchieveTitleProperty.GetValue(); }
            set { AchieveTitleProperty.SetValue(value); }
        }

        #endregion//Property - AchieveTitle
        #region Property - GradeIconName
        private readonly PropertyString _privateGradeIconNameProperty = new PropertyString();
        public PropertyString GradeIconNameProperty
        {
            get { return _privateGradeIconNameProperty; }
        }
        public string GradeIconName
        {
            get { return GradeIconNameProperty.GetValue(); }
            set { GradeIconNameProperty.SetValue(value); }
        }

        #endregion//Property - GradeIconName
        #region Property - RewGold
        private readonly PropertyInt _privateRewGoldProperty = new PropertyInt();
        public PropertyInt RewGoldProperty
        {
            get { return _privateRewGoldProperty; }
        }
        public int RewGold
        {
            get { return RewGoldProperty.GetValue(); }
            set { RewGoldProperty.SetValue(value); }
        }

        #endregion//Property - RewGold
        #region Property - RewCash
        private readonly PropertyInt _privateRewCashProperty = new PropertyInt();
        public PropertyInt RewCashProperty
        {
            get { return _privateRewCashProperty; }
        }
        public int RewCash
        {
            get { return RewCashProperty.GetValue(); }
            set { RewCashProperty.SetValue(value); }
        }

        #endregion//Property - RewCash
        #region Property - RewExp
        private readonly PropertyInt _privateRewExpProperty = new PropertyInt();
        public PropertyInt RewExpProperty
        {
            get { return _privateRewExpProperty; }
        }
        public int RewExp
        {
            get { return RewExpProperty.GetValue(); }
            set { RewExpProperty.SetValue(value); }
        }

        #endregion//Property - RewExp
        #region Property - RewHeart
        private readonly PropertyInt _privateRewHeartProperty = new PropertyInt();
        public PropertyInt RewHeartProperty
        {
            get { return _privateRewHeartProperty; }
        }
        public int RewHeart
        {
            get { return RewHeartProperty.GetValue(); }
            set { RewHeartProperty.SetValue(value); }
        }

        #endregion//Property - RewHeart


        
        #region Property - RewItemId
        private readonly PropertyInt _privateRewItemIdProperty = new PropertyInt();
        public PropertyInt RewItemIdProperty
        {
            get { return _privateRewItemIdProperty; }
        }
        public int RewItemId
        {
            get { return RewItemIdProperty.GetValue(); }
            set { RewItemIdProperty.SetValue(value); }
        }
        #endregion//Property - RewItemId
        #region Property - RewItemIcon
        private readonly PropertyString _privateRewItemIconProperty = new PropertyString();
        public PropertyString RewItemIconProperty
        {
            get { return _privateRewItemIconProperty; }
        }
        public string RewItemIcon
        {
            get { return RewItemIconProperty.GetValue(); }
            set { RewItemIconProperty.SetValue(value); }
        }
        #endregion//Property - RewItemIcon


        #region Property - RewItemIconA
        private readonly PropertyString _privateRewItemIconAProperty = new PropertyString();
        public PropertyString RewItemIconAProperty
        {
            get { return _privateRewItemIconAProperty; }
        }
        public string RewItemIconA
        {
            get { return RewItemIconAProperty.GetValue(); }
            set { RewItemIconAProperty.SetValue(value); }
        }
        #endregion//Property - RewItemIconA
        #region Property - RewItemIconB
        private readonly PropertyString _privateRewItemIconBProperty = new PropertyString();
        public PropertyString RewItemIconBProperty
        {
            get { return _privateRewItemIconBProperty; }
        }
        public string RewItemIconB
        {
            get { return RewItemIconBProperty.GetValue(); }
            set { RewItemIconBProperty.SetValue(value); }
        }
        #endregion//Property - RewItemIconB
        #region Property - RewItemCnt
        private readonly PropertyInt _privateRewItemCntProperty = new PropertyInt();
        public PropertyInt RewItemCntProperty
        {
            get { return _privateRewItemCntProperty; }
        }
        public int RewItemCnt
        {
            get { return RewItemCntProperty.GetValue(); }
            set { RewItemCntProperty.SetValue(value); }
        }
        #endregion//Property - RewItemCnt
        #region Property - IsBtnShare
        /// <summary>
        /// Boolean counterpart of the bindable values above, stored in a PropertyBool.
        /// </summary>
        private readonly PropertyBool _privateIsBtnShareProperty = new PropertyBool();
        public PropertyBool IsBtnShareProperty
        {
            get { return _privateIsBtnShareProperty; }
        }
        public bool IsBtnShare
        {
            get { return IsBtnShareProperty.GetValue(); }
            set { IsBtnShareProperty.SetValue(value); }
        }
        #endregion//Property - IsBtnShare
        #region Property - AchieveInfoTable
        /// <summary>
        /// Returns the table row for AchieveID and fetches it only when nothing is cached or the
        /// cached row's AchieveId differs from the current id. Example: if the cache holds row 3
        /// and AchieveID is then set to 5, the next read calls GetData(5, true) and caches that
        /// result.
        /// </summary>
        public GameData.DBC_AchieveInfoTable AchieveInfoTable
        {
            get
            {
                //기존 데이터의 ID와 새로 지정된 ID값이 다르다면 데이터 업데이트
                if (mDbcAchieveInfoTable == null || mDbcAchieveInfoTable.AchieveId != AchieveID)
                {
                    // Ids of zero or below count as no achievement: the cache is dropped and null
                    // is returned without a lookup.
                    if (0 < AchieveID)
                    {
                        // If GetData returns null the cache stays null, so every later read with
                        // the same id repeats the lookup.
                        mDbcAchieveInfoTable = GameData.DBC_AchieveInfoTable.GetData(AchieveID, true);
                    }
                    else
                    {
                        mDbcAchieveInfoTable = null;
                    }
                }

                return mDbcAchieveInfoTable;
            }
        }
        #endregion//Property - AchieveInfoTable


        #region Method
        /// <summary>
        /// Resets every displayed value to empty text or zero. AchieveID, the cached table row and
        /// IsBtnShare keep their values.
        /// </summary>
        public void init()
        {
            AchieveTitle = string.Empty;
            GradeIconName = string.Empty;
            RewExp = 0;
            RewGold = 0;
            RewCash = 0;
            RewHeart = 0;
            RewItemId = 0;
            RewItemCnt = 0;
            RewItemId = 0;
            RewItemIcon = string.Empty;
            RewItemIconA = string.Empty;
            RewItemIconB = string.Empty;
            RewItemCnt = 0;
        }

        /// <summary>
        /// Sets the title to "test" and fills exp, gold, cash and hearts with 100, 200, 300 and
        /// 400. The item fields are left empty or zero, as in init.
        /// </summary>
        public void initTest()
        {
            AchieveTitle = "test";
            GradeIconName = string.Empty;
            RewExp = 100;
            RewGold = 200;
            RewCash = 300;
            RewHeart = 400;
            RewItemId = 0;
            RewItemCnt = 0;
            RewItemId = 0;
            RewItemIcon = string.Empty;
            RewItemIconA = string.Empty;
            RewItemIconB = string.Empty;
            RewItemCnt = 0;
        }
        #endregion
    }
}
