/*
 * Holds the game's settings and lifetime statistics as public fields of one serializable class, so
 * the whole set can move as a unit through Unity or .NET serialization. It has no methods or
 * logic, and every field starts at its type's default value.
 */
using UnityEngine;

[System.Serializable]
class Data {
	public int build;
	/// <summary>
	/// Typed as Unity's AnisotropicFiltering enum, so the stored value is one of that enum's
	/// members, unlike the plain int quality fields next to it.
	/// </summary>
	public AnisotropicFiltering anisotropicFiltering;
	public int levelOfDetail;
	public int shadowCascades;
	public int textureQuality;
	public int vSync;

	public bool bloomPostProcessingPostProcessingEffect;
	public bool ambientOcclusionPostProcessingEffect;
	public bool lensAberrationsPostProcessingEffect;
	public bool tonemappingPostProcessingEffect;
	public bool antiAliasingPostProcessingEffect;
	public int antiAliasingTypePostProcessingEffect;

	public GameData.Languages language;
	public int resolution;
	public bool fullscreen;
	public int musicVolume;
	public int sfxVolume;

	public bool bloodMode;
	public float screenShake;
	public bool pixelatedDeaths;
	public bool deathEffect;
	public bool deathEffectSlowMotion;
	public bool disappearingRagdolls;
	public bool levelIntro;

	public bool gamepadControlsUI;

	public bool fps;

	public bool gifCapture;
	public int gifNumber;
	public int screenshotNumber;
	public int screenshotResolution;

	public float playTime;
	/// <summary>
	/// This array and the arrays below start null on a new instance, and their lengths are set by
	/// whatever code fills them.
	/// </summary>
	public int[] playerKills;
	public int[] playerDeaths;
	public int[] botKills;
	public int[] botDeaths;

	public int versusMatchesPlayed;
	public int teamVersusMatchesPlayed;
	public int[] teamVersusMatchesWon;
	public int[] playerVersusMatchesWon;
	public int[] botVersusMatchesWon;
	public int survivalMatchesPlayed;
	public int[] playerHighestWaveSurvived;
	public int minigameMatchesPlayed;
	public int teamMinigameMatchesplayed;
	public int[] playerMinigameMatchesWon;
	public int[] botMinigameMatchesWon;
	public int[] teamMinigameMatchesWon;

	public int numberOfTimesSingleplayerPlayed;
	public int numberOfTimesSingleplayerCompleted;
	public float fastestSingleplayerCompletionTime;
	public int singleplayerSingleGameHighScore;
	public int singleplayerTotalScore;
	public int singleplayerSingleGameMostKills;
	public int singleplayerTotalKills;
	public int singleplayerTotalDeaths;
}
