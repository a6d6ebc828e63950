/*
 * When a collider tagged Player enters this trigger, the singleplayer camera clamp box centres on
 * this object, ±2 on x and ±4 on z.
 */
using UnityEngine;

public class SingleplayerAreaCameraBound : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            CameraController.instance.SetSingleplayerCameraBounds((int)transform.position.x - 2, (int)transform.position.x + 2, (int)transform.position.z - 4, (int)transform.position.z + 4);
        }
    }
}
