using UnityEngine;
using Steamworks;

/// <summary>
/// Starts Steam once and keeps it running across scenes; GameControl runs the callbacks while
/// Initialized is true.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;
    private bool initialized;

    public static bool Initialized
    {
        get { return instance != null && instance.initialized; }
    }

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        initialized = SteamAPI.Init();
        if (!initialized)
        {
            Debug.LogError("SteamAPI.Init() failed");
        }
    }

    void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        instance = null;
        if (initialized)
        {
            SteamAPI.Shutdown();
        }
    }
}
