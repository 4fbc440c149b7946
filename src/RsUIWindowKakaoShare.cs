/*
 * Drives a share window with three kinds of post: a title badge, a level-up feed and a room
 * capture feed. Each Show method goes through SetKakaoShare, which records m_CurrentShareType,
 * fills and binds the CDKakaoShare context and opens the window. OnButton_Share and
 * ResponseKakaoShareReward both branch on m_CurrentShareType, so one of the Show methods must run
 * before either of them. The room share keeps the resize thread it is given until OnHideBefore
 * releases it. A reward response shows a message whose RewardResult callback decides whether the
 * window closes.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;



/// <summary>
/// 카카오 게시물 작성
/// </summary>
[ContextLink(typeof(CDKakaoShare))]
public class RsUIWindowKakaoShare : RsUIWindow
{
    public UITexture m_RoomShareUITexture;

    /// <summary>
    /// Set only by SetKakaoShare. It picks both the post that OnButton_Share sends and the message
    /// and flag that ResponseKakaoShareReward sets.
    /// </summary>
    private eKakaoShareType m_CurrentShareType;

    /// <summary>
    /// Set by ShowRoomSharePostFeed. Its resizedTexture is both the preview and the image that gets
    /// posted.
    /// </summary>
    private RsResizeTextureThread thread;

    private UserPromotionHistory reward;


    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }


    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // The room-share thread is released when the window hides. The field is nulled so a later
        // hide does not release it again, and a later show starts without it.
        if(thread !=null )
        {
            thread.Release();
            thread = null;
        }

        reward = null;
    }

    // 칭호 획득 게시물 띄움.
    public void ShowTitlePostBadge()
    {
        // The current profile title is copied into the context before SetKakaoShare binds and
        // shows it.
        CDKakaoShare.Get.TitleBadge = RsGlobalUserMgr.Get.MyData.Profile.Title;
        SetKakaoShare(eKakaoShareType.Title_Badge);
    }

    // 레벨업 게시물 띄움.
    public void ShowLevelUpPostFeed()
    {
        SetKakaoShare(eKakaoShareType.LevelUp_Feed);
    }

    // 룸 공유 게시물
    public void ShowRoomSharePostFeed(RsResizeTextureThread thread)
    {
        // The thread is stored even when null. In that case pressing share later shows the
        // share-failed message.
        this.thread = thread;

        // The preview is only replaced when a resized texture exists. Otherwise the UITexture
        // keeps whatever it showed before.
        if (m_RoomShareUITexture != null && thread != null && thread.resizedTexture != null)
        {
            m_RoomShareUITexture.mainTexture = thread.resizedTexture;
        }

        SetKakaoShare(eKakaoShareType.Room_Feed);
    }

    /// <summary>
    /// The order matters: the type is stored, the context is updated for that type, bound, shown,
    /// and then refreshed.
    /// </summary>
    private void SetKakaoShare(eKakaoShareType shareType)
    {
        m_CurrentShareType = shareType;
        CDKakaoShare.Get.SetKakaoShare(shareType);
        SetContext(CDKakaoShare.Get);
        ShowWindow();
        EventExecuteUpdateInfo();
    }


    public void OnButton_CloseWindow()
    {
        CloseWindow();
    }

    public void OnButton_Share()
    {
        // When IsIdpKakao2 is false, pressing share does nothing.
        if(RsPlatformMgr.Get.IsIdpKakao2)
        {
            switch (m_CurrentShareType)
            {
                case eKakaoShareType.Title_Badge:

                    string titleMessage = RsString.Get(Ref_GameString.Title_Myhome);
                    RsPlatformMgr.Get.PostBadge("100", RsGlobalUserMgr.Get.MyData.Profile.Title, titleMessage);

                    break;
                case eKakaoShareType.LevelUp_Feed:

                    DBC_LevelTable currentLvInfo = DBC_LevelTable.GetData(RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel);
                    string titleText = RsString.Get(Ref_GameString.Txt_Kakao_Profile_Levelup_Feed_Share, RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel);
                    string descText = RsString.Get(Ref_GameString.Txt_Kakao_Profile_Levelup_Feed_Share_Sub);
                    // Falls back to the platform's KakaoFeedImgUrl when no level table row exists
                    // for the current level.
                    string imageUrl = currentLvInfo != null ? currentLvInfo.KakaoLvupFeed : RsPlatformMgr.Get.KakaoFeedImgUrl;
                    RsPlatformMgr.Get.PostFeed("200", titleText, descText, imageUrl, eKakaoShareType.LevelUp_Feed);

                    break;
                case eKakaoShareType.Room_Feed:

                    // The texture test uses Unity's object bool. It is false for a null texture
                    // and for a destroyed one.
                    if (thread != null && thread.resizedTexture)
                    {
                        RsPlatformMgr.Get.PostFeed_RoomShare(thread.resizedTexture);
                    }
                    else
                    {
                        RsString.MsgBox(Ref_MessageBox.Kakao_Profile_Share_Failed);
                    }

                    break;
                default:
                    break;
            }


        }
        else
        {
            // 딱히 무언가를 하지 않는다.
        }
    }

    public void ResponseKakaoShareReward(UserPromotionHistory reward)
    {
        // The reward is stored and then cleared in OnHideBefore. The message shown depends on the
        // share type recorded by the last Show call, and RewardResult handles the button press.
        this.reward = reward;
        switch (m_CurrentShareType)
        {
            case eKakaoShareType.Title_Badge:
                RsString.MsgBox(Ref_MessageBox.Kakao_Profile_Badge_Share_Success, RewardResult);
                // Marks that the daily badge-share reward has been received.
                CDPopupProfile.Get.IsGetDailyBadgeShareReward = true;
                break;
            case eKakaoShareType.LevelUp_Feed:
                RsString.MsgBox(Ref_MessageBox.Kakao_Profile_Levelup_Feed_Share_Success, RewardResult);
                // Clears the level-up context's IsShowKakaoShare flag, which
                // ShowLevelUpResultWindow set.
                CDLevelUpResult.Get.IsShowKakaoShare = false;
                break;
            case eKakaoShareType.Room_Feed:
                RsString.MsgBox(Ref_MessageBox.Kakao_Profile_Capture_Feed_Share_Success, RewardResult);
                // Marks that the daily room-share reward has been received.
                RsCaptureManager.GET.IsGetDailyRoomShareReward = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 카카오 보상 받기 성공
    /// </summary>
    /// <param name="msgBox"></param>
    /// <param name="result"></param>
    private void RewardResult(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        // OK always closes the window. Cancel closes it only on the level-up success message; on
        // the other messages, Cancel leaves the window open.
        if (result == Type_MessageBoxResult.OkYes)
        {
            CloseWindow();
        }
        else if (result == Type_MessageBoxResult.Cancel)
        {
            if (msgBox.CurrentMessageBoxID == Ref_MessageBox.Kakao_Profile_Levelup_Feed_Share_Success)
            {
                CloseWindow();
            }
        }

    }

    public void DisplayResultObj(UserMoney ajustMoney, UserMoney currentMoney)
    {
        // Unpacks the amounts from UserMoney and passes them on; gold is a long and the other
        // three are ints.
        DisplayResultObj(ajustMoney.gold, ajustMoney.cashFree, ajustMoney.cashPay, ajustMoney.heart, currentMoney);
    }

    /// <summary>
    /// 결과 오브젝트로 가격 표시
    /// 사이즈 차이나는 캐시 주의 합산해서 보내기
    /// </summary>
    /// <param name="gold"></param>
    /// <param name="cashFree"></param>
    /// <param name="cashPay"></param>
    /// <param name="heart"></param>
    /// <param name="currentMoney"></param>
    public void DisplayResultObj(long gold, int cashFree, int cashPay, int heart, UserMoney currentMoney)
    {
        if (null != RsUIPanelResultObjMgr.Get)
        {
            long ajustValue = 0;
            long currentValue = 0;

            // With payType set to HEART, the heart amount and currentMoney.heart are the values
            // passed on to AddPrice.
            var payType = Ref_PriceType.HEART;
            switch (payType)
            {
                case Ref_PriceType.GOLD:
                    ajustValue = gold;
                    currentValue = currentMoney.gold;
                    break;
                case Ref_PriceType.CASH:
                    ajustValue = cashFree;
                    currentValue = currentMoney.cashFree + currentMoney.cashPay;
                    break;
                case Ref_PriceType.REALCASH:
                    ajustValue = cashPay;
                    currentValue = currentMoney.cashFree + currentMoney.cashPay;
                    break;
                case Ref_PriceType.HEART:
                    ajustValue = heart;
                    currentValue = currentMoney.heart;
                    break;
                default:
                    return;
            }

            int reward = 0;
            // Clamps the amount to the int range before AddPrice. For example, 3,000,000,000
            // becomes 2,147,483,647, while 500 passes through unchanged.
            if(ajustValue < int.MaxValue)
            {
                reward = (int)ajustValue;
            }
            else
            {
                reward = int.MaxValue;
            }

            int unuse = 0;
            // The out value is ignored. The price effect starts from this window's position.
            RsUIPanelResultObjMgr.Get.AddPrice(payType, reward, currentValue, ref unuse, false, gameObject.transform.position);
        }
    }


}
