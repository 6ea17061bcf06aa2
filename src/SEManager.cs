/*
 * Maps sound-effect IDs to clips set in the inspector and plays them on this object's AudioSource,
 * with an optional delay per effect. Awake packs the clip fields into an array in ID order, so
 * Play can index it with the ID minus one.
 */
using UnityEngine;

public class SEManager : MonoBehaviour {

	public enum SEID
	{
		Invalid = -1,
		None = 0,
		ShakeBegan = 1,
		ShakeEnded = 2,
		Tap = 3,
		CameraOperation = 4,
		Appearance = 5,
		IntroductionFall = 6,
		IntroductionBow = 7,
		IntroductionJump = 8,
		IntroductionPulldown = 9,
		AppearanceSpecial1 = 10,
		AppearanceSpecial2 = 11,
		AppearanceSpecial3 = 12
	}

	public AudioClip shakeBegan;
	public AudioClip shakeEnded;
	public AudioClip tap;
	public AudioClip cameraOperation;
	public AudioClip appearance;
	public AudioClip introductionFall;
	public AudioClip introductionBow;
	public AudioClip introductionJump;
	public AudioClip introductionPulldown;
	public AudioClip appearanceSpecial1;
	public AudioClip appearanceSpecial2;
	public AudioClip appearanceSpecial3;
	public float[] delays;
	AudioClip[] clips;

	void Awake()
	{
		// This order must match the SEID values starting at ShakeBegan = 1; inserting a clip
		// elsewhere shifts every later effect.
		clips = new AudioClip[]{
			this.shakeBegan,
			this.shakeEnded,
			this.tap,
			this.cameraOperation,
			this.appearance,
			this.introductionFall,
			this.introductionBow,
			this.introductionJump,
			this.introductionPulldown,
			this.appearanceSpecial1,
			this.appearanceSpecial2,
			this.appearanceSpecial3
		};
	}

	private void Play(SEID id)
	{
		// ShakeBegan (1) maps to index 0 and AppearanceSpecial3 (12) to index 11; None and Invalid
		// give -1 and -2.
		int index = (int)id - 1;
		this.GetComponent<AudioSource>().clip = this.clips[index];

		// A delays array shorter than the clip list gives the later effects no delay; for example,
		// three delays cover only IDs 1 to 3.
		float delay = (index >= this.delays.Length) ? 0f : this.delays[index];
		this.GetComponent<AudioSource>().PlayDelayed(delay);
	}

	static private SEManager mSEManager;
	static public SEManager sharedInstance {
		get {
			if(mSEManager ==null) {
				mSEManager = GameObject.FindObjectOfType<SEManager>();
			}
			return mSEManager;
		}
	}
}
