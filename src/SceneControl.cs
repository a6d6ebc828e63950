/*
 * Shows one backdrop scene, chosen once at start and spun slowly around its vertical axis every
 * frame. All candidates are first deactivated. Four calendar windows, tested in order against the
 * local clock, each select a fixed special scene. Otherwise one regular scene is picked at random.
 */
using UnityEngine;

public class SceneControl : MonoBehaviour {
    public GameObject[] specialScenes;
    public GameObject[] scenes;

    private GameObject activeScene;

    private Rewired.Player rewiredPlayer;

    private void Start() {

        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

        // Everything starts inactive so that exactly one scene ends up visible.
        for (int i = 0; i < specialScenes.Length; i++) {
            specialScenes[i].SetActive(false);
        }

        for (int i = 0; i < scenes.Length; i++) {
            scenes[i].SetActive(false);
        }

        //Special scenes
        int currentMonth = System.DateTime.Now.Month;
        int currentDay = System.DateTime.Now.Day;

        // The first matching window wins. One window spans the end of one month into the start of
        // the next. Each branch needs specialScenes to have at least that many entries.
        if (currentMonth == 12 && currentDay >= 11 && currentDay <= 25) {
            specialScenes[0].SetActive(true);
            activeScene = specialScenes[0];
        } else if ((currentMonth == 2 && currentDay >= 27) || (currentMonth == 3 && currentDay <= 3)) {
            specialScenes[1].SetActive(true);
            activeScene = specialScenes[1];
        } else if (currentMonth == 3 && currentDay >= 16 && currentDay <= 18) {
            specialScenes[2].SetActive(true);
            activeScene = specialScenes[2];
        } else if (currentMonth == 9 && currentDay >= 11 && currentDay <= 17) {
            specialScenes[3].SetActive(true);
            activeScene = specialScenes[3];
        } else {
            // Range with int arguments excludes the upper bound, so rand is a valid index. An
            // empty scenes array would make scenes[rand] throw.
            int rand = UnityEngine.Random.Range(0, scenes.Length);
            scenes[rand].SetActive(true);
            activeScene = scenes[rand];
        }
    }

    private void Update() {
        RotateSceneAutomatic();
    }

    private float ResetHorizontalRotation() {
        float result = 0;
        if (activeScene.transform.eulerAngles.y > 0 && activeScene.transform.eulerAngles.y < 180) {
            result = -2;
        } else {
            result = 2;
        }
        return result;
    }

    private void RotateSceneManual() {
        if (rewiredPlayer.GetAxis("MenuSceneRotHor") != 0) {
            activeScene.transform.Rotate(0, rewiredPlayer.GetAxis("MenuSceneRotHor") * 4 * Time.deltaTime, 0);
        } else if (activeScene.transform.eulerAngles.y != 0) {
            activeScene.transform.Rotate(0, ResetHorizontalRotation() * Time.deltaTime, 0);
            if (activeScene.transform.eulerAngles.y > 0 && activeScene.transform.eulerAngles.y < 0.3f || activeScene.transform.eulerAngles.y < 0 && activeScene.transform.eulerAngles.y > -0.3f) {
                activeScene.transform.eulerAngles = new Vector3(activeScene.transform.eulerAngles.x, 0, activeScene.transform.eulerAngles.z);
            }
        }
    }

    /// <summary>
    /// Turns 2 degrees per second around local Y, scaled by the frame time so the speed does not
    /// depend on frame rate.
    /// </summary>
    private void RotateSceneAutomatic() {
        activeScene.transform.Rotate(0, 2 * Time.deltaTime, 0);
    }
}
