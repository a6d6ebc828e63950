/*
 * In singleplayer, points an arrow toward the object tagged SingleplayerLevelGoal for five seconds
 * after each Reset, tinted with player one's color. Reset initializes the arrow on first use,
 * fires the animator's reset trigger and schedules Deactivate. LateUpdate rotates the arrow only
 * while it is active. In other game modes, Reset hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class SingleplayerExitArrow : MonoBehaviour
{
    // PUBLIC VARIABLES
    public UICircle circle;
    public DiamondGraph diamond;

    // PRIVATE VARIABLES
    private Animator animComp;
    private bool initArrow;
    private bool active;
    private int resetHash;
    private Vector3 exitPosition;

    // POINT IN THE DIRECTION OF THE SingleplayerLevelGoal OBJECT
    private void LateUpdate()
    {
        if (!active)
        {
            return;
        }
        Quaternion newDirection = Quaternion.LookRotation(exitPosition - transform.position);
        // Only the yaw is kept, so the arrow turns toward the goal without tilting up or down.
        newDirection.eulerAngles = new Vector3(0, newDirection.eulerAngles.y, 0);
        transform.rotation = newDirection;
    }

    // DEACTIVATE
    void Deactivate()
    {
        CancelInvoke();
        active = false;
    }

    // INIT
    void ArrowInit()
    {
        if (!initArrow)
        {
            initArrow = true;
            animComp = GetComponent<Animator>();
            resetHash = Animator.StringToHash("reset");
            // The goal position is read once, at the first Reset, so the arrow keeps aiming at
            // that spot. The scene must contain an object with this tag.
            exitPosition = GameObject.FindGameObjectWithTag("SingleplayerLevelGoal").transform.position;
            circle.color = GameData.GetColor(GameData.characterColorNumber[0]);
            diamond.color = GameData.GetColor(GameData.characterColorNumber[0]);
        }
    }

    // SHOW ARROW
    public void Reset()
    {
        if (GameData.gameMode != GameData.GameMode.singleplayer)
        {
            gameObject.SetActive(false);
            return;
        }
        ArrowInit();
        // Cancelling first means a second Reset within five seconds restarts the full five-second
        // window.
        CancelInvoke();
        active = true;
        animComp.SetTrigger(resetHash);
        Invoke("Deactivate", 5);
    }

    // CANCEL INVOKING WHEN SCENE IS CHANGED
    void OnDisable()
    {
        // Disabling drops the pending Deactivate, but active keeps its value.
        CancelInvoke();
    }
}
