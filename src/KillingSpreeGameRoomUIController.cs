/*
 * Holds inspector-assigned references to the Killing Spree room's exit and restart buttons and its
 * lives, bullets, kill counter and timer widgets, and exposes them through read-write properties
 * for the game controller. The two public handlers only play the button sound and raise
 * OnRestartLevel or OnBackToMenu, which the game controller has registered for.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillingSpreeGameRoomUIController : MonoBehaviour
{
    [SerializeField]
    private Button exitButton;
    [SerializeField]
    private Button restartButton;
    
    [SerializeField]
    private UI_CharacterLifes lifes;
    [SerializeField]
    private UI_BulletsList bullets;
    [SerializeField]
    private UI_EnemiesKilledCount enemiesKilled;
    [SerializeField]
    private UI_Timer timer;
    
    public Button ExitButton { get => exitButton; set => exitButton = value; }
    public Button RestartButton { get => restartButton; set => restartButton = value; }
    public UI_CharacterLifes Lifes { get => lifes; set => lifes = value; }
    public UI_BulletsList Bullets { get => bullets; set => bullets = value; }
    public UI_EnemiesKilledCount EnemiesKilled { get => enemiesKilled; set => enemiesKilled = value; }
    public UI_Timer Timer { get => timer; set => timer = value; }
    
    public void OnRestart()
    {
        // GameEndPermissions.ShowSpecialPanel runs before OnRestartLevel is raised, so it happens
        // before the controller sets isGameExiting and reloads the scene.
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
