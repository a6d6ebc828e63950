/*
 * Lets the player pick the starting ranged-weapon bullet for practice mode by cycling an index
 * with wrap-around. The index is turned into a GameData bullet only on apply. Opening the panel
 * also switches off team mode and friendly fire in GameData.
 */
using UnityEngine;
using UnityEngine.UI;

public class PracticeModeSettings : MonoBehaviour {
    public GameObject rangedWeaponStartingBulletButton;
    public Text rangedWeaponStartingBulletText;

    private int rangedWeaponBullet;

    private Rewired.Player rewiredPlayer;

    /// <summary>
    /// The bullet index comes from GameData. Team mode and friendly fire are cleared here, on
    /// enable, so Cancel does not restore them.
    /// </summary>
    private void OnEnable() {
        rangedWeaponBullet = GameData.MultiplayerRangedWeaponBulletType();
        GameData.teamMode = false;
        GameData.friendlyFire = false;
        UpdateRangedWeaponStartingBulletText();
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
        UpdateMenuControls(true);
    }

    private void Update() {
        if (rewiredPlayer.GetButtonDown("Right")) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == rangedWeaponStartingBulletButton) {
                IncreaseRangedWeaponBullet();
            }
        } else if (rewiredPlayer.GetButtonDown("Left")) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == rangedWeaponStartingBulletButton) {
                DecreaseRangedWeaponBullet();
            }
        }

    }

    /// <summary>
    /// The index runs from 0 to numberOfBullets inclusive and wraps at both ends. With
    /// numberOfBullets = 3, increasing from 3 gives 0 and decreasing from 0 gives 3.
    /// </summary>
    public void IncreaseRangedWeaponBullet() {
        rangedWeaponBullet++;
        if (rangedWeaponBullet > GameData.numberOfBullets) {
            rangedWeaponBullet = 0;
        }
        UpdateRangedWeaponStartingBulletText();
    }

    public void DecreaseRangedWeaponBullet() {
        rangedWeaponBullet--;
        if (rangedWeaponBullet < 0) {
            rangedWeaponBullet = GameData.numberOfBullets;
        }
        UpdateRangedWeaponStartingBulletText();
    }

    public void CancelMatchSettings() {
        UpdateMenuControls(false);
    }

    public void ApplyMatchSettings() {
        GameData.multiplayerStartingBullet = GameData.MultiplayerRangedWeaponBullet(rangedWeaponBullet);
        UpdateMenuControls(false);
    }

    private void UpdateRangedWeaponStartingBulletText() {
        rangedWeaponStartingBulletText.text = GameData.MultiplayerRangedWeaponBulletName(rangedWeaponBullet);
    }

    private void UpdateMenuControls(bool activate) {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }
}
