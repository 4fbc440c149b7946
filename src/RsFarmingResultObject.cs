/*
 * Shows a result icon as a tk2d sprite. InitObject sets the sprite by name, with "dummy_item_icon"
 * as the fallback, and makes it pixel-perfect. It then starts the inherited motion.
 */
using UnityEngine;

public class RsFarmingResultObject : RsFarmingResultMove
{
    public tk2dSprite IconSprite;

    public static void Spawn(string iconName, int createIndex, Vector3 currentPos, Vector3 targetPos)
    {
    }

    public void InitObject(tk2dSpriteCollectionData collection, string iconName, int createIndex, Vector3 currentPos, Vector3 targetPos)
    {
        // Set before ShowAction, so the callback is in place when the coroutine ends and calls it.
        OnActionFinished = DespawnObject;

        if(IconSprite != null)
        {
            IconSprite.SetSprite(iconName, "dummy_item_icon", collection);
            IconSprite.MakePixelPerfect();
        }

        ShowAction(createIndex, currentPos, targetPos);
    }

    private void DespawnObject(RsFarmingResultMove move)
    {
    }
}
