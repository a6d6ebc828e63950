using UnityEngine;

/// <summary>
/// Index 0 is the normal layout and index 1 the survival layout; both must be assigned.
/// </summary>
public class SandboxLayout : MonoBehaviour
{
    public GameObject[] sandboxLayouts;

    private void Awake()
    {
        if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
        {
            // If it's a survival game, activate that one
            sandboxLayouts[0].SetActive(false);
            sandboxLayouts[1].SetActive(true);
        }
        else
        {
            // Else, activate the normal one.
            sandboxLayouts[1].SetActive(false);
            sandboxLayouts[0].SetActive(true);
        }
    }
}
