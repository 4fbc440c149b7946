/// <summary>
/// Places the color-info tooltip widget at the given UI world position and binds a CDPopupColorInfo
/// context for one or two color ids. colorId_B defaults to 0. The info is then refreshed and the
/// window is shown.
/// </summary>
[ContextLink(typeof(ZenteDex.GameContext.CDPopupColorInfo))]
public class RsUIWindowPopupColorInfo : RsUIWindow
{
	public UIWidget m_TooltipWidget;

	public void SetPopupColorInfo(UnityEngine.Vector3 uiWorldPos, int colorId, int colorId_B = 0)
	{
		base.gameObject.SetActive(value: true);
		OnTweenPlayShowAction();
		ZenteDex.GameContext.CDPopupColorInfo context = new ZenteDex.GameContext.CDPopupColorInfo(colorId, colorId_B);
		m_TooltipWidget.transform.position = uiWorldPos;
		SetContext(context);
		OnTweenPlayHideAction();
		EventExecuteUpdateInfo();
		ShowWindow(this);
	}
}
