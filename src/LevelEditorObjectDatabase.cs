/*
 * Wraps the entry list so XmlSerializer can save and load it as one root object.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelEditorObjectDatabase {

    public List <LevelEditorObjectData> databaseList  = new List<LevelEditorObjectData>();

}
