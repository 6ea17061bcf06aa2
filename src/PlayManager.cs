/*
 * Plays one track at a time through the attached AudioSource. Start loads the bundled Ayumingo mp3
 * from StreamingAssets. Play is a no-op until LoadAudioClip has completed with a clip, because it
 * checks isDone.
 */
using UnityEngine;
using System.IO;
using System.Collections;



////========
// audioClipを使用して音楽を再生するManager
public class PlayManager : MonoBehaviour
{
	private	static PlayManager mInstance;
	
	private	string	musicURL;
	private	AudioSource audioSource;
	private	bool 	mIsDone = false;
	
	private string mTitle = string.Empty;
	private string mArtist = string.Empty;

	public static PlayManager sharedInstance{ 
		get{
			if(mInstance == null){
				mInstance = FindObjectOfType(typeof (PlayManager)) as PlayManager;
			}
			return mInstance;
		}
	}

	public bool isDone {
		get { return mIsDone; }
	}

	public static string title
	{
		get 
		{
			if(sharedInstance == null)
				return null;

			return sharedInstance.mTitle;
		}
	}


	public static string artist
	{
		get 
		{
			if(sharedInstance == null)
				return null;
			
			return sharedInstance.mArtist;
		}
	}
	
	//========
	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}
	
	void SetAudioClip(AudioClip clip, bool isImmediately = false)
	{
		if ( audioSource == null )
			return;
		
		AudioClip prev = audioSource.clip;
		audioSource.clip = clip;
		
		if ( prev != null ) {
			// DestroyImmediate frees the old clip at once instead of at the end of the frame.
			if ( isImmediately )
				DestroyImmediate(prev);
			else
				Destroy(prev);
		}
	}

	private void OnDisable()
	{
		SetAudioClip(null, true);
	}
	
	//========
	IEnumerator Start () {
		mIsDone = false;
		
		SetAudioClip(null);
		
		musicURL = Path.Combine(Application.streamingAssetsPath, "BGM/Ayumingo.mp3");
		
		IEnumerator loader = LoadAudioClip();
		while (loader.MoveNext()) {
			yield return loader.Current;
		}
		
		SetMusicInformation();
	}
	
	//========
	public void SetURL ( string url ) {
		if ( audioSource == null )
			return;
			
		mIsDone = false;
		
		SetAudioClip(null);
		
		musicURL = url;
		
		Debug.Log("SetURL: " + musicURL);
		
		Formation.sharedInstance.SendMessage("ResetCondition");
		
		SetMusicInformation();
	}

	private void SetMusicInformation()
	{
		mTitle = MusicDataManager.sharedInstance.GetSelectedMusicTitle();
		mArtist = MusicDataManager.sharedInstance.GetSelectedMusicArtist();

		MessageDispatcher.Dispatch("ToolBarItem","StartMusic");
	}

	public IEnumerator LoadAudioClip (){
		if (string.IsNullOrEmpty (musicURL)){
			yield break;
		}

		// An empty URL or a null clip leaves isDone false. Leaving the using block disposes the
		// request even on yield break.
		using (WWW www = new WWW (musicURL)){
			yield return www;

			// Asks for a 2D clip that streams its audio.
			AudioClip clip = www.GetAudioClip (false, true);
			if (clip == null) {
				yield break;
			}
			
			SetAudioClip(clip);
		} 
		
		mIsDone = true;
	}
	
	//========
	public void	Play(){
		if ( audioSource == null || !isDone )
			return;
		
		if ( audioSource.isPlaying )
			return;

		Debug.Log ("Play Music");
		audioSource.Play();
	}
	//========
	public void	Pause(){
		if ( audioSource == null )
			return;
			
		if ( !audioSource.isPlaying )
			return;
			
		audioSource.Pause();
	}
	//========
	public bool	isPlaying {
		get {
			if ( audioSource == null )
				return false;
				
			return audioSource.isPlaying;
		}
	}
}
