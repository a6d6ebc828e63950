// Stand-in for the legacy UnityEngine.Network: only this machine's player address, a loopback setting.
namespace UnityEngine {

	public static class Network {
		public static NetworkPlayer player { get; } = new NetworkPlayer ();
	}

	public class NetworkPlayer {
		public string ipAddress { get; set; } = "127.0.0.1";
	}
}
