/*
 * Deactivates its GameObject unless its flags allow it under the current debug mode, demo mode or
 * runtime platform. In event mode it steps aside when an EventSpecificObject is on the same
 * object, disabling only this script so that component decides.
 */
using UnityEngine;

public class PlatformSpecificObject : MonoBehaviour
{
    //Declaration order effects inspector order in unity
    public bool debugPlatform = false;
    public bool demoPlatform = false;
    public bool windowsPlatform = false;
    public bool macPlatform = false;
    public bool linuxPlatform = false;
    public bool xboxOnePlatform = false;

    void OnEnable()
    {
		if(GameData.eventMode == true && GetComponent<EventSpecificObject>())
		{
			// Disabling only the script keeps the object active for EventSpecificObject to handle.
			this.enabled = false;
			return;
		}

        if (ObjectAllowed() == false)
            this.gameObject.SetActive(false);
    }

    bool ObjectAllowed()
    {
        // With debugPlatform set, debug mode allows the object whatever the other flags say.
        if (GameData.debugMode == true && debugPlatform == true)
            return true;

        else if (GameData.demoMode == true && demoPlatform == true && windowsPlatform == false && macPlatform == false && linuxPlatform == false && xboxOnePlatform == false)
            return true;

        else if (GameData.demoMode == true && demoPlatform == false)
            return false;


        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (windowsPlatform == true)
                return true;
            else
                return false;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer)
        {
            if (macPlatform == true)
                return true;
            else
                return false;
        }
        else if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            if (linuxPlatform == true)
                return true;
            else
                return false;
        }
        else if (Application.platform == RuntimePlatform.XboxOne)
        {
            if (xboxOnePlatform == true)
                return true;
            else
                return false;
        }
        else
        {
            // Any platform not listed here, such as the Linux editor, hides the object.
            Debug.LogError("Game loading on unknown platform");
            return false;
        }
    }
}
