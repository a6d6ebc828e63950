// The builders of the start-up scenes: Init, Intro and Load.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes {

	static void BuildInit () {
		GameObject fade = Obj ("FadeControl");
		fade.AddComponent<DontDestroy> ();
		fade.AddComponent<Animator> ();
		FadeControl fadeControl = fade.AddComponent<FadeControl> ();
		fadeControl.background = Obj<Image> ("Background", fade.transform);
		fadeControl.transparentColor = new Color (0f, 0f, 0f, 0f);
		fadeControl.opaqueColor = Color.black;

		GameObject game = Obj ("GameControl");
		game.AddComponent<DontDestroy> ();
		GameControl gameControl = game.AddComponent<GameControl> ();
		Text fps = Obj<Text> ("FPS", game.transform);
		fps.gameObject.AddComponent<DisplayFPS> ();
		gameControl.fps = fps.gameObject;

		// Init sits on the kept GameControl object, where OptionsDeleteData finds it to re-run it.
		game.AddComponent<Init> ();

		Obj<SteamManager> ("SteamManager");
		Obj<LoadSceneAlt> ("Load_Scene_Directly").sceneName = "Intro";
	}

	static void BuildIntro () {
		Obj<GameIntro> ("Intro");
	}

	static void BuildLoad () {
		Obj<LoadCaption> ("Caption").captionText = Obj<Text> ("CaptionText");
		Obj<LoadSceneAlt> ("Load_Scene");
	}

	// A mixer's snapshots, one per volume step (0 to 10), as the menus and levels index them.
	static AudioMixerSnapshot[] VolumeSnapshots (AudioMixer mixer, string name) {
		AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[11];
		for (int i = 0; i < snapshots.Length; i++) {
			snapshots [i] = mixer.AddSnapshot (name + i);
		}
		return snapshots;
	}
}
