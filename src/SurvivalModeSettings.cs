/*
 * Edits survival-mode match options, friendly fire and the starting bullet, in local fields and
 * writes them to GameData only in ApplyMatchSettings. OnEnable copies the current GameData values,
 * refreshes the labels, takes Rewired player 0 and enables its Menu map. Update then turns Left
 * and Right presses into changes on whichever setting button the EventSystem has selected.
 * CancelMatchSettings and ApplyMatchSettings both disable the Menu map again; only Apply keeps the
 * edits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Rewired;

public class SurvivalModeSettings : MonoBehaviour
{
    public GameObject friendlyFireButton;
    public GameObject rangedWeaponStartingBulletButton;

    public Text friendlyFireText;
    public Text rangedWeaponStartingBulletText;

    private bool friendlyFire;

    private int rangedWeaponBullet;

    Player rewiredPlayer;

    void OnEnable()
    {
        // Sets the match type to survival at once, before Apply, so GameData names this mode as
        // soon as the panel opens.
        GameData.multiplayerMatchType = GameData.MatchType.survival;

        friendlyFire = GameData.friendlyFire;
        // Index form of the starting bullet, stepped below and turned back by
        // GameData.MultiplayerRangedWeaponBullet on apply.
        rangedWeaponBullet = GameData.MultiplayerRangedWeaponBulletType();

        UpdateFriendlyFireText();
        UpdateRangedWeaponStartingBulletText();

        rewiredPlayer = ReInput.players.GetPlayer(0);

        UpdateMenuControls(true);
    }
    /// <summary>
    /// Acts only on the frame a button goes down; presses with any other object selected are
    /// ignored, and friendly fire flips on either direction.
    /// </summary>
    void Update ()
    {
        if (rewiredPlayer.GetButtonDown("Right"))
        {
            if (EventSystem.current.currentSelectedGameObject == rangedWeaponStartingBulletButton)
            {
                IncreaseRangedWeaponBullet();
            }
            else if (EventSystem.current.currentSelectedGameObject == friendlyFireButton)
            {
                UpdateFriendlyFire();
            }
        }
        else if (rewiredPlayer.GetButtonDown("Left"))
        {
            if (EventSystem.current.currentSelectedGameObject == rangedWeaponStartingBulletButton)
            {
                DecreaseRangedWeaponBullet();
            }
            else if (EventSystem.current.currentSelectedGameObject == friendlyFireButton)
            {
                UpdateFriendlyFire();
            }
        }
    }

    public void UpdateFriendlyFire()
    {
        friendlyFire = !friendlyFire;

        UpdateFriendlyFireText();
    }

    /// <summary>
    /// Cycles 0 to GameData.numberOfBullets inclusive; with numberOfBullets at 3 the steps run 2,
    /// 3, 0.
    /// </summary>
    public void IncreaseRangedWeaponBullet()
    {
        rangedWeaponBullet++;

        if (rangedWeaponBullet > GameData.numberOfBullets)
        {
            rangedWeaponBullet = 0;
        }

        UpdateRangedWeaponStartingBulletText();
    }

    /// <summary>
    /// Mirror of the increase: from 0 it wraps to GameData.numberOfBullets.
    /// </summary>
    public void DecreaseRangedWeaponBullet()
    {
        rangedWeaponBullet--;

        if (rangedWeaponBullet < 0)
        {
            rangedWeaponBullet = GameData.numberOfBullets;
        }

        UpdateRangedWeaponStartingBulletText();
    }

    /// <summary>
    /// Leaves GameData untouched, so the local edits are dropped; the next OnEnable reloads from
    /// GameData.
    /// </summary>
    public void CancelMatchSettings()
    {
        UpdateMenuControls(false);
    }

    public void ApplyMatchSettings()
    {
        GameData.multiplayerMatchType = GameData.MatchType.survival;

        GameData.friendlyFire = friendlyFire;

        GameData.multiplayerStartingBullet = GameData.MultiplayerRangedWeaponBullet(rangedWeaponBullet);

        // Survival always stores team mode as off.
        GameData.teamMode = false;

        UpdateMenuControls(false);
    }

    void UpdateFriendlyFireText()
    {
        if (friendlyFire)
        {
            friendlyFireText.text = "ON";
        }
        else
        {
            friendlyFireText.text = "OFF";
        }
    }

    void UpdateRangedWeaponStartingBulletText()
    {
        rangedWeaponStartingBulletText.text = GameData.MultiplayerRangedWeaponBulletName(rangedWeaponBullet);
    }

    void UpdateMenuControls(bool activate)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }
}
