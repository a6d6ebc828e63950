/*
 * Drives a post-processing options panel with five on/off effects and a TAA/FXAA anti-aliasing
 * choice. Values are copied from GameData when the panel opens. Unlike the stored values, each
 * change is pushed straight into the camera's PostProcessingBehaviour profile, so the player sees
 * it at once. ApplySettings copies the flags into GameData, asks CameraController to refresh its
 * effects and saves. CancelSettings skips GameData but still calls the same CameraController
 * refresh, because the live profile has already been changed by the toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class OptionsPostProcessingEffects : MonoBehaviour {
    public GameObject bloomButton;
    public GameObject ambientOcclusionButton;
    public GameObject lensAberrationsButton;
    public GameObject tonemappingButton;
    public GameObject antiAliasingButton;
    public GameObject antiAliasingTypeButton;
    public Text bloomText;
    public Text ambientOcclusionText;
    public Text lensAberrationsText;
    public Text tonemappingText;
    public Text antialiasingText;
    public Text antialiasingTypeText;

    /// <summary>
    /// Working copies of the stored effect settings. antialiasingType is 0 for TAA and 1 for FXAA.
    /// </summary>
    private bool bloom;
    private bool ambientOcclusion;
    private bool lensAberrations;
    private bool tonemapping;
    private bool antialiasing;
    private int antialiasingType;

    private Rewired.Player rewiredPlayer;

    /// <summary>
    /// Loads the copies and refreshes all six labels, then enables player 0's "Menu" maps while the
    /// panel is open.
    /// </summary>
    private void OnEnable() {
        bloom = GameData.bloomPostProcessingEffect;
        ambientOcclusion = GameData.ambientOcclusionPostProcessingEffect;
        lensAberrations = GameData.lensAberrationsPostProcessingEffect;
        tonemapping = GameData.tonemappingPostProcessingEffect;
        antialiasing = GameData.antiAliasingPostProcessingEffect;
        antialiasingType = GameData.antiAliasingTypePostProcessingEffect;
        UpdateBloomText();
        UpdateAmbientOcclusionText();
        UpdateLensAberrationsText();
        UpdateTonemappingText();
        UpdateAntialiasingText();
        UpdateAntialiasingTypeText();
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
        UpdateMenuControls(true);
    }

    /// <summary>
    /// Each option has only two states, so Left and Right call the same toggle for the selected
    /// button. The two branches differ only in which press triggers them. Right is checked first,
    /// so a frame with both presses toggles once, not twice.
    /// </summary>
    private void Update() {
        if (rewiredPlayer.GetButtonDown("Right")) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == bloomButton) {
                UpdateBloomPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == ambientOcclusionButton) {
                UpdateAmbientOcclusionPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == lensAberrationsButton) {
                UpdateLensAberrationsPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == tonemappingButton) {
                UpdateTonemappingPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == antiAliasingButton) {
                UpdateAntialiasingPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == antiAliasingTypeButton) {
                UpdateAntialiasingTypePostProcessingEffect();
            }
        } else if (rewiredPlayer.GetButtonDown("Left")) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == bloomButton) {
                UpdateBloomPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == ambientOcclusionButton) {
                UpdateAmbientOcclusionPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == lensAberrationsButton) {
                UpdateLensAberrationsPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == tonemappingButton) {
                UpdateTonemappingPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == antiAliasingButton) {
                UpdateAntialiasingPostProcessingEffect();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == antiAliasingTypeButton) {
                UpdateAntialiasingTypePostProcessingEffect();
            }
        }
    }

    /// <summary>
    /// Each toggle flips its copy and writes it to the matching profile model right away. The
    /// setting is live before it is applied and stays live until ApplySettings or CancelSettings
    /// refreshes the camera.
    /// </summary>
    public void UpdateBloomPostProcessingEffect() {
        bloom = !bloom;
        CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = bloom;
        UpdateBloomText();
    }

    public void UpdateAmbientOcclusionPostProcessingEffect() {
        ambientOcclusion = !ambientOcclusion;
        CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.ambientOcclusion.enabled = ambientOcclusion;
        UpdateAmbientOcclusionText();
    }

    /// <summary>
    /// The lens aberrations option drives the profile's vignette model.
    /// </summary>
    public void UpdateLensAberrationsPostProcessingEffect() {
        lensAberrations = !lensAberrations;
        CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.vignette.enabled = lensAberrations;
        UpdateLensAberrationsText();
    }

    /// <summary>
    /// The tonemapping option turns the whole colorGrading model on or off.
    /// </summary>
    public void UpdateTonemappingPostProcessingEffect() {
        tonemapping = !tonemapping;
        CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.colorGrading.enabled = tonemapping;
        UpdateTonemappingText();
    }

    public void UpdateAntialiasingPostProcessingEffect() {
        antialiasing = !antialiasing;
        CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.antialiasing.enabled = antialiasing;
        UpdateAntialiasingText();
    }

    /// <summary>
    /// Flips between 0 and 1, then maps 0 to Taa and anything else to Fxaa. A stored value outside
    /// 0..1 is left alone by the switch but still selects Fxaa, and its label is not updated.
    /// </summary>
    public void UpdateAntialiasingTypePostProcessingEffect() {
        switch (antialiasingType) {
            case 0: antialiasingType = 1; break;
            case 1: antialiasingType = 0; break;
        }
        // The settings are read into a local, changed, and assigned back to the profile. This way
        // the new method lands even if settings is a value type, where changing only the local
        // would have no effect.
        var currentAntialiasingSettings = CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.antialiasing.settings;
        if (antialiasingType == 0) {
            currentAntialiasingSettings.method = AntialiasingModel.Method.Taa;
        } else {
            currentAntialiasingSettings.method = AntialiasingModel.Method.Fxaa;
        }
        CameraController.instance.GetComponent<PostProcessingBehaviour>().profile.antialiasing.settings = currentAntialiasingSettings;
        UpdateAntialiasingTypeText();
    }

    /// <summary>
    /// Writes all six copies into GameData before UpdateCameraPostProcessingEffects, so the camera
    /// refresh and the save that follows both use the new values.
    /// </summary>
    public void ApplySettings() {
        GameData.bloomPostProcessingEffect = bloom;
        GameData.ambientOcclusionPostProcessingEffect = ambientOcclusion;
        GameData.lensAberrationsPostProcessingEffect = lensAberrations;
        GameData.tonemappingPostProcessingEffect = tonemapping;
        GameData.antiAliasingPostProcessingEffect = antialiasing;
        GameData.antiAliasingTypePostProcessingEffect = antialiasingType;
        CameraController.instance.UpdateCameraPostProcessingEffects();
        GameData.SaveGameData();
        UpdateMenuControls(false);
    }

    /// <summary>
    /// The live profile may still hold toggled values from this session, so the camera is refreshed
    /// here too. GameData is not written.
    /// </summary>
    public void CancelSettings() {
        CameraController.instance.UpdateCameraPostProcessingEffects();
        UpdateMenuControls(false);
    }

    private void UpdateBloomText() {
        if (bloom) { bloomText.text = "ENABLED"; } else { bloomText.text = "DISABLED"; }
    }

    private void UpdateAmbientOcclusionText() {
        if (ambientOcclusion) { ambientOcclusionText.text = "ENABLED"; } else { ambientOcclusionText.text = "DISABLED"; }
    }

    private void UpdateLensAberrationsText() {
        if (lensAberrations) { lensAberrationsText.text = "ENABLED"; } else { lensAberrationsText.text = "DISABLED"; }
    }

    private void UpdateTonemappingText() {
        if (tonemapping) { tonemappingText.text = "ENABLED"; } else { tonemappingText.text = "DISABLED"; }
    }

    private void UpdateAntialiasingText() {
        if (antialiasing) { antialiasingText.text = "ENABLED"; } else { antialiasingText.text = "DISABLED"; }
    }

    /// <summary>
    /// Only 0 and 1 have labels. Any other index leaves the previous text on screen.
    /// </summary>
    private void UpdateAntialiasingTypeText() {
        switch (antialiasingType) {
            case 0: antialiasingTypeText.text = "TAA"; break;
            case 1: antialiasingTypeText.text = "FXAA"; break;
        }
    }

    private void UpdateMenuControls(bool activate) {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }

}
