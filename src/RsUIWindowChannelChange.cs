/*
 * A small dialog for moving to another square channel by number. The input is filled with the
 * current channel and focused when the window opens, and a valid new number sends a join request
 * and closes this window and the channel info window.
 */
using ZenteDex.GameData;

public class RsUIWindowChannelChange : RsUIWindow
{
    public UIInput ChannelInput;
    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        ChannelInput.value = RsSquareMgr.Get.m_CurChannelID.ToString();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        ChannelInput.isSelected = true;
    }

    public void OnClick_ChannelChange()
    {
        int channel;
        if (!int.TryParse(ChannelInput.value, out channel))
            return;
        // Accepts 1 to 9,999,999; anything else, including text that is not a number, is ignored
        // and the window stays open. Entering the current channel shows a message instead of
        // joining.
        if (0 < channel && 10000000 > channel)
        {
            if(channel == RsSquareMgr.Get.m_CurChannelID)
            {
                RsString.MsgBox(Ref_MessageBox.Square01_SameChannelNum);
                return;
            }

            RsSquareMgr.Get._ChannelJoin(channel);

            CloseWindow();
            RsUIWindow.CloseWindow(RsUIMode.WindowChannelInfo);
        }
    }
}
