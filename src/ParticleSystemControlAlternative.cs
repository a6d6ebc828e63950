/*
 * Makes a particle effect follow parent each frame. Once parent is gone, looping stops so live
 * particles can finish, and the object deactivates timer seconds later.
 */
using UnityEngine;

public class ParticleSystemControlAlternative : MonoBehaviour
{
    public GameObject parent;

    public float timer;

    private bool disableInvoked = false;

    private void OnEnable()
    {
        // Reset on each activation, so a reused object loops again. parent has to be set before
        // the first Update, or the countdown starts at once.
        disableInvoked = false;
        var main = GetComponent<ParticleSystem>().main;
        main.loop = true;
    }

    private void Update()
    {
        if(parent == null)
        {
            // The flag keeps Invoke from being scheduled again on every frame while parent stays
            // null.
            if(!disableInvoked)
            {
                disableInvoked = true;
                var main = GetComponent<ParticleSystem>().main;
                main.loop = false;
                Invoke("DisablePS", timer);
            }
            
        } else
        {
            transform.position = parent.transform.position;
            transform.rotation = parent.transform.rotation;
        }
        
    }

    private void DisablePS()
    {
        // Cleared so a reused object does not keep following the old parent.
        parent = null;
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
