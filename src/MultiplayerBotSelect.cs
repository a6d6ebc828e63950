/*
 * Runs a two-stage menu in which player 0 adds computer bots to the four character slots not held
 * by active human players and, in team mode, picks a team for each bot. Update sends Rewired
 * button presses to the current stage: stage 0 changes the number of joined bots or moves on, and
 * stage 1 walks through the joined bots in slot order, changing each one's team. botsJoined and
 * botTeam hold the choices until LoadLevelSelectMenu copies them into GameData; going back to the
 * player select menu copies nothing. Arrays and the Rewired player are created on the first
 * OnEnable, and the selections are cleared on every enable.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class MultiplayerBotSelect : MonoBehaviour
{
    public GameObject botMenuStage0;
    public GameObject botMenuStage1;
    public GameObject[] characterSelectBoxes;
    public GameObject[] characterNameText;
    public GameObject[] characterBody;
    public GameObject[] characterEyes;
    public GameObject[] characterTeamColor;
    public GameObject[] characterTeamText;
    public GameObject[] characterChooseTeamText;
    public GameObject[] characterReadyText;
    public Text numberOfBotsJoined;
    public Text whatBotToAssignToTeam;

    /// <summary>
    /// Set on the first OnEnable so the arrays and player are created once and kept across later
    /// enables.
    /// </summary>
    private bool menuInit;
    /// <summary>
    /// 0 is the bot join stage and 1 the team assignment stage; Update dispatches on it.
    /// </summary>
    private int botMenuStage;
    /// <summary>
    /// Slot 0 to 3 of the bot whose team is being changed in stage 1; the team step methods act on
    /// this slot.
    /// </summary>
    private int assignBotNumberToTeam;
    /// <summary>
    /// Count of slots with no active human, set in OnEnable; IncreaseBotsToJoin stops at it.
    /// </summary>
    private int numberOfBotsThatCanJoin;
    private int numberOfBotsThatHaveJoined;
    private bool[] botsJoined;
    /// <summary>
    /// Team number 0 to 3 per slot, used only for joined bots; fed to the GameData color helpers
    /// and copied into GameData.characterTeams on apply.
    /// </summary>
    private int[] botTeam;
    private Player rewiredPlayer;

    //functions
    private void OnEnable()
    {
        InitMenu();

        botMenuStage = 0;
        numberOfBotsThatCanJoin = 0;
        numberOfBotsThatHaveJoined = 0;
        // All four slots are cleared on every enable, so a reopened menu starts with no bots and
        // every bot team at 0; e.g. humans in slots 0 and 2 give two free slots.
        for (int i = 0; i < 4; i++)
        {
            if (!GameData.playersActive[i])
            {
                numberOfBotsThatCanJoin++;
            }

            characterSelectBoxes[i].SetActive(false);
            characterNameText[i].SetActive(false);
            characterBody[i].SetActive(false);
            characterEyes[i].SetActive(false);
            characterTeamColor[i].SetActive(false);
            characterTeamText[i].SetActive(false);
            characterChooseTeamText[i].SetActive(false);
            characterReadyText[i].SetActive(false);
            botsJoined[i] = false;
            botTeam[i] = 0;
        }
        botMenuStage1.SetActive(false);
        botMenuStage0.SetActive(true);
        numberOfBotsJoined.text = numberOfBotsThatHaveJoined.ToString();
        whatBotToAssignToTeam.text = string.Empty;

        UpdateInputControls(true);
    }

    private void Update()
    {
        switch (botMenuStage)
        {
            case 0:
                BotMenuStage0();
                break;
            case 1:
                BotMenuStage1();
                break;
        }
    }

    private void BotMenuStage0()
    {
        if (rewiredPlayer.GetButtonDown("Accept"))
        {
            ContinueToNextMenu();
        }
        else if (rewiredPlayer.GetButtonDown("Cancel"))
        {
            LoadPlayerSelectMenu();
        }
        else if (rewiredPlayer.GetButtonDown("Right"))
        {
            IncreaseBotsToJoin();
        }
        else if (rewiredPlayer.GetButtonDown("Left"))
        {
            DecreaseBotsToJoin();
        }
    }

    /// <summary>
    /// Accept confirms the current bot and moves to the next one; Cancel steps back to the previous
    /// bot, or to stage 0 from the first.
    /// </summary>
    private void BotMenuStage1()
    {
        if (rewiredPlayer.GetButtonDown("Accept"))
        {
            FindNextBotToAssignToTeam(true);
        }
        else if (rewiredPlayer.GetButtonDown("Cancel"))
        {
            FindPreviousBotToAssignToTeam();
        }
        else if (rewiredPlayer.GetButtonDown("Right"))
        {
            IncreaseBotTeam();
        }
        else if (rewiredPlayer.GetButtonDown("Left"))
        {
            DecreaseBotTeam();
        }
    }

    private void ContinueToNextMenu()
    {
        int totalPlayers = 0;

        for (int i = 0; i < 4; i++)
        {
            // Humans and joined bots both count; one human and no bots gives 1, so Accept does
            // nothing.
            if (GameData.playersActive[i] || botsJoined[i])
            {
                totalPlayers++;
            }
        }

        //need 2 or more players
        if (totalPlayers < 2)
        {
            return;
        }

        // Without team mode the team stage is skipped and bots are applied with whatever botTeam
        // holds, 0 after OnEnable unless an earlier stage 1 pass changed it.
        if (GameData.teamMode)
        {
            botMenuStage = 1;
            botMenuStage0.SetActive(false);
            botMenuStage1.SetActive(true);
            ShowCharacterColorsAndTeams();
        }
        else
        {
            LoadLevelSelectMenu();
        }
    }

    public void IncreaseBotsToJoin()
    {
        if (numberOfBotsThatHaveJoined < numberOfBotsThatCanJoin)
        {
            //get new bot number
            numberOfBotsThatHaveJoined++;
            numberOfBotsJoined.text = numberOfBotsThatHaveJoined.ToString();
            int newBotNumber = 0;
            // The new bot takes the lowest slot with neither a human nor a bot; e.g. humans in 0
            // and 1 put the first bot in slot 2 and the second in slot 3.
            for (int i = 0; i < 4; i++)
            {
                if (!botsJoined[i] && !GameData.playersActive[i])
                {
                    newBotNumber = i;
                    botsJoined[i] = true;
                    break;
                }
            }

            // Tries color numbers 0 up to numberOfCharacterColors - 2 and keeps the first one no
            // other active human or joined bot uses; if every tried number is taken, the bot keeps
            // the last one tried.
            for (int i = 0; i < GameData.numberOfCharacterColors - 1; i++)
            {
                GameData.characterColorNumber[newBotNumber] = i;
                if (!HasCharacterColorBeenChosen(newBotNumber))
                {
                    break;
                }
            }
        }
    }

    public void DecreaseBotsToJoin()
    {
        if (numberOfBotsThatHaveJoined > 0)
        {
            numberOfBotsThatHaveJoined--;
            numberOfBotsJoined.text = numberOfBotsThatHaveJoined.ToString();
            // Removes the highest-numbered joined bot, so adding and removing behave like a stack
            // over the free slots; the removed slot's color number stays in GameData.
            for (int i = 3; i > -1; i--)
            {
                if (botsJoined[i])
                {
                    botsJoined[i] = false;
                    break;
                }
            }
        }
    }

    private void FindNextBotToAssignToTeam(bool updateGUIOfCurrentBot)
    {
        // With updateGUIOfCurrentBot true (Accept), the current box goes back to the ready state
        // and the search skips the current slot; with false (the first call, from slot 0), the
        // current slot itself may be chosen.
        if (updateGUIOfCurrentBot)
        {
            UpdateCharacterSelectBox(assignBotNumberToTeam, true, false, false);
        }

        //find next bot that has actually joined
        for (int i = assignBotNumberToTeam; i < 4; i++)
        {
            if (botsJoined[i])
            {
                // E.g. bots in slots 2 and 3: the first call picks 2, Accept picks 3, and the next
                // Accept finds none and loads the level select menu, so the last Accept finishes
                // the menu.
                if ((i != assignBotNumberToTeam) || (i == assignBotNumberToTeam && !updateGUIOfCurrentBot))
                {
                    UpdateCharacterSelectBox(i, true, false, true);
                    whatBotToAssignToTeam.text = "ASSIGN BOT " + (i + 1).ToString() + " TO TEAM";
                    assignBotNumberToTeam = i;
                    return;
                }
            }
        }

        //if there are no bots found, load the level select menu
        LoadLevelSelectMenu();
    }

    private void FindPreviousBotToAssignToTeam()
    {
        // The bot being left is shown as ready again before the search moves back.
        UpdateCharacterSelectBox(assignBotNumberToTeam, true, false, false);

        //find previous bot that has actually joined
        for (int i = assignBotNumberToTeam; i > -1; i--)
        {
            // Searches back, skipping the current slot; e.g. bots in 2 and 3, Cancel at 3 picks 2,
            // and Cancel at 2 reaches slot 0 with no other bot and returns to stage 0.
            if (botsJoined[i] && i != assignBotNumberToTeam)
            {
                UpdateCharacterSelectBox(i, true, false, true);
                whatBotToAssignToTeam.text = "ASSIGN BOT " + (i + 1).ToString() + " TO TEAM";
                assignBotNumberToTeam = i;
                break;
            }
            //if there are no bots found, go back to bot join menu
            else if (i == 0)
            {
                // botsJoined and botTeam keep their values here, so the joined bots and the teams
                // chosen so far remain when stage 0 shows again.
                botMenuStage = 0;
                whatBotToAssignToTeam.text = string.Empty;
                botMenuStage1.SetActive(false);
                botMenuStage0.SetActive(true);
            }
        }
    }

    //functions to update team names and colors
    private void IncreaseBotTeam()
    {
        botTeam[assignBotNumberToTeam]++;
        // Wraps 3 back to 0 across the four teams.
        if (botTeam[assignBotNumberToTeam] > 3)
        {
            botTeam[assignBotNumberToTeam] = 0;
        }

        //override if soccer minigame
        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer)
        {
            if (botTeam[assignBotNumberToTeam] > 1)
            {
                botTeam[assignBotNumberToTeam] = 0;
            }
            else if (botTeam[assignBotNumberToTeam] < 0)
            {
                botTeam[assignBotNumberToTeam] = 1;
            }
        }

        UpdateBotTeamNameAndColor(assignBotNumberToTeam);
    }

    private void DecreaseBotTeam()
    {
        botTeam[assignBotNumberToTeam]--;
        if (botTeam[assignBotNumberToTeam] < 0)
        {
            botTeam[assignBotNumberToTeam] = 3;
        }

        //override if soccer minigame
        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer)
        {
            if (botTeam[assignBotNumberToTeam] > 1)
            {
                botTeam[assignBotNumberToTeam] = 1;
            }
            else if (botTeam[assignBotNumberToTeam] < 0)
            {
                botTeam[assignBotNumberToTeam] = 1;
            }
        }

        UpdateBotTeamNameAndColor(assignBotNumberToTeam);
    }

    private void UpdateBotTeamNameAndColor(int newBotNumber)
    {
        // The team number picks both the name in the label and the color shown on the label and
        // the swatch.
        characterTeamText[newBotNumber].GetComponent<Text>().text = GameData.GetColorName(botTeam[newBotNumber]) + " TEAM";
        characterTeamText[newBotNumber].GetComponent<Text>().color = GameData.GetColor(botTeam[newBotNumber]);
        characterTeamColor[newBotNumber].GetComponent<Image>().color = GameData.GetColor(botTeam[newBotNumber]);
    }

    private void UpdatePlayerTeamNameAndColor(int newPlayerNumber)
    {
        // Human teams come from GameData.characterTeams rather than botTeam, and this menu does
        // not change them.
        characterTeamText[newPlayerNumber].GetComponent<Text>().text = GameData.GetColorName(GameData.characterTeams[newPlayerNumber]) + " TEAM";
        characterTeamText[newPlayerNumber].GetComponent<Text>().color = GameData.GetColor(GameData.characterTeams[newPlayerNumber]);
        characterTeamColor[newPlayerNumber].GetComponent<Image>().color = GameData.GetColor(GameData.characterTeams[newPlayerNumber]);
    }

    private void InitMenu()
    {
        if (!menuInit)
        {
            menuInit = true;

            numberOfBotsThatCanJoin = 0;
            botsJoined = new bool[4];
            botTeam = new int[4];
            rewiredPlayer = ReInput.players.GetPlayer(0);
        }
    }

    private void UpdateInputControls(bool activate)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Menu");
    }

    //functions to create team menu
    private void ShowCharacterColorsAndTeams()
    {
        // Each slot is drawn as human, bot, or hidden, and every shown box starts in the ready
        // state before the first bot gets the team prompt.
        for (int i = 0; i < 4; i++)
        {
            //player is active
            if (GameData.playersActive[i])
            {
                UpdateCharacterSelectBox(i, true, true, false);
            }
            //bot is active
            else if (botsJoined[i])
            {
                UpdateCharacterSelectBox(i, true, false, false);
            }
            else
            {
                UpdateCharacterSelectBox(i, false, false, false);
            }
        }

        //get our first bot
        assignBotNumberToTeam = 0;
        // Starting from slot 0 with false lets slot 0 itself be chosen; when no bot has joined,
        // the search goes straight on to the level select menu.
        FindNextBotToAssignToTeam(false);
    }

    private void UpdateCharacterSelectBox(int characterNumber, bool isActive, bool isPlayer, bool showTeamJoinText)
    {
        // With isActive false only the outer box is hidden; the child objects keep their own
        // active flags.
        if (isActive)
        {
            characterSelectBoxes[characterNumber].SetActive(true);
            characterNameText[characterNumber].SetActive(true);
            characterBody[characterNumber].SetActive(true);
            characterEyes[characterNumber].SetActive(true);
            characterTeamColor[characterNumber].SetActive(true);

            if (isPlayer)
            {
                characterNameText[characterNumber].GetComponent<Text>().text = "PLAYER " + (characterNumber + 1).ToString();
            }
            else
            {
                characterNameText[characterNumber].GetComponent<Text>().text = "BOT " + (characterNumber + 1).ToString();
            }

            // The body color comes from the slot's color number, which for bots IncreaseBotsToJoin
            // chose.
            characterBody[characterNumber].GetComponent<Image>().color = GameData.GetColor(GameData.characterColorNumber[characterNumber]);

            if (isPlayer)
            {
                UpdatePlayerTeamNameAndColor(characterNumber);
            }
            else
            {
                UpdateBotTeamNameAndColor(characterNumber);
            }

            // Only the bot being assigned shows its team name and the choose-team prompt; every
            // other shown slot shows the ready text instead.
            if (showTeamJoinText)
            {
                characterReadyText[characterNumber].SetActive(false);
                characterTeamText[characterNumber].SetActive(true);
                characterChooseTeamText[characterNumber].SetActive(true);
            }
            else
            {
                characterTeamText[characterNumber].SetActive(false);
                characterChooseTeamText[characterNumber].SetActive(false);
                characterReadyText[characterNumber].SetActive(true);
            }
        }
        else
        {
            characterSelectBoxes[characterNumber].SetActive(false);
        }
    }

    private bool HasCharacterColorBeenChosen(int botNumber)
    {
        //check other players and bots
        for (int i = 0; i < 4; i++)
        {
            //dont check itself
            if (i == botNumber)
            {
                continue;
            }
            // Equal color numbers count as taken only when the other slot holds an active human or
            // a joined bot; numbers left in empty slots are ignored.
            if (GameData.characterColorNumber[i] == GameData.characterColorNumber[botNumber])
            {
                if (GameData.playersActive[i])
                {
                    return true;
                }
                else if (botsJoined[i])
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void LoadLevelSelectMenu()
    {
        // Bot choices are written to GameData before the input map is turned off and the next menu
        // is loaded.
        ApplySettings();
        UpdateInputControls(false);
        MainMenuControl.instance.GetComponent<MainMenuGUI>().LoadMultiplayerLevelSelectMenu();
    }

    private void LoadPlayerSelectMenu()
    {
        UpdateInputControls(false);
        // ApplySettings is not called on this path, so GameData.botsActive keeps whatever it held
        // before.
        MainMenuControl.instance.GetComponent<MainMenuGUI>().ExitMultiplayerBotSelectMenu();
    }

    private void ApplySettings()
    {
        for (int i = 0; i < 4; i++)
        {
            // Every slot is written: joined bots become active with their chosen team, the rest
            // inactive; characterTeams is written only for bot slots, so human entries are
            // untouched.
            if (botsJoined[i])
            {
                GameData.botsActive[i] = true;
                GameData.characterTeams[i] = botTeam[i];
            }
            else
            {
                GameData.botsActive[i] = false;
            }
        }
    }
}
