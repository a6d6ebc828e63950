using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The network level's pool: the server's bullets, which are spawned with NetworkServer.Spawn once
/// handed out, and the local effects.
/// </summary>
public class NetworkObjectPooler : MonoBehaviour
{
    public static NetworkObjectPooler instance;

    private List<GameObject> serverPistolBullets = new List<GameObject>();
    private List<GameObject> serverArrowBullets = new List<GameObject>();
    private List<GameObject> serverDiscBullets = new List<GameObject>();
    private List<GameObject> serverMineBullets = new List<GameObject>();
    private List<GameObject> serverBounceBullets = new List<GameObject>();
    private List<GameObject> serverGrenadeBullets = new List<GameObject>();
    private List<GameObject> serverRocketBullets = new List<GameObject>();
    private List<GameObject> discMeshes = new List<GameObject>();
    private List<GameObject> arrowMeshes = new List<GameObject>();
    private List<GameObject> ragdolls = new List<GameObject>();
    private List<GameObject> muzzleFlashParticles = new List<GameObject>();
    private List<GameObject> characterSpawnParticles = new List<GameObject>();
    private List<GameObject> characterSpawnPositionParticles = new List<GameObject>();
    private List<GameObject> sparkParticles = new List<GameObject>();
    private List<GameObject> explosionParticles = new List<GameObject>();
    private List<GameObject> mineExplosionParticles = new List<GameObject>();
    private List<GameObject> bulletHitParticles = new List<GameObject>();
    private List<GameObject> bloodParticles = new List<GameObject>();
    private List<GameObject> bulletSmokeTrailParticles = new List<GameObject>();
    private List<GameObject> pixelatedEffects = new List<GameObject>();
    private List<GameObject> soundEffectControls = new List<GameObject>();

    public Transform pooledObjects;

    [Header("Bullets")]
    public GameObject serverPistolBullet;
    public GameObject serverArrowBullet;
    public GameObject serverDiscBullet;
    public GameObject serverMineBullet;
    public GameObject serverBounceBullet;
    public GameObject serverGrenadeBullet;
    public GameObject serverRocketBullet;
    public GameObject discMesh;
    public GameObject arrowMesh;

    [Header("Effects")]
    public GameObject ragdoll;
    public GameObject muzzleFlashParticle;
    public GameObject characterSpawnParticle;
    public GameObject characterSpawnPositionParticle;
    public GameObject sparkParticle;
    public GameObject explosionParticle;
    public GameObject mineExplosionParticle;
    public GameObject bulletHitParticle;
    public GameObject bloodParticle;
    public GameObject bulletSmokeTrailParticle;
    public GameObject pixelatedEffect;
    public GameObject soundEffectControl;

    void Awake()
    {
        // Every prefab field and pooledObjects must be assigned before this runs.
        instance = this;

        serverPistolBullets = NewPooledList(serverPistolBullets, 20, serverPistolBullet);
        serverArrowBullets = NewPooledList(serverArrowBullets, 20, serverArrowBullet);
        serverDiscBullets = NewPooledList(serverDiscBullets, 20, serverDiscBullet);
        serverMineBullets = NewPooledList(serverMineBullets, 10, serverMineBullet);
        serverBounceBullets = NewPooledList(serverBounceBullets, 20, serverBounceBullet);
        serverGrenadeBullets = NewPooledList(serverGrenadeBullets, 10, serverGrenadeBullet);
        serverRocketBullets = NewPooledList(serverRocketBullets, 10, serverRocketBullet);
        discMeshes = NewPooledList(discMeshes, 10, discMesh);
        arrowMeshes = NewPooledList(arrowMeshes, 10, arrowMesh);
        ragdolls = NewPooledList(ragdolls, 10, ragdoll);
        muzzleFlashParticles = NewPooledList(muzzleFlashParticles, 10, muzzleFlashParticle);
        characterSpawnParticles = NewPooledList(characterSpawnParticles, 4, characterSpawnParticle);
        characterSpawnPositionParticles = NewPooledList(characterSpawnPositionParticles, 4, characterSpawnPositionParticle);
        sparkParticles = NewPooledList(sparkParticles, 10, sparkParticle);
        explosionParticles = NewPooledList(explosionParticles, 5, explosionParticle);
        mineExplosionParticles = NewPooledList(mineExplosionParticles, 5, mineExplosionParticle);
        bulletHitParticles = NewPooledList(bulletHitParticles, 10, bulletHitParticle);
        bloodParticles = NewPooledList(bloodParticles, 10, bloodParticle);
        bulletSmokeTrailParticles = NewPooledList(bulletSmokeTrailParticles, 10, bulletSmokeTrailParticle);
        pixelatedEffects = NewPooledList(pixelatedEffects, 4, pixelatedEffect);
        soundEffectControls = NewPooledList(soundEffectControls, 20, soundEffectControl);
    }

    public GameObject GetServerPistolBullet()
    {
        return ReturnPooledObject(serverPistolBullets, serverPistolBullet);
    }

    public GameObject GetServerArrowBullet()
    {
        return ReturnPooledObject(serverArrowBullets, serverArrowBullet);
    }

    public GameObject GetServerDiscBullet()
    {
        return ReturnPooledObject(serverDiscBullets, serverDiscBullet);
    }

    public GameObject GetServerMineBullet()
    {
        return ReturnPooledObject(serverMineBullets, serverMineBullet);
    }

    public GameObject GetServerBounceBullet()
    {
        return ReturnPooledObject(serverBounceBullets, serverBounceBullet);
    }

    public GameObject GetServerGrenadeBullet()
    {
        return ReturnPooledObject(serverGrenadeBullets, serverGrenadeBullet);
    }

    public GameObject GetServerRocketBullet()
    {
        return ReturnPooledObject(serverRocketBullets, serverRocketBullet);
    }

    public GameObject GetDiscMesh()
    {
        return ReturnPooledObject(discMeshes, discMesh);
    }

    public GameObject GetArrowMesh()
    {
        return ReturnPooledObject(arrowMeshes, arrowMesh);
    }

    public GameObject GetRagdoll()
    {
        return ReturnPooledObject(ragdolls, ragdoll);
    }

    public GameObject GetMuzzleFlashParticle()
    {
        return ReturnPooledObject(muzzleFlashParticles, muzzleFlashParticle);
    }

    public GameObject GetCharacterSpawnParticle()
    {
        return ReturnPooledObject(characterSpawnParticles, characterSpawnParticle);
    }

    public GameObject GetCharacterSpawnPositionParticle()
    {
        return ReturnPooledObject(characterSpawnPositionParticles, characterSpawnPositionParticle);
    }

    public GameObject GetSparkParticle()
    {
        return ReturnPooledObject(sparkParticles, sparkParticle);
    }

    public GameObject GetExplosionParticle()
    {
        return ReturnPooledObject(explosionParticles, explosionParticle);
    }

    public GameObject GetMineExplosionParticle()
    {
        return ReturnPooledObject(mineExplosionParticles, mineExplosionParticle);
    }

    public GameObject GetBulletHitParticle()
    {
        return ReturnPooledObject(bulletHitParticles, bulletHitParticle);
    }

    public GameObject GetBloodParticle()
    {
        return ReturnPooledObject(bloodParticles, bloodParticle);
    }

    public GameObject GetBulletSmokeTrailParticle()
    {
        return ReturnPooledObject(bulletSmokeTrailParticles, bulletSmokeTrailParticle);
    }

    public GameObject GetPixelatedEffect()
    {
        return ReturnPooledObject(pixelatedEffects, pixelatedEffect);
    }

    public GameObject GetSoundEffectControl()
    {
        return ReturnPooledObject(soundEffectControls, soundEffectControl);
    }

    private List<GameObject> NewPooledList(List<GameObject> list, int maxPoolAmount, GameObject newPooledObject)
    {
        list = new List<GameObject>();

        for (int i = 0; i < maxPoolAmount; i++)
        {
            GameObject obj = Instantiate(newPooledObject);
            obj.transform.SetParent(pooledObjects);
            // Copies start inactive, which is what marks them as free to ReturnPooledObject.
            obj.SetActive(false);

            list.Add(obj);
        }

        return list;
    }

    /// <summary>
    /// Returns the first inactive copy without activating it; the caller activates it. When every
    /// copy is in use the pool grows by one.
    /// </summary>
    private GameObject ReturnPooledObject(List<GameObject> pooledObjectList, GameObject pooledObject)
    {
        for (int i = 0; i < pooledObjectList.Count; i++)
        {
            if (pooledObjectList[i].activeInHierarchy == false)
            {
                return pooledObjectList[i];
            }
        }

        GameObject newObj = Instantiate(pooledObject);
        newObj.transform.SetParent(pooledObjects);
        newObj.SetActive(false);
        pooledObjectList.Add(newObj);

        return newObj;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
