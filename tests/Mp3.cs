// Test data: writes MPEG-1 Layer III files that the game decodes - silence, or loud noise made of
// quantised spectral lines of +-1 (count1 region, table B) at a chosen global gain.
using System;
using System.Collections.Generic;
using System.IO;

namespace Tests
{
	public static class Mp3
	{
		/// <summary>Writes seconds of mono 44.1 kHz audio; loud noise, or silence when loud is false; an ID3 tag with a title.</summary>
		public static void Write(string path, float seconds, bool loud, int gain = 187, string title = null, string artist = "")
		{
			var rnd = new Random(7);
			var file = new List<byte>();
			if (title != null)
			{
				var tag = new List<byte>();
				foreach (var (id, text) in new[] { ("TIT2", title), ("TPE1", artist) })
				{
					var body = System.Text.Encoding.UTF8.GetBytes("\u0003" + text);
					tag.AddRange(System.Text.Encoding.ASCII.GetBytes(id));
					tag.AddRange(new byte[] { 0, 0, (byte)(body.Length >> 8), (byte)body.Length, 0, 0 });
					tag.AddRange(body);
				}
				file.AddRange(new byte[] { (byte)'I', (byte)'D', (byte)'3', 3, 0, 0, 0, 0, (byte)(tag.Count >> 7), (byte)(tag.Count & 0x7F) });
				file.AddRange(tag);
			}
			int frames = (int)(seconds * 44100 / 1152);
			for (int f = 0; f < frames; f++)
			{
				var side = new Bits(); var main = new Bits();
				side.Put(0, 18);
				for (int gr = 0; gr < 2; gr++)
				{
					side.Put(loud ? 1152 : 0, 12); side.Put(0, 9); side.Put(loud ? gain : 0, 8); side.Put(0, 4 + 1 + 15 + 4 + 3 + 1 + 1); side.Put(1, 1);
					if (loud) for (int q = 0; q < 144; q++) { main.Put(0, 4); main.Put(rnd.Next(16), 4); }
				}
				var frame = new byte[417];
				new byte[] { 0xFF, 0xFB, 0x90, 0xC4 }.CopyTo(frame, 0);
				side.Bytes().CopyTo(frame, 4);
				main.Bytes().CopyTo(frame, 21);
				file.AddRange(frame);
			}
			File.WriteAllBytes(path, file.ToArray());
		}

		class Bits
		{
			readonly List<bool> bits = new List<bool>();
			public void Put(int value, int n) { for (int i = n - 1; i >= 0; i--) bits.Add(((value >> i) & 1) != 0); }
			public byte[] Bytes()
			{
				var b = new byte[(bits.Count + 7) / 8];
				for (int i = 0; i < bits.Count; i++) if (bits[i]) b[i / 8] |= (byte)(0x80 >> (i % 8));
				return b;
			}
		}
	}
}
