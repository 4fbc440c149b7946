/*
 * On double click outside the Square field, starts panorama through PanoramaOn in double-click
 * mode.
 */
using UnityEngine;

public class RsRoomHudClickCtrl : MonoBehaviour
{
    public RsRoomHudClickCtrl()
    {
    }

    private void OnDoubleClick()
    {
        if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType != FieldType.Square)
        {
            RsPanoramaManager.GET.PanoramaOn(true);
        }
    }
}
