using UnityEngine;

/// <summary>
/// Drives the four-slot join screen; each slot moves through playerMenuStage, and only slots at
/// stage 4 are written to GameData when the match starts.
/// </summary>
public class MultiplayerPlayerSelect : MonoBehaviour {
    
    public GameObject[] playerSelectBoxes;          // The boxes that the player uses later to decide which character color and setup
    public GameObject[] playerJoinText;             // Text for players to join
    public GameObject[] playerCharacterBody;        // Characters colored body
    public GameObject[] playerCharacterEyes;        // Characters eyes
    public GameObject[] playerCharacterColorText;   // Text below to show players what color they choose
    public GameObject[] playerTeamColor;            // Players colored body that represents the team they are on
    public GameObject[] playerTeamText;             // Tells player that color is their team too
    public GameObject[] playerChooseCharacterColorText; // Text for player to be able to specify what color they want to pick
    public GameObject[] playerChooseTeamText;       // Text for player to be able to specify what team they want to be on
    public GameObject[] playerReadyText;            // Just says ready to tell the player that he is ready to play
    public GameObject startText;                    // When player sees this text have means he is ready to play

    /// <summary>
    /// OnEnable runs on every reopen, so the arrays and Rewired players are created once here and
    /// only reset afterwards.
    /// </summary>
    private bool menuInit;               // Checks to see if the menu has already been initiated
    private int numberOfPlayersReady;    // How many players are ready to play

    // Player stage icons mean the following:
    // 0 - he is not joined
    // 1 - he is joined but not starting yet
    // 2 - he is starting now and selecting character
    // 3 - he is choosing team
    // 4 - he is ready to play
    private int[] playerMenuStage;
    private bool[] playerInteracting;    // This tells us which players are currently interacting with the menu, so we do not allow players to start while other players are interacting
    private int[] characterColors;       // The colors that the player has chosen for their character
    private int[] playerTeam;            // The team that the player has chosen

    private Rewired.Player player1Input;
    private Rewired.Player player2Input;
    private Rewired.Player player3Input;
    private Rewired.Player player4Input;

    /// <summary>
    /// Every reopen resets all four slots to unjoined and reloads each slot's colour from GameData,
    /// so the last confirmed colours are offered again.
    /// </summary>
    void OnEnable() {
        InitMenu();

        numberOfPlayersReady = 0;

        for (int i = 0; i < 4; i++) {
            // Default menu setup
            playerSelectBoxes[i].SetActive(true);
            playerJoinText[i].SetActive(true);
            playerCharacterBody[i].SetActive(false);
            playerCharacterEyes[i].SetActive(false);
            playerCharacterColorText[i].SetActive(false);
            playerTeamColor[i].SetActive(false);
            playerTeamText[i].SetActive(false);
            playerChooseCharacterColorText[i].SetActive(false);
            playerChooseTeamText[i].SetActive(false);
            playerReadyText[i].SetActive(false);

            // Default logic setup
            playerMenuStage[i] = 0;
            playerInteracting[i] = false;
            playerTeam[i] = 0;
            // Colours come from GameData, so two slots could start on the same colour;
            // IsPlayerColorChosen blocks confirming a duplicate, not showing one.
            characterColors[i] = GameData.characterColorNumber[i];
        }
        // Menu maps stay enabled only while this screen handles input; every exit path turns them
        // off again.
        UpdatePlayerControls(true);
    }

    void Update() {
        // Only player one can start, and only with at least one ready slot and nobody still
        // choosing; otherwise the start text stays hidden.
        if (player1Input.GetButtonDown("Accept") && !ArePlayersInteracting() && numberOfPlayersReady > 0) {
            ApplySettings();
            UpdatePlayerControls(false);
            // With four humans ready there is no bot slot left, and multiplayer survival never
            // uses bots, so both skip straight to level select.
            if (numberOfPlayersReady == 4 || (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)) {
                MainMenuControl.instance.GetComponent<MainMenuGUI>().LoadMultiplayerLevelSelectMenu();
            } else {
                MainMenuControl.instance.GetComponent<MainMenuGUI>().LoadMultiplayerBotSelectMenu();
            }
        } if (player1Input.GetButtonDown("Cancel") && playerMenuStage[0] == 0) {  // Only allow the first player to go back by pressing cancel
            UpdatePlayerControls(false);
            MainMenuControl.instance.GetComponent<MainMenuGUI>().ExitMultiplayerPlayerSelectMenu();
            return;
        } else {
            // Player one's slot also gets this frame's Accept here, so the press that starts the
            // match is also routed through PlayerInput.
            PlayerInput(0, player1Input.GetButtonDown("Accept"), player1Input.GetButtonDown("Cancel"), player1Input.GetButtonDown("Join"), player1Input.GetButtonDown("Right"), player1Input.GetButtonDown("Left"));
            PlayerInput(1, player2Input.GetButtonDown("Accept"), player2Input.GetButtonDown("Cancel"), player2Input.GetButtonDown("Join"), player2Input.GetButtonDown("Right"), player2Input.GetButtonDown("Left"));
            PlayerInput(2, player3Input.GetButtonDown("Accept"), player3Input.GetButtonDown("Cancel"), player3Input.GetButtonDown("Join"), player3Input.GetButtonDown("Right"), player3Input.GetButtonDown("Left"));
            PlayerInput(3, player4Input.GetButtonDown("Accept"), player4Input.GetButtonDown("Cancel"), player4Input.GetButtonDown("Join"), player4Input.GetButtonDown("Right"), player4Input.GetButtonDown("Left"));
        }
        UpdateStartText();
    }

    /// <summary>
    /// Only the first matching button is handled per slot per frame, in the order accept, cancel,
    /// right, left.
    /// </summary>
    private void PlayerInput(int playerNumber, bool selectButtonPressed, bool cancelButtonPressed, bool joinButtonPressed, bool rightButtonPressed, bool leftButtonPressed) {
        if (selectButtonPressed || cancelButtonPressed || joinButtonPressed || rightButtonPressed || leftButtonPressed) {
            switch (playerMenuStage[playerNumber]) {
                case 0:
                    if (joinButtonPressed) 
                        PlayerJoinsGame(playerNumber);
                    break;
                case 1:
                    // Doesn't do anything, but making a case for readability.
                    break;
                case 2:
                    if (selectButtonPressed) {
                        PlayerSelectsCharacterColor(playerNumber);
                    } else if (cancelButtonPressed) {
                        PlayerLeavesCharacterColorSelection(playerNumber);
                    } else if (rightButtonPressed) {
                        PlayerIncreasesCharacterColor(playerNumber);
                    } else if (leftButtonPressed) {
                        PlayerDecreasesCharacterColor(playerNumber);
                    }
                    break;
                case 3:
                    if (selectButtonPressed) {
                        PlayerSelectsTeam(playerNumber);
                    } else if (cancelButtonPressed) {
                        PlayerLeavesTeamSelection(playerNumber);
                    } else if (rightButtonPressed) {
                        PlayerIncreasesTeam(playerNumber);
                    } else if (leftButtonPressed) {
                        PlayerDecreasesTeam(playerNumber);
                    }
                    break;
                case 4:
                    if (cancelButtonPressed)
                        PlayerIsNotReady(playerNumber);
                    break;
                default:
                    // Reached only if playerMenuStage holds a value outside 0 to 4.
                    Debug.LogError("Error - player is at incorrect menu stage, go find the error");
                    break;
            }
        }
    }

    private void PlayerJoinsGame(int playerNumber) {
        playerJoinText[playerNumber].SetActive(false);
        playerCharacterBody[playerNumber].SetActive(true);
        playerCharacterEyes[playerNumber].SetActive(true);
        playerCharacterColorText[playerNumber].SetActive(true);
        playerChooseCharacterColorText[playerNumber].SetActive(true);
        UpdatePlayerColorGUI(playerNumber, characterColors[playerNumber]);
        playerInteracting[playerNumber] = true;
        playerMenuStage[playerNumber] = 2;
    }

    private void PlayerSelectsCharacterColor(int playerNumber) {
        // A taken colour is ignored silently; the player stays at stage 2 until they scroll to a
        // free one.
        if (!IsPlayerColorChosen(playerNumber)) {
            playerCharacterColorText[playerNumber].SetActive(false);
            playerChooseCharacterColorText[playerNumber].SetActive(false);
            // Without teams the slot skips stage 3 and is ready immediately, so the ready count
            // rises here instead of in PlayerSelectsTeam.
            if (GameData.teamMode) {
                playerTeamColor[playerNumber].SetActive(true);
                playerTeamText[playerNumber].SetActive(true);
                playerChooseTeamText[playerNumber].SetActive(true);
                UpdatePlayerTeamColorGUI(playerNumber, playerTeam[playerNumber]);
                playerMenuStage[playerNumber] = 3;
            } else {
                playerReadyText[playerNumber].SetActive(true);
                playerMenuStage[playerNumber] = 4;
                playerInteracting[playerNumber] = false;
                numberOfPlayersReady += 1;
            }
        }
    }

    private void PlayerLeavesCharacterColorSelection(int playerNumber) {
        playerCharacterBody[playerNumber].SetActive(false);
        playerCharacterEyes[playerNumber].SetActive(false);
        playerCharacterColorText[playerNumber].SetActive(false);
        playerChooseCharacterColorText[playerNumber].SetActive(false);
        playerJoinText[playerNumber].SetActive(true);
        // Clearing this flag matters: a joined but unconfirmed slot would otherwise keep the start
        // prompt hidden for everyone.
        playerInteracting[playerNumber] = false;
        playerMenuStage[playerNumber] = 0;
    }

    /// <summary>
    /// Wraps from the last colour index back to 0; with numberOfCharacterColors of 8, index 7 goes
    /// to 0.
    /// </summary>
    private void PlayerIncreasesCharacterColor(int playerNumber) {
        characterColors[playerNumber]+=1;
        if (characterColors[playerNumber] > GameData.numberOfCharacterColors - 1) {
            characterColors[playerNumber] = 0;
        }
        UpdatePlayerColorGUI(playerNumber, characterColors[playerNumber]);
    }

    /// <summary>
    /// Wraps from 0 to the last index, e.g. 7 when there are 8 colours.
    /// </summary>
    private void PlayerDecreasesCharacterColor(int playerNumber) {
        characterColors[playerNumber]-=1;
        if (characterColors[playerNumber] < 0) {
            characterColors[playerNumber] = GameData.numberOfCharacterColors - 1;
        }
        UpdatePlayerColorGUI(playerNumber, characterColors[playerNumber]);
    }

    private void PlayerSelectsTeam(int playerNumber) {
        playerTeamText[playerNumber].SetActive(false);
        playerChooseTeamText[playerNumber].SetActive(false);
        playerReadyText[playerNumber].SetActive(true);
        playerMenuStage[playerNumber] = 4;
        playerInteracting[playerNumber] = false;
        numberOfPlayersReady += 1;
    }

    /// <summary>
    /// The team choice is kept, so going back and forth between the steps does not lose it.
    /// </summary>
    private void PlayerLeavesTeamSelection(int playerNumber) {
        playerTeamColor[playerNumber].SetActive(false);
        playerTeamText[playerNumber].SetActive(false);
        playerChooseTeamText[playerNumber].SetActive(false);
        playerCharacterColorText[playerNumber].SetActive(true);
        playerChooseCharacterColorText[playerNumber].SetActive(true);
        UpdatePlayerColorGUI(playerNumber, characterColors[playerNumber]);
        playerMenuStage[playerNumber] = 2;
    }

    /// <summary>
    /// Team index doubles as a colour index for the team GUI, and cycles 0 to 3.
    /// </summary>
    private void PlayerIncreasesTeam(int playerNumber) {
        playerTeam[playerNumber] += 1;
        // Don't let the player choose a team that is not possible
        if (playerTeam[playerNumber] > 3)
            playerTeam[playerNumber] = 0;

        // Due to limitations in soccer we need to make sure the user can't pick a third team
        if ( GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer ) {
            if (playerTeam[playerNumber] > 1) {
                playerTeam[playerNumber] = 0;
            } else if(playerTeam[playerNumber] < 0) {
                playerTeam[playerNumber] = 1;
            }
        }
        UpdatePlayerTeamColorGUI(playerNumber, playerTeam[playerNumber]);
    }

    private void PlayerDecreasesTeam(int playerNumber) {
        playerTeam[playerNumber] -= 1;
        // Don't let the player choose a team that is not possible
        if (playerTeam[playerNumber] < 0) {
            playerTeam[playerNumber] = 3;
        }

        // Due to limitations in soccer we need to make sure the user can't pick a third team
        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer) {
            if (playerTeam[playerNumber] > 1) {
                playerTeam[playerNumber] = 1;
            } else if (playerTeam[playerNumber] < 0) {
                playerTeam[playerNumber] = 1;
            }
        }
        UpdatePlayerTeamColorGUI(playerNumber, playerTeam[playerNumber]);
    }

    /// <summary>
    /// Undoes the ready step: goes back to team choice in team modes or colour choice otherwise,
    /// and restores the interacting flag so nobody can start meanwhile.
    /// </summary>
    private void PlayerIsNotReady(int playerNumber) {
        playerReadyText[playerNumber].SetActive(false);
        if (GameData.teamMode) {
            playerTeamText[playerNumber].SetActive(true);
            playerChooseTeamText[playerNumber].SetActive(true);
            UpdatePlayerTeamColorGUI(playerNumber, playerTeam[playerNumber]);
            playerMenuStage[playerNumber] = 3;
        } else {
            playerCharacterColorText[playerNumber].SetActive(true);
            playerChooseCharacterColorText[playerNumber].SetActive(true);
            UpdatePlayerColorGUI(playerNumber, characterColors[playerNumber]);
            playerMenuStage[playerNumber] = 2;
        }
        playerInteracting[playerNumber] = true;
        // Kept in step with the increments in PlayerSelectsCharacterColor and PlayerSelectsTeam;
        // each slot adds and removes at most one.
        numberOfPlayersReady -= 1;
    }

    private void UpdatePlayerColorGUI(int playerNumber, int newColor) {
        playerCharacterBody[playerNumber].GetComponent<UnityEngine.UI.Image>().color = GameData.GetColor(newColor);
        playerCharacterColorText[playerNumber].GetComponent<UnityEngine.UI.Text>().text = GameData.GetColorName(newColor) + " CHARACTER";
        playerCharacterColorText[playerNumber].GetComponent<UnityEngine.UI.Text>().color = GameData.GetColor(newColor);
    }

    private void UpdatePlayerTeamColorGUI(int playerNumber, int newColor) {
        playerTeamColor[playerNumber].GetComponent<UnityEngine.UI.Image>().color = GameData.GetColor(newColor);
        playerTeamText[playerNumber].GetComponent<UnityEngine.UI.Text>().text = GameData.GetColorName(newColor) + " TEAM";
        playerTeamText[playerNumber].GetComponent<UnityEngine.UI.Text>().color = GameData.GetColor(newColor);
    }

    /// <summary>
    /// Only players past colour selection (stage 3 or 4) reserve a colour; players still browsing
    /// may share one.
    /// </summary>
    private bool IsPlayerColorChosen(int playerNumber) {
        for (int i = 0; i < 4; i++) {
            if (i != playerNumber) { // Make sure we aren't checking ourselves
                if(characterColors[i] == characterColors[playerNumber]) { // You can't have the same character color as another player
                    if(playerMenuStage[i] > 2) { // If the player has chosen a character already
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private void InitMenu() {
        if (!menuInit) {
            menuInit = true;
            playerMenuStage = new int[4];
            playerInteracting = new bool[4];
            characterColors = new int[4];
            playerTeam = new int[4];
            player1Input = Rewired.ReInput.players.GetPlayer(0);
            player2Input = Rewired.ReInput.players.GetPlayer(1);
            player3Input = Rewired.ReInput.players.GetPlayer(2);
            player4Input = Rewired.ReInput.players.GetPlayer(3);
        }
    }

    private void UpdatePlayerControls(bool activate) {
        player1Input.controllers.maps.SetMapsEnabled(activate, "Menu");
        player2Input.controllers.maps.SetMapsEnabled(activate, "Menu");
        player3Input.controllers.maps.SetMapsEnabled(activate, "Menu");
        player4Input.controllers.maps.SetMapsEnabled(activate, "Menu");
    }

    private void UpdateStartText() {
        if (numberOfPlayersReady > 0 && !ArePlayersInteracting()) {
            startText.SetActive(true);
        } else {
            startText.SetActive(false);
        }
    }

    private bool ArePlayersInteracting() {
        for (int i = 0; i < playerInteracting.Length; i++) {
            if (playerInteracting[i]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Bots are cleared for every slot here, so any bots have to be set up again after this screen.
    /// </summary>
    private void ApplySettings() {
        // Turns off any players not playing in the match and apply the settings to the ones who are
        for (int i = 0; i < 4; i++) {
            if (playerMenuStage[i] == 4) {
                GameData.playersActive[i] = true;
                GameData.characterColorNumber[i] = characterColors[i];
                GameData.characterTeams[i] = playerTeam[i];
            }
            else {
                GameData.playersActive[i] = false;
            }
            GameData.botsActive[i] = false;
        }
    }
}
