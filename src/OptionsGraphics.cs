/*
 * Drives a graphics-options panel whose five settings (level of detail, vsync, texture quality,
 * anisotropic filtering, shadow cascades) are edited on private copies taken from GameData when
 * the panel is enabled. Left/Right input on the selected button, or direct calls to the public
 * Increase/Decrease methods, steps a copy within its range and refreshes its label. Nothing
 * reaches GameData until ApplySettings writes every copy back, applies the quality settings and
 * saves. CancelSettings only turns off the "Menu" controller maps, so unsaved edits are dropped
 * and reloaded from GameData on the next enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsGraphics : MonoBehaviour {
    public GameObject levelOfDetailButton;
    public GameObject vSyncButton;
    public GameObject textureQualityButton;
    public GameObject anisotropicFilteringButton;
    public GameObject shadowCascadesButton;
    public Text levelOfDetailText;
    public Text vSyncText;
    public Text textureQualityText;
    public Text anisotropicFilteringText;
    public Text shadowCascadesText;

    /// <summary>
    /// Working copies of the GameData values. Only ApplySettings writes them back, so edits stay
    /// local while the panel is open.
    /// </summary>
    private int levelOfDetail;
    private int vSync;
    private int textureQuality;
    private AnisotropicFiltering anisotropicFiltering;
    private int shadowCascades;

    private Rewired.Player rewiredPlayer;

    /// <summary>
    /// Loads the copies and fills every label before any input is read, so the panel always opens
    /// showing the stored values. Player 0's "Menu" maps are then turned on for as long as the
    /// panel is in use.
    /// </summary>
    private void OnEnable() {
        levelOfDetail = GameData.levelOfDetail;
        vSync = GameData.vSync;
        textureQuality = GameData.textureQuality;
        anisotropicFiltering = GameData.anisotropicFiltering;
        shadowCascades = GameData.shadowCascades;
        UpdateLevelOfDetailText();
        UpdateVSyncText();
        UpdateTextureQualityText();
        UpdateAnisotropicFilteringText();
        UpdateShadowCascadesText();
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
        UpdateMenuControls(true);
    }

    /// <summary>
    /// Routes one horizontal press per frame to the setting whose button is currently selected in
    /// the EventSystem. Right is tested first, so if both directions go down in the same frame only
    /// Right acts. A press with no listed button selected does nothing.
    /// </summary>
    private void Update() {
        if (rewiredPlayer.GetButtonDown("Right")) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == levelOfDetailButton) {
                IncreaseLevelOfDetail();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == vSyncButton) {
                IncreaseVSync();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == textureQualityButton) {
                IncreaseTextureQuality();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == anisotropicFilteringButton) {
                IncreaseAnisotropicFiltering();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == shadowCascadesButton) {
                IncreaseShadowCascades();
            }
        } else if (rewiredPlayer.GetButtonDown("Left")) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == levelOfDetailButton) {
                DecreaseLevelOfDetail();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == vSyncButton) {
                DecreaseVSync();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == textureQualityButton) {
                DecreaseTextureQuality();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == anisotropicFilteringButton) {
                DecreaseAnisotropicFiltering();
            } else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == shadowCascadesButton) {
                DecreaseShadowCascades();
            }
        }
    }

    /// <summary>
    /// Level of detail and vsync step by one within 0..2. At either end the call does nothing and
    /// the label is not rewritten.
    /// </summary>
    public void IncreaseLevelOfDetail() {
        if (levelOfDetail < 2) {
            levelOfDetail++;
            UpdateLevelOfDetailText();
        }
    }

    public void DecreaseLevelOfDetail() {
        if (levelOfDetail > 0) {
            levelOfDetail--;
            UpdateLevelOfDetailText();
        }
    }

    public void IncreaseVSync() {
        if (vSync < 2) {
            vSync++;
            UpdateVSyncText();
        }
    }

    public void DecreaseVSync() {
        if (vSync > 0) {
            vSync--;
            UpdateVSyncText();
        }
    }

    /// <summary>
    /// Texture quality is stored inverted: 0 shows HIGH and 2 shows LOW. Increasing the visible
    /// quality therefore decrements the index, e.g. 1 (MEDIUM) becomes 0 (HIGH).
    /// DecreaseTextureQuality mirrors this by incrementing up to 2.
    /// </summary>
    public void IncreaseTextureQuality() {
        if (textureQuality > 0) {
            textureQuality--;
            UpdateTextureQualityText();
        }
    }

    public void DecreaseTextureQuality() {
        if (textureQuality < 2) {
            textureQuality++;
            UpdateTextureQualityText();
        }
    }

    /// <summary>
    /// Moves one rung up the Disable → Enable → ForceEnable ladder. At ForceEnable it changes
    /// nothing; DecreaseAnisotropicFiltering walks the same ladder back down.
    /// </summary>
    public void IncreaseAnisotropicFiltering() {
        if (anisotropicFiltering != AnisotropicFiltering.ForceEnable) {
            if (anisotropicFiltering == AnisotropicFiltering.Disable) {
                anisotropicFiltering = AnisotropicFiltering.Enable;
            } else if (anisotropicFiltering == AnisotropicFiltering.Enable) {
                anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            }
            UpdateAnisotropicFilteringText();
        }
    }

    public void DecreaseAnisotropicFiltering() {
        if (anisotropicFiltering != AnisotropicFiltering.Disable) {
            if (anisotropicFiltering == AnisotropicFiltering.Enable) {
                anisotropicFiltering = AnisotropicFiltering.Disable;
            } else if (anisotropicFiltering == AnisotropicFiltering.ForceEnable) {
                anisotropicFiltering = AnisotropicFiltering.Enable;
            }
            UpdateAnisotropicFilteringText();
        }
    }

    /// <summary>
    /// Shadow cascades move in steps of two, so a start of 0 gives 0, 2, 4. The guards test the
    /// value before the step, so an odd stored value such as 3 passes "&lt; 4" and becomes 5.
    /// </summary>
    public void IncreaseShadowCascades() {
        if (shadowCascades < 4) {
            shadowCascades += 2;
            UpdateShadowCascadesText();
        }
    }

    public void DecreaseShadowCascades() {
        if (shadowCascades > 0) {
            shadowCascades -= 2;
            UpdateShadowCascadesText();
        }
    }

    /// <summary>
    /// Every copy is written into GameData before ApplyCustomQualitySettings and SaveGameData run,
    /// so both of those see the new values. Menu controls are switched off last.
    /// </summary>
    public void ApplySettings() {
        GameData.levelOfDetail = levelOfDetail;
        GameData.vSync = vSync;
        GameData.textureQuality = textureQuality;
        GameData.anisotropicFiltering = anisotropicFiltering;
        GameData.shadowCascades = shadowCascades;
        GameData.ApplyCustomQualitySettings();
        GameData.SaveGameData();
        UpdateMenuControls(false);
    }

    /// <summary>
    /// Leaves GameData untouched. The edited copies are simply overwritten by the next OnEnable.
    /// </summary>
    public void CancelSettings() {
        UpdateMenuControls(false);
    }

    /// <summary>
    /// Each label switch covers only the in-range values. Any other value leaves the previous text
    /// on screen.
    /// </summary>
    private void UpdateLevelOfDetailText() {
        switch (levelOfDetail) {
            case 0: levelOfDetailText.text = "LOW"; break;
            case 1: levelOfDetailText.text = "MEDIUM"; break;
            case 2: levelOfDetailText.text = "HIGH"; break;
        }
    }

    private void UpdateVSyncText() {
        switch (vSync) {
            case 0: vSyncText.text = "OFF"; break;
            case 1: vSyncText.text = "ON"; break;
            case 2: vSyncText.text = "2X"; break;
        }
    }

    private void UpdateTextureQualityText() {
        switch (textureQuality) {
            case 0: textureQualityText.text = "HIGH"; break;
            case 1: textureQualityText.text = "MEDIUM"; break;
            case 2: textureQualityText.text = "LOW"; break;
        }
    }

    private void UpdateAnisotropicFilteringText() {
        switch (anisotropicFiltering) {
            case AnisotropicFiltering.Disable: anisotropicFilteringText.text = "DISABLED"; break;
            case AnisotropicFiltering.Enable: anisotropicFilteringText.text = "ENABLED"; break;
            case AnisotropicFiltering.ForceEnable: anisotropicFilteringText.text = "ENABLED FOR ALL TEXTURES"; break;
        }
    }

    private void UpdateShadowCascadesText() {
        shadowCascadesText.text = shadowCascades.ToString().ToUpper();
    }

    /// <summary>
    /// Enables or disables every map in the "Menu" category for player 0, depending on activate.
    /// </summary>
    private void UpdateMenuControls(bool activate) {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }

}
