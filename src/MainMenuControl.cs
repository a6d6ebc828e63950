using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Sits on the main menu object beside MainMenuGUI and the other menu scripts, which callers reach
/// through instance, and fades the menu's music through the mixer snapshots.
/// </summary>
public class MainMenuControl : MonoBehaviour
{
    public static MainMenuControl instance;

    [Header("Audio")]
    public AudioMixerSnapshot masterSilentAudioSnapshot;
    // One snapshot per volume step, indexed by GameData.musicVolume and GameData.sfxVolume.
    public AudioMixerSnapshot[] musicAudioSnapshots, sfxAudioSnapshots;

    void Awake()
    {
        instance = this;
    }

    public void FadeMusicIn()
    {
        musicAudioSnapshots[GameData.musicVolume].TransitionTo(1.0f);
        sfxAudioSnapshots[GameData.sfxVolume].TransitionTo(1.0f);
    }

    public void FadeMusicOut()
    {
        masterSilentAudioSnapshot.TransitionTo(1.0f);
        // sfx snapshot 0 is used as the faded-out effects level.
        sfxAudioSnapshots[0].TransitionTo(1.0f);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
