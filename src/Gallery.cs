using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using OldMoatGames;
using System.IO;
using Rewired;

/// <summary>
/// Menu that lists .gif files from User/GIFs under the data path and plays the chosen one in place.
/// </summary>
public class Gallery : MonoBehaviour
{
    // PRIVATE VARIABLES
    private string dataPath;

    // GIF MENU
    [SerializeField]
    [Header("GIF Menu")]
    private EventSystem galleryEventSystem;
    [SerializeField]
    private GameObject backButton;
    [SerializeField]
    private GameObject scrollContentWindow;
    [SerializeField]
    private RectTransform scrollContentWindowTransform;
    [SerializeField]
    private Scrollbar scrollBar;
    [SerializeField]
    private GameObject noResultsFound;
    [SerializeField]
    private GameObject resultTemplate;
    [SerializeField]
    private Transform menuParent;
    private List<GameObject> menuItems = new List<GameObject>();

    // GIF PLAYER
    [Header("GIF Player")]
    private bool inGIFPlayer;
    private bool gifPlayerLoaded;
    [SerializeField]
    private GameObject gifPlayer;
    [SerializeField]
    private AnimatedGifPlayer gifPlayerComp;
    [SerializeField]
    private Text gifName;
    [SerializeField]
    private GameObject gifLoadingText;
    [SerializeField]
    private RawImage gif;
    [SerializeField]
    private GameObject cancelText;
    private Rewired.Player rewiredPlayer;

    // PRIVATE VARIABLES
    private GameObject lastSelectedButton;

    void Awake()
    {
        // The path ends with a separator, so a file name can be added straight onto it.
        dataPath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "GIFs" + Path.DirectorySeparatorChar;
        rewiredPlayer = ReInput.players.GetPlayer(0);
        // The handlers are subscribed once in Awake rather than in OnEnable, so reopening the menu
        // does not add them again.
        gifPlayerComp.OnReady += new AnimatedGifPlayer.OnReadyAction(SuccessGIFLoad);
        gifPlayerComp.OnLoadError += new AnimatedGifPlayer.OnLoadErrorAction(ErrorGIFLoad);
    }

    // RESET AND LOAD GIFS WHEN ENABLED
    void OnEnable()
    {
        inGIFPlayer = false;
        gifPlayerLoaded = false;
        gifPlayer.SetActive(false);
        // The list is rebuilt every time the menu opens, so new GIFs show up.
        CheckForGIFs();
    }

    // UPDATE
    void Update()
    {
        // CHECK FOR INPUT IN THE MENU
        if (EventSystem.current == galleryEventSystem)
        {
            // Scrolling only follows the selection while the gallery event system is active;
            // nothing happens with no selection or on the back button.
            if (!EventSystem.current.currentSelectedGameObject)
            {
                return;
            }
            if (EventSystem.current.currentSelectedGameObject == backButton)
            {
                return;
            }

            // SCROLL UP
            //if EITHER of the bounds of the rect of the currently selected item is higher than the upper bounds of scrollContentWindow's position, and the scrollBar value isn't at the top
            if ((EventSystem.current.currentSelectedGameObject.transform.position.y + 30 > scrollContentWindow.transform.position.y - 30) && scrollBar.value < 1)
            {
                //while EITHER of the bounds of the rect of the currently selected item is higher than the upper bounds of scrollContentWindow's position, and the scrollBar value isn't at the top
                while ((EventSystem.current.currentSelectedGameObject.transform.position.y + 30 > scrollContentWindow.transform.position.y - 30) && scrollBar.value < 1)
                {
                    //increase the value of the scrollbar by a value of 5%
                    scrollBar.value += 0.05f;
                }
            }
            // SCROLL DOWN
            //if the bounds of the rect of the currently selected item is lower than the lower bounds of the mask's (or scroll window's) position, and the scrollBar value isn't at the bottom
            if ((EventSystem.current.currentSelectedGameObject.transform.position.y - 30 < scrollContentWindow.transform.position.y - scrollContentWindowTransform.rect.height) && scrollBar.value > 0)
            {
                //while the bounds of the rect of the currently selected item is lower than the lower bounds of the mask's (or scroll window's) position, and the scrollBar value isn't at the bottom
                while ((EventSystem.current.currentSelectedGameObject.transform.position.y - 30 < scrollContentWindow.transform.position.y - scrollContentWindowTransform.rect.height) && scrollBar.value > 0)
                {
                    //decrease the value of the scrollBar by a value of 5%
                    scrollBar.value -= 0.05f;
                }
            }
        }
        else if (inGIFPlayer && gifPlayerLoaded && rewiredPlayer.GetButtonDown("UICancel"))
        {
            ExitGIFPlayer();
        }
    }

    // LOAD IN ALL GIF FILES
    void CheckForGIFs()
    {
        // DELETE ALL MENU ITEMS
        DeleteAllMenuItems();

        // ADD IN ALL GIFS
        string[] gifFiles = Directory.GetFiles(dataPath);
        if (gifFiles.Length > 0)
        {
            noResultsFound.SetActive(false);
            for (int i = 0; i < gifFiles.Length; i++)
            {
                // VALIDATE EXTENSION
                if (Path.GetExtension(dataPath + gifFiles[i]) == ".gif")
                {
                    GameObject newGIF = Instantiate(resultTemplate);
                    newGIF.transform.SetParent(menuParent, false);
                    newGIF.SetActive(true);
                    menuItems.Add(newGIF);
                    // GET FILENAME
                    string filename = Path.GetFileNameWithoutExtension(dataPath + gifFiles[i]);
                    // REMOVE DATE
                    string gifName = filename.Length > 8 ? filename.Substring(0, 8) : filename;
                    newGIF.GetComponent<GalleryGIFData>().SetCustomGIFData(gifName, filename);
                }
            }
        }
        else
        {
            noResultsFound.SetActive(true);
        }
    }

    // DELETE ALL MENU ITEMS
    void DeleteAllMenuItems()
    {
        for (int i = 0; i < menuItems.Count; i++)
        {
            Destroy(menuItems[i]);
        }
        menuItems.Clear();
    }

    // LOAD SELECTED GIF AND SHOW IN GIF PLAYER
    public void LoadGIF(string newGIFName, string newFileName)
    {
        if (EventSystem.current == galleryEventSystem)
        {
            lastSelectedButton = galleryEventSystem.currentSelectedGameObject;
            // The menu event system is turned off so input goes to the player; the last selection
            // is saved and restored on exit.
            galleryEventSystem.enabled = false;
        }

        gifPlayer.SetActive(true);
        gifName.text = newGIFName;
        gifPlayerComp.Path = GifPath.CustomPath;
        gifPlayerComp.FileName = dataPath + newFileName + ".gif";
        gifPlayerComp.Init();
        // The image stays hidden until OnReady, so nothing from the previous GIF shows.
        gif.enabled = false;
        gifLoadingText.SetActive(true);
        cancelText.SetActive(false);
        inGIFPlayer = true;
        gifPlayerLoaded = false;
    }

    // SUCCESSFULLY LOADED GIF
    void SuccessGIFLoad()
    {
        gif.enabled = true;
        gifLoadingText.SetActive(false);
        cancelText.SetActive(true);
        gifPlayerLoaded = true;
    }

    // FAILED TO LOAD GIF
    void ErrorGIFLoad()
    {
        Debug.LogError("GIF LOAD ERROR");
        // A failed load goes back to the list as if the user had cancelled.
        ExitGIFPlayer();
    }

    // EXIT THE GIF PLAYER MODE OF THE MENU AND RETURN TO THE NORMAL GALLERY MENU
    void ExitGIFPlayer()
    {
        inGIFPlayer = false;
        gifPlayerLoaded = false;
        gifPlayer.SetActive(false);
        galleryEventSystem.enabled = true;
        galleryEventSystem.SetSelectedGameObject(lastSelectedButton);
    }
}
