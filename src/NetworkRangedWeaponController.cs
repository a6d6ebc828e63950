/*
 * Fires and presents a ranged weapon across the network. ServerAttack spends one ammo, takes a
 * pooled bullet of the current type, activates it from the given pose and spawns it with
 * NetworkServer.Spawn, then asks the holder's NetworkPlayerController for vibration and screen
 * shake. MuzzleFlash shows a pooled muzzle particle and plays either the weapon's own shot sound
 * or a pooled empty-clip sound. UpdateBullet and ResetWeapon set the shared state that
 * ServerAttack reads: bulletType, ammo and the two screen shake values. One of them has to run
 * before firing, since ammo and both shake values start at zero.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkRangedWeaponController : MonoBehaviour
{
    public GameData.BulletType bulletType;
    public int ammo = 0;
    public Renderer glowMesh;
    public AudioClip emptyClipSound;
    public Transform muzzle;
    public GameObject weaponHolder;

    [SerializeField]
    private AudioSource audioComp;

    private bool weaponInit = true;

    /// <summary>
    /// Written only by UpdateBullet and passed to ActivateScreenShake on every shot that spends
    /// ammo.
    /// </summary>
    private float screenShakeTime, screenShakeStrength;


    /// <summary>
    /// Serverside Function which Creates Bullet when fired
    /// </summary>

    public void ServerAttack(Vector3 startPos, Quaternion startRot)
    {
        // Fires only while ammo is left. With ammo 1, one shot brings it to 0 and later calls do
        // nothing until UpdateBullet refills it.
        if(ammo > 0)
        {
            ammo--;
            GameObject newBullet = null;

            // Each case takes a bullet from its own pool and activates it before ActivateBullet,
            // so the bullet's components are running when it is set up.
            switch(bulletType)
            {
                // newBullet stays null here, so the spawn below is skipped, although ammo has
                // already been spent.
                default:
                    Debug.LogError("This code should not be reached");
                    break;
                case GameData.BulletType.pistol:
                    newBullet = NetworkObjectPooler.instance.GetServerPistolBullet();
                    newBullet.SetActive(true);
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, startPos, startRot);
                    break;
                case GameData.BulletType.arrow:
                    newBullet = NetworkObjectPooler.instance.GetServerArrowBullet();
                    newBullet.SetActive(true);
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, startPos, startRot);
                    break;
                case GameData.BulletType.disc:
                    newBullet = NetworkObjectPooler.instance.GetServerDiscBullet();
                    newBullet.SetActive(true);
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, startPos, startRot);
                    break;
                case GameData.BulletType.mine:
                    newBullet = NetworkObjectPooler.instance.GetServerMineBullet();
                    newBullet.SetActive(true);
                    // The mine ignores startPos and startRot and starts at the holder's own
                    // position and rotation.
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, weaponHolder.transform.position, weaponHolder.transform.rotation);
                    break;
                case GameData.BulletType.bounce:
                    newBullet = NetworkObjectPooler.instance.GetServerBounceBullet();
                    newBullet.SetActive(true);
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, startPos, startRot);
                    break;
                case GameData.BulletType.grenade:
                    newBullet = NetworkObjectPooler.instance.GetServerGrenadeBullet();
                    newBullet.SetActive(true);
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, startPos, startRot);
                    break;
                case GameData.BulletType.rocket:
                    newBullet = NetworkObjectPooler.instance.GetServerRocketBullet();
                    newBullet.SetActive(true);
                    newBullet.GetComponent<NetworkBulletController>().ActivateBullet(weaponHolder, startPos, startRot);
                    break;
            }


            // Spawns the bullet on clients only when a pool case ran.
            if (newBullet)
            {
                NetworkServer.Spawn(newBullet);
            }

            // Vibration and shake use the values chosen in UpdateBullet, for example 0.06 seconds
            // at strength 0.3 for a rocket.
            weaponHolder.GetComponent<NetworkPlayerController>().ActivateControllerVibration(0.5f, 0.1f);
            weaponHolder.GetComponent<NetworkPlayerController>().ActivateScreenShake(screenShakeTime, screenShakeStrength);

        }
    }

    private void WeaponInitSetup()
    {
        if (weaponInit)
        {
            weaponInit = false;
            
        }
        
    }

    /// <summary>
    /// Instantiates Bullet Muzzle Visual and Sound on Each Client
    /// </summary>
    public void MuzzleFlash(Vector3 muzzlePos, Quaternion muzzleRot, bool isWeaponEmpty)
    {
        // The particle is placed before SetActive, so it appears at the muzzle pose from its first
        // active frame.
        GameObject muzzleFlashParticle = NetworkObjectPooler.instance.GetMuzzleFlashParticle();
        muzzleFlashParticle.transform.position = muzzlePos;
        muzzleFlashParticle.transform.rotation = muzzleRot;
        muzzleFlashParticle.SetActive(true);


        // An empty weapon plays emptyClipSound through a pooled sound effect. Otherwise the
        // weapon's own AudioSource is stopped and replayed, so rapid shots restart the clip from
        // its beginning.
        if(isWeaponEmpty)
        {
            GameObject soundEffectPool = NetworkObjectPooler.instance.GetSoundEffectControl();
            soundEffectPool.SetActive(true);
            soundEffectPool.GetComponent<SoundEffectController>().SoundEffectInitSetup(emptyClipSound);
        }
        else
        {
            audioComp.Stop();
            audioComp.Play();
        }


    }

    /// <summary>
    /// Changes Glow Component of Pistol to the color of Current Character
    /// </summary>
    public void SetPistolGlowColor(int characterColorNumber)
    {
        MaterialPropertyBlock props = new MaterialPropertyBlock();
        glowMesh.GetPropertyBlock(props);
        // The color comes from GameData.GetWeaponColor for the character number, written per
        // renderer through the property block.
        props.SetColor("_Color", GameData.GetWeaponColor(characterColorNumber));
        glowMesh.SetPropertyBlock(props);
    }

    public void UpdateBullet(GameData.BulletType newBulletType)
    {
        bulletType = newBulletType;
        // Every type starts with 300 ammo. Only none lowers it, to 0, in the switch below.
        ammo = 300;
        Debug.Log("Reset ammo is set to 300 for debug");

        // Picks the shake duration and strength for the new type. Grenade gives 0.055 seconds at
        // 0.25.
        switch(bulletType)
        {
            case GameData.BulletType.none:
                ammo = 0;
                screenShakeTime = 0f;
                screenShakeStrength = 0f;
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
                screenShakeTime = 0.055f;
                screenShakeStrength = 0.25f;
                break;
            case GameData.BulletType.rocket:
                screenShakeTime = 0.06f;
                screenShakeStrength = 0.3f;
                break;
            // For an unlisted type, ammo stays at 300 and both shake values keep the previous
            // type's settings.
            default:
                Debug.LogError("New bullet cannot be updated as it does not exist in statement");
                break;
        }
    }




    public void ResetWeapon()
    {
        WeaponInitSetup();

        // Online play starts with GameData.multiplayerStartingBullet. Other modes get none, which
        // sets ammo to 0, so ServerAttack fires nothing until UpdateBullet is called with a real
        // type.
        if(GameData.gameMode == GameData.GameMode.online)
        {
            UpdateBullet(GameData.multiplayerStartingBullet);
        } else
        {
            UpdateBullet(GameData.BulletType.none);
            Debug.Log("Starting bullet type set to none");
        }

        
    }
}
