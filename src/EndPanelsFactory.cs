/*
 * Instantiates the lose and win panel templates as children of this object. The lose panel shows
 * the LoseType; the win panel is returned for the caller to Initialize.
 */
using UnityEngine;

public class EndPanelsFactory : MonoBehaviour
{
    public enum LoseType { NoLifes, NotEnoughKills, HostageDead }

    [SerializeField]
    private UI_LosePanel losePanelPrefab;
    [SerializeField]
    private UI_WinPanel winPanelPrefab;

    public void CreateLosePanel(LoseType loseType) => Instantiate(losePanelPrefab, transform).Initialize(loseType);

    public UI_WinPanel CreateWinPanel() => Instantiate(winPanelPrefab, transform);
}
