/*
 * Destroys parentMenu six seconds after being enabled, or sooner when DestroyMenu is called;
 * disabling cancels the timer.
 */
using UnityEngine;

public class SteamWorkshopPopup : MonoBehaviour
{
    [SerializeField]
    private GameObject parentMenu;
    
    private void OnEnable()
    {
        Invoke("DestroyMenu", 6.0f);
    }

    public void DestroyMenu()
    {
        CancelInvoke();
        Destroy(parentMenu);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }
}
