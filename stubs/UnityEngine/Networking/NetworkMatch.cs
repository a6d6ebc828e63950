// Stand-in for UNet's matchmaker types: MatchInfo, NetworkMatch and NetworkID; the matchmaker is never started.
namespace UnityEngine.Networking.Types {

	public enum NetworkID : ulong {
		Invalid = ulong.MaxValue
	}
}

namespace UnityEngine.Networking.Match {

	public class MatchInfo {
		public Types.NetworkID networkId = Types.NetworkID.Invalid;
	}

	public class NetworkMatch : MonoBehaviour {
	}
}
