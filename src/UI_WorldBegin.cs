/*
 * Shows the number of the world that is starting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WorldBegin : MonoBehaviour
{
    [SerializeField]
    private Text worldText;

    public void InitializePanel(int worldId) => worldText.text = worldId.ToString();
}
