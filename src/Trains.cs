/*
 * Runs four trains one at a time on a fixed cycle. ChooseNewTrain picks a train, favouring one of
 * two pairs based on where living characters are, turns on its warning lights and sound, and
 * ActivateTrain sends it 4 s later. Update moves it at 65 units per second until its local z
 * reaches 57.25 or -70, where DeactivateTrain parks it, reverses its direction and schedules the
 * next choice 10 s later. ResetTrain must run first, since only it calls InitTrain; all arrays are
 * indexed 0–3, so trains, startTrainsNorth and both light arrays need at least four entries.
 */
using UnityEngine;

public class Trains : MonoBehaviour
{
    public AudioClip trainHitCharacterSound;
    public bool[] startTrainsNorth;
    public GameObject[] trains;
    public Animator[] warningLightsNorth;
    public Animator[] warningLightsSouth;

    private LevelTrap[] levelTrapComps;
    private AudioSource audioComp;

    private Vector3[] northPositions;
    private Vector3[] southPositions;
    private bool[] isTrainTravellingNorth;
    private bool isTrainActive;
    private int activeTrainNumber;
    private bool initTrain = true;

    private void Update()
    {
        if (isTrainActive)
        {
            // A run covers 127.25 units between z = -70 and 57.25, just under 2 s at 65 units per
            // second.
            if (isTrainTravellingNorth[activeTrainNumber])
            {
                trains[activeTrainNumber].transform.position += trains[activeTrainNumber].transform.forward * 65 * Time.deltaTime;
                if (trains[activeTrainNumber].transform.localPosition.z >= 57.25f)
                {
                    DeactivateTrain();
                }
            }
            else
            {
                trains[activeTrainNumber].transform.position += -trains[activeTrainNumber].transform.forward * 65 * Time.deltaTime;
                if (trains[activeTrainNumber].transform.localPosition.z <= -70)
                {
                    DeactivateTrain();
                }
            }
        }
    }

    private void PlayTrainComingAudio(bool play)
    {
        audioComp.Stop();
        if (play)
            audioComp.Play();
    }

    private void DeactivateTrain()
    {
        // The train is snapped exactly onto the end it just reached, dropping the last frame's
        // overshoot, and its direction flag is flipped below so the next run goes back.
        if (isTrainTravellingNorth[activeTrainNumber])
        {
            trains[activeTrainNumber].transform.localPosition = northPositions[activeTrainNumber];
        }
        else
        {
            trains[activeTrainNumber].transform.localPosition = southPositions[activeTrainNumber];
        }

        trains[activeTrainNumber].GetComponent<AudioSource>().Stop();
        isTrainActive = false;
        levelTrapComps[activeTrainNumber].dangerous = false;
        isTrainTravellingNorth[activeTrainNumber] = !isTrainTravellingNorth[activeTrainNumber];
        warningLightsNorth[activeTrainNumber].SetBool("On", false);
        warningLightsSouth[activeTrainNumber].SetBool("On", false);
        Invoke(nameof(ChooseNewTrain), 10);
    }

    private void ChooseNewTrain()
    {
        CancelInvoke(nameof(ChooseNewTrain));

        // With nobody alive, any of the four trains is picked.
        if (LevelControl.instance.charactersAlive > 0)
        {
            float averageCharactersVerticalPosition = 0f;
            float averageCharactersHorizontalPosition = 0f;
            for (int i = 0; i < LevelControl.instance.characters.Length; i++)                                                          // For all the character objects
            {
                if (LevelControl.instance.characters[i] != null && LevelControl.instance.characters[i].activeInHierarchy)           // If the object exists and is active
                {
                    // Only active characters whose PlayerController or BotController state is not
                    // dead are summed.
                    if ((LevelControl.instance.characters[i].GetComponent<PlayerController>() != null &&
                        LevelControl.instance.characters[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead)
                        || (LevelControl.instance.characters[i].GetComponent<BotController>() != null && 
                        LevelControl.instance.characters[i].GetComponent<BotController>().state != GameData.CharacterState.dead))  // And is alive
                    {
                        // As named, the vertical sum collects x and the horizontal sum collects z.
                        averageCharactersVerticalPosition += LevelControl.instance.characters[i].transform.position.x;
                        averageCharactersHorizontalPosition += LevelControl.instance.characters[i].transform.position.z;
                    }
                }
            }
            // Divides by LevelControl's charactersAlive count, not by the number of characters
            // summed in the loop.
            averageCharactersVerticalPosition /= LevelControl.instance.charactersAlive;
            averageCharactersHorizontalPosition /= LevelControl.instance.charactersAlive;

            // The z side of the average moves the x cut-off: with z above 0, an x above 8 picks
            // train 2 or 3, with z at or below 0 an x above -8 does, otherwise train 0 or 1. For
            // example x = 3 picks trains 0–1 when z = 5 but trains 2–3 when z = -5.
            if (averageCharactersHorizontalPosition > 0)
            {
                if (averageCharactersVerticalPosition > 8)
                {
                    activeTrainNumber = Random.Range(2, 4);
                }
                else
                {
                    activeTrainNumber = Random.Range(0, 2);
                }
            }
            else
            {
                if (averageCharactersVerticalPosition > -8)
                {
                    activeTrainNumber = Random.Range(2, 4);
                }
                else
                {
                    activeTrainNumber = Random.Range(0, 2);
                }
            }
        }
        else
        {
            activeTrainNumber = Random.Range(0, 4);
        }

        PlayTrainComingAudio(true);
        warningLightsNorth[activeTrainNumber].SetBool("On", true);
        warningLightsSouth[activeTrainNumber].SetBool("On", true);
        // Lights and warning sound lead the train by 4 s.
        Invoke(nameof(ActivateTrain), 4);
    }

    private void ActivateTrain()
    {
        CancelInvoke(nameof(ActivateTrain));
        isTrainActive = true;
        trains[activeTrainNumber].GetComponent<AudioSource>().Play();
        levelTrapComps[activeTrainNumber].dangerous = true;
    }

    private void InitTrain()
    {
        if (initTrain)
        {
            initTrain = false;

            audioComp = GetComponent<AudioSource>();
            // Fixed at four entries whatever the inspector arrays' lengths.
            levelTrapComps = new LevelTrap[4];
            northPositions = new Vector3[4];
            southPositions = new Vector3[4];
            isTrainTravellingNorth = new bool[4];

            for (int i = 0; i < 4; i++)
            {
                levelTrapComps[i] = trains[i].GetComponent<LevelTrap>();
                northPositions[i] = new Vector3(0, 0, 57.25f);
                southPositions[i] = new Vector3(0, 0, -70f);
                // A train that starts north sits at the north end, so its first run heads south,
                // and the other way round.
                isTrainTravellingNorth[i] = !startTrainsNorth[i];
            }
        }
    }

    public void ResetTrain()
    {
        CancelInvoke();

        InitTrain();

        isTrainActive = false;
        activeTrainNumber = 0;
        // Each train returns to the end named by startTrainsNorth with the matching direction
        // flag, silenced and with its lights off.
        for (int i = 0; i < 4; i++)
        {
            isTrainTravellingNorth[i] = !startTrainsNorth[i];
            if (startTrainsNorth[i])
            {
                trains[i].transform.localPosition = northPositions[i];
            }
            else
            {
                trains[i].transform.localPosition = southPositions[i];
            }

            trains[i].GetComponent<AudioSource>().Stop();
            levelTrapComps[i].dangerous = false;
            warningLightsNorth[i].SetBool("On", false);
            warningLightsSouth[i].SetBool("On", false);
        }

        // The first train after a reset is chosen 15 s later.
        Invoke(nameof(ChooseNewTrain), 15);
    }

    public void StopAllAudio()
    {
        audioComp.Stop();
        for (int i = 0; i < 4; i++)
        {
            trains[i].GetComponent<AudioSource>().Stop();
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
