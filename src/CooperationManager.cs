/*
 * Sends cooperation requests to the URL_TABLE.coop_manage endpoint and applies the server's
 * answers to player state and the UI. Each public Cooperation…Req method only starts the matching
 * coroutine by name. Each coroutine serializes a COOP_MANAGE_REQ with Newtonsoft, adds MD5
 * checksum headers and posts it. It then polls for about ten seconds of frame time, parses the
 * reply with JsonExSerializer, and acts on the result code only after the response checksum
 * passes. Most replies are kept in the public coopManageRes field. A successful fail request with
 * method 1 chains into a done request with addgift 0 when its popup button is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Scene component reached through the static instance property. Requests run as coroutines on this
/// object, so its GameObject must be active for StartCoroutine to run them.
/// </summary>
public class CooperationManager : MonoBehaviour
{
	/// <summary>
	/// Cached result of the scene search; it stays null until a CooperationManager is found.
	/// </summary>
	static CooperationManager s_instance;
	public static CooperationManager instance
	{
		get
		{
			if(null == s_instance)
			{
				// The scene is searched on first access and again whenever the cache compares
				// equal to null, which Unity's comparison also reports for a destroyed object. If
				// no component exists the property returns null, and any caller that dereferences
				// it throws.
				s_instance = FindObjectOfType(typeof(CooperationManager)) as CooperationManager;
				if(null == s_instance)
				{
					// The failed lookup is only logged when BuildVersion.ISVERSION(256) is true;
					// the returned value is null either way.
					if(BuildVersion.ISVERSION(256))
					{
						Debug.Log("Fail to get CooperationManager Instance");
					}
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Reply of the latest request that got as far as parsing. The available-list, list, open,
	/// join, comment, done and fail coroutines each replace it, even when the result code is an
	/// error or the checksum check then fails. Invite and title replies never touch it.
	/// </summary>
	public COOP_MANAGE_RES coopManageRes = new COOP_MANAGE_RES();

	/// <summary>
	/// Player IDs invited since the last successful open request. The invite coroutine appends
	/// every ID it sends before the server answers, and only a successful open clears the list, so
	/// IDs from failed invites stay in it and an ID can appear more than once.
	/// </summary>
	public List<int> invitePlayerIDList = new List<int>();

	/// <summary>
	/// Linear scan that returns true on the first match and false for an empty list; duplicate
	/// entries do not change the answer.
	/// </summary>
	public bool IsInvitePlayer(int playerID)
	{
		for(int i = 0; i < invitePlayerIDList.Count; ++i)
		{
			if(invitePlayerIDList[i] == playerID)
			{
				return true;
			}
		}

		return false;
	}

	public void CooprationAvailableListReq()
	{
		// Starting by method name means the string must match the coroutine's name exactly; after
		// a rename the code still compiles but no coroutine runs. The string form also carries at
		// most one argument, which is why every request passes either one value or one whole
		// request object.
		StartCoroutine("CooprationAvailableListReqCor");
	}

	/// <summary>
	/// Requests action availablelist. On result 0 it only opens the cooperation panel; the parsed
	/// reply is left in coopManageRes.
	/// </summary>
	IEnumerator CooprationAvailableListReqCor()
	{
		// The indicator shown here is hidden again in the timeout branch and in the shared cleanup
		// at the end.
		PopupManager.instance.ShowNetWork();

		string json;
		COOP_MANAGE_REQ coopManageReq = new COOP_MANAGE_REQ();

		coopManageReq.action = "availablelist";

		// The checksum headers and the request body must come from the same bytes, so the JSON is
		// encoded once and that array goes to both calls below.
		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}

		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		// Must run before the WWW is built, because the request is created with
		// WWWManager.instance.headers.
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);

		// Passing a body makes this a POST.
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		// Polls once per frame until the download finishes, fails, or ten seconds of deltaTime add
		// up. At 60 frames per second each frame adds about 0.0167, so the break comes after
		// roughly 600 frames. The limit is in scaled game time, so a Time.timeScale of 0 keeps the
		// total from growing.
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Three outcomes follow: a transport error; a timeout, where the loop ended with no error
		// and fDelayTime at 10 or more; or a finished response that gets parsed.
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}

				// Parsing comes before the checksum check, so coopManageRes is replaced even by a
				// reply whose checksum is then rejected. Such a reply triggers no popup or panel.
				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);

				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					// Result 0 is success, 1 and 3 each map to a fixed popup, and any other value
					// goes to the generic error popup along with the code.
					if(0 == coopManageRes.result)
					{
						UIManagerScript.instance.ShowPanel(UI_PANEL.COOPERATION_PANEL);
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);
						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				// The indicator is hidden before the timeout popup, because the coroutine waits
				// below before reaching the shared cleanup.
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				// Yielding the WWW suspends the coroutine until the request really finishes, with
				// no time limit. Only then do the dispose and the cleanup run.
				yield return w;			
			}
		}
		else 
		{			
			// A transport error marks the game offline before popup 7 shows the error text.
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				// Debug-only dump of the response headers: the enumerator is advanced once per
				// entry, Count times, so each header is logged once.
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}			
		}
		
		// Shared cleanup that every outcome reaches: it frees the WWW, resets
		// NetworkManager.instance.bTimeoutCheck and hides the indicator.
		w.Dispose();
		w = null;

		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	public void CooprationListReq(int ownerID)
	{
		// The owner ID is the single argument the string-based StartCoroutine passes on.
		StartCoroutine("CooprationListReqCor", ownerID);
	}

	/// <summary>
	/// Requests action list for one owner and, on success, branches on the returned data.stat.
	/// </summary>
	IEnumerator CooprationListReqCor(int ownerID)
	{
		PopupManager.instance.ShowNetWork();

		string json;
		COOP_MANAGE_REQ coopManageReq = new COOP_MANAGE_REQ();

		coopManageReq.action = "list";
		coopManageReq.coopOwnerID = ownerID;

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}

		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}

				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);

				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					// On success the panel opens only for data.stat 2, 3 or 4. Any other stat
					// changes nothing except coopManageRes.
					if(0 == coopManageRes.result)
					{
						// stat 2 stamps data.time_DT with the current Unix time and opens the
						// panel without touching either player's info.
						if(2 == coopManageRes.data.stat)
						{
							coopManageRes.data.time_DT = TSUtil.NowUnixTime();
							UIManagerScript.instance.ShowPanel(UI_PANEL.COOPERATION_PANEL);
						}
						else if (3 == coopManageRes.data.stat)
						{
							// For stat 3 the code and status are copied to FriendPlayerInfo while
							// the friend scene is active, and to MyPlayerInfo otherwise; then the
							// panel opens.
							if(SCENE_STATUS.FRIEND_SCENE == SceneManager.instance.sceneStatus)
							{
								coopManageRes.data.time_DT = TSUtil.NowUnixTime();
								FriendPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
								FriendPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
								UIManagerScript.instance.ShowPanel(UI_PANEL.COOPERATION_PANEL);
							}
							else
							{
								coopManageRes.data.time_DT = TSUtil.NowUnixTime();
								MyPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
								MyPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
								UIManagerScript.instance.ShowPanel(UI_PANEL.COOPERATION_PANEL);
							}
						}
						else if(4 == coopManageRes.data.stat)
						{
							// stat 4 takes the same steps as stat 3.
							if(SCENE_STATUS.FRIEND_SCENE == SceneManager.instance.sceneStatus)
							{			
								coopManageRes.data.time_DT = TSUtil.NowUnixTime();
								FriendPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
								FriendPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
								UIManagerScript.instance.ShowPanel(UI_PANEL.COOPERATION_PANEL);	
							}
							else
							{
								coopManageRes.data.time_DT = TSUtil.NowUnixTime();
								MyPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
								MyPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
								UIManagerScript.instance.ShowPanel(UI_PANEL.COOPERATION_PANEL);
							}
						}
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;

		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	public void CooprationOpenReq(int COOP_CD)
	{
		// The cooperation code is the single argument handed to the coroutine.
		StartCoroutine("CooprationOpenReqCor", COOP_CD);
	}

	/// <summary>
	/// Opens a cooperation by code and, on success, records it for the local player and charges its
	/// price locally.
	/// </summary>
	IEnumerator CooprationOpenReqCor(int COOP_CD)
	{
		PopupManager.instance.ShowNetWork();

		string json;
		COOP_MANAGE_REQ coopManageReq = new COOP_MANAGE_REQ();

		coopManageReq.action = "open";
		coopManageReq.COOP_CD = COOP_CD;

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}

				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == coopManageRes.result)
					{
						// A newly opened cooperation starts with no invitees, so the list that
						// IsInvitePlayer checks is emptied first.
						invitePlayerIDList.Clear();

						coopManageRes.data.time_DT = TSUtil.NowUnixTime();
						MyPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
						MyPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
						
						// The price comes from the local T_Cooperation table, keyed by the code
						// string in the reply rather than the requested code.
						T_Cooperation coop = DB.instance.GetT_Cooperation(coopManageRes.data.COOP_CD.ToString());
						// PriceType 2 is charged through UpdateCashUI; every other type goes
						// through UpdateMoneyUsed, followed by an immediate sync. Example:
						// PriceType 2 with Price 50 calls UpdateCashUI(-50), while PriceType 1
						// with Price 50 calls UpdateMoneyUsed(1, -50, 32).
						if(2 == coop.PriceType)
						{
							MainUIScript_NGUI.instance.UpdateCashUI(-coop.Price);

							// The Hong Kong event passes 0 for coins and the current cash_money
							// value.
							if(PatchVersion.countryType == CountryType.HONGKONG)
							{
								AlraroMunerisHelper.Instance.logeventCommonWorkShop (
									MyPlayerInfo.playerInfo.lvl,
									0,
									MyPlayerInfo.playerInfo.cash_money
								);
							}
						}
						else
						{
							MyPlayerInfo.UpdateMoneyUsed(coop.PriceType, -coop.Price, 32);
							WWWManager.instance.ImmediateSync();

							// In this branch the event is logged only for PriceType 1, with the
							// coin balance and 0 cash.
							if(PatchVersion.countryType == CountryType.HONGKONG && 1 == coop.PriceType)
							{
								AlraroMunerisHelper.Instance.logeventCommonWorkShop (
									MyPlayerInfo.playerInfo.lvl,
									MyPlayerInfo.playerInfo.coin,
									0
								);
							}
						}
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;

		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	public void CooprationInviteReq(COOP_MANAGE_REQ coopManageReq)
	{
		// The caller fills the whole request, including action and playerIDs; nothing is added to
		// it here.
		StartCoroutine("CooprationInviteReqCor", coopManageReq);
	}

	/// <summary>
	/// Sends an invite request exactly as the caller built it, and reports success with a popup
	/// naming the owner.
	/// </summary>
	IEnumerator CooprationInviteReqCor(COOP_MANAGE_REQ coopManageReq)
	{
		PopupManager.instance.ShowNetWork();

		string json;

		// IDs are recorded before sending, so they remain listed even when the request times out
		// or fails. A null playerIDs array throws here, before the request is sent.
		for(int i = 0; i < coopManageReq.playerIDs.Length; ++i)
		{
			invitePlayerIDList.Add(coopManageReq.playerIDs[i]);
		}

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}
				
				// Only the base result is parsed, so coopManageRes keeps whatever the previous
				// request stored.
				var serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
				RES_BASE res = (RES_BASE)serializer.Deserialize(w.text);

				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == res.result)
					{
						// The message receives coopOwnerNM and playerIDs.Length - 1; for an array
						// of three IDs the count passed is 2.
						PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("COOPERATION"), StringManager.instance.GetString("COOPERATION_INVITE", coopManageReq.coopOwnerNM, (coopManageReq.playerIDs.Length - 1)));
					}
					else if(1 == res.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == res.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;

		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	public void CooprationTitleReq(string title)
	{
		StartCoroutine("CooprationTitleReqCor", title);
	}

	/// <summary>
	/// Sets the cooperation title. Unlike most requests this one shows no network indicator, and
	/// success needs no follow-up.
	/// </summary>
	IEnumerator CooprationTitleReqCor(string title)
	{
		string json;
		COOP_MANAGE_REQ coopManageReq = new COOP_MANAGE_REQ();

		coopManageReq.action = "title";
		coopManageReq.title = title;

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}
				
				var serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
				RES_BASE res = (RES_BASE)serializer.Deserialize(w.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == res.result)
					{
						//Do Nothing
					}
					else if(1 == res.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == res.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				// With no indicator shown, the timeout path here only shows popup 6 and reports
				// the timeout before waiting on the request.
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;

		// Cleanup only frees the WWW and resets the timeout flag; there is no HideNetWork call
		// because no indicator was shown.
		NetworkManager.instance.bTimeoutCheck = false;
	}

	public void CooprationJoinReq(COOP_MANAGE_REQ coopManageReq)
	{
		// The caller's request object goes to the coroutine unchanged.
		StartCoroutine("CooprationJoinReqCor", coopManageReq);
	}

	/// <summary>
	/// Sends a join request built by the caller and applies the result to the player the current
	/// scene shows.
	/// </summary>
	IEnumerator CooprationJoinReqCor(COOP_MANAGE_REQ coopManageReq)
	{
		PopupManager.instance.ShowNetWork();

		string json;

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}
				
				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == coopManageRes.result)
					{
						// In the friend scene the friend's code and status are updated, time_DT is
						// stamped and the join price is charged to the local player. Outside it
						// only MyPlayerInfo's code and status change, with no charge and no time
						// stamp.
						if(SCENE_STATUS.FRIEND_SCENE == SceneManager.instance.sceneStatus)
						{
							coopManageRes.data.time_DT = TSUtil.NowUnixTime();
							FriendPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
							FriendPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
							
							T_Cooperation coop = DB.instance.GetT_Cooperation(coopManageRes.data.COOP_CD.ToString());
							// JoinPriceType and JoinPrice charge the same way Price and PriceType
							// do for the open request: type 2 through UpdateCashUI, any other
							// through UpdateMoneyUsed and an immediate sync. Example:
							// JoinPriceType 1 with JoinPrice 30 calls UpdateMoneyUsed(1, -30, 32).
							if(2 == coop.JoinPriceType)
							{
								MainUIScript_NGUI.instance.UpdateCashUI(-coop.JoinPrice);

								if(PatchVersion.countryType == CountryType.HONGKONG)
								{
									AlraroMunerisHelper.Instance.logeventCommonWorkShop (
										MyPlayerInfo.playerInfo.lvl,
										0,
										MyPlayerInfo.playerInfo.cash_money
									);
								}
							}
							else
							{
								MyPlayerInfo.UpdateMoneyUsed(coop.JoinPriceType, -coop.JoinPrice, 32);
								WWWManager.instance.ImmediateSync();

								if(PatchVersion.countryType == CountryType.HONGKONG && 1 == coop.PriceType)
								{
									AlraroMunerisHelper.Instance.logeventCommonWorkShop (
										MyPlayerInfo.playerInfo.lvl,
										MyPlayerInfo.playerInfo.coin,
										0
									);
								}
							}
						}
						else
						{
							MyPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
							MyPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
						}
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;

		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	public void CooprationCommentReq(COOP_MANAGE_REQ coopManageReq)
	{
		// The caller's request object goes to the coroutine unchanged.
		StartCoroutine("CooprationCommentReqCor", coopManageReq);
	}

	/// <summary>
	/// Posts a comment request without the network indicator; on success only the stored reply's
	/// time_DT is stamped.
	/// </summary>
	IEnumerator CooprationCommentReqCor(COOP_MANAGE_REQ coopManageReq)
	{
		string json;

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}
				
				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == coopManageRes.result)
					{
						coopManageRes.data.time_DT = TSUtil.NowUnixTime();
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				// No indicator to hide here, so timeout handling is just the popup, the report and
				// the wait on the request.
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;

		// As in the title request, cleanup ends without HideNetWork because this coroutine never
		// showed the indicator.
		NetworkManager.instance.bTimeoutCheck = false;
	}

	public void CooprationDoneReq(COOP_MANAGE_REQ coopManageReq)
	{
		// The caller's request object goes to the coroutine unchanged.
		StartCoroutine("CooprationDoneReqCor", coopManageReq);
	}

	/// <summary>
	/// Finishes a cooperation. When the request asked for the extra reward (addgift 1), that
	/// reward's price is charged and a popup with a share button appears.
	/// </summary>
	IEnumerator CooprationDoneReqCor(COOP_MANAGE_REQ coopManageReq)
	{
		PopupManager.instance.ShowNetWork();

		string json;

		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}

				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == coopManageRes.result)
					{
						if(1 == coopManageReq.addgift)
						{
							// Price data is looked up by the requested COOP_CD, not the one in the
							// reply.
							T_Cooperation coop = DB.instance.GetT_Cooperation(coopManageReq.COOP_CD.ToString());
							// AddRewardPriceType 2 goes through UpdateCashUI and any other type
							// through UpdateMoneyUsed plus an immediate sync. Unlike the open
							// request, the Hong Kong event is logged for every price type here.
							if (2 == coop.AddRewardPriceType)
							{
								MainUIScript_NGUI.instance.UpdateCashUI(-coop.AddRewardPrice);

								if (PatchVersion.countryType == CountryType.HONGKONG)
								{
									AlraroMunerisHelper.Instance.logeventCommonWorkShop (
										MyPlayerInfo.playerInfo.lvl,
										0,
										MyPlayerInfo.playerInfo.cash_money
									);
								}
							}
							else
							{
								MyPlayerInfo.UpdateMoneyUsed(coop.AddRewardPriceType, -coop.AddRewardPrice, 32);
								WWWManager.instance.ImmediateSync();

								if (PatchVersion.countryType == CountryType.HONGKONG)
								{
									AlraroMunerisHelper.Instance.logeventCommonWorkShop (
										MyPlayerInfo.playerInfo.lvl,
										coop.AddRewardPrice,
										0
									);
								}
							}

							PopupManager.instance.ShowPopup(POPUP.TYPE1, StringManager.instance.GetString("COOPERATION"), StringManager.instance.GetString("SUCCESS_ADDREWARD"), StringManager.instance.GetString("SHARE"), StringManager.instance.GetString("OK"));
							// Binds the popup's first button to SelectCoop_Share with +=. Each
							// successful done request with addgift 1 adds the handler again, and
							// this class never removes it.
							PopupManager.instance.SelectPopupButton0Event += SelectCoop_Share;
						}
						else
						{
							// Without the extra reward only an OK popup is shown and nothing is
							// charged.
							PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("COOPERATION"), StringManager.instance.GetString("SUCCESS_NO_ADDREWARD"), StringManager.instance.GetString("OK"));
						}

						// Runs in both addgift cases, after the popup has been shown.
						coopManageRes.data.time_DT = TSUtil.NowUnixTime();
						// MyPlayerInfo keeps this reply object. Later requests assign a newly
						// parsed object to coopManageRes, so MyPlayerInfo.coopManageRes still
						// holds the done reply until it is set again.
						MyPlayerInfo.coopManageRes = coopManageRes;
						MyPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
						MyPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);

						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);

				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;
		
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	void SelectCoop_Share()
	{
	}

	public void CooprationFailReq(COOP_MANAGE_REQ coopManageReq)
	{
		// The caller's request object goes to the coroutine unchanged.
		StartCoroutine("CooprationFailReqCor", coopManageReq);
	}

	/// <summary>
	/// Sends a fail request. On any success the local player's code and status are updated. Method
	/// 1 also charges coop.FailedToSuccess and shows a success popup naming the reward.
	/// </summary>
	IEnumerator CooprationFailReqCor(COOP_MANAGE_REQ coopManageReq)
	{
		PopupManager.instance.ShowNetWork();

		string json;
		
		json = JsonConvert.SerializeObject(coopManageReq);
		if(BuildVersion.ISVERSION(256))
		{			
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + json);
		}
		
		Encoding code = Encoding.UTF8;
		byte[] bytes = code.GetBytes(json);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW w = new WWW(URL_TABLE.coop_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!w.isDone && w.error == null)
		{
			if(fDelayTime >= 10f)
			{
				break;
			}
			
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (w.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + w.text);
				}

				var serializer = new JsonExSerializer.Serializer(typeof(COOP_MANAGE_RES));
				coopManageRes = (COOP_MANAGE_RES)serializer.Deserialize(w.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(w))
				{
					if(0 == coopManageRes.result)
					{
						coopManageRes.data.time_DT = TSUtil.NowUnixTime();
						// These writes happen before the method check, so SelectCoop_AddRewardNO
						// later reads the code stored here.
						MyPlayerInfo.playerInfo.COOP_CD = coopManageRes.data.COOP_CD;
						MyPlayerInfo.playerInfo.COOP_Stat = coopManageRes.data.stat;

						if (1 == coopManageReq.method)
						{
							//Coop Success
							T_Cooperation coop = DB.instance.GetT_Cooperation(coopManageReq.COOP_CD.ToString());
							// The charge always goes through UpdateCashUI, without the price-type
							// check the other requests make.
							MainUIScript_NGUI.instance.UpdateCashUI(-coop.FailedToSuccess);
							
							string name = string.Empty;
							string icon = string.Empty;
							// ProObjectKind picks the table that names the reward: 1 objects, 2
							// items, 3 pets. Any other kind leaves name and icon as empty strings
							// in the popup.
							switch(coop.ProObjectKind)
							{
							case 1:
								T_Object _object = DB.instance.GetT_Object(coop.ProObjectKey.ToString());
								name = StringManager.instance.GetString(_object.DisplayName);
								icon = _object.Icon;
								break;
							case 2:
								T_Item item = DB.instance.GetT_Item(coop.ProObjectKey.ToString());
								name = StringManager.instance.GetString(item.DisplayName);
								icon = item.Icon;
								break;
							case 3:
								T_Pet pet = DB.instance.GetT_Pet(coop.ProObjectKey.ToString());
								name = StringManager.instance.GetString(pet.DisplayName);
								icon = pet.Icon;
								break;
							}
							
							//성공 Popup 
							PopupManager.instance.ShowPopup(POPUP.TYPE3, StringManager.instance.GetString("COOPERATION"), StringManager.instance.GetString("SUCCESS_COOPERATION", name), icon, StringManager.instance.GetString("OK"), true);
							// Pressing the popup's first button sends a done request with addgift
							// 0, so this path ends in the no-extra-reward branch of
							// CooprationDoneReqCor.
							PopupManager.instance.SelectPopupButton0Event += SelectCoop_AddRewardNO;
						}
					}
					else if(1 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if(3 == coopManageRes.result)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopManageRes.result);
						
						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopManageRes.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return w;			
			}
		}
		else 
		{			
			NetworkManager.instance.setOnline(false);

			PopupManager.instance.ShowPopup(7, w.error);
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + w.error);
				
				Dictionary<string, string>.Enumerator enumer = w.responseHeaders.GetEnumerator();
				for(int i = 0; i < w.responseHeaders.Count; ++i)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		w.Dispose();
		w = null;
		
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}

	/// <summary>
	/// Builds a done request with no extra reward, as the handler for the fail request's success
	/// popup.
	/// </summary>
	void SelectCoop_AddRewardNO( )
	{
		COOP_MANAGE_REQ coopManageReq = new COOP_MANAGE_REQ();
		coopManageReq.action = "done";
		coopManageReq.addgift = 0;
		// Takes the code from MyPlayerInfo, which the fail coroutine set just before showing the
		// popup.
		coopManageReq.COOP_CD = MyPlayerInfo.playerInfo.COOP_CD;
		
		// Goes through the static instance rather than this object; both are the same component
		// while only one CooperationManager exists in the scene.
		CooperationManager.instance.CooprationDoneReq(coopManageReq);
	}
}
