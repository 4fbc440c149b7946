/*
 * Holds main-menu alarm counts and badge flags as bindable properties on one lazily created shared
 * instance, with setters that push changes into each other. Setting AchievementAlarmCount stores
 * it and then sets MainMenuAlarmCount. That setter takes its value from AchievementAlarmCount and
 * turns the count badge on or off, which in turn clears the new badge or may raise it.
 * GuideBook_ShowNewBadge shows the new badge only while the count badge is hidden, so the count
 * badge takes precedence in these setters. Both it and the count-badge setter may write
 * GuideBookNewIconShow in the user's global data.
 */
using EZData;
using MessagePack;
using ZenteDex;
using ZenteDex.GameData;
using UnityEngine;

namespace ZenteDex.GameContext
{
/// <summary>
/// 메인화면 Ui 시스템에서 사용하고 있는 정보 데이터 입니다.
/// RsGuiContextManager.BindContextToUi() 를통해 Context 클래스의 Property 와 UGui의 Target 오브젝트들을 Bind 할 수 있습니다.
/// 
/// </summary>
[MessagePackObject]
public class CDMainMenu : Context
{
    /// <summary>
    /// Plain counter with no side effects in its setter, unlike the achievement counters below.
    /// </summary>
    private readonly PropertyInt _privateTimelineAlarmCountProperty = new PropertyInt();

    [IgnoreMember]
    public PropertyInt TimelineAlarmCountProperty
    {
        get { return _privateTimelineAlarmCountProperty; }
    }

    [Key(0)]
    public int TimelineAlarmCount
    {
        get { return TimelineAlarmCountProperty.GetValue(); }
        set
        {
            TimelineAlarmCountProperty.SetValue(value);
        }
    }

    private readonly PropertyInt _privateSocialAlarmCountProperty = new PropertyInt();

    [IgnoreMember]
    public PropertyInt SocialAlarmCountProperty
    {
        get { return _privateSocialAlarmCountProperty; }
    }

    [Key(1)]
    public int SocialAlarmCount
    {
        get { return SocialAlarmCountProperty.GetValue(); }
        set
        {
            SocialAlarmCountProperty.SetValue(value);
        }
    }

    //This part was generate by Property Generate

    private readonly PropertyBool _privateIsNewShopTabProperty = new PropertyBool();

    [IgnoreMember]
    public PropertyBool IsNewShopTabProperty
    {
        get { return _privateIsNewShopTabProperty; }
    }

    [Key(2)]
    public bool IsNewShopTab
    {
        get { return IsNewShopTabProperty.GetValue(); }
        set { IsNewShopTabProperty.SetValue(value); }
    }

    private readonly PropertyBool _privateIsFriendPromotionProperty = new PropertyBool();

    [IgnoreMember]
    public PropertyBool IsFriendPromotionProperty
    {
        get { return _privateIsFriendPromotionProperty; }
    }

    [Key(3)]
    public bool IsFriendPromotion
    {
        get { return IsFriendPromotionProperty.GetValue(); }
        set { IsFriendPromotionProperty.SetValue(value); }
    }
    
    //누를 필요가 없는 new 아이콘
    private readonly PropertyBool _privateMainMenu_ShowNewBadgeProperty = new PropertyBool();

    [IgnoreMember]
    public PropertyBool MainMenu_ShowNewBadgeProperty
    {
        get { return _privateMainMenu_ShowNewBadgeProperty; }
    }

    /// <summary>
    /// Keys 8 and 9 are declared before keys 4 to 7; MessagePack goes by the Key numbers, not
    /// declaration order, and 0 to 9 are each used once.
    /// </summary>
    [Key(8)]
    public bool MainMenu_ShowNewBadge
    {
        get { return MainMenu_ShowNewBadgeProperty.GetValue(); }
        set { MainMenu_ShowNewBadgeProperty.SetValue(value); }
    }

    //몇개 남았는지 보여주는 아이콘
    private readonly PropertyBool _privateMainMenu_ShowCountBadgeProperty = new PropertyBool();

    [IgnoreMember]
    public PropertyBool MainMenu_ShowCountBadgeProperty
    {
        get { return _privateMainMenu_ShowCountBadgeProperty; }
    }

    [Key(9)]
    public bool MainMenu_ShowCountBadge
    {
        get { return MainMenu_ShowCountBadgeProperty.GetValue(); }
        set
        {
            // Showing the count badge always clears the new badge. Hiding it raises the new badge,
            // and sets GuideBookNewIconShow, only if GuideBook_ShowNewBadge is set; otherwise
            // MainMenu_ShowNewBadge is left as it was.
            MainMenu_ShowCountBadgeProperty.SetValue(value);
            if (!value)
            {
                if(GuideBook_ShowNewBadge)
                {
                    MainMenu_ShowNewBadge = true; 
                    RsGlobalUserMgr.Get.MyData.GuideBookNewIconShow = true;
                }
            }
            else
            {
                MainMenu_ShowNewBadge = false;
            }
        }
    }

    //메인메뉴 버튼에 올라와 있는 업적알람이랑 도감뱃지 숫자
    private readonly PropertyInt _privateMainMenuAlarmCountProperty = new PropertyInt();

    [IgnoreMember]
    public PropertyInt MainMenuAlarmCountProperty
    {
        get { return _privateMainMenuAlarmCountProperty; }
    }

    [Key(4)]
    public int MainMenuAlarmCount
    {
        get { return MainMenuAlarmCountProperty.GetValue(); }
        set
        {   
            // The argument is replaced by AchievementAlarmCount before storing, so any value
            // assigned here is overwritten. Setting 5 while AchievementAlarmCount is 0 stores 0
            // and hides the count badge.
            value = AchievementAlarmCount;
            MainMenuAlarmCountProperty.SetValue(value);
            if (value > 0)
            {
                MainMenu_ShowCountBadge = true;
            }
            else
            {
                MainMenu_ShowCountBadge = false;
            }
        }
    }
    
    //업적 탭에서 버튼에 올릴 알람
    private readonly PropertyBool _privateAchievement_ShowCountBadgeProperty = new PropertyBool();

    [IgnoreMember]
    public PropertyBool Achievement_ShowCountBadgeProperty
    {
        get { return _privateAchievement_ShowCountBadgeProperty; }
    }

    [Key(5)]
    public bool Achievement_ShowCountBadge
    {
        get { return Achievement_ShowCountBadgeProperty.GetValue(); }
        set { Achievement_ShowCountBadgeProperty.SetValue(value); }
    }

    //업적 탭에서 버튼에 올릴 알람 갯수
    private readonly PropertyInt _privateAchievementAlarmCountProperty = new PropertyInt();

    [IgnoreMember]
    public PropertyInt AchievementAlarmCountProperty
    {
        get { return _privateAchievementAlarmCountProperty; }
    }

    [Key(6)]
    public int AchievementAlarmCount
    {
        get { return AchievementAlarmCountProperty.GetValue(); }
        set
        {
            // The count is stored first because MainMenuAlarmCount reads it back. Setting 3 stores
            // 3, MainMenuAlarmCount becomes 3, the count badge turns on and the new badge off,
            // then Achievement_ShowCountBadge becomes true.
            AchievementAlarmCountProperty.SetValue(value);
            MainMenuAlarmCount = value;
            if (value > 0)
            {
                Achievement_ShowCountBadge = true;
            }
            else
            {
                Achievement_ShowCountBadge = false;
            }
        }
    }
    
    //업적 탭에서 별 3개 모았을 경우 아이콘 출력
    private readonly PropertyBool _privateGuideBook_ShowNewBadgeProperty = new PropertyBool();

    [IgnoreMember]
    public PropertyBool GuideBook_ShowNewBadgeProperty
    {
        get { return _privateGuideBook_ShowNewBadgeProperty; }
    }

    [Key(7)]
    public bool GuideBook_ShowNewBadge
    {
        get { return GuideBook_ShowNewBadgeProperty.GetValue(); }
        set
        {
            // GuideBookNewIconShow always takes the new value. MainMenu_ShowNewBadge follows it
            // only while the count badge is hidden and is forced false otherwise.
            GuideBook_ShowNewBadgeProperty.SetValue(value);
            if (!MainMenu_ShowCountBadge)
            {
                MainMenu_ShowNewBadge = value;
                RsGlobalUserMgr.Get.MyData.GuideBookNewIconShow = value;
            }
            else
            {
                MainMenu_ShowNewBadge = false;
                RsGlobalUserMgr.Get.MyData.GuideBookNewIconShow = value;
            }
        }
    }
    
    
    private static CDMainMenu m_instance = null;

    /// <summary>
    /// Created on first access and returned on every later access, so all callers share one set of
    /// badge values.
    /// </summary>
    public static CDMainMenu Get
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CDMainMenu();
            }

            return m_instance;
        }
    }
}
}
