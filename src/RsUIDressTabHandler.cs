/*
 * Forwards the chosen skin type to the dress room window if it is shown, otherwise to the dye
 * window. If neither window is shown, nothing happens.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIDressTabHandler : MonoBehaviour
{
    public Type_ItemCharSkinType SelectSkin;

    public void SelectSkinType()
    {
        if (RsUIMode.WindowDressRoom.IsShowWindow)
        {
            RsUIMode.WindowDressRoom.SelectSkinType(SelectSkin);
        }
        else if (RsUIMode.WindowDyeMain.IsShowWindow)
        {
            RsUIMode.WindowDyeMain.SelectSkinType(SelectSkin);
        }
    }
}
