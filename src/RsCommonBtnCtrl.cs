/*
 * Click handlers for shared buttons: one refreshes the daily mission window, and the other opens
 * the book through the common UI shortcut-link helper.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// 공용 버튼 컨트롤러.
/// </summary>
public class RsCommonBtnCtrl : MonoBehaviour
{
    /// <summary>
    /// 일일 미션 창 열기 버튼
    /// </summary>
    public void OnClick_DailyMission()
	{
        RsUIMode.WindowDailyMissionMain.Refresh();
	}

    /// <summary>
    /// 도감 창 열기 버튼: the book is read and asked for as its link opens it
    /// </summary>
    public void OnClick_GuideBook()
    {
        RsUtil.ShortCutUILink(ZenteDex.GameData.Ref_UiLinkType.BOOK);
    }
}
