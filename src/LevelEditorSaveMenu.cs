/*
 * Validates the level and file names typed into the save dialog. It then either saves the level
 * or, if a file with that name already exists in the user levels folder, opens the overwrite
 * prompt. The names are written to GameData before that check, so the overwrite menu saves under
 * the new names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class LevelEditorSaveMenu : MonoBehaviour
{
    [SerializeField]
    private InputField levelNameText;
    [SerializeField]
    private InputField fileNameText;
    private string dataPath;

    private void OnEnable()
    {
        // Resolves to Application.dataPath/User/Levels/User/, ending with a separator.
        dataPath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar;

        levelNameText.text = GameData.customLevelNameLE;
        fileNameText.text = GameData.customFileNameLE;
    }

    public void SaveFile()
    {
        // Names shorter than three characters are rejected, as are names of exactly three spaces;
        // four spaces still pass.
        if (levelNameText.text.Length < 3 || fileNameText.text.Length < 3 || levelNameText.text == "   " || fileNameText.text == "   ")
        {
            return;
        }
        else
        {
            GameData.customLevelNameLE = levelNameText.text;
            GameData.customFileNameLE = fileNameText.text;
        }

        var info = Directory.GetFiles(dataPath);
        if (info.Length > 0)
        {
            for (int i = 0; i < info.Length; i++)
            {
                // GetFileNameWithoutExtension keeps only the text after the last separator, so
                // each full path reduces to a bare name. The comparison is case-sensitive and
                // ignores the extension.
                string currentLevel = Path.GetFileNameWithoutExtension(dataPath + info[i]);
                if (currentLevel == GameData.customFileNameLE)
                {
                    LevelEditorControl.instance.guiComp.OpenOverwriteFileMenu();
                    return;
                }
            }
        }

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
