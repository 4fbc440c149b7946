using UnityEngine;
using System.Collections.Generic;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;


public class RsUISpineEventHandler : MonoBehaviour
{
  /// <summary>
  /// 사용하지 않는 함수이나, 컴포넌트 추가시 자동으로 생성되는 버그로 인하여 삭제하지 않음...
  /// </summary>
  void Awake() { }

  /// <summary>
  /// This is a static registry keyed by GameObject name; a handler enabled under a name already
  /// taken, such as a clone of the same prefab, replaces the entry. Weak references let handlers
  /// be collected without being removed first.
  /// </summary>
  static Dictionary<string, System.WeakReference> msHandlerDic = new Dictionary<string, System.WeakReference>();
  public GameObject targetObject;
  public UILabel text;

  static private void AddHandler(RsUISpineEventHandler handler)
  {
    msHandlerDic[handler.name] = new System.WeakReference(handler);
  }

  /// <summary>
  /// Removes this handler's entries and also prunes any dead or null references found during the
  /// pass. Keys are collected first because the dictionary cannot change while it is enumerated.
  /// </summary>
  static private void RemoveHandler(RsUISpineEventHandler handler)
  {
    List<string> removeKeyList = new List<string>();

    System.Collections.IDictionaryEnumerator ie = msHandlerDic.GetEnumerator();
    while (ie.MoveNext())
    {
      string key = (string)ie.Key;

      System.WeakReference weakReference = ie.Value as System.WeakReference;
      if (weakReference != null)
      {
        if (weakReference.Target != null)
        {
          RsUISpineEventHandler target = weakReference.Target as RsUISpineEventHandler;
          if (handler == target)
          {
            removeKeyList.Add(key);
          }
        }
        else if (weakReference.Target == null)
        {
          removeKeyList.Add(key);
        }
      }
      else
      {
        removeKeyList.Add(key);
      }
    }

    for (int i = 0; i < removeKeyList.Count; i++)
    {
      string removeKey = removeKeyList[i];
      msHandlerDic.Remove(removeKey);
    }
  }

  void OnEnable()
  {
    AddHandler(this);
  }

  void OnDisable()
  {
    RemoveHandler(this);
  }

  static RsUISpineEventHandler GetHandler(System.WeakReference weakRef)
  {
    if (weakRef != null && weakRef.Target != null)
    {
      return weakRef.Target as RsUISpineEventHandler;
    }

    return null;
  }

  static public RsUISpineEventHandler GetHandler(string handlerName)
  {
    System.WeakReference weakRef;
    if (msHandlerDic.TryGetValue(handlerName, out weakRef))
    {
      return GetHandler(weakRef);
    }

    return null;
  }

  /// <summary>
  /// The list can contain nulls for collected handlers that have not been pruned yet.
  /// </summary>
  static public List<RsUISpineEventHandler> GetHandlerAll()
  {
    List<RsUISpineEventHandler> spineEventHandlerList = new List<RsUISpineEventHandler>();

    System.Collections.IDictionaryEnumerator ie = msHandlerDic.GetEnumerator();
    while (ie.MoveNext())
    {
      spineEventHandlerList.Add(((System.WeakReference)ie.Value).Target as RsUISpineEventHandler);
    }

    return spineEventHandlerList;
  }



  /// <summary>
  /// 인스펙터에 Enum 이름을 입력하면 텍스트 출력
  /// </summary>
  /// <param name="stringEnum"></param>
  public void SetText(string stringEnum)
  {
    Ref_GameString gameString = RsEnum.Ref_GameString_GetValue(stringEnum);
    // Max is the not-found result, so unknown enum names leave the label unchanged.
    if(text != null && gameString != Ref_GameString.Max)
    {
      RsUtil.SetLabelText(text, RsString.Get(gameString));
    }
  }
}
