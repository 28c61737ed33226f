/*
 * Keeps the number of lives left and shows it in its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CharacterLifes : MonoBehaviour
{
    [SerializeField]
    private Text countText;
    private int lifesLeft;

    public int LifesLeft { get => lifesLeft; }

    public void SetHeartsCount(int count)
    {
        lifesLeft = count;
        countText.text = lifesLeft.ToString();
    }

    /// <summary>
    /// Has no floor, so at 0 lives this drops to -1.
    /// </summary>
    public void UseHeart() => SetHeartsCount(lifesLeft - 1);
}
