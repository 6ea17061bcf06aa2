// Stand-in for the Unity engine (UnityEngine): audio. No sound is output; a clip holds decoded samples
// (MP3 through NLayer, PCM WAV read directly), and a playing AudioSource advances its play position with
// simulated time, so GetOutputData gives the samples that would be sounding now.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21 }
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
	public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }

	public sealed class AudioClip : Object
	{
		internal float[] m_Data = new float[0];
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public int samples { get { return channels == 0 ? 0 : m_Data.Length / channels; } }
		public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }
		public AudioDataLoadState loadState { get; internal set; } = AudioDataLoadState.Loaded;
		public AudioClipLoadType loadType { get; internal set; } = AudioClipLoadType.DecompressOnLoad;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			int start = offsetSamples * channels;
			for (int i = 0; i < data.Length && start + i < m_Data.Length; i++) m_Data[start + i] = data[i];
			return true;
		}

		/// <summary>Decodes an MP3 or PCM WAV file; a clip whose loadState is Failed when the bytes are not one.</summary>
		internal static AudioClip Decode(byte[] data, string ext, string name)
		{
			var clip = new AudioClip { name = name ?? "" };
			try
			{
				if (ext == ".wav" || (data.Length > 12 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')) DecodeWav(clip, data);
				else DecodeMp3(clip, data);
			}
			catch (Exception e)
			{
				clip.m_Data = new float[0];
				clip.loadState = AudioDataLoadState.Failed;
				Debug.LogWarning("AudioClip " + name + " could not be decoded: " + e.Message);
			}
			return clip;
		}
		static void DecodeMp3(AudioClip clip, byte[] data)
		{
			using (var mp3 = new NLayer.MpegFile(new MemoryStream(data)))
			{
				var all = new List<float>();
				var buf = new float[8192];
				int n;
				while ((n = mp3.ReadSamples(buf, 0, buf.Length)) > 0) all.AddRange(buf.Take(n));
				if (all.Count == 0 || mp3.SampleRate <= 0) throw new InvalidDataException("no MPEG audio frames");
				clip.channels = mp3.Channels;
				clip.frequency = mp3.SampleRate;
				clip.m_Data = all.ToArray();
			}
		}
		static void DecodeWav(AudioClip clip, byte[] d)
		{
			int pos = 12, ch = 1, rate = 44100, bits = 16;
			while (pos + 8 <= d.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(d, pos, 4);
				int size = BitConverter.ToInt32(d, pos + 4);
				if (id == "fmt ") { ch = BitConverter.ToInt16(d, pos + 10); rate = BitConverter.ToInt32(d, pos + 12); bits = BitConverter.ToInt16(d, pos + 22); }
				else if (id == "data")
				{
					int bytes = bits / 8, count = Math.Min(size, d.Length - pos - 8) / bytes;
					var s = new float[count];
					for (int i = 0; i < count; i++)
					{
						int o = pos + 8 + i * bytes;
						s[i] = bits == 16 ? BitConverter.ToInt16(d, o) / 32768f : bits == 8 ? (d[o] - 128) / 128f : BitConverter.ToInt32(d, o) / 2147483648f;
					}
					clip.channels = ch; clip.frequency = rate; clip.m_Data = s;
					return;
				}
				pos += 8 + size + (size & 1);
			}
			throw new InvalidDataException("no WAV data chunk");
		}
	}

	public class AudioBehaviour : Behaviour { }

	public class AudioListener : AudioBehaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
		public static void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
			foreach (var s in Object.FindObjectsOfType<AudioSource>())
			{
				var part = new float[samples.Length];
				s.GetOutputData(part, channel);
				for (int i = 0; i < samples.Length; i++) samples[i] += part[i];
			}
		}
	}

	public class AudioSource : AudioBehaviour
	{
		[SerializeField] AudioClip m_Clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public int priority = 128;
		double m_Position;      // seconds into the clip
		float m_Delay;          // seconds left before a delayed start
		bool m_Playing, m_Paused;

		static AudioSource() { Engine.PreLateUpdate += AdvanceAll; }

		/// <summary>Another clip stops what is playing, as in Unity.</summary>
		public AudioClip clip { get { return m_Clip; } set { if (!ReferenceEquals(m_Clip, value)) Stop(); m_Clip = value; } }
		public bool isPlaying { get { return m_Playing && !m_Paused && m_Delay <= 0f && m_Clip != null && m_Clip.samples > 0; } }
		public float time
		{
			get { return (float)m_Position; }
			set { m_Position = Math.Max(0.0, value); }
		}
		public int timeSamples
		{
			get { return m_Clip == null ? 0 : (int)(m_Position * m_Clip.frequency); }
			set { m_Position = m_Clip == null ? 0.0 : (double)value / m_Clip.frequency; }
		}

		void OnEnable() { if (playOnAwake && m_Clip != null && !m_Playing) Play(); }
		void OnDisable() { Stop(); }

		public void Play()
		{
			if (m_Clip == null) return;
			if (m_Clip.loadState == AudioDataLoadState.Failed) { Debug.LogError("Cannot play AudioClip " + m_Clip.name + ": it failed to load"); return; }
			if (!m_Paused) m_Position = 0.0;
			m_Playing = true; m_Paused = false; m_Delay = 0f;
		}
		/// <summary>
		/// The delay in samples is ignored here, so playback starts at once, unlike Unity, which
		/// waits that many samples before the clip sounds.
		/// </summary>
		public void Play(ulong delaySamples) { Play(); }
		public void PlayDelayed(float delay) { Play(); m_Delay = delay; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which plays the clip once on top of whatever
		/// the source is already playing, scaled by volumeScale in the second overload.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void Stop() { m_Playing = false; m_Paused = false; m_Position = 0.0; m_Delay = 0f; }
		/// <summary>
		/// Both overloads are empty in this stub, whereas Unity creates a temporary object at the
		/// position that plays the clip and is destroyed when the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

		static void AdvanceAll()
		{
			foreach (var s in Object.FindObjectsOfType<AudioSource>()) s.Advance(Time.deltaTime);
		}
		void Advance(float dt)
		{
			if (!m_Playing || m_Paused || m_Clip == null || !isActiveAndEnabled) return;
			if (m_Delay > 0f) { m_Delay -= dt; return; }
			m_Position += dt * pitch;
			if (m_Position >= m_Clip.length)
			{
				if (loop && m_Clip.length > 0f) m_Position %= m_Clip.length;
				else { m_Playing = false; m_Position = 0.0; }
			}
		}

		/// <summary>The samples of one channel that end at the play position (silence when not playing).</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
			if (!isPlaying || mute) return;
			int ch = m_Clip.channels, end = timeSamples;
			float gain = volume * AudioListener.volume;
			for (int i = 0; i < samples.Length; i++)
			{
				int frame = end - samples.Length + i;
				if (loop && frame < 0) frame += m_Clip.samples;
				int idx = frame * ch + Math.Min(channel, ch - 1);
				if (frame >= 0 && idx < m_Clip.m_Data.Length) samples[i] = m_Clip.m_Data[idx] * gain;
			}
		}
		public float[] GetOutputData(int numSamples, int channel) { var s = new float[numSamples]; GetOutputData(s, channel); return s; }
	}
}
