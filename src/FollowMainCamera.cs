/*
 * Each frame, copies the main camera's position and rotation onto this object when a main camera
 * exists.
 */
using UnityEngine;

public class FollowMainCamera : MonoBehaviour
{
    private void Update()
    {
        if (Camera.main == false)
        {
            return;
        }

        transform.position = Camera.main.transform.position;
        transform.rotation = Camera.main.transform.rotation;
    }
}
