// The gallery of the main menu: the GIFs in User/GIFs listed, one played, a broken one and an empty folder.
using System.IO;
using System.Linq;
using System.Reflection;
using OldMoatGames;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GalleryTests : MenuTest {

	string GifFolder {
		get { return Path.Combine (dataPath, "User", "GIFs"); }
	}

	// An inspector field the script keeps private.
	internal static T Field<T> (object owner, string name) {
		// Searches only fields declared on the runtime type, so private fields of base classes are
		// not found; an unknown name makes GetField return null and GetValue throw
		// NullReferenceException.
		return (T)owner.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue (owner);
	}

	// Opens the gallery from the main menu as its button does.
	Gallery OpenGallery () {
		gui.LoadGalleryMenu ();
		Engine.Step ();
		return gui.galleryMenu.GetComponent<Gallery> ();
	}

	static GalleryGIFData[] Entries () {
		// Entries on inactive objects are left out, and ordering by fileName keeps the result
		// independent of search order.
		return UnityEngine.Object.FindObjectsOfType<GalleryGIFData> ().Where (e => e.gameObject.activeInHierarchy).OrderBy (e => e.fileName).ToArray ();
	}

	[Fact]
	public void ClickingAListedGIFPlaysItAndCancelLeavesThePlayer () {
		OpenMainMenu ();
		using (Image<Rgba32> image = new Image<Rgba32> (32, 24)) {
			image.SaveAsGif (Path.Combine (GifFolder, "GIF 004 - Match.gif"));
		}
		// Not a GIF, so it must stay out of the list.
		File.WriteAllText (Path.Combine (GifFolder, "notes.txt"), "not listed");

		Gallery gallery = OpenGallery ();
		GalleryGIFData entry = Assert.Single (Entries ());
		// "GIF 004 - Match.gif" is listed as "GIF 004 - Match" and labelled "GIF 004 ", its name
		// up to the space after the number.
		Assert.Equal ("GIF 004 - Match", entry.fileName);
		Assert.Equal ("GIF 004 ", Field<Text> (entry, "gifText").text);
		Assert.False (Field<GameObject> (gallery, "noResultsFound").activeSelf);

		Select (entry.gameObject);
		entry.GetComponent<Button> ().onClick.Invoke ();
		// The picture stays off until the GIF has loaded on the next step.
		Assert.False (Field<RawImage> (gallery, "gif").enabled);
		Engine.Step ();

		AnimatedGifPlayer player = Field<AnimatedGifPlayer> (gallery, "gifPlayerComp");
		Assert.Equal (GifPlayerState.Playing, player.State);
		Assert.Equal (32, player.Width);
		Assert.Equal (24, player.Height);
		Assert.True (Field<RawImage> (gallery, "gif").enabled);
		Assert.True (Field<GameObject> (gallery, "cancelText").activeSelf);
		// No event system is current while the player is up.
		Assert.Null (EventSystem.current);

		Press ("UICancel");
		Assert.False (Field<GameObject> (gallery, "gifPlayer").activeSelf);
		// Cancel restores the gallery's own event system with the played entry still selected.
		Assert.Same (Field<EventSystem> (gallery, "galleryEventSystem"), EventSystem.current);
		Assert.Same (entry.gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.Empty (errors);
	}

	[Fact]
	public void AFileThatIsNotAGIFRaisesTheLoadErrorAndGoesBackToTheList () {
		OpenMainMenu ();
		File.WriteAllText (Path.Combine (GifFolder, "broken.gif"), "no image");

		Gallery gallery = OpenGallery ();
		Assert.Single (Entries ()).GetComponent<Button> ().onClick.Invoke ();
		Engine.Step ();

		Assert.Equal (GifPlayerState.Error, Field<AnimatedGifPlayer> (gallery, "gifPlayerComp").State);
		// The failed load logs exactly this one error, so errors is compared with it rather than
		// checked empty.
		Assert.Equal (new [] { "GIF LOAD ERROR" }, errors);
		Assert.False (Field<GameObject> (gallery, "gifPlayer").activeSelf);
		// Unlike a played GIF, a failed one leaves an event system current.
		Assert.NotNull (EventSystem.current);
	}

	[Fact]
	public void AnEmptyFolderShowsNoResults () {
		OpenMainMenu ();
		Gallery gallery = OpenGallery ();

		Assert.Empty (Entries ());
		Assert.True (Field<GameObject> (gallery, "noResultsFound").activeSelf);
		Assert.Empty (errors);
	}
}
