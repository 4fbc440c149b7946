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
}
