/*
 * During Awake, spawns the network controller prefab at the origin, unparented, whenever no
 * CustomLobbyManager instance exists.
 */
using UnityEngine;

public class NetworkControlChecker : MonoBehaviour
{
    public GameObject networkController;
    
    private void Awake()
    {
        if (!CustomLobbyManager.instance)
        {
            Instantiate(networkController, Vector3.zero, Quaternion.Euler(Vector3.zero), null);
        }
    }
}
