/*
 * Room menu bound to the user's current room info. It leaves the room through a request, except in
 * the MyHome field, and opens the swap window with the current room when one exists.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;

//============================================================
// 룸 메뉴 (RsUIWindowRoomMenu)
//============================================================
[ContextLinkAttribute(typeof(CDRoomInfo))]
public class RsUIWindowRoomMenu : RsUIWindow
{
	public RsUIWindowRoomMenu()
	{

	}


	public void SetRoominfo()
	{
		SetContext(RsGlobalUserMgr.Get.MyData.Home.CurrentRoominfo);
	}

	public void OnButton_RoomLeave()
	{
		if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
			return;

		RsTask.Get.Request(RsRequest._Room_Leave(0), false, null, 100, 0);
	}
	public void OnButton_RoomSwap()
	{
		CDRoomInfo RoomInfoTemp = RsGlobalUserMgr.Get.MyData.Home.CurrentRoominfo;

		if (RoomInfoTemp != null)
		{
			RsUIMode.WindowRoomSwap.ShowRoomSwap(RoomInfoTemp);
		}

	}
}
