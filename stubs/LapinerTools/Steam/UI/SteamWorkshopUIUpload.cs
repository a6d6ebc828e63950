// Stand-in for LapinerTools' SteamWorkshopUIUpload (with the game's CustomSetUploadFolder and CustomCaptureScreenshot): publishes a folder to the local Steam's workshop.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

namespace LapinerTools.Steam.UI
{
	public class SteamWorkshopUIUpload : MonoBehaviour
	{
		public InputField NAME_INPUT;
		public InputField DESCRIPTION_INPUT;

		string uploadFolder;
		string previewFile;
		bool uploadPending;

		public void CustomSetUploadFolder (string folder)
		{
			uploadFolder = folder;
		}

		// The preview is a capture of the screen (blank here), written into the upload folder so
		// that it travels with the item.
		public void CustomCaptureScreenshot ()
		{
			previewFile = Path.Combine (uploadFolder, "Preview.png");
			using (Image<Rgb24> capture = new Image<Rgb24> (Screen.width, Screen.height))
				capture.SaveAsPng (previewFile);
		}

		// The upload button: the item is published on the next frame, as Steam answers later.
		public void OnUploadButtonClick ()
		{
			if (string.IsNullOrEmpty (NAME_INPUT.text))
			{
				ShowInfo ("Please enter a name for your item.");
				return;
			}
			ShowInfo ("Uploading...");
			uploadPending = true;
		}

		void Update ()
		{
			if (!uploadPending)
				return;
			uploadPending = false;
			PublishedFileId_t id = SteamLocal.PublishWorkshopItem (NAME_INPUT.text, DESCRIPTION_INPUT.text, uploadFolder, previewFile);
			bool failed = id == PublishedFileId_t.Invalid;
			if (LevelEditorControl.instance)
			{
				LevelEditorControl.instance.guiComp.LoadUploadCompleteMenu (failed ? "Upload failed." : "Your item was uploaded to the Steam Workshop.", failed);
			}
		}

		void ShowInfo (string text)
		{
			if (LevelEditorControl.instance)
				LevelEditorControl.instance.guiComp.UpdateUploadInfoText (text);
		}
	}
}
