// Stand-in for Rewired's ReInput: the four players and the user data store.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public static PlayerHelper players { get; private set; }
		public static Rewired.Data.UserDataStore userDataStore { get; private set; }

		static ReInput ()
		{
			Reset ();
		}

		// Stand-in only: fresh players (every map category enabled, nothing pressed), for tests.
		public static void Reset ()
		{
			players = new PlayerHelper ();
			userDataStore = new Rewired.Data.UserDataStore ();
			// Presses last one frame: they are aged when the engine ends each frame.
			Engine.FrameEnded -= OnFrameEnded;
			Engine.FrameEnded += OnFrameEnded;
		}

		static void OnFrameEnded ()
		{
			for (int i = 0; i < players.all.Count; i++)
				players.all[i].EndFrame ();
		}

		public sealed class PlayerHelper
		{
			internal readonly List<Player> all = new List<Player> ();

			internal PlayerHelper ()
			{
				for (int i = 0; i < 4; i++)
					all.Add (new Player (i));
			}

			public Player GetPlayer (int playerId)
			{
				for (int i = 0; i < all.Count; i++)
				{
					if (all[i].id == playerId)
						return all[i];
				}
				Debug.LogError ("Rewired: no player with id " + playerId);
				return null;
			}
		}
	}
}

namespace Rewired.Data
{
	public class UserDataStore
	{
		// Nothing to persist: no map is edited by the user here.
		public void Save ()
		{
		}
	}
}
