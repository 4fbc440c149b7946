/*
 * Draws the player's own request slot, which is either a sign-up placeholder built by the
 * parameterless data constructor or an active request built from a request item. SetRequestSlot
 * toggles the sign-up and info panels by state, shows either progress or the accepted-done panel,
 * and loads the player's profile image. Clicking opens the select window for sign-up or the info
 * window for an active request.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutRequestUserSlot : RsUILayoutRequestBaseSlot
{
    public UIWidget m_SignUpWidget;
    public UIWidget m_RequestInfoWidget;
    public UIWidget m_ProgressWidget;
    public UIWidget m_AcceptDoneWidget;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;

    public class RequestUserSlotData : RsUILayoutRequestBaseSlot.RequestSlotData
    {
        public eUserRequestState userState;
        public RequestUserSlotData()
        {
            // Placeholder state; cdRequestItem stays unset.
            this.userState = eUserRequestState.SignUp;
        }

        public RequestUserSlotData( CDRequestItem cdRequestItem )
        {
            this.userState = eUserRequestState.Normal;
            this.cdRequestItem = cdRequestItem;
        }
    }

    public override void SetRequestSlot( RsUILayoutRequestBaseSlot.RequestSlotData Data )
    {
        RequestUserSlotData UserData = Data as RequestUserSlotData;
        if( UserData == null )
        {
            return;
        }

        // base class call
        if( UserData.userState == eUserRequestState.Normal )
        {
            // Base setup runs only for Normal slots, since sign-up data carries no request item.
            base.SetRequestSlot( Data );
        }

        // signup
        RsUtil.SetActive( this.m_SignUpWidget, UserData.userState == eUserRequestState.SignUp );

        // normal
        RsUtil.SetActive( this.m_RequestInfoWidget, UserData.userState == eUserRequestState.Normal );
        if( UserData.cdRequestItem != null )
        {
            // Progress shows for every state except AlreadyDone, which swaps in the accepted-done
            // panel.
            RsUtil.SetActive( this.m_ProgressWidget, !( UserData.cdRequestItem.RequestState == eOtherRequestState.AlreadyDone ) );
            RsUtil.SetActive( this.m_AcceptDoneWidget, UserData.cdRequestItem.RequestState == eOtherRequestState.AlreadyDone );
        }

        // profile
        RsUtil.SetProfileImage(
            RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, 
            this.m_UrlLoader, this.m_DefaultProfileSprite );
    }

    public override void SetRequestCountInfo( RsUILayoutRequestBaseSlot.RequestSlotData Data )
    {
        // Only the required count is shown, in one NGUI colour with [-] closing the tag;
        // cdRequestItem must be non-null here.
        string strText = string.Format( "{0}{1}[-]", "[ad8b81FF]",
            Data.cdRequestItem.ItemCount.ToString()
        );

        
        RsUtil.SetLabelText( this.m_RequestItemCountLabel, strText );
        UpdateCountLabelAnchor();

        base.SetIsDoneSprite( Data );
    }

    public override void OnClickRequestSlot(RsUILayoutRequestBaseSlot.RequestSlotData Data)
    {
        RequestUserSlotData UserData = Data as RequestUserSlotData;
        if( UserData == null )
        {
            return;
        }

        if( UserData.userState == eUserRequestState.SignUp )
        {
            RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
        }
        else if( UserData.userState == eUserRequestState.Normal )
        {
            RsUIMode.WindowRequestInfo.SetRequestInfoByUser( UserData );
        }
    }
}
