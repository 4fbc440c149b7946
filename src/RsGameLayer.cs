/*
 * Looks up Unity layer indices by layer name once, when the class is first used.
 */
using UnityEngine;

public static class RsGameLayer
{
    public static int UI = LayerMask.NameToLayer("UI");
    public static int Field = LayerMask.NameToLayer("Field");
    public static int BuildObject = LayerMask.NameToLayer("BuildObject");
    public static int Character = LayerMask.NameToLayer("Character");

}
