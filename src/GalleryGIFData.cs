using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one gallery entry's display name and file name. When the entry is clicked, it asks the
/// Gallery to open that file in its GIF player.
/// </summary>
public class GalleryGIFData : MonoBehaviour
{
    // GIF MENU
    [SerializeField]
    private Gallery galleryMenu;
    [SerializeField]
    private Text gifText;
    [HideInInspector]
    public string gifName;
    [HideInInspector]
    public string fileName;

    // SET PARAMS
    public void SetCustomGIFData(string newGIFName, string newFileName)
    {
        // Gallery passes at most the first eight characters of the file name as the display name.
        gifText.text = newGIFName;
        gifName = newGIFName;
        fileName = newFileName;
    }

    // CLICKED ON
    public void GIFClicked()
    {
        galleryMenu.LoadGIF(gifName, fileName);
    }
}
