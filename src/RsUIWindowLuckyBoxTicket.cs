/*
 * Holds the chosen box data and passes it to BuyLuckyBox, with false for the single button and
 * true for the ten button.
 */
using UnityEngine;
using ZenteDex.GameContext;

[ContextLink(typeof(CDLuckyBoxInfo))]
public class RsUIWindowLuckyBoxTicket : RsUIWindow
{
	RsLuckyBoxData	m_lbData;
	
	public void ShowLuckyBoxTicket( RsLuckyBoxData lbdata )
	{
		m_lbData = lbdata;
		
		RsUIWindow.ShowWindow(this);
	}
	
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		
		SetContext( ZenteDex.GameContext.CDLuckyBoxInfo.Get );
	}
	
	public void OnButton_Buy_1()
	{
		RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, false);
	}
	
	public void OnButton_Buy_10()
	{
		RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, true);
	}
}
