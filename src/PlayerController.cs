/*
 * Drives one human-controlled character from Rewired input. Each active frame, Update dispatches
 * on state to a handler that reads axes and buttons, sets strafe, move, speed and
 * rotationDirection, and may change state; Update then moves the CharacterController and sets the
 * animator's moving flag. Actions are gated by the roll, attack, defend and rangedAttack flags,
 * which are cleared when an action starts and set again by delayed Invoke calls or by public reset
 * and shoot methods that this class does not call itself. Trigger callbacks pass contact with
 * pickups, props, traps, objectives and the level goal on to those objects, and a lethal trap ends
 * in CreateRagdoll, which records the death, schedules a respawn by game mode and disables the
 * object. ResetPlayer must run before Update does anything, because it sets active and binds the
 * Rewired player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Update switches on this to choose the per-frame handler, and most action methods check or
    /// set it. Once it is dead, no handler runs, triggers are ignored and the delayed resets leave
    /// it alone.
    /// </summary>
    public GameData.CharacterState state;
    /// <summary>
    /// This only drives the animator's isMoving bool in Update: run sets it true, stand sets it
    /// false and dead leaves it unchanged.
    /// </summary>
    public GameData.CharacterAnimation animationState;

    public Renderer mesh;
    /// <summary>
    /// InitializePlayer makes these colliders and rigidbodies inert, and CreateRagdoll hands the
    /// whole array to the spawned ragdoll.
    /// </summary>
    public GameObject[] bodyParts;
    /// <summary>
    /// These are enabled only while rolling and are switched off on roll reset, teleport, respawn
    /// and death.
    /// </summary>
    public TrailRenderer[] dashEffect;
    public ParticleSystem walkingDustParticles;
    public Transform meleeWeaponHand;
    public Transform rangedWeaponHand;
    public Transform meleeWeaponHolder;
    public Transform rangedWeaponHolder;
    public GameObject playerCape;
    public Transform maskHolder;
    public Transform flagHolder;
    /// <summary>
    /// InitializePlayer hides this outside singleplayer, and ResetPlayer resets it only in
    /// singleplayer.
    /// </summary>
    public SingleplayerExitArrow arrow;

    /// <summary>
    /// This is the last object that knocked the player back through Pushback, never the player
    /// itself. A dangerous trap credits it with the kill, and ResetHitState or ResetStateToStand
    /// clears it.
    /// </summary>
    [HideInInspector] public GameObject pusher;
    /// <summary>
    /// Null means unarmed. Melee attack, defend and throw all require a weapon, and a katana pickup
    /// is refused while this is set.
    /// </summary>
    [HideInInspector] public GameObject meleeWeapon;

    /// <summary>
    /// Unlike the melee weapon, this is never cleared here, and ResetRangedWeapon uses it without a
    /// null check, so it must be assigned in the scene.
    /// </summary>
    public RangedWeaponController rangedWeapon;

    /// <summary>
    /// This is the index into the GameData per-player arrays, the Rewired player id, and the suffix
    /// of the respawn method name invoked on LevelControl.
    /// </summary>
    [HideInInspector] public int playerNumber;
    [HideInInspector] public int teamNumber;

    /// <summary>
    /// While true, the CharacterController and NavMeshAgent are disabled and Update skips Move, so
    /// the player stands still until the flag clears.
    /// </summary>
    [HideInInspector] public bool invulnerable;
    /// <summary>
    /// Update and both trigger callbacks do nothing unless this is true. ResetPlayer sets it and
    /// CreateRagdoll clears it.
    /// </summary>
    [HideInInspector] public bool active;

    /// <summary>
    /// These five flags are created once in InitializePlayer, cleared on every ResetPlayer, and
    /// passed by reference to objectives and ScoreController in akuto matches.
    /// </summary>
    [HideInInspector] public bool[] akutoScore;

    private Animator animComp;
    private CharacterController charControlComp;
    private CapsuleCollider colliderComp;
    /// <summary>
    /// This serves as the carrier for roll, lunge and knockback velocity. Update applies
    /// CharacterController movement only while this velocity is exactly zero, so the two never move
    /// the player in the same frame.
    /// </summary>
    [HideInInspector] public NavMeshAgent agentComp;
    private AudioSource audioComp;

    /// <summary>
    /// This holds a pooled particle object only while invulnerable; DisableInvulnerability
    /// deactivates it and drops the reference.
    /// </summary>
    private GameObject invulnerablityParticles;

    /// <summary>
    /// Update recomputes this after the state handler runs, so PlayerRotation always reads the
    /// value from the previous frame.
    /// </summary>
    private Vector3 moveDirection;

    /// <summary>
    /// Raw Rewired axis values. A roll or melee attack sets both to zero, so the lunge is not
    /// steered by the stick.
    /// </summary>
    private float strafe;
    private float move;

    /// <summary>
    /// During normal movement this grows by accelerationSpeed each frame up to runSpeed. A roll or
    /// attack overwrites it with rollSpeed or attackSpeed.
    /// </summary>
    [HideInInspector] public float speed;
    /// <summary>
    /// This is added per frame, not per second. With the defaults of 0.4 and a runSpeed of 5, the
    /// player needs 13 frames of held input to reach full speed, because 12 frames give 4.8 and the
    /// 13th is clamped from 5.2 to 5.
    /// </summary>
    private float accelerationSpeed;
    private float runSpeed;
    private float rollSpeed;
    private float attackSpeed;

    /// <summary>
    /// Target facing. Update lerps toward it with t equal to Time.timeScale, so at a time scale of
    /// 1 the facing snaps fully each frame, and at 0 it freezes.
    /// </summary>
    private Quaternion rotationDirection;

    /// <summary>
    /// Start and ResetPlayer both call InitializePlayer, and this guard makes the setup run once
    /// whichever call comes first.
    /// </summary>
    private bool playerInit;

    /// <summary>
    /// True means the action can be started. Starting an action clears its flag, and a delayed
    /// ResetRoll, ResetAttack, ResetDefend or ResetRangedAttack sets it again.
    /// </summary>
    private bool roll;
    private bool attack;
    private bool defend;
    private bool rangedAttack;

    /// <summary>
    /// These are computed once in InitializePlayer so the animator calls can skip string lookups.
    /// </summary>
    private int resetHash;
    private int isMovingHash;
    private int rollHash;
    private int attackHash;
    private int defendHash;
    private int rangedAttackHash;
    private int throwHash;
    private int hasMeleeWeaponHash;

    /// <summary>
    /// This is null until ResetPlayer binds it from playerNumber, so any input read before that
    /// would fail.
    /// </summary>
    private Rewired.Player rewiredPlayer;

    // Init

    private void Start()
    {
        // If ResetPlayer has already run, the playerInit guard turns this into a no-op.
        InitializePlayer();
    }

    // Update each player

    private void Update()
    {
        if (active)
        {
            // When a LevelControl exists, all input and movement freeze while pausing is
            // disallowed or screenshot mode is on.
            if (LevelControl.instance)
            {
                if (!LevelControl.instance.pauseAllowed || LevelControl.instance.screenshotMode)
                {
                    return;
                }
            }
            // The level editor menu also freezes the character, including its movement.
            if (LevelEditorControl.instance && LevelEditorControl.instance.inMenu)
            {
                return;
            }
            // The return means a pause press never also triggers an action in the same frame.
            // Without a LevelControl, as in the level editor, the Pause button is ignored here.
            if (rewiredPlayer.GetButtonDown("Pause") && LevelControl.instance)
            {
                LevelControl.instance.UpdatePause(playerNumber);
                return;
            }

            // In the attack, defend, hit and wait states no input is read, so strafe and move keep
            // whatever the entering action left, which is zero after a roll or attack.
            switch (state)
            {
                case GameData.CharacterState.stand:
                    PlayerStandState();
                    break;

                case GameData.CharacterState.aim:
                    PlayerAimState();
                    break;

                case GameData.CharacterState.roll:
                    PlayerRollState();
                    break;

                case GameData.CharacterState.attack:
                    PlayerAttackState();
                    break;

                case GameData.CharacterState.defend:
                    PlayerDefendState();
                    break;

                case GameData.CharacterState.hit:
                    PlayerHitState();
                    break;

                case GameData.CharacterState.wait:
                    PlayerWaitState();
                    break;

                case GameData.CharacterState.dead:
                    break;

                case GameData.CharacterState.debug:
                    break;
            }

            moveDirection.Set(strafe, 0, move);
            // Normalizing discards stick magnitude. For example, a strafe and move of 0.5 each
            // give (0.707, 0, 0.707), which speed 5 scales to about (3.54, 0, 3.54). A zero input
            // stays zero.
            moveDirection = moveDirection.normalized * speed;

            // With t equal to Time.timeScale, any scale of 1 or more lands exactly on
            // rotationDirection, while slow motion only blends part of the way each frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotationDirection, 1.0f * Time.timeScale);

            // During a roll, lunge or knockback the agent velocity is nonzero, so that velocity
            // moves the player and the CharacterController is skipped.
            if (!invulnerable && agentComp.velocity == Vector3.zero)
            {
                charControlComp.Move(moveDirection * Time.deltaTime);
            }

            // Only the isMoving bool is driven here; the roll, attack, defend and other triggers
            // are set by the action methods themselves.
            switch (animationState)
            {
                case GameData.CharacterAnimation.stand: //If the player is not trying to move...
                    animComp.SetBool(isMovingHash, false);
                    break;

                case GameData.CharacterAnimation.run:   //Otherwise...
                    animComp.SetBool(isMovingHash, true);
                    break;

                case GameData.CharacterAnimation.dead:
                    break;
            }
        }
    }

    // If a player triggers an object...

    private void OnTriggerEnter(Collider other)
    {
        // A dead or inactive player ignores every trigger, so a corpse frame cannot pick up
        // weapons or score objectives.
        if (active && state != GameData.CharacterState.dead)
        {
            if (other.CompareTag("WeaponPickup")) //If a player is trying to pickup a weapon...
            {
                // A katana is taken only by an unarmed player, while any other pickup is always
                // taken and replaces whatever it gives.
                if (other.GetComponent<WeaponPickUp>().type == GameData.WeaponPickupType.katana) //If player is trying to pick up a melee weapon...
                {
                    if (!meleeWeapon)
                    {
                        other.GetComponent<WeaponPickUp>().CharacterPickupWeapon(gameObject, true);
                    }
                }
                else //Otherwise if player wants to pickup up another ranged weapon...
                {
                    other.GetComponent<WeaponPickUp>().CharacterPickupWeapon(gameObject, true);
                }
            }
            else if (other.CompareTag("LevelProp")) //Otherwise if a player is triggering a level prop...
            {
                // The impulse is the full run speed along the facing, for example 5 units forward
                // with defaults, whatever the current speed.
                other.GetComponent<LevelProp>().HitByCharacterAction((transform.forward * runSpeed), gameObject);
            }
            else if (other.CompareTag("LevelTrap")) //Otherwise if a player is triggering a level trap...
            {
                // The trail renderers and the melee weapon's trail are switched off before the
                // jump and are not re-enabled here. A teleport into an inactive teleporter falls
                // through to the ordinary trap hit.
                if (other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active)
                {
                    UpdateTrailRenderers(false);
                    if (meleeWeapon)
                    {
                        meleeWeapon.GetComponent<MeleeWeaponController>().trComp.enabled = false;
                    }
                    other.GetComponent<LevelTrap>().TeleportObject(gameObject, transform.position);
                }
                else
                {
                    other.GetComponent<LevelTrap>().HitByCharacterAction(gameObject);
                }
            }
            else if (other.CompareTag("LevelObjective")) //Otherwise if a player is triggering a level objective props...
            {
                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {
                    //Juggernaut mode...
                    if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
                    {
                        // In team mode the objective gets the team colour and team number.
                        // Otherwise it gets the player's own colour, with -4 in place of a team.
                        if (GameData.teamMode)
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(gameObject, maskHolder, GameData.GetColor(GameData.characterTeams[playerNumber]), playerNumber, GameData.characterTeams[playerNumber]);
                        }
                        else
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(gameObject, maskHolder, GameData.GetColor(GameData.characterColorNumber[playerNumber]), playerNumber, -4);
                        }
                    }
                    //Koth mode...
                    else if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
                    {
                        if (GameData.teamMode)
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(gameObject, maskHolder, GameData.GetColor(GameData.characterTeams[playerNumber]), playerNumber, GameData.characterTeams[playerNumber]);
                        }
                        else
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(gameObject, maskHolder, GameData.GetColor(GameData.characterColorNumber[playerNumber]), playerNumber, -4);
                        }
                    }
                    //CTF mode...
                    else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                    {
                        // Touching a flag carries it on flagHolder. Touching the capture area
                        // returns the flag only when LevelControl records this object as the
                        // current flag holder.
                        if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.flag)
                        {
                            if (GameData.teamMode)
                            {
                                other.GetComponent<LevelObjective>().LevelObjectivePickUp(gameObject, flagHolder, GameData.GetColor(GameData.characterTeams[playerNumber]), playerNumber, GameData.characterTeams[playerNumber]);
                            }
                            else
                            {
                                other.GetComponent<LevelObjective>().LevelObjectivePickUp(gameObject, flagHolder, GameData.GetColor(GameData.characterColorNumber[playerNumber]), playerNumber, -4);
                            }
                        }
                        else if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.flagCaptureArea && LevelControl.instance.flagHolder == gameObject)
                        {
                            LevelControl.instance.flag.LevelObjectiveReturn();
                        }
                    }
                }
                else if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    //Bullseye mode...
                    if (GameData.multiplayerMatchType == GameData.MatchType.targets)
                    {
                        // In targets mode every objective touched counts as a hit. In akuto mode
                        // the objective also receives this player's five-flag akutoScore array.
                        other.GetComponent<LevelObjective>().LevelObjectiveHit(gameObject);
                    }
                    //Akuto mode...
                    else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
                    {
                        other.GetComponent<LevelObjective>().AkutoLevelObjectiveHit(gameObject, akutoScore);
                    }
                    //Starboy mode...
                    else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
                    {
                        // In starboy mode the player who is the starkiller cannot hit objectives;
                        // only the other players can.
                        if (LevelControl.instance.starkillerCharacterNumber != playerNumber)
                        {
                            other.GetComponent<LevelObjective>().LevelObjectiveHit(gameObject);
                        }
                    }
                }
                else if (GameData.gameMode == GameData.GameMode.singleplayer)
                {
                    // In singleplayer, every objective touch is a hit, whatever the match type.
                    other.GetComponent<LevelObjective>().LevelObjectiveHit(gameObject);
                }
            }
            else if (other.CompareTag("SingleplayerLevelGoal")) //Otherwise if a player is triggering a level goal...
            {
                // The score is sent and the spawn effect is placed while the player still stands
                // on the goal. The pooled sound object plays on after this object is deactivated,
                // and that deactivation runs OnDisable, which cancels this component's invokes and
                // coroutines.
                ScoreController.instance.AreaCompletedSingleplayerGameMode(gameObject);
                CreateSpawnEffect();
                LevelControl.instance.RemoveFromCharacterList(gameObject);
                GameObject newSoundEffect = ObjectPooler.instance.GetSoundEffectControl();
                newSoundEffect.SetActive(true);
                newSoundEffect.GetComponent<SoundEffectController>().SoundEffectInitSetup(SingleplayerObjectPooler.instance.levelCompletedAudio);
                gameObject.SetActive(false);
            }
        }
    }

    // If a player triggers a level trap...

    private void OnTriggerStay(Collider other)
    {
        // This repeats every physics step while overlapping, but a lethal hit ends in
        // CreateRagdoll, which marks the player dead and deactivates it, so the block runs at most
        // once per life. Because it is Stay, a trap that turns dangerous while the player stands
        // inside it still kills.
        if (active && state != GameData.CharacterState.dead)
        {
            if (other.CompareTag("LevelTrap")) //If a player is triggering a level trap...
            {
                if (other.GetComponent<LevelTrap>().dangerous)
                {
                    // Pits and no-landing areas kill without blood; every other dangerous trap
                    // sprays blood from chest height, facing from the player toward the trap.
                    if (other.GetComponent<LevelTrap>().levelTrap != GameData.LevelTraps.pit && other.GetComponent<LevelTrap>().levelTrap != GameData.LevelTraps.noLandingArea)
                    {
                        //Activate player blood particles...
                        if (LevelControl.instance)
                        {
                            LevelControl.instance.CreateBloodParticles(transform.position + Vector3.up, Quaternion.LookRotation(other.transform.position - transform.position), true, false, playerNumber, teamNumber);
                        }
                        else if (LevelEditorControl.instance)
                        {
                            LevelEditorControl.instance.CreateBloodParticles(transform.position + Vector3.up, Quaternion.LookRotation(other.transform.position - transform.position), true, false, playerNumber, teamNumber);
                        }
                        else
                        {
                            Debug.LogError("This code should not be reached");
                        }
                    }
                    CameraController.instance.ActivateScreenShake(0.035f, 0.5f); //Activate camera shake...
                    VibratePlayerController(0.5f, 0.05f); //Slight shake player controller

                    //If there is a pusher then add a point to the total pusher kills
                    //and update the pusher information on the UI...
                    if (pusher)
                    {
                        // The death screen names the trap when the pusher object is no longer
                        // active, but the kill below still goes to the pusher by its tag.
                        GameObject updatedPusher = null;
                        if (pusher.activeInHierarchy) //Update pusher...
                        {
                            updatedPusher = pusher;
                        }
                        else //Otherwise the trap has killed the player outside the knock back hence make the trap the pusher...
                        {
                            updatedPusher = other.gameObject;
                        }

                        LevelControl.instance.ActivateDeathEffectScreen(transform.position, playerNumber, updatedPusher, gameObject);

                        // Only pushers tagged Player or Bot get a kill; any other pusher tag earns
                        // nothing.
                        if (pusher.CompareTag("Player"))
                        {
                            pusher.GetComponent<PlayerController>().UpdateKillCount(1, teamNumber);
                        }
                        else if (pusher.CompareTag("Bot"))
                        {
                            pusher.GetComponent<BotController>().UpdateKillCount(1, teamNumber);
                        }
                    }

                    //Activate sound effect if the trap is making a sound effect...
                    AudioClip newPlayerSoundAudio = null;
                    // Spike traps use the trap's own sound and vehicle traps use their component's
                    // hit sound. Any other trap leaves the clip null, so no pooled sound object is
                    // taken.
                    switch (other.GetComponent<LevelTrap>().levelTrap)
                    {
                        case GameData.LevelTraps.lowBarrelSpikes:
                        case GameData.LevelTraps.highBarrelSpikes:
                            newPlayerSoundAudio = other.GetComponent<LevelTrap>().levelTrapSound;
                            break;

                        case GameData.LevelTraps.ceilingSpikes:
                            newPlayerSoundAudio = other.GetComponent<LevelTrap>().levelTrapSound;
                            break;

                        case GameData.LevelTraps.scooter:
                            newPlayerSoundAudio = other.GetComponent<LevelTrap>().scooterComp.scooterHitCharacterSound;
                            break;

                        case GameData.LevelTraps.train:
                            newPlayerSoundAudio = other.GetComponent<LevelTrap>().trainComp.trainHitCharacterSound;
                            break;

                        case GameData.LevelTraps.truck:
                            newPlayerSoundAudio = other.GetComponent<LevelTrap>().truckComp.truckHitCharacterSound;
                            break;

                        case GameData.LevelTraps.wreckingBall:
                            newPlayerSoundAudio = other.GetComponent<LevelTrap>().wreckingBallComp.wreckingBallHitCharacterSound;
                            break;

                        default:
                            break;
                    }
                    if (newPlayerSoundAudio)
                    {
                        GameObject newSoundEffect = ObjectPooler.instance.GetSoundEffectControl();
                        newSoundEffect.SetActive(true);
                        newSoundEffect.GetComponent<SoundEffectController>().SoundEffectInitSetup(newPlayerSoundAudio);
                    }

                    //Create ragdoll...
                    Vector3 ragdollExternalVelocity = Vector3.zero;
                    // Barrel spikes and pits throw the body toward the trap's pivot, while train
                    // and truck throw it away. The offset is flattened and scaled, so distance
                    // matters: a truck pivot 2 units behind gives a velocity of 20, and a barrel 1
                    // unit away gives 12. Other traps give a plain upward push or none.
                    switch (other.GetComponent<LevelTrap>().levelTrap)
                    {
                        case GameData.LevelTraps.floorSpikes:
                        case GameData.LevelTraps.bearTrap:
                        case GameData.LevelTraps.fireTrap:
                            ragdollExternalVelocity = Vector3.up * 3;
                            break;

                        case GameData.LevelTraps.ceilingSpikes:
                            ragdollExternalVelocity = Vector3.up;
                            break;

                        case GameData.LevelTraps.lowBarrelSpikes:
                        case GameData.LevelTraps.highBarrelSpikes:
                            ragdollExternalVelocity = other.transform.position - transform.position;
                            ragdollExternalVelocity.y = 0;
                            ragdollExternalVelocity *= 12; 
                            break;

                        case GameData.LevelTraps.pit:
                            ragdollExternalVelocity = other.transform.position - transform.position;
                            ragdollExternalVelocity.y = 0;
                            ragdollExternalVelocity *= 5;
                            break;

                        case GameData.LevelTraps.train:
                            ragdollExternalVelocity = transform.position - other.transform.position;
                            ragdollExternalVelocity.y = 0;
                            ragdollExternalVelocity *= 0.75f;
                            break;

                        case GameData.LevelTraps.truck:
                            ragdollExternalVelocity = transform.position - other.transform.position;
                            ragdollExternalVelocity.y = 0;
                            ragdollExternalVelocity *= 10;
                            break;

                        default:
                            break;
                    }

                    // Random.Range(0, 100) returns 0 to 99, which is never below 0, so this always
                    // uses the normal ragdoll.
                    CreateRagdoll(ragdollExternalVelocity, 0); //Create ragdoll, 0% chance of headless ragdoll...
                }
            }
        }
    }

    // Controller functions for the players...

    private void PlayerStandState()
    {
        // Input runs first so that speed and the animation see this frame's axes. PlayerAction
        // runs last, so a state change it makes applies from the next frame, though this frame's
        // movement still uses the speed it set.
        PlayerMovementInput();

        PlayerMovementAnimation();

        PlayerRotation();

        PlayerAction();
    }

    /// <summary>
    /// While aiming, speed stays at the zero set by PlayerAim, so the stick only turns the player.
    /// Releasing Aim returns to stand at once.
    /// </summary>
    private void PlayerAimState()
    {
        if (!rewiredPlayer.GetButton("Aim"))
        {
            state = GameData.CharacterState.stand;
            animationState = GameData.CharacterAnimation.stand;
            return;
        }

        //Aim axis Input...
        strafe = rewiredPlayer.GetAxis("Strafe");
        move = rewiredPlayer.GetAxis("Move");

        // With the stick centred, the current facing is kept instead of snapping to a default
        // direction.
        if (strafe != 0 || move != 0)
        {
            rotationDirection = Quaternion.LookRotation(new Vector3(strafe, 0, move).normalized);
            rotationDirection.x = 0;
            rotationDirection.z = 0;
        }
        else
        {
            rotationDirection = transform.rotation;
        }

        // Aim is skipped in PlayerAction because state is already aim, so the other buttons can
        // fire while aiming.
        PlayerAction();
    }

    /// <summary>
    /// The velocity is reapplied every frame along the current facing at 11 units per second, so
    /// steering has no effect. The roll lasts until ResetRollState is called from outside this
    /// class.
    /// </summary>
    private void PlayerRollState()
    {
        agentComp.velocity = transform.forward.normalized * rollSpeed;
    }

    private void PlayerAttackState()
    {

    }

    private void PlayerDefendState()
    {

    }

    private void PlayerHitState()
    {

    }

    private void PlayerWaitState()
    {

    }

    /// <summary>
    /// Any nonzero axis accelerates, and a centred stick sets speed straight to zero, so stopping
    /// is instant while starting ramps up.
    /// </summary>
    private void PlayerMovementInput()
    {
        //Run axis input...
        strafe = rewiredPlayer.GetAxis("Strafe");
        move = rewiredPlayer.GetAxis("Move");

        if(strafe != 0 || move !=0)
        {
            speed += accelerationSpeed;
        }
        else
        {
            speed = 0;
        }

        speed = Mathf.Clamp(speed, 0, runSpeed);
    }

    /// <summary>
    /// The first movement input ends spawn invulnerability early, so the protection lasts until the
    /// player moves, acts or the 5-second timer runs out.
    /// </summary>
    private void PlayerMovementAnimation()
    {
        if (strafe != 0 || move != 0)
        {
            animationState = GameData.CharacterAnimation.run;
            DisableInvulnerability();
        }
        else
        {
            animationState = GameData.CharacterAnimation.stand;
        }
    }

    /// <summary>
    /// This reads moveDirection from the previous frame, because Update recomputes it only after
    /// the state handler returns.
    /// </summary>
    private void PlayerRotation()
    {
        if(moveDirection.x != 0 || moveDirection.z != 0)
        {
            rotationDirection = Quaternion.LookRotation(moveDirection);
            rotationDirection.x = 0;
            rotationDirection.z = 0;
        }
        else
        {
            rotationDirection = transform.rotation;
        }
    }

    /// <summary>
    /// At most one action starts per frame, tried in the order shown. Aim uses a held button while
    /// the rest need a fresh press. Invulnerability ends even when the action itself is refused
    /// because its flag is clear or a weapon is missing.
    /// </summary>
    private void PlayerAction()
    {
        //If the player wants to aim...
        if (rewiredPlayer.GetButton("Aim") && state != GameData.CharacterState.aim)
        {
            PlayerAim();
            DisableInvulnerability();
        }
        //Otherwise if the player wants to roll...
        else if (rewiredPlayer.GetButtonDown("Roll"))
        {
            PlayerRoll();
            DisableInvulnerability();
        }
        //Otherwise if the player wants to attack...
        else if (rewiredPlayer.GetButtonDown("Attack"))
        {
            PlayerMeleeAttack();
            DisableInvulnerability();
        }
        //Otherwise if the player wants to defend...
        else if (rewiredPlayer.GetButtonDown("Defend"))
        {
            PlayerDefend();
            DisableInvulnerability();
        }
        //Otherwise if the player wants to shoot...
        else if (rewiredPlayer.GetButtonDown("Shoot"))
        {
            PlayerRangedAttack();
            DisableInvulnerability();
        }
        //Otherwise if the player wants to throw...
        else if (rewiredPlayer.GetButtonDown("Throw"))
        {
            PlayerThrowWeapon();
            DisableInvulnerability();
        }
    }

    /// <summary>
    /// Entering aim stops the player but leaves the action flags as they are.
    /// </summary>
    private void PlayerAim()
    {
        state = GameData.CharacterState.aim;
        animationState = GameData.CharacterAnimation.stand;
        speed = 0;
    }

    /// <summary>
    /// The agent velocity carries the roll at rollSpeed along the current facing, while the
    /// CharacterController shrinks to a 0.1 height. Rolling becomes possible again only 0.3 seconds
    /// after ResetRollState runs.
    /// </summary>
    private void PlayerRoll()
    {
        if (roll)
        {
            agentComp.velocity = Vector3.zero;
            agentComp.velocity = transform.forward.normalized * rollSpeed;
            move = 0; //Disable movement...
            strafe = 0; //Disable movement...
            speed = rollSpeed;
            UpdateCharacterController(false);
            UpdateTrailRenderers(true);
            roll = false;
            state = GameData.CharacterState.roll;
            animComp.SetTrigger(rollHash);
        }
    }

    /// <summary>
    /// The lunge direction comes from the stick as read this frame. With the stick centred, the
    /// facing is kept and the agent velocity stays zero, so the attack happens in place. Otherwise
    /// the player turns and lunges at 15 units per second in the stick's direction until
    /// ResetAttackState zeroes the velocity.
    /// </summary>
    private void PlayerMeleeAttack()
    {
        if (meleeWeapon != null && attack)
        {
            agentComp.velocity = Vector3.zero;

            Vector3 attackDirection = Vector3.zero;

            //Aim axis Input...
            attackDirection = new Vector3(strafe, 0, move).normalized;

            if (attackDirection == Vector3.zero)
            {
                rotationDirection = transform.rotation;
            }
            else
            {
                rotationDirection = Quaternion.LookRotation(attackDirection);
                rotationDirection.x = 0;
                rotationDirection.z = 0;
            }

            agentComp.velocity = (attackDirection * attackSpeed);

            HoldMeleeWeapon(); //Hold the melee weapon...
            move = 0; //Disable movement...
            strafe = 0; //Disable movement...
            speed = attackSpeed;
            attack = false;
            state = GameData.CharacterState.attack;
            animComp.SetTrigger(attackHash);
            // The weapon's attack mode stays on until ResetAttackState calls DeactivateAttackMode.
            meleeWeapon.GetComponent<MeleeWeaponController>().ActivateAttackMode();
            audioComp.Play();
        }
    }

    /// <summary>
    /// Speed drops to zero but the agent velocity is left alone, so a knockback already in progress
    /// keeps carrying the player.
    /// </summary>
    private void PlayerDefend()
    {
        if (meleeWeapon != null && defend)
        {
            HoldMeleeWeapon(); //Hold the melee weapon...
            defend = false;
            speed = 0;
            state = GameData.CharacterState.defend;
            animComp.SetTrigger(defendHash);
            meleeWeapon.GetComponent<MeleeWeaponController>().isDefending = true;
        }
    }

    /// <summary>
    /// A mine with ammo is placed at once through RangedWeaponShoot, with no animation or flag
    /// clearing. Every other case only moves the weapon to the hand, clears all four flags and sets
    /// the trigger, and the shot itself waits for an outside call to RangedWeaponShoot.
    /// </summary>
    private void PlayerRangedAttack()
    {
        if (rangedWeapon != null && rangedAttack)
        {
            if (rangedWeapon.bulletType == GameData.BulletType.mine && rangedWeapon.ammo > 0)
            {
                RangedWeaponShoot();
            }
            else
            {
                AimAssistance();

                rangedWeapon.transform.SetParent(rangedWeaponHand);
                rangedWeapon.transform.position = rangedWeaponHand.transform.position;
                rangedWeapon.transform.rotation = rangedWeaponHand.transform.rotation;
                roll = false;
                attack = false;
                defend = false;
                rangedAttack = false;
                animComp.SetTrigger(rangedAttackHash);
            }
        }
    }

    /// <summary>
    /// This only starts the animation; the weapon leaves the hand when ThrowWeapon is called, which
    /// also sets the four flags again. The hasMeleeWeapon bool turns false at once.
    /// </summary>
    private void PlayerThrowWeapon()
    {
        if (meleeWeapon != null)
        {
            AimAssistance();

            HoldMeleeWeapon();

            roll = false;
            attack = false;
            defend = false;
            rangedAttack = false;
            animComp.SetTrigger(throwHash);
            animComp.SetBool(hasMeleeWeaponHash, false);
        }
    }

    /// <summary>
    /// Cancelling its own pending invoke first keeps a scheduled call from running twice. The roll
    /// is undone only if the player is still rolling, but ResetRoll is always scheduled, so rolling
    /// is re-armed even when a hit interrupted the roll.
    /// </summary>
    public void ResetRollState()
    {
        CancelInvoke("ResetRollState");

        if (state == GameData.CharacterState.roll)
        {
            animationState = GameData.CharacterAnimation.stand;
            agentComp.velocity = Vector3.zero;
            UpdateCharacterController(true);
            UpdateTrailRenderers(false);
            ResetStateToStand();
        }

        Invoke("ResetRoll", 0.3f);
    }

    /// <summary>
    /// The player passes through wait for 0.05 seconds before stand, and zeroing the agent velocity
    /// ends the lunge. The weapon's attack mode is switched off whatever the current state is.
    /// </summary>
    public void ResetAttackState()
    {
        CancelInvoke("ResetAttackState");

        if (state == GameData.CharacterState.attack)
        {
            state = GameData.CharacterState.wait;
            animationState = GameData.CharacterAnimation.stand;
            
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.05f);
        }

        if(meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DeactivateAttackMode();
        }

        Invoke("ResetAttack", 0.3f);
    }

    /// <summary>
    /// Unlike attack, this returns straight to stand, and defending is re-armed after 0.2 seconds.
    /// </summary>
    public void ResetDefendState()
    {
        CancelInvoke("ResetDefendState");

        if (state == GameData.CharacterState.defend)
        {
            state = GameData.CharacterState.stand;
            animationState = GameData.CharacterAnimation.stand;
        }

        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DeactivateDefendMode();
        }

        Invoke("ResetDefend", 0.2f);
    }

    /// <summary>
    /// The pusher is cleared at once, even while the player is still in hit for another 0.05
    /// seconds.
    /// </summary>
    public void ResetHitState()
    {
        CancelInvoke("ResetHitState");
        if (state == GameData.CharacterState.hit)
        {
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.05f);
        }
        pusher = null;
    }

    /// <summary>
    /// The dead check keeps a delayed reset from reviving a player who died while it was pending.
    /// </summary>
    private void ResetStateToStand()
    {
        CancelInvoke("ResetStateToStand");

        if (state != GameData.CharacterState.dead)
        {
            pusher = null;
            state = GameData.CharacterState.stand;
            animationState = GameData.CharacterAnimation.stand;
        }
    }

    /// <summary>
    /// This is scheduled 0.3 seconds after ResetRollState and makes rolling available again.
    /// </summary>
    private void ResetRoll()
    {
        CancelInvoke("ResetDash");
        roll = true;
    }

    /// <summary>
    /// This is scheduled 0.3 seconds after ResetAttackState. Because it is public, other code can
    /// also re-arm melee attacks directly.
    /// </summary>
    public void ResetAttack()
    {
        CancelInvoke("ResetAttack");
        attack = true;
    }

    public void ResetDefend()
    {
        CancelInvoke("ResetDefend");
        defend = true;
    }

    /// <summary>
    /// This is scheduled by RangedWeaponShoot with a delay that depends on the bullet type.
    /// </summary>
    public void ResetRangedAttack()
    {
        CancelInvoke("ResetRangedAttack");
        rangedAttack = true;
    }

    /// <summary>
    /// The guard makes repeated calls harmless, whether they come from the 5-second invoke or early
    /// from movement and actions. Re-enabling both components lets Update move the player again.
    /// </summary>
    private void DisableInvulnerability()
    {
        if (invulnerable) //If the player is invulnerable...
        {
            CancelInvoke("DisableInvulnerability");
            invulnerable = false;
            invulnerablityParticles.SetActive(false);
            invulnerablityParticles = null;
            charControlComp.enabled = true; //Turn the player character controller back on...
            agentComp.enabled = true;
        }
    }

    /// <summary>
    /// While the player moves by input or by agent velocity, this emits 4 particles every 0.05
    /// seconds, up to 80 per second. The loop ends on death, and StopAllCoroutines in CreateRagdoll
    /// and OnDisable also stops it.
    /// </summary>
    private IEnumerator WalkingDust()
    {
        while (state != GameData.CharacterState.dead)
        {
            if (speed != 0 || agentComp.velocity != Vector3.zero)
            {
                //Play particles while person is running
                walkingDustParticles.Emit(4);
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// This is called on the pusher when its victim dies, and victimTeamNumber is the victim's
    /// team. Sandbox only updates the UI. In multiplayer, the listed match types add to playerKills
    /// and pass on to UpdateScore. Survival adds to the playerKills entry four places past this
    /// player's index, and other match types only update the UI.
    /// </summary>
    public void UpdateKillCount(int newKillAmount, int victimTeamNumber)
    {
        //Sandbox mode...
        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
            if (ScoreController.instance)
            {
                ScoreController.instance.UpdateKills(playerNumber, teamNumber, newKillAmount);
            }
        }

        //Multiplayer mode...
        else if(GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (ScoreController.instance)
            {
                ScoreController.instance.UpdateKills(playerNumber, teamNumber, newKillAmount);
            }

            //If a character scores a kill in one these game modes then they automatically gain a point...
            //On score mode and hardcore score mode...
            //On team stock match mode...
            //On juggernaut mode...
            //On king of the hill mode...
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
            GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
            GameData.multiplayerMatchType == GameData.MatchType.stock ||
            GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
            GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
            GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
            GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                GameData.playerKills[playerNumber] += newKillAmount;
                UpdateScore(newKillAmount);
            }
            //If a character scores a kill in survival mode the additional kill count goes towards a record...
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                GameData.playerKills[playerNumber + 4] += newKillAmount;
            }
        }

        //Minigames mode...
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            // In the melee minigame a kill scores a point only when the victim's team number is
            // -4. A victim with any other team number adds to the kill count but not to the score.
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
            GameData.multiplayerMatchType == GameData.MatchType.targets ||
            GameData.multiplayerMatchType == GameData.MatchType.akuto ||
            GameData.multiplayerMatchType == GameData.MatchType.melee ||
            GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateKills(playerNumber, teamNumber, newKillAmount); //Update on the UI that a character has scored a kill...
                }
                GameData.playerKills[playerNumber] += newKillAmount; //Update the score...

                if (GameData.multiplayerMatchType == GameData.MatchType.melee)
                {
                    if (victimTeamNumber == -4)
                    {
                        UpdateScore(newKillAmount);
                    }
                }
            }
        }

        //Singleplayer mode...
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // Singleplayer keeps both a per-run count and a running total, and increases them
            // together.
            GameData.singleplayerActiveGameKills += newKillAmount;
            GameData.singleplayerTotalKills += newKillAmount;
        }
    }

    /// <summary>
    /// Only score, scoreHardcore, stock and juggernaut award points here. In king of the hill,
    /// capture the flag or arena gods, UpdateKillCount calls this but nothing is scored. In
    /// juggernaut, only the object LevelControl records as the juggernaut may score.
    /// </summary>
    private void UpdateScore(int newPointAmount)
    {
        if (GameData.gameMode == GameData.GameMode.sandbox)
        {

        }
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
            GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
            GameData.multiplayerMatchType == GameData.MatchType.stock ||
            GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
            {
                if((GameData.multiplayerMatchType == GameData.MatchType.juggernaut && LevelControl.instance.juggernaut != gameObject))
                {
                    return; //Do not allow the player to score...
                }

                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateScore(playerNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.melee)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateScore(playerNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.demo) //If the demo mode is active then the player will not update score...
        {

        }
    }

    /// <summary>
    /// This is the path for points that do not come from kills. It handles capture the flag in
    /// multiplayer, the targets and starboy minigames by amount, akuto by the flag array instead of
    /// the amount, and adds directly to the singleplayer totals.
    /// </summary>
    public void UpdateScoreExternal(int newPointAmount) //This function is only used in minigames when an external source changes the score...
    {
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateScore(playerNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.targets)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateMinigamesScore(playerNumber, newPointAmount, teamNumber, transform);
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateAkutoMinigamesScore(playerNumber, akutoScore, transform);
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateMinigamesScore(playerNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            GameData.singleplayerActiveGameScore += newPointAmount;
            GameData.singleplayerTotalScore += newPointAmount;
        }
    }

    /// <summary>
    /// This runs near the end of CreateRagdoll. In multiplayer, the listed match types add to
    /// playerDeaths, survival adds to the entry four places past the player's index, and
    /// scoreHardcore also takes one point through UpdateScore, which accepts that mode. In
    /// minigames only the listed match types count the death.
    /// </summary>
    private void UpdateDeathCount()
    {
        //Sandbox mode...
        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
            if (ScoreController.instance)
            {
                ScoreController.instance.UpdateDeaths(playerNumber, teamNumber);
            }
        }

        //Multiplayer mode...
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (ScoreController.instance)
            {
                ScoreController.instance.UpdateDeaths(playerNumber, teamNumber);
            }

            //If a character dies in one these game modes then their death count goes up...
            //On score mode and hardcore score mode...
            //On team stock match mode...
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
            GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
            GameData.multiplayerMatchType == GameData.MatchType.stock ||
            GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
            GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
            GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
            GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                GameData.playerDeaths[playerNumber] += 1;
            }
            //If a character dies in survival mode the additional death count goes towards a record...
            else if(GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                GameData.playerDeaths[playerNumber + 4] += 1;
            }
            if (GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore)
            {
                UpdateScore(-1); //The player loses a point when they die in hardcore score mode...
            }
        }

        //Minigames mode...
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
            GameData.multiplayerMatchType == GameData.MatchType.targets ||
            GameData.multiplayerMatchType == GameData.MatchType.akuto ||
            GameData.multiplayerMatchType == GameData.MatchType.melee ||
            GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (ScoreController.instance)
                {
                    ScoreController.instance.UpdateDeaths(playerNumber, teamNumber); //Update on the UI that a character has been killed...
                }
                GameData.playerDeaths[playerNumber] += 1; //Update the score...
            }
        }

        //Singleplayer mode...
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            GameData.singleplayerActiveGameDeaths += 1;
            GameData.singleplayerTotalDeaths += 1;
        }

        //Create controller vibration based on dying...
        VibratePlayerController(0.70f, 0.15f);
    }

    /// <summary>
    /// The stop is scheduled on LevelControl by a method name built from the Rewired id, so id 2
    /// uses StopControllerVibrating2. Cancelling first means a new call replaces the pending stop.
    /// On death, CreateRagdoll vibrates at 0.8 for 0.1 seconds and UpdateDeathCount then vibrates
    /// at 0.7 for 0.15 seconds, so the second call sets the final strength and timing. Only the
    /// first joystick vibrates.
    /// </summary>
    public void VibratePlayerController(float vibrateStrength, float vibrateDuration)
    {
        if(LevelControl.instance)
        {
            // Vibration happens only while pausing is allowed and screenshot mode is off, which
            // is when Update accepts input. Without a LevelControl there is
            // never any vibration.
            if(LevelControl.instance.pauseAllowed && !LevelControl.instance.screenshotMode)
            {
                //Vibrate the players controller...
                if (rewiredPlayer.controllers.joystickCount > 0 && rewiredPlayer.controllers.Joysticks[0].supportsVibration)
                {
                    if (LevelControl.instance)
                    {
                        LevelControl.instance.CancelInvoke("StopControllerVibrating" + rewiredPlayer.id.ToString());
                        rewiredPlayer.controllers.Joysticks[0].SetVibration(vibrateStrength, vibrateStrength);
                        LevelControl.instance.Invoke("StopControllerVibrating" + rewiredPlayer.id.ToString(), vibrateDuration);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This caches the components and fixes the roll speed at 11 and the attack speed at 15. The
    /// run speed and acceleration are set later by UpdatePlayerMaxRunSpeed in ResetPlayer.
    /// </summary>
    private void InitializePlayer()
    {
        if (!playerInit)
        {
            playerInit = true;

            //Initialize state...
            animComp = GetComponent<Animator>();
            charControlComp = GetComponent<CharacterController>();
            colliderComp = GetComponent<CapsuleCollider>();
            agentComp = GetComponent<NavMeshAgent>();
            audioComp = GetComponent<AudioSource>();

            rotationDirection = transform.rotation;

            speed = 0;
            rollSpeed = 11;
            attackSpeed = 15;

            akutoScore = new bool[5];

            resetHash = Animator.StringToHash("reset");
            isMovingHash = Animator.StringToHash("isMoving");
            rollHash = Animator.StringToHash("roll");
            attackHash = Animator.StringToHash("attack");
            defendHash = Animator.StringToHash("defend");
            rangedAttackHash = Animator.StringToHash("rangedAttack");
            throwHash = Animator.StringToHash("throw");
            hasMeleeWeaponHash = Animator.StringToHash("hasMeleeWeapon");

            //Initialize ragdoll body parts...
            for (int i = 0; i < bodyParts.Length; i++)
            {
                // Each body part becomes a disabled trigger with a kinematic, gravity-free
                // rigidbody that detects no collisions, so the living character's physics ignores
                // it.
                bodyParts[i].GetComponent<Collider>().isTrigger = true;
                bodyParts[i].GetComponent<Collider>().enabled = false;
                bodyParts[i].GetComponent<Rigidbody>().isKinematic = true;
                bodyParts[i].GetComponent<Rigidbody>().useGravity = false;
                bodyParts[i].GetComponent<Rigidbody>().detectCollisions = false;
            }

            //Update walking dust particles...
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            // The property block overrides the colour on this renderer alone, leaving the shared
            // material unchanged.
            walkingDustParticles.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(block);
            block.SetColor("_Color", GameData.GetWalkingDustColor());
            walkingDustParticles.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(block);

            if (GameData.gameMode != GameData.GameMode.singleplayer)
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This is called on every spawn and respawn. InitializePlayer runs first because the later
    /// lines need the cached animator, collider and character controller. Spawn invulnerability
    /// starts here and lasts 5 seconds unless the player moves or acts sooner.
    /// </summary>
    public void ResetPlayer(int newPlayerNumber, int newTeamNumber)
    {
        InitializePlayer();

        //Set the starting state of character...
        state = GameData.CharacterState.stand;
        animationState = GameData.CharacterAnimation.stand;

        pusher = null;

        active = true;

        moveDirection = Vector3.zero;

        roll = true;
        attack = true;
        defend = true;
        rangedAttack = true;

        speed = 0;
        // Passing zero drops any extra speed from the previous life and restores the base or
        // mutator-adjusted values.
        UpdatePlayerMaxRunSpeed(0.0f); //Update run speed with mutator data...

        transform.rotation = transform.rotation;

        // The loop clears all five akuto flags, matching the array size set in InitializePlayer.
        for(int i = 0; i < 5; i++)
        {
            akutoScore[i] = false;
        }

        UpdateTrailRenderers(false);

        ActivateInvulnerability(); //Give the player invulnerability at the start of the match...

        //Update player number...
        playerNumber = newPlayerNumber;
        // The player and team numbers are set before the colour, cape, spawn effect and ranged
        // weapon setup below, which all read them.
        teamNumber = newTeamNumber;

        //Set the rewired Id...
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(newPlayerNumber);

        //Set the input for rewired player to "Gameplay"...
        rewiredPlayer.controllers.maps.SetMapsEnabled(true, "Gameplay");

        //Update player...
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        mesh.GetPropertyBlock(block);
        block.SetColor("_CColor", GameData.GetColor(GameData.characterColorNumber[newPlayerNumber]));
        mesh.SetPropertyBlock(block);

        //Turn the players capsule collider on or off...
        if (GameData.teamMode)
        {
            // Only in team mode does the player get its capsule collider and a cape coloured by
            // team. In free-for-all, both are off.
            colliderComp.enabled = true;
            playerCape.SetActive(true);

            //Update the color...
            MaterialPropertyBlock block2 = new MaterialPropertyBlock();
            playerCape.GetComponent<Renderer>().GetPropertyBlock(block2);
            block2.SetColor("_Color", GameData.GetColor(teamNumber));
            playerCape.GetComponent<Renderer>().SetPropertyBlock(block2);
        }
        else
        {
            colliderComp.enabled = false;
            playerCape.SetActive(false);
        }
        CreateSpawnEffect();

        //Animation layer weight update...
        animComp.SetBool(hasMeleeWeaponHash, false);

        //Reset...
        animComp.SetTrigger(resetHash);

        //Set up weapons to defaults...
        AssignMeleeWeapon(ObjectPooler.instance.GetKatana());
        // AssignMeleeWeapon gives the player a pooled katana, and this resets the ranged weapon to
        // its default with the player's colour. PutMeleeWeaponAway then moves the katana onto the
        // holder.
        ResetRangedWeapon(); //Pistol...
        PutMeleeWeaponAway();
        // Each spawn starts a fresh dust loop; the previous one was stopped when the object was
        // disabled.
        StartCoroutine(WalkingDust());

        //Check if the texts for score, deaths or kills needs to be updated...
        if (GameData.gameMode == GameData.GameMode.minigames)
        {
            // In akuto, this player's score text is set back to its starting pattern.
            if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                ScoreController.instance.characterScoresGUI[playerNumber].text = "_-_-_-_-_"; //Reset akuto score text...
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                // In starboy, the starkiller mask is shown on maskHolder only when this player is
                // the starkiller.
                if (LevelControl.instance.starkillerCharacterNumber == playerNumber)
                {
                    LevelControl.instance.starkiller.SetActive(true);
                    LevelControl.instance.starkiller.GetComponent<LevelObjective>().ShowStarkiller(maskHolder);
                }
            }
        }
        if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            arrow.Reset();
        }
        else if (GameData.gameMode == GameData.GameMode.levelEditor)
        {
            // In the level editor, the camera switches to its editor mode and follows this player.
            CameraController.instance.UpdateCameraType(GameData.CameraType.levelEditor, transform);
        }
    }

    private void ActivateInvulnerability()
    {
        //Activate...
        invulnerable = true;
        // The controller is set to full size before it is disabled, so it comes back at standing
        // height when invulnerability ends.
        UpdateCharacterController(true);
        charControlComp.enabled = false;
        agentComp.enabled = false;

        //Display effect...
        invulnerablityParticles = ObjectPooler.instance.GetCharacterInvulnerabilityParticle();
        // The particle is placed at the spawn point, not parented, so it stays there while the
        // player remains frozen until the protection ends.
        invulnerablityParticles.transform.position = transform.position;
        invulnerablityParticles.transform.rotation = transform.rotation;
        invulnerablityParticles.SetActive(true);

        //Deactivate invulnerability...
        Invoke("DisableInvulnerability", 5.0f);
    }

    /// <summary>
    /// Two pooled effects are placed, one at chest height and one just above the floor, and only
    /// the floor effect is tinted with the player's colour.
    /// </summary>
    private void CreateSpawnEffect()
    {
        GameObject newCharacterSpawnParticle = ObjectPooler.instance.GetCharacterSpawnParticle();
        newCharacterSpawnParticle.transform.position = transform.position + new Vector3(0, 1.0f, 0);
        newCharacterSpawnParticle.SetActive(true);

        GameObject newCharacterSpawnPositionParticle = ObjectPooler.instance.GetCharacterSpawnPositionParticle();
        newCharacterSpawnPositionParticle.transform.position = transform.position + new Vector3(0, 0.15f, 0);
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        newCharacterSpawnPositionParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(block);
        block.SetColor("_Color", GameData.GetColor(GameData.characterColorNumber[playerNumber]));
        newCharacterSpawnPositionParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(block);
        newCharacterSpawnPositionParticle.SetActive(true);
    }

    /// <summary>
    /// There is no null check here, so every caller tests meleeWeapon first.
    /// </summary>
    private void HoldMeleeWeapon()
    {
        meleeWeapon.transform.SetParent(meleeWeaponHand);
        meleeWeapon.transform.position = meleeWeaponHand.transform.position;
        meleeWeapon.transform.rotation = meleeWeaponHand.transform.rotation;
    }

    /// <summary>
    /// A dead player's weapon is left where it is, since CreateRagdoll has already dropped it.
    /// </summary>
    public void PutMeleeWeaponAway()
    {
        if (state != GameData.CharacterState.dead)
        {
            if (meleeWeapon != null)
            {
                meleeWeapon.transform.SetParent(meleeWeaponHolder);
                meleeWeapon.transform.position = meleeWeaponHolder.transform.position;
                meleeWeapon.transform.rotation = meleeWeaponHolder.transform.rotation;
            }
        }
    }

    /// <summary>
    /// This fires the ranged weapon and is also called directly from PlayerRangedAttack for mines.
    /// The weapon moves to the hand unless it is already there or is a mine with ammo. With no
    /// ammo, it shows a muzzle flash and re-arms every action at once with no cooldown.
    /// </summary>
    public void RangedWeaponShoot()
    {
        if (state != GameData.CharacterState.dead)
        {
            if (rangedWeapon != null)
            {
                if (rangedWeapon.transform.parent != rangedWeaponHand)
                {
                    if (rangedWeapon.bulletType != GameData.BulletType.mine || rangedWeapon.ammo <= 0)
                    {
                        rangedWeapon.transform.SetParent(rangedWeaponHand);
                        rangedWeapon.transform.position = rangedWeaponHand.transform.position;
                        rangedWeapon.transform.rotation = rangedWeaponHand.transform.rotation;
                    }
                }
                if (rangedWeapon.ammo <= 0)
                {
                    rangedWeapon.MuzzleFlash(true);
                    attack = true;
                    defend = true;
                    roll = true;
                    rangedAttack = true;
                    return;
                }

                rangedWeapon.Attack();

                //Update weapon reset times depending on type...
                switch (rangedWeapon.bulletType)
                {
                    // Cooldowns run from 0.25 seconds for the pistol to 0.6 seconds for the
                    // rocket, and only rangedAttack waits for them; the other three flags are set
                    // again immediately below.
                    case GameData.BulletType.pistol:
                        Invoke("ResetRangedAttack", 0.25f);
                        break;

                    case GameData.BulletType.arrow:
                        Invoke("ResetRangedAttack", 0.3f);
                        break;

                    case GameData.BulletType.disc:
                        Invoke("ResetRangedAttack", 0.35f);
                        break;

                    case GameData.BulletType.mine:
                        Invoke("ResetRangedAttack", 0.4f);
                        break;

                    case GameData.BulletType.bounce:
                        Invoke("ResetRangedAttack", 0.4f);
                        break;

                    case GameData.BulletType.grenade:
                        Invoke("ResetRangedAttack", 0.50f);
                        break;

                    case GameData.BulletType.rocket:
                        Invoke("ResetRangedAttack", 0.60f);
                        break;

                    default:
                        Debug.LogError("Bullet type not set");
                        break;
                }

                //If the player launches an attack from an aim state then reset all the attack bools back to true...
                roll = true;
                attack = true;
                defend = true;
            }
        }
    }

    /// <summary>
    /// The weapon is released one unit up and one unit ahead of the pivot, with only the yaw kept,
    /// at 12 units per second forward. Clearing meleeWeapon disables melee attack, defend and throw
    /// until a katana is picked up.
    /// </summary>
    public void ThrowWeapon()
    {
        if (state != GameData.CharacterState.dead)
        {
            if (meleeWeapon != null)
            {
                meleeWeapon.GetComponent<MeleeWeaponController>().ActivateWeaponThrow(transform.position + Vector3.up + transform.forward, Quaternion.Euler(0.0f, transform.eulerAngles.y, 0.0f), transform.forward * 12);
                meleeWeapon = null;
                roll = true;
                attack = true;
                defend = true;
                rangedAttack = true;
            }
        }
    }

    /// <summary>
    /// A dead player's ranged weapon is left where it is.
    /// </summary>
    public void PutRangedWeaponAway()
    {
        //If character is dead simply exit out of the function...
        if (state != GameData.CharacterState.dead)
        {
            if (rangedWeapon != null)
            {
                rangedWeapon.transform.SetParent(rangedWeaponHolder);
                rangedWeapon.transform.position = rangedWeaponHolder.transform.position;
                rangedWeapon.transform.rotation = rangedWeaponHolder.transform.rotation;
            }
        }
    }

    /// <summary>
    /// Any weapon already held is dropped with the current moveDirection as its velocity. The new
    /// weapon is activated if needed, and meleeWeapon becomes whatever Pickup returns.
    /// </summary>
    public void AssignMeleeWeapon(GameObject newMeleeWeapon)
    {
        if (meleeWeapon != null)
        {
            //If player already has a melee weapon drop it on the floor...
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(moveDirection);
            meleeWeapon = null;
        }

        if (newMeleeWeapon.activeInHierarchy == false)
        {
            newMeleeWeapon.SetActive(true);
        }
        meleeWeapon = newMeleeWeapon.GetComponent<MeleeWeaponController>().Pickup(gameObject, meleeWeaponHolder, GameData.characterColorNumber[playerNumber]);

        //Animation layer weight update...
        animComp.SetBool(hasMeleeWeaponHash, true);
    }

    /// <summary>
    /// The pistol glow uses the player's colour number, so playerNumber must already be set, as
    /// ResetPlayer does before calling this.
    /// </summary>
    public void ResetRangedWeapon()
    {
        rangedWeapon.SetPistolGlowColor(GameData.characterColorNumber[playerNumber]);
        rangedWeapon.ResetWeapon();
    }
    
    /// <summary>
    /// Cancelling the pending ResetHitState makes repeated hits extend the stun, so the hit state
    /// ends 0.6 seconds after the last hit. A self-hit still stuns but does not replace the pusher.
    /// </summary>
    public void Pushback(GameObject newPusher, Vector3 newExternalVelocity)
    {
        CancelInvoke("ResetHitState");
        if (newPusher != gameObject)
        {
            pusher = newPusher;
        }

        speed = 0; //Slow player down...
        agentComp.velocity = newExternalVelocity;
        state = GameData.CharacterState.hit;
        animationState = GameData.CharacterAnimation.stand;
        Invoke("ResetHitState", 0.6f);
    }

    private void AimAssistance()
    {
        GameObject target = null;
        // The starting value of 100 is beyond the 50-unit sweep, so the first candidate that
        // passes the other checks is always accepted.
        float currentDistance = 100.0f;

        // With neither level controller present, the mask stays at zero and the cast below returns
        // no hits, so the facing is left unchanged.
        LayerMask layerMaskAim = new LayerMask();
        if (LevelControl.instance)
        {
            layerMaskAim = LevelControl.instance.layerMaskAim;
        }
        else if (LevelEditorControl.instance)
        {
            layerMaskAim = LevelEditorControl.instance.layerMaskAim;
        }
        else
        {
            Debug.LogError("This code should not be reached");
        }
        // The box is 4 units wide, 1 tall and 0.1 deep, swept 50 units forward from chest height,
        // so it catches targets roughly ahead of the player.
        RaycastHit[] hits = Physics.BoxCastAll(transform.position + Vector3.up, new Vector3(2.0f, 0.5f, 0.05f), transform.forward, transform.rotation, 50f, (int)layerMaskAim);

        foreach(RaycastHit hit in hits)
        {
            if (Vector3.Distance(transform.position, hit.transform.position) < currentDistance)
            {
                if (hit.transform.gameObject != gameObject)
                {
                    // A candidate is kept only if nothing on the solid layers blocks a line
                    // between chest heights. Without a LevelControl, as in the level editor, the
                    // line check is skipped.
                    if (!LevelControl.instance || !Physics.Linecast(transform.position + Vector3.up, hit.transform.position + Vector3.up, LevelControl.instance.layerMaskSolid))
                    {
                        target = hit.transform.gameObject;
                        currentDistance = hit.distance;
                    }
                }
            }
        }

        // When nothing qualifies, the target stays null and the current facing is kept.
        AimAssistanceRotation(target);
    }

    /// <summary>
    /// The yaw toward the target is applied straight to the transform, not through Update's lerp,
    /// so the shot or throw that follows is already aimed.
    /// </summary>
    private void AimAssistanceRotation(GameObject target)
    {
        if(target != null)
        {
            rotationDirection = Quaternion.LookRotation(target.transform.position - transform.position);
            rotationDirection.eulerAngles = new Vector3(0.0f, rotationDirection.eulerAngles.y, 0.0f);
            if(rotationDirection.eulerAngles == Vector3.zero)
            {
                rotationDirection = transform.rotation;
            }
            transform.rotation = rotationDirection;
        }
        else
        {
            rotationDirection = transform.rotation;
        }
    }

    /// <summary>
    /// The full size is 1.8 high centred at 1.0. The rolling size is 0.1 high centred at 0.25,
    /// which lets a roll pass under low obstacles.
    /// </summary>
    private void UpdateCharacterController(bool reset)
    {
        if (reset)
        {
            charControlComp.center = new Vector3(0, 1.0f, 0);
            charControlComp.height = 1.8f;
        }
        else
        {
            charControlComp.center = new Vector3(0, 0.25f, 0);
            charControlComp.height = 0.1f;
        }
    }

    /// <summary>
    /// This switches every dash trail at once.
    /// </summary>
    private void UpdateTrailRenderers(bool activate)
    {
        for (int i = 0; i < dashEffect.Length; i++)
        {
            dashEffect[i].enabled = activate;
        }
    }

    /// <summary>
    /// Without mutators, an extra speed of 0.5 gives an acceleration of 0.4 × 1.5 = 0.6 and a run
    /// speed of 5 × 1.5 = 7.5. With mutators, the mutator value takes the place of the 1.
    /// </summary>
    public void UpdatePlayerMaxRunSpeed(float addExternalSpeed)
    {
        if (GameData.mutators)
        {
            accelerationSpeed = 0.4f * (GameData.CharacterMoveSpeedMutatorValue() + addExternalSpeed);
            runSpeed = 5 * (GameData.CharacterMoveSpeedMutatorValue() + addExternalSpeed);
        }
        else
        {
            if (addExternalSpeed == 0.0f)
            {
                accelerationSpeed = 0.4f;
                runSpeed = 5;
            }
            else
            {
                accelerationSpeed = 0.4f * (1 + addExternalSpeed);
                runSpeed = 5 * (1 + addExternalSpeed);
            }
        }
    }

    /// <summary>
    /// The pending invokes and coroutines are cleared before the dead check, so even a repeated
    /// call on a dead player clears them. The steps then run in order: release the objectives, drop
    /// the weapon, spawn the ragdoll, place any mutator mine, disable input, mark the player dead,
    /// schedule a respawn by mode, leave the character list, record the death, and deactivate.
    /// </summary>
    public void CreateRagdoll(Vector3 newExternalVelocity, int chanceOfHeadlessRagdoll)
    {
        CancelInvoke();
        StopAllCoroutines();

        //If the player is already dead then don't bother with this function...
        if(state == GameData.CharacterState.dead)
        {
            return;
        }

        //If the player dies reset objective state...
        if (LevelControl.instance)
        {
            // A dying juggernaut returns the mask, and a dying flag holder drops the flag at the
            // death position.
            if (LevelControl.instance.juggernaut == gameObject)
            {
                LevelControl.instance.juggernautMask.LevelObjectiveReturn();
            }

            if (LevelControl.instance.flagHolder == gameObject)
            {
                LevelControl.instance.flag.flagComp.DropFlag(transform.position, transform.rotation);
            }
        }
        if(GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (LevelControl.instance.starkillerCharacterNumber == playerNumber)
                {
                    LevelControl.instance.starkiller.GetComponent<LevelObjective>().HideStarkiller();
                }
            }
        }

        //If the player is holding the throwable melee weapon then drop it on the ground when the player dies...
        if (meleeWeapon != null)
        {
            // The dropped weapon flies with the death push added to the last movement vector.
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(moveDirection + newExternalVelocity);
            meleeWeapon = null;
        }

        // Random.Range with integers excludes the upper bound, so a chance of 25 matches the
        // values 0 to 24, which is 25 percent.
        GameObject newRagdoll = null;

        //Create a ragdoll on the character position and rotation...
        if(Random.Range(0, 100) < chanceOfHeadlessRagdoll)
        {
            newRagdoll = ObjectPooler.instance.GetHeadlessRagdoll();
        }
        else
        {
            newRagdoll = ObjectPooler.instance.GetRagdoll();
        }
        newRagdoll.transform.position = transform.position;
        newRagdoll.transform.rotation = transform.rotation;
        newRagdoll.SetActive(true);

        //Set up ragdoll body...
        newRagdoll.GetComponent<RagdollController>().ActivateRagdoll(GameData.GetRagdollColor(GameData.characterColorNumber[playerNumber]), bodyParts, newExternalVelocity);

        //Activate drop mine on death mutator...
        if (GameData.mutators)
        {
            // With the mutator on, a pooled mine is placed at the death spot with this player as
            // its owner.
            if (GameData.dropMineOnDeathMutator)
            {
                //Activate mine...
                GameObject newBullet = ObjectPooler.instance.GetMineBullet();
                newBullet.SetActive(true);

                //Set up new bullet...
                newBullet.GetComponent<BulletController>().ActivateBullet(gameObject, transform.position, transform.rotation);
            }
        }

        //Update rewired player to make sure there are no errors...
        rewiredPlayer.controllers.maps.SetMapsEnabled(false, "Gameplay");

        //Reset the character controller size...
        UpdateCharacterController(true);

        //Turn off trail renderers...
        UpdateTrailRenderers(false);

        // Turning the collider off and clearing active stops all further triggers, Update work and
        // deaths for this life.
        colliderComp.enabled = false;
        state = GameData.CharacterState.dead;
        animationState = GameData.CharacterAnimation.dead;
        active = false;

        //Create controller vibration on death...
        VibratePlayerController(0.80f, 0.1f);

        //The player off the board then respawns at a random location...
        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
            // The respawn is invoked on LevelControl, not on this component, so it survives the
            // CancelInvoke in OnDisable. For playerNumber 1 the method name is RespawnPlayer1.
            LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.15f);
        }

        //The player off the board then respawns at a random location...
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
            GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
            GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
            GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
            GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.15f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.stock)
            {
                // The stock check reads the team or player score after UpdateStock has run, and at
                // zero no respawn is scheduled.
                ScoreController.instance.UpdateStock(playerNumber, teamNumber);
                if (GameData.teamMode == true)
                {
                    //Allow player to respawn only if score is greater than 0...
                    if (ScoreController.instance.teamScores[teamNumber] > 0)
                    {
                        LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.15f);
                    }
                }
                else
                {
                    //Allow player to respawn only if score is greater than 0...
                    if (ScoreController.instance.characterScores[playerNumber] > 0)
                    {
                        LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.15f);
                    }
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                //Update lives...
                if (LevelControl.instance.survivalLives > 0)
                {
                    //Allow player to respawn only if lives is greater than 0...
                    LevelControl.instance.UpdateSurvivalLives(LevelControl.instance.survivalLives - 1); //Reduce lives count...
                    // Survival lives are shared: each respawn takes one from LevelControl's count,
                    // and at zero the player stays out.
                    LevelControl.instance.playersRespawning[playerNumber] = true; //Set player respawning...
                    LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.15f);
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {

            }
        }

        //The player off the board then respawns at a random location...
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            // Soccer and melee wait 1.85 seconds, targets 1.15 and akuto 1.45.
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
            GameData.multiplayerMatchType == GameData.MatchType.melee)
            {
                LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.85f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.targets)
            {
                LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.15f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.45f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (LevelControl.instance.starkillerCharacterNumber == playerNumber)
                {
                    // In starboy only the starkiller respawns; other players who die stay out for
                    // the round.
                    LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.85f); //Only respawn starkiller when starkiller dies...
                }
            }
        }

        //When a character dies in singleplayer mode the character will have the choice to respawn or quit...
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // A singleplayer death costs a life and resets the bullet type to pistol. If lives
            // remain, a respawn follows; otherwise the run ends.
            GameData.singleplayerPlayerLives -= 1;
            ScoreController.instance.UpdateSingleplayerLives();

            //Reset bullet type...
            GameData.singleplayerBulletType = GameData.BulletType.pistol;

            //Decide to respawn or end game...
            if (GameData.singleplayerPlayerLives > 0)
            {
                LevelControl.instance.Invoke("RespawnPlayer" + playerNumber, 1.85f);
            }
            else //GameOver...
            {
                ScoreController.instance.GameOverSingleplayerMode();
            }
        }

        //Create new player when the in level editor gamemode...
        else if (GameData.gameMode == GameData.GameMode.levelEditor)
        {
            // The level editor creates a new player after 0.5 seconds instead of respawning this
            // one.
            LevelEditorControl.instance.Invoke("CreatePlayer", 0.5f);
        }

        //Check if the player is defeated and update game mode information accordingly...
        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
            //Remove from character list...
            LevelControl.instance.RemoveFromCharacterList(gameObject);
        }

        //The player off the board then respawns at a random location...
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            //Match has concluded for score mode, respawn is disabled after player death...
            if (GameData.multiplayerMatchType == GameData.MatchType.score ||
            GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
            GameData.multiplayerMatchType == GameData.MatchType.stock ||
            GameData.multiplayerMatchType == GameData.MatchType.survival ||
            GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
            GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
            GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
            GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                // Removal from the character list happens whether or not a respawn was scheduled
                // above.
                LevelControl.instance.RemoveFromCharacterList(gameObject);
                LevelControl.instance.playersActive[playerNumber] = false;
            }
        }

        //Check if the player is defeated and update game mode information accordingly...
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
            GameData.multiplayerMatchType == GameData.MatchType.targets ||
            GameData.multiplayerMatchType == GameData.MatchType.akuto ||
            GameData.multiplayerMatchType == GameData.MatchType.melee ||
            GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                LevelControl.instance.RemoveFromCharacterList(gameObject);

                if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
                {
                    // When a non-starkiller dies, ScoreController checks whether any of the others
                    // are still alive.
                    if (LevelControl.instance.starkillerCharacterNumber != playerNumber)
                    {
                        //Update score data...
                        ScoreController.instance.StarboyCheckIfAnyoneIsAlive();
                    }
                }
            }
        }

        //Single player mode does not get removed from the character list when selected to respawn...
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // Singleplayer removes the player from the list here as well, before the death is
            // counted and the object is deactivated.
            LevelControl.instance.RemoveFromCharacterList(gameObject);
        }

        //Update the death count...
        UpdateDeathCount();

        //Disable the player game object...
        gameObject.SetActive(false);
    }

    /// <summary>
    /// This runs whenever the object is deactivated, including the ends of CreateRagdoll and the
    /// goal trigger. It returns the juggernaut mask even when the player left by another route, and
    /// it cancels only this component's invokes, leaving respawns scheduled on LevelControl in
    /// place.
    /// </summary>
    private void OnDisable()
    {
        meleeWeapon = null; //Remove any weapon references...

        if (LevelControl.instance)
        {
            if (LevelControl.instance.juggernaut == gameObject)
            {
                LevelControl.instance.juggernautMask.LevelObjectiveReturn();
            }
        }

        CancelInvoke();
        StopAllCoroutines();
    }

    /// <summary>
    /// This clears the weapon reference and stops any pending invokes and coroutines when the
    /// object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        meleeWeapon = null; //Remove any weapon references...

        CancelInvoke();
        StopAllCoroutines();
    }
}
