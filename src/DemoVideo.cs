using UnityEngine;
using UnityEngine.UI;
using Rewired;

/// <summary>
/// Plays a looping attract video on the menu after 30 seconds with no input, and stops it on any
/// input. It fades the menu music out on start and back in on stop. The isVideoPlaying flag
/// switches Update between counting idle time and watching for input that ends playback.
/// EnableVideo and DisableVideo both reset the timer.
/// </summary>
public class DemoVideo : MonoBehaviour
{
    // PUBLIC VARIABLES
    public GameObject videoHolder;
    public MovieTexture video;
    public RawImage videoImage;
    public AudioSource videoAudio;

    // PRIVATE VARIABLES
    private bool isVideoPlaying;
    private float timer;
    private Rewired.Player rewiredPlayer;

    // SET VIDEO TEXTURE
    void Start()
    {
        isVideoPlaying = false;
        timer = 0;
        rewiredPlayer = ReInput.players.GetPlayer(0);
        videoImage.texture = video;
        video.loop = true;
        videoAudio.loop = true;
        // The audio source plays the movie's own audio track, and video and audio are always
        // started and stopped together.
        videoAudio.clip = video.audioClip;
        // Start ends in the stopped state, which calls FadeMusicIn, so MainMenuControl.instance
        // must already exist.
        DisableVideo();
    }

    // UPDATE
    void Update()
    {
        if (isVideoPlaying)
        {
            if (Input.anyKey || rewiredPlayer.GetAxis("UIHorizontal") != 0 || rewiredPlayer.GetAxis("UIVertical") != 0)
            {
                DisableVideo();
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (Input.anyKey || rewiredPlayer.GetAxis("UIHorizontal") != 0 || rewiredPlayer.GetAxis("UIVertical") != 0)
            {
                timer = 0;
            }
            else
            {
                if (timer > 30)
                {
                    EnableVideo();
                }
            }
        }
    }

    // ENABLE VIDEO
    void EnableVideo()
    {
        videoHolder.SetActive(true);
        video.Play();
        videoAudio.Play();
        isVideoPlaying = true;
        timer = 0;
        MainMenuControl.instance.FadeMusicOut();
    }

    // DISABLE VIDEO
    void DisableVideo()
    {
        video.Stop();
        videoAudio.Stop();
        videoHolder.SetActive(false);
        isVideoPlaying = false;
        timer = 0;
        MainMenuControl.instance.FadeMusicIn();
    }
}
