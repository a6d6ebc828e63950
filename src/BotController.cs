using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
    // 0 is no action, which delayedAction is reset to after acting.
    private enum DelayedActions { None, Roll, BackStep, Defend, MeleeAttack, RangedAttack, ThrowWeapon }

    public GameData.BotType type;

    public GameData.CharacterState state;
    public GameData.CharacterAnimation animationState;

    public Renderer mesh;
    public GameObject[] bodyParts;
    public TrailRenderer[] dashEffect;
    public ParticleSystem walkingDustParticles;
    public Transform meleeWeaponHand;
    public Transform rangedWeaponHand;
    public Transform meleeWeaponHolder;
    public Transform rangedWeaponHolder;
    public GameObject botCape;
    public Transform maskHolder;
    public Transform flagHolder;

    [HideInInspector]
    public GameObject pusher;

    [HideInInspector]
    public GameObject meleeWeapon;

    public RangedWeaponController rangedWeapon;

    [HideInInspector]
    public GameObject target;
    private GameObject invulnerablityParticles;
    private int targetType;
    private PlayerController targetPlayerControllerScript;
    private BotController targetBotControllerScript;
    private GameObject pickupItem, objective;

    private Animator animComp;
    private CapsuleCollider colliderComp;
    private NavMeshAgent agentComp;
    private AudioSource audioComp;

    private float runSpeed, rollSpeed, attackSpeed;
    [HideInInspector]
    public int botNumber, teamNumber, pointsValue;

    private bool botInit, roll, attack, defend, rangedAttack;
    [HideInInspector]
    public bool invulnerable, active;
    private int delayedAction;
    private float delayedActionSpeed;
    private int rollChance, shootChance, defendChance;
    [HideInInspector]
    public bool[] akutoScore;

    // Animator parameters
    private int resetHash;
    private int isMovingHash;
    private int rollHash;
    private int attackHash;
    private int defendHash;
    private int rangedAttackHash;
    private int throwHash;
    private int hasMeleeWeaponHash;

    private void Start()
    {
        InitializeBot();
    }

    private void Update()
    {
        if (active)
        {
            // The bot freezes only in screenshot mode while time is still running.
            if (LevelControl.instance != null && !LevelControl.instance.pauseAllowed && LevelControl.instance.screenshotMode && Time.timeScale != 0f)
            {
                return;
            }

            // Bot behaviour for various states
            switch (state)
            {
                case GameData.CharacterState.stand:
                    BotStandState();
                    break;
                case GameData.CharacterState.roll:
                    BotRollState();
                    break;
                case GameData.CharacterState.attack:
                    // Animation events control bot behaviour during this state
                    break;
                case GameData.CharacterState.defend:
                    // Animation events control bot behaviour during this state
                    break;
                case GameData.CharacterState.hit:
                    BotHitState();
                    break;
                case GameData.CharacterState.wait:
                    // Animation events control bot behaviour during this state
                    break;
                case GameData.CharacterState.delay:
                    // Bot does nothing until delayed action switches to new state
                    break;
                case GameData.CharacterState.pickUpItem:
                    BotPickUpItemState();
                    break;
                case GameData.CharacterState.pickUpObjective:
                    BotPickUpObjectiveState();
                    break;
                case GameData.CharacterState.takeObjective:
                    BotTakeObjectiveState();
                    break;
                case GameData.CharacterState.chase:
                    BotChaseState();
                    break;
                case GameData.CharacterState.fight:
                    BotFightState();
                    break;
                case GameData.CharacterState.dead:
                    // Bot does nothing when in dead state or when disabled
                    break;
                case GameData.CharacterState.debug:
                    // For debugging purposes
                    break;
            }

            // For updating bot animation state
            switch (animationState)
            {
                case GameData.CharacterAnimation.stand:
                    animComp.SetBool(isMovingHash, false);
                    break;
                case GameData.CharacterAnimation.run:
                    animComp.SetBool(isMovingHash, true);
                    break;
                case GameData.CharacterAnimation.dead:
                    // No dead animations for bots
                    break;
            }
        }
    }

    // Handle bot trigger collision
    void OnTriggerEnter(Collider other)
    {
        if (active && state != GameData.CharacterState.dead)
        {
            // Handle bot collision with weapons
            if (other.CompareTag("WeaponPickup"))
            {
                // A melee pickup is taken only when empty-handed. A ranged pickup is always taken
                // and replaces the current gun.
                if (other.GetComponent<WeaponPickUp>().type == GameData.WeaponPickupType.katana)
                {
                    if (!meleeWeapon)
                    {
                        other.GetComponent<WeaponPickUp>().CharacterPickupWeapon(this.gameObject, false);
                    }
                }
                else
                {
                    other.GetComponent<WeaponPickUp>().CharacterPickupWeapon(this.gameObject, false);
                }
            }

            // Handle bot collision with props placed throughout the level
            else if (other.CompareTag("LevelProp"))
            {
                // The prop is hit with the bot's facing times its run speed, so faster bots knock
                // props harder.
                other.GetComponent<LevelProp>().HitByCharacterAction(transform.forward * runSpeed, this.gameObject);
            }

            // Handle bot collision with traps and level objectives
            else if (other.CompareTag("LevelTrap"))
            {
                // Handle bot collision with teleporters
                if (other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active)
                {
                    // Trails and the weapon trail are switched off before the teleport so no
                    // streak is drawn across the map.
                    UpdateTrailRenderers(false);
                    if (meleeWeapon)
                    {
                        meleeWeapon.GetComponent<MeleeWeaponController>().trComp.enabled = false;
                    }
                    other.GetComponent<LevelTrap>().TeleportObject(this.gameObject, transform.position);
                }

                // Handle bot collision with dangerous objects
                else
                {
                    other.GetComponent<LevelTrap>().HitByCharacterAction(this.gameObject);
                }
            }

            // Handle bot collision with level objectives
            else if (other.CompareTag("LevelObjective"))
            {
                // Handle bot actions when touching objectives in multiplayer mode
                if (GameData.gameMode == GameData.GameMode.multiplayer)
                {

                    if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
                    {
                        if (GameData.teamMode)
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(this.gameObject, maskHolder, GameData.GetColor(GameData.characterTeams[botNumber]), botNumber, GameData.characterTeams[botNumber]);
                        }
                        else
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(this.gameObject, maskHolder, GameData.GetColor(GameData.characterColorNumber[botNumber]), botNumber, -4);
                        }
                    }

                    else if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
                    {
                        if (GameData.teamMode)
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(this.gameObject, maskHolder, GameData.GetColor(GameData.characterTeams[botNumber]), botNumber, GameData.characterTeams[botNumber]);
                        }
                        else
                        {
                            other.GetComponent<LevelObjective>().LevelObjectivePickUp(this.gameObject, maskHolder, GameData.GetColor(GameData.characterColorNumber[botNumber]), botNumber, -4);
                        }
                    }

                    else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                    {
                        if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.flag)
                        {
                            if (GameData.teamMode)
                            {
                                other.GetComponent<LevelObjective>().LevelObjectivePickUp(this.gameObject, flagHolder, GameData.GetColor(GameData.characterTeams[botNumber]), botNumber, GameData.characterTeams[botNumber]);
                            }
                            else
                            {
                                other.GetComponent<LevelObjective>().LevelObjectivePickUp(this.gameObject, flagHolder, GameData.GetColor(GameData.characterColorNumber[botNumber]), botNumber, -4);
                            }
                        }
                        else if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.flagCaptureArea)
                        {
                            // Touching the capture area while carrying the flag returns the flag.
                            // That return is what scores the capture.
                            if(LevelControl.instance.flagHolder == gameObject)
                            {
                                LevelControl.instance.flag.LevelObjectiveReturn();
                            }
                        }
                    }
                }

                // Handle bot actions when touching objectives in minigames mode
                else if (GameData.gameMode == GameData.GameMode.minigames)
                {
                    if (GameData.multiplayerMatchType == GameData.MatchType.targets)
                    {
                        // Handle bot actions when destroying a target
                        other.GetComponent<LevelObjective>().LevelObjectiveHit(this.gameObject);
                    }

                    else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
                    {
                        // Handle bot actions when touching an Akuto letter
                        other.GetComponent<LevelObjective>().AkutoLevelObjectiveHit(this.gameObject, akutoScore);
                    }

                    else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
                    {
                        // Handle bot actions when touching a star
                        if (LevelControl.instance.starkillerCharacterNumber != botNumber)
                        {
                            other.GetComponent<LevelObjective>().LevelObjectiveHit(this.gameObject);
                        }
                    }
                }
            }
        }
    }

    // This sets up a one way trigger, letting bot pass through bad objects but not the other way around
    void OnTriggerStay(Collider other)
    {
        // This runs every frame while the bot overlaps a dangerous trap. It still kills only once,
        // because CreateRagdoll sets active to false and disables the object.
        if (active && state != GameData.CharacterState.dead && other.CompareTag("LevelTrap") && other.GetComponent<LevelTrap>().dangerous)
        {
            // Draw blood particles that face the trap touched, so it looks like the blood came from the direction of the trap
            if (other.GetComponent<LevelTrap>().levelTrap != GameData.LevelTraps.pit)
            {
                LevelControl.instance.CreateBloodParticles(transform.position + Vector3.up, Quaternion.LookRotation(other.transform.position - transform.position), false, false, botNumber, teamNumber);
            }

            // Add camera shake
            CameraController.instance.ActivateScreenShake(0.035f, 0.5f);


            // If this bot was killed by a push, set that as the killer in the death effect panel
            if (pusher)
            {
                GameObject killer = null;
                // If the pusher has been disabled since the push (for example it has died), the
                // trap itself is credited as the killer on the death screen.
                if (pusher.activeInHierarchy)
                {
                    killer = pusher;
                }
                else
                {
                    killer = other.gameObject;
                }
                LevelControl.instance.ActivateDeathEffectScreen(transform.position, botNumber, killer, this.gameObject);

                // Update player kill
                if (pusher.CompareTag("Player"))
                {
                    // A push into a trap counts as a kill for the pusher. This bot's team
                    // number is passed as the victim team.
                    pusher.GetComponent<PlayerController>().UpdateKillCount(1, teamNumber);
                }
                else if (pusher.CompareTag("Bot"))
                {
                    pusher.GetComponent<BotController>().UpdateKillCount(1, teamNumber);
                }
            }

            // Play level specific sound effect
            AudioClip killerSound = null;

            switch (other.GetComponent<LevelTrap>().levelTrap)
            {
                case GameData.LevelTraps.lowBarrelSpikes:
                case GameData.LevelTraps.highBarrelSpikes:
                    killerSound = other.GetComponent<LevelTrap>().levelTrapSound;
                    break;
                case GameData.LevelTraps.ceilingSpikes:
                    killerSound = other.GetComponent<LevelTrap>().levelTrapSound;
                    break;
                case GameData.LevelTraps.scooter:
                    killerSound = other.GetComponent<LevelTrap>().scooterComp.scooterHitCharacterSound;
                    break;
                case GameData.LevelTraps.train:
                    killerSound = other.GetComponent<LevelTrap>().trainComp.trainHitCharacterSound;
                    break;
                case GameData.LevelTraps.truck:
                    killerSound = other.GetComponent<LevelTrap>().truckComp.truckHitCharacterSound;
                    break;
                case GameData.LevelTraps.wreckingBall:
                    killerSound = other.GetComponent<LevelTrap>().wreckingBallComp.wreckingBallHitCharacterSound;
                    break;
                default:
                    break;
            }

            if (killerSound)
            {
                GameObject soundEffectObject = ObjectPooler.instance.GetSoundEffectControl();
                soundEffectObject.SetActive(true);
                soundEffectObject.GetComponent<SoundEffectController>().SoundEffectInitSetup(killerSound);
            }

            // Apply ragdoll
            Vector3 force = Vector3.zero;

            // Ragdoll force by trap type: floor traps throw the body up, barrels and pits pull it
            // toward the trap on the flat plane, and vehicles push it away from the trap. The
            // vector's length grows with the distance between the centres.
            switch (other.GetComponent<LevelTrap>().levelTrap)
            {
                case GameData.LevelTraps.floorSpikes:
                case GameData.LevelTraps.bearTrap:
                case GameData.LevelTraps.fireTrap:
                    force = Vector3.up * 3f;
                    break;
                case GameData.LevelTraps.ceilingSpikes:
                    force = Vector3.up * 1f;
                    break;
                case GameData.LevelTraps.lowBarrelSpikes:
                case GameData.LevelTraps.highBarrelSpikes:
                    // Only the horizontal direction is kept. For example, an offset of (1, 0.5, 0)
                    // becomes (12, 0, 0) after the multiplier.
                    force = other.transform.position - transform.position;
                    force.y = 0f;
                    force *= 12f;
                    break;
                case GameData.LevelTraps.pit:
                    force = other.transform.position - transform.position;
                    force.y = 0f;
                    force *= 5f;
                    break;
                case GameData.LevelTraps.train:
                    force = transform.position - other.transform.position;
                    force.y = 0f;
                    force *= 0.75f;
                    break;
                case GameData.LevelTraps.truck:
                    force = transform.position - other.transform.position;
                    force.y = 0f;
                    force *= 10f;
                    break;
                default:
                    break;
            }
            CreateRagdoll(force, 0, pusher);
        }
    }


    // ######################################## BOT BEHAVIOUR ########################################

    // Stand state finds a new target and starts chasing it.
    private void BotStandState()
    {
        // Handle bot actions while in level intro and outro sequences
        if (!LevelControl.instance.levelOngoing)
        {
            animationState = GameData.CharacterAnimation.stand;
            agentComp.speed = 0f;
        }

        else
        {
            // Handle bot behaviour in multiplayer minigames
            if (GameData.gameMode == GameData.GameMode.multiplayer)
            {

                if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
                {
                    // With no juggernaut, every bot races for the mask. Once someone holds it,
                    // team-mates of the holder stand still and everyone else hunts the holder.
                    if (!LevelControl.instance.juggernaut)
                    {
                        // Find the mask and run to it
                        objective = LevelControl.instance.juggernautMask.gameObject;
                        state = GameData.CharacterState.pickUpObjective;
                        animationState = GameData.CharacterAnimation.run;
                        agentComp.SetDestination(objective.transform.position);
                        agentComp.speed = runSpeed;
                        return;
                    }

                    else if (LevelControl.instance.juggernaut != gameObject)
                    {
                        int juggernautsTeam = -6;
                        if (GameData.teamMode)
                        {
                            if (LevelControl.instance.juggernaut.CompareTag("Player"))
                            {
                                juggernautsTeam = LevelControl.instance.juggernaut.GetComponent<PlayerController>().teamNumber;
                            }
                            else
                            {
                                juggernautsTeam = LevelControl.instance.juggernaut.GetComponent<BotController>().teamNumber;
                            }
                        }

                        if (GameData.teamMode && teamNumber == juggernautsTeam)
                        {
                            state = GameData.CharacterState.stand;
                            animationState = GameData.CharacterAnimation.stand;
                            agentComp.speed = 0f;
                            return;
                        }
                        else
                        {
                            // Go after the juggernaut
                            if (LevelControl.instance.juggernaut.CompareTag("Player"))
                            {
                                AssignNewTarget(true, LevelControl.instance.juggernaut);
                            }
                            else
                            {
                                AssignNewTarget(false, LevelControl.instance.juggernaut);
                            }
                        }
                    }
                }

                else if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
                {
                    if (!LevelControl.instance.king)
                    {
                        // Find the hill and stay on it
                        objective = LevelControl.instance.activeHill;
                        state = GameData.CharacterState.pickUpObjective;
                        animationState = GameData.CharacterAnimation.run;
                        agentComp.SetDestination(objective.transform.position);
                        agentComp.speed = runSpeed;
                        return;
                    }

                    else if (Vector3.Distance(transform.position, LevelControl.instance.activeHill.transform.position) > 0.5f)
                    {
                        if ((!GameData.teamMode && LevelControl.instance.king != gameObject) || (GameData.teamMode && teamNumber != LevelControl.instance.kingsTeam))
                        {
                            // Find the hill and stay on it
                            objective = LevelControl.instance.activeHill;
                            state = GameData.CharacterState.pickUpObjective;
                            animationState = GameData.CharacterAnimation.run;
                            agentComp.SetDestination(objective.transform.position);
                            agentComp.speed = runSpeed;
                            return;
                        }
                    }
                }

                else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                {
                    if (!LevelControl.instance.flagHolder)
                    {
                        // Find the flag and take it
                        objective = LevelControl.instance.flag.gameObject;
                        state = GameData.CharacterState.pickUpObjective;
                        animationState = GameData.CharacterAnimation.run;
                        agentComp.SetDestination(objective.transform.position);
                        agentComp.speed = runSpeed;
                        return;
                    }

                    else if (LevelControl.instance.flagHolder == gameObject)
                    {
                        // Move towards the capture area 
                        if (LevelControl.instance.flag.flagComp.captureAreas[0].isActiveAndEnabled)
                        {
                            objective = LevelControl.instance.flag.flagComp.captureAreas[0].gameObject;
                        }
                        else
                        {
                            objective = LevelControl.instance.flag.flagComp.captureAreas[1].gameObject;
                        }
                        state = GameData.CharacterState.takeObjective;
                        animationState = GameData.CharacterAnimation.run;
                        agentComp.SetDestination(objective.transform.position);
                        agentComp.speed = runSpeed;
                        return;
                    }
                    else
                    {
                        int holderTeam = -6;
                        if (GameData.teamMode)
                        {
                            if (LevelControl.instance.flagHolder.CompareTag("Player"))
                            {
                                holderTeam = LevelControl.instance.flagHolder.GetComponent<PlayerController>().teamNumber;
                            }
                            else
                            {
                                holderTeam = LevelControl.instance.flagHolder.GetComponent<BotController>().teamNumber;
                            }
                        }

                        if (!GameData.teamMode || (GameData.teamMode && teamNumber != holderTeam))
                        {
                            // Go after the flag holder
                            if (LevelControl.instance.flagHolder.CompareTag("Player"))
                            {
                                AssignNewTarget(true, LevelControl.instance.flagHolder);
                            }
                            else
                            {
                                AssignNewTarget(false, LevelControl.instance.flagHolder);
                            }
                        }
                    }
                }
            }

            // Handle bot behaviour in minigames modes
            else if (GameData.gameMode == GameData.GameMode.minigames)
            {
                if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
                {
                    if (!objective)
                    {
                        // Loop until the soccer ball is found
                        for (int i = 0; i < LevelControl.instance.importantObjects.Count; i++)
                        {
                            if (LevelControl.instance.importantObjects[i].CompareTag("LevelProp") && LevelControl.instance.importantObjects[i].GetComponent<LevelProp>().levelProp == GameData.LevelProps.soccerBall)
                            {
                                objective = LevelControl.instance.importantObjects[i].gameObject;
                                break;
                            }
                        }

                        if (!objective)
                        {
                            Debug.Log("This code should not be reached");
                        }
                    }
                    state = GameData.CharacterState.takeObjective;
                    animationState = GameData.CharacterAnimation.run;
                    agentComp.SetDestination(objective.transform.position);
                    agentComp.speed = runSpeed;
                    return;
                }

                else if (GameData.multiplayerMatchType == GameData.MatchType.targets)
                {
                    if (LevelControl.instance.target)
                    {
                        objective = LevelControl.instance.target;
                        state = GameData.CharacterState.takeObjective;
                        animationState = GameData.CharacterAnimation.run;
                        agentComp.SetDestination(objective.transform.position);
                        agentComp.speed = runSpeed;
                        return;
                    }
                }
                else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
                {
                    // Spell out the Akuto letters
                    for (int i = 0; i < akutoScore.Length; i++)
                    {
                        if (!akutoScore[i])
                        {
                            // Go to that letter and "touch" it
                            objective = LevelControl.instance.target.GetComponent<LevelObjective>().letters[i].gameObject;
                            state = GameData.CharacterState.takeObjective;
                            animationState = GameData.CharacterAnimation.run;
                            agentComp.SetDestination(objective.transform.position);
                            agentComp.speed = runSpeed;
                            return;
                        }
                    }

                    // Stand still if all letters have been spelled but the minigame has not ended (should never happen with bots)
                    animationState = GameData.CharacterAnimation.stand;
                    agentComp.speed = 0f;
                    return;
                }
                else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
                {
                    if (LevelControl.instance.starkillerCharacterNumber != botNumber)
                    {
                        // Move towards the closest star
                        if (Vector3.Distance(transform.position, LevelControl.instance.stars[0].position) < Vector3.Distance(transform.position, LevelControl.instance.stars[1].position))
                        {
                            objective = LevelControl.instance.stars[0].gameObject;
                        }
                        else
                        {
                            objective = LevelControl.instance.stars[1].gameObject;
                        }
                        state = GameData.CharacterState.takeObjective;
                        animationState = GameData.CharacterAnimation.run;
                        agentComp.SetDestination(objective.transform.position);
                        agentComp.speed = runSpeed;
                        return;
                    }
                }
            }


            // Find a target if the bot doesn't have one
            if (!IsTargetAlive())
            {
                FindNewTarget();
            }

            // Chase the target that was found
            else
            {
                state = GameData.CharacterState.chase;
                animationState = GameData.CharacterAnimation.stand;
            }
        }
    }

    // Roll state causes the bot to continuously apply a forward force to move forwards
    private void BotRollState()
    {
        // Velocity is reapplied every frame, because the NavMeshAgent would otherwise steer or
        // slow the bot during the roll.
        agentComp.velocity = transform.forward.normalized * rollSpeed;
    }

    // Hit state causes the bot to face the character that pushed it back
    private void BotHitState()
    {
        // Only rotate if the bot was not hit by a trap
        if (IsTargetAlive() == true)
        {
            // Turning only while a target is alive makes trap and prop pushes leave the bot's
            // facing unchanged.
            RotateToTarget();
        }
    }

    // Find a melee weapon pickup and run towards it
    private void BotPickUpItemState()
    {
        // If the pickup item was already picked up, change to chase state
        if (!pickupItem || !pickupItem.activeInHierarchy)
        {
            pickupItem = null;
            ResetBotToStand();
        }


        // If the melee weapon was already picked up, or if an active ranged weapon is available, reset to stand state
        else if (meleeWeapon != null || (pickupItem.GetComponent<MeleeWeaponController>() && pickupItem.GetComponent<MeleeWeaponController>().weaponHolder != null) || (pickupItem.GetComponent<WeaponPickUp>() && !pickupItem.GetComponent<WeaponPickUp>().active))
        {
            pickupItem = null;
            ResetBotToStand();
        }

        else
        {
            agentComp.SetDestination(pickupItem.transform.position);
            agentComp.speed = runSpeed;
            animationState = GameData.CharacterAnimation.run;
        }
    }

    // Pick up the mask
    private void BotPickUpObjectiveState()
    {
        // Make sure bot is in the appropriate match type
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            // Handle bot behaviour when the mask is juggernaut
            if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
            {
                // Check if another character picked up the mask while the bot was on its way
                if (LevelControl.instance.juggernaut != null)
                {
                    objective = null;
                    ResetBotToStand();
                }
                else
                {
                    agentComp.SetDestination(objective.transform.position);
                    agentComp.speed = runSpeed;
                    animationState = GameData.CharacterAnimation.run;
                }
            }

            // Handle bot behaviour in king of the hill
            else if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
            {
                // While on their way to the hill, the player or bot might become king, so the bot needs to check if it can take the spot and stop moving
                if (LevelControl.instance.king)
                {
                    // The bot stops heading for the hill once it or its team holds it, or once it
                    // is within 0.5 units of the hill.
                    if ((!GameData.teamMode && LevelControl.instance.king == gameObject) || (GameData.teamMode && teamNumber == LevelControl.instance.kingsTeam) || Vector3.Distance(transform.position, objective.transform.position) < 0.5f)
                    {
                        objective = null;
                        ResetBotToStand();
                        return;
                    }
                }

                // The spot inside the hill is no longer saved, so the bot need to find it again each time
                objective = LevelControl.instance.activeHill;
                agentComp.SetDestination(objective.transform.position);
                agentComp.speed = runSpeed;
                animationState = GameData.CharacterAnimation.run;
            }

            // Handle bot behaviour in capture the flag
            else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                // Check if another character picked up the flag while the bot was on its way
                if (!LevelControl.instance.flagHolder)
                {
                    agentComp.SetDestination(objective.transform.position);
                    agentComp.speed = runSpeed;
                    animationState = GameData.CharacterAnimation.run;

                }
                else
                {
                    objective = null;
                    ResetBotToStand();
                }
            }
        }
    }

    // Take the mask to the capture area
    private void BotTakeObjectiveState()
    {
        // Make sure bot is in the appropriate match type
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            // Handle bot behaviour in capture the flag
            if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                // Check if another character picked up the flag while the bot was on its way
                if (LevelControl.instance.flagHolder == gameObject)
                {
                    agentComp.SetDestination(objective.transform.position);
                    agentComp.speed = runSpeed;
                    animationState = GameData.CharacterAnimation.run;

                }
                else
                {
                    objective = null;
                    ResetBotToStand();
                }
            }
        }

        else if(GameData.gameMode == GameData.GameMode.minigames)
        {
            if(GameData.multiplayerMatchType == GameData.MatchType.soccer)
            {
                float distToBall = Vector3.Distance(transform.position, objective.transform.position);

                // Far from the ball, the bot sometimes shoots (1%) or rolls (2%) instead of
                // running. Up close it swings to kick the ball.
                if (distToBall > 15f)
                {
                    int chance = UnityEngine.Random.Range(0, 100);
                    if (chance > 98 && rangedAttack)
                    {
                        BotRangedAttack();
                        return;
                    }
                    else if (chance > 96 && roll)
                    {
                        BotRoll();
                        return;
                    }
                }
                else if (distToBall < 4f)
                {
                    if (attack)
                    {
                        BotMeleeAttack();
                        return;
                    }
                }
                // If the bot is fighting another bot for the soccer ball and their health gets low, reset them to wait for another target
                else if (distToBall < 1f)
                {
                    ResetBotToStand();
                    return;
                }

                // Move towards soccer ball at any time that the bot didn't pick one of the above options
                state = GameData.CharacterState.takeObjective;
                animationState = GameData.CharacterAnimation.run;
                agentComp.SetDestination(objective.transform.position);
                agentComp.speed = runSpeed;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.targets)
            {
                // If all targets are destroyed, the bot will stand still
                if (!LevelControl.instance.target)
                {
                    ResetBotToStand();
                    return;
                }

                else
                {
                    float distToTargets = Vector3.Distance(transform.position, objective.transform.position);

                    if(distToTargets > 10f)
                    {
                        int chance = UnityEngine.Random.Range(0, 100);
                        if (chance > 98 && rangedAttack)
                        {
                            BotRangedAttack();
                            return;
                        }
                        else if (chance > 96 && roll)
                        {
                            BotRoll();
                            return;
                        }
                    }
                    else if(distToTargets < 4f)
                    {
                        if (attack)
                        {
                            BotMeleeAttack();
                            return;
                        }
                    }
                    // If the bot is nearby but can't destroy the target, reset it to find a new path
                    else if (distToTargets < 0.2f)
                    {
                        ResetBotToStand();
                        return;
                    }

                    // Move towards the target at any time that the bot didn't pick one of the above options
                    state = GameData.CharacterState.takeObjective;
                    animationState = GameData.CharacterAnimation.run;
                    agentComp.SetDestination(objective.transform.position);
                    agentComp.speed = runSpeed;
                }                
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                float distToTarget = Vector3.Distance(transform.position, objective.transform.position);

                if (distToTarget > 10f)
                {
                    int chance = UnityEngine.Random.Range(0, 100);
                    if (chance > 98 && rangedAttack)
                    {
                        BotRangedAttack();
                        return;
                    }
                    else if (chance > 96 && roll)
                    {
                        BotRoll();
                        return;
                    }
                    else if (chance > 94 && attack)
                    {
                        BotMeleeAttack();
                        return;
                    }
                }

                // If the bot is nearby but can't spell out any more letters, reset it to find a new path
                else if (distToTarget < 0.2f)
                {
                    ResetBotToStand();
                    return;
                }

                // Move towards the letter at any time that the bot didn't pick one of the above options
                state = GameData.CharacterState.takeObjective;
                animationState = GameData.CharacterAnimation.run;
                agentComp.SetDestination(objective.transform.position);
                agentComp.speed = runSpeed;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                // The objective is not the first star
                if(objective != LevelControl.instance.stars[0].gameObject)
                {
                    if(Vector3.Distance(transform.position, LevelControl.instance.stars[0].position) < Vector3.Distance(transform.position, objective.transform.position))
                    {
                        objective = LevelControl.instance.stars[0].gameObject;
                    }
                }
                else
                {
                    if (Vector3.Distance(transform.position, LevelControl.instance.stars[1].position) < Vector3.Distance(transform.position, objective.transform.position))
                    {
                        objective = LevelControl.instance.stars[1].gameObject;
                    }
                }

                // Move towards the closest star
                state = GameData.CharacterState.takeObjective;
                animationState = GameData.CharacterAnimation.run;
                agentComp.SetDestination(objective.transform.position);
                agentComp.speed = runSpeed;
            }
        }
    }

    // Check if the target needs to be chased or and checks for random animations and actions while fighting
    private void BotChaseState()
    {
        if (!IsTargetAlive())
        {
            ResetBotToStand();
        }

        else
        {
            float distToTarget = Vector3.Distance(target.transform.position, transform.position);
            // Chase goes on when the target is more than 4 units away or when a wall blocks the
            // chest-height line to it. The fight state uses the same test to drop back into chase.
            if (distToTarget > 4f ||
                Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, (int)LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Ignore))
            {
                // There is a chance that the bot will roll if it is far away from its target
                if (distToTarget > 8f && roll && UnityEngine.Random.Range(0, 10) == 0)
                {
                    DelayedActionInit((int)DelayedActions.Roll);
                }
                else if (rangedAttack && UnityEngine.Random.Range(0, 120) == 0 && 
                    !Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, (int)LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Ignore))
                {
                    DelayedActionInit((int)DelayedActions.RangedAttack);
                }
                else
                {
                    // Run after its target
                    agentComp.SetDestination(target.transform.position);
                    agentComp.speed = runSpeed;
                    animationState = GameData.CharacterAnimation.run;
                }
            }
            else
            {
                // Standing still, the bot will now fight the target
                agentComp.speed = 0f;
                state = GameData.CharacterState.fight;
                animationState = GameData.CharacterAnimation.stand;
            }
        }
    }

    // Check health, see if target is nearby, check for a random action
    private void BotFightState()
    {
        // Check health of target and continue to stand state if it is dead
        if (!IsTargetAlive())
        {
            ResetBotToStand();
        }

        else
        {
            // Chase back to a designated radius if the target moves a set distance away from it
            if (Vector3.Distance(target.transform.position, transform.position) > 4f ||
                Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, (int)LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Ignore))
            {
                agentComp.SetDestination(target.transform.position);
                agentComp.speed = runSpeed;
                state = GameData.CharacterState.chase;
                animationState = GameData.CharacterAnimation.run;
            }

            else if (Vector3.Distance(target.transform.position, transform.position) < 1f && 
                !Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, (int)LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Ignore))
            {
                // The target is so nearby that bot will backstep
                DelayedActionInit((int)DelayedActions.BackStep);
            }

            // Target is nearby and attacking, start a random delayed action
            else if ((targetType == (int)GameData.PlayerType.player && targetPlayerControllerScript.state == GameData.CharacterState.attack) ||
                (targetType == (int)GameData.PlayerType.bot && targetBotControllerScript.state == GameData.CharacterState.attack))
            {
                ChooseRandomAction();
            }

            // Randomize actions while the target is not attacking
            else
            {
                // Random.Range(1, 40) returns 1 to 39. Values below 12 queue a shot and the rest
                // queue a melee attack.
                int chance = UnityEngine.Random.Range(1, 40);
                if (chance == 0)
                {
                    DelayedActionInit((int)DelayedActions.ThrowWeapon);
                }
                else
                {
                    if (chance < 12)
                    {
                        DelayedActionInit((int)DelayedActions.RangedAttack);
                    }
                    else
                    {
                        DelayedActionInit((int)DelayedActions.MeleeAttack);
                    }
                }
            }
        }
    }

    // ########## BOT COMBAT ACTIONS ##########

    // The bot will roll to dodge an enemy attack
    private void BotRoll()
    {
        // Check if the bot can roll
        if (roll)
        {
            // Apply roll force and only allow for another roll after a short time has passed
            agentComp.speed = 0f;
            // Velocity is cleared before the roll impulse so leftover chase or push motion does
            // not add to it.
            agentComp.velocity = Vector3.zero;
            agentComp.velocity = transform.forward.normalized * rollSpeed;
            // The capsule is shrunk to a low, short shape for the roll. ResetRollState and
            // CreateRagdoll restore the full 1.8 height.
            UpdateCollider(false);
            UpdateTrailRenderers(true);
            attack = false;
            defend = false;
            roll = false;
            rangedAttack = false;
            state = GameData.CharacterState.roll;
            animComp.SetTrigger(rollHash);
        }

        // If the bot needs to be reset while the action was not available
        else
        {
            ResetBotToStand();
        }
    }

    // The bot will attack a target with its melee weapon
    private void BotMeleeAttack()
    {
        if (meleeWeapon != null && attack)
        {
            // Stop movement and rotation
            agentComp.speed = 0f;

            // Keep the bot rotated up and down, but without going into the ground
            Quaternion newRot = Quaternion.LookRotation(transform.forward);
            // Pitch and roll are flattened so the thrust moves along the ground.
            newRot.eulerAngles = new Vector3(0f, newRot.eulerAngles.y, 0f);
            transform.rotation = newRot;

            // Apply force to the NavMeshAgent to simulate a katana thrust
            agentComp.velocity = transform.forward.normalized * attackSpeed;
            HoldMeleeWeapon();
            // Attack mode is enabled before the animation starts, so the thrust can hit from its
            // first frame. ResetAttackState turns it off again.
            meleeWeapon.GetComponent<MeleeWeaponController>().ActivateAttackMode();
            audioComp.Play();

            attack = false;
            state = GameData.CharacterState.attack;
            animComp.SetTrigger(attackHash);
        }
        else
        {
            ResetBotToStand();
        }
    }

    // The bot will defend from an enemy attack
    private void BotDefend()
    {
        if (meleeWeapon != null && defend == true)
        {
            RotateToTarget();
            HoldMeleeWeapon();

            defend = false;
            agentComp.speed = 0f; // Stop NavMeshAgent movement during attack
            state = GameData.CharacterState.defend;
            animComp.SetTrigger(defendHash);
            // The defend flag on the weapon is set with the trigger, and ResetDefendState clears
            // it through DeactivateDefendMode.
            meleeWeapon.GetComponent<MeleeWeaponController>().isDefending = true;
        }
        else
        {
            ResetBotToStand();
        }
    }

    // The bot will attack a target using a ranged weapon
    private void BotRangedAttack()
    {
        if (rangedWeapon != null && rangedAttack == true)
        {
            // Don't shoot if the ranged weapon has no ammo left
            if (rangedWeapon.ammo <= 0)
            {
                ResetBotToStand();
            }

            else
            {
                // Mines are dropped at the bot's feet, so no aiming or hand attachment happens
                // before shooting.
                if (rangedWeapon.bulletType == GameData.BulletType.mine)
                {
                    // Don't bother checking the rotation since mines are dropped
                    RangedWeaponShoot();
                    return;
                }
                else
                {
                    RotateToTarget();

                    // Change the rotation a something near, but not equal to, what is needed to point directly towards the target
                    float newRot = 0f;
                    if (GameData.mutators && GameData.botDifficultyMutator > 1)
                    {
                        // Higher difficulty narrows the aim error. For example, a mutator of 2
                        // gives ±3 degrees and 3 gives ±2 degrees, against ±5 without the mutator.
                        newRot = UnityEngine.Random.Range(-(5f - GameData.botDifficultyMutator), 5f - GameData.botDifficultyMutator);
                    }
                    else
                    {
                        newRot = UnityEngine.Random.Range(-5f, 5f);
                    }

                    transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + newRot, transform.rotation.eulerAngles.z);
                }

                // Attach the ranged weapon to the characters hand
                rangedWeapon.transform.SetParent(rangedWeaponHand);
                rangedWeapon.transform.position = rangedWeaponHand.transform.position;
                rangedWeapon.transform.rotation = rangedWeaponHand.transform.rotation;

                attack = false;
                defend = false;
                roll = false;
                rangedAttack = false;
                animComp.SetTrigger(rangedAttackHash);
            }
        }
        else
        {
            ResetBotToStand();
        }
    }

    // The bot will throw the melee weapon at its target
    private void BotThrowWeapon()
    {
        if (meleeWeapon != null)
        {
            RotateToTarget();
            HoldMeleeWeapon();
            attack = false;
            defend = false;
            roll = false;
            rangedAttack = false;
            animComp.SetTrigger(throwHash);
            animComp.SetBool(hasMeleeWeaponHash, false);
        }
        else
        {
            ResetBotToStand();
        }
    }

    // ---------- BOT BEHAVIOUR RESETS ----------

    // Start of bot gameplay resets spawn state to wait, gets first target, and starts level-related checks
    private void DelayBotStart()
    {
        // This cancels any duplicate DelayBotStart queued by an earlier ResetBot.
        CancelInvoke("DelayBotStart");

        // Make bot interactable
        invulnerable = false;
        invulnerablityParticles.SetActive(false);
        // The particle is handed back to the pool by deactivating it, and the reference is dropped
        // so it is not touched again.
        invulnerablityParticles = null;
        colliderComp.enabled = true;
        agentComp.enabled = true;

        // Find a target to hunt after spawn has ended
        FindNewTarget();

        // When spawn has ended, allow the bot to act normally
        if (GameData.gameMode == GameData.GameMode.multiplayer || GameData.gameMode == GameData.GameMode.minigames || (int)GameData.gameMode == 0 || GameData.gameMode == GameData.GameMode.demo || GameData.gameMode == GameData.GameMode.singleplayer)
        {
            state = GameData.CharacterState.stand;
            animationState = GameData.CharacterAnimation.stand;
        }

        // Start levels controls for the bot participants to use
        StartCoroutine(CheckLevel());
    }

    // Roll state change can be ended globally by other actions
    public void ResetRollState()
    {
        CancelInvoke("ResetRollState");
        // The state is changed only if the roll was not already cut short by another state, such
        // as a hit. The cooldowns below are always restarted.
        if (state == GameData.CharacterState.roll)
        {
            state = GameData.CharacterState.wait;
            animationState = GameData.CharacterAnimation.stand;
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.05f);
        }
        UpdateCollider(true);
        UpdateTrailRenderers(false);
        if (GameData.mutators && GameData.botDifficultyMutator > 1)
        {
            // The cooldown scales down with difficulty. For example, a mutator of 2 turns 0.4 s
            // into 0.2 s before the bot can roll again.
            Invoke("ResetRoll", 0.4f / GameData.botDifficultyMutator);
        }
        else
        {
            Invoke("ResetRoll", 0.4f);
        }
        attack = false;
        Invoke("ResetAttack", 0.1f);
        defend = false;
        Invoke("ResetDefend", 0.1f);
        // Ranged attack becomes available again straight after a roll; melee and defend wait 0.1
        // s.
        rangedAttack = true;
    }

    // Attack state change can be ended globally by other actions
    public void ResetAttackState()
    {
        CancelInvoke("ResetAttackState");
        if (state == GameData.CharacterState.attack)
        {
            state = GameData.CharacterState.wait;
            animationState = GameData.CharacterAnimation.stand;
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.1f);
        }
        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DeactivateAttackMode();
        }
        defend = false;
        Invoke("ResetDefend", 0.1f);
        if (GameData.mutators && GameData.botDifficultyMutator > 1)
        {
            // The same scaling applies: 0.5 s becomes 0.25 s at a mutator of 2.
            Invoke("ResetAttack", 0.5f / GameData.botDifficultyMutator);
        }
        else
        {
            Invoke("ResetAttack", 0.5f);
        }
    }

    // Defend state change can be ended globally by other actions
    public void ResetDefendState()
    {
        CancelInvoke("ResetDefendState");
        if (state == GameData.CharacterState.defend)
        {
            Invoke("ResetStateToStand", 0.1f);
        }
        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DeactivateDefendMode();
        }
        attack = false;
        Invoke("ResetAttack", 0.2f);
        if (GameData.mutators && GameData.botDifficultyMutator > 1)
        {
            // The same scaling applies: 0.3 s becomes 0.15 s at a mutator of 2.
            Invoke("ResetDefend", 0.3f / GameData.botDifficultyMutator);
        }
        else
        {
            Invoke("ResetDefend", 0.3f);
        }
    }

    // Hit state change can be ended globally by other actions
    public void ResetHitState()
    {
        CancelInvoke("ResetHitState");
        if (state == GameData.CharacterState.hit)
        {
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.09f);
        }
        // The pusher is cleared when the hit ends, so a trap death after recovering no longer
        // credits the earlier pusher.
        pusher = null;
    }

    // Stand state is to reset bot actions
    private void ResetStateToStand()
    {
        CancelInvoke("ResetStateToStand");
        if (state != GameData.CharacterState.dead)
        {
            pusher = null;
            state = GameData.CharacterState.stand;
            animationState = GameData.CharacterAnimation.stand;
            // When the bot recovers, it turns back to a living target so it does not keep facing
            // the way it was pushed.
            if (IsTargetAlive() == true)
            {
                RotateToTarget();
            }
        }
    }

    // After rolling, bot needs to reset its back to true so it can roll again
    private void ResetRoll()
    {
        CancelInvoke("ResetRoll");
        roll = true;
    }

    // After attacking, bot needs to reset its back to true so it can attack again
    private void ResetAttack()
    {
        CancelInvoke("ResetAttack");
        attack = true;
    }
    // After ranged attacking, bot needs to reset its back to true so it can do any other action again
    // Other actions should start as soon as the bot is able (some may re-focus to job at hand afterwards)
    public void ResetRangedAttack()
    {
        CancelInvoke("ResetRangedAttack");
        // Every flag is restored because BotRangedAttack and BotThrowWeapon cleared all four.
        roll = true;
        attack = true;
        defend = true;
        rangedAttack = true;
    }

    // After defending, bot needs to reset its back to true so it can defend again
    private void ResetDefend()
    {
        CancelInvoke("ResetDefend");
        defend = true;
    }

    // Randomize bot actions
    private void DelayedAction()
    {
        CancelInvoke("DelayedAction");

        switch (delayedAction)
        {
            case (int)DelayedActions.Roll: // Roll
                BotRoll();
                break;
            // Dash: Rotate a little left or right, then dash towards that rotation, applies for dodging sideways
            case (int)DelayedActions.BackStep:
                // The backstep turns 60 degrees to a random side and then rolls that way. It does
                // nothing when roll is on cooldown, and the check below then resets the state.
                if (roll)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        Quaternion newRot = transform.rotation;
                        newRot.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + 60f, transform.rotation.eulerAngles.z);
                        transform.rotation = newRot;
                    }
                    else
                    {
                        Quaternion newRot = transform.rotation;
                        newRot.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y - 60f, transform.rotation.eulerAngles.z);
                        transform.rotation = newRot;
                    }
                    BotRoll();
                }
                break;
            case (int)DelayedActions.Defend:
                BotDefend();
                break;
            case (int)DelayedActions.MeleeAttack:
                BotMeleeAttack();
                break;
            case (int)DelayedActions.RangedAttack:
                BotRangedAttack();
                break;
            case (int)DelayedActions.ThrowWeapon:
                BotThrowWeapon();
                break;
            default:
                Debug.LogError("Incorrect delayed action selected");
                break;
        }
        delayedAction = 0;

        // If nothing was selected (and the target is still nearby) reset from delaying to stand
        if (state == GameData.CharacterState.delay)
        {
            ResetBotToStand();
        }
    }

    // Coroutine to Check for level behaviours, such as traps that need to be avoided, weapons that need to be found, etc
    IEnumerator CheckLevel()
    {
        // This runs every 0.05 s until death. It is started in DelayBotStart and stopped by
        // StopAllCoroutines in CreateRagdoll, OnDisable and OnDestroy.
        while (state != GameData.CharacterState.dead)
        {
            // For emitting dust particles while walking
            if (agentComp.speed != 0 || agentComp.velocity != Vector3.zero)
            {
                // The bot counts as walking if either its agent speed or its velocity is non-zero,
                // so rolls and pushes also raise dust.
                walkingDustParticles.Emit(4);
            }

            FindNewWeapon();
            CheckForProjectiles();
            CheckForCloserTargets();
            CheckEnvironment();

            yield return new WaitForSeconds(0.05f);
        }
    }

    // For updating kills and score
    public void UpdateKillCount(int newKillAmount, int victimTeamNumber)
    {
        // Handle count in singleplayer mode
        if ((int)GameData.gameMode == 0)
        {
            if (ScoreController.instance != null)
            {
                ScoreController.instance.UpdateKills(botNumber, teamNumber, newKillAmount);
            }
        }
        // Handle count in multiplayer mode
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if ((int)GameData.multiplayerMatchType == 0 || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut || GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag || GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateKills(botNumber, teamNumber, newKillAmount);
                }
                GameData.botKills[botNumber] += newKillAmount;
                UpdateScore(newKillAmount);
            }
        }

        // Handle count in minigames mode
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer || GameData.multiplayerMatchType == GameData.MatchType.targets || GameData.multiplayerMatchType == GameData.MatchType.akuto
                || (GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber != -4) || GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateKills(botNumber, teamNumber, newKillAmount);
                }
                GameData.botKills[botNumber] += newKillAmount;

                // In the melee minigame a kill always counts, but it adds score only when the
                // victim is on team number -4.
                if (GameData.multiplayerMatchType == GameData.MatchType.melee && victimTeamNumber == -4)
                {
                    UpdateScore(newKillAmount);
                }
            }
        }

        // Handle count in demo mode
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if ((int)GameData.multiplayerMatchType == 0)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateKills(botNumber, teamNumber, newKillAmount);
                }
                UpdateScore(newKillAmount);
            }
        }
    }
    private void UpdateScore(int newPointAmount)
    {
        // Handle count for singleplayer mode
        if ((int)GameData.gameMode == 0)
        {

        }
        // Handle count for multiplayer mode
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            // Deathmatch/stock mode, score hardcore mode, or juggernaut mode
            if ((int)GameData.multiplayerMatchType == 0 || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
            {
                // Only allow score updates for mask holder in juggernaut
                if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
                {
                    if (LevelControl.instance.juggernaut != gameObject)
                    {
                        return;
                    }
                }

                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateScore(botNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
        // Handle count for minigames mode
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            // Melee minigame for points against bots not in Team Bot
            if (GameData.multiplayerMatchType == GameData.MatchType.melee)
            {

                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateScore(botNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
        // Handle count for demo mode
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if ((int)GameData.multiplayerMatchType == 0)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateScore(botNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
    }
    public void UpdateScoreExternal(int newPointAmount)
    {
        // Handle count in multiplayer mode
        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateScore(botNumber, newPointAmount, teamNumber, transform);
                }
            }
        }

        // Handle count in minigames mode
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.targets)
            {
                // Hide bot scores on gameplay info panel
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateMinigamesScore(botNumber, newPointAmount, teamNumber, transform);
                }
            }

            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                // Hide bot scores on gameplay info panel
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateAkutoMinigamesScore(botNumber, akutoScore, transform);
                }
            }

            else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                // Hide bot scores on gameplay info panel
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateMinigamesScore(botNumber, newPointAmount, teamNumber, transform);
                }
            }
        }
    }
    private void UpdateDeathCount()
    {
        // Handle count in singleplayer mode
        if ((int)GameData.gameMode == 0)
        {
            if (ScoreController.instance != null)
            {
                ScoreController.instance.UpdateDeaths(botNumber, teamNumber);
            }
        }
        // Handle count in multiplayer mode
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if ((int)GameData.multiplayerMatchType == 0 || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut || GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
                GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag || GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateDeaths(botNumber, teamNumber);
                }
                GameData.botDeaths[botNumber]++;

                // In score hardcore, a death costs one point.
                if (GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore)
                {
                    UpdateScore(-1);
                }
            }
        }
        // Handle count in minigames mode
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer || GameData.multiplayerMatchType == GameData.MatchType.targets || GameData.multiplayerMatchType == GameData.MatchType.akuto
                || (GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber != -4) || GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateDeaths(botNumber, teamNumber);
                }
                GameData.botDeaths[botNumber]++;
            }
        }

        // Handle count in demo mode
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if ((int)GameData.multiplayerMatchType == 0)
            {
                if (ScoreController.instance != null)
                {
                    ScoreController.instance.UpdateDeaths(botNumber, teamNumber);
                }
            }
        }
    }


    // Setup the bot for gameplay
    private void InitializeBot()
    {
        // This happens only once, which is separated from ResetBot because ResetBot can happen multiple times during battle
        if (botInit == false)
        {
            // Components, hashes and ragdoll parts are set up once. ResetBot calls this on every
            // respawn, and the botInit flag skips repeat work.
            botInit = true;
            animComp = GetComponent<Animator>();
            colliderComp = GetComponent<CapsuleCollider>();
            agentComp = GetComponent<NavMeshAgent>();
            audioComp = GetComponent<AudioSource>();
            rollSpeed = 11f;
            attackSpeed = 15f;
            akutoScore = new bool[5];

            resetHash = Animator.StringToHash("reset");
            isMovingHash = Animator.StringToHash("isMoving");
            rollHash = Animator.StringToHash("roll");
            attackHash = Animator.StringToHash("attack");
            defendHash = Animator.StringToHash("defend");
            rangedAttackHash = Animator.StringToHash("rangedAttack");
            throwHash = Animator.StringToHash("throw");
            hasMeleeWeaponHash = Animator.StringToHash("hasMeleeWeapon");

            // Turns on bot ragdoll trigger colliders and disables it until needed
            for (int i = 0; i < bodyParts.Length; i++)
            {
                // The body part colliders stay off and kinematic until RagdollController takes the
                // parts over at death.
                bodyParts[i].GetComponent<Collider>().isTrigger = true;
                bodyParts[i].GetComponent<Collider>().enabled = false;
                bodyParts[i].GetComponent<Rigidbody>().isKinematic = true;
                bodyParts[i].GetComponent<Rigidbody>().useGravity = false;
                bodyParts[i].GetComponent<Rigidbody>().detectCollisions = false;
            }

            // Sets the walking dust particle color
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            walkingDustParticles.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(block);
            block.SetColor("_Color", GameData.GetWalkingDustColor());
            walkingDustParticles.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(block);
        }
    }

    // Reset bot for battle
    public void ResetBot(int newBotNumber, int newTeamNumber, GameData.BotType newBotType)
    {
        // Provide initial bot setup
        InitializeBot();

        // Setup state and values that need to be reset during battle
        state = GameData.CharacterState.wait;
        animationState = GameData.CharacterAnimation.stand;
        pusher = null;
        active = true;
        roll = true;
        attack = true;
        defend = true;
        rangedAttack = true;
        // Passing 0 restores the base run speed, dropping any bonus kept from the last life.
        UpdateBotMaxRunSpeed(0f);

        // Five entries are cleared, matching the five-element akutoScore array created in
        // InitializeBot.
        for(int i = 0; i < 5; i++)
        {
            akutoScore[i] = false;
        }

        // Make bot unable to collide with other characters or level objects while it is spawning
        ActivateInvulnerability();

        // Turn off trail renderers in case they are still active from before
        UpdateTrailRenderers(false);

        // Assign the number received from the level manager and setup unique features
        botNumber = newBotNumber;
        teamNumber = newTeamNumber;
        UpdateBotType(newBotType);


        // Set the body color using a property block
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        mesh.GetPropertyBlock(block);

        // The survival mode bots are all the same color
        if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
            || (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && newTeamNumber == -4))
        {
            // Survival and 1v1 minigame colors (dark yellow) are reserved for the bots, so bot participants in other modes are capped at 17 colors
            // (yellow is also excluded in 1v1 because the player is blue and team bots are red, making it very hard to tell apart).
            block.SetColor("_CColor", GameData.GetColor(10));
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            block.SetColor("_CColor", GameData.GetColor(12));
        }
        else
        {
            block.SetColor("_CColor", GameData.GetColor(GameData.characterColorNumber[newBotNumber]));
        }
        mesh.SetPropertyBlock(block);


        // Turn on the bot cape in teams
        if (GameData.teamMode)
        {
            botCape.SetActive(true);

            MaterialPropertyBlock capeBlock = new MaterialPropertyBlock();
            botCape.GetComponent<Renderer>().GetPropertyBlock(capeBlock);
            capeBlock.SetColor("_Color", GameData.GetColor(teamNumber));
            botCape.GetComponent<Renderer>().SetPropertyBlock(capeBlock);
        }
        else
        {
            botCape.SetActive(false);
        }


        // Create the bot spawn position particle effect
        GameObject botSpawnEffectObject = ObjectPooler.instance.GetCharacterSpawnParticle();
        botSpawnEffectObject.transform.position = transform.position + new Vector3(0f, 1f, 0f);
        botSpawnEffectObject.SetActive(true);

        // Create the bot spawn position ring
        GameObject botSpawnRingParticle = ObjectPooler.instance.GetCharacterSpawnPositionParticle();
        botSpawnRingParticle.transform.position = transform.position + new Vector3(0f, 0.15f, 0f);

        // Set the ring particle color using a property block
        MaterialPropertyBlock spawnPositionBlock = new MaterialPropertyBlock();
        botSpawnRingParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(spawnPositionBlock);

        // Survival mode bots are all the same color
        if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
            || (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && newTeamNumber == -4))
        {
            // Survival and 1v1 minigame colors (dark yellow) are reserved for the bots, so bot participants in other modes are capped at 17 colors
            // (yellow is also excluded in 1v1 because the player is blue and team bots are red, making it very hard to tell apart).
            spawnPositionBlock.SetColor("_Color", GameData.GetColor(10));
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            spawnPositionBlock.SetColor("_Color", GameData.GetColor(12));
        }
        else
        {
            spawnPositionBlock.SetColor("_Color", GameData.GetColor(GameData.characterColorNumber[newBotNumber]));
        }

        botSpawnRingParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(spawnPositionBlock);
        botSpawnRingParticle.SetActive(true);

        // Reset animations while setting the bot to the spawn state
        animComp.SetBool(hasMeleeWeaponHash, false);
        animComp.SetTrigger(resetHash);


        // Give the bot its initial katana
        AssignMeleeWeapon(ObjectPooler.instance.GetKatana());


        // Deactivate the ranged weapon
        ResetRangedWeapon();


        // Start the game for the bot (this occurs on a delay so the spawn effect of the bot has a chance to play out before the first target is acquired)
        if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival
            || (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && newTeamNumber == -4))
        {
            // Survival and team-bot melee spawns wait 1 s instead of 0.7 s before the bot acts.
            Invoke("DelayBotStart", 1f);
        }
        else
        {
            Invoke("DelayBotStart", 0.7f);
        }

        // Update bot scores during specific minigames
        if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                ScoreController.instance.characterScoresGUI[botNumber].text = "_-_-_-_-_";
            }
            else if(GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                if(LevelControl.instance.starkillerCharacterNumber == botNumber)
                {
                    LevelControl.instance.starkiller.SetActive(true);
                    LevelControl.instance.starkiller.GetComponent<LevelObjective>().ShowStarkiller(maskHolder);
                }
            }
        }
    }

    // Activate movement, collision, and particle effects for bots spawn sequence
    private void ActivateInvulnerability()
    {
        invulnerable = true;
        UpdateCollider(true);
        // The collider and agent stay off during spawn, so the bot cannot be hit or moved.
        // DelayBotStart turns both back on.
        colliderComp.enabled = false;
        agentComp.enabled = false;
        invulnerablityParticles = ObjectPooler.instance.GetCharacterInvulnerabilityParticle();
        invulnerablityParticles.transform.position = transform.position;
        invulnerablityParticles.transform.rotation = transform.rotation;
        invulnerablityParticles.SetActive(true);
    }

    // This assigns the bot AI for various actions
    private void UpdateBotType(GameData.BotType newBotType)
    {
        type = newBotType;
        switch (newBotType)
        {
            case GameData.BotType.normal:
                UpdateBotAI(10, 15, 30);
                break;
            case GameData.BotType.dash:
                UpdateBotAI(45, 15, 15);
                break;
            case GameData.BotType.defend:
                UpdateBotAI(10, 15, 45);
                break;
            case GameData.BotType.melee:
                UpdateBotAI(10, 15, 15);
                break;
            case GameData.BotType.range:
                UpdateBotAI(10, 45, 15);
                break;
        }
        delayedActionSpeed = 0.1f;
    }

    // Generate bot AI based on their type
    private void UpdateBotAI(int newRollPercentage, int newShootPercentage, int newDefendPercentage)
    {
        // These are cumulative thresholds for ChooseRandomAction's roll in the range 0 to 99. For
        // normal bots (10, 15, 30): 1-10 backstep, 11-25 shoot, 26-55 defend, 56-99 melee, and 0
        // does nothing.
        rollChance = (1 + newRollPercentage);
        shootChance = (1 + newRollPercentage + newShootPercentage);
        defendChance = (1 + newRollPercentage + newShootPercentage + newDefendPercentage);
    }

    // Bot delays will add simple actions to make bots stop acting like reaction machines
    private void ChooseRandomAction()
    {
        // Random.Range with int arguments excludes the maximum, so chance lies in 0 to 99 and the
        // thresholds above act as percentages.
        int chance = UnityEngine.Random.Range(0, 100);
        if (chance == 0)
        {
            // Do nothing, wait for a player action
        }
        else if (chance < rollChance)
        {
            // Backstep when a bot is fighting (will roll left or right)
            DelayedActionInit((int)DelayedActions.BackStep);
        }
        else if (chance < shootChance)
        {
            // Fire while fighting
            DelayedActionInit((int)DelayedActions.RangedAttack);
        }
        else if (chance < defendChance)
        {
            // Defend while fighting (hope to block player attack)
            DelayedActionInit((int)DelayedActions.Defend);
        }
        else
        {
            // Attack while fighting
            DelayedActionInit((int)DelayedActions.MeleeAttack);
        }
    }

    private void DelayedActionInit(int newBotDelayedAction)
    {
        delayedAction = newBotDelayedAction;
        // While in the delay state, Update runs no behaviour, so nothing overrides the queued
        // action during the delayedActionSpeed wait (0.1 s).
        state = GameData.CharacterState.delay; // Change state so other behaviours don't conflict with delayed action
        agentComp.speed = 0f;
        Invoke("DelayedAction", delayedActionSpeed);
    }


    // ---------- BOT MEELE WEAPON ACTIONS ----------

    // Move melee weapon into hand during animation with values taken from the hand animation on root node after inverse kinematics
    private void HoldMeleeWeapon()
    {
        meleeWeapon.transform.SetParent(meleeWeaponHand);
        meleeWeapon.transform.position = meleeWeaponHand.transform.position;
        meleeWeapon.transform.rotation = meleeWeaponHand.transform.rotation;
    }

    // Move melee weapon to back
    public void PutMeleeWeaponAway()
    {
        if (state != GameData.CharacterState.dead && meleeWeapon)
        {
            meleeWeapon.transform.SetParent(meleeWeaponHolder);
            meleeWeapon.transform.position = meleeWeaponHolder.transform.position;
            meleeWeapon.transform.rotation = meleeWeaponHolder.transform.rotation;
        }
    }


    // ---------- BOT RANGED WEAPON ACTIONS ----------

    // Activate ranged weapon
    public void RangedWeaponShoot()
    {
        if (state != GameData.CharacterState.dead && rangedWeapon)
        {
            // The gun is moved to the hand only if an animation event fires before BotRangedAttack
            // has attached it; mines stay where they are.
            if (rangedWeapon.transform.parent != rangedWeaponHand && rangedWeapon.bulletType != GameData.BulletType.mine)
            {
                rangedWeapon.transform.SetParent(rangedWeaponHand);
                rangedWeapon.transform.position = rangedWeaponHand.transform.position;
                rangedWeapon.transform.rotation = rangedWeaponHand.transform.rotation;
            }

            rangedWeapon.Attack();

            // Allow other actions again after a delay that depends on the bullet type
            switch (rangedWeapon.bulletType)
            {
                case GameData.BulletType.pistol:
                    Invoke("ResetRangedAttack", 0.45f);
                    break;
                case GameData.BulletType.arrow:
                    Invoke("ResetRangedAttack", 0.5f);
                    break;
                case GameData.BulletType.disc:
                    Invoke("ResetRangedAttack", 0.55f);
                    break;
                case GameData.BulletType.mine:
                    Invoke("ResetRangedAttack", 0.6f);
                    break;
                case GameData.BulletType.bounce:
                    Invoke("ResetRangedAttack", 0.6f);
                    break;
                case GameData.BulletType.grenade:
                    Invoke("ResetRangedAttack", 0.7f);
                    break;
                case GameData.BulletType.rocket:
                    Invoke("ResetRangedAttack", 0.8f);
                    break;
                default:
                    Debug.LogError("Bullet type not set");
                    break;
            }
        }
    }


    // ---------- BOT THROW WEAPON ACTIONS ----------

    // Throw weapon
    public void ThrowWeapon()
    {
        if (state != GameData.CharacterState.dead && meleeWeapon != null)
        {
            // The throw starts one unit up and one unit in front of the bot, moves at 12 units per
            // second forward, and keeps only the bot's yaw.
            meleeWeapon.GetComponent<MeleeWeaponController>().ActivateWeaponThrow(transform.position + Vector3.up + transform.forward, Quaternion.Euler(0f, transform.eulerAngles.y, 0f), transform.forward * 12f);
            meleeWeapon = null;

            // The bot no longer holds a weapon to swing or block with, so all cooldown flags are
            // cleared at once.
            roll = true;
            attack = true;
            defend = true;
            rangedAttack = true;
        }
    }


    // ---------- BOT ATTACHED WEAPON RESETS ----------


    // Store away the ranged weapon
    public void PutRangedWeaponAway()
    {
        if (state != GameData.CharacterState.dead && rangedWeapon)
        {
            rangedWeapon.transform.SetParent(rangedWeaponHolder);
            rangedWeapon.transform.position = rangedWeaponHolder.transform.position;
            rangedWeapon.transform.rotation = rangedWeaponHolder.transform.rotation;
        }
    }


    // ---------- BOT BEHAVIOUR ACTIONS ----------

    // Check to make sure bot has a living target during combat
    private bool IsTargetAlive()
    {
        // Make sure to find new target between levels
        if (!LevelControl.instance.levelOngoing)
        {
            return false;
        }

        // A disabled target, such as a dead character returned to the pool, counts as gone.
        if (target == null || !target.activeInHierarchy)
        {
            return false;
        }

        // This local variable hides the field of the same name; the bot's own active flag is not
        // changed here.
        bool active = true;

        switch (targetType)
        {
            case (int)GameData.PlayerType.player:
                if (targetPlayerControllerScript.state == GameData.CharacterState.dead)
                {
                    active = false;
                }
                break;
            case (int)GameData.PlayerType.bot:
                if (targetBotControllerScript.state == GameData.CharacterState.dead)
                {
                    active = false;
                }
                break;
            default:
                active = false;
                Debug.LogWarning("Error - target type incorrect or not set.");
                break;
        }

        return active;
    }

    // Reset bot to neutral stand state
    private void ResetBotToStand()
    {
        // Remove bad target and reset variables
        target = null;
        agentComp.speed = 0f;

        // A bot that is heading to a pickup keeps that state as long as pickupItem is still set.
        // Callers in the pickup state clear pickupItem first so that the reset goes through.
        if (state != GameData.CharacterState.pickUpItem || (state == GameData.CharacterState.pickUpItem && pickupItem == null))
        {
            state = GameData.CharacterState.stand;
            animationState = GameData.CharacterAnimation.stand;
        }
    }

    // Assign the bots new target when they're chasing or finding it
    private void AssignNewTarget(bool isNewTargetPlayer, GameObject newTarget)
    {
        if (isNewTargetPlayer)
        {
            target = newTarget;
            targetType = (int)GameData.PlayerType.player;
            targetPlayerControllerScript = target.GetComponent<PlayerController>();
        }
        else
        {
            target = newTarget;
            targetType = (int)GameData.PlayerType.bot;
            targetBotControllerScript = target.GetComponent<BotController>();
        }

        // Objective runners that are given a target switch to chasing it.
        if (state == GameData.CharacterState.takeObjective)
        {
            state = GameData.CharacterState.chase;
        }

        if (state == GameData.CharacterState.stand || state == GameData.CharacterState.chase || state == GameData.CharacterState.fight)
        {
            RotateToTarget();
        }
    }

    // Find new target to chase and kill
    private void FindNewTarget()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        // A target is searched for only when every action is off cooldown, so a bot in the middle
        // of an action is not turned around.
        if (!roll || !attack || !defend || !rangedAttack)
        {
            return;
        }

        if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
            {
                // In juggernaut only the mask holder hunts freely; the other bots get their target
                // from BotStandState.
                if (LevelControl.instance.juggernaut != gameObject)
                {
                    return;
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                if (LevelControl.instance.flagHolder == gameObject)
                {
                    return;
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
            {
                return;
            }
        }

        // Only stand, chase and fight may retarget. Objective, pickup and action states keep their
        // current goal.
        if (state != GameData.CharacterState.stand && state != GameData.CharacterState.chase && state != GameData.CharacterState.fight)
        {
            return;
        }

        bool foundTarget = false;
        int safeguard = 0;

        // Set the opposing bots as priority in the melee minigame so the player can't just hide while bots farm points
        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber != -4 && LevelControl.instance.survivalBots.Count > 0)
        {
            // The target is picked at random with at most 100 tries. If none qualifies, the bot
            // keeps no target and the search runs again on a later frame.
            while (foundTarget == false && safeguard < 100)
            {
                safeguard++;

                GameObject newTarget = LevelControl.instance.survivalBots[UnityEngine.Random.Range(0, LevelControl.instance.survivalBots.Count)];
                if (newTarget != null && newTarget != gameObject && newTarget.CompareTag("Bot") && newTarget.GetComponent<BotController>().invulnerable == false && newTarget.GetComponent<BotController>().state != GameData.CharacterState.dead)
                {
                    AssignNewTarget(false, newTarget);
                    foundTarget = true;
                }
            }
        }

        safeguard = 0;

        while (foundTarget == false && safeguard < 100)
        {
            safeguard++;

            // Make sure bots don't accidentally target themselves
            GameObject newTarget = LevelControl.instance.characters[UnityEngine.Random.Range(0, LevelControl.instance.characters.Length)];
            if (newTarget != null && newTarget != gameObject)
            {
                // If it is a player that can be seen and is not invulnerable (no spawn sequence)
                if (newTarget.CompareTag("Player") && newTarget.GetComponent<PlayerController>().invulnerable == false && newTarget.GetComponent<PlayerController>().state != GameData.CharacterState.dead)
                {
                    if (!GameData.teamMode || (GameData.teamMode && teamNumber != newTarget.GetComponent<PlayerController>().teamNumber))
                    {
                        AssignNewTarget(true, newTarget);
                        foundTarget = true;
                    }
                }
                else if (newTarget.CompareTag("Bot") && newTarget.GetComponent<BotController>().invulnerable == false && newTarget.GetComponent<BotController>().state != GameData.CharacterState.dead)
                {
                    if (!GameData.teamMode || (GameData.teamMode && teamNumber != newTarget.GetComponent<BotController>().teamNumber))
                    {
                        AssignNewTarget(false, newTarget);
                        foundTarget = true;
                    }
                }
            }
        }
    }

    // If a bot was far away and misses an alert, this will detect new targets when they get after it again
    private void CheckForCloserTargets()
    {
        if (IsTargetAlive())
        {
            if (!LevelControl.instance.levelOngoing)
            {
                return;
            }

            if (!roll || !attack || !defend || !rangedAttack)
            {
                return;
            }

            if (GameData.gameMode == GameData.GameMode.multiplayer)
            {
                if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
                {
                    if (LevelControl.instance.juggernaut != gameObject)
                    {
                        return;
                    }
                }
                else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
                {
                    if (LevelControl.instance.flagHolder == gameObject)
                    {
                        return;
                    }
                }
            }
            else if (GameData.gameMode == GameData.GameMode.minigames)
            {
                if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
                {
                    return;
                }
            }

            if (state != GameData.CharacterState.stand && state != GameData.CharacterState.chase && state != GameData.CharacterState.fight)
            {
                return;
            }

            // In the melee minigame, look for closer opposing bots first
            if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber != -4 && LevelControl.instance.survivalBots.Count > 0)
            {
                for (int i = 0; i < LevelControl.instance.survivalBots.Count; i++)
                {
                    // A new target must be at least 1 unit closer than the current one. This keeps
                    // the bot from flipping between two targets at nearly equal distance.
                    if (LevelControl.instance.survivalBots[i] != null && LevelControl.instance.survivalBots[i] != gameObject && LevelControl.instance.survivalBots[i] != target
                        && Vector3.Distance(transform.position, LevelControl.instance.survivalBots[i].transform.position) < Vector3.Distance(transform.position, target.transform.position) - 1f
                        && LevelControl.instance.survivalBots[i].CompareTag("Bot") && LevelControl.instance.survivalBots[i].GetComponent<BotController>().state != GameData.CharacterState.dead
                        && !LevelControl.instance.survivalBots[i].GetComponent<BotController>().invulnerable)
                    {
                        AssignNewTarget(false, LevelControl.instance.survivalBots[i]);
                        return;
                    }
                }
            }

            // Bots should also seek new characters while not fighting and not on their way to a mask
            if (LevelControl.instance.charactersAlive > 2)
            {
                for (int i = 0; i < LevelControl.instance.characters.Length; i++)
                {
                    // If target is found and is avaliable
                    if (LevelControl.instance.characters[i] != null && LevelControl.instance.characters[i] != gameObject && LevelControl.instance.characters[i] != target
                        && Vector3.Distance(transform.position, LevelControl.instance.characters[i].transform.position) < Vector3.Distance(transform.position, target.transform.position) - 1f)
                    {
                        if (LevelControl.instance.characters[i].CompareTag("Player"))
                        {
                            if ((!GameData.teamMode || (GameData.teamMode && teamNumber != LevelControl.instance.characters[i].GetComponent<PlayerController>().teamNumber))
                                && LevelControl.instance.characters[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead && !LevelControl.instance.characters[i].GetComponent<PlayerController>().invulnerable)
                            {
                                AssignNewTarget(true, LevelControl.instance.characters[i]);
                                return;
                            }
                        }
                        else if ((!GameData.teamMode || (GameData.teamMode && teamNumber != LevelControl.instance.characters[i].GetComponent<BotController>().teamNumber))
                            && LevelControl.instance.characters[i].GetComponent<BotController>().state != GameData.CharacterState.dead && !LevelControl.instance.characters[i].GetComponent<BotController>().invulnerable)
                        {
                            AssignNewTarget(false, LevelControl.instance.characters[i]);
                            return;
                        }
                    }
                }
            }
        }

        // Handle target not being active
        else
        {
            ResetBotToStand();
        }
    }

    // Loops through all level pickups and pickups that are randomly scattered across the floor to see if the bot can upgrade it's weapon
    private void FindNewWeapon()
    {
        if (state != GameData.CharacterState.stand && state != GameData.CharacterState.chase && state != GameData.CharacterState.fight)
        {
            return;
        }

        // Have the bots get levels weapons first
        if (meleeWeapon == null)
        {
            // Level pickups are tried before loose weapons. The first match in array order is
            // chosen, not the nearest.
            if (LevelControl.instance.weaponPickups.Length > 0)
            {
                for (int i = 0; i < LevelControl.instance.weaponPickups.Length; i++)
                {
                    if (LevelControl.instance.weaponPickups[i].GetComponent<WeaponPickUp>().type == GameData.WeaponPickupType.katana && LevelControl.instance.weaponPickups[i].GetComponent<WeaponPickUp>().active == true)
                    {
                        pickupItem = LevelControl.instance.weaponPickups[i].gameObject;
                        agentComp.SetDestination(pickupItem.transform.position);
                        agentComp.speed = runSpeed;
                        state = GameData.CharacterState.pickUpItem;
                        animationState = GameData.CharacterAnimation.run;
                        return;
                    }
                }
            }

            // Find wandering weapons next
            GameObject[] weapons = GameObject.FindGameObjectsWithTag("MeleeWeapon");
            if (weapons.Length > 0)
            {
                for (int i = 0; i < weapons.Length; i++)
                {
                    // A loose weapon is one with no holder. The tag search runs every 0.05 s while
                    // the bot is unarmed.
                    if (weapons[i].GetComponent<MeleeWeaponController>().weaponHolder == null)
                    {
                        pickupItem = weapons[i];
                        agentComp.SetDestination(pickupItem.transform.position);
                        agentComp.speed = runSpeed;
                        state = GameData.CharacterState.pickUpItem;
                        animationState = GameData.CharacterAnimation.run;
                        return;
                    }
                }
            }
        }

    }

    // Turn around to face the target during combat
    private void RotateToTarget()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (target != null)
        {
            // Turn to face the target
            Quaternion rot = Quaternion.LookRotation(target.transform.position - transform.position);

            // Keep the bot rotated up and down, but without going into the ground
            rot.eulerAngles = new Vector3(0f, rot.eulerAngles.y, 0f);

            // A zero look vector (target at the same spot) yields an identity rotation. In that
            // case the current facing is kept rather than snapping to world forward. This also
            // skips a target lying exactly along +Z.
            if (rot.eulerAngles == Vector3.zero)
            {
                rot = transform.rotation;
            }

            transform.rotation = rot;
        }

    }

    // If the bot detects an incoming projectile in front, it will send it through an immediate reaction instead of finding a new target
    private void CheckForProjectiles()
    {
        if (state != GameData.CharacterState.stand && state != GameData.CharacterState.chase && state != GameData.CharacterState.fight)
        {
            return;
        }

        // This is a thin box (half extents 0.1, 0.3, 0.1) swept 2.5 units ahead at chest height,
        // and it only hits layers in the weapon mask.
        RaycastHit[] frontRaycast = Physics.BoxCastAll(transform.position + Vector3.up, new Vector3(0.1f, 0.3f, 0.1f), transform.forward, transform.rotation, 2.5f, (int)LevelControl.instance.layerMaskWeapon, QueryTriggerInteraction.Ignore);

        // If bot is not in the middle of an action and sees a ranged or thrown melee weapon coming towards it
        if (frontRaycast.Length > 0)
        {
            for (int i = 0; i < frontRaycast.Length; i++)
            {
                // If a thrown melee weapon of another character is in the raycast the bot should switch to a delayed action
                if (frontRaycast[i].transform.CompareTag("MeleeWeapon"))
                {
                    // The bot reacts only to a thrown weapon that belongs to someone else; its own
                    // held or thrown weapon is ignored.
                    if (frontRaycast[i].transform.GetComponent<MeleeWeaponController>().isThrown && frontRaycast[i].transform.GetComponent<MeleeWeaponController>().weaponHolder != gameObject)
                    {
                        ChooseRandomAction();
                        return;
                    }
                }

                // Projectiles ignore the character that fired them
                else if (frontRaycast[i].transform.CompareTag("Bullet") && frontRaycast[i].transform.GetComponent<BulletController>().shooter != gameObject)
                {
                    ChooseRandomAction();
                    return;
                }
            }
        }
    }

    // If the bot detects an environmental trap, it will send it through an immediate reaction in addition to chasing a new target
    private void CheckEnvironment()
    {
        if (state != GameData.CharacterState.stand && state != GameData.CharacterState.chase && state != GameData.CharacterState.fight)
        {
            return;
        }

        RaycastHit[] frontRaycast = Physics.BoxCastAll(transform.position + Vector3.up, new Vector3(0.1f, 0.3f, 0.1f), transform.forward, transform.rotation, 2.5f, (int)LevelControl.instance.layerMaskEnvironment, QueryTriggerInteraction.Ignore);

        // Make bots roll through barrels (which is the only trap that can be walked right into) so they don't get stuck on them while chasing their target
        if (frontRaycast.Length > 0)
        {
            for (int i = 0; i < frontRaycast.Length; i++)
            {
                if (frontRaycast[i].transform.CompareTag("LevelTrap"))
                {
                    if (frontRaycast[i].transform.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.highBarrelSpikes)
                    {
                        // The roll is only triggered within 2 units of a high barrel. The early
                        // return stops the scan at the first high barrel, whether or not it
                        // rolled.
                        if (Vector3.Distance(transform.position, frontRaycast[i].transform.position) < 2f && roll)
                        {
                            DelayedActionInit((int)DelayedActions.Roll);
                        }
                        return;
                    }
                }
            }
        }
    }

    // Pick up a new weapon or drop weapon to take a new one
    public void AssignMeleeWeapon(GameObject newMeleeWeapon)
    {
        if (meleeWeapon != null)
        {
            // The old weapon is dropped with the bot's current velocity before the new one is
            // bound, so the bot never holds two.
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(agentComp.velocity);
            meleeWeapon = null;
        }

        if (!newMeleeWeapon.activeInHierarchy)
        {
            newMeleeWeapon.SetActive(true);
        }

        if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
            || (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber == -4))
        {
            // The third argument picks the weapon colour, using the same colour choice as the body
            // and the ranged weapon.
            meleeWeapon = newMeleeWeapon.GetComponent<MeleeWeaponController>().Pickup(gameObject, meleeWeaponHolder, 10);
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            meleeWeapon = newMeleeWeapon.GetComponent<MeleeWeaponController>().Pickup(gameObject, meleeWeaponHolder, 12);
        }
        else
        {
            meleeWeapon = newMeleeWeapon.GetComponent<MeleeWeaponController>().Pickup(gameObject, meleeWeaponHolder, GameData.characterColorNumber[botNumber]);
        }

        animComp.SetBool(hasMeleeWeaponHash, true);
    }

    // Bots get a color-coded pistol each battle
    public void ResetRangedWeapon()
    {
        if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
            || (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber == -4))
        {
            // Survival and 1v1 minigame colors (dark yellow) are reserved for the bots, so bot participants in other modes are capped at 17 colors
            // (yellow is also excluded in 1v1 because the player is blue and team bots are red, making it very hard to tell apart).
            rangedWeapon.SetPistolGlowColor(10);
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            rangedWeapon.SetPistolGlowColor(12);
        }
        else
        {
            rangedWeapon.SetPistolGlowColor(GameData.characterColorNumber[botNumber]);
        }

        rangedWeapon.ResetWeapon();
    }

    // Apply damage force when hitting a barrell or being shot
    public void Pushback(GameObject newPusher, Vector3 newExternalVelocity)
    {
        // Cancelling first means repeated hits restart the 0.7 s timer, so the bot stays in the
        // hit state until 0.7 s after the last hit.
        CancelInvoke("ResetHitState");

        // Save the pusher (this can come from the player, bot, or level prop), but don't store the same bot as pusher in case the source was the rotating blade
        if (newPusher != gameObject)
        {
            pusher = newPusher;
        }

        // Apply force
        agentComp.speed = 0f;
        agentComp.velocity = newExternalVelocity;
        state = GameData.CharacterState.hit;
        animationState = GameData.CharacterAnimation.stand;

        // Reset from hit after a delay
        Invoke("ResetHitState", 0.7f);
    }

    // Alter collider
    private void UpdateCollider(bool reset)
    {
        if (reset)
        {
            // These are the standing capsule values (centre at 1, height 1.8). The roll uses a low
            // capsule at 0.25 with height 0.1.
            colliderComp.center = new Vector3(0f, 1f, 0f);
            colliderComp.height = 1.8f;
        }
        else
        {
            colliderComp.center = new Vector3(0f, 0.25f, 0f);
            colliderComp.height = 0.1f;
        }
    }

    // Update the trail renderers for rolling and charging
    private void UpdateTrailRenderers(bool activate)
    {
        for (int i = 0; i < dashEffect.Length; i++)
        {
            dashEffect[i].enabled = activate;
        }
    }

    // Adjusts the endurance and can be altered by passive objects
    public void UpdateBotMaxRunSpeed(float addExternalSpeed)
    {
        if (GameData.mutators)
        {
            // With mutators on, the speed multiplier and the external bonus are added before
            // scaling. For example, a multiplier of 1.2 plus a bonus of 0.3 gives 5 × 1.5 = 7.5.
            runSpeed = 5f * (GameData.CharacterMoveSpeedMutatorValue() + addExternalSpeed);
        }
        else if (addExternalSpeed == 0f)
        {
            runSpeed = 5f;
        }
        else
        {
            // For example, an external bonus of 0.2 gives a run speed of 6.
            runSpeed = 5f * (1f + addExternalSpeed);
        }
    }

    // For replacing the character with the ragdoll version (squash, or touch trap, or fight and win
    public void CreateRagdoll(Vector3 newExternalVelocity, int chanceOfHeadlessRagdoll, GameObject killer)
    {
        // Pending Invokes and the CheckLevel coroutine are stopped before the dead check, so a
        // second call on a bot that is already dead still clears its timers but does nothing else.
        CancelInvoke();
        StopAllCoroutines();

        if (state == GameData.CharacterState.dead)
        {
            return;
        }

        // If juggernaut, drop the mask
        if (LevelControl.instance.juggernaut == gameObject)
        {
            LevelControl.instance.juggernautMask.LevelObjectiveReturn();
        }

        // If flag holder, drop the flag
        if (LevelControl.instance.flagHolder == gameObject)
        {
            LevelControl.instance.flag.flagComp.DropFlag(transform.position, transform.rotation);
        }

        // Reset the starkiller on death
        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy)
        {
            if(LevelControl.instance.starkillerCharacterNumber == botNumber)
            {
                LevelControl.instance.starkiller.GetComponent<LevelObjective>().HideStarkiller();
            }
        }

        // When killed by the player in single player, give the player the points from the kill
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            if (killer && killer.CompareTag("Player"))
            {
                killer.GetComponent<PlayerController>().UpdateScoreExternal(pointsValue);
            }
        }

        // If the bot had a melee weapon, drop it before it dies
        if (meleeWeapon != null)
        {
            // The dropped weapon carries the bot's current velocity plus the killing force, so it
            // flies off the same way as the ragdoll.
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(agentComp.velocity + newExternalVelocity);
            meleeWeapon = null;
        }

        GameObject ragdollObject = null;

        // chanceOfHeadlessRagdoll is a percentage from 0 to 100. With 0, as traps pass it,
        // Range(0,100) < 0 is never true, so a trap death always gives the normal ragdoll.
        if (UnityEngine.Random.Range(0, 100) < chanceOfHeadlessRagdoll)
        {
            ragdollObject = ObjectPooler.instance.GetHeadlessRagdoll();
        }
        else
        {
            ragdollObject = ObjectPooler.instance.GetRagdoll();
        }

        ragdollObject.transform.position = transform.position;
        ragdollObject.transform.rotation = transform.rotation;
        ragdollObject.SetActive(true);

        if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
            || (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber == -4))
        {
            // Survival and 1v1 minigame colors (dark yellow) are reserved for the bots, so bot participants in other modes are capped at 17 colors
            // (yellow is also excluded in 1v1 because the player is blue and team bots are red, making it very hard to tell apart).
            ragdollObject.GetComponent<RagdollController>().ActivateRagdoll(GameData.GetRagdollColor(10), bodyParts, newExternalVelocity);
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            ragdollObject.GetComponent<RagdollController>().ActivateRagdoll(GameData.GetRagdollColor(12), bodyParts, newExternalVelocity);
        }
        else
        {
            ragdollObject.GetComponent<RagdollController>().ActivateRagdoll(GameData.GetRagdollColor(GameData.characterColorNumber[botNumber]), bodyParts, newExternalVelocity);
        }


        // Drop a mine when a character dies
        if (GameData.mutators && GameData.dropMineOnDeathMutator)
        {
            GameObject gameObjectMineBullet = ObjectPooler.instance.GetMineBullet();
            gameObjectMineBullet.SetActive(true);
            gameObjectMineBullet.GetComponent<BulletController>().ActivateBullet(gameObject, transform.position, transform.rotation);
        }

        // Reset wearing away parts
        UpdateCollider(true);
        UpdateTrailRenderers(false);
        state = GameData.CharacterState.dead;
        animationState = GameData.CharacterAnimation.dead;
        active = false;


        // Handle respawn in singleplayer mode
        if ((int)GameData.gameMode == 0)
        {
            // The respawn method is found by name, so LevelControl needs a method named RespawnBot
            // plus the bot number, for example RespawnBot3 for botNumber 3.
            LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.45f);
        }

        // Handle respawn in multiplayer mode
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if ((int)GameData.multiplayerMatchType == 0 || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.juggernaut
                || GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
            {
                LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.45f);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.stock)
            {
                ScoreController.instance.UpdateStock(botNumber, teamNumber);
                if (GameData.teamMode)
                {
                    // This reads the stock after UpdateStock has taken one off, so the bot
                    // respawns only while lives remain, either for its team or for itself.
                    if (ScoreController.instance.teamScores[teamNumber] > 0)
                    {
                        LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.45f);
                    }
                }
                else
                {
                    if (ScoreController.instance.characterScores[botNumber] > 0)
                    {
                        LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.45f);
                    }
                }
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                // Don't activate in survival, since level manager handles spawns one at a time
            }
        }

        // Handle respawn in minigames mode
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
            {
                LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 2.15f);
            }

            else if (GameData.multiplayerMatchType == GameData.MatchType.targets)
            {
                LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.45f);
            }

            else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
            {
                LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.75f);
            }

            else if (GameData.multiplayerMatchType == GameData.MatchType.melee)
            {
                // Don't activate in melee team battle, since level manager handles spawns one at a time
                if (teamNumber != -4)
                {
                    LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 2.15f);
                }
            }

            else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                // Don't activate non-killer in starboy, since level manager handles spawns one at a time
                if (LevelControl.instance.starkillerCharacterNumber == botNumber)
                {
                    LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 2.15f);
                }
            }
        }

        // Handle respawn in singleplayer mode
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // Don't activate, since game handles spawns one at a time
        }

        // Handle respawn in demo mode
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if ((int)GameData.multiplayerMatchType == 0)
            {
                LevelControl.instance.Invoke("RespawnBot" + botNumber.ToString(), 1.45f);
            }
        }

        // Remove reference to dead character from character list
        if ((int)GameData.gameMode == 0)
        {
            LevelControl.instance.RemoveFromCharacterList(gameObject);
        }

        // Multiplayer respawns occur in different ways
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            if ((int)GameData.multiplayerMatchType == 0 || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore || GameData.multiplayerMatchType == GameData.MatchType.stock ||
                GameData.multiplayerMatchType == GameData.MatchType.juggernaut || GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag || GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                LevelControl.instance.RemoveFromCharacterList(gameObject);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                LevelControl.instance.RemoveBotFromSurvivalWaveList(gameObject);
            }
        }

        // Minigames mode respawns occur in different ways
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            if (GameData.multiplayerMatchType == GameData.MatchType.soccer || GameData.multiplayerMatchType == GameData.MatchType.targets || GameData.multiplayerMatchType == GameData.MatchType.akuto || GameData.multiplayerMatchType == GameData.MatchType.starboy)
            {
                LevelControl.instance.RemoveFromCharacterList(gameObject);
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.melee)
            {
                // Melee team battle 
                if (teamNumber == -4)
                {
                    LevelControl.instance.RemoveBotFromSurvivalWaveList(gameObject);
                }
                else
                {
                    LevelControl.instance.RemoveFromCharacterList(gameObject);
                }
            }
        }
        // Singeplayer removes bots from a completely separate character list
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            LevelControl.instance.RemoveBotFromSurvivalWaveList(gameObject);
        }

        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            if ((int)GameData.multiplayerMatchType == 0)
            {
                LevelControl.instance.RemoveFromCharacterList(gameObject);
            }
        }

        if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy && LevelControl.instance.starkillerCharacterNumber != botNumber)
        {
            // No need to respawn, but must check if there are any active stars
            ScoreController.instance.StarboyCheckIfAnyoneIsAlive();
        }

        // Update kills and score
        UpdateDeathCount();

        // Turn off bot gameobject so it's available to respawn again
        gameObject.SetActive(false);
    }

    // Return the mask if the juggernaut is disabled
    private void OnDisable()
    {
        // The weapon reference is dropped so a respawned bot starts unarmed until ResetBot hands
        // it a katana.
        meleeWeapon = null;
        // The mask is also returned when the bot is disabled outside CreateRagdoll, for example at
        // scene teardown.
        if (LevelControl.instance && LevelControl.instance.juggernaut == gameObject)
        {
            LevelControl.instance.juggernautMask.LevelObjectiveReturn();
        }
        CancelInvoke();
        StopAllCoroutines();
    }

    // Clear references and stop pending actions
    private void OnDestroy()
    {
        meleeWeapon = null;
        CancelInvoke();
        StopAllCoroutines();
    }
}
