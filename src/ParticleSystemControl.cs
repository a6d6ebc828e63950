/*
 * Deactivates this object timer seconds after each activation and cancels the timer on disable.
 */
using UnityEngine;

public class ParticleSystemControl : MonoBehaviour
{
    public float timer;

    private void OnEnable()
    {
        Invoke("DisablePS", timer);
    }

    private void DisablePS()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Stops an old pending call from deactivating a pooled object that was enabled again.
        CancelInvoke();
    }
}
