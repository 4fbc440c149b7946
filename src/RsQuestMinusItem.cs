/*
 * Pooled item marker that shows an item icon, plays an appear tween and despawns itself on a
 * timer.
 */
using UnityEngine;

public class RsQuestMinusItem : MonoBehaviour, IPoolObject
{
    public RsUIItemIcon itemicon;
    public RsUITweenAnimPlayer tweenPlayer;

    public UILabel lacount;

    public UISprite spriteTemp;

    public float WaitTime = 0.5f;

    public void OnDespawned()
    {
        // Clearing the icon before deactivation keeps a reused instance from showing the previous
        // item.
        itemicon.EmptySlot();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Despawns itself after the tween's enable duration, or after WaitTime when no
    /// tweenPlayer is assigned.
    /// </summary>
    public void OnSpawned()
    {
        this.gameObject.SetActive(true);
 
        if( tweenPlayer != null)
        {
            tweenPlayer.SetActiveWithTween(true, false, false);
        }

        // Invoke looks the method up by name, so renaming OnDespawned would stop the timed despawn
        // without a compile error.
        Invoke("OnDespawned", tweenPlayer != null ? tweenPlayer.GetTweenSelfDuration(RsUITweenAnimPlayer.eTweenSelfState.Enable) : WaitTime);
    }

    public void SetItem(int ItemID)
    {
        itemicon.SetItem(ItemID, Ref_IconDataType.ITEM, null);
        // The spriteTemp overlay is shown only when the icon has resolved a field object for this
        // item.
        if ( null != itemicon.ObjectHandler && null != itemicon.ObjectHandler.FieldObj )
        {
            spriteTemp.gameObject.SetActive(true);
        }
        else
        {
            spriteTemp.gameObject.SetActive(false);
        }
    }
}
