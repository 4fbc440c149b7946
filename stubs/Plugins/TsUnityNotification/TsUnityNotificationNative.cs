// Stand-in for the local-notification plugin's native (Java) side, com.toys.unitynotification.TsUnityNotification,
// which src/RsTsUnityNotification.cs calls: a scheduled notification is printed in the player's output, one line each.
using UnityEngine;

namespace TsUnityNotificationStandIn
{
    internal static class TsUnityNotificationNative
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Register()
        {
            AndroidJavaObject.RegisterStandIn("com.toys.unitynotification.TsUnityNotification", OnCall);
        }

        private static object OnCall(string method, object[] args)
        {
            switch (method)
            {
                case "IsSupportedStackNotification":
                case "IsSupportedInboxStyle":
                    return true;
                case "SetNotification":
                    System.Console.WriteLine(string.Format("notification in {0}s: {1} / {2}", (long)args[2] / 1000, args[3], args[4]));
                    break;
            }
            return null;
        }
    }
}
