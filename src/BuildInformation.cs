/*
 * Fills this object's Text with the build and version numbers, or with a fixed caption in demo
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildInformation : MonoBehaviour
{
    // SET BUILD INFORMATION
    void Start()
    {
        if (GameData.demoMode)
        {
            GetComponent<Text>().text = "HUT 90\n2016 - 2017";
            return;
        }
        // The F2 format keeps two decimals, so a version of 1.5 shows as 1.50.
        GetComponent<Text>().text = "BUILD " + GameData.build.ToString() + "\nVERSION " + GameData.version.ToString("F2");
    }
}
