/*
 * Saves the level editor data with no further checks, then opens the main menu, or the upload menu
 * when uploadLevelSave is set.
 */
using UnityEngine;

public class LevelEditorOverwriteSaveMenu : MonoBehaviour
{
    public void SaveFile()
    {
        LevelEditorControl.instance.SaveLevelEditorData();

        if (!LevelEditorControl.instance.guiComp.uploadLevelSave)
        {
            LevelEditorControl.instance.guiComp.OpenMainMenu();
        }
        else
        {
            LevelEditorControl.instance.guiComp.LoadUploadMenu();
        }
    }
}
