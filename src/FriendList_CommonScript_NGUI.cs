/*
 * Fetches the player's friend list from the server, filters and sorts it, and shows it ten per
 * page in an NGUI panel where friends can be ticked and invited to a cooperation or a raid. Start
 * resets the slots and launches the FriendReceivedReq coroutine. On success that coroutine fills
 * the static friendListArr, sets the page counters and calls UpdateFrinedListPanel. The arrow
 * handlers move curPage and redraw. SelectHelp reads the ticked slots, builds an invite request
 * for the mode in MainUIScript_NGUI.instance.curFriendListComStatus, drops the invited friends
 * from the list and redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using UnityEngine;

public class FriendList_CommonScript_NGUI : MonoBehaviour
{
	/// <summary>
	/// Only COOPERATION and RAID have an effect here; FriendReceivedReq and SelectHelp do nothing
	/// in the INIT or NONE modes.
	/// </summary>
	public enum FRIENDLIST_COM_STATUS
	{
		INIT = -1,
		NONE,
		COOPERATION,
		RAID
	}

	/// <summary>
	/// Loops and the slot array use the literal 10 rather than this constant, so they must be
	/// changed together with it.
	/// </summary>
	private const int FRIEND_LIST_MAX = 10;

	public UIPanel friendListPanel;

	/// <summary>
	/// UpdateFrinedListPanel expects each slot to carry a UIToggle and children named "Sprite"
	/// (UITexture), "Level" and "Name" (UILabel).
	/// </summary>
	public GameObject[] friendSlot = new GameObject[10];

	public UILabel pageText;

	public UILabel titleText;

	public UILabel btnText;

	/// <summary>
	/// The list is static, so every instance shares it and it outlives the panel. FriendReceivedReq
	/// replaces its contents and SelectHelp removes entries from it.
	/// </summary>
	public static List<FRIEND_INFO> friendListArr = new List<FRIEND_INFO>();

	/// <summary>
	/// Both page counters stay 0 until a successful response arrives, so the page label first reads
	/// "0/0".
	/// </summary>
	private int maxPage;

	private int curPage;

	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI(this.friendListPanel, Variable.GetVector3(0f, 0f, 2000f));
		this.InitFriendListPanel();
		this.ShowFriendList();
	}

	/// <summary>
	/// Hides all ten slots first, so that after a redraw any slot past the end of the list stays
	/// hidden.
	/// </summary>
	private void InitFriendListPanel()
	{
		for (int i = 0; i < 10; i++)
		{
			this.friendSlot[i].gameObject.SetActive(false);
		}
		this.titleText.text = StringManager.instance.GetString("FRIENDLIST_COMMON_STR1");
		this.btnText.text = StringManager.instance.GetString("FRIENDLIST_COMMON_STR2");
		this.pageText.text = this.curPage.ToString() + "/" + this.maxPage.ToString();
	}

	private void ShowFriendList()
	{
		// The coroutine is started by its name, as a string.
		base.StartCoroutine("FriendReceivedReq");
	}

	/// <summary>
	/// Posts an empty JSON object with MD5 checksum headers, then waits frame by frame until the
	/// request is done, fails, or 10 seconds of accumulated frame time pass. Each outcome leads to
	/// the shared cleanup at the end.
	/// </summary>
	private IEnumerator FriendReceivedReq()
	{
		string reqStr = "{}";
		if (BuildVersion.ISVERSION(256))
		{
			Debug.Log(string.Concat(new object[]
			{
				"ALRARO === ",
				MethodBase.GetCurrentMethod().DeclaringType,
				" Send : ",
				reqStr
			}));
		}
		Encoding encoding = Encoding.UTF8;
		byte[] mess = encoding.GetBytes(reqStr);
		WWWManager.instance.SetMD5ChecksumHeaders(mess);
		WWW www = new WWW(URL_TABLE.friend_getlist, mess, WWWManager.instance.headers);
		float delayTime = 0f;
		// Timeout time is the sum of Time.deltaTime, which is scaled game time, not wall-clock
		// time.
		while (!www.isDone && www.error == null && delayTime < 10f)
		{
			delayTime += Time.deltaTime;
			yield return 0;
		}
		if (www.error == null)
		{
			if (delayTime < 10f)
			{
				if (BuildVersion.ISVERSION(256))
				{
					Debug.Log(string.Concat(new object[]
					{
						"ALRARO === ",
						MethodBase.GetCurrentMethod().DeclaringType,
						" Receive : ",
						www.text
					}));
				}
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(Friend_List_Res));
				Friend_List_Res friendListRes = (Friend_List_Res)serializer.Deserialize(www.text);
				// The response is parsed before the checksum is checked; if the checksum does not
				// match, nothing is shown and only the cleanup runs.
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if (friendListRes.result == 0)
					{
						if (MainUIScript_NGUI.instance.curFriendListComStatus == FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.COOPERATION)
						{
							// Comparing k2 to k1 sorts by visitCount in descending order, so
							// counts 3, 7, 5 become 7, 5, 3.
							friendListRes.FRIEND_INFO.Sort((FRIEND_INFO k1, FRIEND_INFO k2) => k2.visitCount.CompareTo(k1.visitCount));
							FriendList_CommonScript_NGUI.friendListArr.Clear();
							for (int i = 0; i < friendListRes.FRIEND_INFO.Count; i++)
							{
								// Skips the entry with FriendID 11 and anyone CooperationManager
								// already reports as invited.
								if (friendListRes.FRIEND_INFO[i].FriendID != 11 && !CooperationManager.instance.IsInvitePlayer(friendListRes.FRIEND_INFO[i].FriendID))
								{
									FriendList_CommonScript_NGUI.friendListArr.Add(friendListRes.FRIEND_INFO[i]);
								}
							}
							this.curPage = 1;
							// Integer division: 0 friends gives 1 page, 9 gives 1, and 23 gives 3.
							this.maxPage = 1 + FriendList_CommonScript_NGUI.friendListArr.Count / 10;
							this.UpdateFrinedListPanel();
						}
						else if (MainUIScript_NGUI.instance.curFriendListComStatus == FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.RAID)
						{
							friendListRes.FRIEND_INFO.Sort((FRIEND_INFO k1, FRIEND_INFO k2) => k2.visitCount.CompareTo(k1.visitCount));
							FriendList_CommonScript_NGUI.friendListArr.Clear();
							for (int i = 0; i < friendListRes.FRIEND_INFO.Count; i++)
							{
								// Same filter as the cooperation branch, but the invite check goes
								// through RaidManager.
								if (friendListRes.FRIEND_INFO[i].FriendID != 11 && !RaidManager.instance.IsInvitePlayer(friendListRes.FRIEND_INFO[i].FriendID))
								{
									FriendList_CommonScript_NGUI.friendListArr.Add(friendListRes.FRIEND_INFO[i]);
								}
							}
							this.curPage = 1;
							this.maxPage = 1 + FriendList_CommonScript_NGUI.friendListArr.Count / 10;
							this.UpdateFrinedListPanel();
						}
					}
					else if (friendListRes.result == 1)
					{
						PopupManager.instance.ShowPopup(POPUP_TYPE.POPUP_ERROR_NOT_EXIST_INFO);
					}
					else if (friendListRes.result == 3)
					{
						PopupManager.instance.ShowPopup(POPUP_TYPE.POPUP_ERROR_PARAMETER);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(friendListRes.result);
						if (BuildVersion.ISVERSION(256))
						{
							Debug.Log(string.Concat(new object[]
							{
								"[E]Error : GameServerError[E]",
								MethodBase.GetCurrentMethod().DeclaringType,
								"[E]CODE : ",
								friendListRes.result
							}));
						}
					}
				}
			}
			else
			{
				// On timeout the panel is closed and the error is reported, then yielding the
				// request waits for it to finish before it is disposed.
				this.SelectClose();
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			// A transport error marks the game offline and shows a popup that returns to the title
			// screen, passing the error text.
			this.SelectClose();
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP_TYPE.POPUP_ERROR_GOTO_TITLE, www.error);
			if (BuildVersion.ISVERSION(256))
			{
				Debug.Log(string.Concat(new object[]
				{
					"ALRARO === [E]Error : www.error[E]",
					MethodBase.GetCurrentMethod().DeclaringType,
					" : ",
					www.error
				}));
				// Debug-only dump of the response headers, advancing the enumerator once per
				// header.
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for (int i = 0; i < www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		// Every path that reaches this point disposes the request and clears the timeout flag.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		yield break;
	}

	/// <summary>
	/// Slot i shows list entry (curPage-1)*10+i, so slot 3 on page 2 shows index 13. Filling stops
	/// at the first index past the end. Each shown slot is unticked, given the default picture, and
	/// queued for a download of the friend's picture into that same texture.
	/// </summary>
	private void UpdateFrinedListPanel()
	{
		this.InitFriendListPanel();
		for (int i = 0; i < 10; i++)
		{
			int index = (this.curPage - 1) * 10 + i;
			if (index >= FriendList_CommonScript_NGUI.friendListArr.Count)
			{
				break;
			}
			this.friendSlot[i].gameObject.SetActive(true);
			UITexture pictureTexture = this.friendSlot[i].transform.FindChild("Sprite").GetComponent<UITexture>();
			UIToggle selectToggle = this.friendSlot[i].GetComponent<UIToggle>();
			UILabel levelLabel = this.friendSlot[i].transform.FindChild("Level").GetComponent<UILabel>();
			UILabel nameLabel = this.friendSlot[i].transform.FindChild("Name").GetComponent<UILabel>();
			pictureTexture.mainTexture = MainUIScript_NGUI.instance.GetDefaultImage();
			IMAGE_DOWNLOAD imageDownload = new IMAGE_DOWNLOAD();
			imageDownload.tex = pictureTexture;
			imageDownload.url = FriendList_CommonScript_NGUI.friendListArr[index].PicURL;
			NetworkManager.instance.ImageDownload(imageDownload);
			selectToggle.value = false;
			levelLabel.text = FriendList_CommonScript_NGUI.friendListArr[index].lvl.ToString();
			nameLabel.text = FriendList_CommonScript_NGUI.friendListArr[index].PlayerNM;
		}
	}

	private void SelectFriend(int index)
	{
	}

	private void SelectArrowRight()
	{
		// The right arrow stops at maxPage.
		if (this.curPage >= this.maxPage)
		{
			return;
		}
		this.curPage++;
		this.UpdateFrinedListPanel();
	}

	private void SelectArrowLeft()
	{
		// The left arrow stops at page 1.
		if (this.curPage == 1)
		{
			return;
		}
		this.curPage--;
		this.UpdateFrinedListPanel();
	}

	/// <summary>
	/// Does nothing on an empty list. Ticked slots are mapped back to list indices with the same
	/// formula UpdateFrinedListPanel uses, so this must run before the list changes. If nothing is
	/// ticked, no request is sent.
	/// </summary>
	private void SelectHelp()
	{
		if (FriendList_CommonScript_NGUI.friendListArr.Count == 0)
		{
			return;
		}
		if (MainUIScript_NGUI.instance.curFriendListComStatus == FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.COOPERATION)
		{
			// The cooperation comes from SelectData cast to T_Cooperation; int.Parse throws if
			// KeyIndex is not numeric.
			T_Cooperation cooperation = (T_Cooperation)MainUIScript_NGUI.instance.SelectData;
			COOP_MANAGE_REQ coopManageReq = new COOP_MANAGE_REQ();
			coopManageReq.action = "invite";
			coopManageReq.COOP_CD = int.Parse(cooperation.KeyIndex);
			coopManageReq.playerNM = MyPlayerInfo.playerInfo.PlayerNM;
			coopManageReq.playerlvl = MyPlayerInfo.playerInfo.lvl;
			// This starts as the first friend's name and is then overwritten by each ticked slot
			// in slot order, so the last ticked friend's name is what gets sent.
			coopManageReq.coopOwnerNM = FriendList_CommonScript_NGUI.friendListArr[0].PlayerNM;
			List<int> inviteIDs = new List<int>();
			for (int i = 0; i < 10; i++)
			{
				int index = (this.curPage - 1) * 10 + i;
				if (this.friendSlot[i].gameObject.activeSelf)
				{
					UIToggle selectToggle = this.friendSlot[i].GetComponent<UIToggle>();
					if (selectToggle.value)
					{
						inviteIDs.Add(FriendList_CommonScript_NGUI.friendListArr[index].FriendID);
						coopManageReq.coopOwnerNM = FriendList_CommonScript_NGUI.friendListArr[index].PlayerNM;
					}
				}
			}
			if (inviteIDs.Count == 0)
			{
				return;
			}
			coopManageReq.playerIDs = new int[inviteIDs.Count];
			for (int i = 0; i < inviteIDs.Count; i++)
			{
				coopManageReq.playerIDs[i] = inviteIDs[i];
				// Removes only the first entry with each invited ID. The loop breaks right after
				// RemoveAt, so the index shift from the removal never matters.
				for (int j = 0; j < FriendList_CommonScript_NGUI.friendListArr.Count; j++)
				{
					if (FriendList_CommonScript_NGUI.friendListArr[j].FriendID == inviteIDs[i])
					{
						FriendList_CommonScript_NGUI.friendListArr.RemoveAt(j);
						break;
					}
				}
			}
			// The redraw happens before the request is sent, so invited friends disappear at once.
			// curPage is left unchanged.
			this.UpdateFrinedListPanel();
			CooperationManager.instance.CooprationInviteReq(coopManageReq);
		}
		else if (MainUIScript_NGUI.instance.curFriendListComStatus == FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.RAID)
		{
			// The raid code comes from the stored raid response and is looked up in DB; its
			// KeyIndex is parsed the same way as in the cooperation branch.
			T_Raid raid = DB.instance.GetT_Raid(MyPlayerInfo.raidManageRes.data.raid_CD.ToString());
			RAID_MANAGE_REQ raidManageReq = new RAID_MANAGE_REQ();
			raidManageReq.action = "invite";
			raidManageReq.raid_CD = int.Parse(raid.KeyIndex);
			raidManageReq.playerNM = MyPlayerInfo.playerInfo.PlayerNM;
			raidManageReq.playerlvl = MyPlayerInfo.playerInfo.lvl;
			// As in the cooperation branch, the last ticked friend's name ends up in this field.
			raidManageReq.ownerNM = FriendList_CommonScript_NGUI.friendListArr[0].PlayerNM;
			List<int> raidInviteIDs = new List<int>();
			for (int i = 0; i < 10; i++)
			{
				int index = (this.curPage - 1) * 10 + i;
				if (this.friendSlot[i].gameObject.activeSelf)
				{
					UIToggle selectToggle = this.friendSlot[i].GetComponent<UIToggle>();
					if (selectToggle.value)
					{
						raidInviteIDs.Add(FriendList_CommonScript_NGUI.friendListArr[index].FriendID);
						raidManageReq.ownerNM = FriendList_CommonScript_NGUI.friendListArr[index].PlayerNM;
					}
				}
			}
			if (raidInviteIDs.Count == 0)
			{
				return;
			}
			raidManageReq.playerIDs = new int[raidInviteIDs.Count];
			for (int i = 0; i < raidInviteIDs.Count; i++)
			{
				raidManageReq.playerIDs[i] = raidInviteIDs[i];
				for (int j = 0; j < FriendList_CommonScript_NGUI.friendListArr.Count; j++)
				{
					if (FriendList_CommonScript_NGUI.friendListArr[j].FriendID == raidInviteIDs[i])
					{
						FriendList_CommonScript_NGUI.friendListArr.RemoveAt(j);
						break;
					}
				}
			}
			this.UpdateFrinedListPanel();
			RaidManager.instance.RaidInviteReq(raidManageReq);
		}
	}

	/// <summary>
	/// Also called from the coroutine's timeout and transport-error paths.
	/// </summary>
	private void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.FRIENDLIST_COMMON_PANEL);
	}
}
