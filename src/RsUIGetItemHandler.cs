using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// 겟아이템 핸들러의 서브핸들러
/// </summary>
public class RsUIGetItemHandler : MonoBehaviour
{
    public eQuickMove QuickMove;

    /// <summary>
    /// Does nothing when no item is selected in the item info view.
    /// </summary>
    public void OnButton_GetItemQuickMove()
	{
		if( CDItemInfo.Get.CurrentItemData == null )
		{
			return;
		}

		RsGetItemMgr.OnClickQuickMove( QuickMove , CDItemInfo.Get.CurrentItemData );
	}

	//퀘스트 재료 구하기에서 사용
	public void OnButton_QuestQuickMove()
	{
		//퀘스트 Main 종료
		if( RsUIMode.WindowQuestMain.IsShowWindow )
			RsUIMode.WindowQuestMain.OutQuestNpc();

		//퀘스트 스텝 쇼트컷 QuickMove 지정
		if( RsUIMode.WindowQuestStepShortcut.IsShowWindow )
		{
			//업그레이드 요청이라면 List<int>로만 사용
			if( RsUIMode.WindowQuestStepShortcut.GetShortCutType() == Type_ShortcutType.UPGRADESHORTCUT )
			{
				// Upgrade shortcuts carry a list of item IDs instead of a single item.
				RsGetItemMgr.OnClickQuickMove( QuickMove, RsUIMode.WindowQuestStepShortcut.itemIdlist );
			}
			else
			{
				RsGetItemMgr.OnClickQuickMove( QuickMove, RsUIMode.WindowQuestStepShortcut.GetItemData() );
			}
		}
	}
}
