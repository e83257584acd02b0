/*
 * Shows a paged mailbox that merges friend invitations and gifts from the shared
 * FriendListScript_NGUI.friendListRes into one list, newest first, with ten rows per page in a
 * draggable list. Start, the arrow handlers and every completed action call ShowMailBoxPanel,
 * which rebuilds mailList and hands the page's row count to UpdateListItem, where a delegate fills
 * each row. Row buttons route to SelectScrollList. Invitations start FriendAcceptReq and are
 * removed at once. Gifts first go through GiftAcceptPingReq, which on success applies the reward
 * locally, removes the gift and starts GiftAcceptReq. bNetCheck is the shared flag that blocks a
 * second press while a request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using JsonExSerializer;
using UnityEngine;

public class MailBoxScript_NGUI : MonoBehaviour {
	#region Variables
	/// <summary>
	/// Rows per page. Page p starts at mailList index (p-1)*10, so page 3 starts at index 20.
	/// </summary>
	private const	int	MAX_PAGE_COUNT = 10;

	public	UIPanel			mailBoxPanel;
	public	GameObject	itemIconPref;
	/// <summary>
	/// page shows "Page N", count shows the total in parentheses, and none is the empty-mailbox
	/// message that Update reveals.
	/// </summary>
	public	UILabel			page;
	public	UILabel			count;
	public	UILabel			none;
	public	UILabel			title;
	public	UILabel			desc;

	/// <summary>
	/// Holds the invite-plus-gift total that Update last saw. Update compares it each frame to find
	/// out when the shared lists change size.
	/// </summary>
	public	int		pageCnt;
	/// <summary>
	/// Set when a friend accept succeeds. SelectClose passes it on to
	/// FriendListScript_NGUI.bFriendListUpdate when the panel closes.
	/// </summary>
	private		bool			bFriendListUpdate;
	/// <summary>
	/// 1-based page number. The arrow handlers and the absolute-index maths in UpdateListItem rely
	/// on it.
	/// </summary>
	private int curPage = 1;
	/// <summary>
	/// Number of rows on the current page, used as the row count for dragPanel.Init. With 23 mails,
	/// page 3 holds 3 rows.
	/// </summary>
	private int curMailCount;

	/// <summary>
	/// The numeric values are compared with GIFT_INFO.gift_type. They pick each gift row's title
	/// and text and which buttons it shows. GT_COOP_INVITE is also skipped when the reward is
	/// applied locally.
	/// </summary>
	private	enum					GIFT_TYPE
	{
		GT_NONE = 0,
		GT_RECOMMENDATION = 1,				// 추천인 설정보상
		GT_FRIEND_GIFT = 2,						// 친구선물 보상
		GT_COOPERATION = 3,
		GT_COUPON = 4,								// 쿠폰 사용 보상
		GT_EVENT = 5,									// 이벤트 우편 보상
		GT_CASH_GIFT = 6,							// 캐시 지급 보상
		GT_LOGIN_DAILY = 7,						// 로긘 보상 우편 보상
		GT_COOP_INVITE = 11,						// 합성 초대
		GT_COOP_SUCCESS = 12,					// 합성 성공
		GT_COOP_REWARD = 13,						// 합성 보상
		GT_COOP_REWARD_ADD = 14,				// 합성 추가 보상
	}

	/// <summary>
	/// Wraps either an INVITE_INFO or a GIFT_INFO in data, with issue_DT copied out for sorting.
	/// addCash is filled when a gift is received and is later sent in GiftAcceptReq.
	/// </summary>
	public	class	MAILBOX_INFO
	{
		public	double		issue_DT;
		public	int				answer;
		public	int				addCash;
		public	object		data;
	}

	public class	ContainerInfo {
		public	int type;
		public	int CD;
		public	int	CD_type;
		public	int seq;
		public int answer;
		public int addCash;

		public INVITE_INFO clearInviteInfo;
		public GIFT_INFO clearGiftInfo;
	}

	/// <summary>
	/// Rebuilt from scratch on every ShowMailBoxPanel. Positions are absolute across all pages, and
	/// row names and SelectScrollList use them as keys.
	/// </summary>
	List<MAILBOX_INFO> mailList = new List<MAILBOX_INFO>();
	#endregion

	#region Unity Functions

	// Use this for initialization
	void Start () {
		// UI 리사이즈
		GameManager.ConvertUIResolutionNGUI_ScrollList( mailBoxPanel, Variable.GetVector3(0f, 0f, 2000f) );

		// Kept hidden until Update sees a total of zero.
		none.gameObject.SetActive(false);
		none.text = StringManager.instance.GetString("MAILBOX_NOMESSAGE");
		// 우편 리스트 디스플레이
		ShowMailBoxPanel(curPage, true);
	}

	// Update is called once per frame
	void Update () {
		int count = 0;

		// Only a change in the combined total updates the label. For example, 3 invites plus 5
		// gifts gives "(8)".
		if (pageCnt != FriendListScript_NGUI.friendListRes.INVITE_INFO.Count + FriendListScript_NGUI.friendListRes.GIFT_INFO.Count) {
			pageCnt = FriendListScript_NGUI.friendListRes.INVITE_INFO.Count + FriendListScript_NGUI.friendListRes.GIFT_INFO.Count;
			count = pageCnt;
			this.count.text = "(" + count + ")";
			// Reaching zero shows the empty-mailbox label.
			if (count == 0) {
				none.gameObject.SetActive(true);
			}
		}
	}
	#endregion

	#region Custom Functions
	/// <summary>
	/// Rebuilds and sorts mailList, counts the rows that fall on the page, sets the static texts,
	/// then redraws the rows.
	/// </summary>
	private void ShowMailBoxPanel(int page, bool isFlag) {
		curPage = page;
		this.page.text = "Page " + page.ToString();

		// 해당 페이지
		mailList.Clear();
		// Invitations are added first, then gifts. The sort below decides the final order.
		for (int i=0; i<FriendListScript_NGUI.friendListRes.INVITE_INFO.Count; ++i)
		{
			MAILBOX_INFO mailBoxInfo = new MAILBOX_INFO();
			mailBoxInfo.issue_DT = FriendListScript_NGUI.friendListRes.INVITE_INFO[i].issue_DT;
			mailBoxInfo.data = FriendListScript_NGUI.friendListRes.INVITE_INFO[i];
			mailList.Add(mailBoxInfo);
		}

		for (int i=0; i<FriendListScript_NGUI.friendListRes.GIFT_INFO.Count; ++i)
		{
			MAILBOX_INFO mailBoxInfo = new MAILBOX_INFO();
			mailBoxInfo.issue_DT = FriendListScript_NGUI.friendListRes.GIFT_INFO[i].issue_DT;
			mailBoxInfo.data = FriendListScript_NGUI.friendListRes.GIFT_INFO[i];
			mailList.Add(mailBoxInfo);
		}

		// issue DT(in mail) 시간 순 정렬
		mailList.Sort(
			delegate(MAILBOX_INFO k1, MAILBOX_INFO k2)
			{
				// Comparing k2 against k1 gives descending issue_DT, so the newest mail comes
				// first. List.Sort is not stable, so mails with equal timestamps may swap places.
				return k2.issue_DT.CompareTo(k1.issue_DT);
			}
		);

		// The loop counts min(10, mailList.Count - idx) and gives 0 when idx is past the end. With
		// 23 mails: page 1 gives 10, page 3 gives 3 (indices 20 to 22), page 4 gives 0.
		int idx = (page-1)*MAX_PAGE_COUNT;
		int count = 0;
		for (int i=idx; i<mailList.Count; ++i) {
			if (idx >= mailList.Count) {
				break;
			}
			if (count >= MAX_PAGE_COUNT) {
				break;
			}

			++count;
		}

		curMailCount = count;

		title.text = StringManager.instance.GetString("MailBoxMainTitle");
		desc.text = StringManager.instance.GetString("FINDFRIEND_STR16");

		// 메일박스 리스트 업데이트
		UpdateMailBoxPanel(isFlag);
	}

	/// <summary>
	/// Forwards to UpdateListItem; isFlag does not change what is drawn.
	/// </summary>
	private void UpdateMailBoxPanel(bool isFlag) {
		UpdateListItem();
	}

	/// <summary>
	/// Handles a row button press and branches on the button's name: Visit, Delete or Recive. While
	/// bNetCheck is set, further presses are ignored.
	/// </summary>
	private void SelectScrollList( GameObject GO ){
		if(bNetCheck)
			return;

		bNetCheck	= true;

		int selectIndex = 0;
		// The button's grandparent is the row object. UpdateListItem names that object with the
		// absolute mailList index, so the second row on page 2 parses to 11.
		if( GO.transform.parent.parent.GetComponent<UIDragPanelContents>() != null )
		{
			selectIndex = iScrollListIndex = int.Parse(GO.transform.parent.parent.name);
		}
		else
		{
			return;
		}

		MAILBOX_INFO info = mailList[selectIndex];

		if (info.data.GetType() == typeof(INVITE_INFO)) {
			// 친구 초대 정보
			INVITE_INFO inviteInfo = (INVITE_INFO)info.data;

			// Visit sends answer 1 and Delete sends answer 0. Any other button name leaves answer
			// at its default.
			Friend_Accept_Req req = new Friend_Accept_Req();
			req.playerID = inviteInfo.PlayerID;

			if (GO.name == "Visit") {
				req.answer = 1;
			}
			else if (GO.name == "Delete") {
				req.answer = 0;
			}

			StartCoroutine("FriendAcceptReq", req);

			// The invitation is removed locally as soon as the request starts, without waiting for
			// the reply. The redraw keeps the scroll position because bInitCheck is already true.
			FriendListScript_NGUI.friendListRes.INVITE_INFO.Remove(inviteInfo);
			ShowMailBoxPanel( curPage, false );

			// Raises the friend list script's count flag so it picks up the changed mailbox size.
			FriendListScript_NGUI.bCountCheck = true;
		}
		else if (info.data.GetType() == typeof(GIFT_INFO)) {
			// 선물 정보
			GIFT_INFO giftInfo = (GIFT_INFO)info.data;

			// 방문하기
			if (GO.name == "Visit")
			{
				// Visiting sends no request, so the guard is cleared here before the panel closes
				// and the visit to fromID begins.
				bNetCheck	= false;
				SelectClose();

				MainUIScript_NGUI.instance.VisitFriend(giftInfo.fromID);
			}
			else if( GO.name == "Delete" )
			{
				// UpdateListItem activates Delete only for GT_COOP_INVITE rows, and
				// GiftAcceptPingReq skips AddReward for that type. Deleting therefore goes through
				// the same server path without granting anything.
				StartCoroutine("GiftAcceptPingReq", info);
			}
			else if( GO.name == "Recive" )
			{
				// 특수 보상(캐쉬와~)일때는 baseinfo의 정보가 필요
				REWARD_RESULT reward = MyPlayerInfo.isAddReward(giftInfo.CD_type, giftInfo.CD.ToString(), giftInfo.Gift_Count);
				if( reward.isAdd ) {
					info.addCash = reward.addCash;
					StartCoroutine("GiftAcceptPingReq", info);
				}
				else {
					PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("WARNING"), reward.error);
					bNetCheck	= false;
				}
			}
		}
	}

	/// <summary>
	/// Posts the JSON-serialized accept request with MD5 checksum headers to the friend_accept URL.
	/// It then polls once per frame for up to 10 seconds of accumulated frame time.
	/// </summary>
	IEnumerator FriendAcceptReq(Friend_Accept_Req friendAcceptReq)
	{
		string req = JsonConvert.SerializeObject(friendAcceptReq);
		if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
			Debug.Log("ALRARO === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + req);
		}

		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] data = encoding.GetBytes(req);
		WWWManager.instance.SetMD5ChecksumHeaders(data);
		WWW www = new WWW(URL_TABLE.friend_accept, data, WWWManager.instance.headers);
		float fDelayTime = 0;
		// The loop stops on completion, on a transport error, or once 10 seconds have passed.
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// The guard is released whatever the outcome, so the next press is accepted even after a
		// failure.
		bNetCheck	= false;
		
		// 시간내에 응답이 온 경우
		if (www.error == null)
		{
			// An fDelayTime of 10 or more means the loop ended by timing out, not by completing.
			if (fDelayTime < 10f)
			{
				if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
					Debug.Log("ALRARO === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}

				// The body is parsed before the checksum is checked. If the checksum check fails,
				// none of the result branches run.
				Serializer serializer = new Serializer(typeof(Friend_Accept_Res));
				Friend_Accept_Res friendAcceptRes = (Friend_Accept_Res)serializer.Deserialize(www.text);

				// MD5 Checksum
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (friendAcceptRes.result == (byte)ERROR_CODE.SUCCESS)
					{
						// A successful accept only sets the flag. The friend list refresh happens
						// later in SelectClose.
						bFriendListUpdate = true;
					}
					// 	접속중이 아닌 경우
					else if (friendAcceptRes.result == (byte)ERROR_CODE.GAMESERVER_ERROR)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					}
					// 이미 초대한 사람인 경우
					else if (friendAcceptRes.result == (byte)ERROR_CODE.ALREADY_INVITED_ERROR)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					}
					else
					{
						if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + friendAcceptRes.result);
						}
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				// Yielding the WWW waits for the timed-out request to finish before it is disposed
				// below.
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				// Logs each response header by stepping the enumerator once per entry in the
				// header dictionary.
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for( int j = 0 ; j < www.responseHeaders.Count ; j++ )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www	= null;
		// Cleared on every exit path that reaches the end, after the request is disposed.
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Sends a "{}" round-trip to the version URL before the real gift request. Only a SUCCESS
	/// result with a valid checksum leads on to the reward, the removal and GiftAcceptReq.
	/// </summary>
	IEnumerator GiftAcceptPingReq(MAILBOX_INFO mailBoxInfo)
	{
		string req = "{}";
		if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
			Debug.Log("ALRARO === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + req);
		}

		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] data = encoding.GetBytes(req);
		WWWManager.instance.SetMD5ChecksumHeaders(data);
		WWW www = new WWW(URL_TABLE.version, data);
		float fDelayTime = 0;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		// 시간내에 응답이 온 경우
		if (www.error == null)
		{
			if (fDelayTime < 10f)
			{
				if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
					Debug.Log("ALRARO === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}

				// The reply is read as CASH_UPDATE_RES, and only its result code is used here.
				Serializer serializer = new Serializer(typeof(CASH_UPDATE_RES));
				CASH_UPDATE_RES cashUpdateRes= (CASH_UPDATE_RES)serializer.Deserialize(www.text);

				// MD5 Checksum
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (cashUpdateRes.result == (byte)ERROR_CODE.SUCCESS)
					{
						GIFT_INFO giftInfo = (GIFT_INFO)mailBoxInfo.data;

						// Co-op invitations carry nothing to grant. Every other gift type adds its
						// CD_type, CD and Gift_Count reward to the local player before the server
						// accepts it.
						if (giftInfo.gift_type != (int)GIFT_TYPE.GT_COOP_INVITE)
							MyPlayerInfo.AddReward( giftInfo.CD_type, giftInfo.CD.ToString(), giftInfo.Gift_Count );
						// Removes the gift and redraws before GiftAcceptReq starts, so the row
						// disappears without waiting for that request.
						FriendListScript_NGUI.friendListRes.GIFT_INFO.Remove((GIFT_INFO)mailBoxInfo.data);
						ShowMailBoxPanel(curPage, false);

						StartCoroutine("GiftAcceptReq", mailBoxInfo);
					}
					// 	접속중이 아닌 경우
					else if (cashUpdateRes.result == (byte)ERROR_CODE.GAMESERVER_ERROR)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					}
					// 이미 초대한 사람인 경우
					else if (cashUpdateRes.result == (byte)ERROR_CODE.ALREADY_INVITED_ERROR)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					}
					else
					{
						if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + cashUpdateRes.result);
						}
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
			if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for( int j = 0 ; j < www.responseHeaders.Count ; j++ )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www	= null;
		NetworkManager.instance.bTimeoutCheck = false;
		// Unlike the other two coroutines, this one releases the guard only at the very end. On a
		// timeout, that happens after the WWW has finished.
		bNetCheck	= false;
	}

	/// <summary>
	/// Sends the gift's seq with the answer and addCash carried on the MAILBOX_INFO to the
	/// gift_accept URL, using the same 10-second polling loop.
	/// </summary>
	IEnumerator GiftAcceptReq(MAILBOX_INFO mailBoxInfo)
	{
		GIFT_INFO giftInfo	= (GIFT_INFO)mailBoxInfo.data;
		GIFTACCEPTREQ giftAcceptReq = new GIFTACCEPTREQ();
		giftAcceptReq.seq = giftInfo.seq;
		giftAcceptReq.answer = mailBoxInfo.answer;
		giftAcceptReq.addCash = mailBoxInfo.addCash;

		string req = JsonConvert.SerializeObject(giftAcceptReq);
		if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
			Debug.Log("ALRARO === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + req);
		}

		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] data = encoding.GetBytes(req);
		WWWManager.instance.SetMD5ChecksumHeaders(data);
		WWW www = new WWW(URL_TABLE.gift_accept, data, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		bNetCheck	= false;
		
		// 시간내에 응답이 온 경우
		if (www.error == null)
		{
			if (fDelayTime < 10f)
			{
				if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
					Debug.Log("ALRARO === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}

				// The reply is read as GiftGetListRes, and only its result code is checked.
				Serializer serializer = new Serializer(typeof(GiftGetListRes));
				GiftGetListRes giftGetListRes = (GiftGetListRes)serializer.Deserialize(www.text);

				// MD5 Checksum
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (giftGetListRes.result == (byte)ERROR_CODE.SUCCESS)
					{
						// On success, the friend list script is told to recount. The local list
						// was already changed by GiftAcceptPingReq.
						FriendListScript_NGUI.bCountCheck = true;
					}
					// 	접속중이 아닌 경우
					else if (giftGetListRes.result == (byte)ERROR_CODE.GAMESERVER_ERROR)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					}
					// 이미 초대한 사람인 경우
					else if (giftGetListRes.result == (byte)ERROR_CODE.ALREADY_INVITED_ERROR)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					}
					// 오류나면 오류메시지 출력
					else
					{
						// Unknown result codes show the server's error popup for that code, as
						// well as the test-build log.
						PopupManager.instance.ShowErrorPopup(giftGetListRes.result);
						if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + giftGetListRes.result);
						}
					}
				}
			}
			else
			{
				// A timeout here shows a popup rather than calling SetTimeOutError as the other
				// coroutines do.
				PopupManager.instance.ShowPopup(POPUP.TYPE6);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			// A transport error marks the game offline and shows the error text in a popup.
			PopupManager.instance.ShowPopup(POPUP.TYPE7, www.error);
			if (BuildVersion.ISVERSION(BuildVersion.BUILDVERSION.TEST)) {
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for( int j = 0 ; j < www.responseHeaders.Count ; j++ )
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www	= null;
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Page 1 is the lower bound. Clearing bInitCheck makes the redraw reposition the grid and
	/// reset the scroll to the top.
	/// </summary>
	void SelectArrowLeft() {
		if (curPage == 1)
			return;
		bInitCheck = false;
		ShowMailBoxPanel(curPage - 1, true);
	}

	void SelectArrowRight() {
		// The last page is the ceiling of total / 10. For example, 23 mails gives 3 pages and 20
		// mails gives 2. Moving right stops when the current page equals that value.
		int sum = FriendListScript_NGUI.friendListRes.INVITE_INFO.Count + FriendListScript_NGUI.friendListRes.GIFT_INFO.Count;
		int page = 0;
		if (sum % MAX_PAGE_COUNT == 0)
			page = sum / MAX_PAGE_COUNT;
		else
			page = sum / MAX_PAGE_COUNT + 1;

		if (page == curPage)
			return;
		bInitCheck = false;
		ShowMailBoxPanel(curPage + 1, true);
	}

	/// <summary>
	/// Passes on a pending friend-list refresh before hiding the mailbox panel.
	/// </summary>
	void SelectClose() {
		if (bFriendListUpdate == true)
		{
			FriendListScript_NGUI.bFriendListUpdate = true;
		}

		UIManagerScript.instance.HidePanel(UI_PANEL.MAILBOX_PANEL);
	}


	/// <summary>
	/// Records the absolute index of the last row selected in SelectScrollList.
	/// </summary>
	private int iScrollListIndex	=	0;
	private		UIListItem		item;
	/// <summary>
	/// False means the next UpdateListItem repositions the grid and resets the scroll position. It
	/// is set true after that layout and cleared by the arrow handlers.
	/// </summary>
	bool bInitCheck = false;
	/// <summary>
	/// True while a button action is pending. SelectScrollList returns early while it is set.
	/// </summary>
	private bool bNetCheck;

	/// <summary>
	/// Initialises the draggable list with curMailCount rows. For each row, the delegate maps
	/// item.Index to an absolute mailList index, so row 4 on page 2 maps to 14.
	/// </summary>
	void UpdateListItem()
	{
		dragPanel.Init( curMailCount, (UIListItem item, int index ) => { //ChangeIndexDelegate 이부분
			// The row name carries the absolute index that SelectScrollList parses back when one
			// of the row's buttons is pressed.
			item.Target.name = (item.Index + (curPage - 1) * MAX_PAGE_COUNT).ToString();
			MAILBOX_INFO info = mailList[item.Index + (curPage - 1) * MAX_PAGE_COUNT];
			
			// Both the Invite and Gift subtrees are set on every fill, so a row shows only the
			// subtree that matches its data.
			if (info.data.GetType () == typeof(INVITE_INFO)) {
				// 친구 초대 정보
				item.Target.transform.FindChild ("Invite").gameObject.SetActive (true);
				item.Target.transform.FindChild ("Gift").gameObject.SetActive (false);
				
				INVITE_INFO inviteInfo = (INVITE_INFO)info.data;
				
				UITexture iconTex = item.Target.transform.FindChild ("Invite").FindChild ("Picture").GetComponent<UITexture>();
				// A null picture URL uses the default image. Otherwise the download request is
				// given the texture, so the image is applied to it when it arrives.
				if(inviteInfo.PicURL == null)
				{
					iconTex.mainTexture =	MainUIScript_NGUI.instance.GetDefaultImage();
				}
				else
				{
					IMAGE_DOWNLOAD imageDown = new IMAGE_DOWNLOAD ();
					imageDown.tex = iconTex;
					imageDown.url = inviteInfo.PicURL;
				NetworkManager.instance.ImageDownload (imageDown);
				}				
				
				UILabel	nameLabel = item.Target.transform.FindChild ("Invite").FindChild ("Name").GetComponent<UILabel> ();
				UILabel	dateLabel = item.Target.transform.FindChild ("Invite").FindChild ("Date").GetComponent<UILabel> ();
				UILabel	lvlLabel = item.Target.transform.FindChild ("Invite").FindChild ("Level").GetComponent<UILabel> ();
				UILabel	giftTitleLabel = item.Target.transform.FindChild ("Invite").FindChild ("GiftTitle").GetComponent<UILabel> ();


				UIButton visitBtn = item.Target.transform.FindChild ("Invite").FindChild ("Visit").GetComponent<UIButton> ();
				UIButton deleteBtn = item.Target.transform.FindChild ("Invite").FindChild ("Delete").GetComponent<UIButton> ();

				UILabel visitBtnLabel = visitBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				UILabel deleteBtnLabel = deleteBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				
				lvlLabel.text = inviteInfo.lvl.ToString ();
				nameLabel.text = inviteInfo.PlayerNM.ToString ();
				// The Unix timestamp is converted and printed as year.month.day inside
				// parentheses.
				dateLabel.text = string.Format ("{0:(yyyy.MM.dd)}", TSUtil.ConvertFromUnixTimestamp (inviteInfo.issue_DT));
				giftTitleLabel.text = StringManager.instance.GetString("MAILBOX_FRIEND_ACCEPT", inviteInfo.PlayerNM);
				visitBtnLabel.text = StringManager.instance.GetString ("FINDFRIEND_STR17");
				deleteBtnLabel.text = StringManager.instance.GetString ("FINDFRIEND_STR18");
				visitBtnLabel.fontSize = 15;
				deleteBtnLabel.fontSize = 15;
				
				// Points the buttons' messages at this object. SelectScrollList then tells the
				// buttons apart by their object names.
				visitBtn.GetComponent<UIButtonMessage> ().target = this.gameObject;
				deleteBtn.GetComponent<UIButtonMessage> ().target = this.gameObject;
				
			} else if (info.data.GetType () == typeof(GIFT_INFO)) {
				item.Target.transform.FindChild ("Gift").gameObject.SetActive (true);
				item.Target.transform.FindChild ("Invite").gameObject.SetActive (false);
				
				GIFT_INFO giftInfo = (GIFT_INFO)info.data;
				
				UITexture iconTex = item.Target.transform.FindChild ("Gift").FindChild ("Picture").GetComponent<UITexture>();
				if(giftInfo.picURL == null)
				{
					iconTex.mainTexture =	MainUIScript_NGUI.instance.GetDefaultImage();
				}
				else
				{
					IMAGE_DOWNLOAD imageDown = new IMAGE_DOWNLOAD ();
					imageDown.tex = iconTex;
					imageDown.url = giftInfo.picURL;
				NetworkManager.instance.ImageDownload (imageDown);
			}
				UILabel nameLabel = item.Target.transform.FindChild ("Gift").FindChild ("Name").GetComponent<UILabel> ();
				UILabel dateLabel = item.Target.transform.FindChild ("Gift").FindChild ("Date").GetComponent<UILabel> ();
				UILabel countLabel = item.Target.transform.FindChild ("Gift").FindChild ("Count").GetComponent<UILabel> ();
				UILabel giftTitleLabel = item.Target.transform.FindChild ("Gift").FindChild ("GiftTitle").GetComponent<UILabel> ();
				UILabel giftInfoLabel = item.Target.transform.FindChild ("Gift").FindChild ("GiftInfo").GetComponent<UILabel> ();
				UISprite itemIconSprite = item.Target.transform.FindChild ("Gift").FindChild ("Sprite (ItemIcon)").GetComponent<UISprite> ();
				
				UIButton recvBtn = item.Target.transform.FindChild ("Gift").FindChild ("Recive").GetComponent<UIButton> ();
				UIButton visitBtn = item.Target.transform.FindChild ("Gift").FindChild ("Visit").GetComponent<UIButton> ();
				UIButton deleteBtn = item.Target.transform.FindChild ("Gift").FindChild ("Delete").GetComponent<UIButton> ();
				
				visitBtn.GetComponent<UIButtonMessage> ().target = this.gameObject;
				deleteBtn.GetComponent<UIButtonMessage> ().target = this.gameObject;
				recvBtn.GetComponent<UIButtonMessage> ().target = this.gameObject;
				
				UILabel recvBtnLabel = recvBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				UILabel visitBtnLabel = visitBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				UILabel deleteBtnLabel = deleteBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				
				recvBtnLabel.text = StringManager.instance.GetString ("FINDFRIEND_STR19");	// "받기"
				visitBtnLabel.text = StringManager.instance.GetString ("GUESTBOOK_VISIT");
				deleteBtnLabel.text = StringManager.instance.GetString ("FINDFRIEND_STR20");	// "삭제"
				
				nameLabel.text = giftInfo.playerNM;
				dateLabel.text = string.Format ("{0:(yyyy.MM.dd)}", TSUtil.ConvertFromUnixTimestamp (giftInfo.issue_DT));
				countLabel.text = "x" + giftInfo.Gift_Count;
				
				string icon = string.Empty;
				string name = string.Empty;
				// CD_type 1, 2 and 3 look up the object, item and pet tables. Any other value or a
				// missing entry leaves icon and name empty, and name is used in the co-op texts
				// below.
				switch (giftInfo.CD_type) {
				case 1:
					T_Object t_obj = DB.instance.GetT_Object (giftInfo.CD.ToString ());
					if (t_obj != null) {
						icon = t_obj.Icon;
						name = StringManager.instance.GetString (t_obj.DisplayName);
					}
					break;
				case 2:
					T_Item t_item = DB.instance.GetT_Item (giftInfo.CD.ToString ());
					if (t_item != null) {
						icon = t_item.Icon;
						name = StringManager.instance.GetString (t_item.DisplayName);
					}
					break;
				case 3:
					T_Pet t_pet = DB.instance.GetT_Pet (giftInfo.CD.ToString ());
					if (t_pet != null) {
						icon = t_pet.Icon;
						name = StringManager.instance.GetString (t_pet.DisplayName);
					}
					break;
				}
				WorldUIScript.instance.SetIcon_NGUI (itemIconSprite, icon);
				// All three buttons are hidden first so the gift_type switch only has to enable
				// the ones that apply. GT_COOP_INVITE gets Visit and Delete, and every other value
				// gets Recive.
				recvBtn.gameObject.SetActive (false);
				visitBtn.gameObject.SetActive (false);
				deleteBtn.gameObject.SetActive (false);
				switch ((GIFT_TYPE)giftInfo.gift_type) {
				case GIFT_TYPE.GT_RECOMMENDATION:				// 추천인 설정보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_RECOMMENDATION_TITLE");
					giftInfoLabel.text = giftInfo.playerNM + StringManager.instance.GetString ("MAILBOX_RECOMMENDATION");
					break;
				case GIFT_TYPE.GT_FRIEND_GIFT:					// 친구선물 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_FRIEND_GIFT_TITLE");
					giftInfoLabel.text = giftInfo.playerNM + StringManager.instance.GetString ("MAILBOX_FRIEND_GIFT");
					break;
				case GIFT_TYPE.GT_COOPERATION:
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_COOPERATION_TITLE");
					giftInfoLabel.text = giftInfo.playerNM + StringManager.instance.GetString ("MAILBOX_COOPERATION");
					break;
				case GIFT_TYPE.GT_COUPON:						// 쿠폰 사용 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_COUPON_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_COUPON");
					break;
				case GIFT_TYPE.GT_EVENT:						// 이벤트 우편 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_EVENT_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_EVENT");
					break;
				case GIFT_TYPE.GT_CASH_GIFT:					// 캐시 지급 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_CASH_GIFT_TITLE");
					giftInfoLabel.text = giftInfo.playerNM + StringManager.instance.GetString ("MAILBOX_CASH_GIFT");
					break;
				case GIFT_TYPE.GT_LOGIN_DAILY:					// 로긘 보상 우편 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_LOGIN_DAILY_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_LOGIN_DAILY");
					break;
				case GIFT_TYPE.GT_COOP_INVITE:					// 합성 초대
					visitBtn.gameObject.SetActive (true);
					deleteBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_INVITE_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_INVITE", name);
					break;
				case GIFT_TYPE.GT_COOP_SUCCESS:					// 합성 성공
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_SUCCESS_TITLE");
					giftInfoLabel.text = name + StringManager.instance.GetString ("MAILBOX_COOP_SUCCESS");
					break;
				case GIFT_TYPE.GT_COOP_REWARD:					// 합성 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_SUCCESS_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_REWARD", name);
					break;
				case GIFT_TYPE.GT_COOP_REWARD_ADD:					// 합성 추가 보상
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_REWARD_ADD_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_COOP_REWARD_ADD", name);
					break;
				// Unlisted gift_type values fall back to the event title and text.
				default:
					recvBtn.gameObject.SetActive (true);
					giftTitleLabel.text = StringManager.instance.GetString ("MAILBOX_EVENT_TITLE");
					giftInfoLabel.text = StringManager.instance.GetString ("MAILBOX_EVENT");
					break;
				}
				
				// These fixed literals overwrite the Visit and Delete labels set from
				// StringManager above, because they run later in the same fill.
				UILabel label = visitBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				label.text = "방문하기";
				label = deleteBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
				label.text = "삭 제";
			}
		} );
		// The first draw, or a page change, lays out the grid and resets the scroll. Redraws after
		// removing a mail keep the current scroll position instead.
		if (!bInitCheck) {
			grid.Reposition ();
			dragPanel.ResetPosition ();
			bInitCheck = true;
		} else {
			dragPanel.UpdateCurrentPosition();
		}

		// Dragging is turned on only when the page holds more than two rows.
		if (curMailCount > 2)
			dragPanel.enabled = true;
		else
			dragPanel.enabled = false;
	}

	#endregion

	/// <summary>
	/// Draggable list that owns the row objects and calls the fill delegate set in UpdateListItem.
	/// </summary>
	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;
}

public class ITEM_BUY_INFO
{
	public	T_Item		item;
	public	int				count;
}
