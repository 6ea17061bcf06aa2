// Stand-in for the Adfurikun rewarded-video ad SDK: a component on the object "AdfurikunMovieRewardUtility".
// It shows no ad: no video is prepared and no reward is given unless a test's own call prepares one
// (SetTestVideo). It answers as the SDK does, with SendMessage("MovieRewardCallback", [status, provider, info]).
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { PrepareSuccess, NotPrepared, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }

	const string Provider = "stand-in";
	static AdfurikunMovieRewardUtility s_Instance;
	GameObject m_Source;
	bool m_Prepared;
	bool m_WatchToEnd;

	/// <summary>The SDK's object lives for the whole run, as its Unity plug-in does: a scene's second copy goes.</summary>
	void Awake()
	{
		if (s_Instance != null && s_Instance != this) { Destroy(gameObject); return; }
		s_Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>For tests only: prepares one video, which is watched to the end (a reward) or fails.</summary>
	public void SetTestVideo(bool watchToEnd)
	{
		m_Prepared = true;
		m_WatchToEnd = watchToEnd;
		Send(ADF_MovieStatus.PrepareSuccess, "test");
	}

	public void setMovieRewardSrcObject(GameObject source) { m_Source = source; }
	public bool isPreparedMovieReward() { return m_Prepared; }

	public void playMovieReward()
	{
		if (!m_Prepared) { Send(ADF_MovieStatus.NotPrepared, null); return; }
		m_Prepared = false;
		StartCoroutine(PlayVideo(m_WatchToEnd));
	}

	IEnumerator PlayVideo(bool watchToEnd)
	{
		Send(ADF_MovieStatus.StartPlaying, "test");
		yield return null;
		Send(watchToEnd ? ADF_MovieStatus.FinishedPlaying : ADF_MovieStatus.FailedPlaying, "test");
		yield return null;
		Send(ADF_MovieStatus.AdClose, "test");
	}

	void Send(ADF_MovieStatus status, string info)
	{
		if (m_Source == null) return;
		m_Source.SendMessage("MovieRewardCallback", new ArrayList { (int)status, Provider, info }, SendMessageOptions.DontRequireReceiver);
	}
}
