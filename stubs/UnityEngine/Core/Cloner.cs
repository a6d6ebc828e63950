// Stand-in for Unity's serialized copy: how Instantiate copies the fields of a cloned object's components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	static class Cloner {

		static readonly Assembly engine = typeof (Object).Assembly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>> ();

		// The fields that Unity would serialize: for the engine's own stand-ins every field, for game scripts the
		// public and [SerializeField] ones that are not [NonSerialized].
		static List<FieldInfo> Fields (Type type) {
			if (fieldCache.TryGetValue (type, out var list)) {
				return list;
			}
			list = new List<FieldInfo> ();
			for (Type t = type; t != null && t != typeof (Component) && t != typeof (Transform) && t != typeof (Object); t = t.BaseType) {
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly && !engineType) {
						continue;
					}
					if (engineType || (!f.IsDefined (typeof (NonSerializedAttribute)) && (f.IsPublic || f.IsDefined (typeof (SerializeField))) && Serializable (f.FieldType))) {
						list.Add (f);
					}
				}
			}
			fieldCache [type] = list;
			return list;
		}

		static bool Serializable (Type t) {
			// Any struct passes here, whereas Unity serializes only structs marked [Serializable]
			// and its own built-in ones.
			if (t.IsPrimitive || t.IsEnum || t == typeof (string) || typeof (Object).IsAssignableFrom (t) || t.IsValueType) {
				return true;
			}
			if (typeof (Delegate).IsAssignableFrom (t) || t.IsInterface || t.IsAbstract) {
				return false;
			}
			if (t.IsArray) {
				return Serializable (t.GetElementType ());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) {
				return Serializable (t.GetGenericArguments () [0]);
			}
			return t.IsDefined (typeof (SerializableAttribute), false) || t.Assembly == engine;
		}

		internal static void CopyFields (object source, object target, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields (source.GetType ())) {
				f.SetValue (target, Copy (f.GetValue (source), map, false));
			}
		}

		// Copies a value: objects inside the clone map to their copies, other objects stay shared, plain data is copied deeply.
		internal static object Copy (object value, Dictionary<object, object> map, bool top) {
			if (value == null || value is string || value.GetType ().IsPrimitive || value.GetType ().IsEnum || value is Delegate || value is Type) {
				return value;
			}
			if (!top && value is Object) {
				return map.TryGetValue (value, out object mapped) ? mapped : value;
			}
			// Null stays null and a plain object shared by two fields stays shared in the copy,
			// whereas Unity gives each such field its own instance and fills a null one with a new
			// object.
			if (map.TryGetValue (value, out object done)) {
				return done;
			}
			Type type = value.GetType ();
			if (value is Array array) {
				Array copy = Array.CreateInstance (type.GetElementType (), array.Length);
				map [value] = copy;
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue (Copy (array.GetValue (i), map, false), i);
				}
				return copy;
			}
			if (value is IList list && type.IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (type);
				map [value] = copy;
				foreach (object item in list) {
					copy.Add (Copy (item, map, false));
				}
				return copy;
			}
			if (value is IDictionary dict && type.IsGenericType) {
				IDictionary copy = (IDictionary)Activator.CreateInstance (type);
				map [value] = copy;
				foreach (DictionaryEntry e in dict) {
					copy [Copy (e.Key, map, false)] = Copy (e.Value, map, false);
				}
				return copy;
			}
			if (type.IsValueType || (type.Assembly != engine && !type.IsDefined (typeof (SerializableAttribute), false) && !(value is Object))) {
				return value;
			}
			object clone = New (type);
			map [value] = clone;
			foreach (FieldInfo f in AllFields (type)) {
				f.SetValue (clone, Copy (f.GetValue (value), map, false));
			}
			return clone;
		}

		static object New (Type type) {
			return type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance (type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject (type);
		}

		static IEnumerable<FieldInfo> AllFields (Type type) {
			if (typeof (Object).IsAssignableFrom (type)) {
				return Fields (type);
			}
			List<FieldInfo> list = new List<FieldInfo> ();
			for (Type t = type; t != null && t != typeof (object); t = t.BaseType) {
				list.AddRange (t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			return list;
		}
	}
}
