/*
 * Keeps a rolling GIF recorder running in gameplay scenes and saves its buffer on request.
 * UpdateGIFControls hooks the recorder's pre-processing callback once, then records only when the
 * GIF option is on and the scene is not one of the named menu scenes; otherwise it pauses and
 * frees the buffer. CaptureGIF saves a numbered file and shows a message until pre-processing
 * finishes, when recording resumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Moments;

public class GifController : MonoBehaviour
{
    [SerializeField] private Recorder recorderComp = null;
    [SerializeField] private GameObject saveMessage = null;

    /// <summary>
    /// Recorder whose callback was hooked, kept so OnDisable and OnDestroy know what to unhook.
    /// </summary>
    private Recorder recorderProcessing = null;
    private bool gifCaptureAllowed;

    void Start()
    {
        UpdateGIFControls();
    }

    public void UpdateGIFControls()
    {
        saveMessage.SetActive(false);

        if(!recorderProcessing)
        {
            recorderProcessing = recorderComp;
            recorderComp.OnPreProcessingDone = OnPreProcessComplete;
        }

        if(GameData.gifCapture)
        {
            if(SceneManager.GetActiveScene().name == "Init" || SceneManager.GetActiveScene().name == "Intro" || SceneManager.GetActiveScene().name == "Main" || SceneManager.GetActiveScene().name == "Load" || SceneManager.GetActiveScene().name == "Network_Main")
            {
                recorderComp.enabled = false;
                gifCaptureAllowed = false;
                recorderComp.FlushMemory();
                recorderComp.Pause();
            }
            
            else
            {
                recorderComp.enabled = true;
                gifCaptureAllowed = true;
                recorderComp.Record();
            }
        }
        
        else
        {
            recorderComp.enabled = false;
            gifCaptureAllowed = false;
            recorderComp.FlushMemory();
            recorderComp.Pause();
        }
    }

    public void CaptureGIF()
    {
        if(gifCaptureAllowed)
        {
            // A save still being prepared is not interrupted; the press is ignored.
            if(recorderComp.State == RecorderState.PreProcessing)
            {
                return;
            }

            recorderComp.Save("GIF " + GameData.gifNumber.ToString("000") + " - Akuto_ Mad World - Build " + GameData.build);
            // The counter lives in GameData and is formatted to three digits, so 7 becomes 007.
            GameData.gifNumber++;

            saveMessage.SetActive(true);
        }
    }
    
    private void OnPreProcessComplete()
    {
        saveMessage.SetActive(false);
        
        recorderComp.Record();
    }

    void OnDisable()
    {
        if(recorderProcessing)
        {
            recorderProcessing.OnPreProcessingDone -= OnPreProcessComplete;
            recorderProcessing = null;
        }
    }

    void OnDestroy()
    {
        if(recorderProcessing)
        {
            recorderProcessing.OnPreProcessingDone -= OnPreProcessComplete;
            recorderProcessing = null;
        }
    }
}
