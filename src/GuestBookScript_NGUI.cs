/*
 * Shows a paged guestbook for either the local player or a friend in an NGUI recycling scroll
 * list, and sends list, notice, post and delete requests to the game server. GuestBookGetListReq
 * picks whose book to load from whether the friend list panel is open. Its coroutine hands a
 * successful reply to ShowGuestBookPanel, which rebuilds guestBookList as a notice row, a write
 * row and one row per entry before UpdateListItem rebinds the visible rows. Row buttons report
 * back through SelectScrollList, which finds the row's list index from its object name and routes
 * the click to posting, deleting or visiting. The arrow and post handlers set bNetwork when they
 * start a request, every request coroutine clears it once its wait ends, and input is ignored
 * while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Reflection;

public class GuestBookScript_NGUI : MonoBehaviour {

    /// <summary>
    /// Whose guestbook is on screen. MY enables the notice editor and a delete button on every
    /// entry; FRIEND offers delete only on entries the local player wrote. It is set in
    /// GuestBookGetListReq when a page is requested, before the reply arrives.
    /// </summary>
    public enum GUESTBOOK_STATUS
    {
        NONE,
		MY,
		FRIEND,       
    }

	/// <summary>
	/// Kind of each scroll row. ShowGuestBookPanel always puts one NOTICE row first and one WRITE
	/// row second, followed by one LIST row per entry on the page.
	/// </summary>
	public enum GUESTBOOKITEM_TYPE
	{
		NOTICE,
		WRITE,
		LIST
	}

	/// <summary>
	/// One scroll row. data holds the notice string for NOTICE, nothing for WRITE, and a
	/// GUESTBOOK_INFO for LIST; readers cast it according to type.
	/// </summary>
	public struct GUESTBOOKITEM_INFO
	{
		public GUESTBOOKITEM_TYPE type;
		public object data;
	}

	/// <summary>
	/// mainPanel is the scroll panel resized in Start; mainUIPanel holds the title bar whose labels
	/// ShowMainUIText fills.
	/// </summary>
	public UIPanel mainPanel;
	public UIPanel mainUIPanel;

	/// <summary>
	/// Shows "Page N" using the page number returned by the server, not the one requested.
	/// </summary>
	public UILabel page;
    public UIGrid grid;
	public UIDraggablePanel2 dragPanel;

    GUESTBOOK_STATUS guestBookStatus;
    /// <summary>
    /// Rows in display order. A row's index here is also the name given to its scroll item, which
    /// SelectScrollList parses back.
    /// </summary>
    private List<GUESTBOOKITEM_INFO> guestBookList = new List<GUESTBOOKITEM_INFO>();

    /// <summary>
    /// Page currently shown. It starts at 1 and is overwritten from each successful list reply, so
    /// the arrows step from the server's page number.
    /// </summary>
    int iCurrentPage = 1;

    public GameObject guestBookItemPref;

	/// <summary>
	/// True while a request started from the arrow or post handlers is pending. Those handlers and
	/// SelectScrollList ignore input while it is set, and every request coroutine clears it when
	/// its wait loop ends.
	/// </summary>
	bool bNetwork = false;

    int iScrollListIndex = 0;

	UIListItem item = null;

	/// <summary>
	/// Resizes the scroll panel, labels the title bar, then loads page 1 for whichever player
	/// GuestBookGetListReq selects.
	/// </summary>
	void Start (){
		GameManager.ConvertUIResolutionNGUI_ScrollList (mainPanel, Variable.GetVector3 (0f, 0f, 2400f));
		ShowMainUIText ();
		GuestBookGetListReq (iCurrentPage);
	}

	/// <summary>
	/// The labels are found by fixed child paths under mainUIPanel, so renaming those objects in
	/// the prefab makes these lookups fail.
	/// </summary>
	void ShowMainUIText () {
		UILabel title = mainUIPanel.transform.FindChild ("Title").FindChild ("Title").GetComponent<UILabel> ();
		UILabel closeBtn = mainUIPanel.transform.FindChild ("Title").FindChild ("Button").FindChild ("Label").GetComponent<UILabel> ();

		title.text = StringManager.instance.GetString ("FRIENDLIST_STR5");
		closeBtn.text = StringManager.instance.GetString ("GUESTBOOK_STR1");
	}

	/// <summary>
	/// Button handler for every row. The clicked button's grandparent is the scroll item, whose
	/// name UpdateListItem set to its list index. For example, a button under an item named "3"
	/// maps to guestBookList[3], the second entry row, because indices 0 and 1 are the notice and
	/// write rows. Clicks whose grandparent has no UIDragPanelContents are ignored.
	/// </summary>
	void SelectScrollList (GameObject GO) {
		if (bNetwork) {
			return;
		}

		int index = 0;
		UIDragPanelContents li;
		if (GO.transform.parent.parent.GetComponent<UIDragPanelContents> () != null) {
			li = GO.transform.parent.parent.GetComponent<UIDragPanelContents> ();
			index = iScrollListIndex = int.Parse (GO.transform.parent.parent.name);
		} else {
			return;
		}

		GUESTBOOKITEM_INFO info = guestBookList [index];

		// NOTICE and WRITE rows go to their post handlers whichever button was pressed; only LIST
		// rows tell Button01 from Button02.
		if (info.type == GUESTBOOKITEM_TYPE.NOTICE) {

			SelectNoticePost (li);

		} else if (info.type == GUESTBOOKITEM_TYPE.WRITE) {

			SelectPost (li);

		} else if (info.type == GUESTBOOKITEM_TYPE.LIST) {
			// On an entry row Button01 is delete; the entry's seqno identifies it to the server.
			if (GO.name == "Button01") {
				GUESTBOOK_INFO item = (GUESTBOOK_INFO)info.data;
				GUESTBOOKREMOVE_REQ req = new GUESTBOOKREMOVE_REQ ();
				req.seqno = item.seqno;

				StartCoroutine ("GuestBookRemoveReq", req);
			} else if (GO.name == "Button02") {
				GUESTBOOK_INFO item = (GUESTBOOK_INFO)info.data;
                SelectClose();
                MainUIScript_NGUI.instance.VisitFriend(item.WriterID);
			}
		}
	}

    /// <summary>
    /// Loads the local player's guestbook when the friend list panel is active, otherwise the
    /// current friend's. guestBookStatus is updated here, before the reply arrives, so rows bound
    /// afterwards follow the newest request.
    /// </summary>
    void GuestBookGetListReq(int page) {
        GUESTBOOKGETLIST_REQ req = new GUESTBOOKGETLIST_REQ();
        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.FRIENDLIST_PANEL) == true)
        {
			req.playerID = MyPlayerInfo.playerID;
            guestBookStatus = GUESTBOOK_STATUS.MY;
        }
        else
        {
			req.playerID = FriendPlayerInfo.playerID;
            guestBookStatus = GUESTBOOK_STATUS.FRIEND;
        }
        req.pageno = page;
        // Started by name, so StartCoroutine passes req as the coroutine's single argument.
        StartCoroutine("GuestBookGetListReqCor", req);
    }

    /// <summary>
    /// Posts the list request as UTF-8 JSON with MD5 checksum headers and waits up to ten seconds
    /// of frame time. A reply is acted on only if its checksum header checks out: success rebuilds
    /// the rows, the two known guestbook errors show their own popups, and any other code shows a
    /// generic error popup.
    /// </summary>
    IEnumerator GuestBookGetListReqCor(GUESTBOOKGETLIST_REQ req) {
        string requestBody = JsonConvert.SerializeObject(req);

        if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER)) {
            Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + requestBody);
        }
		
		// Waits one frame before encoding and sending the request.
		yield return 0;
		
		Encoding encoding = Encoding.UTF8;
		byte[] byteArray = encoding.GetBytes(requestBody);

        WWWManager.instance.SetMD5ChecksumHeaders(byteArray);
		WWW www = new WWW(URL_TABLE.guestbook_getlist, byteArray, WWWManager.instance.headers);
		
		
		float fDelayTime = 0f;
		// Polls once per frame until the request finishes, fails, or ten seconds of summed
		// deltaTime pass; at 60 frames per second that is about 600 frames.
		while(!www.isDone && www.error == null && fDelayTime < 10.0f){
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Cleared before the outcome is handled, so input is unlocked after success, server error,
		// timeout and transport error alike.
		bNetwork = false;
		
		if(www.error == null){
			// An fDelayTime of 10 or more means the loop ended by timeout rather than by
			// completion.
			if(fDelayTime < 10.0f) {


                if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
                {
                    Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
                }

				// Requests are serialized with JsonConvert, but replies are parsed with
				// JsonExSerializer into the response type.
				var s = new JsonExSerializer.Serializer(typeof(GUESTBOOKGETLIST_RES));
				GUESTBOOKGETLIST_RES res = (GUESTBOOKGETLIST_RES)s.Deserialize(www.text);

                // If the checksum header does not match, the reply is dropped without any popup.
                if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true) {
                    if (res.result == (int)GameServerError.SUCCESS) {
                        ShowGuestBookPanel(res, true);
                    } else if (res.result == (int)GameServerError.GUESTBOOK_FULL) {
                        PopupManager.instance.ShowPopup(POPUP.GUEST_FULL);
                    } else if (res.result == (int)GameServerError.GUESTBOOK_NOT_FOUND) {
                        PopupManager.instance.ShowPopup(POPUP.GUEST_NOT_FOUND);
                    } else {
                        PopupManager.instance.ShowErrorPopup(res.result);

                        if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
                        {
                            Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
                        }
                    }
                }
			} else {
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				// Yielding the WWW waits for the timed-out request to finish before it is disposed
				// below.
				yield return www;
			}
		}else{
			// A transport error marks the game offline and shows the error text in a popup.
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.SIMPLE_SERVER_ERR_MSG, www.error);

            if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
            {
                Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);

                // Logs every response header; the loop count comes from the dictionary, so
                // MoveNext never runs past the last entry.
                Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
                for (int i = 0; i < www.responseHeaders.Count; i++)
                {
                    enumer.MoveNext();
                    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
                }
            }
		}
		
		// Releases the request; NetworkManager's timeout flag is then cleared on every path.
		www.Dispose();
		www = null;

        NetworkManager.instance.bTimeoutCheck = false;
    }

    /// <summary>
    /// Replaces all rows with the reply: index 0 is the notice, index 1 the write row, then
    /// res.GUESTBOOK_INFO in server order. A reply with three entries gives five rows.
    /// </summary>
    private void ShowGuestBookPanel(GUESTBOOKGETLIST_RES res, bool isFlag)
    {
        guestBookList.Clear();

        iCurrentPage = res.pageno;

		page.text = "Page " + res.pageno.ToString();

        GUESTBOOKITEM_INFO info;

		info = new GUESTBOOKITEM_INFO();
		info.type = GUESTBOOKITEM_TYPE.NOTICE;
		info.data = res.notice;
		guestBookList.Add(info);

		info = new GUESTBOOKITEM_INFO();
		info.type = GUESTBOOKITEM_TYPE.WRITE;
		guestBookList.Add(info);

        for (int i = 0; i < res.GUESTBOOK_INFO.Length; i++)
        {
			info = new GUESTBOOKITEM_INFO();
			info.type = GUESTBOOKITEM_TYPE.LIST;
			info.data = res.GUESTBOOK_INFO[i];
			guestBookList.Add(info);
        }

        UpdateGuestBookPanel(isFlag);
    }

    private void UpdateGuestBookPanel(bool isFlag)
    {
		UpdateListItem ();
    }

    /// <summary>
    /// Requests the previous page; nothing happens on page 1 or while a request is pending.
    /// </summary>
    void SelectArrowLeft()
    {
        if (iCurrentPage > 1 && !bNetwork)
        {
            bNetwork = true;
			GuestBookGetListReq(iCurrentPage - 1);
        }
    }

    /// <summary>
    /// Requests the next page while iCurrentPage is non-zero and nothing is pending; there is no
    /// upper limit here, and whatever pageno the reply carries becomes the current page.
    /// </summary>
    void SelectArrowRight()
    {
        if (iCurrentPage != 0 && !bNetwork)
        {
            bNetwork = true;
			GuestBookGetListReq(iCurrentPage + 1);
        }
    }

    /// <summary>
    /// Only asks for confirmation; the delete-all request is sent from the popup's first-button
    /// event, which SelectRemoveAllOK is subscribed to here.
    /// </summary>
    void SelectRemoveAll()
    {
        PopupManager.instance.ShowPopup(POPUP.TYPE1, StringManager.instance.GetString("GUESTBOOK_REMOVE_ALL_TITLE"), StringManager.instance.GetString("GUESTBOOK_REMOVE_ALL_MSG"), StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"));
        PopupManager.instance.SelectPopupButton0Event += SelectRemoveAllOK;
    }

    /// <summary>
    /// Sends seqno -1, the value this class uses for delete-all; GuestBookRemoveReq checks the same
    /// value to show the delete-all success popup.
    /// </summary>
    void SelectRemoveAllOK()
    {
        GUESTBOOKREMOVE_REQ req = new GUESTBOOKREMOVE_REQ();
        req.seqno = -1;

        StartCoroutine("GuestBookRemoveReq", req);
    }

    /// <summary>
    /// Sets the friend button's alpha to 0 when the guestbook was opened over the friend list and
    /// to 1 otherwise, then hides this panel.
    /// </summary>
    void SelectClose() {
        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.FRIENDLIST_PANEL) == true)
        {
            MainUIScript_NGUI.instance.FriendButtonAlpha(0f);
        }
        else
        {
            MainUIScript_NGUI.instance.FriendButtonAlpha(1f);
        }

        UIManagerScript.instance.HidePanel(UI_PANEL.GUESTBOOK_PANEL);
    }

    /// <summary>
    /// Sends the edited notice text, which SelectNoticePost has already trimmed and written back
    /// into the label. On success neither the rows nor the page are reloaded; only error codes
    /// produce popups.
    /// </summary>
    IEnumerator GuestBookWriteNoticeReq(string notice) {
        GUESTBOOKWRITENOTICE_REQ reqNotice = new GUESTBOOKWRITENOTICE_REQ ();
		reqNotice.notice = notice;
        string requestBody = JsonConvert.SerializeObject(reqNotice);

        if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
        {
            Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + requestBody);
        }

        Encoding encoding = Encoding.UTF8;
		byte[] byteArray = encoding.GetBytes(requestBody);

        WWWManager.instance.SetMD5ChecksumHeaders(byteArray);
        WWW www = new WWW(URL_TABLE.guestbook_writenotice, byteArray, WWWManager.instance.headers);
		
		
		float fDelayTime = 0f;
		// Same ten-second, once-per-frame wait as the list request.
		while(!www.isDone && www.error == null && fDelayTime < 10.0f)	{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Unlocks the input that SelectNoticePost locked, whatever the outcome.
		bNetwork = false;

		if(www.error == null){
			if(fDelayTime < 10.0f) {
				
				if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				// The notice reply is read with the list response type, and only its result code
				// is used.
				var s = new JsonExSerializer.Serializer(typeof(GUESTBOOKGETLIST_RES));
				GUESTBOOKGETLIST_RES res = (GUESTBOOKGETLIST_RES)s.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true) {
					if (res.result == (int)GameServerError.SUCCESS) {
					} else if (res.result == (int)GameServerError.GUESTBOOK_FULL) {
						PopupManager.instance.ShowPopup(POPUP.GUEST_FULL);
					} else if (res.result == (int)GameServerError.GUESTBOOK_NOT_FOUND) {
						PopupManager.instance.ShowPopup(POPUP.GUEST_NOT_FOUND);
					} else {
						PopupManager.instance.ShowErrorPopup(res.result);
					
						if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			} else {
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}else{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.SIMPLE_SERVER_ERR_MSG, www.error);
			
			if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for (int i = 0; i < www.responseHeaders.Count; i++) {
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
	/// Reads the notice row's input. The text is trimmed and emoji-filtered, written back into the
	/// field, and sent only if it is non-empty and passes the isEmojiFree check. Otherwise the
	/// field is cleared and a toast is shown.
	/// </summary>
	void SelectNoticePost(UIDragPanelContents li)
	{
		if (bNetwork) {
			return;
		}
		
		UILabel msg = li.transform.FindChild("NoticeBook").FindChild("Input").FindChild("Label").GetComponent<UILabel> ();
		string popupMsg = msg.text.Trim ();
		popupMsg = EmojiFilter.filterEmoji (popupMsg);
		if (popupMsg.Length > 0 && EmojiFilter.isEmojiFree (popupMsg)) {
			// Input stays locked until GuestBookWriteNoticeReq finishes waiting.
			bNetwork = true;
			msg.text = popupMsg;
			StartCoroutine ("GuestBookWriteNoticeReq", popupMsg);
		} else {
			msg.text = string.Empty;
			AndroidManager.Instance.showShortToast (StringManager.instance.GetString ("EMOJI_WARNING"));
		}
	}	
	
	/// <summary>
	/// Posts the write row's text to the guestbook being viewed. The text is trimmed and
	/// emoji-filtered as for the notice; an empty or rejected result clears the field and shows the
	/// emoji warning toast.
	/// </summary>
	void SelectPost(UIDragPanelContents li)
	{
		if (bNetwork) {
			return;
		}

		UILabel msg = li.transform.FindChild("GuestBook").FindChild("Input").FindChild("Label").GetComponent<UILabel> ();
		string tempMsg = msg.text.Trim ();
		tempMsg = EmojiFilter.filterEmoji (tempMsg);
		if (tempMsg.Length > 0 && EmojiFilter.isEmojiFree (tempMsg)) {
			bNetwork = true;

			GUESTBOOKWRITE_REQ reqPost = new GUESTBOOKWRITE_REQ ();
			// The post targets the owner of the book on screen: the local player for MY, the
			// current friend otherwise.
			if (guestBookStatus == GUESTBOOK_STATUS.MY) {
				reqPost.playerID = MyPlayerInfo.playerID;
			} else {
				reqPost.playerID = FriendPlayerInfo.playerID;
			}
			reqPost.content = tempMsg;
			
			// A post whose target and text both equal the last successful one is dropped silently:
			// bNetwork is released and the field keeps what was typed. Posting the same text to
			// the same friend twice in a row sends only the first.
			if (avoidDuplication.playerID.Equals (reqPost.playerID) == true && avoidDuplication.content.Equals (reqPost.content) == true) {
				bNetwork = false;
				return;
			}

			msg.text = tempMsg;
			StartCoroutine ("GuestBookWriteReq", reqPost);
		} else {
			msg.text = string.Empty;
			AndroidManager.Instance.showShortToast (StringManager.instance.GetString ("EMOJI_WARNING"));
		}
	}	

    /// <summary>
    /// Last request that the server accepted. Being static, it is shared by every instance and
    /// outlives the panel, so the duplicate check still applies after the guestbook is reopened.
    /// </summary>
    static private GUESTBOOKWRITE_REQ avoidDuplication = new GUESTBOOKWRITE_REQ();

    /// <summary>
    /// Sends a new entry. On a checksummed success it records the request for the duplicate check,
    /// rebuilds the rows from the reply (read as a list response), and reports guestbook-writing
    /// quest progress.
    /// </summary>
    IEnumerator GuestBookWriteReq(GUESTBOOKWRITE_REQ req) {

        string requestBody = JsonConvert.SerializeObject(req);
		
		if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + requestBody);
		}
        Encoding encoding = Encoding.UTF8;
		byte[] byteArray = encoding.GetBytes(requestBody);

        WWWManager.instance.SetMD5ChecksumHeaders(byteArray);
        WWW www = new WWW(URL_TABLE.guestbook_write, byteArray, WWWManager.instance.headers);


        float fDelayTime = 0f;
		while(!www.isDone && www.error == null && fDelayTime < 10.0f)	{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// Unlocks the input that SelectPost locked, whatever the outcome.
		bNetwork = false;

		if(www.error == null){
			if(fDelayTime < 10.0f) {
				
				if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				var s = new JsonExSerializer.Serializer(typeof(GUESTBOOKGETLIST_RES));
				GUESTBOOKGETLIST_RES res = (GUESTBOOKGETLIST_RES)s.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true) {
					if (res.result == (int)GameServerError.SUCCESS) {
						// Recorded only on success, so a failed post can be retried with the same
						// text.
						avoidDuplication = req;
		
						ShowGuestBookPanel(res, false);
						MainUIScript_NGUI.instance.CheckQuestProgress(QUEST_TYPE.WRITE_GUESTBOOK);
					} else if (res.result == (int)GameServerError.GUESTBOOK_FULL) {
						PopupManager.instance.ShowPopup(POPUP.GUEST_FULL);
					} else if (res.result == (int)GameServerError.GUESTBOOK_NOT_FOUND) {
						PopupManager.instance.ShowPopup(POPUP.GUEST_NOT_FOUND);
					} else {
						PopupManager.instance.ShowErrorPopup(res.result);
					
						if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			} else {
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}else{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.SIMPLE_SERVER_ERR_MSG, www.error);
			
			if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for (int i = 0; i < www.responseHeaders.Count; i++) {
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
    /// Deletes one entry, or every entry when seqno is -1. The reply is read as RES_BASE. On
    /// success the current page is requested again, and a delete-all also shows its success popup.
    /// </summary>
    IEnumerator GuestBookRemoveReq(GUESTBOOKREMOVE_REQ req) {
        string requestBody = JsonConvert.SerializeObject(req);

        if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
        {
            Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + requestBody);
        }

        Encoding encoding = Encoding.UTF8;
		byte[] byteArray = encoding.GetBytes(requestBody);

        WWWManager.instance.SetMD5ChecksumHeaders(byteArray);
        WWW www = new WWW(URL_TABLE.guestbook_remove, byteArray, WWWManager.instance.headers);


        float fDelayTime = 0f;
		while(!www.isDone && www.error == null && fDelayTime < 10.0f)	{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		bNetwork = false;

		if(www.error == null){
			if(fDelayTime < 10.0f) {
				
				if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
				{
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				var s = new JsonExSerializer.Serializer(typeof(RES_BASE));
				RES_BASE res = (RES_BASE)s.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true) {
					if (res.result == (int)GameServerError.SUCCESS) {
						// The reload re-derives MY or FRIEND from the active panels and asks for
						// iCurrentPage again.
						GuestBookGetListReq(iCurrentPage);

                        if (req.seqno == -1)
                        {
                            PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("GUESTBOOK_REMOVE_ALL_TITLE"), StringManager.instance.GetString("GUESTBOOK_REMOVE_ALL_SUCCESS"));
                        }
					} else if (res.result == (int)GameServerError.GUESTBOOK_FULL) {
						PopupManager.instance.ShowPopup(POPUP.GUEST_FULL);
					} else if (res.result == (int)GameServerError.GUESTBOOK_NOT_FOUND) {
						PopupManager.instance.ShowPopup(POPUP.GUEST_NOT_FOUND);
					} else {
						PopupManager.instance.ShowErrorPopup(res.result);
					
						if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
						{
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			} else {
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}else{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.SIMPLE_SERVER_ERR_MSG, www.error);
			
			if (BuildVersion.ISVERSION(BUILD_VERSION.DEV_VER | BUILD_VERSION.REL_VER))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for (int i = 0; i < www.responseHeaders.Count; i++) {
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
	/// Binds the scroll list to guestBookList. dragPanel.Init takes the row count and a callback
	/// that fills a recycled row for a given index. The callback renames the row to its index,
	/// which SelectScrollList relies on, and switches between the NoticeBook and GuestBook layouts.
	/// </summary>
	void UpdateListItem (){
		dragPanel.Init (guestBookList.Count
		        	, new UIDraggablePanel2.ChangeIndexDelegate(delegate(UIListItem item, int index) {
			item.Target.name = item.Index.ToString ();
			GUESTBOOKITEM_INFO info = guestBookList [item.Index];
			if (info.type == GUESTBOOKITEM_TYPE.NOTICE) {
				item.Target.transform.FindChild("GuestBook").gameObject.SetActive(false);
				item.Target.transform.FindChild("NoticeBook").gameObject.SetActive(true);
				string notice = (string)info.data;
				
				UILabel tempName = item.Target.transform.FindChild("NoticeBook").FindChild("Name").GetComponent<UILabel>();
				UILabel tempMsg = item.Target.transform.FindChild("NoticeBook").FindChild("Label").GetComponent<UILabel>();
				UIInput myInput = item.Target.transform.FindChild("NoticeBook").FindChild("Input").GetComponent<UIInput>();
				// Notice input takes up to 112 characters; entry inputs take 150.
				myInput.characterLimit = 112;
				UIButton myBtn = item.Target.transform.FindChild("NoticeBook").FindChild("Button (OK)").GetComponent<UIButton>(); 
				myBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
				tempMsg.text = StringManager.instance.GetString("GUESTBOOK_STR2");
				
				// Only the owner's view can edit the notice, with its collider on and the write
				// button shown; a friend's view shows the notice read-only with no button.
				if (guestBookStatus == GUESTBOOK_STATUS.MY) {
					tempName.text = MyPlayerInfo.playerInfo.PlayerNM;
					myInput.transform.GetChild (0).GetComponent<UILabel> ().text = notice;
					myInput.gameObject.GetComponent<BoxCollider> ().enabled = true;
					myBtn.gameObject.SetActive (true);
					myBtn.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_WRITE");
				} else {
					tempName.text = FriendPlayerInfo.playerInfo.PlayerNM;
					myInput.transform.GetChild (0).GetComponent<UILabel> ().text = notice;
					myInput.gameObject.GetComponent<BoxCollider> ().enabled = false;
					myBtn.gameObject.SetActive (false);
				}
            
			} else if (info.type == GUESTBOOKITEM_TYPE.WRITE) {
				item.Target.transform.FindChild("GuestBook").gameObject.SetActive(true);
				item.Target.transform.FindChild("NoticeBook").gameObject.SetActive(false);
				UITexture myTexture = item.Target.transform.FindChild("GuestBook").FindChild("Texture").GetComponent<UITexture>();
				
				// The write row always shows the local player. The cached texture for the player's
				// picture URL is deleted, the default image is shown, and a download is queued to
				// fill the texture.
				NetworkManager.instance.DeleteDicImageTexture (MyPlayerInfo.playerInfo.PicURL);
				myTexture.mainTexture = MainUIScript_NGUI.instance.GetDefaultImage ();
				IMAGE_DOWNLOAD tempDownInfo = new IMAGE_DOWNLOAD();
				tempDownInfo.tex = myTexture;
				tempDownInfo.url = MyPlayerInfo.playerInfo.PicURL;
				NetworkManager.instance.ImageDownload(tempDownInfo);
				
				UIInput myInput = item.Target.transform.FindChild("GuestBook").FindChild("Input").GetComponent<UIInput>();
				myInput.gameObject.GetComponent<BoxCollider> ().enabled = true;
				myInput.characterLimit = 150;
				UILabel myLevel = item.Target.transform.FindChild("GuestBook").FindChild("Lv").GetComponent<UILabel>();
				myLevel.text = MyPlayerInfo.playerInfo.lvl.ToString();
				
				UILabel myPopupMsg = item.Target.transform.FindChild("GuestBook").FindChild("Input").FindChild("Label").GetComponent<UILabel>();
				myPopupMsg.text = string.Empty;
				
				UILabel myName = item.Target.transform.FindChild("GuestBook").FindChild("Name").GetComponent<UILabel>();
				myName.text = MyPlayerInfo.playerInfo.PlayerNM;
				
				UILabel myDate = item.Target.transform.FindChild("GuestBook").FindChild("Date").GetComponent<UILabel>();
				myDate.text = string.Empty;
				
				UIButton myBtn01 = item.Target.transform.FindChild("GuestBook").FindChild("Button01").GetComponent<UIButton>();
				UIButton myBtn02 = item.Target.transform.FindChild("GuestBook").FindChild("Button02").GetComponent<UIButton>();
				// Only Button01 is shown, labelled write. A click on it reaches SelectPost through
				// SelectScrollList, because that handler routes WRITE rows by type alone.
				myBtn01.gameObject.SetActive (true);
				myBtn01.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_WRITE");
				myBtn01.GetComponent<UIButtonMessage>().target = this.gameObject;
				myBtn02.GetComponent<UIButtonMessage>().target = this.gameObject;
				myBtn02.gameObject.SetActive (false);
            
				
			} else if (info.type == GUESTBOOKITEM_TYPE.LIST) {
				item.Target.transform.FindChild("GuestBook").gameObject.SetActive(true);
				item.Target.transform.FindChild("NoticeBook").gameObject.SetActive(false);
				GUESTBOOK_INFO tempInfo = (GUESTBOOK_INFO)info.data;
				
				UITexture myTexture = item.Target.transform.FindChild("GuestBook").FindChild("Texture").GetComponent<UITexture>();
				
				// The default image stays until the writer's picture download fills the texture.
				myTexture.mainTexture = MainUIScript_NGUI.instance.GetDefaultImage ();
				IMAGE_DOWNLOAD tempDownInfo = new IMAGE_DOWNLOAD();
				tempDownInfo.tex = myTexture;
				tempDownInfo.url = tempInfo.PicURL;
				NetworkManager.instance.ImageDownload(tempDownInfo);
				
				UIInput myInput = item.Target.transform.FindChild("GuestBook").FindChild("Input").GetComponent<UIInput>();
				// Entry text is read-only because its input collider is disabled.
				myInput.gameObject.GetComponent<BoxCollider> ().enabled = false;
				myInput.characterLimit = 150;
				UILabel myLevel = item.Target.transform.FindChild("GuestBook").FindChild("Lv").GetComponent<UILabel>();
				myLevel.text = tempInfo.lvl.ToString();
				
				UILabel myPopupMsg = item.Target.transform.FindChild("GuestBook").FindChild("Input").FindChild("Label").GetComponent<UILabel>();
				myPopupMsg.text = tempInfo.content;
				
				UILabel myName = item.Target.transform.FindChild("GuestBook").FindChild("Name").GetComponent<UILabel>();
				myName.text = tempInfo.PlayerNM;
				
				UILabel myDate = item.Target.transform.FindChild("GuestBook").FindChild("Date").GetComponent<UILabel>();
				// issue_DT is a Unix timestamp, shown as year.month.day wrapped in parentheses.
				myDate.text = string.Format("{0:(yyyy.MM.dd)}", TSUtil.ConvertFromUnixTimestamp (tempInfo.issue_DT));
				
				UIButton myBtn01 = item.Target.transform.FindChild("GuestBook").FindChild("Button01").GetComponent<UIButton>();
				UIButton myBtn02 = item.Target.transform.FindChild("GuestBook").FindChild("Button02").GetComponent<UIButton>();
				
				myBtn01.GetComponent<UIButtonMessage>().target = this.gameObject;
				myBtn02.GetComponent<UIButtonMessage>().target = this.gameObject;

				// In one's own book every entry gets delete, plus visit when someone else wrote
				// it. In a friend's book only the local player's own entries get delete, and all
				// others get only visit.
				if (guestBookStatus == GUESTBOOK_STATUS.MY) {
					if (tempInfo.WriterID == MyPlayerInfo.playerID) {
						myBtn01.gameObject.SetActive (true);
						myBtn01.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_DELETE");
						myBtn02.gameObject.SetActive (false);
					} else {
						myBtn01.gameObject.SetActive (true);
						myBtn01.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_DELETE");
						myBtn02.gameObject.SetActive (true);
						myBtn02.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_VISIT");
					}
				} else {
					if (tempInfo.WriterID == MyPlayerInfo.playerID) {
						myBtn01.gameObject.SetActive (true);
						myBtn01.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_DELETE");
						myBtn02.gameObject.SetActive (false);
					} else {
						myBtn01.gameObject.SetActive (false);
						myBtn02.gameObject.SetActive (true);
						myBtn02.transform.FindChild ("Label").GetComponent<UILabel> ().text = StringManager.instance.GetString ("GUESTBOOK_VISIT");
					}
				}
			}
		}));
		
		// Lays the grid out again after rebinding, then resets the drag panel's position.
		grid.Reposition ();
		dragPanel.ResetPosition ();

		// Dragging is enabled only when the list holds more than the notice and write rows, that
		// is, at least one entry.
		if (guestBookList.Count > 2) {
			dragPanel.enabled = true;
		} else {
			dragPanel.enabled = false;
		}
	}
}
