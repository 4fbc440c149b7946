/*
 * Holds two global on/off switches for effect sounds and music.
 */
using UnityEngine;

public static class FMSoundOption
{
    public static bool IsEffectSound = true;
    public static bool IsBGMSound = true;
}
