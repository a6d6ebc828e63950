/*
 * Keeps one pool of clones for each prefab assigned in the Inspector. Awake fills each pool with a
 * fixed starting count, and one Get method per prefab hands the clones out. Each Get call returns
 * the first clone that is not active in the hierarchy and leaves it inactive, so the caller
 * activates it. If none is free, a new clone is added, so pools grow as needed.
 * DeactivateAllPooledObjects resets every pool, except that active enemies are destroyed and
 * replaced with fresh clones. The static instance is set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleplayerObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if several poolers exist, the one whose Awake ran last is the one
    /// reachable here.
    /// </summary>
    public static SingleplayerObjectPooler instance;

    /// <summary>
    /// Each list holds clones of the matching prefab field below. Awake replaces these initial
    /// lists with the ones NewPooledList builds.
    /// </summary>
    private List<GameObject> spawners = new List<GameObject>();
    private List<GameObject> characterSpawners = new List<GameObject>();
    private List<GameObject> rooms = new List<GameObject>();
    private List<GameObject> bridges = new List<GameObject>();
    private List<GameObject> spawnRoomAreas = new List<GameObject>();
    private List<GameObject> bonusRoomAreas = new List<GameObject>();
    private List<GameObject> bridgeSpikes = new List<GameObject>();
    private List<GameObject> solidBlocks = new List<GameObject>();
    private List<GameObject> movableBlocks = new List<GameObject>();
    private List<GameObject> explosiveBarrels = new List<GameObject>();
    private List<GameObject> floorSpikes = new List<GameObject>();
    private List<GameObject> ceilingSpikes = new List<GameObject>();
    private List<GameObject> arrowStatues = new List<GameObject>();
    private List<GameObject> bulletTraps = new List<GameObject>();
    private List<GameObject> lightEnemies = new List<GameObject>();
    private List<GameObject> mediumEnemies = new List<GameObject>();
    private List<GameObject> heavyEnemies = new List<GameObject>();
    private List<GameObject> katanaPickUps = new List<GameObject>();
    private List<GameObject> pistolPickUps = new List<GameObject>();
    private List<GameObject> bouncePickUps = new List<GameObject>();
    private List<GameObject> grenadePickUps = new List<GameObject>();
    private List<GameObject> rocketPickUps = new List<GameObject>();

    public AudioClip ghostSpawnAudio;
    public AudioClip levelCompletedAudio;
    /// <summary>
    /// Parent transform for every clone. Objects are reparented here when created and again on
    /// reset, so clones moved elsewhere while in use return under it.
    /// </summary>
    public Transform pooledObjects;

    [Header("Control")]
    public GameObject spawner;
    public GameObject characterSpawner;

    [Header("Level Objects")]
    public GameObject room;
    public GameObject bridge;
    public GameObject spawnRoomArea;
    public GameObject bonusRoomArea;
    public GameObject bridgeSpike;

    [Header("Level Props")]
    public GameObject solidBlock;
    public GameObject movableBlock;
    public GameObject explosiveBarrel;

    [Header("Level Traps")]
    public GameObject floorSpike;
    public GameObject ceilingSpike;
    public GameObject arrowStatue;
    public GameObject bulletTrap;

    [Header("Enemies")]
    public GameObject lightEnemy;
    public GameObject mediumEnemy;
    public GameObject heavyEnemy;

    [Header("Weapon Pick Ups")]
    public GameObject katanaPickUp;
    public GameObject pistolPickUp;
    public GameObject bouncePickUp;
    public GameObject grenadePickUp;
    public GameObject rocketPickUp;

    void Awake()
    {
        // Set before the pools are filled, in the same Awake. Scripts calling the Get methods from
        // Start therefore see full pools.
        instance = this;

        // Each count is a starting size, not a cap. For example, if all 100 solid blocks are
        // active, the next GetSolidBlock call creates a 101st clone and keeps it in the list.
        spawners = NewPooledList(spawners, 4, spawner);
        characterSpawners = NewPooledList(characterSpawners, 4, characterSpawner);
        rooms = NewPooledList(rooms, 16, room);
        bridges = NewPooledList(bridges, 30, bridge);
        spawnRoomAreas = NewPooledList(spawnRoomAreas, 1, spawnRoomArea);
        bonusRoomAreas = NewPooledList(bonusRoomAreas, 1, bonusRoomArea);
        bridgeSpikes = NewPooledList(bridgeSpikes, 4, bridgeSpike);
        solidBlocks = NewPooledList(solidBlocks, 100, solidBlock);
        movableBlocks = NewPooledList(movableBlocks, 100, movableBlock);
        explosiveBarrels = NewPooledList(explosiveBarrels, 40, explosiveBarrel);
        floorSpikes = NewPooledList(floorSpikes, 20, floorSpike);
        ceilingSpikes = NewPooledList(ceilingSpikes, 20, ceilingSpike);
        arrowStatues = NewPooledList(arrowStatues, 20, arrowStatue);
        bulletTraps = NewPooledList(bulletTraps, 20, bulletTrap);
        lightEnemies = NewPooledList(lightEnemies, 40, lightEnemy);
        mediumEnemies = NewPooledList(mediumEnemies, 40, mediumEnemy);
        heavyEnemies = NewPooledList(heavyEnemies, 40, heavyEnemy);
        katanaPickUps = NewPooledList(katanaPickUps, 5, katanaPickUp);
        pistolPickUps = NewPooledList(pistolPickUps, 5, pistolPickUp);
        bouncePickUps = NewPooledList(bouncePickUps, 5, bouncePickUp);
        grenadePickUps = NewPooledList(grenadePickUps, 5, grenadePickUp);
        rocketPickUps = NewPooledList(rocketPickUps, 5, rocketPickUp);
    }

    public GameObject GetSpawner()
    {
        return ReturnPooledObject(spawners, spawner);
    }

    public GameObject GetCharacterSpawner()
    {
        return ReturnPooledObject(characterSpawners, characterSpawner);
    }

    public GameObject GetRoom()
    {
        return ReturnPooledObject(rooms, room);
    }

    public GameObject GetBridge()
    {
        return ReturnPooledObject(bridges, bridge);
    }

    public GameObject GetSpawnRoomArea()
    {
        return ReturnPooledObject(spawnRoomAreas, spawnRoomArea);
    }

    public GameObject GetBonusRoomArea()
    {
        return ReturnPooledObject(bonusRoomAreas, bonusRoomArea);
    }

    public GameObject GetBridgeSpike()
    {
        return ReturnPooledObject(bridgeSpikes, bridgeSpike);
    }

    public GameObject GetSolidBlock()
    {
        return ReturnPooledObject(solidBlocks, solidBlock);
    }

    public GameObject GetMovableBlock()
    {
        return ReturnPooledObject(movableBlocks, movableBlock);
    }

    public GameObject GetExplosiveBarrel()
    {
        return ReturnPooledObject(explosiveBarrels, explosiveBarrel);
    }

    public GameObject GetFloorSpike()
    {
        return ReturnPooledObject(floorSpikes, floorSpike);
    }

    public GameObject GetCeilingSpike()
    {
        return ReturnPooledObject(ceilingSpikes, ceilingSpike);
    }

    public GameObject GetArrowStatue()
    {
        return ReturnPooledObject(arrowStatues, arrowStatue);
    }

    public GameObject GetBulletTrap()
    {
        return ReturnPooledObject(bulletTraps, bulletTrap);
    }

    public GameObject GetLightEnemy()
    {
        return ReturnPooledObject(lightEnemies, lightEnemy);
    }

    public GameObject GetMediumEnemy()
    {
        return ReturnPooledObject(mediumEnemies, mediumEnemy);
    }

    public GameObject GetHeavyEnemy()
    {
        return ReturnPooledObject(heavyEnemies, heavyEnemy);
    }

    public GameObject GetKatana()
    {
        return ReturnPooledObject(katanaPickUps, katanaPickUp);
    }

    public GameObject GetPistol()
    {
        return ReturnPooledObject(pistolPickUps, pistolPickUp);
    }

    public GameObject GetBounce()
    {
        return ReturnPooledObject(bouncePickUps, bouncePickUp);
    }

    public GameObject GetGrenade()
    {
        return ReturnPooledObject(grenadePickUps, grenadePickUp);
    }

    public GameObject GetRocket()
    {
        return ReturnPooledObject(rocketPickUps, rocketPickUp);
    }

    /// <summary>
    /// The incoming list is discarded and a new one is built, so the caller must store the return
    /// value, as Awake does. Clones are created inactive, which is how ReturnPooledObject
    /// recognises them as free.
    /// </summary>
    private List<GameObject> NewPooledList(List<GameObject> list, int maxPoolAmount, GameObject newPooledObject)
    {
        list = new List<GameObject>();

        for (int i = 0; i < maxPoolAmount; i++)
        {
            GameObject obj = Instantiate(newPooledObject);
            obj.transform.SetParent(pooledObjects);
            obj.SetActive(false);

            list.Add(obj);
        }

        return list;
    }

    /// <summary>
    /// Linear scan for a free clone, falling back to a new one that is appended to the pool. The
    /// result is returned still inactive and is not marked as taken. Two calls without activating
    /// the first result in between therefore return the same object.
    /// </summary>
    private GameObject ReturnPooledObject(List<GameObject> pooledObjectList, GameObject pooledObject)
    {
        for (int i = 0; i < pooledObjectList.Count; i++)
        {
            // Uses activeInHierarchy, so a clone whose own flag is on but whose parent is inactive
            // still counts as free and can be handed out.
            if (pooledObjectList[i].activeInHierarchy == false)
            {
                return pooledObjectList[i];
            }
        }

        // Growth path. The new clone is parented and disabled the same way as in NewPooledList, so
        // it behaves exactly like a prefilled one.
        GameObject newObj = Instantiate(pooledObject);
        newObj.transform.SetParent(pooledObjects);
        newObj.SetActive(false);
        pooledObjectList.Add(newObj);

        return newObj;
    }

    /// <summary>
    /// Resets every pool in one pass. Enemy pools go through DeactivatePooledEnemyObjects, which
    /// swaps out active enemies instead of just disabling them. All other pools keep their objects
    /// and only reparent and disable them.
    /// </summary>
    public void DeactivateAllPooledObjects()
    {
        DeactivatePooledObjects(spawners);
        DeactivatePooledObjects(characterSpawners);
        DeactivatePooledObjects(rooms);
        DeactivatePooledObjects(bridges);
        DeactivatePooledObjects(spawnRoomAreas);
        DeactivatePooledObjects(bonusRoomAreas);
        DeactivatePooledObjects(bridgeSpikes);
        DeactivatePooledObjects(solidBlocks);
        DeactivatePooledObjects(movableBlocks);
        DeactivatePooledObjects(explosiveBarrels);
        DeactivatePooledObjects(floorSpikes);
        DeactivatePooledObjects(ceilingSpikes);
        DeactivatePooledObjects(arrowStatues);
        DeactivatePooledObjects(bulletTraps);
        DeactivatePooledEnemyObjects(lightEnemies, lightEnemy);
        DeactivatePooledEnemyObjects(mediumEnemies, mediumEnemy);
        DeactivatePooledEnemyObjects(heavyEnemies, heavyEnemy);
        DeactivatePooledObjects(katanaPickUps);
        DeactivatePooledObjects(pistolPickUps);
        DeactivatePooledObjects(bouncePickUps);
        DeactivatePooledObjects(grenadePickUps);
        DeactivatePooledObjects(rocketPickUps);
    }

    /// <summary>
    /// Leaves the list size unchanged. Objects stay in place and only their parent and active state
    /// are reset.
    /// </summary>
    private void DeactivatePooledObjects(List<GameObject> pooledObjectList)
    {
        for (int i = 0; i < pooledObjectList.Count; i++)
        {
            // Both branches perform the same reparent and disable. Every object therefore ends
            // inactive under pooledObjects, whatever its state was before.
            if (pooledObjectList[i].activeInHierarchy == true)
            {
                pooledObjectList[i].transform.SetParent(pooledObjects);
                pooledObjectList[i].SetActive(false);
            }
            else
            {
                pooledObjectList[i].transform.SetParent(pooledObjects);
                pooledObjectList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Replaces each active enemy with a fresh clone of newObject, so the next round starts from
    /// the prefab's state rather than the one left from play.
    /// </summary>
    private void DeactivatePooledEnemyObjects(List<GameObject> pooledObjectList, GameObject newObject)
    {
        for (int i = 0; i < pooledObjectList.Count; i++)
        {
            // Checks activeSelf rather than activeInHierarchy. An enemy whose own flag is on is
            // replaced even if its parent is inactive, while inactive ones are left as they are.
            if (pooledObjectList[i].activeSelf == true)
            {
                // Unity destroys the object at the end of the frame, not immediately. The slot is
                // overwritten straight after, so the pool never returns the object being
                // destroyed.
                Destroy(pooledObjectList[i]);

                GameObject enemy = Instantiate(newObject);
                enemy.transform.SetParent(pooledObjects);
                enemy.SetActive(false);

                // Replaces the entry in place, so the pool keeps the same count. For example, 40
                // light enemies stay 40 however many were active.
                pooledObjectList[i] = enemy;
            }
        }
    }

    private void OnDestroy()
    {
        // The comparison stops a second pooler being destroyed from clearing the reference held by
        // the one that is still live.
        if (instance == this)
        {
            instance = null;
        }
    }
}
