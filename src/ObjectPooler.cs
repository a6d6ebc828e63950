using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps hidden copies of the characters, weapons, bullets and effects under pooledObjects and hands
/// out one that is free. Players and bots have one copy per number.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler instance;

    private List<GameObject> players = new List<GameObject>();
    private List<GameObject> bots = new List<GameObject>();
    private List<GameObject> survivalBots = new List<GameObject>();
    private List<GameObject> ragdolls = new List<GameObject>();
    private List<GameObject> headlessRagdolls = new List<GameObject>();
    private List<GameObject> ragdollHeads = new List<GameObject>();
    private List<GameObject> katanas = new List<GameObject>();
    private List<GameObject> pistolBullets = new List<GameObject>();
    private List<GameObject> arrowBullets = new List<GameObject>();
    private List<GameObject> discBullets = new List<GameObject>();
    private List<GameObject> mineBullets = new List<GameObject>();
    private List<GameObject> bounceBullets = new List<GameObject>();
    private List<GameObject> grenadeBullets = new List<GameObject>();
    private List<GameObject> rocketBullets = new List<GameObject>();
    private List<GameObject> discMeshes = new List<GameObject>();
    private List<GameObject> arrowMeshes = new List<GameObject>();
    private List<GameObject> muzzleFlashParticles = new List<GameObject>();
    private List<GameObject> characterSpawnParticles = new List<GameObject>();
    private List<GameObject> characterSpawnPositionParticles = new List<GameObject>();
    private List<GameObject> sparkParticles = new List<GameObject>();
    private List<GameObject> explosionParticles = new List<GameObject>();
    private List<GameObject> mineExplosionParticles = new List<GameObject>();
    private List<GameObject> bulletHitParticles = new List<GameObject>();
    private List<GameObject> bloodParticles = new List<GameObject>();
    private List<GameObject> bulletSmokeTrailParticles = new List<GameObject>();
    private List<GameObject> characterInvulnerabilityParticles = new List<GameObject>();
    private List<GameObject> pixelatedEffects = new List<GameObject>();
    private List<GameObject> soundEffectControls = new List<GameObject>();

    public Transform pooledObjects;

    [Header("Characters")]
    public GameObject player;
    public GameObject bot;
    public GameObject survivalBot;
    public GameObject ragdoll;
    public GameObject headlessRagdoll;
    public GameObject ragdollHead;

    [Header("Weapons")]
    public GameObject katana;
    public GameObject pistolBullet;
    public GameObject arrowBullet;
    public GameObject discBullet;
    public GameObject mineBullet;
    public GameObject bounceBullet;
    public GameObject grenadeBullet;
    public GameObject rocketBullet;
    public GameObject discMesh;
    public GameObject arrowMesh;

    [Header("Effects")]
    public GameObject muzzleFlashParticle;
    public GameObject characterSpawnParticle;
    public GameObject characterSpawnPositionParticle;
    public GameObject sparkParticle;
    public GameObject explosionParticle;
    public GameObject mineExplosionParticle;
    public GameObject bulletHitParticle;
    public GameObject bloodParticle;
    public GameObject bulletSmokeTrailParticle;
    public GameObject characterInvulnerabilityParticle;
    public GameObject pixelatedEffect;
    public GameObject soundEffectControl;

    void Awake()
    {
        // Every prefab field and pooledObjects must be assigned before this runs.
        instance = this;

        players = NewPooledList(players, 4, player);
        bots = NewPooledList(bots, 4, bot);
        survivalBots = NewPooledList(survivalBots, 20, survivalBot);
        ragdolls = NewPooledList(ragdolls, 10, ragdoll);
        headlessRagdolls = NewPooledList(headlessRagdolls, 5, headlessRagdoll);
        ragdollHeads = NewPooledList(ragdollHeads, 5, ragdollHead);
        katanas = NewPooledList(katanas, 8, katana);
        pistolBullets = NewPooledList(pistolBullets, 20, pistolBullet);
        arrowBullets = NewPooledList(arrowBullets, 20, arrowBullet);
        discBullets = NewPooledList(discBullets, 20, discBullet);
        mineBullets = NewPooledList(mineBullets, 10, mineBullet);
        bounceBullets = NewPooledList(bounceBullets, 20, bounceBullet);
        grenadeBullets = NewPooledList(grenadeBullets, 10, grenadeBullet);
        rocketBullets = NewPooledList(rocketBullets, 10, rocketBullet);
        discMeshes = NewPooledList(discMeshes, 10, discMesh);
        arrowMeshes = NewPooledList(arrowMeshes, 10, arrowMesh);
        muzzleFlashParticles = NewPooledList(muzzleFlashParticles, 10, muzzleFlashParticle);
        characterSpawnParticles = NewPooledList(characterSpawnParticles, 4, characterSpawnParticle);
        characterSpawnPositionParticles = NewPooledList(characterSpawnPositionParticles, 4, characterSpawnPositionParticle);
        sparkParticles = NewPooledList(sparkParticles, 10, sparkParticle);
        explosionParticles = NewPooledList(explosionParticles, 5, explosionParticle);
        mineExplosionParticles = NewPooledList(mineExplosionParticles, 5, mineExplosionParticle);
        bulletHitParticles = NewPooledList(bulletHitParticles, 10, bulletHitParticle);
        bloodParticles = NewPooledList(bloodParticles, 10, bloodParticle);
        bulletSmokeTrailParticles = NewPooledList(bulletSmokeTrailParticles, 10, bulletSmokeTrailParticle);
        characterInvulnerabilityParticles = NewPooledList(characterInvulnerabilityParticles, 4, characterInvulnerabilityParticle);
        pixelatedEffects = NewPooledList(pixelatedEffects, 4, pixelatedEffect);
        soundEffectControls = NewPooledList(soundEffectControls, 20, soundEffectControl);
    }

    /// <summary>
    /// Each player number has its own copy, handed out whether or not it is active.
    /// </summary>
    public GameObject GetPlayer(int playerNumber)
    {
        return players[playerNumber];
    }

    /// <summary>
    /// Each bot number has its own copy, handed out whether or not it is active.
    /// </summary>
    public GameObject GetBot(int botNumber)
    {
        return bots[botNumber];
    }

    public GameObject GetSurvivalBot()
    {
        return ReturnPooledObject(survivalBots, survivalBot);
    }

    public GameObject GetRagdoll()
    {
        return ReturnPooledObject(ragdolls, ragdoll);
    }

    public GameObject GetHeadlessRagdoll()
    {
        return ReturnPooledObject(headlessRagdolls, headlessRagdoll);
    }

    public GameObject GetRagdollHead()
    {
        return ReturnPooledObject(ragdollHeads, ragdollHead);
    }

    public GameObject GetKatana()
    {
        return ReturnPooledObject(katanas, katana);
    }

    public GameObject GetPistolBullet()
    {
        return ReturnPooledObject(pistolBullets, pistolBullet);
    }

    public GameObject GetArrowBullet()
    {
        return ReturnPooledObject(arrowBullets, arrowBullet);
    }

    public GameObject GetDiscBullet()
    {
        return ReturnPooledObject(discBullets, discBullet);
    }

    public GameObject GetMineBullet()
    {
        return ReturnPooledObject(mineBullets, mineBullet);
    }

    public GameObject GetBounceBullet()
    {
        return ReturnPooledObject(bounceBullets, bounceBullet);
    }

    public GameObject GetGrenadeBullet()
    {
        return ReturnPooledObject(grenadeBullets, grenadeBullet);
    }

    public GameObject GetRocketBullet()
    {
        return ReturnPooledObject(rocketBullets, rocketBullet);
    }

    public GameObject GetDiscMesh()
    {
        return ReturnPooledObject(discMeshes, discMesh);
    }

    public GameObject GetArrowMesh()
    {
        return ReturnPooledObject(arrowMeshes, arrowMesh);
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

    public GameObject GetCharacterInvulnerabilityParticle()
    {
        return ReturnPooledObject(characterInvulnerabilityParticles, characterInvulnerabilityParticle);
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

    /// <summary>
    /// Hides every copy and moves it back under pooledObjects, as when a level restarts.
    /// </summary>
    public void DeactivateAllPooledObjects()
    {
        DeactivatePooledObjects(players);
        DeactivatePooledObjects(bots);
        DeactivatePooledObjects(survivalBots);
        DeactivatePooledObjects(ragdolls);
        DeactivatePooledObjects(headlessRagdolls);
        DeactivatePooledObjects(ragdollHeads);
        DeactivatePooledObjects(katanas);
        DeactivatePooledObjects(pistolBullets);
        DeactivatePooledObjects(arrowBullets);
        DeactivatePooledObjects(discBullets);
        DeactivatePooledObjects(mineBullets);
        DeactivatePooledObjects(bounceBullets);
        DeactivatePooledObjects(grenadeBullets);
        DeactivatePooledObjects(rocketBullets);
        DeactivatePooledObjects(discMeshes);
        DeactivatePooledObjects(arrowMeshes);
        DeactivatePooledObjects(muzzleFlashParticles);
        DeactivatePooledObjects(characterSpawnParticles);
        DeactivatePooledObjects(characterSpawnPositionParticles);
        DeactivatePooledObjects(sparkParticles);
        DeactivatePooledObjects(explosionParticles);
        DeactivatePooledObjects(mineExplosionParticles);
        DeactivatePooledObjects(bulletHitParticles);
        DeactivatePooledObjects(bloodParticles);
        DeactivatePooledObjects(bulletSmokeTrailParticles);
        DeactivatePooledObjects(characterInvulnerabilityParticles);
        DeactivatePooledObjects(pixelatedEffects);
        DeactivatePooledObjects(soundEffectControls);
    }

    private void DeactivatePooledObjects(List<GameObject> pooledObjectList)
    {
        for (int i = 0; i < pooledObjectList.Count; i++)
        {
            pooledObjectList[i].transform.SetParent(pooledObjects);
            pooledObjectList[i].SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
