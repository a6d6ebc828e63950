/*
 * Marks a scene object with its placeable type and a size vector.
 */
using UnityEngine;

public class LevelEditorObject : MonoBehaviour {

    public GameData.LevelEditorObjects objectType;

    public Vector3 objectSize;

}
