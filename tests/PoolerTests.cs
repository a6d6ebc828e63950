/*
 * Tests the object pooler in a scene made only for it. Each test registers and loads that scene,
 * then steps one frame before reading the pooler's static instance. The tests show that a copy
 * counts as in use only once the caller activates it, and that deactivating everything puts copies
 * back under pooledObjects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PoolerTests : GameTest {

	ObjectPooler LoadPooler () {
		Engine.RegisterScene ("Pool", () => Scenes.AddObjectPooler ());
		Engine.LoadScene ("Pool");
		Engine.Step ();
		return ObjectPooler.instance;
	}

	[Fact]
	public void AGetterHandsOutAFreeCopyAndGrowsThePoolWhenEveryCopyIsInUse () {
		ObjectPooler pooler = LoadPooler ();
		// Nothing is activated between these two calls, so the getter gives back the same inactive
		// copy. A copy is taken only when the caller activates it.
		Assert.Same (pooler.GetSoundEffectControl (), pooler.GetSoundEffectControl ());
		int before = pooler.pooledObjects.childCount;
		HashSet<GameObject> handedOut = new HashSet<GameObject> ();

		// Twenty copies are made up front; the twenty-first request adds one.
		for (int i = 0; i < 21; i++) {
			GameObject sound = pooler.GetSoundEffectControl ();
			Assert.False (sound.activeSelf);
			Assert.True (handedOut.Add (sound));
			// Without this the next call would return the same copy, and Add would fail.
			sound.SetActive (true);
		}

		Assert.Equal (before + 1, pooler.pooledObjects.childCount);
	}

	[Fact]
	public void EachPlayerNumberHasItsOwnCopyAndDeactivatingAllHidesThem () {
		ObjectPooler pooler = LoadPooler ();
		GameObject player = pooler.GetPlayer (1);
		player.SetActive (true);

		Assert.Same (player, pooler.GetPlayer (1));
		Assert.NotSame (player, pooler.GetPlayer (2));
		pooler.DeactivateAllPooledObjects ();
		Assert.False (player.activeSelf);
		// Deactivating all also parents each copy back under pooledObjects.
		Assert.Same (pooler.pooledObjects, player.transform.parent);
	}
}
