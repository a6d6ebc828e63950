// Stand-in for UnityEngine.Application, Debug, Cursor and the legacy Input class.
using System;
using System.IO;

namespace UnityEngine {

	public static class Application {

		// A setting here: the host and the tests point it at their data folder.
		public static string dataPath { get; set; } = Path.Combine (Directory.GetCurrentDirectory (), "Data");
		/// <summary>
		/// Unity gives a separate per-user folder here; this stub returns dataPath itself, so saved
		/// files land beside the data.
		/// </summary>
		public static string persistentDataPath { get { return dataPath; } }
		public static string temporaryCachePath { get { return Path.GetTempPath (); } }
		public static string streamingAssetsPath { get { return Path.Combine (dataPath, "StreamingAssets"); } }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit () {
			Engine.RequestQuit ();
		}

		/// <summary>
		/// Opens nothing, where Unity hands the URL to the system.
		/// </summary>
		public static void OpenURL (string url) {
		}
	}

	public enum RuntimePlatform {
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXDashboardPlayer = 4,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		PS4 = 25,
		XboxOne = 27,
		Switch = 32
	}

	public enum SystemLanguage {
		Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
		Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	public enum LogType {
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug {

		public static void Log (object message) {
			Engine.Log (LogType.Log, message?.ToString () ?? "Null");
		}

		public static void LogWarning (object message) {
			Engine.Log (LogType.Warning, message?.ToString () ?? "Null");
		}

		public static void LogError (object message) {
			Engine.Log (LogType.Error, message?.ToString () ?? "Null");
		}

		public static void LogException (Exception exception) {
			Engine.Log (LogType.Exception, exception.ToString ());
		}
	}

	public static class Cursor {
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public enum CursorLockMode {
		None = 0,
		Locked = 1,
		Confined = 2
	}

	// The legacy input: no keyboard is attached, so nothing is ever pressed.
	public static class Input {

		public static bool anyKey { get { return false; } }

		public static bool GetKeyDown (KeyCode key) {
			return false;
		}

		public static void ResetInputAxes () {
		}
	}

	public enum KeyCode {
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
