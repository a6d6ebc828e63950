/*
 * Sends one randomly picked truck at a time from a start marker to an end marker. ChooseNewTruck
 * plays a warning sound, opens the barrier after 0.75 s and starts the truck after 2.25 s. Update
 * moves it along its forward axis at 36 units per second until its local z reaches the end
 * marker's, then DeactivateTruck returns it to the start, closes the barrier and schedules the
 * next choice 8–12 s later. ResetTrucks must run first, as it alone calls InitTruck.
 */
using UnityEngine;

public class Trucks : MonoBehaviour
{
    public AudioClip truckHitCharacterSound;
    public Transform startPosition;
    public Transform endPosition;
    public GameObject[] trucks;
    public Animator barrierAnim;

    private LevelTrap[] levelTrapComps;
    private Animator[] truckAnimComps;
    private ParticleSystem[] truckParticleSystemComps;
    private AudioSource audioComp;

    private bool isTruckActive;
    private int activeTruckNumber;
    private bool initTruck = true;

    private void Update()
    {
        if (isTruckActive)
        {
            trucks[activeTruckNumber].transform.position += trucks[activeTruckNumber].transform.forward * 36 * Time.deltaTime;
            // Compares the truck's local z with the end marker's local z, not world positions.
            if (trucks[activeTruckNumber].transform.localPosition.z >= endPosition.localPosition.z)
            {
                DeactivateTruck();
            }
        }
    }

    private void PlayTruckComingAudio(bool play)
    {
        audioComp.Stop();
        if (play)
            audioComp.Play();
    }

    private void DeactivateTruck()
    {
        // Placed at the start marker's world position, ready for its next run.
        trucks[activeTruckNumber].transform.position = startPosition.position;
        trucks[activeTruckNumber].GetComponent<AudioSource>().Stop();
        truckAnimComps[activeTruckNumber].enabled = false;
        truckParticleSystemComps[activeTruckNumber].Stop();
        isTruckActive = false;
        levelTrapComps[activeTruckNumber].dangerous = false;
        CloseBarrier();
        Invoke(nameof(ChooseNewTruck), Random.Range(8f, 12f));
    }

    private void ChooseNewTruck()
    {
        CancelInvoke(nameof(ChooseNewTruck));
        // Any index from 0 to trucks.Length - 1; the same truck can be picked twice in a row.
        activeTruckNumber = Random.Range(0, trucks.Length);
        PlayTruckComingAudio(true);
        Invoke(nameof(OpenBarrier), 0.75f);
        Invoke(nameof(ActivateTruck), 2.25f);
    }

    private void OpenBarrier()
    {
        CancelInvoke(nameof(OpenBarrier));
        // The barrier is optional: each barrier call does nothing when no animator is assigned.
        if (barrierAnim)
        {
            barrierAnim.SetTrigger("Open");
        }
    }

    private void ActivateTruck()
    {
        CancelInvoke(nameof(ActivateTruck));
        isTruckActive = true;
        trucks[activeTruckNumber].GetComponent<AudioSource>().Play();
        truckAnimComps[activeTruckNumber].enabled = true;
        truckParticleSystemComps[activeTruckNumber].Play();
        levelTrapComps[activeTruckNumber].dangerous = true;
    }

    private void InitTruck()
    {
        if (initTruck)
        {
            initTruck = false;

            audioComp = GetComponent<AudioSource>();
            levelTrapComps = new LevelTrap[trucks.Length];
            truckAnimComps = new Animator[trucks.Length];
            truckParticleSystemComps = new ParticleSystem[trucks.Length];

            for (int i = 0; i < trucks.Length; i++)
            {
                levelTrapComps[i] = trucks[i].GetComponent<LevelTrap>();
                truckAnimComps[i] = trucks[i].GetComponent<Animator>();
                truckParticleSystemComps[i] = levelTrapComps[i].psComp;
            }
        }
    }

    public void ResetTrucks()
    {
        // Cancels all pending steps, including a queued OpenBarrier or ActivateTruck, before
        // restoring state.
        CancelInvoke();

        InitTruck();

        isTruckActive = false;
        activeTruckNumber = 0;

        // Trucks are silenced and marked not dangerous here but are not moved back to the start
        // marker.
        for (int i = 0; i < trucks.Length; i++)
        {
            trucks[i].GetComponent<AudioSource>().Stop();
            truckAnimComps[i].enabled = false;
            truckParticleSystemComps[i].Stop();
            levelTrapComps[i].dangerous = false;
        }

        ResetBarrier();

        // The first truck after a reset waits 10–14 s.
        Invoke(nameof(ChooseNewTruck), Random.Range(10f, 14f));
    }

    public void StopAllAudio()
    {
        audioComp.Stop();
        for (int i = 0; i < trucks.Length; i++)
        {
            trucks[i].GetComponent<AudioSource>().Stop();
        }
    }

    private void CloseBarrier()
    {
        if (barrierAnim)
        {
            barrierAnim.SetTrigger("Close");
        }
    }

    private void ResetBarrier()
    {
        if (barrierAnim)
        {
            barrierAnim.SetTrigger("Reset");
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
