/*
 * Drives periodic world work: a looping TimerAction calls CheckProducing, which asks every tile
 * object to check its production and counts down a garbage-collection timer. It also detects the
 * device clock moving backwards, keeps a growing list of these events in PlayerPrefs, and posts
 * the list to the server, deleting it only when the server answers 0. Start must run before
 * Update, since Update uses the produceCheck that Start creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimerManager : MonoBehaviour 
{
	public	WorldManager			worldManager;
	public	CharacterManager		characterManager;
	
	private TimerAction				produceCheck;
	private TimerAction				characterTouchCheck;
	
	/// <summary>
	/// Starts true so the first Update runs CheckProducing at once instead of waiting for the
	/// timer; setting it again forces one more immediate check.
	/// </summary>
	public bool forceUpdate = true;
	
	private const int GC_ACT_TIME = 300;
	/// <summary>
	/// Counts CheckProducing calls down from GC_ACT_TIME; a collection is due once it drops below
	/// zero.
	/// </summary>
	public int	timeGC;
	
	public TimerManager()
	{
		
	}
	// Use this for initialization
	void Start () 
	{	
		produceCheck = new TimerAction(1,new FunctionPointer(CheckProducing));
		produceCheck.IsLoop = true;
		
		ResetGCTimer();
	}
	
	// Update is called once per frame
	void Update () 
	{
		produceCheck.Update();
		
		if(forceUpdate)
		{
			CheckProducing();
			forceUpdate = false;
		}
	}
	
	void	CheckProducing()
	{
		foreach( KeyValuePair<int,TileObject> tileObj in worldManager.tileObjectDictionary )
		{
			tileObj.Value.CheckProducing();
		}
		
		timeGC--;
		if(timeGC < 0)
		{
			SystemGCCollect();
		}
	}
	
	public void SystemGCCollect()
	{
		// Collects only when at least 21 counts have passed since the last reset, that is, when
		// timeGC is below 280. Example: from the countdown timeGC is -1, so 19 < 300 and it
		// collects; called directly with timeGC 290, 310 is not below 300, so nothing happens.
		if(timeGC+20 < GC_ACT_TIME)
		{
			System.GC.Collect();
			ResetGCTimer();
			CheckMemoryCheck(false);
		}
	}
	
	public void ResetGCTimer()
	{
		timeGC = GC_ACT_TIME;
	}
	
	public void CheckTimeHackWarning()
	{
		int lastTime = 0;
		
		int nowTime = TSUtil.NowUnixTime();
		
		if(PlayerPrefs.HasKey(SAVEKEY.TIME_HACK_CURRENT))
		{
			lastTime = PlayerPrefs.GetInt(SAVEKEY.TIME_HACK_CURRENT);
		}
		
		// The current time is saved before the comparison, so one backward jump warns once; later
		// calls compare against the already rolled-back time.
		PlayerPrefs.SetInt(SAVEKEY.TIME_HACK_CURRENT,nowTime);
		
		// On the first run there is no saved key, so lastTime stays 0 and no warning is shown.
		if(lastTime > nowTime)
		{
			if(BuildVersion.ISVERSION(BuildVersion.VERSION.DevelopmentVersion))
			{
				Debug.Log("ALRARO:DEV CheckTimeHackWarning() MID  ");
			}
			
			PopupManager.instance.ShowPopup(POPUP.TYPE0,DB.instance.GetString("STR015"),DB.instance.GetString("TimeHackWarning"));
			
			ABUSE_INFO info = new ABUSE_INFO();
			info.lastAction_DT = lastTime;
			info.client_DT = nowTime;
			
			AddAbuseInfo(info);
		}
	
	}
	
	
	private void AddAbuseInfo(ABUSE_INFO info)
	{
		
		ABUSE_INFO[] infos = null;
		
		if(PlayerPrefs.HasKey(SAVEKEY.TIME_HACK_INFO))
		{
			JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer ( typeof ( ABUSE_INFO[] ) );
			ABUSE_INFO[] existInfos = serializer.Deserialize ( PlayerPrefs.GetString ( SAVEKEY.TIME_HACK_INFO ) ) as ABUSE_INFO[];
			
			// Each record goes into a new array one longer than the stored one, so the stored list
			// keeps every event until the server accepts it.
			infos = new ABUSE_INFO[existInfos.Length+1];
			
			for( int i = 0 ; i < existInfos.Length ; i++)
			{
				infos[i] = existInfos[i];
			}
		}
		else
		{
			infos = new ABUSE_INFO[1];
		}
		infos[infos.Length-1] = info;
		
		string realJson = Newtonsoft.Json.JsonConvert.SerializeObject( infos );

		if( BuildVersion.ISVERSION( BuildVersion.VERSION.DevelopmentVersion ) )
		{
			Debug.Log( "ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + realJson );
		}
		
		PlayerPrefs.SetString ( SAVEKEY.TIME_HACK_INFO , realJson );
		
		if(BuildVersion.ISVERSION(BuildVersion.VERSION.DevelopmentVersion))
		{
			Debug.Log("ALRARO:DEV " + realJson );
		
		}

		// Each new record triggers a send of the whole stored list, including earlier records that
		// were not sent.
		AbusingInfoSend();
	}
	
	public void AbusingInfoSend()
	{
		if(!PlayerPrefs.HasKey(SAVEKEY.TIME_HACK_INFO))
			return;
		
		ABUSING_INFO_REQ req = new ABUSING_INFO_REQ();
		JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer ( typeof ( ABUSE_INFO[] ) );
		req.ABUSE_INFO = serializer.Deserialize ( PlayerPrefs.GetString ( SAVEKEY.TIME_HACK_INFO ) ) as ABUSE_INFO[];
		StartCoroutine("AbusingInfoReq",req);
	}
		
	IEnumerator AbusingInfoReq(ABUSING_INFO_REQ info_req)
	{
		string realJson = Newtonsoft.Json.JsonConvert.SerializeObject( info_req );
		
		if( BuildVersion.ISVERSION( BuildVersion.VERSION.DevelopmentVersion ) )
		{
			Debug.Log( "ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + realJson );
		}
		
		System.Text.Encoding enc = System.Text.Encoding.UTF8;
		byte[] bytArr = enc.GetBytes ( realJson );
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytArr);
		
		WWW www = new WWW ( URL_TABLE.game_abusingtime, bytArr, WWWManager.instance.headers );
		
		float fDelayTime = 0;
		
		// Waits until the request finishes, fails, or 10 seconds of accumulated Time.deltaTime
		// pass; Time.deltaTime follows the time scale.
		while(!www.isDone && www.error == null && fDelayTime < 10f )
		{
			fDelayTime += Time.deltaTime;
			yield return (0);
		}
		
		if(www.error == null)
		{
			if(fDelayTime < 10f )
			{
				if( BuildVersion.ISVERSION( BuildVersion.VERSION.DevelopmentVersion ) )
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text );
				}
				
				JsonExSerializer.Serializer ser = new JsonExSerializer.Serializer ( typeof ( ABUSING_INFO_RES ) );
				
				ABUSING_INFO_RES res = ser.Deserialize ( www.text ) as ABUSING_INFO_RES;
				
				
				// 여기서 부터는 메다 데이터를 특별히 요청 하지 않는 한, 문제 생기면 팝업창 띄우는 서버와의 상호작용 부분으로만 생각 돼어 야 한다.
				
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == 0)
					{
						// Only result 0 clears the stored records.
						PlayerPrefs.DeleteKey(SAVEKEY.TIME_HACK_INFO);
					} 
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					}
					else
					{
						// 서버리턴값의 팝업은 통합 되어 있으므로, 아래처럼 셋업해서 테이블을 보고 팝업을 만들도록
						PopupManager.instance.ShowErrorPopup( res.result );
						
						if( BuildVersion.ISVERSION( BuildVersion.VERSION.DevelopmentVersion ) )
						{
							Debug.Log( "ALRARO === [E]Error : GameServerError[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+res.result );
						}
						
					}
				}
				
					
			}
			else
			{
				NetworkManager.instance.SetTimeOutError( "ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
				
				// On timeout the coroutine still waits for the request to complete before
				// disposing it.
				yield return www;
			}
			
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			// 타임 아웃 처리.... 에러의 경우...
			
			PopupManager.instance.ShowPopup( PopupManager.POPUP_TYPE7, www.error );
			
			if( BuildVersion.ISVERSION( BuildVersion.VERSION.DevelopmentVersion ) )
			{
				Debug.Log( "ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error );
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for( int i = 0; i < www.responseHeaders.Count; i++ )
				{
					enumer.MoveNext();
				    Debug.Log( "ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value );
				}
			}
		}
		
		www.Dispose();
		www = null;
		
		// Every branch above reaches this line, so the flag is cleared on every path.
		NetworkManager.instance.bTimeoutCheck = false;
	}
	
	public void CheckMemoryCheck(bool isStart)
	{
	}
}
