// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: pixels kept in memory, PNG/JPG through ImageSharp, nothing rendered.
using System;
using System.Collections.Generic;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine {

	public enum TextureFormat {
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public enum RenderTextureFormat {
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public enum FilterMode {
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode {
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}

	public class Texture : Object {

		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
	}

	// Pixels are kept as RGBA bytes, row 0 at the bottom as in Unity; a new texture is transparent black.
	public class Texture2D : Texture {

		int w, h;
		byte[] rgba;

		public TextureFormat format { get; private set; }

		public Texture2D (int width, int height) : this (width, height, TextureFormat.RGBA32, true) {
		}

		public Texture2D (int width, int height, TextureFormat textureFormat, bool mipChain) {
			w = Math.Max (width, 0);
			h = Math.Max (height, 0);
			format = textureFormat;
		}

		public override int width {
			get { return w; }
			set { }
		}

		public override int height {
			get { return h; }
			set { }
		}

		byte[] Pixels {
			get {
				if (rgba == null || rgba.Length != w * h * 4) {
					rgba = new byte[w * h * 4];
				}
				return rgba;
			}
		}

		bool HasAlpha {
			get { return format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.DXT1; }
		}

		static byte ToByte (float v) {
			return (byte)Math.Round (Math.Min (Math.Max (v, 0f), 1f) * 255f);
		}

		public Color GetPixel (int x, int y) {
			if (w == 0 || h == 0) {
				return new Color (0f, 0f, 0f, 0f);
			}
			x = Math.Min (Math.Max (x, 0), w - 1);
			y = Math.Min (Math.Max (y, 0), h - 1);
			byte[] p = Pixels;
			int i = (y * w + x) * 4;
			return new Color (p [i] / 255f, p [i + 1] / 255f, p [i + 2] / 255f, p [i + 3] / 255f);
		}

		public void SetPixel (int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= w || y >= h) {
				return;
			}
			byte[] p = Pixels;
			int i = (y * w + x) * 4;
			p [i] = ToByte (color.r);
			p [i + 1] = ToByte (color.g);
			p [i + 2] = ToByte (color.b);
			p [i + 3] = HasAlpha ? ToByte (color.a) : (byte)255;
		}

		public Color[] GetPixels () {
			Color[] result = new Color[w * h];
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					result [y * w + x] = GetPixel (x, y);
				}
			}
			return result;
		}

		public void SetPixels (Color[] colors) {
			int n = Math.Min (colors.Length, w * h);
			for (int i = 0; i < n; i++) {
				SetPixel (i % w, i / w, colors [i]);
			}
		}

		public void Apply () {
		}

		public void Apply (bool updateMipmaps, bool makeNoLongerReadable = false) {
		}

		public bool Resize (int width, int height) {
			w = Math.Max (width, 0);
			h = Math.Max (height, 0);
			rgba = null;
			return true;
		}

		// Nothing is rendered, so the pixels read from the screen or a render texture are opaque black.
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps = true) {
			byte[] p = Pixels;
			int rw = (int)source.width, rh = (int)source.height;
			for (int y = 0; y < rh; y++) {
				int ty = destY + y;
				if (ty < 0 || ty >= h) {
					continue;
				}
				for (int x = 0; x < rw; x++) {
					int tx = destX + x;
					if (tx < 0 || tx >= w) {
						continue;
					}
					int i = (ty * w + tx) * 4;
					p [i] = 0;
					p [i + 1] = 0;
					p [i + 2] = 0;
					p [i + 3] = 255;
				}
			}
		}

		public byte[] EncodeToPNG () {
			if (w == 0 || h == 0) {
				return null;
			}
			byte[] p = Pixels;
			byte[] flipped = new byte[p.Length];
			int row = w * 4;
			for (int y = 0; y < h; y++) {
				Buffer.BlockCopy (p, (h - 1 - y) * row, flipped, y * row, row);
			}
			using (Image<Rgba32> image = Image.LoadPixelData<Rgba32> (flipped, w, h)) {
				using (System.IO.MemoryStream stream = new System.IO.MemoryStream ()) {
					if (HasAlpha) {
						image.SaveAsPng (stream);
					} else {
						image.SaveAsPng (stream, new SixLabors.ImageSharp.Formats.Png.PngEncoder { ColorType = SixLabors.ImageSharp.Formats.Png.PngColorType.Rgb });
					}
					return stream.ToArray ();
				}
			}
		}

		// Decodes PNG or JPG bytes and takes the image's size; false, with the texture unchanged, on bad bytes.
		public bool LoadImage (byte[] data) {
			return LoadImage (data, false);
		}

		public bool LoadImage (byte[] data, bool markNonReadable) {
			if (data == null || data.Length == 0) {
				return false;
			}
			Image<Rgba32> image;
			try {
				image = Image.Load<Rgba32> (data);
			} catch (Exception) {
				return false;
			}
			using (image) {
				int iw = image.Width, ih = image.Height;
				byte[] top = new byte[iw * ih * 4];
				image.CopyPixelDataTo (top);
				byte[] p = new byte[top.Length];
				int row = iw * 4;
				for (int y = 0; y < ih; y++) {
					Buffer.BlockCopy (top, (ih - 1 - y) * row, p, y * row, row);
				}
				w = iw;
				h = ih;
				rgba = p;
			}
			return true;
		}
	}

	public class RenderTexture : Texture {

		static readonly List<RenderTexture> pool = new List<RenderTexture> ();

		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public RenderTexture (int width, int height, int depth) : this (width, height, depth, RenderTextureFormat.Default) {
		}

		public RenderTexture (int width, int height, int depth, RenderTextureFormat format) {
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public bool Create () {
			return true;
		}

		public void Release () {
		}

		public static RenderTexture GetTemporary (int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) {
			foreach (RenderTexture rt in pool) {
				if (rt && rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format) {
					pool.Remove (rt);
					return rt;
				}
			}
			return new RenderTexture (width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary (RenderTexture temp) {
			if (temp && !pool.Contains (temp)) {
				pool.Add (temp);
			}
		}
	}
}
