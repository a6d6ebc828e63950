using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pooled room of a singleplayer level. LevelControl places the rooms, marks the spawn, end and
/// bonus rooms and opens the borders where rooms meet; GenerateRoom then fills the room with
/// enemies, props, traps and pickups from SingleplayerObjectPooler. The enemies wait inactive until
/// a player enters the room, and the bridge spikes keep the player in until they are all gone.
/// </summary>
public class SingleplayerRoom : MonoBehaviour
{
    [Header("Center Borders")]
    public GameObject northCenterBorder;
    public GameObject eastCenterBorder;
    public GameObject southCenterBorder;
    public GameObject westCenterBorder;

    [Header("Room Grid")]
    /// <summary>
    /// Objects stand on a square grid around the room centre, gridCellsFromCenter cells to each
    /// side. The default gives a 9 by 9 grid from -8 to 8 units.
    /// </summary>
    public float gridCellSize = 2.0f;
    public int gridCellsFromCenter = 4;

    [HideInInspector]
    public bool isThisSpawnRoom;
    [HideInInspector]
    public bool isThisEndRoom;
    [HideInInspector]
    public bool isThisBonusRoom;

    // The enemies still alive in this room. An eye is listed by the object of its meleeWeaponHand.
    private List<GameObject> roomEnemies = new List<GameObject>();
    private List<GameObject> roomBridgeSpikes = new List<GameObject>();
    private List<Vector3> freeGridPositions = new List<Vector3>();
    private bool roomEntered;

    // The room's trigger covers its floor, so a player walking in makes it the active room.
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            LevelControl.instance.activeRoom = gameObject;

            // The enemies wake only the first time a player comes in.
            if (!roomEntered)
            {
                roomEntered = true;
                ActivateAllRoomEnemies();
            }
        }
    }

    #region Borders

    // Each side's centre border is removed where another room lies 30 units away on that side.
    public void DisableNorthCenterBorder()
    {
        northCenterBorder.SetActive(false);
    }

    public void DisableEastCenterBorder()
    {
        eastCenterBorder.SetActive(false);
    }

    public void DisableSouthCenterBorder()
    {
        southCenterBorder.SetActive(false);
    }

    public void DisableWestCenterBorder()
    {
        westCenterBorder.SetActive(false);
    }

    #endregion

    #region Generation

    /// <summary>
    /// Fills the room for the current area. The spawn room holds only the spawn area. Every other
    /// room gets enemies, props, traps and sometimes a weapon pickup; the bonus room also gets the
    /// bonus area. Objects are activated as they are placed so the pooler hands out a new copy for
    /// the next request.
    /// </summary>
    public void GenerateRoom()
    {
        if (isThisSpawnRoom)
        {
            PlaceAtRoomCenter(SingleplayerObjectPooler.instance.GetSpawnRoomArea());
            return;
        }

        if (isThisBonusRoom)
        {
            PlaceAtRoomCenter(SingleplayerObjectPooler.instance.GetBonusRoomArea());
        }

        FillFreeGridPositions();

        // Areas run from 1 to 8 and each one adds to the room.
        int area = Mathf.Clamp(GameData.singleplayerArea, 1, 8);

        // Enemies: 2 to 3 in area 1, up to 4 to 5 in area 8.
        int numberOfEnemies = Random.Range(2, 4) + area / 3;
        for (int i = 0; i < numberOfEnemies; i++)
        {
            roomEnemies.Add(PlaceOnGrid(GetRandomEnemy(area)));
        }

        // Props
        int numberOfSolidBlocks = Random.Range(2, 5);
        for (int i = 0; i < numberOfSolidBlocks; i++)
        {
            PlaceOnGrid(SingleplayerObjectPooler.instance.GetSolidBlock());
        }
        int numberOfMovableBlocks = Random.Range(1, 4);
        for (int i = 0; i < numberOfMovableBlocks; i++)
        {
            PlaceOnGrid(SingleplayerObjectPooler.instance.GetMovableBlock());
        }
        if (Random.Range(0, 2) == 0)
        {
            PlaceOnGrid(SingleplayerObjectPooler.instance.GetExplosiveBarrel());
        }

        // Traps: 0 to 1 in area 1, up to 2 to 3 in area 8.
        int numberOfTraps = Random.Range(0, 2) + area / 4;
        for (int i = 0; i < numberOfTraps; i++)
        {
            PlaceOnGrid(GetRandomTrap());
        }

        // One room in four gets a weapon pickup.
        if (Random.Range(0, 4) == 0)
        {
            // A copy picked up in an earlier area comes back hidden until it is reset.
            PlaceOnGrid(GetRandomWeaponPickUp()).GetComponent<WeaponPickUp>().ResetWeaponPickup();
        }
    }

    /// <summary>
    /// Heavy enemies come from area 5 on, and the share of medium enemies grows with the area. Area
    /// 1 gives 90% light and 10% medium; area 8 gives 20% light, 40% medium and 40% heavy.
    /// </summary>
    GameObject GetRandomEnemy(int area)
    {
        int roll = Random.Range(0, 100);

        if (roll < (area - 4) * 10)
        {
            return SingleplayerObjectPooler.instance.GetHeavyEnemy();
        }
        else if (roll < area * 10)
        {
            return SingleplayerObjectPooler.instance.GetMediumEnemy();
        }
        return SingleplayerObjectPooler.instance.GetLightEnemy();
    }

    GameObject GetRandomTrap()
    {
        switch (Random.Range(0, 4))
        {
            case 0:
                return SingleplayerObjectPooler.instance.GetFloorSpike();
            case 1:
                return SingleplayerObjectPooler.instance.GetCeilingSpike();
            case 2:
                return SingleplayerObjectPooler.instance.GetArrowStatue();
            default:
                return SingleplayerObjectPooler.instance.GetBulletTrap();
        }
    }

    GameObject GetRandomWeaponPickUp()
    {
        switch (Random.Range(0, 5))
        {
            case 0:
                return SingleplayerObjectPooler.instance.GetKatana();
            case 1:
                return SingleplayerObjectPooler.instance.GetPistol();
            case 2:
                return SingleplayerObjectPooler.instance.GetBounce();
            case 3:
                return SingleplayerObjectPooler.instance.GetGrenade();
            default:
                return SingleplayerObjectPooler.instance.GetRocket();
        }
    }

    /// <summary>
    /// Every grid cell except the centre row and column, which stay clear as paths from the four
    /// doors to the centre, where the spawn, exit and bonus areas stand.
    /// </summary>
    void FillFreeGridPositions()
    {
        freeGridPositions.Clear();

        for (int x = -gridCellsFromCenter; x <= gridCellsFromCenter; x++)
        {
            for (int z = -gridCellsFromCenter; z <= gridCellsFromCenter; z++)
            {
                if (x != 0 && z != 0)
                {
                    freeGridPositions.Add(new Vector3(x * gridCellSize, 0.0f, z * gridCellSize));
                }
            }
        }
    }

    /// <summary>
    /// Puts the object in a random free cell, turned a random quarter turn, and takes the cell. A
    /// room places at most 17 objects on its 64 cells.
    /// </summary>
    GameObject PlaceOnGrid(GameObject newObject)
    {
        int cell = Random.Range(0, freeGridPositions.Count);
        Vector3 localPosition = freeGridPositions[cell];
        freeGridPositions.RemoveAt(cell);

        // Parented to the room, so the pooler finds the copy free again when the room is put away.
        newObject.transform.SetParent(transform);
        newObject.transform.position = transform.position + transform.rotation * localPosition;
        newObject.transform.rotation = transform.rotation * Quaternion.Euler(0.0f, Random.Range(0, 4) * 90.0f, 0.0f);
        newObject.SetActive(true);

        return newObject;
    }

    void PlaceAtRoomCenter(GameObject newObject)
    {
        newObject.transform.SetParent(transform);
        newObject.transform.position = transform.position;
        newObject.transform.rotation = transform.rotation;
        newObject.SetActive(true);
    }

    #endregion

    #region Enemies

    /// <summary>
    /// Hides the enemies placed by GenerateRoom. They stay listed and come back when a player enters
    /// the room.
    /// </summary>
    public void DeactivateAllRoomEnemies()
    {
        for (int i = 0; i < roomEnemies.Count; i++)
        {
            roomEnemies[i].SetActive(false);
        }
    }

    /// <summary>
    /// ResetEnemy gives each enemy this room and starts it a second later. The bridges are blocked
    /// while any enemy is left.
    /// </summary>
    void ActivateAllRoomEnemies()
    {
        if (roomEnemies.Count == 0)
        {
            return;
        }

        for (int i = 0; i < roomEnemies.Count; i++)
        {
            roomEnemies[i].SetActive(true);
            // An eye keeps its EnemyController below the listed object.
            roomEnemies[i].GetComponentInChildren<EnemyController>().ResetEnemy(this);
        }

        RaiseBridgeSpikes();
    }

    /// <summary>
    /// Called by an enemy as it dies. Once the last one is gone the bridges open again.
    /// </summary>
    public void RemoveEnemyFromList(GameObject enemy)
    {
        roomEnemies.Remove(enemy);

        if (roomEnemies.Count == 0)
        {
            LowerBridgeSpikes();
        }
    }

    #endregion

    #region Bridge Spikes

    /// <summary>
    /// A spike stands in each opened border, unless something on the bridge blocker spawn layers,
    /// such as the player in the doorway, is within 1 unit of it.
    /// </summary>
    void RaiseBridgeSpikes()
    {
        RaiseBridgeSpike(northCenterBorder);
        RaiseBridgeSpike(eastCenterBorder);
        RaiseBridgeSpike(southCenterBorder);
        RaiseBridgeSpike(westCenterBorder);
    }

    void RaiseBridgeSpike(GameObject border)
    {
        if (border.activeSelf)
        {
            return;
        }
        if (Physics.CheckSphere(border.transform.position, 1.0f, LevelControl.instance.layerMaskSingleplayerBridgeBlockerSpawn))
        {
            return;
        }

        GameObject newBridgeSpike = SingleplayerObjectPooler.instance.GetBridgeSpike();
        newBridgeSpike.transform.SetParent(transform);
        newBridgeSpike.transform.position = border.transform.position;
        newBridgeSpike.transform.rotation = border.transform.rotation;
        newBridgeSpike.SetActive(true);
        roomBridgeSpikes.Add(newBridgeSpike);
    }

    void LowerBridgeSpikes()
    {
        for (int i = 0; i < roomBridgeSpikes.Count; i++)
        {
            roomBridgeSpikes[i].SetActive(false);
        }
        roomBridgeSpikes.Clear();
    }

    #endregion
}
