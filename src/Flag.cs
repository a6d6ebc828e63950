/*
 * Drives a capturable flag: a holder picks it up, it is dropped or reset to its stand, and a
 * capture gives the holder one point. The current holder lives in
 * LevelControl.instance.flagHolder, which other code shares. InitFlag runs once, from Start or
 * from whichever reset or deactivate call comes first, and caches the two flag capture areas.
 * PickUpFlag turns one of those areas on, and every other path turns them off. Colours go through
 * property blocks on the flags renderers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Flag : MonoBehaviour
{
    public Renderer[] flags;

    [HideInInspector]
    public LevelObjective[] captureAreas;
    private LevelObjective levelObjComp;
    /// <summary>
    /// Guards InitFlag so the scene search runs only once per flag.
    /// </summary>
    private bool init;

    private void Start()
    {
        InitFlag();
    }

    public void PickUpFlag(GameObject newFlagHolder, Color newColor)
    {
        LevelControl.instance.flagHolder = newFlagHolder;

        UpdateFlagColor(newColor);

        // Enables whichever capture area is farther from where the flag was picked up. For
        // example, distances of 10 to area 0 and 4 to area 1 enable area 0, and a tie enables area
        // 1.
        if (Vector3.Distance(transform.position, captureAreas[0].transform.position) > Vector3.Distance(transform.position, captureAreas[1].transform.position))
        {
            captureAreas[0].gameObject.SetActive(true);
        }
        else
        {
            captureAreas[1].gameObject.SetActive(true);
        }
    }

    public void DropFlag(Vector3 newPosition, Quaternion newRotation)
    {
        transform.SetParent(null);
        transform.position = newPosition;
        transform.rotation = newRotation;

        levelObjComp.LevelObjectiveDrop();

        for (int i = 0; i < captureAreas.Length; i++)
        {
            captureAreas[i].gameObject.SetActive(false);
        }

        LevelControl.instance.flagHolder = null;
        // 245/255 is about 0.96 per channel, the neutral colour used while nobody holds the flag;
        // ResetFlag uses the same value.
        UpdateFlagColor(new Color(245.0f / 255.0f, 245.0f / 255.0f, 245.0f / 255.0f, 1.0f));
    }

    public void FlagCaptured()
    {
        // The holder's tag picks the controller that receives the point, and any holder not tagged
        // Player is treated as having a BotController.
        if (LevelControl.instance.flagHolder.CompareTag("Player"))
        {
            LevelControl.instance.flagHolder.GetComponent<PlayerController>().UpdateScoreExternal(1);
        }
        else
        {
            LevelControl.instance.flagHolder.GetComponent<BotController>().UpdateScoreExternal(1);
        }

        for (int i = 0; i < captureAreas.Length; i++)
        {
            captureAreas[i].gameObject.SetActive(false);
        }

        LevelControl.instance.flagHolder = null;
        ResetFlag();
    }

    public void ResetFlag()
    {
        // ResetFlag can run before Start, so InitFlag is called first to make sure levelObjComp
        // and captureAreas are set.
        InitFlag();

        transform.SetParent(levelObjComp.levelObjectiveHolder.transform);
        // Places the flag half a unit above its holder object and copies that object's rotation.
        transform.position = levelObjComp.levelObjectiveHolder.transform.position + new Vector3(0, 0.5f, 0);
        transform.rotation = levelObjComp.levelObjectiveHolder.transform.rotation;

        for (int i = 0; i < captureAreas.Length; i++)
        {
            captureAreas[i].gameObject.SetActive(false);
        }

        UpdateFlagColor(new Color(245.0f / 255.0f, 245.0f / 255.0f, 245.0f / 255.0f, 1.0f));
    }

    public void UpdateFlagColor(Color newFlagColor)
    {
        for (int i = 0; i < flags.Length; i++)
        {
            // A property block recolours each renderer without creating a material instance, and
            // reading it first keeps any other values already in the block.
            MaterialPropertyBlock mBlock = new MaterialPropertyBlock();
            flags[i].GetPropertyBlock(mBlock);

            mBlock.SetColor("_Color", newFlagColor);

            flags[i].SetPropertyBlock(mBlock);
        }
    }

    private void InitFlag()
    {
        if (!init)
        {
            init = true;
            levelObjComp = GetComponent<LevelObjective>();
            captureAreas = new LevelObjective[2];

            GameObject[] allCapAreas = GameObject.FindGameObjectsWithTag("LevelObjective");
            int count = 0;

            for (int i = 0; i < allCapAreas.Length; i++)
            {
                // Only objects whose LevelObjective type is flagCaptureArea count, and the first
                // two in FindGameObjectsWithTag order are kept.
                if (allCapAreas[i].GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.flagCaptureArea)
                {
                    captureAreas[count] = allCapAreas[i].GetComponent<LevelObjective>();
                    count++;
                    if (count == 2)
                    {
                        break;
                    }
                }
            }
        }
    }

    public void Deactivate()
    {
        InitFlag();

        for (int i = 0; i < captureAreas.Length; i++)
        {
            captureAreas[i].gameObject.SetActive(false);
        }

        // Hides the flag's holder object along with the capture areas.
        levelObjComp.levelObjectiveHolder.SetActive(false);
    }
}
