using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Follows a grenade and shows the seconds left to its blast, rounded up.
/// </summary>
public class GrenadeCountdown : MonoBehaviour
{
    [SerializeField]
    private Text countdownText;
    private GrenadeBehaviour grenade;

    public void SetConnections(Transform grenadeTransform)
    {
        grenade = grenadeTransform.GetComponent<GrenadeBehaviour>();
        Update();
    }

    private void Update()
    {
        if (grenade == null)
            return;

        transform.position = grenade.transform.position;
        countdownText.text = Mathf.CeilToInt(grenade.TimeLeftToExplode).ToString();
    }
}
