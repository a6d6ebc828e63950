/*
 * Replaces the text of one serialized UI Text with a supplied string.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorUploadComplete : MonoBehaviour
{
    [SerializeField]
    private Text uploadText;

    public void UpdateText(string newText)
    {
        uploadText.text = newText;
    }
}
