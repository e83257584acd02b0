/*
 * Sends raid actions to the raid_manage endpoint and applies the replies to player state and UI.
 * Each public Req method starts a coroutine by name. Each coroutine serializes a RAID_MANAGE_REQ
 * to JSON, sets checksum headers from its UTF-8 bytes and posts it, then polls for up to ten
 * seconds. It then parses a RAID_MANAGE_RES and acts on it only when the response checksum header
 * matches. Result 0 runs the action's own success path, 1 and 3 show fixed popups, and any other
 * code shows a generic error popup. invitePlayerIDList is filled by invite requests, cleared by a
 * successful open and read by IsInvitePlayer.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using JsonExSerializer;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

public class RaidManager : MonoBehaviour
{

	/// <summary>
	/// Cached instance; it stays null until the getter finds a RaidManager in the loaded scene.
	/// </summary>
	private static RaidManager s_instance = null ; 
	
	/// <summary>
	/// Lazy lookup. The first access searches the scene with FindObjectOfType. While no RaidManager
	/// exists, each access searches again and returns null, so a caller that runs before the object
	/// is loaded gets null.
	/// </summary>
	public static RaidManager instance
	{
		get 
		{
			if ( null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(RaidManager)) as RaidManager ;
				// The failed lookup is logged only in development builds; other builds return null
				// without a message.
				if( null == s_instance && BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("Fail to get RaidManager Instance") ; 
			}
			return s_instance ; 
		}
	}
	
	/// <summary>
	/// RaidInviteReqCor appends IDs here before the invite is sent, so IDs from an invite that
	/// fails or times out stay in the list. It is cleared only when an open succeeds. The same ID
	/// can appear more than once if a player is invited twice.
	/// </summary>
	public List<int> invitePlayerIDList = new List<int>();
	
	/// <summary>
	/// Linear scan in list order; returns true at the first match and false for an empty list.
	/// </summary>
	public bool IsInvitePlayer( int playerID )
	{
		for( int i = 0; i < invitePlayerIDList.Count; i++ )
		{
			if( invitePlayerIDList[i] == playerID )
				return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Starting the coroutine by string name lets it be stopped by name, and this form of
	/// StartCoroutine passes exactly one argument, here the owner ID.
	/// </summary>
	public void RaidInfoReq(int ownerID)
	{
		StartCoroutine("RaidInfoReqCor", ownerID);
	}
	
	/// <summary>
	/// Fetches the raid state of ownerID and opens the panel that matches the returned stat. Like
	/// the attack handler, it overwrites the reply's time_DT with the local receive time.
	/// </summary>
	IEnumerator RaidInfoReqCor(int ownerID)
	{			
		// Shows the network indicator; it is hidden again at the end of the coroutine.
		PopupManager.instance.ShowNetWork();
		
		RAID_MANAGE_REQ reqObj = new RAID_MANAGE_REQ();
		// The action string selects the server operation; every request in this class posts to the
		// same raid_manage URL.
		reqObj.action = "info";
		reqObj.ownerID = ownerID;
		
		// Requests are written with Newtonsoft, while replies are parsed with JsonExSerializer
		// below.
		string strJSon = JsonConvert.SerializeObject(reqObj);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );

		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		// The checksum headers are set from these exact bytes before the request is built, so they
		// describe this body.
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		// Passing a byte body makes WWW send a POST, using WWWManager's shared headers dictionary.
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		// Elapsed wait in seconds, summed from frame times.
		float fDelayTime = 0;
		// Polls once per frame until the request finishes, reports an error, or ten seconds pass.
		// At 60 frames per second, deltaTime is about 0.0167, so the limit is roughly 600 frames.
		// Time.deltaTime scales with Time.timeScale, so while timeScale is 0 the counter does not
		// advance.
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		// If a request finishes in the same frame the counter reaches 10, it is still handled as a
		// timeout, because the branch below tests the counter and not isDone.
		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
				
				// The reply is parsed, and stamped below, before its checksum header is checked.
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				// Replaces whatever time_DT the reply carried with the client's current Unix time.
				resObj.data.time_DT = TSUtil.NowUnixTime();
				
				// When the checksum does not match, none of the result branches run: no popup is
				// shown and nothing is stored, and only the cleanup at the end runs.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{				
						// In the friend scene the reply describes the friend's raid. Only stat 2
						// opens the raid panel; any other stat shows the not-open popup, and the
						// reply is stored either way.
						if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) 
						{
							FriendPlayerInfo.raidManageRes = resObj;
							
							if(resObj.data.stat == 2)
							{
								UIManagerScript.instance.ShowPanel(UI_PANEL.RAID_PANEL);
							}
							else
							{
								PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("RAID"), StringManager.instance.GetString("RAID_NOT_OPEN"));
							}
						}
						else
						{
							// For the local player, stat 0 or 1 opens the raid list, and any other
							// stat, including 2, opens the raid panel.
							MyPlayerInfo.raidManageRes = resObj;
						
							if(resObj.data.stat == 0 || resObj.data.stat == 1)
							{
								UIManagerScript.instance.ShowPanel(UI_PANEL.RAIDLIST_PANEL);
							}
							else
							{
								UIManagerScript.instance.ShowPanel(UI_PANEL.RAID_PANEL);
							}
						}
					}		
					//Error
					else if(resObj.result == 1)
					{
						// Result 1 shows the logout popup and changes no player state.
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						// Codes other than 0, 1 and 3 reach this branch; the popup gets the raw
						// code, and the log line appears only in development builds.
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				// The timeout path hides the indicator before its popup; the cleanup at the end
				// hides it again.
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				// Records the timeout with NetworkManager, tagged with the declaring type name
				// obtained through reflection.
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				// Yielding the WWW suspends the coroutine until that request completes, so Dispose
				// below runs on a finished request.
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			// Shows the error text reported by WWW; the line above has already marked the client
			// offline.
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    // Development builds only: the enumerator is advanced once per entry, Count times,
			    // so each response header is logged once.
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		// Runs after every branch that reaches the end, so the request is released and the timeout
		// flag and indicator are reset whatever the result.
		www.Dispose();
		www = null;
		// NetworkManager's timeout flag is cleared only after the request is disposed.
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	
	/// <summary>
	/// Opens a raid of type raid_CD owned by the local player.
	/// </summary>
	public void RaidOpenReq(int raid_CD)
	{
		StartCoroutine("RaidOpenReqCor", raid_CD);
	}
	
	/// <summary>
	/// On success, spends the raid's opening costs on the local player, stores the reply, closes
	/// the raid list and has the main UI select the raid.
	/// </summary>
	IEnumerator RaidOpenReqCor(int raid_CD)
	{			
		PopupManager.instance.ShowNetWork();
		
		RAID_MANAGE_REQ reqObj = new RAID_MANAGE_REQ();
		reqObj.action = "open";
		// The owner is the local player in both scenes; only where the reply is stored depends on
		// the scene.
		reqObj.ownerID = MyPlayerInfo.playerID;
		reqObj.raid_CD = raid_CD;
		
		string strJSon = JsonConvert.SerializeObject(reqObj);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );
			
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		// Same ten-second frame-time limit as the info request.
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
									
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				// No time stamp is applied to this reply, unlike the info and attack replies.
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{
						// A newly opened raid starts with an empty invite list, so IDs from
						// earlier invites are dropped here.
						invitePlayerIDList.Clear();
						
						//my raid open
						T_Raid raidData = DB.instance.GetT_Raid(raid_CD.ToString());
						// The raid row is looked up by raid_CD as a string key, and OpenPoint raid
						// points are spent whatever the open types are. For example, OpenPoint 20
						// passes -20.
						MyPlayerInfo.UpdateMoney(CURRENCY_TYPE.RAID_POINT, -raidData.OpenPoint);
													
						//Open1
						if(raidData.OpenType1 == 1)
						{
							T_Object tObject = DB.instance.GetT_Object(raidData.OpenKey1.ToString());
						}
						else if(raidData.OpenType1 == 2)
						{	
							T_Item tItem = DB.instance.GetT_Item(raidData.OpenKey1.ToString());
							// Type 2 lowers the count of an inventory item by OpenCount1; for
							// example, OpenCount1 = 3 passes -3.
							MyPlayerInfo.UpdateInventoryItemCnt(2, tItem, -raidData.OpenCount1);
						}
						else if(raidData.OpenType1 == 3)
						{
							T_Pet tPet = DB.instance.GetT_Pet(raidData.OpenKey1.ToString());
						}
						else if(raidData.OpenType1 == 4)
						{
							// Types 4 and 5 spend PVP or SNS points through UpdateMoneyUsed with
							// the raid path. Type 6 spends mileage through UpdateMoney without a
							// path. Types other than 2, 4, 5 and 6 change no balance here.
							MyPlayerInfo.UpdateMoneyUsed(CURRENCY_TYPE.PVP_POINT, -raidData.OpenCount1, USED_PATH.RAID);
						}
						else if(raidData.OpenType1 == 5)
						{
							MyPlayerInfo.UpdateMoneyUsed(CURRENCY_TYPE.SNS_POINT, -raidData.OpenCount1, USED_PATH.RAID);
						}
						else if(raidData.OpenType1 == 6)
						{
							MyPlayerInfo.UpdateMoney(CURRENCY_TYPE.MILEAGE, -raidData.OpenCount1);
						}
						
						//Open2
						if(raidData.OpenType2 == 1)
						{
							// The second cost slot uses the same type codes with OpenKey2 and
							// OpenCount2. Both slots are applied independently, so one raid can
							// cost two different currencies.
							T_Object tObject = DB.instance.GetT_Object(raidData.OpenKey2.ToString());
						}
						else if(raidData.OpenType2 == 2)
						{	
							T_Item tItem = DB.instance.GetT_Item(raidData.OpenKey2.ToString());
							MyPlayerInfo.UpdateInventoryItemCnt(2, tItem, -raidData.OpenCount2);
						}
						else if(raidData.OpenType2 == 3)
						{
							T_Pet tPet = DB.instance.GetT_Pet(raidData.OpenKey2.ToString());
						}
						else if(raidData.OpenType2 == 4)
						{
							MyPlayerInfo.UpdateMoneyUsed(CURRENCY_TYPE.PVP_POINT, -raidData.OpenCount2, USED_PATH.RAID);
						}
						else if(raidData.OpenType2 == 5)
						{
							MyPlayerInfo.UpdateMoneyUsed(CURRENCY_TYPE.SNS_POINT, -raidData.OpenCount2, USED_PATH.RAID);
						}
						else if(raidData.OpenType2 == 6)
						{
							MyPlayerInfo.UpdateMoney(CURRENCY_TYPE.MILEAGE, -raidData.OpenCount2);
						}
						
						
						// The reply goes to the friend's info in the friend scene, otherwise to
						// the local player's info.
						if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) 
						{
							FriendPlayerInfo.raidManageRes = resObj;
						}
						else
						{
							MyPlayerInfo.raidManageRes = resObj;
						}
					
					
						// Reached only on success, so after an error the raid list stays open.
						UIManagerScript.instance.HidePanel(UI_PANEL.RAIDLIST_PANEL);
								
						MainUIScript_NGUI.instance.SelectRaid();
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				// As in the other handlers, the coroutine waits here for the request to finish
				// before disposing it.
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	
	/// <summary>
	/// The caller builds the whole request; its petseq is read again after the reply to pick the
	/// pet.
	/// </summary>
	public void RaidJoinReq(RAID_MANAGE_REQ raidManageReq)
	{
		StartCoroutine("RaidJoinReqCor", raidManageReq);
	}
	
	/// <summary>
	/// Joins a raid. On success it stores the reply, charges the join price when the raid belongs
	/// to someone else, closes the pet list and starts the mini-game with the chosen pet.
	/// </summary>
	IEnumerator RaidJoinReqCor(RAID_MANAGE_REQ raidManageReq)
	{			
		PopupManager.instance.ShowNetWork();
		
		// The request is sent exactly as the caller built it; no field is filled in here.
		string strJSon = JsonConvert.SerializeObject(raidManageReq);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );
			
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
									
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{
						if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) 
						{
							FriendPlayerInfo.raidManageRes = resObj;
						}
						else
						{
							MyPlayerInfo.raidManageRes = resObj;
						}
						
						// The raid row is keyed by the reply's raid_CD, not by a field of the
						// request.
						T_Raid raidData = DB.instance.GetT_Raid(resObj.data.raid_CD.ToString());
						// The owner joins for free: the price is charged only when the reply's
						// playerID differs from the local player's. For example, joining another
						// player's raid with JoinPrice 50 passes -50 in JoinPriceType.
						if(resObj.data.playerID != MyPlayerInfo.playerID)
						{
							MyPlayerInfo.UpdateMoneyUsed(raidData.JoinPriceType, -raidData.JoinPrice, USED_PATH.RAID);
						}
						
						UIManagerScript.instance.HidePanel(UI_PANEL.PETLIST_PANEL);
						
						// The panel is found by its exact GameObject name on each call. If no
						// object has that name, the reply is still stored and the pet list closed,
						// but no mini-game starts.
						GameObject raidScript = GameObject.Find("RaidPanel_NGUI Controller");
						if(raidScript != null)
						{
							PET_INFO raidPet;
							// The pet comes from the same player info that received the reply, by
							// the request's petseq.
							if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) 
							{
								raidPet = FriendPlayerInfo.GetPet(raidManageReq.petseq);
							}
							else
							{
								raidPet = MyPlayerInfo.GetPet(raidManageReq.petseq);
							}
							// SendMessage calls StartMiniGame, with the pet as its argument, on
							// every script of that object that defines the method.
							raidScript.SendMessage("StartMiniGame", raidPet);
						}
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	
	/// <summary>
	/// Takes the caller's complete request and sends it unchanged.
	/// </summary>
	public void RaidAttackReq(RAID_MANAGE_REQ raidManageReq)
	{
		StartCoroutine("RaidAttackReqCor", raidManageReq);
	}
	
	/// <summary>
	/// Sends an attack. On success it stores the stamped reply and asks the raid panel to update
	/// its attack result.
	/// </summary>
	IEnumerator RaidAttackReqCor(RAID_MANAGE_REQ raidManageReq)
	{			
		PopupManager.instance.ShowNetWork();
		
		string strJSon = JsonConvert.SerializeObject(raidManageReq);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );
			
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
				
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				// Stamped with the local receive time, as in the info request, before the checksum
				// check.
				resObj.data.time_DT = TSUtil.NowUnixTime();
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{					
					//Success
					if(resObj.result == 0) 
					{
						// The scene decides which player info holds the reply, as in the other
						// handlers.
						if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) 
						{	
							FriendPlayerInfo.raidManageRes = resObj;						
						}
						else
						{
							MyPlayerInfo.raidManageRes = resObj;
						}
						
						// UpdateAttackResult is sent without an argument and only when the named
						// panel exists; the reply is stored in either case.
						GameObject raidScript = GameObject.Find("RaidPanel_NGUI Controller");
						if(raidScript != null)
						{
							raidScript.SendMessage("UpdateAttackResult");
						}						
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	
	public void RaidRewarReq(RAID_MANAGE_REQ raidManageReq)
	{
		StartCoroutine("RaidRewarReqCor", raidManageReq);
	}
	
	/// <summary>
	/// Claims a raid reward and shows a success or failure popup with the matching reward icon;
	/// this handler does not store the reply.
	/// </summary>
	IEnumerator RaidRewarReqCor(RAID_MANAGE_REQ raidManageReq)
	{			
		PopupManager.instance.ShowNetWork();
		
		string strJSon = JsonConvert.SerializeObject(raidManageReq);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );
			
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
				
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{					
						// The raid row is keyed by the request's raid_CD; only the reply's result
						// code is used.
						T_Raid tRaidData = DB.instance.GetT_Raid(raidManageReq.raid_CD.ToString());
					
						// Only a score of exactly 3 shows the success text with the rank reward
						// icon. A score of 0, 1, 2 or any other value shows the fail text with the
						// normal reward icon.
						if(raidManageReq.score == 3)
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE3, StringManager.instance.GetString("RAID_SUCCESS_TITLE"), StringManager.instance.GetString("RAID_SUCCESS_MSG"), tRaidData.RankRewardItem.linkT_Item.Icon, StringManager.instance.GetString("OK"), false);							
						}
						else
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE3, StringManager.instance.GetString("RAID_FAIL_TITLE"), StringManager.instance.GetString("RAID_FAIL_MSG"), tRaidData.NormalRewardItem.linkT_Item.Icon, StringManager.instance.GetString("OK"), false);
						}
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
		
	
	public void SoloRaidRewardReq(RAID_MANAGE_REQ raidManageReq)
	{
		StartCoroutine("SoloRaidRewardReqCor", raidManageReq);
	}
	
	/// <summary>
	/// Sends a solo raid reward request. Success only writes a console line and changes no state or
	/// UI; errors go through the same popups as the other handlers.
	/// </summary>
	IEnumerator SoloRaidRewardReqCor(RAID_MANAGE_REQ raidManageReq)
	{			
		PopupManager.instance.ShowNetWork();
		
		string strJSon = JsonConvert.SerializeObject(raidManageReq);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );
			
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
				
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{			
						// MonoBehaviour.print logs in every build, unlike the development-gated
						// logs around it.
						print("SOLO RAID NETWORK SUCESS!!!!!!! >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");		
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	
	/// <summary>
	/// Sends the dbg_delete_raid action for ownerID through the same endpoint and headers as the
	/// other requests.
	/// </summary>
	public void RaidDeleteReq(int ownerID)
	{
		StartCoroutine("RaidDeleteReqCor", ownerID);
	}
	
	/// <summary>
	/// A successful reply changes nothing on the client: no stored reply, list or panel is updated
	/// here.
	/// </summary>
	IEnumerator RaidDeleteReqCor(int ownerID)
	{	
		PopupManager.instance.ShowNetWork();
		
		RAID_MANAGE_REQ reqObj = new RAID_MANAGE_REQ();
		// Only action and ownerID are set; every other request field keeps its default value.
		reqObj.action = "dbg_delete_raid";
		reqObj.ownerID = ownerID;
		
		string strJSon = JsonConvert.SerializeObject(reqObj);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );

		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
				
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				
				// The same checksum gate applies, so a mismatched reply shows nothing even when it
				// reports an error.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{							
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	
	public void RaidInviteReq(RAID_MANAGE_REQ raidManageReq)
	{
		StartCoroutine("RaidInviteReqCor", raidManageReq);
	}
	
	/// <summary>
	/// Records the invited IDs, sends the invite, and on success shows a popup with the owner's
	/// name and the number of other invitees.
	/// </summary>
	IEnumerator RaidInviteReqCor(RAID_MANAGE_REQ raidManageReq)
	{			
		PopupManager.instance.ShowNetWork();
				
		// IDs are appended before the request is serialized, and they stay even if the request
		// times out or fails. A null playerIDs array throws here, before any request is sent.
		for(int i = 0 ; i < raidManageReq.playerIDs.Length ; i ++)
		{
			invitePlayerIDList.Add(raidManageReq.playerIDs[i]);
		}
		
		// The request is serialized after the list update, but the list is not part of the request
		// body.
		string strJSon = JsonConvert.SerializeObject(raidManageReq);
				
		if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Send : "+strJSon );
			
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(strJSon);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		
		WWW www = new WWW(URL_TABLE.raid_manage, bytes, WWWManager.instance.headers);
		float fDelayTime = 0;
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		if( www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
					Debug.Log("ALRARO === "+MethodBase.GetCurrentMethod().DeclaringType+" Receive : "+www.text );
				
				Serializer serializer = new Serializer(typeof(RAID_MANAGE_RES));
				RAID_MANAGE_RES resObj = (RAID_MANAGE_RES)serializer.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					//Success
					if(resObj.result == 0) 
					{	
						// The count shown is playerIDs.Length - 1: inviting with 4 IDs shows 3,
						// and a single ID shows 0.
						PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("RAID"), StringManager.instance.GetString("RAID_INVITE", raidManageReq.ownerNM, (raidManageReq.playerIDs.Length - 1)));				
					}
					//Error
					else if(resObj.result == 1)
					{
						PopupManager.instance.ShowPopup(ERROR_POPUP.USER_LOGOUT);
					}
					else if(resObj.result == 3)
					{
						//*Attention* : ANTI Hack
						PopupManager.instance.ShowPopup(ERROR_POPUP.HACKING_LOCK);
					}
					else
					{
						//Unknown.. Error//
						PopupManager.instance.ShowErrorPopup(resObj.result);
												
						if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+resObj.result);							
					}
				}
			}
			//TIMEOUT
			else
			{				
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(ERROR_POPUP.TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+MethodBase.GetCurrentMethod().DeclaringType);
				
				// Waits for the timed-out request to finish before the cleanup disposes it.
				yield return www;
			}
		}
		else
		{
			//* Attention *///
			NetworkManager.instance.setOnline(false);
			
			PopupManager.instance.ShowPopup(ERROR_POPUP.NETWORK_ERROR, www.error);

			if(BuildVersion.ISVERSION(BuildVersion.DEVELOPMENT))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]"+MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			    //print out entire www object
			    System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
			    for (int i = 0; i < www.responseHeaders.Count; i++)
				{				    					
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
			    }
			}
		}
		
		// Cleanup matches the other handlers: dispose the request, clear the timeout flag, hide
		// the indicator.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
}
