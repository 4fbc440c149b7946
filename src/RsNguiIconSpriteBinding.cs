/*
 * Sets the sprite name through the icon atlas from RsUIAtlasManager, not the receiver's current
 * atlas, then optionally makes it pixel-perfect.
 */
using EZData;
using UnityEngine;

public class RsNguiIconSpriteBinding : NguiSpriteBinding
{
    protected override void SetSpriteName(string spriteName)
    {
        if (_UiSpriteReceiver != null)
        {
            RsUIAtlasManager.Get.SetSpriteInfo(_UiSpriteReceiver, ZenteDex.GameData.Type_AtlasType.ICONATLAS, spriteName);

            if (makePixelPerfect == true)
                _UiSpriteReceiver.MakePixelPerfect();
        }
    }
}
