using UnityEngine;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;



public class RsUISkinSlotHandler : MonoBehaviour
{
  public RsUIRoomSkinSlot roomSkinSlot;
  public UISprite mSprite;

  public Type_ItemPlaceSkinType skinType;

  [HideInInspector]
  public bool isItemInstalled = false;

  // 디폴트 설치된 상태의 icon name
  private string defaultIconName = string.Empty;

  /// <summary>
  /// The empty handler still receives NGUI clicks without running any action.
  /// </summary>
  public void OnClick()
  {
  }

  /// <summary>
  /// Sprite Name을 지정하고 isItemInstalled 를 True로 처리한다 (아이템 정보를 기준으로 설치된 것으로 판단유무)
  /// </summary>
  /// <param name="spriteName">Sprite Name to Sprite Atlas 리스트</param>
  /// <returns></returns>
  public bool SetSprite(string spriteName)
  {
    if(mSprite != null)
    {
      mSprite.spriteName = spriteName;
      isItemInstalled = true;
      return true;
    }
    return false;
  }

  /// <summary>
  /// defaultIconName is never assigned here, so the reset uses an empty sprite name.
  /// SetSprite is applied first, then isItemInstalled is set to false so the slot reports no
  /// installed item.
  /// </summary>
  public bool ResetSprite()
  {
    bool result = SetSprite(defaultIconName);
    isItemInstalled = false;
    return result;
  }
}
