/*
 * Drives a friend-finding screen built from NGUI panels: a main menu plus one sub-panel for each
 * FINDFRIENDTYPE value from NICKNAME to RANDOM. Button handlers open a sub-panel through SetPanel,
 * which records the state and fills that panel's labels and slots. Most open handlers act only
 * while the state is NONE, so only one sub-panel is opened from the menu at a time. Server calls
 * run as coroutines that post UTF-8 JSON with checksum headers, poll for up to ten seconds, and
 * store the decoded reply in a field that a later SetPanel call reads. Selections live in arrCheck
 * and arrFriendRequestSelect, which SetPanel resets whenever a list panel opens, and the invite
 * handlers turn them into a Friend_Invite_Req.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonExSerializer;
using Newtonsoft.Json;

public class FindFriendsScript_NGUI : MonoBehaviour {

	/// <summary>
	/// Values from NICKNAME to RANDOM index menuPanel directly, NONE stands for the main menu with
	/// no sub-panel open, and MAX is the number of sub-panels (5), used to size menuPanel and to
	/// bound the hide loop.
	/// </summary>
	public enum FINDFRIENDTYPE {
		NONE = -1,
		NICKNAME = 0,
		NICKNAME_LIST,
		EMAIL,
		FACEBOOK,
		RANDOM,
		MAX,
	}

	/// <summary>
	/// Slots per page; the render loops look up children named "0_Friend" up to "7_Friend", so each
	/// list panel needs that many children with those names.
	/// </summary>
	private const int NICKNAME_COUNT_PER_PAGE = 8;
	private const int FACEBOOK_COUNT_PER_PAGE = 8;
	/// <summary>
	/// The random panel has five slots, "0_Friend" to "4_Friend", and shows at most the first five
	/// suggestions.
	/// </summary>
	private const int RANDOM_COUNT_PER_PAGE = 5;
	
	[SerializeField]
	public UIPanel findFriendsPanel;

	/// <summary>
	/// One panel per sub-panel type, indexed by the enum cast to int; SetPanel(NONE) deactivates
	/// all five.
	/// </summary>
	public UIPanel[]	menuPanel = new UIPanel[(int)FINDFRIENDTYPE.MAX];
	/// <summary>
	/// Index 0 and 1 get their menu captions in ShowMainText and are overwritten with the saved
	/// login id by SetPanel(NONE); index 1 also gets the Facebook name after UpdateSnsInfoReq
	/// succeeds; index 2 shows the friend count against RANDOM_MAX.
	/// </summary>
	public UILabel[]	menuText = new UILabel[3];

	/// <summary>
	/// One 0/1 flag per item of the list on show (search results, Facebook friends or random
	/// suggestions), indexed by the item's absolute position in that list rather than by its slot
	/// on the page.
	/// </summary>
	private List<int>	arrCheck = new List<int>();
	/// <summary>
	/// Absolute indices of the checked items, in the order they were clicked; the first entry names
	/// the person in the confirmation popup.
	/// </summary>
	private List<int>	arrFriendRequestSelect = new List<int>();
	/// <summary>
	/// Zero-based page index and page count, shared by the nickname result list and the Facebook
	/// list and reset when either opens.
	/// </summary>
	private int			iCurrentPage;
	private int			iPageMax;
	/// <summary>
	/// Friend count at which random suggestions are refused, and the denominator shown in
	/// menuText[2].
	/// </summary>
	private const		int RANDOM_MAX = 10;
	
	private ADDRESS_DATA				addressData;
	/// <summary>
	/// Filled by FriendNickNameListReq; the NICKNAME_LIST panel, its paging and its invite handler
	/// all index searchResults from here.
	/// </summary>
	private ADDRESS_DATA_RES			addressDataRes;
	
	/// <summary>
	/// Current sub-panel; set first thing in SetPanel and read by the open handlers and by
	/// FriendInviteReq to decide whether to process the reply.
	/// </summary>
	private FINDFRIENDTYPE				eFindFriendTypeState = FINDFRIENDTYPE.NONE;
	
	private FB_Friends_Req				friendInfo;
	
	/// <summary>
	/// Set when a nickname search or email invite is sent and cleared once the request finishes or
	/// times out, so repeated taps do not start a second request.
	/// </summary>
	private bool						bNetSend = false;

	public GameObject					Menu;

	/// <summary>
	/// Filled by FriendRandomListReq and read by the RANDOM panel and SelectRandomFriendRequest.
	/// </summary>
	private RANDOM_FRIEND_INFO_RES		randomFriendInfoRes;

	void Start() {
		GameManager.ConvertUIResolutionNGUI(findFriendsPanel, Variable.GetVector3(0.0f, 0.0f, 2000.0f));
		
		ShowMainText();

		// The Facebook menu button (Button2) is shown only outside HONGKONG and only if SPFacebook
		// reports a login; this is decided once here and not rechecked later.
		if( PatchVersion.countryType == CountryType.HONGKONG )
		{
			Menu.transform.FindChild ("Contents").FindChild ("Button2").gameObject.SetActive (false);	
		}
		else
		{
			if(Singletone<SPFacebook>.instance.IsLoggedIn)
			{
				Menu.transform.FindChild ("Contents").FindChild ("Button2").gameObject.SetActive (true);
			}
			else
			{
				Menu.transform.FindChild ("Contents").FindChild ("Button2").gameObject.SetActive (false);
			}
		}

		// Runs after ShowMainText, so a saved login id replaces the default captions of
		// menuText[0] and menuText[1].
		SetPanel(FINDFRIENDTYPE.NONE);
	}

	/// <summary>
	/// Every child is found by its fixed name; renaming an object in the prefab makes FindChild
	/// return null and the next access throws.
	/// </summary>
	private void ShowMainText() {
		Transform Contents = Menu.transform.FindChild("Contents");
		
		UILabel Label = (UILabel) Menu.transform.FindChild("Title").FindChild("Label").GetComponent(typeof(UILabel));
		UILabel Button0 = (UILabel) Contents.FindChild("Button0").FindChild("Label").GetComponent(typeof(UILabel));
		UILabel Button1 = (UILabel) Contents.FindChild("Button1").FindChild("Label Text").GetComponent(typeof(UILabel));
		UILabel Button2 = (UILabel) Contents.FindChild("Button2").FindChild("Label Text").GetComponent(typeof(UILabel));
		UILabel Button3 = (UILabel) Contents.FindChild("Button3").FindChild("Label Text").GetComponent(typeof(UILabel));

		Label.text = StringManager.instance.GetString("FINDFRIEND_STR1");
		Button0.text = StringManager.instance.GetString("FINDFRIEND_STR2");
		Button1.text = StringManager.instance.GetString("FINDFRIEND_STR3");
		Button2.text = StringManager.instance.GetString("FINDFRIEND_STR4");
		Button3.text = StringManager.instance.GetString("FINDFRIEND_STR5");

		menuText[0].text = StringManager.instance.GetString("FINDFRIEND_STR6");
		menuText[1].text = StringManager.instance.GetString("SNS_LOGIN");
	}

	/// <summary>
	/// Switches to the given sub-panel and fills it; list cases also reset paging and selection
	/// before drawing. Only NONE and NICKNAME_LIST deactivate other panels, so returning to the
	/// menu always goes through NONE.
	/// </summary>
	private void SetPanel(FINDFRIENDTYPE eType) {
		eFindFriendTypeState = eType;
		switch(eType)
		{
		case FINDFRIENDTYPE.NONE :
			{
				// Deactivates all five sub-panels, leaving the main menu visible.
				for (int i=0; i < (int)FINDFRIENDTYPE.MAX; i++){
					menuPanel[i].gameObject.SetActive(false);
				}
				
				// With a saved login id both captions show it in parentheses; without one,
				// menuText[0] keeps the ShowMainText caption and menuText[1] falls back to
				// SNS_LOGIN.
				if(PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) {
					menuText[0].text = "(" + PlayerPrefs.GetString(SAVEKEY.LOGIN_ID) + ")";
				}
				
				if(PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) {
					menuText[1].text = "(" + PlayerPrefs.GetString(SAVEKEY.LOGIN_ID) + ")";
				}
				else {
					menuText[1].text = DB.instance.GetString("SNS_LOGIN");
				}

				// Uses one fewer than the entry count, capped at RANDOM_MAX; for example 13
				// entries give 12, capped to 10, shown as "(10/10)", and 4 entries give "(3/10)".
				int nFriendInfoCount = FriendListScript_NGUI.friendListRes.FRIEND_INFO.Count -1;
				if(nFriendInfoCount > RANDOM_MAX)
				{
					nFriendInfoCount = RANDOM_MAX;
				}
				menuText[2].text = "(" + (nFriendInfoCount) + "/" + RANDOM_MAX + ")";
			}
			
			break;

		case FINDFRIENDTYPE.EMAIL :
			{
				menuPanel[(int)eType].gameObject.SetActive(true);
				Transform Title = menuPanel[(int)eType].transform.FindChild("Title");
				Transform Contents = menuPanel[(int)eType].transform.FindChild("Contents");
				UILabel Label = (UILabel) Title.FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Button = (UILabel) Contents.FindChild("Button (OK)").FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Input = (UILabel) Contents.FindChild("Input").FindChild("Label").GetComponent(typeof(UILabel));
				UILabel text = (UILabel) Contents.FindChild("Label").GetComponent(typeof(UILabel));
				Label.text = StringManager.instance.GetString("FINDFRIEND_STR12");
				Button.text = StringManager.instance.GetString("FINDFRIEND_STR11");
				Input.text = StringManager.instance.GetString("FINDFRIEND_EMAIL");				
				text.text = StringManager.instance.GetString("FINDFRIEND_STR13");

				UILabel myEmail = (UILabel)menuPanel[(int)eType].transform.FindChild("Contents").FindChild("TextMyEmail").GetComponent(typeof(UILabel));
				// Shows the saved login id after the STR009 prefix; the email open handler only
				// reaches this case when that key exists.
				myEmail.text = DB.instance.GetString("STR009") + PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
			}
			
			break;

		case FINDFRIENDTYPE.NICKNAME_LIST :
			{
				menuPanel[(int)eType].gameObject.SetActive(true);
				menuPanel[(int)FINDFRIENDTYPE.NICKNAME].gameObject.SetActive(false);
				
				iCurrentPage = 0;
				// Integer division plus one; for example 17 results give 17 / 8 + 1 = 3 pages, and
				// 5 results give 1 page.
				iPageMax = addressDataRes.searchResults.Length / NICKNAME_COUNT_PER_PAGE + 1;

				Transform Title = menuPanel[(int)eType].transform.FindChild("Title");
				Transform Contents = menuPanel[(int)eType].transform.FindChild("Contents");
				UILabel Label = (UILabel) Title.FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Button = (UILabel) Contents.FindChild("Button (OK)").FindChild("Label").GetComponent(typeof(UILabel));
				Label.text = StringManager.instance.GetString("FINDFRIEND_STR2");
				Button.text = StringManager.instance.GetString("FINDFRIEND_STR11");
				
				// arrCheck is refilled with one zero per result so its indices line up with
				// searchResults; arrFriendRequestSelect starts empty.
				arrCheck.Clear();
				arrFriendRequestSelect.Clear();
				
				for(int i=0;i<addressDataRes.searchResults.Length;i++)
				{
					arrCheck.Add(0);
				}
				
				// Draws page 0 of the results.
				SetNickNameListPanel();
			}
			
			break;
		case FINDFRIENDTYPE.NICKNAME :
			{
				menuPanel[(int)eType].gameObject.SetActive(true);
				Transform Title = menuPanel[(int)eType].transform.FindChild("Title");
				Transform Contents = menuPanel[(int)eType].transform.FindChild("Contents");
				UILabel Label = (UILabel) Title.FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Button = (UILabel) Contents.FindChild("Button (OK)").FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Input = (UILabel) Contents.FindChild("Input").FindChild("Label").GetComponent(typeof(UILabel));
				UILabel text = (UILabel) Contents.FindChild("Label").GetComponent(typeof(UILabel));
				Label.text = StringManager.instance.GetString("FINDFRIEND_STR7");
				Button.text = StringManager.instance.GetString("FINDFRIEND_STR8");
				Input.text = StringManager.instance.GetString("FINDFRIEND_STR10");
				text.text = StringManager.instance.GetString("FINDFRIEND_STR9");
			}
			
			break;
		case FINDFRIENDTYPE.FACEBOOK :
			{
				menuPanel[(int)eType].gameObject.SetActive(true);
				Transform Title = menuPanel[(int)eType].transform.FindChild("Title");
				Transform Contents = menuPanel[(int)eType].transform.FindChild("Contents");
				UILabel Label = (UILabel) Title.FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Button = (UILabel) Contents.FindChild("Button (OK)").FindChild("Label").GetComponent(typeof(UILabel));
				UILabel Button2 = (UILabel) Contents.FindChild("Button (Log Out)").FindChild("Label").GetComponent(typeof(UILabel));
				Label.text = StringManager.instance.GetString("FINDFRIEND_STR4");
				Button.text = StringManager.instance.GetString("STR056");
				Button2.text = StringManager.instance.GetString("FINDFRIEND_STR14");
				
				iCurrentPage = 0;
				// Same page arithmetic as the nickname list, using the Facebook friend count; 20
				// friends give 20 / 8 + 1 = 3 pages.
				iPageMax = Singletone <SPFacebook>.instance.firendsList.Count / NICKNAME_COUNT_PER_PAGE + 1;
				arrCheck.Clear();
				arrFriendRequestSelect.Clear();

				for(int i=0;i<Singletone <SPFacebook>.instance.firendsList.Count;i++)
				{
					arrCheck.Add(0);
				}

				// Draws page 0 of the friend list; this case is reached from
				// graphRequestDidSucceedEvent once SPFacebook has loaded the friends.
				SetFacebookPanel();				
			}
			break;
	
		case FINDFRIENDTYPE.RANDOM :
			{
				menuPanel[(int)eType].gameObject.SetActive(true);
				Transform Title = menuPanel[(int)eType].transform.FindChild("Title");
				Transform Contents = menuPanel[(int)eType].transform.FindChild("Contents");

				UILabel Label_Desc = (UILabel) Title.FindChild("Label (Desc)").GetComponent(typeof(UILabel));
				UILabel Button = (UILabel) Contents.FindChild("Button (OK)").FindChild("Label").GetComponent(typeof(UILabel));
				
				Button.text = StringManager.instance.GetString("FINDFRIEND_STR15");
				Label_Desc.text = StringManager.instance.GetString ("RandomFriendSubTitle");
				
				arrCheck.Clear();
				arrFriendRequestSelect.Clear();
				// One flag per suggestion, so a slot number is also the index into
				// RANDOM_FRIEND_INFO.
				for(int i=0;i<randomFriendInfoRes.RANDOM_FRIEND_INFO.Length;i++)
				{
					arrCheck.Add(0);
				}
				
				// Slot i shows suggestion i; slots beyond the suggestion count are deactivated, so
				// 3 suggestions leave slots 3 and 4 hidden.
				for (int i=0; i < RANDOM_COUNT_PER_PAGE; i++){
					UIButton friendButton = (UIButton) menuPanel[(int)FINDFRIENDTYPE.RANDOM].transform.GetChild(0).FindChild(i.ToString() + "_Friend").GetComponent(typeof(UIButton));
					if(randomFriendInfoRes.RANDOM_FRIEND_INFO.Length > i)
					{
						UITexture picture = (UITexture)friendButton.transform.FindChild("Picture").GetComponent(typeof(UITexture));
						// The default image is set first and the download replaces it when it
						// arrives.
						picture.mainTexture = MainUIScript_NGUI.instance.GetDefaultImage();
						
						IMAGE_DOWNLOAD req = new IMAGE_DOWNLOAD();
						req.tex = picture;
						req.url = randomFriendInfoRes.RANDOM_FRIEND_INFO[i].PicURL;
						NetworkManager.instance.ImageDownload(req);
						
						friendButton.gameObject.SetActive(true);
						UILabel label_ID = (UILabel) friendButton.transform.FindChild("Label").GetComponent(typeof(UILabel));
						label_ID.text = randomFriendInfoRes.RANDOM_FRIEND_INFO[i].PlayerNM;
						
						// arrCheck was just refilled with zeros, so every visible toggle starts
						// unchecked here.
						if(arrCheck[i] == 0) {
							friendButton.gameObject.GetComponent<UIToggle>().value = false;
						}
						else {
							friendButton.gameObject.GetComponent<UIToggle>().value = true;
						}
					}
					else
					{
						friendButton.gameObject.SetActive(false);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Handler for the nickname menu button; ignored while any sub-panel is open.
	/// </summary>
	void SelectNickNameFriendInvitePanel() {
		if(eFindFriendTypeState == FINDFRIENDTYPE.NONE) {
			SetPanel(FINDFRIENDTYPE.NICKNAME);			
		}
	}

	/// <summary>
	/// Ignored while a sub-panel is open or when Facebook is not logged in; otherwise the panel
	/// opens only when SPFacebook raises friends_data_loaded, which calls
	/// graphRequestDidSucceedEvent.
	/// </summary>
	void SelectFacebookFriendInvite() {
		if(eFindFriendTypeState != FINDFRIENDTYPE.NONE) {
			return;
		}

		if(Singletone <SPFacebook>.instance.IsLoggedIn) {
			Singletone <SPFacebook>.instance.addEventListener("friends_data_loaded", graphRequestDidSucceedEvent);
			Singletone <SPFacebook>.instance.addEventListener("friends_failed_to_load", graphRequestDidFailEvent);

			Singletone <SPFacebook>.instance.LoadFrientdsInfo (40);
		}
	}

	/// <summary>
	/// Removes the four SPFacebook listeners that SelectFacebookFriendInvite and
	/// SelectFriendRequest may have added; skipped when the SPFacebook singleton is already gone.
	/// </summary>
	void OnDestroy() {
		if(Singletone <SPFacebook>.IsDestroyed) {
			return;
		}

		Singletone <SPFacebook>.instance.removeEventListener("friends_data_loaded", graphRequestDidSucceedEvent);
		Singletone <SPFacebook>.instance.removeEventListener("friends_failed_to_load", graphRequestDidFailEvent);
		
		Singletone <SPFacebook>.instance.removeEventListener("post_succeeded", graphRequestDidSucceedEvent);
		Singletone <SPFacebook>.instance.removeEventListener("post_failed", graphRequestDidFailEvent);
	}

	/// <summary>
	/// Two limits are checked in order: a friend list already at the cap (for example 11 entries
	/// give 10 &gt;= 10) or five random requests already counted in iRandomFriendRequestLimitCnt;
	/// only if both pass is the suggestion list requested.
	/// </summary>
	void SelectRandomFriendInvitePanel() {
		if(eFindFriendTypeState == FINDFRIENDTYPE.NONE) {
			if(FriendListScript_NGUI.friendListRes.FRIEND_INFO.Count -1 >= RANDOM_MAX)
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), StringManager.instance.GetString("FINDFRIEND_NOTICE1", RANDOM_MAX));
			}
			else if(MainUIScript_NGUI.instance.iRandomFriendRequestLimitCnt >= 5)
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), StringManager.instance.GetString("FINDFRIEND_NOTICE2", 5));
			}
			else
			{
				// Coroutines here are started by method name string, so renaming an IEnumerator
				// method breaks its StartCoroutine call without a compile error.
				StartCoroutine("FriendRandomListReq");
			}
		}
	}

	void SelectMyInfoChangePanel() {
		if(eFindFriendTypeState == FINDFRIENDTYPE.NONE) {
			GameManager.instance.LoadPrefap("GUI/InfoChangePanel_NGUI");
		}
	}

	/// <summary>
	/// Pending picture downloads are cancelled before the panel is hidden.
	/// </summary>
	void SelectClose() {

		NetworkManager.instance.ImageDownloadCancel();
		StartCoroutine("DeleteThis");		
	}
	
	private IEnumerator DeleteThis() 
	{
		// Waits one frame so the panel is hidden after the current click handler has returned.
		yield return null;

		UIManagerScript.instance.HidePanel(UI_PANEL.FINDFRIENDS_PANEL);
	}

	void SelectCloseMenuPanel() {

		SetPanel(FINDFRIENDTYPE.NONE);
	}

	/// <summary>
	/// Without a saved login id the info change panel is loaded instead of the email panel.
	/// </summary>
	void SelectEmailFriendInvitePanel() {
		if(eFindFriendTypeState == FINDFRIENDTYPE.NONE) {
			if(PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) {
				SetPanel(FINDFRIENDTYPE.EMAIL);			
			}
			else {
				GameManager.instance.LoadPrefap("GUI/InfoChangePanel_NGUI");
			}
		}
	}

	/// <summary>
	/// Validates the typed nickname and starts a server search; ignored while a search or email
	/// invite is in flight.
	/// </summary>
	void SelectNickNameFriendInvite() {
		
		if(bNetSend == true) return;
		
		UILabel nickname = (UILabel) (menuPanel[(int)FINDFRIENDTYPE.NICKNAME].transform.FindChild("Contents").FindChild("Input").FindChild("Label")).GetComponent(typeof(UILabel));

		string s_nickname = nickname.text.Trim();
		
		// Text equal to the placeholder string counts as empty, so an untouched field shows
		// STR060.
		if(s_nickname.Length == 0 || s_nickname == null || s_nickname.Equals(StringManager.instance.GetString("FINDFRIEND_NICKNAME"))) {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR060"));
		}
		else if(s_nickname.Length < 2) {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), StringManager.instance.GetString("FINDFRIEND_NICKNAME_CHECK"));
		}
		else {
			var req = new SEARCHNICK_REQ();
			req.searchnick = s_nickname;
			
			// Set before the coroutine starts; FriendNickNameListReq clears it after polling ends.
			bNetSend = true;
			StartCoroutine("FriendNickNameListReq", req);			
		}
	}

	/// <summary>
	/// Posts the search, waits up to ten seconds, and on a matching checksum and SUCCESS opens the
	/// result list; timeouts, network errors and server codes each get their own popup.
	/// </summary>
	private IEnumerator FriendNickNameListReq(SEARCHNICK_REQ req) 
	{
		string strSend = JsonConvert.SerializeObject(req);
		
		if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
		{
			Debug.Log(
				"ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
				+ " Send : " + strSend
				);
		}

        System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
        
        byte[] aData = utf8.GetBytes(strSend);
		WWWManager.instance.SetMD5ChecksumHeaders(aData);

		WWW www = new WWW(URL_TABLE.friend_searchnick, aData, WWWManager.instance.headers);
		
		float fDelayTime = 0.0f;
		// Polls once per frame, adding frame time, until the request finishes, reports an error,
		// or ten seconds pass; the timeout is told apart below by fDelayTime.
		while(!www.isDone && www.error == null && fDelayTime < 10.0f) {
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		// Cleared on every outcome, including timeout and network error, so the user can search
		// again.
		bNetSend = false;
		if(www.error == null) {
			if(fDelayTime < 10.0f) {

                if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
                {
                    Debug.Log(
                        "ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
                        + " Receive : " + www.text
                        );
                }

				Serializer serializer = new Serializer(typeof(ADDRESS_DATA_RES));
				// The reply is stored before the checksum is checked; the stored result is acted
				// on only when IsRightResponseMD5ChecksumHeader passes.
				addressDataRes = (ADDRESS_DATA_RES)serializer.Deserialize(www.text);				

				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www)) {
					if(addressDataRes.result == (int)GAMESERVER_ERROR.SUCCESS) {
						// An empty result list shows STR062 and leaves the nickname input panel
						// open.
						if(addressDataRes.searchResults.Length > 0) {
							SetPanel(FINDFRIENDTYPE.NICKNAME_LIST);
						}
						else {
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR062"));
						}
					}
					else if(addressDataRes.result == (int)GAMESERVER_ERROR.INVALID_SESSION) {
						PopupManager.instance.ShowPopup((int)POPUP.INVALID_SESSION);
					}
                    else if(addressDataRes.result == (int)GAMESERVER_ERROR.DUPLICATED_PLAYER_NM) {
						PopupManager.instance.ShowPopup((int)POPUP.DUPLICATED_PLAYER_NM);
					}
					else {
						PopupManager.instance.ShowErrorPopup(addressDataRes.result);
						if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
						{
							Debug.Log(
								"[E]Error : GameServerError[E]"
								+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
								+ "[E]CODE : " + addressDataRes.result
								);
						}
					}
				}
			}
			else {
				NetworkManager.instance.SetTimeOutError(
					"ALRARO === [E]Error : TIMEOUT[E]"
					+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
					);
				// After reporting the timeout, waits for the request to finish before it is
				// disposed below.
				yield return www;
			}
		}
		else {
			// Marks the network offline and shows the error text in a popup.
			NetworkManager.instance.setOnline(false);			

			PopupManager.instance.ShowPopup(POPUP.NETWORK_ERROR, www.error);

			if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
			{
				Debug.Log(
					"ALRARO === [E]Error : www.error[E]"
					+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
					+ " : " + www.error
					);
				
				// Logs each response header by stepping the enumerator once per entry.
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i=0;i<www.responseHeaders.Count;i++) {
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		// Runs on every path; clearing bTimeoutCheck here hands the shared timeout flag back to
		// NetworkManager.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Redraws the current page of search results; the toggles are set from arrCheck so checks
	/// survive paging. For example on page 2 (iCurrentPage 1) the start index is 8, so slot
	/// "3_Friend" shows result 11.
	/// </summary>
	void SetNickNameListPanel() {
		
		int		iStartItemIndex = iCurrentPage * NICKNAME_COUNT_PER_PAGE;
		
		UILabel pageNum = (UILabel) menuPanel[(int)FINDFRIENDTYPE.NICKNAME_LIST].transform.FindChild("Contents").FindChild("Page").GetComponent(typeof(UILabel));
		pageNum.text = (iCurrentPage+1).ToString() + " / " + iPageMax;	
		
		for (int i=0; i < NICKNAME_COUNT_PER_PAGE; i++){
			UIButton friendButton = (UIButton) menuPanel[(int)FINDFRIENDTYPE.NICKNAME_LIST].transform.FindChild("Contents").FindChild(i.ToString() + "_Friend").GetComponent(typeof(UIButton));

			if(addressDataRes.searchResults.Length > iStartItemIndex + i) {

				UITexture picture = (UITexture)friendButton.transform.FindChild("Picture").GetComponent(typeof(UITexture));
				IMAGE_DOWNLOAD req = new IMAGE_DOWNLOAD();
				req.tex = picture;
				req.url = addressDataRes.searchResults[iStartItemIndex+i].PicURL;
				// Unlike the random and Facebook panels, no default image is set first, so a slot
				// keeps its previous picture until the download arrives.
				NetworkManager.instance.ImageDownload(req);

				friendButton.gameObject.SetActive(true);
				
				UILabel label_ID = (UILabel) friendButton.transform.FindChild("Label").GetComponent(typeof(UILabel));
				label_ID.text = addressDataRes.searchResults[iStartItemIndex+i].PlayerNM;
			
				UIToggle toggle = friendButton.gameObject.GetComponent<UIToggle>();
				if(arrCheck[iStartItemIndex+i] == 0) {					
					toggle.value = false;
				}
				else {
					toggle.value = true;
				}
			}
			else {
				friendButton.gameObject.SetActive(false);
			}
			
		}
	}

	/// <summary>
	/// Builds one GAMEKEY invite from the checked search results, sends it, and shows a
	/// confirmation popup whose buttons return to the main menu; with nothing checked it shows
	/// STR058.
	/// </summary>
	void SelectNickNameListInvite() {
		if(arrFriendRequestSelect.Count > 0) {
			Friend_Invite_Req friendInviteReq = new Friend_Invite_Req();					
			friendInviteReq.snsType = (int)SNS_TYPE.GAMEKEY;
			friendInviteReq.snsIDs = new string[arrFriendRequestSelect.Count];
			
			for(int i=0;i<arrFriendRequestSelect.Count;i++) {
				// arrFriendRequestSelect holds absolute result indices, so each maps straight into
				// searchResults regardless of the current page.
				friendInviteReq.snsIDs[i] = addressDataRes.searchResults[arrFriendRequestSelect[i]].PlayerID.ToString();
			}

			StartCoroutine("FriendInviteReq", friendInviteReq);
			// One pick shows its name with PopupFriendRequest1; for three picks the text is the
			// first name, PopupFriendRequest2, "2", then PopupFriendRequest3.
			if(arrFriendRequestSelect.Count == 1) {

				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), addressDataRes.searchResults[arrFriendRequestSelect[0]].PlayerNM + DB.instance.GetString("PopupFriendRequest1"));
			}
			else if(arrFriendRequestSelect.Count > 1) {

				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), addressDataRes.searchResults[arrFriendRequestSelect[0]].PlayerNM + DB.instance.GetString("PopupFriendRequest2") + (arrFriendRequestSelect.Count-1).ToString() + DB.instance.GetString("PopupFriendRequest3"));
			}

			// Either popup button calls cbRandomRequsetOK, which runs SetPanel(NONE).
			PopupManager.instance.SelectPopupButton0Event += cbRandomRequsetOK;
			PopupManager.instance.SelectPopupButton1Event += cbRandomRequsetOK;
		}
		else {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR058"));
		}
	}

	/// <summary>
	/// Moves back one page; nothing happens on page 0.
	/// </summary>
	void SelectNickNameListPageUp() {
		if(iCurrentPage > 0) {
			iCurrentPage--;
			SetNickNameListPanel();
		}
	}

	/// <summary>
	/// Moves forward one page; nothing happens on the last page (iPageMax - 1).
	/// </summary>
	void SelectNickNameListPageDown() {
		if(iCurrentPage < iPageMax-1) {
			iCurrentPage++;
			SetNickNameListPanel();
		}
	}

	/// <summary>
	/// Toggles the clicked result in or out of the selection.
	/// </summary>
	void SelectNickNameListFriend(GameObject GO) {
		
		// The slot number is the first character of the button name, so "3_Friend" on page 2
		// (iCurrentPage 1) gives 1 * 8 + 3 = 11.
		int	iIndex = iCurrentPage * NICKNAME_COUNT_PER_PAGE + int.Parse(GO.name.Substring(0,1));
		
		UIToggle toggle = GO.GetComponent<UIToggle>();
		
		// The item is added only if both the stored flag and the toggle value read here are off;
		// any other combination clears the flag and removes the index (Remove does nothing if
		// absent).
		if(arrCheck[iIndex] == 0 && toggle.value == false) {
			arrCheck[iIndex] = 1;
			arrFriendRequestSelect.Add(iIndex);
		}
		else {
			arrCheck[iIndex] = 0;
			arrFriendRequestSelect.Remove(iIndex);
		}
	}

	/// <summary>
	/// Validates the typed address and sends a one-entry EMAIL invite; ignored while a request is
	/// in flight.
	/// </summary>
	void SelectEmailFriendInvite() {
		
		if(bNetSend == true) return;
		
		UILabel Email = (UILabel) (menuPanel[(int)FINDFRIENDTYPE.EMAIL].transform.FindChild("Contents").FindChild("Input").FindChild("Label")).GetComponent(typeof(UILabel));
		
		string s_email = Email.text.Trim();
		
		// An empty field or the placeholder text shows STR061 and sends nothing.
		if(s_email.Length == 0 || s_email == null || s_email.Equals(StringManager.instance.GetString("FINDFRIEND_EMAIL"))) {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR061"));
		}
		else {
			bNetSend = true;
			

			Friend_Invite_Req friendInviteReq = new Friend_Invite_Req();					
			friendInviteReq.snsType = (int)SNS_TYPE.EMAIL;
			friendInviteReq.snsIDs = new string[1];
			// The check above used the trimmed copy; the request carries the label text.
			friendInviteReq.snsIDs[0] = Email.text;

			StartCoroutine("FriendInviteReq", friendInviteReq);
		}
	}



	void SelectMyEmailChange() {
			GameManager.instance.LoadPrefap("GUI/InfoChangePanel_NGUI");
	}

	/// <summary>
	/// After a successful login, swaps the login handlers for the Graph handlers and asks for the
	/// current user's name.
	/// </summary>
	void authDidSucceedEvent() {
		AndroidManager.Instance.authDidSucceedEvent -= authDidSucceedEvent;
		AndroidManager.Instance.authDidFailEvent -= authDidFailEvent;
		
		AndroidManager.Instance.graphRequestDidSucceedEvent += graphRequestDidSucceedEventMyInfo;
		AndroidManager.Instance.graphRequestDidFailEvent += graphRequestDidFailEventMyInfo;		
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		// The "me" request asks only for the name field; the reply is decoded as FB_MyInfo_Req in
		// graphRequestDidSucceedEventMyInfo.
		dicParam.Add("fields", "name");
		
		AndroidManager.Instance.graphRequest("me", dicParam, false);
	}

	/// <summary>
	/// Only unsubscribes the login handlers; nothing is shown to the user.
	/// </summary>
	void authDidFailEvent(string error) {
		AndroidManager.Instance.authDidSucceedEvent -= authDidSucceedEvent;
		AndroidManager.Instance.authDidFailEvent -= authDidFailEvent;		
	}

	/// <summary>
	/// Detaches itself and the failure handler first so each Graph reply is handled once, then
	/// sends the user's id to the game server.
	/// </summary>
	void graphRequestDidSucceedEventMyInfo(string result) {
		// unsecribe handers
		AndroidManager.Instance.graphRequestDidSucceedEvent -= graphRequestDidSucceedEventMyInfo;
		AndroidManager.Instance.graphRequestDidFailEvent -= graphRequestDidFailEventMyInfo;	
		
		Serializer serializer = new Serializer(typeof(FB_MyInfo_Req));
		FB_MyInfo_Req myInfo = (FB_MyInfo_Req)serializer.Deserialize(result);	

		StartCoroutine("UpdateSnsInfoReq", myInfo);
	}

	/// <summary>
	/// Detaches both Graph handlers; no popup is shown.
	/// </summary>
	void graphRequestDidFailEventMyInfo(string error) {
		// unsecribe handers
		AndroidManager.Instance.graphRequestDidSucceedEvent -= graphRequestDidSucceedEventMyInfo;
		AndroidManager.Instance.graphRequestDidFailEvent -= graphRequestDidFailEventMyInfo;	
	}

	/// <summary>
	/// Listener for friends_data_loaded and post_succeeded; both open the Facebook panel.
	/// </summary>
	void graphRequestDidSucceedEvent() {
		SetPanel(FINDFRIENDTYPE.FACEBOOK);
	}
	
	void graphRequestDidFailEvent() {
	}

	/// <summary>
	/// Registers the Facebook id and access token with the game server; on SUCCESS stores the id
	/// and name in PlayerPrefs and shows the name in menuText[1].
	/// </summary>
	private IEnumerator UpdateSnsInfoReq(FB_MyInfo_Req myInfo) 
	{
		UPDATESNSDATA_REQ req = new UPDATESNSDATA_REQ();
		req.snsID = myInfo.id;
		req.snsType = (int)SNS_TYPE.FACEBOOK;
		req.snsToken = AndroidManager.Instance.getAccessToken();
		
		string strSend = JsonConvert.SerializeObject(req);
		
		if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
		{
			Debug.Log(
				"ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
				+ " Send : snsID " + req.snsID
				);
		}
		
		System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
		
		byte[] aData = utf8.GetBytes(strSend);
		WWWManager.instance.SetMD5ChecksumHeaders(aData);
		
		WWW www = new WWW(URL_TABLE.updatesnsdata, aData, WWWManager.instance.headers);
		
		float fDelayTime = 0.0f;
		// Same ten-second, frame-by-frame polling as the other requests.
		while(!www.isDone && www.error == null && fDelayTime < 10.0f) {
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null) {
			if(fDelayTime < 10.0f) {
				if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
				{
					Debug.Log(
						"ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
						+ " Receive : " + www.text
						);
				}
				
				Serializer serializer = new Serializer(typeof(UPDATESNSDATA_RES));
				// Decoded before the checksum check; only a matching checksum lets the result code
				// take effect.
				UPDATESNSDATA_RES res = (UPDATESNSDATA_RES)serializer.Deserialize(www.text);				
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www)) {
					if(res.result == (int)GAMESERVER_ERROR.SUCCESS) {
						PlayerPrefs.SetString(SAVEKEY.FACEBOOK_ID, myInfo.id);
						PlayerPrefs.SetString(SAVEKEY.FACEBOOK_NAME, myInfo.name);
						menuText[1].text = myInfo.name;
					}
					else if(res.result == (int)GAMESERVER_ERROR.INVALID_SESSION) {
						PopupManager.instance.ShowPopup((int)POPUP.INVALID_SESSION);
					}
                    else if(res.result == (int)GAMESERVER_ERROR.DUPLICATED_PLAYER_NM) {
						PopupManager.instance.ShowPopup((int)POPUP.DUPLICATED_PLAYER_NM);
					}
					else {
						PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("SNSLoginGameServerError"));
						if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
						{
							Debug.Log(
								"ALRARO === [E]Error : GameServerError[E]"
								+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
								+ "[E]CODE : " + res.result
								);
						}
					}
				}
			}
			else {

				NetworkManager.instance.SetTimeOutError(
					"ALRARO === [E]Error : TIMEOUT[E]"
					+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
					);
				yield return www;
			}
		}
		else {
			NetworkManager.instance.setOnline(false);
			
			if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
			{
				Debug.Log(
					"ALRARO === [E]Error : www.error[E]"
					+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
					+ " : " + www.error
					);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i=0;i<www.responseHeaders.Count;i++) {
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
			// Unlike the other requests, a network error here shows the SNS login error text
			// instead of the raw error.
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("SNSLoginGameServerError"));
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Redraws the current page of Facebook friends; the check sprite and the installed tag are set
	/// from arrCheck and each friend's installed flag.
	/// </summary>
	void SetFacebookPanel() {
		
		int		iStartItemIndex = iCurrentPage * FACEBOOK_COUNT_PER_PAGE;
		
		UILabel pageNum = (UILabel) menuPanel[(int)FINDFRIENDTYPE.FACEBOOK].transform.FindChild("Contents").FindChild("Label (Page Num)").GetComponent(typeof(UILabel));
		pageNum.text = (iCurrentPage+1).ToString() + " / " + iPageMax;	

		for (int i=0; i < FACEBOOK_COUNT_PER_PAGE; i++){
			GameObject friendButton = menuPanel[(int)FINDFRIENDTYPE.FACEBOOK].transform.FindChild("Contents").FindChild(i.ToString() + "_Friend").gameObject;

			if(Singletone <SPFacebook>.instance.firendsList.Count > iStartItemIndex + i) {
				UITexture picture = (UITexture)friendButton.transform.FindChild("Picture").GetComponent(typeof(UITexture));
				picture.mainTexture = MainUIScript_NGUI.instance.GetDefaultImage();
				
				IMAGE_DOWNLOAD req = new IMAGE_DOWNLOAD();
				req.tex = picture;
				// The picture address is built from the friend's id, and the default image stays
				// until the download finishes.
				req.url = "https://graph.facebook.com/" + Singletone <SPFacebook>.instance.firendsList[iStartItemIndex+i].id + "/picture";
				NetworkManager.instance.ImageDownload(req);

				friendButton.gameObject.SetActive(true);
				
				UILabel label_ID = (UILabel) friendButton.transform.FindChild("Label (ID)").GetComponent(typeof(UILabel));
				label_ID.text = Singletone <SPFacebook>.instance.firendsList[iStartItemIndex+i].name;
				
				UISprite tag = (UISprite) friendButton.transform.FindChild("Sprite (Tag)").GetComponent(typeof(UISprite));
				// The tag sprite is shown only for friends who have the app installed.
				if(Singletone <SPFacebook>.instance.firendsList[iStartItemIndex+i].installed == true) {
					tag.gameObject.SetActive(true);
				}
				else {
					tag.gameObject.SetActive(false);
				}
				
				UISprite check = (UISprite) friendButton.transform.FindChild("Sprite (Check)").GetComponent(typeof(UISprite));			
				
				if(arrCheck[iStartItemIndex+i] == 0) {
					check.gameObject.SetActive(false);
				}
				else {
					check.gameObject.SetActive(true);
				}
			}
			else {
				friendButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Logs out through AndroidManager and returns to the main menu.
	/// </summary>
	void SelectFacebookLogout () {
		AndroidManager.Instance.logout();
		SetPanel(FINDFRIENDTYPE.NONE);
	}

	/// <summary>
	/// Moves back one Facebook page; nothing happens on page 0.
	/// </summary>
	void SelectPageLeft() {
		if(iCurrentPage > 0) {
			iCurrentPage--;
			SetFacebookPanel();
		}
	}

	/// <summary>
	/// Moves forward one Facebook page; nothing happens on the last page.
	/// </summary>
	void SelectPageRight() {
		if(iCurrentPage < iPageMax-1) {
			iCurrentPage++;
			SetFacebookPanel();
		}
	}

	/// <summary>
	/// Toggles a Facebook friend; this panel uses a check sprite instead of a UIToggle, so the
	/// sprite is switched here to match arrCheck.
	/// </summary>
	void SelectFacebookFriend(GameObject GO) {
		
		int	iIndex = int.Parse(GO.name.Substring(0,1));
		
		int iStartItemIndex = iCurrentPage * FACEBOOK_COUNT_PER_PAGE;
		
		// For example "5_Friend" on page 3 (iCurrentPage 2) gives 2 * 8 + 5 = 21.
		int _iIndex = iStartItemIndex+iIndex;

		GameObject friendButton = menuPanel[(int)FINDFRIENDTYPE.FACEBOOK].transform.FindChild("Contents").FindChild(iIndex.ToString() + "_Friend").gameObject;
		UISprite check = (UISprite) friendButton.transform.FindChild("Sprite (Check)").GetComponent(typeof(UISprite));			

		if(arrCheck[_iIndex] == 0) {
			arrCheck[_iIndex] = 1;
			check.gameObject.SetActive(true);
			arrFriendRequestSelect.Add(_iIndex);
		}
		else {
			arrCheck[_iIndex] = 0;
			check.gameObject.SetActive(false);
			arrFriendRequestSelect.Remove(_iIndex);
		}
		
	}

	/// <summary>
	/// Posts to each checked friend who does not have the app installed and adds one friendly point
	/// per post; installed friends get no post but still count in the popup text.
	/// </summary>
	void SelectFriendRequest() {

		bool isQuestAchieved = false;
		
		for(int i=0;i<arrFriendRequestSelect.Count;i++) {

			int idx = arrFriendRequestSelect[i];

			if(Singletone <SPFacebook>.instance.firendsList[idx].installed == false) {
				// Listeners are added once per post; OnDestroy removes them.
				Singletone <SPFacebook>.instance.addEventListener("post_succeeded", graphRequestDidSucceedEvent);
				Singletone <SPFacebook>.instance.addEventListener("post_failed", graphRequestDidFailEvent);

				Singletone <SPFacebook>.instance.Post (Singletone <SPFacebook>.instance.firendsList[idx].id
				                                       , "https://community.example/pages/story-community"
				                                       , "ZenreRa"
				                                       , "" // Post Message
				                                       , ""
				                                       , "" // caption
				                                       , "" // title
				                                       , "" // summary
				                                       , "" // imageURL
				                                       );

				// With two uninstalled picks the point goes up by 2 and UpdatePlayerInfo runs once
				// afterwards.
				MyPlayerInfo.playerInfo.frindlyPoint ++;
				isQuestAchieved = true;
			}
		}
		
		if(isQuestAchieved) {
			MainUIScript_NGUI.instance.UpdatePlayerInfo();
		}

		// With nothing selected no popup is shown, but the popup button handlers below are still
		// attached.
		if(arrFriendRequestSelect.Count == 1) 
		{					
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), Singletone <SPFacebook>.instance.firendsList[arrFriendRequestSelect[0]].name + StringManager.instance.GetString("PopupFriendRequest1"));
		}
		else if(arrFriendRequestSelect.Count > 1) 
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), Singletone <SPFacebook>.instance.firendsList[arrFriendRequestSelect[0]].name + StringManager.instance.GetString("PopupFriendRequest2") + (arrFriendRequestSelect.Count - 1).ToString() + StringManager.instance.GetString("PopupFriendRequest3"));
		}

		PopupManager.instance.SelectPopupButton0Event += cbRandomRequsetOK;
		PopupManager.instance.SelectPopupButton1Event += cbRandomRequsetOK;			
	}

	/// <summary>
	/// Requests random suggestions with an empty JSON object as the body; on SUCCESS opens the
	/// RANDOM panel.
	/// </summary>
	private IEnumerator FriendRandomListReq() 
	{
		string strSend = "{}";
		
		if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
		{
			Debug.Log(
				"ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
				+ " Send : " + strSend
				);
		}

        System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
		
		byte[] aData = utf8.GetBytes(strSend);
		WWWManager.instance.SetMD5ChecksumHeaders(aData);

		WWW www = new WWW(URL_TABLE.friend_getrandomlist, aData, WWWManager.instance.headers);
		
		float fDelayTime = 0.0f;
		while(!www.isDone && www.error == null && fDelayTime < 10.0f) {
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null) {
			if(fDelayTime < 10.0f) {

                if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
                {
                    Debug.Log(
                        "ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
                        + " Receive : " + www.text
                        );
                }

                Serializer serializer = new Serializer(typeof(RANDOM_FRIEND_INFO_RES));
				// The reply is stored before the checksum check; SetPanel(RANDOM) reads it only on
				// SUCCESS.
				randomFriendInfoRes = (RANDOM_FRIEND_INFO_RES)serializer.Deserialize(www.text);				

				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www)) {
					if(randomFriendInfoRes.result == (int)GAMESERVER_ERROR.SUCCESS) {
						SetPanel(FINDFRIENDTYPE.RANDOM);
					}
					else if(randomFriendInfoRes.result == (int)GAMESERVER_ERROR.INVALID_SESSION) {
						PopupManager.instance.ShowPopup((int)POPUP.INVALID_SESSION);
					}
                    else if(randomFriendInfoRes.result == (int)GAMESERVER_ERROR.DUPLICATED_PLAYER_NM) {
						PopupManager.instance.ShowPopup((int)POPUP.DUPLICATED_PLAYER_NM);
					}
					else {
						PopupManager.instance.ShowErrorPopup(randomFriendInfoRes.result);
						if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
						{
							Debug.Log(
								"[E]Error : GameServerError[E]"
								+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
								+ "[E]CODE : " + randomFriendInfoRes.result
								);
						}
					}
				}
			}
			else {
				NetworkManager.instance.SetTimeOutError(
					"ALRARO === [E]Error : TIMEOUT[E]"
					+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
					);
				yield return www;
			}
		}
		else {
			NetworkManager.instance.setOnline(false);			

			PopupManager.instance.ShowPopup(POPUP.NETWORK_ERROR, www.error);

			if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
			{
				Debug.Log(
					"ALRARO === [E]Error : www.error[E]"
					+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
					+ " : " + www.error
					);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i=0;i<www.responseHeaders.Count;i++) {
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Toggles a suggestion; the slot number is also the suggestion index, since this panel has a
	/// single page.
	/// </summary>
	void SelectRandomFriend(GameObject GO) {
		
		int	iIndex = int.Parse(GO.name.Substring(0,1));
		
		UIToggle toggle = GO.GetComponent<UIToggle>();
		if(arrCheck[iIndex] == 0 && toggle.value == false) {            
			// Each check adds one to the shared counter on MainUIScript_NGUI and each uncheck
			// takes one away; SelectRandomFriendInvitePanel refuses to open once it reaches 5.
			MainUIScript_NGUI.instance.iRandomFriendRequestLimitCnt++;
			arrCheck[iIndex] = 1;
			arrFriendRequestSelect.Add(iIndex);
		}
		else {
			MainUIScript_NGUI.instance.iRandomFriendRequestLimitCnt--;
			arrCheck[iIndex] = 0;
			arrFriendRequestSelect.Remove(iIndex);
		}
	}
	
	/// <summary>
	/// Same flow as SelectNickNameListInvite, but reads ids and names from the random suggestions.
	/// </summary>
	void SelectRandomFriendRequest() {
		if(arrFriendRequestSelect.Count > 0) {
			Friend_Invite_Req friendInviteReq = new Friend_Invite_Req();					
			friendInviteReq.snsType = (int)SNS_TYPE.GAMEKEY;
			friendInviteReq.snsIDs = new string[arrFriendRequestSelect.Count];
			
			for(int i=0;i<arrFriendRequestSelect.Count;i++) {
				// Indices are suggestion positions, so they map straight into RANDOM_FRIEND_INFO.
				friendInviteReq.snsIDs[i] = randomFriendInfoRes.RANDOM_FRIEND_INFO[arrFriendRequestSelect[i]].PlayerID.ToString();
			}
			
			StartCoroutine("FriendInviteReq", friendInviteReq);
			
			if(arrFriendRequestSelect.Count == 1) {
				
				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), randomFriendInfoRes.RANDOM_FRIEND_INFO[arrFriendRequestSelect[0]].PlayerNM + DB.instance.GetString("PopupFriendRequest1"));
			}
			else if(arrFriendRequestSelect.Count > 1) {
				
				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), randomFriendInfoRes.RANDOM_FRIEND_INFO[arrFriendRequestSelect[0]].PlayerNM + DB.instance.GetString("PopupFriendRequest2") + (arrFriendRequestSelect.Count-1).ToString() + DB.instance.GetString("PopupFriendRequest3"));
			}
			
			PopupManager.instance.SelectPopupButton0Event += cbRandomRequsetOK;
			PopupManager.instance.SelectPopupButton1Event += cbRandomRequsetOK;
		}
		else {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR058"));
		}
	}	
	/// <summary>
	/// Popup button handler for all confirmation popups in this class; returns to the main menu.
	/// </summary>
	void cbRandomRequsetOK() {
		SetPanel(FINDFRIENDTYPE.NONE);
	}


	/// <summary>
	/// Sends an invite for every id in the request; the reply is examined only when the panel state
	/// is NICKNAME or EMAIL, and for other states the request is just disposed.
	/// </summary>
	private IEnumerator FriendInviteReq(Friend_Invite_Req friendInviteReq) 
	{
		// Quest progress is reported with the id count before the request is sent, so it counts
		// even when the request fails.
		MainUIScript_NGUI.instance.CheckQuestProgress(23, friendInviteReq.snsIDs.Length);

		string strSend = JsonConvert.SerializeObject(friendInviteReq);
		
		if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
		{
			Debug.Log(
				"ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
				+ " Send : " + strSend
				);
		}

        var utf8 = System.Text.Encoding.UTF8;
		
		byte[] aData = utf8.GetBytes(strSend);
		WWWManager.instance.SetMD5ChecksumHeaders(aData);

		WWW www = new WWW(URL_TABLE.friend_invite, aData, WWWManager.instance.headers);
		
		float fDelayTime = 0.0f;
		while(!www.isDone && www.error == null && fDelayTime < 10.0f) {
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Cleared before the state check, so the email and nickname handlers are released on every
		// outcome.
		bNetSend = false;
		switch(eFindFriendTypeState) {
		case FINDFRIENDTYPE.NICKNAME :
		case FINDFRIENDTYPE.EMAIL :

			if(www.error == null) {
				if(fDelayTime < 10.0f) {

                    if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
                    {
                        Debug.Log(
                            "ALRARO === " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
                            + " Receive : " + www.text
                            );
                    }


                    var serializer = new Serializer(typeof(INVITE_RES));
					var res = (INVITE_RES)serializer.Deserialize(www.text);

					if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www)) {
						if(res.result == (int)GAMESERVER_ERROR.SUCCESS) {
							// Only the first per-invite result is read; an already pending invite
							// is treated as success and shows STR057.
							switch(res.RESULT_INVITE[0].result) {
							case (int)GAMESERVER_ERROR.FRIEND_ALREADY_INVITE :
							case (int)GAMESERVER_ERROR.SUCCESS :
								PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR057"));
								break;
							case (int)GAMESERVER_ERROR.FRIEND_SELF :
								PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR069"));
								break;
							default :
								PopupManager.instance.ShowErrorPopup(res.RESULT_INVITE[0].result);
								if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
								{
									Debug.Log(
										"[E]Error : GameServerError[E]"
										+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
										+ "[E]CODE : " + res.RESULT_INVITE[0].result
										);
								}
								break;
							}
						}
						else if(res.result == (int)GAMESERVER_ERROR.INVALID_SESSION) {
							PopupManager.instance.ShowPopup((int)POPUP.INVALID_SESSION);
						}
                        else if(res.result == (int)GAMESERVER_ERROR.DUPLICATED_PLAYER_NM) {
							PopupManager.instance.ShowPopup((int)POPUP.DUPLICATED_PLAYER_NM);
						}
						else {
							PopupManager.instance.ShowErrorPopup(res.result);
							if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
							{
								Debug.Log(
									"ALRARO === [E]Error : GameServerError[E]"
									+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
									+ "[E]CODE : " + res.result
									);
							}
						}
					}
				}
				else {
					NetworkManager.instance.SetTimeOutError(
						"ALRARO === [E]Error : TIMEOUT[E]"
						+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
						);
					// After reporting the timeout, waits for the request to finish before
					// disposing it.
					yield return www;
				}
			}
			else {
				NetworkManager.instance.setOnline(false);
				
				PopupManager.instance.ShowPopup(POPUP.NETWORK_ERROR, www.error);
				if (BuildVersion.ISVERSION((int)Debugging.LOGGING | (int)Debugging.LINE))
				{
					Debug.Log(
						"ALRARO === [E]Error : www.error[E]"
						+ System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType
						+ " : " + www.error
						);
					
					Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
					for(int i=0;i<www.responseHeaders.Count;i++) {
						enumer.MoveNext();
						Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
					}
				}
			}
			
			break;
		}
		
		// Runs whatever the state, so the request is always disposed and the timeout flag reset.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}
}
