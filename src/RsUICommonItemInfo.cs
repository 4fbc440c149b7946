/*
 * Opens the item info window for the linked context's item when clicked; a missing context or item
 * id 0 does nothing.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDCommonItemInfo))]
public class RsUICommonItemInfo : RsUIListViewItem
{
	public RsObjectHandler m_ObjectHandler;
	public UISprite m_ItemIconSprite;

	public void OnClick_ShowItemInfo()
	{
		CDCommonItemInfo context = GetContext<CDCommonItemInfo>();
		if (context != null && 0 != context.ItemId ) 
		{
			RsUIMode.WindowItemInfo.SetShowItemInfo(context.ItemId, eItemState.None, false);
		}
	}
}
