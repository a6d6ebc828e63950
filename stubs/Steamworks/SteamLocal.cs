// Stand-in for the Steam service itself: the local Steam kept in memory, its settings, its callback queue and Reset.
using System.Collections.Generic;

namespace Steamworks
{
	public static partial class SteamLocal
	{
		// Settings.
		public static string personaName = "Player";
		// Where an exception thrown by a handler goes: Steamworks.NET's dispatcher catches it, reports
		// it and goes on with the next result.
		public static System.Action<System.Exception> exceptionHandler;

		// Individual ids are 76561197960265728 + account id; the local user has account id 1.
		const ulong IndividualBase = 0x0110000100000000UL;
		internal static readonly CSteamID localUser = new CSteamID(IndividualBase + 1);
		static readonly Dictionary<ulong, string> otherUsers = new Dictionary<ulong, string>();

		class Pending
		{
			public ulong call;
			public object result;
			public ulong lobby;
			public System.Action onDeliver;
		}

		static List<Pending> queue = new List<Pending>();
		static ulong lastCall;
		static int resets;
		internal static readonly Dictionary<ulong, CallResult> callResults = new Dictionary<ulong, CallResult>();
		internal static readonly List<Callback> callbacks = new List<Callback>();

		static SteamLocal() { Reset(); }

		// Back to a fresh Steam: settings at their defaults, no lobbies, the app's boards empty, no
		// other users, no queued results, no registered CallResults or Callbacks.
		public static void Reset()
		{
			resets++;
			personaName = "Player";
			exceptionHandler = e => System.Console.Error.WriteLine(e);
			workshopFolder = null;
			otherUsers.Clear();
			queue = new List<Pending>();
			callResults.Clear();
			callbacks.Clear();
			ResetLobbies();
			ResetLeaderboards();
			ResetWorkshop();
		}

		internal static string NameOf(CSteamID id)
		{
			if (id == localUser) return personaName;
			string name;
			return otherUsers.TryGetValue(id.m_SteamID, out name) ? name : "[unknown]";
		}

		// Another user by persona name, made on first use.
		internal static CSteamID UserNamed(string name)
		{
			foreach (KeyValuePair<ulong, string> user in otherUsers)
			{
				if (user.Value == name) return new CSteamID(user.Key);
			}
			CSteamID id = new CSteamID(IndividualBase + 1000 + (ulong)otherUsers.Count);
			otherUsers[id.m_SteamID] = name;
			return id;
		}

		internal static SteamAPICall_t QueueCallResult(object result, System.Action onDeliver = null)
		{
			lastCall++;
			queue.Add(new Pending { call = lastCall, result = result, onDeliver = onDeliver });
			return new SteamAPICall_t(lastCall);
		}

		// A broadcast to the registered Callback<T>s; one tied to a lobby reaches them only while the
		// local user is still in that lobby.
		internal static void QueueCallback(object result, ulong lobby = 0)
		{
			queue.Add(new Pending { result = result, lobby = lobby });
		}

		internal static void ForgetCallResult(SteamAPICall_t call, CallResult owner)
		{
			CallResult current;
			if (callResults.TryGetValue(call.m_SteamAPICall, out current) && current == owner) callResults.Remove(call.m_SteamAPICall);
		}

		// Delivers what was queued before this call; results queued by the handlers wait for the next one.
		internal static void RunCallbacks()
		{
			List<Pending> batch = queue;
			queue = new List<Pending>();
			int resetsAtStart = resets;
			foreach (Pending p in batch)
			{
				if (resets != resetsAtStart) return;
				if (p.onDeliver != null) p.onDeliver();
				if (p.call != 0)
				{
					CallResult target;
					if (callResults.TryGetValue(p.call, out target))
					{
						callResults.Remove(p.call);
						try { target.Dispatch(p.call, p.result, false); }
						catch (System.Exception e) { exceptionHandler(e); }
					}
					continue;
				}
				if (p.lobby != 0 && !IsLobbyMember(p.lobby, localUser)) continue;
				foreach (Callback callback in callbacks.ToArray())
				{
					if (resets != resetsAtStart) return;
					if (callback.ResultType != p.result.GetType()) continue;
					try { callback.Dispatch(p.result); }
					catch (System.Exception e) { exceptionHandler(e); }
				}
			}
		}
	}
}
