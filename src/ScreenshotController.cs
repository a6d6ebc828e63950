/*
 * Free-fly camera used while play is frozen for screenshots, enabled by CameraController in place
 * of its own follow logic. Each LateUpdate reads Rewired player 0: the ScreenshotMode button hands
 * control back, a projection button toggles perspective, and otherwise it moves, rotates, steps
 * time and captures. Movement uses fixed per-frame steps, not Time.deltaTime, so it still works at
 * a time scale of 0. Captures render the main camera at four times screen resolution and write a
 * numbered PNG.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Rewired;

public class ScreenshotController : MonoBehaviour 
{
    #region Vars

    /// <summary>
    /// Rotation per input unit, and a movement multiplier that is 4 while the thrust button is held
    /// and 1 otherwise.
    /// </summary>
    private float turnSpeed;
    private float thrustSpeed;
    /// <summary>
    /// Euler angles accumulated while rotating, seeded from the current rotation on each enable.
    /// </summary>
    private float rotateX;
    private float rotateY;
    private Player rewiredPlayer;

    private bool slowMotionMode;
    /// <summary>
    /// Multiplies screen width and height for captures; 4 turns 1920×1080 into 7680×4320.
    /// </summary>
    private int screenshotSize;
    private String screenshotName;
    private String savePath;

    #endregion

    #region Main Methods

    void Start()
    {
        rewiredPlayer = ReInput.players.GetPlayer(0);

        turnSpeed = 0.75f;
        thrustSpeed = 1f;

        screenshotSize = 4;
        screenshotName = "Screenshot ";
        // Captures go to a User/Screenshots folder under Application.dataPath.
        savePath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Screenshots" + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// Each entry into screenshot mode starts without slow motion and takes its rotation from
    /// wherever the camera is.
    /// </summary>
    void OnEnable()
    {
        slowMotionMode = false;

        rotateX = transform.eulerAngles.x;
        rotateY = transform.eulerAngles.y;
    }

    void LateUpdate()
    {
        // Only one branch runs per frame: leave, toggle projection, or move.
        if(rewiredPlayer.GetButtonDown("ScreenshotMode"))
        {
            DeactivateScreenshotMode();
        }
        
        // PROJECTION MODE

        else if(rewiredPlayer.GetButtonDown("ScreenshotProjection"))
        {
            // Perspective uses a 20° field of view; going back restores orthographic size 10 and
            // the CameraController start pose.
            if(Camera.main.orthographic)
            {
                Camera.main.orthographic = false;
                Camera.main.fieldOfView = 20f;
            }

            else
            {
                Camera.main.orthographic = true;
                Camera.main.orthographicSize = 10f;
                Camera.main.transform.position = GetComponent<CameraController>().startPosition;
                Camera.main.transform.rotation = GetComponent<CameraController>().startRotation;
            }
        }
    
        // MOVE MODE

        else
        {
            if(rewiredPlayer.GetButton("ScreenshotThrust"))
            {
                thrustSpeed = 4f;
            }

            else
            {
                thrustSpeed = 1f;
            }

            if(rewiredPlayer.GetAxisRaw("ScreenshotHorizontal") != 0)
            {
                // A full axis moves 0.035 units per frame, 0.14 with thrust; at 60 fps that is 2.1
                // or 8.4 units per second.
                transform.position += transform.right * rewiredPlayer.GetAxisRaw("ScreenshotHorizontal") * 0.035f * thrustSpeed;
            }

            if(rewiredPlayer.GetAxisRaw("ScreenshotVertical") != 0)
            {
                transform.position += transform.forward * rewiredPlayer.GetAxisRaw("ScreenshotVertical") * 0.035f * thrustSpeed;
            }

            if(rewiredPlayer.GetButton("ScreenshotUp"))
            {
                transform.position += new Vector3(0, 0.035f * thrustSpeed, 0);
            }

            if(rewiredPlayer.GetButton("ScreenshotDown"))
            {
                transform.position -= new Vector3(0, 0.035f * thrustSpeed, 0);
            }

            // Toggles between frozen (scale 0) and slow motion starting at 0.1.
            if(rewiredPlayer.GetButtonDown("ScreenshotSlowMotion"))
            {
                if(slowMotionMode)
                {
                    slowMotionMode = false;
                    Time.timeScale = 0f;
                }

                else
                {
                    slowMotionMode = true;
                    Time.timeScale = 0.1f;
                }
            }

            if(slowMotionMode)
            {
                // The speed axis is ignored while rotating; each frame with input steps the scale
                // by 0.05, and the clamp keeps it within 0.1 to 0.9.
                if(!rewiredPlayer.GetButton("ScreenshotRotate") && rewiredPlayer.GetAxisRaw("ScreenshotSlowMotionSpeed") != 0f)
                {
                    if(rewiredPlayer.GetAxisRaw("ScreenshotSlowMotionSpeed") > 0f)
                    {
                        Time.timeScale += 0.05f;
                    }

                    else if(rewiredPlayer.GetAxisRaw("ScreenshotSlowMotionSpeed") < 0f)
                    {
                        Time.timeScale -= 0.05f;
                    }
                }

                Time.timeScale = Mathf.Clamp(Time.timeScale, 0.1f, 0.9f);
            }

            if(rewiredPlayer.GetButton("ScreenshotRotate"))
            {
                rotateY += rewiredPlayer.GetAxis("ScreenshotRotateY") * turnSpeed;
                rotateX += rewiredPlayer.GetAxis("ScreenshotRotateX") * turnSpeed;

                rotateX = ClampCameraAngle(rotateX, -360f, 360f);
                rotateY = ClampCameraAngle(rotateY, -360f, 360f);

                transform.rotation = Quaternion.Euler(rotateX, rotateY, 0);
            }

            // Lets one frame run at 0.9 speed, then freezes again.
            if(rewiredPlayer.GetButtonDown("ScreenshotNextFrame"))
            {
                StartCoroutine(AdvanceOneFrame());
            }

            if(rewiredPlayer.GetButtonDown("ScreenshotCapture"))
            {
                CaptureScreenshot();
            }
        }
    }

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

    #region Screenshot Methods

    /// <summary>
    /// Returns to normal play: clears the screenshot flag, restores time scale 1, resets input
    /// axes, re-enables CameraController, reapplies its current mode (which snaps to the start
    /// pose) and restarts its follow loop.
    /// </summary>
    private void DeactivateScreenshotMode()
    {
        if(LevelControl.instance){
            LevelControl.instance.screenshotMode = false;
        }

        else if(LevelEditorControl.instance){
            LevelEditorControl.instance.screenshotMode = false;
        }

        Time.timeScale = 1f;
        Input.ResetInputAxes();

        CameraController.instance.enabled = true;
        CameraController.instance.UpdateCameraType(GetComponent<CameraController>().cameraType, null);
        CameraController.instance.ActivateDynamicCamera();

        enabled = false;
    }

    IEnumerator AdvanceOneFrame()
    {
        Time.timeScale = 0.9f;
        // Resumes on the next frame; frames keep coming at time scale 0, so one frame advances the
        // game.
        yield return null;
        Time.timeScale = 0f;
    }
 
    void CaptureScreenshot()
    {
        int resWidth = Screen.width * screenshotSize; 
        int resHeight = Screen.height * screenshotSize;

        // Renders once into an offscreen target with a 24-bit depth buffer, then reads the pixels
        // back while it is the active render texture.
        RenderTexture renderRT = new RenderTexture(resWidth, resHeight, 24);
        Camera.main.targetTexture = renderRT;

        Texture2D screenshot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);

        Camera.main.Render();

        RenderTexture.active = renderRT;
        screenshot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

        // Resetting the target and active texture before destroying lets the camera draw to the
        // screen again.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderRT);

        // Creates the folder on first use; savePath points at the same folder.
        if(!Directory.Exists(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Screenshots"))
        {
            Directory.CreateDirectory(Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Screenshots");
        }

        byte[] bytes = screenshot.EncodeToPNG();
        Destroy(screenshot);
        string filename = savePath + screenshotName + GameData.screenshotNumber.ToString("000") + " - Akuto_ Mad World - Build " + GameData.build + ".png";
        File.WriteAllBytes(filename, bytes);

        // Advances only after the file is written, so the next capture gets the next number.
        GameData.screenshotNumber++;
    }
    #endregion
}
