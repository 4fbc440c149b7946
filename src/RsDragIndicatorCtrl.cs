/*
 * Shows the icon of a dragged item on the indicator sprite by looking the item up in the item
 * table, and hides the sprite when no icon can be shown.
 */
using ZenteDex;
using UnityEngine;
using ZenteDex.GameData;

public class RsDragIndicatorCtrl : RsUIIndicator 
{
	public UISprite Sprite_Drag_Object;

	//==============================================================================
	// 게임
	//==============================================================================	
	public void SetItemSprite(int ItemId)
	{
		Sprite_Drag_Object.gameObject.SetActive(true);

		var itemdata = DBC_ItemData.GetData(ItemId);

		// The sprite is activated before the lookup. An unknown item id or an empty icon id
		// therefore ends with the sprite hidden, instead of showing whatever sprite it held
		// before.
		if (itemdata == null || string.IsNullOrEmpty(itemdata.IconId))
		{
			SetHideSprite();
			return;
		}

		RsUIAtlasManager.Get.SetSpriteInfo(Sprite_Drag_Object, itemdata.AtlasType, itemdata.IconId );
	}
	
	//==============================================================================
	// 스프라이트 숨김
	//==============================================================================
	public void SetHideSprite()
	{
		Sprite_Drag_Object.gameObject.SetActive(false);
	}
}
