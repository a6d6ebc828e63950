/*
 * Drives a lane of scooters through a timed loop. ChooseNewScooter picks either every scooter (65
 * rolls in 100) or one at random and plays a warning sound, and ActivateScooter starts them 1.5 s
 * later. Update then moves them until one reaches x = ±55, where DeactivateScooter parks and turns
 * them around and schedules the next choice 4–6 s later. ResetScooters must run first, because it
 * is the only caller of InitScooters, which fetches the components the other methods index into.
 * Every per-scooter array shares the index of the scooters array.
 */
using UnityEngine;

public class Scooters : MonoBehaviour
{
    public AudioClip scooterHitCharacterSound;
    public GameObject[] scooters;

    private LevelTrap[] levelTrapComps;
    private Animator[] scooterAnimComps;
    private ParticleSystem[] scooterParticleSystemComps;
    private AudioSource audioComp;

    private bool isScooterActive;
    private bool allScootersActive;
    /// <summary>
    /// Index into scooters, used only when allScootersActive is false.
    /// </summary>
    private int activeScooterNumber;
    private bool[] isScooterTravellingRight;
    private float scooterSpeed;
    private bool initScooter = true;

    private void Start()
    {
        // Units per second; a full run from x = -55 to 55 covers 110 units, about 4.4 s.
        scooterSpeed = 25;
    }

    private void Update()
    {
        if (isScooterActive)
        {
            // Each scooter moves in its own direction; once any one reaches its end,
            // DeactivateScooter parks all of them, and the break keeps the loop from moving
            // scooters that were just parked.
            if (allScootersActive)
            {
                for (int i = 0; i < scooters.Length; i++)
                {
                    if (isScooterTravellingRight[i])
                    {
                        // Movement follows this object's right axis in world space, while the end
                        // test below reads the scooter's local x.
                        scooters[i].transform.position += transform.right * scooterSpeed * Time.deltaTime;
                        if (scooters[i].transform.localPosition.x >= 55)
                        {
                            DeactivateScooter();
                            break;
                        }
                    }
                    else
                    {
                        scooters[i].transform.position += -transform.right * scooterSpeed * Time.deltaTime;
                        if (scooters[i].transform.localPosition.x <= -55)
                        {
                            DeactivateScooter();
                            break;
                        }
                    }
                }
            }
            else
            {
                if (isScooterTravellingRight[activeScooterNumber])
                {
                    scooters[activeScooterNumber].transform.position += transform.right * scooterSpeed * Time.deltaTime;
                    if (scooters[activeScooterNumber].transform.localPosition.x >= 55)
                    {
                        DeactivateScooter();
                    }
                }
                else
                {
                    scooters[activeScooterNumber].transform.position += -transform.right * scooterSpeed * Time.deltaTime;
                    if (scooters[activeScooterNumber].transform.localPosition.x <= -55)
                    {
                        DeactivateScooter();
                    }
                }
            }
        }
    }

    private void PlayScooterComingAudio(bool play)
    {
        audioComp.Stop();
        if (play)
            audioComp.Play();
    }

    private void DeactivateScooter()
    {
        // In the all-scooter case each scooter is snapped to the end it was heading for, even if
        // it had not reached it yet, so they are all parked together.
        if (allScootersActive)
        {
            for (int i = 0; i < scooters.Length; i++)
            {
                if (isScooterTravellingRight[i])
                {
                    Vector3 newPosition = scooters[i].transform.localPosition;
                    // A right-travelling scooter is parked at x = 55, turned to 270° about y and
                    // flagged to head left next time; the else branch mirrors this at -55 and 90°.
                    newPosition.x = 55;
                    scooters[i].transform.localPosition = newPosition;
                    scooters[i].transform.localRotation = Quaternion.Euler(0, 270, 0);
                    isScooterTravellingRight[i] = false;
                }
                else
                {
                    Vector3 newPosition = scooters[i].transform.localPosition;
                    newPosition.x = -55;
                    scooters[i].transform.localPosition = newPosition;
                    scooters[i].transform.localRotation = Quaternion.Euler(0, 90, 0);
                    isScooterTravellingRight[i] = true;
                }

                scooters[i].GetComponent<AudioSource>().Stop();
                scooterAnimComps[i].enabled = false;
                scooterParticleSystemComps[i].Stop();
                levelTrapComps[i].dangerous = false;
            }
        }
        else
        {
            if (isScooterTravellingRight[activeScooterNumber])
            {
                Vector3 newPosition = scooters[activeScooterNumber].transform.localPosition;
                newPosition.x = 55;
                scooters[activeScooterNumber].transform.localPosition = newPosition;
                scooters[activeScooterNumber].transform.localRotation = Quaternion.Euler(0, 270, 0);
                isScooterTravellingRight[activeScooterNumber] = false;
            }
            else
            {
                Vector3 newPosition = scooters[activeScooterNumber].transform.localPosition;
                newPosition.x = -55;
                scooters[activeScooterNumber].transform.localPosition = newPosition;
                scooters[activeScooterNumber].transform.localRotation = Quaternion.Euler(0, 90, 0);
                isScooterTravellingRight[activeScooterNumber] = true;
            }

            scooters[activeScooterNumber].GetComponent<AudioSource>().Stop();
            scooterAnimComps[activeScooterNumber].enabled = false;
            scooterParticleSystemComps[activeScooterNumber].Stop();
            levelTrapComps[activeScooterNumber].dangerous = false;
        }

        // Clearing this stops Update's movement until ActivateScooter sets it again.
        isScooterActive = false;
        Invoke(nameof(ChooseNewScooter), Random.Range(4f, 6f));
    }

    private void ChooseNewScooter()
    {
        // Drops any other pending ChooseNewScooter call so only one schedule runs.
        CancelInvoke(nameof(ChooseNewScooter));

        // Random.Range with ints excludes the maximum, so values 0–64 out of 0–99 select all
        // scooters 65 times in 100.
        if (Random.Range(0, 100) < 65)
        {
            allScootersActive = true;
        }
        else
        {
            // Any index from 0 to scooters.Length - 1.
            activeScooterNumber = Random.Range(0, scooters.Length);
            allScootersActive = false;
        }

        // The warning sound plays on this object's AudioSource, 1.5 s ahead of the scooters
        // starting.
        PlayScooterComingAudio(true);

        Invoke(nameof(ActivateScooter), 1.5f);
    }

    private void ActivateScooter()
    {
        CancelInvoke(nameof(ActivateScooter));
        isScooterActive = true;

        if (allScootersActive)
        {
            for (int i = 0; i < scooters.Length; i++)
            {
                scooters[i].GetComponent<AudioSource>().Play();
                scooterAnimComps[i].enabled = true;
                scooterParticleSystemComps[i].Play();
                levelTrapComps[i].dangerous = true;
            }
        }
        else
        {
            scooters[activeScooterNumber].GetComponent<AudioSource>().Play();
            scooterAnimComps[activeScooterNumber].enabled = true;
            scooterParticleSystemComps[activeScooterNumber].Play();
            levelTrapComps[activeScooterNumber].dangerous = true;
        }
    }

    private void InitScooters()
    {
        // The body runs once; later resets reuse the cached components.
        if (initScooter)
        {
            initScooter = false;

            audioComp = GetComponent<AudioSource>();
            levelTrapComps = new LevelTrap[scooters.Length];
            scooterAnimComps = new Animator[scooters.Length];
            scooterParticleSystemComps = new ParticleSystem[scooters.Length];
            isScooterTravellingRight = new bool[scooters.Length];

            for (int i = 0; i < scooters.Length; i++)
            {
                levelTrapComps[i] = scooters[i].GetComponent<LevelTrap>();
                scooterAnimComps[i] = scooters[i].GetComponent<Animator>();
                // The particle system is taken from the scooter's LevelTrap rather than from
                // GetComponent.
                scooterParticleSystemComps[i] = levelTrapComps[i].psComp;
            }
        }
    }

    public void ResetScooters()
    {
        // Cancels every pending ChooseNewScooter and ActivateScooter call so an earlier cycle
        // cannot fire after the reset.
        CancelInvoke();

        InitScooters();

        isScooterActive = false;
        allScootersActive = false;
        activeScooterNumber = 0;

        for (int i = 0; i < scooters.Length; i++)
        {
            scooters[i].GetComponent<AudioSource>().Stop();
            scooterAnimComps[i].enabled = false;
            scooterParticleSystemComps[i].Stop();
            levelTrapComps[i].dangerous = false;
        }

        // Needs at least two scooters: scooter 0 starts at the right end facing left, scooter 1 at
        // the left end facing right and offset by -3 in z; any further scooters keep their current
        // pose and direction flag.
        scooters[0].transform.localPosition = new Vector3(55, 0, 0);
        scooters[0].transform.localRotation = Quaternion.Euler(0, 270, 0);
        isScooterTravellingRight[0] = false;
        scooters[1].transform.localPosition = new Vector3(-55, 0, -3);
        scooters[1].transform.localRotation = Quaternion.Euler(0, 90, 0);
        isScooterTravellingRight[1] = true;

        // The first choice after a reset waits 10–14 s, longer than the 4–6 s between later runs.
        Invoke(nameof(ChooseNewScooter), Random.Range(10f, 14f));
    }

    public void StopAllAudio()
    {
        audioComp.Stop();
        for (int i = 0; i < scooters.Length; i++)
        {
            scooters[i].GetComponent<AudioSource>().Stop();
        }
    }

    private void OnDisable()
    {
        // Pending invokes are cancelled while disabled; ResetScooters schedules the cycle again.
        CancelInvoke();
    }
}
