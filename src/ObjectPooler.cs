/*
 * Builds one list of inactive copies per character, weapon and effect prefab in Awake and hands
 * them out through the Get methods. Player and bot copies are looked up by number in fixed lists
 * of four. Every other Get goes through ReturnPooledObject, which finds an inactive copy, remakes
 * destroyed ones it passes and appends a copy when none is free. NewPooledList and
 * ReturnPooledObject are static and take list, prefab and parent as arguments, which is how
 * NetworkObjectPooler uses them for lists of its own. DeactivateAllPooledObjects walks every list
 * to move each copy back under pooledObjects and hide it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps hidden copies of the characters, weapons, bullets and effects under pooledObjects and hands
/// out one that is free. Players and bots have one copy per number.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Static access point set in Awake. A second ObjectPooler's Awake would overwrite it, and
    /// OnDestroy only resets it while it still refers to this component.
    /// </summary>
    public static ObjectPooler instance;

    /// <summary>
    /// Filled once with four copies and only ever indexed, never grown, because GetPlayer and
    /// GetBot do not go through ReturnPooledObject; the same holds for bots.
    /// </summary>
    private List<GameObject> players = new List<GameObject>();
    private List<GameObject> bots = new List<GameObject>();
    /// <summary>
    /// Grows on demand like the lists below it, so its length is the number of copies made so far.
    /// </summary>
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

    /// <summary>
    /// Parent for every copy made here. DeactivatePooledObjects also moves copies back here after
    /// callers have reparented them elsewhere.
    /// </summary>
    public Transform pooledObjects;

    /// <summary>
    /// Each prefab is only copied with Instantiate and never handed out itself. An unassigned one
    /// makes Instantiate throw when Awake builds its list.
    /// </summary>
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

    /// <summary>
    /// The counts below are starting sizes. Every list except players and bots can grow past its
    /// count, e.g. a sixth explosion particle is made when all five are active.
    /// </summary>
    void Awake()
    {
        // Every prefab field and pooledObjects must be assigned before this runs.
        instance = this;

        // Four player copies and four bot copies give valid numbers 0 to 3 for GetPlayer and
        // GetBot.
        players = NewPooledList(4, player, pooledObjects);
        bots = NewPooledList(4, bot, pooledObjects);
        // The largest character pool. More copies are appended only when all twenty are active at
        // once.
        survivalBots = NewPooledList(20, survivalBot, pooledObjects);
        ragdolls = NewPooledList(10, ragdoll, pooledObjects);
        headlessRagdolls = NewPooledList(5, headlessRagdoll, pooledObjects);
        ragdollHeads = NewPooledList(5, ragdollHead, pooledObjects);
        katanas = NewPooledList(8, katana, pooledObjects);
        pistolBullets = NewPooledList(20, pistolBullet, pooledObjects);
        arrowBullets = NewPooledList(20, arrowBullet, pooledObjects);
        discBullets = NewPooledList(20, discBullet, pooledObjects);
        mineBullets = NewPooledList(10, mineBullet, pooledObjects);
        bounceBullets = NewPooledList(20, bounceBullet, pooledObjects);
        grenadeBullets = NewPooledList(10, grenadeBullet, pooledObjects);
        rocketBullets = NewPooledList(10, rocketBullet, pooledObjects);
        discMeshes = NewPooledList(10, discMesh, pooledObjects);
        arrowMeshes = NewPooledList(10, arrowMesh, pooledObjects);
        muzzleFlashParticles = NewPooledList(10, muzzleFlashParticle, pooledObjects);
        characterSpawnParticles = NewPooledList(4, characterSpawnParticle, pooledObjects);
        characterSpawnPositionParticles = NewPooledList(4, characterSpawnPositionParticle, pooledObjects);
        sparkParticles = NewPooledList(10, sparkParticle, pooledObjects);
        explosionParticles = NewPooledList(5, explosionParticle, pooledObjects);
        mineExplosionParticles = NewPooledList(5, mineExplosionParticle, pooledObjects);
        bulletHitParticles = NewPooledList(10, bulletHitParticle, pooledObjects);
        bloodParticles = NewPooledList(10, bloodParticle, pooledObjects);
        bulletSmokeTrailParticles = NewPooledList(10, bulletSmokeTrailParticle, pooledObjects);
        characterInvulnerabilityParticles = NewPooledList(4, characterInvulnerabilityParticle, pooledObjects);
        pixelatedEffects = NewPooledList(4, pixelatedEffect, pooledObjects);
        soundEffectControls = NewPooledList(20, soundEffectControl, pooledObjects);
    }

    /// <summary>
    /// Each player number has its own copy, handed out whether or not it is active.
    /// </summary>
    public GameObject GetPlayer(int playerNumber)
    {
        // A number below 0, or of 4 or more, makes the list indexer throw
        // ArgumentOutOfRangeException, e.g. GetPlayer(4) with the four copies Awake makes.
        return players[playerNumber];
    }

    /// <summary>
    /// Each bot number has its own copy, handed out whether or not it is active.
    /// </summary>
    public GameObject GetBot(int botNumber)
    {
        // Uses the same fixed lookup as GetPlayer over the four bot copies, so calling it twice
        // with one number yields the same object rather than a second bot.
        return bots[botNumber];
    }

    public GameObject GetSurvivalBot()
    {
        // A survival bot is free here only while it is inactive. Activating it is what keeps the
        // next call from returning the same copy.
        return ReturnPooledObject(survivalBots, survivalBot, pooledObjects);
    }

    public GameObject GetRagdoll()
    {
        return ReturnPooledObject(ragdolls, ragdoll, pooledObjects);
    }

    public GameObject GetHeadlessRagdoll()
    {
        return ReturnPooledObject(headlessRagdolls, headlessRagdoll, pooledObjects);
    }

    public GameObject GetRagdollHead()
    {
        return ReturnPooledObject(ragdollHeads, ragdollHead, pooledObjects);
    }

    public GameObject GetKatana()
    {
        return ReturnPooledObject(katanas, katana, pooledObjects);
    }

    public GameObject GetPistolBullet()
    {
        return ReturnPooledObject(pistolBullets, pistolBullet, pooledObjects);
    }

    public GameObject GetArrowBullet()
    {
        return ReturnPooledObject(arrowBullets, arrowBullet, pooledObjects);
    }

    public GameObject GetDiscBullet()
    {
        return ReturnPooledObject(discBullets, discBullet, pooledObjects);
    }

    public GameObject GetMineBullet()
    {
        return ReturnPooledObject(mineBullets, mineBullet, pooledObjects);
    }

    public GameObject GetBounceBullet()
    {
        return ReturnPooledObject(bounceBullets, bounceBullet, pooledObjects);
    }

    public GameObject GetGrenadeBullet()
    {
        return ReturnPooledObject(grenadeBullets, grenadeBullet, pooledObjects);
    }

    public GameObject GetRocketBullet()
    {
        return ReturnPooledObject(rocketBullets, rocketBullet, pooledObjects);
    }

    public GameObject GetDiscMesh()
    {
        return ReturnPooledObject(discMeshes, discMesh, pooledObjects);
    }

    public GameObject GetArrowMesh()
    {
        return ReturnPooledObject(arrowMeshes, arrowMesh, pooledObjects);
    }

    public GameObject GetMuzzleFlashParticle()
    {
        return ReturnPooledObject(muzzleFlashParticles, muzzleFlashParticle, pooledObjects);
    }

    public GameObject GetCharacterSpawnParticle()
    {
        return ReturnPooledObject(characterSpawnParticles, characterSpawnParticle, pooledObjects);
    }

    public GameObject GetCharacterSpawnPositionParticle()
    {
        return ReturnPooledObject(characterSpawnPositionParticles, characterSpawnPositionParticle, pooledObjects);
    }

    public GameObject GetSparkParticle()
    {
        return ReturnPooledObject(sparkParticles, sparkParticle, pooledObjects);
    }

    public GameObject GetExplosionParticle()
    {
        return ReturnPooledObject(explosionParticles, explosionParticle, pooledObjects);
    }

    public GameObject GetMineExplosionParticle()
    {
        return ReturnPooledObject(mineExplosionParticles, mineExplosionParticle, pooledObjects);
    }

    public GameObject GetBulletHitParticle()
    {
        return ReturnPooledObject(bulletHitParticles, bulletHitParticle, pooledObjects);
    }

    public GameObject GetBloodParticle()
    {
        return ReturnPooledObject(bloodParticles, bloodParticle, pooledObjects);
    }

    public GameObject GetBulletSmokeTrailParticle()
    {
        return ReturnPooledObject(bulletSmokeTrailParticles, bulletSmokeTrailParticle, pooledObjects);
    }

    /// <summary>
    /// This effect has no list in NetworkObjectPooler, so it is only available from this pooler.
    /// </summary>
    public GameObject GetCharacterInvulnerabilityParticle()
    {
        return ReturnPooledObject(characterInvulnerabilityParticles, characterInvulnerabilityParticle, pooledObjects);
    }

    public GameObject GetPixelatedEffect()
    {
        return ReturnPooledObject(pixelatedEffects, pixelatedEffect, pooledObjects);
    }

    public GameObject GetSoundEffectControl()
    {
        return ReturnPooledObject(soundEffectControls, soundEffectControl, pooledObjects);
    }

    /// <summary>
    /// Shared with NetworkObjectPooler: a list of inactive copies of the prefab under the parent.
    /// </summary>
    public static List<GameObject> NewPooledList(int maxPoolAmount, GameObject newPooledObject, Transform parent)
    {
        // The count is only the starting size. A count of zero or less skips the loop and gives an
        // empty list, which ReturnPooledObject then fills one copy per request.
        List<GameObject> list = new List<GameObject>();

        for (int i = 0; i < maxPoolAmount; i++)
        {
            // NewPooledObject hides each copy before it is added, so every entry starts out free.
            list.Add(NewPooledObject(newPooledObject, parent));
        }

        return list;
    }

    /// <summary>
    /// Returns the first inactive copy without activating it; the caller activates it. When every
    /// copy is in use the pool grows by one. A copy that was destroyed (network bullets destroy
    /// themselves) is made anew in its place.
    /// </summary>
    public static GameObject ReturnPooledObject(List<GameObject> pooledObjectList, GameObject pooledObject, Transform parent)
    {
        // Scanning from index 0 means the lowest free slot is reused first. The loop returns at
        // the first free copy, so slots after it are not checked for destruction on that call.
        for (int i = 0; i < pooledObjectList.Count; i++)
        {
            // The bool conversion of UnityEngine.Object is false for null and for an object
            // already destroyed, so this catches slots whose copy was destroyed while still
            // listed.
            if (!pooledObjectList[i])
            {
                // The remade copy is inactive, so the check below returns it straight away.
                pooledObjectList[i] = NewPooledObject(pooledObject, parent);
            }
            // activeInHierarchy is also false for a copy that is active itself but sits under an
            // inactive parent, so such a copy counts as free too.
            if (pooledObjectList[i].activeInHierarchy == false)
            {
                return pooledObjectList[i];
            }
        }

        // Reached only when every listed copy is active. No code here removes entries, so e.g. 20
        // pistol bullets become 21 and stay 21.
        GameObject newObj = NewPooledObject(pooledObject, parent);
        pooledObjectList.Add(newObj);

        return newObj;
    }

    private static GameObject NewPooledObject(GameObject pooledObject, Transform parent)
    {
        // Instantiate is given no parent, and SetParent then keeps the copy's world position. A
        // prefab saved active runs its components' Awake and OnEnable here, before
        // SetActive(false) hides it.
        GameObject obj = Instantiate(pooledObject);
        obj.transform.SetParent(parent);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Hides every copy and moves it back under pooledObjects, as when a level restarts.
    /// </summary>
    public void DeactivateAllPooledObjects()
    {
        // Covers every list of this pooler, players and bots included, but not the lists
        // NetworkObjectPooler keeps.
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
            // Moving the copy back under pooledObjects first undoes parenting done by callers. A
            // copy left under another object then no longer moves with it or is destroyed with it.
            pooledObjectList[i].transform.SetParent(pooledObjects);
            // A copy made inactive here is free again for ReturnPooledObject. Players and bots are
            // simply hidden until they are looked up again.
            pooledObjectList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Leaves instance null once this pooler is gone, unless another ObjectPooler has since taken
    /// the slot.
    /// </summary>
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
