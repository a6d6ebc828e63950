/*
 * Runs the one-player setup screen as a small stage machine driven each frame by the first Rewired
 * player. Stage 0 waits for Join, stage 2 cycles and confirms a character colour, and stage 4
 * waits for Accept to start or Cancel to go back. OnEnable must run first, since it fetches the
 * input player and resets the stage and the visible widgets. Starting writes the chosen colour
 * into GameData, disables the Menu input map, fades out and loads the loading scene after two
 * seconds. Cancel at stage 0 instead disables the Menu map and hands control back to the main menu
 * GUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SingleplayerPlayerSelect : MonoBehaviour
{ 
	public GameObject playerSelectBoxes;
	public GameObject playerJoinText;
	public GameObject playerCharacterBody;
	public GameObject playerCharacterEyes;
	public GameObject playerCharacterColorText;
	public GameObject playerChooseCharacterColorText;
	public GameObject playerReadyText;
	public GameObject startText;
	public GameObject cancelText;

	private bool menuInit;
	private bool gameStarting;
	/// <summary>
	/// Only 0, 2 and 4 are ever assigned; PlayerInput accepts 1 and 3 but does nothing at them.
	/// </summary>
	private int playerMenuStage;
	/// <summary>
	/// True while the colour picker is open; both the start prompt and the start action need it
	/// false.
	/// </summary>
	private bool playerInteracting;
	private int playerColor;
	private Player player1Input;

	private void OnEnable()
	{
		InitMenu();
		gameStarting = false;
		playerMenuStage = 0;
		playerInteracting = false;
		// Preselects the colour stored by the last ApplySettings, so coming back to this screen
		// keeps the previous choice.
		playerColor = GameData.characterColorNumber[0];
		playerSelectBoxes.SetActive(true);
		playerJoinText.SetActive(true);
		playerCharacterBody.SetActive(false);
		playerCharacterEyes.SetActive(false);
		playerCharacterColorText.SetActive(false);
		playerChooseCharacterColorText.SetActive(false);
		playerReadyText.SetActive(false);
		UpdatePlayerControls(true);
	}

	private void Update()
	{
		// Once loading has begun, every button is ignored until LoadLevel changes the scene.
		if(gameStarting)
			return;

		// Checked before PlayerInput, so the Accept press that confirms a colour and moves to
		// stage 4 cannot also start the game in the same frame.
		if(player1Input.GetButtonDown("Accept") && !playerInteracting && playerMenuStage == 4)
		{
			ApplySettings();
			UpdatePlayerControls(false);
			startText.SetActive (false);
			cancelText.SetActive(false);
			StartLoadingLevel();
			return;
		}

		// A Cancel that drops from stage 2 to 0 inside PlayerInput is only seen here on the next
		// frame, so one press never also leaves the menu.
		if(player1Input.GetButtonDown("Cancel") && playerMenuStage == 0)
		{
			UpdatePlayerControls(false);
			MainMenuControl.instance.gameObject.GetComponent<MainMenuGUI>().ExitSingleplayerModeMenu();
			return;
		}

		PlayerInput(0, player1Input.GetButtonDown("Accept"), player1Input.GetButtonDown("Cancel"), player1Input.GetButtonDown("Join"), player1Input.GetButtonDown("Right"), player1Input.GetButtonDown("Left"));
		UpdateStartText();
	}

	/// <summary>
	/// Controls what action is performed depending on which buttons are pressed and what stage the menu is at.
	/// </summary>
	private void PlayerInput(int playerNumber, bool selectButtonPressed, bool cancelButtonPressed, bool joinButtonPressed, bool rightButtonPressed, bool leftButtonPressed)
	{
		if(!selectButtonPressed && !cancelButtonPressed && !joinButtonPressed && !rightButtonPressed && !leftButtonPressed)
			return;

		switch(playerMenuStage)
		{
		case 0: //Join game - choose characters
			if(joinButtonPressed)
				PlayerJoinsGame();
			break;
		case 1:
			break;
		case 2: //Find and choose character - choose color
			if(selectButtonPressed)
				PlayerSelectsCharacterColor();	
			else if(cancelButtonPressed)
				PlayerLeavesCharacterColorSelection();
			else if(rightButtonPressed)
				PlayerIncreasesCharacterColor();
			else if(leftButtonPressed)
				PlayerDecreasesCharacterColor();
			break;
		case 3:
			break;
		case 4: //Player has selected character and color - press cancel to go back
			if(cancelButtonPressed)
				PlayerIsNotReady();	
			break;
		default:
			Debug.LogError("Error - player is at incorrect menu stage, go find the error");
			break;
		}
	}

	private void PlayerJoinsGame()
	{
		playerJoinText.SetActive(false);
		playerCharacterBody.SetActive(true);
		playerCharacterEyes.SetActive(true);
		playerCharacterColorText.SetActive(true);
		playerChooseCharacterColorText.SetActive(true);
		UpdatePlayerColorGUI();
		playerInteracting = true;

		// Jumps straight to stage 2, and the picker opens on the colour already held in
		// playerColor.
		playerMenuStage = 2;
	}

	private void PlayerSelectsCharacterColor()
	{
		playerCharacterColorText.SetActive(false);
		playerChooseCharacterColorText.SetActive(false);
		playerReadyText.SetActive(true);

		playerMenuStage = 4;
		playerInteracting = false;
	}

	private void PlayerLeavesCharacterColorSelection()
	{
		playerCharacterBody.SetActive(false);
		playerCharacterEyes.SetActive(false);
		playerCharacterColorText.SetActive(false);
		playerChooseCharacterColorText.SetActive(false);
		playerJoinText.SetActive(true);
		playerInteracting = false;

		playerMenuStage = 0;
	}

	private void PlayerIncreasesCharacterColor()
	{
		playerColor++;
		// Wraps forward: with 8 colours, 7 becomes 8, which is above 7, so it resets to 0.
		if(playerColor > GameData.numberOfCharacterColors-1)
			playerColor = 0;

		UpdatePlayerColorGUI();
	}

	private void PlayerDecreasesCharacterColor()
	{
		playerColor--;
		// Wraps backward: with 8 colours, 0 becomes -1 and is set to 7.
		if(playerColor < 0)
			playerColor = GameData.numberOfCharacterColors-1;

		UpdatePlayerColorGUI();
	}

	private void PlayerIsNotReady()
	{
		playerReadyText.SetActive(false);
		playerCharacterColorText.SetActive(true);
		playerChooseCharacterColorText.SetActive(true);
		UpdatePlayerColorGUI();

		playerMenuStage = 2;
		playerInteracting = true;
	}

	private void UpdatePlayerColorGUI()
	{
		playerCharacterBody.GetComponent<Image>().color = GameData.GetColor(playerColor);
		playerCharacterColorText.GetComponent<Text>().text = GameData.GetColorName(playerColor) + " CHARACTER";
		playerCharacterColorText.GetComponent<Text>().color = GameData.GetColor(playerColor);
	}

	private void LoadLevel()
	{
		// Clears any other pending Invoke on this component before the scene switch.
		CancelInvoke();
		GameData.ResetMutators();
		GameData.ResetSingleplayerVariables();
		GameData.loadScene = "Singleplayer_Level_Wasteland";
		SceneManager.LoadScene("Load");
	}

	private void InitMenu()
	{
		if(menuInit)
			return;

		menuInit = true;

		player1Input = ReInput.players.GetPlayer(0);
	}

	private void UpdatePlayerControls(bool activate)
	{
		player1Input.controllers.maps.SetMapsEnabled (activate, "Menu");
	}

	private void UpdateStartText()
	{
		if(playerMenuStage == 4 && !playerInteracting)
			startText.SetActive(true);
		else
			startText.SetActive(false);
	}

	private void StartLoadingLevel()
	{
		UpdatePlayerControls(false);

		if(GameData.mousePlatform)
			Cursor.visible = false;
		
		if(EventSystem.current != null)
			EventSystem.current.gameObject.SetActive(false);
		
		gameStarting = true;
		// Invoke counts scaled time, so at a time scale of 0 the two-second delay would never end;
		// setting 1 lets LoadLevel fire.
		Time.timeScale = 1f;
		FadeControl.instance.FadeOut();
		MainMenuControl.instance.FadeMusicOut();
		// The delay lets the screen fade and the music fade-out run first; OnDisable cancels it if
		// the menu closes in the meantime.
		Invoke("LoadLevel", 2f);
	}

	/// <summary>
	/// Called to apply game data dedicated arrays with the relevent singleplayer information.
	/// </summary>
	private void ApplySettings()
	{
		// Clears four slots of both arrays, so afterwards only slot 0 is marked active and no bot
		// stays active.
		for(int i = 0; i < 4; i++) //Reset arrays
		{
			GameData.playersActive[i] = false;
			GameData.botsActive[i] = false;
		}

		GameData.playersActive[0] = true;
		GameData.characterColorNumber[0] = playerColor;
	}

	private void OnDisable()
	{
		// Stops a pending LoadLevel if this menu is disabled during the fade.
		CancelInvoke();
	}
}
