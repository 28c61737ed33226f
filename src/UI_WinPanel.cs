/*
 * End-of-level panel showing the stars and money won; its Next button raises OnPlayNext.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WinPanel : MonoBehaviour
{
    [SerializeField]
    private Text starsText;
    [SerializeField]
    private Text moneyText;

    /// <summary>
    /// Called on the copy that EndPanelsFactory.CreateWinPanel returns.
    /// </summary>
    public void Initialize(int stars, int money)
    {
        starsText.text = stars.ToString();
        moneyText.text = money.ToString();
    }

    /// <summary>
    /// The Next button.
    /// </summary>
    public void OnNext() => GameActions.OnPlayNext.Rise();
}
