/*
 * Rebuilds a saved custom level in the scene when this component wakes up. Awake has
 * LevelEditorData read the XML file under GameData.customDataPathLE. Each stored entry then goes
 * through LoadLevelEditorObjects, which picks a prefab from objects by the entry's type and spawns
 * it at the stored position and rotation. It names the object with GetLevelObjectName and moves it
 * under levelObjectsParent. The two switches must list the same types: an entry with no prefab
 * case spawns nothing, and a spawned type with no name case gets an empty name and a logged error.
 */
using UnityEngine;

/// <summary>
/// All three public fields must be set in the inspector, because Awake uses each of them without a
/// null check.
/// </summary>
public class CreateCustomLevel : MonoBehaviour {

    /// <summary>
    /// Reader for the level file. After Awake, its objectList holds the entries just loaded,
    /// replacing whatever the component held before.
    /// </summary>
    public LevelEditorData data;

    /// <summary>
    /// Holds one prefab reference per placeable type. If a type appears in the file but its
    /// reference is null, Instantiate throws and the rest of the level is not loaded.
    /// </summary>
    public LevelEditorObjectPooler objects;

    /// <summary>
    /// Every spawned object ends up under this transform. If it is left null, SetParent(null)
    /// leaves the objects at the scene root.
    /// </summary>
    public Transform levelObjectsParent;

    /// <summary>
    /// The load runs during Awake, so the level's objects exist before the first frame is updated.
    /// </summary>
    private void Awake () {
        LoadLevelData ();
    }

    /// <summary>
    /// Loading must finish before the loop. LoadData replaces data.objectList, so the loop walks
    /// the entries just read from disk. If the file is missing or is not valid XML for
    /// LevelEditorObjectDatabase, LoadData throws and no objects are built.
    /// </summary>
    private void LoadLevelData () {
        // This overload builds the file path from the given folder, GameData.customFileNameLE and
        // ".xml". It does not use the dataPath that LevelEditorData sets in its own Awake, so it
        // works whichever of the two components wakes first.
        data.LoadData (GameData.customDataPathLE);

        // Entries are spawned in list order. An empty list builds nothing, and duplicate entries
        // each get their own instance with the same name. Each call handles one entry and leaves
        // the list unchanged, so Count stays fixed through the loop.
        for (int i = 0; i < data.objectList.databaseList.Count; i++) {
            LoadLevelEditorObjects (data.objectList.databaseList [i]);
        }
    }

    /// <summary>
    /// Spawns one stored entry. For example, an entry with objectType crateSmall, position (2, 0,
    /// -3) and rotY 45 becomes a clone of objects.lCrateSmall at world point (2, 0, -3). It is
    /// turned 45 degrees about the Y axis, named "Crate - Small" and placed under
    /// levelObjectsParent.
    /// </summary>
    private void LoadLevelEditorObjects (LevelEditorObjectData newObject) {

        // Starting at null lets a type with no case fall through the switch and be skipped by the
        // check below. The "_" entry that stores the level name is one such type.
        GameObject obj = null;
        // The position comes straight from the entry's three floats and is used as a world-space
        // point.
        Vector3 pos = new Vector3 (newObject.posX, newObject.posY, newObject.posZ);
        // Quaternion.Euler reads the stored angles as degrees and rotates about Z, then X, then Y.
        Quaternion rot = Quaternion.Euler (newObject.rotX, newObject.rotY, newObject.rotZ);

        // There is one case per placeable type, and each pairs an enum value with one prefab field
        // by hand. Adding a type means adding a case here and a matching case in
        // GetLevelObjectName.
        switch (newObject.objectType) {
            case GameData.LevelEditorObjects.spawn :
                obj = Instantiate (objects.lSpawn, pos, rot);
                break;
            case GameData.LevelEditorObjects.groundLarge :
                obj = Instantiate (objects.lGroundLarge, pos, rot);
                break;
            case GameData.LevelEditorObjects.groundSmall :
                obj = Instantiate (objects.lGroundSmall, pos, rot);
                break;
            case GameData.LevelEditorObjects.stairsLarge :
                obj = Instantiate (objects.lStairsLarge, pos, rot);
                break;
            case GameData.LevelEditorObjects.stairsSmall :
                obj = Instantiate (objects.lStairsSmall, pos, rot);
                break;
            case GameData.LevelEditorObjects.barricade :
                obj = Instantiate (objects.lBarricade, pos, rot);
                break;
            case GameData.LevelEditorObjects.barrier :
                obj = Instantiate (objects.lBarrier, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalBeam :
                obj = Instantiate (objects.lMetalBeam, pos, rot);
                break;
            case GameData.LevelEditorObjects.concreteWallHighLong :
                obj = Instantiate (objects.lConcreteWallHighLong, pos, rot);
                break;
            case GameData.LevelEditorObjects.concreteWallHighSingle :
                obj = Instantiate (objects.lConcreteWallHighSingle, pos, rot);
                break;
            case GameData.LevelEditorObjects.concreteWallLowLong :
                obj = Instantiate (objects.lConcreteWallLowLong, pos, rot);
                break;
            case GameData.LevelEditorObjects.concreteWallLowSingle :
                obj = Instantiate (objects.lConcreteWallLowSingle, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalWallHighLong :
                obj = Instantiate (objects.lMetalWallHighLong, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle1 :
                obj = Instantiate (objects.lMetalWallHighSingle1, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle2 :
                obj = Instantiate (objects.lMetalWallHighSingle2, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalWallLowLong :
                obj = Instantiate (objects.lMetalWallLowLong, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalWallLowSingle :
                obj = Instantiate (objects.lMetalWallLowSingle, pos, rot);
                break;
            case GameData.LevelEditorObjects.tubeFixed :
                obj = Instantiate (objects.lTubeFixed, pos, rot);
                break;
            case GameData.LevelEditorObjects.tubeLoose :
                obj = Instantiate (objects.lTubeLoose, pos, rot);
                break;
            case GameData.LevelEditorObjects.undergroundPipeLarge :
                obj = Instantiate (objects.lUndergroundPipeLarge, pos, rot);
                break;
            case GameData.LevelEditorObjects.undergroundPipeSmall :
                obj = Instantiate (objects.lUndergroundPipeSmall, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalFenceStraight:
                obj = Instantiate (objects.lMetalFenceStraight, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalFenceCorner :
                obj = Instantiate (objects.lMetalFenceCorner, pos, rot);
                break;
            case GameData.LevelEditorObjects.stoneFenceStraight :
                obj = Instantiate (objects.lStoneFenceStraight, pos, rot);
                break;
            case GameData.LevelEditorObjects.stoneFenceCorner :
                obj = Instantiate (objects.lStoneFenceCorner, pos, rot);
                break;
            case GameData.LevelEditorObjects.stoneFenceEnd :
                obj = Instantiate (objects.lStoneFenceEnd, pos, rot);
                break;
            case GameData.LevelEditorObjects.woodenFenceStraight :
                obj = Instantiate (objects.lWoodenFenceStraight, pos, rot);
                break;
            case GameData.LevelEditorObjects.woodenFenceCorner :
                obj = Instantiate (objects.lWoodenFenceCorner, pos, rot);
                break;
            case GameData.LevelEditorObjects.woodenSpikedFenceStraight :
                obj = Instantiate (objects.lWoodenSpikedFenceStraight, pos, rot);
                break;
            case GameData.LevelEditorObjects.stonePillarLarge :
                obj = Instantiate (objects.lStonePillarLarge, pos, rot);
                break;
            case GameData.LevelEditorObjects.stonePillarSmall :
                obj = Instantiate (objects.lStonePillarSmall, pos, rot);
                break;
            case GameData.LevelEditorObjects.debrisRocksLarge :
                obj = Instantiate (objects.lDebrisRocksLarge, pos, rot);
                break;
            case GameData.LevelEditorObjects.debrisRocksSmall :
                obj = Instantiate (objects.lDebrisRocksSmall, pos, rot);
                break;
            case GameData.LevelEditorObjects.coneTree :
                obj = Instantiate (objects.lConeTree, pos, rot);
                break;
            case GameData.LevelEditorObjects.cubeTree :
                obj = Instantiate (objects.lCubeTree, pos, rot);
                break;
            case GameData.LevelEditorObjects.pineTree :
                obj = Instantiate (objects.lPineTree, pos, rot);
                break;
            case GameData.LevelEditorObjects.willowTree :
                obj = Instantiate (objects.lWillowTree, pos, rot);
                break;
            case GameData.LevelEditorObjects.treeTrunk :
                obj = Instantiate (objects.lTreeTrunk, pos, rot);
                break;
            case GameData.LevelEditorObjects.bench :
                obj = Instantiate (objects.lBench, pos, rot);
                break;
            case GameData.LevelEditorObjects.bin :
                obj = Instantiate (objects.lBin, pos, rot);
                break;
            case GameData.LevelEditorObjects.bucket :
                obj = Instantiate (objects.lBucket, pos, rot);
                break;
            case GameData.LevelEditorObjects.chair :
                obj = Instantiate (objects.lChair, pos, rot);
                break;
            case GameData.LevelEditorObjects.shoeRack :
                obj = Instantiate (objects.lShoeRack, pos, rot);
                break;
            case GameData.LevelEditorObjects.woodenDummy :
                obj = Instantiate (objects.lWoodenDummy, pos, rot);
                break;
            case GameData.LevelEditorObjects.shrine :
                obj = Instantiate (objects.lShrine, pos, rot);
                break;
            case GameData.LevelEditorObjects.crateLarge :
                obj = Instantiate (objects.lCrateLarge, pos, rot);
                break;
            case GameData.LevelEditorObjects.crateSmall :
                obj = Instantiate (objects.lCrateSmall, pos, rot);
                break;
            case GameData.LevelEditorObjects.generator :
                obj = Instantiate (objects.lGenerator, pos, rot);
                break;
            case GameData.LevelEditorObjects.girder :
                obj = Instantiate (objects.lGirder, pos, rot);
                break;
            case GameData.LevelEditorObjects.metalPillar :
                obj = Instantiate (objects.lMetalPillar, pos, rot);
                  break;
            case GameData.LevelEditorObjects.lightStickLong :
                obj = Instantiate (objects.lLightStickLong, pos, rot);
                break;
            case GameData.LevelEditorObjects.lightStickShort :
                obj = Instantiate (objects.lLightStickShort, pos, rot);
                break;
            case GameData.LevelEditorObjects.boulder :
                obj = Instantiate (objects.lBoulder, pos, rot);
                break;
            case GameData.LevelEditorObjects.bush :
                obj = Instantiate (objects.lBush, pos, rot);
                break;
            case GameData.LevelEditorObjects.arrowStatue :
                obj = Instantiate (objects.lArrowStatue, pos, rot);
                break;
            case GameData.LevelEditorObjects.bearTrap :
                obj = Instantiate (objects.lBearTrap, pos, rot);
                break;
            case GameData.LevelEditorObjects.explosiveBarrel :
                obj = Instantiate (objects.lExplosiveBarrel, pos, rot);
                break;
            case GameData.LevelEditorObjects.fireTrap :
                obj = Instantiate (objects.lFireTrap, pos, rot);
                break;
            case GameData.LevelEditorObjects.floorSpikes :
                obj = Instantiate (objects.lFloorSpikes, pos, rot);
                break;
            case GameData.LevelEditorObjects.pushBlock :
                // Push blocks are the only case created under ObjectPooler.instance.pooledObjects,
                // so ObjectPooler.instance must already exist at this point. The SetParent below
                // then moves them under levelObjectsParent like every other object and keeps the
                // world position given here.
                obj = Instantiate (objects.lPushBlock, pos, rot, ObjectPooler.instance.pooledObjects);
                break;
            case GameData.LevelEditorObjects.rockCrusher :
                obj = Instantiate (objects.lRockCrusher, pos, rot);
                break;
            case GameData.LevelEditorObjects.katanaPickUp :
                obj = Instantiate (objects.lKatanaPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.pistolBulletPickUp :
                obj = Instantiate (objects.lPistolBulletPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.arrowBulletPickUp :
                obj = Instantiate (objects.lArrowBulletPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.bounceBulletPickUp :
                obj = Instantiate (objects.lBounceBulletPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.discBulletPickUp :
                obj = Instantiate (objects.lDiscBulletPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.grenadeBulletPickUp :
                obj = Instantiate (objects.lGrenadeBulletPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.mineBulletPickUp :
                obj = Instantiate (objects.lMineBulletPickUp, pos, rot);
                break;
            case GameData.LevelEditorObjects.rocketBulletPickUp :
                obj = Instantiate (objects.lRocketBulletPickUp, pos, rot);
                break;
        }

        // Null here means the type had no case above. Such entries are dropped before any name
        // lookup, so no error is logged for them.
        if (obj != null) {
            // Without this, the clone keeps Unity's default name: the prefab name followed by
            // "(Clone)".
            obj.name = GetLevelObjectName (newObject.objectType);
            // By default SetParent keeps the world position and rotation. The stored values
            // therefore stay world-space even if levelObjectsParent is moved or rotated.
            obj.transform.SetParent (levelObjectsParent);
        }
    }

    /// <summary>
    /// Maps a type to the display name given to its spawned object. It is called only after an
    /// instantiate case has matched, so the types that reach it are the ones listed in the first
    /// switch.
    /// </summary>
    private string GetLevelObjectName (GameData.LevelEditorObjects newObjectType) {
        // Stays empty for any type without a case below, and the caller then assigns that empty
        // string as the object name.
        string objectName = string.Empty;

        // Variants of one kind share a "Kind - Variant" label; for example, groundLarge gives
        // "Ground - Large" and groundSmall gives "Ground - Small".
        switch (newObjectType) {
            case GameData.LevelEditorObjects.spawn :
                objectName = "Spawn";
                break;
            case GameData.LevelEditorObjects.groundLarge :
                objectName = "Ground - Large";
                break;
            case GameData.LevelEditorObjects.groundSmall :
                objectName = "Ground - Small";
                break;
            case GameData.LevelEditorObjects.stairsLarge :
                objectName = "Stairs - Large";
                break;
            case GameData.LevelEditorObjects.stairsSmall :
                objectName = "Stairs - Small";
                break;
            case GameData.LevelEditorObjects.barricade :
                objectName = "Barricade";
                break;
            case GameData.LevelEditorObjects.barrier :
                objectName = "Barrier";
                break;
            case GameData.LevelEditorObjects.metalBeam :
                objectName = "Metal Beam";
                break;
            case GameData.LevelEditorObjects.concreteWallHighLong :
                objectName = "Concrete Wall - High and Long";
                break;
            case GameData.LevelEditorObjects.concreteWallHighSingle :
                objectName = "Concrete Wall - High and Single";
                break;
            case GameData.LevelEditorObjects.concreteWallLowLong :
                objectName = "Concrete Wall - Low and Long";
                break;
            case GameData.LevelEditorObjects.concreteWallLowSingle :
                objectName = "Concrete Wall - Low and Single";
                break;
            case GameData.LevelEditorObjects.metalWallHighLong :
                objectName = "Metal Wall - High and Long";
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle1 :
                objectName = "Metal Wall - High and Single 1";
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle2 :
                objectName = "Metal Wall - High and Single 2";
                break;
            case GameData.LevelEditorObjects.metalWallLowLong :
                objectName = "Metal Wall - Low and Long";
                break;
            case GameData.LevelEditorObjects.metalWallLowSingle :
                objectName = "Metal Wall - Low and Single";
                break;
            case GameData.LevelEditorObjects.tubeFixed :
                objectName = "Tube - Fixed";
                break;
            case GameData.LevelEditorObjects.tubeLoose :
                objectName = "Tube - Loose";
                break;
            case GameData.LevelEditorObjects.undergroundPipeLarge :
                objectName = "Underground Pipe - Large";
                break;
            case GameData.LevelEditorObjects.undergroundPipeSmall :
                objectName = "Underground Pipe - Small";
                break;
            case GameData.LevelEditorObjects.metalFenceStraight:
                objectName = "Metal Fence - Straight";
                break;
            case GameData.LevelEditorObjects.metalFenceCorner :
                objectName = "Metal Fence - Corner";
                break;
            case GameData.LevelEditorObjects.stoneFenceStraight :
                objectName = "Stone Fence - Straight";
                break;
            case GameData.LevelEditorObjects.stoneFenceCorner :
                objectName = "Stone Fence - Corner";
                break;
            case GameData.LevelEditorObjects.stoneFenceEnd :
                objectName = "Stone Fence - End";
                break;
            case GameData.LevelEditorObjects.woodenFenceStraight :
                objectName = "Wooden Fence - Straight";
                break;
            case GameData.LevelEditorObjects.woodenFenceCorner :
                objectName = "Wooden Fence - Corner";
                break;
            case GameData.LevelEditorObjects.woodenSpikedFenceStraight :
                objectName = "Wooden Spiked Fence - Straight";
                break;
            case GameData.LevelEditorObjects.stonePillarLarge :
                objectName = "Stone Pillar - Large";
                break;
            case GameData.LevelEditorObjects.stonePillarSmall :
                objectName = "Stone Pillar - Small";
                break;
            case GameData.LevelEditorObjects.debrisRocksLarge :
                objectName = "Debris Rocks - Large";
                break;
            case GameData.LevelEditorObjects.debrisRocksSmall :
                objectName = "Debris Rocks - Small";
                break;
            case GameData.LevelEditorObjects.coneTree :
                objectName = "Cone Tree";
                break;
            case GameData.LevelEditorObjects.cubeTree :
                objectName = "Cube Tree";
                break;
            case GameData.LevelEditorObjects.pineTree :
                objectName = "Pine Tree";
                break;
            case GameData.LevelEditorObjects.willowTree :
                objectName = "Willow Tree";
                break;
            case GameData.LevelEditorObjects.treeTrunk :
                objectName = "Tree Trunk";
                break;
            case GameData.LevelEditorObjects.bench :
                objectName = "Bench";
                break;
            case GameData.LevelEditorObjects.bin :
                objectName = "Bin";
                break;
            case GameData.LevelEditorObjects.bucket :
                objectName = "Bucket";
                break;
            case GameData.LevelEditorObjects.chair :
                objectName = "Chair";
                break;
            case GameData.LevelEditorObjects.shoeRack :
                objectName = "Shoe Rack";
                break;
            case GameData.LevelEditorObjects.woodenDummy :
                objectName = "Wooden Dummy";
                break;
            case GameData.LevelEditorObjects.shrine :
                objectName = "Shrine";
                break;
            case GameData.LevelEditorObjects.crateLarge :
                objectName = "Crate - Large";
                break;
            case GameData.LevelEditorObjects.crateSmall :
                objectName = "Crate - Small";
                break;
            case GameData.LevelEditorObjects.generator :
                objectName = "Generator";
                break;
            case GameData.LevelEditorObjects.girder :
                objectName = "Girder";
                break;
            case GameData.LevelEditorObjects.metalPillar :
                objectName = "Metal Pillar";
                break;
            case GameData.LevelEditorObjects.lightStickLong :
                objectName = "Light Stick - Long";
                break;
            case GameData.LevelEditorObjects.lightStickShort :
                objectName = "Light Stick - Tall";
                break;
            case GameData.LevelEditorObjects.boulder :
                objectName = "Boulder";
                break;
            case GameData.LevelEditorObjects.bush :
                objectName = "Bush";
                break;
            case GameData.LevelEditorObjects.arrowStatue :
                objectName = "Arrow Statue";
                break;
            case GameData.LevelEditorObjects.bearTrap :
                objectName = "Bear Trap";
                break;
            case GameData.LevelEditorObjects.explosiveBarrel :
                objectName = "Explosive Barrel";
                break;
            case GameData.LevelEditorObjects.fireTrap :
                objectName = "Fire Trap";
                break;
            case GameData.LevelEditorObjects.floorSpikes :
                objectName = "Floor Spikes";
                break;
            case GameData.LevelEditorObjects.pushBlock :
                objectName = "Push Block";
                break;
            case GameData.LevelEditorObjects.rockCrusher :
                objectName = "Rock Crusher";
                break;
            case GameData.LevelEditorObjects.katanaPickUp :
                objectName = "Katana Pick Up";
                break;
            case GameData.LevelEditorObjects.pistolBulletPickUp :
                objectName = "Pistol Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.arrowBulletPickUp :
                objectName = "Arrow Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.bounceBulletPickUp :
                objectName = "Bounce Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.discBulletPickUp :
                objectName = "Disc Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.grenadeBulletPickUp :
                objectName = "Grenade Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.mineBulletPickUp :
                objectName = "Mine Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.rocketBulletPickUp :
                objectName = "Rocket Bullet Pick Up";
                break;
            // Reached for any type without a case, including "_". The error is only logged and no
            // exception is thrown, so the method still returns an empty name.
            default :
                Debug.LogError ("This code should not be reached");
                break;
        }

        return objectName;
    }
}
