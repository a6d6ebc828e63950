/*
 * Holds inspector-assigned GameObject references for every placeable object and has no behaviour
 * of its own. The fields come in two parallel sets under Level Editor and Level headers. Each set
 * has six groups: core pieces, three prop groups, traps and weapon pick-ups. Every field in one
 * set has a twin with the same suffix in the other, for example leBench and lBench, which gives 69
 * references per set.
 */
using UnityEngine;

public class LevelEditorObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Five core pieces: the spawn, large and small ground, and large and small stairs.
    /// </summary>
    [Header("Level Editor Core Objects")]
    public GameObject leSpawn;
    public GameObject leGroundLarge;
    public GameObject leGroundSmall;
    public GameObject leStairsLarge;
    public GameObject leStairsSmall;

    /// <summary>
    /// Sixteen entries, including two distinct high single metal walls numbered 1 and 2.
    /// </summary>
    [Header("Level Editor Prop 1 Objects")]
    public GameObject leBarricade;
    public GameObject leBarrier;
    public GameObject leMetalBeam;
    public GameObject leConcreteWallHighLong;
    public GameObject leConcreteWallHighSingle;
    public GameObject leConcreteWallLowLong;
    public GameObject leConcreteWallLowSingle;
    public GameObject leMetalWallHighLong;
    public GameObject leMetalWallHighSingle1;
    public GameObject leMetalWallHighSingle2;
    public GameObject leMetalWallLowLong;
    public GameObject leMetalWallLowSingle;
    public GameObject leTubeFixed;
    public GameObject leTubeLoose;
    public GameObject leUndergroundPipeLarge;
    public GameObject leUndergroundPipeSmall;

    /// <summary>
    /// Seventeen entries covering fences, pillars, debris rocks, trees and a tree trunk.
    /// </summary>
    [Header("Level Editor Prop 2 Objects")]
    public GameObject leMetalFenceStraight;
    public GameObject leMetalFenceCorner;
    public GameObject leStoneFenceStraight;
    public GameObject leStoneFenceCorner;
    public GameObject leStoneFenceEnd;
    public GameObject leWoodenFenceStraight;
    public GameObject leWoodenFenceCorner;
    public GameObject leWoodenSpikedFenceStraight;
    public GameObject leStonePillarLarge;
    public GameObject leStonePillarSmall;
    public GameObject leDebrisRocksLarge;
    public GameObject leDebrisRocksSmall;
    public GameObject leConeTree;
    public GameObject leCubeTree;
    public GameObject lePineTree;
    public GameObject leWillowTree;
    public GameObject leTreeTrunk;

    /// <summary>
    /// Sixteen entries of smaller props such as furniture, crates, pillars, light sticks, a boulder
    /// and a bush.
    /// </summary>
    [Header("Level Editor Prop 3 Objects")]
    public GameObject leBench;
    public GameObject leBin;
    public GameObject leBucket;
    public GameObject leChair;
    public GameObject leShoeRack;
    public GameObject leWoodenDummy;
    public GameObject leShrine;
    public GameObject leCrateLarge;
    public GameObject leCrateSmall;
    public GameObject leGenerator;
    public GameObject leGirder;
    public GameObject leMetalPillar;
    public GameObject leLightStickLong;
    public GameObject leLightStickShort;
    public GameObject leBoulder;
    public GameObject leBush;

    /// <summary>
    /// Seven trap objects.
    /// </summary>
    [Header("Level Editor Trap Objects")]
    public GameObject leArrowStatue;
    public GameObject leBearTrap;
    public GameObject leExplosiveBarrel;
    public GameObject leFireTrap;
    public GameObject leFloorSpikes;
    public GameObject lePushBlock;
    public GameObject leRockCrusher;

    /// <summary>
    /// Eight weapon pick-ups: one katana and seven bullet pick-ups.
    /// </summary>
    [Header("Level Editor Weapon Objects")]
    public GameObject leKatanaPickUp;
    public GameObject lePistolBulletPickUp;
    public GameObject leArrowBulletPickUp;
    public GameObject leBounceBulletPickUp;
    public GameObject leDiscBulletPickUp;
    public GameObject leGrenadeBulletPickUp;
    public GameObject leMineBulletPickUp;
    public GameObject leRocketBulletPickUp;

    /// <summary>
    /// Mirrors the Level Editor Core group field for field, and the Level groups below do the same
    /// for each of their Level Editor counterparts.
    /// </summary>
    [Header("Level Core Objects")]
    public GameObject lSpawn;
    public GameObject lGroundLarge;
    public GameObject lGroundSmall;
    public GameObject lStairsLarge;
    public GameObject lStairsSmall;

    /// <summary>
    /// Sixteen entries matching the Level Editor Prop 1 group.
    /// </summary>
    [Header("Level Prop 1 Objects")]
    public GameObject lBarricade;
    public GameObject lBarrier;
    public GameObject lMetalBeam;
    public GameObject lConcreteWallHighLong;
    public GameObject lConcreteWallHighSingle;
    public GameObject lConcreteWallLowLong;
    public GameObject lConcreteWallLowSingle;
    public GameObject lMetalWallHighLong;
    public GameObject lMetalWallHighSingle1;
    public GameObject lMetalWallHighSingle2;
    public GameObject lMetalWallLowLong;
    public GameObject lMetalWallLowSingle;
    public GameObject lTubeFixed;
    public GameObject lTubeLoose;
    public GameObject lUndergroundPipeLarge;
    public GameObject lUndergroundPipeSmall;

    /// <summary>
    /// Seventeen entries matching the Level Editor Prop 2 group.
    /// </summary>
    [Header("Level Prop 2 Objects")]
    public GameObject lMetalFenceStraight;
    public GameObject lMetalFenceCorner;
    public GameObject lStoneFenceStraight;
    public GameObject lStoneFenceCorner;
    public GameObject lStoneFenceEnd;
    public GameObject lWoodenFenceStraight;
    public GameObject lWoodenFenceCorner;
    public GameObject lWoodenSpikedFenceStraight;
    public GameObject lStonePillarLarge;
    public GameObject lStonePillarSmall;
    public GameObject lDebrisRocksLarge;
    public GameObject lDebrisRocksSmall;
    public GameObject lConeTree;
    public GameObject lCubeTree;
    public GameObject lPineTree;
    public GameObject lWillowTree;
    public GameObject lTreeTrunk;

    /// <summary>
    /// Sixteen entries matching the Level Editor Prop 3 group.
    /// </summary>
    [Header("Level Prop 3 Objects")]
    public GameObject lBench;
    public GameObject lBin;
    public GameObject lBucket;
    public GameObject lChair;
    public GameObject lShoeRack;
    public GameObject lWoodenDummy;
    public GameObject lShrine;
    public GameObject lCrateLarge;
    public GameObject lCrateSmall;
    public GameObject lGenerator;
    public GameObject lGirder;
    public GameObject lMetalPillar;
    public GameObject lLightStickLong;
    public GameObject lLightStickShort;
    public GameObject lBoulder;
    public GameObject lBush;

    /// <summary>
    /// Seven trap objects matching the Level Editor Trap group.
    /// </summary>
    [Header("Level Trap Objects")]
    public GameObject lArrowStatue;
    public GameObject lBearTrap;
    public GameObject lExplosiveBarrel;
    public GameObject lFireTrap;
    public GameObject lFloorSpikes;
    public GameObject lPushBlock;
    public GameObject lRockCrusher;

    /// <summary>
    /// Eight weapon pick-ups matching the Level Editor Weapon group.
    /// </summary>
    [Header("Level Weapon Objects")]
    public GameObject lKatanaPickUp;
    public GameObject lPistolBulletPickUp;
    public GameObject lArrowBulletPickUp;
    public GameObject lBounceBulletPickUp;
    public GameObject lDiscBulletPickUp;
    public GameObject lGrenadeBulletPickUp;
    public GameObject lMineBulletPickUp;
    public GameObject lRocketBulletPickUp;
}
