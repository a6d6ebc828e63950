/*
 * Holds the game's shared state as static fields on a MonoBehaviour: match and mutator options,
 * per-character tallies, graphics and audio settings and lifetime stats, plus enums used across
 * the game. LoadGameData drives persistence. It makes sure the User folder tree exists, reads
 * savedata.dat with BinaryFormatter and upgrades older saves one build at a time. It then copies
 * the stored values into the statics, applies the display mode and writes the file straight back
 * through SaveGameData. When no save exists, NewGameData fills in defaults instead. The remaining
 * static helpers turn small integer indices from menus into colors, names, bullet types, speeds,
 * screen resolutions and level scene names.
 */
using System;
using System.IO;

using UnityEngine;

/// <summary>
/// Every member is static, so the values last for the whole process and are shared across scene
/// loads, whether or not an instance of this component exists.
/// </summary>
public class GameData : MonoBehaviour
{
	public enum CameraType { menu, level, levelWinner, levelEditor, onlineLevel }

	/// <summary>
	/// Underlying values 0–8 follow declaration order, which is not the order of the menu index
	/// used by MultiplayerRangedWeaponBulletType and its two inverse helpers.
	/// </summary>
	public enum BulletType { none, pistol, bounce, grenade, rocket, arrow, disc, mine, random }

	public enum WeaponPickupType { katana, bullet, bounce, grenade, rocket, arrow, disc, mine }

	public enum CharacterAnimation { stand, run, dead }

	public enum CharacterState { stand, air, aim, roll, attack, defend, hit, wait, delay, pickUpItem, pickUpObjective, takeObjective, chase, fight, dead, debug }

	public enum MeleeWeaponType { katana }

	public enum MatchType { score, scoreHardcore, stock, survival, juggernaut, kingOfTheHill, captureTheFlag, arenaGods, soccer, targets, akuto, melee, starboy }

	public enum BotType { normal, dash, defend, melee, range }

	public enum EnemyType { mole, evilRock, fireSpirit, spider, explosiveFly, scorpion, explosiveEyeBall, flyingRobot, robotNinja, eye, blindNinja, monk, ghost }

	public enum GameMode { sandbox, multiplayer, levelEditor, demo, minigames, online, singleplayer }

	/// <summary>
	/// NewGameData picks a member by matching the name of Application.systemLanguage, so a member
	/// added here is chosen automatically only if a matching case is added there too.
	/// </summary>
	public enum Languages { English, Dutch, Spanish, French, Italian, German, Russian, Korean }

	public enum PlayerType { player, bot }

	public enum EnemyDelayedActions { idle, defend, meleeAttack }

	public static bool demoMode = false;

	/// <summary>
	/// When true, a fresh save starts with blood off and pixelated deaths on, and the color lookups
	/// swap in a different value at index 1.
	/// </summary>
	public static bool eventMode = false;

	/// <summary>
	/// Decides NewGameData's first-run display: true gives a 1280x720 window (resolution index 2),
	/// false gives fullscreen at the monitor's current resolution (index 13).
	/// </summary>
	public static bool debugMode = true;

	public static float version = 1.2f;

	/// <summary>
	/// Stamped into every save. On load, a save with a lower stamp is migrated one build at a time
	/// up to this value, so raising it is what lets a new migration case run.
	/// </summary>
	public static int build = 84;

	public static bool mousePlatform = false;

	public static GameMode gameMode;

	public static float gravity = -50f;

	public static string loadScene;

	/// <summary>
	/// Exclusive upper bound for the random index in ChooseRandomLevel. GetLevelName has cases 0–9
	/// only, so an index from 10 up resolves to the current scene and is drawn again.
	/// </summary>
	public static int numberOfLevels = 10;

	public static int numberOfBullets = 8;

	public static MatchType multiplayerMatchType;

	public static int multiplayerMatchLimit = 0;

	public static bool teamMode = false;

	public static bool friendlyFire = false;

	/// <summary>
	/// Read by MultiplayerRangedWeaponBulletType, which turns it into the menu index used by the
	/// name and reverse lookups.
	/// </summary>
	public static BulletType multiplayerStartingBullet;

	public static bool mutators;

	/// <summary>
	/// An index from 0 to 11, not a speed; CharacterMoveSpeedMutatorValue turns it into a value
	/// from 0.9 to 2.0.
	/// </summary>
	public static int characterMoveSpeedMutator;

	public static int botDifficultyMutator;

	public static int maxAmmoMutator;

	public static bool weaponPickUpMutator;

	public static int weaponPickUpRespawnTimerMutator;

	public static bool dropMineOnDeathMutator;

	public static bool[] playersActive = new bool[8];

	public static bool[] botsActive = new bool[4];

	/// <summary>
	/// The per-character arrays here are sized 12, which matches the combined 8 + 4 length of
	/// playersActive and botsActive.
	/// </summary>
	public static int[] characterColorNumber = new int[12];

	public static int[] characterTeams = new int[12];

	public static int numberOfCharacterColors;

	public static int[] characterKills = new int[12];

	public static int[] characterDeaths = new int[12];

	public static bool arenaGodsModeActive;

	public static int[] arenaGodsModeCharacterScores = new int[12];

	public static int[] arenaGodsModeTeamScores = new int[4];

	/// <summary>
	/// These per-run singleplayer values start at the same numbers that ResetSingleplayerVariables
	/// restores.
	/// </summary>
	public static int singleplayerArea = 1;

	public static int singleplayerPlayerLives = 8;

	public static int singleplayerActiveGameScore = 0;

	public static float singleplayerActiveGameTime = 0f;

	public static int singleplayerActiveGameKills = 0;

	public static int singleplayerActiveGameDeaths = 0;

	public static BulletType singleplayerBulletType;

	public static bool customLevelsAllowed;

	public static bool loadCustomLevel;

	public static string customLevelNameLE;

	public static string customFileNameLE;

	public static string customDataPathLE;

	// Main Settings
	public static AnisotropicFiltering anisotropicFiltering;

	public static int levelOfDetail;

	public static int shadowCascades;

	/// <summary>
	/// Passed to QualitySettings.masterTextureLimit, where 0 means full-resolution textures and
	/// each step up halves them.
	/// </summary>
	public static int textureQuality;

	/// <summary>
	/// Passed to QualitySettings.vSyncCount; the default 0 turns vertical sync off.
	/// </summary>
	public static int vSync;

	public static bool bloomPostProcessingEffect;

	public static bool ambientOcclusionPostProcessingEffect;

	public static bool lensAberrationsPostProcessingEffect;

	public static bool tonemappingPostProcessingEffect;

	public static bool antiAliasingPostProcessingEffect;

	/// <summary>
	/// Defaults to 0, or to 1 on Xbox One, in NewGameData.
	/// </summary>
	public static int antiAliasingTypePostProcessingEffect;

	public static Languages language;

	/// <summary>
	/// Index into the table in SetGameDisplay, valid from 0 to 13.
	/// </summary>
	public static int resolution;

	public static bool fullscreen;

	public static int musicVolume;

	public static int sfxVolume;

	public static bool bloodMode = true;

	public static float screenShake;

	public static bool pixelatedDeaths = false;

	public static bool deathEffectSlowMotion;

	public static bool disappearingRagdolls;

	public static bool levelIntro;

	public static bool gamepadControlsUI;

	public static bool fps;

	public static bool gifCapture;

	public static int gifNumber;

	public static int screenshotNumber;

	public static int screenshotResolution;

	// Stats
	public static float playTime;

	/// <summary>
	/// Sized 8 here and in NewGameData. Saves stamped build 38 or earlier are rebuilt to eight
	/// entries during load.
	/// </summary>
	public static int[] playerKills = new int[8];

	public static int[] playerDeaths = new int[8];

	public static int[] botKills = new int[4];

	public static int[] botDeaths = new int[4];

	public static int versusMatchesPlayed;

	public static int teamVersusMatchesPlayed;

	public static int[] playerVersusMatchesWon = new int[4];

	public static int[] botVersusMatchesWon = new int[4];

	public static int[] teamVersusMatchesWon = new int[4];

	public static int survivalMatchesPlayed;

	public static int[] playerHighestWaveSurvived = new int[4];

	public static int minigameMatchesPlayed;

	public static int teamMinigameMatchesplayed;

	public static int[] playerMinigameMatchesWon = new int[4];

	public static int[] botMinigameMatchesWon = new int[4];

	public static int[] teamMinigameMatchesWon = new int[4];

	public static int numberOfTimesSingleplayerPlayed = 0;

	public static int numberOfTimesSingleplayerCompleted = 0;

	public static float fastestSingleplayerCompletionTime = 0f;

	public static int singleplayerSingleGameHighScore = 0;

	public static int singleplayerTotalScore = 0;

	public static int singleplayerSingleGameMostKills = 0;

	public static int singleplayerTotalKills = 0;

	public static int singleplayerTotalDeaths = 0;

	// Level Editor Object List
	public enum LevelEditorObjects
	{
		/// <summary>
		/// Members take integers in declaration order, starting with this one at 0, so inserting or
		/// reordering entries shifts the value of every later member.
		/// </summary>
		_,
		spawn,

		groundLarge,
		groundSmall,
		stairsLarge,
		stairsSmall,

		barricade,
		barrier,
		metalBeam,
		bench,
		bin,
		boulder,
		bucket,
		bush,
		chair,
		crateLarge,
		crateSmall,
		debrisRocksLarge,
		debrisRocksSmall,
		woodenDummy,
		metalFenceStraight,
		metalFenceCorner,
		stoneFenceStraight,
		stoneFenceCorner,
		stoneFenceEnd,
		woodenFenceStraight,
		woodenFenceCorner,
		woodenSpikedFenceStraight,
		generator,
		girder,
		lightStickLong,
		lightStickShort,
		metalPillar,
		stonePillarLarge,
		stonePillarSmall,
		shoeRack,
		shrine,
		coneTree,
		cubeTree,
		pineTree,
		willowTree,
		treeTrunk,

		concreteWallHighLong,
		concreteWallHighSingle,
		concreteWallLowLong,
		concreteWallLowSingle,
		metalWallHighLong,
		metalWallHighSingle1,
		metalWallHighSingle2,
		metalWallLowLong,
		metalWallLowSingle,
		tubeFixed,
		tubeLoose,
		undergroundPipeLarge,
		undergroundPipeSmall,

		arrowStatue,
		bearTrap,
		explosiveBarrel,
		fireTrap,
		floorSpikes,
		pushBlock,
		rockCrusher,

		katanaPickUp,
		pistolBulletPickUp,
		arrowBulletPickUp,
		bounceBulletPickUp,
		discBulletPickUp,
		grenadeBulletPickUp,
		mineBulletPickUp,
		rocketBulletPickUp
	}

	// Level Props
	public enum LevelProps
	{
		bench, bin, bucket, campfire, chair, 
		concreteWallHighLong, concreteWallHighSingle, concreteWallHighSingleAlt, concreteWallLowLong, concreteWallLowSingle,
		floorMatSmall, floorMatMedium, floorMatLarge, girder, grass,
		informationBoard, informationSign, metalFenceCorner, metalFenceStraight, metalWallHighLong, metalWallHighSingle, metalWallHighSingleAlt, metalWallLowLong, metalWallLowSingle, mushrooms,
		overheadGirder, pineTree, rock, stopBarricade, stopBarrier, shoeRack, shrine, tent, trainWarningLights, treeTrunk, tubeFixed, tubeLoose, 
		woodenDummy, woodenFenceCorner, woodenFenceStraight, woodenLog, woodenPallet, warehouseBuilding, 
		crateSmall, crateLarge, generator, waterTower,
		mossSmall, mossLarge, pillarSmall, pillarLarge, debrisRocksSmall, debrisRocksLarge, stoneWallStraight, stoneWallCorner, stoneWallEnd, snowman, metalPillarSingle, 
		metalPillarDouble, containerSmall, containerLarge, oilPipe, undergroundPipeSmall, undergroundPipeLarge,
		quarryRocks, quarryBoulder, quarryMinecart, wheatgrass, bush, willowTree, woodenSpikeWall, hut, warMask, bone, mazeLightStickShort, mazeLightStickLong, beam,
		fencePanel, fence, soccerBall, grayGrass, fieldTree, coneTree, hay, templeBox
	}

	// Level Traps
	public enum LevelTraps { explosiveBarrel, floorSpikes, train, wreckingBall, bearTrap, truck, arrowTrapStatue, lowBarrelSpikes, highBarrelSpikes, teleporter, pit, fireTrap, pushBlock, rockCrusher, evilSpirits, noLandingArea, bulletTrap, ceilingSpikeTrigger, ceilingSpikes, scooter }
	
	// Level Single Prop Objectives
	public enum LevelObjectives { juggernautMask, kingOfTheHill, flag, flagCaptureArea, target, akutoLettersParent, akutoLetter, levelLayoutManager, star, starkiller, singleplayerObject}

	public static Steamworks.SteamLeaderboard_t activeLeaderboard;

	public static Steamworks.SteamLeaderboard_t altActiveLeaderboard;

	public static bool init = true;

	static System.Collections.Generic.Dictionary<string, int> levelBuildNumber;

	static System.Collections.Generic.Dictionary<string, int> buildNumbers;

	/// <summary>
	/// Builds first-run state. It ensures the folders exist, assigns default graphics, language,
	/// display, audio and gameplay options, zeroes every stat, applies the display mode and finally
	/// lets eventMode override the blood and death settings. It is private and its only caller is
	/// LoadGameData, which saves the result straight afterwards.
	/// </summary>
	static void NewGameData()
	{
		CheckDirectories();
		
		anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		levelOfDetail = 2;
		shadowCascades = 4;
		textureQuality = 0;
		vSync = 0;
		bloomPostProcessingEffect = true;
		ambientOcclusionPostProcessingEffect = true;
		lensAberrationsPostProcessingEffect = true;
		tonemappingPostProcessingEffect = true;
		antiAliasingPostProcessingEffect = true;
		antiAliasingTypePostProcessingEffect = 0;
		// Xbox One starts with anti-aliasing type 1 instead of 0.
		if(Application.platform == RuntimePlatform.XboxOne)
		{
			antiAliasingTypePostProcessingEffect = 1;
		}
		// The enum name of the system language is compared as a string; any language without a
		// case here, Unknown included, falls back to English.
		switch(Application.systemLanguage.ToString())
		{
		case "Dutch":
		{
			language = Languages.Dutch;
			break;
		}
		case "Spanish":
		{
			language = Languages.Spanish;
			break;
		}
		case "French":
		{
			language = Languages.French;
			break;
		}
		case "Italian":
		{
			language = Languages.Italian;
			break;
		}
		case "German":
		{
			language = Languages.German;
			break;
		}
		case "Russian":
		{
			language = Languages.Russian;
			break;
		}
		case "Korean":
		{
			language = Languages.Korean;
			break;
		}
		default :
		{
			language = Languages.English;
			break;
		}
		}
		// debugMode is true by default, so a fresh install starts in a 1280x720 window unless that
		// flag is changed.
		if(debugMode)
		{
			resolution = 2;
			fullscreen = false;
		}
		else
		{
			resolution = 13;
			fullscreen = true;
		}
		musicVolume = 10;
		sfxVolume = 10;
		bloodMode = true;
		screenShake = 0.8f;
		pixelatedDeaths = false;
		deathEffectSlowMotion = true;
		disappearingRagdolls = false;
		levelIntro = true;
		gamepadControlsUI = true;
		fps = false;
		gifCapture = true;
		gifNumber = 0;
		screenshotNumber = 0;
		screenshotResolution = 4;

		playTime = 0;

		versusMatchesPlayed = 0;
		playerVersusMatchesWon = new int[4];
		botVersusMatchesWon = new int[4];

		teamVersusMatchesPlayed = 0;
		teamVersusMatchesWon = new int[4];

		survivalMatchesPlayed = 0;
		playerHighestWaveSurvived = new int[4];

		minigameMatchesPlayed = 0;
		teamMinigameMatchesplayed = 0;
		playerMinigameMatchesWon = new int[4];
		botMinigameMatchesWon = new int[4];
		teamMinigameMatchesWon = new int[4];

		playerKills = new int[8];
		playerDeaths = new int[8];
		botKills = new int[4];
		botDeaths = new int[4];

		for (int i = 0; i < 4; i++)
		{
			teamVersusMatchesWon[i] = 0;
			playerVersusMatchesWon[i] = 0;
			botVersusMatchesWon[i] = 0;
			botKills[i] = 0;
			botDeaths[i] = 0;
		}
		for (int i = 0; i < 8; i++)
		{
			playerKills[i] = 0;
			playerDeaths[i] = 0;
		}

		numberOfTimesSingleplayerPlayed = 0;
		numberOfTimesSingleplayerCompleted = 0;
		fastestSingleplayerCompletionTime = 0f;
		singleplayerSingleGameHighScore = 0;
		singleplayerTotalScore = 0;
		singleplayerSingleGameMostKills = 0;
		singleplayerTotalKills = 0;
		singleplayerTotalDeaths = 0;

		// Applies the chosen display before the event override below, which touches only gameplay
		// visuals.
		SetGameDisplay(resolution, fullscreen);

		// Runs last so it wins over the defaults just assigned. Loaded saves never pass through
		// here, so this override affects fresh data only.
		if (eventMode)
		{
			bloodMode = false;
			pixelatedDeaths = true;
		}
	}

	/// <summary>
	/// Public entry point for settings and stats. When savedata.dat exists it is deserialized into
	/// a Data object, migrated, copied into the statics and applied to the screen; otherwise
	/// defaults are built. SaveGameData runs at the end on both paths, so the file is rewritten
	/// with the current build stamp and later loads skip migrations already applied.
	/// </summary>
	public static void LoadGameData()
	{
		CheckDirectories();

		int loadBuild = 0;
		if(System.IO.File.Exists(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Data" + System.IO.Path.DirectorySeparatorChar + "savedata.dat"))
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			System.IO.FileStream stream = System.IO.File.Open(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Data" + System.IO.Path.DirectorySeparatorChar + "savedata.dat", System.IO.FileMode.Open);

			// The file must hold a serialized Data object; the cast fails if another type comes
			// back.
			Data saveData = (Data)bf.Deserialize(stream);

			loadBuild = saveData.build;

			// Each build number from the saved one up to, but not including, the current build is
			// visited in ascending order, and a case fires for each listed build it passes. For a
			// save stamped 60 with build at 84, the loop walks 60 through 83 and applies only the
			// 62 and 75 cases. A save stamped 84 skips the loop.
			if (loadBuild < GameData.build)
			{
				for (; loadBuild < GameData.build; loadBuild++)
				{
					// A case keyed N runs only when the saved stamp is at most N and the current
					// build is above N. With build at 84, a case keyed 84 would not run until
					// build is raised to 85.
					switch (loadBuild)
					{
						// Sets screen shake to 1 for saves from build 35 or earlier, while fresh
						// saves get 0.8 from NewGameData.
						case 35:
							saveData.screenShake = 1f;

							break;
						case 37:
							saveData.deathEffectSlowMotion = true;

							break;
						case 38:
							// Widens the kill and death arrays to eight slots, keeping the first
							// four values and zeroing the rest. The old arrays must hold at least
							// four entries or the copy throws.
							int[] playerKills = saveData.playerKills;
							saveData.playerKills = new int[8];
							saveData.playerKills[0] = playerKills[0];
							saveData.playerKills[1] = playerKills[1];
							saveData.playerKills[2] = playerKills[2];
							saveData.playerKills[3] = playerKills[3];
							saveData.playerKills[4] = 0;
							saveData.playerKills[5] = 0;
							saveData.playerKills[6] = 0;
							saveData.playerKills[7] = 0;

							int[] playerDeaths = saveData.playerDeaths;
							saveData.playerDeaths = new int[8];
							saveData.playerDeaths[0] = playerDeaths[0];
							saveData.playerDeaths[1] = playerDeaths[1];
							saveData.playerDeaths[2] = playerDeaths[2];
							saveData.playerDeaths[3] = playerDeaths[3];
							saveData.playerDeaths[4] = 0;
							saveData.playerDeaths[5] = 0;
							saveData.playerDeaths[6] = 0;
							saveData.playerDeaths[7] = 0;

							// Survival stats start from zero with four per-player slots.
							saveData.playerHighestWaveSurvived = new int[4];
							saveData.playerHighestWaveSurvived[0] = 0;
							saveData.playerHighestWaveSurvived[1] = 0;
							saveData.playerHighestWaveSurvived[2] = 0;
							saveData.playerHighestWaveSurvived[3] = 0;
							saveData.survivalMatchesPlayed = 0;
							
							break;
						case 44:
							saveData.levelIntro = true;
							
							break;
						case 49:
							saveData.bloodMode = true;
							saveData.pixelatedDeaths = false;
							
							break;
						// Saves stamped 54 or lower get zeroed minigame counters and fresh
						// four-slot arrays.
						case 54:
							saveData.minigameMatchesPlayed = 0;
							saveData.teamMinigameMatchesplayed = 0;
							saveData.playerMinigameMatchesWon = new int[4];
							saveData.botMinigameMatchesWon = new int[4];
							saveData.teamMinigameMatchesWon = new int[4];
							
							break;
						// Lifetime singleplayer stats start from zero for saves stamped 62 or
						// lower.
						case 62:
							saveData.numberOfTimesSingleplayerPlayed = 0;
							saveData.numberOfTimesSingleplayerCompleted = 0;
							saveData.fastestSingleplayerCompletionTime = 0f;
							saveData.singleplayerSingleGameHighScore = 0;
							saveData.singleplayerTotalScore = 0;
							saveData.singleplayerSingleGameMostKills = 0;
							saveData.singleplayerTotalKills = 0;
							saveData.singleplayerTotalDeaths = 0;

							break;
						// Both flags are forced off, whatever values were saved.
						case 75:
							saveData.disappearingRagdolls = false;
							saveData.gifCapture = false;

							break;
						// Builds without a listed case need no change.
						default:
							break;
					}
				}
			}

			// Arrays are assigned by reference, so their lengths come from the file after
			// migration, not from the field initializers.
			anisotropicFiltering = saveData.anisotropicFiltering;
			levelOfDetail = saveData.levelOfDetail;
			shadowCascades = saveData.shadowCascades;
			textureQuality = saveData.textureQuality;
			vSync = saveData.vSync;
			// The Data field has the doubled name bloomPostProcessingPostProcessingEffect;
			// SaveGameData writes that same field, so both sides must change together.
			bloomPostProcessingEffect = saveData.bloomPostProcessingPostProcessingEffect;
			ambientOcclusionPostProcessingEffect = saveData.ambientOcclusionPostProcessingEffect;
			lensAberrationsPostProcessingEffect = saveData.lensAberrationsPostProcessingEffect;
			tonemappingPostProcessingEffect = saveData.tonemappingPostProcessingEffect;
			antiAliasingPostProcessingEffect = saveData.antiAliasingPostProcessingEffect;
			antiAliasingTypePostProcessingEffect = saveData.antiAliasingTypePostProcessingEffect;
			language = saveData.language;
			resolution = saveData.resolution;
			fullscreen = saveData.fullscreen;
			musicVolume = saveData.musicVolume;
			sfxVolume = saveData.sfxVolume;
			bloodMode = saveData.bloodMode;
			screenShake = saveData.screenShake;
			pixelatedDeaths = saveData.pixelatedDeaths;
			deathEffectSlowMotion = saveData.deathEffectSlowMotion;
			disappearingRagdolls = saveData.disappearingRagdolls;
			levelIntro = saveData.levelIntro;
			gamepadControlsUI = saveData.gamepadControlsUI;
			fps = saveData.fps;
			gifCapture = saveData.gifCapture;
			gifNumber = saveData.gifNumber;
			screenshotNumber = saveData.screenshotNumber;
			screenshotResolution = saveData.screenshotResolution;
			playTime = saveData.playTime;
			playerKills = saveData.playerKills;
			playerDeaths = saveData.playerDeaths;
			botKills = saveData.botKills;
			botDeaths = saveData.botDeaths;

			versusMatchesPlayed = saveData.versusMatchesPlayed;
			teamVersusMatchesPlayed = saveData.teamVersusMatchesPlayed;
			playerVersusMatchesWon = saveData.playerVersusMatchesWon;
			botVersusMatchesWon = saveData.botVersusMatchesWon;
			teamVersusMatchesWon = saveData.teamVersusMatchesWon;

			survivalMatchesPlayed = saveData.survivalMatchesPlayed;
			playerHighestWaveSurvived = saveData.playerHighestWaveSurvived;

			minigameMatchesPlayed = saveData.minigameMatchesPlayed;
			teamMinigameMatchesplayed = saveData.teamMinigameMatchesplayed;
			playerMinigameMatchesWon = saveData.playerMinigameMatchesWon;
			botMinigameMatchesWon = saveData.botMinigameMatchesWon;
			teamMinigameMatchesWon = saveData.teamMinigameMatchesWon;

			numberOfTimesSingleplayerPlayed = saveData.numberOfTimesSingleplayerPlayed;
			numberOfTimesSingleplayerCompleted = saveData.numberOfTimesSingleplayerCompleted;
			fastestSingleplayerCompletionTime = saveData.fastestSingleplayerCompletionTime;
			singleplayerSingleGameHighScore = saveData.singleplayerSingleGameHighScore;
			singleplayerTotalScore = saveData.singleplayerTotalScore;
			singleplayerSingleGameMostKills = saveData.singleplayerSingleGameMostKills;
			singleplayerTotalKills = saveData.singleplayerTotalKills;
			singleplayerTotalDeaths = saveData.singleplayerTotalDeaths;

			// Restores the saved resolution index and window mode. An index outside 0–13 only logs
			// an error and leaves the screen as it is.
			SetGameDisplay(resolution, fullscreen);

			stream.Close();
		}
		else
		{
			loadBuild = build;
			// With no save on disk, defaults are built here, and the SaveGameData call below
			// writes them out as the first file.
			NewGameData();
		}
		SaveGameData();
	}

	/// <summary>
	/// Copies the statics into a new Data object and serializes it with BinaryFormatter, replacing
	/// savedata.dat completely through File.Create. It writes nothing on Xbox One. The User/Data
	/// folder must already exist, and LoadGameData makes sure of that through CheckDirectories
	/// before it calls this.
	/// </summary>
	public static void SaveGameData()
	{
		if (Application.platform == RuntimePlatform.XboxOne)
		{
			Debug.LogError("Save data system for Xbox One not created");

			return;
		}

		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		System.IO.FileStream stream = System.IO.File.Create(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Data" + System.IO.Path.DirectorySeparatorChar + "savedata.dat");

		Data data = new Data();
		// LoadGameData compares this stamp with the current build to decide which migrations to
		// run.
		data.build = build;
		data.anisotropicFiltering = anisotropicFiltering;
		data.levelOfDetail = levelOfDetail;
		data.shadowCascades = shadowCascades;
		data.textureQuality = textureQuality;
		data.vSync = vSync;
		data.bloomPostProcessingPostProcessingEffect = bloomPostProcessingEffect;
		data.ambientOcclusionPostProcessingEffect = ambientOcclusionPostProcessingEffect;
		data.lensAberrationsPostProcessingEffect = lensAberrationsPostProcessingEffect;
		data.tonemappingPostProcessingEffect = tonemappingPostProcessingEffect;
		data.antiAliasingPostProcessingEffect = antiAliasingPostProcessingEffect;
		data.antiAliasingTypePostProcessingEffect = antiAliasingTypePostProcessingEffect;
		data.language = language;
		data.resolution = resolution;
		data.fullscreen = fullscreen;
		data.musicVolume = musicVolume;
		data.sfxVolume = sfxVolume;
		data.bloodMode = bloodMode;
		data.screenShake = screenShake;
		data.pixelatedDeaths = pixelatedDeaths;
		// Always written as false; no static holds a value for it.
		data.deathEffect = false;
		data.deathEffectSlowMotion = deathEffectSlowMotion;
		data.disappearingRagdolls = disappearingRagdolls;
		data.levelIntro = levelIntro;
		data.gamepadControlsUI = gamepadControlsUI;
		data.fps = fps;
		data.gifCapture = gifCapture;
		data.gifNumber = gifNumber;
		data.screenshotNumber = screenshotNumber;
		data.screenshotResolution = screenshotResolution;
		data.playTime = playTime;
		data.playerKills = playerKills;
		data.playerDeaths = playerDeaths;
		data.botKills = botKills;
		data.botDeaths = botDeaths;
		
		data.versusMatchesPlayed = versusMatchesPlayed;
		data.teamVersusMatchesPlayed = teamVersusMatchesPlayed;
		data.playerVersusMatchesWon = playerVersusMatchesWon;
		data.botVersusMatchesWon = botVersusMatchesWon;
		data.teamVersusMatchesWon = teamVersusMatchesWon;

		data.survivalMatchesPlayed = survivalMatchesPlayed;
		data.playerHighestWaveSurvived = playerHighestWaveSurvived;

		data.minigameMatchesPlayed = minigameMatchesPlayed;
		data.teamMinigameMatchesplayed = teamMinigameMatchesplayed;
		data.playerMinigameMatchesWon = playerMinigameMatchesWon;
		data.botMinigameMatchesWon = botMinigameMatchesWon;
		data.teamMinigameMatchesWon = teamMinigameMatchesWon;

		data.numberOfTimesSingleplayerPlayed = numberOfTimesSingleplayerPlayed;
		data.numberOfTimesSingleplayerCompleted = numberOfTimesSingleplayerCompleted;
		data.fastestSingleplayerCompletionTime = fastestSingleplayerCompletionTime;
		data.singleplayerSingleGameHighScore = singleplayerSingleGameHighScore;
		data.singleplayerTotalScore = singleplayerTotalScore;
		data.singleplayerSingleGameMostKills = singleplayerSingleGameMostKills;
		data.singleplayerTotalKills = singleplayerTotalKills;
		data.singleplayerTotalDeaths = singleplayerTotalDeaths;

		// Writes the Data object and every array it references into the file in one call.
		bf.Serialize(stream, data);

		stream.Close();
	}

	/// <summary>
	/// Removes only savedata.dat and then makes sure the GIFs and Screenshots folders exist.
	/// Settings and stats in memory are not reset, so a later SaveGameData writes them back unless
	/// LoadGameData runs first, finds no file and rebuilds the defaults.
	/// </summary>
	public static void DeleteGameData()
	{
		if (System.IO.File.Exists(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Data" + System.IO.Path.DirectorySeparatorChar + "savedata.dat"))
		{
			System.IO.File.Delete(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Data" + System.IO.Path.DirectorySeparatorChar + "savedata.dat");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "GIFs"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "GIFs");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Screenshots"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + System.IO.Path.DirectorySeparatorChar + "User" + System.IO.Path.DirectorySeparatorChar + "Screenshots");
		}
	}

	/// <summary>
	/// Creates the User tree under Application.dataPath, each folder only if it is missing. The
	/// tree holds Data for the save file, GIFs, Screenshots, Levels, and the User and Uploads
	/// folders inside Levels. Parents are checked before their children. On Xbox One it logs an
	/// error and creates nothing.
	/// </summary>
	static void CheckDirectories()
	{
		if (Application.platform == RuntimePlatform.XboxOne)
		{
			Debug.LogError("Save data system for Xbox One not created");

			return;
		}

		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Data"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Data");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "GIFs"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "GIFs");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Screenshots"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Screenshots");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User");
		}
		if (!System.IO.Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "Uploads"))
		{
			System.IO.Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "Uploads");
		}
	}

	/// <summary>
	/// Maps a resolution index to a width and height and passes the fullscreen flag to
	/// Screen.SetResolution. Indices 0–12 are fixed sizes from 1024x768 up to 2560x1440, and 13
	/// reuses the monitor's current size. Any other index logs an error and changes nothing. Saved
	/// settings store only the index, so reordering cases changes what existing saves select.
	/// </summary>
	public static void SetGameDisplay(int resolutionMode, bool fullscreenMode)
	{
		switch(resolutionMode)
		{
		case 0:
		{
			Screen.SetResolution(1024, 768, fullscreenMode);
			
			break;
		}
		case 1:
		{
			Screen.SetResolution(1152, 864, fullscreenMode);
			
			break;
		}
		case 2:
		{
			Screen.SetResolution(1280, 720, fullscreenMode);
			
			break;
		}
		case 3:
		{
			Screen.SetResolution(1280, 800, fullscreenMode);
			
			break;
		}
		case 4:
		{
			Screen.SetResolution(1280, 960, fullscreenMode);
			
			break;
		}
		case 5:
		{
			Screen.SetResolution(1280, 1024, fullscreenMode);
			
			break;
		}
		case 6:
		{
			Screen.SetResolution(1360, 768, fullscreenMode);
			
			break;
		}
		case 7:
		{
			Screen.SetResolution(1366, 768, fullscreenMode);
			
			break;
		}
		case 8:
		{
			Screen.SetResolution(1440, 900, fullscreenMode);
			
			break;
		}
		case 9:
		{
			Screen.SetResolution(1680, 1050, fullscreenMode);
			
			break;
		}
		case 10:
		{
			Screen.SetResolution(1920, 1080, fullscreenMode);
			
			break;
		}
		case 11:
		{
			Screen.SetResolution(1920, 1200, fullscreenMode);
			
			break;
		}
		case 12:
		{
			Screen.SetResolution(2560, 1440, fullscreenMode);
			
			break;
		}
		case 13:
		{
			// Screen.currentResolution reports the monitor's desktop mode, so this picks the
			// native size whatever the window is at the moment.
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, fullscreenMode);
			
			break;
		}
		default:
		{
			Debug.LogError("Incorrect screen resolution selected");
			
			break;
		}
		}
	}

	/// <summary>
	/// Pushes the stored graphics settings into Unity's QualitySettings on top of a fixed base.
	/// SetQualityLevel runs first because switching level replaces the per-level values, so any
	/// override placed before it would be lost. The true argument applies expensive changes such as
	/// anti-aliasing at once.
	/// </summary>
	public static void ApplyCustomQualitySettings()
	{
		Application.targetFrameRate = 60;
		QualitySettings.SetQualityLevel(2, true);
		// Hardware MSAA is forced off whatever the post-processing anti-aliasing flags say.
		QualitySettings.antiAliasing = 0;
		QualitySettings.anisotropicFiltering = anisotropicFiltering;
		QualitySettings.billboardsFaceCameraPosition = true;
		QualitySettings.blendWeights = BlendWeights.FourBones;
		// The same integer serves as a float bias and as the maximum LOD level, so the default 2
		// gives lodBias 2.0 and maximumLODLevel 2.
		QualitySettings.lodBias = (float)levelOfDetail;
		QualitySettings.maximumLODLevel = levelOfDetail;
		QualitySettings.particleRaycastBudget = 4096;
		QualitySettings.pixelLightCount = 4;
		QualitySettings.realtimeReflectionProbes = true;
		QualitySettings.shadowCascades = shadowCascades;
		QualitySettings.shadowDistance = 150f;
		QualitySettings.shadowProjection = ShadowProjection.CloseFit;
		QualitySettings.softVegetation = true;
		QualitySettings.masterTextureLimit = textureQuality;
		QualitySettings.vSyncCount = vSync;
	}

	// Multiplayer
	
	public static Color GetColor(int colorNumber)
	{
		// Looks up a character's main color by index 0–12, each as RGBA components from 0 to 1.
		// Index 12 is the only entry with alpha 0.6. Any other index logs an error and returns the
		// black set here.
		Color color = Color.black;
		switch(colorNumber)
		{
		case 0:
		{
            color = new Color(0.12941177f, 0.5882353f, 0.9529412f, 1);

            break;
		}
		case 1:
		{
            color = new Color(0.95686275f, 0.2627451f, 0.21176471f, 1);
			// In event mode index 1 is replaced, and GetColorName returns WHITE for it. The
			// ragdoll and weapon lookups make their own swap at the same index.
			if(eventMode == true)
			{
                color = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1);
            }

			break;
		}
		case 2:
		{
            color = new Color(0.29803923f, 0.6862745f, 0.3137255f, 1);

            break;
		}
		case 3:
		{
            color = new Color(1f, 0.92156863f, 0.23137255f, 1);

            break;
		}
		case 4:
		{
            color = new Color(0.9137255f, 0.11764706f, 0.3882353f, 1);

            break;
		}
		case 5:
		{
            color = new Color(0.6117647f, 0.15294118f, 0.6901961f, 1);

            break;
		}
		case 6:
		{
            color = new Color(1f, 0.59607846f, 0f, 1);

            break;
		}
		case 7:
		{
            color = new Color(0.4745098f, 0.33333334f, 0.28235295f, 1);

            break;
		}
		case 8:
		{
            color = new Color(0.61960787f, 0.61960787f, 0.61960787f, 1);

            break;
		}
		case 9:
		{
            color = new Color(0f, 0.5882353f, 0.53333336f, 1);

            break;
		}
		case 10:
		{
            color = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1);

            break;
		}
        case 11:
        {
            color = new Color(0.98039216f, 0.98039216f, 0.98039216f, 1);

            break;
        }
        case 12:
        {
            color = new Color(0.25882354f, 0.25882354f, 0.25882354f, 0.6f);

            break;
        }
		default:
		{
			Debug.LogError("Incorrect color number selected");

			break;
		}
		}
		return color;
	}

	public static string GetColorName(int colorNumber)
	{
		// Names only indices 0–9. Indices 10, 11 and 12, which GetColor accepts, log an error and
		// return BLACK, as does any other value.
		string name = "BLACK";
		switch(colorNumber)
		{
		case 0:
		{
			name = "BLUE";

			break;
		}
		case 1:
		{
			name = "RED";
			if (eventMode == true)
			{
				name = "WHITE";
			}

			break;
		}
		case 2:
		{
			name = "GREEN";

			break;
		}
		case 3:
		{
			name = "YELLOW";

			break;
		}
		case 4:
		{
			name = "PINK";

			break;
		}
		case 5:
		{
			name = "PURPLE";

			break;
		}
		case 6:
		{
			name = "ORANGE";

			break;
		}
		case 7:
		{
			name = "BROWN";

			break;
		}
		case 8:
		{
			name = "GREY";

			break;
		}
		case 9:
		{
			name = "TEAL";

			break;
		}
		default:
		{
			Debug.LogError("Incorrect color number selected");

			break;
		}
		}
		return name;
	}

	public static Color GetRagdollColor(int colorNumber)
	{
		// Ragdoll colors cover indices 0–10, 12 and 13. Index 11 and any other value log an error
		// and return black.
		Color color = Color.black;
		switch(colorNumber)
		{
		case 0:
		{
            color = new Color(0.09803922f, 0.4627451f, 0.8235294f, 1);

			break;
		}
		case 1:
		{
            color = new Color(0.827451f, 0.18431373f, 0.18431373f, 1);
			if(eventMode == true)
			{
                color = new Color(0.8784314f, 0.8784314f, 0.8784314f, 1);
			}

			break;
		}
		case 2:
		{
            color = new Color(0.21960784f, 0.5568628f, 0.23529412f, 1);
			
			break;
		}
		case 3:
		{
            color = new Color(0.9843137f, 0.7529412f, 0.1764706f, 1);
			
			break;
		}
		case 4:
		{
            color = new Color(0.7607843f, 0.09411765f, 0.35686275f, 1);
			
			break;
		}
		case 5:
		{
            color = new Color(0.48235294f, 0.12156863f, 0.63529414f, 1);
			
			break;
		}
		case 6:
		{
            color = new Color(0.9607843f, 0.4862745f, 0f, 1);
			
			break;
		}
		case 7:
		{
            color = new Color(0.3647059f, 0.2509804f, 0.21568628f, 1);
			
			break;
		}
		case 8:
		{
            color = new Color(0.38039216f, 0.38039216f, 0.38039216f, 1);
			
			break;
		}
		case 9:
		{
            color = new Color(0f, 0.4745098f, 0.41960785f, 1);
			
			break;
		}
		case 10:
		{
            color = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1);
			
			break;
		}
		case 12:
		{
            color = new Color(0.25882354f, 0.25882354f, 0.25882354f, 1);
			
			break;
		}
		case 13:
		{
            color = new Color(1f, 0.13333334f, 0.33333334f, 1);
			
			break;
		}
		default:
		{
			Debug.LogError("Incorrect color number selected");
			
			break;
		}
		}
		return color;
	}

	public static Color GetWeaponColor(int colorNumber)
	{
		// Covers indices 0–10 and 12. Indices 8 and 10 share one value, and in event mode index 1
		// takes the same value as index 6. Anything else logs an error and returns black.
		Color color = Color.black;
		switch(colorNumber)
		{
		case 0:
		{
            color = new Color(0.050980393f, 0.2784314f, 0.6313726f, 1);
			
			break;
		}
		case 1:
		{
            color = new Color(0.7176471f, 0.10980392f, 0.10980392f, 1);
			if(eventMode == true)
			{
                color = new Color(0.9019608f, 0.31764707f, 0f, 1f);
			}

			break;
		}
		case 2:
		{
            color = new Color(0.105882354f, 0.36862746f, 0.1254902f, 1);
			
			break;
		}
		case 3:
		{
            color = new Color(0.9607843f, 0.49803922f, 0.09019608f, 1);
			
			break;
		}
		case 4:
		{
            color = new Color(0.53333336f, 0.05490196f, 0.30980393f, 1);
			
			break;
		}
		case 5:
		{
            color = new Color(0.2901961f, 0.078431375f, 0.54901963f, 1);
			
			break;
		}
		case 6:
		{
            color = new Color(0.9019608f, 0.31764707f, 0f, 1);
			
			break;
		}
		case 7:
		{
            color = new Color(0.24313726f, 0.15294118f, 0.13725491f, 1);
			
			break;
		}
		case 8:
		{
            color = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1);
			
			break;
		}
		case 9:
		{
            color = new Color(0f, 0.3019608f, 0.2509804f, 1);
			
			break;
		}
		case 10:
		{
            color = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1);
			
			break;
		}
		case 12:
		{
            color = new Color(0.25882354f, 0.25882354f, 0.25882354f, 0.6f);
			
			break;
		}
		default:
		{
			Debug.LogError("Incorrect color number selected");
			
			break;
		}
		}
		return color;
	}

	public static Color GetWalkingDustColor()
	{
		// Chooses by the active scene's name, so the result depends on which scene is active when
		// it is called. A scene not listed, such as a custom or newly added level, gets the
		// near-white default at the end. Several scenes share one value, for example Acme
		// Corporation and Ancient Ruins.
		Color color = Color.white;
		switch(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
		{
		case "Level_Acme_Corporation":
		{
			color = new Color(1, 0.9254902f, 0.7019608f, 1);
			
			break;
		}
		case "Level_Ancient_Ruins":
		{
			color = new Color(1, 0.9254902f, 0.7019608f, 1);
			
			break;
		}
		case "Level_Construction_Site":
		{
			color = new Color(0.77254903f, 0.88235295f, 0.64705884f, 1);
			
			break;
		}
		case "Level_Dojo":
		{
			color = new Color(0.5529412f, 0.43137255f, 0.3882353f, 1);
			
			break;
		}
		// The regular and network finale scenes share one case.
		case "Level_Finale":
		case "Network_Level_Finale":
		{
			color = new Color(0.9254902f, 0.9411765f, 0.94509804f, 1);
			
			break;
		}
		case "Level_Great_Outdoors":
		{
			color = new Color(0.9019608f, 0.93333334f, 0.6117647f, 1);
			
			break;
		}
		case "Level_Maze":
		{
			color = new Color(0.8627451f, 0.90588236f, 0.45882353f, 1);
			
			break;
		}
		case "Level_Next_Stop":
		{
			color = new Color(0.47058824f, 0.5647059f, 0.6117647f, 1);
			
			break;
		}
		case "Level_Quarry":
		{
			color = new Color(1, 0.8784314f, 0.50980395f, 1);
			
			break;
		}
		case "Level_Robot_Factory":
		{
			color = new Color(1, 0.9607843f, 0.6156863f, 1);
			
			break;
		}
		case "Level_Sandbox":
		{
			color = new Color(0.7019608f, 0.8980392f, 0.9882353f, 1);
			
			break;
		}
		case "Level_Soccer_Pitch":
		{
			color = new Color(0.9019608f, 0.93333334f, 0.6117647f, 1);
			
			break;
		}
		case "Level_Tribal_Lands":
		{
			color = new Color(1, 0.8039216f, 0.5019608f, 1);
			
			break;
		}
		case "Level_50_Shades_of_Gray":
		{
			color = new Color(0.69803923f, 0.8745098f, 0.85882354f, 1);
			
			break;
		}
		case "Singleplayer_Level_Wasteland":
		{
			color = new Color(0.78431374f, 0.5882353f, 0.24313726f, 1);
			
			break;
		}
		case "Singleplayer_Level_Jungle":
		{
			color = new Color(0.78431374f, 0.8f, 0.57254905f, 1);
			
			break;
		}
		case "Singleplayer_Level_City":
		{
			color = new Color(0.92156863f, 0.92156863f, 0.827451f, 1);
			
			break;
		}
		case "Singleplayer_Level_Temple":
		{
			color = new Color(0.54901963f, 0.4392157f, 0.37254903f, 1);
			
			break;
		}
		default:
		{
			color = new Color(0.98039216f, 0.98039216f, 0.98039216f, 1);
			
			break;
		}
		}
		return color;
	}

	public static int MultiplayerRangedWeaponBulletType()
	{
		// Converts the starting bullet enum into the menu index shared with
		// MultiplayerRangedWeaponBulletName and MultiplayerRangedWeaponBullet. That index order
		// differs from the enum's own: bounce is enum value 2 but index 5. So bounce → 5 → BOUNCE
		// → bounce round-trips only while all three switches stay in step.
		int number = 0;
		switch(multiplayerStartingBullet)
		{
		case BulletType.none:
		{
			number = 0;

			break;
		}
		case BulletType.pistol:
		{
			number = 1;

			break;
		}
		case BulletType.arrow:
		{
			number = 2;

			break;
		}
		case BulletType.disc:
		{
			number = 3;

			break;
		}
		case BulletType.mine:
		{
			number = 4;

			break;
		}
		case BulletType.bounce:
		{
			number = 5;

			break;
		}
		case BulletType.grenade:
		{
			number = 6;

			break;
		}
		case BulletType.rocket:
		{
			number = 7;

			break;
		}
		case BulletType.random:
		{
			number = 8;
			
			break;
		}
		default:
		{
			number = 0;
			Debug.LogError("Correct bullet type not found");

			break;
		}
		}
		return number;
	}
	
	public static string MultiplayerRangedWeaponBulletName(int multiplayerRangedWeaponBulletType)
	{
		// Labels an index produced by MultiplayerRangedWeaponBulletType. An index outside 0–8 logs
		// an error and returns the ERROR!! text.
		string name = string.Empty;
		switch(multiplayerRangedWeaponBulletType)
		{
		case 0:
		{
			name = "NONE";
			
			break;
		}
		case 1:
		{
			name = "PISTOL";
			
			break;
		}
		case 2:
		{
			name = "ARROW";
			
			break;
		}
		case 3:
		{
			name = "DISC";
			
			break;
		}
		case 4:
		{
			name = "MINE";
			
			break;
		}
		case 5:
		{
			name = "BOUNCE";
			
			break;
		}
		case 6:
		{
			name = "GRENADE";
			
			break;
		}
		case 7:
		{
			name = "ROCKET";
			
			break;
		}
		case 8:
		{
			name = "RANDOM";
			
			break;
		}
		default:
		{
			name = "ERROR!!";
			Debug.LogError("Correct bullet name not found");
			
			break;
		}
		}
		return name;
	}

	public static BulletType MultiplayerRangedWeaponBullet(int multiplayerRangedWeaponBulletType)
	{
		// Turns a menu index back into a BulletType, the inverse of
		// MultiplayerRangedWeaponBulletType; an unknown index logs an error and yields none.
		BulletType bullet = BulletType.none;
		switch(multiplayerRangedWeaponBulletType)
		{
		case 0:
		{
			bullet = BulletType.none;

			break;
		}
		case 1:
		{
			bullet = BulletType.pistol;

			break;
		}
		case 2:
		{
			bullet = BulletType.arrow;

			break;
		}
		case 3:
		{
			bullet = BulletType.disc;

			break;
		}
		case 4:
		{
			bullet = BulletType.mine;

			break;
		}
		case 5:
		{
			bullet = BulletType.bounce;

			break;
		}
		case 6:
		{
			bullet = BulletType.grenade;

			break;
		}
		case 7:
		{
			bullet = BulletType.rocket;
			
			break;
		}
		case 8:
		{
			bullet = BulletType.random;

			break;
		}
		default:
		{
			bullet = BulletType.none;

			Debug.LogError("Correct bullet type not returned");

			break;
		}
		}
		return bullet;
	}

	public static void ResetMutators()
	{
		// Switches mutators off and sets every individual mutator to its default. The move-speed
		// index 1 maps to 1.0 in CharacterMoveSpeedMutatorValue.
		mutators = false;
		characterMoveSpeedMutator = 1;
		botDifficultyMutator = 1;
		maxAmmoMutator = 3;
		weaponPickUpMutator = true;
		weaponPickUpRespawnTimerMutator = 10;
		dropMineOnDeathMutator = false;
	}

	public static float CharacterMoveSpeedMutatorValue()
	{
		// Maps index 0–11 to 0.9 + 0.1 × index, so 4 → 1.3 and 11 → 2.0. Any other index falls
		// through to 1.0 without logging.
		float speed = 1f;
		switch(characterMoveSpeedMutator)
		{
		case 0:
		{
			speed = 0.9f;

			break;
		}
		case 1:
		{
			speed = 1f;
			
			break;
		}
		case 2:
		{
			speed = 1.1f;
			
			break;
		}
		case 3:
		{
			speed = 1.2f;
			
			break;
		}
		case 4:
		{
			speed = 1.3f;
			
			break;
		}
		case 5:
		{
			speed = 1.4f;
			
			break;
		}
		case 6:
		{
			speed = 1.5f;
			
			break;
		}
		case 7:
		{
			speed = 1.6f;

			break;
		}
		case 8:
		{
			speed = 1.7f;

			break;
		}
		case 9:
		{
			speed = 1.8f;

			break;
		}
		case 10:
		{
			speed = 1.9f;
			
			break;
		}
		case 11:
		{
			speed = 2f;
			
			break;
		}
		default:
		{
			break;
		}
		}
		return speed;
	}

	public static void ChooseRandomLevel()
	{
		// Picks a level scene name other than the active one and stores it in loadScene.
		// Random.Range with int arguments excludes the upper bound, so indices run from 0 to
		// numberOfLevels − 1. A draw that names the current scene is redrawn, and the loop ends
		// only once a different name comes up, so at least one listed level must differ from the
		// active scene.
		string currentLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		int newLevel = UnityEngine.Random.Range(0, numberOfLevels);
		bool selected = false;
		while(selected == false)
		{
			if(GetLevelName(newLevel) != currentLevel)
			{
				loadScene = GetLevelName(newLevel);
				selected = true;
			}
			else
			{
				newLevel = UnityEngine.Random.Range(0, numberOfLevels);
			}
		}
	}
	
	static string GetLevelName(int newLevel)
	{
		// Indices 0–9 map to fixed scene names. Any other index returns the active scene's name,
		// which ChooseRandomLevel treats as a rejected draw.
		string level = string.Empty;
		switch(newLevel)
		{
		case 0:
		{
			level = "Level_Acme_Corporation";
			
			break;
		}
		case 1:
		{
			level = "Level_Ancient_Ruins";
			
			break;
		}
		case 2:
		{
			level = "Level_BIC";
			
			break;
		}
		case 3:
		{
			level = "Level_Construction_Site";
			
			break;
		}
		case 4:
		{
			level = "Level_Dojo";
			
			break;
		}
		case 5:
		{
			level = "Level_Finale";
			
			break;
		}
		case 6:
		{
			level = "Level_Maze";
			
			break;
		}
		case 7:
		{
			level = "Level_Next_Stop";
			
			break;
		}
		case 8:
		{
			level = "Level_Pier_2";
			
			break;
		}
		case 9:
		{
			level = "Level_Robot_Factory";
			
			break;
		}
		default:
		{
			level = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			
			break;
		}
		}
		return level;
	}

	// Singleplayer

	public static void ResetSingleplayerVariables()
	{
		// Restores per-run singleplayer values to the same starting numbers as the field
		// initializers, with the pistol as starting bullet, and leaves the lifetime singleplayer
		// stats alone.
		singleplayerArea = 1;
		singleplayerPlayerLives = 8;
		singleplayerActiveGameScore = 0;
		singleplayerActiveGameTime = 0f;
		singleplayerActiveGameKills = 0;
		singleplayerActiveGameDeaths = 0;
		singleplayerBulletType = BulletType.pistol;
	}
}
