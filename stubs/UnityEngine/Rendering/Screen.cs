// Stand-in for UnityEngine.Screen and UnityEngine.Resolution: a 1920x1080 window whose size SetResolution sets.
namespace UnityEngine {

	public struct Resolution {

		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString () {
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	public static class Screen {

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;

		public static Resolution currentResolution {
			get { return Res (1920, 1080); }
		}

		public static void SetResolution (int width, int height, bool fullscreen) {
			SetResolution (width, height, fullscreen, 0);
		}

		/// <summary>
		/// Takes effect at once and ignores preferredRefreshRate, unlike Unity, which switches
		/// resolution when the frame ends.
		/// </summary>
		public static void SetResolution (int width, int height, bool fullscreen, int preferredRefreshRate) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		static Resolution Res (int w, int h) {
			return new Resolution { width = w, height = h, refreshRate = 60 };
		}
	}
}
