/*
 * Every method here has an empty body, so Init and each TrackEvent or SetCustomerUserId call
 * return at once with no effect.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;

public class RsAppsFlyer
{
    public static void Init()
    {
    }

    public static void TrackEvent_Login()
    {
    }

    public static void SetCustomerUserId()
    {
    }

    public static void TrackEvent_LevelUp(int level)
    {
    }

    public static void TrackEvent_TutorialComplete()
    {
    }

    public static void TrackEvent_Purchase(string id, string currency, double price)
    {
    }
}
