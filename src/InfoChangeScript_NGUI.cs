/*
 * Runs an account-info panel. The player can check whether an e-mail-style login ID is free, and
 * can submit a new ID, a password and an optional recommender ID. Start localizes the labels, then
 * SetPanel fills the four tfInfo inputs from PlayerPrefs or from placeholder strings.
 * SelectCheckID and SelectMyInfoChange validate input locally, then start the CheckIDReq or
 * UpdateProfileReq coroutine. Each coroutine posts UTF-8 JSON with MD5 checksum headers, polls for
 * up to 10 seconds, and branches on the server's result code. A successful update writes the
 * returned values into PlayerPrefs and refreshes the option panel.
 */
using UnityEngine;
using System.Collections;
using JsonExSerializer;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Text;
using Jayrock.Json;

public class InfoChangeScript_NGUI : MonoBehaviour 
{
	#region Variable
	public UIPanel infoChangePanel;
	
	public UILabel stTitle;
	public UILabel changeRequestBtn;
	public UILabel idOkBtn;
	
	/// <summary>
	/// Set just before UpdateProfileReq starts and cleared as soon as its wait loop ends, so a
	/// second submit is ignored while one request is in flight.
	/// </summary>
	bool bSelectMyInfoChange = false;
	
	/// <summary>
	/// Index 0 holds the login ID (sent as newID), 1 the password, 2 the password confirmation that
	/// must equal index 1, and 3 the recommender ID saved under FRIEND_ID.
	/// </summary>
	public UILabel[] tfInfo = new UILabel[4];
	#endregion
	
	#region Default method
	/// <summary>
	/// InitStandardText must run first so SetPanel's values overwrite its placeholder texts in
	/// tfInfo.
	/// </summary>
	void Start() 
	{
		GameManager.ConvertUIResolutionNGUI(infoChangePanel, Variable.GetVector3(0, 0, 1000));
		InitStandardText();
		
		// With a saved login ID the button switches from the ID-setting text to the info-change
		// text.
		if(PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) 
		{
			stTitle.text = DB.instance.GetString("STR013");
			changeRequestBtn.text = StringManager.instance.GetString("INFOCHANGE_INFO");
		}
		SetPanel();
	}	// End of Start
	#endregion
	
	#region Etc method
	void InitStandardText()
	{
		// Requires a TweenPanel/Contents hierarchy holding these four named labels; these labels
		// are set once and never read again.
		Transform tPanel = infoChangePanel.transform.FindChild("TweenPanel");
		UILabel stIdInfo = tPanel.FindChild("Contents").FindChild("Label (ID)").GetComponent<UILabel>();
		UILabel stPassword = tPanel.FindChild("Contents").FindChild("Label (PASSWORD)").GetComponent<UILabel>();
		UILabel stPasswordCheck = tPanel.FindChild("Contents").FindChild("Label (ID2)").GetComponent<UILabel>();
		UILabel stCheckedID = tPanel.FindChild("Contents").FindChild("Label (DESC)").GetComponent<UILabel>();
		
		stTitle.text = DB.instance.GetString("STR013");
		idOkBtn.text = StringManager.instance.GetString("INFOCHANGE_STR5");
		changeRequestBtn.text = StringManager.instance.GetString("INFOCHANGE_ID");
		stIdInfo.text = StringManager.instance.GetString("INFOCHANGE_STR1");
		stPassword.text = StringManager.instance.GetString("INFOCHANGE_STR2");
		stPasswordCheck.text = StringManager.instance.GetString("INFOCHANGE_STR3");
		stCheckedID.text = StringManager.instance.GetString("INFOCHANGE_STR4");
		
		// These placeholder texts double as "nothing entered" markers: validation treats a field
		// that still equals its placeholder as empty.
		tfInfo[0].text = StringManager.instance.GetString("STR014");
		tfInfo[1].text = StringManager.instance.GetString("STR011");
		tfInfo[2].text = StringManager.instance.GetString("STR012");
		tfInfo[3].text = StringManager.instance.GetString("STR014");
 	}
	
	/// <summary>
	/// Shows the saved login ID and recommender ID when present, and always resets both password
	/// fields to their placeholders.
	/// </summary>
	void SetPanel() 
	{
 		if(PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) 
		{
			tfInfo[0].text = PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
		}
		else 
		{			
			tfInfo[0].text = DB.instance.GetString("STR014");
		}
		
		tfInfo[1].text = DB.instance.GetString("STR011");
		tfInfo[2].text = DB.instance.GetString("STR012");
		
		if(PlayerPrefs.HasKey(SAVEKEY.FRIEND_ID)) 
		{
			tfInfo[3].text = PlayerPrefs.GetString(SAVEKEY.FRIEND_ID);
		}
		else
		{
			tfInfo[3].text = DB.instance.GetString("STR014");
		}
	}
	#endregion
	
	#region NetWork method
	void SelectClose()
	{
		Destroy(infoChangePanel.gameObject);
	}
	
	void SelectCheckID()
	{
		// An ID that is blank or still shows the placeholder counts as missing.
		if (tfInfo[0].text.Length == 0 || tfInfo[0].text.Equals(DB.instance.GetString("STR014")))
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR055"));	
			return;
		}
		
		// Accepts an e-mail-shaped address: a quoted or dotted local part ending in a letter or
		// digit, then @, then either a bracketed IPv4 literal or dotted labels ending in a 2–6
		// letter label.
		if (!Regex.IsMatch(tfInfo[0].text, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$")) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR055"));
			return;
		}
		
		// Started by name, which passes the typed ID as the coroutine's single argument.
		StartCoroutine("CheckIDReq", tfInfo[0].text);	
	}	// End of SelectCheckID
		
	/// <summary>
	/// Asks the server whether the ID is taken. It shows a popup for each outcome and clears
	/// NetworkManager.bTimeoutCheck at the end.
	/// </summary>
	IEnumerator CheckIDReq(string text) 
	{		
		CHECKID_REQ checkidReq = new CHECKID_REQ();
		checkidReq.loginID = text;
		string sendMsg = JsonConvert.SerializeObject(checkidReq);
		
		if(BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " Send : " + sendMsg);
		
		Encoding objDefault = Encoding.UTF8;
 		byte[] sendTemp = objDefault.GetBytes(sendMsg);
		// The checksum covers the exact UTF-8 bytes being posted, so it must be computed after
		// encoding and before the WWW is built with those headers.
		WWWManager.instance.SetMD5ChecksumHeaders(sendTemp);
		
		WWW www = new WWW(URL_TABLE.checkid, sendTemp, WWWManager.instance.headers);
		
		float fDelayTime = 0;
		// Ends on completion, on a transport error, or once summed frame time reaches 10 seconds;
		// at 60 fps that is about 600 frames.
		while(!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if(www.error == null) 
		{
			// No error but fDelayTime at 10 or more means the request timed out before finishing.
			if(fDelayTime < 10f) 
			{
				if(BuildVersion.ISVERSION(256))
					Debug.Log("ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
	
				Serializer s = new Serializer(typeof(CHECKID_RES));
				CHECKID_RES res = (CHECKID_RES)s.Deserialize(www.text);
				
				// The body is parsed first but acted on only when the checksum header matches; on
				// a mismatch no popup is shown.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www)) 
				{
					// Result 0 means the lookup ran; playerID then tells free (0), already this
					// player's, or taken by someone else.
					if(res.result == 0) 
					{						
						if (res.playerID == 0) 
						{
							// Usable account ID
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR063"));
						} 
						else if (res.playerID.Equals(MyPlayerInfo.playerID))
						{
							// Requested account
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR064"));
						}
						else
						{
							// Unusable account ID
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR065"));
						}
					}
					else if(res.result == 1) 
					{
						// Codes 1 and 3 have dedicated popup types; any other nonzero code goes to
						// the generic error popup.
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					}
					else if(res.result == 3) 
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					}
					else 
					{						
						PopupManager.instance.ShowErrorPopup(res.result);						
						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === " + "[E]Error : GameServerError" + "[E]" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "[E]" + "CODE : " + res.result);
						}
					}
				}
			}
			else 
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === " + "[E]Error : TIMEOUT" + "[E]" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
				
				// After a timeout the coroutine yields the request once more before reaching
				// cleanup.
				yield return www;
			}
		}
		else 
		{
			// A transport error marks the game offline and shows the error text; debug builds also
			// log every response header.
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.TYPE7, www.error);
			
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === " + "[E]Error : www.error" + "[E]" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " : " + www.error);	
				
				var enumer = www.responseHeaders.GetEnumerator();
				
				// Steps the header enumerator once per entry, using Count as the bound.
				for(int i = 0 ; i < www.responseHeaders.Count ; i++)
				{
					enumer.MoveNext();
						
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		// Runs after every branch above, so the request is disposed and the timeout flag cleared
		// whatever the outcome.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	} 	// End of CheckIDReq
	
	/// <summary>
	/// Checks the fields in order and stops at the first failure with its own message. The flag is
	/// set only once every check has passed.
	/// </summary>
	void SelectMyInfoChange() 
	{
		if (bSelectMyInfoChange) return;

		if (tfInfo[0].text.Length == 0 || tfInfo[0].text.Equals(DB.instance.GetString("STR014"))) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR055"));
			// Clears the ID field so the placeholder text is not sent back as input.
			tfInfo[0].text = string.Empty; 
			return;
		}
		
		if (!Regex.IsMatch(tfInfo[0].text, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$")) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR055"));
			return;
		}
		
		if (tfInfo[1].text.Length == 0 || tfInfo[1].text.Equals(DB.instance.GetString("STR011"))) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR035"));
			return;
		}
		
		if (tfInfo[2].text.Length == 0 || tfInfo[2].text.Equals(DB.instance.GetString("STR012"))) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR066"));
			return;
		}
		
		// Ordinal string comparison, so "Abc" and "abc" count as a mismatch.
		if (tfInfo[1].text != tfInfo[2].text) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR067"));
			return;
		}
		
		// E-mail and phone are always sent empty; recommendID stays empty unless the block below
		// fills it.
		UPDATEPROFILE_REQ updateProfileReq = new UPDATEPROFILE_REQ();
		updateProfileReq.newID = tfInfo[0].text;
		updateProfileReq.newpwd = tfInfo[1].text;
		updateProfileReq.email = string.Empty;
		updateProfileReq.phoneno = string.Empty;
		updateProfileReq.recommendID = string.Empty;
		
		// The recommender ID is optional. A blank or placeholder value skips it; otherwise it must
		// match the same address pattern.
		if (tfInfo[3].text.Length != 0 && !tfInfo[3].text.Equals(DB.instance.GetString("STR014"))) 
		{
			if (!Regex.IsMatch(tfInfo[3].text, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$")) 
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR061"));
				return;
			}
			
			// Sent only when no FRIEND_ID is stored yet, so a recommender can be registered once;
			// after that, a valid entry is checked but dropped.
			if(!PlayerPrefs.HasKey(SAVEKEY.FRIEND_ID)) 
			{
				updateProfileReq.recommendID = tfInfo[3].text;
			}
		}
		bSelectMyInfoChange = true;
		StartCoroutine("UpdateProfileReq", updateProfileReq);
	}	// End of SelectMyInfoChange
	
	/// <summary>
	/// Posts the profile change. On success it saves the returned ID, password and phone number,
	/// updates quest progress and refreshes the option panel.
	/// </summary>
	IEnumerator UpdateProfileReq(UPDATEPROFILE_REQ updateProfileReq) 
	{
		string sendMsg = JsonConvert.SerializeObject(updateProfileReq);
		
		if(BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " Send");
		
		Encoding objDefault = Encoding.UTF8;	
		byte[] sendTemp = objDefault.GetBytes(sendMsg);
		WWWManager.instance.SetMD5ChecksumHeaders(sendTemp);
		
		WWW www = new WWW(URL_TABLE.updateprofile, sendTemp, WWWManager.instance.headers);

		float fDelayTime = 0;
		while(!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Cleared right after the wait, before the response is handled, so the user can submit
		// again while a result popup is still showing.
		bSelectMyInfoChange = false;
		
		if(www.error == null) 
		{
			if(fDelayTime < 10f) 
			{
				if(BuildVersion.ISVERSION(256))
					Debug.Log("ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " Receive");
				
				Serializer s = new Serializer(typeof(UPDATEPROFILE_RES));
				UPDATEPROFILE_RES res = (UPDATEPROFILE_RES)s.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www)) 
				{
					if(res.result == 0) 
					{
						// A non-empty recommendID in the response means the recommender was
						// accepted; saving it to FRIEND_ID makes later submits leave it out.
						if(res.recommendID != null && res.recommendID.Length > 0) 
						{
							PlayerPrefs.SetString(SAVEKEY.FRIEND_ID, res.recommendID);
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), StringManager.instance.GetString("STR068") + StringManager.instance.GetString("INFOCHANGE_STR"));
						}
						else 
						{
							// Without a saved login ID the recommender field is also cleared; both
							// branches show the same notice.
							if(!PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) 
							{
								tfInfo[3].text = string.Empty;
								PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR068"));
							}
							else 
							{
								PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR068"));	
							}
						}
						
						// Only non-empty returned values overwrite stored ones; a null or empty
						// field keeps the previous PlayerPrefs value.
						if(res.newID != null && res.newID.Length > 0) 
						{
							PlayerPrefs.SetString(SAVEKEY.LOGIN_ID, res.newID);	
						}
 
						if(res.newpwd != null && res.newpwd.Length > 0) 
						{
							PlayerPrefs.SetString(SAVEKEY.PASSWORD, res.newpwd);
						}
						
						if(res.phoneno != null && res.phoneno.Length > 0) 
						{
							PlayerPrefs.SetString(SAVEKEY.PHONE_NUMBER, res.phoneno);
						}
						
						// Confirm ID setting completion
						tfInfo[1].text = string.Empty;
						tfInfo[2].text = string.Empty;
						// Counts toward the account-transfer quest, then asks an OptionController
						// object, if one exists, to refresh its info panel.
						MainUIScript_NGUI.instance.CheckQuestProgress((int)QuestType.ACCOUNTTRANSFER);
						
						GameObject script = GameObject.Find("OptionController");

						if(script != null)
							script.SendMessage("SetInfoPanel");
					} 
					else if(res.result == 1) 
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					} 
					else if(res.result == 3) 
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					} 
					else if(res.result == 1001) 
					{
						// Unusable account ID
						PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR065"));
					} 
					else if(res.result == 1203) 
					{
						// Codes 1203 and 1009 each map to a specific message; 1001 above reuses
						// the "ID taken" message from the ID check.
						PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR099"));
					} 
					else if(res.result == 1009) 
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR100"));
					} 
					else 
					{						
						PopupManager.instance.ShowErrorPopup(res.result);						
						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("ALRARO === " + "[E]Error : GameServerError" + "[E]" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "[E]" + "CODE : " + res.result);
						}
					}
				}
			}
			else 
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === " + "[E]Error : TIMEOUT" + "[E]" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}
		} 
		else 
		{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.TYPE7, www.error);
			
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === " + "[E]Error : www.error" + "[E]" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				var enumer = www.responseHeaders.GetEnumerator();
				
				for(int i = 0 ; i < www.responseHeaders.Count ; i++)
				{
					enumer.MoveNext();
						
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	} // End of UpdateProfileReq
	#endregion
}
