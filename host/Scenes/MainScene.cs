// The builder of the "Main" scene: the main menu with its menus.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

public static partial class Scenes {

	static void BuildMain () {
		Obj<EventSystem> ("EventSystem");
		Obj<Camera> ("Main Camera").tag = "MainCamera";

		GameObject menu = Obj ("MainMenu");
		AudioMixer mixer = new AudioMixer ();
		MainMenuControl control = menu.AddComponent<MainMenuControl> ();
		control.masterSilentAudioSnapshot = mixer.AddSnapshot ("MasterSilent");
		control.musicAudioSnapshots = VolumeSnapshots (mixer, "Music");
		control.sfxAudioSnapshots = VolumeSnapshots (mixer, "SFX");
		Fill (menu.AddComponent<MainMenuGUI> ());
	}
}
