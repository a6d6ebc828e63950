/*
 * Prepares a Steam Workshop upload each time the menu is enabled. It copies the saved level XML
 * named by GameData.customFileNameLE into a fresh upload folder, hands that folder to the workshop
 * upload component and starts its screenshot capture. Cancelling deletes the folder and exits the
 * upload menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using LapinerTools.Steam.UI;

public class LevelEditorUpload : MonoBehaviour
{
    [SerializeField]
    private SteamWorkshopUIUpload steamWorkshopComp;
    [SerializeField]
    private GameObject uploadInfoBox;
    [SerializeField]
    private Text uploadText;
    private string uploadDirectory;

    private void OnEnable()
    {
        uploadInfoBox.SetActive(false);

        // The folder name ends in Content plus the current tick count, so each enable creates a
        // new folder and uploadDirectory tracks only the latest one.
        uploadDirectory = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "Uploads" + Path.DirectorySeparatorChar + "Content" + System.DateTime.Now.Ticks;
        if (!Directory.Exists(uploadDirectory))
        {
            Directory.CreateDirectory(uploadDirectory);
        }

        // Source is the file saved by the level editor save menu in the User/Levels/User folder.
        string levelPath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + GameData.customFileNameLE + ".xml";

        File.Copy(levelPath, uploadDirectory + Path.DirectorySeparatorChar + GameData.customFileNameLE + ".xml", true);

        steamWorkshopComp.CustomSetUploadFolder(uploadDirectory);
        steamWorkshopComp.CustomCaptureScreenshot();
    }

    public void UpdateInfoBox(string newInfo)
    {
        uploadInfoBox.SetActive(true);
        uploadText.text = newInfo;
    }

    public void DeleteCurrentDirectory()
    {
        if (Directory.Exists(uploadDirectory))
        {
            // The recursive delete also removes the copied XML inside the folder.
            Directory.Delete(uploadDirectory, true);
        }
    }

    public void CancelLevelUpload()
    {
        DeleteCurrentDirectory();
        LevelEditorControl.instance.guiComp.ExitUploadMenu();
    }
}
