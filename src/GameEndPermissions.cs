using UnityEngine.Advertisements;

public static class GameEndPermissions
{
    /// <summary>
    /// An interstitial ad, unless the no-ads purchase turned ads off.
    /// </summary>
    public static void ShowSpecialPanel()
    {
        if (!Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP)
            Advertisement.Show();
    }
}
