/*
 * Sets Unity's global time scale; 0 freezes Time.deltaTime and so stops UI_Timer.
 */
using UnityEngine;

public static class TimeManager
{
    public static void SetTimeScale(float timeScale) => Time.timeScale = timeScale;
}
