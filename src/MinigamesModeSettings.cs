/*
 * Presents a menu page for choosing minigame match settings, keeping a working copy of the values
 * from GameData while the page is open and writing them back only when ApplyMatchSettings runs.
 * OnEnable loads the copy and refreshes every label. Update turns Left and Right presses from
 * Rewired player 0 into steps on whichever button the EventSystem has selected, and each step
 * method wraps its value and redraws its label. Choosing a match type also locks or frees the team
 * mode toggle and the match limit button, and the step methods read those buttons' interactable
 * flags as shared state. The "Menu" input map is switched on when the page opens and off when
 * settings are applied or cancelled.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.EventSystems;

public class MinigamesModeSettings : MonoBehaviour
{
    public GameObject matchTypeButton;
    public GameObject matchLimitButton;
    public GameObject teamModeButton;
    public GameObject friendlyFireButton;
    public GameObject rangedWeaponStartingBulletButton;
    public Text matchTypeText;
    public Text matchLimitText;
    public Text teamModeText;
    public Text friendlyFireText;
    public Text rangedWeaponStartingBulletText;
    public Text gameModeTitle;
    public Text gameModeInformation;

    /// <summary>
    /// Index of the chosen match type, 0 to 4, in the order soccer, targets, akuto, melee, starboy;
    /// OnEnable and ApplyMatchSettings convert between this index and GameData.MatchType.
    /// </summary>
    private int matchType;
    /// <summary>
    /// Kept between 1 and 20 by the step methods; its unit depends on the match type: goals,
    /// targets, stars, or steps of 15 seconds for melee.
    /// </summary>
    private int matchLimit;
    private bool teamMode;
    private bool friendlyFire;
    /// <summary>
    /// Bullet index from 0 up to GameData.numberOfBullets inclusive, turned into a name for display
    /// and into GameData's bullet value on apply.
    /// </summary>
    private int rangedWeaponBullet;
    private Player rewiredPlayer;

    //functions
    private void OnEnable()
    {
        //find settings from game data	
        switch (GameData.multiplayerMatchType)
        {
            // Map the stored match type to its index; any other stored value is reset in GameData
            // to soccer, so the index and GameData agree from the start.
            case GameData.MatchType.soccer:
                matchType = 0;
                break;
            case GameData.MatchType.targets:
                matchType = 1;
                break;
            case GameData.MatchType.akuto:
                matchType = 2;
                break;
            case GameData.MatchType.melee:
                matchType = 3;
                break;
            case GameData.MatchType.starboy:
                matchType = 4;
                break;
            default:
                GameData.multiplayerMatchType = GameData.MatchType.soccer;
                matchType = 0;
                break;
        }
        matchLimit = GameData.multiplayerMatchLimit;
        teamMode = GameData.teamMode;
        friendlyFire = GameData.friendlyFire;
        // Read as an index through the GameData helper so the step methods can count it up and
        // down.
        rangedWeaponBullet = GameData.MultiplayerRangedWeaponBulletType();

        //update GUI text	
        UpdateMatchTypeText();
        // UpdateMatchTypeText calls SetTeamMode, which overwrites teamMode with the match type's
        // default; when that type leaves the toggle free, the saved GameData value is restored
        // here before UpdateTeamModeText draws it, while a locked type keeps its forced value.
        if (teamModeButton.GetComponent<Button>().interactable)
        {
            teamMode = GameData.teamMode;
        }
        UpdateMatchLimitText();
        UpdateTeamModeText();
        UpdateFriendlyFireText();
        UpdateRangedWeaponStartingBulletText();

        // Player 0 drives the whole page; Update reads this field every frame.
        rewiredPlayer = ReInput.players.GetPlayer(0);
        UpdateMenuControls(true);
    }

    private void Update()
    {
        // Right is tested first, so a frame where Right and Left both go down acts only on Right.
        // Team mode and friendly fire have two states, so both directions just flip them.
        if (rewiredPlayer.GetButtonDown("Right"))
        {
            if (EventSystem.current.currentSelectedGameObject == matchTypeButton)
            {
                IncreaseMatchType();
            }
            else if (EventSystem.current.currentSelectedGameObject == matchLimitButton)
            {
                IncreaseMatchLimit();
            }
            else if (EventSystem.current.currentSelectedGameObject == rangedWeaponStartingBulletButton)
            {
                IncreaseRangedWeaponBullet();
            }
            else if (EventSystem.current.currentSelectedGameObject == teamModeButton)
            {
                UpdateTeamMode();
            }
            else if (EventSystem.current.currentSelectedGameObject == friendlyFireButton)
            {
                UpdateFriendlyFire();
            }
        }
        else if (rewiredPlayer.GetButtonDown("Left"))
        {
            if (EventSystem.current.currentSelectedGameObject == matchTypeButton)
            {
                DecreaseMatchType();
            }
            else if (EventSystem.current.currentSelectedGameObject == matchLimitButton)
            {
                DecreaseMatchLimit();
            }
            else if (EventSystem.current.currentSelectedGameObject == rangedWeaponStartingBulletButton)
            {
                DecreaseRangedWeaponBullet();
            }
            else if (EventSystem.current.currentSelectedGameObject == teamModeButton)
            {
                UpdateTeamMode();
            }
            else if (EventSystem.current.currentSelectedGameObject == friendlyFireButton)
            {
                UpdateFriendlyFire();
            }
        }
    }

    public void IncreaseMatchType()
    {
        matchType++;
        // Wraps 4 back to 0; the text update also resets the team mode toggle and the match limit
        // button for the new type.
        if (matchType > 4)
        {
            matchType = 0;
        }
        UpdateMatchTypeText();
    }

    public void DecreaseMatchType()
    {
        matchType--;
        if (matchType < 0)
        {
            matchType = 4;
        }
        UpdateMatchTypeText();
    }

    public void IncreaseMatchLimit()
    {
        //function not executable if navigation is grey
        if (!matchLimitButton.GetComponent<Button>().interactable)
        {
            return;
        }

        matchLimit++;

        //max match limit
        if (matchLimit > 20)
        {
            matchLimit = 1;
        }
        UpdateMatchLimitText();
    }

    public void DecreaseMatchLimit()
    {
        //function not executable if navigation is grey
        if (!matchLimitButton.GetComponent<Button>().interactable)
        {
            return;
        }

        matchLimit--;

        //min match limit
        if (matchLimit < 1)
        {
            matchLimit = 20;
        }
        UpdateMatchLimitText();
    }

    public void UpdateTeamMode()
    {
        //function not executable if navigation is grey
        if (!teamModeButton.GetComponent<Button>().interactable)
        {
            return;
        }

        teamMode = !teamMode;
        UpdateTeamModeText();
    }

    //use this function if i need to toggle the teamMode based on the minigame settings
    private void SetTeamMode(bool interact, bool active)
    {
        teamMode = active;
        teamModeButton.GetComponent<Button>().interactable = interact;
        UpdateTeamModeText();
    }

    public void UpdateFriendlyFire()
    {
        // Friendly fire has no interactable check and can be flipped under every match type.
        friendlyFire = !friendlyFire;
        UpdateFriendlyFireText();
    }

    public void IncreaseRangedWeaponBullet()
    {
        rangedWeaponBullet++;
        // The upper bound is inclusive: with numberOfBullets 3, indices 0, 1, 2, 3 cycle, 3
        // stepping up to 0 and 0 stepping down to 3.
        if (rangedWeaponBullet > GameData.numberOfBullets)
        {
            rangedWeaponBullet = 0;
        }
        UpdateRangedWeaponStartingBulletText();
    }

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
    /// GameData is left untouched; the working copy is rebuilt from GameData the next time the page
    /// is enabled.
    /// </summary>
    public void CancelMatchSettings()
    {
        UpdateMenuControls(false);
    }

    public void ApplyMatchSettings()
    {
        //apply settings to game data
        switch (matchType)
        {
            // matchType is always wrapped into 0 to 4 by the step methods, so one of these cases
            // always matches.
            case 0:
                GameData.multiplayerMatchType = GameData.MatchType.soccer;
                break;
            case 1:
                GameData.multiplayerMatchType = GameData.MatchType.targets;
                break;
            case 2:
                GameData.multiplayerMatchType = GameData.MatchType.akuto;
                break;
            case 3:
                GameData.multiplayerMatchType = GameData.MatchType.melee;
                break;
            case 4:
                GameData.multiplayerMatchType = GameData.MatchType.starboy;
                break;
        }
        GameData.multiplayerMatchLimit = matchLimit;
        GameData.teamMode = teamMode;
        GameData.friendlyFire = friendlyFire;
        // Converts the index back through a GameData helper, the reverse of
        // MultiplayerRangedWeaponBulletType used in OnEnable.
        GameData.multiplayerStartingBullet = GameData.MultiplayerRangedWeaponBullet(rangedWeaponBullet);

        UpdateMenuControls(false);
    }

    //update gui text
    private void UpdateMatchTypeText()
    {
        // Besides the labels, each case sets the team mode rule: soccer forces it ON and locks it,
        // targets and melee free it with OFF as default, akuto and starboy lock it OFF.
        switch (matchType)
        {
            case 0:
                matchTypeText.text = "SOCCER";
                gameModeTitle.text = "SOCCER";
                gameModeInformation.text = "The first team to reach the score limit wins the match.";
                SetTeamMode(false, true);
                break;
            case 1:
                matchTypeText.text = "TARGETS";
                gameModeTitle.text = "TARGETS";
                gameModeInformation.text = "Destroy the target to gain a point. The first player or team to reach the score limit wins the minigame.";
                SetTeamMode(true, false);
                break;
            case 2:
                matchTypeText.text = "A-K-U-T-O";
                gameModeTitle.text = "A-K-U-T-O";
                gameModeInformation.text = "Collect the letters A, K, U, T, and O, in the correct order and without dying, to form 'AKUTO' and win the minigame.";
                SetTeamMode(false, false);
                break;
            case 3:
                matchTypeText.text = "MELEE";
                gameModeTitle.text = "MELEE";
                gameModeInformation.text = "Kill as many ninjas as possible in the time limit to win the minigame.";
                SetTeamMode(true, false);
                break;
            case 4:
                matchTypeText.text = "STARBOY";
                gameModeTitle.text = "STARBOY";
                gameModeInformation.text = "Collect stars without dying to reach the score limit to win the minigame. The starkiller has to kill the other players to win.";
                SetTeamMode(false, false);
                break;
        }

        // The limit label's unit depends on the match type, so it is redrawn whenever the type
        // changes.
        UpdateMatchLimitText();
    }

    private void UpdateMatchLimitText()
    {
        //set the match limit navigation to interactable
        matchLimitButton.GetComponent<Button>().interactable = true;

        // Because the button is turned back on before this switch, moving away from akuto makes
        // the limit adjustable again.
        switch (matchType)
        {
            case 0:
                if (matchLimit == 1)
                {
                    matchLimitText.text = "1 GOAL";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " GOALS";
                }
                break;
            case 1:
                if (matchLimit == 1)
                {
                    matchLimitText.text = "1 TARGET";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " TARGETS";
                }
                break;
            case 2:
                //this minigame does not have a point limit, prevent altering the point limit
                matchLimitButton.GetComponent<Button>().interactable = false;
                // matchLimit itself is kept, only hidden behind this label, so switching to
                // another type shows the earlier number again.
                matchLimitText.text = "A-K-U-T-O";
                break;
            case 3:
                // Melee counts time, matchLimit times 15 seconds: a limit of 4 shows "60 SECONDS",
                // and the range 1 to 20 covers 15 to 300 seconds.
                matchLimitText.text = (matchLimit * 15).ToString() + " SECONDS";
                break;
            case 4:
                if (matchLimit == 1)
                {
                    matchLimitText.text = "1 STAR";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " STARS";
                }
                break;
        }
    }

    private void UpdateTeamModeText()
    {
        if (teamMode)
        {
            teamModeText.text = "ON";
        }
        else
        {
            teamModeText.text = "OFF";
        }
    }

    private void UpdateFriendlyFireText()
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

    private void UpdateRangedWeaponStartingBulletText()
    {
        // The display name for the index comes from GameData.
        rangedWeaponStartingBulletText.text = GameData.MultiplayerRangedWeaponBulletName(rangedWeaponBullet);
    }

    private void UpdateMenuControls(bool activate)
    {
        // Turns every map in Rewired's "Menu" category on or off for player 0: on in OnEnable, off
        // on apply or cancel.
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }
}
