/*
 * Shows the catch-failure window, first setting the food sprite from the item's atlas and icon
 * when the food item id resolves to item data.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIWindowPetCatchFail : RsUIWindow {

	public RsObjectHandler m_petObjHandler;
	public UISprite m_foodSprite;

	public void ShowPetCatchFail(int foodItemId)
	{
		//foodItemId로 음식 스프라이트 변경
        DBC_ItemData foodItemData = DBC_ItemData.GetData(foodItemId);
        if (foodItemData != null) {
            RsUIAtlasManager.Get.SetSpriteInfo(m_foodSprite, foodItemData.AtlasType, foodItemData.IconId);
        }
		this.ShowWindow();
	}
}
