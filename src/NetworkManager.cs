using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using JsonExSerializer;
using SimpleSQL;
using Newtonsoft.Json;
using TS;
using Jayrock.Json;

/// <summary>
/// Every coroutine here is started by name through StartCoroutine(string), so each one can take at
/// most one argument, and a StopCoroutine call with the same name stops every running instance of
/// it. Start runs initObserver before the first Update, so the probe timers are seeded before
/// checkNetworkReachability reads them.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// Caps how many WWWImageDownload coroutines Update counts as running. With a value of 1,
	/// queued images download strictly one after another.
	/// </summary>
	private const int IMAGE_DOWNLOAD_LIMIT_MAX = 1;
	
	/// <summary>
	/// Measured in seconds of accumulated Time.deltaTime by every polling loop.
	/// checkNetworkReachability turns it into milliseconds as (10 + 0.5) * 1000 = 10500 ms between
	/// offline probes.
	/// </summary>
	public const float TIMEOUT = 10;
	/// <summary>
	/// Compared against differences of TSUtil.NowMillisecondsTime, so it is in the same
	/// milliseconds as the 10500 ms probe interval: 3000 + 1000 = 4000 ms between pings on the
	/// HONGKONG path.
	/// </summary>
	private const float PINGTIME = 3000 + 1000;
	/// <summary>
	/// FIFO queue of pending image requests. ImageDownload appends to the tail, Update starts and
	/// removes the head, and ImageDownloadCancel empties it.
	/// </summary>
	private List<IMAGE_DOWNLOAD>        arrEvent = new List<IMAGE_DOWNLOAD>();
	/// <summary>
	/// URL-keyed texture cache filled only by successful downloads. A later request for a cached
	/// URL is served without a network call, and an entry leaves only through
	/// DeleteDicImageTexture.
	/// </summary>
	private Dictionary<string, Texture2D>	    dicImageTexture = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Count of downloads in flight. Update increments it when it starts one, WWWImageDownload
	/// decrements it and clamps it at 0, and ImageDownloadCancel resets it.
	/// </summary>
	private int 						imageDownloadLimitCnt = 0;	
	private static NetworkManager s_instance;
	/// <summary>
	/// Passed to LoginSuccessInit, where only LT_LOGIN reloads player info from the local DB after
	/// a successful login.
	/// </summary>
	private enum LOGIN_TYPE
	{
		LT_LOGIN,
		LT_RELOGIN
	}
	/// <summary>
	/// Resolved lazily with FindObjectOfType and cached. The null comparison uses
	/// UnityEngine.Object's overloaded equality, so a destroyed cached component counts as null and
	/// triggers a new lookup. The getter returns null when no NetworkManager exists in the scene,
	/// and it logs that only when BuildVersion.ISVERSION(256) holds.
	/// </summary>
	public static NetworkManager instance 
	{
		get 
		{ 
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
				
				if(null == s_instance)
				{
					if( BuildVersion.ISVERSION(256) )
					{
						Debug.Log("Fail to get NetworkManager Instance");
					}
				}
			}
			return s_instance; 
		} 
	}
	
	/// <summary>
	/// Seeds both observer timestamps, so neither the offline probe nor the ping fires until its
	/// full interval has passed after startup.
	/// </summary>
	void Start()
	{
		initObserver();
	}
		
	/// <summary>
	/// Mirrors res.isNewAccount from the last successful login, the same value written to
	/// MyPlayerInfo.accountStatus.
	/// </summary>
	public int newAccount = 0;
	
	/// <summary>
	/// Starts the first login of a session. A success here, unlike ReLogin, also reloads player
	/// info from the local DB.
	/// </summary>
	public void Login()
	{		
		StartCoroutine("LoginReq");
	}
	
	/// <summary>
	/// Sends the same login request again after reconnecting. CheckVersion calls it whenever it
	/// does not force a patch.
	/// </summary>
	public void ReLogin()
	{
		StartCoroutine("ReLoginReq");
	}
	
	/// <summary>
	/// Builds LOGIN_REQ from saved credentials and device data and posts it to URL_TABLE.login. It
	/// sets bLogin for its duration, and it always sets bLoginFirstConnect, which lets the
	/// reachability observer start probing. Result 0 hands off to LoginSuccessInit. Known failure
	/// codes show alerts, while unknown codes, timeouts and transport errors fall back to
	/// LocalDB.Load_PlayerInfo, so the game still gets player data.
	/// </summary>
	IEnumerator LoginReq()
	{
		bLogin = true;
		
		LOGIN_REQ loginReq = new LOGIN_REQ();
		loginReq.deviceID = SystemInfo.deviceUniqueIdentifier;
		// Falls back to the device identifier when no credentials are saved. A first launch with
		// neither key stored sends deviceID as both loginID and pwd.
		if( PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID) )
			loginReq.loginID = PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
		else
			loginReq.loginID = loginReq.deviceID;
	
		if( PlayerPrefs.HasKey(SAVEKEY.PASSWORD) )
			loginReq.pwd = PlayerPrefs.GetString(SAVEKEY.PASSWORD);
		else
			loginReq.pwd =  loginReq.deviceID;
		
		loginReq.os = SystemInfo.operatingSystem;
		// The version field has three '|'-separated parts: Version.date, the shown asset version,
		// and the pay-market string for PatchVersion.marketType.
		loginReq.ver = Version.date + "|" + AssetBundleManager.GetShowVersion() + "|" + AssetBundleManager.GetPayMarket(PatchVersion.marketType);
		// Sends 0 when PatchVersion.isLowVersion is set, otherwise 1.
		loginReq.isHD = PatchVersion.isLowVersion ? 0 : 1;
		loginReq.deviceModel = SystemInfo.deviceModel;
		string strJsonReqData = JsonConvert.SerializeObject(loginReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + loginReq.loginID);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		// Login sets only the zone-check headers. The requests after login call
		// SetMD5ChecksumHeaders over their exact body bytes instead.
		WWWManager.instance.SetZoneCheckHeaders();
		
		// Passing postData makes WWW issue a POST, with the JSON bytes as the body and the shared
		// header dictionary.
		WWW www = new WWW(URL_TABLE.login, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		// Yields one frame per pass and stops on completion, an error, or delayTime reaching
		// TIMEOUT. At a steady 60 fps, deltaTime is about 0.0167 s, so a request gets roughly 600
		// frames. The clock is scaled game time, so it follows Time.timeScale.
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Set after the wait, whatever the outcome, so that from now on checkNetworkReachability
		// may start offline probes.
		bLoginFirstConnect = true;
		
		// Three outcomes follow. A transport error marks the client offline. No error with
		// delayTime at or above TIMEOUT counts as a timeout. Otherwise the body is parsed.
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				// The body is deserialized before the checksum test. When
				// IsRightResponseMD5ChecksumHeader fails, no result branch runs and the coroutine
				// goes straight to cleanup, with no popup.
				Serializer s = new Serializer(typeof(LOGIN_RES));
				LOGIN_RES res = (LOGIN_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					// setOnline acts only on a change. On a first login MyPlayerInfo.login is
					// still false at this point, because LoginSuccessInit sets it later, so
					// setOnlineInit only hides the offline button and does not request cash.
					instance.setOnline (true);
					if( BuildVersion.ISVERSION(256) )
					{
						Debug.Log("LoginReq res.result >>> " + res.result);				
					}
					
					// Each non-zero code maps to a different localized alert. Codes 1001 and 1002
					// use RESULT6 and RESULT5 in that order, and 1006 appends res.playerID to its
					// message.
					switch(res.result)
					{
						case 0:	
							EventManager.Instance.loginday = res.loginday;
							EventManager.Instance.loginreward = res.loginreward;
							LoginSuccessInit(LOGIN_TYPE.LT_LOGIN, res, www);
							break;
						case 1: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT1")); break;
						case 4: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT2")); break;
						case 3: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT3")); break;
						case 1006: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT4") + res.playerID); break;
						case 1001: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT6")); break;
						case 1002: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT5")); break;
						default: 
							if( BuildVersion.ISVERSION(256) )
							{
								Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
							}
							// An unrecognized server code still loads the locally stored player
							// info, so the session continues on local data.
							LocalDB.instance.Load_PlayerInfo();
							break;
					}
				}
			}
			else
			{
				// On a timeout, local player info is loaded first. SetTimeOutError then marks the
				// client offline and sets bTimeoutCheck, which the cleanup below clears again.
				LocalDB.instance.Load_PlayerInfo();
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				// Yielding the WWW suspends the coroutine until the request really finishes, so
				// Dispose below never runs on a request that is still in flight.
				yield return www;
			}
		}
		else
		{
			// A transport error forces the client offline. Through setOfflineInit this shows the
			// offline button, and the following checkNetworkReachability calls schedule
			// networkCheck probes.
			instance.setOnline (false);
			
			LocalDB.instance.Load_PlayerInfo();
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				// Logs every response header in gated builds by walking an explicit enumerator,
				// with the loop bounded by Count.
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		// While bTimeoutCheck is true, checkNetworkReachability starts no offline probe. Clearing
		// it here limits that suppression to the time between SetTimeOutError and the end of this
		// coroutine.
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
		bLogin = false;
	}
	
	/// <summary>
	/// Repeats LoginReq's request exactly, but success goes through LoginSuccessInit with
	/// LT_RELOGIN. None of its failure, unknown-code or timeout paths reload local player info.
	/// </summary>
	IEnumerator ReLoginReq()
	{
		bLogin = true;
		
		LOGIN_REQ loginReq = new LOGIN_REQ();
		loginReq.deviceID = SystemInfo.deviceUniqueIdentifier;
		if( PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID) )
			loginReq.loginID = PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
		else
			loginReq.loginID = loginReq.deviceID;
	
		if( PlayerPrefs.HasKey(SAVEKEY.PASSWORD) )
			loginReq.pwd = PlayerPrefs.GetString(SAVEKEY.PASSWORD);
		else
			loginReq.pwd =  loginReq.deviceID;
		
		loginReq.os = SystemInfo.operatingSystem;
		loginReq.ver = Version.date +"|"+ AssetBundleManager.GetShowVersion() + "|"+AssetBundleManager.GetPayMarket(PatchVersion.marketType);
		loginReq.isHD =  PatchVersion.isLowVersion ? 0 : 1;
		loginReq.deviceModel = SystemInfo.deviceModel;
		string strJsonReqData = JsonConvert.SerializeObject(loginReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + loginReq.loginID);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetZoneCheckHeaders();
		
		WWW www = new WWW(URL_TABLE.login, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		bLoginFirstConnect = true;
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(LOGIN_RES));
				LOGIN_RES res = (LOGIN_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					instance.setOnline (true);
					if( BuildVersion.ISVERSION(256) )
					{
						Debug.Log("ReLoginReq res.result >>> " + res.result);				
					}
					
					switch(res.result)
					{
						case 0:
							EventManager.Instance.loginday = res.loginday;
							EventManager.Instance.loginreward = res.loginreward;
							// With LT_RELOGIN, LoginSuccessInit refreshes money, cookie and
							// follow-up requests without calling LocalDB.Load_PlayerInfo.
							LoginSuccessInit(LOGIN_TYPE.LT_RELOGIN, res, www);
							break;
						case 1: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT1")); break;
						case 4: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT2")); break;
						case 3: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT3")); break;
						case 1006: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT4") + res.playerID); break;
						case 1001: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT6")); break;
						case 1002: AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORKMANAGER_RESULT5")); break;
						default:
							if( BuildVersion.ISVERSION(256) )
							{
								Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
							}
							break;
					}
				}
			}
			else
			{
				// Unlike LoginReq's timeout branch, local data is not reloaded here; the client is
				// only marked offline.
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
		bLogin = false;
	}
	
	/// <summary>
	/// Applies a successful login in a fixed order. It stores the identity and money from the
	/// response, replaces all shared headers with the session cookie plus the zone headers, applies
	/// the server's extra instruction to the local DB, and records LastPlayerID. For LT_LOGIN it
	/// then reloads local player info, and finally it starts the follow-up coroutines. The header
	/// reset has to come before those coroutines, because they post with
	/// WWWManager.instance.headers.
	/// </summary>
	private void LoginSuccessInit(LOGIN_TYPE type, LOGIN_RES res, WWW www)
	{
		MyPlayerInfo.login = true;
		
		// MyPlayerInfo.accountStatus and newAccount receive the same res.isNewAccount value.
		MyPlayerInfo.accountStatus = res.isNewAccount;
		MyPlayerInfo.playerID = res.playerID;
		newAccount = res.isNewAccount;
		
		MyPlayerInfo.playerInfo.cash_money = res.cash;
		// Only the HONGKONG country type takes coin, Exp and friendly point from the login
		// response. Other country types keep whatever values they already hold.
		if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			MyPlayerInfo.playerInfo.coin = res.coin;
			MyPlayerInfo.playerInfo.Exp = res.Exp;
			MyPlayerInfo.playerInfo.frindlyPoint = res.frindPoint;
		}
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("LoginSuccessInit : " + MyPlayerInfo.playerInfo.Exp + " " + MyPlayerInfo.playerInfo.coin + " " + MyPlayerInfo.playerInfo.frindlyPoint);
		}
		
		// Keeps only the part of SET-COOKIE before the first ';'. For example, "SID=abc; Path=/"
		// becomes the header Cookie: SID=abc. The headers are a Dictionary<string,string>, so a
		// response without SET-COOKIE makes this indexer throw KeyNotFoundException.
		string cookie = www.responseHeaders["SET-COOKIE"];
		string[] tempCookie = cookie.Split(';');
		WWWManager.instance.headers.Clear();
		WWWManager.instance.headers.Add("Cookie",tempCookie[0]);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("Cookie header set");
		}
		
		// Runs after Clear, so the zone headers removed by Clear are added again next to the
		// cookie. The gated log below reads headers["zone"], which depends on this call.
		WWWManager.instance.SetZoneCheckHeaders();
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(WWWManager.instance.headers["zone"]);
		}

		// res.extra selects a local DB action: 1 calls UpdateTable, 2 calls UpLoadDB, and 0 or any
		// other value does nothing.
		switch(res.extra)
		{
			case 0:
			break;
			case 1:
			LocalDB.instance.UpdateTable();
			break;
			case 2:
			LocalDB.instance.UpLoadDB();
			break;
			default:
			break;
		}
		
		// Stores the logged-in player ID in the info table, passed through LocalDB.SecureInt like
		// the other IDs written here.
		string query = "UPDATE info SET LastPlayerID = ?";
		LocalDB.instance.dbManager.Execute(query,LocalDB.instance.SecureInt(res.playerID));
		
		if(type == LOGIN_TYPE.LT_LOGIN)
		{
			LocalDB.instance.Load_PlayerInfo();
		}
		
		// Retries billing validation only when a transaction id was saved and has not been marked
		// "NONE". The three coroutines started here run at the same time rather than one after
		// another.
		if( PlayerPrefs.HasKey(SAVEKEY.IAP_TID) == true && PlayerPrefs.GetString(SAVEKEY.IAP_TID) != "NONE")
		{
			StartCoroutine("CashBillingValidatioReq");
		}
		StartCoroutine("GetAllCollTimeReq");
		StartCoroutine("FriendReceivedReq");
	}
	
	/// <summary>
	/// Validates the saved in-app purchase with its stored tid and billDate. Result 0 applies the
	/// returned cash and sets IAP_TID to "NONE", so the next login does not resend it. Results 1
	/// and 3 show popups and keep the tid for a later retry. Any other code also sets the tid to
	/// "NONE", so it is not retried.
	/// </summary>
	IEnumerator CashBillingValidatioReq()
	{
		CASH_REQ cashReq = new CASH_REQ();
		cashReq.tid = PlayerPrefs.GetString(SAVEKEY.IAP_TID);
		cashReq.billDate = PlayerPrefs.GetString(SAVEKEY.IAP_TID_DATE);
		string strJsonReqData = JsonConvert.SerializeObject(cashReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		// The checksum header is computed over these exact body bytes, so this call must come
		// after encoding and before the WWW is built from the same shared header dictionary.
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.cash_billingvalidation, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(CASH_RES));
				CASH_RES res = (CASH_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						MyPlayerInfo.playerInfo.cash_money = res.cash;
						// "#,0" formats with group separators and no decimals under the current
						// culture, so 1234567 shows as 1,234,567 when ',' is the group separator.
						MainUIScript_NGUI.instance.cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
						PlayerPrefs.SetString(SAVEKEY.IAP_TID,"NONE");
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PlayerPrefs.SetString(SAVEKEY.IAP_TID,"NONE");
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Fetches every cooldown timestamp and stores them in MyPlayerInfo.collTime, shifted by one.
	/// The request body is whatever GET_ALLCOLLTIME_REQ serializes to, with no fields set here.
	/// </summary>
	IEnumerator GetAllCollTimeReq()
	{
		GET_ALLCOLLTIME_REQ req = new GET_ALLCOLLTIME_REQ();
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.game_getallcolltime, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GET_ALLCOLLTIME_RES));
				GET_ALLCOLLTIME_RES res = (GET_ALLCOLLTIME_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						// Server entry i goes to slot i + 1, so slot 0 is never written here. For
						// example, a cooltime array of length 3 fills slots 1, 2 and 3.
						for(int i = 0; i < res.cooltime.Length; ++i)
						{
							MyPlayerInfo.collTime[i + 1] = res.cooltime[i];
							// CheckCollTime receives the slot i + 1 that was just written.
							MyPlayerInfo.CheckCollTime(i + 1);
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Updates locally first: the slot is set to the current Unix time and rechecked right away.
	/// The request then lets the server's answer overwrite the slot, so the UI doesn't wait for the
	/// round trip.
	/// </summary>
	public void UpdateCollTime(int type)
	{
		MyPlayerInfo.collTime[type] = TSUtil.NowUnixTime();
		MyPlayerInfo.CheckCollTime(type);
		StartCoroutine("UpdateCollTimeReq", type);
	}
	
	/// <summary>
	/// Sends the cooldown type. On result 0, type 0 clears every slot, and any other type stores
	/// res.serverTime in its own slot, replacing the local timestamp written by UpdateCollTime.
	/// </summary>
	IEnumerator UpdateCollTimeReq(int type)
	{
		UPDATE_COOLTIME_REQ req = new UPDATE_COOLTIME_REQ();
		req.cooltimeType = type;
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.game_updatecooltime, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(UPDATE_COOLTIME_RES));
				UPDATE_COOLTIME_RES res = (UPDATE_COOLTIME_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						// Type 0 zeroes every index of collTime, including slot 0, and reruns
						// CheckCollTime on each one.
						if(type == 0)// All
						{
							for(int i = 0; i < MyPlayerInfo.collTime.Length; ++i)
							{
								MyPlayerInfo.collTime[i] = 0;
								MyPlayerInfo.CheckCollTime(i);
							}
						}
						else
						{
							MyPlayerInfo.collTime[type] = res.serverTime;
							MyPlayerInfo.CheckCollTime(type);
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	public void GetAllInfo()
	{
		StartCoroutine("stGetAllInfo");
	}
	
	/// <summary>
	/// Each flag is set only when its request gets result 0 with a valid checksum. stGetAllInfo
	/// waits on them, so a failed request leaves the chain paused, and the NetWorkError popup those
	/// requests raise has only Quit on its buttons.
	/// </summary>
	private bool bAllInfoReqSuccess;
	private bool bGetInvenInfoReqSuccess;
	private bool bGetShopOpenInfoReqSuccess;
	private bool bGetQuestInfoReqSuccess;
	private bool bGetSkillInfoReqSuccess;
	
	/// <summary>
	/// Loads the player's data strictly in order: all info, inventory, shop opening, quests,
	/// skills. Each step waits frame by frame for the previous success flag. Only after all five
	/// does it write LoadStatus 3 for the player, set loadComplete, run the pet and quest UI
	/// checks, and hand off to LocalDB.LoadingAfterWork.
	/// </summary>
	IEnumerator stGetAllInfo()
	{
		bAllInfoReqSuccess = false;
		bGetInvenInfoReqSuccess = false;
		bGetShopOpenInfoReqSuccess = false;
		bGetQuestInfoReqSuccess = false;
		bGetSkillInfoReqSuccess = false;
	
		// Waits one frame after resetting the flags, so the first request starts on the next
		// frame.
		yield return null;
		
		StartCoroutine("AllInfoReq");
		while (!(bAllInfoReqSuccess))
			yield return null;
		
	    StartCoroutine("GetInvenInfoReq");
	    while (!(bGetInvenInfoReqSuccess))
			yield return null;
		
	    StartCoroutine("GetShopOpenInfoReq");
	    while (!(bGetShopOpenInfoReqSuccess))
			yield return null;
		
	    StartCoroutine("GetQuestInfoReq");
	    while (!(bGetQuestInfoReqSuccess))
			yield return null;
		
	    StartCoroutine("GetSkillInfoReq");
	    while (!(bGetSkillInfoReqSuccess))
			yield return null;	

		// Runs only after every success flag is true, so the stored load status is written only
		// when all five loads have succeeded.
		string query  = "UPDATE T_Player SET LoadStatus = ? WHERE PlayerID = ?";
		LocalDB.instance.dbManager.Execute(query,LocalDB.instance.SecureInt(3) ,LocalDB.instance.SecureInt(MyPlayerInfo.playerID));
		
		MyPlayerInfo.loadComplete = true;
		MyPlayerInfo.CheckInvalidPet();
		MainUIScript_NGUI.instance.AddQuestCharacter();
		MainUIScript_NGUI.instance.CheckExtraQuestRepeat();

		MainUIScript_NGUI.instance.ShowQuestPanel();
		MainUIScript_NGUI.instance.ShowQuestList();
		
		LocalDB.instance.LoadingAfterWork(MyPlayerInfo.playerID);
	}
	
	/// <summary>
	/// Shows a popup whose two buttons both quit the application. Each call subscribes Quit again
	/// with +=, so repeated calls add more handlers.
	/// </summary>
	public void NetWorkError()
	{
		PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NETWORKMANAGER_RESULT8"), StringManager.instance.GetString("NETWORKMANAGER_RESULT9"));
		PopupManager.instance.SelectPopupButton0Event += Quit;
		PopupManager.instance.SelectPopupButton1Event += Quit;
	}
	
	/// <summary>
	/// Requests the player's full state for MyPlayerInfo.playerID. Result 0 resets both
	/// MyPlayerInfo and FriendPlayerInfo, then rebuilds the player, worlds, deployed objects, pets
	/// and UCC, creating scene objects and characters along the way. The flag that lets
	/// stGetAllInfo continue is set only at the very end. Codes 1 and 3 show popups without
	/// NetWorkError. Code 2, any other code, a timeout, or a transport error calls NetWorkError,
	/// and none of these paths changes the online state.
	/// </summary>
	IEnumerator AllInfoReq()
	{
		GETALLINFO_REQ getAllInfoReq = new GETALLINFO_REQ();
		getAllInfoReq.playerID = MyPlayerInfo.playerID;
		string strJsonReqData = JsonConvert.SerializeObject(getAllInfoReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(strJsonReqData);
		}
		
		WWW www = new WWW(URL_TABLE.getAllInfo, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GETALLINFO_RES));
				GETALLINFO_RES res = (GETALLINFO_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{	
						FriendPlayerInfo.Reset();
						MyPlayerInfo.Reset();
						
						MyPlayerInfo.lastseq = res.lastseq;
						MyPlayerInfo.playerInfo = res.PLAYER_INFO[0];
						Serializer iserializer = new Serializer(typeof(int[]));
						// The player record carries invenMax as a serialized string, which is
						// parsed into the int[] InvenMax.
						MyPlayerInfo.playerInfo.InvenMax = (int[])iserializer.Deserialize(MyPlayerInfo.playerInfo.invenMax);
		
						for(int i = 0; i < res.WORLD_INFO.Length; ++i)
						{
							MyPlayerInfo.AddWorld(res.WORLD_INFO[i], 4);
						}
						SceneManager.instance.worldManager.CheckOpenSector();
						// Every deploy record is added to MyPlayerInfo in one pass before any
						// scene object is created in the second pass, so CreateObject can see the
						// complete deploy set.
						for(int i = 0; i < res.DEPLOY_INFO.Length; ++i)
						{
							MyPlayerInfo.AddDeploy(res.DEPLOY_INFO[i], 4);
						}
						for(int i = 0; i < res.DEPLOY_INFO.Length; ++i)
						{
							SceneManager.instance.worldManager.CreateObject(res.DEPLOY_INFO[i]);
						}
						
						// Each pet's gift timer is stamped with the current Unix time before it is
						// added, which replaces the server's value for that field.
						for(int i = 0; i < res.PET_INFO.Length; ++i)
						{
							res.PET_INFO[i].giftTime_DT = TSUtil.NowUnixTime();
							MyPlayerInfo.AddPet(res.PET_INFO[i], 4);
						}
						// Only pets whose status is 2 or 3 get a character at a random position;
						// other statuses get none.
						for(int i = 0; i < res.PET_INFO.Length; ++i)
						{
							if( res.PET_INFO[i].petstatus == 2 || res.PET_INFO[i].petstatus == 3 )
							{
								SceneManager.instance.characterManager.CreateRandomPositionCharacter(res.PET_INFO[i].seqno);
							}
						}	
						
						for(int i = 0; i < res.UCC_INFO.Length; ++i)
						{
							MyPlayerInfo.AddUCC(res.UCC_INFO[i], 4);
						}
						
						// The loading screen stays up when its type is WEAK and is hidden for any
						// other type.
						if( LoadingManager.instance.GetLoadingType() != LOADINGTYPE.WEAK )
				  		{
					  		LoadingManager.instance.HideLoading();																			
				  		}
						
						MainUIScript_NGUI.instance.SetPicture(res.PLAYER_INFO[0].PicURL);
						
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("TLM : [[[[[[[[[[[[[[[[[[[[   MyPlayer AllInfo Load Complete   ]]]]]]]]]]]]]]]]]]]]");
						}
						
						WorldUIScript.instance.mainCamera = 	Camera.main;
						WorldUIScript.instance.mainCameraPrePos = Vector3.one;
						
						MainUIScript_NGUI.instance.UpdatePlayerInfo(4);
						
						if(!UIManagerScript.instance.IsActivePanel(UI_PANEL.QUEST_PANEL))
						{
							MainUIScript_NGUI.instance.ShowMyInfo();
							MainUIScript_NGUI.instance.ShowInfoPanel();
							MainUIScript_NGUI.instance.ShowMenuButtonPanel();
						}
					
						// Converts the time elapsed since energy_DT into whole friendly points and
						// keeps the remainder. For example, with a point period of 600 and 1500
						// elapsed, 2 points are added, the rest is 300, and energy_DT becomes now
						// − 300, so the next point arrives after 300 more.
						int intervalTime = TSUtil.NowUnixTime() - MyPlayerInfo.playerInfo.energy_DT;
						int addLovelyPoint = intervalTime / MyPlayerInfo.LOVELY_POINT_TIME;
						if(addLovelyPoint > 0 && MyPlayerInfo.playerInfo.frindlyPoint < MyPlayerInfo.MAX_LOVELY_POINT)
						{
							// No points are added when the elapsed time is shorter than one period
							// or when frindlyPoint has already reached MAX_LOVELY_POINT. In that
							// case energy_DT keeps its old value.
							int restTime = intervalTime % MyPlayerInfo.LOVELY_POINT_TIME;
							MyPlayerInfo.UpdateMoney(3, addLovelyPoint);
							MyPlayerInfo.playerInfo.energy_DT = TSUtil.NowUnixTime() - restTime;
						}
						
						// Set last, so stGetAllInfo moves on only after all of the state and UI
						// work above is finished.
						bAllInfoReqSuccess = true;
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if(res.result == 2)
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
					else
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				// On a timeout this coroutine shows NetWorkError and disposes the request
				// immediately, without waiting for it, and it leaves the online state untouched.
				NetWorkError();
			}
		}
		else
		{
			NetWorkError();
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
			
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}	
	
	/// <summary>
	/// Loads the inventory for the session with an empty request. Result 0 adds every item and sets
	/// the inventory flag. Every other outcome except codes 1 and 3 ends in NetWorkError.
	/// </summary>
	IEnumerator GetInvenInfoReq()
	{
		GETINVENINFO_REQ getInvenInfoReq = new GETINVENINFO_REQ();
		
		string strJsonReqData = JsonConvert.SerializeObject(getInvenInfoReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(strJsonReqData);
		}
		
		WWW www = new WWW(URL_TABLE.getinveninfo, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GETINVENINFO_RES));
				GETINVENINFO_RES res = (GETINVENINFO_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						for(int i = 0; i < res.INVEN_INFO.Length; ++i)
						{
							// Own-data loads pass 4 as the second argument, while the friend loads
							// in FriendAllInfoReq pass 5.
							MyPlayerInfo.AddInventoryItem(res.INVEN_INFO[i], 4);
						}
						bGetInvenInfoReqSuccess = true;
						
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("TLM : [[[[[[[[[[[[[[[[[[[[   InvenInfo Load Complete   ]]]]]]]]]]]]]]]]]]]]");
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if(res.result == 2)
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
					else
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				NetWorkError();
				yield return www;
			}
		}
		else
		{
			NetWorkError();
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Loads the player's shop-opening records the same way as the inventory and releases
	/// stGetAllInfo's third step on result 0.
	/// </summary>
	IEnumerator GetShopOpenInfoReq()
	{
		GETSHOPOPENINFO_REQ getShopOpenInfoReq = new GETSHOPOPENINFO_REQ();
		
		string strJsonReqData = JsonConvert.SerializeObject(getShopOpenInfoReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(strJsonReqData);
		}
		
		WWW www = new WWW(URL_TABLE.getshopopeninfo, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GETSHOPOPENINFO_RES));
				GETSHOPOPENINFO_RES res = (GETSHOPOPENINFO_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						for(int i = 0; i < res.SHOPOPEN_INFO.Length; ++i)
						{
							MyPlayerInfo.AddShopOpen(res.SHOPOPEN_INFO[i], 4);
						}
						bGetShopOpenInfoReqSuccess = true;
						
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("TLM : [[[[[[[[[[[[[[[[[[[[   ShopOpenInfo Load Complete   ]]]]]]]]]]]]]]]]]]]]");
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if(res.result == 2)
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
					else
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				NetWorkError();
				yield return www;
			}
		}
		else
		{
			NetWorkError();
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Loads the quest records and releases stGetAllInfo's fourth step. The quest UI calls in
	/// stGetAllInfo run only after this has succeeded.
	/// </summary>
	IEnumerator GetQuestInfoReq()
	{
		GETQUESTINFO_REQ getQuestInfoReq = new GETQUESTINFO_REQ();
		
		string strJsonReqData = JsonConvert.SerializeObject(getQuestInfoReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(strJsonReqData);
		}
		
		WWW www = new WWW(URL_TABLE.getquestinfo, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GETQUESTINFO_RES));
				GETQUESTINFO_RES res = (GETQUESTINFO_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						for(int i = 0; i < res.QUEST_INFO.Length; ++i)
						{
							MyPlayerInfo.AddQuest(res.QUEST_INFO[i], 4);
						}
						bGetQuestInfoReqSuccess = true;
						
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("TLM : [[[[[[[[[[[[[[[[[[[[   QuestInfo Load Complete   ]]]]]]]]]]]]]]]]]]]]");
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if(res.result == 2)
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
					else
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				NetWorkError();
				yield return www;
			}
		}
		else
		{
			NetWorkError();
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Loads the skill records. This is the last step, and its flag gates the final DB status write
	/// and the UI setup in stGetAllInfo.
	/// </summary>
	IEnumerator GetSkillInfoReq()
	{
		GETSKILLINFO_REQ getSkillInfoReq = new GETSKILLINFO_REQ();
		
		string strJsonReqData = JsonConvert.SerializeObject(getSkillInfoReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		if( BuildVersion.ISVERSION(256) )
		{			
			Debug.Log(strJsonReqData);
		}
		
		WWW www = new WWW(URL_TABLE.getskillinfo, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
							
				Serializer s = new Serializer(typeof(GETSKILLINFO_RES));
				GETSKILLINFO_RES res = (GETSKILLINFO_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						for(int i = 0; i < res.SKILL_INFO.Length; ++i)
						{
							MyPlayerInfo.AddSkill(res.SKILL_INFO[i], 4);
						}
						
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("TLM : [[[[[[[[[[[[[[[[[[[[   SkillInfo Load Complete   ]]]]]]]]]]]]]]]]]]]]");
						}
						bGetSkillInfoReqSuccess = true;
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if(res.result == 2)
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
					else
					{
						NetWorkError();
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				NetWorkError();
				yield return www;
			}
		}
		else
		{
			NetWorkError();
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}	
	
	/// <summary>
	/// States of a friend visit. Update acts only on ALLINFO, GENVILLAIN, GETVILLAIN and END, and
	/// treats NONE and the *_WAIT states as idle frames while a coroutine runs. The coroutines and
	/// the popups move the state forward.
	/// </summary>
	enum FriendNetState
	{
		NONE,
		ALLINFO,		
		ALLINFO_WAIT,
		GENVILLAIN,
		GENVILLAIN_WAIT,
		GETVILLAIN,
		GETVILLAIN_WAIT,
		END
	}
	
	FriendNetState eFriendNetState = FriendNetState.NONE;
	
	/// <summary>
	/// Defers the visit load: the next Update sees ALLINFO and starts FriendAllInfoReq.
	/// </summary>
	public void FriendGetAllInfo()
	{
		eFriendNetState = FriendNetState.ALLINFO;
	}
	
	/// <summary>
	/// Starts the visit load right away, doing the same work as Update's ALLINFO case without
	/// waiting a frame.
	/// </summary>
	public void StartFriendGetAllInfo()
	{
		villain_issue_DT = 0;
		eFriendNetState = FriendNetState.ALLINFO_WAIT;
		StartCoroutine("FriendAllInfoReq");
	}	
	
	/// <summary>
	/// Issue time of the visited friend's villains. It is reset to 0 when a visit starts, filled by
	/// GenVillainReq or GetVillainReq, and sent by VillainHuntReq.
	/// </summary>
	private int villain_issue_DT = 0;
	
	/// <summary>
	/// Does three jobs each frame: one step of the friend-visit state machine, starting at most one
	/// queued image download, and the reachability check.
	/// </summary>
	void Update()
	{
		switch(eFriendNetState)
		{
		case FriendNetState.NONE :
			break;
		case FriendNetState.ALLINFO :
			villain_issue_DT = 0;
			eFriendNetState = FriendNetState.ALLINFO_WAIT;
			StartCoroutine("FriendAllInfoReq");
			break;
		case FriendNetState.ALLINFO_WAIT :
			break;
		// Moves to the WAIT state before starting the request, so the next frame does not start a
		// second GenVillainReq.
		case FriendNetState.GENVILLAIN :
			eFriendNetState = FriendNetState.GENVILLAIN_WAIT;
		
			GENVILLAIN_REQ req = VillainManager.instance.CreateVillainPet(SCENE_STATUS.FRIEND_SCENE);
			StartCoroutine("GenVillainReq", req);
			break;
		case FriendNetState.GENVILLAIN_WAIT :
			break;
		// Moves to GETVILLAIN_WAIT before starting GetVillainReq, which guards against a duplicate
		// start the same way.
		case FriendNetState.GETVILLAIN :
			eFriendNetState = FriendNetState.GETVILLAIN_WAIT;
		
			StartCoroutine("GetVillainReq");
			break;
		case FriendNetState.GETVILLAIN_WAIT :
			break;
		// Ends the visit: returns to NONE and hides the loading screen only when it is of the
		// VISIT type.
		case FriendNetState.END :				
			eFriendNetState = FriendNetState.NONE;
		
			if( LoadingManager.instance.GetLoadingType() == LOADINGTYPE.VISIT )
	  		{
		  		LoadingManager.instance.HideLoading();																			
	  		}			
			break;
		}
		
		
		
		// Starts the head of the queue only while the in-flight count is below 1. StartCoroutine
		// runs the coroutine up to its first yield, so a cached URL finishes and lowers the count
		// inside this call, and the next queued image starts on the next frame.
		if(arrEvent.Count > 0 && imageDownloadLimitCnt < IMAGE_DOWNLOAD_LIMIT_MAX)
		{	
			++imageDownloadLimitCnt;
			StartCoroutine("WWWImageDownload",arrEvent[0]);
			arrEvent.RemoveAt(0);
		}
		
		// Called every frame; the timestamps inside it decide whether a probe actually starts.
		checkNetworkReachability();
	}
	
	/// <summary>
	/// Loads the visited friend's state from the same getAllInfo endpoint, using
	/// FriendPlayerInfo.playerID. Result 0 resets only the world data, not all of MyPlayerInfo,
	/// then fills it with the friend's worlds, UCC, deploys and pets. It builds the friend scene
	/// and chooses the villain request from villainCreateState. Error codes, timeouts and transport
	/// errors show a popup whose first button takes the player home.
	/// </summary>
	IEnumerator FriendAllInfoReq()
	{
		GETALLINFO_REQ getAllInfoReq = new GETALLINFO_REQ();
		getAllInfoReq.playerID = FriendPlayerInfo.playerID;
		
		string strJsonReqData = JsonConvert.SerializeObject(getAllInfoReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(strJsonReqData);
		}
		
		WWW www = new WWW(URL_TABLE.getAllInfo, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GETALLINFO_RES));
				GETALLINFO_RES res = (GETALLINFO_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						// Only the world data is reset here; the other MyPlayerInfo contents are
						// kept.
						MyPlayerInfo.ResetWorld();
						
						FriendPlayerInfo.playerInfo = res.PLAYER_INFO[0];						
						
						for(int i = 0; i < res.WORLD_INFO.Length; ++i)
						{
							MyPlayerInfo.AddWorld(res.WORLD_INFO[i], 5);
						}
						SceneManager.instance.worldManager.CheckOpenSector();
						for(int i = 0; i < res.UCC_INFO.Length; ++i)
						{
							MyPlayerInfo.AddUCC(res.UCC_INFO[i], 5);
						}
						// Unlike AllInfoReq, each friend deploy is added and its object created in
						// the same pass, through CreateObjectFriend.
						for(int i = 0; i < res.DEPLOY_INFO.Length; ++i)
						{
							MyPlayerInfo.AddDeploy(res.DEPLOY_INFO[i], 5);
							SceneManager.instance.worldManager.CreateObjectFriend(res.DEPLOY_INFO[i]);
						}
						// The cooperation and raid status come from top-level response fields, not
						// from PLAYER_INFO.
						FriendPlayerInfo.playerInfo.COOP_CD = res.COOP_CD;
						FriendPlayerInfo.playerInfo.COOP_Stat = res.COOP_stat;
						
						FriendPlayerInfo.raidManageRes.data.stat = res.raid_stat;
						
						// Object loading starts before the friend's pets are added below.
						SceneManager.instance.worldManager.StartObjectLoad();
	
						for(int i = 0; i < res.PET_INFO.Length; ++i)
						{
							MyPlayerInfo.AddPet(res.PET_INFO[i], 5);
						}
						
						MainUIScript_NGUI.instance.ShowFriendInfo();
						MainUIScript_NGUI.instance.ShowInfoPanel();
						MainUIScript_NGUI.instance.ShowMenuButtonPanel();
						
						MainUIScript_NGUI.instance.SetPicture(res.PLAYER_INFO[0].PicURL);

						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("TLM : [[[[[[[[[[[[[[[[[[[[   Friend AllInfo Load Complete   ]]]]]]]]]]]]]]]]]]]]");
						}
						
						WorldUIScript.instance.mainCamera = 	Camera.main;
						WorldUIScript.instance.mainCameraPrePos = Vector3.one;
						
						// The state is set to END in the same frame that a villain request starts,
						// so Update's END case hides the VISIT loading screen without waiting for
						// GenVillainReq or GetVillainReq to finish.
						switch(FriendPlayerInfo.villainCreateState)
						{
							case VillainCreateState.CREATE_BEFORE:
							GENVILLAIN_REQ req = VillainManager.instance.CreateVillainPet(SCENE_STATUS.FRIEND_SCENE);
							StartCoroutine("GenVillainReq", req);
							eFriendNetState = FriendNetState.END;							
							break;
							// GETVILLAIN_WAIT is overwritten by END before any Update can see it.
							case VillainCreateState.CREATE_AFTER:
							eFriendNetState = FriendNetState.GETVILLAIN_WAIT;
							StartCoroutine("GetVillainReq");
							eFriendNetState = FriendNetState.END;							
							break;
							case VillainCreateState.HIT_END:
							case VillainCreateState.HIT_END_REWARD:
							//villain죽은거란다.
							eFriendNetState = FriendNetState.END;
							break;
							default:
							if( BuildVersion.ISVERSION(256) )
							{
								Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " FriendPlayerInfo.villainCreateState : " + FriendPlayerInfo.villainCreateState);
							}
							eFriendNetState = FriendNetState.END;
							break;
						}
						
						// Runs for the friend's ID after the switch, whichever villain branch was
						// taken.
						LocalDB.instance.LoadingAfterWork(FriendPlayerInfo.playerID);
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
						// Code 2 uses PopupManager's code-based error popup and wires cbGoHome
						// itself. Other codes use the local ShowErrorPopup, which does the same
						// wiring with a text message.
						if(res.result == 2)
						{
							PopupManager.instance.ShowErrorPopup(res.result);
							eFriendNetState = FriendNetState.NONE;
							PopupManager.instance.SelectPopupButton0Event += cbGoHome;
						}
						else
						{
							ShowErrorPopup(res.result.ToString());
						}
					}
				}
			}
			else
			{
				// A timeout here shows the home popup before waiting on the request; GenVillainReq
				// and GetVillainReq show it after the wait.
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				ShowErrorPopup("TimeOut");
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
			ShowErrorPopup(www.error);
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Shows a message built as STR085 + "\ncode:" + errorMsg, so a code of "1205" ends in
	/// "code:1205". It stops the visit state machine and adds cbGoHome to the first button with +=,
	/// which means each call adds one more handler.
	/// </summary>
	private void ShowErrorPopup(string errorMsg)
	{
		PopupManager.instance.ShowPopup (POPUP.TYPE0, DB.instance.GetString ("STR015"), DB.instance.GetString ("STR085")+"\ncode:"+errorMsg);
		eFriendNetState = FriendNetState.NONE;
		PopupManager.instance.SelectPopupButton0Event += cbGoHome;
	}
	
	/// <summary>
	/// Leaves the friend's scene: it resets the profile image, shows the VISIT loading screen,
	/// clears bChangeMapFriend, reloads MY_SCENE, and resets the world UI.
	/// </summary>
	void cbGoHome()
	{
		MainUIScript_NGUI.instance.ReSetProfileImage();
		LoadingManager.instance.ShowLoading (LOADINGTYPE.VISIT);
		MainUIScript_NGUI.instance.bChangeMapFriend = false;
		SceneManager.instance.ReloadLevel(SCENE_STATUS.MY_SCENE);
		WorldUIScript.instance.Reset();
	}	
	
	/// <summary>
	/// Posts a villain-creation request built by VillainManager, to which this coroutine adds the
	/// friend's ID. Result 0 and code 1202 are handled the same way: both store the issue time, end
	/// the visit, and mark the selected friend's VillainStatus as 1.
	/// </summary>
	IEnumerator GenVillainReq(GENVILLAIN_REQ req)
	{
		req.friendID = FriendPlayerInfo.playerID;
		
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.visit_genvillain, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(GENVILLAIN_RES));
				GENVILLAIN_RES res = (GENVILLAIN_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						villain_issue_DT = res.issue_DT;
						eFriendNetState = FriendNetState.END;
						
						// Writes through friendListArrSelectIndex, which must be a valid index
						// whenever the list is non-empty.
						if(FriendListScript_NGUI.friendListArr.Count > 0)
							FriendListScript_NGUI.friendListArr[FriendListScript_NGUI.friendListArrSelectIndex].VillainStatus = 1;
					}
					else if(res.result == 1202)
					{	//ALREADY_VILLAIN_EXIST
						villain_issue_DT = res.issue_DT;
						eFriendNetState = FriendNetState.END;
						
						if(FriendListScript_NGUI.friendListArr.Count > 0)
							FriendListScript_NGUI.friendListArr[FriendListScript_NGUI.friendListArrSelectIndex].VillainStatus = 1;
					}					
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
						ShowErrorPopup(res.result.ToString());
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				// Waits for the request to finish, then shows the home popup.
				yield return www;
				ShowErrorPopup("TimeOut");
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
			ShowErrorPopup(www.error);
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Fetches the friend's existing villains. Result 0 stores their issue time, ends the visit,
	/// and creates one scene villain per entry, each with the VILLAIN icon.
	/// </summary>
	IEnumerator GetVillainReq()
	{
		GETVILLAIN_REQ req = new GETVILLAIN_REQ();
		req.friendID = FriendPlayerInfo.playerID;
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.visit_getvillain, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(FRIENDVILLAIN_RES));
				FRIENDVILLAIN_RES res = (FRIENDVILLAIN_RES)s.Deserialize(www.text);
				Serializer ss = new Serializer(typeof(GEN_VILLAIN_INFO[]));
				// The villain list is nested JSON in the first entry, parsed before the checksum
				// check only when the result is 0.
				GEN_VILLAIN_INFO[] data = res.result == 0 ? (GEN_VILLAIN_INFO[])ss.Deserialize(res.FRIENDVILLAIN_INFO[0].json) : null;
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						// Every villain created below gets this shared issue time, which
						// VillainHuntReq later sends back.
						villain_issue_DT = res.FRIENDVILLAIN_INFO[0].issue_DT;
						
						eFriendNetState = FriendNetState.END;
						
						// Each entry's VillainCD is converted to a string to look up its
						// T_VillainPet row, then paired with the entry's seqno and added with the
						// friend source value 5.
						for(int i = 0; i < data.Length; ++i)
						{
							T_VillainPet villainpet = DB.instance.GetT_VillainPet(data[i].VillainCD.ToString());
							VILLAIN_INFO villainInfo = new VILLAIN_INFO(villainpet, data[i].seqno);
							villainInfo.issue_DT = villain_issue_DT;							
							MyPlayerInfo.AddVillain(villainInfo, 5);
							
							Villain v = SceneManager.instance.villainManager.CreateVillain(villainInfo.seqno, false);
							v.ChangeIcon(CharacterIconStatus.VILLAIN);
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
						ShowErrorPopup(res.result.ToString());
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
				ShowErrorPopup("TimeOut");
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
			ShowErrorPopup(www.error);
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	public void GetVillainHunt(int seq)
	{
		StartCoroutine("VillainHuntReq", seq);
	}
	
	/// <summary>
	/// Reports a hit on villain seq, sending the friend's ID and the villain issue time recorded
	/// earlier. Result 0 copies the returned VillainStatus into the friend-list entry found by
	/// GetMyFriendInfo.
	/// </summary>
	IEnumerator VillainHuntReq(int seq)
	{
		VILLAINHUNT_REQ req = new VILLAINHUNT_REQ();
		req.friendID = FriendPlayerInfo.playerID;
		req.issue_DT = villain_issue_DT;
		req.seqno = seq;
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.visit_hunt, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(HuntRes));
				HuntRes res = (HuntRes)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						FRIEND_INFO info = FriendListScript_NGUI.GetMyFriendInfo(FriendPlayerInfo.playerID);
						info.VillainStatus = res.VillainStatus;
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Shared timeout handling: it marks the client offline, shows the STR094 toast, logs in gated
	/// builds, and sets bTimeoutCheck. The calling coroutine clears the flag again after its
	/// cleanup.
	/// </summary>
	public void SetTimeOutError(string log)
	{
		instance.setOnline (false);
		AndroidManager.Instance.showShortToast(DB.instance.GetString("STR094"));
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log(log);
		}
		
		instance.bTimeoutCheck = true;
	}
	
	
	/// <summary>
	/// Refuses to send anything while offline and shows the STR098 notice; otherwise it starts the
	/// two-step cash flow.
	/// </summary>
	public void CashUseReq(CASH_UPDATE_REQ cashReq)
	{
		if(instance.bOnline == false)
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), StringManager.instance.GetString("STR098"));
		}
		else
		{
			StartCoroutine("CashUseReqCor", cashReq);
		}
	}
	
	/// <summary>
	/// Two-step cash change. It first fetches the current server cash, and on result 0 invokes the
	/// caller's callback and starts CashUpdateReqCor with the same request. The network indicator
	/// is shown for the whole first step.
	/// </summary>
	IEnumerator CashUseReqCor(CASH_UPDATE_REQ cashReq)
	{
		PopupManager.instance.ShowNetWork();
		
		CASH_GET_REQ cashGet = new CASH_GET_REQ();
		// This cash request is serialized with Jayrock, while CashGetReqCor serializes the same
		// CASH_GET_REQ type with Newtonsoft.
		string strJsonReqData = Jayrock.Json.Conversion.JsonConvert.ExportToString(cashGet);

		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.cash_get, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(CASH_UPDATE_RES));
				CASH_UPDATE_RES res = (CASH_UPDATE_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						// isAdd 0 is a spend and is checked against the fetched balance; any other
						// value proceeds without a check.
						if(cashReq.isAdd == 0)
						{
							// For a spend with cash 100 and value 30, 100 − 30 = 70 ≥ 0, so it
							// proceeds. With value 150 the result is −50: no callback runs, no
							// update is sent, and no popup is shown.
							if(res.cash - cashReq.value >= 0)
							{
								if(cashReq.callBack != null)
								{
									// The callback runs before CashUpdateReqCor has sent the
									// update, so it does not wait for the server to confirm the
									// change.
									cashReq.callBack(cashReq.data);
								}
					
								StartCoroutine("CashUpdateReqCor",cashReq);
							}
						}
						else
						{
							if(cashReq.callBack != null)
							{
								cashReq.callBack(cashReq.data);
							}
					
							StartCoroutine("CashUpdateReqCor",cashReq);
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				// On a timeout the network indicator is hidden before SetTimeOutError, and the
				// final HideNetWork below runs again after the wait.
				PopupManager.instance.HideNetWork();
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
		
		PopupManager.instance.HideNetWork();
		
	}
	
	/// <summary>
	/// Sends the whole CASH_UPDATE_REQ, serialized with Jayrock. Result 0 stores the server's new
	/// cash, refreshes every money display that is currently open, and may show a checkNum-specific
	/// popup. Codes other than 0, 1 and 3 use the code-based error popup. A timeout shows popup 6,
	/// and a transport error shows popup 7 with the error text.
	/// </summary>
	IEnumerator CashUpdateReqCor(CASH_UPDATE_REQ cashReq)
	{
		string strJsonReqData = Jayrock.Json.Conversion.JsonConvert.ExportToString(cashReq);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.cash_update, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(CASH_UPDATE_RES));
				CASH_UPDATE_RES res = (CASH_UPDATE_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						MyPlayerInfo.playerInfo.cash_money = res.cash;
						
						// Each panel is looked up by name and sent UpdateMoney only when it
						// currently exists, so closed panels are skipped.
						GameObject inventoryPanel = GameObject.Find("InventoryPanel_NGUI Controller");
						if(inventoryPanel != null)
						{
							inventoryPanel.SendMessage("UpdateMoney");	
						}
						GameObject petBookPanel = GameObject.Find ("PetBookPanel_NGUI Controller");
						if(petBookPanel != null)
						{
							petBookPanel.SendMessage("UpdateMoney");	
						}
						GameObject marketPanel = GameObject.Find ("MarketPanel_NGUI Controller");
						if(marketPanel != null)
						{
							marketPanel.SendMessage("UpdateMoney");	
						}
						GameObject pocketPanel = GameObject.Find ("PocketPanel_NGUI Controller");
						if(pocketPanel != null)
						{
							pocketPanel.SendMessage("UpdateMoney");	
						}
						
						MainUIScript_NGUI.instance.cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
						
						// checkNum 110 shows the offer text with cashReq.value, and 111 shows a
						// popup with literal text. Any other checkNum adds no popup.
						if(res.checkNum == 110)
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("OFFER_STR1"), StringManager.instance.GetString("OFFER_STR2", cashReq.value));
						}
						else if(res.checkNum == 111)
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("BUY"), "console pops");
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.ShowPopup(6);
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			PopupManager.instance.ShowPopup(7, www.error);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Requests the friend list with an empty JSON object as the body. The parsed response goes
	/// straight into FriendListScript_NGUI.friendListRes before the checksum test, so the static
	/// keeps the response even when the checksum fails. Result 0 needs no further handling.
	/// </summary>
	IEnumerator FriendReceivedReq()
	{
		string strJsonReqData = "{}";
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.friend_getlist, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(Friend_List_Res));
				FriendListScript_NGUI.friendListRes = (Friend_List_Res)s.Deserialize(www.text);
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(FriendListScript_NGUI.friendListRes.result == 0)
					{		
						
					}
					else if(FriendListScript_NGUI.friendListRes.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(FriendListScript_NGUI.friendListRes.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(FriendListScript_NGUI.friendListRes.result);
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("[E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + FriendListScript_NGUI.friendListRes.result);
						}
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			PopupManager.instance.ShowPopup(7, www.error);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	public void WorkingPetListNewReq(PetListScript_NGUI.PETLIST_STATUS eStatus)
	{
		StartCoroutine("WorkingPetListNewReqCor", eStatus);
	}
	
	/// <summary>
	/// Fetches the working-pet list through the coop_manage endpoint with the action
	/// "workingpetlistnew", with the network indicator shown from start to end. The response is
	/// stored in MyPlayerInfo.workingPetListRes before the checksum test.
	/// </summary>
	IEnumerator WorkingPetListNewReqCor(PetListScript_NGUI.PETLIST_STATUS eStatus)
	{
		PopupManager.instance.ShowNetWork();
		COOP_MANAGE_REQ req = new COOP_MANAGE_REQ();
		req.action = "workingpetlistnew";
		
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(WORKINGPETLIST_RES));
				MyPlayerInfo.workingPetListRes = (WORKINGPETLIST_RES)s.Deserialize(www.text);
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(MyPlayerInfo.workingPetListRes.result == 0)
					{
						MainUIScript_NGUI.instance.curPetListStatus_NGUI = eStatus;
						
						// Cooperation statuses replace the cooperation panel with the pet list,
						// and raid statuses open the pet list with false as the second argument.
						// Any other status only records curPetListStatus_NGUI.
						switch(eStatus)
						{
						case PetListScript_NGUI.PETLIST_STATUS.COOPERATION_STATUS :
						case PetListScript_NGUI.PETLIST_STATUS.COOPERATION_JOIN :
							UIManagerScript.instance.HidePanel(UI_PANEL.COOPERATION_PANEL);
							UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL);
							break;
						case PetListScript_NGUI.PETLIST_STATUS.RAID_JOIN :
						case PetListScript_NGUI.PETLIST_STATUS.RAID_SOLO :
							UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL, false);
							break;
						}		
					}
					else if(MyPlayerInfo.workingPetListRes.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(MyPlayerInfo.workingPetListRes.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(MyPlayerInfo.workingPetListRes.result);
						
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + MyPlayerInfo.workingPetListRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			PopupManager.instance.ShowPopup(7, www.error);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
		
		PopupManager.instance.HideNetWork();
	}
	
	public void GetPetWorkBoardReq(int playerID)
	{
		StartCoroutine("GetPetWorkBoardReqCor", playerID);
	}
	
	/// <summary>
	/// Fetches the work board for the given playerID and stores it in MyPlayerInfo.petWorkBoardRes
	/// before the checksum test. Result 0 opens the working-board panel.
	/// </summary>
	IEnumerator GetPetWorkBoardReqCor(int playerID)
	{
		PopupManager.instance.ShowNetWork();
		
		PET_WORK_BOARD_REQ req = new PET_WORK_BOARD_REQ();
		req.playerID = playerID;
		
		string strJsonReqData = JsonConvert.SerializeObject(req);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.getpetworkboard, bytes, WWWManager.instance.headers);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(PET_WORK_BOARD_RES));
				MyPlayerInfo.petWorkBoardRes = (PET_WORK_BOARD_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(MyPlayerInfo.petWorkBoardRes.result == 0)
					{
						UIManagerScript.instance.ShowPanel(UI_PANEL.WORKINGBOARD_PANEL);					
					}
					else if(MyPlayerInfo.petWorkBoardRes.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(MyPlayerInfo.petWorkBoardRes.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(MyPlayerInfo.petWorkBoardRes.result);
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + MyPlayerInfo.petWorkBoardRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			PopupManager.instance.ShowPopup(7, www.error);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
		
		PopupManager.instance.HideNetWork();
	}
	
	public void NetworkPingOpenUI(UI_PANEL panel)
	{
		StartCoroutine("NetworkPingUIReq",panel);
	}
	
	/// <summary>
	/// Checks that the server answers before opening a UI panel. It posts "{}" to the version URL
	/// and reads only the result field, parsing the reply as CASH_UPDATE_RES. Result 0 shows the
	/// requested panel.
	/// </summary>
	IEnumerator NetworkPingUIReq(UI_PANEL panel)
	{
		PopupManager.instance.ShowNetWork();
		string strJsonReqData = "{}";
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		// No header dictionary is passed, so the headers prepared by SetMD5ChecksumHeaders are not
		// sent with this request.
		WWW www = new WWW(URL_TABLE.version, bytes);
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(CASH_UPDATE_RES));
				CASH_UPDATE_RES res = (CASH_UPDATE_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						UIManagerScript.instance.ShowPanel(panel);
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				instance.setOnline (false);
				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			PopupManager.instance.ShowPopup(7, www.error);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		// This coroutine does not clear bTimeoutCheck, so after its timeout the flag stays set
		// until another request coroutine finishes.
		PopupManager.instance.HideNetWork();
	}
	
	void Quit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// True while at least one image download is still queued, not counting the one in flight.
	/// </summary>
	public bool CheckArrEvent()
	{
		if(arrEvent.Count > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Drops null or empty URLs. A duplicate URL is queued again, but once the first download
	/// succeeds the duplicate is served from dicImageTexture.
	/// </summary>
	public void ImageDownload(IMAGE_DOWNLOAD image)
    {
        if(image.url == null)
            return;

        if(image.url == string.Empty)
            return;

        if(image.url.Length <= 0)
            return;

	    arrEvent.Add(image);
    }
	
	/// <summary>
	/// Empties the queue, resets the in-flight count, and stops every WWWImageDownload started by
	/// name on this component.
	/// </summary>
	public void ImageDownloadCancel()
	{
		arrEvent.Clear();
		imageDownloadLimitCnt = 0;
		StopCoroutine("WWWImageDownload");
	}
	
	/// <summary>
	/// Applies a cached texture or downloads the image. The in-flight count is lowered once per
	/// run, whether the download succeeds or fails.
	/// </summary>
	IEnumerator WWWImageDownload(IMAGE_DOWNLOAD image)
    {
		// A cache hit completes without yielding, so the count drops inside the StartCoroutine
		// call made by Update.
		if( dicImageTexture.ContainsKey(image.url) )
		{
			if(--imageDownloadLimitCnt < 0)
		    	imageDownloadLimitCnt = 0;
			
			if(image.tex != null)
				image.tex.mainTexture = dicImageTexture[image.url];
		}
		else
		{
		    // Downloads with a GET request and no headers; yielding the WWW resumes when it
		    // completes.
		    WWW www = new WWW(image.url);
		    yield return www;
	
		    if(--imageDownloadLimitCnt < 0)
		    	imageDownloadLimitCnt = 0;
		    
		    // A texture is cached only when the download succeeded and a target exists. When
		    // image.tex is null the data is discarded and nothing is cached.
		    if(www.error == null && image.tex != null)
		    {
		        // The 4x4 size is only a starting size; LoadImageIntoTexture replaces the contents
		        // and resizes the texture to the downloaded image.
		        Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
		        www.LoadImageIntoTexture(texture);
				dicImageTexture.Add(image.url, texture);
		        image.tex.mainTexture = dicImageTexture[image.url];
		    }
			
			www.Dispose();    
			www = null;
		}
    }	
	
	/// <summary>
	/// Removes only the cache reference; the Texture2D object is not destroyed here.
	/// </summary>
	public void DeleteDicImageTexture(string url)
	{
		if( dicImageTexture.ContainsKey(url) )
		{
			dicImageTexture.Remove(url);
		}
	}
	
	//observer----------------------------------------------------------------------------------
	public bool bOnline = false;
	/// <summary>
	/// True while networkCheck or networkPingCheckReq is waiting on its request, which prevents
	/// another offline probe from starting.
	/// </summary>
	public bool bOnlineCheck = false;
	/// <summary>
	/// Stays false until the first login attempt finishes waiting; until then
	/// checkNetworkReachability starts no probes.
	/// </summary>
	public bool bLoginFirstConnect = false;
	/// <summary>
	/// True for the duration of LoginReq or ReLoginReq.
	/// </summary>
	private bool bLogin = false;
	
	/// <summary>
	/// Time of the last completed offline probe, in TSUtil milliseconds.
	/// </summary>
	private	long 				lcheckNetworkReachabilityTime;
	
	/// <summary>
	/// Sets both timers to now, so the first offline probe and the first ping each wait a full
	/// interval.
	/// </summary>
	private void initObserver()
	{
		lcheckNetworkReachabilityTime = TSUtil.NowMillisecondsTime();
		lpingCheckTime = TSUtil.NowMillisecondsTime();
	}

	/// <summary>
	/// Starts an offline probe when login has been attempted, the client is offline, no check or
	/// timeout is pending, and at least 10500 ms have passed since the last probe. Only when that
	/// whole condition fails does the HONGKONG branch consider a ping.
	/// </summary>
	private void checkNetworkReachability()
	{
		if( bLoginFirstConnect && !bOnline && !bOnlineCheck && !bTimeoutCheck && TSUtil.NowMillisecondsTime() - lcheckNetworkReachabilityTime >= (TIMEOUT + 0.5f) * 1000 )
		{
			StartCoroutine("networkCheck");
		}
		else if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			// Pings every 4000 ms or more, provided no ping is pending and the local DB is not
			// inside a transaction.
			if(bLoginFirstConnect && !bPingCheck && !LocalDB.instance.dbManager.IsInTransaction && TSUtil.NowMillisecondsTime() - lpingCheckTime >= PINGTIME)
			{
				StartCoroutine("networkPingCheckReq");
			}
		}
	}
	
	/// <summary>
	/// Acts only on a real change, so repeated calls with the same value do not repeat the online
	/// or offline setup.
	/// </summary>
	public void setOnline(bool _bOnline)
	{

		if(bOnline != _bOnline)
		{
			bOnline = _bOnline;
			if(bOnline)
			{
				setOnlineInit();
			}
			else
			{
				setOfflineInit();
			}
		}
	}
	
	/// <summary>
	/// Probes the version URL while offline. On a timely answer it stores the patch server URL. It
	/// then goes online if already logged in, or runs CheckVersion, which ends in ReLogin or a
	/// forced-patch alert. On a timeout or transport error the client stays offline, and the next
	/// probe comes 10500 ms after this one finished waiting.
	/// </summary>
	private IEnumerator networkCheck()
	{
		bOnlineCheck = true;
		
		string strJsonReqData = "{}";
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		// The probe body is sent without headers, so no checksum or cookie header goes with it,
		// and no response checksum is checked below.
		WWW www = new WWW(URL_TABLE.version, bytes);

		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}

		// Both values are updated before the outcome is examined, so the next probe interval
		// starts from the end of this wait, even after a failure.
		bOnlineCheck = false;
		lcheckNetworkReachabilityTime = TSUtil.NowMillisecondsTime();
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				Serializer s = new Serializer(typeof(VersionRes));
				VersionRes versionRes = (VersionRes)s.Deserialize(www.text);
				// Gives CheckVersion the base URL it uses for the patch info file.
				patchAddress = versionRes.patchServerURL;
				
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				if(MyPlayerInfo.login)
				{
					setOnline(true);
				}
				
				else
				{
					// Not logged in: the version check decides between a forced-patch alert and
					// ReLogin instead of going online directly.
					StartCoroutine("CheckVersion");
				}
			}
			else
			{
				yield return www;
			}
		}
		
		www.Dispose();		
		www = null;
	}
	
	/// <summary>
	/// Hides the offline button when the main UI exists, and refreshes cash from the server when
	/// logged in.
	/// </summary>
	private void setOnlineInit()
	{
		if(MainUIScript_NGUI.instance != null)
		{
			MainUIScript_NGUI.instance.offlineBtn.SetActive(false);
		}
		
		// When the first login brings the client online, MyPlayerInfo.login is still false here,
		// so this cash refresh only happens after a reconnect.
		if(MyPlayerInfo.login)
		{
			instance.CashGetReq();
		}
	}
	
	/// <summary>
	/// Shows the offline button whenever the client becomes offline.
	/// </summary>
	private void setOfflineInit()
	{
		MainUIScript_NGUI.instance.offlineBtn.SetActive(true);
	}
	
	/// <summary>
	/// Filled only by networkCheck from versionRes.patchServerURL.
	/// </summary>
	string patchAddress;
	
	/// <summary>
	/// Set by SetTimeOutError and cleared by most request coroutines at their end. While it is
	/// true, checkNetworkReachability starts no offline probe.
	/// </summary>
	public bool bTimeoutCheck = false;
	
	/// <summary>
	/// Compares the app and data versions with the server's patch info. It first tries to read the
	/// local currentVersion.txt, using "0.0.0.0.0" when that fails. A client older than the stable
	/// version, or a matching app version whose data version is older, sets forcePatch, and that
	/// shows an alert. Every other outcome calls ReLogin, including a failed or timed-out download
	/// of the patch info, which first marks the client offline.
	/// </summary>
	private IEnumerator CheckVersion()
	{
		bool forcePatch = false;
		
		if (BuildVersion.ISVERSION(256))
		{
			Debug.Log("ALRARO:JRK CheckVersion");
		}
		
		// The file name is "ver01_" plus the lowercased market type name plus ".ini". A market
		// type whose name is "Abc" gives ver01_abc.ini under patchAddress.
		WWW www = new WWW(patchAddress + "ver01_" + PatchVersion.marketType.ToString().ToLower() + ".ini");
		
		float delayTime = 0f;
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.isDone && www.error == null)
		{
			// Loads the locally installed data version; its first line is used only when this
			// request succeeds.
			WWW version = new WWW(AssetBundleManager.GetDirectoryWWW() + "currentVersion.txt");
			yield return version;
			
			System.IO.StringReader strReader = new System.IO.StringReader(www.text);
			// The patch info is read as three "key=value" lines: live version, a '/'-separated
			// list of live data versions, and the stable version. The code uses the value after
			// '=' from the second and third lines.
			string[] liveVersion = strReader.ReadLine().Split('=');
			string[] liveDataVersion = strReader.ReadLine().Split('=');
			string[] arrLiveDataVersion = liveDataVersion[1].Split('/');
			string[] stableaVersion = strReader.ReadLine().Split('=');

			string clientVersion = PatchVersion.version.ToString();
			string dataVersion = "0.0.0.0.0";
			
			if(version.isDone == true && version.error == null)
			{
				strReader = new System.IO.StringReader(version.text);		
				dataVersion = strReader.ReadLine();
				strReader.Close();
				
				if (BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO:JRK " + AssetBundleManager.GetDirectoryWWW() + "currentVersion.txt VERSION LOADING = " + dataVersion);
				}
			}
			
			PatchVersion.dataVersion = 	dataVersion;
			
			// The stable-version check comes first; only when it does not force a patch are the
			// live data versions compared.
			if (AssetBundleManager.IsLeftVersionSmall(clientVersion, stableaVersion[1]))
			{
				forcePatch = true;
			}
			else
			{
				// Stops at the first live data version whose app version matches the local one,
				// and forces a patch only when the local data version is smaller than that entry.
				for (int i = 0; i < arrLiveDataVersion.Length; i++)
				{	// 버전이 맞고 크기가 다를때
					if (AssetBundleManager.IsAppVersionEquals(dataVersion, arrLiveDataVersion[i]))
					{
						if (AssetBundleManager.IsLeftDataVersionSmall(dataVersion, arrLiveDataVersion[i]))
							forcePatch = true;
						break;
					}
				}
			}
		}
		else
		{
			// This failure path leaves forcePatch false, so the ReLogin below still runs.
			instance.setOnline (false);
			
			yield return www;
		}
		www.Dispose ();		
		www = null;
		
		if(forcePatch)
		{
			AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("NETWORK_OBSERVER"));
			if (BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO:JRK CheckVersion() forcePatch최신 버전을 받으셔야 게임을 진행 할 수 있습니다..\n게임을 재실행 해주세요.");
			}
		}
		else
		{
			ReLogin();
			if (BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO:JRK ReLogin();");
			}
		}
	}
	
	public void CashGetReq()
	{
		StartCoroutine("CashGetReqCor");
	
	}
	
	/// <summary>
	/// Fetches the current cash balance and shows it. The request is serialized with Newtonsoft and
	/// sent with the shared headers and a body checksum.
	/// </summary>
	IEnumerator CashGetReqCor()
	{
		CASH_GET_REQ cashGet = new CASH_GET_REQ();
		string strJsonReqData = JsonConvert.SerializeObject(cashGet);
		
		if( BuildVersion.ISVERSION(256) )
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + strJsonReqData);
		}
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.cash_get, bytes, WWWManager.instance.headers);

		float delayTime = 0f;
		
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			if( delayTime < TIMEOUT )
			{
				if( BuildVersion.ISVERSION(256) )
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				Serializer s = new Serializer(typeof(CASH_UPDATE_RES));
				CASH_UPDATE_RES res = (CASH_UPDATE_RES)s.Deserialize(www.text);
				
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					if(res.result == 0)
					{
						MyPlayerInfo.playerInfo.cash_money = res.cash;
						MainUIScript_NGUI.instance.cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if( BuildVersion.ISVERSION(256) )
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
		
		instance.bTimeoutCheck = false;
	}
	
	//홍콩용 핑체크
	private long lpingCheckTime;
	/// <summary>
	/// True from the start of a ping until a response or timeout arrives without a transport error.
	/// After a transport error it stays true and the periodic ping stops until NetworkPingCheck
	/// clears it.
	/// </summary>
	private bool bPingCheck = false;
	
	/// <summary>
	/// Forces a ping right away, whatever the 4000 ms timer says, and clears any ping left blocked
	/// by a transport error.
	/// </summary>
	public void NetworkPingCheck()
	{
		bPingCheck = false;
		StartCoroutine("networkPingCheckReq");
	}
	
	/// <summary>
	/// Checks reachability with a headerless POST of "{}" to the ping URL. The body of the answer
	/// is never parsed: an answer in time marks the client online. A timeout marks it offline and
	/// shows popup 6, and a transport error marks it offline and shows popup 7 with the error text.
	/// </summary>
	private IEnumerator networkPingCheckReq()
	{
		bPingCheck = true;
		// Also sets bOnlineCheck, so networkCheck cannot start while the ping is waiting.
		bOnlineCheck = true;
		
		string strJsonReqData = "{}";
		
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJsonReqData);
		
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.ping, bytes);
		
		float delayTime = 0f;
		
		while (!www.isDone && www.error == null && delayTime < TIMEOUT)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		
		bOnlineCheck = false;
		lpingCheckTime = TSUtil.NowMillisecondsTime();
		
		if (www.error == null)
		{
			// Cleared for both a timely answer and a timeout, so periodic pinging continues in
			// either case.
			bPingCheck = false;
			if( delayTime < TIMEOUT )
			{
				if(!bOnline) instance.setOnline(true);
			}
			else
			{
				// The timeout path leaves bTimeoutCheck set through SetTimeOutError, and this
				// coroutine never clears it.
				instance.setOnline (false);
				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				
				
				yield return www;
			}
		}
		else
		{
			instance.setOnline (false);
			PopupManager.instance.ShowPopup(7, www.error);
			
			if( BuildVersion.ISVERSION(256) )
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				
				int i = 0;
				Dictionary<string,string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				while( i < www.responseHeaders.Count )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();		
		www = null;
	}

}
