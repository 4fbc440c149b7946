/*
 * Opens the swap window only when CDRoomSwap accepts the room and otherwise shows its error.
 * Confirming closes the window before the swap starts.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDRoomSwap))]
public class RsUIWindowRoomSwap : RsUIWindow
{
	public void ShowRoomSwap(CDRoomInfo roominfo)
	{
		if (CDRoomSwap.Get.CheckRoomSwap(roominfo))
		{
			RsUIWindow.ShowWindow(this);
		}
		else
		{
			CDRoomSwap.Get.ShowErrorMsgBox();
		}
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		base.SetContext(CDRoomSwap.Get);
	}

	public void OnClick_RoomSwap()
	{
		RsUIWindow.CloseWindow(this);
		CDRoomSwap.Get.RoomSwap();
	}
}
