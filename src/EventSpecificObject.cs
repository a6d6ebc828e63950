/*
 * Hides, shows or locks the object based on event mode, and outside event mode leaves the choice
 * to a PlatformSpecificObject on the same object.
 */
using UnityEngine;

public class EventSpecificObject : MonoBehaviour
{
    public bool disableButton = false;
    public bool activateButton = false;

	public bool notEventModeDisableScript = false;

    void OnEnable()
    {
        if (GameData.eventMode == true)
        {
            // In event mode the object stays active only as a locked button or when activateButton
            // is set.
            if (disableButton == true && GetComponent<UnityEngine.UI.Button>())
                GetComponent<UnityEngine.UI.Button>().interactable = false;
            else if (activateButton == false)
                this.gameObject.SetActive(false);
        }
        else
        {
			if(GetComponent<PlatformSpecificObject>() || notEventModeDisableScript)
				this.enabled = false;
			else
				this.gameObject.SetActive(false);
        }
    }
}
