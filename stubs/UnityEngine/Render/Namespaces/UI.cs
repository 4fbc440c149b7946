// Stand-in for the Unity engine (UnityEngine.UI): the game draws its screens with NGUI; the files that
// open this namespace use nothing from it; it is here so that their using resolves.
namespace UnityEngine.UI
{
    internal static class UnityUINotUsed
    {
    }
}
