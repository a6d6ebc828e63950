// GIF capture and screenshot mode in a level: the files written, their numbering and the option and
// platform that allow them.
using System.IO;
using Rewired;
using SixLabors.ImageSharp;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives player 0's pad in a small match and checks the files under dataPath/User and
/// the GameData counters.
/// </summary>
public class CaptureTests : LevelTest {

	static Player Pad {
		get { return ReInput.players.GetPlayer (0); }
	}

	// A small screen, so that the frames and shots stay small.
	void StartSmallMatch () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 1, 1);
		// Set once the match has loaded; the GIF test expects frames of exactly 40x30 and the
		// screenshot test shots of 160x120.
		Screen.SetResolution (40, 30, false);
		Engine.Run (1f);
	}

	// The files of a capture number, named as the code names them (matched past the game's title).
	string[] Files (string folder, string prefix, int number, string extension) {
		// Example: folder GIFs, prefix "GIF " and number 3 search for "GIF 003 - * - Build " +
		// build + ".gif"; the wildcard covers the title.
		return Directory.GetFiles (Path.Combine (dataPath, "User", folder), prefix + number.ToString ("000") + " - * - Build " + GameData.build + extension);
	}

	void CaptureGIF (int number) {
		Pad.Press ("CaptureGIF");
		// One step for the press to be read, then up to 2 s for the file, whose writing may take
		// further frames.
		Engine.Step ();
		Assert.True (Engine.RunUntil (() => Files ("GIFs", "GIF ", number, ".gif").Length == 1, 2f));
	}

	[Fact]
	public void CaptureGIFPressSavesTheRecordedFramesAsAGIFInTheGalleryFolder () {
		StartSmallMatch ();
		GameObject saveMessage = GalleryTests.Field<GameObject> (CameraController.instance.GetComponent<GifController> (), "saveMessage");

		Pad.Press ("CaptureGIF");
		Engine.Step ();
		// The counter is already 1 after the press frame, while the file written carries number 0.
		Assert.Equal (1, GameData.gifNumber);
		Assert.True (saveMessage.activeSelf);
		Engine.Step ();
		Assert.False (saveMessage.activeSelf);

		using (Image gif = Image.Load (Assert.Single (Files ("GIFs", "GIF ", 0, ".gif")))) {
			Assert.Equal (40, gif.Width);
			Assert.Equal (30, gif.Height);
			Assert.InRange (gif.Frames.Count, 15, 45);
		}
		Assert.Empty (errors);
	}

	[Fact]
	public void GIFNumbersGoOnAcrossCapturesAndRestarts () {
		StartSmallMatch ();
		CaptureGIF (0);
		Engine.Run (1f);
		CaptureGIF (1);
		Application.Quit ();

		// Zeroing the counter and setting init imitate a fresh launch, so the 2 below must be
		// rebuilt from the data folder.
		GameData.gifNumber = 0;
		GameData.init = true;
		StartSmallMatch ();
		Assert.Equal (2, GameData.gifNumber);
		CaptureGIF (2);
		// Numbers 0 and 1 from the first session and 2 from the second; none is overwritten.
		Assert.Equal (3, Directory.GetFiles (Path.Combine (dataPath, "User", "GIFs")).Length);
		Assert.Empty (errors);
	}

	[Fact]
	public void WithTheGIFOptionOffThePressCapturesNothing () {
		StartSmallMatch ();
		// As the gameplay options apply it.
		GameData.gifCapture = false;
		CameraController.instance.GetComponent<GifController> ().UpdateGIFControls ();

		Pad.Press ("CaptureGIF");
		Engine.Run (1f);

		Assert.Empty (Directory.GetFiles (Path.Combine (dataPath, "User", "GIFs")));
		// The counter also stays 0, so the press was not taken at all.
		Assert.Equal (0, GameData.gifNumber);
		Assert.Empty (errors);
	}

	[Fact]
	public void ScreenshotModeFliesTheCameraStepsTimeAndWritesPNGsOfTheAskedSize () {
		StartSmallMatch ();
		// Under the player platform of the last test the press is ignored, so an editor platform
		// is set first.
		Application.platform = RuntimePlatform.WindowsEditor;
		Pad.Press ("ScreenshotMode");
		Engine.Step ();
		Engine.Step ();
		ScreenshotController shots = CameraController.instance.GetComponent<ScreenshotController> ();
		Assert.True (LevelControl.instance.screenshotMode && shots.enabled);
		Assert.False (CameraController.instance.enabled);
		Assert.Equal (0f, Time.timeScale);

		Vector3 start = shots.transform.position;
		Pad.SetAxis ("ScreenshotHorizontal", 1f);
		Pad.Hold ("ScreenshotThrust", true);
		Engine.Step ();
		Pad.SetAxis ("ScreenshotHorizontal", 0f);
		Pad.Hold ("ScreenshotThrust", false);
		// The camera moves although timeScale is 0: 0.14 units in one step with full horizontal
		// input and thrust.
		Assert.Equal (0.14f, Vector3.Distance (start, shots.transform.position), 4);

		Pad.Press ("ScreenshotSlowMotion");
		Engine.Step ();
		Assert.Equal (0.1f, Time.timeScale, 4);
		Pad.SetAxis ("ScreenshotSlowMotionSpeed", 1f);
		// Holding the speed axis for 0.5 s lifts the scale from 0.1 to 0.9; a second press stops
		// time again.
		Engine.Run (0.5f);
		Pad.SetAxis ("ScreenshotSlowMotionSpeed", 0f);
		Assert.Equal (0.9f, Time.timeScale, 4);
		Pad.Press ("ScreenshotSlowMotion");
		Engine.Step ();
		Assert.Equal (0f, Time.timeScale);

		Pad.Press ("ScreenshotNextFrame");
		// Next frame runs one step at the last slow-motion scale, 0.9, and then stops time again.
		Engine.Step ();
		Assert.Equal (0.9f, Time.timeScale, 4);
		Engine.Step ();
		Assert.Equal (0f, Time.timeScale);

		for (int i = 0; i < 2; i++) {
			// Each press writes its shot within the same step, as number i, one file per press.
			Pad.Press ("ScreenshotCapture");
			Engine.Step ();
			// The shot is four times the screen's size.
			using (Image png = Image.Load (Assert.Single (Files ("Screenshots", "Screenshot ", i, ".png")))) {
				Assert.Equal (160, png.Width);
				Assert.Equal (120, png.Height);
			}
		}
		Assert.Equal (2, GameData.screenshotNumber);

		Pad.Press ("ScreenshotMode");
		Engine.Step ();
		Engine.Step ();
		Assert.False (LevelControl.instance.screenshotMode || shots.enabled);
		Assert.True (CameraController.instance.enabled);
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (errors);
	}

	[Fact]
	public void OnAPlayerPlatformTheScreenshotPressDoesNothing () {
		StartSmallMatch ();
		Pad.Press ("ScreenshotMode");
		Engine.Run (0.5f);

		Assert.False (LevelControl.instance.screenshotMode);
		Assert.False (CameraController.instance.GetComponent<ScreenshotController> ().enabled);
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (errors);
	}
}
