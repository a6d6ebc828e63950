using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one scene-wide fader that tints a full-screen Image between a transparent and an opaque
/// color. The change is either animated through an Animator trigger or set instantly. Later copies
/// destroy themselves in Awake, and the static instance is cleared when its owner is destroyed.
/// </summary>
public class FadeControl : MonoBehaviour
{
    // PUBLIC VARIABLES
    public static FadeControl instance;
    public Image background;
    public Color transparentColor;
    public Color opaqueColor;

    // PRIVATE VARIABLES
    private bool initialized;
    private Animator animComp;

    // INIT
    void Awake()
    {
        if (instance)
        {
            // A duplicate removes its whole GameObject, and the first instance stays registered.
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            InitFadeControl();
        }
    }

    // FADE IN (MAKE IMAGE TRANSPARENT)
    public void FadeIn()
    {
        CancelInvoke("FadeIn");
        // The instant methods switch the Animator off, so the animated fades must switch it back
        // on before firing a trigger.
        if (!animComp.enabled)
        {
            animComp.enabled = true;
        }
        // The color is set to the opposite end before the trigger, so the animated fade always
        // starts from fully covered.
        background.color = opaqueColor;
        animComp.SetTrigger("FadeIn");
    }

    // FADE OUT (MAKE IMAGE OPAQUE)
    public void FadeOut()
    {
        CancelInvoke("FadeOut");
        if (!animComp.enabled)
        {
            animComp.enabled = true;
        }
        background.color = transparentColor;
        animComp.SetTrigger("FadeOut");
    }

    // INSTANT TRANSPARENT
    public void Transparent()
    {
        CancelInvoke("Transparent");
        if (animComp.enabled)
        {
            animComp.enabled = false;
        }
        background.color = transparentColor;
    }

    // INSTANT OPAQUE
    public void Opaque()
    {
        CancelInvoke("Opaque");
        if (animComp.enabled)
        {
            animComp.enabled = false;
        }
        background.color = opaqueColor;
    }

    // INITIALIZE FADE CONTROL
    void InitFadeControl()
    {
        // The guard makes the Animator lookup happen only once per object.
        if (!initialized)
        {
            initialized = true;
            animComp = GetComponent<Animator>();
        }
    }

    // CANCEL INVOKING WHEN SCENE IS CHANGED
    void OnDestroy()
    {
        CancelInvoke();
        // Only the registered instance clears the static reference, so destroying a duplicate
        // leaves the live fader in place.
        if (instance == this)
        {
            instance = null;
        }
    }
}
