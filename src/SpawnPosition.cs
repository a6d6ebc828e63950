using UnityEngine;

/// <summary>
/// Spawn markers are visible while editing but their meshes are hidden once play starts.
/// </summary>
public class SpawnPosition : MonoBehaviour
{
    public GameObject[] meshes;

    // Start is called before the first frame update
    void Start()
    {
        // On start, disable all the meshes
        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].SetActive(false);
        }

        // Disable this script
        enabled = false;
    }
}
