// Replacement for the core of the audio-analysis kit "SAKit" (not served by a registry), written from the
// game's parts of it: the manager measures the volume of the music that is playing, data sources turn it
// into values, modifiers hand a value to their target every frame, triggers fire when it crosses a threshold.
using System.Linq;
using UnityEngine;

public abstract class SAAbstractManager : MonoBehaviour { }

/// <summary>
/// Measures the music each frame: the samples that the playing music source gives at its play position
/// (the source set here, else the one playing a streamed clip - the music; sound effects are not streamed).
/// </summary>
[AddComponentMenu("SAKit/System/SA Manager")]
public class SAManager : SAAbstractManager
{
	public AudioSource audioSource;
	public int sampleCount = 1024;
	public float rawVolume { get; private set; }
	public bool isPlaying { get; private set; }
	public int frame { get; private set; }
	float[] m_Samples;

	AudioSource Music()
	{
		if (audioSource != null) return audioSource;
		return FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.loadType == AudioClipLoadType.Streaming && s.isPlaying);
	}

	void Update()
	{
		frame++;
		var src = Music();
		isPlaying = src != null && src.isPlaying;
		if (!isPlaying) { rawVolume = 0f; return; }
		if (m_Samples == null || m_Samples.Length != sampleCount) m_Samples = new float[sampleCount];
		float sum = 0f;
		int channels = Mathf.Max(1, src.clip.channels);
		for (int ch = 0; ch < channels; ch++)
		{
			src.GetOutputData(m_Samples, ch);
			foreach (var s in m_Samples) sum += s * s;
		}
		rawVolume = Mathf.Sqrt(sum / (m_Samples.Length * channels));
	}
}

/// <summary>A value computed from the analysis each frame.</summary>
public abstract class SAAbstractDataSource : MonoBehaviour
{
	public float boost = 1f;
	public float current;
	public float previous;
	public float diff;
}

/// <summary>Hands its source's value (times boost, capped at valueMax, turned over when negative) to SAPerformAction on its target every frame.</summary>
public abstract class SABaseModifier : MonoBehaviour
{
	public SAAbstractDataSource source;
	public GameObject target;
	public float boost = 1f;
	public float valueMax = 1f;
	public bool negative;
	protected SAManager manager;

	public virtual void Awake() { Bind(); }
	public virtual void Start() { Bind(); }
	void Bind()
	{
		if (manager == null) manager = FindObjectOfType<SAManager>();
		if (source == null && manager != null) source = manager.GetComponent<SAAbstractDataSource>();
	}
	public void SetSource(SAAbstractDataSource dataSource) { source = dataSource; }

	/// <summary>The value handed on: source value times boost, at most valueMax, and valueMax minus it when negative.</summary>
	public float ModifiedValue(float raw)
	{
		float v = Mathf.Min(raw * boost, valueMax);
		return negative ? valueMax - v : v;
	}

	protected virtual void Update()
	{
		Bind();
		if (source == null) return;
		SAPerformAction(target != null ? target : gameObject, ModifiedValue(source.current));
	}

	public virtual void SAPerformAction(GameObject go, float value) { }
}

/// <summary>Calls OnSATrigger on its target when its source's value (times boost) rises across the threshold.</summary>
public abstract class SABaseTrigger : MonoBehaviour
{
	public SAAbstractDataSource source;
	public GameObject target;
	public float threshold = 0.5f;
	public float boost = 1f;
	bool m_Above;

	public virtual void Awake() { Bind(); }
	public virtual void Start() { }
	void Bind()
	{
		if (source != null) return;
		var manager = FindObjectOfType<SAManager>();
		if (manager != null) source = manager.GetComponent<SAAbstractDataSource>();
	}

	/// <summary>True once each time the value goes from below the threshold to at or above it.</summary>
	public bool Crossed(float value)
	{
		bool above = value >= threshold;
		bool fire = above && !m_Above;
		m_Above = above;
		return fire;
	}

	protected virtual void Update()
	{
		Bind();
		if (source == null) return;
		float v = source.current * boost;
		if (Crossed(v)) OnSATrigger(target != null ? target : gameObject, v);
	}

	public virtual void OnSATrigger(GameObject go, float value) { }
}

/// <summary>Fractal (several octaves of) smooth 1D noise, about -1 to 1.</summary>
public static class SAPerlin
{
	static float Noise(float x)
	{
		int i = Mathf.FloorToInt(x);
		float f = x - i, u = f * f * (3f - 2f * f);
		return Mathf.LerpUnclamped(Grad(i) * f, Grad(i + 1) * (f - 1f), u) * 2f;
	}
	static float Grad(int i)
	{
		unchecked { uint h = (uint)i * 374761393u; h = (h ^ (h >> 13)) * 1274126177u; return ((h >> 16) & 1) == 0 ? 1f : -1f; }
	}
	public static float Fbm(float x, int octave)
	{
		float sum = 0f, amp = 0.5f;
		for (int i = 0; i < octave; i++) { sum += Noise(x) * amp; x *= 2f; amp *= 0.5f; }
		return sum;
	}
}

public enum LightPropertyType { Intensity, Range, SpotAngle, ColorR, ColorG, ColorB, Hue, Enabled }

public static class SALightPropertyHelper
{
	public static void UpdateLight(Light light, LightPropertyType property, float value)
	{
		var c = light.color;
		switch (property)
		{
			case LightPropertyType.Intensity: light.intensity = value; break;
			case LightPropertyType.Range: light.range = value; break;
			case LightPropertyType.SpotAngle: light.spotAngle = value; break;
			case LightPropertyType.ColorR: c.r = value; light.color = c; break;
			case LightPropertyType.ColorG: c.g = value; light.color = c; break;
			case LightPropertyType.ColorB: c.b = value; light.color = c; break;
			case LightPropertyType.Hue: { float h, s, v; Color.RGBToHSV(c, out h, out s, out v); light.color = Color.HSVToRGB(Mathf.Repeat(value, 1f), s, v); break; }
			case LightPropertyType.Enabled: light.enabled = value > 0.5f; break;
		}
	}
}

public enum GameObjectPropertyType { PositionX, PositionY, PositionZ, RotationX, RotationY, RotationZ, ScaleX, ScaleY, ScaleZ, Scale, Active }

public static class SAGameObjectPropertyHelper
{
	public static void UpdateGameObject(GameObject go, GameObjectPropertyType property, float value)
	{
		var t = go.transform;
		Vector3 p = t.localPosition, r = t.localEulerAngles, s = t.localScale;
		switch (property)
		{
			case GameObjectPropertyType.PositionX: p.x = value; t.localPosition = p; break;
			case GameObjectPropertyType.PositionY: p.y = value; t.localPosition = p; break;
			case GameObjectPropertyType.PositionZ: p.z = value; t.localPosition = p; break;
			case GameObjectPropertyType.RotationX: r.x = value; t.localEulerAngles = r; break;
			case GameObjectPropertyType.RotationY: r.y = value; t.localEulerAngles = r; break;
			case GameObjectPropertyType.RotationZ: r.z = value; t.localEulerAngles = r; break;
			case GameObjectPropertyType.ScaleX: s.x = value; t.localScale = s; break;
			case GameObjectPropertyType.ScaleY: s.y = value; t.localScale = s; break;
			case GameObjectPropertyType.ScaleZ: s.z = value; t.localScale = s; break;
			case GameObjectPropertyType.Scale: t.localScale = Vector3.one * value; break;
			case GameObjectPropertyType.Active: go.SetActive(value > 0.5f); break;
		}
	}
}
