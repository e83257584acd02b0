/*
 * Runs a per-frame state machine that, after login, re-registers the device's push ID with the
 * server when it has changed, shows the attendance panel if there is a login day, fetches the
 * event list and then visits each event in turn, deciding whether to claim its rewards and which
 * panel to show. Update moves eEventState on each frame. Three coroutines post a request, wait up
 * to ten seconds and then set the state the machine resumes from. iEventCurrentCursor is shared by
 * Update, setEventState and eventEngageReq. eNextEventState carries the waiting state that follows
 * an engage.
 */
using System;
using System.Collections;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using JsonExSerializer;
using Newtonsoft.Json;
using UnityEngine;

public class EventManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton behind Instance.
	/// </summary>
	private static EventManager _instance;

	/// <summary>
	/// Greater than zero makes ATTENDANCE_START show the attendance panel; zero or less skips
	/// straight to fetching the event list.
	/// </summary>
	public int loginday;

	public int[] loginreward;

	/// <summary>
	/// Last event-list response, null until eventGetListReq parses one. EVENT_BASE_INFO is walked
	/// with iEventCurrentCursor, and eventEngageReq patches EVENT_INFO entries in place.
	/// </summary>
	public EVENTGETLIST_RES res;

	public EVENT_INFO_EVENTJSON_BASE attendance;

	/// <summary>
	/// Per-player record for the current notice event, matched by eventID in res.EVENT_INFO; null
	/// is treated as never engaged.
	/// </summary>
	public EVENT_INFO_EVENTJSON_BASE notice;

	public EVENT_INFO_EVENTJSON_BASE updateNotice;

	public EVENT_INFO_EVENTJSON_BASE buff;

	public EVENTSTATE eEventState;

	/// <summary>
	/// Waiting state to enter after EVENT_ENGAGE; on success eventEngageReq turns it into the
	/// matching VIEW state.
	/// </summary>
	private EVENTSTATE eNextEventState;

	/// <summary>
	/// Index into res.EVENT_BASE_INFO. It is -1 before any list, GETLIST_START resets it to 0, and
	/// NEXT_STATE advances it until it passes the last index.
	/// </summary>
	public int iEventCurrentCursor = -1;

	/// <summary>
	/// Uses the cached instance, else one found in the scene, else a new GameObject with the
	/// component added, so it does not return null.
	/// </summary>
	public static EventManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (EventManager)UnityEngine.Object.FindObjectOfType(typeof(EventManager));
				if (_instance == null)
				{
					_instance = new GameObject("EventManager").AddComponent<EventManager>();
				}
			}
			return _instance;
		}
	}

	private void Update()
	{
		switch (eEventState)
		{
		case EVENTSTATE.NONE:
			break;
		case EVENTSTATE.GCMID_SEND:
		{
			// The next state is set before the checks, so every early break (not logged in, empty
			// push ID, ID already stored) goes on to attendance next frame. Only a changed ID
			// parks the machine in GCMID_WAIT until gcmUpdateregidReq sets ATTENDANCE_START.
			eEventState = EVENTSTATE.ATTENDANCE_START;
			if (!MyPlayerInfo.login)
			{
				break;
			}
			string gcmID = AndroidManager.Instance.getGCMID();
			if (gcmID == null || gcmID.Length == 0)
			{
				break;
			}
			// Player and ID are joined by a space, e.g. player 7 with ID "abc" gives "7 abc".
			// Either a different player on the device or a new ID therefore triggers registration.
			string playerGcmID = MyPlayerInfo.playerID + " " + gcmID;
			if (!PlayerPrefs.HasKey(SAVEKEY.GCM_ID) || !playerGcmID.Equals(PlayerPrefs.GetString(SAVEKEY.GCM_ID)))
			{
				eEventState = EVENTSTATE.GCMID_WAIT;
				StartCoroutine("gcmUpdateregidReq", gcmID);
			}
			break;
		}
		case EVENTSTATE.GCMID_WAIT:
			break;
		case EVENTSTATE.ATTENDANCE_START:
			if (loginday > 0)
			{
				UIManagerScript.instance.ShowPanel(UI_PANEL.ATTENDANCE_PANEL);
				eEventState = EVENTSTATE.ATTENDANCE_VIEW;
			}
			else
			{
				eEventState = EVENTSTATE.GETLIST_START;
			}
			break;
		case EVENTSTATE.ATTENDANCE_VIEW:
			break;
		case EVENTSTATE.NEXT_STATE:
			// Three cases. With the cursor before the last index, advance and dispatch. With it on
			// the last index, step past the end and show the mailbox popup or finish. With no list
			// or the cursor already past the end, finish. With 3 events: cursor 1 dispatches event
			// 2; cursor 2 becomes 3 and finishes.
			if (res != null && iEventCurrentCursor < res.EVENT_BASE_INFO.Length - 1)
			{
				// Pre-increment so the cursor names the event being dispatched. Types
				// setEventState ignores leave the state at NEXT_STATE, so they are skipped on the
				// next frame.
				setEventState((EVENTTYPE)res.EVENT_BASE_INFO[++iEventCurrentCursor].eventType);
				break;
			}
			if (res != null && iEventCurrentCursor == res.EVENT_BASE_INFO.Length - 1)
			{
				// Stepping past the end sends any later NEXT_STATE to the final branch instead of
				// this one.
				iEventCurrentCursor++;
				if (res.postBoxCnt > 0)
				{
					// MAILBOX_WAIT idles until either popup button runs MailBoxOK, which sets END.
					eEventState = EVENTSTATE.MAILBOX_WAIT;
					PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), StringManager.instance.GetString("EVENT_NOTICE1") + res.postBoxCnt + StringManager.instance.GetString("EVENT_NOTICE2"));
					PopupManager.instance.SelectPopupButton0Event += MailBoxOK;
					PopupManager.instance.SelectPopupButton1Event += MailBoxOK;
					break;
				}
				// Unloads unused assets and re-shows the main info and menu panels if faded out
				// (alpha 0), unless the quest or tutorial panel is active.
				eEventState = EVENTSTATE.END;
				Resources.UnloadUnusedAssets();
				if (!UIManagerScript.instance.IsActivePanel(UI_PANEL.QUEST_PANEL) && !UIManagerScript.instance.IsActivePanel(UI_PANEL.TUTORIAL_PANEL))
				{
					if (MainUIScript_NGUI.instance.mainInfo[0].GetComponent<UIPanel>().alpha == 0f)
					{
						MainUIScript_NGUI.instance.ShowInfoPanel();
					}
					if (MainUIScript_NGUI.instance.menuButton[0].GetComponent<UIPanel>().alpha == 0f)
					{
						MainUIScript_NGUI.instance.ShowMenuButtonPanel();
					}
				}
				break;
			}
			if (res == null || iEventCurrentCursor > res.EVENT_BASE_INFO.Length - 1)
			{
				eEventState = EVENTSTATE.END;
				Resources.UnloadUnusedAssets();
				if (!UIManagerScript.instance.IsActivePanel(UI_PANEL.QUEST_PANEL) && !UIManagerScript.instance.IsActivePanel(UI_PANEL.TUTORIAL_PANEL))
				{
					if (MainUIScript_NGUI.instance.mainInfo[0].GetComponent<UIPanel>().alpha == 0f)
					{
						MainUIScript_NGUI.instance.ShowInfoPanel();
					}
					if (MainUIScript_NGUI.instance.menuButton[0].GetComponent<UIPanel>().alpha == 0f)
					{
						MainUIScript_NGUI.instance.ShowMenuButtonPanel();
					}
				}
			}
			break;
		case EVENTSTATE.GETLIST_START:
			if (MyPlayerInfo.login)
			{
				// The cursor is reset before the request because a successful eventGetListReq
				// dispatches EVENT_BASE_INFO[iEventCurrentCursor]. Without a login the sequence
				// ends at once.
				iEventCurrentCursor = 0;
				eEventState = EVENTSTATE.GETLIST_WAIT;
				StartCoroutine("eventGetListReq");
			}
			else
			{
				eEventState = EVENTSTATE.END;
			}
			break;
		case EVENTSTATE.GETLIST_WAIT:
			break;
		case EVENTSTATE.EVENT_ENGAGE:
		{
			// Rewards are granted locally from the event's own eventJson in EVENT_BASE_INFO, not
			// the per-player EVENT_INFO. Their addCash values are summed, e.g. 100 and 0 give 100.
			// ET_BUFF and other types grant nothing and send 0.
			EVENTTYPE eventType = (EVENTTYPE)res.EVENT_BASE_INFO[iEventCurrentCursor].eventType;
			JSON_NOTICE jsonNotice = null;
			JSON_TIME jsonTime = null;
			REWARD_RESULT rewardResult = null;
			int addCash = 0;
			switch (eventType)
			{
			case EVENTTYPE.ET_NOTICE_EVERYTIME:
			case EVENTTYPE.ET_NOTICE_DAY_LOOP:
			case EVENTTYPE.ET_NOTICE_ONCE:
			case EVENTTYPE.ET_NOTICE_UPDATE:
			{
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(JSON_NOTICE));
				jsonNotice = (JSON_NOTICE)serializer.Deserialize(res.EVENT_BASE_INFO[iEventCurrentCursor].eventJson);
				if (jsonNotice.reward != null)
				{
					for (int i = 0; i < jsonNotice.reward.Length; i++)
					{
						rewardResult = MyPlayerInfo.isAddReward(jsonNotice.reward[i].CD_type, jsonNotice.reward[i].CD, jsonNotice.reward[i].cnt);
						addCash += rewardResult.addCash;
					}
				}
				break;
			}
			case EVENTTYPE.ET_TIME:
			{
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(JSON_TIME));
				jsonTime = (JSON_TIME)serializer.Deserialize(res.EVENT_BASE_INFO[iEventCurrentCursor].eventJson);
				if (jsonTime.reward != null)
				{
					for (int j = 0; j < jsonTime.reward.Length; j++)
					{
						rewardResult = MyPlayerInfo.isAddReward(jsonTime.reward[j].CD_type, jsonTime.reward[j].CD, jsonTime.reward[j].cnt);
						addCash += rewardResult.addCash;
					}
				}
				break;
			}
			}
			// The coroutine's state writes come after its wait, so they replace the WAIT state set
			// on the next line.
			StartCoroutine("eventEngageReq", addCash);
			eEventState = eNextEventState;
			break;
		}
		case EVENTSTATE.NOTICE_START:
		{
			// NEXT_STATE is the default, so an event that no branch below claims is skipped. If
			// several EVENT_INFO entries share the eventID, the last one wins.
			eEventState = EVENTSTATE.NEXT_STATE;
			JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(EVENT_INFO_EVENTJSON_BASE));
			notice = null;
			for (int k = 0; k < res.EVENT_INFO.Length; k++)
			{
				if (res.EVENT_BASE_INFO[iEventCurrentCursor].eventID == res.EVENT_INFO[k].eventID)
				{
					notice = (EVENT_INFO_EVENTJSON_BASE)serializer.Deserialize(res.EVENT_INFO[k].eventJson);
				}
			}
			// Non-time events with no record are engaged. With a record, ONCE is skipped, DAY_LOOP
			// is engaged when the day of lastDate differs from the server day, and EVERYTIME shows
			// the panel without engaging.
			if (res.EVENT_BASE_INFO[iEventCurrentCursor].eventType != (int)EVENTTYPE.ET_TIME)
			{
				if (notice != null)
				{
					switch ((EVENTTYPE)res.EVENT_BASE_INFO[iEventCurrentCursor].eventType)
					{
					case EVENTTYPE.ET_NOTICE_ONCE:
						break;
					case EVENTTYPE.ET_NOTICE_DAY_LOOP:
					{
						int lastDay = TSUtil.ConvertFromUnixTimestamp(notice.lastDate).Day;
						int today = TSUtil.ConvertFromUnixTimestamp(res.serverTime).Day;
						if (lastDay != today)
						{
							eEventState = EVENTSTATE.EVENT_ENGAGE;
							eNextEventState = EVENTSTATE.NOTICE_WAIT;
						}
						break;
					}
					case EVENTTYPE.ET_NOTICE_EVERYTIME:
						eEventState = EVENTSTATE.NOTICE_VIEW;
						break;
					}
				}
				else
				{
					eEventState = EVENTSTATE.EVENT_ENGAGE;
					eNextEventState = EVENTSTATE.NOTICE_WAIT;
				}
			}
			else
			{
				JsonExSerializer.Serializer timeSerializer = new JsonExSerializer.Serializer(typeof(JSON_TIME));
				JSON_TIME jsonTime = (JSON_TIME)timeSerializer.Deserialize(Instance.res.EVENT_BASE_INFO[iEventCurrentCursor].eventJson);
				// Only repeat 3 acts; repeats 0, 1, 2 and 4 and any other value skip the event.
				switch (jsonTime.repeat)
				{
				case 0:
				case 1:
				case 2:
				case 4:
					break;
				case 3:
				{
					// Server time is formatted as HHmm and parsed as a number, e.g. 14:05 gives
					// 1405, then compared with start and end in the same form. Inside the window
					// the event is engaged if there is no record, or if lastDate falls on another
					// day.
					int serverHourMinute = Convert.ToInt32(string.Format("{0:HHmm}", TSUtil.ConvertFromUnixTimestamp(res.serverTime)));
					if (jsonTime.start <= serverHourMinute && jsonTime.end >= serverHourMinute)
					{
						if (notice != null)
						{
							int lastHourMinute = Convert.ToInt16(string.Format("{0:HHmm}", TSUtil.ConvertFromUnixTimestamp(notice.lastDate)));
							int lastDay = TSUtil.ConvertFromUnixTimestamp(notice.lastDate).Day;
							int today = TSUtil.ConvertFromUnixTimestamp(res.serverTime).Day;
							if (lastDay != today || (jsonTime.start > lastHourMinute && jsonTime.end < lastHourMinute))
							{
								eEventState = EVENTSTATE.EVENT_ENGAGE;
								eNextEventState = EVENTSTATE.NOTICE_WAIT;
							}
						}
						else
						{
							eEventState = EVENTSTATE.EVENT_ENGAGE;
							eNextEventState = EVENTSTATE.NOTICE_WAIT;
						}
					}
					break;
				}
				}
			}
			break;
		}
		case EVENTSTATE.NOTICE_WAIT:
			break;
		case EVENTSTATE.NOTICE_VIEW:
			// Each VIEW state shows its panel once and then parks in its WAIT state.
			eEventState = EVENTSTATE.NOTICE_WAIT;
			UIManagerScript.instance.ShowPanel(UI_PANEL.NOTICE_PANEL, false);
			break;
		case EVENTSTATE.BUFF_START:
		{
			// A buff is engaged only when no per-player record exists; any existing record skips
			// it.
			eEventState = EVENTSTATE.NEXT_STATE;
			JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(EVENT_INFO_EVENTJSON_BASE));
			buff = null;
			for (int l = 0; l < res.EVENT_INFO.Length; l++)
			{
				if (res.EVENT_BASE_INFO[iEventCurrentCursor].eventID == res.EVENT_INFO[l].eventID)
				{
					buff = (EVENT_INFO_EVENTJSON_BASE)serializer.Deserialize(res.EVENT_INFO[l].eventJson);
				}
			}
			if (buff == null)
			{
				eEventState = EVENTSTATE.EVENT_ENGAGE;
				eNextEventState = EVENTSTATE.BUFF_WAIT;
			}
			break;
		}
		case EVENTSTATE.BUFF_WAIT:
			break;
		case EVENTSTATE.BUFF_VIEW:
			eEventState = EVENTSTATE.BUFF_WAIT;
			UIManagerScript.instance.ShowPanel(UI_PANEL.NOTICE_PANEL, false);
			break;
		case EVENTSTATE.UPDATE_NOTICE_START:
		{
			// An update notice is engaged when there is no record or when lastDate is on a
			// different day than the server time.
			eEventState = EVENTSTATE.NEXT_STATE;
			JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(EVENT_INFO_EVENTJSON_BASE));
			updateNotice = null;
			for (int m = 0; m < res.EVENT_INFO.Length; m++)
			{
				if (res.EVENT_BASE_INFO[iEventCurrentCursor].eventID == res.EVENT_INFO[m].eventID)
				{
					updateNotice = (EVENT_INFO_EVENTJSON_BASE)serializer.Deserialize(res.EVENT_INFO[m].eventJson);
				}
			}
			if (updateNotice != null)
			{
				int lastDay = TSUtil.ConvertFromUnixTimestamp(updateNotice.lastDate).Day;
				int today = TSUtil.ConvertFromUnixTimestamp(res.serverTime).Day;
				if (lastDay != today)
				{
					eEventState = EVENTSTATE.EVENT_ENGAGE;
					eNextEventState = EVENTSTATE.UPDATE_NOTICE_WAIT;
				}
			}
			else
			{
				eEventState = EVENTSTATE.EVENT_ENGAGE;
				eNextEventState = EVENTSTATE.UPDATE_NOTICE_WAIT;
			}
			break;
		}
		case EVENTSTATE.UPDATE_NOTICE_WAIT:
			break;
		case EVENTSTATE.UPDATE_NOTICE_VIEW:
			eEventState = EVENTSTATE.UPDATE_NOTICE_WAIT;
			UIManagerScript.instance.ShowPanel(UI_PANEL.UPDATE_NOTICE_PANEL, false);
			break;
		case EVENTSTATE.MAILBOX_WAIT:
			break;
		case EVENTSTATE.END:
			// In Hong Kong builds a product-message callback is registered, then NONE leaves
			// Update idle until StartEventList runs again.
			if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
			{
				Debug.Log("EVENTSTATE.END");
			}
			if (PatchVersion.countryType == CountryType.HONGKONG)
			{
				if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
				{
					Debug.Log("AlraroMuneris EVENTSTATE.NONE : AddCallbackProductMessage");
				}
				AlraroMunerisHelper.Instance.AddCallbackProductMessage();
			}
			eEventState = EVENTSTATE.NONE;
			break;
		}
	}

	/// <summary>
	/// Entry point: restarts at GCMID_SEND whatever the current state is.
	/// </summary>
	public void StartEventList()
	{
		eEventState = EVENTSTATE.GCMID_SEND;
		if (PatchVersion.countryType == CountryType.HONGKONG)
		{
			AlraroMunerisHelper.Instance.featured();
		}
	}

	/// <summary>
	/// Posts an empty JSON object with checksum headers. The state is set to NONE right after the
	/// wait, so every failure leaves the machine idle; only result 0 with a valid checksum moves
	/// on.
	/// </summary>
	private IEnumerator eventGetListReq()
	{
		string reqStr = "{}";
		if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqStr);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		WWW www = new WWW(URL_TABLE.event_getlist, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		// The loop stops when the request is done, on an error, or after ten seconds of summed
		// frame time; reaching ten marks a timeout.
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		eEventState = EVENTSTATE.NONE;
		if (www.error == null)
		{
			if (fDelayTime < 10f)
			{
				if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(EVENTGETLIST_RES));
				res = (EVENTGETLIST_RES)serializer.Deserialize(www.text);
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (res.result == 0)
					{
						eEventState = EVENTSTATE.NEXT_STATE;
						// An empty list leaves NEXT_STATE with cursor 0, which is above Length-1 =
						// -1, so the next frame finishes.
						if (res.EVENT_BASE_INFO.Length > 0)
						{
							setEventState((EVENTTYPE)res.EVENT_BASE_INFO[iEventCurrentCursor].eventType);
						}
						// Copies the co-op and raid schedule into MyPlayerInfo, stamping time_DT
						// with the local time now.
						MyPlayerInfo.coopManageRes.data.time_DT = TSUtil.NowUnixTime();
						MyPlayerInfo.coopManageRes.data.start_DT = res.COOP_start_DT;
						MyPlayerInfo.coopManageRes.data.end_DT = res.COOP_end_DT;
						MyPlayerInfo.coopManageRes.data.current_DT = res.COOP_now_DT;
						MyPlayerInfo.playerInfo.COOP_CD = res.COOP_CD;
						MyPlayerInfo.playerInfo.COOP_Stat = res.COOP_stat;
						MyPlayerInfo.raidManageRes.data.raid_CD = res.raid_CD;
						MyPlayerInfo.raidManageRes.data.stat = res.raid_stat;
					}
					else if (res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
					{
						Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				// Yielding the WWW waits for it to finish before it is disposed below.
				yield return www;
			}
		}
		else
		{
			// A transport error marks the game offline; some build kinds also log every response
			// header.
			NetworkManager.instance.setOnline(false);
			if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				System.Collections.Generic.Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator();
				int i = 0;
				while (i < www.responseHeaders.Count)
				{
					enumerator.MoveNext();
					Debug.Log("ALRARO === Key : " + enumerator.Current.Key + " : value : " + enumerator.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();
		www = null;
		// Cleared after every outcome of the request.
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Reports the cursor's event and the summed cash. The state becomes NEXT_STATE first, so any
	/// failure moves on to the next event. On success the first EVENT_INFO entry returned replaces
	/// eventJson in the matching entry of res.
	/// </summary>
	private IEnumerator eventEngageReq(int addCash)
	{
		EVENTENGAGE_REQ req = new EVENTENGAGE_REQ
		{
			eventID = res.EVENT_BASE_INFO[iEventCurrentCursor].eventID,
			addCash = addCash
		};
		string reqStr = Newtonsoft.Json.JsonConvert.SerializeObject(req);
		if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqStr);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		WWW www = new WWW(URL_TABLE.event_engage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		eEventState = EVENTSTATE.NEXT_STATE;
		if (www.error == null)
		{
			if (fDelayTime < 10f)
			{
				if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(EVENTENGAGE_RES));
				EVENTENGAGE_RES engageRes = (EVENTENGAGE_RES)serializer.Deserialize(www.text);
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (engageRes.result == 0)
					{
						for (int i = 0; i < res.EVENT_INFO.Length; i++)
						{
							if (res.EVENT_INFO[i].eventID == engageRes.EVENT_INFO[0].eventID)
							{
								res.EVENT_INFO[i].eventJson = engageRes.EVENT_INFO[0].eventJson;
								break;
							}
						}
						// Each WAIT state maps to its VIEW state; any other value leaves
						// NEXT_STATE.
						switch (eNextEventState)
						{
						case EVENTSTATE.ATTENDANCE_WAIT:
							eEventState = EVENTSTATE.ATTENDANCE_VIEW;
							break;
						case EVENTSTATE.NOTICE_WAIT:
							eEventState = EVENTSTATE.NOTICE_VIEW;
							break;
						case EVENTSTATE.BUFF_WAIT:
							eEventState = EVENTSTATE.BUFF_VIEW;
							break;
						case EVENTSTATE.UPDATE_NOTICE_WAIT:
							eEventState = EVENTSTATE.UPDATE_NOTICE_VIEW;
							break;
						}
					}
					else if (engageRes.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (engageRes.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
					{
						Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + engageRes.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				System.Collections.Generic.Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator();
				int i = 0;
				while (i < www.responseHeaders.Count)
				{
					enumerator.MoveNext();
					Debug.Log("ALRARO === Key : " + enumerator.Current.Key + " : value : " + enumerator.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Maps an event type to the state that starts its handling; unlisted types leave eEventState
	/// unchanged.
	/// </summary>
	private void setEventState(EVENTTYPE type)
	{
		switch (type)
		{
		case EVENTTYPE.ET_NOTICE_EVERYTIME:
		case EVENTTYPE.ET_NOTICE_DAY_LOOP:
		case EVENTTYPE.ET_NOTICE_ONCE:
		case EVENTTYPE.ET_TIME:
			eEventState = EVENTSTATE.NOTICE_START;
			break;
		case EVENTTYPE.ET_BUFF:
			eEventState = EVENTSTATE.BUFF_START;
			break;
		case EVENTTYPE.ET_NOTICE_UPDATE:
			eEventState = EVENTSTATE.UPDATE_NOTICE_START;
			break;
		}
	}

	/// <summary>
	/// Runs from either mailbox popup button: re-shows the faded main panels, hides the quest panel
	/// and finishes the sequence.
	/// </summary>
	private void MailBoxOK()
	{
		if (MainUIScript_NGUI.instance.mainInfo[0].GetComponent<UIPanel>().alpha == 0f)
		{
			MainUIScript_NGUI.instance.ShowInfoPanel();
		}
		if (MainUIScript_NGUI.instance.menuButton[0].GetComponent<UIPanel>().alpha == 0f)
		{
			MainUIScript_NGUI.instance.ShowMenuButtonPanel();
		}
		UIManagerScript.instance.HidePanel(UI_PANEL.QUEST_PANEL);
		eEventState = EVENTSTATE.END;
	}

	/// <summary>
	/// Sends the push ID with a platform-dependent snsType. After the wait the state always returns
	/// to ATTENDANCE_START. The player-ID pair is stored only on result 0, so a failure is retried
	/// on the next StartEventList.
	/// </summary>
	private IEnumerator gcmUpdateregidReq(string gcmregID)
	{
		UPDATESNSDATA_REQ req = new UPDATESNSDATA_REQ();
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			req.snsType = 23;
		}
		else
		{
			req.snsType = 24;
		}
		req.snsID = gcmregID;
		string reqStr = Newtonsoft.Json.JsonConvert.SerializeObject(req);
		if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqStr);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
		{
			Debug.Log(reqStr);
		}
		WWW www = new WWW(URL_TABLE.updatesnsdata, bytes, WWWManager.instance.headers);
		float fDelayTime = 0f;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		eEventState = EVENTSTATE.ATTENDANCE_START;
		if (www.error == null)
		{
			if (fDelayTime < 10f)
			{
				if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
				// This local shadows the field res, which the call leaves unchanged.
				RES_BASE res = (RES_BASE)serializer.Deserialize(www.text);
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (res.result == 0)
					{
						PlayerPrefs.SetString(SAVEKEY.GCM_ID, MyPlayerInfo.playerID + " " + gcmregID);
					}
					else if (res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
					{
						Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			if (BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				System.Collections.Generic.Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator();
				int i = 0;
				while (i < www.responseHeaders.Count)
				{
					enumerator.MoveNext();
					Debug.Log("ALRARO === Key : " + enumerator.Current.Key + " : value : " + enumerator.Current.Value);
					i++;
				}
			}
		}
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}
}
