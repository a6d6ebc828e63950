/*
 * Deactivates this object timer seconds after each activation, which suits reused pooled effects.
 */
using UnityEngine;

public class EffectTimer : MonoBehaviour
{
    public float timer;

    private void OnEnable()
    {
        Invoke("DisableEffect", timer);
    }

    private void DisableEffect()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Drops a pending deactivation so it cannot switch off a later reactivation early.
        CancelInvoke();
    }
}
