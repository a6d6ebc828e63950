/*
 * A pickup that, while active, gives a character a katana or a new bullet type, then hides itself
 * and schedules its return with Invoke. Start caches components and calls ResetWeaponPickup, which
 * hides the pickup and starts its first timer. CharacterPickupWeapon gives the weapon to a
 * PlayerController or BotController, records the bullet in GameData for singleplayer players,
 * plays a sound, and deactivates the pickup with a respawn delay. DeactivateWeaponPickup skips
 * rescheduling when mutators turn pickups off or once a singleplayer pickup has been taken, so
 * these stay hidden until the next reset.
 */
using UnityEngine;

public class WeaponPickUp : MonoBehaviour
{
    /// <summary>
    /// Chooses which case of CharacterPickupWeapon runs.
    /// </summary>
    public GameData.WeaponPickupType type;
    public GameObject mesh;
    public ParticleSystem psComp;
    private BoxCollider colliderComp;
    private AudioSource audioComp;
    private Animator animComp;
    [HideInInspector]
    public bool active;
    /// <summary>
    /// Once set, it blocks the singleplayer respawn until ResetWeaponPickup clears it.
    /// </summary>
    private bool singleplayerPickedUp = false;
    private bool pickUpInit = true;

    /// <summary>
    /// Components are cached first, then the reset hides the pickup and starts its appearance
    /// timer.
    /// </summary>
    private void Start()
    {
        WeaponPickUpInit();
        ResetWeaponPickup();
    }

    /// <summary>
    /// isPlayer chooses whether PlayerController or BotController is fetched, so the character must
    /// carry the matching component.
    /// </summary>
    public void CharacterPickupWeapon(GameObject character, bool isPlayer)
    {
        if (active == true) // must be active to work
        {
            switch (type)
            {
                case GameData.WeaponPickupType.katana:
                    if (isPlayer == true)
                    {
                        // A pooled katana is handed over as the melee weapon, leaving the ranged
                        // weapon as it was.
                        character.GetComponent<PlayerController>().AssignMeleeWeapon(ObjectPooler.instance.GetKatana());
                    }
                    else
                    {
                        character.GetComponent<BotController>().AssignMeleeWeapon(ObjectPooler.instance.GetKatana());
                    }
                    break;

                case GameData.WeaponPickupType.bullet:
                    if (isPlayer == true)
                    {
                        // The bullet pickup type gives the pistol bullet.
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.pistol);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            // Storing the type lets ResetWeapon restore it for the player after a
                            // reset.
                            GameData.singleplayerBulletType = GameData.BulletType.pistol;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.pistol);
                    }
                    break;

                case GameData.WeaponPickupType.arrow:
                    if (isPlayer == true)
                    {
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.arrow);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            GameData.singleplayerBulletType = GameData.BulletType.arrow;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.arrow);
                    }
                    break;

                case GameData.WeaponPickupType.disc:
                    if (isPlayer == true)
                    {
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.disc);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            GameData.singleplayerBulletType = GameData.BulletType.disc;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.disc);
                    }
                    break;

                case GameData.WeaponPickupType.mine:
                    if (isPlayer == true)
                    {
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.mine);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            GameData.singleplayerBulletType = GameData.BulletType.mine;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.mine);
                    }
                    break;

                case GameData.WeaponPickupType.bounce:
                    if (isPlayer == true)
                    {
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.bounce);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            GameData.singleplayerBulletType = GameData.BulletType.bounce;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.bounce);
                    }
                    break;

                case GameData.WeaponPickupType.grenade:
                    if (isPlayer == true)
                    {
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.grenade);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            GameData.singleplayerBulletType = GameData.BulletType.grenade;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.grenade);
                    }
                    break;

                case GameData.WeaponPickupType.rocket:
                    if (isPlayer == true)
                    {
                        character.GetComponent<PlayerController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.rocket);
                        if (GameData.gameMode == GameData.GameMode.singleplayer)
                        {
                            GameData.singleplayerBulletType = GameData.BulletType.rocket;
                        }
                    }
                    else
                    {
                        character.GetComponent<BotController>().rangedWeapon.GetComponent<RangedWeaponController>().UpdateBullet(GameData.BulletType.rocket);
                    }
                    break;

                default:
                    // After logging, the code still plays the sound and deactivates as if a weapon
                    // had been taken.
                    Debug.LogError("Weapon pickup type not initialized");
                    break;
            }

            audioComp.Play();
            if (GameData.gameMode == GameData.GameMode.singleplayer)
            {
                // Stops DeactivateWeaponPickup from scheduling a respawn in singleplayer.
                singleplayerPickedUp = true;
            }

            // respawn
            if (GameData.mutators)
            {
                // Respawn delay: the mutator timer if mutators are on, otherwise 10 seconds.
                DeactivateWeaponPickup(GameData.weaponPickUpRespawnTimerMutator);
            }
            else
            {
                DeactivateWeaponPickup(10.0f);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming this method breaks the respawn. CancelInvoke
    /// clears any other pending call to it, and the pickup reappears with a burst of 50 particles.
    /// </summary>
    private void ActivateWeaponPickup()
    {
        CancelInvoke("ActivateWeaponPickup");
        psComp.Emit(50);
        active = true;
        colliderComp.enabled = true;
        // animComp stays null when the object has no Animator.
        if (animComp)
        {
            animComp.enabled = true;
        }
        mesh.SetActive(true);
    }

    /// <summary>
    /// Calls the init first, so this works even before Start has run. Turning off the collider and
    /// hiding the mesh make the pickup unreachable until ActivateWeaponPickup runs.
    /// </summary>
    private void DeactivateWeaponPickup(float timeToActivate)
    {
        WeaponPickUpInit();
        active = false;
        colliderComp.enabled = false;
        if (animComp)
        {
            animComp.enabled = false;
        }
        mesh.SetActive(false);

        // With mutators on and weapon pickups turned off, the pickup stays hidden.
        if (GameData.mutators && GameData.weaponPickUpMutator == false) // pickup is not reactivated
        {
            return;
        }
        // Outside singleplayer it always reschedules. In singleplayer it reschedules only if the
        // pickup has not been taken, so a taken pickup returns only after a reset.
        if (GameData.gameMode != GameData.GameMode.singleplayer || (GameData.gameMode == GameData.GameMode.singleplayer && singleplayerPickedUp == false))
        {
            Invoke("ActivateWeaponPickup", timeToActivate);
        }
    }

    /// <summary>
    /// The flag makes this run once, caching components and leaving the pickup inactive.
    /// </summary>
    private void WeaponPickUpInit() // called on start and reset
    {
        if (pickUpInit == true)
        {
            pickUpInit = false;
            singleplayerPickedUp = false;
            colliderComp = GetComponent<BoxCollider>();
            audioComp = GetComponent<AudioSource>();
            if (GetComponent<Animator>()) // will be null if no animator is fitted
            {
                animComp = GetComponent<Animator>();
            }
            active = false;
        }
    }

    /// <summary>
    /// CancelInvoke with no arguments drops every pending Invoke on this behaviour, so old respawn
    /// timers cannot fire. The delay is 5 s in singleplayer, the mutator timer plus 5 with mutators
    /// (for example 10 gives 15), and 15 s otherwise. The singleplayer check comes first, so
    /// mutator timing is ignored there.
    /// </summary>
    public void ResetWeaponPickup()
    {
        CancelInvoke();
        singleplayerPickedUp = false;
        // activated after timer
        if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            DeactivateWeaponPickup(5.0f);
        }
        else if (GameData.mutators == true)
        {
            DeactivateWeaponPickup(GameData.weaponPickUpRespawnTimerMutator + 5);
        }
        else
        {
            DeactivateWeaponPickup(15.0f);
        }
    }

    private void OnDestroy()
    {
        // Any pending ActivateWeaponPickup is cancelled so it cannot fire on a destroyed object.
        CancelInvoke(); // don't invoke this method after being destroyed as this will throw up an error
    }
}
