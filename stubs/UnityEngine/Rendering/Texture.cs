// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: pixels kept in memory, PNG/JPG through ImageSharp, nothing rendered.
using System;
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

	public class Texture : Object {

		public virtual int width { get; set; }
		public virtual int height { get; set; }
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

		public static RenderTexture active { get; set; }

		public RenderTexture (int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}
	}
}
