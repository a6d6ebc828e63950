// Stand-in for the Unity player loop: the object registry, life-cycle messages, Invoke, coroutines,
// deferred destruction, scene loading and the frame loop, driven by the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {

		class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
			public bool cancelled;
		}

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly HashSet<Component> awoken = new HashSet<Component> ();
		static readonly HashSet<Component> started = new HashSet<Component> ();
		static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<(Object target, float time)> pendingDestroys = new List<(Object, float)> ();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo> ();
		static string pendingScene;
		static int building;

		// Raised after LateUpdate and the end-of-frame work of every frame.
		public static event Action FrameEnded;
		// Raised for every Debug.Log, LogWarning and LogError line.
		public static event Action<LogType, string> Logged;
		// Raised after each scene load with the scene's name.
		public static event Action<string> SceneLoaded;

		public static bool quitRequested { get; private set; }
		public static float frameTime = 1f / 60f;

		internal static IEnumerable<GameObject> Objects {
			get { return objects.Where (g => !g.destroyed); }
		}

		public static void RegisterScene (string name, Action builder) {
			sceneBuilders [name] = builder;
		}

		public static bool HasScene (string name) {
			return sceneBuilders.ContainsKey (name);
		}

		// Destroys every object and clears all engine state, for a fresh start (tests).
		public static void Reset () {
			foreach (GameObject g in objects.ToArray ()) {
				g.destroyed = true;
				foreach (Component c in g.components) {
					c.destroyed = true;
				}
			}
			objects.Clear ();
			awoken.Clear ();
			started.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			pendingDestroys.Clear ();
			pendingScene = null;
			building = 0;
			quitRequested = false;
			frameTime = 1f / 60f;
			Time.Reset ();
			SceneManager.activeScene = new Scene ("");
		}

		internal static void Log (LogType type, string message) {
			Logged?.Invoke (type, message);
		}

		internal static void RequestQuit () {
			if (quitRequested) {
				return;
			}
			quitRequested = true;
			foreach (Component c in AllBehaviours ()) {
				Call (c, "OnApplicationQuit");
			}
		}

		// Registry

		internal static void Register (GameObject go) {
			objects.Add (go);
		}

		internal static IEnumerable<Object> FindObjects (Type type, bool includeInactive) {
			foreach (GameObject g in Objects.ToArray ()) {
				if (!includeInactive && !g.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType (g)) {
					yield return g;
				}
				foreach (Component c in g.components.ToArray ()) {
					if (!c.destroyed && type.IsInstanceOfType (c)) {
						yield return c;
					}
				}
			}
		}

		static IEnumerable<Component> AllBehaviours () {
			return Objects.ToArray ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.ToArray ()).Where (c => c is MonoBehaviour && !c.destroyed);
		}

		// Messages

		static MethodInfo FindMethod (Type type, string name, int args) {
			var key = (type, name + "/" + args);
			if (methodCache.TryGetValue (key, out MethodInfo m)) {
				return m;
			}
			for (Type t = type; t != null && t != typeof (Object); t = t.BaseType) {
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == args && !x.IsAbstract);
				if (m != null) {
					break;
				}
			}
			methodCache [key] = m;
			return m;
		}

		static object Invoke (Component c, MethodInfo m, object[] args) {
			try {
				return m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		// Calls a message with no arguments; an IEnumerator result runs as a coroutine.
		internal static void Call (Component c, string name) {
			MethodInfo m = FindMethod (c.GetType (), name, 0);
			if (m == null) {
				return;
			}
			object result = Invoke (c, m, null);
			// Any message that returns an IEnumerator is started as a coroutine here, Update and
			// Awake included, whereas Unity allows this only for some messages, such as Start, and
			// not for Update.
			if (result is IEnumerator routine && c is MonoBehaviour mb) {
				StartCoroutine (mb, routine);
			}
		}

		// Delivers a physics message such as OnTriggerEnter(Collider) to every script on the object, as the engine would.
		public static void SendPhysicsMessage (GameObject target, string message, object argument) {
			if (!target || !target.activeInHierarchy) {
				return;
			}
			foreach (Component c in target.components.ToArray ()) {
				// Only enabled scripts get the message here, unlike Unity, which also sends
				// trigger and collision messages to disabled MonoBehaviours.
				if (c is MonoBehaviour mb && !c.destroyed && mb.enabled) {
					MethodInfo m = FindMethod (c.GetType (), message, 1);
					if (m != null) {
						Invoke (c, m, new [] { argument });
					}
				}
			}
		}

		// Life cycle

		static readonly Dictionary<Type, int> orderCache = new Dictionary<Type, int> ();

		static int ExecutionOrder (Component c) {
			if (!orderCache.TryGetValue (c.GetType (), out int order)) {
				var attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute (c.GetType (), typeof (DefaultExecutionOrder));
				orderCache [c.GetType ()] = order = attr == null ? 0 : attr.order;
			}
			return order;
		}

		static void AwakeAndEnable (Component c) {
			if (c.destroyed || !c.gameObject.activeInHierarchy) {
				return;
			}
			if (awoken.Add (c)) {
				Call (c, "Awake");
			}
			if (!c.destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) {
				Call (c, "OnEnable");
			}
		}

		internal static void ComponentAdded (Component c) {
			if (building == 0) {
				AwakeAndEnable (c);
			}
		}

		internal static void EnabledChanged (Behaviour b) {
			if (building > 0 || b.destroyed || !b.gameObject.activeInHierarchy) {
				return;
			}
			if (b.enabled) {
				AwakeAndEnable (b);
			} else if (awoken.Contains (b)) {
				Call (b, "OnDisable");
			}
		}

		internal static void ActiveChanged (GameObject go, bool wasActive, bool isActive) {
			if (building > 0 || wasActive == isActive) {
				return;
			}
			// Every object below that was active only through this one changes too.
			List<GameObject> affected = new List<GameObject> ();
			Collect (go, affected);
			if (isActive) {
				foreach (GameObject g in affected) {
					foreach (Component c in g.components.ToArray ()) {
						AwakeAndEnable (c);
					}
				}
			} else {
				foreach (GameObject g in affected) {
					foreach (Component c in g.components.ToArray ()) {
						if (!c.destroyed && awoken.Contains (c) && c is Behaviour b && b.enabled) {
							Call (c, "OnDisable");
						}
					}
					StopCoroutines (g);
				}
			}
		}

		static void Collect (GameObject go, List<GameObject> list) {
			list.Add (go);
			foreach (Transform child in go.transform.children.ToArray ()) {
				if (child.gameObject.activeSelf) {
					Collect (child.gameObject, list);
				}
			}
		}

		// Destruction

		internal static void ScheduleDestroy (Object obj, float t) {
			pendingDestroys.Add ((obj, Time.time + t));
		}

		internal static void DestroyNow (Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray ()) {
					DestroyNow (child.gameObject);
				}
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray ()) {
					DestroyComponent (c, active);
				}
				go.destroyed = true;
				go.transform.parent?.children.Remove (go.transform);
				objects.Remove (go);
			} else if (obj is Component comp) {
				if (comp is Transform) {
					Debug.LogError ("Destroying the transform component is not permitted.");
					return;
				}
				DestroyComponent (comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove (comp);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent (Component c, bool active) {
			if (c.destroyed) {
				return;
			}
			if (active && c is Behaviour b && b.enabled && awoken.Contains (c)) {
				Call (c, "OnDisable");
			}
			if (awoken.Contains (c)) {
				Call (c, "OnDestroy");
			}
			c.destroyed = true;
			awoken.Remove (c);
			started.Remove (c);
			if (c is MonoBehaviour mb) {
				CancelInvokes (mb, null);
				StopCoroutines (mb, x => true);
			}
		}

		static void ProcessDestroys () {
			var due = pendingDestroys.Where (d => d.time <= Time.time).ToList ();
			pendingDestroys.RemoveAll (d => d.time <= Time.time);
			foreach (var d in due) {
				DestroyNow (d.target);
			}
		}

		// Invoke

		internal static void AddInvoke (MonoBehaviour owner, string method, float delay, float repeat) {
			invokes.Add (new Invocation { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static bool IsInvoking (MonoBehaviour owner, string method) {
			return invokes.Any (i => !i.cancelled && i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static void CancelInvokes (MonoBehaviour owner, string method) {
			foreach (Invocation i in invokes) {
				if (i.owner == (object)owner && (method == null || i.method == method)) {
					i.cancelled = true;
				}
			}
			invokes.RemoveAll (i => i.cancelled);
		}

		static void RunInvokes () {
			while (true) {
				Invocation next = invokes.Where (i => !i.cancelled && i.time <= Time.time).OrderBy (i => i.time).FirstOrDefault ();
				if (next == null) {
					break;
				}
				if (next.repeat > 0f && !next.owner.destroyed) {
					next.time += next.repeat;
				} else {
					next.cancelled = true;
					invokes.Remove (next);
				}
				if (next.owner.destroyed) {
					continue;
				}
				MethodInfo m = FindMethod (next.owner.GetType (), next.method, 0);
				if (m == null) {
					Debug.LogError ("Trying to Invoke method: " + next.owner.GetType ().Name + "." + next.method + " couldn't be called.");
					continue;
				}
				Call (next.owner, next.method);
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) {
				return null;
			}
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (co);
			Advance (co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> match) {
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.owner == (object)owner && match (co)) {
					co.done = true;
					coroutines.Remove (co);
				}
			}
		}

		static void StopCoroutines (GameObject go) {
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.owner.gameObject == go) {
					co.done = true;
					coroutines.Remove (co);
				}
			}
		}

		static void Advance (Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more || co.done) {
				co.done = true;
				coroutines.Remove (co);
				return;
			}
			co.waitFor = co.routine.Current;
			co.waitStart = Time.time;
			co.waitStartRealtime = Time.realtimeSinceStartup;
			co.frame = Time.frameCount;
		}

		static bool Ready (Coroutine co, bool endOfFrame) {
			object w = co.waitFor;
			if (w is WaitForEndOfFrame) {
				return endOfFrame;
			}
			if (endOfFrame || co.frame == Time.frameCount) {
				return false;
			}
			switch (w) {
			case WaitForSeconds s:
				return Time.time >= co.waitStart + s.seconds;
			case WaitForSecondsRealtime r:
				return Time.realtimeSinceStartup >= co.waitStartRealtime + r.seconds;
			case Coroutine other:
				return other.done;
			case AsyncOperation op:
				return op.isDone;
			// A yielded IEnumerator is stepped once per frame here, and its own yield instructions
			// are not waited on, unlike Unity, which runs it as a nested coroutine.
			case IEnumerator custom:
				return !custom.MoveNext ();
			default:
				return true;
			}
		}

		static void RunCoroutines (bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (!co.done && !co.owner.destroyed && Ready (co, endOfFrame)) {
					Advance (co);
				}
			}
		}

		// Instantiate

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace) {
			if (original == null) {
				throw new ArgumentException ("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				Object copy = (Object)Cloner.Copy (original, new Dictionary<object, object> (), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object> ();
			building++;
			GameObject clone;
			try {
				clone = CloneHierarchy (source, null, map);
				foreach (var pair in map.ToArray ()) {
					if (pair.Key is Component c) {
						Cloner.CopyFields (c, pair.Value, map);
					}
				}
			} finally {
				building--;
			}
			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			if (parent != null) {
				t.SetParentSilently (parent);
				if (!worldSpace && position == null) {
					t.localPosition = source.transform.localPosition;
					t.localRotation = source.transform.localRotation;
				} else {
					t.position = position ?? source.transform.position;
					t.rotation = rotation ?? source.transform.rotation;
				}
			} else {
				t.position = position ?? source.transform.position;
				t.rotation = rotation ?? source.transform.rotation;
			}
			if (clone.activeInHierarchy) {
				List<GameObject> all = new List<GameObject> ();
				Collect (clone, all);
				foreach (GameObject g in all) {
					foreach (Component c in g.components.ToArray ()) {
						AwakeAndEnable (c);
					}
				}
			}
			return original is GameObject ? clone : (Object)map [original];
		}

		static GameObject CloneHierarchy (GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject (source.name);
			map [source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf) {
				go.SetActive (false);
			}
			if (source.transform.GetType () != typeof (Transform)) {
				go.AddComponent (source.transform.GetType ());
			}
			map [source.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) {
				t.SetParentSilently (parent);
			}
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.Attach (go);
				go.components.Add (copy);
				map [c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				CloneHierarchy (child.gameObject, t, map);
			}
			return go;
		}

		// Scenes

		internal static void RequestScene (string name) {
			if (!sceneBuilders.ContainsKey (name)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// Every load here replaces the current scene, even one requested with
			// LoadSceneMode.Additive, which in Unity keeps the objects already loaded.
			pendingScene = name;
		}

		// Loads a scene at once: the objects not kept by DontDestroyOnLoad go, the builder makes the new ones,
		// which are then woken in the order they were made.
		public static void LoadScene (string name) {
			pendingScene = null;
			foreach (GameObject g in objects.ToArray ()) {
				if (!g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad) {
					DestroyNow (g);
				}
			}
			pendingDestroys.RemoveAll (d => d.target.destroyed);
			SceneManager.activeScene = new Scene (name);
			int before = objects.Count;
			List<GameObject> existing = objects.ToList ();
			building++;
			try {
				sceneBuilders [name] ();
			} finally {
				building--;
			}
			List<GameObject> made = objects.Except (existing).ToList ();
			foreach (Component c in made.SelectMany (g => g.components).OrderBy (ExecutionOrder).ToArray ()) {
				AwakeAndEnable (c);
			}
			SceneLoaded?.Invoke (name);
		}

		// Frame loop

		public static void Step () {
			Step (frameTime);
		}

		public static void Step (float dt) {
			if (pendingScene != null) {
				LoadScene (pendingScene);
			}
			Time.Advance (dt);
			List<Component> live = AllBehaviours ().OrderBy (ExecutionOrder).ToList ();
			foreach (Component c in live) {
				if (!c.destroyed && !started.Contains (c) && awoken.Contains (c) && ((Behaviour)c).isActiveAndEnabled) {
					started.Add (c);
					Call (c, "Start");
				}
			}
			foreach (Component c in live) {
				if (IsRunning (c)) {
					Call (c, "Update");
				}
			}
			RunCoroutines (false);
			RunInvokes ();
			foreach (Component c in live) {
				if (IsRunning (c)) {
					Call (c, "LateUpdate");
				}
			}
			RunCoroutines (true);
			ProcessDestroys ();
			FrameEnded?.Invoke ();
			if (pendingScene != null) {
				LoadScene (pendingScene);
			}
		}

		static bool IsRunning (Component c) {
			return !c.destroyed && started.Contains (c) && ((Behaviour)c).isActiveAndEnabled;
		}

		// Runs frames until the given game time has passed (scaled time; unscaled while paused), or Quit.
		public static void Run (float seconds) {
			float end = Time.realtimeSinceStartup + seconds;
			while (!quitRequested && Time.realtimeSinceStartup < end - 1e-4f) {
				Step ();
			}
		}

		// Runs frames until the condition holds, or the time runs out; tells whether it held.
		public static bool RunUntil (Func<bool> condition, float maxSeconds) {
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!condition ()) {
				if (quitRequested || Time.realtimeSinceStartup >= end) {
					return false;
				}
				Step ();
			}
			return true;
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class DefaultExecutionOrder : Attribute {
		public int order;
		public DefaultExecutionOrder (int order) {
			this.order = order;
		}
	}
}
