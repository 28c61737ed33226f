/*
 * Holds inspector-assigned references to the room's exit and restart buttons and its lives and
 * bullets widgets, and exposes them through read-write properties. The two public handlers only
 * play the button sound and raise a global GameActions event; the scene logic that reacts to those
 * events lives in whatever has registered for them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRoomUIController : MonoBehaviour
{
    [SerializeField]
    private Button exitButton;
    [SerializeField]
    private Button restartButton;
    
    [SerializeField]
    private UI_CharacterLifes lifes;
    [SerializeField]
    private UI_BulletsList bullets;
    
    public Button ExitButton { get => exitButton; set => exitButton = value; }
    public Button RestartButton { get => restartButton; set => restartButton = value; }
    public UI_CharacterLifes Lifes { get => lifes; set => lifes = value; }
    public UI_BulletsList Bullets { get => bullets; set => bullets = value; }
    
    /// <summary>
    /// GameEndPermissions.ShowSpecialPanel is called before OnRestartLevel is raised, so it has
    /// already run by the time listeners react to the restart.
    /// </summary>
    public void OnRestart()
    {
        GameEndPermissions.ShowSpecialPanel();
        Singleton<AudioController>.instance.Play("snd_button");
        GameActions.OnRestartLevel.Rise();
    }

    public void OnBackToMainMenu()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        GameActions.OnBackToMenu.Rise();
    }
}
