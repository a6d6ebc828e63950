/*
 * In demo mode, counts idle time and after 30 seconds with no key press or UI axis input sets up a
 * bots-only score match. It then loads a random level other than the current one. Update only
 * counts time until ActivateDemoMode runs. That method writes the match settings into the shared
 * GameData, starts the screen and music fades, and schedules LoadLevel two seconds later.
 * LoadLevel hands the chosen scene name to the Load scene through GameData.loadScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Rewired;

public class DemoMode : MonoBehaviour
{
    // PRIVATE VARIABLES
    private bool demoModeStarted;
    private float timer;
    private Rewired.Player rewiredPlayer;

    // CHECK IF WE NEED TO START THE DEMO MODE
    void Start()
    {
        if (!GameData.demoMode)
        {
            // Outside demo mode the component disables itself, so Update never runs.
            enabled = false;
            return;
        }
        demoModeStarted = false;
        timer = 0;
        rewiredPlayer = ReInput.players.GetPlayer(0);
    }

    // UPDATE
    void Update()
    {
        if (!demoModeStarted)
        {
            timer += Time.deltaTime;
            // Any key, or a nonzero UI axis on the first Rewired player, restarts the idle count.
            if (Input.anyKey || rewiredPlayer.GetAxis("UIHorizontal") != 0 || rewiredPlayer.GetAxis("UIVertical") != 0)
            {
                timer = 0;
            }
            else
            {
                // The count uses scaled time, so while Time.timeScale is 0 it does not advance.
                if (timer > 30)
                {
                    ActivateDemoMode();
                }
            }
        }
    }

    // ACTIVATE DEMO MODE
    void ActivateDemoMode()
    {
        if (GameData.mousePlatform)
        {
            Cursor.visible = false;
        }
        if (EventSystem.current != null)
        {
            EventSystem.current.gameObject.SetActive(false);
        }
        // Invoke runs on scaled time, so the scheduled LoadLevel would not fire if the game were
        // still paused.
        Time.timeScale = 1;
        FadeControl.instance.FadeOut();
        MainMenuControl.instance.FadeMusicOut();
        GameData.ResetMutators();
        GameData.gameMode = GameData.GameMode.demo;
        GameData.multiplayerMatchType = GameData.MatchType.score;
        GameData.multiplayerMatchLimit = 10;
        GameData.teamMode = false;
        GameData.friendlyFire = false;
        GameData.multiplayerStartingBullet = GameData.BulletType.pistol;
        // All four slots become bots with color numbers 0 to 3, and none are human players.
        for (int i = 0; i < 4; i++)
        {
            GameData.playersActive[i] = false;
            GameData.botsActive[i] = true;
            GameData.characterColorNumber[i] = i;
        }
        demoModeStarted = true;
        timer = 0;
        Invoke("LoadLevel", 2.0f);
    }

    // PICK A RANDOM LEVEL AND LOAD
    void LoadLevel()
    {
        CancelInvoke();
        // Random.Range with ints excludes the upper bound, giving 0 to numberOfLevels minus 1. A
        // draw whose name matches the active scene is redrawn; with 12 levels and the Dojo loaded,
        // drawing 3 repeats the draw.
        int randomLevel = Random.Range(0, GameData.numberOfLevels);
        bool levelPicked = false;
        while (!levelPicked)
        {
            if (GetLevelName(randomLevel) != SceneManager.GetActiveScene().name)
            {
                GameData.loadScene = GetLevelName(randomLevel);
                levelPicked = true;
            }
            else
            {
                randomLevel = Random.Range(0, GameData.numberOfLevels);
            }
        }
        // The Load scene is loaded first, and the target level travels in GameData.loadScene.
        SceneManager.LoadScene("Load");
    }

    // GET LEVEL NAME
    string GetLevelName(int newLevel)
    {
        string tempString = string.Empty;
        // Indexes 0 to 11 map to level scenes, and any other index gives "Main".
        switch (newLevel)
        {
            case 0:
                tempString = "Level_Acme_Corporation";
                break;
            case 1:
                tempString = "Level_Ancient_Ruins";
                break;
            case 2:
                tempString = "Level_Construction_Site";
                break;
            case 3:
                tempString = "Level_Dojo";
                break;
            case 4:
                tempString = "Level_Finale";
                break;
            case 5:
                tempString = "Level_Great_Outdoors";
                break;
            case 6:
                tempString = "Level_Maze";
                break;
            case 7:
                tempString = "Level_Next_Stop";
                break;
            case 8:
                tempString = "Level_Quarry";
                break;
            case 9:
                tempString = "Level_Robot_Factory";
                break;
            case 10:
                tempString = "Level_Sandbox";
                break;
            case 11:
                tempString = "Level_Tribal_Lands";
                break;
            default:
                tempString = "Main";
                break;
        }
        return tempString;
    }

    // CANCEL INVOKING WHEN OBJECT IS DISABLED
    void OnDisable()
    {
        // Drops the pending LoadLevel if the object is disabled during the two-second wait.
        CancelInvoke();
    }
}
