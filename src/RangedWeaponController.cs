/*
 * Runs a character's ranged weapon: its bullet type, ammo count and firing. ResetWeapon picks a
 * starting bullet from the game mode, the match type and the holder's tag, and applies it through
 * UpdateBullet, which sets the ammo and the per-type screen-shake values. ResetWeapon also caches
 * the AudioSource through WeaponInitSetup, so it has to run before Attack, which plays that cached
 * component. Attack spends one ammo and activates a pooled projectile for the current type. It
 * then adds rumble for players, screen shake, sound, and a muzzle flash for every type but mines.
 */
using UnityEngine;

public class RangedWeaponController : MonoBehaviour
{
    /// <summary>
    /// Change this through UpdateBullet so that the ammo and screen-shake values stay matched to
    /// the type.
    /// </summary>
    [HideInInspector]
    public GameData.BulletType bulletType;
    /// <summary>
    /// Attack fires only while this is above zero and takes one off per shot.
    /// </summary>
    [HideInInspector]
    public int ammo;
    public Renderer glowMesh;
    public AudioClip emptyClipSound;
    private AudioSource audioComp;
    /// <summary>
    /// Set per bullet type by UpdateBullet and passed to the camera on each shot.
    /// </summary>
    private float screenShakeTime;
    private float screenShakeStrength;
    /// <summary>
    /// Stays true until WeaponInitSetup has cached the AudioSource.
    /// </summary>
    private bool weaponInit = true;

    public Transform muzzle;
    public GameObject weaponHolder;

    /// <summary>
    /// With no ammo this does nothing at all: no projectile, no sound, no shake. The types none and
    /// random have no case below, so for them a shot would spend ammo without spawning anything.
    /// UpdateBullet gives none zero ammo and never leaves random as the current type, so that case
    /// does not come up.
    /// </summary>
    public void Attack() // player attack, AI bots use this too
    {
        if (ammo > 0) // weapon must have ammo
        {
            // ammo is deducted
            ammo--;

            // bullet is fired
            switch (bulletType)
            {
                case GameData.BulletType.pistol:
                    // The pistol alone gets spread: a random yaw of -2 to 2 degrees, multiplied
                    // onto the holder's rotation so it turns about the holder's own up axis.
                    Quaternion bulletRotation = Quaternion.Euler(new Vector3(0, Random.Range(-2f,2f), 0));
                    GameObject pistolBullet = ObjectPooler.instance.GetPistolBullet(); // gun bullet is fired
                    pistolBullet.SetActive(true);
                    // Spawns one unit in front of the weapon along the holder's forward, with the
                    // holder as owner.
                    pistolBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, transform.position + weaponHolder.transform.forward, weaponHolder.transform.rotation * bulletRotation);
                    break;

                case GameData.BulletType.arrow:
                    GameObject arrowBullet = ObjectPooler.instance.GetArrowBullet(); // gun bullet is fired
                    arrowBullet.SetActive(true);
                    arrowBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, transform.position + weaponHolder.transform.forward, weaponHolder.transform.rotation);
                    break;

                case GameData.BulletType.disc:
                    GameObject discBullet = ObjectPooler.instance.GetDiscBullet(); // gun bullet is fired
                    discBullet.SetActive(true);
                    discBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, transform.position + weaponHolder.transform.forward, weaponHolder.transform.rotation);
                    break;

                case GameData.BulletType.mine:
                    GameObject mineBullet = ObjectPooler.instance.GetMineBullet(); // mine bullet is fired
                    mineBullet.SetActive(true);
                    // A mine is placed at the holder's own position, not in front of the weapon.
                    mineBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, weaponHolder.transform.position, weaponHolder.transform.rotation);
                    break;

                case GameData.BulletType.bounce:
                    GameObject bounceBullet = ObjectPooler.instance.GetBounceBullet(); // gun bullet is fired
                    bounceBullet.SetActive(true);
                    bounceBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, transform.position + weaponHolder.transform.forward, weaponHolder.transform.rotation);
                    break;

                case GameData.BulletType.grenade:
                    GameObject grenadeBullet = ObjectPooler.instance.GetGrenadeBullet(); // gun bullet is fired
                    grenadeBullet.SetActive(true);
                    grenadeBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, transform.position + weaponHolder.transform.forward, weaponHolder.transform.rotation);
                    break;

                case GameData.BulletType.rocket:
                    GameObject rocketBullet = ObjectPooler.instance.GetRocketBullet(); // rocket bullet is fired
                    rocketBullet.SetActive(true);
                    rocketBullet.GetComponent<BulletController>().ActivateBullet(weaponHolder, transform.position + weaponHolder.transform.forward, weaponHolder.transform.rotation);
                    break;
            }

            // Rumble applies only when the holder is tagged Player, since only that object carries
            // a PlayerController here.
            if (weaponHolder.CompareTag("Player"))
            {
                weaponHolder.GetComponent<PlayerController>().VibratePlayerController(0.5f, 0.1f); // controller rumble
            }

            CameraController.instance.ActivateScreenShake(screenShakeTime, screenShakeStrength); // activate screen shake

            // audio stuttering fix
            audioComp.Stop();
            // Calling Stop before Play restarts the clip from its start on every shot, even during
            // rapid fire.
            audioComp.Play(); // play attack audio

            // Mines are laid rather than fired, so they get no muzzle flash.
            if (bulletType != GameData.BulletType.mine)
            {
                MuzzleFlash(false); // muzzle graphics
            }
        }
    }

    /// <summary>
    /// Called from ResetWeapon. After the first call the flag is false, so later resets skip the
    /// lookup.
    /// </summary>
    private void WeaponInitSetup() // components are cached once
    {
        if (weaponInit == true)
        {
            weaponInit = false;
            audioComp = GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// A pooled flash is placed on the muzzle before it is activated. Passing true also plays the
    /// empty-clip sound through a pooled sound-effect object.
    /// </summary>
    public void MuzzleFlash(bool isWeaponEmpty)
    {
        GameObject flash = ObjectPooler.instance.GetMuzzleFlashParticle(); // get the muzzle flash
        flash.transform.position = muzzle.position;
        flash.transform.rotation = muzzle.rotation;
        flash.SetActive(true); // muzzle particles

        if (isWeaponEmpty)
        {
            GameObject soundEffect = ObjectPooler.instance.GetSoundEffectControl();
            soundEffect.SetActive(true);
            soundEffect.GetComponent<SoundEffectController>().SoundEffectInitSetup(emptyClipSound);
        }
    }

    /// <summary>
    /// A MaterialPropertyBlock overrides _Color on this renderer alone, leaving the shared material
    /// unchanged. The block is read first so that any other overrides already set on the renderer
    /// are kept.
    /// </summary>
    public void SetPistolGlowColor(int characterColorNumber)
    {
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        glowMesh.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetColor("_Color", (GameData.GetWeaponColor(characterColorNumber)));
        glowMesh.SetPropertyBlock(materialPropertyBlock);
    }

    /// <summary>
    /// Ammo starts at the mutator maximum or at 3, and then the switch adjusts it for the type. For
    /// example, arrow without mutators gives 3 ammo, 0.05 s of shake and a strength of 0.25.
    /// </summary>
    public void UpdateBullet(GameData.BulletType newBulletType)
    {
        bulletType = newBulletType;

        if (GameData.mutators)
        {
            ammo = GameData.maxAmmoMutator;
        }
        else
        {
            ammo = 3;
        }

        switch (bulletType)
        {
            // No bullet means no ammo, so Attack will never fire.
            case GameData.BulletType.none:
                ammo = 0;
                screenShakeTime = 0.0f;
                screenShakeStrength = 0.0f;
                break;

            case GameData.BulletType.pistol:
                screenShakeTime = 0.05f;
                screenShakeStrength = 0.2f;
                break;

            case GameData.BulletType.arrow:
                screenShakeTime = 0.05f;
                screenShakeStrength = 0.25f;
                break;

            case GameData.BulletType.disc:
                screenShakeTime = 0.05f;
                screenShakeStrength = 0.25f;
                break;

            case GameData.BulletType.mine:
                screenShakeTime = 0.05f;
                screenShakeStrength = 0.2f;
                break;

            case GameData.BulletType.bounce:
                screenShakeTime = 0.05f;
                screenShakeStrength = 0.25f;
                break;

            case GameData.BulletType.grenade:
                // Grenade and rocket shake slightly longer, and rocket also shakes harder.
                screenShakeTime = 0.055f;
                screenShakeStrength = 0.25f;
                break;

            case GameData.BulletType.rocket:
                screenShakeTime = 0.06f;
                screenShakeStrength = 0.3f;
                break;

            case GameData.BulletType.random:
                // The integer Random.Range excludes its upper bound, so this yields 0 to 5. That
                // gives six weapons and leaves mine and none out; the else branch can never run.
                // The recursive call sets the concrete type, its ammo and its shake, so bulletType
                // never stays random.
                int randomNumber = Random.Range(0, 6);
                if (randomNumber == 0)
                {
                    UpdateBullet(GameData.BulletType.pistol);
                }
                else if (randomNumber == 1)
                {
                    UpdateBullet(GameData.BulletType.arrow);
                }
                else if (randomNumber == 2)
                {
                    UpdateBullet(GameData.BulletType.disc);
                }
                else if (randomNumber == 3)
                {
                    UpdateBullet(GameData.BulletType.bounce);
                }
                else if (randomNumber == 4)
                {
                    UpdateBullet(GameData.BulletType.grenade);
                }
                else if (randomNumber == 5)
                {
                    UpdateBullet(GameData.BulletType.rocket);
                }
                else
                {
                    Debug.LogError("This code should not be reached");
                }
                break;

            // Ammo keeps its default value, and the shake values carry over from the previous
            // type.
            default:
                Debug.LogError("New bullet cannot be updated as it does not exist in statement");
                break;
        }
    }

    /// <summary>
    /// Runs WeaponInitSetup first, so Attack has its AudioSource. Each matched branch returns. The
    /// none fallback at the end runs only when nothing matched, for example a match type not
    /// listed, a survival holder tagged neither Player nor Bot, or an unlisted game mode.
    /// </summary>
    public void ResetWeapon() // set starting bullet
    {
        WeaponInitSetup();

        if (GameData.gameMode == GameData.GameMode.sandbox)
        {
            UpdateBullet(GameData.multiplayerStartingBullet);
            return;
        }
        else if (GameData.gameMode == GameData.GameMode.multiplayer)
        {
            // All of these match types use the shared starting bullet, for players and bots alike.
            if (GameData.multiplayerMatchType == GameData.MatchType.score || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
                GameData.multiplayerMatchType == GameData.MatchType.stock || GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
                GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
                GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
            {
                UpdateBullet(GameData.multiplayerStartingBullet);
                return;
            }
            else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
            {
                // In survival, the player gets the chosen starting bullet and bots always get a
                // pistol.
                if (weaponHolder.CompareTag("Player"))
                {
                    UpdateBullet(GameData.multiplayerStartingBullet);
                    return;
                }
                else if (weaponHolder.CompareTag("Bot"))
                {
                    UpdateBullet(GameData.BulletType.pistol);
                    return;
                }
            }
        }
        else if (GameData.gameMode == GameData.GameMode.minigames)
        {
            UpdateBullet(GameData.multiplayerStartingBullet);
            return;
        }
        else if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            if (weaponHolder.CompareTag("Player"))
            {
                // The player's stored singleplayer bullet, which WeaponPickUp updates on pickup,
                // is restored on every reset.
                UpdateBullet(GameData.singleplayerBulletType);
                return;
            }
            else if (weaponHolder.CompareTag("Bot"))
            {
                UpdateBullet(GameData.BulletType.pistol);
                return;
            }
            else if (weaponHolder.CompareTag("Enemy"))
            {
                UpdateBullet(GameData.BulletType.disc);
                // This must follow UpdateBullet, because UpdateBullet resets ammo to 3 or to the
                // mutator maximum.
                ammo = 1000;
                return;
            }
        }
        else if (GameData.gameMode == GameData.GameMode.levelEditor)
        {
            UpdateBullet(GameData.BulletType.pistol);
            return;
        }
        else if (GameData.gameMode == GameData.GameMode.demo)
        {
            UpdateBullet(GameData.multiplayerStartingBullet);
            return;
        }

        // no bullet is provided by default
        UpdateBullet(GameData.BulletType.none);
        Debug.Log("Starting bullet type set to none");
    }
}
