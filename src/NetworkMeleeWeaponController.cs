/*
 * Drives one melee weapon through pickup, attack and defend modes, dropping, and the effects of
 * its trigger contacts. OnTriggerEnter sorts contacts by the other collider's tag: props, traps,
 * objectives, other melee weapons for clashes and blocks, and players for kills. The trigger
 * collider is live only in attack or defend mode, or after a drop. Pickup must run before the
 * other methods that use components, because it calls WeaponInitSetup, which caches the Animator,
 * Rigidbody and AudioSource. Kills go through NetworkControl.instance for the kill and score
 * checks and through the holders' NetworkPlayerController for effects, ragdolls and kill counts.
 */
using UnityEngine;

public class NetworkMeleeWeaponController : MonoBehaviour
{
    public GameData.MeleeWeaponType weaponType;
    public Renderer bladeMesh;
    public TrailRenderer trComp;
    public Collider triggerCollider;
    public Collider normalCollider;
    public AudioClip weaponHitSound;
    public AudioClip weaponKillSound;
    public AudioClip weaponThrowSound;
    public GameObject weaponHolder;
    
    
    [HideInInspector] public bool isAttacking;
    [HideInInspector] public bool isDefending;
    [HideInInspector] public bool isThrown;
    [HideInInspector] public bool canBePickedUp;
    /// <summary>
    /// Stays true until WeaponInitSetup first runs. The cached components and shake values stay
    /// unset until then.
    /// </summary>
    private bool weaponInit = true;

    private Animator animComp;
    private Rigidbody rbComp;
    private AudioSource audioComp;
    
    private float screenShakeTime;
    private float screenShakeStrength;
    private int spinHash;


    private void OnTriggerEnter(Collider other)
    {
        // A weapon with no holder reacts to triggers only while it can be picked up, which
        // DropWeapon sets.
        if(!this.weaponHolder && !canBePickedUp)
        {
            return;
        }
        if (!isActiveAndEnabled)
        {
            return;
        }

        // Skips the holder and any weapon with the same holder. For two unheld weapons both
        // holders are null and equal, so they ignore each other.
        if (other.gameObject == this.weaponHolder || (other.CompareTag("MeleeWeapon") && other.GetComponent<NetworkMeleeWeaponController>().weaponHolder == this.weaponHolder) || (other.CompareTag("RangedWeapon") && other.GetComponent<NetworkRangedWeaponController>().weaponHolder == this.weaponHolder))
        {
            return;
        }
        if (other.CompareTag("LevelProp"))
        {
            if (isAttacking == true)
            {
                // Pushes the prop along the holder's facing with magnitude 20, so weaponHolder
                // must be set while attacking.
                other.GetComponent<LevelProp>().HitByWeaponAction(weaponHolder.transform.forward * 20, weaponHolder);
            }
        }
        if (other.CompareTag("LevelTrap"))
        {
            if (isAttacking == true)
            {
                other.GetComponent<LevelTrap>().HitByWeaponAction();
            }
            else if (isThrown == true && other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active)
            {
                // A thrown weapon entering an active teleporter is teleported, and no further tags
                // are checked.
                other.GetComponent<LevelTrap>().TeleportObject(gameObject, transform.position);
                return;
            }
        }
        if (other.CompareTag("LevelObjective"))
        {
            if (isAttacking == true || isThrown == true)
            {
                if(other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target)
                {
                    other.GetComponent<LevelObjective>().LevelObjectiveHit(weaponHolder);
                }
            }
        }
        // A clash needs a holder on both weapons. An attack that meets a weapon neither attacking
        // nor defending passes through with no effect.
        if (other.CompareTag("MeleeWeapon"))
        {
            NetworkMeleeWeaponController meleeWeaponComp = other.GetComponent<NetworkMeleeWeaponController>();
            if (weaponHolder == null || meleeWeaponComp.weaponHolder == null)
            {
                return;
            }
            if (isAttacking == true)
            {
                if(meleeWeaponComp.isAttacking == true)
                {
                    // Both attacks end, and each holder tagged Player is pushed straight away from
                    // the other with magnitude 14.
                    DeactivateAttackMode();
                    meleeWeaponComp.DeactivateAttackMode();
                    
                    Vector3 pushbackDirection1 = (weaponHolder.transform.position - meleeWeaponComp.weaponHolder.transform.position);
                    pushbackDirection1 = pushbackDirection1.normalized * 14;
                    if (weaponHolder.CompareTag("Player"))
                    {
                        weaponHolder.GetComponent<NetworkPlayerController>().Pushback(meleeWeaponComp.weaponHolder, pushbackDirection1);
                    }
                    
                    Vector3 pushbackDirection2 = (meleeWeaponComp.weaponHolder.transform.position - weaponHolder.transform.position);
                    pushbackDirection2 = pushbackDirection2.normalized * 14;
                    if (meleeWeaponComp.weaponHolder.CompareTag("Player"))
                    {
                        meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().Pushback(weaponHolder, pushbackDirection2);
                    }
                    
                    // Sound, hit effect and shake fetch NetworkPlayerController without the Player
                    // tag check used for pushback. The effect sits at the point on the other
                    // collider's bounds closest to this weapon.
                    weaponHolder.GetComponent<NetworkPlayerController>().PlayMeleeWeaponSoundEffect(0);
                    weaponHolder.GetComponent<NetworkPlayerController>().CreateMeleeWeaponHitEffect(other.ClosestPointOnBounds(transform.position));

                    // Clash shake is half the kill values: 0.045/2 = 0.0225 seconds at 0.475/2 =
                    // 0.2375 strength.
                    weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime/2, screenShakeStrength/2);
                    meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime/2, screenShakeStrength/2);
                    if (weaponHolder.CompareTag("Player"))
                    {
                        weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);
                    }
                    if (meleeWeaponComp.weaponHolder.CompareTag("Player"))
                    {
                        meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);
                    }
                    return;
                }
                else if(meleeWeaponComp.isDefending == true)
                {
                    // A blocked attack ends both the attack and the defence. Only the attacker is
                    // pushed back, with the smaller magnitude 11.
                    DeactivateAttackMode();
                    meleeWeaponComp.DeactivateDefendMode();

                    Vector3 pushbackDirection1 = (weaponHolder.transform.position - meleeWeaponComp.weaponHolder.transform.position);
                    pushbackDirection1 = pushbackDirection1.normalized * 11;
                    if (weaponHolder.CompareTag("Player"))
                    {
                        weaponHolder.GetComponent<NetworkPlayerController>().Pushback(meleeWeaponComp.weaponHolder, pushbackDirection1);
                    }
                    
                    weaponHolder.GetComponent<NetworkPlayerController>().PlayMeleeWeaponSoundEffect(0);
                    weaponHolder.GetComponent<NetworkPlayerController>().CreateMeleeWeaponHitEffect(other.ClosestPointOnBounds(transform.position));

                    weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime/2, screenShakeStrength/2);
                    meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime/2, screenShakeStrength/2);
                    if (this.weaponHolder.CompareTag("Player"))
                    {
                        weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);
                    }
                    if (meleeWeaponComp.weaponHolder.CompareTag("Player"))
                    {
                        meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);
                    }
                    return;
                }
            }
            else if(isDefending == true)
            {
                if(meleeWeaponComp.isAttacking == true)
                {
                    
                    // Same as the blocked attack, seen from the defender: the other weapon's
                    // holder is pushed away with magnitude 11.
                    DeactivateDefendMode();
                    meleeWeaponComp.DeactivateAttackMode();

                    Vector3 pushbackDirection1 = (meleeWeaponComp.weaponHolder.transform.position - weaponHolder.transform.position);
                    pushbackDirection1 = pushbackDirection1.normalized * 11;
                    if (meleeWeaponComp.weaponHolder.CompareTag("Player"))
                    {
                        meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().Pushback(weaponHolder, pushbackDirection1);
                    }
                    
                    weaponHolder.GetComponent<NetworkPlayerController>().PlayMeleeWeaponSoundEffect(0);
                    weaponHolder.GetComponent<NetworkPlayerController>().CreateMeleeWeaponHitEffect(other.ClosestPointOnBounds(transform.position));

                    // Shake strength here is a third: 0.475/3 ≈ 0.158, for 0.0225 seconds.
                    weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime/2, screenShakeStrength/3);
                    meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime/2, screenShakeStrength/3);
                    if (this.weaponHolder.CompareTag("Player"))
                    {
                        weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);
                    }
                    if (meleeWeaponComp.weaponHolder.CompareTag("Player"))
                    {
                        meleeWeaponComp.weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.4f, 0.1f);
                    }
                    return;
                }
            }
        }
        if (other.CompareTag("Player"))
        {
            if (isAttacking == true || isThrown == true)
            {
                // A weapon never hits its own holder, and a weapon with no holder hits no player.
                if (weaponHolder && weaponHolder != other.gameObject)
                {
                    // A player already in the dead state is skipped with no effects.
                    if(other.GetComponent<NetworkPlayerController>().state == GameData.CharacterState.dead)
                    {
                        return;
                    }
                    
                    // Stays -4 when the holder is not tagged Player.
                    int killerTeamNumber = -4;
                    int victimTeamNumber = other.GetComponent<NetworkPlayerController>().teamNumber;
                    int victimCharacterNumber = other.GetComponent<NetworkPlayerController>().playerNumber;
                    if (weaponHolder.CompareTag("Player"))
                    {
                        killerTeamNumber = weaponHolder.GetComponent<NetworkPlayerController>().teamNumber;
                    }
                    
                    if (NetworkControl.instance.KillAllowed(killerTeamNumber, victimTeamNumber) == true)
                    {
                        other.GetComponent<NetworkPlayerController>().CreateBloodParticles(other.transform.position + Vector3.up, weaponHolder.transform.rotation, victimCharacterNumber, victimTeamNumber);
                        
                        weaponHolder.GetComponent<NetworkPlayerController>().PlayMeleeWeaponSoundEffect(1);
                        weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);
                        other.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);
                        // The ragdoll is thrown directly away from the weapon with magnitude 5.
                        Vector3 throwStrength = other.transform.position - transform.position;
                        throwStrength = throwStrength.normalized * 5;
                        other.GetComponent<NetworkPlayerController>().RpcCreateRagdoll(throwStrength);
                        if (weaponHolder.CompareTag("Player"))
                            weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.5f, 0.1f);
                        // Only a holder tagged Player is credited, and only if ScoreUpdateAllowed
                        // agrees.
                        if (NetworkControl.instance.ScoreUpdateAllowed(killerTeamNumber, victimTeamNumber) == true)
                        {
                            if (weaponHolder.CompareTag("Player"))
                            {
                                weaponHolder.GetComponent<NetworkPlayerController>().UpdateKillCount(1, victimTeamNumber);
                            }
                        }
                    }
                    // Any contact with a living player stops here, whether or not the kill was
                    // allowed.
                    return;
                }
            }
        }
    }
    
    
    public void ActivateAttackMode()
    {
        // Attack mode turns on the trail and the trigger, so OnTriggerEnter starts resolving hits.
        isAttacking = true;
        trComp.enabled = true;
        triggerCollider.enabled = true;
    }

    public void DeactivateAttackMode()
    {
        isAttacking = false;
        trComp.enabled = false;
        triggerCollider.enabled = false;
    }
    
    public void ActivateAttackEffect()
    {
        // Shows only the trail. isAttacking and the trigger stay as they were, so no hits result.
        trComp.enabled = true;
    }
    
    public void ActivateDefendMode()
    {
        // Defence shares the trigger with attack mode, so DeactivateDefendMode also switches it
        // off during an attack.
        isDefending = true;
        triggerCollider.enabled = true;
    }
    
    public void DeactivateDefendMode()
    {
        isDefending = false;
        triggerCollider.enabled = false;
    }
    
    public GameObject Pickup(GameObject newWeaponHolder, Transform newParent, int characterColorNumber)
    {
        // Runs first so the Animator and Rigidbody used below are cached on the first pickup.
        WeaponInitSetup();
        // Cancels a pending DisableWeapon invoke so it cannot hide the weapon after pickup.
        CancelInvoke("DisableWeapon");
        weaponHolder = newWeaponHolder;

        transform.SetParent(newParent);
        transform.position = newParent.position;
        transform.rotation = newParent.rotation;

        isAttacking = false;
        isDefending = false;
        isThrown = false;
        canBePickedUp = false;
        
        trComp.enabled = false;
        triggerCollider.enabled = false;
        normalCollider.enabled = true;
        
        // The property block tints this renderer's _Color without changing the shared material.
        MaterialPropertyBlock newMaterialProperty = new MaterialPropertyBlock();
        bladeMesh.GetPropertyBlock(newMaterialProperty);
        newMaterialProperty.SetColor("_Color", GameData.GetWeaponColor(characterColorNumber));
        bladeMesh.SetPropertyBlock(newMaterialProperty);
        
        animComp.SetBool(spinHash, false);
        // Kinematic and gravity-free, so the weapon follows its parent instead of physics.
        rbComp.isKinematic = true;
        rbComp.useGravity = false;
        
        return this.gameObject;
    }
    
    public void DropWeapon(Vector3 externalVelocity)
    {
        weaponHolder = null;
        transform.SetParent(null);
        
        isAttacking = false;
        isDefending = false;
        isThrown = false;
        // Being pickable plus the enabled trigger lets an unheld weapon still pass the first
        // checks in OnTriggerEnter.
        canBePickedUp = true;
        
        trComp.enabled = false;
        triggerCollider.enabled = true;
        normalCollider.enabled = false;

        // Guards SetBool against an Animator that has not initialized yet.
        if (animComp.isInitialized)
        {
            animComp.SetBool(spinHash, false);
        }
        
        rbComp.isKinematic = false;
        rbComp.useGravity = true;
        rbComp.velocity = externalVelocity;
        
        // DisableWeapon is called directly, so the weapon is deactivated by the end of this call.
        DisableWeapon();
    }
    
    public void PlayWeaponHitEffect()
    {
        // Setting the clip and calling Play restarts the source, cutting off any sound it was
        // playing.
        audioComp.clip = weaponHitSound;
        audioComp.Play();
    }

    public void PlayWeaponKillEffect()
    {
        audioComp.clip = weaponKillSound;
        audioComp.Play();
    }

    private void WeaponInitSetup()
    {
        // The flag makes the setup run once, however many times the weapon is picked up.
        if (weaponInit)
        {
            weaponInit = false;

            isAttacking = false;
            isDefending = false;
            isThrown = false;
            canBePickedUp = false;
            
            screenShakeTime = 0.045f;
            screenShakeStrength = 0.475f;
            
            spinHash = Animator.StringToHash("spin");
            animComp = GetComponent<Animator>();
            rbComp = GetComponent<Rigidbody>();
            audioComp = GetComponent<AudioSource>();
            trComp.enabled = false;
            // Forces trigger mode so this collider raises OnTriggerEnter instead of physically
            // blocking.
            triggerCollider.isTrigger = true;
            triggerCollider.enabled = false;
        }
    }
    
    private void DisableWeapon()
    {
        // Cancels every pending invoke on this behaviour before deactivating the object.
        CancelInvoke();
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }
}
