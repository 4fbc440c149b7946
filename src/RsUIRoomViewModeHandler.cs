/*
 * Sets the room view mode to the button's configured type on click, and does nothing during the
 * tutorial or while ObjectManager has no instance.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

using UnityEngine;


public class RsUIRoomViewModeHandler : MonoBehaviour
{
  //-------------------------------------------------------------------------

  public RoomViewModeButtonType type;

  //-------------------------------------------------------------------------

  /// <summary>
  /// Ui클릭으로 뷰모드를 변경합니다.
  /// </summary>
  public void OnClick()
  {
    if (Constants.IsStartTutorial == false && ObjectManager.instance != null)
    {
      ObjectManager.instance.SetViewMode(type);
    }
  }
}
