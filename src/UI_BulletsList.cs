/*
 * Keeps the number of bullets left and shows it in its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BulletsList : MonoBehaviour
{
    [SerializeField]
    private Text countText;
    private int bulletsLeft;

    public int BulletsLeft { get => bulletsLeft; }

    public void SetBulletsCount(int count)
    {
        bulletsLeft = count;
        countText.text = bulletsLeft.ToString();
    }

    /// <summary>
    /// Has no floor, so UseBullet at 0 stores and shows -1.
    /// </summary>
    public void UseBullet() => SetBulletsCount(bulletsLeft - 1);
}
