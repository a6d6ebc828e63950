[System.Serializable]
public class LevelEditorObjectData {

    /// <summary>
    /// Only the "_" entry's name is read as the level name.
    /// </summary>
    public string name;
    public GameData.LevelEditorObjects objectType;
    public float posX;
    public float posY;
    public float posZ;
    public float rotX;
    public float rotY;
    public float rotZ;
    
}
