// Stand-in plumbing for the engine's internal media update: ticks animators once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// The frame loop sends Update to MonoBehaviours only; these built-in components are ticked here at the end of each frame,
	// told whether they are running (active and enabled).
	static class MediaClock {

		static readonly List<(Object owner, Action<bool> tick)> items = new List<(Object, Action<bool>)> ();
		static bool hooked;

		internal static void Add (Object owner, Action<bool> tick) {
			lock (items) {
				items.Add ((owner, tick));
				if (!hooked) {
					hooked = true;
					Engine.FrameEnded += Tick;
				}
			}
		}

		static void Tick () {
			(Object owner, Action<bool> tick)[] now;
			lock (items) {
				items.RemoveAll (i => i.owner.destroyed);
				now = items.ToArray ();
			}
			foreach (var i in now) {
				if (!i.owner.destroyed) {
					Component c = i.owner as Component;
					i.tick (c == null || (c.gameObject != null && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled)));
				}
			}
		}
	}
}
