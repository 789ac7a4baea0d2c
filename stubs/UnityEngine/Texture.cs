// Stand-in of the Unity engine: textures hold real 8-bit pixels; PNG encoding and decoding go through BigGustave.
using BigGustave;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture {
		TextureFormat format;
		// Stored as the 8-bit format holds them: index y * width + x, y = 0 at the bottom.
		Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color32[width * height];
		}

		Color32 store(Color c) {
			Color32 p = c;
			if (format == TextureFormat.RGB24) p.a = 255;
			return p;
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = store(color); }

		public Color[] GetPixels() {
			var colors = new Color[pixels.Length];
			for (int i = 0; i < colors.Length; i++) colors[i] = pixels[i];
			return colors;
		}

		public void SetPixels(Color[] colors) {
			for (int i = 0; i < pixels.Length; i++) pixels[i] = store(colors[i]);
		}

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

		public void Apply() { }

		// PNG rows run from the top.
		public byte[] EncodeToPNG() {
			PngBuilder png = PngBuilder.Create(width, height, format != TextureFormat.RGB24);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color32 p = pixels[y * width + x];
					png.SetPixel(new Pixel(p.r, p.g, p.b, p.a, false), x, height - 1 - y);
				}
			return png.Save();
		}

		// As Unity, a PNG takes its own size and the ARGB32 format.
		public bool LoadImage(byte[] data) {
			Png png = Png.Open(data);
			width = png.Width;
			height = png.Height;
			format = TextureFormat.ARGB32;
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Pixel p = png.GetPixel(x, height - 1 - y);
					pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
				}
			return true;
		}
	}
}
