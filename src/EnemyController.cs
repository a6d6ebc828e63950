/*
 * Runs one single-player enemy as a per-frame state machine: Update dispatches on state, and each
 * handler branches on type, so one component serves every enemy kind. ResetEnemy must be called to
 * place the enemy in a room; it leaves it inactive in wait, and one second later DelayEnemyStart
 * enables its components and sets active so Update starts working. Timed transitions go through
 * Invoke by method name, so the attack, defend, timer and delayedAction fields act as shared gates
 * whose meaning changes by type. Death arrives through EnemyHit from traps, other explosions or
 * outside callers, which awards points, ragdolls or blows up the body, and removes it from its
 * room.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{
    //set in inspector
    public GameData.EnemyType type = GameData.EnemyType.mole;
    /// <summary>
    /// Read every frame by Update to pick a handler, and read by other enemies' EnemyBlowUp to skip
    /// dead ones; states with no handler (attack, defend, delay, dead) sit still until an Invoke
    /// callback moves them on.
    /// </summary>
    public GameData.CharacterState state = GameData.CharacterState.stand;
    /// <summary>
    /// Ragdoll limbs for robotNinja and blindNinja; each entry needs a Rigidbody, and CreateRagdoll
    /// expects one capsule, box or sphere collider, giving entries 0 and 5 the full impulse and the
    /// rest half.
    /// </summary>
    public GameObject[] bodyParts;
    /// <summary>
    /// Emitted six particles at a time by CheckLevel while the agent moves and every frame of the
    /// evilRock charge; InitializeEnemy tints it for the three walking types.
    /// </summary>
    public ParticleSystem walkingDustParticles;
    /// <summary>
    /// Weapons are parented here while striking, defending or aiming; for the eye type this object
    /// is also what RemoveEnemyFromRoom takes off the room list.
    /// </summary>
    public Transform meleeWeaponHand;
    /// <summary>
    /// Resting parent for weapons and the muzzle point for every bullet fired by the mole,
    /// fireSpirit, scorpion, eye and flyingRobot.
    /// </summary>
    public Transform meleeWeaponHolder;
    /// <summary>
    /// Used only by the blindNinja paths: EnemyRangedAttack, RangedWeaponShoot, ResetRangedWeapon
    /// and its death branch.
    /// </summary>
    public RangedWeaponController rangedWeapon;
    /// <summary>
    /// Disabled while the mole is underground and on ninja death; DelayEnemyStart re-enables it for
    /// explosiveEyeBall.
    /// </summary>
    public CapsuleCollider colliderComp;
    /// <summary>
    /// Handed to a pooled sound effect for each shot and for every blow-up.
    /// </summary>
    public AudioClip audioClip;

    //set at runtime
    [HideInInspector]
    public GameObject meleeWeapon;
    /// <summary>
    /// The last object that pushed this enemy; if a trap kills it, that object gets the kill if
    /// still active. It is cleared by ResetHitState and ResetStateToStand.
    /// </summary>
    [HideInInspector]
    public GameObject pusher;
    /// <summary>
    /// Set per type by InitializeEnemy; machines shed no blood when caught by traps or explosions.
    /// </summary>
    [HideInInspector]
    public bool isMachine = false;
    /// <summary>
    /// While false, Update and both trigger callbacks do nothing; DelayEnemyStart sets it true, and
    /// ResetEnemy and EnemyHit set it false.
    /// </summary>
    [HideInInspector]
    public bool active = false;

    //character componets
    GameObject target;
    /// <summary>
    /// Cached together with target in AssignNewTarget; IsTargetAlive reads it only after checking
    /// target, since targets are always Player-tagged.
    /// </summary>
    PlayerController targetPlayerControllerScript;
    Animator animComp;
    NavMeshAgent agentComp;
    Rigidbody rbComp;
    AudioSource audioComp;

    /// <summary>
    /// Zero for types whose InitializeEnemy case does not assign it.
    /// </summary>
    float moveSpeed;
    /// <summary>
    /// Lunge speed for melee types, charge speed for evilRock and horizontal glide speed for
    /// flyingRobot.
    /// </summary>
    float attackSpeed;

    /// <summary>
    /// Makes InitializeEnemy run once, whether Start or ResetEnemy calls it first.
    /// </summary>
    bool enemyInit = false;
    /// <summary>
    /// Ready-to-strike gate: the attack paths clear it on firing, and ResetAttack, ResetEnemyAttack
    /// or ResetRangedAttack set it again after a delay.
    /// </summary>
    bool attack;
    /// <summary>
    /// For the mole and scorpion it is true while a volley runs, which blocks relocating; for
    /// flyingRobot it marks that the take-off particle is still to be shown; for robotNinja it
    /// gates EnemyDefend.
    /// </summary>
    bool defend;
    /// <summary>
    /// Added to a Player killer's score in EnemyHit; the ghost type copies it to its BotController.
    /// </summary>
    int pointsValue;
    /// <summary>
    /// Countdown in seconds, reduced by Time.deltaTime in each type handler; when it runs out, the
    /// type's next action fires and the timer is reloaded.
    /// </summary>
    float timer;
    /// <summary>
    /// flyingRobot phase flag: false while grounded or rising, true while hovering and descending.
    /// </summary>
    bool inAir = false;
    /// <summary>
    /// Set by ResetEnemy and cleared in RemoveEnemyFromRoom, so the room list is updated at most
    /// once per life.
    /// </summary>
    SingleplayerRoom room = null;

    /// <summary>
    /// For robotNinja it holds the EnemyDelayedActions value that DelayedAction runs; for
    /// flyingRobot it counts the rockets left to fire while airborne.
    /// </summary>
    int delayedAction = 0;
    /// <summary>
    /// Delay in seconds between DelayedActionInit and DelayedAction, fixed at 0.1 in
    /// InitializeEnemy.
    /// </summary>
    float delayedActionSpeed;

    /// <summary>
    /// Animator parameter ids are hashed in InitializeEnemy only for the types that use them; for
    /// the rest they stay 0.
    /// </summary>
    int resetHash;
    int isMovingHash;
    int attackHash;
    int defendHash;
    int hasMeleeWeaponHash;

    /// <summary>
    /// Initialization also runs from ResetEnemy, which may come first; enemyInit keeps it to a
    /// single pass.
    /// </summary>
    void Start()
    {
        InitializeEnemy();
    }

    void Update()
    {
        if (active)
        {
            // While screenshot mode is on, pausing is not allowed and time still runs, the whole
            // frame is skipped, so enemies freeze in place.
            if (LevelControl.instance)
            {
                if (!LevelControl.instance.pauseAllowed && LevelControl.instance.screenshotMode && Time.timeScale != 0f)
                {
                    return;
                }
            }

            // No case handles dead, attack, defend or delay; in those states the enemy waits for
            // an invoked reset to change state.
            switch (state)
            {
                case GameData.CharacterState.stand:
                    EnemyStandState();
                    break;
                case GameData.CharacterState.chase:
                    EnemyChaseState();
                    break;
                case GameData.CharacterState.fight:
                    EnemyFightState();
                    break;
                case GameData.CharacterState.hit:
                    EnemyHitState();
                    break;
                case GameData.CharacterState.air:
                    EnemyAirState();
                    break;
                case GameData.CharacterState.wait:
                    EnemyWaitState();
                    break;
            }
        }
    }

    /// <summary>
    /// Handles contact with props, traps and players; it needs the enemy active and alive, so
    /// pending or dead enemies ignore touches.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (active && state != GameData.CharacterState.dead)
        {
            if (isActiveAndEnabled && gameObject != null)
            {
                if (other.CompareTag("LevelProp"))
                {
                    // Props are pushed along the enemy's facing, scaled by current agent speed;
                    // types without a NavMeshAgent push with zero velocity.
                    float elementSpeed = 0f;
                    if (agentComp)
                    {
                        elementSpeed = agentComp.speed;
                    }

                    other.GetComponent<LevelProp>().HitByCharacterAction(transform.forward * elementSpeed, gameObject);
                }
                else if (other.CompareTag("LevelTrap"))
                {
                    other.GetComponent<LevelTrap>().HitByCharacterAction(gameObject);
                }
                else if(other.CompareTag("Player"))
                {
                    // Only evilRock and spider kill a touched player outright, and only
                    // explosiveFly and explosiveEyeBall detonate on contact; other types ignore
                    // players here.
                    switch (type)
                    {
                        case GameData.EnemyType.evilRock:
                        case GameData.EnemyType.spider:
                            // The blood direction and the player and team numbers come from the
                            // touched player.
                            PlayerController touchedPlayer = other.GetComponent<PlayerController>();
                            LevelControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, Quaternion.LookRotation(other.transform.position - transform.position), true, false, touchedPlayer.playerNumber, touchedPlayer.teamNumber);
                            touchedPlayer.VibratePlayerController(0.5f, 0.15f);
                            LevelControl.instance.ActivateDeathEffectScreen(other.transform.position, touchedPlayer.playerNumber, gameObject, other.gameObject);
                            CameraController.instance.ActivateScreenShake(0.045f, 0.475f);
                            audioComp.Play();
                            // The player is launched with the enemy's Rigidbody velocity, so a
                            // spider mid-leap carries its upward speed into the ragdoll; rbComp
                            // and audioComp must exist, which InitializeEnemy provides for both
                            // types.
                            touchedPlayer.CreateRagdoll(rbComp.velocity, 0);
                            break;
                        case GameData.EnemyType.explosiveFly:
                        case GameData.EnemyType.explosiveEyeBall:
                            // Passing true makes EnemyBlowUp mark this enemy dead, remove it from
                            // its room and deactivate it; EnemyHit is not called, so no points are
                            // awarded.
                            EnemyBlowUp(true, 2.75f);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every physics step while overlapping a trap, but the first dangerous contact ends in
    /// EnemyHit, which sets state dead, so the guard below stops any repeat.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (active && state != GameData.CharacterState.dead)
        {
            if (other.CompareTag("LevelTrap") && other.GetComponent<LevelTrap>().dangerous)
            {
                // Pits draw no blood, and neither do machines; -4 is passed as player and team
                // number for a non-player victim.
                if (other.GetComponent<LevelTrap>().levelTrap != GameData.LevelTraps.pit && !isMachine)
                {
                    LevelControl.instance.CreateBloodParticles(transform.position + Vector3.up, Quaternion.LookRotation(other.transform.position - transform.position), false, true, -4, -4);
                }

                CameraController.instance.ActivateScreenShake(0.035f, 0.5f);

                // Kill credit goes to the pusher if it is still active in the hierarchy, otherwise
                // to the trap; the kill count only rises for Player or Bot pushers.
                if (pusher)
                {
                    GameObject newKiller = null;

                    if (pusher.activeInHierarchy)
                    {
                        newKiller = pusher;
                    }
                    else
                    {
                        newKiller = other.gameObject;
                    }

                    LevelControl.instance.ActivateDeathEffectScreen(transform.position, 0, newKiller, gameObject);

                    if (pusher.CompareTag("Player"))
                    {
                        pusher.GetComponent<PlayerController>().UpdateKillCount(1, pusher.GetComponent<PlayerController>().teamNumber);
                    }
                    else if (pusher.CompareTag("Bot"))
                    {
                        pusher.GetComponent<BotController>().UpdateKillCount(1, pusher.GetComponent<BotController>().teamNumber);
                    }
                }

                // This local hides the audioClip field; trap types not listed leave it null and
                // play nothing.
                AudioClip audioClip = null;

                switch (other.GetComponent<LevelTrap>().levelTrap)
                {
                    case GameData.LevelTraps.lowBarrelSpikes:
                    case GameData.LevelTraps.highBarrelSpikes:
                        audioClip = other.GetComponent<LevelTrap>().levelTrapSound;
                        break;
                    case GameData.LevelTraps.ceilingSpikes:
                        audioClip = other.GetComponent<LevelTrap>().levelTrapSound;
                        break;
                    case GameData.LevelTraps.train:
                        audioClip = other.GetComponent<LevelTrap>().trainComp.trainHitCharacterSound;
                        break;
                    case GameData.LevelTraps.truck:
                        audioClip = other.GetComponent<LevelTrap>().truckComp.truckHitCharacterSound;
                        break;
                    case GameData.LevelTraps.wreckingBall:
                        audioClip = other.GetComponent<LevelTrap>().wreckingBallComp.wreckingBallHitCharacterSound;
                        break;
                    default:
                        break;
                }

                if (audioClip)
                {
                    GameObject newSoundEffectControl = ObjectPooler.instance.GetSoundEffectControl();
                    newSoundEffectControl.SetActive(true);
                    newSoundEffectControl.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);
                }

                // Each trap type gives its own knockback. For barrel spikes with the trap at
                // (2,0,0) and the enemy at the origin, the flat offset (2,0,0) times 12 is
                // (24,0,0), toward the trap; train and truck push away from the trap instead, and
                // unlisted traps give zero.
                Vector3 newVelocity = Vector3.zero;

                switch (other.GetComponent<LevelTrap>().levelTrap)
                {
                    case GameData.LevelTraps.floorSpikes:
                    case GameData.LevelTraps.bearTrap:
                    case GameData.LevelTraps.fireTrap:
                        newVelocity = Vector3.up * 3f;
                        break;
                    case GameData.LevelTraps.ceilingSpikes:
                        newVelocity = Vector3.up;
                        break;
                    case GameData.LevelTraps.lowBarrelSpikes:
                    case GameData.LevelTraps.highBarrelSpikes:
                        newVelocity = other.transform.position - transform.position;
                        newVelocity.y = 0f;
                        newVelocity *= 12f;
                        break;
                    case GameData.LevelTraps.pit:
                        newVelocity = other.transform.position - transform.position;
                        newVelocity.y = 0f;
                        newVelocity *= 5f;
                        break;
                    case GameData.LevelTraps.train:
                        newVelocity = transform.position - other.transform.position;
                        newVelocity.y = 0f;
                        newVelocity *= 0.75f;
                        break;
                    case GameData.LevelTraps.truck:
                        newVelocity = transform.position - other.transform.position;
                        newVelocity.y = 0f;
                        newVelocity *= 10f;
                        break;
                    default:
                        break;
                }

                // The pusher may be null; EnemyHit only awards points when the killer is
                // Player-tagged.
                EnemyHit(newVelocity, pusher);
            }
        }
    }

    /// <summary>
    /// Does nothing until the level runs; it picks a target one frame and switches to chase on the
    /// next once that target is valid.
    /// </summary>
    void EnemyStandState()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (IsTargetAlive())
        {
            state = GameData.CharacterState.chase;
        }
        else
        {
            FindNewTarget();
        }
    }

    /// <summary>
    /// Chase holds each type's main behavior; a lost or invalid target always drops the enemy back
    /// to stand with no target.
    /// </summary>
    void EnemyChaseState()
    {
        if (!IsTargetAlive())
        {
            ResetEnemyToStand();
        }
        else
        {
            switch (type)
            {
                case GameData.EnemyType.mole:
                    RotateToTarget();

                    // A volley starts only when attack is armed and the line from the target's
                    // chest to the mole's hits no solid layer; ShootBulletsMole clears attack at
                    // once, so later frames do not restart it.
                    if (attack)
                    {
                        if (!Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Collide))
                        {
                            StartCoroutine(ShootBulletsMole());
                        }
                    }

                    // When the timer runs out and no volley is running (defend false), the mole
                    // burrows and reappears elsewhere. The next burrow is 3.8 to 4.5 s away, and
                    // attack is re-armed by MoleComeAboveGround.
                    if (timer > 0f)
                    {
                        timer -= Time.deltaTime;
                    }
                    else if (!defend)
                    {
                        MoleGoUnderground();
                        attack = false;
                        defend = false;
                        timer = Random.Range(3.8f, 4.5f);
                    }
                    break;
                case GameData.EnemyType.evilRock:
                    // Within 5 units it stops steering and charges; otherwise it walks toward the
                    // target's current position at moveSpeed 4.
                    if (Vector3.Distance(transform.position, target.transform.position) < 5f)
                    {
                        agentComp.speed = 0f;
                        EvilRockAttack();
                    }
                    else
                    {
                        agentComp.destination = target.transform.position;
                        agentComp.speed = moveSpeed;
                    }
                    break;
                // Fires one grenade with up to 2 degrees of random yaw every 1.7 to 2.2 s, with no
                // line-of-sight check.
                case GameData.EnemyType.fireSpirit:
                    RotateToTarget();

                    if (timer > 0f)
                    {
                        timer -= Time.deltaTime;
                    }
                    else
                    {
                        Quaternion RandomRotation = Quaternion.Euler(new Vector3(0, Random.Range(-2f, 2f), 0));
                        GameObject newBullet = ObjectPooler.instance.GetGrenadeBullet();
                        newBullet.SetActive(true);
                        newBullet.GetComponent<BulletController>().ActivateBullet(gameObject, meleeWeaponHolder.position, meleeWeaponHolder.rotation * RandomRotation);

                        GameObject muzzleFlash = ObjectPooler.instance.GetMuzzleFlashParticle();
                        muzzleFlash.transform.position = meleeWeaponHolder.position;
                        muzzleFlash.transform.rotation = meleeWeaponHolder.rotation;
                        muzzleFlash.SetActive(true);

                        GameObject sfx = ObjectPooler.instance.GetSoundEffectControl();
                        sfx.SetActive(true);
                        sfx.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);

                        timer = Random.Range(1.7f, 2.2f);
                    }
                    break;
                case GameData.EnemyType.spider:
                    RotateToTarget();

                    if (timer > 0f)
                    {
                        timer -= Time.deltaTime;
                    }
                    else
                    {
                        // Leap speed forward equals the distance to the target clamped to 0.1..8,
                        // plus 22.5 upward; a target 12 units away gives 8 forward. Air state then
                        // waits for landing.
                        rbComp.velocity = transform.forward * Mathf.Clamp(Vector3.Distance(transform.position, target.transform.position), 0.1f, 8f) + new Vector3(0, 22.5f, 0);
                        state = GameData.CharacterState.air;
                        timer = Random.Range(3.3f, 3.9f);
                    }
                    break;
                // Flies straight at the target through space at moveSpeed, ignoring the navmesh;
                // touching the player sets it off in OnTriggerEnter.
                case GameData.EnemyType.explosiveFly:
                    transform.position = Vector3.MoveTowards(transform.position, target.transform.position, moveSpeed * Time.deltaTime);
                    RotateToTarget();
                    break;
                case GameData.EnemyType.scorpion:
                    RotateToTarget();

                    // Same volley gate as the mole; here relocating means teleporting to a spawn
                    // position, and attack is re-armed one second later.
                    if (attack)
                    {
                        if (!Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Collide))
                        {
                            StartCoroutine(ShootBulletsScorpion());
                        }
                    }

                    if (timer > 0f)
                    {
                        timer -= Time.deltaTime;
                    }
                    else if (!defend)
                    {
                        EnemyTeleport(Vector3.zero);
                        defend = false;
                        attack = false;
                        timer = Random.Range(4.7f, 5.2f);
                        Invoke("ResetEnemyAttack", 1f);
                    }
                    break;
                // Only walks toward the target; its damage comes from the contact blow-up in
                // OnTriggerEnter.
                case GameData.EnemyType.explosiveEyeBall:
                    agentComp.SetDestination(target.transform.position);
                    agentComp.speed = moveSpeed;
                    break;
                case GameData.EnemyType.flyingRobot:
                    RotateToTarget();

                    // Cycle: on the ground it waits on timer, then rises until y reaches 8; aloft
                    // it glides over the target and fires delayedAction rockets, at least one
                    // second apart; then it sinks until a 0.5-unit downward ray hits solid, and
                    // waits 3 s before rising again.
                    if (inAir)
                    {
                        if (delayedAction > 0)
                        {
                            // A rocket fires only when timer is done and the horizontal distance,
                            // with both heights flattened to 0, is under 2 units; until then it
                            // glides toward the target.
                            if (timer > 0f)
                            {
                                timer -= Time.deltaTime;
                            }
                            else if (Vector3.Distance(new Vector3(transform.position.x, 0f, transform.position.z), new Vector3(target.transform.position.x, 0f, target.transform.position.z)) < 2f)
                            {
                                GameObject newBullet = ObjectPooler.instance.GetRocketBullet();
                                newBullet.SetActive(true);
                                newBullet.GetComponent<BulletController>().ActivateBullet(gameObject, meleeWeaponHolder.position, meleeWeaponHolder.rotation);

                                GameObject muzzleFlash = ObjectPooler.instance.GetMuzzleFlashParticle();
                                muzzleFlash.transform.position = meleeWeaponHolder.position;
                                muzzleFlash.transform.rotation = meleeWeaponHolder.rotation;
                                muzzleFlash.SetActive(true);

                                GameObject sfx = ObjectPooler.instance.GetSoundEffectControl();
                                sfx.SetActive(true);
                                sfx.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);

                                timer = 1f;
                                delayedAction--;
                            }
                            else
                            {
                                // The glide keeps its own height and moves only in x and z at
                                // attackSpeed 5.
                                transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z), attackSpeed * Time.deltaTime);
                            }
                        }
                        else if (!Physics.Raycast(transform.position, Vector3.down, 0.5f, LevelControl.instance.layerMaskSolid))
                        {
                            // Translate works in local space, and RotateToTarget keeps rotation to
                            // yaw only, so local down is world down here.
                            transform.Translate(-Vector3.up * moveSpeed * Time.deltaTime);
                        }
                        else
                        {
                            inAir = false;
                            delayedAction = 0;
                            timer = 3f;

                            GameObject newParticle = ObjectPooler.instance.GetCharacterSpawnPositionParticle();
                            newParticle.transform.position = transform.position + new Vector3(0, 0.15f, 0);
                            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
                            newParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(materialPropertyBlock);
                            materialPropertyBlock.SetColor("_Color", GameData.GetColor(11));
                            newParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(materialPropertyBlock);
                            newParticle.SetActive(true);
                        }
                    }
                    else
                    {
                        if (timer > 0f)
                        {
                            timer -= Time.deltaTime;
                        }
                        else
                        {
                            // defend marks a take-off not yet announced; the landing-spot particle
                            // appears once at the start of each rise, and reaching altitude sets
                            // defend again for the next cycle.
                            if (defend)
                            {
                                defend = false;
                                GameObject newParticle = ObjectPooler.instance.GetCharacterSpawnPositionParticle();
                                newParticle.transform.position = transform.position + new Vector3(0, 0.15f, 0);
                                MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
                                newParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(materialPropertyBlock);
                                materialPropertyBlock.SetColor("_Color", GameData.GetColor(11));
                                newParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(materialPropertyBlock);
                                newParticle.SetActive(true);
                            }

                            if (transform.position.y < 8f)
                            {
                                transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
                            }
                            else
                            {
                                // Reaching 8 units starts the airborne phase with two rockets and
                                // a one-second wait before the first.
                                inAir = true;
                                defend = true;
                                delayedAction = 2;
                                timer = 1f;
                            }
                        }
                    }
                    break;
                // It closes in while more than 4 units away or while solid geometry blocks the
                // line to the target; otherwise it stops and switches to fight.
                case GameData.EnemyType.robotNinja:
                    float distance = Vector3.Distance(target.transform.position, transform.position);

                    if (distance > 4f || Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Collide))
                    {
                        agentComp.SetDestination(target.transform.position);
                        agentComp.speed = moveSpeed;
                        animComp.SetBool(isMovingHash, true);
                    }
                    else
                    {
                        agentComp.speed = 0f;
                        state = GameData.CharacterState.fight;
                        animComp.SetBool(isMovingHash, false);
                    }
                    break;
                case GameData.EnemyType.eye:
                    RotateToTarget();
                    if (timer > 0f)
                    {
                        timer -= Time.deltaTime;
                    }
                    else
                    {
                        StartCoroutine(ShootBulletsEye());
                        timer = Random.Range(4.8f, 5.2f);
                    }
                    break;
                case GameData.EnemyType.blindNinja:
                    // With the line blocked it follows only while the target is moving, by input
                    // speed or agent velocity, and stands still otherwise; with a clear line it
                    // stays put and either fires or turns to face.
                    if (Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Collide))
                    {
                        if (targetPlayerControllerScript.speed > 0f || targetPlayerControllerScript.agentComp.velocity != Vector3.zero)
                        {
                            agentComp.SetDestination(target.transform.position);
                            agentComp.speed = moveSpeed;
                            animComp.SetBool(isMovingHash, true);
                        }
                        else
                        {
                            agentComp.speed = 0f;
                            animComp.SetBool(isMovingHash, false);
                        }
                    }
                    else
                    {
                        if (attack)
                        {
                            EnemyRangedAttack();
                        }
                        else
                        {
                            RotateToTarget();
                        }

                        agentComp.speed = 0f;
                        animComp.SetBool(isMovingHash, false);
                    }
                    break;
                case GameData.EnemyType.monk:
                    RotateToTarget();
                    if (timer > 0f)
                    {
                        timer -= Time.deltaTime;
                    }
                    else
                    {
                        StartCoroutine(SpawnGhosts());
                        // The large timer keeps this branch from restarting while SpawnGhosts
                        // runs; SpawnGhosts sets the timer back to 5 s when done, so the cycle
                        // repeats.
                        timer = 1000f;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Fight is used by evilRock during its charge and by robotNinja at close range.
    /// </summary>
    void EnemyFightState()
    {
        if (!IsTargetAlive())
        {
            ResetEnemyToStand();
        }
        else
        {
            switch (type)
            {
                case GameData.EnemyType.evilRock:
                    // Each frame the charge forces agent velocity to forward times attackSpeed 12,
                    // until EvilRockAttackFinished, which is public and called from outside, moves
                    // it to wait.
                    agentComp.velocity = transform.forward * attackSpeed;
                    walkingDustParticles.Emit(6);
                    break;
                // It leaves for chase if the target is beyond 4 units or hidden. If the target is
                // mid-attack it picks a random reaction; otherwise it attacks. DelayedActionInit
                // sets state delay, so fight does not run again until the action resolves.
                case GameData.EnemyType.robotNinja:
                    float distance = Vector3.Distance(target.transform.position, transform.position);

                    if (distance > 4f || Physics.Linecast(target.transform.position + Vector3.up, transform.position + Vector3.up, LevelControl.instance.layerMaskSolid, QueryTriggerInteraction.Collide))
                    {
                        agentComp.SetDestination(target.transform.position);
                        agentComp.speed = moveSpeed;
                        state = GameData.CharacterState.chase;
                        animComp.SetBool(isMovingHash, true);
                    }
                    else if (targetPlayerControllerScript.state == GameData.CharacterState.attack)
                    {
                        ChooseRandomAction();
                    }
                    else
                    {
                        DelayedActionInit((int)GameData.EnemyDelayedActions.meleeAttack);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only turns toward a living target; leaving hit happens through the invoked ResetHitState.
    /// </summary>
    void EnemyHitState()
    {
        if (!IsTargetAlive())
        {
            return;
        }

        RotateToTarget();
    }

    /// <summary>
    /// Only spiders use air state; a 0.25-unit downward ray onto solid counts as landing, and the
    /// next stand frame sends it back to chase.
    /// </summary>
    void EnemyAirState()
    {
        switch (type)
        {
            case GameData.EnemyType.spider:
                RotateToTarget();
                if (Physics.Raycast(transform.position, Vector3.down, 0.25f, LevelControl.instance.layerMaskSolid))
                {
                    state = GameData.CharacterState.stand;

                    GameObject newParticle = ObjectPooler.instance.GetCharacterSpawnPositionParticle();
                    newParticle.transform.position = transform.position + new Vector3(0, 0.15f, 0);
                    MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
                    newParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(materialPropertyBlock);
                    materialPropertyBlock.SetColor("_Color", GameData.GetColor(11));
                    newParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(materialPropertyBlock);
                    newParticle.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Only evilRock has a wait cooldown here; other types in wait do nothing until a reset or
    /// DelayEnemyStart changes the state.
    /// </summary>
    void EnemyWaitState()
    {
        switch (type)
        {
            case GameData.EnemyType.evilRock:
                if (timer > 0f)
                {
                    timer -= Time.deltaTime;
                }
                else
                {
                    state = GameData.CharacterState.stand;
                }
                break;
        }
    }

    /// <summary>
    /// Damages everything within explosionSize. Living players and bots that KillAllowed permits
    /// and that are not invulnerable are ragdolled, other enemies are killed through EnemyHit,
    /// props and traps are pushed, and other bullets are removed. Sound and explosion particles
    /// always play, even with nothing in range.
    /// </summary>
    void EnemyBlowUp(bool hitByPlayer, float explosionSize)
    {
        Collider[] colliderArray = Physics.OverlapSphere(transform.position, explosionSize);
        if (colliderArray.Length > 0)
        {
            int killCount = 0;
            bool ignoreKillCount = false;
            // Every victim gets an impulse of 10 along the line from the blast to its chest,
            // Vector3.up above its feet.
            float characterImpulseSpeed = 10f;
            // These start at -4, the number used here for non-player characters; the numbers and
            // killer of the last character processed feed the death screen.
            int subTeamNumber = -4;
            int subTeamNumberPlayer = -4;
            int subTeamNumberBot = -4;
            GameObject newKiller = null;

            for (int i = 0; i < colliderArray.Length; i++)
            {
                if (colliderArray[i].CompareTag("Player"))
                {
                    if (colliderArray[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead)
                    {
                        newKiller = colliderArray[i].gameObject;
                        subTeamNumberPlayer = colliderArray[i].GetComponent<PlayerController>().teamNumber;
                        subTeamNumber = colliderArray[i].GetComponent<PlayerController>().playerNumber;

                        // The first KillAllowed argument is always -4 in this method; only the
                        // victim's team varies.
                        if (LevelControl.instance.KillAllowed(subTeamNumberBot, subTeamNumberPlayer))
                        {
                            if (!colliderArray[i].GetComponent<PlayerController>().invulnerable)
                            {
                                colliderArray[i].GetComponent<PlayerController>().CreateRagdoll((colliderArray[i].transform.position + Vector3.up - transform.position).normalized * characterImpulseSpeed, 0);
                                LevelControl.instance.CreateBloodParticles(colliderArray[i].transform.position + Vector3.up, Quaternion.LookRotation(colliderArray[i].transform.position + Vector3.up - transform.position), true, false, subTeamNumber, subTeamNumberPlayer);

                                if (LevelControl.instance.ScoreUpdateAllowed(subTeamNumberBot, subTeamNumberPlayer))
                                {
                                    if (gameObject != colliderArray[i].gameObject)
                                    {
                                        killCount++;
                                        ignoreKillCount = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (colliderArray[i].CompareTag("Bot"))
                {
                    if (colliderArray[i].GetComponent<BotController>().state != GameData.CharacterState.dead)
                    {
                        newKiller = colliderArray[i].gameObject;
                        subTeamNumberPlayer = colliderArray[i].GetComponent<BotController>().teamNumber;
                        subTeamNumber = colliderArray[i].GetComponent<BotController>().botNumber;

                        if (LevelControl.instance.KillAllowed(subTeamNumberBot, subTeamNumberPlayer))
                        {
                            if (!colliderArray[i].GetComponent<BotController>().invulnerable)
                            {
                                colliderArray[i].GetComponent<BotController>().CreateRagdoll((colliderArray[i].transform.position + Vector3.up - transform.position).normalized * characterImpulseSpeed, 0, gameObject);
                                LevelControl.instance.CreateBloodParticles(colliderArray[i].transform.position + Vector3.up, Quaternion.LookRotation(transform.position - (colliderArray[i].transform.position + Vector3.up)), false, false, subTeamNumber, subTeamNumberPlayer);

                                if (LevelControl.instance.ScoreUpdateAllowed(subTeamNumberBot, subTeamNumberPlayer))
                                {
                                    if (gameObject != colliderArray[i].gameObject)
                                    {
                                        killCount++;
                                        ignoreKillCount = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (colliderArray[i].CompareTag("Enemy"))
                {
                    if (colliderArray[i].GetComponent<EnemyController>().state != GameData.CharacterState.dead)
                    {
                        // The overlap sphere includes this enemy's own collider, so it is skipped.
                        if(colliderArray[i].gameObject != gameObject)
                        {
                            newKiller = colliderArray[i].gameObject;
                            subTeamNumberPlayer = -4;
                            subTeamNumber = -4;

                            if (LevelControl.instance.KillAllowed(subTeamNumberBot, subTeamNumberPlayer))
                            {
                                // Killing another enemy runs its EnemyHit, which may start its own
                                // small blow-up; that enemy is already dead by then, so it is not
                                // hit twice.
                                colliderArray[i].GetComponent<EnemyController>().EnemyHit((colliderArray[i].transform.position + Vector3.up - transform.position).normalized * characterImpulseSpeed, gameObject);

                                if (!colliderArray[i].GetComponent<EnemyController>().isMachine)
                                {
                                    LevelControl.instance.CreateBloodParticles(colliderArray[i].transform.position + Vector3.up, Quaternion.LookRotation(transform.position - (colliderArray[i].transform.position + Vector3.up)), false, false, subTeamNumber, subTeamNumberPlayer);
                                }

                                if (LevelControl.instance.ScoreUpdateAllowed(subTeamNumberBot, subTeamNumberPlayer))
                                {
                                    if (gameObject != colliderArray[i].gameObject)
                                    {
                                        killCount++;
                                        ignoreKillCount = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (colliderArray[i].CompareTag("LevelProp"))
                {
                    colliderArray[i].GetComponent<LevelProp>().HitByBulletAction((colliderArray[i].transform.position + Vector3.up - transform.position).normalized * characterImpulseSpeed, gameObject);
                }
                else if (colliderArray[i].CompareTag("LevelTrap"))
                {
                    colliderArray[i].GetComponent<LevelTrap>().HitByBulletAction((colliderArray[i].transform.position + Vector3.up - transform.position).normalized * characterImpulseSpeed, gameObject);
                }
                else if (colliderArray[i].CompareTag("Bullet"))
                {
                    if(colliderArray[i].gameObject != gameObject)
                    {
                        colliderArray[i].GetComponent<BulletController>().DisableBullet(colliderArray[i].gameObject);
                    }
                }
            }

            // The death screen and camera shake only appear when at least one kill was scored.
            if (ignoreKillCount || killCount > 0)
            {
                LevelControl.instance.ActivateDeathEffectScreen(transform.position, subTeamNumber, gameObject, newKiller);
                CameraController.instance.ActivateScreenShake(0.05f, 0.45f);
            }
        }

        GameObject newSoundEffectControl = ObjectPooler.instance.GetSoundEffectControl();
        newSoundEffectControl.SetActive(true);
        newSoundEffectControl.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);

        LevelControl.instance.CreateExplosionParticles(transform.position);

        // EnemyHit sets dead, removes the enemy from its room and deactivates it itself, so only
        // the self-triggered detonation does that here.
        if (hitByPlayer)
        {
            state = GameData.CharacterState.dead;

            RemoveEnemyFromRoom();

            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs a held weapon and an armed attack; otherwise it falls back to stand. The lunge
    /// flattens rotation to yaw, drives the agent forward at attackSpeed, moves the weapon into the
    /// hand and enters attack state, left through ResetAttackState, which is public and called from
    /// outside.
    /// </summary>
    void EnemyMeleeAttack()
    {
        if (meleeWeapon != null && attack)
        {
            agentComp.speed = 0f;

            Quaternion targetRotation = Quaternion.LookRotation(transform.forward);
            targetRotation.eulerAngles = new Vector3(0, targetRotation.eulerAngles.y, 0);
            transform.rotation = targetRotation;

            agentComp.velocity = transform.forward.normalized * attackSpeed;
            HoldMeleeWeapon();
            meleeWeapon.GetComponent<MeleeWeaponController>().ActivateAttackMode();
            audioComp.Play();
            attack = false;

            state = GameData.CharacterState.attack;
            animComp.SetTrigger(attackHash);
        }
        else
        {
            ResetEnemyToStand();
        }
    }

    /// <summary>
    /// Mirrors the melee attack for blocking: needs a weapon and an armed defend, marks the weapon
    /// as defending, and stays in defend until ResetDefendState.
    /// </summary>
    void EnemyDefend()
    {
        if(meleeWeapon != null && defend)
        {
            RotateToTarget();

            HoldMeleeWeapon();

            defend = false;

            agentComp.speed = 0f;
            state = GameData.CharacterState.defend;
            animComp.SetTrigger(defendHash);

            meleeWeapon.GetComponent<MeleeWeaponController>().isDefending = true;
        }
        else
        {
            ResetEnemyToStand();
        }
    }

    /// <summary>
    /// The offset is added to a spawn position from LevelControl; the monk uses (0,1,0) to appear
    /// one unit higher. Spawn particles show at both the old and new spots.
    /// </summary>
    void EnemyTeleport(Vector3 offsetPosition)
    {
        GameObject newParticle = ObjectPooler.instance.GetCharacterSpawnParticle();
        newParticle.transform.position = transform.position;
        newParticle.SetActive(true);

        Transform newParent = LevelControl.instance.GetSingleplayerSpawnPosition();
        transform.position = newParent.position + offsetPosition;
        transform.rotation = newParent.rotation;

        GameObject newParticle2 = ObjectPooler.instance.GetCharacterSpawnParticle();
        newParticle2.transform.position = transform.position;
        newParticle2.SetActive(true);
    }

    /// <summary>
    /// The mole vanishes by hiding every child and its collider; delay state has no per-frame
    /// handler, so nothing runs until MoleComeAboveGround 1.3 to 1.7 s later.
    /// </summary>
    void MoleGoUnderground()
    {
        GameObject newParticle = ObjectPooler.instance.GetCharacterSpawnParticle();
        newParticle.transform.position = transform.position + new Vector3(0, 1f, 0);
        newParticle.SetActive(true);

        state = GameData.CharacterState.delay;

        for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        colliderComp.enabled = false;

        Invoke("MoleComeAboveGround", Random.Range(1.3f, 1.7f));
    }

    /// <summary>
    /// Reappears at a spawn position in stand, and attack is re-armed a second later, so it cannot
    /// fire the moment it surfaces.
    /// </summary>
    void MoleComeAboveGround()
    {
        CancelInvoke("MoleComeAboveGround");

        Transform newParent = LevelControl.instance.GetSingleplayerSpawnPosition();
        transform.position = newParent.position;
        transform.rotation = newParent.rotation;

        state = GameData.CharacterState.stand;

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        colliderComp.enabled = true;

        Invoke("ResetEnemyAttack", 1f);
    }

    /// <summary>
    /// Starts a charge: it faces the target, sets the first frame's velocity, and fight state keeps
    /// it going.
    /// </summary>
    void EvilRockAttack()
    {
        RotateToTarget();
        agentComp.velocity = transform.forward * attackSpeed;
        attack = true;
        state = GameData.CharacterState.fight;
        animComp.SetTrigger(attackHash);
    }

    /// <summary>
    /// After a charge, waits 0.8 to 1.3 s in wait before going back to stand.
    /// </summary>
    public void EvilRockAttackFinished()
    {
        attack = false;
        state = GameData.CharacterState.wait;
        timer = Random.Range(0.8f, 1.3f);
    }

    /// <summary>
    /// Runs one second after ResetEnemy. Navigation types get their NavMeshAgent enabled,
    /// explosiveEyeBall its collider too; then the enemy is marked active in stand.
    /// </summary>
    void DelayEnemyStart()
    {
        CancelInvoke("DelayEnemyStart");

        switch (type)
        {
            case GameData.EnemyType.mole:
                //nothing to enable
                break;
            case GameData.EnemyType.evilRock:
                agentComp.enabled = true;
                break;
            case GameData.EnemyType.fireSpirit:
                //nothing to enable
                break;
            case GameData.EnemyType.spider:
                //nothing to enable
                break;
            case GameData.EnemyType.explosiveFly:
                //nothing to enable
                break;
            case GameData.EnemyType.scorpion:
                //nothing to enable
                break;
            case GameData.EnemyType.explosiveEyeBall:
                colliderComp.enabled = true;
                agentComp.enabled = true;
                break;
            case GameData.EnemyType.flyingRobot:
                //nothing to enable
                break;
            case GameData.EnemyType.robotNinja:
                agentComp.enabled = true;
                break;
            case GameData.EnemyType.eye:
                //nothing to enable
                break;
            case GameData.EnemyType.blindNinja:
                agentComp.enabled = true;
                break;
        }

        state = GameData.CharacterState.stand;
        active = true;

        switch (type)
        {
            case GameData.EnemyType.evilRock:
                //nothing to enable
                break;
            case GameData.EnemyType.fireSpirit:
                //nothing to enable
                break;
            case GameData.EnemyType.explosiveEyeBall:
            case GameData.EnemyType.robotNinja:
            case GameData.EnemyType.blindNinja:
                // The three walking types run the CheckLevel loop for dust and projectile scans.
                StartCoroutine(CheckLevel());
                break;
        }
    }

    /// <summary>
    /// Public, called from outside when a strike ends. From attack, the enemy stops sliding and
    /// stands after 0.1 s; defend is re-armed after 0.1 s and attack after 0.5 s.
    /// </summary>
    public void ResetAttackState()
    {
        CancelInvoke("ResetAttackState");

        if (state == GameData.CharacterState.attack)
        {
            state = GameData.CharacterState.wait;
            animComp.SetBool(isMovingHash, false);
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.1f);
        }

        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DeactivateAttackMode();
        }

        defend = false;
        Invoke("ResetDefend", 0.1f);

        // With mutators on, a difficulty above 1 shortens the attack cooldown: a difficulty of 2
        // gives 0.5 / 2 = 0.25 s.
        if (GameData.mutators && GameData.botDifficultyMutator > 1)
        {
            Invoke("ResetAttack", 0.5f / GameData.botDifficultyMutator);
        }
        else
        {
            Invoke("ResetAttack", 0.5f);
        }
    }

    /// <summary>
    /// Public, ending a block: stand follows 0.1 s later if still defending, attack is re-armed
    /// after 0.2 s and defend after 0.3 s, or 0.3 / difficulty, so 0.1 s at difficulty 3.
    /// </summary>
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
            Invoke("ResetDefend", 0.3f / GameData.botDifficultyMutator);
        }
        else
        {
            Invoke("ResetDefend", 0.3f);
        }
    }

    /// <summary>
    /// Runs 0.7 s after Pushback; stops the slide, returns to stand 0.09 s later, and forgets the
    /// pusher so later trap deaths credit no one.
    /// </summary>
    public void ResetHitState()
    {
        CancelInvoke("ResetHitState");

        if (state == GameData.CharacterState.hit)
        {
            agentComp.velocity = Vector3.zero;
            Invoke("ResetStateToStand", 0.09f);
        }

        pusher = null;
    }

    /// <summary>
    /// Invoked one second after each RangedWeaponShoot to let the blindNinja fire again.
    /// </summary>
    public void ResetRangedAttack()
    {
        CancelInvoke("ResetRangedAttack");
        attack = true;
    }

    /// <summary>
    /// Ignored once dead; otherwise clears the pusher and idles the animator, and faces a
    /// still-valid target.
    /// </summary>
    void ResetStateToStand()
    {
        CancelInvoke("ResetStateToStand");

        if (state != GameData.CharacterState.dead)
        {
            pusher = null;
            state = GameData.CharacterState.stand;
            animComp.SetBool(isMovingHash, false);

            if (IsTargetAlive())
            {
                RotateToTarget();
            }
        }
    }

    void ResetAttack()
    {
        CancelInvoke("ResetAttack");
        attack = true;
    }

    void ResetDefend()
    {
        CancelInvoke("ResetDefend");
        defend = true;
    }

    /// <summary>
    /// Runs delayedActionSpeed after DelayedActionInit. The chosen action either changes state or
    /// falls back to stand; if state is still delay afterwards, it is reset here so the enemy
    /// cannot stay stuck.
    /// </summary>
    void DelayedAction()
    {
        CancelInvoke("DelayedAction");

        switch (delayedAction)
        {
            case (int)GameData.EnemyDelayedActions.defend:
                EnemyDefend();
                break;
            case (int)GameData.EnemyDelayedActions.meleeAttack:
                EnemyMeleeAttack();
                break;
            default:
                Debug.LogError("Incorrect delayed action selected");
                break;
        }

        delayedAction = (int)GameData.EnemyDelayedActions.idle;

        if (state == GameData.CharacterState.delay)
        {
            ResetEnemyToStand();
        }
    }

    /// <summary>
    /// Invoked 5 s after a ragdoll to freeze the limbs in place.
    /// </summary>
    void DeactivateRagdollPhysics()
    {
        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].GetComponent<Collider>().enabled = false;
            bodyParts[i].GetComponent<Rigidbody>().isKinematic = true;
            bodyParts[i].GetComponent<Rigidbody>().useGravity = false;
            bodyParts[i].GetComponent<Rigidbody>().detectCollisions = false;
            bodyParts[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    void ResetEnemyAttack()
    {
        CancelInvoke("ResetEnemyAttack");
        attack = true;
    }

    /// <summary>
    /// Polls every 0.1 s until dead: dust while the agent has speed or velocity, and for robotNinja
    /// a scan for incoming projectiles. EnemyHit also stops it through StopAllCoroutines.
    /// </summary>
    IEnumerator CheckLevel()
    {
        while(state != GameData.CharacterState.dead)
        {
            if (agentComp)
            {
                if (agentComp.speed != 0f || agentComp.velocity != Vector3.zero)
                {
                    walkingDustParticles.Emit(6);
                }
            }

            switch (type)
            {
                case GameData.EnemyType.robotNinja:
                    CheckForProjectiles();
                    break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Three bounce bullets 0.45 s apart, each with up to 2 degrees of random yaw; it leaves attack
    /// and defend alone and stops early if the eye dies.
    /// </summary>
    IEnumerator ShootBulletsEye()
    {
        int bulletsLeftToShoot = 3;
        while (state != GameData.CharacterState.dead && bulletsLeftToShoot > 0)
        {
            Quaternion RandomRotation = Quaternion.Euler(new Vector3(0, Random.Range(-2f, 2f), 0));

            GameObject newBullet = ObjectPooler.instance.GetBounceBullet();
            newBullet.SetActive(true);
            newBullet.GetComponent<BulletController>().ActivateBullet(gameObject, meleeWeaponHolder.position, meleeWeaponHolder.rotation * RandomRotation);

            GameObject muzzleFlash = ObjectPooler.instance.GetMuzzleFlashParticle();
            muzzleFlash.transform.position = meleeWeaponHolder.position;
            muzzleFlash.transform.rotation = meleeWeaponHolder.rotation;
            muzzleFlash.SetActive(true);

            GameObject sfx = ObjectPooler.instance.GetSoundEffectControl();
            sfx.SetActive(true);
            sfx.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);

            bulletsLeftToShoot--;
            yield return new WaitForSeconds(0.45f);
        }

        StopCoroutine(ShootBulletsEye());
    }

    /// <summary>
    /// attack cleared and defend set for the whole volley of three bullets 0.55 s apart, so the
    /// chase branch can neither start another volley nor teleport until defend clears after the
    /// last wait.
    /// </summary>
    IEnumerator ShootBulletsScorpion()
    {
        attack = false;
        defend = true;
        int bulletsLeftToShoot = 3;
        while (state != GameData.CharacterState.dead && bulletsLeftToShoot > 0)
        {
            Quaternion RandomRotation = Quaternion.Euler(new Vector3(0, Random.Range(-2f, 2f), 0));

            GameObject newBullet = ObjectPooler.instance.GetBounceBullet();
            newBullet.SetActive(true);
            newBullet.GetComponent<BulletController>().ActivateBullet(gameObject, meleeWeaponHolder.position, meleeWeaponHolder.rotation * RandomRotation);

            GameObject muzzleFlash = ObjectPooler.instance.GetMuzzleFlashParticle();
            muzzleFlash.transform.position = meleeWeaponHolder.position;
            muzzleFlash.transform.rotation = meleeWeaponHolder.rotation;
            muzzleFlash.SetActive(true);

            GameObject sfx = ObjectPooler.instance.GetSoundEffectControl();
            sfx.SetActive(true);
            sfx.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);

            bulletsLeftToShoot--;
            yield return new WaitForSeconds(0.55f);
        }

        defend = false;
        StopCoroutine(ShootBulletsScorpion());
    }

    IEnumerator ShootBulletsMole()
    {
        attack = false;
        defend = true;
        // The mole waits 1.25 s before firing, then shoots three arrows 0.65 s apart; defend stays
        // set the whole time, blocking a burrow.
        yield return new WaitForSeconds(1.25f);
        int bulletsLeftToShoot = 3;
        while (state != GameData.CharacterState.dead && bulletsLeftToShoot > 0)
        {
            Quaternion RandomRotation = Quaternion.Euler(new Vector3(0, Random.Range(-2f, 2f), 0));

            GameObject newBullet = ObjectPooler.instance.GetArrowBullet();
            newBullet.SetActive(true);
            newBullet.GetComponent<BulletController>().ActivateBullet(gameObject, meleeWeaponHolder.position, meleeWeaponHolder.rotation * RandomRotation);

            GameObject muzzleFlash = ObjectPooler.instance.GetMuzzleFlashParticle();
            muzzleFlash.transform.position = meleeWeaponHolder.position;
            muzzleFlash.transform.rotation = meleeWeaponHolder.rotation;
            muzzleFlash.SetActive(true);

            GameObject sfx = ObjectPooler.instance.GetSoundEffectControl();
            sfx.SetActive(true);
            sfx.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);

            bulletsLeftToShoot--;
            yield return new WaitForSeconds(0.65f);
        }

        defend = false;
        StopCoroutine(ShootBulletsMole());
    }

    /// <summary>
    /// The loop body runs once: it spawns two ghost bots at spawn positions 0.9 s apart, teleports
    /// one unit above a spawn position and sets timer to 5 s.
    /// </summary>
    IEnumerator SpawnGhosts()
    {
        bool isUpdating = true;
        while (state != GameData.CharacterState.dead && isUpdating)
        {
            LevelControl.instance.SpawnSingleplayerGhostBot(LevelControl.instance.GetSingleplayerSpawnPosition());
            yield return new WaitForSeconds(0.9f);
            LevelControl.instance.SpawnSingleplayerGhostBot(LevelControl.instance.GetSingleplayerSpawnPosition());
            yield return new WaitForSeconds(0.9f);

            EnemyTeleport(new Vector3(0f, 1f, 0f));
            timer = 5f;

            isUpdating = false;
        }

        StopCoroutine(SpawnGhosts());
    }

    /// <summary>
    /// Fetches only the components each type uses; everything else stays null, so a type's code
    /// paths must never touch a component its case did not fetch.
    /// </summary>
    void InitializeEnemy()
    {
        if (!enemyInit)
        {
            enemyInit = true;
            delayedActionSpeed = 0.1f;

            switch (type)
            {
                case GameData.EnemyType.mole:
                    pointsValue = 15;
                    isMachine = false;
                    rbComp = GetComponent<Rigidbody>();
                    break;
                case GameData.EnemyType.evilRock:
                    pointsValue = 25;
                    isMachine = true;
                    rbComp = GetComponent<Rigidbody>();
                    agentComp = GetComponent<NavMeshAgent>();
                    animComp = GetComponent<Animator>();
                    audioComp = GetComponent<AudioSource>();
                    moveSpeed = 4f;
                    attackSpeed = 12f;
                    resetHash = Animator.StringToHash("reset");
                    attackHash = Animator.StringToHash("attack");
                    break;
                case GameData.EnemyType.fireSpirit:
                    pointsValue = 50;
                    isMachine = false;
                    rbComp = GetComponent<Rigidbody>();
                    animComp = GetComponent<Animator>();
                    break;
                case GameData.EnemyType.spider:
                    pointsValue = 15;
                    isMachine = true;
                    animComp = GetComponent<Animator>();
                    audioComp = GetComponent<AudioSource>();
                    rbComp = GetComponent<Rigidbody>();
                    resetHash = Animator.StringToHash("reset");
                    isMovingHash = Animator.StringToHash("move");
                    break;
                case GameData.EnemyType.explosiveFly:
                    pointsValue = 25;
                    isMachine = true;
                    animComp = GetComponent<Animator>();
                    moveSpeed = 4f;
                    break;
                case GameData.EnemyType.scorpion:
                    pointsValue = 50;
                    isMachine = true;
                    rbComp = GetComponent<Rigidbody>();
                    break;
                case GameData.EnemyType.explosiveEyeBall:
                    pointsValue = 15;
                    isMachine = false;
                    agentComp = GetComponent<NavMeshAgent>();
                    moveSpeed = 3f;
                    break;
                case GameData.EnemyType.flyingRobot:
                    pointsValue = 25;
                    isMachine = true;
                    animComp = GetComponent<Animator>();
                    rbComp = GetComponent<Rigidbody>();
                    moveSpeed = 4f;
                    attackSpeed = 5f;
                    break;
                case GameData.EnemyType.robotNinja:
                    pointsValue = 50;
                    isMachine = false;
                    animComp = GetComponent<Animator>();
                    agentComp = GetComponent<NavMeshAgent>();
                    audioComp = GetComponent<AudioSource>();
                    moveSpeed = 5f;
                    attackSpeed = 15f;
                    resetHash = Animator.StringToHash("reset");
                    isMovingHash = Animator.StringToHash("isMoving");
                    attackHash = Animator.StringToHash("attack");
                    defendHash = Animator.StringToHash("defend");
                    hasMeleeWeaponHash = Animator.StringToHash("hasMeleeWeapon");
                    break;
                case GameData.EnemyType.eye:
                    pointsValue = 15;
                    isMachine = false;
                    rbComp = GetComponent<Rigidbody>();
                    break;
                case GameData.EnemyType.blindNinja:
                    pointsValue = 25;
                    isMachine = false;
                    isMachine = false;
                    animComp = GetComponent<Animator>();
                    agentComp = GetComponent<NavMeshAgent>();
                    audioComp = GetComponent<AudioSource>();
                    moveSpeed = 5f;
                    attackSpeed = 15f;
                    resetHash = Animator.StringToHash("reset");
                    isMovingHash = Animator.StringToHash("isMoving");
                    attackHash = Animator.StringToHash("rangedAttack");
                    hasMeleeWeaponHash = Animator.StringToHash("hasMeleeWeapon");
                    break;
                case GameData.EnemyType.monk:
                    pointsValue = 50;
                    isMachine = false;
                    rbComp = GetComponent<Rigidbody>();
                    break;
                case GameData.EnemyType.ghost:
                    pointsValue = 100;
                    isMachine = false;
                    // The ghost type gives its points to its BotController and turns this script
                    // off, so none of this class's per-frame logic runs for it.
                    GetComponent<BotController>().pointsValue = pointsValue;
                    this.enabled = false;
                    break;
            }

            // Dust is tinted only for the three types whose CheckLevel loop emits it.
            switch (type)
            {
                case GameData.EnemyType.explosiveEyeBall:
                case GameData.EnemyType.robotNinja:
                case GameData.EnemyType.blindNinja:
                    MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
                    walkingDustParticles.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(materialPropertyBlock);
                    materialPropertyBlock.SetColor("_Color", GameData.GetWalkingDustColor());
                    walkingDustParticles.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(materialPropertyBlock);
                    break;
            }
        }
    }

    /// <summary>
    /// Public spawn entry: puts the enemy in wait, inactive, in the given room, shows spawn
    /// particles and sets each type's first delay. Everything is armed first, then changed per
    /// type, and DelayEnemyStart activates it one second later.
    /// </summary>
    public void ResetEnemy(SingleplayerRoom newRoom)
    {
        InitializeEnemy();

        state = GameData.CharacterState.wait;
        active = false;

        attack = true;
        defend = true;

        room = newRoom;

        GameObject newParticle2 = ObjectPooler.instance.GetCharacterSpawnParticle();
        newParticle2.transform.position = transform.position + new Vector3(0, 1f, 0);
        newParticle2.SetActive(true);

        GameObject newParticle = ObjectPooler.instance.GetCharacterSpawnPositionParticle();
        newParticle.transform.position = transform.position + new Vector3(0, 0.15f, 0);
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        newParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetColor("_Color", GameData.GetColor(12));
        newParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(materialPropertyBlock);
        newParticle.SetActive(true);

        switch (type)
        {
            case GameData.EnemyType.mole:
                // Per-type timers set how long after activation the first action comes, for
                // example 1.3 to 1.7 s before the mole's first burrow.
                timer = Random.Range(1.3f, 1.7f);
                break;
            case GameData.EnemyType.evilRock:
                // evilRock starts disarmed; attack is not read anywhere in its chase path.
                attack = false;
                animComp.SetTrigger(resetHash);
                break;
            case GameData.EnemyType.fireSpirit:
                timer = Random.Range(1.7f, 2.2f);
                break;
            case GameData.EnemyType.spider:
                animComp.SetTrigger(resetHash);
                animComp.SetBool(isMovingHash, false);
                timer = Random.Range(1.3f, 1.7f);
                break;
            case GameData.EnemyType.explosiveFly:
                //nothing to do
                break;
            case GameData.EnemyType.scorpion:
                // Scorpions start with defend cleared so their first teleport is not blocked.
                timer = Random.Range(2.5f, 3.5f);
                defend = false;
                break;
            case GameData.EnemyType.explosiveEyeBall:
                //nothing to do
                break;
            // flyingRobot starts grounded with defend set, so the take-off particle shows before
            // its first rise.
            case GameData.EnemyType.flyingRobot:
                timer = Random.Range(0.8f, 1.2f);
                inAir = false;
                delayedAction = 2;
                defend = true;
                break;
            case GameData.EnemyType.robotNinja:
                animComp.SetBool(hasMeleeWeaponHash, false);
                animComp.SetTrigger(resetHash);
                // Each reset gives the robotNinja a pooled katana; any weapon it still holds is
                // dropped first.
                AssignMeleeWeapon(ObjectPooler.instance.GetKatana());
                break;
            case GameData.EnemyType.eye:
                // The eye's body is held kinematic with no gravity until CreateRagdoll frees it on
                // death.
                rbComp.isKinematic = true;
                rbComp.useGravity = false;
                rbComp.velocity = Vector3.zero;
                timer = Random.Range(1.8f, 2.2f);
                break;
            case GameData.EnemyType.blindNinja:
                animComp.SetBool(hasMeleeWeaponHash, false);
                animComp.SetTrigger(resetHash);
                ResetRangedWeapon();
                break;
            case GameData.EnemyType.monk:
                timer = Random.Range(1.3f, 1.7f);
                // Monks are lifted to at least y = 1.
                if(transform.position.y < 1f)
                {
                    transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
                }
                break;
        }

        Invoke("DelayEnemyStart", 1f);
    }

    /// <summary>
    /// Clears the target so stand picks a new one next frame, and zeroes agent speed for types that
    /// navigate.
    /// </summary>
    void ResetEnemyToStand()
    {
        target = null;

        if (agentComp)
        {
            agentComp.speed = 0;
        }

        switch (type)
        {
            case GameData.EnemyType.mole:
                //nothing to change
                break;
            case GameData.EnemyType.evilRock:
                //nothing to change
                break;
            case GameData.EnemyType.fireSpirit:
                //nothing to change
                break;
            case GameData.EnemyType.spider:
                //nothing to change
                break;
            case GameData.EnemyType.explosiveFly:
                //nothing to change
                break;
            case GameData.EnemyType.scorpion:
                //nothing to change
                break;
            case GameData.EnemyType.explosiveEyeBall:
                //nothing to change
                break;
            case GameData.EnemyType.flyingRobot:
                //nothing to change
                break;
            case GameData.EnemyType.robotNinja:
                animComp.SetBool(isMovingHash, false);
                break;
            case GameData.EnemyType.eye:
                //nothing to change
                break;
            case GameData.EnemyType.blindNinja:
                //nothing to change
                break;
            case GameData.EnemyType.monk:
                //nothing to change
                break;
        }

        state = GameData.CharacterState.stand;
    }

    /// <summary>
    /// Random.Range with integers excludes the top, giving 0..99: 0 does nothing (1%), 1 to 39
    /// blocks (39%), and 40 to 99 attacks (60%).
    /// </summary>
    void ChooseRandomAction()
    {
        int decision = Random.Range(0, 100);

        if (decision == 0)
        {
            //do nothing
        }
        else if (decision < 40)
        {
            DelayedActionInit((int)GameData.EnemyDelayedActions.defend);
        }
        else
        {
            DelayedActionInit((int)GameData.EnemyDelayedActions.meleeAttack);
        }
    }

    /// <summary>
    /// Stops the agent and enters delay, which has no per-frame handler, until DelayedAction runs
    /// 0.1 s later.
    /// </summary>
    void DelayedActionInit(int newEnemyDelayedAction)
    {
        delayedAction = newEnemyDelayedAction;
        state = GameData.CharacterState.delay;
        agentComp.speed = 0f;

        Invoke("DelayedAction", delayedActionSpeed);
    }

    /// <summary>
    /// False when the level is over, when there is no target or it is inactive, or when its
    /// PlayerController is dead or invulnerable.
    /// </summary>
    bool IsTargetAlive()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return false;
        }

        if (target == null || !target.activeInHierarchy)
        {
            return false;
        }

        bool newStatus = true;

        if (targetPlayerControllerScript.state == GameData.CharacterState.dead || targetPlayerControllerScript.invulnerable)
        {
            newStatus = false;
        }

        return newStatus;
    }

    /// <summary>
    /// Makes up to 100 random picks from LevelControl's character list and takes the first living,
    /// non-invulnerable Player; bots are never targeted. If every pick fails, stand retries next
    /// frame.
    /// </summary>
    void FindNewTarget()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if(LevelControl.instance.charactersAlive < 1)
        {
            return;
        }

        bool foundTarget = false;

        int attempts = 0;

        while (!foundTarget && attempts < 100)
        {
            attempts++;

            GameObject newTarget = LevelControl.instance.characters[Random.Range(0, LevelControl.instance.characters.Length)];

            if (newTarget != null)
            {
                if (newTarget != gameObject)
                {
                    if (newTarget.CompareTag("Player"))
                    {
                        if (!newTarget.GetComponent<PlayerController>().invulnerable)
                        {
                            if (newTarget.GetComponent<PlayerController>().state != GameData.CharacterState.dead)
                            {
                                AssignNewTarget(newTarget);
                                foundTarget = true;
                            }
                        }
                    }
                }
            }
        }
    }

    void AssignNewTarget(GameObject newTarget)
    {
        target = newTarget;
        targetPlayerControllerScript = target.GetComponent<PlayerController>();
    }

    /// <summary>
    /// Turns instantly to face the target, keeping only yaw.
    /// </summary>
    void RotateToTarget()
    {
        if (!LevelControl.instance.levelOngoing)
        {
            return;
        }

        if (target != null)
        {
            Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
            targetRotation.eulerAngles = new Vector3(0, targetRotation.eulerAngles.y, 0);

            // A zero-angle result, which a zero look vector gives when the target stands exactly
            // on the enemy, keeps the current rotation instead.
            if (targetRotation.eulerAngles == Vector3.zero)
            {
                targetRotation = transform.rotation;
            }

            transform.rotation = targetRotation;
        }
    }

    /// <summary>
    /// Public; a weapon already held is dropped with the agent's velocity, so agentComp must exist.
    /// What Pickup returns becomes the held weapon, and the animator is told it holds one.
    /// </summary>
    public void AssignMeleeWeapon(GameObject newMeleeWeapon)
    {
        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(agentComp.velocity);
            meleeWeapon = null;
        }

        if (!newMeleeWeapon.activeInHierarchy)
        {
            newMeleeWeapon.SetActive(true);
        }

        meleeWeapon = newMeleeWeapon.GetComponent<MeleeWeaponController>().Pickup(gameObject, meleeWeaponHolder, 12);
        animComp.SetBool(hasMeleeWeaponHash, true);
    }

    /// <summary>
    /// Moves the held weapon into the hand; callers check meleeWeapon is not null first.
    /// </summary>
    void HoldMeleeWeapon()
    {
        meleeWeapon.transform.SetParent(meleeWeaponHand);
        meleeWeapon.transform.position = meleeWeaponHand.transform.position;
        meleeWeapon.transform.rotation = meleeWeaponHand.transform.rotation;
    }

    /// <summary>
    /// Public; puts the melee weapon back in its holder unless dead or unarmed.
    /// </summary>
    public void PutMeleeWeaponAway()
    {
        if (state != GameData.CharacterState.dead && meleeWeapon)
        {
            meleeWeapon.transform.SetParent(meleeWeaponHolder);
            meleeWeapon.transform.position = meleeWeaponHolder.transform.position;
            meleeWeapon.transform.rotation = meleeWeaponHolder.transform.rotation;
        }
    }

    /// <summary>
    /// Public; resets the blindNinja's pistol and sets its glow through SetPistolGlowColor.
    /// </summary>
    public void ResetRangedWeapon()
    {
        rangedWeapon.SetPistolGlowColor(12);
        rangedWeapon.ResetWeapon();
    }

    /// <summary>
    /// With no ammo it falls back to stand. Otherwise it aims with up to 5 degrees of random yaw
    /// error, moves the gun into the hand, clears attack and fires the animator trigger; the shot
    /// itself happens in RangedWeaponShoot.
    /// </summary>
    void EnemyRangedAttack()
    {
        if (rangedWeapon != null && attack)
        {
            if (rangedWeapon.GetComponent<RangedWeaponController>().ammo <= 0)
            {
                ResetEnemyToStand();
            }
            else
            {
                RotateToTarget();

                float randomOffset = Random.Range(-5f, 5f);
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + randomOffset, transform.rotation.eulerAngles.z);

                rangedWeapon.transform.SetParent(meleeWeaponHand);
                rangedWeapon.transform.position = meleeWeaponHand.transform.position;
                rangedWeapon.transform.rotation = meleeWeaponHand.transform.rotation;

                attack = false;
                animComp.SetTrigger(attackHash);
            }
        }
    }

    public void RangedWeaponShoot()
    {
        if (state != GameData.CharacterState.dead && rangedWeapon)
        {
            // Mine-type weapons are not moved into the hand before firing.
            if (rangedWeapon.transform.parent != meleeWeaponHand && rangedWeapon.bulletType != GameData.BulletType.mine)
            {
                rangedWeapon.transform.SetParent(meleeWeaponHand);
                rangedWeapon.transform.position = meleeWeaponHand.transform.position;
                rangedWeapon.transform.rotation = meleeWeaponHand.transform.rotation;
            }

            rangedWeapon.Attack();
            // Attack is re-armed one second after each shot through ResetRangedAttack.
            Invoke("ResetRangedAttack", 1f);
        }
    }

    /// <summary>
    /// Public; returns the gun to the holder unless dead or unarmed.
    /// </summary>
    public void PutRangedWeaponAway()
    {
        if (state != GameData.CharacterState.dead && rangedWeapon)
        {
            rangedWeapon.transform.SetParent(meleeWeaponHolder);
            rangedWeapon.transform.position = meleeWeaponHolder.transform.position;
            rangedWeapon.transform.rotation = meleeWeaponHolder.transform.rotation;
        }
    }

    /// <summary>
    /// Only in stand, chase or fight it sweeps a box with half extents 0.1, 0.3, 0.1 from chest
    /// height 2.5 units forward on the weapon layer. The first thrown melee weapon or bullet not
    /// its own triggers one random reaction.
    /// </summary>
    void CheckForProjectiles()
    {
        if (state != GameData.CharacterState.stand && state != GameData.CharacterState.chase && state != GameData.CharacterState.fight)
        {
            return;
        }

        RaycastHit[] hitArray = Physics.BoxCastAll(transform.position + Vector3.up, new Vector3(0.1f,0.3f,0.1f), transform.forward, transform.rotation, 2.5f, LevelControl.instance.layerMaskWeapon, QueryTriggerInteraction.Collide);

        if (hitArray.Length > 0)
        {
            for (int j = 0; j < hitArray.Length; j++)
            {
                if (hitArray[j].transform.CompareTag("MeleeWeapon"))
                {
                    if (hitArray[j].transform.GetComponent<MeleeWeaponController>().isThrown)
                    {
                        if(hitArray[j].transform.GetComponent<MeleeWeaponController>().weaponHolder != gameObject)
                        {
                            ChooseRandomAction();
                            return;
                        }
                    }
                }
                else if (hitArray[j].transform.CompareTag("Bullet"))
                {
                    if (hitArray[j].transform.GetComponent<BulletController>().shooter != gameObject)
                    {
                        ChooseRandomAction();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Public knockback: the hit state lasts 0.7 s and restarts on each new push. Pushes by this
    /// enemy itself keep the earlier pusher.
    /// </summary>
    public void Pushback(GameObject newPusher, Vector3 newExternalVelocity)
    {
        // Cancelling first keeps an earlier pending ResetHitState from cutting the new push short.
        base.CancelInvoke("ResetHitState");

        if (newPusher != gameObject)
        {
            pusher = newPusher;
        }

        agentComp.speed = 0;
        agentComp.velocity = newExternalVelocity;
        state = GameData.CharacterState.hit;
        animComp.SetBool(isMovingHash, false);
        Invoke("ResetHitState", 0.7f);
    }

    /// <summary>
    /// Eyes are listed in their room through meleeWeaponHand's object, all others through their own
    /// object; room is then cleared so removal happens once.
    /// </summary>
    void RemoveEnemyFromRoom()
    {
        if (room)
        {
            if (type == GameData.EnemyType.eye)
            {
                room.RemoveEnemyFromList(meleeWeaponHand.gameObject);
            }
            else
            {
                room.RemoveEnemyFromList(gameObject);
            }

            room = null;
        }
    }

    /// <summary>
    /// Public death entry. It cancels every pending invoke and coroutine, even when already dead,
    /// then drops any weapon, pays points to a Player killer, ragdolls, marks dead and leaves the
    /// room.
    /// </summary>
    public void EnemyHit(Vector3 newExternalVelocity, GameObject killer)
    {
        CancelInvoke();
        StopAllCoroutines();

        if (state == GameData.CharacterState.dead)
        {
            return;
        }

        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(agentComp.velocity + newExternalVelocity);
            meleeWeapon = null;
        }

        if (killer)
        {
            if (killer.CompareTag("Player"))
            {
                killer.GetComponent<PlayerController>().UpdateScoreExternal(pointsValue);
            }
        }

        CreateRagdoll(newExternalVelocity);

        // State is dead before any blow-up runs, so a chained explosion that reaches this enemy
        // skips it.
        state = GameData.CharacterState.dead;
        active = false;

        RemoveEnemyFromRoom();

        // Small enemies blow up with a tiny radius for the effect and vanish; ninjas, the eye and
        // the monk stay in the scene as bodies with their logic disabled.
        switch (type)
        {
            case GameData.EnemyType.mole:
                EnemyBlowUp(false, 0.05f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.evilRock:
                EnemyBlowUp(false, 0.05f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.fireSpirit:
                EnemyBlowUp(false, 0.05f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.spider:
                EnemyBlowUp(false, 0.25f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.scorpion:
                EnemyBlowUp(false, 0.25f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.explosiveEyeBall:
            case GameData.EnemyType.explosiveFly:
                EnemyBlowUp(false, 0.25f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.flyingRobot:
                EnemyBlowUp(false, 0.05f);
                gameObject.SetActive(false);
                break;
            case GameData.EnemyType.robotNinja:
                animComp.enabled = false;
                agentComp.enabled = false;
                audioComp.enabled = false;
                colliderComp.enabled = false;
                this.enabled = false;
                break;
            case GameData.EnemyType.eye:
                this.enabled = false;
                break;
            case GameData.EnemyType.blindNinja:
                rangedWeapon.gameObject.SetActive(false);
                animComp.enabled = false;
                agentComp.enabled = false;
                audioComp.enabled = false;
                colliderComp.enabled = false;
                this.enabled = false;
                break;
            case GameData.EnemyType.monk:
                this.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Only robotNinja and blindNinja have limb ragdolls; the eye and monk drop their single
    /// Rigidbody, and the other types are deactivated right after, so they do nothing here.
    /// </summary>
    void CreateRagdoll(Vector3 externalVelocity)
    {
        switch (type)
        {
            case GameData.EnemyType.mole:
                //nothing to adjust
                break;
            case GameData.EnemyType.evilRock:
                //nothing to adjust
                break;
            case GameData.EnemyType.fireSpirit:
                //nothing to adjust
                break;
            case GameData.EnemyType.spider:
                //nothing to adjust
                break;
            case GameData.EnemyType.explosiveFly:
                //nothing to adjust
                break;
            case GameData.EnemyType.scorpion:
                //nothing to adjust
                break;
            case GameData.EnemyType.explosiveEyeBall:
                //nothing to adjust
                break;
            case GameData.EnemyType.flyingRobot:
                //nothing to adjust
                break;
            case GameData.EnemyType.robotNinja:
                for (int i = 0; i < bodyParts.Length; i++)
                {
                    if (bodyParts[i].GetComponent<CapsuleCollider>())
                    {
                        bodyParts[i].GetComponent<CapsuleCollider>().enabled = true;
                    }
                    else if (bodyParts[i].GetComponent<BoxCollider>())
                    {
                        bodyParts[i].GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (bodyParts[i].GetComponent<SphereCollider>())
                    {
                        bodyParts[i].GetComponent<SphereCollider>().enabled = true;
                    }
                    else
                    {
                        Debug.LogError("This code should not be reached");
                    }

                    bodyParts[i].GetComponent<Rigidbody>().isKinematic = false;
                    bodyParts[i].GetComponent<Rigidbody>().useGravity = true;
                    // Limbs 0 and 5 take the full impulse and the rest half, so an impulse of
                    // (10,0,0) gives the others (5,0,0).
                    if (i == 0 || i == 5)
                    {
                        bodyParts[i].GetComponent<Rigidbody>().velocity = externalVelocity;
                    }
                    else
                    {
                        bodyParts[i].GetComponent<Rigidbody>().velocity = externalVelocity / 2f;
                    }
                }
                Invoke("DeactivateRagdollPhysics", 5f);
                break;
            case GameData.EnemyType.eye:
                rbComp.isKinematic = false;
                rbComp.useGravity = true;
                rbComp.velocity = externalVelocity;
                break;
            case GameData.EnemyType.blindNinja:
                for (int i = 0; i < bodyParts.Length; i++)
                {
                    if (bodyParts[i].GetComponent<CapsuleCollider>())
                    {
                        bodyParts[i].GetComponent<CapsuleCollider>().enabled = true;
                    }
                    else if (bodyParts[i].GetComponent<BoxCollider>())
                    {
                        bodyParts[i].GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (bodyParts[i].GetComponent<SphereCollider>())
                    {
                        bodyParts[i].GetComponent<SphereCollider>().enabled = true;
                    }
                    else
                    {
                        Debug.LogError("This code should not be reached");
                    }

                    bodyParts[i].GetComponent<Rigidbody>().isKinematic = false;
                    bodyParts[i].GetComponent<Rigidbody>().useGravity = true;
                    if (i == 0 || i == 5)
                    {
                        bodyParts[i].GetComponent<Rigidbody>().velocity = externalVelocity;
                    }
                    else
                    {
                        bodyParts[i].GetComponent<Rigidbody>().velocity = externalVelocity / 2f;
                    }
                }
                Invoke("DeactivateRagdollPhysics", 5f);
                break;
            case GameData.EnemyType.monk:
                rbComp.isKinematic = false;
                rbComp.useGravity = true;
                rbComp.velocity = externalVelocity;
                break;
        }
    }

    /// <summary>
    /// Drops any held weapon in place and stops all pending invokes and coroutines, so nothing
    /// fires while the enemy is inactive.
    /// </summary>
    void OnDisable()
    {
        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(Vector3.zero);
            meleeWeapon = null;
        }

        CancelInvoke();
        StopAllCoroutines();
    }

    /// <summary>
    /// Same cleanup as OnDisable for when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (meleeWeapon != null)
        {
            meleeWeapon.GetComponent<MeleeWeaponController>().DropWeapon(Vector3.zero);
            meleeWeapon = null;
        }

        CancelInvoke();
        StopAllCoroutines();
    }
}
