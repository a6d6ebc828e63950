/*
 * Runs one of many level trap kinds on a single component, chosen by the levelTrap value. Start
 * looks up only the components that kind needs, pairs teleporters, then calls ResetLevelTrap to
 * put the trap in its starting state. Characters set traps off through HitByCharacterAction and
 * bullets or blasts through HitByBulletAction, and both go through the shared active flag so a
 * trap fires once until something clears it. Delayed steps run through Invoke with method names as
 * strings, so those methods must keep their names. The public active and dangerous flags are also
 * written by PushBlockActiveAnim and RockCrusher.
 */
using UnityEngine.AI;
using UnityEngine;

public class LevelTrap : MonoBehaviour
{
    /// <summary>
    /// Picks the case in every switch below. Component fields for other kinds stay unassigned, so
    /// this value must match the components on the object.
    /// </summary>
    public GameData.LevelTraps levelTrap;
    public Renderer mesh;
    public AudioClip levelTrapSound;
    public ParticleSystem psComp;
    public RockCrusher rockCrusherComp;
    public Trains trainComp;
    public Trucks truckComp;
    public WreckingBall wreckingBallComp;
    public GameObject ceilingSpike;
    public Scooters scooterComp;
    ArrowTrapStatue arrowTrapStatueComp;
    EvilSpirits evilSpiritsComp;
    FireTrap fireTrapComp;
    Teleporter teleporterComp;
    BulletTrap bulletTrapComp;
    CeilingSpike ceilingSpikeComp;
    Animator animComp;
    AudioSource audioComp;
    /// <summary>
    /// Meaning depends on the kind: for most traps it blocks a second trigger until cleared, while
    /// pits, no-landing areas, barrel spikes and paired teleporters are set active by
    /// ResetLevelTrap and stay so.
    /// </summary>
    [HideInInspector] public bool active;
    /// <summary>
    /// Set while the trap can hurt: permanently for pits and barrel spikes, for 0.75 s for the fire
    /// trap, and from release to impact for the rock crusher.
    /// </summary>
    [HideInInspector] public bool dangerous;
    /// <summary>
    /// Captured in Start so ResetLevelTrap can put a moved barrel back where it began.
    /// </summary>
    Vector3 startPosition;
    Quaternion startRotation;
    /// <summary>
    /// The character whose bullet lit the barrel fuse; BarrelExplosion uses it for the killer's
    /// team, kill credit and the self-hit rule.
    /// </summary>
    GameObject activator;
    /// <summary>
    /// Filled only for kinds with an Animator trigger, since it is only read by those kinds.
    /// </summary>
    int activateHash;


    void Start()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;

        switch (levelTrap)
        {
            // Arrow Trap Statue component
            case GameData.LevelTraps.arrowTrapStatue:
                arrowTrapStatueComp = GetComponent<ArrowTrapStatue>();
                break;

            // Bear Trap animation and particles
            case GameData.LevelTraps.bearTrap:
                animComp = GetComponent<Animator>();
                activateHash = Animator.StringToHash("Activate");
                break;

            // Bullet Trap component
            case GameData.LevelTraps.bulletTrap:
                bulletTrapComp = GetComponent<BulletTrap>();
                break;

            // Ceiling Spikes component
            case GameData.LevelTraps.ceilingSpikes:
                ceilingSpikeComp = GetComponent<CeilingSpike>();
                break;

            // Ceiling Spikes Trigger audio
            case GameData.LevelTraps.ceilingSpikeTrigger:
                audioComp = GetComponent<AudioSource>();
                break;

            // Explosive Barrels audio
            case GameData.LevelTraps.explosiveBarrel:
                audioComp = GetComponent<AudioSource>();
                break;

            // Evil Spirits audio and component
            case GameData.LevelTraps.evilSpirits:
                audioComp = GetComponent<AudioSource>();
                evilSpiritsComp = GetComponent<EvilSpirits>();
                break;

            // Fire Trap audio, particles, and component
            case GameData.LevelTraps.fireTrap:
                audioComp = GetComponent<AudioSource>();
                fireTrapComp = GetComponent<FireTrap>();
                break;

            // Floor Spikes animation and particles
            case GameData.LevelTraps.floorSpikes:
                animComp = GetComponent<Animator>();
                activateHash = Animator.StringToHash("Activate");
                break;

            // Push Block animation, audio, and particles
            case GameData.LevelTraps.pushBlock:
                animComp = GetComponent<Animator>();
                audioComp = GetComponent<AudioSource>();
                activateHash = Animator.StringToHash("Activate");
                break;

            // Teleporter audio, particles, and component
            case GameData.LevelTraps.teleporter:
                audioComp = GetComponent<AudioSource>();
                teleporterComp = GetComponent<Teleporter>();

                // Only an unpaired teleporter scans the scene. It counts every LevelTrap-tagged
                // object with a Teleporter and keeps the last one that is not itself. With exactly
                // two, each is activated with the other and the indices 1 and 2; with any other
                // count, for example three, teleporters is 3 and this one is activated with itself
                // and -1.
                if (!teleporterComp.otherTeleporter)
                {   // Making sure teleporter loads only once
                    GameObject[] levelTraps = GameObject.FindGameObjectsWithTag("LevelTrap");
                    int teleporters = 0;
                    GameObject otherTeleporter = null;
                    for (int i = 0; i < levelTraps.Length; i++)
                    {
                        if (levelTraps[i].GetComponent<Teleporter>())
                        {
                            teleporters++;
                            if (levelTraps[i] != gameObject)
                                otherTeleporter = levelTraps[i];
                        }
                    }

                    if (teleporters == 2)
                    {
                        teleporterComp.Activate(otherTeleporter, 1);
                        otherTeleporter.GetComponent<Teleporter>().Activate(gameObject, 2);
                    }
                    else
                        teleporterComp.Activate(gameObject, -1);
                }
                break;
        }

        // Must come after the lookups above, because the reset switch calls into the components
        // just found.
        ResetLevelTrap();
    }

    /// <summary>
    /// Sets active before acting, so later contacts are ignored until the trap clears it: the fire
    /// trap via DeactivateFireTrap, the push block via PushBlockActiveAnim or an early return in
    /// PushCharacter, the rest via ResetLevelTrap. Kinds with no case here, such as pits, are
    /// already active from reset and do nothing.
    /// </summary>
    public void HitByCharacterAction(GameObject _activator)
    {
        if (active == false)
        {
            active = true;

            switch (levelTrap)
            {
                // Activate traps that will prime themselves
                // to activate when player gets hit
                case GameData.LevelTraps.arrowTrapStatue:
                    arrowTrapStatueComp.ActivateStatue();
                    break;

                case GameData.LevelTraps.bearTrap:
                    // Particles warn at once; the snap follows 0.3 s later through
                    // ActivateBearTrap.
                    psComp.Emit(50);
                    Invoke("ActivateBearTrap", 0.3f);
                    break;

                case GameData.LevelTraps.ceilingSpikeTrigger:
                    audioComp.Play();
                    ceilingSpike.GetComponent<CeilingSpike>().enabled = true;
                    ceilingSpike.GetComponent<CeilingSpike>().ActivateCeilingSpike();
                    break;

                case GameData.LevelTraps.evilSpirits:
                    audioComp.Play();
                    // Invokes by name on the EvilSpirits component, so the 0.5 s delay runs there
                    // and not here.
                    evilSpiritsComp.Invoke("ActivateEvilSpirits", 0.5f);
                    evilSpiritsComp.NewVictim(_activator);
                    break;

                case GameData.LevelTraps.fireTrap:
                    psComp.Emit(50);
                    Invoke("ActivateFireTrap", 0.6f);
                    break;

                case GameData.LevelTraps.floorSpikes:
                    psComp.Emit(50);
                    Invoke("ActivateFloorSpikes", 0.3f);
                    break;

                case GameData.LevelTraps.pushBlock:
                    // The tag decides whether PlayerController or BotController is used for the
                    // state check and the push.
                    if (_activator.CompareTag("Player"))
                        PushCharacter(_activator, true);
                    else
                        PushCharacter(_activator, false);

                    break;
            }
        }
    }

    public void HitByWeaponAction()
    {
    }

    /// <summary>
    /// Only the explosive barrel reacts. The first hit lights a fuse of 3.3 to 3.6 s and records
    /// the shooter; a hit on an already lit barrel, such as another barrel's blast, explodes it at
    /// once while keeping the first shooter as activator.
    /// </summary>
    public void HitByBulletAction(Vector3 _velocity, GameObject _activator)
    {
        switch (levelTrap)
        {
            case GameData.LevelTraps.explosiveBarrel:
                // Only commit barrel explosion once
                if (active == false)
                {
                    active = true;
                    audioComp.Play();
                    psComp.Play();
                    Invoke("ActivateBarrelExplosion", Random.Range(3.3f, 3.6f));
                    activator = _activator;
                }
                // Chain reaction from other barrel's explosion
                else
                    ActivateBarrelExplosion();

                // Should be safe to infer that this component has a rigidbody from this switch statement
                GetComponent<Rigidbody>().velocity = _velocity;
                break;
        }
    }

    void BarrelExplosion()
    {
        // The sphere is centred one unit along the barrel's local up with radius 2.75. The
        // barrel's own collider was disabled just before, so it is not returned. If nothing is in
        // range, the whole block is skipped, including the sound and particles.
        Collider[] inRangeObjects = Physics.OverlapSphere(transform.position + transform.up, 2.75f);

        if (inRangeObjects.Length > 0)
        {
            int kills = 0;
            bool newKill = false;
            // -4 stands for no killer team when there is no activator or it is neither a player
            // nor a bot; enemies use the same -4 as their team.
            int killerTeam = -4;
            int victimTeam = -4, victimNumber = -4;
            GameObject victim = null;

            if (activator)
            {
                if (activator.CompareTag("Player"))
                    killerTeam = activator.GetComponent<PlayerController>().teamNumber;
                else if (activator.CompareTag("Bot"))
                    killerTeam = activator.GetComponent<BotController>().teamNumber;
            }

            for (int i = 0; i < inRangeObjects.Length; i++)
            {
                if (inRangeObjects[i].CompareTag("Player"))
                {
                    if (inRangeObjects[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead)
                    {
                        victim = inRangeObjects[i].gameObject;
                        victimTeam = inRangeObjects[i].GetComponent<PlayerController>().teamNumber;
                        victimNumber = inRangeObjects[i].GetComponent<PlayerController>().playerNumber;

                        // A player is hit when LevelControl allows this killer team to kill the
                        // victim team, when the victim is the shooter itself, or whenever the
                        // level editor is running.
                        if ((LevelControl.instance && LevelControl.instance.KillAllowed(killerTeam, victimTeam)) || activator == inRangeObjects[i].gameObject || LevelEditorControl.instance)
                        {
                            if (inRangeObjects[i].GetComponent<PlayerController>().invulnerable == false)
                            {
                                // Launch force is 15 along the line from the barrel centre to a
                                // point one unit above the victim's feet.
                                inRangeObjects[i].GetComponent<PlayerController>().CreateRagdoll((inRangeObjects[i].transform.position + Vector3.up - transform.position).normalized * 15f, 0);
                                if (LevelControl.instance)
                                    LevelControl.instance.CreateBloodParticles(inRangeObjects[i].transform.position + Vector3.up, Quaternion.LookRotation(inRangeObjects[i].transform.position + Vector3.up - transform.position), true, false, victimNumber, victimTeam);
                                else if (LevelEditorControl.instance)
                                    LevelEditorControl.instance.CreateBloodParticles(inRangeObjects[i].transform.position + Vector3.up, Quaternion.LookRotation(inRangeObjects[i].transform.position + Vector3.up - transform.position), true, false, victimNumber, victimTeam);
                                else
                                    Debug.LogError("This code should not be reached");

                                // Self-hits and hits in the editor ragdoll the victim but never
                                // count as kills.
                                if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(killerTeam, victimTeam) && activator != inRangeObjects[i].gameObject)
                                {
                                    kills++;
                                    newKill = true;
                                }
                            }
                        }
                    }
                }
                else if (inRangeObjects[i].CompareTag("Bot"))
                {
                    if (inRangeObjects[i].GetComponent<BotController>().state != GameData.CharacterState.dead)
                    {
                        victim = inRangeObjects[i].gameObject;
                        victimTeam = inRangeObjects[i].GetComponent<BotController>().teamNumber;
                        victimNumber = inRangeObjects[i].GetComponent<BotController>().botNumber;

                        if ((LevelControl.instance && LevelControl.instance.KillAllowed(killerTeam, victimTeam)) || activator == inRangeObjects[i].gameObject || LevelEditorControl.instance)
                        {
                            if (inRangeObjects[i].GetComponent<BotController>().invulnerable == false)
                            {
                                inRangeObjects[i].GetComponent<BotController>().CreateRagdoll((inRangeObjects[i].transform.position + Vector3.up - transform.position).normalized * 15f, 0, activator);
                                if (LevelControl.instance)
                                    LevelControl.instance.CreateBloodParticles(inRangeObjects[i].transform.position + Vector3.up, Quaternion.LookRotation(inRangeObjects[i].transform.position + Vector3.up - transform.position), false, false, victimNumber, victimTeam);
                                else if (LevelEditorControl.instance)
                                    LevelEditorControl.instance.CreateBloodParticles(inRangeObjects[i].transform.position + Vector3.up, Quaternion.LookRotation(inRangeObjects[i].transform.position + Vector3.up - transform.position), false, false, victimNumber, victimTeam);
                                else
                                    Debug.LogError("This code should not be reached");

                                if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(killerTeam, victimTeam) && activator != inRangeObjects[i].gameObject)
                                {
                                    kills++;
                                    newKill = true;
                                }
                            }
                        }
                    }
                }
                else if (inRangeObjects[i].CompareTag("Enemy"))
                {
                    if (inRangeObjects[i].GetComponent<EnemyController>().state != GameData.CharacterState.dead)
                    {
                        victim = inRangeObjects[i].gameObject;
                        victimTeam = -4;
                        victimNumber = -4;

                        // Enemies have no self-hit exception, since an activator is a player or
                        // bot.
                        if ((LevelControl.instance && LevelControl.instance.KillAllowed(killerTeam, victimTeam)) || LevelEditorControl.instance)
                        {
                            inRangeObjects[i].GetComponent<EnemyController>().EnemyHit((inRangeObjects[i].transform.position + Vector3.up - transform.position).normalized * 15f, gameObject);

                            // Machine enemies get no blood. The blood rotation here faces from the
                            // enemy back toward the barrel, the reverse of the player and bot
                            // cases.
                            if (inRangeObjects[i].GetComponent<EnemyController>().isMachine == false)
                            {
                                if (LevelControl.instance)
                                    LevelControl.instance.CreateBloodParticles(inRangeObjects[i].transform.position + Vector3.up, Quaternion.LookRotation(transform.position - (inRangeObjects[i].transform.position + Vector3.up)), false, false, victimNumber, victimTeam);
                                else if (LevelEditorControl.instance)
                                    LevelEditorControl.instance.CreateBloodParticles(inRangeObjects[i].transform.position + Vector3.up, Quaternion.LookRotation(transform.position - (inRangeObjects[i].transform.position + Vector3.up)), false, false, victimNumber, victimTeam);
                                else
                                    Debug.LogError("This code should not be reached");
                            }

                            if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(killerTeam, victimTeam) && gameObject != inRangeObjects[i].gameObject)
                            {
                                kills++;
                                newKill = true;
                            }
                        }
                    }
                }
                else if (inRangeObjects[i].CompareTag("LevelProp"))
                {
                    // Props and other traps get the same push of 15 and the original activator, so
                    // a nearby unlit barrel starts its own fuse and a lit one explodes at once.
                    inRangeObjects[i].GetComponent<LevelProp>().HitByBulletAction((inRangeObjects[i].transform.position + Vector3.up - transform.position).normalized * 15f, activator);
                }
                else if (inRangeObjects[i].CompareTag("LevelTrap"))
                {
                    // Skips itself so the barrel does not send the blast back into its own
                    // HitByBulletAction.
                    if (inRangeObjects[i].gameObject != gameObject)
                        inRangeObjects[i].GetComponent<LevelTrap>().HitByBulletAction((inRangeObjects[i].transform.position + Vector3.up - transform.position).normalized * 15f, activator);
                }
                else if (inRangeObjects[i].CompareTag("Bullet"))
                {
                    inRangeObjects[i].GetComponent<BulletController>().DisableBullet(inRangeObjects[i].gameObject);
                }
            }

            // victimTeam holds the team of the last living player, bot or enemy examined, not of
            // each kill. For example, killing a team 1 player and then a team 2 bot reports
            // UpdateKillCount(2, 2).
            if (activator)
            {
                if (activator.CompareTag("Player"))
                    activator.GetComponent<PlayerController>().UpdateKillCount(kills, victimTeam);
                else if (activator.CompareTag("Bot"))
                    activator.GetComponent<BotController>().UpdateKillCount(kills, victimTeam);
            }

            // newKill is set exactly when kills is raised, so this runs only when at least one
            // kill was counted; only then do the death screen and camera shake play.
            if (newKill || kills > 0)
            {
                if (LevelControl.instance)
                    LevelControl.instance.ActivateDeathEffectScreen(transform.position, victimNumber, gameObject, victim);

                CameraController.instance.ActivateScreenShake(0.05f, 0.6f);
            }

            // Explosion sound effect
            GameObject soundEffectControl = ObjectPooler.instance.GetSoundEffectControl();
            soundEffectControl.SetActive(true);
            soundEffectControl.GetComponent<SoundEffectController>().SoundEffectInitSetup(levelTrapSound);

            // Explosion effects
            for (int i = 0; i < 3; i++)
            {
                if (LevelControl.instance)
                    LevelControl.instance.CreateExplosionParticles(transform.position + transform.up + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
                else if (LevelEditorControl.instance)
                    LevelEditorControl.instance.CreateExplosionParticles(transform.position + transform.up + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
                else
                    Debug.LogError("This code should not be reached");
            }
        }
    }

    /// <summary>
    /// A dead or rolling character is not pushed, and active is cleared so the block can fire on
    /// the next contact.
    /// </summary>
    void PushCharacter(GameObject character, bool isPlayer)
    {
        if (isPlayer)
        {
            if (character.GetComponent<PlayerController>().state == GameData.CharacterState.dead || character.GetComponent<PlayerController>().state == GameData.CharacterState.roll)
            {
                active = false;
                return;
            }
        }
        else

        {
            if (character.GetComponent<BotController>().state == GameData.CharacterState.dead || character.GetComponent<BotController>().state == GameData.CharacterState.roll)
            {
                active = false;
                return;
            }
        }

        // Turns the character to face the block. Zeroing x and z keeps only the turn about the
        // vertical axis, so the character stays upright.
        Quaternion quat = Quaternion.LookRotation(transform.position - character.transform.position);
        quat.x = 0f;
        quat.z = 0f;

        // A zero angle means the block lies straight along world forward from the character; the
        // character then keeps its current facing.
        if (quat.eulerAngles == Vector3.zero)
            quat = character.transform.rotation;

        character.transform.rotation = quat;
        // The push follows the block's own forward axis, not the line to the character, with a
        // length of 21.5.
        Vector3 direction = transform.forward;
        direction = direction.normalized * 21.5f;

        if (isPlayer)
            character.GetComponent<PlayerController>().Pushback(character, direction);
        else
            character.GetComponent<BotController>().Pushback(character, direction);

        psComp.Emit(50);
        // Stop before Play restarts the sound even if it is still playing from the last push.
        audioComp.Stop();
        audioComp.Play();
        animComp.SetTrigger(activateHash);
    }

    /// <summary>
    /// An unpaired teleporter does nothing. The exit point mirrors the entry offset through the
    /// partner at 2.5 times the distance: with this teleporter at (0,0,0) and entry at (1,0,0), the
    /// object lands 2.5 units on the -x side of the partner, keeping its entry height.
    /// </summary>
    public void TeleportObject(GameObject obj, Vector3 pos)
    {
        if (!teleporterComp.otherTeleporter)
            return;

        bool isAgent = false;

        if (obj.CompareTag("Player") || obj.CompareTag("Bot"))
            isAgent = true;

        Vector3 setPos = teleporterComp.otherTeleporter.transform.position + (transform.position - pos) * 2.5f;
        setPos.y = pos.y;

        // Players and bots are moved with NavMeshAgent.Warp so their agent moves with them; other
        // objects are moved by their transform.
        if (isAgent)
            obj.GetComponent<NavMeshAgent>().Warp(setPos);
        else
            obj.transform.position = setPos;

        audioComp.Stop();
        audioComp.Play();
        psComp.Play();
        teleporterComp.otherTeleporter.GetComponent<LevelTrap>().psComp.Play();
    }

    void ActivateBearTrap()
    {
        // CancelInvoke here and in the other delayed steps drops any duplicate call still pending
        // under the same name.
        CancelInvoke("ActivateBearTrap");
        animComp.SetTrigger(activateHash);
    }

    void ActivateFireTrap()
    {
        CancelInvoke("ActivateFireTrap");
        // The fire hurts for 0.75 s; DeactivateFireTrap then clears both flags, so the fire trap
        // can be set off again.
        dangerous = true;

        audioComp.Play();
        fireTrapComp.fireParticles.Play();
        fireTrapComp.lightComp.enabled = true;

        Invoke("DeactivateFireTrap", 0.75f);
    }

    void DeactivateFireTrap()
    {
        CancelInvoke("DeactivateFireTrap");
        active = false;
        dangerous = false;

        audioComp.Stop();
        fireTrapComp.lightComp.enabled = false;
    }

    void ActivateFloorSpikes()
    {
        CancelInvoke("ActivateFloorSpikes");
        animComp.SetTrigger(activateHash);
    }

    /// <summary>
    /// Disables the collider, freezes the body and hides the mesh before the blast, so the spent
    /// barrel leaves the scene and is not caught in its own overlap sphere.
    /// </summary>
    void ActivateBarrelExplosion()
    {
        CancelInvoke("ActivateBarrelExplosion");
        audioComp.Stop();
        psComp.Stop();
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        mesh.gameObject.SetActive(false);

        BarrelExplosion();
    }

    /// <summary>
    /// Called from Start and whenever the level resets. CancelInvoke drops pending fuses and
    /// delays, and the trap moves back to its start pose.
    /// </summary>
    public void ResetLevelTrap()
    {
        CancelInvoke();
        active = false;
        dangerous = false;

        transform.position = startPosition;
        transform.rotation = startRotation;

        switch (levelTrap)
        {
            case GameData.LevelTraps.arrowTrapStatue:
                arrowTrapStatueComp.ResetStatue();
                break;

            case GameData.LevelTraps.bulletTrap:
                bulletTrapComp.ResetBulletTrap();
                break;

            case GameData.LevelTraps.ceilingSpikes:
                // The ceiling spike trigger enables the CeilingSpike component when it fires, so
                // reset turns it on again before resetting it.
                ceilingSpikeComp.enabled = true;
                ceilingSpikeComp.ResetCeilingSpike();
                break;

            case GameData.LevelTraps.evilSpirits:
                audioComp.Stop();
                evilSpiritsComp.ResetEvilSpirits();
                break;

            case GameData.LevelTraps.lowBarrelSpikes:
            // These kinds start active and dangerous, so HitByCharacterAction does nothing for
            // them.
            case GameData.LevelTraps.highBarrelSpikes:
                active = true;
                dangerous = true;
                break;

            // Undoes every change ActivateBarrelExplosion made, so the barrel can be shot and
            // blown up again.
            case GameData.LevelTraps.explosiveBarrel:
                audioComp.Stop();
                psComp.Stop();
                GetComponent<BoxCollider>().enabled = true;
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                mesh.gameObject.SetActive(true);
                break;

            case GameData.LevelTraps.fireTrap:
                audioComp.Stop();
                psComp.Stop();
                fireTrapComp.fireParticles.Stop();
                fireTrapComp.lightComp.enabled = false;
                break;

            case GameData.LevelTraps.pit:
            case GameData.LevelTraps.noLandingArea:
                active = true;
                dangerous = true;
                break;

            case GameData.LevelTraps.rockCrusher:
                rockCrusherComp.ResetRockCrusher();
                break;

            case GameData.LevelTraps.teleporter:
                audioComp.Stop();
                psComp.Stop();

                // Only a paired teleporter is marked active.
                if (teleporterComp.otherTeleporter)
                    active = true;
                break;

            case GameData.LevelTraps.scooter:
                scooterComp.ResetScooters();
                break;

            case GameData.LevelTraps.train:
                trainComp.ResetTrain();
                break;

            case GameData.LevelTraps.truck:
                truckComp.ResetTrucks();
                break;

            case GameData.LevelTraps.wreckingBall:
                wreckingBallComp.ResetWreckingBall();
                break;
        }
    }

    /// <summary>
    /// Drops delayed calls still waiting when the component is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
}
