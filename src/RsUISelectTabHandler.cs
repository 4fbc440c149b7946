/*
 * Tab button whose click passes its item type to a callback registered through SetUpdateFunc;
 * UpdateTabByType does nothing until one is registered.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;



public class RsUISelectTabHandler : MonoBehaviour
{
  public delegate void _UpdateTabByItemType(Ref_ItemType ItemType);

  //-------------------------------------------------------------------------

  public Ref_ItemType m_TabType;

  //-------------------------------------------------------------------------

  private _UpdateTabByItemType UpdateTabByItemType;

  /// <summary>
  /// A later call replaces the earlier callback, and passing null turns the tab's click off.
  /// </summary>
  public void SetUpdateFunc(_UpdateTabByItemType UpdateTabByItemType)
  {
    this.UpdateTabByItemType = UpdateTabByItemType;
  }

  //-------------------------------------------------------------------------

  public void UpdateTabByType()
  {
    if (UpdateTabByItemType != null)
    {
      UpdateTabByItemType(m_TabType);
      return;
    }
  }
}
