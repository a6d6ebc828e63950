/*
 * Runs the level editor scene: Rewired input moves a cursor transform in 0.25-unit steps and turns
 * it in 15-degree steps, placed objects are instantiated from edit-mode prefabs at the cursor
 * pose, and a play test swaps every editor object for a play-mode copy under levelObjectsParent.
 * objectsList is the shared record of placed objects; CreateObject, DeleteObject, CheckSpawns,
 * PlayLevel and SaveLevelEditorData all walk it, and the spawn, prop, trap and weapon counters are
 * kept in step with it by hand. Update reads input only while no menu is open, and MenuContinue
 * and UpdateSelectedObject close a menu by clearing inMenu after a 0.1 s delay. Levels round-trip
 * through the data component as a list of typed pose records plus one trailing record carrying the
 * level name, and saving also writes a 480x270 PNG of the main camera's view. The remaining public
 * methods spawn pooled particle effects and apply a brief slow-motion hit effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Rewired;
using System.IO;

/// <summary>
/// Awake overwrites the static instance, so with more than one of these in a scene the last one to
/// wake is the one reached through instance.
/// </summary>
public class LevelEditorControl : MonoBehaviour
{
    /// <summary>
    /// Static reference to the live editor, assigned in Awake and cleared in OnDestroy only while
    /// it still points at this component.
    /// </summary>
    [Header("References")]
    public static LevelEditorControl instance;
    /// <summary>
    /// Holds two prefab sets: the le-prefixed ones placed while editing, whose LevelEditorObject
    /// component supplies objectType and objectSize, and the l-prefixed ones that PlayLevel
    /// instantiates for a play test.
    /// </summary>
    public LevelEditorObjectPooler objects;
    /// <summary>
    /// Persistence component: SaveLevelEditorData fills data.objectList.databaseList and then calls
    /// SaveData, while LoadLevelEditorData calls LoadData and reads the same list back.
    /// </summary>
    public LevelEditorData data;
    /// <summary>
    /// The editing cursor. Its position and rotation are the pose given to every new object, its
    /// footprint drives every placement check, and DelaySetup and StopPlayingLevel hand it to the
    /// camera as the edit-mode target.
    /// </summary>
    public Transform cursorLE;
    /// <summary>
    /// Parent of every editor object in objectsList, whether placed by hand or loaded.
    /// </summary>
    public Transform objectsParent;
    /// <summary>
    /// Parent of the play-mode copies made by PlayLevel; StopPlayingLevel destroys all of its
    /// children and GetSpawnPosition searches it for the spawn copy.
    /// </summary>
    public Transform levelObjectsParent;
    /// <summary>
    /// While true, Update returns at once, so no editor input is read at all, not even the menu
    /// button.
    /// </summary>
    [HideInInspector]
    public bool screenshotMode;

    /// <summary>
    /// Used only by FadeMusicOut.
    /// </summary>
    [Header("Audio")]
    public AudioMixerSnapshot masterSilentAudioSnapshot;
    /// <summary>
    /// Indexed by GameData.musicVolume, so it needs an entry for every value that setting can take.
    /// </summary>
    public AudioMixerSnapshot[] musicAudioSnapshots;
    /// <summary>
    /// Indexed by GameData.sfxVolume; FadeMusicOut also uses entry 0, so the array must hold at
    /// least one snapshot.
    /// </summary>
    public AudioMixerSnapshot[] sfxAudioSnapshots;

    /// <summary>
    /// Update opens the main menu and the edit-level menu through this component after setting
    /// inMenu.
    /// </summary>
    [Header("GUI")]
    public LevelEditorGUI guiComp;
    /// <summary>
    /// Shows the selected object's label; UpdateSelectedObject empties it when nothing is selected.
    /// </summary>
    [SerializeField] private Text objectNameText;
    [SerializeField] private Text cursorPositionText;
    [SerializeField] private Text cursorRotationText;

    /// <summary>
    /// The first mask below is the layer of placed editor objects: the cursor overlap test,
    /// deletion and the post-placement checks all query only it.
    /// </summary>
    [Header("Layer Masks")]
    public LayerMask layerMaskLevelEditorObjects;
    /// <summary>
    /// Surfaces that count as ground for spawns, found by short downward rays from the four
    /// footprint corners.
    /// </summary>
    public LayerMask layerMaskGrounded;
    /// <summary>
    /// Surfaces that define the buildable area; IsCursorInTheLevel needs all four footprint corners
    /// to be over it.
    /// </summary>
    public LayerMask layerMaskLevel;
    public LayerMask layerMaskAim;
    /// <summary>
    /// Queried by SwordHitAreaEffect for props that react to sword hits.
    /// </summary>
    public LayerMask layerMaskLevelProps;

    // REFERENCES
    [Header("References")]
    private AudioSource audioComp;
    /// <summary>
    /// The preview box drawn at the cursor; UpdateCursorCollisionBoxSize scales it to the selected
    /// object's footprint and the checks swap its material.
    /// </summary>
    [SerializeField] private Renderer cursorMesh;
    /// <summary>
    /// Entry 0 is applied when the object may be placed, entry 1 when the spot is occupied or, for
    /// types that need ground, not fully over ground; both entries are required.
    /// </summary>
    [SerializeField] private Material[] cursorMeshMaterial;

    // CHECK CURSOR COLLISIONS AND GROUNDED VARS
    bool isPositionEmpty;
    /// <summary>
    /// Result of the last IsCursorGrounded run, meaningful only while checkIfGrounded is true.
    /// isPositionEmpty above holds the last overlap result, and CreateObject refuses to place while
    /// either test fails.
    /// </summary>
    bool isPositionGrounded;
    /// <summary>
    /// Full width, height and depth of the selected object's footprint, taken from its prefab's
    /// objectSize; 1x1x1 when nothing is selected.
    /// </summary>
    Vector3 collisionBoxSize;
    /// <summary>
    /// Half of collisionBoxSize, used as the corner offsets for the downward rays; a 2x1x4
    /// footprint gives offsets of 1 on x and 2 on z.
    /// </summary>
    Vector3 collisionRaycastSize;

    // CURSOR VARS
    Vector3 cursorLastPosition;
    /// <summary>
    /// Together with cursorLastPosition above, the last pose that passed IsCursorInTheLevel;
    /// CheckCurrentPosition and CheckCurrentRotation snap back to it when a move or turn would
    /// leave the level.
    /// </summary>
    Quaternion cursorLastRotation;
    /// <summary>
    /// Set per selection in UpdateSelectedObject; only spawn turns it on, which makes
    /// IsCursorGrounded and CreateObject demand ground under all four corners.
    /// </summary>
    bool checkIfGrounded;
    /// <summary>
    /// When false, CheckCursorCollisions does nothing and isPositionEmpty keeps the value
    /// UpdateSelectedObject gave it, which is true for every type that turns this off.
    /// </summary>
    bool checkForCollisions;

    // INPUT VARS
    Player rewiredPlayer;

    // MENU VARS
    [HideInInspector]
    public bool inMenu;

    // LEVEL EDITOR OBJECTS VARS
    [HideInInspector]
    public bool isTesting;
    /// <summary>
    /// The type CreateObject instantiates; GameData.LevelEditorObjects._ means no selection, and
    /// Update ignores the accept button while it holds that value.
    /// </summary>
    GameData.LevelEditorObjects currentSelectedObject;
    /// <summary>
    /// Every editor object currently placed, in placement or load order. Entries are removed before
    /// Destroy is called, and the counters below must change in the same step, since no method here
    /// recounts them from this list.
    /// </summary>
    List<GameObject> objectsList;
    /// <summary>
    /// Derived from numberOfSpawns by CheckSpawns and LoadLevelEditorData: the flag below is true
    /// once at least one spawn exists.
    /// </summary>
    [HideInInspector]
    public bool oneSpawnPositionCreated;
    /// <summary>
    /// True once numberOfSpawns reaches four, recomputed at the same points as the one-spawn flag.
    /// </summary>
    [HideInInspector]
    public bool fourSpawnPositionsCreated;
    /// <summary>
    /// Per-category counts raised by CreateObject and LoadLevelEditorObjects and lowered by
    /// DeleteObject, the post-placement overlap pass and CheckSpawns.
    /// </summary>
    [HideInInspector]
    public int numberOfSpawns;
    [HideInInspector]
    public int numberOfProps;
    [HideInInspector]
    public int numberOfTraps;
    [HideInInspector]
    public int numberOfWeapons;

    // INPUT DELAY VARS
    bool receivePositionInput;
    /// <summary>
    /// Seconds counted since the last cursor step; UpdateTimers reopens position input once this
    /// passes 0.05.
    /// </summary>
    float positionInputTimer;
    /// <summary>
    /// Turning has its own gate and timer, so moving and turning repeat independently of each
    /// other.
    /// </summary>
    bool receiveRotationInput;
    float rotationInputTimer;

    // Use this for initialization
    void Awake()
    {
        // Assigned in Awake, so it is already set when any Start method in the scene runs.
        instance = this;
        // Time.timeScale is global, so this clears any slowdown still in effect when the scene
        // loads; HitEffect and StopPlayingLevel change it later.
        Time.timeScale = 1f;

        // The system pointer is hidden only on mouse platforms; nothing in this class shows it
        // again.
        if (GameData.mousePlatform)
        {
			Cursor.visible = false;
        }

        // CreateBloodParticles reads this mode, so during a play test, hits on characters that are
        // neither player nor enemy fall through to its last color branch.
        GameData.gameMode = GameData.GameMode.levelEditor;
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake in the scene, so instance is already set; an AudioSource on
        // this GameObject is required, since it is played at the end of Start.
        audioComp = GetComponent<AudioSource>();

        // Get player with player id for the player who created this object
        rewiredPlayer = ReInput.players.GetPlayer(0);

        inMenu = false;
        isTesting = false;

        // Nothing is selected at start, so the accept button does nothing until
        // UpdateSelectedObject picks a type.
        currentSelectedObject = GameData.LevelEditorObjects._;
        // Created before LoadLevelEditorData further down, which adds every loaded object to this
        // list.
        objectsList = new List<GameObject>();

        // Input Delay
        receivePositionInput = true;
        positionInputTimer = 0f;
        receiveRotationInput = true;
        rotationInputTimer = 0f;

        // Zeroed before LoadLevelEditorData, which only ever increments them.
        numberOfSpawns = 0;
        numberOfProps = 0;
        numberOfTraps = 0;
        numberOfWeapons = 0;

        // The cursor starts at the world origin with a 1x1x1 footprint; the grounded and overlap
        // checks inside UpdateCursorCollisionBoxSize do nothing yet, because both check flags
        // still hold their default false.
        cursorLE.transform.position = Vector3.zero;
        UpdateCursorCollisionBoxSize(new Vector3(1f, 1f, 1f));
        // Recorded as the first pose to fall back to if a move or turn leaves the level.
        cursorLastPosition = cursorLE.position;
        cursorLastRotation = cursorLE.rotation;

        // Text
        objectNameText.text = string.Empty;
        // Labels are only rewritten when a pose is accepted or reset, so they always show the last
        // valid pose.
        cursorPositionText.text = "POSITION: " + cursorLastPosition.ToString();
        cursorRotationText.text = "ROTATION: " + cursorLastRotation.eulerAngles.ToString();

        checkIfGrounded = false;
        checkForCollisions = false;

        oneSpawnPositionCreated = false;
        fourSpawnPositionsCreated = false;

        // Only when a custom level was requested; otherwise the editor opens empty with all
        // counters at zero and both spawn flags false.
        if (GameData.loadCustomLevel)
        {
            LoadLevelEditorData();
        }

        // Enables the LevelEditor controller map; the UI map is switched for menus and the
        // Gameplay map for play tests.
        UpdatePlayerControls(true);

        // Cross-fades over one second to the snapshots chosen by the saved volume settings.
        FadeMusicIn();

        audioComp.Play();

        FadeControl.instance.FadeIn();

        // The camera is pointed at the cursor 0.1 s later, through DelaySetup.
        Invoke("DelaySetup", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        // Screenshot mode freezes all editor input, including the menu buttons.
        if (screenshotMode)
        {
            return;
        }

        // Edit mode: at most one button action runs per frame, checked in the order below. Each
        // action that fires returns early, so on that frame the cursor neither moves nor turns and
        // the repeat timers do not advance.
        if (!isTesting)
        {
            if (!inMenu)
            {
                // Opening either menu sets inMenu and enables the UI map; editor input stays
                // ignored until DelayMenuExit clears inMenu.
                if (rewiredPlayer.GetButtonDown("LEMenu"))
                {
                    inMenu = true;
                    UpdatePlayerUIControls(true);
                    guiComp.OpenMainMenu();
                    return;
                }
            
                if (rewiredPlayer.GetButtonDown("LEObjectMenu"))
                {
                    inMenu = true;
                    UpdatePlayerUIControls(true);
                    guiComp.OpenEditLevelMenu();
                    return;
                }

                // Placement also needs the last overlap and ground checks to have passed;
                // CreateObject tests those flags itself.
                if (rewiredPlayer.GetButtonDown("LEAccept") && currentSelectedObject != GameData.LevelEditorObjects._)
                {
                    CreateObject();
                    return;
                }
                    
                // Deleting needs no selection; it uses the current cursor footprint, which is
                // 1x1x1 when nothing is selected.
                if (rewiredPlayer.GetButtonDown("LECancel"))
                {
                    DeleteObject();
                    return;
                }

                // Action names are looked up by exact string in the Rewired input setup, so each
                // must match the name defined there.
                if (rewiredPlayer.GetButtonDown("LEREsetCursor"))
                {
                    ResetCursorPosRot();
                    return;
                }

                // Timers run before the move and turn, so a gate reopened this frame can be used
                // at once; while a menu is open or a test runs, the timers do not advance.
                UpdateTimers();
                UpdateCursorPosition();
                UpdateCursorRotation();
            }
        }
        else
        {
            // During a play test only the menu button is read here; the LevelEditor map stays on,
            // but nothing else in this method reads it.
            if (!inMenu)
            {
                if (rewiredPlayer.GetButtonDown("LEMenu"))
                {
                    inMenu = true;
                    UpdatePlayerUIControls(true);
                    guiComp.OpenMainMenu();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Puts the cursor back at its home pose, then reruns both checks so the preview material and
    /// the placement flags describe the new spot; unlike a move, this skips the IsCursorInTheLevel
    /// test.
    /// </summary>
    public void ResetCursorPosRot()
    {
        // Local position, so the home spot is 100 units along z relative to cursorLE's parent, not
        // the world origin used in Start.
        cursorLE.localPosition = new Vector3(0f, 0f, 100f);
        cursorLE.localRotation = Quaternion.Euler(0f, 0f, 0f);
        cursorLastPosition = cursorLE.position;
        cursorLastRotation = cursorLE.rotation;

        cursorPositionText.text = "POSITION: " + cursorLastPosition.ToString();
        cursorRotationText.text = "ROTATION: " + cursorLastRotation.eulerAngles.ToString();

        IsCursorGrounded();
        CheckCursorCollisions();
    }

    /// <summary>
    /// Resizes the footprint used by every cursor test and by the preview mesh. Example: a size of
    /// (2, 3, 1) gives ray offsets of 1 on x and 0.5 on z, and a mesh scaled to (2, 3, 1) and
    /// raised by 1.5, the same half-height lift CheckCursorCollisions gives its box.
    /// </summary>
    void UpdateCursorCollisionBoxSize(Vector3 newSize)
    {
        collisionBoxSize = newSize;
        collisionRaycastSize = newSize / 2f;

        cursorMesh.transform.localScale = collisionBoxSize;

        Vector3 meshPos = Vector3.zero;
        meshPos.y = newSize.y / 2f;
        cursorMesh.transform.localPosition = meshPos;

        // Rerunning the checks here keeps the preview material in step when the footprint changes
        // while the cursor stays put.
        IsCursorGrounded();
        CheckCursorCollisions();
    }

    /// <summary>
    /// Tests whether the selected object's footprint at the cursor overlaps any placed editor
    /// object and paints the preview to match. The box is lifted by half its height so it spans
    /// upward from the cursor's pivot: a 1x2x1 footprint has its center 1 unit above the cursor and
    /// covers heights y to y+2.
    /// </summary>
    void CheckCursorCollisions()
    {
        if (checkForCollisions)
        {
            Vector3 offset = collisionBoxSize / 2f;
            offset.x = 0f;
            offset.z = 0f;

            Collider[] hitColliders = Physics.OverlapBox(cursorLE.position + offset, collisionBoxSize / 2f, cursorLE.rotation, layerMaskLevelEditorObjects);

            // Any single hit blocks placement; unlike IsObjectColliding, there is no own collider
            // to discount here.
            if (hitColliders.Length > 0)
            {
                isPositionEmpty = false;
                cursorMesh.material = cursorMeshMaterial[1];
            }
            else
            {
                isPositionEmpty = true;

                // With the spot free, the material still depends on grounding for types that need
                // it. This reads the isPositionGrounded value left by the last IsCursorGrounded
                // call, so every caller runs IsCursorGrounded first.
                if (!checkIfGrounded || (checkIfGrounded && isPositionGrounded))
                {
                    cursorMesh.material = cursorMeshMaterial[0];
                }
                else
                {
                    cursorMesh.material = cursorMeshMaterial[1];
                }
            }
        }
    }

    /// <summary>
    /// Casts four rays straight down from points 1 unit above the four corners of the rotated
    /// footprint. Each ray is 1.1 long, so it ends 0.1 below the cursor's height; the spot counts
    /// as grounded only if a grounded-layer surface lies within that span under every corner, and
    /// one missing corner is enough to fail.
    /// </summary>
    void IsCursorGrounded()
    {
        // For types that skip this check, the flag and the preview material are left as they were.
        if (checkIfGrounded)
        {
            // TransformDirection turns the corner offsets with the cursor, so a footprint turned
            // 90 degrees swaps which world axis gets the x and z half sizes.
            if (!Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(-collisionRaycastSize.x, 0f, -collisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded) ||
                !Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(collisionRaycastSize.x, 0f, -collisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded) ||
                !Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(-collisionRaycastSize.x, 0f, collisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded) ||
                !Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(collisionRaycastSize.x, 0f, collisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded))
            {
                isPositionGrounded = false;
                cursorMesh.material = cursorMeshMaterial[1];
                return;
            }
            else
            {
                isPositionGrounded = true;
                cursorMesh.material = cursorMeshMaterial[0];
                return;
            }
        }
    }

    /// <summary>
    /// Same four corner rays, tested against the level mask, but lengthened by the cursor's height
    /// so they always reach world y = -0.1: a ray starting at y + 1 and running 1.1 + y ends at
    /// -0.1. The cursor counts as inside the level only when all four corners are over level
    /// geometry, whatever its height.
    /// </summary>
    bool IsCursorInTheLevel()
    {
        if (!Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(-collisionRaycastSize.x, 0f, -collisionRaycastSize.z)), -Vector3.up, 1.1f + cursorLE.position.y, layerMaskLevel) || 
            !Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(collisionRaycastSize.x, 0f, -collisionRaycastSize.z)), -Vector3.up, 1.1f + cursorLE.position.y, layerMaskLevel) ||
            !Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(-collisionRaycastSize.x, 0f, collisionRaycastSize.z)), -Vector3.up, 1.1f + cursorLE.position.y, layerMaskLevel) ||
            !Physics.Raycast(cursorLE.position + Vector3.up + cursorLE.TransformDirection(new Vector3(collisionRaycastSize.x, 0f, collisionRaycastSize.z)), -Vector3.up, 1.1f + cursorLE.position.y, layerMaskLevel))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shrinks a vertical step so the cursor's world height stays within 0 to 5. Example: at y =
    /// 4.5 a step of +1 becomes +0.5, and at y = 0.25 a step of -1 becomes -0.25.
    /// </summary>
    float ClampCursorPosition(float positionY)
    {
        float clampedYPos = positionY;

        if (cursorLE.transform.position.y + clampedYPos > 5f)
        {
            clampedYPos = 5f - cursorLE.transform.position.y;
        }

        if (cursorLE.transform.position.y + clampedYPos < 0f)
        {
            clampedYPos = -cursorLE.transform.position.y;
        }

        return clampedYPos;
    }

    /// <summary>
    /// Wraps an angle at most once in each direction, then clamps it to 0 to 360. Its only caller
    /// passes eulerAngles.y, which is already within 0 to 360, so neither wrap branch fires for
    /// that caller.
    /// </summary>
    float ClampCursorRotation(float rotation)
    {
        if (rotation < -360f)
        {
            rotation += 360f;
        }

        if (rotation > 360f)
        {
            rotation -= 360f;
        }

        return Mathf.Clamp(rotation, 0f, 360f);
    }

    /// <summary>
    /// Moves the cursor one step along world axes while any move button is held, then closes the
    /// position gate until UpdateTimers reopens it just over 0.05 s later, giving a steady repeat
    /// rather than motion every frame. Each step is 0.25, or 1 with thrust held; opposite buttons
    /// cancel, so forward plus backward gives 0 on that axis.
    /// </summary>
    void UpdateCursorPosition()
    {
        if (receivePositionInput)
        {
            // Thrust on its own does not trigger a step; one of the six move buttons must be held.
            if (rewiredPlayer.GetButton("LEMoveForward") || rewiredPlayer.GetButton("LEMoveBackward") || rewiredPlayer.GetButton("LEMoveRight") || rewiredPlayer.GetButton("LEMoveLeft") || rewiredPlayer.GetButton("LEVerticalUp") || rewiredPlayer.GetButton("LEVerticalDown"))
            {
                int thrustValue = 1;
                float rightLeftPositionValue = 0f;
                float verticalPositionValue = 0f;
                float frontBackPositionValue = 0f;

                if (rewiredPlayer.GetButton("LEThrust"))
                {
                    thrustValue = 4;
                }

                if (rewiredPlayer.GetButton("LEMoveForward"))
                {
                    frontBackPositionValue += 0.25f * thrustValue;
                }

                if (rewiredPlayer.GetButton("LEMoveBackward"))
                {
                    frontBackPositionValue -= 0.25f * thrustValue;
                }

                if (rewiredPlayer.GetButton("LEMoveRight"))
                {
                    rightLeftPositionValue += 0.25f * thrustValue;
                }

                if (rewiredPlayer.GetButton("LEMoveLeft"))
                {
                    rightLeftPositionValue -= 0.25f * thrustValue;
                }

                if (rewiredPlayer.GetButton("LEVerticalUp"))
                {
                    verticalPositionValue += 0.25f * thrustValue;
                }

                if (rewiredPlayer.GetButton("LEVerticalDown"))
                {
                    verticalPositionValue -= 0.25f * thrustValue;
                }
                    
                    
                // Only the vertical part is clamped; horizontal limits come from
                // IsCursorInTheLevel inside CheckCurrentPosition, which undoes the whole step if
                // any corner leaves level geometry.
                verticalPositionValue = ClampCursorPosition(verticalPositionValue);

                // The gate closes even when CheckCurrentPosition rejects the step, so pushing
                // against the level edge repeats at the timer rate.
                receivePositionInput = false;
                cursorLE.position += new Vector3(rightLeftPositionValue, verticalPositionValue, frontBackPositionValue);
                CheckCurrentPosition();
            }
        }
    }

    /// <summary>
    /// Turns the cursor about the world up axis by 15 degrees per step, or 30 with thrust, under
    /// its own gate. The new rotation is rebuilt from yaw alone, so any x or z tilt on the cursor
    /// is dropped; yaw 345 plus one right step gives 360, which reads back as 0.
    /// </summary>
    void UpdateCursorRotation()
    {
        if (receiveRotationInput)
        {
            if (rewiredPlayer.GetButton("LERotateRight") || rewiredPlayer.GetButton("LERotateLeft"))
            {
                int thrustValue = 1;
                int rotationValue = 0;

                if (rewiredPlayer.GetButton("LEThrust"))
                {
                    thrustValue = 2;
                }

                if (rewiredPlayer.GetButton("LERotateRight"))
                {
                    rotationValue += 15 * thrustValue;
                }

                if (rewiredPlayer.GetButton("LERotateLeft"))
                {
                    rotationValue -= 15 * thrustValue;
                }

                receiveRotationInput = false;

                cursorLE.rotation = Quaternion.Euler(new Vector3(0f, cursorLE.transform.eulerAngles.y + rotationValue, 0f));
                CheckCurrentRotation();
            }
        }
    }

    /// <summary>
    /// Accepts or rejects the step just applied. On rejection the cursor returns to
    /// cursorLastPosition and the flags, preview and label stay as they were, since they still
    /// describe that pose; on acceptance grounding is tested before overlap, as
    /// CheckCursorCollisions needs, and the new pose becomes the fallback.
    /// </summary>
    void CheckCurrentPosition()
    {
        if (!IsCursorInTheLevel())
        {
            cursorLE.position = cursorLastPosition;
            return;
        }

        IsCursorGrounded();

        cursorLastPosition = cursorLE.position;
        cursorPositionText.text = "POSITION: " + cursorLastPosition.ToString();

        CheckCursorCollisions();
    }

    /// <summary>
    /// The same accept-or-revert rule for turns, where a rotating footprint can swing corners out
    /// of the level. Accepted yaw is snapped to a multiple of 15: 44 becomes Round(2.93) * 15 = 45,
    /// and 37 becomes Round(2.47) * 15 = 30.
    /// </summary>
    void CheckCurrentRotation()
    {
        if (!IsCursorInTheLevel())
        {
            cursorLE.rotation = cursorLastRotation;
            return;
        }

        IsCursorGrounded();

        Vector3 angles = cursorLE.transform.eulerAngles;
        angles.y = Mathf.Round(angles.y / 15f) * 15f;
        cursorLE.transform.eulerAngles = angles;

        // Re-applies the yaw as a whole number of degrees through ClampCursorRotation, keeping x
        // and z as they read back.
        cursorLE.rotation = Quaternion.Euler(cursorLE.eulerAngles.x, (int)(ClampCursorRotation(cursorLE.eulerAngles.y)), cursorLE.eulerAngles.z);
        cursorLastRotation = cursorLE.rotation;
        cursorRotationText.text = "ROTATION: " + cursorLastRotation.eulerAngles.ToString();

        CheckCursorCollisions();
    }

    /// <summary>
    /// Places the selected type at the cursor pose if the last checks allowed it. Both flags come
    /// from the most recent CheckCursorCollisions and IsCursorGrounded runs, which every move, turn
    /// and selection change reruns, so they describe the cursor's current pose.
    /// </summary>
    public void CreateObject()
    {
        if (!isPositionEmpty)
        {
            return;
        }

        // Only spawn turns checkIfGrounded on, so this guard applies to spawns alone.
        if (checkIfGrounded && !isPositionGrounded)
        {
            return;
        }

        GameObject objToInstantiate = null;

        // Each case picks the edit-mode prefab and raises one category counter; DeleteObject and
        // the pass below must lower that same counter for that type.
        switch (currentSelectedObject)
        {
            // Only spawn feeds numberOfSpawns, which CheckSpawns turns into the one-spawn and
            // four-spawn flags.
            case GameData.LevelEditorObjects.spawn:
                objToInstantiate = Instantiate(objects.leSpawn, cursorLE.position, cursorLE.rotation);
                numberOfSpawns++;
                break;
            case GameData.LevelEditorObjects.groundLarge:
                objToInstantiate = Instantiate(objects.leGroundLarge, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.groundSmall:
                objToInstantiate = Instantiate(objects.leGroundSmall, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stairsLarge:
                objToInstantiate = Instantiate(objects.leStairsLarge, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stairsSmall:
                objToInstantiate = Instantiate(objects.leStairsSmall, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.barricade:
                objToInstantiate = Instantiate(objects.leBarricade, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.barrier:
                objToInstantiate = Instantiate(objects.leBarrier, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalBeam:
                objToInstantiate = Instantiate(objects.leMetalBeam, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallHighLong:
                objToInstantiate = Instantiate(objects.leConcreteWallHighLong, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallHighSingle:
                objToInstantiate = Instantiate(objects.leConcreteWallHighSingle, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallLowLong:
                objToInstantiate = Instantiate(objects.leConcreteWallLowLong, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallLowSingle:
                objToInstantiate = Instantiate(objects.leConcreteWallLowSingle, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallHighLong:
                objToInstantiate = Instantiate(objects.leMetalWallHighLong, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle1:
                objToInstantiate = Instantiate(objects.leMetalWallHighSingle1, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle2:
                objToInstantiate = Instantiate(objects.leMetalWallHighSingle2, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallLowLong:
                objToInstantiate = Instantiate(objects.leMetalWallLowLong, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallLowSingle:
                objToInstantiate = Instantiate(objects.leMetalWallLowSingle, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.tubeFixed:
                objToInstantiate = Instantiate(objects.leTubeFixed, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.tubeLoose:
                objToInstantiate = Instantiate(objects.leTubeLoose, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.undergroundPipeLarge:
                objToInstantiate = Instantiate(objects.leUndergroundPipeLarge, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.undergroundPipeSmall:
                objToInstantiate = Instantiate(objects.leUndergroundPipeSmall, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalFenceStraight:
                objToInstantiate = Instantiate(objects.leMetalFenceStraight, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalFenceCorner:
                objToInstantiate = Instantiate(objects.leMetalFenceCorner, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stoneFenceStraight:
                objToInstantiate = Instantiate(objects.leStoneFenceStraight, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stoneFenceCorner:
                objToInstantiate = Instantiate(objects.leStoneFenceCorner, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stoneFenceEnd:
                objToInstantiate = Instantiate(objects.leStoneFenceEnd, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenFenceStraight:
                objToInstantiate = Instantiate(objects.leWoodenFenceStraight, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenFenceCorner:
                objToInstantiate = Instantiate(objects.leWoodenFenceCorner, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenSpikedFenceStraight:
                objToInstantiate = Instantiate(objects.leWoodenSpikedFenceStraight, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stonePillarLarge:
                objToInstantiate = Instantiate(objects.leStonePillarLarge, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stonePillarSmall:
                objToInstantiate = Instantiate(objects.leStonePillarSmall, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.debrisRocksLarge:
                objToInstantiate = Instantiate(objects.leDebrisRocksLarge, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.debrisRocksSmall:
                objToInstantiate = Instantiate(objects.leDebrisRocksSmall, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.coneTree:
                objToInstantiate = Instantiate(objects.leConeTree, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.cubeTree:
                objToInstantiate = Instantiate(objects.leCubeTree, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.pineTree:
                objToInstantiate = Instantiate(objects.lePineTree, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.willowTree:
                objToInstantiate = Instantiate(objects.leWillowTree, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.treeTrunk:
                objToInstantiate = Instantiate(objects.leTreeTrunk, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bench:
                objToInstantiate = Instantiate(objects.leBench, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bin:
                objToInstantiate = Instantiate(objects.leBin, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bucket:
                objToInstantiate = Instantiate(objects.leBucket, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.chair:
                objToInstantiate = Instantiate(objects.leChair, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.shoeRack:
                objToInstantiate = Instantiate(objects.leShoeRack, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenDummy:
                objToInstantiate = Instantiate(objects.leWoodenDummy, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.shrine:
                objToInstantiate = Instantiate(objects.leShrine, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.crateLarge:
                objToInstantiate = Instantiate(objects.leCrateLarge, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.crateSmall:
                objToInstantiate = Instantiate(objects.leCrateSmall, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.generator:
                objToInstantiate = Instantiate(objects.leGenerator, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.girder:
                objToInstantiate = Instantiate(objects.leGirder, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalPillar:
                objToInstantiate = Instantiate(objects.leMetalPillar, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.lightStickLong:
                objToInstantiate = Instantiate(objects.leLightStickLong, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.lightStickShort:
                objToInstantiate = Instantiate(objects.leLightStickShort, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.boulder:
                objToInstantiate = Instantiate(objects.leBoulder, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bush:
                objToInstantiate = Instantiate(objects.leBush, cursorLE.position, cursorLE.rotation);
                numberOfProps++;
                break;
            // From arrowStatue on, placed types count as traps; DeleteObject treats this type as
            // the first trap when it lowers counters.
            case GameData.LevelEditorObjects.arrowStatue:
                objToInstantiate = Instantiate(objects.leArrowStatue, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.bearTrap:
                objToInstantiate = Instantiate(objects.leBearTrap, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.explosiveBarrel:
                objToInstantiate = Instantiate(objects.leExplosiveBarrel, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.fireTrap:
                objToInstantiate = Instantiate(objects.leFireTrap, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.floorSpikes:
                objToInstantiate = Instantiate(objects.leFloorSpikes, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.pushBlock:
                objToInstantiate = Instantiate(objects.lePushBlock, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.rockCrusher:
                objToInstantiate = Instantiate(objects.leRockCrusher, cursorLE.position, cursorLE.rotation);
                numberOfTraps++;
                break;
            // From katanaPickUp on, placed types count as weapons; DeleteObject treats this type
            // as the first weapon.
            case GameData.LevelEditorObjects.katanaPickUp:
                objToInstantiate = Instantiate(objects.leKatanaPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.pistolBulletPickUp:
                objToInstantiate = Instantiate(objects.lePistolBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.arrowBulletPickUp:
                objToInstantiate = Instantiate(objects.leArrowBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.bounceBulletPickUp:
                objToInstantiate = Instantiate(objects.leBounceBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.discBulletPickUp:
                objToInstantiate = Instantiate(objects.leDiscBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.grenadeBulletPickUp:
                objToInstantiate = Instantiate(objects.leGrenadeBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.mineBulletPickUp:
                objToInstantiate = Instantiate(objects.leMineBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.rocketBulletPickUp:
                objToInstantiate = Instantiate(objects.leRocketBulletPickUp, cursorLE.position, cursorLE.rotation);
                numberOfWeapons++;
                break;
            default:
                Debug.LogError("Trying to create a level editor object that does not exist");
                break;
        }

        // The new object joins objectsList before the pass below, so it is re-tested along with
        // everything already placed.
        objToInstantiate.transform.SetParent(objectsParent);
        objectsList.Add(objToInstantiate);

        // Re-tests every placed object of the listed movable types and removes any whose own box
        // now overlaps another editor object. Example: a wall, which skips the overlap check,
        // placed across an existing crate removes the crate, while the wall stays because its type
        // is not re-tested. The loop runs from the end so removing entry i never skips an
        // unvisited entry.
        for (int i = objectsList.Count - 1; i >= 0; i--)
        {
            switch (objectsList[i].GetComponent<LevelEditorObject>().objectType)
            {
                case GameData.LevelEditorObjects.bin:
                case GameData.LevelEditorObjects.boulder:
                case GameData.LevelEditorObjects.bucket:
                case GameData.LevelEditorObjects.chair:
                case GameData.LevelEditorObjects.crateLarge:
                case GameData.LevelEditorObjects.crateSmall:
                case GameData.LevelEditorObjects.woodenDummy:
                case GameData.LevelEditorObjects.barricade:
                case GameData.LevelEditorObjects.shoeRack:
                case GameData.LevelEditorObjects.tubeLoose:
                    // More than one hit means something besides the object's own collider is
                    // inside its box.
                    if (IsObjectColliding(objectsList[i].transform.position, objectsList[i].transform.rotation, objectsList[i].GetComponent<LevelEditorObject>().objectSize))
                    {
                        GameObject go = objectsList[i];
                        objectsList.Remove(go);
                        Destroy(go);
                        // The counter is lowered together with the removal; the types in this
                        // group are all props, unlike the barrel below, which is a trap.
                        numberOfProps--;
                    }
                    break;
                case GameData.LevelEditorObjects.explosiveBarrel:
                    if (IsObjectColliding(objectsList[i].transform.position, objectsList[i].transform.rotation, objectsList[i].GetComponent<LevelEditorObject>().objectSize))
                    {
                        GameObject go = objectsList[i];
                        objectsList.Remove(go);
                        Destroy(go);
                        numberOfTraps--;
                    }
                    break;
                default:
                    break;
            }
        }

        // Spawns are re-tested last, so a spawn the new object overlaps is removed too; the cursor
        // checks then rerun because the new object now occupies the spot.
        CheckSpawns();
        IsCursorGrounded();
        CheckCursorCollisions();
    }

    /// <summary>
    /// Removes every editor object whose collider overlaps a slightly shrunken copy of the cursor
    /// box. With a 1x1x1 footprint the test box is 0.9 on each side: it spans x and z of ±0.45
    /// instead of ±0.5 and heights 0 to 0.9 instead of 0 to 1, so neighbours touching the sides or
    /// top of the cursor box are not caught.
    /// </summary>
    public void DeleteObject()
    {
        Vector3 smallCollisionBoxSize = new Vector3(collisionBoxSize.x - 0.1f, collisionBoxSize.y - 0.1f, collisionBoxSize.z - 0.1f);
        Vector3 offset = smallCollisionBoxSize / 2f;
        offset.x = 0f;
        offset.z = 0f;

        Collider[] hitColliders = Physics.OverlapBox(cursorLE.position + offset, smallCollisionBoxSize / 2f, cursorLE.rotation, layerMaskLevelEditorObjects);

        if (hitColliders.Length > 0)
        {
            for (int i = 0; i < hitColliders.Length; i++)
            {
                // Matching goes by the collider's own GameObject, so a placed object is found only
                // when its collider sits on the root object stored in objectsList.
                if (objectsList.Contains(hitColliders[i].gameObject))
                {
                    objectsList.Remove(hitColliders[i].gameObject);

                    // Lowers the counter that CreateObject raised for this type.
                    GameData.LevelEditorObjects objType = hitColliders[i].GetComponent<LevelEditorObject>().objectType;
                    // The comparisons below rely on the enum's declaration order: every prop must
                    // be declared before arrowStatue, every trap from arrowStatue up to before
                    // katanaPickUp, and every weapon from katanaPickUp on, matching the counters
                    // CreateObject raises.
                    if (objType == GameData.LevelEditorObjects.spawn)
                    {
                        numberOfSpawns--;
                    }
                    else if (objType >= GameData.LevelEditorObjects.katanaPickUp)
                    {
                        numberOfWeapons--;
                    }
                    else if (objType >= GameData.LevelEditorObjects.arrowStatue)
                    {
                        numberOfTraps--;
                    }
                    else
                    {
                        numberOfProps--;
                    }
                }
                else
                {
                    Debug.LogError("This code should not be reached");
                }

                // The object is destroyed whether or not it was found in objectsList.
                Destroy(hitColliders[i].gameObject);
            }

            // Deleting ground can leave a spawn with a corner over empty space, so spawns are
            // re-tested after any deletion.
            CheckSpawns();
        }
    }

    /// <summary>
    /// Toggles renderers on the cursor's direct children only; deeper descendants keep their state,
    /// and the cursor's position and checks are unaffected.
    /// </summary>
    public void UpdateCursorVisibility(bool showCursor)
    {
        for (int i = 0; i < cursorLE.childCount; i++)
        {
            if (cursorLE.GetChild(i).GetComponent<Renderer>())
            {
                cursorLE.GetChild(i).GetComponent<Renderer>().enabled = showCursor;
            }
        }
    }

    /// <summary>
    /// The UI map is on only while a menu is open; Update enables it and MenuContinue and
    /// UpdateSelectedObject disable it.
    /// </summary>
    void UpdatePlayerUIControls(bool activate)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "UI");
    }

    /// <summary>
    /// Gameplay map for play tests; controller vibration is stopped on both enable and disable.
    /// </summary>
    void UpdatePlayerGameplayControls(bool activate)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "Gameplay");
        StopControllerVibrating();
    }

    /// <summary>
    /// The LevelEditor map is enabled in Start and disabled only by LoadMainMenu.
    /// </summary>
    void UpdatePlayerControls(bool activate)
    {
        rewiredPlayer.controllers.maps.SetMapsEnabled(activate, "LevelEditor");
        StopControllerVibrating();
    }

    /// <summary>
    /// Only the first joystick assigned to the player is stopped; with no joystick the call is
    /// skipped.
    /// </summary>
    void StopControllerVibrating()
    {
        if (rewiredPlayer.controllers.joystickCount > 0)
        {
            rewiredPlayer.controllers.Joysticks[0].StopVibration();
        }
    }

    /// <summary>
    /// Closes a menu: volumes return to the saved settings over 0.1 s, the UI map is disabled now,
    /// and inMenu clears 0.1 s later, so Update stays idle for that window.
    /// </summary>
    public void MenuContinue()
    {
        UpdateAudioVolume();
        UpdatePlayerUIControls(false);
        Invoke("DelayMenuExit", 0.1f);
    }

    /// <summary>
    /// Maps a menu key to an object type, resizes the cursor footprint from that type's prefab,
    /// chooses which checks apply and closes the menu. Spawn is the only type that needs ground,
    /// and spawn plus the eleven types CreateObject re-tests after placement are the only ones with
    /// overlap checks, so the two lists should stay in step. Types without overlap checks force
    /// isPositionEmpty to true, because CheckCursorCollisions will not update it for them.
    /// </summary>
    public void UpdateSelectedObject(string newObjectName)
    {
        switch (newObjectName)
        {
            // Spawn turns on both checks, so it can only be placed on a free spot with ground
            // under every corner.
            case "spawn":
                currentSelectedObject = GameData.LevelEditorObjects.spawn;
                checkIfGrounded = true;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leSpawn.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "SPAWN";
                break;
            case "groundLarge":
                currentSelectedObject = GameData.LevelEditorObjects.groundLarge;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leGroundLarge.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "GROUND - LARGE";
                break;
            case "groundSmall":
                currentSelectedObject = GameData.LevelEditorObjects.groundSmall;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leGroundSmall.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "GROUND - SMALL";
                break;
            case "stairsLarge":
                currentSelectedObject = GameData.LevelEditorObjects.stairsLarge;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leStairsLarge.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STAIRS - LARGE";
                break;
            case "stairsSmall":
                currentSelectedObject = GameData.LevelEditorObjects.stairsSmall;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leStairsSmall.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STAIRS - SMALL";
                break;
            // Types with overlap checks leave isPositionEmpty to CheckCursorCollisions, which runs
            // at the end of this method.
            case "barricade":
                currentSelectedObject = GameData.LevelEditorObjects.barricade;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leBarricade.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BARRICADE";
                break;
            case "barrier":
                currentSelectedObject = GameData.LevelEditorObjects.barrier;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leBarrier.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BARRIER";
                break;
            case "metalBeam":
                currentSelectedObject = GameData.LevelEditorObjects.metalBeam;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalBeam.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL BEAM";
                break;
            case "bench":
                currentSelectedObject = GameData.LevelEditorObjects.bench;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leBench.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BENCH";
                break;
            case "bin":
                currentSelectedObject = GameData.LevelEditorObjects.bin;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leBin.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BIN";
                break;
            case "boulder":
                currentSelectedObject = GameData.LevelEditorObjects.boulder;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leBoulder.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BOULDER";
                break;
            case "bucket":
                currentSelectedObject = GameData.LevelEditorObjects.bucket;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leBucket.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BUCKET";
                break;
            case "bush":
                currentSelectedObject = GameData.LevelEditorObjects.bush;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leBush.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BUSH";
                break;
            case "chair":
                currentSelectedObject = GameData.LevelEditorObjects.chair;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leChair.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CHAIR";
                break;
            case "crateLarge":
                currentSelectedObject = GameData.LevelEditorObjects.crateLarge;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leCrateLarge.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CRATE - LARGE";
                break;
            case "crateSmall":
                currentSelectedObject = GameData.LevelEditorObjects.crateSmall;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leCrateSmall.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CRATE - SMALL";
                break;
            case "debrisRocksLarge":
                currentSelectedObject = GameData.LevelEditorObjects.debrisRocksLarge;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leDebrisRocksLarge.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "DEBRIS ROCKS - LARGE";
                break;
            case "debrisRocksSmall":
                currentSelectedObject = GameData.LevelEditorObjects.debrisRocksSmall;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leDebrisRocksSmall.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "DEBRIS ROCKS - SMALL";
                break;
            case "woodenDummy":
                currentSelectedObject = GameData.LevelEditorObjects.woodenDummy;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leWoodenDummy.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "WOODEN DUMMY";
                break;
            case "metalFenceStraight":
                currentSelectedObject = GameData.LevelEditorObjects.metalFenceStraight;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalFenceStraight.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL FENCE - STRAIGHT";
                break;
            case "metalFenceCorner":
                currentSelectedObject = GameData.LevelEditorObjects.metalFenceCorner;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalFenceCorner.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL FENCE - CORNER";
                break;
            case "stoneFenceStraight":
                currentSelectedObject = GameData.LevelEditorObjects.stoneFenceStraight;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leStoneFenceStraight.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STONE FENCE - STRAIGHT";
                break;
            case "stoneFenceCorner":
                currentSelectedObject = GameData.LevelEditorObjects.stoneFenceCorner;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leStoneFenceCorner.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STONE FENCE - CORNER";
                break;
            case "stoneFenceEnd":
                currentSelectedObject = GameData.LevelEditorObjects.stoneFenceEnd;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leStoneFenceEnd.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STONE FENCE - END";
                break;
            case "woodenFenceStraight":
                currentSelectedObject = GameData.LevelEditorObjects.woodenFenceStraight;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leWoodenFenceStraight.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "WOODEN FENCE - STRAIGHT";
                break;
            case "woodenFenceCorner":
                currentSelectedObject = GameData.LevelEditorObjects.woodenFenceCorner;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leWoodenFenceCorner.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "WOODEN FENCE - CORNER";
                break;
            case "woodenSpikedFenceStraight":
                currentSelectedObject = GameData.LevelEditorObjects.woodenSpikedFenceStraight;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leWoodenSpikedFenceStraight.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "WOODEN SPIKED FENCE - STRAIGHT";
                break;
            case "generator":
                currentSelectedObject = GameData.LevelEditorObjects.generator;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leGenerator.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "GENERATOR";
                break;
            case "girder":
                currentSelectedObject = GameData.LevelEditorObjects.girder;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leGirder.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "GIRDER"; 
                break;
            case "lightStickLong":
                currentSelectedObject = GameData.LevelEditorObjects.lightStickLong;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leLightStickLong.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "LIGHT STICK - LONG";
                break;
            case "lightStickShort":
                currentSelectedObject = GameData.LevelEditorObjects.lightStickShort;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leLightStickShort.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "LIGHT STICK - SHORT";
                break;
            case "metalPillar":
                currentSelectedObject = GameData.LevelEditorObjects.metalPillar;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalPillar.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL PILLAR";
                break;
            case "stonePillarLarge":
                currentSelectedObject = GameData.LevelEditorObjects.stonePillarLarge;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leStonePillarLarge.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STONE PILLAR - LARGE";
                break;
            case "stonePillarSmall":
                currentSelectedObject = GameData.LevelEditorObjects.stonePillarSmall;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leStonePillarSmall.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "STONE PILLAR - SMALL";
                break;
            case "shoeRack":
                currentSelectedObject = GameData.LevelEditorObjects.shoeRack;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leShoeRack.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "SHOE RACK";
                break;
            case "shrine":
                currentSelectedObject = GameData.LevelEditorObjects.shrine;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leShrine.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "SHRINE";
                break;
            case "coneTree":
                currentSelectedObject = GameData.LevelEditorObjects.coneTree;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leConeTree.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CONE TREE";
                break;
            case "cubeTree":
                currentSelectedObject = GameData.LevelEditorObjects.cubeTree;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leCubeTree.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CUBE TREE";
                break;
            case "pineTree":
                currentSelectedObject = GameData.LevelEditorObjects.pineTree;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.lePineTree.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "PINE TREE";
                break;
            case "willowTree":
                currentSelectedObject = GameData.LevelEditorObjects.willowTree;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leWillowTree.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "WILLOW TREE";
                break;
            case "treeTrunk":
                currentSelectedObject = GameData.LevelEditorObjects.treeTrunk;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leTreeTrunk.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "TREE TRUNK";
                break;
            case "concreteWallHighLong":
                currentSelectedObject = GameData.LevelEditorObjects.concreteWallHighLong;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leConcreteWallHighLong.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CONCRETE WALL - HIGH AND LONG";
                break;
            case "concreteWallHighSingle":
                currentSelectedObject = GameData.LevelEditorObjects.concreteWallHighSingle;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leConcreteWallHighSingle.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CONCRETE WALL - HIGH AND SINGLE";
                break;
            case "concreteWallLowLong":
                currentSelectedObject = GameData.LevelEditorObjects.concreteWallLowLong;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leConcreteWallLowLong.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CONCRETE WALL - LOW AND LONG";
                break;
            case "concreteWallLowSingle":
                currentSelectedObject = GameData.LevelEditorObjects.concreteWallLowSingle;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leConcreteWallLowSingle.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "CONCRETE WALL - LOW AND SINGLE";
                break;
            case "metalWallHighLong":
                currentSelectedObject = GameData.LevelEditorObjects.metalWallHighLong;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalWallHighLong.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL WALL - HIGH AND LONG";
                break;
            case "metalWallHighSingle1":
                currentSelectedObject = GameData.LevelEditorObjects.metalWallHighSingle1;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalWallHighSingle1.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL WALL - HIGH AND SINGLE 1";
                break;
            case "metalWallHighSingle2":
                currentSelectedObject = GameData.LevelEditorObjects.metalWallHighSingle2;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalWallHighSingle2.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL WALL - HIGH AND SINGLE 2";
                break;
            case "metalWallLowLong":
                currentSelectedObject = GameData.LevelEditorObjects.metalWallLowLong;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalWallLowLong.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL WALL - LOW AND LONG";
                break;
            case "metalWallLowSingle":
                currentSelectedObject = GameData.LevelEditorObjects.metalWallLowSingle;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leMetalWallLowSingle.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "METAL WALL - LOW AND SINGLE";
                break;
            case "tubeFixed":
                currentSelectedObject = GameData.LevelEditorObjects.tubeFixed;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leTubeFixed.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "TUBE - FIXED";
                break;
            case "tubeLoose":
                currentSelectedObject = GameData.LevelEditorObjects.tubeLoose;
                checkIfGrounded = false;
                checkForCollisions = true; 
                UpdateCursorCollisionBoxSize(objects.leTubeLoose.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "TUBE - LOOSE";
                break;
            case "undergroundPipeLarge":
                currentSelectedObject = GameData.LevelEditorObjects.undergroundPipeLarge;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leUndergroundPipeLarge.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "UNDERGROUND PIPE - LARGE";
                break;
            case "undergroundPipeSmall":
                currentSelectedObject = GameData.LevelEditorObjects.undergroundPipeSmall;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(objects.leUndergroundPipeSmall.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "UNDERGROUND PIPE - SMALL";
                break;
            case "arrowStatue":
                currentSelectedObject = GameData.LevelEditorObjects.arrowStatue;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leArrowStatue.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "ARROW STATUE";
                break;
            case "bearTrap":
                currentSelectedObject = GameData.LevelEditorObjects.bearTrap;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leBearTrap.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BEAR TRAP";
                break;
            case "explosiveBarrel":
                currentSelectedObject = GameData.LevelEditorObjects.explosiveBarrel;
                checkIfGrounded = false;
                checkForCollisions = true;
                UpdateCursorCollisionBoxSize(objects.leExplosiveBarrel.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "EXPLOSIVE BARREL";
                break;
            case "fireTrap":
                currentSelectedObject = GameData.LevelEditorObjects.fireTrap;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leFireTrap.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "FIRE TRAP";
                break;
            case "floorSpikes":
                currentSelectedObject = GameData.LevelEditorObjects.floorSpikes;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leFloorSpikes.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "FLOOR SPIKES";
                break;
            case "pushBlock":
                currentSelectedObject = GameData.LevelEditorObjects.pushBlock;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.lePushBlock.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "PUSH BLOCK";
                break;
            case "rockCrusher":
                currentSelectedObject = GameData.LevelEditorObjects.rockCrusher;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leRockCrusher.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "ROCK CRUSHER";
                break;
            case "katanaPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.katanaPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leKatanaPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "KATANA";
                break;
            case "pistolBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.pistolBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.lePistolBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "PISTOL BULLET";
                break;
            case "arrowBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.arrowBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leArrowBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "ARROW BULLET";
                break;
            case "bounceBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.bounceBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leBounceBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "BOUNCE BULLET";
                break;
            case "discBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.discBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leDiscBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "DISC BULLET";
                break;
            case "grenadeBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.grenadeBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leGrenadeBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "GRENADE BULLET";
                break;
            case "mineBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.mineBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leMineBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "MINE BULLET";
                break;
            case "rocketBulletPickUp":
                currentSelectedObject = GameData.LevelEditorObjects.rocketBulletPickUp;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                UpdateCursorCollisionBoxSize(objects.leRocketBulletPickUp.GetComponent<LevelEditorObject>().objectSize);
                objectNameText.text = "ROCKET BULLET";
                break;
            // Unknown or empty keys clear the selection and restore the 1x1x1 footprint; only a
            // non-empty unknown key is logged.
            default:
                currentSelectedObject = GameData.LevelEditorObjects._;
                checkIfGrounded = false;
                checkForCollisions = false;
                isPositionEmpty = true;
                cursorMesh.material = cursorMeshMaterial[0];
                UpdateCursorCollisionBoxSize(new Vector3(1f, 1f, 1f));
                objectNameText.text = string.Empty;

                if (newObjectName != string.Empty)
                {
                    Debug.LogError("This object was not found: " + newObjectName);
                }
                break;
        }

        // A larger footprint can put corners outside the level at the current pose, in which case
        // the cursor goes back to its home pose.
        if (!IsCursorInTheLevel())
        {
            ResetCursorPosRot();
        }

        // The preview starts from the placeable material, then the two checks below repaint it if
        // the spot fails either test.
        cursorMesh.material = cursorMeshMaterial[0];
        IsCursorGrounded();
        CheckCursorCollisions();

        // Choosing an object also closes the menu, with the same 0.1 s delay as MenuContinue.
        UpdatePlayerUIControls(false);
        Invoke("DelayMenuExit", 0.1f);
    }

    /// <summary>
    /// Overlap test for an already placed object, using the same half-height lift as the cursor
    /// box. The object's own collider is expected inside its box, so one hit means clear and two or
    /// more mean contact: a crate alone gives 1 hit and false, a crate whose box reaches a wall
    /// gives 2 and true.
    /// </summary>
    bool IsObjectColliding(Vector3 objPos, Quaternion objRot, Vector3 objCollisionBox)
    {
        Vector3 offset = objCollisionBox / 2f;
        offset.x = 0f;
        offset.z = 0f;

        Collider[] hitColliders = Physics.OverlapBox(objPos + offset, objCollisionBox / 2f, objRot, layerMaskLevelEditorObjects);

        if (hitColliders.Length > 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The four-corner ground test of IsCursorGrounded applied to a placed object's transform,
    /// taking half sizes directly; it changes no flags or materials.
    /// </summary>
    bool IsObjectGrounded(Transform obj, Vector3 objCollisionRaycastSize)
    {
        if (!Physics.Raycast(obj.position + Vector3.up + obj.TransformDirection(new Vector3(-objCollisionRaycastSize.x, 0f, -objCollisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded) ||
        !Physics.Raycast(obj.position + Vector3.up + obj.TransformDirection(new Vector3(objCollisionRaycastSize.x, 0f, -objCollisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded) ||
        !Physics.Raycast(obj.position + Vector3.up + obj.TransformDirection(new Vector3(-objCollisionRaycastSize.x, 0f, objCollisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded) ||
        !Physics.Raycast(obj.position + Vector3.up + obj.TransformDirection(new Vector3(objCollisionRaycastSize.x, 0f, objCollisionRaycastSize.z)), -Vector3.up, 1.1f, layerMaskGrounded))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes any spawn that now overlaps another editor object or has lost ground under a corner,
    /// then refreshes both spawn flags from numberOfSpawns. Runs after every placement and after
    /// every deletion that hits something; with four spawns, deleting the ground under one drops
    /// the count to 3 and clears fourSpawnPositionsCreated.
    /// </summary>
    void CheckSpawns()
    {
        for (int i = objectsList.Count - 1; i >= 0; i--)
        {
            GameData.LevelEditorObjects objType = objectsList[i].GetComponent<LevelEditorObject>().objectType;

            if (objType == GameData.LevelEditorObjects.spawn)
            {
                // Half of objectSize gives the corner offsets, matching what collisionRaycastSize
                // is for the cursor.
                if (IsObjectColliding(objectsList[i].transform.position, objectsList[i].transform.rotation, objectsList[i].GetComponent<LevelEditorObject>().objectSize) ||
                        !IsObjectGrounded(objectsList[i].transform, objectsList[i].GetComponent<LevelEditorObject>().objectSize / 2f))
                {
                    GameObject go = objectsList[i];
                    objectsList.Remove(go);
                    Destroy(go);
                    numberOfSpawns--;
                }
            }
        }

        // The flags are recomputed from the counter, not from the list, so they are only as
        // accurate as numberOfSpawns.
        if (numberOfSpawns >= 1)
        {
            oneSpawnPositionCreated = true;
        }
        else
        {
            oneSpawnPositionCreated = false;
        }

        if (numberOfSpawns >= 4)
        {
            fourSpawnPositionsCreated = true;
        }
        else
        {
            fourSpawnPositionsCreated = false;
        }
    }

    /// <summary>
    /// Starts a play test: each editor object gets a play-mode copy at the same pose under
    /// levelObjectsParent, named by GetLevelObjectName, and is then hidden rather than destroyed so
    /// StopPlayingLevel can bring it back. After the copies exist, a player is placed at the first
    /// spawn copy, gameplay input is enabled and the cursor is hidden.
    /// </summary>
    public void PlayLevel()
    {
        for (int i = objectsList.Count - 1; i >= 0; i--)
        {
            GameObject go = null;
            // The pose is read from the editor object and given unchanged to its copy.
            Vector3 position = objectsList[i].transform.position;
            Quaternion rotation = objectsList[i].transform.rotation;

            // A type with no case leaves go null, so no copy is made but the editor object is
            // still hidden.
            switch (objectsList[i].GetComponent<LevelEditorObject>().objectType)
            {
                // The spawn copy is what GetSpawnPosition later finds by its SpawnPosition tag.
                case GameData.LevelEditorObjects.spawn:
                    go = Instantiate(objects.lSpawn, position, rotation);
                    break;
                case GameData.LevelEditorObjects.groundLarge:
                    go = Instantiate(objects.lGroundLarge, position, rotation);
                    break;
                case GameData.LevelEditorObjects.groundSmall:
                    go = Instantiate(objects.lGroundSmall, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stairsLarge:
                    go = Instantiate(objects.lStairsLarge, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stairsSmall:
                    go = Instantiate(objects.lStairsSmall, position, rotation);
                    break;
                case GameData.LevelEditorObjects.barricade:
                    go = Instantiate(objects.lBarricade, position, rotation);
                    break;
                case GameData.LevelEditorObjects.barrier:
                    go = Instantiate(objects.lBarrier, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalBeam:
                    go = Instantiate(objects.lMetalBeam, position, rotation);
                    break;
                case GameData.LevelEditorObjects.concreteWallHighLong:
                    go = Instantiate(objects.lConcreteWallHighLong, position, rotation);
                    break;
                case GameData.LevelEditorObjects.concreteWallHighSingle:
                    go = Instantiate(objects.lConcreteWallHighSingle, position, rotation);
                    break;
                case GameData.LevelEditorObjects.concreteWallLowLong:
                    go = Instantiate(objects.lConcreteWallLowLong, position, rotation);
                    break;
                case GameData.LevelEditorObjects.concreteWallLowSingle:
                    go = Instantiate(objects.lConcreteWallLowSingle, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalWallHighLong:
                    go = Instantiate(objects.lMetalWallHighLong, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalWallHighSingle1:
                    go = Instantiate(objects.lMetalWallHighSingle1, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalWallHighSingle2:
                    go = Instantiate(objects.lMetalWallHighSingle2, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalWallLowLong:
                    go = Instantiate(objects.lMetalWallLowLong, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalWallLowSingle:
                    go = Instantiate(objects.lMetalWallLowSingle, position, rotation);
                    break;
                case GameData.LevelEditorObjects.tubeFixed:
                    go = Instantiate(objects.lTubeFixed, position, rotation);
                    break;
                case GameData.LevelEditorObjects.tubeLoose:
                    go = Instantiate(objects.lTubeLoose, position, rotation);
                    break;
                case GameData.LevelEditorObjects.undergroundPipeLarge:
                    go = Instantiate(objects.lUndergroundPipeLarge, position, rotation);
                    break;
                case GameData.LevelEditorObjects.undergroundPipeSmall:
                    go = Instantiate(objects.lUndergroundPipeSmall, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalFenceStraight:
                    go = Instantiate(objects.lMetalFenceStraight, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalFenceCorner:
                    go = Instantiate(objects.lMetalFenceCorner, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stoneFenceStraight:
                    go = Instantiate(objects.lStoneFenceStraight, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stoneFenceCorner:
                    go = Instantiate(objects.lStoneFenceCorner, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stoneFenceEnd:
                    go = Instantiate(objects.lStoneFenceEnd, position, rotation);
                    break;
                case GameData.LevelEditorObjects.woodenFenceStraight:
                    go = Instantiate(objects.lWoodenFenceStraight, position, rotation);
                    break;
                case GameData.LevelEditorObjects.woodenFenceCorner:
                    go = Instantiate(objects.lWoodenFenceCorner, position, rotation);
                    break;
                case GameData.LevelEditorObjects.woodenSpikedFenceStraight:
                    go = Instantiate(objects.lWoodenSpikedFenceStraight, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stonePillarLarge:
                    go = Instantiate(objects.lStonePillarLarge, position, rotation);
                    break;
                case GameData.LevelEditorObjects.stonePillarSmall:
                    go = Instantiate(objects.lStonePillarSmall, position, rotation);
                    break;
                case GameData.LevelEditorObjects.debrisRocksLarge:
                    go = Instantiate(objects.lDebrisRocksLarge, position, rotation);
                    break;
                case GameData.LevelEditorObjects.debrisRocksSmall:
                    go = Instantiate(objects.lDebrisRocksSmall, position, rotation);
                    break;
                case GameData.LevelEditorObjects.coneTree:
                    go = Instantiate(objects.lConeTree, position, rotation);
                    break;
                case GameData.LevelEditorObjects.cubeTree:
                    go = Instantiate(objects.lCubeTree, position, rotation);
                    break;
                case GameData.LevelEditorObjects.pineTree:
                    go = Instantiate(objects.lPineTree, position, rotation);
                    break;
                case GameData.LevelEditorObjects.willowTree:
                    go = Instantiate(objects.lWillowTree, position, rotation);
                    break;
                case GameData.LevelEditorObjects.treeTrunk:
                    go = Instantiate(objects.lTreeTrunk, position, rotation);
                    break;
                case GameData.LevelEditorObjects.bench:
                    go = Instantiate(objects.lBench, position, rotation);
                    break;
                case GameData.LevelEditorObjects.bin:
                    go = Instantiate(objects.lBin, position, rotation);
                    break;
                case GameData.LevelEditorObjects.bucket:
                    go = Instantiate(objects.lBucket, position, rotation);
                    break;
                case GameData.LevelEditorObjects.chair:
                    go = Instantiate(objects.lChair, position, rotation);
                    break;
                case GameData.LevelEditorObjects.shoeRack:
                    go = Instantiate(objects.lShoeRack, position, rotation);
                    break;
                case GameData.LevelEditorObjects.woodenDummy:
                    go = Instantiate(objects.lWoodenDummy, position, rotation);
                    break;
                case GameData.LevelEditorObjects.shrine:
                    go = Instantiate(objects.lShrine, position, rotation);
                    break;
                case GameData.LevelEditorObjects.crateLarge:
                    go = Instantiate(objects.lCrateLarge, position, rotation);
                    break;
                case GameData.LevelEditorObjects.crateSmall:
                    go = Instantiate(objects.lCrateSmall, position, rotation);
                    break;
                case GameData.LevelEditorObjects.generator:
                    go = Instantiate(objects.lGenerator, position, rotation);
                    break;
                case GameData.LevelEditorObjects.girder:
                    go = Instantiate(objects.lGirder, position, rotation);
                    break;
                case GameData.LevelEditorObjects.metalPillar:
                    go = Instantiate(objects.lMetalPillar, position, rotation);
                    break;
                case GameData.LevelEditorObjects.lightStickLong:
                    go = Instantiate(objects.lLightStickLong, position, rotation);
                    break;
                case GameData.LevelEditorObjects.lightStickShort:
                    go = Instantiate(objects.lLightStickShort, position, rotation);
                    break;
                case GameData.LevelEditorObjects.boulder:
                    go = Instantiate(objects.lBoulder, position, rotation);
                    break;
                case GameData.LevelEditorObjects.bush:
                    go = Instantiate(objects.lBush, position, rotation);
                    break;
                case GameData.LevelEditorObjects.arrowStatue:
                    go = Instantiate(objects.lArrowStatue, position, rotation);
                    break;
                case GameData.LevelEditorObjects.bearTrap:
                    go = Instantiate(objects.lBearTrap, position, rotation);
                    break;
                case GameData.LevelEditorObjects.explosiveBarrel:
                    go = Instantiate(objects.lExplosiveBarrel, position, rotation);
                    break;
                case GameData.LevelEditorObjects.fireTrap:
                    go = Instantiate(objects.lFireTrap, position, rotation);
                    break;
                case GameData.LevelEditorObjects.floorSpikes:
                    go = Instantiate(objects.lFloorSpikes, position, rotation);
                    break;
                case GameData.LevelEditorObjects.pushBlock:
                    go = Instantiate(objects.lPushBlock, position, rotation, ObjectPooler.instance.pooledObjects);
                    break;
                case GameData.LevelEditorObjects.rockCrusher:
                    go = Instantiate(objects.lRockCrusher, position, rotation);
                    break;
                case GameData.LevelEditorObjects.katanaPickUp:
                    go = Instantiate(objects.lKatanaPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.pistolBulletPickUp:
                    go = Instantiate(objects.lPistolBulletPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.arrowBulletPickUp:
                    go = Instantiate(objects.lArrowBulletPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.bounceBulletPickUp:
                    go = Instantiate(objects.lBounceBulletPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.discBulletPickUp:
                    go = Instantiate(objects.lDiscBulletPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.grenadeBulletPickUp:
                    go = Instantiate(objects.lGrenadeBulletPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.mineBulletPickUp:
                    go = Instantiate(objects.lMineBulletPickUp, position, rotation);
                    break;
                case GameData.LevelEditorObjects.rocketBulletPickUp:
                    go = Instantiate(objects.lRocketBulletPickUp, position, rotation);
                    break;
                default:
                    break;
            }

            if (go != null)
            {
                // Copies take the display name, not the name the editor object may have been
                // loaded with.
                go.name = GetLevelObjectName(objectsList[i].GetComponent<LevelEditorObject>().objectType);
                go.transform.SetParent(levelObjectsParent);
            }
            objectsList[i].SetActive(false);
        }

        // Must follow the loop: GetSpawnPosition looks for the spawn among the copies just
        // parented under levelObjectsParent.
        CreatePlayer();

        // Switching isTesting sends Update to its testing branch, where only the menu button is
        // read.
        isTesting = true;
        inMenu = false;
        UpdatePlayerGameplayControls(true);
        UpdateCursorVisibility(false);
    }

    /// <summary>
    /// Ends a play test by undoing PlayLevel: pooled objects are deactivated, every play copy is
    /// destroyed, the hidden editor objects are shown again and the camera returns to the cursor.
    /// Time scale returns to 1 even if a hit effect left it at 0.15, and gameplay input is switched
    /// off.
    /// </summary>
    public void StopPlayingLevel()
    {
        ObjectPooler.instance.DeactivateAllPooledObjects();

        // Destroy takes effect at the end of the frame, so the copies remain children of
        // levelObjectsParent until then.
        for (int i = levelObjectsParent.childCount - 1; i >= 0; i--)
        {
            Destroy(levelObjectsParent.GetChild(i).gameObject);
        }

        // Reactivating every entry restores exactly the set PlayLevel hid, since objectsList is
        // not changed during a test by anything in this class.
        for (int i = objectsList.Count - 1; i >= 0; i--)
        {
            objectsList[i].SetActive(true);
        }

        // The camera goes back to following the cursor, as DelaySetup first arranged.
        CameraController.instance.UpdateCameraType(GameData.CameraType.levelEditor, cursorLE.transform);

        Time.timeScale = 1f;

        isTesting = false;
        inMenu = false;
        UpdatePlayerGameplayControls(false);
        UpdateCursorVisibility(true);
    }

    /// <summary>
    /// Takes player 0 from the pool, moves it onto the first spawn copy and activates it before
    /// resetting it. Any pending delayed call of this method is cancelled first, so a queued call
    /// cannot place the player a second time.
    /// </summary>
    public void CreatePlayer()
    {
        CancelInvoke("CreatePlayer");

        Transform spawnPosition = GetSpawnPosition();

        GameObject pPlayer = ObjectPooler.instance.GetPlayer(0);
        pPlayer.transform.position = spawnPosition.position;
        pPlayer.transform.rotation = spawnPosition.rotation;
        pPlayer.SetActive(true);
        pPlayer.GetComponent<PlayerController>().ResetPlayer(0, 0);
    }

    /// <summary>
    /// Returns the first child of levelObjectsParent tagged SpawnPosition, so the play-mode spawn
    /// prefab's root must carry that tag. With no spawn copy it logs an error and returns this
    /// component's own transform, putting the player at this GameObject's pose.
    /// </summary>
    Transform GetSpawnPosition()
    {
        for (int i = 0; i < levelObjectsParent.childCount; i++)
        {
            if (levelObjectsParent.GetChild(i).CompareTag("SpawnPosition"))
            {
                return levelObjectsParent.GetChild(i);
            }
        }

        Debug.LogError("This code should not be reached");
        return this.transform;
    }

    /// <summary>
    /// Clears the placed objects, reloads the saved records and rebuilds the editor from them, then
    /// sets both spawn flags. The counters are only incremented here, so they must be zero
    /// beforehand, as Start makes them; loaded objects skip the overlap and ground tests, so a
    /// saved layout comes back exactly as stored.
    /// </summary>
    void LoadLevelEditorData()
    {
        // Destroy is deferred to the end of the frame, but the list is cleared at once, so the old
        // objects leave objectsList immediately.
        foreach (GameObject go in objectsList)
        {
            Destroy(go);
        }

        objectsList.Clear();

        // Must run before the loop, which reads the list LoadData fills.
        data.LoadData();

        for (int i = 0; i < data.objectList.databaseList.Count; i++)
        {
            LoadLevelEditorObjects(data.objectList.databaseList[i]);
        }

        if (numberOfSpawns >= 1)
        {
            oneSpawnPositionCreated = true;
        }
        else
        {
            oneSpawnPositionCreated = false;
        }

        if (numberOfSpawns >= 4)
        {
            fourSpawnPositionsCreated = true;
        }
        else
        {
            fourSpawnPositionsCreated = false;
        }
    }

    /// <summary>
    /// Rebuilds one record: the pose comes from stored Euler angles, the type picks the edit-mode
    /// prefab and counter as CreateObject does, and the object keeps the stored name. A record of
    /// type _ is not an object; it carries the level name written by SaveLevelEditorData.
    /// </summary>
    void LoadLevelEditorObjects(LevelEditorObjectData newObject)
    {
        GameObject go = null;
        Vector3 position = new Vector3(newObject.posX, newObject.posY, newObject.posZ);
        // Quaternion.Euler reverses the eulerAngles that SaveLevelEditorData stored, so the
        // rotation survives a save and load.
        Quaternion rotation = Quaternion.Euler(newObject.rotX, newObject.rotY, newObject.rotZ);

        switch (newObject.objectType)
        {
            case GameData.LevelEditorObjects.spawn:
                go = Instantiate(objects.leSpawn, position, rotation);
                numberOfSpawns++;
                break;
            case GameData.LevelEditorObjects.groundLarge:
                go = Instantiate(objects.leGroundLarge, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.groundSmall:
                go = Instantiate(objects.leGroundSmall, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stairsLarge:
                go = Instantiate(objects.leStairsLarge, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stairsSmall:
                go = Instantiate(objects.leStairsSmall, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.barricade:
                go = Instantiate(objects.leBarricade, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.barrier:
                go = Instantiate(objects.leBarrier, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalBeam:
                go = Instantiate(objects.leMetalBeam, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallHighLong:
                go = Instantiate(objects.leConcreteWallHighLong, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallHighSingle:
                go = Instantiate(objects.leConcreteWallHighSingle, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallLowLong:
                go = Instantiate(objects.leConcreteWallLowLong, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.concreteWallLowSingle:
                go = Instantiate(objects.leConcreteWallLowSingle, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallHighLong:
                go = Instantiate(objects.leMetalWallHighLong, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle1:
                go = Instantiate(objects.leMetalWallHighSingle1, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle2:
                go = Instantiate(objects.leMetalWallHighSingle2, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallLowLong:
                go = Instantiate(objects.leMetalWallLowLong, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalWallLowSingle:
                go = Instantiate(objects.leMetalWallLowSingle, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.tubeFixed:
                go = Instantiate(objects.leTubeFixed, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.tubeLoose:
                go = Instantiate(objects.leTubeLoose, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.undergroundPipeLarge:
                go = Instantiate(objects.leUndergroundPipeLarge, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.undergroundPipeSmall:
                go = Instantiate(objects.leUndergroundPipeSmall, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalFenceStraight:
                go = Instantiate(objects.leMetalFenceStraight, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalFenceCorner:
                go = Instantiate(objects.leMetalFenceCorner, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stoneFenceStraight:
                go = Instantiate(objects.leStoneFenceStraight, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stoneFenceCorner:
                go = Instantiate(objects.leStoneFenceCorner, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stoneFenceEnd:
                go = Instantiate(objects.leStoneFenceEnd, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenFenceStraight:
                go = Instantiate(objects.leWoodenFenceStraight, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenFenceCorner:
                go = Instantiate(objects.leWoodenFenceCorner, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenSpikedFenceStraight:
                go = Instantiate(objects.leWoodenSpikedFenceStraight, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stonePillarLarge:
                go = Instantiate(objects.leStonePillarLarge, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.stonePillarSmall:
                go = Instantiate(objects.leStonePillarSmall, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.debrisRocksLarge:
                go = Instantiate(objects.leDebrisRocksLarge, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.debrisRocksSmall:
                go = Instantiate(objects.leDebrisRocksSmall, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.coneTree:
                go = Instantiate(objects.leConeTree, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.cubeTree:
                go = Instantiate(objects.leCubeTree, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.pineTree:
                go = Instantiate(objects.lePineTree, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.willowTree:
                go = Instantiate(objects.leWillowTree, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.treeTrunk:
                go = Instantiate(objects.leTreeTrunk, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bench:
                go = Instantiate(objects.leBench, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bin:
                go = Instantiate(objects.leBin, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bucket:
                go = Instantiate(objects.leBucket, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.chair:
                go = Instantiate(objects.leChair, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.shoeRack:
                go = Instantiate(objects.leShoeRack, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.woodenDummy:
                go = Instantiate(objects.leWoodenDummy, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.shrine:
                go = Instantiate(objects.leShrine, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.crateLarge:
                go = Instantiate(objects.leCrateLarge, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.crateSmall:
                go = Instantiate(objects.leCrateSmall, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.generator:
                go = Instantiate(objects.leGenerator, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.girder:
                go = Instantiate(objects.leGirder, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.metalPillar:
                go = Instantiate(objects.leMetalPillar, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.lightStickLong:
                go = Instantiate(objects.leLightStickLong, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.lightStickShort:
                go = Instantiate(objects.leLightStickShort, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.boulder:
                go = Instantiate(objects.leBoulder, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.bush:
                go = Instantiate(objects.leBush, position, rotation);
                numberOfProps++;
                break;
            case GameData.LevelEditorObjects.arrowStatue:
                go = Instantiate(objects.leArrowStatue, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.bearTrap:
                go = Instantiate(objects.leBearTrap, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.explosiveBarrel:
                go = Instantiate(objects.leExplosiveBarrel, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.fireTrap:
                go = Instantiate(objects.leFireTrap, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.floorSpikes:
                go = Instantiate(objects.leFloorSpikes, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.pushBlock:
                go = Instantiate(objects.lePushBlock, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.rockCrusher:
                go = Instantiate(objects.leRockCrusher, position, rotation);
                numberOfTraps++;
                break;
            case GameData.LevelEditorObjects.katanaPickUp:
                go = Instantiate(objects.leKatanaPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.pistolBulletPickUp:
                go = Instantiate(objects.lePistolBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.arrowBulletPickUp:
                go = Instantiate(objects.leArrowBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.bounceBulletPickUp:
                go = Instantiate(objects.leBounceBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.discBulletPickUp:
                go = Instantiate(objects.leDiscBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.grenadeBulletPickUp:
                go = Instantiate(objects.leGrenadeBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.mineBulletPickUp:
                go = Instantiate(objects.leMineBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            case GameData.LevelEditorObjects.rocketBulletPickUp:
                go = Instantiate(objects.leRocketBulletPickUp, position, rotation);
                numberOfWeapons++;
                break;
            // The level name record sets GameData.customLevelNameLE, which the next save writes
            // back out.
            case GameData.LevelEditorObjects._:
                GameData.customLevelNameLE = newObject.name;
                break;
            default:
                Debug.LogError("Trying to create a level editor object that does not exist");
                break;
        }

        // Name records and unknown types create nothing and never enter objectsList or the
        // counters.
        if (go != null)
        {
            go.name = newObject.name;
            go.transform.SetParent(objectsParent);
            objectsList.Add(go);
        }
    }

    /// <summary>
    /// Rewrites the whole record list from objectsList, in list order, then appends one record of
    /// type _ holding the level name with a zero pose. LoadLevelEditorObjects reverses each step,
    /// and after SaveData a screenshot of the current main camera view is written as a PNG.
    /// </summary>
    public void SaveLevelEditorData()
    {
        // Clearing first means the list holds only the current layout when SaveData runs.
        data.objectList.databaseList.Clear();

        for (int i = 0; i < objectsList.Count; i++)
        {
            LevelEditorObjectData newObject = new LevelEditorObjectData();
            // Saved names are the display names, so a loaded object's GameObject name becomes that
            // display name.
            newObject.name = GetLevelObjectName(objectsList[i].GetComponent<LevelEditorObject>().objectType);
            newObject.objectType = objectsList[i].GetComponent<LevelEditorObject>().objectType;
            newObject.posX = objectsList[i].transform.position.x;
            newObject.posY = objectsList[i].transform.position.y;
            newObject.posZ = objectsList[i].transform.position.z;
            newObject.rotX = objectsList[i].transform.eulerAngles.x;
            newObject.rotY = objectsList[i].transform.eulerAngles.y;
            newObject.rotZ = objectsList[i].transform.eulerAngles.z;

            data.objectList.databaseList.Add(newObject);
        }

        // The trailing record uses type _ so the loader can tell it apart from placed objects; its
        // position and rotation are unused.
        LevelEditorObjectData levelNameData = new LevelEditorObjectData();
        levelNameData.name = GameData.customLevelNameLE;
        levelNameData.objectType = GameData.LevelEditorObjects._;
        levelNameData.posX = 0f;
        levelNameData.posY = 0f;
        levelNameData.posZ = 0f;
        levelNameData.rotX = 0f;
        levelNameData.rotY = 0f;
        levelNameData.rotZ = 0f;
        data.objectList.databaseList.Add(levelNameData);

        data.SaveData();

        CaptureLevelScreenshot();
    }

    /// <summary>
    /// Renders the main camera once into a 480x270 render texture with a 24-bit depth buffer and
    /// copies the pixels into a texture. The temporary textures are destroyed once the PNG bytes
    /// exist.
    /// </summary>
    void CaptureLevelScreenshot()
    {
        int captureWidth = 480;
        int captureHeight = 270;

        // The camera renders into this texture only for the single Render call below, then goes
        // back to screen output.
        RenderTexture tempRT = new RenderTexture(captureWidth, captureHeight, 24);
        Camera.main.targetTexture = tempRT;
        Texture2D newTexture = new Texture2D(captureWidth, captureHeight, TextureFormat.ARGB32, false);
        Camera.main.Render();
        RenderTexture.active = tempRT;
        // ReadPixels copies from RenderTexture.active, so the active target is set first and reset
        // to null afterwards.
        newTexture.ReadPixels(new Rect(0, 0, captureWidth, captureHeight), 0, 0);
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(tempRT);

        byte[] byte_texture = newTexture.EncodeToPNG();
        Destroy(newTexture);
        // Path is Application.dataPath, then User, Levels and User folders, then
        // GameData.customFileNameLE with a .png extension; File.WriteAllBytes replaces any file of
        // that name and throws if the folder does not exist.
        string path = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + GameData.customFileNameLE + ".png";
        System.IO.File.WriteAllBytes(path, byte_texture);
    }

    /// <summary>
    /// Display name for a type, used to name play-mode copies and saved records. Any type without a
    /// case, including _, logs an error and yields an empty string.
    /// </summary>
    string GetLevelObjectName(GameData.LevelEditorObjects newObjectType)
    {
        string objectName = string.Empty;

        switch (newObjectType)
        {
            case GameData.LevelEditorObjects.spawn:
                objectName = "Spawn";
                break;
            case GameData.LevelEditorObjects.groundLarge:
                objectName = "Ground - Large";
                break;
            case GameData.LevelEditorObjects.groundSmall:
                objectName = "Ground - Small";
                break;
            case GameData.LevelEditorObjects.stairsLarge:
                objectName = "Stairs - Large";
                break;
            case GameData.LevelEditorObjects.stairsSmall:
                objectName = "Stairs - Small";
                break;
            case GameData.LevelEditorObjects.barricade:
                objectName = "Barricade";
                break;
            case GameData.LevelEditorObjects.barrier:
                objectName = "Barrier";
                break;
            case GameData.LevelEditorObjects.metalBeam:
                objectName = "Metal Beam";
                break;
            case GameData.LevelEditorObjects.concreteWallHighLong:
                objectName = "Concrete Wall - High and Long";
                break;
            case GameData.LevelEditorObjects.concreteWallHighSingle:
                objectName = "Concrete Wall - High and Single";
                break;
            case GameData.LevelEditorObjects.concreteWallLowLong:
                objectName = "Concrete Wall - Low and Long";
                break;
            case GameData.LevelEditorObjects.concreteWallLowSingle:
                objectName = "Concrete Wall - Low and Single";
                break;
            case GameData.LevelEditorObjects.metalWallHighLong:
                objectName = "Metal Wall - High and Long";
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle1:
                objectName = "Metal Wall - High and Single 1";
                break;
            case GameData.LevelEditorObjects.metalWallHighSingle2:
                objectName = "Metal Wall - High and Single 2";
                break;
            case GameData.LevelEditorObjects.metalWallLowLong:
                objectName = "Metal Wall - Low and Long";
                break;
            case GameData.LevelEditorObjects.metalWallLowSingle:
                objectName = "Metal Wall - Low and Single";
                break;
            case GameData.LevelEditorObjects.tubeFixed:
                objectName = "Tube - Fixed";
                break;
            case GameData.LevelEditorObjects.tubeLoose:
                objectName = "Tube - Loose";
                break;
            case GameData.LevelEditorObjects.undergroundPipeLarge:
                objectName = "Underground Pipe - Large";
                break;
            case GameData.LevelEditorObjects.undergroundPipeSmall:
                objectName = "Underground Pipe - Small";
                break;
            case GameData.LevelEditorObjects.metalFenceStraight:
                objectName = "Metal Fence - Straight";
                break;
            case GameData.LevelEditorObjects.metalFenceCorner:
                objectName = "Metal Fence - Corner";
                break;
            case GameData.LevelEditorObjects.stoneFenceStraight:
                objectName = "Stone Fence - Straight";
                break;
            case GameData.LevelEditorObjects.stoneFenceCorner:
                objectName = "Stone Fence - Corner";
                break;
            case GameData.LevelEditorObjects.stoneFenceEnd:
                objectName = "Stone Fence - End";
                break;
            case GameData.LevelEditorObjects.woodenFenceStraight:
                objectName = "Wooden Fence - Straight";
                break;
            case GameData.LevelEditorObjects.woodenFenceCorner:
                objectName = "Wooden Fence - Corner";
                break;
            case GameData.LevelEditorObjects.woodenSpikedFenceStraight:
                objectName = "Wooden Spiked Fence - Straight";
                break;
            case GameData.LevelEditorObjects.stonePillarLarge:
                objectName = "Stone Pillar - Large";
                break;
            case GameData.LevelEditorObjects.stonePillarSmall:
                objectName = "Stone Pillar - Small";
                break;
            case GameData.LevelEditorObjects.debrisRocksLarge:
                objectName = "Debris Rocks - Large";
                break;
            case GameData.LevelEditorObjects.debrisRocksSmall:
                objectName = "Debris Rocks - Small";
                break;
            case GameData.LevelEditorObjects.coneTree:
                objectName = "Cone Tree";
                break;
            case GameData.LevelEditorObjects.cubeTree:
                objectName = "Cube Tree";
                break;
            case GameData.LevelEditorObjects.pineTree:
                objectName = "Pine Tree";
                break;
            case GameData.LevelEditorObjects.willowTree:
                objectName = "Willow Tree";
                break;
            case GameData.LevelEditorObjects.treeTrunk:
                objectName = "Tree Trunk";
                break;
            case GameData.LevelEditorObjects.bench:
                objectName = "Bench";
                break;
            case GameData.LevelEditorObjects.bin:
                objectName = "Bin";
                break;
            case GameData.LevelEditorObjects.bucket:
                objectName = "Bucket";
                break;
            case GameData.LevelEditorObjects.chair:
                objectName = "Chair";
                break;
            case GameData.LevelEditorObjects.shoeRack:
                objectName = "Shoe Rack";
                break;
            case GameData.LevelEditorObjects.woodenDummy:
                objectName = "Wooden Dummy";
                break;
            case GameData.LevelEditorObjects.shrine:
                objectName = "Shrine";
                break;
            case GameData.LevelEditorObjects.crateLarge:
                objectName = "Crate - Large";
                break;
            case GameData.LevelEditorObjects.crateSmall:
                objectName = "Crate - Small";
                break;
            case GameData.LevelEditorObjects.generator:
                objectName = "Generator";
                break;
            case GameData.LevelEditorObjects.girder:
                objectName = "Girder";
                break;
            case GameData.LevelEditorObjects.metalPillar:
                objectName = "Metal Pillar";
                break;
            case GameData.LevelEditorObjects.lightStickLong:
                objectName = "Light Stick - Long";
                break;
            case GameData.LevelEditorObjects.lightStickShort:
                objectName = "Light Stick - Tall";
                break;
            case GameData.LevelEditorObjects.boulder:
                objectName = "Boulder";
                break;
            case GameData.LevelEditorObjects.bush:
                objectName = "Bush";
                break;
            case GameData.LevelEditorObjects.arrowStatue:
                objectName = "Arrow Statue";
                break;
            case GameData.LevelEditorObjects.bearTrap:
                objectName = "Bear Trap";
                break;
            case GameData.LevelEditorObjects.explosiveBarrel:
                objectName = "Explosive Barrel";
                break;
            case GameData.LevelEditorObjects.fireTrap:
                objectName = "Fire Trap";
                break;
            case GameData.LevelEditorObjects.floorSpikes:
                objectName = "Floor Spikes";
                break;
            case GameData.LevelEditorObjects.pushBlock:
                objectName = "Push Block";
                break;
            case GameData.LevelEditorObjects.rockCrusher:
                objectName = "Rock Crusher";
                break;
            case GameData.LevelEditorObjects.katanaPickUp:
                objectName = "Katana Pick Up";
                break;
            case GameData.LevelEditorObjects.pistolBulletPickUp:
                objectName = "Pistol Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.arrowBulletPickUp:
                objectName = "Arrow Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.bounceBulletPickUp:
                objectName = "Bounce Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.discBulletPickUp:
                objectName = "Disc Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.grenadeBulletPickUp:
                objectName = "Grenade Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.mineBulletPickUp:
                objectName = "Mine Bullet Pick Up";
                break;
            case GameData.LevelEditorObjects.rocketBulletPickUp:
                objectName = "Rocket Bullet Pick Up";
                break;
            default:
                Debug.LogError("This code should not be reached");
                break;
        }

        return objectName;
    }

    /// <summary>
    /// One-second cross-fade to the music and effects snapshots picked by the saved volume levels;
    /// both values must be valid indices into their arrays.
    /// </summary>
    public void FadeMusicIn()
    {
        musicAudioSnapshots[GameData.musicVolume].TransitionTo(1f);
        sfxAudioSnapshots[GameData.sfxVolume].TransitionTo(1f);
    }

    /// <summary>
    /// One-second fade to the master silent snapshot, with effects moved to the first effects
    /// snapshot.
    /// </summary>
    public void FadeMusicOut()
    {
        masterSilentAudioSnapshot.TransitionTo(1f);
        sfxAudioSnapshots[0].TransitionTo(1f);
    }

    /// <summary>
    /// The same snapshots as FadeMusicIn but over 0.1 s, so the saved volume levels take effect
    /// almost at once when a menu closes.
    /// </summary>
    void UpdateAudioVolume()
    {
        musicAudioSnapshots[GameData.musicVolume].TransitionTo(0.1f);
        sfxAudioSnapshots[GameData.sfxVolume].TransitionTo(0.1f);
    }

    /// <summary>
    /// Takes a pooled blood effect, places it and tints it before activating it. A player uses its
    /// character's color and an enemy uses ragdoll color 13; anything else uses 10 in multiplayer
    /// survival or in minigames melee with team -4, 12 in singleplayer, and its character's color
    /// otherwise.
    /// </summary>
    public void CreateBloodParticles(Vector3 newPosition, Quaternion newRotation, bool isPlayer, bool isEnemy, int characterNumber, int teamNumber)
    {
        GameObject go = ObjectPooler.instance.GetBloodParticle();
        go.transform.position = newPosition;
        go.transform.rotation = newRotation;

        Color color = Color.black;

        if (isPlayer)
        {
            // characterNumber indexes GameData.characterColorNumber, so it must be a valid index
            // whenever a player or the final fallback branch is reached.
            color = GameData.GetRagdollColor(GameData.characterColorNumber[characterNumber]);
        }
        else if (isEnemy)
        {
            color = GameData.GetRagdollColor(13);
        }
        else
        {
            // The team -4 condition applies only to minigames melee; in multiplayer survival every
            // team gets color 10.
            if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival) ||
                (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber == -4))
            {
                color = GameData.GetRagdollColor(10);
            }
            else if (GameData.gameMode == GameData.GameMode.singleplayer)
            {
                color = GameData.GetRagdollColor(12);
            }
            else
            {
                color = GameData.GetRagdollColor(GameData.characterColorNumber[characterNumber]);
            }
        }

        go.GetComponent<BloodParticleColor>().UpdateBloodParticleColor(color);

        // The pixelated effect is added alongside the blood, not in place of it.
        if (GameData.pixelatedDeaths)
        {
            CreatePixelatedEffect(newPosition, newRotation);
        }

        // Activated last, so the effect starts with its final position, rotation and color already
        // set.
        go.SetActive(true);
    }

    /// <summary>
    /// Pooled spark effect moved to the point and activated; its rotation is left as the pooled
    /// object had it.
    /// </summary>
    public void CreateSparkParticles(Vector3 newPosition)
    {
        GameObject go = ObjectPooler.instance.GetSparkParticle();
        go.transform.position = newPosition;
        go.SetActive(true);
    }

    /// <summary>
    /// Like the spark effect, but the hit rotation is also applied.
    /// </summary>
    public void CreateBulletHitParticles(Vector3 newPosition, Quaternion newRotation)
    {
        GameObject go = ObjectPooler.instance.GetBulletHitParticle();
        go.transform.position = newPosition;
        go.transform.rotation = newRotation;
        go.SetActive(true);
    }

    /// <summary>
    /// Pooled explosion effect; only its position is set.
    /// </summary>
    public void CreateExplosionParticles(Vector3 newPosition)
    {
        GameObject go = ObjectPooler.instance.GetExplosionParticle();
        go.transform.position = newPosition;
        go.SetActive(true);
    }

    /// <summary>
    /// Slows time to 0.15 and schedules ResetHitEffect. Invoke counts scaled time, so the delay of
    /// 0.12 * 0.15 = 0.018 scaled seconds lasts 0.12 real seconds; cancelling first means a new hit
    /// restarts that window instead of an earlier reset ending it early.
    /// </summary>
    public void HitEffect()
    {
        CancelInvoke("ResetHitEffect");
        Time.timeScale = 0.15f;

        CameraController.instance.ActivateHitEffect(0.15f);

        Invoke("ResetHitEffect", 0.12f * Time.timeScale);
    }

    /// <summary>
    /// Finds props within 2 units of the hit, or 4 when smallHit is false, and forwards the hit
    /// only to colliders tagged LevelProp whose kind is grayGrass, passing a zero vector and this
    /// GameObject.
    /// </summary>
    public void SwordHitAreaEffect(Vector3 newPosition, bool smallHit)
    {
        Collider[] hitColliders;
        if (smallHit)
        {
            hitColliders = Physics.OverlapSphere(newPosition, 2f, layerMaskLevelProps);
        }
        else
        {
            hitColliders = Physics.OverlapSphere(newPosition, 4f, layerMaskLevelProps);
        }

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].CompareTag("LevelProp"))
            {
                if (hitColliders[i].GetComponent<LevelProp>().levelProp == GameData.LevelProps.grayGrass)
                {
                    hitColliders[i].GetComponent<LevelProp>().HitByWeaponAction(Vector3.zero, gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Pooled pixelated effect placed with the same pose as the blood it accompanies.
    /// </summary>
    void CreatePixelatedEffect(Vector3 newPosition, Quaternion newRotation)
    {
        GameObject go = ObjectPooler.instance.GetPixelatedEffect();
        go.transform.position = newPosition;
        go.transform.rotation = newRotation;
        go.SetActive(true);
    }

    /// <summary>
    /// Restores normal time; CancelInvoke also drops any further queued reset.
    /// </summary>
    void ResetHitEffect()
    {
        CancelInvoke("ResetHitEffect");
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Runs 0.1 s after Start and hands the cursor to CameraController as the level-editor camera
    /// target.
    /// </summary>
    void DelaySetup()
    {
        CancelInvoke("DelaySetup");

        CameraController.instance.UpdateCameraType(GameData.CameraType.levelEditor, cursorLE.transform);
    }

    /// <summary>
    /// Ends the menu window; until this runs, Update ignores all editor input.
    /// </summary>
    void DelayMenuExit()
    {
        CancelInvoke("DelayMenuExit");
        inMenu = false;
    }

    /// <summary>
    /// Reopens each gate once its timer exceeds 0.05 s, counting only while the gate is closed. At
    /// 60 fps, about 0.0167 s a frame, the timer reads 0.0167, 0.033, about 0.05 and then goes past
    /// 0.05, so held input steps roughly every fourth or fifth frame.
    /// </summary>
    void UpdateTimers()
    {
        if (!receivePositionInput)
        {
            if (positionInputTimer > 0.05f)
            {
                receivePositionInput = true;
                positionInputTimer = 0f;
            }
            else
            {
                positionInputTimer += Time.deltaTime;
            }
        }

        if (!receiveRotationInput)
        {
            if (rotationInputTimer > 0.05f)
            {
                receiveRotationInput = true;
                rotationInputTimer = 0f;
            }
            else
            {
                rotationInputTimer += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Disables all three controller maps, stores Main in GameData.loadScene and then loads the
    /// scene named Load in single mode, which unloads this one.
    /// </summary>
    public void LoadMainMenu()
    {
        CancelInvoke("LoadMainMenu");
        UpdatePlayerControls(false);
        UpdatePlayerUIControls(false);
        UpdatePlayerGameplayControls(false);
        GameData.loadScene = "Main";
        UnityEngine.SceneManagement.SceneManager.LoadScene("Load", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    /// <summary>
    /// Cancels every pending Invoke on this component, including the delayed menu exit, camera
    /// setup and hit-effect reset.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Clears the static reference only if it still points here, so a newer editor instance that
    /// has already set it is left alone.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
        if (instance == this)
        {
            instance = null;
        }
    }
}
