/*
 * Reads and writes a level as XML, serializing the whole LevelEditorObjectDatabase in objectList
 * with XmlSerializer. SaveData and the parameterless LoadData use dataPath, which is set only in
 * Awake, so they must not be called before this component has woken. The other two LoadData
 * overloads take their folder from the caller, and each load replaces objectList entirely.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class LevelEditorData : MonoBehaviour {

    public LevelEditorObjectDatabase objectList;

    private string dataPath;

    private void Awake () {
        // Builds the project data folder followed by User/Levels/User/ with a trailing separator,
        // so a file name can be appended directly.
        dataPath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar 
                  + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar;
    }

    public void SaveData () {
        XmlSerializer serializer = new XmlSerializer (typeof (LevelEditorObjectDatabase));
        // FileMode.Create makes the file or truncates an existing one, so a save overwrites any
        // previous level with the same file name.
        FileStream stream = new FileStream (dataPath + GameData.customFileNameLE + ".xml", FileMode.Create);
        serializer.Serialize (stream, objectList);
        stream.Close();
    }

    public void LoadData () {
        XmlSerializer serializer = new XmlSerializer (typeof (LevelEditorObjectDatabase));
        // FileMode.Open throws if the file does not exist, and objectList is then left unchanged.
        FileStream stream = new FileStream (dataPath + GameData.customFileNameLE + ".xml", FileMode.Open);
        objectList = serializer.Deserialize (stream) as LevelEditorObjectDatabase;
        stream.Close();
    }

    /// <summary>
    /// Reads newDataPath + newFileName + ".xml". Because the parts are joined with nothing added,
    /// newDataPath must end with a separator.
    /// </summary>
    public void LoadData (string newDataPath, string newFileName) {
        XmlSerializer serializer = new XmlSerializer (typeof (LevelEditorObjectDatabase));
        FileStream stream = new FileStream (newDataPath + newFileName + ".xml", FileMode.Open);
        objectList = serializer.Deserialize (stream) as LevelEditorObjectDatabase;
        stream.Close();
    }

    /// <summary>
    /// Performs the same read with the file name fixed to GameData.customFileNameLE. The folder
    /// passed in must end with a separator.
    /// </summary>
    public void LoadData (string customDataPath) {
        XmlSerializer serializer = new XmlSerializer (typeof (LevelEditorObjectDatabase));
        FileStream stream = new FileStream (customDataPath + GameData.customFileNameLE + ".xml", FileMode.Open);
        objectList = serializer.Deserialize (stream) as LevelEditorObjectDatabase;
        stream.Close();
    }

    /// <summary>
    /// Takes the name of the trailing "_" entry, where the save writes the level's name; with none,
    /// or an empty name, it returns "ERROR".
    /// </summary>
    public string GetLevelName () {
        string levelName = "";

        for (int i = 0; i < objectList.databaseList.Count; i++) {
            switch (objectList.databaseList [i].objectType) {
                case GameData.LevelEditorObjects._ :
                    levelName = objectList.databaseList [i].name;
                    break;
            }
        }

        if (levelName == "") {
            Debug.LogError ("Level name not found");
            levelName = "ERROR";
        }

        return levelName;
    }

}
