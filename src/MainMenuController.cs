using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Set when the last level of a mode was won, so the menu opens the mode picker.
    /// </summary>
    public static bool hasToOpenPicker;
    public static GameMode modeFinished;
}
