// Stand-in for OldMoatGames' AnimatedGifPlayer: loads the GIF it is given and reports OnReady or OnLoadError.
using System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Metadata;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;

namespace OldMoatGames
{
	public class AnimatedGifPlayer : MonoBehaviour
	{
		public string FileName = "";
		public GifPath Path = GifPath.StreamingAssetsPath;

		public delegate void OnReadyAction ();
		public event OnReadyAction OnReady;
		public delegate void OnLoadErrorAction ();
		public event OnLoadErrorAction OnLoadError;

		public GifPlayerState State { get; private set; } = GifPlayerState.Stopped;
		public int Width { get; private set; }
		public int Height { get; private set; }

		bool loadPending;

		// Loading runs on the next frame, as the real player's decoder does, so the caller finishes first.
		public void Init ()
		{
			State = GifPlayerState.Loading;
			loadPending = true;
		}

		void Update ()
		{
			if (!loadPending)
				return;
			loadPending = false;
			string file = FullPath ();
			bool loaded = false;
			try
			{
				// The first frame gives the size; later frames are decoded as they play.
				if (Image.DetectFormat (file) is GifFormat)
				{
					using (Image<Rgba32> image = Image.Load<Rgba32> (file, new GifDecoder { DecodingMode = FrameDecodingMode.First }))
					{
						Width = image.Width;
						Height = image.Height;
					}
					loaded = true;
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning ("Error loading gif " + file + ": " + e.Message);
			}
			if (!loaded)
			{
				State = GifPlayerState.Error;
				if (OnLoadError != null)
					OnLoadError ();
				return;
			}
			State = GifPlayerState.Playing;
			if (OnReady != null)
				OnReady ();
		}

		string FullPath ()
		{
			switch (Path)
			{
				case GifPath.StreamingAssetsPath:
					return System.IO.Path.Combine (Application.streamingAssetsPath, FileName);
				case GifPath.PersistentDataPath:
					return System.IO.Path.Combine (Application.persistentDataPath, FileName);
				case GifPath.TemporaryCachePath:
					return System.IO.Path.Combine (Application.temporaryCachePath, FileName);
				default:
					return FileName;
			}
		}
	}
}
