/*
 * Shows a countdown set by SetTimer; Update advances it only between StartTimer and StopTimer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down while running and raises GameActions.OnTimeEnd once, when it reaches 0.
/// </summary>
public class UI_Timer : MonoBehaviour
{
    [SerializeField]
    private Text timeText;
    private float timeLeft;
    private bool running;

    public void SetTimer(float seconds)
    {
        timeLeft = seconds;
        Show();
    }

    public void StartTimer() => running = true;

    public void StopTimer() => running = false;

    private void Update()
    {
        if (!running)
            return;

        // Clamped at 0: with 0.01 s left and a 0.02 s frame, timeLeft becomes 0, not -0.01.
        timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
        Show();
        if (timeLeft <= 0f)
        {
            // Clearing running before the raise keeps OnTimeEnd to one raise per start; SetTimer
            // alone does not restart the countdown.
            running = false;
            GameActions.OnTimeEnd.Rise();
        }
    }

    /// <summary>
    /// Rounds up, so 0.2 s left shows 1 and only exactly 0 shows 0.
    /// </summary>
    private void Show() => timeText.text = Mathf.CeilToInt(timeLeft).ToString();
}
