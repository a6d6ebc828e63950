/*
 * Each time this object is enabled, it shows either the gamepad or the keyboard controls panel and
 * hides the other, based on a shared GameData flag.
 */
using UnityEngine;

public class ControlsUI : MonoBehaviour
{
    // PUBLIC VARIABLES
    public GameObject gamepadControlsUI;
    public GameObject keyboardControlsUI;

    // ENABLE AND DISABLE CONTROLS UI
    void OnEnable()
    {
        if (GameData.gamepadControlsUI)
        {
            keyboardControlsUI.SetActive(false);
            gamepadControlsUI.SetActive(true);
            return;
        }
        gamepadControlsUI.SetActive(false);
        keyboardControlsUI.SetActive(true);
    }
}
