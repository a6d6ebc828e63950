/*
 * While the level is ongoing, swaps the renderer's material between the logo and camera materials,
 * holding each for a random 5 to 8 seconds. The countdown pauses while the level is not ongoing.
 */
using UnityEngine;

public class BICScreen : MonoBehaviour
{
    public Material logoMat;
    public Material cameraMat;
    public Renderer mesh;

    private bool isLogoShowing;
    private float timer = 0;

    private void Start()
    {
        isLogoShowing = true;

        timer = Random.Range(5f, 8f);
    }

    void Update()
    {
        if (LevelControl.instance.levelOngoing)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                if (isLogoShowing)
                {
                    isLogoShowing = false;
                    mesh.material = cameraMat;
                }
                else
                {
                    isLogoShowing = true;
                    mesh.material = logoMat;
                }

                // Re-rolled after every swap, so the logo might stay for 6.3 seconds and the
                // camera view for 5.1.
                timer = Random.Range(5f, 8f);
            }
        }
    }
}
