// Stand-in for the Unity editor's namespace (UnityEditor): the editor is not part of a player, and the
// game's files that open this namespace use nothing from it; it is here so that their using resolves.
namespace UnityEditor
{
    internal static class EditorNotPresent
    {
    }
}
