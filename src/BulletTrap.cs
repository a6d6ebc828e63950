using UnityEngine;

/// <summary>
/// Fires its north-south and east-west muzzles in turn every 6 seconds.
/// </summary>
public class BulletTrap : MonoBehaviour
{
    // Inspector refs
    public Transform[] northSouthMuzzles;
    public Transform[] eastWestMuzzles;

    // Component refs
    AudioSource audioComp;

    // Data
    GameObject myRoom;  // The room the trap is in
    float timer;
    bool shootingNorthSouth;

    private void Start()
    {
        audioComp = GetComponent<AudioSource>();

        FindMyRoom();
    }


    private void Update()
    {
        // Only shoot stuff everytime the timer is zero IF the room is active
        if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            if (!myRoom)
                return;

            if (myRoom != LevelControl.instance.activeRoom)
                return;
        }

        if (timer > 0f)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            // The timer reloads before firing, so firing never drifts with frame time; the first
            // shot comes on the first update that runs.
            timer = 6f;
            ShootBullets();
            // After a reset the first set fired is north-south.
            shootingNorthSouth = !shootingNorthSouth;
        }
    }




    void FindMyRoom()
    {
        // Looks one unit above the trap for a room collider tagged SingleplayerRoom; the first
        // match wins.
        Collider[] detectedColliders = Physics.OverlapBox(transform.position + transform.up, new Vector3(0.25f, 0.25f, 0.25f), transform.rotation);    // Fetching all colliders that overlap are

        for (int i = 0; i < detectedColliders.Length; i++)
        {
            if (detectedColliders[i].CompareTag("SingleplayerRoom"))
            {
                myRoom = detectedColliders[i].gameObject;
                break;
            }
        }
    }




    public void ResetBulletTrap()
    {
        timer = 6f;
        shootingNorthSouth = true;
    }






    void ShootBullets()
    {
        // Every muzzle in the chosen set takes its own pooled bullet and flash.
        if (shootingNorthSouth)
        {
            for (int i = 0; i < northSouthMuzzles.Length; i++)
            {
                // fetch bullet, activate, give info, etc...
                GameObject newBullet = ObjectPooler.instance.GetPistolBullet();
                newBullet.SetActive(true);
                newBullet.GetComponent<BulletController>().ActivateBullet(this.gameObject, northSouthMuzzles[i].position, northSouthMuzzles[i].rotation);

                // fetch muzzle flash particle, position where it needs to be, set active, etc...
                GameObject newMuzzleParticle = ObjectPooler.instance.GetMuzzleFlashParticle();
                newMuzzleParticle.transform.position = northSouthMuzzles[i].position; newMuzzleParticle.transform.rotation = northSouthMuzzles[i].rotation;
                newMuzzleParticle.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < eastWestMuzzles.Length; i++)
            {
                // fetch bullet, activate, give info, etc...
                GameObject newBullet = ObjectPooler.instance.GetPistolBullet();
                newBullet.SetActive(true);
                newBullet.GetComponent<BulletController>().ActivateBullet(this.gameObject, eastWestMuzzles[i].position, eastWestMuzzles[i].rotation);

                // fetch muzzle flash particle, position where it needs to be, set active, etc...
                GameObject newMuzzleParticle = ObjectPooler.instance.GetMuzzleFlashParticle();
                newMuzzleParticle.transform.position = eastWestMuzzles[i].position; newMuzzleParticle.transform.rotation = eastWestMuzzles[i].rotation;
                newMuzzleParticle.SetActive(true);
            }
        }

        // Play sound of shooting
        audioComp.Play();
    }
}
