/*
 * Keeps every per-match tally for one level (character and team scores, kills and deaths, King of
 * the Hill seconds and a shared timer) and mirrors them onto UI Text elements, choosing its
 * behaviour from GameData.gameMode and GameData.multiplayerMatchType. Gameplay code reports events
 * through the public Update* methods on the static instance. Those methods add to the arrays,
 * refresh the labels and, once a limit or a last survivor is reached, pick a winner through one of
 * the GameOver* methods. Every GameOver path except a non-final arena gods round ends in
 * MatchOver, which clears LevelControl.instance.levelOngoing so that later reports and Update are
 * ignored, then schedules the winner camera and LevelControl's end screen by method name. Start
 * must run before ResetStats, HideStats or any update, because it allocates the arrays they index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Most methods read GameData statics and LevelControl.instance directly instead of taking
/// parameters, so both must describe the current match before any score, kill or stock report
/// arrives.
/// </summary>
public class ScoreController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy only while it still points at this object, so
    /// destroying an older controller cannot wipe a newer one.
    /// </summary>
    public static ScoreController instance;

    // Used to update values in game
    [HideInInspector]
    public int[] characterScores, characterKills, characterDeaths, teamScores, teamKills, teamDeaths;

    // Versus Mode GUI
    [Header("Versus Mode GUI")]
    public GameObject scoreCanvas;
    /// <summary>
    /// Four labels indexed by character number, next to four team labels indexed by team number.
    /// ResetStats sets their colour and visibility, and UpdateGameOverVersusModeTeamStats reads
    /// whether a team label is active to decide which team rows appear on the game over screen.
    /// </summary>
    public Text[] characterScoresGUI;
    public Text[] teamScoresGUI;
    /// <summary>
    /// Written only by UpdateTime, which shows either the melee countdown or the singleplayer
    /// timer.
    /// </summary>
    public Text scoreTimerText;

    // Versus Mode Game Over Stats
    [Header("Versus Mode Game Over Stats")]
    public Text versusModeWinnerText;
    /// <summary>
    /// Each row needs Text components on its first four children: name, kills, deaths, and kills
    /// minus deaths.
    /// </summary>
    public GameObject[] gameOverVersusModeCharacterStats;
    public GameObject[] gameOverVersusModeTeamStats;
    public GameObject gameOverVersusModeStatsSeparator;

    // Versus Mode Points Based Game Over Stats
    [Header("Versus Mode Points Based Game Over Stats")]
    public Text versusModePointsBasedWinnerText;
    /// <summary>
    /// Each row needs Text components on its first five children: name, score, kills, deaths, and
    /// kills minus deaths. Singleplayer reuses row 0 of this table for its own summary.
    /// </summary>
    public GameObject[] gameOverVersusModePointsBasedCharacterStats;
    public GameObject[] gameOverVersusModePointsBasedTeamStats;
    public GameObject gameOverVersusModePointsBasedStatsSeparator;

    // Survival GUI
    [Header("Survival Mode GUI")]
    public GameObject survivalCanvas;
    /// <summary>
    /// Written by UpdateSurvivalWaveNumber, which ResetStats calls with wave 1 for survival
    /// matches.
    /// </summary>
    public Text waveNumberText;
    /// <summary>
    /// Starts as "0" in Start, takes whatever string UpdateLivesNumber passes, and is emptied when
    /// the survival game over screen is filled.
    /// </summary>
    public Text survivalLivesText;

    // Survival Mode Game Over Stats
    [Header("Survival Mode Game Over Stats")]
    public Text survivalModeOverText;
    /// <summary>
    /// Rows laid out like the elimination rows with four Text children; UpdateGameOverSurvivalMode
    /// fills them only for human players.
    /// </summary>
    public GameObject[] gameOverSurvivalModeCharacterStats;

    // Winner
    Transform winner;

    // King of The Hill Scores
    float[] kingOfTheHillScores;
    /// <summary>
    /// Held as floats so the fractions added each frame from Time.deltaTime accumulate; the int
    /// score arrays receive only the truncated whole seconds.
    /// </summary>
    float[] kingOfTheHillTeamScores;
    /// <summary>
    /// Whole seconds a King of the Hill side must hold the hill. Start sets it to the match limit
    /// times ten, so a limit of 5 means 50 seconds.
    /// </summary>
    int kingOfTheHillScoreLimit;

    // Timer & Has Singleplayer Game Mode Completed
    float timer;
    /// <summary>
    /// Set only by GameCompletedSingleplayerMode. It decides which LevelControl method
    /// CallSingleplayerGameOverLevelControl calls and whether the summary shows the completion
    /// time.
    /// </summary>
    bool singleplayerModeCompleted;
    /// <summary>
    /// Latches the 150-second ghost spawn so it fires once per level; ResetStats clears it again.
    /// </summary>
    bool singleplayerGhostsSpawnStarted;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        // Awake runs before any Start, so other objects can already reach the controller through
        // instance in their own Start.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Every array gets four slots. Character arrays are indexed by character number 0 to 3 and
        // team arrays by team number 0 to 3, so any index outside that range throws.
        characterScores = new int[4];
        characterKills = new int[4];
        characterDeaths = new int[4];

        teamScores = new int[4];
        teamKills = new int[4];
        teamDeaths = new int[4];

        // The float accumulators match the four int slots so King of the Hill time can be
        // converted slot by slot in Update.
        kingOfTheHillScores = new float[4];
        kingOfTheHillTeamScores = new float[4];
        kingOfTheHillScoreLimit = GameData.multiplayerMatchLimit * 10; // Score tracking (in seconds)

        // Cleared at start; only the melee countdown and the singleplayer timer write to it later.
        scoreTimerText.text = string.Empty;

        survivalLivesText.text = "0";

        // Both canvases start hidden and the switch below turns on at most one of them; sandbox
        // shows neither.
        scoreCanvas.SetActive(false);
        survivalCanvas.SetActive(false);

        switch (GameData.gameMode)
        {
            case GameData.GameMode.sandbox:
                break;

            case GameData.GameMode.multiplayer:
                // Every versus match type except survival uses the score canvas; survival has its
                // own canvas with wave and lives labels.
                if (GameData.multiplayerMatchType == GameData.MatchType.score ||
                    GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                    GameData.multiplayerMatchType == GameData.MatchType.stock ||
                    GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                    GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                    GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
                    GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
                {
                    scoreCanvas.SetActive(true);
                }
                else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
                {
                    survivalCanvas.SetActive(true);
                }
                else { Debug.LogError("Code should not reach here"); }
                break;

            case GameData.GameMode.minigames:
                // Akuto is in this list so its letter strings, which are written into the
                // character score labels, are visible.
                if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
                    GameData.multiplayerMatchType == GameData.MatchType.targets ||
                    GameData.multiplayerMatchType == GameData.MatchType.akuto ||
                    GameData.multiplayerMatchType == GameData.MatchType.melee ||
                    GameData.multiplayerMatchType == GameData.MatchType.starboy)
                {
                    scoreCanvas.SetActive(true);
                }
                break;

            case GameData.GameMode.singleplayer:
                // Singleplayer needs the score canvas because character label 0 shows the
                // remaining lives.
                scoreCanvas.SetActive(true);
                break;

            case GameData.GameMode.demo:
                // Demo shows scores only for score matches, the one demo type UpdateScore handles.
                if (GameData.multiplayerMatchType == GameData.MatchType.score)
                {
                    scoreCanvas.SetActive(true);
                }
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing advances between levels or after MatchOver has cleared levelOngoing, which also
        // stops the game over calls below from firing again on the next frame.
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
            {
                // king is tested as a reference, so while nobody holds the hill no time is added.
                // kingsNumber indexes the character arrays and kingsTeam the team arrays.
                if (LevelControl.instance.king)
                {
                    // Tracks score
                    kingOfTheHillScores[LevelControl.instance.kingsNumber] += Time.deltaTime;
                    // Truncation means an accumulated 12.98 seconds still shows as 12, so the
                    // label and the limit check below advance only on whole seconds.
                    characterScores[LevelControl.instance.kingsNumber] = (int)kingOfTheHillScores[LevelControl.instance.kingsNumber];

                    if (GameData.teamMode)
                    {
                        // Team time adds up in its own float slot, indexed by the king's team number.
                        // The team score is its whole-second part.
                        kingOfTheHillTeamScores[LevelControl.instance.kingsTeam] += Time.deltaTime;
                        teamScores[LevelControl.instance.kingsTeam] = (int)kingOfTheHillTeamScores[LevelControl.instance.kingsTeam];
                        teamScoresGUI[LevelControl.instance.kingsTeam].text = teamScores[LevelControl.instance.kingsTeam].ToString();

                        // With a limit of 50, the match ends on the first frame that the team's
                        // accumulated float reaches 50.0.
                        if (teamScores[LevelControl.instance.kingsTeam] >= kingOfTheHillScoreLimit)
                        {
                            // Passes this component's own transform as the winner candidate.
                            // GameOverVersusScoreModeShowScore keeps a candidate only if it is
                            // tagged Player or Bot; otherwise it searches the characters list
                            // itself.
                            GameOverVersusScoreModeShowScore(LevelControl.instance.kingsTeam, transform); // Wait on the camera to get the winner after the final King of The Hill point has been added
                        }
                    }
                    else
                    {
                        // Free-for-all King of the Hill refreshes only the current king's label
                        // each frame.
                        characterScoresGUI[LevelControl.instance.kingsNumber].text = characterScores[LevelControl.instance.kingsNumber].ToString();

                        if (characterScores[LevelControl.instance.kingsNumber] >= kingOfTheHillScoreLimit)
                        {
                            GameOverVersusScoreModeShowScore(LevelControl.instance.kingsNumber, transform); // Wait on the camera to get the winner after the final King of The Hill point has been added
                        }
                    }
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.melee)
            {
                // Melee counts down from the value set in ResetStats. When it reaches zero or
                // below, GameOverMeleeMode picks the winner and the label is pinned at zero;
                // because MatchOver then clears levelOngoing, this branch runs only once.
                if (timer > 0)
                {
                    timer -= Time.deltaTime;
                    UpdateTime(timer);
                }
                else
                {
                    GameOverMeleeMode();
                    timer = 0f;
                    UpdateTime(timer);
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // In singleplayer the same timer counts up; it later sets the area bonus in
            // AreaCompletedSingleplayerGameMode and is passed on to LevelControl at game over.
            timer += Time.deltaTime;

            // Once 150 seconds have passed in an area, ghost bots start spawning through
            // LevelControl and a pooled sound object plays the ghost spawn clip.
            if (!singleplayerGhostsSpawnStarted && timer > 150f)
            {
                singleplayerGhostsSpawnStarted = true; // Prevent running this code multiple times
                LevelControl.instance.StartSingleplayerGhostBotSpawns();

                GameObject soundEffect = ObjectPooler.instance.GetSoundEffectControl();
                soundEffect.SetActive(true);
                soundEffect.GetComponent<SoundEffectController>().SoundEffectInitSetup(SingleplayerObjectPooler.instance.ghostSpawnAudio);
            }
        }
    }

    // Used to hide all versus mode score statistics at the beginning of a level
    public void HideStats()
    {
        // The loop bound comes from characterScores, so Start must already have run. The loop
        // hides both character and team labels but leaves the stored values untouched.
        for (int i = 0; i < characterScores.Length; i++)
        {
            characterScoresGUI[i].gameObject.SetActive(false);
            teamScoresGUI[i].gameObject.SetActive(false);
        }
    }

    // Used to reset all versus mode score statistics
    public void ResetStats()
    {
        // Reset winner transform
        winner = null;

        // Singleplayer flags are cleared in every mode, so the ghost spawn can fire again and a
        // new game over starts as not completed.
        singleplayerModeCompleted = false;
        singleplayerGhostsSpawnStarted = false;

        // Must run before the arena gods restore further down, which adds each member's saved
        // kills and deaths into the team totals and so needs them to start at zero.
        ResetKillsDeaths(); // Also resets kills and deaths for all Versus Modes

        // Scores are zeroed per mode. Stock is not in the multiplayer list here because the
        // display loop below sets stock scores to the match limit for every active slot.
        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
            for (int i = 0; i < characterScores.Length; i++) { characterScores[i] = 0; }
        }
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
                GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                // Always starts at 0
                for (int i = 0; i < characterScores.Length; i++)
                {
                    characterScores[i] = 0;
                    teamScores[i] = 0;

                    // The King of the Hill accumulators are cleared for every listed match type,
                    // so a later King of the Hill match never inherits seconds.
                    kingOfTheHillScores[i] = 0f;
                    kingOfTheHillTeamScores[i] = 0f;
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            for (int i = 0; i < characterScores.Length; i++)
            {
                characterScores[i] = 0;
                teamScores[i] = 0;
            }
        }
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score)
            {
                for (int i = 0; i < characterScores.Length; i++)
                {
                    characterScores[i] = 0;
                    teamScores[i] = 0;
                }
            }
        }

        // Update all character and team versus mode score text
        for (int i = 0; i < characterScores.Length; i++)
        {
            // Every label is first recoloured and hidden; the per-mode branches below then show
            // only the slots belonging to active players or bots.
            characterScoresGUI[i].color = GameData.GetColor(GameData.characterColorNumber[i]);
            characterScoresGUI[i].gameObject.SetActive(false);

            // Team labels use the team index directly as a colour number, while character labels
            // go through characterColorNumber.
            teamScoresGUI[i].color = GameData.GetColor(i);
            teamScoresGUI[i].gameObject.SetActive(false);
        }

        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
        }
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
                GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                // In team mode the label of each team that has at least one active player or bot
                // is shown. Several characters on one team write the same label, which is harmless
                // because they write the same value.
                if (GameData.teamMode)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (GameData.playersActive[i] || GameData.botsActive[i])
                        {
                            teamScoresGUI[GameData.characterTeams[i]].gameObject.SetActive(true);
                            
                            if (GameData.multiplayerMatchType == GameData.MatchType.stock)
                            {
                                // In stock mode the score is the number of lives left: each active
                                // side starts at the match limit and UpdateStock counts down. With
                                // a limit of 3, every shown label starts at "3".
                                teamScores[GameData.characterTeams[i]] = GameData.multiplayerMatchLimit;
                            }

                            teamScoresGUI[GameData.characterTeams[i]].text = teamScores[GameData.characterTeams[i]].ToString();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (GameData.playersActive[i] || GameData.botsActive[i])
                        {
                            characterScoresGUI[i].gameObject.SetActive(true);
                            
                            if (GameData.multiplayerMatchType == GameData.MatchType.stock)
                            {
                                characterScores[i] = GameData.multiplayerMatchLimit;
                            }

                            characterScoresGUI[i].text = characterScores[i].ToString();
                        }
                    }
                }

                // When arena gods continues into another level, the values saved by
                // StoreScoreAcrossLevels overwrite the zeros set above. Team kills and deaths are
                // rebuilt by summing each member's saved totals; two teammates with 2 and 3 saved
                // kills give their team 5.
                if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods && GameData.arenaGodsModeActive)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (GameData.playersActive[i] || GameData.botsActive[i])
                        {
                            characterScores[i] = GameData.arenaGodsModeCharacterScores[i];
                            characterKills[i] = GameData.characterKills[i];
                            characterDeaths[i] = GameData.characterDeaths[i];
                            characterScoresGUI[i].text = characterScores[i].ToString();

                            if (GameData.teamMode)
                            {
                                teamScores[GameData.characterTeams[i]] = GameData.arenaGodsModeTeamScores[GameData.characterTeams[i]];
                                teamKills[GameData.characterTeams[i]] += GameData.characterKills[i];
                                teamDeaths[GameData.characterTeams[i]] += GameData.characterDeaths[i];
                                teamScoresGUI[GameData.characterTeams[i]].text = teamScores[GameData.characterTeams[i]].ToString();
                            }
                        }
                    }
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                // Survival starts at wave 1 without firing the canvas animation.
                UpdateSurvivalWaveNumber(1, false);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            // Versus Modes start at 0 for both characters & teams
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
            {
                // Soccer always shows the first two team labels, for the two sides of the pitch.
                for (int i = 0; i < 2; i++)
                {
                    teamScoresGUI[i].gameObject.SetActive(true);
                    teamScoresGUI[GameData.characterTeams[i]].text = teamScores[GameData.characterTeams[i]].ToString();
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.targets ||
                     GameData.multiplayerMatchType == GameData.MatchType.melee ||
                     GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (GameData.teamMode)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (GameData.playersActive[i] || GameData.botsActive[i])
                        {
                            teamScoresGUI[GameData.characterTeams[i]].gameObject.SetActive(true);
                            teamScoresGUI[GameData.characterTeams[i]].text = teamScores[GameData.characterTeams[i]].ToString();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (GameData.playersActive[i] || GameData.botsActive[i])
                        {
                            characterScoresGUI[i].gameObject.SetActive(true);
                            characterScoresGUI[i].text = characterScores[i].ToString();
                        }
                    }
                }

                // SPECIFIC MINI GAMES
                if (GameData.multiplayerMatchType == GameData.MatchType.melee)
                {
                    // Melee lasts fifteen seconds per match limit unit; a limit of 4 gives 60
                    // seconds, shown as "01 : 00".
                    timer = GameData.multiplayerMatchLimit * 15;
                    UpdateTime(timer);
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                // Currently unused letters for each character & team
                for (int i = 0; i < 4; i++)
                {
                    if (GameData.playersActive[i] || GameData.botsActive[i])
                    {
                        characterScoresGUI[i].gameObject.SetActive(true);
                        // Uses the same nine-character pattern that UpdateAkutoMinigamesScore
                        // rebuilds, with every letter slot still empty.
                        characterScoresGUI[i].text = "_-_-_-_-_";
                    }
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // Singleplayer uses the first character label for the player's lives instead of a
            // score.
            characterScoresGUI[0].gameObject.SetActive(true);
            characterScoresGUI[0].text = GameData.singleplayerPlayerLives.ToString();
        }
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (GameData.playersActive[i] || GameData.botsActive[i])
                    {
                        characterScoresGUI[i].gameObject.SetActive(true);

                        if (GameData.multiplayerMatchType == GameData.MatchType.stock)
                        {
                            characterScores[i] = GameData.multiplayerMatchLimit;
                        }

                        characterScoresGUI[i].text = characterScores[i].ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears all four slots of the character and team kill and death arrays. ResetStats calls it
    /// whatever the game mode.
    /// </summary>
    void ResetKillsDeaths()
    {
        for (int i = 0; i < 4; i++)
        {
            characterKills[i] = 0;
            characterDeaths[i] = 0;
            teamKills[i] = 0;
            teamDeaths[i] = 0;
        }
    }

    // Used in Versus Mode and Demo GameObject: PlayerController/BotController
    public void UpdateKills(int characterNumber, int teamNumber, int addKillAmount)
    {
        // Kills are counted in every mode. Only multiplayer arena gods also checks for a round
        // result here. addKillAmount is added as given, whatever its sign.
        characterKills[characterNumber] += addKillAmount;

        // Team totals accept only teams 0 to 3, so a team number of 4 or a negative number leaves
        // them unchanged.
        if (GameData.teamMode && teamNumber >= 0 && teamNumber <= 3) // Team number 4 is NPC
        {
            teamKills[teamNumber] += addKillAmount;
        }

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                ArenaGodsWinnerCheck(characterNumber, teamNumber);
            }
        }
    }

    public void UpdateDeaths(int characterNumber, int teamNumber)
    {
        // Deaths are counted in every mode; the team filter below matches the one in UpdateKills.
        characterDeaths[characterNumber]++;

        if (GameData.teamMode && teamNumber >= 0 && teamNumber <= 3) // Team number 4 is NPC
        {
            teamDeaths[teamNumber]++;
        }

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                // A death has no killer, so -8 is passed for both numbers. GameOverArenaGodsMode
                // recognises that pair and substitutes the first surviving character it finds.
                ArenaGodsWinnerCheck(-8, -8);
            }
        }
    }

    // Used when a character scores for Versus Mode and Demo
    public void UpdateScore(int characterNumber, int newScoreAmount, int teamNumber, Transform character)
    {
        // Ignored once the level has ended, so hits landing after a win cannot add points or start
        // a second game over.
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
                GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                if (GameData.teamMode)
                {
                    // In team mode only capture the flag also credits the scoring character, whose
                    // total the points-based stats rows show later.
                    teamScores[teamNumber] += newScoreAmount;

                    if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                    {
                        characterScores[characterNumber] += newScoreAmount;
                    }

                    // Negative amounts are accepted and the total is floored at zero: 1 plus -3
                    // becomes 0.
                    if (teamScores[teamNumber] < 0) { teamScores[teamNumber] = 0; } //Prevents score going below 0

                    teamScoresGUI[teamNumber].text = teamScores[teamNumber].ToString();

                    // With a limit of 10, a team on 9 that scores 2 reaches 11 and ends the match.
                    // Capture the flag ends on the points-based screen and the other types go
                    // through GameOverVersusScoreMode.
                    if (teamScores[teamNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over in Versus Mode
                    {
                        if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                        {
                            GameOverVersusScoreModeShowScore(teamNumber, character);
                        }
                        else
                        {
                            GameOverVersusScoreMode(characterNumber, teamNumber, character);
                        }
                    }
                }
                else
                {
                    // The free-for-all branch follows the same rules, using the character's own
                    // total.
                    characterScores[characterNumber] += newScoreAmount;

                    if (characterScores[characterNumber] < 0) { characterScores[characterNumber] = 0; } //Prevents score going below 0

                    characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();

                    if (characterScores[characterNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over in Versus Mode
                    {
                        if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                        {
                            GameOverVersusScoreModeShowScore(characterNumber, character);
                        }
                        else
                        {
                            GameOverVersusScoreMode(characterNumber, teamNumber, character);
                        }
                    }
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            // Melee scores have no limit here; the match ends only when the Update countdown runs
            // out. In team mode the character total is still kept but only the team label is
            // refreshed.
            if (GameData.multiplayerMatchType == GameData.MatchType.melee)
            {
                if (GameData.teamMode)
                {
                    teamScores[teamNumber] += newScoreAmount;
                    teamScoresGUI[teamNumber].text = teamScores[teamNumber].ToString();
                    characterScores[characterNumber] += newScoreAmount;
                }
                else
                {
                    characterScores[characterNumber] += newScoreAmount;
                    characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            // Demo scores only free-for-all score matches; any other demo setup ignores the call.
            if (GameData.multiplayerMatchType == GameData.MatchType.score && !GameData.teamMode)
            {
                characterScores[characterNumber] += newScoreAmount;

                if (characterScores[characterNumber] < 0) { characterScores[characterNumber] = 0; } //Prevents score going below 0

                characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();

                if (characterScores[characterNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over in Versus Mode
                {
                    GameOverVersusScoreMode(characterNumber, teamNumber, character);
                }
            }
        }
    }

    // Used when a character loses a stock in Versus Mode, not NPC
    public void UpdateStock(int characterNumber, int teamNumber)
    {
        // Stock scores are lives, so this method only subtracts. It is ignored after the level has
        // ended and outside multiplayer stock matches.
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.stock)
            {
                if (GameData.teamMode)
                {
                    teamScores[teamNumber]--;

                    // The floor at zero means a team that is already out stays at 0 and passes the
                    // check below again.
                    if (teamScores[teamNumber] < 0) { teamScores[teamNumber] = 0; } //Prevents score going below 0

                    teamScoresGUI[teamNumber].text = teamScores[teamNumber].ToString();

                    // A team reaching zero ends the match only when fewer than two sides remain. A
                    // side counts if its stock is above zero or if it still has a character in the
                    // scene that is not dead, which covers a team whose lives are spent but whose
                    // last member is still standing.
                    if (teamScores[teamNumber] == 0) // Determine if game is over in Versus Mode
                    {
                        int characterTeamsAlive = 0;
                        int teamNumberWinner = 0;

                        // Indexed by team number, so every team number reaching this code,
                        // including those read from the characters, must be 0 to 3.
                        bool[] teamNumberWinnerFound = new bool[4];
                        System.Array.Clear(teamNumberWinnerFound, 0, teamNumberWinnerFound.Length);

                        for (int i = 0; i < 4; i++)
                        {
                            if (teamScores[i] > 0 && !teamNumberWinnerFound[i])
                            {
                                teamNumberWinnerFound[i] = true;
                                characterTeamsAlive++;
                                teamNumberWinner = i;
                            }

                            // Two sides still in play are enough to continue, so the scan stops as
                            // soon as the count reaches 2.
                            if (characterTeamsAlive == 2) { return; } // Do not end yet
                        }

                        // Non-null entries of the characters array are checked by tag and state;
                        // only Player- or Bot-tagged characters that are not dead add their team.
                        for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                        {
                            if (LevelControl.instance.characters[i])
                            {
                                if (LevelControl.instance.characters[i].CompareTag("Player") && LevelControl.instance.characters[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead)
                                {
                                    if (!teamNumberWinnerFound[LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber])
                                    {
                                        teamNumberWinnerFound[LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber] = true;
                                        characterTeamsAlive++;
                                        teamNumberWinner = LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber;
                                    }
                                }
                                else if (LevelControl.instance.characters[i].CompareTag("Bot") && LevelControl.instance.characters[i].GetComponent<BotController>().state != GameData.CharacterState.dead)
                                {
                                    if (!teamNumberWinnerFound[LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber])
                                    {
                                        teamNumberWinnerFound[LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber] = true;
                                        characterTeamsAlive++;
                                        teamNumberWinner = LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber;
                                    }
                                }
                            }

                            if (characterTeamsAlive == 2) { return; } // Do not end yet
                        }

                        // If all characters are in same team, then end round, otherwise there was a stock bug
                        if (characterTeamsAlive == 1)
                        {
                            // Exactly one side remaining wins; finding none only logs an error.
                            GameOverVersusStockMode(teamNumberWinner);
                        }
                        else { Debug.LogError("This code should not be reached"); }
                    }
                }
                else
                {
                    // In free-for-all stock the character's lives go down by one and the label is
                    // refreshed before the remaining lives are counted.
                    characterScores[characterNumber]--;

                    characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();

                    if (characterScores[characterNumber] == 0) // Determine if game is over in Versus Mode
                    {
                        int charactersAlive = 0;
                        int characterNumberWinner = 0;

                        // With lives [0, 2, 0, 0] after the decrement, slot 1 is the only one left
                        // and wins; with [0, 2, 1, 0] the scan stops at the second survivor and
                        // the match goes on.
                        for (int i = 0; i < characterScores.Length; i++)
                        {
                            if (characterScores[i] > 0)
                            {
                                charactersAlive++;
                                characterNumberWinner = i;
                            }

                            if (charactersAlive == 2) { return; } // Do not end yet
                        }

                        if (charactersAlive == 1)
                        {
                            GameOverVersusStockMode(characterNumberWinner);
                        }
                        else if (charactersAlive == 0)
                        {
                            Debug.LogError("This code should not be reached");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks which game over table to fill: option 2 is the points-based table with a score column,
    /// option 1 the elimination table. Multiplayer types outside the list (score and stock among
    /// them) use option 1, and so does akuto. Any other mode leaves option 0 and only logs an
    /// error.
    /// </summary>
    public void UpdateGameOverVersusModeCharacterStats()
    {
        // Determines which of the two options to use based off GameData
        int option = 0;

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag || 
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                option = 2; // Points Based Mode
            }
            else
            {
                option = 1; // Elimination Based Mode
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
                GameData.multiplayerMatchType == GameData.MatchType.targets ||
                GameData.multiplayerMatchType == GameData.MatchType.melee ||
                GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                option = 2;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                option = 1;
            }
        }

        switch (option)
        {
            case 1:
                // Player slots are labelled as players and bot slots as bots; a slot that is
                // neither has its row hidden.
                for (int i = 0; i < 4; i++)
                {
                    if (GameData.playersActive[i]) { UpdateCharacterStatTextVersusMode(i, true); }
                    else if (GameData.botsActive[i]) { UpdateCharacterStatTextVersusMode(i, false); }
                    else { gameOverVersusModeCharacterStats[i].SetActive(false); }
                }
                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    if (GameData.playersActive[i]) { UpdateCharacterStatTextVersusModePointsBased(i, true); }
                    else if (GameData.botsActive[i]) { UpdateCharacterStatTextVersusModePointsBased(i, false); }
                    else { gameOverVersusModePointsBasedCharacterStats[i].SetActive(false); }
                }
                break;
            default:
                Debug.LogError("This code should not be reached");
                break;
        }
    }

    /// <summary>
    /// Uses the same option choice as the character table, so both tables come from the same
    /// layout.
    /// </summary>
    public void UpdateGameOverVersusModeTeamStats()
    {
        // Determines which of the two options to use based off GameData
        int option = 0;

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                option = 2; // Points Based Mode
            }
            else
            {
                option = 1; // Elimination Based Mode
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
                GameData.multiplayerMatchType == GameData.MatchType.targets ||
                GameData.multiplayerMatchType == GameData.MatchType.melee ||
                GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                option = 2;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                option = 1;
            }
        }

        switch (option)
        {
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    // Team rows appear only in team mode and only for teams whose score label
                    // ResetStats made active, so this must run while the level's labels are still
                    // set up, before HideStats or the next ResetStats.
                    if (GameData.teamMode && teamScoresGUI[i].gameObject.activeInHierarchy) { UpdateTeamStatTextVersusMode(i); }
                    else { gameOverVersusModeTeamStats[i].SetActive(false); }
                }

                // Outside team mode there are no team rows, so the separator between the two
                // blocks is hidden.
                if (!GameData.teamMode)
                {
                    gameOverVersusModeStatsSeparator.SetActive(false);
                }
                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    if (GameData.teamMode && teamScoresGUI[i].gameObject.activeInHierarchy) { UpdateTeamStatTextVersusModePointsBased(i); }
                    else { gameOverVersusModePointsBasedTeamStats[i].SetActive(false); }
                }

                if (!GameData.teamMode)
                {
                    gameOverVersusModePointsBasedStatsSeparator.SetActive(false);
                }
                break;
            default:
                Debug.LogError("This code should not be reached");
                break;
        }
    }

    /// <summary>
    /// Fills one elimination row. Child 0 gets the one-based name, so slot 0 reads "PLAYER 1".
    /// Children 1 to 3 get kills, deaths and their difference: 7 kills and 3 deaths show "4". All
    /// four children are then tinted with the character's colour.
    /// </summary>
    void UpdateCharacterStatTextVersusMode(int characterNumber, bool isPlayer)
    {
        gameOverVersusModeCharacterStats[characterNumber].SetActive(true);

        if (isPlayer)
        {
            gameOverVersusModeCharacterStats[characterNumber].transform.GetChild(0).GetComponent<Text>().text = "PLAYER " + (characterNumber + 1);
        }
        else
        {
            gameOverVersusModeCharacterStats[characterNumber].transform.GetChild(0).GetComponent<Text>().text = "BOT " + (characterNumber + 1);
        }

        gameOverVersusModeCharacterStats[characterNumber].transform.GetChild(1).GetComponent<Text>().text = characterKills[characterNumber].ToString();
        gameOverVersusModeCharacterStats[characterNumber].transform.GetChild(2).GetComponent<Text>().text = characterDeaths[characterNumber].ToString();
        gameOverVersusModeCharacterStats[characterNumber].transform.GetChild(3).GetComponent<Text>().text = (characterKills[characterNumber] - characterDeaths[characterNumber]).ToString();

        for (int i = 0; i < 4; i++)
        {
            gameOverVersusModeCharacterStats[characterNumber].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(GameData.characterColorNumber[characterNumber]);
        }
    }

    /// <summary>
    /// The team version names the row from GetColorName plus " TEAM" and tints all four children
    /// with the team's own colour index.
    /// </summary>
    void UpdateTeamStatTextVersusMode(int teamNumber)
    {
        gameOverVersusModeTeamStats[teamNumber].SetActive(true);

        gameOverVersusModeTeamStats[teamNumber].transform.GetChild(0).GetComponent<Text>().text = GameData.GetColorName(teamNumber) + " TEAM";

        gameOverVersusModeTeamStats[teamNumber].transform.GetChild(1).GetComponent<Text>().text = teamKills[teamNumber].ToString();
        gameOverVersusModeTeamStats[teamNumber].transform.GetChild(2).GetComponent<Text>().text = teamDeaths[teamNumber].ToString();
        gameOverVersusModeTeamStats[teamNumber].transform.GetChild(3).GetComponent<Text>().text = (teamKills[teamNumber] - teamDeaths[teamNumber]).ToString();

        for (int i = 0; i < 4; i++)
        {
            gameOverVersusModeTeamStats[teamNumber].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(teamNumber);
        }
    }

    /// <summary>
    /// Points-based rows add a score column, so kills, deaths and their difference shift to
    /// children 2 to 4 and the colour loop covers five children.
    /// </summary>
    void UpdateCharacterStatTextVersusModePointsBased(int characterNumber, bool isPlayer)
    {
        gameOverVersusModePointsBasedCharacterStats[characterNumber].SetActive(true);

        if (isPlayer)
        {
            gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(0).GetComponent<Text>().text = "PLAYER " + (characterNumber + 1);
        }
        else
        {
            gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(0).GetComponent<Text>().text = "BOT " + (characterNumber + 1);
        }

        gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(1).GetComponent<Text>().text = characterScores[characterNumber].ToString();
        gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(2).GetComponent<Text>().text = characterKills[characterNumber].ToString();
        gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(3).GetComponent<Text>().text = characterDeaths[characterNumber].ToString();
        gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(4).GetComponent<Text>().text = (characterKills[characterNumber] - characterDeaths[characterNumber]).ToString();

        for (int i = 0; i < 5; i++)
        {
            gameOverVersusModePointsBasedCharacterStats[characterNumber].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(GameData.characterColorNumber[characterNumber]);
        }
    }

    /// <summary>
    /// Team points-based row: team score first, then summed kills, deaths and their difference, all
    /// in the team colour.
    /// </summary>
    void UpdateTeamStatTextVersusModePointsBased(int teamNumber)
    {
        gameOverVersusModePointsBasedTeamStats[teamNumber].SetActive(true);

        gameOverVersusModePointsBasedTeamStats[teamNumber].transform.GetChild(0).GetComponent<Text>().text = GameData.GetColorName(teamNumber) + " TEAM";

        gameOverVersusModePointsBasedTeamStats[teamNumber].transform.GetChild(1).GetComponent<Text>().text = teamScores[teamNumber].ToString();
        gameOverVersusModePointsBasedTeamStats[teamNumber].transform.GetChild(2).GetComponent<Text>().text = teamKills[teamNumber].ToString();
        gameOverVersusModePointsBasedTeamStats[teamNumber].transform.GetChild(3).GetComponent<Text>().text = teamDeaths[teamNumber].ToString();
        gameOverVersusModePointsBasedTeamStats[teamNumber].transform.GetChild(4).GetComponent<Text>().text = (teamKills[teamNumber] - teamDeaths[teamNumber]).ToString();

        for (int i = 0; i < 5; i++)
        {
            gameOverVersusModePointsBasedTeamStats[teamNumber].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(teamNumber);
        }
    }

    /// <summary>
    /// The number updates immediately; the Animator "Activate" trigger fires only when
    /// showSurvivalWave is true, which ResetStats avoids for wave 1.
    /// </summary>
    public void UpdateSurvivalWaveNumber(int newSurvivalWaveNumber, bool showSurvivalWave)
    {
        waveNumberText.text = newSurvivalWaveNumber.ToString();

        if (showSurvivalWave)
        {
            survivalCanvas.GetComponent<Animator>().SetTrigger("Activate");
        }
    }

    /// <summary>
    /// Takes a ready-made string, so the caller decides the formatting.
    /// </summary>
    public void UpdateLivesNumber(string newLivesNumber)
    {
        survivalLivesText.text = newLivesNumber;
    }

    /// <summary>
    /// Resets the survival canvas animator with its "Reset" trigger, empties the lives label, and
    /// fills stats rows for human players only; bot and empty slots are hidden alike.
    /// </summary>
    public void UpdateGameOverSurvivalMode()
    {
        survivalCanvas.GetComponent<Animator>().SetTrigger("Reset");

        survivalLivesText.text = string.Empty;

        for (int i = 0; i < 4; i++)
        {
            if (GameData.playersActive[i])
            {
                gameOverSurvivalModeCharacterStats[i].SetActive(true);
                gameOverSurvivalModeCharacterStats[i].transform.GetChild(0).GetComponent<Text>().text = "PLAYER " + (i + 1);
                gameOverSurvivalModeCharacterStats[i].transform.GetChild(1).GetComponent<Text>().text = characterKills[i].ToString();
                gameOverSurvivalModeCharacterStats[i].transform.GetChild(2).GetComponent<Text>().text = characterDeaths[i].ToString();
                gameOverSurvivalModeCharacterStats[i].transform.GetChild(3).GetComponent<Text>().text = (characterKills[i] - characterDeaths[i]).ToString();

                for (int k = 0; k < 4; k++)
                {
                    gameOverSurvivalModeCharacterStats[i].transform.GetChild(k).GetComponent<Text>().color = GameData.GetColor(GameData.characterColorNumber[i]);
                }
            }
            else { gameOverSurvivalModeCharacterStats[i].SetActive(false); }
        }
    }

    // Used when Mini Game characters score
    public void UpdateMinigamesScore(int characterNumber, int newScoreAmount, int teamNumber, Transform character)
    {
        // Handles soccer, targets and starboy, and only while a minigames level is running. Soccer
        // outside team mode changes nothing here.
        if (!LevelControl.instance.levelOngoing ||
            GameData.gameMode != GameData.GameMode.minigames)
        {
            return;
        }

        if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
        {
            if (GameData.teamMode)
            {
                // Soccer credits both the team and the scoring character, but only the team label
                // is shown.
                teamScores[teamNumber] += newScoreAmount;
                characterScores[characterNumber] += newScoreAmount;

                teamScoresGUI[teamNumber].text = teamScores[teamNumber].ToString();

                // The match ends when the team total reaches the match limit.
                if (teamScores[teamNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over
                {
                    Transform newWinner = character;

                    // When the scoring character's team differs from the team that received the
                    // point, the character is not used as the winner and a null candidate sends
                    // GameOverVersusScoreModeShowScore into its own search.
                    if (GameData.characterTeams[characterNumber] != teamNumber)
                    {
                        newWinner = null;
                    }

                    GameOverVersusScoreModeShowScore(teamNumber, newWinner);
                }
            }
        }
        else if (GameData.multiplayerMatchType == GameData.MatchType.targets)
        {
            if (GameData.teamMode)
            {
                teamScores[teamNumber] += newScoreAmount;
                characterScores[characterNumber] += newScoreAmount;

                teamScoresGUI[teamNumber].text = teamScores[teamNumber].ToString();

                if (teamScores[teamNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over
                {
                    Transform newWinner = character;

                    if (GameData.characterTeams[characterNumber] != teamNumber)
                    {
                        newWinner = null;
                    }

                    GameOverVersusScoreModeShowScore(teamNumber, newWinner);
                }
            }
            else
            {
                // Targets without teams ends the match when one character reaches the limit, with
                // that character as the camera target.
                characterScores[characterNumber] += newScoreAmount;

                characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();

                if (characterScores[characterNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over
                {
                    GameOverVersusScoreModeShowScore(characterNumber, character);
                }
            }
        }
        else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
        {
            // Starboy is always scored per character, whatever teamMode says.
            characterScores[characterNumber] += newScoreAmount;

            characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();

            if (characterScores[characterNumber] >= GameData.multiplayerMatchLimit) // Determine if game is over
            {
                GameOverVersusScoreModeShowScore(characterNumber, character);
            }
        }
    }

    // Used when Mini Game characters score for Akuto
    public void UpdateAkutoMinigamesScore(int characterNumber, bool[] newScoreAmount, Transform character)
    {
        // Only runs for akuto while the minigames level is ongoing.
        if (!LevelControl.instance.levelOngoing ||
            GameData.gameMode != GameData.GameMode.minigames ||
            GameData.multiplayerMatchType != GameData.MatchType.akuto)
        {
            return;
        }

        // This local shadows the winner field and only tracks whether all five flags are set.
        bool winner = true;
        characterScoresGUI[characterNumber].text = string.Empty;

        // newScoreAmount needs at least five entries. Each index maps to one letter shown when
        // set, or to "_" when not, with dashes between them: [true, false, true, false, false]
        // gives "A-_-U-_-_".
        for (int i = 0; i < 5; i++)
        {
            if (newScoreAmount[i])
            {
                switch (i)
                {
                    case 0:
                        characterScoresGUI[characterNumber].text += "A";
                        break;
                    case 1:
                        characterScoresGUI[characterNumber].text += "K";
                        break;
                    case 2:
                        characterScoresGUI[characterNumber].text += "U";
                        break;
                    case 3:
                        characterScoresGUI[characterNumber].text += "T";
                        break;
                    case 4:
                        characterScoresGUI[characterNumber].text += "O";
                        break;
                    default:
                        Debug.LogError("This code should not be reached");
                        break;
                }
            }
            else
            {
                characterScoresGUI[characterNumber].text += "_";
                winner = false;
            }

            if (i < 4)
            {
                characterScoresGUI[characterNumber].text += "-";
            }
        }

        if (winner)
        {
            // Akuto is played per character, so the character number is also passed as the team
            // number.
            GameOverVersusScoreMode(characterNumber, characterNumber, character);
        }
    }

    /// <summary>
    /// Decides the starboy result from LevelControl's alive count; it does nothing after the level
    /// has ended.
    /// </summary>
    public void StarboyCheckIfAnyoneIsAlive()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (LevelControl.instance.charactersAlive > 1)
        {
            // Keep on running
            return;
        }
        else if (LevelControl.instance.charactersAlive == 1)
        {
            // With one survivor, the match ends only when a living character's player or bot
            // number equals starkillerCharacterNumber; otherwise the loop finishes without ending
            // the match. Any entry not tagged Player is treated as a bot.
            for (int i = 0; i < LevelControl.instance.characters.Length; i++)
            {
                if (LevelControl.instance.characters[i])
                {
                    if (LevelControl.instance.characters[i].CompareTag("Player"))
                    {
                        if (LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber == LevelControl.instance.starkillerCharacterNumber)
                        {
                            GameOverVersusScoreModeShowScore(LevelControl.instance.starkillerCharacterNumber, LevelControl.instance.characters[i].transform);
                            return;
                        }
                    }
                    else
                    {
                        if (LevelControl.instance.characters[i].GetComponent<BotController>().botNumber == LevelControl.instance.starkillerCharacterNumber)
                        {
                            GameOverVersusScoreModeShowScore(LevelControl.instance.starkillerCharacterNumber, LevelControl.instance.characters[i].transform);
                            return;
                        }
                    }
                }
            }
        }
        else if (LevelControl.instance.charactersAlive == 0)
        {
            // When nobody is alive the starkiller still wins, and the null transform makes
            // GameOverVersusScoreModeShowScore look the character up by number.
            GameOverVersusScoreModeShowScore(LevelControl.instance.starkillerCharacterNumber, null);
            return;
        }
        else
        {
            // This code should not be reached
            return;
        }
    }

    public void UpdateSingleplayerLives()
    {
        // Reads the lives from GameData, so GameData must already hold the new value when this is
        // called.
        characterScoresGUI[0].text = GameData.singleplayerPlayerLives.ToString();
    }

    /// <summary>
    /// Reuses the points-based versus table for singleplayer: every row is hidden, then row 0 is
    /// filled from the GameData singleplayer totals and tinted with player 1's colour.
    /// </summary>
    public void UpdateGameOverSingleplayerModeStats()
    {
        for (int i = 0; i < 4; i++)
        {
            gameOverVersusModePointsBasedCharacterStats[i].SetActive(false);
            gameOverVersusModePointsBasedTeamStats[i].SetActive(false);
        }

        gameOverVersusModeStatsSeparator.SetActive(false);

        gameOverVersusModePointsBasedCharacterStats[0].SetActive(true);
        gameOverVersusModePointsBasedCharacterStats[0].transform.GetChild(0).GetComponent<Text>().text = "PLAYER 1";
        gameOverVersusModePointsBasedCharacterStats[0].transform.GetChild(1).GetComponent<Text>().text = GameData.singleplayerActiveGameScore.ToString();
        gameOverVersusModePointsBasedCharacterStats[0].transform.GetChild(2).GetComponent<Text>().text = GameData.singleplayerActiveGameKills.ToString();
        gameOverVersusModePointsBasedCharacterStats[0].transform.GetChild(3).GetComponent<Text>().text = GameData.singleplayerActiveGameDeaths.ToString();
        // Kills minus deaths uses the same GameData values as the two columns before it.
        gameOverVersusModePointsBasedCharacterStats[0].transform.GetChild(4).GetComponent<Text>().text = (GameData.singleplayerActiveGameKills - GameData.singleplayerActiveGameDeaths).ToString();

        for (int i = 0; i < 5; i++)
        {
            gameOverVersusModePointsBasedCharacterStats[0].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(GameData.characterColorNumber[0]);
        }

        if (singleplayerModeCompleted)
        {
            // After completion, the text set by GameCompletedSingleplayerMode is replaced with the
            // total time in the minutes, seconds and milliseconds format of ReturnTime.
            versusModePointsBasedWinnerText.text = "GAME COMPLETED IN " + ReturnTime(GameData.singleplayerActiveGameTime);
        }
    }

    // Update GUI when Versus Mode match is completed, ends match after a win
    void GameOverVersusScoreMode(int characterNumberWinner, int teamNumberWinner, Transform newWinner)
    {
        // Hardcore score and juggernaut end on the points-based menu, which shows its own winner text.
        Text winnerText = GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.juggernaut ? versusModePointsBasedWinnerText : versusModeWinnerText;

        // In team mode the win is counted only for multiplayer; any other mode only logs an error.
        if (GameData.teamMode)
        {
            winnerText.text = GameData.GetColorName(teamNumberWinner) + " TEAM IS THE WINNER";
            winnerText.color = GameData.GetColor(teamNumberWinner);

            if (GameData.gameMode == GameData.GameMode.multiplayer)
            {
                GameData.teamVersusMatchesWon[teamNumberWinner]++;
            }
            else { Debug.LogError("Code should not be reached"); }
        }
        else
        {
            // The winning slot must be an active player or bot. The text names it one-based, and
            // the win counter for the current mode, versus or minigames, goes up.
            if (GameData.playersActive[characterNumberWinner])
            {
                winnerText.text = "PLAYER " + (characterNumberWinner + 1).ToString() + " IS THE WINNER";

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.playerVersusMatchesWon[characterNumberWinner]++;
                }
                else if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    GameData.playerMinigameMatchesWon[characterNumberWinner]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else if (GameData.botsActive[characterNumberWinner])
            {
                winnerText.text = "BOT " + (characterNumberWinner + 1).ToString() + " IS THE WINNER";

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.botVersusMatchesWon[characterNumberWinner]++;
                }
                else if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    GameData.botMinigameMatchesWon[characterNumberWinner]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else { Debug.LogError("This code should not be reached, except during DEBUG"); }

            winnerText.color = GameData.GetColor(GameData.characterColorNumber[characterNumberWinner]);
        }

        // Stored for UpdateCameraToShowWinner, which MatchOver schedules. A null value leaves the
        // camera without a winner target.
        winner = newWinner;

        // Because && binds tighter than ||, each game mode is paired with its own match type;
        // capture the flag and akuto skip the final death effect.
        if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
            GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.akuto)
        {
            // No death effect
        }
        else
        {
            LevelControl.instance.finalDeathEffect = true; // Final death effect
        }

        MatchOver();
    }

    // Update GUI when Versus Mode match is completed, ends match after a win
    void GameOverVersusStockMode(int characterTeamNumberWinner)
    {
        // Ends a stock match with one winning side; the winner text always goes to the elimination
        // table.
        if (GameData.teamMode)
        {
            versusModeWinnerText.text = GameData.GetColorName(characterTeamNumberWinner) + " TEAM IS THE WINNER";
            versusModeWinnerText.color = GameData.GetColor(characterTeamNumberWinner);

            // In team mode the first character in the list that belongs to the winning team
            // becomes the camera target. Components are checked with GetComponent here instead of
            // tags.
            for (int i = 0; i < LevelControl.instance.characters.Length; i++)
            {
                if (LevelControl.instance.characters[i])
                {
                    if (LevelControl.instance.characters[i].GetComponent<PlayerController>() &&
                        LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber == characterTeamNumberWinner ||
                        LevelControl.instance.characters[i].GetComponent<BotController>() &&
                        LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber == characterTeamNumberWinner)
                    {
                        winner = LevelControl.instance.characters[i].transform;
                        break;
                    }
                }
            }

            if (GameData.gameMode == GameData.GameMode.multiplayer)
            {
                GameData.teamVersusMatchesWon[characterTeamNumberWinner]++;
            }
            else { Debug.LogError("Code should not be reached"); }
        }
        else
        {
            // The argument is a character number in free-for-all and must be an active player or
            // bot slot.
            if (GameData.playersActive[characterTeamNumberWinner])
            {
                versusModeWinnerText.text = "PLAYER " + (characterTeamNumberWinner + 1).ToString() + " IS THE WINNER";

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.playerVersusMatchesWon[characterTeamNumberWinner]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else if (GameData.botsActive[characterTeamNumberWinner])
            {
                versusModeWinnerText.text = "BOT " + (characterTeamNumberWinner + 1).ToString() + " IS THE WINNER";

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.botVersusMatchesWon[characterTeamNumberWinner]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else { Debug.LogError("This code should not be reached, except during DEBUG"); }

            // In free-for-all the camera target is the character whose player or bot number equals
            // the winner.
            for (int i = 0; i < LevelControl.instance.characters.Length; i++)
            {
                if (LevelControl.instance.characters[i])
                {
                    if (LevelControl.instance.characters[i].GetComponent<PlayerController>() &&
                        LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber == characterTeamNumberWinner ||
                        LevelControl.instance.characters[i].GetComponent<BotController>() &&
                        LevelControl.instance.characters[i].GetComponent<BotController>().botNumber == characterTeamNumberWinner)
                    {
                        winner = LevelControl.instance.characters[i].transform;
                        break;
                    }
                }
            }

            versusModeWinnerText.color = GameData.GetColor(GameData.characterColorNumber[characterTeamNumberWinner]);
        }

        // Stock always ends with the final death effect, in both team and free-for-all modes.
        LevelControl.instance.finalDeathEffect = true; // Final death effect

        MatchOver();
    }

    // Update GUI when Versus Mode match is completed, ends match after a win using points to decide winners
    void GameOverVersusScoreModeShowScore(int characterTeamNumberWinner, Transform newWinner)
    {
        // Ends a match on the points-based screen and counts the win for multiplayer or minigames,
        // depending on the game mode.
        if (GameData.teamMode)
        {
            versusModePointsBasedWinnerText.text = GameData.GetColorName(characterTeamNumberWinner) + " TEAM IS THE WINNER";
            versusModePointsBasedWinnerText.color = GameData.GetColor(characterTeamNumberWinner);

            // King of the Hill - If no one kills all other players, this is what determines a winner
            if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
            {
                // In team King of the Hill the first listed member of the winning team becomes the
                // camera target. The candidate handling below can still replace it.
                for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                {
                    if (LevelControl.instance.characters[i])
                    {
                        if (LevelControl.instance.characters[i].GetComponent<PlayerController>() &&
                            LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber == characterTeamNumberWinner ||
                            LevelControl.instance.characters[i].GetComponent<BotController>() &&
                            LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber == characterTeamNumberWinner)
                        {
                            winner = LevelControl.instance.characters[i].transform;
                            break;
                        }
                    }
                }
            }

            if (GameData.gameMode == GameData.GameMode.multiplayer)
            {
                GameData.teamVersusMatchesWon[characterTeamNumberWinner]++;
            }
            else if (GameData.gameMode == GameData.GameMode.minigames)
            {
                GameData.teamMinigameMatchesWon[characterTeamNumberWinner]++;
            }
            else { Debug.LogError("Code should not be reached"); }
        }
        else
        {
            if (GameData.playersActive[characterTeamNumberWinner])
            {
                versusModePointsBasedWinnerText.text = "PLAYER " + (characterTeamNumberWinner + 1).ToString() + " IS THE WINNER";

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.playerVersusMatchesWon[characterTeamNumberWinner]++;
                }
                else if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    GameData.playerMinigameMatchesWon[characterTeamNumberWinner]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else if (GameData.botsActive[characterTeamNumberWinner])
            {
                versusModePointsBasedWinnerText.text = "BOT " + (characterTeamNumberWinner + 1).ToString() + " IS THE WINNER";

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.botVersusMatchesWon[characterTeamNumberWinner]++;
                }
                else if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    GameData.botMinigameMatchesWon[characterTeamNumberWinner]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else { Debug.LogError("Code should not be reached, except during DEBUG"); }

            versusModePointsBasedWinnerText.color = GameData.GetColor(GameData.characterColorNumber[characterTeamNumberWinner]);
        }

        // Used to make sure the winner is correct
        if (newWinner)
        {
            // A candidate tagged Player or Bot is used directly. Any other transform, such as the
            // one Update passes for King of the Hill, or a null candidate, triggers a search for
            // the character whose player or bot number equals the number passed in; in team mode
            // that number is a team number.
            if (newWinner.CompareTag("Player") || newWinner.CompareTag("Bot"))
            {
                winner = newWinner;
            }
            else
            {
                for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                {
                    if (LevelControl.instance.characters[i])
                    {
                        if (LevelControl.instance.characters[i].GetComponent<PlayerController>() &&
                            LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber == characterTeamNumberWinner ||
                            LevelControl.instance.characters[i].GetComponent<BotController>() &&
                            LevelControl.instance.characters[i].GetComponent<BotController>().botNumber == characterTeamNumberWinner)
                        {
                            winner = LevelControl.instance.characters[i].transform;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < LevelControl.instance.characters.Length; i++)
            {
                if (LevelControl.instance.characters[i])
                {
                    if (LevelControl.instance.characters[i].GetComponent<PlayerController>() &&
                        LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber == characterTeamNumberWinner ||
                        LevelControl.instance.characters[i].GetComponent<BotController>() &&
                        LevelControl.instance.characters[i].GetComponent<BotController>().botNumber == characterTeamNumberWinner)
                    {
                        winner = LevelControl.instance.characters[i].transform;
                        break;
                    }
                }
            }
        }

        // King of The Hill end game sound effect
        if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill &&
            LevelControl.instance.activeHill)
        {
            // King of the Hill plays the active hill's winner clip through a pooled sound object,
            // but only while a hill is active.
            GameObject soundEffect = ObjectPooler.instance.GetSoundEffectControl();
            soundEffect.SetActive(true);
            soundEffect.GetComponent<SoundEffectController>().SoundEffectInitSetup(LevelControl.instance.activeHill.GetComponent<KingOfTheHill>().winnerAudio);
        }

        MatchOver();
    }

    // Update GUI when Arena Gods Mode match is completed, may end match after a win
    void GameOverArenaGodsMode(bool isThereAWinner, int characterNumberWinner, int teamNumberWinner)
    {
        // Local copies let the -8 sentinel be replaced without changing the arguments.
        // finalRoundEnded decides between ending the match and loading another arena gods level.
        int characterNumber = characterNumberWinner;
        int teamNumber = teamNumberWinner;
        bool finalRoundEnded = false;

        // Edge case when somehow grid is not large enough and a player or bot specific force field out of bounds was hit
        // When that happens, use a living player for an accurate score assignment
        // Most of the time, this code is not reached
        if (isThereAWinner && characterNumber == -8 && teamNumber == -8)
        {
            // Replaces the -8 sentinel from UpdateDeaths with the numbers of the first Player- or
            // Bot-tagged character still in the list.
            for (int i = 0; i < LevelControl.instance.characters.Length; i++)
            {
                if (LevelControl.instance.characters[i])
                {
                    if (LevelControl.instance.characters[i].CompareTag("Player"))
                    {
                        characterNumber = LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber;
                        teamNumber = LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber;
                        break;
                    }
                    else if (LevelControl.instance.characters[i].CompareTag("Bot"))
                    {
                        characterNumber = LevelControl.instance.characters[i].GetComponent<BotController>().botNumber;
                        teamNumber = LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber;
                        break;
                    }
                }
            }
        }

        // A round with a winner adds one point to the winning character and one to the winning
        // team.
        if (isThereAWinner)
        {
            // Update scores
            characterScores[characterNumber]++;
            teamScores[teamNumber]++;

            if (GameData.teamMode)
            {
                // In team mode every other non-null entry of the characters array also gains a
                // character point, using its array index as the character number. With winner 1
                // and entries at indexes 0, 1 and 3, characters 0, 1 and 3 each end the round one
                // point higher.
                for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                {
                    if (LevelControl.instance.characters[i])
                    {
                        if (i != characterNumber)
                        {
                            characterScores[i]++;
                        }
                    }
                }
            }

            // Update GUI
            if (GameData.teamMode)
            {
                // Only the label for the current mode is refreshed; the other total is still kept
                // for the stats screens.
                teamScoresGUI[teamNumber].text = teamScores[teamNumber].ToString();
            }
            else
            {
                characterScoresGUI[characterNumber].text = characterScores[characterNumber].ToString();
            }

            // Determine if match is over
            if (GameData.teamMode && teamScores[teamNumber] >= GameData.multiplayerMatchLimit)
            {
                // Team mode checks the team total against the limit first. If that is not reached,
                // or in free-for-all, the character total is checked next.
                finalRoundEnded = true;

                versusModePointsBasedWinnerText.text = GameData.GetColorName(teamNumber) + " TEAM IS THE WINNER";
                versusModePointsBasedWinnerText.color = GameData.GetColor(teamNumber);

                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    GameData.teamVersusMatchesWon[teamNumber]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else if (characterScores[characterNumber] >= GameData.multiplayerMatchLimit)
            {
                finalRoundEnded = true;

                if (GameData.playersActive[characterNumber])
                {
                    versusModePointsBasedWinnerText.text = "PLAYER " + (characterNumber + 1).ToString() + " IS THE WINNER";

                    if (GameData.gameMode == GameData.GameMode.multiplayer)
                    {
                        GameData.playerVersusMatchesWon[characterNumber]++;
                    }
                    else { Debug.LogError("Code should not be reached"); }
                }
                else if (GameData.botsActive[characterNumber])
                {
                    versusModePointsBasedWinnerText.text = "BOT " + (characterNumber + 1).ToString() + " IS THE WINNER";

                    if (GameData.gameMode == GameData.GameMode.multiplayer)
                    {
                        GameData.botVersusMatchesWon[characterNumber]++;
                    }
                    else { Debug.LogError("Code should not be reached"); }
                }
                else { Debug.LogError("This code should not be reached, except during DEBUG"); }

                versusModePointsBasedWinnerText.color = GameData.GetColor(GameData.characterColorNumber[characterNumber]);
            }
        }

        // The final death effect is set whether or not the whole match is over.
        LevelControl.instance.finalDeathEffect = true; // Final death effect

        // The camera target is the character whose number matches characterNumber. When nothing
        // matches, as with a -8 sentinel and no survivor, winner keeps the value it already had.
        for (int i = 0; i < LevelControl.instance.characters.Length; i++)
        {
            if (LevelControl.instance.characters[i])
            {
                if (LevelControl.instance.characters[i].CompareTag("Player") &&
                    LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber == characterNumber ||
                    LevelControl.instance.characters[i].CompareTag("Bot") &&
                    LevelControl.instance.characters[i].GetComponent<BotController>().botNumber == characterNumber)
                {
                    winner = LevelControl.instance.characters[i].transform;
                    break;
                }
            }
        }

        if (finalRoundEnded)
        {
            // Match has been completed
            MatchOver();
        }
        else
        {
            // New Level For Arena Gods Mode
            LevelControl.instance.levelOngoing = false;
            // A round that is not final stops scoring, moves the camera to the winner after 0.55 s
            // and has LevelControl start the next arena gods level after 2 s. Scores carry over
            // through StoreScoreAcrossLevels and the arena gods branch of ResetStats.
            Invoke("UpdateCameraToShowWinner", 0.55f);
            LevelControl.instance.Invoke("ArenaGodsNewLevel", 2f);
        }
    }

    // Called from LevelControl during a Survival Mode match
    public void GameOverSurvivalMode()
    {
        // Update GUI
        if (LevelControl.instance.survivalWave == 2)
        {
            // The wave counter holds the wave in progress, so one less has been survived: wave 2
            // gives the singular "1 WAVE SURVIVED" and wave 5 gives "4 WAVES SURVIVED". Waves 0
            // and 1 both show "0 WAVES SURVIVED".
            survivalModeOverText.text = (LevelControl.instance.survivalWave - 1).ToString() + " WAVE SURVIVED";
        }
        else if (LevelControl.instance.survivalWave == 0)
        {
            survivalModeOverText.text = "0 WAVES SURVIVED";
        }
        else
        {
            survivalModeOverText.text = (LevelControl.instance.survivalWave - 1).ToString() + " WAVES SURVIVED";
        }

        LevelControl.instance.finalDeathEffect = true; // Final death effect

        MatchOver();
    }

    // A special game over Mini Game mode after timer has run out
    public void GameOverMeleeMode()
    {
        // Used for GUI updates
        bool isSomeoneTheWinner = false;
        // The scan starts from a best score of 0, so a winner needs a strictly positive score.
        int highestScore = 0;
        int characterOrTeamAboveScore = 0;

        // A slot wins only by beating the best so far, and any later slot that equals the best
        // cancels the win until someone beats it. So [3, 5, 5, 2] is a draw, [5, 5, 7, 0] is won
        // by slot 2, and all zeros is a draw because slot 0 already ties the starting 0.
        for (int i = 0; i < 4; i++)
        {
            if (GameData.teamMode)
            {
                if (teamScores[i] > highestScore)
                {
                    highestScore = teamScores[i];
                    characterOrTeamAboveScore = i;
                    isSomeoneTheWinner = true;
                }
                else if (teamScores[i] == highestScore)
                {
                    isSomeoneTheWinner = false;
                }
            }
            else
            {
                if (characterScores[i] > highestScore)
                {
                    highestScore = characterScores[i];
                    characterOrTeamAboveScore = i;
                    isSomeoneTheWinner = true;
                }
                else if (characterScores[i] == highestScore)
                {
                    isSomeoneTheWinner = false;
                }
            }
        }

        if (isSomeoneTheWinner)
        {
            if (GameData.teamMode)
            {
                versusModePointsBasedWinnerText.text = GameData.GetColorName(characterOrTeamAboveScore) + " TEAM IS THE WINNER";
                versusModePointsBasedWinnerText.color = GameData.GetColor(characterOrTeamAboveScore);

                if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    GameData.teamMinigameMatchesWon[characterOrTeamAboveScore]++;
                }
                else { Debug.LogError("Code should not be reached"); }
            }
            else
            {
                if (GameData.playersActive[characterOrTeamAboveScore])
                {
                    versusModePointsBasedWinnerText.text = "PLAYER " + (characterOrTeamAboveScore + 1).ToString() + " IS THE WINNER";

                    if (GameData.gameMode == GameData.GameMode.minigames)
                    {
                        GameData.playerMinigameMatchesWon[characterOrTeamAboveScore]++;
                    }
                    else { Debug.LogError("Code should not be reached"); }
                }
                else if (GameData.botsActive[characterOrTeamAboveScore])
                {
                    versusModePointsBasedWinnerText.text = "BOT " + (characterOrTeamAboveScore + 1).ToString() + " IS THE WINNER";

                    if (GameData.gameMode == GameData.GameMode.minigames)
                    {
                        GameData.botMinigameMatchesWon[characterOrTeamAboveScore]++;
                    }
                    else { Debug.LogError("Code should not be reached"); }
                }
                else { Debug.LogError("This code should not be reached, except during DEBUG"); }

                versusModePointsBasedWinnerText.color = GameData.GetColor(GameData.characterColorNumber[characterOrTeamAboveScore]);
            }
        }
        else
        {
            versusModePointsBasedWinnerText.text = "DRAW";
            // Draws use colour number 11 instead of a character or team colour.
            versusModePointsBasedWinnerText.color = GameData.GetColor(11);
        }

        if (isSomeoneTheWinner)
        {
            if (GameData.teamMode)
            {
                bool charactersFound = false;

                // The camera target is the first listed character of the winning team or number;
                // if no such character is still in the list, winner is set to null.
                for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                {
                    if (LevelControl.instance.characters[i])
                    {
                        if ((LevelControl.instance.characters[i].CompareTag("Player") &&
                            LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber == characterOrTeamAboveScore) ||
                            (LevelControl.instance.characters[i].CompareTag("Bot") &&
                            LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber == characterOrTeamAboveScore))
                        {
                            winner = LevelControl.instance.characters[i].transform;
                            charactersFound = true;
                            break;
                        }
                    }
                }

                if (!charactersFound)
                {
                    winner = null;
                }
            }
            else
            {
                bool charactersFound = false;

                for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                {
                    if (LevelControl.instance.characters[i])
                    {
                        if ((LevelControl.instance.characters[i].CompareTag("Player") &&
                            LevelControl.instance.characters[i].GetComponent<PlayerController>().playerNumber == characterOrTeamAboveScore) ||
                            (LevelControl.instance.characters[i].CompareTag("Bot") &&
                            LevelControl.instance.characters[i].GetComponent<BotController>().botNumber == characterOrTeamAboveScore))
                        {
                            winner = LevelControl.instance.characters[i].transform;
                            charactersFound = true;
                            break;
                        }
                    }
                }

                if (!charactersFound)
                {
                    winner = null;
                }
            }
        }
        else
        {
            // A draw has no camera target, so UpdateCameraToShowWinner only stops the camera
            // effects.
            winner = null; // Draw now, send to dirt mound
        }

        // Melee turns off the final death effect on both wins and draws.
        LevelControl.instance.finalDeathEffect = false; // No special death effect

        MatchOver();
    }

    // Called when a Singleplayer Mode game is over
    public void GameOverSingleplayerMode()
    {
        // Puts the singleplayer score into the winner text used by the points-based summary.
        versusModePointsBasedWinnerText.text = "GAME OVER WITH " + GameData.singleplayerActiveGameScore.ToString() + " POINTS";

        LevelControl.instance.finalDeathEffect = true; // Final death effect

        // Makes sure CallSingleplayerGameOverLevelControl takes the game over path even if an
        // earlier run was completed.
        singleplayerModeCompleted = false;

        // LevelControl.instance.GameOverSingleplayerMode(timer) must be called to proceed
        MatchOver();
    }

    // Called when the final Singleplayer Mode area is completed
    void GameCompletedSingleplayerMode()
    {
        // Unlike game over, completion leaves LevelControl.instance.finalDeathEffect unchanged.
        versusModePointsBasedWinnerText.text = "GAME COMPLETED WITH " + GameData.singleplayerActiveGameScore.ToString() + " POINTS";

        singleplayerModeCompleted = true;

        // LevelControl.instance.GameCompletedSingleplayerMode(timer) must be called to proceed
        MatchOver();
    }

    /// <summary>
    /// Awards the area's time bonus, then either finishes the game or moves on to the next area.
    /// </summary>
    public void AreaCompletedSingleplayerGameMode(GameObject player)
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        // Clearing levelOngoing straight after the check makes a second trigger in the same area
        // return at once.
        LevelControl.instance.levelOngoing = false; // Prevent running this code multiple times

        // The bonus counts whole seconds under 150 and pays 25 points each: a timer of 90.7 gives
        // (150 - 90) * 25 = 1500. At 150 seconds or later there is no bonus.
        if (timer < 150f)
        {
            player.GetComponent<PlayerController>().UpdateScoreExternal((150 - (int)timer) * 25);
        }

        // Area 8 is the last one. Other areas add this area's time to the running total, advance
        // the area number and have LevelControl load the next level after one second.
        if (GameData.singleplayerArea == 8)
        {
            GameCompletedSingleplayerMode();
        }
        else
        {
            GameData.singleplayerActiveGameTime += timer;
            GameData.singleplayerArea++;
            LevelControl.instance.Invoke("LoadNextSingleplayerLevel", 1f);
        }

    }

    /// <summary>
    /// Can be called directly as well as through Invoke; cancelling first keeps a pending scheduled
    /// call from running a second time.
    /// </summary>
    void UpdateCameraToShowWinner()
    {
        CancelInvoke("UpdateCameraToShowWinner"); // Calls this function manually elsewhere

        StopCameraEffects();

        // The dynamic camera is switched off and the camera framed on the winner only when a
        // winner transform was found.
        if (winner)
        {
            CameraController.instance.DeactivateDynamicCamera();
            CameraController.instance.UpdateCameraType(GameData.CameraType.levelWinner, winner);
        }
    }

    /// <summary>
    /// Cancelling its own pending invoke means a direct call replaces the scheduled one instead of
    /// adding to it.
    /// </summary>
    void StopCameraEffects()
    {
        CancelInvoke("StopCameraEffects"); // Calls this function manually elsewhere

        CameraController.instance.StopAllEffects();
    }

    /// <summary>
    /// Runs 2.5 s after MatchOver in singleplayer and hands the area timer to LevelControl.
    /// </summary>
    void CallSingleplayerGameOverLevelControl()
    {
        CancelInvoke("CallSingleplayerGameOverLevelControl"); // Calls this function manually elsewhere

        if (singleplayerModeCompleted)
        {
            LevelControl.instance.GameCompletedSingleplayerMode(timer);
        }
        else
        {
            LevelControl.instance.GameOverSingleplayerMode(timer);
        }
    }

    void MatchOver()
    {
        // First phase: schedule the camera step on this object. Most versus types and demo score
        // wait 0.55 s, while capture the flag, minigames and singleplayer wait 0.25 s; survival
        // only stops the camera effects after 0.6 s.
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
                GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                Invoke("UpdateCameraToShowWinner", 0.55f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                Invoke("UpdateCameraToShowWinner", 0.25f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                Invoke("StopCameraEffects", 0.6f);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
                GameData.multiplayerMatchType == GameData.MatchType.targets ||
                GameData.multiplayerMatchType == GameData.MatchType.akuto ||
                GameData.multiplayerMatchType == GameData.MatchType.melee ||
                GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                Invoke("UpdateCameraToShowWinner", 0.25f);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score)
            {
                Invoke("UpdateCameraToShowWinner", 0.55f);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            Invoke("UpdateCameraToShowWinner", 0.25f);
        }

        // Stops scoring and Update at once, before any scheduled call runs.
        LevelControl.instance.levelOngoing = false;

        // Second phase: LevelControl's end screen after 3.5 s for versus and demo, 3 s for
        // minigames and 2.5 s for survival. Invoke finds methods by name, so renaming any of these
        // targets stops it being called without a compile error.
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
                GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                LevelControl.instance.Invoke("GameOverVersusMode", 3.5f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                LevelControl.instance.Invoke("GameOverSurvivalMode", 2.5f);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
                GameData.multiplayerMatchType == GameData.MatchType.targets ||
                GameData.multiplayerMatchType == GameData.MatchType.akuto ||
                GameData.multiplayerMatchType == GameData.MatchType.melee ||
                GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                LevelControl.instance.Invoke("GameOverVersusMode", 3f);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score)
            {
                LevelControl.instance.Invoke("GameOverDemoScoreMode", 3.5f);
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // Singleplayer goes through this object first, so singleplayerModeCompleted can choose
            // which LevelControl method runs.
            Invoke("CallSingleplayerGameOverLevelControl", 2.5f);
        }
    }

    /// <summary>
    /// Decides whether an arena gods round has ended after each kill or death; it does nothing once
    /// the level has stopped.
    /// </summary>
    void ArenaGodsWinnerCheck(int characterNumber, int teamNumber)
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        // In team mode with someone alive, distinct teams among the listed characters are counted,
        // and teamNumber values must be 0 to 3. One or zero teams ends the round with a winner. In
        // free-for-all, one survivor ends the round with a winner and nobody alive ends it without
        // one.
        if (GameData.teamMode && LevelControl.instance.charactersAlive > 0)
        {
            int teamsAlive = 0;

            bool[] charactersTeamsAlive = new bool[4];
            System.Array.Clear(charactersTeamsAlive, 0, charactersTeamsAlive.Length);

            for (int i = 0; i < LevelControl.instance.characters.Length; i++)
            {
                if (LevelControl.instance.characters[i])
                {
                    if (LevelControl.instance.characters[i].CompareTag("Player"))
                    {
                        if (!charactersTeamsAlive[LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber])
                        {
                            charactersTeamsAlive[LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber] = true;
                            teamsAlive++;
                        }
                    }
                    else if (LevelControl.instance.characters[i].CompareTag("Bot"))
                    {
                        if (!charactersTeamsAlive[LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber])
                        {
                            charactersTeamsAlive[LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber] = true;
                            teamsAlive++;
                        }
                    }
                }

                // Two teams found is enough to keep the round going.
                if (teamsAlive == 2)
                {
                    // Do not end yet
                    return;
                }
            }

            // If teamsAlive is equal to 1 or 0, the round is over
            GameOverArenaGodsMode(true, characterNumber, teamNumber);
        }
        else if (LevelControl.instance.charactersAlive == 1)
        {
            // Automatically proceed
            GameOverArenaGodsMode(true, characterNumber, teamNumber);
        }
        else if (LevelControl.instance.charactersAlive == 0)
        {
            // Automatically proceed
            GameOverArenaGodsMode(false, characterNumber, teamNumber);
            // With nobody alive the round still advances, but without awarding points.
            Debug.Log("No characters alive at the end of Arena Gods game mode round.");
        }
    }

    // Called via LevelControl for Arena Gods Mode
    public void StoreScoreAcrossLevels()
    {
        // Copies all four slots into GameData so the arena gods branch of ResetStats can restore
        // them after the next level loads; other match types store nothing.
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                for (int i = 0; i < 4; i++)
                {
                    GameData.arenaGodsModeCharacterScores[i] = characterScores[i];
                    GameData.characterKills[i] = characterKills[i];
                    GameData.characterDeaths[i] = characterDeaths[i];
                    GameData.arenaGodsModeTeamScores[i] = teamScores[i];
                }
            }
        }
    }

    /// <summary>
    /// The "{00:00}" item is index 0 padded to two digits. With 125.5 seconds: minutes 2, seconds
    /// 5, fraction 500, giving "02 : 05.500" in singleplayer and "02 : 05" otherwise.
    /// </summary>
    void UpdateTime(float newTime)
    {
        if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            int minutes = (int)(newTime / 60);
            int seconds = (int)(newTime % 60);
            int fraction = (int)(newTime * 1000) % 1000;
            scoreTimerText.text = string.Format("{00:00} : {1:00}.{2:000}", minutes, seconds, fraction);
        }
        else
        {
            int minutes = (int)(newTime / 60);
            int seconds = (int)(newTime % 60);
            scoreTimerText.text = string.Format("{00:00} : {1:00}", minutes, seconds);
        }
    }

    /// <summary>
    /// Same minutes, seconds and milliseconds layout as the singleplayer timer, returned as a
    /// string for the completion summary.
    /// </summary>
    string ReturnTime(float newTime)
    {
        string returnString = string.Empty;

        int minutes = (int)(newTime / 60);
        int seconds = (int)(newTime % 60);
        int fraction = (int)(newTime * 1000) % 1000;
        returnString = string.Format("{00:00} : {1:00}.{2:000}", minutes, seconds, fraction);

        return returnString;
    }

    void OnDestroy()
    {
        // Clears the static reference only when it still points to this controller.
        if (instance == this)
        {
            instance = null;
        }
    }
}
