using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {

	[Fact]
	public void SavedGameDataLoadsBackTheValuesThatWereSet () {
		Scenes.Start (dataPath);
		Engine.Step ();
		GameData.musicVolume = 3;
		GameData.playerKills [2] = 17;
		GameData.SaveGameData ();
		GameData.musicVolume = 9;
		GameData.playerKills [2] = 0;

		GameData.LoadGameData ();

		Assert.Equal (3, GameData.musicVolume);
		Assert.Equal (17, GameData.playerKills [2]);
	}
}
