using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using GameResource;

/// <summary>
/// Persistent component that fetches the rentable dancer list, keeps rental start times per dancer
/// key in memory only, and reports activations to the server.
/// </summary>
public class RentalDancerManager : MonoBehaviour
{
	public enum DancerStatus
	{
		ACTIVE = 0x00,	//임시기간
		RANTAL = 0x01,	//렌탈가능
		DISABLE = 0x02,	//렌탈기간이 지난 경우
		Available = ACTIVE,
	}

	private static RentalDancerManager mInstance	= null;
	private IDictionary<string,object> dicActiveDancer;
	private IList arrayDancer;
	IEnumerator crCommand;

	public static RentalDancerManager sharedInstance
	{ 
		get 
		{ 
			if (mInstance == null) 
			{
				// It lives on its own GameObject that is kept across scene loads, so its
				// coroutines survive scene changes.
				GameObject go = new GameObject("RentalDancerManager");
				go.AddComponent<RentalDancerManager>();
				mInstance = go.GetComponent<RentalDancerManager>();
				GameObject.DontDestroyOnLoad( go );
				mInstance.InitializeInstance();
			}

			return mInstance; 
		} 
	}

	public void Awake()
	{
	}

	public void InitializeInstance()
	{
		dicActiveDancer = new Dictionary<string, object>();
		// The handle is kept so a resume can stop this fetch before starting another.
		crCommand = getRentalDancerID ();
		StartCoroutine( crCommand );
	}

	void Start ()
	{
	}
	
	public IEnumerator getRentalDancerID ()
	{
		string url = InitManager.sharedInstance.getServerURL() + "/api/v1/products/";
		Debug.Log("===== Post RentalDancer =====\n" + url );

		bool isGetRentalDancer = false;
		// Requests repeat until one succeeds; until then arrayDancer keeps its old value, which is
		// null at first.
		while( isGetRentalDancer == false )
		{
			using (WWW www = new WWW (url))
			{
				yield return www;
				if( www.error == null )
				{
					// A reply that is not a JSON array sets arrayDancer to null and still ends the
					// loop.
					IList jsonRentalDancer = Json.Deserialize( www.text ) as IList;
					arrayDancer = jsonRentalDancer;
					isGetRentalDancer = true;
				}
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus) {	// Pause 상태로 전환한 경우
		} else {				// Resume 상태로 전환한 경우

			Debug.Log("RentalDancerManager Active getRentalDancerID");
			// Stopping first keeps at most one fetch running; the list is fetched again on every
			// resume.
			if (crCommand != null)
				StopCoroutine(crCommand);

			crCommand = getRentalDancerID ();
			StartCoroutine( crCommand );
		}
	}

	void Update ()
	{
	}

	//현재 어플이 렌탈 가능한 어플인지 확인( 검사가 안되있으면 false )
	public bool isEnableRental( string dancerKey )
	{
		if( arrayDancer == null ) 
			return false;

		//렌탈가능한 지 확인
		foreach (IDictionary<string, object> obj in arrayDancer )
		{
			string appCode = (string)JsonUtility.GetProperty( obj ,"app_code");
			if( dancerKey == appCode )
				return true;
		}
		return false;
	}

	//룰렛 리스트로 활성화된 리스트인지 확인( 검사가 안되있으면 false )
	public bool isEnable( )
	{
		if( arrayDancer == null ) 
			return false;

		return true;
	}

	//해당 dic 렌탈된 어플인지 확인
	public bool isRentalDancer( IDictionary<string, object> dancerDic )
	{
		if( dancerDic == null )
			return false;
		string isRenta = (string)JsonUtility.GetProperty( dancerDic , Resource00Define.CHARACTER_RENTAL);
		// Only the exact value "YES" marks a rental dancer; a missing field or any other value
		// does not.
		if( isRenta == "YES" )
			return true;

		return false;
	}
	//해당 dancerKey 렌탈된 어플인지 확인
	public bool isRentalDancer( string keyDancer )
	{
		IDictionary<string,object> character = Resource00.sharedInstance.getResourceDictionary( Resource00Define.RESOURCE_CHARACTER , keyDancer );
		return isRentalDancer(character);
	}

	//해당 댄서 스테이터스 가져오기( 검사가 안되있으면 DancerStatus.DISABLE )
	public DancerStatus GetDancerStatus( string dancerKey )
	{
		// Unknown key gives DISABLE. A non-rental dancer is always ACTIVE. A rental dancer listed
		// by the server is ACTIVE inside its period and RANTAL outside it. An unlisted one, or any
		// dancer before the list arrives, is DISABLE.
		IDictionary<string,object> character = Resource00.sharedInstance.getResourceDictionary( Resource00Define.RESOURCE_CHARACTER , dancerKey );
		if( character == null )
			return DancerStatus.DISABLE;

		//렌탈이 안된 어플이면
		if( RentalDancerManager.sharedInstance.isRentalDancer( character ) == false )
		{
			return DancerStatus.ACTIVE;
		}

		//렌탈가능한 어플인지 서버에게 받아야 함.
		{
			if( RentalDancerManager.sharedInstance.isEnableRental(dancerKey) == true )
			{
				//렌탈 기간인지 확인
				if( isRentalActive(dancerKey) == true )
					return DancerStatus.ACTIVE;

				return DancerStatus.RANTAL;
			}
		}

		//비활성화면 Disable
		return DancerStatus.DISABLE;
	}

	//해당 Dancer 렌탈 시간 저장( 검사가 안되있으면 DISABLE )
	public void SetRentalActive( string dancerKey)
	{
		IDictionary<string,object> character = Resource00.sharedInstance.getResourceDictionary( Resource00Define.RESOURCE_CHARACTER , dancerKey );
		if( character == null )
			return;

		//렌탈이 안된 어플이면
		if( RentalDancerManager.sharedInstance.isRentalDancer( character ) == false )
		{
			return;
		}

		// These are local-time ticks. Activating the same key again restarts its period.
		System.DateTime currentTime = System.DateTime.Now;
		long tickTime = currentTime.Ticks;

		if (dicActiveDancer.Keys.Contains ( dancerKey ) == true) {
			dicActiveDancer [dancerKey] = tickTime;
		} else {
			dicActiveDancer.Add ( dancerKey, tickTime );	
		}

		//제품 활성화 서버에 알림
		StartCoroutine( funcPostRentalDancerIndo(dancerKey) );

		Debug.Log("Add Dancer " + dancerKey + " " + dicActiveDancer.Count );

		// This reports the count of distinct dancers activated so far.
		GAManager.EventParam("RentalDancer", "Kind Num", dicActiveDancer.Count.ToString(), dicActiveDancer.Count );
	}

	//리스트로 시간 구한다.( 해당 어플 렌탈기간 경과는 -1, 렌탈 기간이면 시작시간으로 반환 )
	public long RentalBeginTimeTick( string dancerKey )
	{
		if( dicActiveDancer.Keys.Contains ( dancerKey ) == false ) {
			return -1;
		}


		long startTick = (long)dicActiveDancer [dancerKey];
		
		//시스템에 저장된 tick과 비교
		long currentTick = System.DateTime.Now.Ticks;	//틱을 시간으로 변경해준다.( TimeSpan )
		long passTick = currentTick - startTick;
		// If the clock is set back before the start tick, the period counts as over.
		if( passTick < 0 ) {
			return -1;
		}

		//최종 허용시간 구한다.
		IDictionary<string,object> character = Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_CHARACTER,dancerKey);
		// The rental time is in seconds and must be boxed as a long: 3600 seconds gives
		// 36,000,000,000 ticks.
		long AllowTick		= GetTickSeconds( (long)character[Resource00Define.CHARACTER_RENTALTIME]);

		//허용시간과 비교
		if( passTick > AllowTick )
		{
			return -1;
		}

		return startTick;
	}

	//리스트로 시간 구한다.( 해당 어플 렌탈기간 경과는 -1, 렌탈 기간이면 남은 시간으로 반환 )
	public long RentalRestPeriodTick( string dancerKey )
	{
		if( dicActiveDancer.Keys.Contains ( dancerKey ) == false ) {
			return -1;
		}


		long startTick = (long)dicActiveDancer [dancerKey];

		//시스템에 저장된 tick과 비교
		long currentTick = System.DateTime.Now.Ticks;	//틱을 시간으로 변경해준다.( TimeSpan )
		long passTick = currentTick - startTick;
		if( passTick < 0 ) {
			return -1;
		}

		//최종 허용시간 구한다.
		IDictionary<string,object> character = Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_CHARACTER,dancerKey);
		long AllowTick		= GetTickSeconds( (long)character[Resource00Define.CHARACTER_RENTALTIME]);

		//허용시간과 비교
		long restTick = AllowTick - passTick;
		if( restTick < 0 )
		{
			return -1;
		}

		return restTick;
	}

	//렌탈기간인지 확인
	bool isRentalActive( string dancerKey )
	{
		// -1 is the only value meaning inactive.
		long restTick = RentalRestPeriodTick(dancerKey);
		if( restTick != -1 )
		{
			System.TimeSpan ts = System.TimeSpan.FromTicks( restTick );
			return true;
		}
		return false;

	}

	//틱 산출 Math
	public static long GetTickMinutes( long min )
	{
		System.TimeSpan ts = System.TimeSpan.FromMinutes( min );
		return ts.Ticks;
	}

	//틱 산출 Math
	public static long GetTickSeconds( long sec )
	{
		System.TimeSpan ts = System.TimeSpan.FromSeconds( sec );
		return ts.Ticks;
	}

	IEnumerator funcPostRentalDancerIndo( string dancerKey )
	{
		string url = InitManager.sharedInstance.getServerURL() + "/api/v1/user/products/";

		WWWForm form = new WWWForm();
		// This is -1 if no user id was set.
		form.AddField("user_id", UserManager.sharedInstance.UserID	);
		form.AddField("product_app_code", dancerKey);

		using (WWW www = new WWW(url, form))
		{
			yield return www;

			if( www.error == null ) {
				Debug.Log( www.text );
			}
		}
	}
}
