/*
 * Tutorial step that opens or closes either a UI mode or a global window, picked by
 * Target_UI_Type. While the manager is skipping steps until the next save point, it does nothing
 * except wait one frame. Otherwise, two market tutorial window names first get extra setup on the
 * market window, and a full-screen guide turns click blocking off. After opening or closing, the
 * step waits one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
	
[System.Serializable]
[RsTaskTitle("UI 열기 닫기")]
public class RsTask_TutorialStep_OpenUI : RsTask_TutorialStep
{
	public bool					CloseWindow = false;
	public bool					IsFullScreenGuide = false;

	public TUIType				Target_UI_Type;
	public string				Target_UI_Mode_Str = string.Empty;
	public string				Target_UI_Substate_Str = string.Empty;
	public string				Target_UI_Window_Str = string.Empty;
	
	public RsTask_TutorialStep_OpenUI()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		if(RsTutorialManager.GET.ignoreUntilNextSavePoint ) {
			yield return new WaitForEndOfFrame();
		}
		else {

			// 해당하는 상점 아이템 구매하기의 구매 버튼 보여주기
			if( Target_UI_Window_Str == eRsWindowType.Market_Main_Tutorial_01.ToString() ) {
				RsUIMode.WindowMarketMain.SetMarketToggleButton( eMarketTabType.ProductSell, true);
				RsUIMode.WindowMarketMain.ShowMarketWindow();
			}

			if( Target_UI_Window_Str == eRsWindowType.Market_Main_Tutorial_02.ToString() ) {
			
				// Copies the keyword stored on the manager into the search field and runs the
				// search. The keyword is then cleared so a later step does not reuse it.
				RsUIMode.WindowMarketMain.m_SearchInput.value = RsTutorialManager.GET.Market_SearchKeyword;
				RsUIMode.WindowMarketMain.OnButton_SearchProduct();
				RsTutorialManager.GET.Market_SearchKeyword = string.Empty;
			}

			if(IsFullScreenGuide) {
				// A full-screen guide needs clicks to get through, so IsStopClick is turned off
				// before the target is shown.
				RsTutorialManager.GET.IsStopClick = false;
			}

			// CloseWindow chooses between Begin and End, or ShowWindow true and false. The mode
			// string is used only for UIMODE and the window string only for UIWINDOW. Any other
			// type opens and closes nothing.
			if(CloseWindow == false) {
				if( Target_UI_Type == TUIType.UIMODE ) {
					RsUIMode.Begin( Target_UI_Mode_Str, RsUIMode.eOption.useWindowTask);
				}
				else if( Target_UI_Type == TUIType.UIWINDOW ) {
					RsUIGlobalWindowMgr.Get.ShowWindow(Target_UI_Window_Str, true);
				}
			}
			else {
				if( Target_UI_Type == TUIType.UIMODE ) {
					RsUIMode.End(Target_UI_Mode_Str, RsUIMode.eOption.useWindowTask );
				}
				else if( Target_UI_Type == TUIType.UIWINDOW ) {
					RsUIGlobalWindowMgr.Get.ShowWindow(Target_UI_Window_Str, false);	// CloseWindow
				}
			}

			yield return new WaitForSeconds(1f);
		}
	}

	public string GuiTitle()
	{
		return "UI 열기 닫기";
	}
	
	public override string GuiDesc()
	{
		return string.Format("{0}", " ");
	}
}
