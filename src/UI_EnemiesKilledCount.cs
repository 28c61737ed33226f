/*
 * Shows the kills as current/target and redraws after each change to either value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EnemiesKilledCount : MonoBehaviour
{
    [SerializeField]
    private Text countText;
    private int target;
    private int currentCount;

    public void SetTarget(int target)
    {
        this.target = target;
        Show();
    }

    public void SetCurrentCount(int count)
    {
        currentCount = count;
        Show();
    }

    public void IncrementCurrentCount() => SetCurrentCount(currentCount + 1);

    /// <summary>
    /// With a target of 10 after 3 kills it shows "3/10"; the target defaults to 0 until SetTarget
    /// runs.
    /// </summary>
    private void Show() => countText.text = currentCount + "/" + target;
}
