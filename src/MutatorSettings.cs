/*
 * Lets the first Rewired player edit a local copy of the GameData mutator settings and writes them
 * back only when ApplySettings is called. OnEnable loads the fields from GameData, refreshes every
 * label and the buttons' interactable state, and enables the player's "Menu" input map. Each
 * frame, Update sends a Right or Left press to the step or toggle method for whichever UI button
 * the EventSystem has selected. Every change method refreshes its own label afterwards, so the
 * text always matches the private fields. ApplySettings copies the fields back to GameData and
 * disables the "Menu" map again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MutatorSettings : MonoBehaviour {
    
    public GameObject mutatorsButton;
    public GameObject characterMoveSpeedButton;
    public GameObject botDifficultyButton;
    public GameObject maxAmmoButton;
    public GameObject weaponPickUpsButton;
    public GameObject weaponPickUpsRespawnTimeButton;
    public GameObject dropMineOnDeathButton;

    public Text mutatorsText;
    public Text characterMoveSpeedText;
    public Text botDifficultyText;
    public Text maxAmmoText;
    public Text weaponPickUpsText;
    public Text weaponPickUpsRespawnTimeText;
    public Text dropMineOnDeathText;

    // Mutator settings
    private bool mutators;
    /// <summary>
    /// An index from 0 to 11, not a speed: UpdateCharacterMoveSpeedText maps it to a multiplier
    /// label from 0.9x to 2x in steps of 0.1, so 1 shows "1x".
    /// </summary>
    private int characterMoveSpeed;
    private int botDifficulty;
    private int maxAmmo;
    private bool weaponPickUps;
    private int weaponPickUpsRespawnTime;
    private bool dropMineOnDeath;

    // Controller settings
    private Rewired.Player rewiredPlayer;

    /// <summary>
    /// The fields must be loaded before UpdateMutatorValues and UpdateMutatorButtons, because both
    /// read them. rewiredPlayer must be fetched before UpdateMenuControls, which uses it.
    /// </summary>
    void OnEnable() {
        mutators = GameData.mutators;
        characterMoveSpeed = GameData.characterMoveSpeedMutator;
        botDifficulty = GameData.botDifficultyMutator;
        maxAmmo = GameData.maxAmmoMutator;
        weaponPickUps = GameData.weaponPickUpMutator;
        weaponPickUpsRespawnTime = GameData.weaponPickUpRespawnTimerMutator;
        dropMineOnDeath = GameData.dropMineOnDeathMutator;
        UpdateMutatorValues();
        UpdateMutatorButtons();
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
        UpdateMenuControls(true);
    }

    /// <summary>
    /// Right is tested first, so a frame with both presses acts only on Right. The toggles react
    /// the same way to either direction. If the selected object is none of these buttons, the press
    /// is ignored.
    /// </summary>
    void Update() {
        if(rewiredPlayer.GetButtonDown("Right")) {
            if (EventSystem.current.currentSelectedGameObject == mutatorsButton) {
                UpdateMutators();
            } else if (EventSystem.current.currentSelectedGameObject == characterMoveSpeedButton) {
                IncreaseCharacterMoveSpeed();
            } else if (EventSystem.current.currentSelectedGameObject == botDifficultyButton) {
                IncreaseBotDifficulty();
            } else if (EventSystem.current.currentSelectedGameObject == maxAmmoButton) {
                IncreaseMaxAmmo();
            } else if (EventSystem.current.currentSelectedGameObject == weaponPickUpsButton) {
                UpdateWeaponPickUps();
            } else if (EventSystem.current.currentSelectedGameObject == weaponPickUpsRespawnTimeButton) {
                IncreaseWeaponPickUpsRespawnTime();
            } else if (EventSystem.current.currentSelectedGameObject == dropMineOnDeathButton) {
                UpdateDropMineOnDeath();
            }
        } else if (rewiredPlayer.GetButtonDown("Left")) {
            if (EventSystem.current.currentSelectedGameObject == mutatorsButton) {
                UpdateMutators();
            } else if (EventSystem.current.currentSelectedGameObject == characterMoveSpeedButton) {
                DecreaseCharacterMoveSpeed();
            } else if (EventSystem.current.currentSelectedGameObject == botDifficultyButton) {
                DecreaseBotDifficulty();
            } else if (EventSystem.current.currentSelectedGameObject == maxAmmoButton) {
                DecreaseMaxAmmo();
            } else if (EventSystem.current.currentSelectedGameObject == weaponPickUpsButton) {
                UpdateWeaponPickUps();
            } else if (EventSystem.current.currentSelectedGameObject == weaponPickUpsRespawnTimeButton) {
                DecreaseWeaponPickUpsRespawnTime();
            } else if (EventSystem.current.currentSelectedGameObject == dropMineOnDeathButton) {
                UpdateDropMineOnDeath();
            }
        }       
    }

    // ALL UPDATE MUTATOR BUTTON LOGIC HERE
    public void UpdateMutators() {
        // Turning mutators off resets every value through SetMutatorsToDefault, which also
        // refreshes all labels and buttons. Turning them on keeps the current values, so the two
        // refresh calls below are what update the screen in that case.
        mutators = !mutators;
        if(!mutators) {
            SetMutatorsToDefault();
        }
        UpdateMutatorsText();
        UpdateMutatorButtons();
    }

    public void IncreaseCharacterMoveSpeed() {
        // Wraps at the top: index 11 ("2x") plus one becomes 0 ("0.9x").
        characterMoveSpeed += 1;
        // Don't let the player go over the max speed (2)
        if (characterMoveSpeed > 11)
            characterMoveSpeed = 0;
        UpdateCharacterMoveSpeedText();        
    }

    public void DecreaseCharacterMoveSpeed() {
        // Wraps at the bottom: index 0 minus one becomes 11, so the choices form a 12-step loop.
        characterMoveSpeed -= 1;
        // Wrap around to the max speed (2)
        if (characterMoveSpeed < 0)
            characterMoveSpeed = 11;
        UpdateCharacterMoveSpeedText();
    }

    public void IncreaseBotDifficulty() {
        // Difficulty runs from 1 to 4, with no 0, so 4 plus one wraps to 1.
        botDifficulty+= 1;
        if (botDifficulty > 4)
            botDifficulty = 1;
        UpdateBotDifficultyText();
    }

    public void DecreaseBotDifficulty() {
        // 1 minus one wraps to 4.
        botDifficulty -= 1;
        if (botDifficulty < 1)
            botDifficulty = 4;
        UpdateBotDifficultyText();
    }

    public void IncreaseMaxAmmo() {
        // Ammo ranges from 0 to 10 bullets, and 10 plus one wraps to 0.
        maxAmmo += 1;
        if (maxAmmo > 10)
            maxAmmo = 0;
        UpdateMaxAmmoText();
    }

    public void DecreaseMaxAmmo() {
        maxAmmo -= 1;
        if (maxAmmo < 0)
            maxAmmo = 10;
        UpdateMaxAmmoText();
    }
    
    public void UpdateWeaponPickUps() {
        weaponPickUps = !weaponPickUps;
        UpdateWeaponPickUpsText();
    }

    public void IncreaseWeaponPickUpsRespawnTime() {
        // Respawn time runs from 2 to 20 seconds: 20 plus one wraps to 2.
        weaponPickUpsRespawnTime += 1;
        if (weaponPickUpsRespawnTime > 20)
            weaponPickUpsRespawnTime = 2;
        UpdateWeaponPickUpsRespawnTimeText();
    }

    public void DecreaseWeaponPickUpsRespawnTime() {
        // 2 minus one wraps to 20, so values below 2 cannot be picked here.
        weaponPickUpsRespawnTime -= 1;
        if (weaponPickUpsRespawnTime < 2)
            weaponPickUpsRespawnTime = 20;
        UpdateWeaponPickUpsRespawnTimeText();
    }

    public void UpdateDropMineOnDeath() {
        dropMineOnDeath = !dropMineOnDeath;
        UpdateDropMineOnDeathText();
    }

    /// <summary>
    /// Leaves the mutators flag itself as it is. Index 1 shows "1x" speed, and the other defaults
    /// show as 3 bullets, pick-ups enabled, 10 seconds and mines disabled.
    /// </summary>
    public void SetMutatorsToDefault() {
        characterMoveSpeed = 1;
        botDifficulty = 1;
        maxAmmo = 3;
        weaponPickUps = true;
        weaponPickUpsRespawnTime = 10;
        dropMineOnDeath = false;
        UpdateMutatorValues();
        UpdateMutatorButtons();
    }

    // END MUTATOR BUTTON LOGIC



    // ALL APPLY SETTINGS LOGIC HERE
    public void ApplySettings() {
        // Every field is written even when mutators are off. The check below then hands that case
        // to GameData.ResetMutators after the values are stored.
        GameData.mutators = mutators;
        GameData.characterMoveSpeedMutator = characterMoveSpeed;
        GameData.botDifficultyMutator = botDifficulty;
        GameData.maxAmmoMutator = maxAmmo;
        GameData.weaponPickUpMutator = weaponPickUps;
        GameData.weaponPickUpRespawnTimerMutator = weaponPickUpsRespawnTime;
        GameData.dropMineOnDeathMutator = dropMineOnDeath;
        // Just make sure they didn't accidentally leave any settings wacked after turning it off
        if (!GameData.mutators) {
            GameData.ResetMutators();
        }
        // Matches the enable in OnEnable, so the "Menu" map stays on only while this screen is
        // being edited.
        UpdateMenuControls(false);
    }
    // END APPLY SETTINGS LOGIC



    // ALL UPDATE MUTATOR TEXT LOGIC HERE
    private void UpdateMutatorsText() {
        if (mutators) {
            mutatorsText.text = "ENABLED";
        } else {
            mutatorsText.text = "DISABLED";
        }
    }

    private void UpdateCharacterMoveSpeedText() {
        string text = string.Empty;
        // Any index outside 0 to 11 hits the default branch and leaves the text empty, so the
        // label shows only "x".
        switch (characterMoveSpeed) {
            case 0:
                text = "0.9";
                break;
            case 1:
                text = "1";
                break;
            case 2:
                text = "1.1";
                break;
            case 3:
                text = "1.2";
                break;
            case 4:
                text = "1.3";
                break;
            case 5:
                text = "1.4";
                break;
            case 6:
                text = "1.5";
                break;
            case 7:
                text = "1.6";
                break;
            case 8:
                text = "1.7";
                break;
            case 9:
                text = "1.8";
                break;
            case 10:
                text = "1.9";
                break;
            case 11:
                text = "2";
                break;
            default:
                break;
        }
        characterMoveSpeedText.text = text + "x";
    }

    private void UpdateBotDifficultyText() {
        // Shows the raw level with a multiplier sign, for example 3 becomes "3x".
        botDifficultyText.text = botDifficulty.ToString() + "x";
    }

    private void UpdateMaxAmmoText() {
        // Only exactly 1 uses the singular, so 0 shows "0 BULLETS".
        if (maxAmmo == 1) {
            maxAmmoText.text = "1 BULLET";
        } else {
            maxAmmoText.text = maxAmmo.ToString() + " BULLETS";
        }
    }

    private void UpdateWeaponPickUpsText() {
        if (weaponPickUps) {
            weaponPickUpsText.text = "ENABLED";
        } else {
            weaponPickUpsText.text = "DISABLED";
        }
    }

    private void UpdateWeaponPickUpsRespawnTimeText() {
        weaponPickUpsRespawnTimeText.text = weaponPickUpsRespawnTime.ToString() + " SECONDS";
    }

    private void UpdateDropMineOnDeathText() {
        if (dropMineOnDeath) {
            dropMineOnDeathText.text = "ENABLED";
        } else {
            dropMineOnDeathText.text = "DISABLED";
        }
    }
    // END MUTATOR TEXT LOGIC


    // GENERIC FUNCTIONS
    private void UpdateMenuControls(bool activate) {
        // Turns the "Menu" map category on or off for this one player only.
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }

    private void UpdateMutatorValues() {
        UpdateMutatorsText();
        UpdateCharacterMoveSpeedText();
        UpdateBotDifficultyText();
        UpdateMaxAmmoText();
        UpdateWeaponPickUpsText();
        UpdateWeaponPickUpsRespawnTimeText();
        UpdateDropMineOnDeathText();
    }

    private void UpdateMutatorButtons() {
        // mutatorsButton is not in this list, so it stays usable and the player can turn mutators
        // back on while the other buttons are disabled.
        characterMoveSpeedButton.GetComponent<Button>().interactable = mutators;
        botDifficultyButton.GetComponent<Button>().interactable = mutators;
        maxAmmoButton.GetComponent<Button>().interactable = mutators;
        weaponPickUpsButton.GetComponent<Button>().interactable = mutators;
        weaponPickUpsRespawnTimeButton.GetComponent<Button>().interactable = mutators;
        dropMineOnDeathButton.GetComponent<Button>().interactable = mutators;
    }
}
