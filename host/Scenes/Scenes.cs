// The scene builders: for each scene the game loads, the objects that scene holds, made of the game's
// own classes with the references the code follows set to plain placeholders. Tests use them too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes {

	// Starts the game as the player does: a fresh engine, the data folder, the local Steam's workshop
	// folder under it, every scene registered and the "Init" scene built.
	public static void Start (string dataPath) {
		Engine.Reset ();
		Application.dataPath = dataPath;
		Steamworks.SteamLocal.workshopFolder = System.IO.Path.Combine (dataPath, "Workshop");
		Register ();
		Engine.LoadScene ("Init");
	}

	public static void Register () {
		Engine.RegisterScene ("Init", BuildInit);
		Engine.RegisterScene ("Intro", BuildIntro);
		Engine.RegisterScene ("Load", BuildLoad);
		Engine.RegisterScene ("Main", BuildMain);
		RegisterLevels ();
		RegisterSingleplayer ();
		RegisterLevelEditor ();
		RegisterOnline ();
	}

	// Each group of scenes registers its builders in its own file.
	static partial void RegisterLevels ();
	static partial void RegisterSingleplayer ();
	static partial void RegisterLevelEditor ();
	static partial void RegisterOnline ();

	static GameObject prefabRoot;

	// A prefab: an object kept under an inactive root of the scene, so that it never runs itself and
	// its copies made by Instantiate start active.
	public static GameObject Prefab (string name) {
		if (!prefabRoot) {
			prefabRoot = Obj ("Prefabs");
			prefabRoot.SetActive (false);
		}
		return Obj (name, prefabRoot.transform);
	}

	// A new object, under the given parent.
	public static GameObject Obj (string name, Transform parent = null) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		return go;
	}

	// A new object carrying the component, under the given parent.
	public static T Obj<T> (string name, Transform parent = null) where T : Component {
		return Obj (name, parent).AddComponent<T> ();
	}

	// Sets every public field that is still empty and holds an object, a part of one or an engine asset
	// to a blank placeholder, made under the owner. Fields of the game's own classes are left to the builder.
	public static T Fill<T> (T owner) where T : Component {
		foreach (FieldInfo f in owner.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
			if (f.GetValue (owner) is UnityEngine.Object o && o) {
				continue;
			}
			object value = Blank (f.FieldType, f.Name, owner.transform);
			if (value != null) {
				f.SetValue (owner, value);
			}
		}
		return owner;
	}

	// Sets an inspector field, also one that the script keeps private ([SerializeField]).
	public static void SetField (object owner, string field, object value) {
		owner.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (owner, value);
	}

	static object Blank (Type type, string name, Transform parent) {
		if (type == typeof (GameObject)) {
			return Obj (name, parent);
		}
		if (type.Assembly != typeof (GameObject).Assembly || type.IsAbstract) {
			return null;
		}
		if (type == typeof (Transform)) {
			return Obj (name, parent).transform;
		}
		if (typeof (Component).IsAssignableFrom (type)) {
			return Obj (name, parent).AddComponent (type);
		}
		if (typeof (UnityEngine.Object).IsAssignableFrom (type) && type.GetConstructor (Type.EmptyTypes) != null) {
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance (type);
			asset.name = name;
			return asset;
		}
		return null;
	}
}
