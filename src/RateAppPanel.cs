using UnityEngine;

public class RateAppPanel : MonoBehaviour
{
    private const int LEVELS_COMPLETED_TO_SHOW = 3;

    /// <summary>
    /// Shows the panel once: when levelsCompleted reaches the count.
    /// </summary>
    public static void TryToShowRateAppPanel()
    {
        if (Singleton<UserPreferences>.instance.playerData.levelsCompleted == LEVELS_COMPLETED_TO_SHOW)
            Instantiate(Resources.Load<GameObject>("UI/RateAppPanel"));
    }
}
