// Stand-in for the Unity engine (UnityEngine.Advertisements), written from the project's callers:
// no ad network here, so showing an ad only says so.
namespace UnityEngine.Advertisements;

public static class Advertisement
{
    public static void Show() => Debug.Log("[ad] interstitial ad shown");
}
