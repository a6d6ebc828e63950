/*
 * Runs one projectile from launch to removal. BulletInitSetup fills in the speed, push force and
 * screen-shake values for the bullet's type once, ActivateBullet places and launches the bullet,
 * and OnTriggerEnter decides by tag what each contact does. Grenades and rockets explode on
 * contacts that the ignore flag marks, and on the server copy they blast everything in a sphere.
 * Other types ragdoll players, are sent back by swinging or blocking melee weapons, cancel out
 * against other shooters' bullets, or bounce off solid surfaces. Ragdolls, blood, scoring and
 * objective hits run only where isServerBullet is set, while sounds and particles play through the
 * shooter's controller on every copy.
 */
using UnityEngine;
using UnityEngine.Networking;
using Steamworks;

public class NetworkBulletController : NetworkBehaviour {

    /// <summary>
    /// Picks the per-type numbers in BulletInitSetup and decides which branches apply in
    /// OnTriggerEnter, ActivateBullet and DisableBullet.
    /// </summary>
    public GameData.BulletType bulletType;

    public AudioClip bulletHitSound;
    public AudioClip bulletKillSound;

    /// <summary>
    /// Set on the server's copy, which is the only copy that applies ragdolls, blood, kill counts,
    /// hit screen shake and objective hits, so these are not repeated on every instance.
    /// </summary>
    public bool isServerBullet = false;

    /// <summary>
    /// Owner of the shot. Hits on the owner are skipped, except in grenade and rocket blasts, which
    /// include the owner. The owner's controller plays the sounds and particles, and a melee
    /// deflection makes the weapon holder the new owner.
    /// </summary>
    [HideInInspector] public GameObject shooter;
    /// <summary>
    /// Collisions do nothing while this is false. ActivateBullet sets it (for mines only after the
    /// 0.75 s arming delay) and DisableBullet clears it.
    /// </summary>
    [HideInInspector] public bool active = false;

    [SerializeField] private Rigidbody rbComp;
    [SerializeField] private SphereCollider colliderComp;

    /// <summary>
    /// Pooled smoke trail for grenades and rockets, linked to this bullet through the trail's
    /// parent field until DisableBullet clears that link.
    /// </summary>
    private GameObject smokeTrail = null;

    /// <summary>
    /// Bounces left for a bounce bullet. It is set to 3 on launch and on deflection, and each
    /// BounceBullet attempt takes one off, even an attempt that finds no surface.
    /// </summary>
    private int bounce = 0;

    /// <summary>
    /// When this is set, OnStartServer enables a BoxCollider instead of the sphere collider and
    /// rigidbody.
    /// </summary>
    [SerializeField] private MineBullet mineBulletComp;

    private float screenShakeTime = 0.0f;
    private float screenShakeStrength = 0.0f;

    /// <summary>
    /// Makes BulletInitSetup fill in the values only once, even though both OnEnable and
    /// ActivateBullet call it.
    /// </summary>
    private bool bulletInit = true;
    private float bulletVelocity = 0.0f;
    private float bulletForce = 0.0f;
    /// <summary>
    /// Delay before DestroyBullet runs after a deflection or bounce. It is always 7 s and is
    /// separate from the 10 s Destroy scheduled in OnEnable.
    /// </summary>
    private float bulletDestroyTime = 0.0f;

    //========================

    void OnEnable() {

        BulletInitSetup();

        if (bulletType != GameData.BulletType.mine) {
            // Limits a non-mine bullet's life to 10 s if nothing removes it first; mines get no
            // such limit here.
            Destroy(gameObject, 10.0f);
        }
    }

    //========================

    public override void OnStartServer() {

        base.OnStartServer();

        // Enables collision and physics for the server instance. Mines use a BoxCollider; other
        // types use the sphere collider with a non-kinematic rigidbody.
        if (mineBulletComp) {
            GetComponent<BoxCollider>().enabled = true;
        }
        else {
            colliderComp.enabled = true;

            rbComp.isKinematic = false;

            // Only grenades keep gravity, which BulletInitSetup turns on for them, so every other
            // type flies straight.
            if (bulletType != GameData.BulletType.grenade) {
                rbComp.useGravity = false;
            }
        }
    }

    //========================

    void OnTriggerEnter(Collider other) {

        if (active) {
            // The bullet never hits whoever fired it or a ranged weapon that the shooter is
            // holding.
            if (other.gameObject == shooter) return;

            if (other.GetComponent<RangedWeaponController>()) {
                if (other.GetComponent<RangedWeaponController>().weaponHolder == shooter) return;
            }

            // For grenades and rockets, ignore = true means explode here. Weapon pickups, props
            // that do not stop bullets, non-solid objectives other than the target, and traps
            // other than the seven listed all leave it false, so the projectile flies on; every
            // other tag sets it true. This block always returns, so the per-tag handling further
            // down never runs for these two types.
            if (bulletType == GameData.BulletType.grenade || bulletType == GameData.BulletType.rocket) {

                bool ignore = false;

                if (other.CompareTag("LevelTrap")) {
                    switch (other.GetComponent<LevelTrap>().levelTrap) {
                        case GameData.LevelTraps.explosiveBarrel:
                        case GameData.LevelTraps.train:
                        case GameData.LevelTraps.wreckingBall:
                        case GameData.LevelTraps.truck:
                        case GameData.LevelTraps.lowBarrelSpikes:
                        case GameData.LevelTraps.highBarrelSpikes:
                        case GameData.LevelTraps.rockCrusher:
                            ignore = true;
                            break;
                        default:
                            ignore = false;
                            break;
                    }
                }
                else if (other.CompareTag("LevelProp")) {

                    // The prop is pushed by the projectile's current velocity whether or not it
                    // stops the projectile.
                    ignore = other.GetComponent<LevelProp>().stopsBullets;

                    other.GetComponent<LevelProp>().HitByBulletAction(rbComp.velocity, shooter);

                }
                else if (other.CompareTag("WeaponPickup")) {

                    ignore = false;

                }
                else if (other.CompareTag("LevelObjective")) {

                    ignore = other.GetComponent<LevelObjective>().isSolid;

                    // The target always sets off the projectile, whether or not it is solid, and
                    // only the server copy registers the hit.
                    if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target) { //Hitting the target
                        if (isServerBullet) other.GetComponent<LevelObjective>().LevelObjectiveHit(shooter);
                        ignore = true;
                    }

                }
                else {

                    ignore = true;

                }

                // A melee weapon falls into the else branch above and sets ignore, so this return
                // stops the shooter's own weapon from setting off the projectile.
                if (other.CompareTag("MeleeWeapon")) {
                    if (other.GetComponent<MeleeWeaponController>().weaponHolder == shooter) return;
                }

                // An active teleporter moves the projectile instead of letting it explode. It is
                // checked after ignore is worked out, so it overrides that result.
                if (other.GetComponent<LevelTrap>()) { //Teleporting Grenade or Rocket
                    if (other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active) {
                        other.GetComponent<LevelTrap>().TeleportObject(gameObject, transform.position);
                        return;
                    }
                }

                if (ignore) { //Grenade or rocket bullet explosion

                    if (isServerBullet) {
                        // Only the server copy gathers everything within 2.75 units and applies
                        // the blast; other copies only play the sound, show the particles and
                        // remove the bullet below.
                        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2.75f); //REF 2 - Grenade Explosion Radius

                        if (hitColliders.Length > 0) {

                            int killCount = 0;
                            bool shouldActivateScreenShake = false;

                            // The shooter team stays -4 when the shooter is not tagged Player, and
                            // KillAllowed and ScoreUpdateAllowed then decide using that value.
                            int shooterTeam = -4; //-4 signifies default
                            int victimTeam = -4; //-4 signifies default
                            int playerNumber = -4; //-4 signifies default

                            GameObject player = null;

                            if (shooter.CompareTag("Player")) {
                                shooterTeam = shooter.GetComponent<NetworkPlayerController>().teamNumber;
                            }

                            for (int i = 0; i < hitColliders.Length; i++) {

                                if (hitColliders[i].CompareTag("Player")) {

                                    player = hitColliders[i].gameObject;
                                    victimTeam = hitColliders[i].GetComponent<NetworkPlayerController>().teamNumber;
                                    playerNumber = hitColliders[i].GetComponent<NetworkPlayerController>().playerNumber;

                                    // A player in range is blown away if the teams allow a kill,
                                    // and the shooter is always caught by their own blast. The
                                    // push runs from the blast centre to a point one unit above
                                    // the victim, normalised and scaled by bulletForce. For
                                    // example, with a rocket (force 12) and a victim 1 unit east
                                    // at the same height, the offset is (1,1,0) and the push is
                                    // about (8.5, 8.5, 0).
                                    if (NetworkControl.instance.KillAllowed(shooterTeam, victimTeam) || shooter == hitColliders[i].gameObject) {

                                        hitColliders[i].GetComponent<NetworkPlayerController>().RpcCreateRagdoll((hitColliders[i].transform.position + Vector3.up - transform.position).normalized * bulletForce);
                                        hitColliders[i].GetComponent<NetworkPlayerController>().CreateBloodParticles(hitColliders[i].transform.position + Vector3.up, Quaternion.LookRotation(hitColliders[i].transform.position + Vector3.up - transform.position), playerNumber, victimTeam);
                                        hitColliders[i].GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);

                                        if (NetworkControl.instance.ScoreUpdateAllowed(shooterTeam, victimTeam)) { //Killcount only counts hitting opponents NOT yourself

                                            // The continue only skips the count; the ragdoll,
                                            // blood and shake from the shooter's own blast have
                                            // already run above.
                                            if (shooter == hitColliders[i].gameObject) continue; //Do not count killing yourself

                                            killCount++;
                                            shouldActivateScreenShake = true;
                                        }
                                    }

                                }
                                else if (hitColliders[i].CompareTag("LevelProp")) {
                                    // Props and traps in range get the same outward push as
                                    // players.
                                    hitColliders[i].GetComponent<LevelProp>().HitByBulletAction((hitColliders[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, shooter);
                                }
                                else if (hitColliders[i].CompareTag("LevelTrap")) {
                                    hitColliders[i].GetComponent<LevelTrap>().HitByBulletAction((hitColliders[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, shooter);
                                }
                                else if (hitColliders[i].CompareTag("Bullet") && hitColliders[i].gameObject != gameObject) {
                                    // Each bullet in range is passed as its own hit object, so
                                    // arrows and discs caught in the blast leave no stuck mesh.
                                    hitColliders[i].GetComponent<NetworkBulletController>().DisableBullet(hitColliders[i].gameObject);
                                }

                            }

                            // The total is reported with victimTeam, which holds the team of the
                            // last player collider in the array, or -4 if no player was in range.
                            if (shooter.CompareTag("Player")) shooter.GetComponent<NetworkPlayerController>().UpdateKillCount(killCount, victimTeam);
                            // shouldActivateScreenShake is set at the same point as killCount++,
                            // so both conditions mean at least one kill was counted.
                            if (shouldActivateScreenShake || killCount > 0) shooter.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);
                        }
                    }

                    // Runs on every copy when the projectile explodes: it plays sound index 2 and
                    // explosion particles at the blast point, then removes the bullet with the
                    // bullet itself as hit object.
                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(2);
                    shooter.GetComponent<NetworkPlayerController>().CreateBulletExplosionParticles(transform.position);
                    DisableBullet(gameObject);
                }

                return;
            }

            // A swinging weapon (isAttacking) sends the bullet back from 1.5 units in front of the
            // holder at 1.2 times base speed. A blocking weapon ends the block and sends the
            // bullet back from 1 unit out at 1.1 times base speed. An unheld weapon, or one that
            // is neither attacking nor defending, leaves the bullet alone.
            if (other.CompareTag("MeleeWeapon")) {

                if (bulletType == GameData.BulletType.mine) return; //Mines cannot be deflected by melee weapons

                NetworkMeleeWeaponController weaponObj = other.GetComponent<NetworkMeleeWeaponController>();

                if (weaponObj.weaponHolder == null) return;

                if (weaponObj.isAttacking) {
                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);
                    shooter.GetComponent<NetworkPlayerController>().CreateMeleeWeaponHitEffect(other.ClosestPointOnBounds(transform.position));

                    // Vibration comes only from the server copy and only for holders tagged
                    // Player.
                    if (isServerBullet && weaponObj.weaponHolder.CompareTag("Player")) 
                        weaponObj.weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);

                    DeflectBullet(weaponObj.weaponHolder, new Vector3(weaponObj.weaponHolder.transform.position.x, transform.position.y, weaponObj.weaponHolder.transform.position.z) + weaponObj.weaponHolder.transform.forward * 1.5f, weaponObj.weaponHolder.transform.rotation, 1.2f);
                }
                else if (weaponObj.isDefending) {
                    weaponObj.DeactivateDefendMode();

                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);
                    shooter.GetComponent<NetworkPlayerController>().CreateMeleeWeaponHitEffect(other.ClosestPointOnBounds(transform.position));

                    if (isServerBullet && weaponObj.weaponHolder.CompareTag("Player")) 
                        weaponObj.weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);

                    DeflectBullet(weaponObj.weaponHolder, new Vector3(weaponObj.weaponHolder.transform.position.x, transform.position.y, weaponObj.weaponHolder.transform.position.z) + weaponObj.weaponHolder.transform.forward, weaponObj.weaponHolder.transform.rotation, 1.1f);
                }

                return;
            }

            // Bullets from the same shooter pass through each other, mines are not cancelled by
            // bullets, and grenades and rockets have already returned above. Otherwise both
            // bullets are removed with particles, and each is passed as its own hit object, so no
            // arrow or disc mesh is left.
            if (other.CompareTag("Bullet")) {

                bool meleeBulletDestroy = false;
                bool isNewBullet = true; //New

                if (shooter == other.GetComponent<NetworkBulletController>().shooter) return; //New

                if (bulletType == GameData.BulletType.grenade || bulletType == GameData.BulletType.rocket || bulletType == GameData.BulletType.mine) return; //Grenade, Rocket and Mine bullets cannot be deflected by other bullets

                if (meleeBulletDestroy) shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);

                shooter.GetComponent<NetworkPlayerController>().CreateBulletHitParticles(transform.position, transform.rotation);

                other.GetComponent<NetworkBulletController>().DisableBullet(other.gameObject);
                if (isNewBullet) DisableBullet(gameObject);

                return;
            }

            // The shooter is skipped. If KillAllowed passes, the server copy ragdolls the victim,
            // spawns blood, adds one kill when scoring is allowed and the shooter is tagged
            // Player, and shakes both players' screens. Hit particles play on every copy whether
            // or not the kill was allowed.
            if (other.CompareTag("Player")) {

                if (shooter == other.gameObject) return;

                int shooterTeam = -4; //-4 signifies default
                int victimTeam = other.GetComponent<NetworkPlayerController>().teamNumber;
                int playerNumber = other.GetComponent<NetworkPlayerController>().playerNumber;

                shooterTeam = shooter.GetComponent<NetworkPlayerController>().teamNumber;

                if (NetworkControl.instance.KillAllowed(shooterTeam, victimTeam)) {

                    if (isServerBullet) {

                        if (bulletType == GameData.BulletType.mine) {
                            // The mine's push is the raw offset from mine to victim times 8, not
                            // normalised, so a victim 0.5 units away gets a push of length 4 and
                            // one 1 unit away gets 8.
                            other.GetComponent<NetworkPlayerController>().RpcCreateRagdoll((other.transform.position - transform.position) * bulletForce); //From mine blast                            
                        }
                        else {
                            other.GetComponent<NetworkPlayerController>().RpcCreateRagdoll(transform.forward * bulletForce); //From projectile blast
                        }

                    }

                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(1);

                    if (isServerBullet) {

                        other.GetComponent<NetworkPlayerController>().CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, playerNumber, victimTeam);

                        if (NetworkControl.instance.ScoreUpdateAllowed(shooterTeam, victimTeam) && shooter.CompareTag("Player")) {
                            shooter.GetComponent<NetworkPlayerController>().UpdateKillCount(1, victimTeam);
                        }

                        shooter.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);
                        other.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);
                    }
                }

                shooter.GetComponent<NetworkPlayerController>().CreateBulletHitParticles(transform.position, transform.rotation);

                // Discs carry on through players and can hit several of them; every other type is
                // removed on its first player hit.
                if (bulletType != GameData.BulletType.disc) DisableBullet(gameObject);

                return;
            }

            // A prop that stops bullets gets hit, plays the effects, and then either bounces a
            // bounce bullet that has bounces left or removes the bullet. It is passed as the hit
            // object, so an arrow or disc stays stuck in it. A prop that does not stop bullets is
            // only pushed, and the bullet flies on.
            if (other.CompareTag("LevelProp")) {

                if (bulletType == GameData.BulletType.mine) return; //Mines cannot be deflected by level props

                if (other.GetComponent<LevelProp>().stopsBullets) {

                    other.GetComponent<LevelProp>().HitByBulletAction(rbComp.velocity, shooter);
                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);
                    shooter.GetComponent<NetworkPlayerController>().CreateBulletHitParticles(transform.position, transform.rotation);

                    // BounceBullet can still fail if its cast does not find this object, and the
                    // bullet is then removed as usual.
                    if (bulletType == GameData.BulletType.bounce && bounce > 0) {
                        if (BounceBullet(other.gameObject)) return;
                    }

                    DisableBullet(other.gameObject);

                }
                else {

                    other.GetComponent<LevelProp>().HitByBulletAction(rbComp.velocity, shooter);

                }

                return;
            }

            if (other.CompareTag("LevelTrap")) {

                if (bulletType == GameData.BulletType.mine) return; //Mines cannot be deflected by traps

                bool trapBulletDestroy = false;

                // The same seven trap types that set off grenades and rockets stop ordinary
                // bullets. Other traps, apart from an active teleporter, let the bullet pass.
                switch (other.GetComponent<LevelTrap>().levelTrap) {
                    case GameData.LevelTraps.explosiveBarrel:
                    case GameData.LevelTraps.train:
                    case GameData.LevelTraps.wreckingBall:
                    case GameData.LevelTraps.truck:
                    case GameData.LevelTraps.lowBarrelSpikes:
                    case GameData.LevelTraps.highBarrelSpikes:
                    case GameData.LevelTraps.rockCrusher:
                        trapBulletDestroy = true;
                        break;
                    default:
                        trapBulletDestroy = false;
                        break;
                }

                if (other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active) { //Teleporter

                    other.GetComponent<LevelTrap>().TeleportObject(gameObject, transform.position);

                }
                else if (trapBulletDestroy) {

                    other.GetComponent<LevelTrap>().HitByBulletAction(rbComp.velocity, shooter);
                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);
                    shooter.GetComponent<NetworkPlayerController>().CreateBulletHitParticles(transform.position, transform.rotation);

                    if (bulletType == GameData.BulletType.bounce && bounce > 0) {
                        if (BounceBullet(other.gameObject)) return;
                    }

                    DisableBullet(other.gameObject);

                }

                return;
            }

            if (other.CompareTag("LevelObjective")) {

                if (bulletType == GameData.BulletType.mine) return; //Mines cannot be deflected by traps

                // Solid objectives and the target stop the bullet, and only the server copy
                // registers a hit on the target. Non-solid objectives let the bullet pass.
                bool levelObjectiveBulletDestroy = other.GetComponent<LevelObjective>().isSolid;

                if (levelObjectiveBulletDestroy || other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target) { //Level objective is solid or the target, will destroy the bullet

                    if (isServerBullet && other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target) {
                        other.GetComponent<LevelObjective>().LevelObjectiveHit(shooter);
                    }

                    shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);
                    shooter.GetComponent<NetworkPlayerController>().CreateBulletHitParticles(transform.position, transform.rotation);

                    if (bulletType == GameData.BulletType.bounce && bounce > 0) {
                        if (BounceBullet(other.gameObject)) return;
                    }

                    DisableBullet(other.gameObject);

                }

                return;
            }

            if (other.CompareTag("Untagged")) { //Untagged will be walls and floors

                if (bulletType == GameData.BulletType.mine) return; //Mines cannot be deflected by traps

                shooter.GetComponent<NetworkPlayerController>().PlayBulletHitSoundEffect(0);
                shooter.GetComponent<NetworkPlayerController>().CreateBulletHitParticles(transform.position, transform.rotation);

                if (bulletType == GameData.BulletType.bounce && bounce > 0) {
                    if (BounceBullet(other.gameObject)) return;
                }

                // Passing the wall or floor as hit object leaves an arrow or disc mesh parented to
                // it.
                DisableBullet(other.gameObject);
            }

        }
    }

    //========================

    public void ActivateBullet(GameObject newShooter, Vector3 newPosition, Quaternion newRotation) {

        // Because of the bulletInit flag, only the first of this call and the one in OnEnable
        // fills in the values.
        BulletInitSetup();

        active = true;

        shooter = newShooter;

        transform.position = newPosition;
        transform.rotation = newRotation;

        // Grenades are lobbed upward: a forward of (0,0,1) gives (0, 0.9, 1) × 14 = (0, 12.6, 14),
        // and gravity, which only grenades have, bends the arc.
        if (bulletType == GameData.BulletType.grenade) {
            rbComp.velocity = (transform.forward + new Vector3(0.0f, 0.9f, 0.0f)) * bulletVelocity;
        }
        else {
            rbComp.velocity = transform.forward * bulletVelocity;
        }

        switch (bulletType) {
            case GameData.BulletType.grenade:
            case GameData.BulletType.rocket:
                // Grenades and rockets take a smoke trail from the pool, placed at the bullet's
                // start pose and linked to this bullet through the trail's parent field.
                smokeTrail = NetworkObjectPooler.instance.GetBulletSmokeTrailParticle();
                smokeTrail.GetComponent<ParticleSystemControlAlternative>().parent = gameObject;
                smokeTrail.transform.position = transform.position;
                smokeTrail.transform.rotation = transform.rotation;
                smokeTrail.SetActive(true);
                break;
            case GameData.BulletType.bounce:
                bounce = 3;
                break;
            // A mine is placed at rest and arms 0.75 s later in ActivateMine; until then active
            // stays false, so triggers are ignored.
            case GameData.BulletType.mine:
                active = false; //Some steps first before the mine activates
                rbComp.velocity = Vector3.zero;
                mineBulletComp.ResetMineBullet();
                Invoke("ActivateMine", 0.75f);
                break;
            default:
                break;
        }
    }

    //========================

    private void DeflectBullet(GameObject newShooter, Vector3 newPosition, Quaternion newRotation, float increaseVelocity) {

        // The holder becomes the new shooter, so the bullet can now hit its original firer and any
        // kills go to the holder.
        shooter = newShooter;

        transform.rotation = newRotation;
        transform.position = newPosition;

        // Speed is rebuilt from the base bulletVelocity, so repeated deflections do not stack. A
        // pistol bullet always leaves a swing at 18 × 1.2 = 21.6, and the vertical part is dropped
        // so the bullet stays level.
        Vector3 newVelocity = transform.forward * (bulletVelocity * increaseVelocity);
        newVelocity.y = 0.0f;

        rbComp.velocity = newVelocity;

        // A deflected bounce bullet gets all 3 bounces back.
        if (bulletType == GameData.BulletType.bounce) {
            bounce = 3;
        }

        // Restarts the 7 s DestroyBullet timer from the deflection; the 10 s Destroy from OnEnable
        // still stands.
        CancelInvoke("DestroyBullet");
        Invoke("DestroyBullet", bulletDestroyTime);
    }

    //========================

    private bool BounceBullet(GameObject hitObject) {

        // One bounce is used up on every attempt, whether or not it succeeds.
        bounce--;

        // A trigger gives no contact normal, so this casts a sphere of radius 0.15 from one unit
        // behind the bullet, forward for 5 units, on NetworkControl's bullet layer mask, to find
        // the normal of the object just hit.
        RaycastHit[] hits = Physics.SphereCastAll(transform.position + -transform.forward, 0.15f, transform.forward, 5.0f, NetworkControl.instance.layerMaskBullet);

        for (int i = 0; i < hits.Length; i++) {

            if (hits[i].transform.gameObject == hitObject) {

                // Together with the sign flip on the next line, this gives the mirror reflection v
                // − 2(v·n)n. For example, at (0,0,−10) into a wall with normal (0,0,1), v·n = −10,
                // this line gives (0,0,−20) − (0,0,−10) = (0,0,−10), and the flip yields (0,0,10).
                Vector3 newVelocity = 2 * Vector3.Dot(rbComp.velocity, hits[i].normal) * hits[i].normal - rbComp.velocity;
                newVelocity *= -1.0f;

                rbComp.velocity = newVelocity;
                // The facing follows the new velocity, because the next bounce cast and any later
                // deflection use transform.forward.
                transform.forward = rbComp.velocity.normalized;

                CancelInvoke("DestroyBullet");
                Invoke("DestroyBullet", bulletDestroyTime);

                return true;
            }
        }

        // If the cast does not find the same object there is no bounce, and the caller then
        // removes the bullet.
        return false;
    }

    //========================

    void DestroyBullet() {

        // Timer target set up by DeflectBullet and BounceBullet. It removes the bullet with the
        // bullet itself as hit object, so no arrow or disc mesh is left.
        CancelInvoke("DestroyBullet");
        DisableBullet(gameObject);
    }

    //========================

    void ActivateMine() {

        // Runs 0.75 s after ActivateBullet; from here the mine reacts to triggers and is tinted
        // for its owner.
        CancelInvoke("ActivateMine");

        active = true;
        mineBulletComp.ActivateMineBullet();

        if (shooter.CompareTag("Player")) {
            // Players are tinted with the colour stored for their player number and bots with the
            // colour for their bot number, except in multiplayer survival, where all bots get
            // colour index 10.
            mineBulletComp.SetColorOfMineBullet(GameData.GetColor(GameData.characterColorNumber[shooter.GetComponent<NetworkPlayerController>().playerNumber]));
        }
        else if (shooter.CompareTag("Bot")) {
            if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival) {
                mineBulletComp.SetColorOfMineBullet(GameData.GetColor(10));
            }
            else {
                mineBulletComp.SetColorOfMineBullet(GameData.GetColor(GameData.characterColorNumber[shooter.GetComponent<BotController>().botNumber]));
            }
        }

    }

    //================================================================================

    private void BulletInitSetup() {
        // Fills in, per type, the launch speed, the push force used for ragdolls and prop hits,
        // and the screen-shake time and strength. The destroy delay is 7 s for every type.
        if (bulletInit) {

            bulletInit = false;

            smokeTrail = null;

            bulletDestroyTime = 7.0f;

            switch (bulletType) {
                case GameData.BulletType.pistol:
                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.45f;

                    bulletVelocity = 18.0f;
                    bulletForce = 5.0f;

                    break;
                case GameData.BulletType.arrow:
                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.5f;

                    bulletVelocity = 19.0f;
                    bulletForce = 4.0f;

                    break;
                case GameData.BulletType.disc:
                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.5f;

                    bulletVelocity = 15.0f;
                    bulletForce = 4.0f;

                    break;
                case GameData.BulletType.mine:
                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.5f;

                    bulletVelocity = 0.0f;
                    bulletForce = 8.0f;

                    // Mines fetch their MineBullet here, replacing the serialized reference.
                    mineBulletComp = GetComponent<MineBullet>();

                    break;
                case GameData.BulletType.bounce:
                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.5f;

                    bulletVelocity = 15.0f;
                    bulletForce = 7.0f;

                    break;
                case GameData.BulletType.grenade:
                    // Grenades get gravity here, and OnStartServer turns it off for every other
                    // type.
                    rbComp.useGravity = true;

                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.55f;

                    bulletVelocity = 14.0f;
                    bulletForce = 10.0f;

                    break;
                case GameData.BulletType.rocket:
                    screenShakeTime = 0.05f;
                    screenShakeStrength = 0.6f;

                    bulletVelocity = 20.0f;
                    bulletForce = 12.0f;

                    break;
                default:
                    // An unknown type keeps speed, force and shake at 0, and because the flag is
                    // already cleared, setup is not tried again.
                    Debug.LogError("Bullet type does not exist and is not initialized");
                    break;
            }
        }
    }

    //========================

    public void DisableBullet(GameObject hitObject) {

        // hitObject decides what is left behind. An arrow or disc that hit something else leaves a
        // pooled mesh at the impact pose, parented to that object so it moves with it. Passing the
        // bullet itself leaves nothing, and mines always spawn an explosion particle.
        switch (bulletType) {
            case GameData.BulletType.arrow:
                if (hitObject != gameObject) {
                    GameObject arrowMesh = NetworkObjectPooler.instance.GetArrowMesh();
                    arrowMesh.transform.position = transform.position;
                    arrowMesh.transform.rotation = transform.rotation;
                    arrowMesh.transform.SetParent(hitObject.transform);
                    arrowMesh.SetActive(true);
                }
                break;
            case GameData.BulletType.disc:
                if (hitObject != gameObject) {
                    GameObject discMesh = NetworkObjectPooler.instance.GetDiscMesh();
                    discMesh.transform.position = transform.position;
                    discMesh.transform.rotation = transform.rotation;
                    discMesh.transform.SetParent(hitObject.transform);
                    discMesh.SetActive(true);
                }
                break;
            case GameData.BulletType.mine:
                GameObject mineExplosionParticle = NetworkObjectPooler.instance.GetMineExplosionParticle();
                mineExplosionParticle.transform.position = transform.position;
                mineExplosionParticle.transform.rotation = transform.rotation;
                mineExplosionParticle.SetActive(true);
                break;
            default:
                break;
        }

        // The trail is unlinked rather than destroyed, so the pooled object is no longer tied to
        // this bullet.
        if (smokeTrail != null) smokeTrail.GetComponent<ParticleSystemControlAlternative>().parent = null;

        smokeTrail = null;

        active = false;

        // The bullet is destroyed rather than returned to a pool, and OnDestroy then clears any
        // pending timers.
        Destroy(gameObject);
    }

    //========================

    void OnDestroy() {

        // Clears any pending ActivateMine or DestroyBullet invokes.
        CancelInvoke();
    }

    //========================
    //Unity 5.6 features
    //========================

    void UNetVersion() {
    }

    /// <summary>
    /// Writes nothing and returns false, so no state is sent for this behaviour; OnDeserialize
    /// below must read nothing to stay in step.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll) {

        bool wroteSyncVar = false;

        return wroteSyncVar;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState) {

    }
}
