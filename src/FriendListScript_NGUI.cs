/*
 * Runs the friend-list panel. Coroutines fetch the friend list, co-op states and mailbox contents
 * from the server, SortPage orders the cached friends by the chosen mode, and a recycled scroll
 * list is filled from the result. Static fields hold the shared state: friendListRes is the server
 * cache, friendListArr holds the displayed rows with the local player at row 0, and other code can
 * set the update flags that Update turns into requests. SortPage must run after friendListRes is
 * loaded, because it reorders that cache and rebuilds friendListArr, which the list-filling code
 * and every selection handler then index by row number. Each request posts a UTF-8 body with
 * checksum headers and polls for up to 10 seconds. The response is acted on only when its checksum
 * header matches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonExSerializer;

public class FriendListScript_NGUI : MonoBehaviour
{
	/// <summary>
	/// Used only to work out iPageMax. For example, 25 rows give (25 - 1) / 12 + 1 = 3 pages.
	/// </summary>
	private const int FRIEND_COUNT_PER_PAGE = 12;

	public UIPanel friendListPanel;
	public UILabel sortText;
	
	public UILabel sideFriendText;
	public UILabel sideAddText;
	public UILabel sideDelText;
	
	public UILabel topFriendText;
	public UILabel topMailText;
	public UILabel topGuestBookText;
	public UILabel topCafeText;
	public UILabel topViralText;
	
	/// <summary>
	/// Static, so the last successful response outlives the panel object. Start reuses it unless a
	/// refresh is flagged or the day has changed.
	/// </summary>
	public static Friend_List_Res friendListRes;
	/// <summary>
	/// Row 0 is a FRIEND_INFO built for the local player. The rows after it are the same objects as
	/// friendListRes.FRIEND_INFO, in sorted order. A row's index is also the name given to its
	/// scroll item.
	/// </summary>
	public static List<FRIEND_INFO> friendListArr = new List<FRIEND_INFO>();
	
	/// <summary>
	/// Records the row of the friend most recently visited from this list.
	/// </summary>
	public static int friendListArrSelectIndex = 0;
	/// <summary>
	/// Set by giftGetListReq after it refreshes gifts and invites. Update consumes it on the next
	/// frame to redraw the badge.
	/// </summary>
	public static bool bCountCheck = false;
	/// <summary>
	/// Other code can set this to force a full refetch. Update clears it before starting the
	/// request, so each set triggers one fetch.
	/// </summary>
	public static bool bFriendListUpdate = false;
	/// <summary>
	/// Requests a mailbox-only refresh (gifts and invites) without reloading the friends.
	/// </summary>
	public static bool bMailBoxUpdate = false;
	/// <summary>
	/// Day of the month of the last successful full fetch. Start compares it with today to decide
	/// whether the cache is stale.
	/// </summary>
	public static int viewDay = 0;
	private static int iPageMax = 1;
	/// <summary>
	/// Current mode. It decides what tapping a row does and which label and visibility each row
	/// button gets.
	/// </summary>
	private FRIENDLIST_STATUS friendListStats = FRIENDLIST_STATUS.LIST;
	
	//from scrollList
	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;
	/// <summary>
	/// Row index of the last tapped item. SelectDeleteOK and FriendDeleteReq read it after the
	/// confirmation popup and the network wait, so it must not change in between.
	/// </summary>
	private int iScrollListIndex;

	//mailBoxCount
	public UILabel FriendCount;
	public UILabel MailCount;
	public UISprite numberSprite;
	
	private void Start()
	{
		// Positions the scroll panel for the screen resolution before any rows are built.
		GameManager.ConvertUIResolutionNGUI_ScrollList(friendListPanel, Variable.GetVector3(0, 0, 2500));
		
		// Refetch when forced, when nothing is cached yet, or when the cache was loaded on a
		// different day of the month.
		if(bFriendListUpdate || friendListRes == null || viewDay != DateTime.Today.Day)
		{
			// The mailbox flag is cleared too, because the full response already carries GIFT_INFO
			// and INVITE_INFO. Without clearing these flags, Update would start a duplicate
			// request on the next frame.
			bFriendListUpdate = false;
			bMailBoxUpdate = false;
			StartCoroutine("FriendReceivedReq");
		}
		else
		{
			// Cached path: only the co-op states are refreshed from the server, while the cached
			// list is re-sorted and shown right away. The coroutine re-sorts again later only when
			// the sort mode depends on co-op state.
			StartCoroutine("GetFriendCoopInfoReq");
			SetFriendRequestPanelCount();
			SortPage(MainUIScript_NGUI.instance.curFriendListSortType_NGUI);
			MainUIScript_NGUI.instance.CheckQuestProgress(QUEST_LISTS.QA3_FRIEND, friendListRes.FRIEND_INFO.Count);
		}
		
		// Text labels are filled on both paths, since they do not depend on friend data.
		ShowMainText();
	}

	void Update()
	{
		// Each flag is cleared before its action starts, so one request runs per set even though
		// Update runs every frame.
		if(bCountCheck)
		{
			bCountCheck = false;
			SetFriendRequestPanelCount();
		}
		
		if(bFriendListUpdate)
		{
			bFriendListUpdate = false;
			StartCoroutine("FriendReceivedReq");
		}
		
		if(bMailBoxUpdate)
		{
			bMailBoxUpdate = false;
			StartCoroutine("giftGetListReq");
		}
	}
	
	private void Show ()
	{
		// Switches back to browse mode and redraws with picture loading forced.
		friendListStats = FRIENDLIST_STATUS.LIST;
		ShowFriendList(true);
	}
	
	private void ShowMainText()
	{
		sideFriendText.text = StringManager.instance.GetString("FRIENDLIST_STR1");
		sideAddText.text = StringManager.instance.GetString("FRIENDLIST_STR2");
		sideDelText.text = StringManager.instance.GetString("FRIENDLIST_STR3");
		
		topFriendText.text = StringManager.instance.GetString("FRIENDLIST_STR1");
		topMailText.text = StringManager.instance.GetString("FRIENDLIST_STR4");
		topGuestBookText.text = StringManager.instance.GetString("FRIENDLIST_STR5");
		topCafeText.text = StringManager.instance.GetString("FRIENDLIST_STR6");
		topViralText.text = StringManager.instance.GetString("FRIENDLIST_STR7");
	}
	
	private void ShowFriendList (bool isFlag)
	{
		int count = friendListArr.Count;
		
		// The count excludes the player row. For example, 6 rows show "(5/100)".
		FriendCount.text = "("+(count-1)+"/100)";
		UpdateListItem(isFlag);
	}
	
	public static bool IsMyFriend(int playerID)
	{
		// Linear search of the cached response rather than the displayed rows. It expects
		// friendListRes to be loaded.
		for(int i = 0; i < friendListRes.FRIEND_INFO.Count; i++)
		{
			if(friendListRes.FRIEND_INFO[i].FriendID == playerID)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first cached entry whose FriendID matches, or null when none does.
	/// </summary>
	public static FRIEND_INFO GetMyFriendInfo(int playerID)
	{
		for(int i = 0; i < friendListRes.FRIEND_INFO.Count; i++)
		{
			if(friendListRes.FRIEND_INFO[i].FriendID == playerID)
				return friendListRes.FRIEND_INFO[i];
		}
		return null;
	}
	
	public static void UpdateFriendCoop_Stat(FRIEND_COOP_INFO friendCoopInfo)
	{
		// Updates the displayed row in place and stops at the first match. The row is the same
		// object as the cached entry, so friendListRes sees the change as well.
		for(int i = 0; i < friendListArr.Count; i++)
		{
			if(friendListArr[i].FriendID == friendCoopInfo.FriendID)
			{
				friendListArr[i].COOP_CD = friendCoopInfo.COOP_CD;
				friendListArr[i].COOP_stat = friendCoopInfo.COOP_stat;
				break;
			}
		}
	}

	#region WWWData
	// ================================================================================================== 
	// Network System
	// ================================================================================================== 
	// NetWork Code ------------------------------------------
	private IEnumerator GetFriendCoopInfoReq()
	{
		// An empty JSON object is sent as the body. The server identifies the player from the
		// checksum headers set below.
		string reqStr = "{}";
		
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		
		var encoding = System.Text.Encoding.UTF8;
		byte[] result = encoding.GetBytes(reqStr);

		// The checksum headers are computed over the exact bytes being posted and must be set
		// before the WWW object is created, which captures the headers.
		WWWManager.instance.SetMD5ChecksumHeaders(result);
		WWW www = new WWW(URL_TABLE.friend_getcooplist, result, WWWManager.instance.headers);
		
		// Polls once per frame and adds the frame time. The loop ends when the download finishes,
		// fails, or passes 10 seconds.
		float fDelayTime = 0;
		while (!www.isDone && www.error == null && fDelayTime < 10.0f)
		{
		    fDelayTime += Time.deltaTime;
		    yield return 0;
		}
		
		// A transport error is checked first. With no error, a loop that ran 10 seconds or more is
		// treated as a timeout.
		if(www.error == null)
		{
			if( fDelayTime < 10.0f )
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				JsonExSerializer.Serializer webData = new Serializer(typeof(FRIEND_COOPINFO_RES));
				FRIEND_COOPINFO_RES coopRes = (FRIEND_COOPINFO_RES)webData.Deserialize(www.text);
				
				// A response whose checksum header does not match is ignored without any popup.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					// Result 0 is success. Codes 1 and 3 have their own popups, and every other
					// code gets the generic error popup.
					if(coopRes.result == 0)
					{
						for(int i = 0; i < coopRes.FRIEND_COOP_INFO.Length; i++)
						{
							UpdateFriendCoop_Stat(coopRes.FRIEND_COOP_INFO[i]);
						}
						
						// Only the COOPERATION ordering depends on COOP_stat, so other sort modes
						// keep their current order.
						if(MainUIScript_NGUI.instance.curFriendListSortType_NGUI == FRIENDLIST_SORT_TYPE.COOPERATION)
						{
							SortPage(MainUIScript_NGUI.instance.curFriendListSortType_NGUI);
						}
					}
					else if(coopRes.result == 1)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NEED_VERSIONUP);
					}
					else if(coopRes.result == 3)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.SERVER_CHECK);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(coopRes.result);
						
						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("[E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + coopRes.result);
						}
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				// Waits for the still-running request to finish before it is disposed below.
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NO_XML, www.error);
			
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log ("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					Debug.Log ("ALRARO === Key : "+enumer.Current.Key+" : value : "+enumer.Current.Value);
				}
			}
		}
		// This cleanup runs on every path and always clears the shared timeout flag, success or
		// failure.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// Full friend-list fetch. On success it replaces the cache, stamps the day, sorts and rebuilds
	/// the rows, reports quest progress, plays a sound if gifts or invites are waiting, and updates
	/// the badge.
	/// </summary>
	private IEnumerator FriendReceivedReq()
	{
		string reqStr = "{}";
		
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		
		var encoding = System.Text.Encoding.UTF8;
		byte[] result = encoding.GetBytes(reqStr);

		WWWManager.instance.SetMD5ChecksumHeaders(result);
		WWW www = new WWW(URL_TABLE.friend_getlist, result, WWWManager.instance.headers);
		
		float fDelayTime = 0;
		while (!www.isDone && www.error == null && fDelayTime < 10.0f)
		{
		    fDelayTime += Time.deltaTime;
		    yield return 0;
		}
		
		if(www.error == null)
		{
			if( fDelayTime < 10.0f )
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				JsonExSerializer.Serializer webData = new Serializer(typeof(Friend_List_Res));
				// Deserialized into a local first, so the cached list is replaced only by a
				// successful response that passes the checksum check.
				Friend_List_Res listRes = (Friend_List_Res)webData.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(listRes.result == 0)
					{
						friendListRes = listRes;
						// Lets Start reuse this cache for the rest of the current day.
						viewDay = DateTime.Today.Day;
						SortPage(MainUIScript_NGUI.instance.curFriendListSortType_NGUI);
						MainUIScript_NGUI.instance.CheckQuestProgress(QUEST_LISTS.QA3_FRIEND, friendListRes.FRIEND_INFO.Count);
						// The alert sound plays only when at least one gift or invite is pending.
						if(friendListRes.GIFT_INFO.Count + friendListRes.INVITE_INFO.Count > 0)
						{
							GameManager.instance.PlayEffectSound("SE_UI_Message");
						}
						SetFriendRequestPanelCount();
					}
					else if(listRes.result == 1)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NEED_VERSIONUP);
					}
					else if(listRes.result == 3)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.SERVER_CHECK);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(listRes.result);
						
						if(BuildVersion.ISVERSION(256))
						{
							Debug.Log("[E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + listRes.result);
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
			PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NO_XML, www.error);
			
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log ("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					Debug.Log ("ALRARO === Key : "+enumer.Current.Key+" : value : "+enumer.Current.Value);
				}
			}
		}
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}
	#endregion
	
	/// <summary>
	/// Sorts friendListRes.FRIEND_INFO in place for the given mode, then rebuilds friendListArr
	/// with the player row first and recomputes the page count.
	/// </summary>
	private void SortPage(FRIENDLIST_SORT_TYPE eType)
	{
		switch(eType)
		{
			case FRIENDLIST_SORT_TYPE.LEVEL:
			{
				friendListRes.FRIEND_INFO.Sort(delegate(FRIEND_INFO k1, FRIEND_INFO k2)
				{
					// Arguments are swapped (k2 before k1), so the highest level comes first.
					return k2.lvl.CompareTo(k1.lvl);
				});
				
				sortText.text = StringManager.instance.GetString("FRIENDLIST_SORT_LEVEL");
				break;
			}
			case FRIENDLIST_SORT_TYPE.VISIT:
			{
				friendListRes.FRIEND_INFO.Sort(delegate(FRIEND_INFO k1, FRIEND_INFO k2)
				{
					return k2.visitCount.CompareTo(k1.visitCount);
				});
				
				sortText.text = StringManager.instance.GetString("FRIENDLIST_SORT_VISIT");
				break;
			}
			case FRIENDLIST_SORT_TYPE.VILLAIN:
			{
				friendListRes.FRIEND_INFO.Sort(delegate(FRIEND_INFO k1, FRIEND_INFO k2)
				{
					// Ascending order, so the lowest VillainStatus comes first.
					return k1.VillainStatus.CompareTo(k2.VillainStatus);
				});
				
				sortText.text = StringManager.instance.GetString("FRIENDLIST_SORT_VILLAIN");
				break;
			}
			case FRIENDLIST_SORT_TYPE.NAME:
			{
				friendListRes.FRIEND_INFO.Sort(delegate(FRIEND_INFO k1, FRIEND_INFO k2)
				{
					// Names are compared in ascending order.
					return k1.PlayerNM.CompareTo(k2.PlayerNM);
				});
				
				sortText.text = StringManager.instance.GetString("FRIENDLIST_SORT_NAME");
				break;
			}
			case FRIENDLIST_SORT_TYPE.RAID:
			{
				// Uses the same highest-level-first order as LEVEL; only the label differs.
				friendListRes.FRIEND_INFO.Sort(delegate(FRIEND_INFO k1, FRIEND_INFO k2)
				{
					return k2.lvl.CompareTo(k1.lvl);
				});
				sortText.text = StringManager.instance.GetString("FRIENDLIST_SORT_RAID");
				break;
			}
			case FRIENDLIST_SORT_TYPE.COOPERATION:
			{
				// Rebuilds the list bucket by bucket, in COOP_stat order 2, 3, 4, 1, 0, keeping
				// each bucket's previous relative order. For example, states [0, 2, 1, 2] become
				// [2, 2, 1, 0]. Entries with any other COOP_stat value are not added back.
				FRIEND_INFO[] friends = new FRIEND_INFO[friendListRes.FRIEND_INFO.Count];
				friendListRes.FRIEND_INFO.CopyTo(friends);
				friendListRes.FRIEND_INFO.Clear();
				
				for(int i = 0; i < friends.Length; i++)
				{
					if(friends[i].COOP_stat == 2)
					{
						friendListRes.FRIEND_INFO.Add(friends[i]);
					}
				}
				
				for(int i = 0; i < friends.Length; i++)
				{
					if(friends[i].COOP_stat == 3)
					{
						friendListRes.FRIEND_INFO.Add(friends[i]);
					}
				}
				
				for(int i = 0; i < friends.Length; i++)
				{
					if(friends[i].COOP_stat == 4)
					{
						friendListRes.FRIEND_INFO.Add(friends[i]);
					}
				}
				
				for(int i = 0; i < friends.Length; i++)
				{
					if(friends[i].COOP_stat == 1)
					{
						friendListRes.FRIEND_INFO.Add(friends[i]);
					}
				}
				
				for(int i = 0; i < friends.Length; i++)
				{
					if(friends[i].COOP_stat == 0)
					{
						friendListRes.FRIEND_INFO.Add(friends[i]);
					}
				}
				
				friends = null;
				
				sortText.text = StringManager.instance.GetString("FRIENDLIST_SORT_COOPERATION");
				break;
			}
		}
		
		// The player row is built from PLAYER_INFO[0], with co-op fields from MyPlayerInfo.
		// FriendID is not set here. UpdateListItem treats a row whose FriendID equals 0 as the
		// player row.
		FRIEND_INFO playerInfo = new FRIEND_INFO();
		playerInfo.snsID = friendListRes.PLAYER_INFO[0].snsID;
		playerInfo.lvl = friendListRes.PLAYER_INFO[0].lvl;
		playerInfo.PlayerNM = friendListRes.PLAYER_INFO[0].PlayerNM;
		playerInfo.LandmarkLvl = friendListRes.PLAYER_INFO[0].LandmarkLvl;
		playerInfo.COOP_stat = MyPlayerInfo.playerInfo.COOP_Stat;
		playerInfo.COOP_CD = MyPlayerInfo.playerInfo.COOP_CD;
		
		// A locally saved profile picture is used as a file URL when it exists. Otherwise PicURL
		// is left unset.
		if(System.IO.File.Exists(ProfileScript_NGUI.myPictureUrl))
		{
			playerInfo.PicURL = "file://"+ProfileScript_NGUI.myPictureUrl;
		}
		
		{
			// Rows are rebuilt from scratch, so indices shift after every sort and must be read
			// again before use.
			friendListArr.Clear();
			friendListArr.Add(playerInfo);
			
			for(int i = 0; i < friendListRes.FRIEND_INFO.Count; i++)
			{
				friendListArr.Add(friendListRes.FRIEND_INFO[i]);
			}
			// Integer division gives the ceiling over all rows, player included. For example, 12
			// rows give 1 page and 13 give 2.
			iPageMax = (friendListArr.Count - 1) / FRIEND_COUNT_PER_PAGE + 1;
			
			// A re-sort triggered by the sort button redraws without forcing picture downloads.
			if(bSelectSort)
			{
				bSelectSort = false;
				ShowFriendList(false);
			}
			else
			{
				ShowFriendList(true);	
			}
		}
	}
	
	private void SetPage(int currentPage)
	{
	}
	
	private void SelectArrowLeft()
	{
		// Keeps the page index within 0 to iPageMax - 1. The index lives on MainUIScript_NGUI, so
		// it survives the panel being reopened.
		if(MainUIScript_NGUI.instance.iFriendListCurrentPage > 0)
		{
			SetPage(--MainUIScript_NGUI.instance.iFriendListCurrentPage);
		}
	}
	
	private void SelectArrowRight()
	{
		if(MainUIScript_NGUI.instance.iFriendListCurrentPage < iPageMax-1)
		{
			SetPage(++MainUIScript_NGUI.instance.iFriendListCurrentPage);
		}
	}
	
	private void SelectViral()
	{
		PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("STR103"), StringManager.instance.GetString("STR104"));
		// SendViral runs when the popup's first button is pressed.
		PopupManager.instance.SelectPopupButton0Event += SendViral;
	}

	private void SendViral()
	{
		MainUIScript_NGUI.instance.CheckQuestProgress(QUEST_LISTS.QA24_INVITE);
		// Counts toward the invite quest, then sends an invite message with the saved login ID and
		// a link chosen by market type.
		AndroidManager.Instance.SendKakaoTalk(PlayerPrefs.GetString(SAVEKEY.LOGIN_ID), AssetBundleManager.GetKakaoTalkURL(PatchVersion.marketType));
	}
	
	private void SetFriendRequestPanelCount()
	{
		// The badge counts pending invites plus gifts. For example, 120 shows "99+", 5 shows "5",
		// and 0 hides both the label and its sprite.
		int friendRequestCount = friendListRes.INVITE_INFO.Count + friendListRes.GIFT_INFO.Count;
		
		if( friendRequestCount > 0)
		{
			string countText = "0";
			if( friendRequestCount > 99 )
			{
				countText = "99+";
			}
			else
			{
				countText = friendRequestCount.ToString();
			}
			
			MailCount.text = countText;
			
			MailCount.gameObject.SetActive(true);
			numberSprite.gameObject.SetActive(true);
		}
		else
		{
			MailCount.gameObject.SetActive(false);
			numberSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Handler for every row button, wired in UpdateListItem. The row index is read from the parent
	/// object's name, and clicks from objects not under a UIDragPanelContents are ignored.
	/// </summary>
	private void SelectFriendListScrollList(GameObject GO)
	{
		int index = 0;
		if(GO.transform.parent.GetComponent<UIDragPanelContents>() != null)
		{
			iScrollListIndex = int.Parse(GO.transform.parent.name);
			index = iScrollListIndex;
		}
		else
		{
			return;
		}
		
		if(friendListStats == FRIENDLIST_STATUS.LIST)
		{
			// Tapping row 0, the player's own row, acts as the home button.
			if(index != 0)
			{
				FRIEND_INFO curFriendInfo = friendListArr[ index ];
				
				// A visit starts only when not already in the friend scene, or when a different
				// friend is being shown. Re-tapping the friend already on screen just restores the
				// button alpha.
				if(SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE 
					|| FriendPlayerInfo.playerID != curFriendInfo.FriendID )
				{
					// On entering a friend scene from another scene, the player's pets are copied
					// entry by entry into FriendPlayerInfo.pet.
					if(SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE)
					{
						FriendPlayerInfo.pet.Clear();
						Dictionary<int, PET_INFO>.Enumerator enumer = MyPlayerInfo.pet.GetEnumerator();
						for(int i = 0; i < MyPlayerInfo.pet.Count; ++i)
						{
							enumer.MoveNext();
							FriendPlayerInfo.pet.Add(enumer.Current.Key, enumer.Current.Value);
						}
					}
					
					// The selected friend, the player ID and the villain state are set before
					// ReloadLevel, so the reloaded scene can read them.
					MainUIScript_NGUI.instance.SelectFriendInfo = curFriendInfo;
					MainUIScript_NGUI.instance.ReSetProfileImage();
					FriendPlayerInfo.playerID = curFriendInfo.FriendID;
					FriendPlayerInfo.villainCreateState = (VillainCreateState)curFriendInfo.VillainStatus;
					MainUIScript_NGUI.instance.bChangeMapFriend = true;
					SceneManager.instance.ReloadLevel(SCENE_STATUS.FRIEND_SCENE);
					WorldUIScript.instance.Reset();
					LoadingManager.instance.ShowLoading(LOADINGTYPE.VISIT);
					friendListArrSelectIndex = index;
					
					Resources.UnloadUnusedAssets();
				}
				else if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
				{
					MainUIScript_NGUI.instance.FriendButtonAlpha(1.0f);	
				}
				UIManagerScript.instance.HidePanel(UI_PANEL.FRIENDLIST_PANEL);
			}
			else
			{
				SelectHomeBtn();
			}
		}
		else if(friendListStats == FRIENDLIST_STATUS.DELETE)
		{
			FRIEND_INFO curFriendInfo = friendListArr[ index ];
			// Row 0 and rows whose FriendID is 11 cannot be deleted. UpdateListItem hides their
			// button in delete mode.
			if(curFriendInfo.FriendID != 11 && index != 0)
			{
				MainUIScript_NGUI.instance.SelectFriendInfo = curFriendInfo;
				PopupManager.instance.ShowPopup(POPUP.TYPE1, StringManager.instance.GetString("FRIEND_DELETE"),
					StringManager.instance.GetString("FRIEND_DELETE_MSG", "Lv " + curFriendInfo.lvl.ToString() +" " + curFriendInfo.PlayerNM.ToString()),
					StringManager.instance.GetString("PopupDeleteButton0"), StringManager.instance.GetString("PopupDeleteButton1"));
				// SelectDeleteOK runs on confirm and uses iScrollListIndex as it stands at that
				// moment.
				PopupManager.instance.SelectPopupButton0Event += SelectDeleteOK;
			}
		}
		else if(friendListStats == FRIENDLIST_STATUS.GIFT)
		{
			FRIEND_INFO curFriendInfo = friendListArr[ index ];
			// The same rows are excluded from gifting as from deletion.
			if(curFriendInfo.FriendID != 11 && index != 0)
			{
				MainUIScript_NGUI.instance.SelectFriendInfo = curFriendInfo;
				UIManagerScript.instance.ShowPanel(UI_PANEL.GIFT_PANEL, false);
			}
		}
	}
	
	private void SelectFriendInvite()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.FINDFRIENDS_PANEL, false);
	}

	private void SelectMailBox()
	{
		// Does nothing while NetworkManager reports a pending event check.
		if(NetworkManager.instance.CheckArrEvent()) return;
		UIManagerScript.instance.ShowPanel(UI_PANEL.MAILBOX_PANEL, false);
	}
	
	private void SelectHomeBtn()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.FRIENDLIST_PANEL);
		// The player's own scene is reloaded only if a friend's map was entered. Otherwise the
		// panel is simply hidden.
		if(MainUIScript_NGUI.instance.bChangeMapFriend)
		{
			MainUIScript_NGUI.instance.ReSetProfileImage();
			MainUIScript_NGUI.instance.bChangeMapFriend = false;
			SceneManager.instance.ReloadLevel(SCENE_STATUS.MY_SCENE);
			WorldUIScript.instance.Reset();
			LoadingManager.instance.ShowLoading(LOADINGTYPE.VISIT);
		}
	}
	
	private void SelectGuestBook()
	{
		if(NetworkManager.instance.CheckArrEvent()) return;
		UIManagerScript.instance.ShowPanel(UI_PANEL.GUESTBOOK_PANEL, false);
	}
	
	private void SelectCafe()
	{
		// Only the two listed countries open a link. For every other country this does nothing.
		if(PatchVersion.countryType == CountryType.USA)
		{
			Application.OpenURL(URL_TABLE.alraro_cafe);
		}
		else if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			Application.OpenURL(AssetBundleManager.GetKakaoTalkURL(PatchVersion.marketType));
		}
	}
	
	private void SelectFriendList()
	{
		friendListStats = FRIENDLIST_STATUS.LIST;
		ShowFriendList(false);
	}
	
	private void SelectFriendDelete()
	{
		friendListStats = FRIENDLIST_STATUS.DELETE;
		ShowFriendList(false);
	}
	
	private void SelectDeleteOK()
	{
		// Reads the tapped row at confirm time. The coroutine reads the same index again when the
		// reply arrives.
		FRIEND_INFO curFriendInfo = friendListArr[ iScrollListIndex ];
		
		Friend_Delete_Req req = new Friend_Delete_Req();
		req.playerID = curFriendInfo.FriendID;
		StartCoroutine("FriendDeleteReq", req);
	}
	
	private IEnumerator FriendDeleteReq(Friend_Delete_Req friendDeleteReq)
	{
		#region
		// The request is serialized with Newtonsoft.Json, while the reply is parsed with
		// JsonExSerializer.
		string reqStr = Newtonsoft.Json.JsonConvert.SerializeObject(friendDeleteReq);
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		
		var encoding = System.Text.Encoding.UTF8;
		byte[] result = encoding.GetBytes(reqStr);

		WWWManager.instance.SetMD5ChecksumHeaders(result);
		WWW www = new WWW(URL_TABLE.friend_delete, result, WWWManager.instance.headers);
		
		float fDelayTime = 0;
		while (!www.isDone && www.error == null && fDelayTime < 10.0f)
		{
		    fDelayTime += Time.deltaTime;
		    yield return 0;
		}
		
		if(www.error == null)
		{
			if( fDelayTime < 10.0f )
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				JsonExSerializer.Serializer webData = new Serializer(typeof(RES_BASE));
				RES_BASE res = (RES_BASE)webData.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == 0)
					{
						// Removes the object from the cache by reference and the row by index,
						// then recomputes the page count. The badge is refreshed as well.
						int ScrollListIndex = iScrollListIndex;
						friendListRes.FRIEND_INFO.Remove(friendListArr[ ScrollListIndex ]);
						friendListArr.RemoveAt( ScrollListIndex );
						iPageMax = (friendListArr.Count - 1) / FRIEND_COUNT_PER_PAGE + 1;
						
						SetFriendRequestPanelCount();
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NEED_VERSIONUP);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.SERVER_CHECK);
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
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NO_XML, www.error);
			
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log ("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					Debug.Log ("ALRARO === Key : "+enumer.Current.Key+" : value : "+enumer.Current.Value);
				}
			}
		}
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		// The list is redrawn on every path, including failures, so the shown count matches
		// friendListArr.
		ShowFriendList(true);
		#endregion
	}
	#region giftGetListReq
	/// <summary>
	/// Mailbox-only refresh. On success it replaces the cached gift and invite lists with the
	/// server's arrays and flags Update to redraw the badge.
	/// </summary>
	private IEnumerator giftGetListReq()
	{
		string reqStr = "{}";
		
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + reqStr);
		}
		
		var encoding = System.Text.Encoding.UTF8;
		byte[] result = encoding.GetBytes(reqStr);

		WWWManager.instance.SetMD5ChecksumHeaders(result);
		WWW www = new WWW(URL_TABLE.gift_getlist, result, WWWManager.instance.headers);
		
		float fDelayTime = 0;
		while (!www.isDone && www.error == null && fDelayTime < 10.0f)
		{
		    fDelayTime += Time.deltaTime;
		    yield return 0;
		}
		
		if(www.error == null)
		{
			if( fDelayTime < 10.0f )
			{
				if(BuildVersion.ISVERSION(256))
				{
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				JsonExSerializer.Serializer webData = new Serializer(typeof(GiftGetListRes));
				GiftGetListRes res = (GiftGetListRes)webData.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == 0)
					{
						friendListRes.GIFT_INFO.Clear();
						for(int i = 0; i < res.GIFT_INFO.Length; i++)
						{
							friendListRes.GIFT_INFO.Add(res.GIFT_INFO[i]);
						}
						friendListRes.INVITE_INFO.Clear();
						for(int i = 0; i < res.INVITE_INFO.Length; i++)
						{
							friendListRes.INVITE_INFO.Add(res.INVITE_INFO[i]);
						}
						
						// The badge is redrawn on the next Update instead of from inside the
						// coroutine.
						bCountCheck = true;
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NEED_VERSIONUP);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.SERVER_CHECK);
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
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUPBOX_ERROR_TYPE.NO_XML, www.error);
			
			if(BuildVersion.ISVERSION(256))
			{
				Debug.Log ("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					Debug.Log ("ALRARO === Key : "+enumer.Current.Key+" : value : "+enumer.Current.Value);
				}
			}
		}
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}
	#endregion
	
	public static void UpdateFriendRaidTime()
	{
		#region Update 1 sec
		// Each call subtracts one from raid_remainSec on every row, the player row included.
		// Nothing here stops the value at zero.
		for(int i = 0; i < friendListArr.Count; i++)
		{
			--friendListArr[i].raid_remainSec;
		}
		#endregion
	}
	
	private void SelectFriendGift()
	{
		friendListStats = FRIENDLIST_STATUS.GIFT;
		ShowFriendList(false);
	}

	/// <summary>
	/// Set by SelectSort so that SortPage redraws without forcing picture downloads, then reset by
	/// SortPage.
	/// </summary>
	private bool bSelectSort = false;
	private void SelectSort()
	{
		bSelectSort = true;
		friendListStats = FRIENDLIST_STATUS.LIST;
		
		// Cycles LEVEL, VILLAIN, VISIT, NAME, then wraps at MAX back to LEVEL. For example, NAME
		// (3) plus one gives MAX (4), which becomes LEVEL. RAID and COOPERATION are numbered above
		// MAX, so this button never selects them.
		++MainUIScript_NGUI.instance.curFriendListSortType_NGUI;
		if(MainUIScript_NGUI.instance.curFriendListSortType_NGUI == FRIENDLIST_SORT_TYPE.MAX)
		{
			MainUIScript_NGUI.instance.curFriendListSortType_NGUI = FRIENDLIST_SORT_TYPE.LEVEL;
		}
		SortPage(MainUIScript_NGUI.instance.curFriendListSortType_NGUI);
	}
	
	//scrollList
	private UIListItem item;
	/// <summary>
	/// Rebuilds the recycled scroll list. The callback fills one item from friendListArr each time
	/// it binds an item to a row. isFlag forces picture downloads regardless of mode.
	/// </summary>
	private void UpdateListItem(bool isFlag)
	{
		int PLAYERINFO_ID = 0;
		
		dragPanel.Init(friendListArr.Count, delegate(UIListItem item, int index)
		{
			// The item's name is set to its row index, which SelectFriendListScrollList parses to
			// find the row that was tapped.
			item.Target.name = item.Index.ToString();	
			
			FRIEND_INFO friendInfo = friendListArr[item.Index];
			
			// Every indicator is hidden first, because recycled items keep the state of the row
			// they last showed.
			item.Target.transform.FindChild("Raid").gameObject.SetActive(false);
			item.Target.transform.FindChild("Monster").gameObject.SetActive(false);
			item.Target.transform.FindChild("Cooper").gameObject.SetActive(false);
			item.Target.transform.FindChild("Alarm").gameObject.SetActive(false);
			
			// Shows the co-op marker only for COOP_stat 2, the state that COOPERATION sorting
			// places first.
			if(friendInfo.COOP_stat == 2)
			{
				item.Target.transform.FindChild("Cooper").gameObject.SetActive(true);
			}
			
			if(friendInfo.raid_stat == 2)
			{
				item.Target.transform.FindChild("Raid").gameObject.SetActive(true);
			}
			
			if(friendInfo.VillainStatus == 0)
			{
				item.Target.transform.FindChild("Monster").gameObject.SetActive(true);
			}
			
			T_Raid raidinfo = DB.instance.GetT_Raid("10001");
			
			UILabel txt_level = item.Target.transform.FindChild("Level").GetComponent<UILabel>();
			txt_level.text = "LV." + friendInfo.lvl.ToString() + " " + friendInfo.PlayerNM;
			
			UILabel txt_landmarkLevel = item.Target.transform.FindChild("LandmarkLevel").GetComponent<UILabel>();
			txt_landmarkLevel.text = "(" + StringManager.instance.GetString("FRIENDLIST_LANDMARK") + friendInfo.LandmarkLvl +")";
			
			// Pictures are downloaded when forced, or in LIST or DELETE mode. In GIFT mode without
			// isFlag, an item keeps whatever texture it already had.
			if(isFlag || friendListStats == FRIENDLIST_STATUS.LIST )
			{
				UITexture texPicture = item.Target.transform.FindChild("Picture").GetComponent<UITexture>();
				IMAGE_DOWNLOAD cImgDowMessage = new IMAGE_DOWNLOAD();
				cImgDowMessage.tex = texPicture;
				cImgDowMessage.url = friendInfo.PicURL;
				NetworkManager.instance.ImageDownload(cImgDowMessage);
			}
			else if(isFlag || friendListStats == FRIENDLIST_STATUS.DELETE ) 
			{
				UITexture texPicture = item.Target.transform.FindChild("Picture").GetComponent<UITexture>();
				IMAGE_DOWNLOAD cImgDowMessage = new IMAGE_DOWNLOAD();
				cImgDowMessage.tex = texPicture;
				cImgDowMessage.url = friendInfo.PicURL;
				NetworkManager.instance.ImageDownload(cImgDowMessage);
			}
			
			// Routes the row button back to this component's selection handler by method name.
			item.Target.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = this.gameObject;
			item.Target.transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "SelectFriendListScrollList";
			
			if(friendListStats == FRIENDLIST_STATUS.DELETE )
			{
				// In delete mode, the player row and rows with FriendID 11 get neither the delete
				// button nor the alarm text.
				if(friendInfo.FriendID == 11 || friendInfo.FriendID == PLAYERINFO_ID)
				{
					item.Target.transform.FindChild("Button").gameObject.SetActive(false);
					item.Target.transform.FindChild("Alarm").gameObject.SetActive(false);
				}
				else
				{
					item.Target.transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("FRIENDLIST_DELETE1");
					item.Target.transform.FindChild("Alarm").GetComponent<UILabel>().text = StringManager.instance.GetString("FRIENDLIST_DELETE2");
					item.Target.transform.FindChild("Button").gameObject.SetActive(true);
					item.Target.transform.FindChild("Alarm").gameObject.SetActive(true);
				}
			}
			else if(friendListStats == FRIENDLIST_STATUS.LIST )
			{
				item.Target.transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("GUESTBOOK_VISIT");
				// In list mode only the player row hides its visit button.
				if(friendInfo.FriendID == PLAYERINFO_ID)
				{
					item.Target.transform.FindChild("Button").gameObject.SetActive(false);
				}
				else
				{
					item.Target.transform.FindChild("Button").gameObject.SetActive(true);
				}
			}
			else if(friendListStats == FRIENDLIST_STATUS.GIFT )
			{
				item.Target.transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("FRIENDLIST_GIFT");
			}
		});

		grid.Reposition();
		dragPanel.ResetPosition();
		
		// Dragging is enabled only when there are more than four rows.
		if(friendListArr.Count > 4)
		{
			dragPanel.enabled = true;
		}
		else
		{
			dragPanel.enabled = false;
		}
	}

	/// <summary>
	/// MAX is the wrap point for SelectSort's cycle. RAID and COOPERATION come after it and can
	/// only be set directly on MainUIScript_NGUI.
	/// </summary>
	public enum FRIENDLIST_SORT_TYPE
	{
		LEVEL = 0,
		VILLAIN = 1,
		VISIT = 2,
		NAME = 3,
		MAX = 4,
		RAID = 5,
		COOPERATION = 6,
	}

	/// <summary>
	/// Modes for the panel: LIST visits a friend, DELETE confirms removal, and GIFT opens the gift
	/// panel. NONE is not used in this class.
	/// </summary>
	public enum FRIENDLIST_STATUS
	{
		NONE = 0,
		LIST = 1,
		DELETE = 2,
		GIFT = 3,
	}
}
