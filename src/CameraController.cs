/*
 * Keeps one scene camera that eases toward a goal position and rotation every frame, with zoom,
 * hit and shake effects on top. UpdateCameraType resets the camera for a mode, setting a fixed
 * start pose, projection size and smoothing rates. CameraInitialization runs once, on first use,
 * and calls UpdateCameraType with a mode chosen from the scene name or game mode. Each LateUpdate
 * has UpdateCamera set the zoom or goal pose, lerps the transform toward newPosition and
 * newRotation, then applies effects. In level mode the goal position comes from the DynamicCamera
 * coroutine, which averages living characters and important objects every 0.1 s. In the Windows
 * editor, the ScreenshotMode button hands control to ScreenshotController by freezing time and
 * disabling this component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using Rewired;

public class CameraController : MonoBehaviour 
{
    #region Vars

    /// <summary>
    /// Singleton reference set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static CameraController instance = null;

    /// <summary>
    /// Selects the UpdateCamera branch; CameraInitialization overwrites it from the active scene
    /// and game mode.
    /// </summary>
    public GameData.CameraType cameraType = GameData.CameraType.menu;
    /// <summary>
    /// Gates all per-frame work in LateUpdate; CameraInitialization sets it true.
    /// </summary>
    public bool active;

    /// <summary>
    /// Base pose for the current mode, set by UpdateCameraType; goal positions are offsets added to
    /// it, and ScreenshotController reads it to restore the orthographic view.
    /// </summary>
    [HideInInspector] public Vector3 startPosition;
    [HideInInspector] public Quaternion startRotation;

    /// <summary>
    /// True until CameraInitialization first runs, so its setup happens once however many entry
    /// points call it.
    /// </summary>
    private bool init = true;
    private Transform target;
    private Camera cameraComponent;
    [SerializeField] private GifController gifComp = null;
    private PostProcessingBehaviour postProcessingComp = null;
    /// <summary>
    /// Goal pose that LateUpdate lerps toward; written by UpdateCamera, DynamicCamera and
    /// UpdateCameraType.
    /// </summary>
    private Quaternion newRotation;
    private Vector3 newPosition;
    /// <summary>
    /// Lerp rates per second, multiplied by Time.deltaTime each frame; at zero the transform does
    /// not move.
    /// </summary>
    private float rotationSmoothing = 0f;
    private float positionSmoothing = 0f;

    /// <summary>
    /// Loop condition of the DynamicCamera coroutine; clearing it ends the loop after its current
    /// wait.
    /// </summary>
    private bool dynamicCameraActive = false;
    /// <summary>
    /// Orthographic size being eased in level mode, kept between 10 and 15.
    /// </summary>
    private float cameraZoom;
    private float zoomSmoothing;

    /// <summary>
    /// Chromatic aberration intensity read when the mode was last set; DeactivateHitEffect restores
    /// it.
    /// </summary>
    private float originalChromaticAberrationValue;
    private bool hitEffect = false;
    /// <summary>
    /// Random offset added to the position on the most recent shaking frame.
    /// </summary>
    private Vector3 screenShakeEffect = Vector3.zero;
    private bool screenShake = false;
    /// <summary>
    /// Largest per-axis offset, already scaled by the player's shake setting.
    /// </summary>
    private float screenShakeStrength;

    private Player rewiredPlayer;
    /// <summary>
    /// False only for the online mode; gates the ScreenshotMode button and the Screenshot input
    /// maps.
    /// </summary>
    private bool screenshotModeAllowed;

    /// <summary>
    /// Clamp box for the averaged focus point in singleplayer; level setup resets it to ±4 on x and
    /// ±8 on z, and SetSingleplayerCameraBounds moves it.
    /// </summary>
    private int singleplayerCameraMinX;
    private int singleplayerCameraMaxX;
    private int singleplayerCameraMinZ;
    private int singleplayerCameraMaxZ;

    #endregion

    #region Main Methods

    /// <summary>
    /// The first instance claims the singleton; any later one destroys its GameObject and returns
    /// before doing anything else.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }

        else
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Initializes here unless UpdateCameraType or ActivateDynamicCamera already did it earlier.
    /// </summary>
    void Start()
    {
        CameraInitialization();
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so characters have already moved when the
    /// camera measures and follows them.
    /// </summary>
    void LateUpdate()
    {
        if(active)
        {
            // ActivateScreenshotMode runs through a 0.001 s Invoke rather than inline; the rest of
            // this frame's camera work is skipped whether a LevelControl or a LevelEditorControl
            // is present.
            if(rewiredPlayer.GetButtonDown("ScreenshotMode") && screenshotModeAllowed && Application.platform == RuntimePlatform.WindowsEditor)
            {
                if(LevelControl.instance)
                {
                    Invoke("ActivateScreenshotMode", 0.001f);
                    return;
                }

                else if(LevelEditorControl.instance)
                {
                    return;
                }
            }

            if(rewiredPlayer.GetButtonDown("CaptureGIF"))
            {
                gifComp.CaptureGIF();
            }

            // UpdateCamera runs before the lerp so a new zoom or goal pose takes effect this same
            // frame.
            UpdateCamera();

            // The lerp factor is rate times deltaTime: at 0.9 and 60 fps the camera covers about
            // 1.5% of the remaining gap each frame, which gives an exponential ease.
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, rotationSmoothing * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, newPosition, positionSmoothing * Time.deltaTime);

            // Effects come after the lerp so the shake offset is not smoothed away; the next
            // frame's lerp starts from the shaken position.
            UpdateEffects();

            if(screenShake)
            {
                ScreenShakeEffect();
            }
        }
    }

    /// <summary>
    /// Per-frame mode logic. Level mode sets zoom from how near tracked characters are to the
    /// screen border, and winner and editor modes follow target inside a box. Menu and online modes
    /// do nothing here.
    /// </summary>
    void UpdateCamera()
    {
        switch (cameraType)
        {
            case GameData.CameraType.menu:
                {
                    break;
                }

            case GameData.CameraType.level:
                {
                    if(LevelControl.instance.charactersAlive > 0)
                    {
                        // screenEdge turns true if any tracked character is within 100 px of a
                        // border; screenMiddle stays true only if all are more than 150 px inside.
                        // A character in the band between 100 and 150 px sets neither, so the zoom
                        // holds. E.g. on a 1920 px wide screen, x = 1850 is an edge and x = 1790
                        // is in the band.
                        bool screenEdge = false;
                        bool screenMiddle = true;

                        for(int i = 0; i < LevelControl.instance.characters.Length; i++)
                        {
                            if(LevelControl.instance.characters[i] != null)
                            {
                                // A character counts only if it has a PlayerController or
                                // BotController whose state is not dead; null slots are skipped.
                                if((LevelControl.instance.characters[i].GetComponent<PlayerController>() && LevelControl.instance.characters[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead) || (LevelControl.instance.characters[i].GetComponent<BotController>() && LevelControl.instance.characters[i].GetComponent<BotController>().state != GameData.CharacterState.dead))
                                {
                                    Vector3 screenPoint = cameraComponent.WorldToScreenPoint(LevelControl.instance.characters[i].transform.position);

                                    if(screenPoint.x <= 100 || screenPoint.x >= (cameraComponent.pixelWidth - 100) || screenPoint.y < 100 || screenPoint.y > (cameraComponent.pixelHeight - 100))
                                    {
                                        screenEdge = true;
                                    }

                                    else if(screenPoint.x <= 150 || screenPoint.x >= (cameraComponent.pixelWidth - 150) || screenPoint.y < 150 || screenPoint.y > (cameraComponent.pixelHeight - 150))
                                    {
                                        screenMiddle = false;
                                    }
                                }
                            }
                        }

                        // Survival bots join the check in multiplayer survival matches, and in
                        // minigames only for melee matches.
                        if(GameData.gameMode == GameData.GameMode.multiplayer)
                        {
                            if(GameData.multiplayerMatchType == GameData.MatchType.survival && LevelControl.instance.survivalBots.Count > 0)
                            {
                                for(int i = 0; i < LevelControl.instance.survivalBots.Count; i++)
                                {
                                    Vector3 screenPoint = cameraComponent.WorldToScreenPoint(LevelControl.instance.survivalBots[i].transform.position);

                                    if(screenPoint.x <= 100 || screenPoint.x >= (cameraComponent.pixelWidth - 100) || screenPoint.y < 100 || screenPoint.y > (cameraComponent.pixelHeight - 100))
                                    {
                                        screenEdge = true;
                                    }

                                    else if(screenPoint.x <= 150 || screenPoint.x >= (cameraComponent.pixelWidth - 150) || screenPoint.y < 150 || screenPoint.y > (cameraComponent.pixelHeight - 150))
                                    {
                                        screenMiddle = false;
                                    }
                                }
                            }
                        }

                        else if(GameData.gameMode == GameData.GameMode.minigames)
                        {
                            if(GameData.multiplayerMatchType == GameData.MatchType.melee && LevelControl.instance.survivalBots.Count > 0)
                            {
                                for(int i = 0; i < LevelControl.instance.survivalBots.Count; i++)
                                {
                                    Vector3 screenPoint = cameraComponent.WorldToScreenPoint(LevelControl.instance.survivalBots[i].transform.position);

                                    if(screenPoint.x <= 100 || screenPoint.x >= (cameraComponent.pixelWidth - 100) || screenPoint.y < 100 || screenPoint.y > (cameraComponent.pixelHeight - 100))
                                    {
                                        screenEdge = true;
                                    }

                                    else if(screenPoint.x <= 150 || screenPoint.x >= (cameraComponent.pixelWidth - 150) || screenPoint.y < 150 || screenPoint.y > (cameraComponent.pixelHeight - 150))
                                    {
                                        screenMiddle = false;
                                    }
                                }
                            }
                        }

                        // Zoom out toward size 15 when anyone nears an edge, otherwise back toward
                        // 10 when everyone is well inside.
                        if(screenEdge)
                        {
                            cameraZoom = Mathf.Lerp(cameraZoom, 15f, zoomSmoothing * Time.deltaTime);
                        }

                        else if(screenMiddle)
                        {
                            cameraZoom = Mathf.Lerp(cameraZoom, 10f, zoomSmoothing * Time.deltaTime);
                        }
                    }

                    else if(cameraZoom != 10f)
                    {
                        cameraZoom = Mathf.Lerp(cameraZoom, 10f, zoomSmoothing * Time.deltaTime);
                    }

                    // Keeps the size within 10 to 15 even if cameraZoom started outside that
                    // range.
                    cameraZoom = Mathf.Clamp(cameraZoom, 10f, 15f);

                    cameraComponent.orthographicSize = cameraZoom;
                    
                    break;
                }

            case GameData.CameraType.levelWinner:
                {
                    if(target)
                    {
                        // Adds the target position, boxed to ±17 on x and z and ±2 on y, to the
                        // start position; a target at (20, 0, -5) gives startPosition + (17, 0,
                        // -5).
                        newPosition = startPosition + new Vector3(Mathf.Clamp(target.position.x, -17f, 17f), Mathf.Clamp(target.position.y, -2f, 2f), Mathf.Clamp(target.position.z, -17f, 17f));
                        newRotation = startRotation;
                    }

                    break;
                }

            case GameData.CameraType.levelEditor:
                {
                    if(target)
                    {
                        // Editor mode follows only x and z, boxed to ±12, and keeps the start
                        // height.
                        float clampedTargetPosX = Mathf.Clamp(target.transform.position.x, -12f, 12f);
                        float clampedTargetPosZ = Mathf.Clamp(target.transform.position.z, -12f, 12f);
                        newPosition = new Vector3(startPosition.x + clampedTargetPosX, startPosition.y, startPosition.z + clampedTargetPosZ);
                        newRotation = startRotation;
                    }

                    break;
                }
            
            case GameData.CameraType.onlineLevel:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Resets the camera for a mode: clears hit and shake state, toggles the Screenshot input maps,
    /// applies the mode's start pose, projection and smoothing, and snaps the transform so nothing
    /// eases over from the old mode. CameraInitialization runs first so the cached components
    /// exist; on the very first call it re-enters this method once before this call continues.
    /// </summary>
    public void UpdateCameraType(GameData.CameraType newCameraType, Transform newTarget)
    {
        CameraInitialization();

        cameraType = newCameraType;
        target = newTarget;

        // Records the current intensity as the value DeactivateHitEffect will restore.
        originalChromaticAberrationValue = postProcessingComp.profile.chromaticAberration.settings.intensity;
        hitEffect = false;

        screenShake = false;
        screenShakeStrength = 0;

        if(screenshotModeAllowed)
        {
            UpdateScreenshotControls(true);
        }

        else
        {
            UpdateScreenshotControls(false);
        }

        switch(newCameraType)
        {
            // Menu mode sets no smoothing rates, so the previous ones stay in force.
            case GameData.CameraType.menu:
                {
                    startPosition = new Vector3(-2.5f, 17f, -19f);
                    startRotation = Quaternion.Euler(new Vector3(40, 0, 0));

                    cameraComponent.orthographic = true;
                    cameraComponent.orthographicSize = 3.8f;

                    break;
                }

            case GameData.CameraType.level:
                {
                    startPosition = new Vector3(0, 31, -45);
                    startRotation = Quaternion.Euler(new Vector3(35, 0, 0));

                    cameraComponent.orthographic = true;
                    cameraComponent.orthographicSize = 10f;

                    cameraZoom = 10f;

                    // Singleplayer follows three times faster than other modes (2.7 against 0.9).
                    if(GameData.gameMode == GameData.GameMode.singleplayer)
                    {
                        positionSmoothing = 2.7f;
                    }

                    else
                    {
                        positionSmoothing = 0.9f;
                    }

                    rotationSmoothing = 0.2f;
                    zoomSmoothing = 0.9f;

                    // Every level setup resets the singleplayer clamp box;
                    // SetSingleplayerCameraBounds replaces it later.
                    singleplayerCameraMinX = -4;
                    singleplayerCameraMaxX = 4;
                    singleplayerCameraMinZ = -8;
                    singleplayerCameraMaxZ = 8;

                    break;
                }

            case GameData.CameraType.levelWinner:
                {
                    startPosition = new Vector3(0, 31, -45);
                    startRotation = Quaternion.Euler(new Vector3(35, 0, 0));

                    cameraComponent.orthographic = true;
                    cameraComponent.orthographicSize = 3.5f;

                    positionSmoothing = 4f;
                    rotationSmoothing = 0.2f;

                    break;
                }

            case GameData.CameraType.levelEditor:
                {
                    startPosition = new Vector3(0, 31, -45);
                    startRotation = Quaternion.Euler(new Vector3(35, 0, 0));

                    cameraComponent.orthographic = true;
                    cameraComponent.orthographicSize = 10f;

                    positionSmoothing = 1.8f;
                    rotationSmoothing = 0.2f;

                    break;
                }

            case GameData.CameraType.onlineLevel:
                {
                    startPosition = new Vector3(0, 31, -45);
                    startRotation = Quaternion.Euler(new Vector3(35, 0, 0));

                    cameraComponent.orthographic = true;
                    cameraComponent.orthographicSize = 10f;

                    cameraZoom = 10f;

                    positionSmoothing = 0.9f;
                    rotationSmoothing = 0.2f;
                    zoomSmoothing = 0.9f;

                    break;
                }
        }

        // Snap to the start pose and make it the goal, so the lerp has nothing left to do until a
        // goal changes.
        transform.position = startPosition;
        transform.rotation = startRotation;
        newPosition = startPosition;
        newRotation = startRotation;

        UpdateCameraPostProcessingEffects();
    }

    /// <summary>
    /// Copies the player's post-processing toggles from GameData into the profile; returns early if
    /// no profile is assigned.
    /// </summary>
    public void UpdateCameraPostProcessingEffects()
    {
        if(!postProcessingComp.profile)
        {
            return;
        }

        postProcessingComp.profile.bloom.enabled = GameData.bloomPostProcessingEffect;
        postProcessingComp.profile.ambientOcclusion.enabled = GameData.ambientOcclusionPostProcessingEffect;
        postProcessingComp.profile.vignette.enabled = GameData.lensAberrationsPostProcessingEffect;
        postProcessingComp.profile.colorGrading.enabled = GameData.tonemappingPostProcessingEffect;

        postProcessingComp.profile.antialiasing.enabled = GameData.antiAliasingPostProcessingEffect;

        // Settings is a struct, so it is read, changed and written back for the new method to
        // reach the profile.
        AntialiasingModel.Settings antiAliasingSettings = postProcessingComp.profile.antialiasing.settings;

        // Type 0 selects TAA; any other value selects FXAA.
        if(GameData.antiAliasingTypePostProcessingEffect == 0)
        {
            antiAliasingSettings.method = AntialiasingModel.Method.Taa;
        }

        else
        {
            antiAliasingSettings.method = AntialiasingModel.Method.Fxaa;
        }
        postProcessingComp.profile.antialiasing.settings = antiAliasingSettings;
    }

    #endregion

    #region Effects

    void UpdateEffects()
    {
        HitEffect();
    }

    /// <summary>
    /// Ends both effects at once and cancels their pending timeouts.
    /// </summary>
    public void StopAllEffects()
    {
        DeactivateHitEffect();
        DeactivateScreenShake();
    }

    /// <summary>
    /// Acts only while the level is ongoing. Repeated calls queue more scheduled ends; the earliest
    /// ends the effect, and DeactivateHitEffect then cancels the rest.
    /// </summary>
    public void ActivateHitEffect(float hitEffectTime)
    {
        if(LevelControl.instance.levelOngoing)
        {
            hitEffect = true;
            postProcessingComp.profile.chromaticAberration.enabled = true;
            Invoke("DeactivateHitEffect", hitEffectTime);
        }
    }

    /// <summary>
    /// Each frame draws a random intensity and folds it into 0.5–0.8 or 0.2–0.5, so a draw of 0.9
    /// becomes 0.8 and 0.1 becomes 0.2; the flicker never drops below 0.2.
    /// </summary>
    void HitEffect()
    {
        if(hitEffect)
        {
            float newValue = Random.Range(0f, 1f);

            if(newValue > 0.5f)
            {
                newValue = Mathf.Clamp(newValue, 0.5f, 0.8f);
            }

            else
            {
                newValue = Mathf.Clamp(newValue, 0.2f, 0.5f);
            }

            ChromaticAberrationModel.Settings chromaticAberrationSettings = postProcessingComp.profile.chromaticAberration.settings;
            chromaticAberrationSettings.intensity = newValue;
            postProcessingComp.profile.chromaticAberration.settings = chromaticAberrationSettings;
        }
    }

    /// <summary>
    /// Cancelling first makes a new shake restart the timer instead of being cut short by an older
    /// one. Strength is scaled by GameData.screenShake, so 0.3 at a setting of 0.5 gives offsets up
    /// to ±0.15 per axis.
    /// </summary>
    public void ActivateScreenShake(float screenShakeTime, float newScreenShakeStrength)
    {
        CancelInvoke("DeactivateScreenShake");

        if(LevelControl.instance && LevelControl.instance.levelOngoing)
        {
            screenShakeEffect = Vector3.zero;
            screenShake = true;
            screenShakeStrength = newScreenShakeStrength * GameData.screenShake;

            Invoke("DeactivateScreenShake", screenShakeTime);
        }
    }

    public void DeactivateScreenShake()
    {
        screenShakeEffect = Vector3.zero;
        screenShake = false;
        CancelInvoke("DeactivateScreenShake");
    }

    /// <summary>
    /// Offsets x and y only, each uniform within ±strength; the offset is never subtracted, and the
    /// next frame's lerp pulls the camera back.
    /// </summary>
    void ScreenShakeEffect()
    {
        screenShakeEffect = new Vector3(Random.Range(-screenShakeStrength, screenShakeStrength), Random.Range(-screenShakeStrength, screenShakeStrength), 0f);
        transform.position += screenShakeEffect;
    }

    /// <summary>
    /// Freezes play for the free camera: stops the follow loop, flags the level or editor
    /// controller, sets time scale to 0, enables ScreenshotController and disables this component,
    /// whose OnDisable cancels pending invokes and coroutines.
    /// </summary>
    public void ActivateScreenshotMode()
    {
        CancelInvoke("ActivateScreenshotMode");

        DeactivateDynamicCamera();

        if(LevelControl.instance)
        {
            LevelControl.instance.screenshotMode = true;
            LevelControl.instance.StopControllersVibrating();
        }

        else if(LevelEditorControl.instance)
        {
            LevelEditorControl.instance.screenshotMode = true;
        }

        Time.timeScale = 0f;

        GetComponent<ScreenshotController>().enabled = true;
        enabled = false;
    }

    /// <summary>
    /// Cancels any scheduled call, restores the recorded intensity and turns the effect off.
    /// </summary>
    public void DeactivateHitEffect()
    {
        CancelInvoke("DeactivateHitEffect");

        hitEffect = false;

        ChromaticAberrationModel.Settings chromaticAberrationSettings = postProcessingComp.profile.chromaticAberration.settings;
        chromaticAberrationSettings.intensity = originalChromaticAberrationValue;
        postProcessingComp.profile.chromaticAberration.settings = chromaticAberrationSettings;

        postProcessingComp.profile.chromaticAberration.enabled = false;
    }

    #endregion

    #region Util Methods

    /// <summary>
    /// Follow loop for level mode. Every 0.1 s it sets the goal to the start position plus the mean
    /// x and z of living characters, living survival bots and all important objects, clamped to a
    /// box. In other modes it polls once a second. WaitForSeconds uses scaled time, so the loop
    /// stalls while timeScale is 0.
    /// </summary>
    IEnumerator DynamicCamera()
    {
        while(dynamicCameraActive)
        {
            if(cameraType == GameData.CameraType.level)
            {
                if(LevelControl.instance.charactersAlive > 0)
                {
                    float xTotal = 0f;
                    float zTotal = 0f;
                    int characters = 0;

                    for(int i = 0; i < LevelControl.instance.characters.Length; i++)
                    {
                        if(LevelControl.instance.characters[i] != null)
                        {
                            if((LevelControl.instance.characters[i].GetComponent<PlayerController>() && LevelControl.instance.characters[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead) || (LevelControl.instance.characters[i].GetComponent<BotController>() && LevelControl.instance.characters[i].GetComponent<BotController>().state != GameData.CharacterState.dead))
                            {
                                xTotal += LevelControl.instance.characters[i].transform.position.x;
                                zTotal += LevelControl.instance.characters[i].transform.position.z;
                                characters++;
                            }
                        }
                    }

                    if(GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
                    {
                        if(LevelControl.instance.survivalBots.Count > 0)
                        {
                            for(int i = 0; i < LevelControl.instance.survivalBots.Count; i++)
                            {
                                if(LevelControl.instance.survivalBots[i])
                                {
                                    if(LevelControl.instance.survivalBots[i].GetComponent<BotController>().state != GameData.CharacterState.dead)
                                    {
                                        xTotal += LevelControl.instance.survivalBots[i].transform.position.x;
                                        zTotal += LevelControl.instance.survivalBots[i].transform.position.z;
                                        characters++;
                                    }
                                }
                            }
                        }
                    }

                    if(LevelControl.instance.importantObjects.Count > 0)
                    {
                        for(int i = 0; i < LevelControl.instance.importantObjects.Count; i++)
                        {
                            xTotal += LevelControl.instance.importantObjects[i].transform.position.x;
                            zTotal += LevelControl.instance.importantObjects[i].transform.position.z;
                            characters++;
                        }
                    }

                    // Mean position; characters at x = 2 and x = 8 give 5, which the multiplayer
                    // box then clamps to 4.
                    xTotal /= characters;
                    zTotal /= characters;

                    if(GameData.gameMode == GameData.GameMode.singleplayer)
                    {
                        xTotal = Mathf.Clamp(xTotal, singleplayerCameraMinX, singleplayerCameraMaxX);
                        zTotal = Mathf.Clamp(zTotal, singleplayerCameraMinZ, singleplayerCameraMaxZ);
                    }

                    else
                    {
                        xTotal = Mathf.Clamp(xTotal, -4f, 4f);
                        zTotal = Mathf.Clamp(zTotal, -8f, 8f);
                    }

                    newPosition = new Vector3(startPosition.x + xTotal, startPosition.y, startPosition.z + zTotal);
                    newRotation = startRotation;
                }

                else
                {
                    // With nobody alive, singleplayer centres on the active room using the same
                    // (0, 31, -45) offset as the level start position; other modes return to the
                    // start position.
                    if(GameData.gameMode == GameData.GameMode.singleplayer)
                    {
                        newPosition = LevelControl.instance.activeRoom.transform.position + new Vector3(0, 31, -45);
                        newRotation = startRotation;
                    }

                    else
                    {
                        newPosition = startPosition;
                        newRotation = startRotation;
                    }
                }

                yield return new WaitForSeconds(0.1f);
            }

            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// One-time setup guarded by init: caches the camera, post-processing behaviour and Rewired
    /// player 0, takes the placed pose as the start, zeroes smoothing and shake, picks the mode,
    /// disables ScreenshotController and applies the mode.
    /// </summary>
    void CameraInitialization()
    {
        if(init)
        {
            init = false;
            active = true;

            cameraComponent = GetComponent<Camera>();
            postProcessingComp = GetComponent<PostProcessingBehaviour>();

            rewiredPlayer = ReInput.players.GetPlayer(0);

            startPosition = transform.position;
            startRotation = transform.rotation;
            newRotation = transform.rotation;
            newPosition = transform.position;
            rotationSmoothing = 0f;
            positionSmoothing = 0f;

            screenShakeEffect = Vector3.zero;
            screenShake = false;
            screenShakeStrength = 0f;

            
            // Scenes matched by name get the menu camera; otherwise the game mode decides, and
            // only the online mode disallows screenshot mode.
            if(SceneManager.GetActiveScene().name == "Init" || SceneManager.GetActiveScene().name == "Intro" || SceneManager.GetActiveScene().name == "Main" || SceneManager.GetActiveScene().name == "Load" || SceneManager.GetActiveScene().name == "Network_Main")
            {
                cameraType = GameData.CameraType.menu;

                screenshotModeAllowed = true;
            }
            
            else if(GameData.gameMode == GameData.GameMode.levelEditor)
            {
                cameraType = GameData.CameraType.levelEditor;

                screenshotModeAllowed = true;
            }

            else if(GameData.gameMode == GameData.GameMode.online)
            {
                cameraType = GameData.CameraType.onlineLevel;

                screenshotModeAllowed = false;
            }

            else
            {
                cameraType = GameData.CameraType.level;

                screenshotModeAllowed = true;
            }

            GetComponent<ScreenshotController>().enabled = false;

            UpdateCameraType(cameraType, null);
        }
    }

    /// <summary>
    /// Shifts the angle by one turn if it lies beyond ±360, then clamps; 370 with bounds ±360
    /// becomes 10.
    /// </summary>
    private float ClampCameraAngle(float angle, float min, float max)
    {
        if(angle < -360f)
        {
            angle += 360f;
        }

        if(angle > 360f)
        {
            angle -= 360f;
        }

        return Mathf.Clamp(angle, min, max);
    }

    #endregion

    #region Dynamic Camera

    /// <summary>
    /// Initializes if needed, resets the zoom to 10 and starts the follow coroutine.
    /// </summary>
    public void ActivateDynamicCamera()
    {
        CameraInitialization();

        dynamicCameraActive = true;

        cameraComponent.orthographicSize = 10f;
        cameraZoom = 10f;

        StartCoroutine(DynamicCamera());
    }

    public void DeactivateDynamicCamera()
    {
        // Clearing the flag ends the loop after its current wait.
        dynamicCameraActive = false;

        StopCoroutine(DynamicCamera());
    }

    public void SetSingleplayerCameraBounds(int minX, int maxX, int minZ, int maxZ)
    {
        singleplayerCameraMinX = minX;
        singleplayerCameraMaxX = maxX;
        singleplayerCameraMinZ = minZ;
        singleplayerCameraMaxZ = maxZ;
    }

    #endregion

    #region Controls

    /// <summary>
    /// Enables or disables player 0's Rewired maps in the Screenshot category.
    /// </summary>
    private void UpdateScreenshotControls(bool active)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(active, "Screenshot");
    }

    #endregion

    /// <summary>
    /// Disabling cancels pending invokes and coroutines, including DynamicCamera and a scheduled
    /// switch to screenshot mode.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
        StopAllCoroutines();
    }

    /// <summary>
    /// Clears the singleton only if it points at this object, so a destroyed duplicate leaves the
    /// real instance set.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
        StopAllCoroutines();

        if (instance == this)
        {
            instance = null;
        }
    }
}
