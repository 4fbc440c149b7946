/*
 * Sends a shop tab click to the item shop or the currency shop window and clears the tab's New
 * tag. During the tutorial only the target button gets through, with one touch and a still camera.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

using UnityEngine;


public class RsUIShopTabHandler : MonoBehaviour
{
  public Type_ShopTapType TabType;

  public void UpdateTabByType()
  {
    bool skip = false;
    if (Constants.IsStartTutorial == true && RsTutorialManager.GET != null)
    {
      if (RsTutorialManager.GET.OnCameraMoving || Input.touchCount > 1)
      {
        skip = true;
      }
      else if (Constants.TUTO_Target_ButtonName.Equals(gameObject.name) || RsTutorialManager.GET.Click_Target_Button_Name.Equals(gameObject.name))
      {
        skip = false;
      }
      else
      {
        skip = true;
      }
    }

    if (!skip)
    {
      // Values below 201 go to the item shop, GOLD, HEART and CASH go to the cash shop, and any
      // other value only has its New tag cleared.
      if ((int)TabType < 201)
      {
        RsUIMode.WindowShop.OnItemShopTabSlotClick(TabType);
      }
      else if ((TabType == Type_ShopTapType.GOLD) || (TabType == Type_ShopTapType.HEART) || (TabType == Type_ShopTapType.CASH))
      {
        RsUIMode.WindowShopCash.OnItemShopTabSlotClick(TabType);
      }

      // 탭을 클릭시 탭이 가진 정보에 New정보 제거
      CDShop.Get.ChangeShopNewTagTab(TabType, false);
    }
  }
}
