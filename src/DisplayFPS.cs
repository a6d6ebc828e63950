using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a smoothed frame time and frame rate in this object's Text.
/// </summary>
public class DisplayFPS : MonoBehaviour
{
    // PRIVATE VARIABLES
    private float deltaTime;
    private Text textComp;

    // GRAB COMPONENT
    void Start()
    {
        textComp = GetComponent<Text>();
    }

    // RESET DELTATIME WHEN ACTIVATED
    void OnEnable()
    {
        deltaTime = 0;
    }

    // KEEP TRACK OF FPS
    void Update()
    {
        if (Time.timeScale == 1)
        {
            // This is a moving average that moves 10% toward each new frame time. An average of
            // 0.016 followed by a 0.026 frame gives 0.017, shown as 17.0 ms (59 fps).
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            textComp.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        }
        else
        {
            // Whenever the time scale is not 1, this fixed reading replaces the measurement.
            textComp.text = "16.6 ms (60 fps)";
        }
    }
}
