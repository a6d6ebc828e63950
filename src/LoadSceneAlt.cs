using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by name. In the "Load" scene sceneName is left empty and the scene to load is the
/// one GameData.loadScene names, set by every caller that loads "Load".
/// </summary>
public class LoadSceneAlt : MonoBehaviour
{
    [Header("Scene")]
    public string sceneName;

    void Start()
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            sceneName = GameData.loadScene;
            LoadNewScene();
        }
    }

    public void LoadNewScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
