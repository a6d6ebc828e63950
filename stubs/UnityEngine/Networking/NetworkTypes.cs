// Stand-in for UNet's small types: NetworkInstanceId, PlayerController, NetworkMessage, the serialization classes and the attributes.
using System;

namespace UnityEngine.Networking {

	[Serializable]
	public struct NetworkInstanceId {
		readonly uint m_Value;

		internal static readonly NetworkInstanceId Zero = new NetworkInstanceId (0);

		public NetworkInstanceId (uint value) {
			m_Value = value;
		}

		public bool IsEmpty () {
			return m_Value == 0;
		}

		public override int GetHashCode () {
			return (int)m_Value;
		}

		public override bool Equals (object obj) {
			return obj is NetworkInstanceId other && other.m_Value == m_Value;
		}

		public static bool operator == (NetworkInstanceId c1, NetworkInstanceId c2) {
			return c1.m_Value == c2.m_Value;
		}

		public static bool operator != (NetworkInstanceId c1, NetworkInstanceId c2) {
			return c1.m_Value != c2.m_Value;
		}

		public override string ToString () {
			return m_Value.ToString ();
		}
	}

	public class PlayerController {
		public short playerControllerId = -1;
		public NetworkIdentity unetView;
		public GameObject gameObject;

		public PlayerController () {
		}

		internal PlayerController (GameObject go, short playerControllerId, NetworkIdentity view) {
			gameObject = go;
			this.playerControllerId = playerControllerId;
			unetView = view;
		}

		public bool IsValid {
			get { return playerControllerId != -1; }
		}
	}

	/// <summary>
	/// Carries only the connection, unlike UNet's NetworkMessage, which also has the message type,
	/// reader and channel.
	/// </summary>
	public class NetworkMessage {
		public NetworkConnection conn;
	}

	/// <summary>
	/// Empty, as is NetworkReader below: none of UNet's Write and Read methods exist in this stub.
	/// </summary>
	public class NetworkWriter {
	}

	public class NetworkReader {
	}

	public enum PlayerSpawnMethod {
		Random,
		RoundRobin
	}

	// The UNet attributes mark methods and fields only: [Command] and [ClientRpc] methods run as plain calls.
	[AttributeUsage (AttributeTargets.Method)]
	public class CommandAttribute : Attribute {
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute {
		public string hook;
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ServerAttribute : Attribute {
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ServerCallbackAttribute : Attribute {
	}
}
