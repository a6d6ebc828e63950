using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On enable, picks one of three game-over panels from GameData's game mode and match type, and
/// hides the level select menu for some modes. DelayEventSystem switches the given event system
/// object off. Update switches it back on once the delay has passed in real time, so a paused time
/// scale does not stretch it.
/// </summary>
public class GameOverMenuEventSystemDelay : MonoBehaviour
{
    // PUBLIC VARIABLES
    public GameObject eventSystem;
    public GameObject levelSelectMenu;
    public GameObject versusModeGameOverMenu;
    public GameObject versusModePointsBasedGameOverMenu;
    public GameObject survivalModeGameOverMenu;

    // PRIVATE VARIABLES
    private bool timerActive;
    private float timer;

    // CHECK WHAT GAME MODE WE NEED TO DISPLAY
    void OnEnable()
    {
        // All panels are hidden first so that at most one shows after the switch.
        versusModeGameOverMenu.SetActive(false);
        versusModePointsBasedGameOverMenu.SetActive(false);
        survivalModeGameOverMenu.SetActive(false);

        // Local panel code: 1 is the versus panel, 2 the points-based panel, 3 the survival panel,
        // and 0 means nothing matched.
        int gameMode = 0;
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            // For example, multiplayer stock gives 1, multiplayer kingOfTheHill gives 2, minigames
            // akuto gives 1, and singleplayer gives 2 whatever the match type.
            if (GameData.multiplayerMatchType == GameData.MatchType.score || GameData.multiplayerMatchType == GameData.MatchType.stock)
            {
                gameMode = 1;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.juggernaut || GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag || GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                gameMode = 2;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                gameMode = 3;
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer || GameData.multiplayerMatchType == GameData.MatchType.targets || GameData.multiplayerMatchType == GameData.MatchType.melee || GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                gameMode = 2;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                gameMode = 1;
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            gameMode = 2;
        }

        switch (gameMode)
        {
            case 1:
                versusModeGameOverMenu.SetActive(true);
                break;
            case 2:
                versusModePointsBasedGameOverMenu.SetActive(true);
                break;
            case 3:
                survivalModeGameOverMenu.SetActive(true);
                break;
            default:
                // Code 0 comes from any unlisted combination, such as the demo game mode. All
                // three panels then stay hidden.
                Debug.LogError("This code should not be reached");
                break;
        }

        //Remove Level Select Menu If One Of The Following Multiplayer Game Modes Are Active:
        //Arena Gods

        //Remove Level Select Menu If One Of The Following Minigames Game Modes Are Active:
        //Starboy
        //Soccer

        //Remove Level Select Menu In Singleplayer

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            // Arena gods is the only multiplayer type that hides level select. This method only
            // hides the menu and never shows it again.
            if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                levelSelectMenu.SetActive(false);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer || GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                levelSelectMenu.SetActive(false);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            levelSelectMenu.SetActive(false);
        }
    }

    void Update()
    {
        if (timerActive)
        {
            // realtimeSinceStartup ignores Time.timeScale. A 1.5 second delay set at 100
            // re-enables the object on the first frame after 101.5.
            if (timer < Time.realtimeSinceStartup)
            {
                timerActive = false;
                eventSystem.SetActive(true);
            }
        }
    }

    //START TIMER
    public void DelayEventSystem(float delayTime)
    {
        timerActive = true;
        // Calling again replaces any pending deadline.
        timer = Time.realtimeSinceStartup + delayTime;
        eventSystem.SetActive(false);
    }
}
