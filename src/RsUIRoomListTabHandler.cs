/*
 * Tab button that asks the room list window to select its configured tab type, passing false as
 * the second argument.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;


public class RsUIRoomListTabHandler : MonoBehaviour
{
  //-------------------------------------------------------------------------

  public eRoomListTabType m_TabType;

  //-------------------------------------------------------------------------

  public void UpdateTabByType()
  {
    RsUIMode.WindowRoomList.UpdateRequestSelectTabByType(m_TabType, false);
  }
}
