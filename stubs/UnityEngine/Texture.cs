// Stand-in for the Unity engine (UnityEngine): textures. Nothing is drawn; a texture keeps its size and
// pixels, LoadImage reads PNG and JPEG through StbImageSharp, EncodeToPNG writes a real PNG file.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
			this.format = format;
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
		public bool Resize(int w, int h)
		{
			this.width = Math.Max(0, w); this.height = Math.Max(0, h);
			m_Pixels = new Color32[this.width * this.height];
			return true;
		}
		/// <summary>Reads a PNG or JPEG file's bytes; false (and a red 8x8 texture, as Unity does) when they are not an image.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				Resize(img.Width, img.Height);
				for (int i = 0; i < m_Pixels.Length; i++)
					m_Pixels[i] = new Color32(img.Data[i * 4], img.Data[i * 4 + 1], img.Data[i * 4 + 2], img.Data[i * 4 + 3]);
				return true;
			}
			catch (Exception)
			{
				Resize(8, 8);
				for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(255, 0, 0, 255);
				return false;
			}
		}
		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void LoadRawTextureData(IntPtr data, int size) { }
		public void LoadRawTextureData(byte[] data) { }

		/// <summary>The pixels as a PNG file (bottom row last, as Unity stores rows bottom-up).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var p = m_Pixels[y * width + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			WriteBE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
			var c = new byte[4]; WriteBE(c, 0, crc); s.Write(c, 0, 4);
		}
		static uint[] s_CrcTable;
		static uint Crc(uint crc, byte[] b, int off, int len)
		{
			if (s_CrcTable == null)
			{
				s_CrcTable = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_CrcTable[n] = c; }
			}
			for (int i = off; i < off + len; i++) crc = s_CrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
		internal override Object CloneAsset()
		{
			var t = (Texture2D)base.CloneAsset();
			t.m_Pixels = (Color32[])m_Pixels.Clone();
			return t;
		}
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public class WebCamTexture : Texture
	{
		public WebCamTexture() { }
		public WebCamTexture(int width, int height, int fps) { this.width = width; this.height = height; requestedFPS = fps; }
		public WebCamTexture(string deviceName, int width, int height, int fps) : this(width, height, fps) { }
		public float requestedFPS { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>The device's camera: the stand-in has none, so playing shows a blank picture.</summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
}
