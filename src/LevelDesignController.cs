/*
 * Holds a level's music, image and spawn points, published through a static reference that is set
 * on Start and cleared on destroy.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LevelDesignController : MonoBehaviour {
	public static LevelDesignController instance;
	public AudioClip levelMusic;
	public Sprite levelImage;
	public Transform[] spawnPositions;
	public Transform[] team1SpawnPositions;
	public Transform[] team2SpawnPositions;


	void Start(){
		instance = this;
	}

	void OnDestroy(){
		// Clear only if this object is still registered, so a newer instance's reference survives.
		if (instance == this) {
			instance = null;
		}
	}
}
