/*
 * Edits versus match options (match type, limit, team mode, friendly fire, starting bullet) in
 * local fields and writes them to GameData only in ApplyMatchSettings. OnEnable loads each value
 * from GameData, refreshes every label and enables the Rewired Menu map for player 0; Update
 * routes Left and Right to the setting button the EventSystem has selected. Match type is held as
 * an index 0 to 6 whose meaning comes from the shared order in OnEnable, ApplyMatchSettings,
 * UpdateMatchTypeText and UpdateMatchLimitText, so a change to one of these switches needs the
 * same change in all four. The limit label's unit depends on the type, so type changes also redraw
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Rewired;

public class VersusModeSettings : MonoBehaviour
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
    /// Index into the match type order: 0 score, 1 score hardcore, 2 stock, 3 juggernaut, 4 king of
    /// the hill, 5 capture the flag, 6 arena gods.
    /// </summary>
    private int matchType;
    /// <summary>
    /// A plain count, kept within 1 to 20 once stepped; UpdateMatchLimitText gives it its unit by
    /// type.
    /// </summary>
    private int matchLimit;
    private bool teamMode;
    private bool friendlyFire;

    private int rangedWeaponBullet;

    Player rewiredPlayer;

    void OnEnable()
    {
        // Maps the stored enum to this panel's index in the shared order.
        switch (GameData.multiplayerMatchType)
        {
            case GameData.MatchType.score:
            {
                matchType = 0;
                break;
            }
            case GameData.MatchType.scoreHardcore:
            {
                matchType = 1;
                break;
            }
            case GameData.MatchType.stock:
            {
                matchType = 2;
                break;
            }
            case GameData.MatchType.juggernaut:
            {
                matchType = 3;
                break;
            }
            case GameData.MatchType.kingOfTheHill:
            {
                matchType = 4;
                break;
            }
            case GameData.MatchType.captureTheFlag:
            {
                matchType = 5;
                break;
            }
            case GameData.MatchType.arenaGods:
            {
                matchType = 6;
                break;
            }
            // Any type outside the seven, such as survival left by the survival settings panel, is
            // written back to GameData as score right away, before Apply.
            default:
            {
                GameData.multiplayerMatchType = GameData.MatchType.score;
                matchType = 0;
                break;
            }
        }

        // Copied as is; the 1 to 20 range is only enforced once the player steps the value.
        matchLimit = GameData.multiplayerMatchLimit;
        teamMode = GameData.teamMode;
        friendlyFire = GameData.friendlyFire;

        rangedWeaponBullet = GameData.MultiplayerRangedWeaponBulletType();

        UpdateMatchTypeText();
        UpdateMatchLimitText();
        UpdateTeamModeText();
        UpdateFriendlyFireText();
        UpdateRangedWeaponStartingBulletText();

        // Update reads rewiredPlayer, which is assigned only here.
        rewiredPlayer = ReInput.players.GetPlayer(0);

        UpdateMenuControls(true);
    }

    /// <summary>
    /// Acts only on the frame a button goes down; team mode and friendly fire flip on either
    /// direction, and presses with any other object selected are ignored.
    /// </summary>
    void Update()
    {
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

    /// <summary>
    /// Wraps 6 to 0. In demo mode any index above 2 then becomes 0, so the cycle is 0, 1, 2, 0; an
    /// index of 4 loaded from GameData steps to 5 and then to 0.
    /// </summary>
    public void IncreaseMatchType()
    {
        matchType++;

        if (matchType > 6)
        {
            matchType = 0;
        }

        if (GameData.demoMode)
        {
            if (matchType > 2)
            {
                matchType = 0;
            }
        }

        UpdateMatchTypeText();
    }

    /// <summary>
    /// Wraps 0 to 6 first; in demo mode any index above 2 is then pulled to 2, so 0 steps to 2 and
    /// the cycle runs 2, 1, 0, 2.
    /// </summary>
    public void DecreaseMatchType()
    {
        matchType--;

        if (matchType < 0)
        {
            matchType = 6;
        }

        if (GameData.demoMode)
        {
            if (matchType > 2 || matchType < 0)
            {
                matchType = 2;
            }
        }

        UpdateMatchTypeText();
    }

    /// <summary>
    /// Wraps 20 to 1; a loaded value above 20, say 25, becomes 26 and wraps to 1.
    /// </summary>
    public void IncreaseMatchLimit()
    {
        matchLimit++;

        if (matchLimit > 20)
        {
            matchLimit = 1;
        }

        UpdateMatchLimitText();
    }

    /// <summary>
    /// Wraps 1 to 20; a loaded 0 goes to -1 and wraps to 20.
    /// </summary>
    public void DecreaseMatchLimit()
    {
        matchLimit--;

        if (matchLimit < 1)
        {
            matchLimit = 20;
        }

        UpdateMatchLimitText();
    }

    public void UpdateTeamMode()
    {
        teamMode = !teamMode;

        UpdateTeamModeText();
    }

    public void UpdateFriendlyFire()
    {
        friendlyFire = !friendlyFire;

        UpdateFriendlyFireText();
    }

    /// <summary>
    /// Cycles 0 to GameData.numberOfBullets inclusive, wrapping past the top to 0.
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
    /// Wraps from 0 up to GameData.numberOfBullets.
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
    /// Leaves GameData untouched, so the local edits are dropped and the next OnEnable reloads from
    /// GameData; only the Menu map is switched off.
    /// </summary>
    public void CancelMatchSettings()
    {
        UpdateMenuControls(false);
    }

    /// <summary>
    /// Turns the index back into the enum in the same order as OnEnable. Types 0 to 2 allow custom
    /// levels and types 3 to 6 don't.
    /// </summary>
    public void ApplyMatchSettings()
    {
        switch (matchType)
        {
            case 0:
            {
                GameData.multiplayerMatchType = GameData.MatchType.score;
                GameData.customLevelsAllowed = true;
                break;
            }
            case 1:
            {
                GameData.multiplayerMatchType = GameData.MatchType.scoreHardcore;
                GameData.customLevelsAllowed = true;
                break;
            }
            case 2:
            {
                GameData.multiplayerMatchType = GameData.MatchType.stock;
                GameData.customLevelsAllowed = true;
                break;
            }
            case 3:
            {
                GameData.multiplayerMatchType = GameData.MatchType.juggernaut;
                GameData.customLevelsAllowed = false;
                break;
            }
            case 4:
            {
                GameData.multiplayerMatchType = GameData.MatchType.kingOfTheHill;
                GameData.customLevelsAllowed = false;
                break;
            }
            case 5:
            {
                GameData.multiplayerMatchType = GameData.MatchType.captureTheFlag;
                GameData.customLevelsAllowed = false;
                break;
            }
            case 6:
            {
                GameData.multiplayerMatchType = GameData.MatchType.arenaGods;
                GameData.customLevelsAllowed = false;
                break;
            }
        }

        // Written for every type; the same count means points, lives, flags, rounds or tens of
        // seconds depending on the type.
        GameData.multiplayerMatchLimit = matchLimit;
        GameData.teamMode = teamMode;
        GameData.friendlyFire = friendlyFire;

        GameData.multiplayerStartingBullet = GameData.MultiplayerRangedWeaponBullet(rangedWeaponBullet);

        UpdateMenuControls(false);
    }

    /// <summary>
    /// Sets the short label, the title and the description together. Only score and stock have
    /// Korean text; the other types stay in English whatever GameData.language is.
    /// </summary>
    void UpdateMatchTypeText()
    {
        switch (matchType)
        {
            case 0:
            {
                if (GameData.language == GameData.Languages.Korean)
                {
                    matchTypeText.text = "점수";
                    gameModeTitle.text = "점수";
                    gameModeInformation.text = "최초로 점수에 도달한 팀 혹은 플레이어가 게임에서 승리합니다. ";
                }
                else
                {
                    matchTypeText.text = "SCORE";
                    gameModeTitle.text = "SCORE MODE";
                    gameModeInformation.text = "The first player or team to reach the score limit wins the match.";
                }
                break;
            }
            case 1:
            {
                matchTypeText.text = "SCORE HARDCORE";
                gameModeTitle.text = "SCORE HARDCORE";
                gameModeInformation.text = "The first player or team to reach the score limit wins the match. Each death loses the player or team one point.";
                break;
            }
            case 2:
            {
                if (GameData.language == GameData.Languages.Korean)
                {
                    matchTypeText.text = "창고";
                    gameModeTitle.text = "창고";
                    gameModeInformation.text = "마지막으로 살아남는 사람 혹은 팀이 게임에서 승리합니다. ";
                }
                else
                {
                    matchTypeText.text = "STOCK";
                    gameModeTitle.text = "STOCK";
                    gameModeInformation.text = "The last player or team surviving wins the match.";
                }
                break;
            }
            case 3:
            {
                matchTypeText.text = "JUGGERNAUT";
                gameModeTitle.text = "JUGGERNAUT";
                gameModeInformation.text = "Become the juggernaut to score points for kills. The first player or team to reach the score limit wins the match.";
                break;
            }
            case 4:
            {
                matchTypeText.text = "KING OF THE HILL";
                gameModeTitle.text = "KING OF THE HILL";
                gameModeInformation.text = "Capture and hold the hill to gain points. The first player or team to reach the score limit wins the match.";
                break;
            }
            case 5:
            {
                matchTypeText.text = "CAPTURE THE FLAG";
                gameModeTitle.text = "CAPTURE THE FLAG";
                gameModeInformation.text = "Capture and take the flag to the capture area to score one point. The first player or team to reach the score limit wins the match.";
                break;
            }
            case 6:
            {
                matchTypeText.text = "ARENA GODS";
                gameModeTitle.text = "ARENA GODS";
                gameModeInformation.text = "Score one point for becoming the last man or team standing. The level changes at the end of every round. The first player or team to reach the score limit wins the match.";
                break;
            }
        }

        // The limit's unit depends on the type, so a type change must redraw it: at a limit of 3,
        // stock shows 3 LIVES and score shows 3 POINTS.
        UpdateMatchLimitText();
    }

    /// <summary>
    /// Uses the singular word when the limit is exactly 1; types 0, 1 and 3 share the points
    /// wording.
    /// </summary>
    void UpdateMatchLimitText()
    {
        switch (matchType)
        {
            case 0:
            case 1:
            case 3:
            {
                if (matchLimit == 1)
                {
                    matchLimitText.text = matchLimit.ToString() + " POINT";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " POINTS";
                }
                break;
            }
            case 2:
            {
                if (matchLimit == 1)
                {
                    matchLimitText.text = matchLimit.ToString() + " LIFE";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " LIVES";
                }
                break;
            }
            case 4:
            {
                // King of the hill shows the limit in tens of seconds: a limit of 6 reads 60
                // SECONDS, so the shown range is 10 to 200.
                matchLimitText.text = (matchLimit * 10).ToString() + " SECONDS";
                break;
            }
            case 5:
            {
                if (matchLimit == 1)
                {
                    matchLimitText.text = matchLimit.ToString() + " FLAG";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " FLAGS";
                }
                break;
            }
            case 6:
            {
                if (matchLimit == 1)
                {
                    matchLimitText.text = matchLimit.ToString() + " ROUND";
                }
                else
                {
                    matchLimitText.text = matchLimit.ToString() + " ROUNDS";
                }
                break;
            }
        }
    }

    void UpdateTeamModeText()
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

    /// <summary>
    /// Enables or disables player 0's Menu maps through Rewired; OnEnable turns them on, and Cancel
    /// and Apply turn them off.
    /// </summary>
    void UpdateMenuControls(bool activate)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }
}
