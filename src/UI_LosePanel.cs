using UnityEngine;
using UnityEngine.UI;

public class UI_LosePanel : MonoBehaviour
{
    [SerializeField]
    private Text reasonText;

    public void Initialize(EndPanelsFactory.LoseType loseType) => reasonText.text = loseType.ToString();

    /// <summary>
    /// The Revive button: the room gives lives, bullets and time back.
    /// </summary>
    public void OnRevive()
    {
        GameActions.OnReviveUsed.Rise();
        Destroy(gameObject);
    }
}
