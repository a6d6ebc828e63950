// Stand-in for Moments' Recorder: buffers blank frames of the screen's size while recording and saves them as a real GIF.
using System;
using System.Collections;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing.Processors.Quantization;
using UnityEngine;

namespace Moments
{
	public sealed class Recorder : MonoBehaviour
	{
		[SerializeField]
		int m_FramePerSecond = 15;
		[SerializeField]
		float m_BufferSize = 3f;

		int frameCount;
		int frameWidth, frameHeight;
		float frameTime;
		float lastRealtime = -1f;

		public RecorderState State { get; private set; } = RecorderState.Paused;
		// Where Save writes; unset, the game's GIF folder under the data path, which the gallery lists.
		public string SaveFolder { get; set; }
		public Action OnPreProcessingDone;

		public void Record ()
		{
			State = RecorderState.Recording;
		}

		public void Pause ()
		{
			if (State == RecorderState.PreProcessing)
			{
				Debug.LogWarning ("Attempting to pause recording during the pre-processing step. The recorder is automatically paused when pre-processing.");
				return;
			}
			State = RecorderState.Paused;
		}

		public void FlushMemory ()
		{
			if (State == RecorderState.PreProcessing)
			{
				Debug.LogWarning ("Attempting to flush memory during the pre-processing step.");
				return;
			}
			frameCount = 0;
			frameTime = 0f;
		}

		public void Save (string filename)
		{
			if (State == RecorderState.PreProcessing)
			{
				Debug.LogWarning ("Attempting to save during the pre-processing step.");
				return;
			}
			if (frameCount == 0)
			{
				Debug.LogWarning ("Nothing to save. Maybe you forgot to start the recorder?");
				return;
			}
			State = RecorderState.PreProcessing;
			StartCoroutine (PreProcess (filename));
		}

		// Frames are taken on unscaled time, as the real recorder does from the rendered image.
		void Update ()
		{
			float now = Time.realtimeSinceStartup;
			float delta = lastRealtime < 0f ? 0f : now - lastRealtime;
			lastRealtime = now;
			if (State != RecorderState.Recording)
				return;
			frameTime += delta;
			if (frameTime < 1f / m_FramePerSecond)
				return;
			frameTime -= 1f / m_FramePerSecond;
			frameWidth = Screen.width;
			frameHeight = Screen.height;
			frameCount = Math.Min (frameCount + 1, Mathf.RoundToInt (m_BufferSize * m_FramePerSecond));
		}

		// The buffer is taken on the next frame, the callback raised on the main thread, then the file written.
		IEnumerator PreProcess (string filename)
		{
			yield return null;
			int frames = frameCount, width = frameWidth, height = frameHeight;
			frameCount = 0;
			State = RecorderState.Paused;
			if (OnPreProcessingDone != null)
				OnPreProcessingDone ();

			string folder = SaveFolder ?? Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "GIFs";
			int delay = Mathf.RoundToInt (100f / m_FramePerSecond);
			using (Image<L8> gif = new Image<L8> (width, height))
			{
				gif.Metadata.GetGifMetadata ().RepeatCount = 0;
				gif.Frames.RootFrame.Metadata.GetGifMetadata ().FrameDelay = delay;
				for (int i = 1; i < frames; i++)
					gif.Frames.CreateFrame ().Metadata.GetGifMetadata ().FrameDelay = delay;
				// One black entry covers blank frames and spares the per-frame palette search.
				GifEncoder encoder = new GifEncoder
				{
					ColorTableMode = GifColorTableMode.Global,
					Quantizer = new PaletteQuantizer (new SixLabors.ImageSharp.Color[] { SixLabors.ImageSharp.Color.Black }, new QuantizerOptions { Dither = null })
				};
				gif.SaveAsGif (Path.Combine (folder, filename + ".gif"), encoder);
			}
		}
	}
}
