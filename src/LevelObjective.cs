/*
 * Drives one level objective whose kind comes from levelObjective: a juggernaut mask, a
 * king-of-the-hill zone, a flag, a target, Akuto letters, star-minigame pieces or a singleplayer
 * pickup. OnEnable sets up the singleplayer pickup and Start sets up the other kinds, turning each
 * on only when the current game mode and match type use it and otherwise disabling its parts or
 * the whole object. Gameplay code then calls the pickup, drop, return and hit methods, each of
 * which branches on the kind. ResetLevelObjective puts an active objective back to its starting
 * state. State is shared through LevelControl.instance fields and with the Flag, KingOfTheHill,
 * Target, AkutoLetter and SingleplayerObject components.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;

public class LevelObjective : MonoBehaviour
{
    /// <summary>
    /// Chooses which branch every switch below takes; a kind that a switch does not list does
    /// nothing there.
    /// </summary>
    public GameData.LevelObjectives levelObjective;

    // general properties
    [HideInInspector]
    public BoxCollider colliderComp;
    /// <summary>
    /// Set in OnEnable or Start from the game mode and match type. While it is false,
    /// ResetLevelObjective and HideTargetLevelObjective do nothing.
    /// </summary>
    [HideInInspector]
    public bool active;
    /// <summary>
    /// Blocks repeated handling. A mask or flag cannot be picked up again, and a target or
    /// singleplayer pickup cannot score again, until a return, reset or respawn clears this flag.
    /// </summary>
    [HideInInspector]
    public bool isPickedUp;
    [HideInInspector]
    public bool isSolid;

    // for objects that have a mesh
    public GameObject mesh;

    // for juggernaut mask
    public GameObject levelObjectiveHolder;
    /// <summary>
    /// For the mask, this child object is the part moved between levelObjectiveHolder and a
    /// character's holder; this component's own transform stays where it is.
    /// </summary>
    public GameObject juggernautMask;

    // juggernuat mask, target and star properties
    public ParticleSystem psComp;
    
    // King Of The Hill Variables
    private KingOfTheHill kingOfTheHillComp;

    // CTF variables
    public Flag flagComp;

    // Target Variables
    private Target targetComp;

    // Akuto variables
    private AkutoLetter letterComp;

    // Star killer variables
    public Transform[] letters;
    /// <summary>
    /// Layers that the star's placement box cast treats as occupied.
    /// </summary>
    public LayerMask objLayerMask;

    // shared platform component
    private Animator animComp;

    // audio
    private AudioSource audioComp;

    /// <summary>
    /// The singleplayer pickup is set up here rather than in Start, so the setup runs each time the
    /// object is enabled and a new heart or coin is rolled through ResetLevelObjective.
    /// </summary>
    private void OnEnable()
    {
        switch (levelObjective)
        {
            case GameData.LevelObjectives.singleplayerObject:
                // get each necessary component
                animComp = GetComponent<Animator>();
                audioComp = GetComponent<AudioSource>();
                colliderComp = GetComponent<BoxCollider>();

                isPickedUp = false;
                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.singleplayer)
                {
                    active = true;
                    isSolid = false;

                    // Leads to ResetSingleplayerObject, which uses animComp and colliderComp, so
                    // the component fetches above must come first.
                    ResetLevelObjective();
                }
                else
                {
                    active = false;
                    // Outside singleplayer the pickup switches itself off; OnDisable then cancels
                    // any pending invokes.
                    gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs once, after OnEnable. Each case fetches only the components its kind uses, so fields
    /// that belong to other kinds stay null.
    /// </summary>
    private void Start()
    {
        isPickedUp = false;

        switch (levelObjective)
        {
            case GameData.LevelObjectives.juggernautMask:
                // get each necessary component
                animComp = GetComponent<Animator>();
                audioComp = GetComponent<AudioSource>();
                colliderComp = GetComponent<BoxCollider>();

                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
                {
                    active = true;
                    isSolid = false;
                }
                else
                {
                    // The mask's mesh, animator, collider and mask object are all turned off, but
                    // this GameObject stays active, unlike the star-minigame kinds below.
                    active = false;
                    mesh.SetActive(false);
                    animComp.enabled = false;
                    colliderComp.enabled = false;
                    juggernautMask.SetActive(false);
                }
                break;

            case GameData.LevelObjectives.kingOfTheHill:
                // get each necessary component
                animComp = GetComponent<Animator>();
                audioComp = GetComponent<AudioSource>();
                kingOfTheHillComp = GetComponent<KingOfTheHill>();

                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
                {
                    active = true;
                    isSolid = false;

                    // This is the same call ResetLevelObjective makes for a hill, so a match
                    // starts from the reset state.
                    kingOfTheHillComp.InactiveHill();
                }
                else
                {
                    active = false;
                    animComp.enabled = false;
                    kingOfTheHillComp.DeactivateHill();
                }
                break;

            case GameData.LevelObjectives.flag:
                // get each necessary component
                audioComp = GetComponent<AudioSource>();
                colliderComp = GetComponent<BoxCollider>();
                
                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                {
                    active = true;
                    isSolid = false;

                    // flagComp is assigned in the Inspector rather than fetched, so it must be set
                    // on every flag, including flags that the current mode switches off.
                    flagComp.ResetFlag();
                }
                else
                {
                    active = false;
                    flagComp.Deactivate();
                }
                break;

            case GameData.LevelObjectives.target:
                // get each necessary component
                audioComp = GetComponent<AudioSource>();
                colliderComp = GetComponent<BoxCollider>();
                targetComp = GetComponent<Target>();

                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.targets)
                {
                    active = true;
                    isSolid = false;

                    // The target starts hidden. It appears only after Target.ResetTarget or
                    // TargetHit schedules ActivateTargetAtNewPosition.
                    HideTargetLevelObjective();
                }
                else
                {
                    active = false;
                    targetComp.DeactivateTarget();
                }
                break;

            case GameData.LevelObjectives.akutoLettersParent:
                // activate based on game mode
                if(GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.akuto)
                {
                    active = true;
                    isSolid = false;
                    // Registers the letters' parent as LevelControl's target; ResetLevelObjective
                    // registers it again on each reset.
                    LevelControl.instance.target = gameObject;
                }
                else
                {
                    active = false;
                    gameObject.SetActive(false);
                }
                break;

            case GameData.LevelObjectives.akutoLetter:
                // get each necessary component
                audioComp = GetComponent<AudioSource>();
                letterComp = GetComponent<AkutoLetter>();

                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.akuto)
                {
                    active = true;
                    isSolid = false;
                }
                else
                {
                    active = false;
                }
                break;

            case GameData.LevelObjectives.levelLayoutManager:
                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy)
                {
                    active = true;
                    isSolid = false;
                }
                else
                {
                    active = false;
                    gameObject.SetActive(false);
                }
                break;

            case GameData.LevelObjectives.star:
                // get each necessary component
                animComp = GetComponent<Animator>();
                audioComp = GetComponent<AudioSource>();
                colliderComp = GetComponent<BoxCollider>();

                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy)
                {
                    active = true;
                    isSolid = false;
                }
                else
                {
                    active = false;
                    gameObject.SetActive(false);
                }
                break;

            case GameData.LevelObjectives.starkiller:
                // get each necessary component
                animComp = GetComponent<Animator>();

                // activate based on game mode
                if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy)
                {
                    active = true;
                    isSolid = false;

                    // Starts detached and hidden until ShowStarkiller attaches it to a character.
                    HideStarkiller();
                }
                else
                {
                    active = false;
                    gameObject.SetActive(false);
                }
                break;

            default:
                break;
        }
    }


    // DEALING WITH JUGGERNAUT MASK

    public void LevelObjectivePickUp(GameObject newParent, Transform newParentHolder, Color newColor, int newCharacterNumber, int newCharacterTeam)
    {
        // The mask and the flag attach to the character's holder transform. The hill only counts
        // an entrant and may crown a new king. Only the hill and flag components receive newColor,
        // newCharacterNumber and newCharacterTeam.
        if (levelObjective == GameData.LevelObjectives.juggernautMask)
        {
            // update the mask
            if(isPickedUp == false)
            {
                // Stays set until LevelObjectiveReturn or ResetLevelObjective clears it, so other
                // characters cannot take the mask while it is held.
                isPickedUp = true;

                // Effects
                if (audioComp)
                {
                    // Calling Stop before Play restarts the clip from the start even if it is
                    // still playing; the other effect blocks below follow the same pattern.
                    audioComp.Stop();
                    audioComp.Play();
                }
                psComp.Play();

                // move mask to player
                colliderComp.enabled = false;
                // Parenting to the holder makes the mask follow the character, and the position
                // and rotation are then snapped so the mask sits exactly on the holder.
                juggernautMask.transform.SetParent(newParentHolder);
                juggernautMask.transform.position = newParentHolder.position;
                juggernautMask.transform.rotation = newParentHolder.rotation;

                // update juggernaut
                LevelControl.instance.juggernaut = newParent;

                // The speed change goes through the controller that matches the character's tag; a
                // character with neither tag keeps its speed.
                if (newParent.CompareTag("Player"))
                {
                    newParent.GetComponent<PlayerController>().UpdatePlayerMaxRunSpeed(0.3f);
                }
                else if (newParent.CompareTag("Bot"))
                {
                    newParent.GetComponent<BotController>().UpdateBotMaxRunSpeed(0.3f);
                }
            }
        }
        else if (levelObjective == GameData.LevelObjectives.kingOfTheHill)
        {
            // update the hill
            kingOfTheHillComp.numberOfCharactersInTheHill++;

            // Every entry raises the count, including one by the current king. In team mode, a
            // teammate of the reigning king leaves the crown alone; for example, a team 1
            // character entering while team 1 holds the hill changes nothing. An opponent, anyone
            // entering when there is no king, or anyone outside team mode becomes the new king.
            if(newParent != LevelControl.instance.king)
            {
                if(LevelControl.instance.king && GameData.teamMode && LevelControl.instance.kingsTeam == newCharacterTeam)
                {
                    // a teammate of the current king does not take over the hill
                }
                else
                {
                    kingOfTheHillComp.NewKing(newParent, newCharacterNumber, newCharacterTeam, newColor);
                }
            }
        }
        else if (levelObjective == GameData.LevelObjectives.flag)
        {
            // pick up the flag, update
            if (isPickedUp == false)
            {
                isPickedUp = true;

                // move flag to the character
                colliderComp.enabled = false;
                // Unlike the mask, the flag moves its own transform, so this component travels
                // with the carrier.
                transform.SetParent(newParentHolder);
                transform.position = newParentHolder.position;
                transform.rotation = newParentHolder.rotation;

                // update flag holder
                LevelControl.instance.flagHolder = newParent;

                // update visuals
                flagComp.PickUpFlag(newParent, newColor);
            }
        }
        else if(levelObjective == GameData.LevelObjectives.flagCaptureArea)
        {
            // the capture area script handles the scoring
        }
    }

    /// <summary>
    /// Only the flag reacts: it clears isPickedUp and re-enables its collider so any character can
    /// take the flag again.
    /// </summary>
    public void LevelObjectiveDrop()
    {
        if(levelObjective == GameData.LevelObjectives.flag)
        {
            isPickedUp = false;
            colliderComp.enabled = true;
        }
    }

    /// <summary>
    /// The mask goes back to levelObjectiveHolder and LevelControl's juggernaut is cleared. The
    /// flag re-enables its collider and passes the win handling to Flag.FlagCaptured.
    /// </summary>
    public void LevelObjectiveReturn()
    {
        // Cleared for every kind, including kinds the switch ignores.
        isPickedUp = false;

        switch (levelObjective)
        {
            case GameData.LevelObjectives.juggernautMask:

                // Effects
                if (audioComp)
                {
                    audioComp.Stop();
                    audioComp.Play();
                }
                psComp.Play();

                // move mask to platform
                colliderComp.enabled = true;
                // Re-enabling the collider above lets the mask be picked up again once it is back
                // on the platform.
                juggernautMask.transform.SetParent(levelObjectiveHolder.transform);
                juggernautMask.transform.position = levelObjectiveHolder.transform.position;
                juggernautMask.transform.rotation = levelObjectiveHolder.transform.rotation;

                LevelControl.instance.juggernaut = null;
                break;

            case GameData.LevelObjectives.flag:

                // effects
                if (audioComp)
                {
                    audioComp.Stop();
                    audioComp.Play();
                }

                // reset the flag
                colliderComp.enabled = true;

                psComp.Play();

                // do the win process
                flagComp.FlagCaptured();
                break;
            default:
                break;
        }
    }

    // DEALING WITH TARGET MINIGAME

    public void LevelObjectiveHit(GameObject characterThatHit)
    {
        // A target scores once per appearance, a star scores on every hit and then moves, and a
        // singleplayer pickup grants a life or points once until it is reset.
        switch (levelObjective)
        {
            case GameData.LevelObjectives.target:

                if (isPickedUp == false)
                {
                    isPickedUp = true;

                    if (audioComp)
                    {
                        audioComp.Stop();
                        audioComp.Play();
                    }

                    // effects
                    psComp.Play();

                    // hide mesh and collider
                    colliderComp.enabled = false;
                    // Hidden here and shown again by Target.ActivateTargetAtNewPosition, which
                    // also clears isPickedUp.
                    mesh.SetActive(false);

                    // update target component
                    targetComp.TargetHit();

                    // update player or bots score
                    if (LevelControl.instance.levelOngoing)
                    {
                        // After the level ends the target still vanishes and respawns; only the
                        // point is withheld.
                        if (characterThatHit.CompareTag("Player"))
                        {
                            characterThatHit.GetComponent<PlayerController>().UpdateScoreExternal(1);
                        }
                        else if (characterThatHit.CompareTag("Bot"))
                        {
                            characterThatHit.GetComponent<BotController>().UpdateScoreExternal(1);
                        }
                    }
                }
                break;
            // The star has no isPickedUp guard. Each call scores one point while the level runs
            // and then relocates the star.
            case GameData.LevelObjectives.star:
                // instant score

                // effects
                if (audioComp)
                {
                    audioComp.Stop();
                    audioComp.Play();
                }

                if (LevelControl.instance.levelOngoing)
                {
                    if (characterThatHit.CompareTag("Player"))
                    {
                        characterThatHit.GetComponent<PlayerController>().UpdateScoreExternal(1);
                    }
                    else if (characterThatHit.CompareTag("Bot"))
                    {
                        characterThatHit.GetComponent<BotController>().UpdateScoreExternal(1);
                    }
                }
                // change the position of the star
                ChooseRandomStarPosition();
                break;
            case GameData.LevelObjectives.singleplayerObject:
                // Unlike the target and the star, this scores without checking levelOngoing. For a
                // coin it reads a PlayerController from the hitter.
                if (isPickedUp == false)
                {
                    // play audio
                    if (audioComp)
                    {
                        audioComp.Stop();
                        audioComp.Play();
                    }

                    // apply score or life
                    if (GetComponent<SingleplayerObject>().isHeartActive == true)
                    {
                        // A heart adds one life to the shared GameData count. ChooseBonusForPlayer
                        // reads that count, so more lives lower the chance that the next pickup is
                        // a heart.
                        GameData.singleplayerPlayerLives++;

                        ScoreController.instance.UpdateSingleplayerLives();
                    }
                    else
                    {
                        characterThatHit.GetComponent<PlayerController>().UpdateScoreExternal(250);
                    }

                    GameObject spawnP = ObjectPooler.instance.GetCharacterSpawnParticle();
                    // The pooled spawn particle is placed 0.75 units above the pickup before it is
                    // activated.
                    spawnP.transform.position = transform.position + new Vector3(0, 0.75f, 0);
                    spawnP.SetActive(true);

                    isPickedUp = true;

                    // anim and collider
                    animComp.enabled = false;
                    // The collider and animator stay off until ResetSingleplayerObject turns them
                    // back on.
                    colliderComp.enabled = false;

                    // set meshes to inactive
                    GetComponent<SingleplayerObject>().HideMeshes();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Letters must be collected in order, judged by CanLetterBePickedUp against the
    /// akutoScoreCheck array passed in. When a letter is accepted, the hitter's akutoScore is
    /// rewritten so that indices 0 through letterValue are true and the rest are false; for
    /// example, letterValue 2 gives true, true, true, false, false.
    /// </summary>
    public void AkutoLevelObjectiveHit(GameObject characterThatHit, bool[] akutoScoreCheck)
    {
        switch (levelObjective)
        {
            case GameData.LevelObjectives.akutoLetter:
                // Letters follow an order that must be picked up by the player or bot
                if (CanLetterBePickedUp(akutoScoreCheck))
                {
                    // add the score
                    if (LevelControl.instance.levelOngoing)
                    {
                        if (characterThatHit.CompareTag("Player"))
                        {
                            // The loop writes indices 0 to 4, so akutoScore must hold at least
                            // five entries.
                            for (int i = 0; i < 5; i++)
                            {
                                if (i <= letterComp.letterValue)
                                {
                                    characterThatHit.GetComponent<PlayerController>().akutoScore[i] = true;
                                }
                                else
                                {
                                    characterThatHit.GetComponent<PlayerController>().akutoScore[i] = false;
                                }
                            }
                            characterThatHit.GetComponent<PlayerController>().UpdateScoreExternal(0);
                        }
                        else if (characterThatHit.CompareTag("Bot"))
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                if (i <= letterComp.letterValue)
                                {
                                    characterThatHit.GetComponent<BotController>().akutoScore[i] = true;
                                }
                                else
                                {
                                    characterThatHit.GetComponent<BotController>().akutoScore[i] = false;
                                }
                            }
                            characterThatHit.GetComponent<BotController>().UpdateScoreExternal(0);
                        }
                    }

                    // effects
                    if (audioComp)
                    {
                        // Plays on any accepted letter, even after the level has ended and no
                        // score has been written.
                        audioComp.Stop();
                        audioComp.Play();
                    }
                }
                break;
            default:
                break;
        }
    }

    // DEALING WITH STAR MINIGAME

    public void ChooseRandomLevelLayout()
    {
        // Does nothing outside the starboy minigame. Here the letters array holds the alternative
        // layouts.
        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy)
        {
            // The upper bound is exclusive, so every layout has an equal chance. With an empty
            // array the loop never runs and nothing is activated.
            int randomLayout = Random.Range(0, letters.Length);

            // set them all as inactive except for active one
            for (int i = 0; i < letters.Length; i++)
            {
                if (i == randomLayout)
                {
                    letters[i].gameObject.SetActive(true);
                }
                else
                {
                    letters[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Tries up to 2000 random spots within plus or minus 10 units of the parent on local X and Z.
    /// It keeps the first spot where a 2 by 2 by 2 box, dropped from 10 units above across 15
    /// units, hits nothing on objLayerMask.
    /// </summary>
    public void ChooseRandomStarPosition()
    {
        int attempts = 0;
        bool isFreeLocationFound = false;

        while (isFreeLocationFound == false && attempts < 2000)
        {
            attempts++;

            // Local coordinates place the star relative to its parent; Y is always 0.
            transform.localPosition = new Vector3(Random.Range(-10f, 10f), 0, Random.Range(-10f, 10f));

            // cast down from above to check that no bot or player occupies the space
            if (Physics.BoxCast(transform.position + new Vector3(0, 10, 0), new Vector3(1f, 1f, 1f), Vector3.down, transform.rotation, 15f, objLayerMask) == false)
            {
                isFreeLocationFound = true;
            }
        }

        // Restarting the particle effect plays it at the new spot.
        psComp.Stop();
        psComp.Play();

        // If every attempt is blocked, the star stays at the last spot tried and an error is
        // logged.
        if (isFreeLocationFound == false)
        {
            Debug.LogError("NO NEW POSITION FOUND FOR STAR");
        }
    }

    /// <summary>
    /// Attaches this object to newParent, snaps it to that transform and shows the mesh;
    /// HideStarkiller reverses both steps.
    /// </summary>
    public void ShowStarkiller(Transform newParent)
    {
        transform.SetParent(newParent);
        transform.position = newParent.position;
        transform.rotation = newParent.rotation;

        mesh.SetActive(true);
    }

    public void HideStarkiller()
    {
        // Detaching to the scene root keeps the current world position.
        transform.parent = null;

        mesh.SetActive(false);
    }

    // GENERAL

    public void ResetLevelObjective()
    {
        // Cancels invokes pending on this component only; Target's own invokes are cancelled
        // separately by ResetTarget.
        CancelInvoke();

        // Objectives that were switched off for the current mode are left untouched.
        if (active)
        {
            isPickedUp = false;
            switch (levelObjective)
            {
                case GameData.LevelObjectives.juggernautMask:
                    // move mask to platform
                    psComp.Play();
                    juggernautMask.transform.SetParent(levelObjectiveHolder.transform);
                    juggernautMask.transform.position = levelObjectiveHolder.transform.position;
                    juggernautMask.transform.rotation = levelObjectiveHolder.transform.rotation;
                    juggernautMask.SetActive(true);
                    break;

                case GameData.LevelObjectives.kingOfTheHill:
                    kingOfTheHillComp.InactiveHill();
                    break;

                case GameData.LevelObjectives.flag:
                    flagComp.ResetFlag();
                    break;

                case GameData.LevelObjectives.target:
                    targetComp.ResetTarget();
                    break;

                case GameData.LevelObjectives.akutoLettersParent:
                    LevelControl.instance.target = gameObject;
                    break;

                case GameData.LevelObjectives.levelLayoutManager:
                    ChooseRandomLevelLayout();
                    break;

                // Each reset moves the star to a new random free spot.
                case GameData.LevelObjectives.star:
                    ChooseRandomStarPosition();
                    break;

                case GameData.LevelObjectives.starkiller:
                    HideStarkiller();
                    break;
                case GameData.LevelObjectives.singleplayerObject:
                    ResetSingleplayerObject();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Clears LevelControl's target in the targets minigame, then hides the target and cancels
    /// Target's pending respawn. The target stays hidden until ResetTarget or TargetHit schedules a
    /// new appearance.
    /// </summary>
    public void HideTargetLevelObjective()
    {
        // this only used if this object isnt reset via the target script
        if (active && levelObjective == GameData.LevelObjectives.target)
        {
            if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.targets)
            {
                LevelControl.instance.target = null;
            }
            colliderComp.enabled = false;
            mesh.SetActive(false);
            targetComp.CancelInvoke();
        }
    }

    // AKUTO BOOLS

    private bool CanLetterBePickedUp(bool[] checkScore)
    {
        // Letter n is accepted only when slots 0 to n-1 are all true and slot n is still false.
        // With letterValue 2, true, true, false passes, while true, false, false and true, true,
        // true both fail. Slot n must exist in the array.
        for(int i = 0; i < letterComp.letterValue; i++)
        {
            if(checkScore[i] == false)
            {
                return false;
            }
        }
        if (checkScore[letterComp.letterValue] == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Turns the pickup back on; ResetLevelObjective calls this for the singleplayer kind.
    /// </summary>
    private void ResetSingleplayerObject()
    {
        animComp.enabled = true;
        colliderComp.enabled = true;
        isPickedUp = false;
        // Hides both meshes, then shows one: a heart with a 60% chance at 4 or fewer lives,
        // otherwise 20%, and a coin in the remaining cases.
        GetComponent<SingleplayerObject>().ChooseBonusForPlayer();
    }

    /// <summary>
    /// Cancelling here and on destroy stops invokes from firing once the object has left play.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }

}
