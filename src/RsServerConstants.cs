/*
 * Keeps one shared set of tunable game settings, each in its own holder object with a default
 * given at the field. The static Get creates the single instance the first time it is read, if
 * creation is allowed, and returns that same instance afterward. IsInstancing reports whether that
 * instance exists without creating it. Each setting is exposed twice: an XProperty getter that
 * returns the holder itself, and a plain X property whose getter and setter forward to that
 * holder's GetValue and SetValue. Both paths reach the same readonly holder, so a value written
 * through one is the value the other reads.
 */
using EZData;

/// <summary>
/// Derives from Context and adds a lazily built shared instance. The constructor is public, so
/// separate instances can be created with new. Get and IsInstancing only see the one stored in
/// m_Instance, so settings written on any other instance are not visible through Get.
/// </summary>
public class RsServerConstants : Context
{
    /// <summary>
    /// Backing slot for Get. It stays null until the first Get call made while m_IsAllowMake is
    /// true, and Get reuses it from then on. It is protected, so subclasses can also read or
    /// replace it.
    /// </summary>
    protected static RsServerConstants			m_Instance = null;
    /// <summary>
    /// Every holder field is readonly: the reference is fixed when the object is built, but the
    /// value inside still changes through SetValue. The constructor argument, 5 here, is the
    /// starting value readers see until something sets another one.
    /// </summary>
    private readonly PropertySafeInt					_privateDAILY_RESET_TIMEProperty = new PropertySafeInt(5);
    /// <summary>
    /// Starts at 5000 and is held as int. The int accessor USER_HEART_MAX reads and writes it.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_HEART_MAXProperty = new PropertySafeInt(5000);
    /// <summary>
    /// The only 64-bit holder. 9,000,000,000,000,000,000 is far above int.MaxValue (2,147,483,647)
    /// but still under long.MaxValue (9,223,372,036,854,775,807). That is why this setting uses
    /// PropertySafeInt64 and long accessors, and why the literal carries the L suffix.
    /// </summary>
    private readonly PropertySafeInt64					_privateUSER_GOLD_MAXProperty = new PropertySafeInt64(9000000000000000000L);
    /// <summary>
    /// 2,000,000,000 fits in int with only 147,483,647 to spare. Int arithmetic near this cap
    /// overflows quickly: for example, 2,000,000,000 + 200,000,000 exceeds int.MaxValue.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_FREE_CASH_MAXProperty = new PropertySafeInt(2000000000);
    /// <summary>
    /// Same starting ceiling as USER_FREE_CASH_MAX but in a separate holder, so the two caps can be
    /// set independently. Changing one does not change the other.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_PAY_CASH_MAXProperty = new PropertySafeInt(2000000000);
    /// <summary>
    /// Boolean holder that starts false, passed explicitly, until a SetValue call changes it.
    /// </summary>
    private readonly PropertySafeBool					_privateCOUPON_BTN_STATUSProperty = new PropertySafeBool(false);
    /// <summary>
    /// Starts at 100. It is a plain int cap, and nothing in this class compares it with other
    /// settings.
    /// </summary>
    private readonly PropertySafeInt					_privatePOSTBOX_SLOT_MAXProperty = new PropertySafeInt(100);
    /// <summary>
    /// Starts at 1. No setter in this class checks the range, so zero or negative values are stored
    /// as given.
    /// </summary>
    private readonly PropertySafeInt					_privateAMPLE_SLOT_LIMIT_COUNTProperty = new PropertySafeInt(1);
    /// <summary>
    /// Starts at 3. It is an int count held in the same kind of holder as the other caps.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_PROFILE_SLOT_MAXProperty = new PropertySafeInt(3);
    /// <summary>
    /// Starts at 7. The value is held as a plain int day count, with no unit conversion here.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_SLEEPING_TIME_DAYProperty = new PropertySafeInt(7);
    /// <summary>
    /// Lower bound of a min/max pair with NICK_MAX_COUNT. With the defaults 2 and 10, the allowed
    /// span has 9 whole values (2 through 10). The setters do not enforce min ≤ max, so keeping the
    /// pair ordered is up to whoever writes them.
    /// </summary>
    private readonly PropertySafeInt					_privateNICK_MIN_COUNTProperty = new PropertySafeInt(2);
    /// <summary>
    /// Upper bound paired with NICK_MIN_COUNT. It starts at 10, and nothing here stops it from
    /// being set below the minimum.
    /// </summary>
    private readonly PropertySafeInt					_privateNICK_MAX_COUNTProperty = new PropertySafeInt(10);
    private readonly PropertySafeInt					_privateUSER_GREETING_TEXT_MAXProperty = new PropertySafeInt(30);
    /// <summary>
    /// Body and reply limits for the timeline both start at 140 but use separate holders, so
    /// raising one leaves the other at its own value.
    /// </summary>
    private readonly PropertySafeInt					_privateTIMELINE_BODY_TEXT_MAXProperty = new PropertySafeInt(140);
    private readonly PropertySafeInt					_privateTIMELINE_REPLY_TEXT_MAXProperty = new PropertySafeInt(140);
    /// <summary>
    /// Starts at 50. The reply counterpart on the next line starts lower, at 20.
    /// </summary>
    private readonly PropertySafeInt					_privateTIMELINE_BODY_LOADING_COUNTProperty = new PropertySafeInt(50);
    private readonly PropertySafeInt					_privateTIMELINE_REPLY_LOADING_COUNTProperty = new PropertySafeInt(20);
    /// <summary>
    /// Starts at 10, matching GUESTBOOK_ALARM_KEEP_TIME_DAY and PLAYER_NOTICE_KEEP_TIME_DAY. All
    /// three are independent holders.
    /// </summary>
    private readonly PropertySafeInt					_privateTIMELINE_ALARM_KEEP_TIME_DAYProperty = new PropertySafeInt(10);
    /// <summary>
    /// The guestbook group repeats the timeline defaults (140, 140, 50, 10) in its own holders, so
    /// the two groups can drift apart once either is set.
    /// </summary>
    private readonly PropertySafeInt					_privateGUESTBOOK_BODY_TEXT_MAXProperty = new PropertySafeInt(140);
    private readonly PropertySafeInt					_privateGUESTBOOK_REPLY_TEXT_MAXProperty = new PropertySafeInt(140);
    private readonly PropertySafeInt					_privateGUESTBOOK_LOADING_COUNTProperty = new PropertySafeInt(50);
    private readonly PropertySafeInt					_privateGUESTBOOK_ALARM_KEEP_TIME_DAYProperty = new PropertySafeInt(10);
    /// <summary>
    /// Starts at 1, as does GUESTBOOK_NOTICE_SLOT_MAX. They are separate values despite the equal
    /// defaults.
    /// </summary>
    private readonly PropertySafeInt					_privateGUESTBOOK_REPLY_SLOT_MAXProperty = new PropertySafeInt(1);
    private readonly PropertySafeInt					_privateGUESTBOOK_NOTICE_SLOT_MAXProperty = new PropertySafeInt(1);
    /// <summary>
    /// Starts at 50. The block cap on the next line starts at 100, and the two are unrelated
    /// holders.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_FOLLOW_MAXProperty = new PropertySafeInt(50);
    private readonly PropertySafeInt					_privateUSER_BLOCK_MAXProperty = new PropertySafeInt(100);
    /// <summary>
    /// Starts at 90. It is a day count stored as int.
    /// </summary>
    private readonly PropertySafeInt					_privateUSER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty = new PropertySafeInt(90);
    /// <summary>
    /// This wait starts at 31 and the per-day cap on the next line starts at 30. They are distinct
    /// settings with close defaults, so they must not be mixed up when edited.
    /// </summary>
    private readonly PropertySafeInt					_privateKAKAO_INVITE_WAIT_TIME_DAYProperty = new PropertySafeInt(31);
    private readonly PropertySafeInt					_privateKAKAO_INVITE_DAY_MAXProperty = new PropertySafeInt(30);
    /// <summary>
    /// Starts at 40. It is an independent int, not derived from the other invite settings.
    /// </summary>
    private readonly PropertySafeInt					_privateKAKAO_INVITE_EVENT_MAXProperty = new PropertySafeInt(40);
    /// <summary>
    /// Unlike the Safe holders around it, this is a plain PropertyBool built with no argument. Its
    /// starting value is whatever that type's parameterless constructor gives.
    /// </summary>
    private readonly PropertyBool						_privateWAKEUP_PROMOTIONProperty = new PropertyBool();
    /// <summary>
    /// A generic EZData.Property&lt;int&gt;, not a Safe holder, built without an argument. Reward
    /// type and value start with that type's default until set.
    /// </summary>
    private readonly EZData.Property<int>				_privateKAKAO_INVITE_REWARD_TYPEProperty = new EZData.Property<int>();
    private readonly EZData.Property<int>				_privateKAKAO_INVITE_REWARD_VALUEProperty = new EZData.Property<int>();
    /// <summary>
    /// Per-friend and total caps for heart balloons. With the defaults 3 and 150, the total is
    /// reached after 50 friends each at their per-friend cap (3 × 50 = 150).
    /// </summary>
    private readonly PropertySafeInt					_privateDAILY_HEART_BALLOON_MAX_PER_FRIENDProperty = new PropertySafeInt(3);
    private readonly PropertySafeInt					_privateDAILY_HEART_BALLOON_MAX_TOTALProperty = new PropertySafeInt(150);
    /// <summary>
    /// Food balloon caps work the same way with defaults 1 and 50, so 50 friends at 1 each reach
    /// the total of 50.
    /// </summary>
    private readonly PropertySafeInt					_privateDAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty = new PropertySafeInt(1);
    private readonly PropertySafeInt					_privateDAILY_FOOD_BALLOON_MAX_TOTALProperty = new PropertySafeInt(50);
    /// <summary>
    /// Starts at 1. It is a plain int count.
    /// </summary>
    private readonly PropertySafeInt					_privateFOOD_BALLOON_HEART_REWARD_COUNTProperty = new PropertySafeInt(1);
    /// <summary>
    /// Three request limits start at 1, 6 and 9 in separate holders, and nothing here sums or
    /// compares them.
    /// </summary>
    private readonly PropertySafeInt					_privateREQUEST_MY_LIMIT_COUNTProperty = new PropertySafeInt(1);
    private readonly PropertySafeInt					_privateREQUEST_NPC_LIMIT_COUNTProperty = new PropertySafeInt(6);
    private readonly PropertySafeInt					_privateREQUEST_FRIEND_LIMIT_COUNTProperty = new PropertySafeInt(9);
    /// <summary>
    /// 600 seconds equals 10 minutes. The value is stored in seconds as the name states, with no
    /// conversion in this class.
    /// </summary>
    private readonly PropertySafeInt					_privateREQUEST_WAIT_TIME_SECONDProperty = new PropertySafeInt(600);
    /// <summary>
    /// Starts at 1. It is an int price held like the other caps.
    /// </summary>
    private readonly PropertySafeInt					_privateREQUEST_PASS_WAIT_TIME_CASH_PRICEProperty = new PropertySafeInt(1);
    /// <summary>
    /// Request count bounds: min 1, max 10. As with the nickname pair, the setters do not keep min
    /// ≤ max.
    /// </summary>
    private readonly PropertySafeInt					_privateREQUEST_MIN_COUNTProperty = new PropertySafeInt(1);
    private readonly PropertySafeInt					_privateREQUEST_MAX_COUNTProperty = new PropertySafeInt(10);
    /// <summary>
    /// Both request rates start at 2 as floats. They are separate holders, so one can change
    /// without the other.
    /// </summary>
    private readonly PropertySafeFloat					_privateREQUEST_MIN_PRICE_RATEProperty = new PropertySafeFloat(2f);
    private readonly PropertySafeFloat					_privateREQUEST_COMMISION_RATEProperty = new PropertySafeFloat(2f);
    /// <summary>
    /// Market sell-price rates default to a minimum of 1.111 and a maximum of 10. 1.111f is not
    /// exactly representable in binary floating point, so an exact equality test against a value
    /// computed elsewhere can fail.
    /// </summary>
    private readonly PropertySafeFloat					_privateMARKET_MIN_SELL_PRICE_RATEProperty = new PropertySafeFloat(1.111f);
    private readonly PropertySafeFloat					_privateMARKET_MAX_SELL_PRICE_RATEProperty = new PropertySafeFloat(10f);
    /// <summary>
    /// Market commission starts at 0.1 and the cancel rate on the next line starts at 0.05. Both
    /// are floats with the same representation limits as the other rates.
    /// </summary>
    private readonly PropertySafeFloat					_privateMARKET_COMMISION_RATEProperty = new PropertySafeFloat(0.1f);
    private readonly PropertySafeFloat					_privateMARKET_CANCEL_RATEProperty = new PropertySafeFloat(0.05f);
    /// <summary>
    /// Starts at 20. The use limit on the next line starts at 100, and both are plain ints.
    /// </summary>
    private readonly PropertySafeInt					_privateMARKET_ITEM_LIMITProperty = new PropertySafeInt(20);
    private readonly PropertySafeInt					_privateMARKET_USE_LIMITProperty = new PropertySafeInt(100);
    /// <summary>
    /// Starts at 20. It is an int count.
    /// </summary>
    private readonly PropertySafeInt					_privateSHOPNPC_MAX_GOODS_COUNTProperty = new PropertySafeInt(20);
    /// <summary>
    /// Starts at 10. It is held as int despite the price in its name.
    /// </summary>
    private readonly PropertySafeInt					_privateSHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty = new PropertySafeInt(10);
    /// <summary>
    /// 10800 seconds equals 3 hours (10800 / 3600). The visit cap on the next line starts at 1.
    /// </summary>
    private readonly PropertySafeInt					_privateNPC_VISIT_WAIT_TIME_SECONDProperty = new PropertySafeInt(10800);
    private readonly PropertySafeInt					_privateNPC_VISIT_MAXProperty = new PropertySafeInt(1);
    /// <summary>
    /// An int rate, while the exchange rates below are floats. Dividing by it with another int
    /// operand uses integer division, which truncates: 250 / 100 gives 2.
    /// </summary>
    private readonly PropertySafeInt					_privateZONE_OPEN_CASH_RATEProperty = new PropertySafeInt(100);
    /// <summary>
    /// Exchange rates start at 100 and 10 as floats. Their holders are separate from the zone rate
    /// above.
    /// </summary>
    private readonly PropertySafeFloat					_privateGOLD_CASH_EXCHANGE_RATEProperty = new PropertySafeFloat(100f);
    private readonly PropertySafeFloat					_privateHEART_CASH_EXCHANGE_RATEProperty = new PropertySafeFloat(10f);
    /// <summary>
    /// Starts at 100. It is a plain int.
    /// </summary>
    private readonly PropertySafeInt					_privateDEVICE_SPARE_DISCProperty = new PropertySafeInt(100);
    /// <summary>
    /// Starts at 25. It is an int count.
    /// </summary>
    private readonly PropertySafeInt					_privateTIMELINE_HOT_HASHTAG_COUNTProperty = new PropertySafeInt(25);
    /// <summary>
    /// 0.027777778 is 1/36 rounded to float precision (1 / 36 = 0.02777…), so multiplying by it is
    /// equivalent to dividing by 36.
    /// </summary>
    private readonly PropertySafeFloat					_privateGOLD_SECOND_EXCHANGE_RATEProperty = new PropertySafeFloat(0.027777778f);
    /// <summary>
    /// Crafting factors are all floats, including the one named COUNT. A caller that needs a whole
    /// number from CRAFTING_PRICE_MULTIVALUE_COUNT must convert it.
    /// </summary>
    private readonly PropertySafeFloat					_privateCRAFTING_PRICE_ANIMTIME_ADDRATEProperty = new PropertySafeFloat(1.6f);
    private readonly PropertySafeFloat					_privateCRAFTING_PRICE_MULTIVALUE_COUNTProperty = new PropertySafeFloat(5f);
    private readonly PropertySafeFloat					_privateCRAFTING_PRICE_MULTIVALUE_RATEProperty = new PropertySafeFloat(4f);
    /// <summary>
    /// Touch bonus starts at 0.005 and its max on the next line starts at 5, a ratio of 1000
    /// between them. Both are independent floats, so the cap does not follow the step when either
    /// is changed.
    /// </summary>
    private readonly PropertySafeFloat					_privateCRAFTING_TOUCH_BONUS_TIMEProperty = new PropertySafeFloat(0.005f);
    private readonly PropertySafeFloat					_privateCRAFTING_TOUCH_MAX_BONUS_TIMEProperty = new PropertySafeFloat(5f);
    /// <summary>
    /// Starts at 50. It is an int count.
    /// </summary>
    private readonly PropertySafeInt					_privateTODAY_VISITOR_LOADING_COUNTProperty = new PropertySafeInt(50);
    private readonly PropertySafeInt					_privatePLAYER_NOTICE_KEEP_TIME_DAYProperty = new PropertySafeInt(10);
    /// <summary>
    /// These two generic holders get an explicit 0, while the three after them are built without an
    /// argument. Reset time and price type therefore start at a stated zero.
    /// </summary>
    private readonly EZData.Property<int>				_privateSQUARE_FORTUNE_RESET_TIMEProperty = new EZData.Property<int>(0);
    private readonly EZData.Property<int>				_privateSQUARE_FORTUNE_PRICE_TYPEProperty = new EZData.Property<int>(0);
    /// <summary>
    /// Built without an argument, so the starting value is whatever EZData.Property&lt;int&gt;'s
    /// parameterless constructor gives until something sets it.
    /// </summary>
    private readonly EZData.Property<int>				_privateSQUARE_FORTUNE_PRICE_VALUEProperty = new EZData.Property<int>();
    private readonly EZData.Property<int>				_privateSQUARE_FORTUNE_ANIM_TIMEProperty = new EZData.Property<int>();
    private readonly EZData.Property<int>				_privateFRIEND_RECOMMEND_LEVEL_MINProperty = new EZData.Property<int>();
    /// <summary>
    /// A float limit starting at 80. It is the only Safe float here whose default is not a rate or
    /// time.
    /// </summary>
    private readonly PropertySafeFloat					_privateDECO_PENALTY_LIMITProperty = new PropertySafeFloat(80f);
    /// <summary>
    /// A generic, non-Safe int holder with an explicit default of 5000.
    /// </summary>
    private readonly EZData.Property<int>				_privateFARMING_DRAG_DELAYProperty = new EZData.Property<int>(5000);
    /// <summary>
    /// Mission board level and NPC food cool time use generic holders with no argument. Their
    /// values come only from later SetValue calls.
    /// </summary>
    private readonly EZData.Property<int>				_privateMISSIONBOARD_FIRST_CREATE_LEVELProperty = new EZData.Property<int>();
    private readonly EZData.Property<int>				_privateINVITE_NPC_FOOD_COOL_TIMEProperty = new EZData.Property<int>();
    /// <summary>
    /// From here to the end, the Safe holders are built with no argument. None of these sale-group
    /// and pet values has a default written in this class.
    /// </summary>
    private readonly PropertySafeInt					_privateCASH_GOODS_SALE_GROUPProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePRESENT_SHOP_SALE_GROUPProperty = new PropertySafeInt();
    /// <summary>
    /// Starts with the parameterless default. Setting the value is the only way to give it a
    /// meaning.
    /// </summary>
    private readonly PropertySafeInt					_privateFOOD_PUTAWAY_EMPTY_PLATE_ALL_RATEProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePET_HIT_COUNTDOWNProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePET_START_RANDOM_EAT_FOOD_ANI_TIMEProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePET_END_RANDOM_EAT_FOOD_ANI_TIMEProperty = new PropertySafeInt();
    /// <summary>
    /// Pet point rates and decrease time/point are four separate int holders with no stated
    /// defaults.
    /// </summary>
    private readonly PropertySafeInt					_privatePET_GF_POINT_BAD_RATEProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePET_GF_POINT_WORSE_RATEProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePET_GF_POINT_DECREASE_TIMEProperty = new PropertySafeInt();
    private readonly PropertySafeInt					_privatePET_GF_POINT_DECREASE_POINTProperty = new PropertySafeInt();
    /// <summary>
    /// An int price with no written default, unlike the request price above, which starts at 1.
    /// </summary>
    private readonly PropertySafeInt					_privatePET_CHANGE_NAME_CASH_PRICEProperty = new PropertySafeInt();
    /// <summary>
    /// Per-platform show flags with no written default. AOS and IOS are separate holders, so each
    /// platform's flag is set independently.
    /// </summary>
    private readonly PropertySafeBool					_privatePRESENT_OPTION_ISSHOW_AOSProperty = new PropertySafeBool();
    private readonly PropertySafeBool					_privatePRESENT_OPTION_ISSHOW_IOSProperty = new PropertySafeBool();

    /// <summary>
    /// The body is empty because every holder is created by its field initializer, and field
    /// initializers run before this constructor body.
    /// </summary>
    public RsServerConstants()
    {
    }

    /// <summary>
    /// Lets callers test for the shared instance without triggering creation, which reading Get
    /// would do.
    /// </summary>
    public static bool IsInstancing => m_Instance != null;
    /// <summary>
    /// Entry point to the shared instance.
    /// </summary>
    public static RsServerConstants Get
    {
        get
        {
            // Creates an instance only when none exists and m_IsAllowMake is true. The first read
            // therefore builds it, and every later read skips this branch.
            if (m_Instance == null && m_IsAllowMake == true)
            {
                m_Instance = new RsServerConstants();
            }
            // Returns the stored instance. If m_IsAllowMake were false before the first read, this
            // would return null, and callers dereferencing the result would fail.
            return m_Instance;
        }
    }
    
    /// <summary>
    /// Hands out the holder object itself rather than its value, so callers can keep a reference to
    /// it. The holder is readonly and never replaced, so that reference stays valid for this
    /// instance's lifetime.
    /// </summary>
    public PropertySafeInt DAILY_RESET_TIMEProperty
    {
        get
        {
            return _privateDAILY_RESET_TIMEProperty;
        }
    }
    /// <summary>
    /// Value-level view of the same holder. Getting forwards to GetValue and setting forwards to
    /// SetValue, with no caching or checks in between.
    /// </summary>
    public int DAILY_RESET_TIME
    {
        get
        {
            return DAILY_RESET_TIMEProperty.GetValue();
        }
        set
        {
            // Stores the value as given. No range or ordering check happens in this class, here or
            // in any other setter.
            DAILY_RESET_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_HEART_MAXProperty
    {
        get
        {
            return _privateUSER_HEART_MAXProperty;
        }
    }
    public int USER_HEART_MAX
    {
        get
        {
            return USER_HEART_MAXProperty.GetValue();
        }
        set
        {
            USER_HEART_MAXProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Its return type is PropertySafeInt64 to match the field. Changing a field's holder type
    /// requires changing its XProperty return type and the value accessor's type together.
    /// </summary>
    public PropertySafeInt64 USER_GOLD_MAXProperty
    {
        get
        {
            return _privateUSER_GOLD_MAXProperty;
        }
    }
    /// <summary>
    /// Uses long to match the 64-bit holder. This is the only long-typed setting accessor in the
    /// class.
    /// </summary>
    public long USER_GOLD_MAX
    {
        get
        {
            return USER_GOLD_MAXProperty.GetValue();
        }
        set
        {
            USER_GOLD_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_FREE_CASH_MAXProperty
    {
        get
        {
            return _privateUSER_FREE_CASH_MAXProperty;
        }
    }
    public int USER_FREE_CASH_MAX
    {
        get
        {
            return USER_FREE_CASH_MAXProperty.GetValue();
        }
        set
        {
            USER_FREE_CASH_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_PAY_CASH_MAXProperty
    {
        get
        {
            return _privateUSER_PAY_CASH_MAXProperty;
        }
    }
    public int USER_PAY_CASH_MAX
    {
        get
        {
            return USER_PAY_CASH_MAXProperty.GetValue();
        }
        set
        {
            USER_PAY_CASH_MAXProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Bool settings follow the same two-accessor pattern through a PropertySafeBool holder.
    /// </summary>
    public PropertySafeBool COUPON_BTN_STATUSProperty
    {
        get
        {
            return _privateCOUPON_BTN_STATUSProperty;
        }
    }
    public bool COUPON_BTN_STATUS
    {
        get
        {
            return COUPON_BTN_STATUSProperty.GetValue();
        }
        set
        {
            COUPON_BTN_STATUSProperty.SetValue(value);
        }
    }
    public PropertySafeInt POSTBOX_SLOT_MAXProperty
    {
        get
        {
            return _privatePOSTBOX_SLOT_MAXProperty;
        }
    }
    public int POSTBOX_SLOT_MAX
    {
        get
        {
            return POSTBOX_SLOT_MAXProperty.GetValue();
        }
        set
        {
            POSTBOX_SLOT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt AMPLE_SLOT_LIMIT_COUNTProperty
    {
        get
        {
            return _privateAMPLE_SLOT_LIMIT_COUNTProperty;
        }
    }
    public int AMPLE_SLOT_LIMIT_COUNT
    {
        get
        {
            return AMPLE_SLOT_LIMIT_COUNTProperty.GetValue();
        }
        set
        {
            AMPLE_SLOT_LIMIT_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_PROFILE_SLOT_MAXProperty
    {
        get
        {
            return _privateUSER_PROFILE_SLOT_MAXProperty;
        }
    }
    public int USER_PROFILE_SLOT_MAX
    {
        get
        {
            return USER_PROFILE_SLOT_MAXProperty.GetValue();
        }
        set
        {
            USER_PROFILE_SLOT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_SLEEPING_TIME_DAYProperty
    {
        get
        {
            return _privateUSER_SLEEPING_TIME_DAYProperty;
        }
    }
    public int USER_SLEEPING_TIME_DAY
    {
        get
        {
            return USER_SLEEPING_TIME_DAYProperty.GetValue();
        }
        set
        {
            USER_SLEEPING_TIME_DAYProperty.SetValue(value);
        }
    }
    public PropertySafeInt NICK_MIN_COUNTProperty
    {
        get
        {
            return _privateNICK_MIN_COUNTProperty;
        }
    }
    /// <summary>
    /// Reads the lower bound. Code that validates input against NICK_MIN_COUNT and NICK_MAX_COUNT
    /// should read both, since either can change independently.
    /// </summary>
    public int NICK_MIN_COUNT
    {
        get
        {
            return NICK_MIN_COUNTProperty.GetValue();
        }
        set
        {
            NICK_MIN_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt NICK_MAX_COUNTProperty
    {
        get
        {
            return _privateNICK_MAX_COUNTProperty;
        }
    }
    /// <summary>
    /// Reads the upper bound. With the defaults, a length of 10 is within range and 11 is not, if
    /// the bound is used inclusively.
    /// </summary>
    public int NICK_MAX_COUNT
    {
        get
        {
            return NICK_MAX_COUNTProperty.GetValue();
        }
        set
        {
            NICK_MAX_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_GREETING_TEXT_MAXProperty
    {
        get
        {
            return _privateUSER_GREETING_TEXT_MAXProperty;
        }
    }
    public int USER_GREETING_TEXT_MAX
    {
        get
        {
            return USER_GREETING_TEXT_MAXProperty.GetValue();
        }
        set
        {
            USER_GREETING_TEXT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt TIMELINE_BODY_TEXT_MAXProperty
    {
        get
        {
            return _privateTIMELINE_BODY_TEXT_MAXProperty;
        }
    }
    public int TIMELINE_BODY_TEXT_MAX
    {
        get
        {
            return TIMELINE_BODY_TEXT_MAXProperty.GetValue();
        }
        set
        {
            TIMELINE_BODY_TEXT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt TIMELINE_REPLY_TEXT_MAXProperty
    {
        get
        {
            return _privateTIMELINE_REPLY_TEXT_MAXProperty;
        }
    }
    public int TIMELINE_REPLY_TEXT_MAX
    {
        get
        {
            return TIMELINE_REPLY_TEXT_MAXProperty.GetValue();
        }
        set
        {
            TIMELINE_REPLY_TEXT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt TIMELINE_BODY_LOADING_COUNTProperty
    {
        get
        {
            return _privateTIMELINE_BODY_LOADING_COUNTProperty;
        }
    }
    public int TIMELINE_BODY_LOADING_COUNT
    {
        get
        {
            return TIMELINE_BODY_LOADING_COUNTProperty.GetValue();
        }
        set
        {
            TIMELINE_BODY_LOADING_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt TIMELINE_REPLY_LOADING_COUNTProperty
    {
        get
        {
            return _privateTIMELINE_REPLY_LOADING_COUNTProperty;
        }
    }
    public int TIMELINE_REPLY_LOADING_COUNT
    {
        get
        {
            return TIMELINE_REPLY_LOADING_COUNTProperty.GetValue();
        }
        set
        {
            TIMELINE_REPLY_LOADING_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt TIMELINE_ALARM_KEEP_TIME_DAYProperty
    {
        get
        {
            return _privateTIMELINE_ALARM_KEEP_TIME_DAYProperty;
        }
    }
    public int TIMELINE_ALARM_KEEP_TIME_DAY
    {
        get
        {
            return TIMELINE_ALARM_KEEP_TIME_DAYProperty.GetValue();
        }
        set
        {
            TIMELINE_ALARM_KEEP_TIME_DAYProperty.SetValue(value);
        }
    }
    public PropertySafeInt GUESTBOOK_BODY_TEXT_MAXProperty
    {
        get
        {
            return _privateGUESTBOOK_BODY_TEXT_MAXProperty;
        }
    }
    public int GUESTBOOK_BODY_TEXT_MAX
    {
        get
        {
            return GUESTBOOK_BODY_TEXT_MAXProperty.GetValue();
        }
        set
        {
            GUESTBOOK_BODY_TEXT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt GUESTBOOK_REPLY_TEXT_MAXProperty
    {
        get
        {
            return _privateGUESTBOOK_REPLY_TEXT_MAXProperty;
        }
    }
    public int GUESTBOOK_REPLY_TEXT_MAX
    {
        get
        {
            return GUESTBOOK_REPLY_TEXT_MAXProperty.GetValue();
        }
        set
        {
            GUESTBOOK_REPLY_TEXT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt GUESTBOOK_LOADING_COUNTProperty
    {
        get
        {
            return _privateGUESTBOOK_LOADING_COUNTProperty;
        }
    }
    public int GUESTBOOK_LOADING_COUNT
    {
        get
        {
            return GUESTBOOK_LOADING_COUNTProperty.GetValue();
        }
        set
        {
            GUESTBOOK_LOADING_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt GUESTBOOK_ALARM_KEEP_TIME_DAYProperty
    {
        get
        {
            return _privateGUESTBOOK_ALARM_KEEP_TIME_DAYProperty;
        }
    }
    public int GUESTBOOK_ALARM_KEEP_TIME_DAY
    {
        get
        {
            return GUESTBOOK_ALARM_KEEP_TIME_DAYProperty.GetValue();
        }
        set
        {
            GUESTBOOK_ALARM_KEEP_TIME_DAYProperty.SetValue(value);
        }
    }
    public PropertySafeInt GUESTBOOK_REPLY_SLOT_MAXProperty
    {
        get
        {
            return _privateGUESTBOOK_REPLY_SLOT_MAXProperty;
        }
    }
    public int GUESTBOOK_REPLY_SLOT_MAX
    {
        get
        {
            return GUESTBOOK_REPLY_SLOT_MAXProperty.GetValue();
        }
        set
        {
            GUESTBOOK_REPLY_SLOT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt GUESTBOOK_NOTICE_SLOT_MAXProperty
    {
        get
        {
            return _privateGUESTBOOK_NOTICE_SLOT_MAXProperty;
        }
    }
    public int GUESTBOOK_NOTICE_SLOT_MAX
    {
        get
        {
            return GUESTBOOK_NOTICE_SLOT_MAXProperty.GetValue();
        }
        set
        {
            GUESTBOOK_NOTICE_SLOT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_FOLLOW_MAXProperty
    {
        get
        {
            return _privateUSER_FOLLOW_MAXProperty;
        }
    }
    public int USER_FOLLOW_MAX
    {
        get
        {
            return USER_FOLLOW_MAXProperty.GetValue();
        }
        set
        {
            USER_FOLLOW_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_BLOCK_MAXProperty
    {
        get
        {
            return _privateUSER_BLOCK_MAXProperty;
        }
    }
    public int USER_BLOCK_MAX
    {
        get
        {
            return USER_BLOCK_MAXProperty.GetValue();
        }
        set
        {
            USER_BLOCK_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt USER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty
    {
        get
        {
            return _privateUSER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty;
        }
    }
    public int USER_QUIT_AND_RETURN_WAIT_TIME_DAY
    {
        get
        {
            return USER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty.GetValue();
        }
        set
        {
            USER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty.SetValue(value);
        }
    }
    public PropertySafeInt KAKAO_INVITE_WAIT_TIME_DAYProperty
    {
        get
        {
            return _privateKAKAO_INVITE_WAIT_TIME_DAYProperty;
        }
    }
    public int KAKAO_INVITE_WAIT_TIME_DAY
    {
        get
        {
            return KAKAO_INVITE_WAIT_TIME_DAYProperty.GetValue();
        }
        set
        {
            KAKAO_INVITE_WAIT_TIME_DAYProperty.SetValue(value);
        }
    }
    public PropertySafeInt KAKAO_INVITE_DAY_MAXProperty
    {
        get
        {
            return _privateKAKAO_INVITE_DAY_MAXProperty;
        }
    }
    public int KAKAO_INVITE_DAY_MAX
    {
        get
        {
            return KAKAO_INVITE_DAY_MAXProperty.GetValue();
        }
        set
        {
            KAKAO_INVITE_DAY_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt KAKAO_INVITE_EVENT_MAXProperty
    {
        get
        {
            return _privateKAKAO_INVITE_EVENT_MAXProperty;
        }
    }
    public int KAKAO_INVITE_EVENT_MAX
    {
        get
        {
            return KAKAO_INVITE_EVENT_MAXProperty.GetValue();
        }
        set
        {
            KAKAO_INVITE_EVENT_MAXProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Returns the plain PropertyBool rather than a Safe holder, so this is the one accessor of
    /// that type.
    /// </summary>
    public PropertyBool WAKEUP_PROMOTIONProperty
    {
        get
        {
            return _privateWAKEUP_PROMOTIONProperty;
        }
    }
    public bool WAKEUP_PROMOTION
    {
        get
        {
            return WAKEUP_PROMOTIONProperty.GetValue();
        }
        set
        {
            WAKEUP_PROMOTIONProperty.SetValue(value);
        }
    }
    /// <summary>
    /// The generic holders are exposed as EZData.Property&lt;int&gt;. Their value accessors are
    /// plain int like the Safe ones.
    /// </summary>
    public EZData.Property<int> KAKAO_INVITE_REWARD_TYPEProperty
    {
        get
        {
            return _privateKAKAO_INVITE_REWARD_TYPEProperty;
        }
    }
    public int KAKAO_INVITE_REWARD_TYPE
    {
        get
        {
            return KAKAO_INVITE_REWARD_TYPEProperty.GetValue();
        }
        set
        {
            KAKAO_INVITE_REWARD_TYPEProperty.SetValue(value);
        }
    }
    public EZData.Property<int> KAKAO_INVITE_REWARD_VALUEProperty
    {
        get
        {
            return _privateKAKAO_INVITE_REWARD_VALUEProperty;
        }
    }
    public int KAKAO_INVITE_REWARD_VALUE
    {
        get
        {
            return KAKAO_INVITE_REWARD_VALUEProperty.GetValue();
        }
        set
        {
            KAKAO_INVITE_REWARD_VALUEProperty.SetValue(value);
        }
    }
    public PropertySafeInt DAILY_HEART_BALLOON_MAX_PER_FRIENDProperty
    {
        get
        {
            return _privateDAILY_HEART_BALLOON_MAX_PER_FRIENDProperty;
        }
    }
    public int DAILY_HEART_BALLOON_MAX_PER_FRIEND
    {
        get
        {
            return DAILY_HEART_BALLOON_MAX_PER_FRIENDProperty.GetValue();
        }
        set
        {
            DAILY_HEART_BALLOON_MAX_PER_FRIENDProperty.SetValue(value);
        }
    }
    public PropertySafeInt DAILY_HEART_BALLOON_MAX_TOTALProperty
    {
        get
        {
            return _privateDAILY_HEART_BALLOON_MAX_TOTALProperty;
        }
    }
    /// <summary>
    /// Reads the total cap. With both heart defaults, 3 per friend reaches 150 after 50 friends.
    /// </summary>
    public int DAILY_HEART_BALLOON_MAX_TOTAL
    {
        get
        {
            return DAILY_HEART_BALLOON_MAX_TOTALProperty.GetValue();
        }
        set
        {
            DAILY_HEART_BALLOON_MAX_TOTALProperty.SetValue(value);
        }
    }
    public PropertySafeInt DAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty
    {
        get
        {
            return _privateDAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty;
        }
    }
    public int DAILY_FOOD_BALLOON_MAX_PER_FRIEND
    {
        get
        {
            return DAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty.GetValue();
        }
        set
        {
            DAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty.SetValue(value);
        }
    }
    public PropertySafeInt DAILY_FOOD_BALLOON_MAX_TOTALProperty
    {
        get
        {
            return _privateDAILY_FOOD_BALLOON_MAX_TOTALProperty;
        }
    }
    public int DAILY_FOOD_BALLOON_MAX_TOTAL
    {
        get
        {
            return DAILY_FOOD_BALLOON_MAX_TOTALProperty.GetValue();
        }
        set
        {
            DAILY_FOOD_BALLOON_MAX_TOTALProperty.SetValue(value);
        }
    }
    public PropertySafeInt FOOD_BALLOON_HEART_REWARD_COUNTProperty
    {
        get
        {
            return _privateFOOD_BALLOON_HEART_REWARD_COUNTProperty;
        }
    }
    public int FOOD_BALLOON_HEART_REWARD_COUNT
    {
        get
        {
            return FOOD_BALLOON_HEART_REWARD_COUNTProperty.GetValue();
        }
        set
        {
            FOOD_BALLOON_HEART_REWARD_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_MY_LIMIT_COUNTProperty
    {
        get
        {
            return _privateREQUEST_MY_LIMIT_COUNTProperty;
        }
    }
    public int REQUEST_MY_LIMIT_COUNT
    {
        get
        {
            return REQUEST_MY_LIMIT_COUNTProperty.GetValue();
        }
        set
        {
            REQUEST_MY_LIMIT_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_NPC_LIMIT_COUNTProperty
    {
        get
        {
            return _privateREQUEST_NPC_LIMIT_COUNTProperty;
        }
    }
    public int REQUEST_NPC_LIMIT_COUNT
    {
        get
        {
            return REQUEST_NPC_LIMIT_COUNTProperty.GetValue();
        }
        set
        {
            REQUEST_NPC_LIMIT_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_FRIEND_LIMIT_COUNTProperty
    {
        get
        {
            return _privateREQUEST_FRIEND_LIMIT_COUNTProperty;
        }
    }
    public int REQUEST_FRIEND_LIMIT_COUNT
    {
        get
        {
            return REQUEST_FRIEND_LIMIT_COUNTProperty.GetValue();
        }
        set
        {
            REQUEST_FRIEND_LIMIT_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_WAIT_TIME_SECONDProperty
    {
        get
        {
            return _privateREQUEST_WAIT_TIME_SECONDProperty;
        }
    }
    public int REQUEST_WAIT_TIME_SECOND
    {
        get
        {
            return REQUEST_WAIT_TIME_SECONDProperty.GetValue();
        }
        set
        {
            REQUEST_WAIT_TIME_SECONDProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_PASS_WAIT_TIME_CASH_PRICEProperty
    {
        get
        {
            return _privateREQUEST_PASS_WAIT_TIME_CASH_PRICEProperty;
        }
    }
    public int REQUEST_PASS_WAIT_TIME_CASH_PRICE
    {
        get
        {
            return REQUEST_PASS_WAIT_TIME_CASH_PRICEProperty.GetValue();
        }
        set
        {
            REQUEST_PASS_WAIT_TIME_CASH_PRICEProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_MIN_COUNTProperty
    {
        get
        {
            return _privateREQUEST_MIN_COUNTProperty;
        }
    }
    /// <summary>
    /// Lower request count bound, 1 by default. It pairs with REQUEST_MAX_COUNT.
    /// </summary>
    public int REQUEST_MIN_COUNT
    {
        get
        {
            return REQUEST_MIN_COUNTProperty.GetValue();
        }
        set
        {
            REQUEST_MIN_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt REQUEST_MAX_COUNTProperty
    {
        get
        {
            return _privateREQUEST_MAX_COUNTProperty;
        }
    }
    /// <summary>
    /// Upper request count bound, 10 by default. Nothing here stops it from being set below
    /// REQUEST_MIN_COUNT.
    /// </summary>
    public int REQUEST_MAX_COUNT
    {
        get
        {
            return REQUEST_MAX_COUNTProperty.GetValue();
        }
        set
        {
            REQUEST_MAX_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeFloat REQUEST_MIN_PRICE_RATEProperty
    {
        get
        {
            return _privateREQUEST_MIN_PRICE_RATEProperty;
        }
    }
    /// <summary>
    /// Float accessor. Values pass through the float holder unchanged, with no rounding added here.
    /// </summary>
    public float REQUEST_MIN_PRICE_RATE
    {
        get
        {
            return REQUEST_MIN_PRICE_RATEProperty.GetValue();
        }
        set
        {
            REQUEST_MIN_PRICE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat REQUEST_COMMISION_RATEProperty
    {
        get
        {
            return _privateREQUEST_COMMISION_RATEProperty;
        }
    }
    public float REQUEST_COMMISION_RATE
    {
        get
        {
            return REQUEST_COMMISION_RATEProperty.GetValue();
        }
        set
        {
            REQUEST_COMMISION_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat MARKET_MIN_SELL_PRICE_RATEProperty
    {
        get
        {
            return _privateMARKET_MIN_SELL_PRICE_RATEProperty;
        }
    }
    /// <summary>
    /// Minimum sell rate, 1.111 by default, below the maximum of 10. The setters do not keep that
    /// order.
    /// </summary>
    public float MARKET_MIN_SELL_PRICE_RATE
    {
        get
        {
            return MARKET_MIN_SELL_PRICE_RATEProperty.GetValue();
        }
        set
        {
            MARKET_MIN_SELL_PRICE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat MARKET_MAX_SELL_PRICE_RATEProperty
    {
        get
        {
            return _privateMARKET_MAX_SELL_PRICE_RATEProperty;
        }
    }
    public float MARKET_MAX_SELL_PRICE_RATE
    {
        get
        {
            return MARKET_MAX_SELL_PRICE_RATEProperty.GetValue();
        }
        set
        {
            MARKET_MAX_SELL_PRICE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat MARKET_COMMISION_RATEProperty
    {
        get
        {
            return _privateMARKET_COMMISION_RATEProperty;
        }
    }
    /// <summary>
    /// Commission rate, 0.1 by default. As a float, 0.1 is itself an approximation in binary.
    /// </summary>
    public float MARKET_COMMISION_RATE
    {
        get
        {
            return MARKET_COMMISION_RATEProperty.GetValue();
        }
        set
        {
            MARKET_COMMISION_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat MARKET_CANCEL_RATEProperty
    {
        get
        {
            return _privateMARKET_CANCEL_RATEProperty;
        }
    }
    public float MARKET_CANCEL_RATE
    {
        get
        {
            return MARKET_CANCEL_RATEProperty.GetValue();
        }
        set
        {
            MARKET_CANCEL_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeInt MARKET_ITEM_LIMITProperty
    {
        get
        {
            return _privateMARKET_ITEM_LIMITProperty;
        }
    }
    public int MARKET_ITEM_LIMIT
    {
        get
        {
            return MARKET_ITEM_LIMITProperty.GetValue();
        }
        set
        {
            MARKET_ITEM_LIMITProperty.SetValue(value);
        }
    }
    public PropertySafeInt MARKET_USE_LIMITProperty
    {
        get
        {
            return _privateMARKET_USE_LIMITProperty;
        }
    }
    public int MARKET_USE_LIMIT
    {
        get
        {
            return MARKET_USE_LIMITProperty.GetValue();
        }
        set
        {
            MARKET_USE_LIMITProperty.SetValue(value);
        }
    }
    public PropertySafeInt SHOPNPC_MAX_GOODS_COUNTProperty
    {
        get
        {
            return _privateSHOPNPC_MAX_GOODS_COUNTProperty;
        }
    }
    public int SHOPNPC_MAX_GOODS_COUNT
    {
        get
        {
            return SHOPNPC_MAX_GOODS_COUNTProperty.GetValue();
        }
        set
        {
            SHOPNPC_MAX_GOODS_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty
    {
        get
        {
            return _privateSHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty;
        }
    }
    public int SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE
    {
        get
        {
            return SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty.GetValue();
        }
        set
        {
            SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty.SetValue(value);
        }
    }
    public PropertySafeInt NPC_VISIT_WAIT_TIME_SECONDProperty
    {
        get
        {
            return _privateNPC_VISIT_WAIT_TIME_SECONDProperty;
        }
    }
    /// <summary>
    /// Reads seconds. The default 10800 corresponds to 180 minutes.
    /// </summary>
    public int NPC_VISIT_WAIT_TIME_SECOND
    {
        get
        {
            return NPC_VISIT_WAIT_TIME_SECONDProperty.GetValue();
        }
        set
        {
            NPC_VISIT_WAIT_TIME_SECONDProperty.SetValue(value);
        }
    }
    public PropertySafeInt NPC_VISIT_MAXProperty
    {
        get
        {
            return _privateNPC_VISIT_MAXProperty;
        }
    }
    public int NPC_VISIT_MAX
    {
        get
        {
            return NPC_VISIT_MAXProperty.GetValue();
        }
        set
        {
            NPC_VISIT_MAXProperty.SetValue(value);
        }
    }
    public PropertySafeInt ZONE_OPEN_CASH_RATEProperty
    {
        get
        {
            return _privateZONE_OPEN_CASH_RATEProperty;
        }
    }
    /// <summary>
    /// Int rate accessor. Callers mixing it with the float exchange rates get float arithmetic only
    /// if the other operand is float.
    /// </summary>
    public int ZONE_OPEN_CASH_RATE
    {
        get
        {
            return ZONE_OPEN_CASH_RATEProperty.GetValue();
        }
        set
        {
            ZONE_OPEN_CASH_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat GOLD_CASH_EXCHANGE_RATEProperty
    {
        get
        {
            return _privateGOLD_CASH_EXCHANGE_RATEProperty;
        }
    }
    public float GOLD_CASH_EXCHANGE_RATE
    {
        get
        {
            return GOLD_CASH_EXCHANGE_RATEProperty.GetValue();
        }
        set
        {
            GOLD_CASH_EXCHANGE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat HEART_CASH_EXCHANGE_RATEProperty
    {
        get
        {
            return _privateHEART_CASH_EXCHANGE_RATEProperty;
        }
    }
    public float HEART_CASH_EXCHANGE_RATE
    {
        get
        {
            return HEART_CASH_EXCHANGE_RATEProperty.GetValue();
        }
        set
        {
            HEART_CASH_EXCHANGE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeInt DEVICE_SPARE_DISCProperty
    {
        get
        {
            return _privateDEVICE_SPARE_DISCProperty;
        }
    }
    public int DEVICE_SPARE_DISC
    {
        get
        {
            return DEVICE_SPARE_DISCProperty.GetValue();
        }
        set
        {
            DEVICE_SPARE_DISCProperty.SetValue(value);
        }
    }
    public PropertySafeInt TIMELINE_HOT_HASHTAG_COUNTProperty
    {
        get
        {
            return _privateTIMELINE_HOT_HASHTAG_COUNTProperty;
        }
    }
    public int TIMELINE_HOT_HASHTAG_COUNT
    {
        get
        {
            return TIMELINE_HOT_HASHTAG_COUNTProperty.GetValue();
        }
        set
        {
            TIMELINE_HOT_HASHTAG_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeFloat GOLD_SECOND_EXCHANGE_RATEProperty
    {
        get
        {
            return _privateGOLD_SECOND_EXCHANGE_RATEProperty;
        }
    }
    /// <summary>
    /// Reads the 1/36 float. For example, 3600 × 0.027777778 gives about 100.
    /// </summary>
    public float GOLD_SECOND_EXCHANGE_RATE
    {
        get
        {
            return GOLD_SECOND_EXCHANGE_RATEProperty.GetValue();
        }
        set
        {
            GOLD_SECOND_EXCHANGE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat CRAFTING_PRICE_ANIMTIME_ADDRATEProperty
    {
        get
        {
            return _privateCRAFTING_PRICE_ANIMTIME_ADDRATEProperty;
        }
    }
    public float CRAFTING_PRICE_ANIMTIME_ADDRATE
    {
        get
        {
            return CRAFTING_PRICE_ANIMTIME_ADDRATEProperty.GetValue();
        }
        set
        {
            CRAFTING_PRICE_ANIMTIME_ADDRATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat CRAFTING_PRICE_MULTIVALUE_COUNTProperty
    {
        get
        {
            return _privateCRAFTING_PRICE_MULTIVALUE_COUNTProperty;
        }
    }
    /// <summary>
    /// Float despite the COUNT name. The default 5 reads back as 5f.
    /// </summary>
    public float CRAFTING_PRICE_MULTIVALUE_COUNT
    {
        get
        {
            return CRAFTING_PRICE_MULTIVALUE_COUNTProperty.GetValue();
        }
        set
        {
            CRAFTING_PRICE_MULTIVALUE_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeFloat CRAFTING_PRICE_MULTIVALUE_RATEProperty
    {
        get
        {
            return _privateCRAFTING_PRICE_MULTIVALUE_RATEProperty;
        }
    }
    public float CRAFTING_PRICE_MULTIVALUE_RATE
    {
        get
        {
            return CRAFTING_PRICE_MULTIVALUE_RATEProperty.GetValue();
        }
        set
        {
            CRAFTING_PRICE_MULTIVALUE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat CRAFTING_TOUCH_BONUS_TIMEProperty
    {
        get
        {
            return _privateCRAFTING_TOUCH_BONUS_TIMEProperty;
        }
    }
    public float CRAFTING_TOUCH_BONUS_TIME
    {
        get
        {
            return CRAFTING_TOUCH_BONUS_TIMEProperty.GetValue();
        }
        set
        {
            CRAFTING_TOUCH_BONUS_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeFloat CRAFTING_TOUCH_MAX_BONUS_TIMEProperty
    {
        get
        {
            return _privateCRAFTING_TOUCH_MAX_BONUS_TIMEProperty;
        }
    }
    /// <summary>
    /// Cap paired with CRAFTING_TOUCH_BONUS_TIME. Because both are independent, raising the step
    /// does not raise the cap.
    /// </summary>
    public float CRAFTING_TOUCH_MAX_BONUS_TIME
    {
        get
        {
            return CRAFTING_TOUCH_MAX_BONUS_TIMEProperty.GetValue();
        }
        set
        {
            CRAFTING_TOUCH_MAX_BONUS_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeInt TODAY_VISITOR_LOADING_COUNTProperty
    {
        get
        {
            return _privateTODAY_VISITOR_LOADING_COUNTProperty;
        }
    }
    public int TODAY_VISITOR_LOADING_COUNT
    {
        get
        {
            return TODAY_VISITOR_LOADING_COUNTProperty.GetValue();
        }
        set
        {
            TODAY_VISITOR_LOADING_COUNTProperty.SetValue(value);
        }
    }
    public PropertySafeInt PLAYER_NOTICE_KEEP_TIME_DAYProperty
    {
        get
        {
            return _privatePLAYER_NOTICE_KEEP_TIME_DAYProperty;
        }
    }
    public int PLAYER_NOTICE_KEEP_TIME_DAY
    {
        get
        {
            return PLAYER_NOTICE_KEEP_TIME_DAYProperty.GetValue();
        }
        set
        {
            PLAYER_NOTICE_KEEP_TIME_DAYProperty.SetValue(value);
        }
    }
    public EZData.Property<int> SQUARE_FORTUNE_RESET_TIMEProperty
    {
        get
        {
            return _privateSQUARE_FORTUNE_RESET_TIMEProperty;
        }
    }
    /// <summary>
    /// Accessor over a generic holder that starts at an explicit 0.
    /// </summary>
    public int SQUARE_FORTUNE_RESET_TIME
    {
        get
        {
            return SQUARE_FORTUNE_RESET_TIMEProperty.GetValue();
        }
        set
        {
            SQUARE_FORTUNE_RESET_TIMEProperty.SetValue(value);
        }
    }
    public EZData.Property<int> SQUARE_FORTUNE_PRICE_TYPEProperty
    {
        get
        {
            return _privateSQUARE_FORTUNE_PRICE_TYPEProperty;
        }
    }
    public int SQUARE_FORTUNE_PRICE_TYPE
    {
        get
        {
            return SQUARE_FORTUNE_PRICE_TYPEProperty.GetValue();
        }
        set
        {
            SQUARE_FORTUNE_PRICE_TYPEProperty.SetValue(value);
        }
    }
    public EZData.Property<int> SQUARE_FORTUNE_PRICE_VALUEProperty
    {
        get
        {
            return _privateSQUARE_FORTUNE_PRICE_VALUEProperty;
        }
    }
    /// <summary>
    /// Accessor over a generic holder built without an argument, so it reads that type's default
    /// until set.
    /// </summary>
    public int SQUARE_FORTUNE_PRICE_VALUE
    {
        get
        {
            return SQUARE_FORTUNE_PRICE_VALUEProperty.GetValue();
        }
        set
        {
            SQUARE_FORTUNE_PRICE_VALUEProperty.SetValue(value);
        }
    }
    public EZData.Property<int> SQUARE_FORTUNE_ANIM_TIMEProperty
    {
        get
        {
            return _privateSQUARE_FORTUNE_ANIM_TIMEProperty;
        }
    }
    public int SQUARE_FORTUNE_ANIM_TIME
    {
        get
        {
            return SQUARE_FORTUNE_ANIM_TIMEProperty.GetValue();
        }
        set
        {
            SQUARE_FORTUNE_ANIM_TIMEProperty.SetValue(value);
        }
    }
    public EZData.Property<int> FRIEND_RECOMMEND_LEVEL_MINProperty
    {
        get
        {
            return _privateFRIEND_RECOMMEND_LEVEL_MINProperty;
        }
    }
    public int FRIEND_RECOMMEND_LEVEL_MIN
    {
        get
        {
            return FRIEND_RECOMMEND_LEVEL_MINProperty.GetValue();
        }
        set
        {
            FRIEND_RECOMMEND_LEVEL_MINProperty.SetValue(value);
        }
    }
    public PropertySafeFloat DECO_PENALTY_LIMITProperty
    {
        get
        {
            return _privateDECO_PENALTY_LIMITProperty;
        }
    }
    /// <summary>
    /// Float accessor. The default 80 reads back as 80f.
    /// </summary>
    public float DECO_PENALTY_LIMIT
    {
        get
        {
            return DECO_PENALTY_LIMITProperty.GetValue();
        }
        set
        {
            DECO_PENALTY_LIMITProperty.SetValue(value);
        }
    }
    public EZData.Property<int> FARMING_DRAG_DELAYProperty
    {
        get
        {
            return _privateFARMING_DRAG_DELAYProperty;
        }
    }
    /// <summary>
    /// Generic int holder with default 5000. Being non-Safe, it uses EZData.Property&lt;int&gt;,
    /// like SQUARE_FORTUNE_RESET_TIME.
    /// </summary>
    public int FARMING_DRAG_DELAY
    {
        get
        {
            return FARMING_DRAG_DELAYProperty.GetValue();
        }
        set
        {
            FARMING_DRAG_DELAYProperty.SetValue(value);
        }
    }
    public EZData.Property<int> MISSIONBOARD_FIRST_CREATE_LEVELProperty
    {
        get
        {
            return _privateMISSIONBOARD_FIRST_CREATE_LEVELProperty;
        }
    }
    public int MISSIONBOARD_FIRST_CREATE_LEVEL
    {
        get
        {
            return MISSIONBOARD_FIRST_CREATE_LEVELProperty.GetValue();
        }
        set
        {
            MISSIONBOARD_FIRST_CREATE_LEVELProperty.SetValue(value);
        }
    }
    public EZData.Property<int> INVITE_NPC_FOOD_COOL_TIMEProperty
    {
        get
        {
            return _privateINVITE_NPC_FOOD_COOL_TIMEProperty;
        }
    }
    public int INVITE_NPC_FOOD_COOL_TIME
    {
        get
        {
            return INVITE_NPC_FOOD_COOL_TIMEProperty.GetValue();
        }
        set
        {
            INVITE_NPC_FOOD_COOL_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeInt CASH_GOODS_SALE_GROUPProperty
    {
        get
        {
            return _privateCASH_GOODS_SALE_GROUPProperty;
        }
    }
    /// <summary>
    /// Sale group with no written default. It reads the parameterless default of PropertySafeInt
    /// until set.
    /// </summary>
    public int CASH_GOODS_SALE_GROUP
    {
        get
        {
            return CASH_GOODS_SALE_GROUPProperty.GetValue();
        }
        set
        {
            CASH_GOODS_SALE_GROUPProperty.SetValue(value);
        }
    }
    public PropertySafeInt PRESENT_SHOP_SALE_GROUPProperty
    {
        get
        {
            return _privatePRESENT_SHOP_SALE_GROUPProperty;
        }
    }
    public int PRESENT_SHOP_SALE_GROUP
    {
        get
        {
            return PRESENT_SHOP_SALE_GROUPProperty.GetValue();
        }
        set
        {
            PRESENT_SHOP_SALE_GROUPProperty.SetValue(value);
        }
    }
    public PropertySafeInt FOOD_PUTAWAY_EMPTY_PLATE_ALL_RATEProperty
    {
        get
        {
            return _privateFOOD_PUTAWAY_EMPTY_PLATE_ALL_RATEProperty;
        }
    }
    public int FOOD_PUTAWAY_EMPTY_PLATE_ALL_RATE
    {
        get
        {
            return FOOD_PUTAWAY_EMPTY_PLATE_ALL_RATEProperty.GetValue();
        }
        set
        {
            FOOD_PUTAWAY_EMPTY_PLATE_ALL_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_HIT_COUNTDOWNProperty
    {
        get
        {
            return _privatePET_HIT_COUNTDOWNProperty;
        }
    }
    public int PET_HIT_COUNTDOWN
    {
        get
        {
            return PET_HIT_COUNTDOWNProperty.GetValue();
        }
        set
        {
            PET_HIT_COUNTDOWNProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_START_RANDOM_EAT_FOOD_ANI_TIMEProperty
    {
        get
        {
            return _privatePET_START_RANDOM_EAT_FOOD_ANI_TIMEProperty;
        }
    }
    /// <summary>
    /// Start and end times are separate holders with no default. Code using them as a range must
    /// handle start greater than end, since nothing here orders them.
    /// </summary>
    public int PET_START_RANDOM_EAT_FOOD_ANI_TIME
    {
        get
        {
            return PET_START_RANDOM_EAT_FOOD_ANI_TIMEProperty.GetValue();
        }
        set
        {
            PET_START_RANDOM_EAT_FOOD_ANI_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_END_RANDOM_EAT_FOOD_ANI_TIMEProperty
    {
        get
        {
            return _privatePET_END_RANDOM_EAT_FOOD_ANI_TIMEProperty;
        }
    }
    public int PET_END_RANDOM_EAT_FOOD_ANI_TIME
    {
        get
        {
            return PET_END_RANDOM_EAT_FOOD_ANI_TIMEProperty.GetValue();
        }
        set
        {
            PET_END_RANDOM_EAT_FOOD_ANI_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_GF_POINT_BAD_RATEProperty
    {
        get
        {
            return _privatePET_GF_POINT_BAD_RATEProperty;
        }
    }
    public int PET_GF_POINT_BAD_RATE
    {
        get
        {
            return PET_GF_POINT_BAD_RATEProperty.GetValue();
        }
        set
        {
            PET_GF_POINT_BAD_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_GF_POINT_WORSE_RATEProperty
    {
        get
        {
            return _privatePET_GF_POINT_WORSE_RATEProperty;
        }
    }
    public int PET_GF_POINT_WORSE_RATE
    {
        get
        {
            return PET_GF_POINT_WORSE_RATEProperty.GetValue();
        }
        set
        {
            PET_GF_POINT_WORSE_RATEProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_GF_POINT_DECREASE_TIMEProperty
    {
        get
        {
            return _privatePET_GF_POINT_DECREASE_TIMEProperty;
        }
    }
    public int PET_GF_POINT_DECREASE_TIME
    {
        get
        {
            return PET_GF_POINT_DECREASE_TIMEProperty.GetValue();
        }
        set
        {
            PET_GF_POINT_DECREASE_TIMEProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_GF_POINT_DECREASE_POINTProperty
    {
        get
        {
            return _privatePET_GF_POINT_DECREASE_POINTProperty;
        }
    }
    /// <summary>
    /// Pet point decrease amount. It pairs with PET_GF_POINT_DECREASE_TIME only through callers,
    /// not through any link in this class.
    /// </summary>
    public int PET_GF_POINT_DECREASE_POINT
    {
        get
        {
            return PET_GF_POINT_DECREASE_POINTProperty.GetValue();
        }
        set
        {
            PET_GF_POINT_DECREASE_POINTProperty.SetValue(value);
        }
    }
    public PropertySafeInt PET_CHANGE_NAME_CASH_PRICEProperty
    {
        get
        {
            return _privatePET_CHANGE_NAME_CASH_PRICEProperty;
        }
    }
    public int PET_CHANGE_NAME_CASH_PRICE
    {
        get
        {
            return PET_CHANGE_NAME_CASH_PRICEProperty.GetValue();
        }
        set
        {
            PET_CHANGE_NAME_CASH_PRICEProperty.SetValue(value);
        }
    }
    public PropertySafeBool PRESENT_OPTION_ISSHOW_AOSProperty
    {
        get
        {
            return _privatePRESENT_OPTION_ISSHOW_AOSProperty;
        }
    }
    /// <summary>
    /// Android show flag with no written default. The iOS flag below is independent of it.
    /// </summary>
    public bool PRESENT_OPTION_ISSHOW_AOS
    {
        get
        {
            return PRESENT_OPTION_ISSHOW_AOSProperty.GetValue();
        }
        set
        {
            PRESENT_OPTION_ISSHOW_AOSProperty.SetValue(value);
        }
    }
    public PropertySafeBool PRESENT_OPTION_ISSHOW_IOSProperty
    {
        get
        {
            return _privatePRESENT_OPTION_ISSHOW_IOSProperty;
        }
    }
    /// <summary>
    /// iOS show flag. Setting it does not affect PRESENT_OPTION_ISSHOW_AOS.
    /// </summary>
    public bool PRESENT_OPTION_ISSHOW_IOS
    {
        get
        {
            return PRESENT_OPTION_ISSHOW_IOSProperty.GetValue();
        }
        set
        {
            PRESENT_OPTION_ISSHOW_IOSProperty.SetValue(value);
        }
    }    
    /// <summary>
    /// Gate read by Get before creating the instance. It is private, and its initializer runs with
    /// the other static initializers before any static member is used, so it is already true at the
    /// first Get despite being declared last.
    /// </summary>
    private static bool m_IsAllowMake = true;
}
