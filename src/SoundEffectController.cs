using UnityEngine;

/// <summary>
/// A pooled one-shot sound: plays the clip it is given once, then hides itself so the pool can
/// hand it out again.
/// </summary>
public class SoundEffectController : MonoBehaviour
{
    private AudioSource audioComp;

    void Awake()
    {
        audioComp = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Called right after the pool's copy is activated.
    /// </summary>
    public void SoundEffectInitSetup(AudioClip newClip)
    {
        audioComp.clip = newClip;
        audioComp.Play();
        Invoke("DeactivateSoundEffect", newClip ? newClip.length : 0f);
    }

    void DeactivateSoundEffect()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
        audioComp.Stop();
    }
}
