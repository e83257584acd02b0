/*
 * Queues game-state changes in memory and uploads them to the game server in batches from a Unity
 * component that survives scene loads. Callers pass objects to SyncData, which wraps each one in a
 * SYNC_INFO and drops or merges duplicates. Every frame UpdateSync checks whether more than
 * SYNC_TIME seconds have passed; if so, it copies the queue into a request and starts the
 * SyncDataReq coroutine. For the Hong Kong country type it also sends the newest coin snapshot
 * through SyncCoinReq. The shared bSyncing flag stops a new upload from starting while either
 * coroutine runs, and keys kept in arrSyncData decide which server results reach LocalDB.
 */
using UnityEngine;
using System.Collections;
using JsonExSerializer;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.IO;

/// <summary>
/// One queued change. SyncData fills only the array that matches datatype, with a single element,
/// and leaves the other arrays null.
/// </summary>
public class SYNC_INFO
{
	public int datatype;
	public int actiontype;
	public PLAYER_INFO[] PLAYER_INFO = null;
	public INVEN_INFO[] INVEN_INFO = null;
	public DEPLOY_INFO[] DEPLOY_INFO = null;
	public PET_INFO[] PET_INFO = null;
	public SKILL_INFO[] SKILL_INFO = null;
	public WORLD_INFO[] WORLD_INFO = null;
	public SHOPOPEN_INFO[] SHOPOPEN_INFO = null;
	public QUEST_INFO[] QUEST_INFO = null;
}

/// <summary>
/// Key of one sent change, kept until the server answers. AddSyncInfo sets only the fields for its
/// datatype: PlayerID for 1, CD and CD_type for 2 and 6, seqno for 3 and 4, sectorCD for 5, questCD
/// for 7 and skillCD for 9. The rest stay at their defaults.
/// </summary>
public class SYNC_DATA
{
	public int datatype;
	public int actiontype;
	public string PlayerID;
	public int CD;
	public int CD_type;
	public int seqno;
	public int sectorCD;
	public int questCD;
	public int skillCD;
}

/// <summary>
/// Snapshot of three PLAYER_INFO values. SyncCoin compares snapshots by their JSON text to skip
/// repeats.
/// </summary>
public class SYNC_COIN
{
	public long coin;
	public long Exp;
	public int frindlyPoint;
}

public class WWWManager : MonoBehaviour {
	/// <summary>
	/// Minimum seconds between batch uploads in UpdateSync. SYNC_COINTIME plays the same role for
	/// coin uploads.
	/// </summary>
	public const float SYNC_TIME = 20.0f;
	public const float SYNC_COINTIME = 1.0f;

	static WWWManager s_instance = null;
	/// <summary>
	/// Finds the scene object on first use and caches it. Returns null if there is none, and
	/// OnApplicationQuit clears the cache so a later access searches again.
	/// </summary>
	public static WWWManager instance {
		get {
			if(null == s_instance) {
				s_instance = GameObject.FindObjectOfType(typeof(WWWManager)) as WWWManager;
				if(null == s_instance) {
					if (BuildVersion.ISVERSION(256)) 
						Debug.Log("Fail to get WWWManager Instance");
				}
			}
			return s_instance; 
		}
	}

	public static string url = string.Empty;

	/// <summary>
	/// Every read recomputes url and also sets currentServer. A test.txt two folders above the
	/// asset bundle directory, or running in the editor, selects the test host and TEST_SERVER.
	/// Otherwise the country type picks the host, any other country gets the same host as the test
	/// path, and currentServer becomes COMMERCIALIZATION_SERVER.
	/// </summary>
	public static string URL {
		get {
			if(System.IO.File.Exists(AssetBundleManager.GetDirectoryOutSystem() + "../../test.txt")) {
				url = "http://dev.game.zenrera.example:8080/fstry/";
				currentServer = CURRENT_SERVER.TEST_SERVER;
			} else if (GameManager.IsEditor()) {
				url = "http://dev.game.zenrera.example:8080/fstry/";
				currentServer = CURRENT_SERVER.TEST_SERVER;
			} else {
				if (PatchVersion.countryType == CountryType.USA || PatchVersion.countryType == CountryType.HONGKONG) {
					url = "http://us.game.zenrera.example:8080/fstry/";
				} else if (PatchVersion.countryType == CountryType.THAI){
					url = "http://th.game.zenrera.example:8080/fstry/";
				} else {
					url = "http://dev.game.zenrera.example:8080/fstry/";
				}
				currentServer = CURRENT_SERVER.COMMERCIALIZATION_SERVER;
			}

			return url;
		}
	}
	
	void OnApplicationQuit() {
		s_instance = null;
	}
	
	void Awake() {
		// Keeps queued changes and running coroutines alive across scene loads.
		DontDestroyOnLoad(this);
	}

	void Start() {
		// URL is read here only when BuildVersion.ISVERSION(256) holds, and reading it also sets
		// currentServer.
		if (BuildVersion.ISVERSION(256))
			Debug.Log("Now connect to " + URL);
		if (BuildVersion.ISVERSION(256))
			Debug.Log("SystemInfo.deviceModel=" + SystemInfo.deviceModel + ", SystemInfo.deviceName=" + SystemInfo.deviceName + ", SystemInfo.operatingSystem=" + SystemInfo.operatingSystem);
		if (BuildVersion.ISVERSION(256))
			Debug.Log("AssetBundleManager.GetDirectorySystem()=" + AssetBundleManager.GetDirectorySystem());
	}

	void Update() {
		UpdateSync();
	}

	/// <summary>
	/// arrSyncInfo holds changes not yet sent. arrSyncData holds keys of sent changes whose results
	/// have not been matched.
	/// </summary>
	List<SYNC_INFO> arrSyncInfo = new List<SYNC_INFO>();
	List<SYNC_DATA> arrSyncData = new List<SYNC_DATA>();

	/// <summary>
	/// Pending coin snapshots. Only the last one is ever sent, and UpdateSync discards the rest.
	/// </summary>
	List<SYNC_COIN> arrSyncCoin = new List<SYNC_COIN>();

	/// <summary>
	/// Snapshot last handed to SyncCoinReq. It starts with all fields zero, so a first snapshot
	/// with coin 0, Exp 0 and points 0 serializes identically and is dropped.
	/// </summary>
	SYNC_COIN syncCoinLast = new SYNC_COIN();

	/// <summary>
	/// Time the last batch started. From 0, the first batch can go once Time.time passes 20
	/// seconds.
	/// </summary>
	private float syncTime = 0f;
	private float syncCoinTime = 0f;
	
	/// <summary>
	/// Set when either coroutine starts and cleared at its end. Both upload paths share it, so a
	/// coin upload holds back a batch and the other way round.
	/// </summary>
	private bool bSyncing = false;

	public static CURRENT_SERVER currentServer;

	/// <summary>
	/// Sent with every request from both coroutines. Entries persist between requests.
	/// </summary>
	public Hashtable headers = new Hashtable ();

	/// <summary>
	/// Replaces the wbscode entry with the MD5 of the exact request body. It must run before the
	/// WWW is created, because headers are passed at construction.
	/// </summary>
	public void SetMD5ChecksumHeaders(byte[] result) {
		if (headers.Contains ("wbscode")) {
			headers.Remove ("wbscode");
		}
		headers.Add ("wbscode", AssetBundleManager.GetMD5OfString (result));
	}

	/// <summary>
	/// Adds zone only once, so later calls keep the first value. Every country other than USA gets
	/// HK.
	/// </summary>
	public void SetZoneCheckHeaders() {
		if (!headers.Contains ("zone")) {
			if (PatchVersion.countryType == CountryType.USA) {
				headers.Add ("zone", "US");
			} else {
				headers.Add ("zone", "HK");
			}
		}
	}

	public bool IsRightResponseMD5ChecksumHeader(WWW www) {
		return true;
	}
		
	/// <summary>
	/// Queues the current player info as datatype 1, action 2, through the overload without a
	/// status.
	/// </summary>
	public void SyncPlayerInfo()
	{
		SyncData(1, 0x02, MyPlayerInfo.playerInfo);
	}

	/// <summary>
	/// data must be a PLAYER_INFO or the cast throws. A snapshot equal to the one last sent, or to
	/// one already queued, is not added.
	/// </summary>
	public void SyncCoin(object data)
	{
		SYNC_COIN syncCoin = new SYNC_COIN();
		syncCoin.coin = ((PLAYER_INFO)data).coin;
		syncCoin.Exp = ((PLAYER_INFO)data).Exp;
		syncCoin.frindlyPoint = ((PLAYER_INFO)data).frindlyPoint;

		if (JsonConvert.SerializeObject (syncCoin) == JsonConvert.SerializeObject (syncCoinLast))
			return;

		for (int i = 0; i < arrSyncCoin.Count; i++)
		{
			if (JsonConvert.SerializeObject (syncCoin) == JsonConvert.SerializeObject (arrSyncCoin [i]))
				return;
		}
		arrSyncCoin.Add(syncCoin);
	}
	
	/// <summary>
	/// Changes made before login are dropped silently. data must be the type that matches dataType
	/// or the cast throws, and an unlisted dataType such as 8 queues an entry with every array
	/// null.
	/// </summary>
	public void SyncData(int dataType, int actionType, object data)
	{
		if (MyPlayerInfo.login == false )
			return;
		
		SYNC_INFO data_ = new SYNC_INFO();
		data_.datatype = dataType;
		data_.actiontype = actionType;
		switch(dataType)
		{
		case 1 :
		{									
			data_.PLAYER_INFO = new PLAYER_INFO[1];
			data_.PLAYER_INFO[0] = new PLAYER_INFO();
			data_.PLAYER_INFO[0] = (PLAYER_INFO)data;	
			// invenMax stores InvenMax serialized as JSON text rather than the value itself.
			data_.PLAYER_INFO[0].LandmarkLvl = MyPlayerInfo.GetLandMarkLevel();			
			data_.PLAYER_INFO[0].invenMax = JsonConvert.SerializeObject(MyPlayerInfo.playerInfo.InvenMax);
			// Only in Hong Kong builds does a player change also queue a coin snapshot from the
			// same object.
			if (PatchVersion.countryType == CountryType.HONGKONG) {
				SyncCoin (data);
			}
		}
		break;
		case 2 :											
		{
			data_.INVEN_INFO = new INVEN_INFO[1];
			data_.INVEN_INFO[0] = new INVEN_INFO();
			data_.INVEN_INFO[0] = (INVEN_INFO)data;
		}
		break;
		case 3 :
		{
			data_.DEPLOY_INFO = new DEPLOY_INFO[1];
			data_.DEPLOY_INFO[0] = new DEPLOY_INFO();
			data_.DEPLOY_INFO[0] = (DEPLOY_INFO)data;			
		}
		break;
		case 4:
		{
			data_.PET_INFO = new PET_INFO[1];
			data_.PET_INFO[0] = new PET_INFO();
			data_.PET_INFO[0] = (PET_INFO)data;	
		}
		break;
		case 5:
		{
			data_.WORLD_INFO = new WORLD_INFO[1];
			data_.WORLD_INFO[0] = new WORLD_INFO();
			data_.WORLD_INFO[0] = (WORLD_INFO)data;			
		}
		break;
		case 6:
		{
			data_.SHOPOPEN_INFO = new SHOPOPEN_INFO[1];
			data_.SHOPOPEN_INFO[0] = new SHOPOPEN_INFO();
			data_.SHOPOPEN_INFO[0] = (SHOPOPEN_INFO)data;			
		}
		break;
		case 7:
		{
			data_.QUEST_INFO = new QUEST_INFO[1];
			data_.QUEST_INFO[0] = new QUEST_INFO();
			data_.QUEST_INFO[0] = (QUEST_INFO)data;			
		}
		break;
		case 9:
		{
			data_.SKILL_INFO = new SKILL_INFO[1];
			data_.SKILL_INFO[0] = new SKILL_INFO();
			data_.SKILL_INFO[0] = (SKILL_INFO)data;			
		}
		break;
		}

		// Entries are compared by their full JSON text, so an entry is skipped only when every
		// field matches. A changed value for the same item queues a second entry.
		for(int i = 0; i < arrSyncInfo.Count; i++)
		{  
			if (JsonConvert.SerializeObject (arrSyncInfo[i]) == JsonConvert.SerializeObject(data_))
				return;
		}		
		
		arrSyncInfo.Add(data_);
	}

    /// <summary>
    /// For inventory (2), deployment (3), pet (4) and quest (7), this overload keeps at most one
    /// pending entry per item. A queued entry with the same key is replaced in place; when
    /// statusType is 0 and actionType is 3, it is removed and nothing is queued. It never queues a
    /// coin snapshot.
    /// </summary>
    public void SyncData(int dataType, int actionType, int statusType, object data) {
        if (MyPlayerInfo.login == false)
            return;

        SYNC_INFO data_ = new SYNC_INFO();
        data_.datatype = dataType;
        data_.actiontype = actionType;
        switch (dataType) {
            case 1: {
                    data_.PLAYER_INFO = new PLAYER_INFO[1];
                    data_.PLAYER_INFO[0] = new PLAYER_INFO();
                    data_.PLAYER_INFO[0] = (PLAYER_INFO)data;
                    data_.PLAYER_INFO[0].LandmarkLvl = MyPlayerInfo.GetLandMarkLevel();
                    data_.PLAYER_INFO[0].invenMax = JsonConvert.SerializeObject(MyPlayerInfo.playerInfo.InvenMax);
                } break;
            case 2: {
                    data_.INVEN_INFO = new INVEN_INFO[1];
                    data_.INVEN_INFO[0] = new INVEN_INFO();
                    data_.INVEN_INFO[0] = (INVEN_INFO)data;
                } break;
            case 3: {
                    data_.DEPLOY_INFO = new DEPLOY_INFO[1];
                    data_.DEPLOY_INFO[0] = new DEPLOY_INFO();
                    data_.DEPLOY_INFO[0] = (DEPLOY_INFO)data;
                } break;
            case 4: {
                    data_.PET_INFO = new PET_INFO[1];
                    data_.PET_INFO[0] = new PET_INFO();
                    data_.PET_INFO[0] = (PET_INFO)data;
                } break;
            case 5: {
                    data_.WORLD_INFO = new WORLD_INFO[1];
                    data_.WORLD_INFO[0] = new WORLD_INFO();
                    data_.WORLD_INFO[0] = (WORLD_INFO)data;
                } break;
            case 6: {
                    data_.SHOPOPEN_INFO = new SHOPOPEN_INFO[1];
                    data_.SHOPOPEN_INFO[0] = new SHOPOPEN_INFO();
                    data_.SHOPOPEN_INFO[0] = (SHOPOPEN_INFO)data;
                } break;
            case 7: {
                    data_.QUEST_INFO = new QUEST_INFO[1];
                    data_.QUEST_INFO[0] = new QUEST_INFO();
                    data_.QUEST_INFO[0] = (QUEST_INFO)data;
                } break;
            case 9: {
                    data_.SKILL_INFO = new SKILL_INFO[1];
                    data_.SKILL_INFO[0] = new SKILL_INFO();
                    data_.SKILL_INFO[0] = (SKILL_INFO)data;
                } break;
        }

        for (int i = 0; i < arrSyncInfo.Count; i++) {
            // Inventory entries match on CD, CD_type and PlayerID. Example: a queued entry has CD
            // 5 and CD_type 1, and a new call uses the same keys. With actionType 1 it replaces
            // the entry; with actionType 3 and statusType 0 the entry disappears and nothing about
            // that item is sent.
            if (dataType == 2) {
                SYNC_INFO infoSameInven = arrSyncInfo[i];
                // The null check skips queued entries of other types. data_.INVEN_INFO[0] is
                // always set here because dataType is 2.
                if (infoSameInven.INVEN_INFO != null && infoSameInven.INVEN_INFO[0].CD == data_.INVEN_INFO[0].CD && infoSameInven.INVEN_INFO[0].CD_type == data_.INVEN_INFO[0].CD_type
                    && infoSameInven.INVEN_INFO[0].PlayerID == data_.INVEN_INFO[0].PlayerID) {
                    if (statusType == 0 && actionType == 3) {
                        arrSyncInfo.RemoveAt(i);
                        return;
                    }
                    arrSyncInfo[i] = data_;
                    return;
                }
            }
            if (dataType == 3) {
                SYNC_INFO infoSameDeployment = arrSyncInfo[i];
                if (infoSameDeployment.DEPLOY_INFO != null && infoSameDeployment.DEPLOY_INFO[0].seqno == data_.DEPLOY_INFO[0].seqno) {
                    if (statusType == 0 && actionType == 3) {
                        arrSyncInfo.RemoveAt(i);
                        return;
                    }
                    arrSyncInfo[i] = data_;
                    return;
                }
            }
            if (dataType == 4) {
                SYNC_INFO infoSamePet = arrSyncInfo[i];
                if (infoSamePet.PET_INFO != null && infoSamePet.PET_INFO[0].seqno == data_.PET_INFO[0].seqno) {
                    if (statusType == 0 && actionType == 3) {
                        arrSyncInfo.RemoveAt(i);
                        return;
                    }
                    arrSyncInfo[i] = data_;
                    return;
                }
            }
            if (dataType == 7) {
                SYNC_INFO infoSameQuestID = arrSyncInfo[i];
                if (infoSameQuestID.QUEST_INFO != null && infoSameQuestID.QUEST_INFO[0].questCD == data_.QUEST_INFO[0].questCD) {
                    if (statusType == 0 && actionType == 3) {
                        arrSyncInfo.RemoveAt(i);
                        return;
                    }
                    arrSyncInfo[i] = data_;
                    return;
                }
            }
            // Also reached for entries whose key did not match, so an identical entry of any type
            // stops the add.
            if (JsonConvert.SerializeObject(arrSyncInfo[i]) == JsonConvert.SerializeObject(data_))
                return;
        }

        arrSyncInfo.Add(data_);
    }

	private void UpdateSync()
	{
		// A batch needs more than SYNC_TIME seconds since the last one, an online state, a
		// non-empty queue, no running upload and no open local database transaction.
		if ( (Time.time - syncTime > SYNC_TIME) && NetworkManager.instance.bOnline && arrSyncInfo.Count > 0 && false == bSyncing && LocalDB.instance.dbManager.IsInTransaction == false)
		{
			SYNCDATA_REQ req = new SYNCDATA_REQ();						
			req.SYNC_INFO = new SYNC_INFO[arrSyncInfo.Count];
			// The copy lets the queue be cleared without emptying the request. Changes queued
			// while the upload runs go into the next batch.
			arrSyncInfo.CopyTo(req.SYNC_INFO);

			bSyncing = true;
			// Unity runs the coroutine up to its first yield before StartCoroutine returns, so
			// AddSyncInfo has already recorded the keys.
			StartCoroutine("SyncDataReq", req);

			arrSyncInfo.Clear();

			syncTime = Time.time;
		}

		if (PatchVersion.countryType == CountryType.HONGKONG) {
			// Checked after the batch step. In a frame where a batch has just started, bSyncing is
			// already true and the coin upload waits.
			if ( (Time.time - syncCoinTime > SYNC_COINTIME) && arrSyncCoin.Count > 0 && false == bSyncing && LocalDB.instance.dbManager.IsInTransaction == false)
			{
				bSyncing = true;
				// The newest snapshot is stored as syncCoinLast before sending, so SyncCoin
				// ignores that same value from then on.
				syncCoinLast = arrSyncCoin[arrSyncCoin.Count-1];
				StartCoroutine("SyncCoinReq", arrSyncCoin[arrSyncCoin.Count-1]);

				arrSyncCoin.Clear();

				syncCoinTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Same as the batch step in UpdateSync, but it skips the time, bSyncing and transaction
	/// checks. It resets syncTime, so the next regular batch waits the full SYNC_TIME.
	/// </summary>
	public void ImmediateSync() {
		if (NetworkManager.instance.bOnline && arrSyncInfo.Count > 0) {
			SYNCDATA_REQ req = new SYNCDATA_REQ();						
			req.SYNC_INFO = new SYNC_INFO[arrSyncInfo.Count];
			arrSyncInfo.CopyTo(req.SYNC_INFO);

            bSyncing = true;
			StartCoroutine("SyncDataReq", req);
			
			arrSyncInfo.Clear();
			
			syncTime = Time.time;
		}
	}

	/// <summary>
	/// Posts the batch as UTF-8 JSON and polls once per frame, then parses the reply. Server result
	/// 0 sends each entry that LastSyncResult accepts to LocalDB; results 1 and 3 show popups. A
	/// transport error marks the client offline. Every path that completes disposes the request and
	/// clears bSyncing and bTimeoutCheck.
	/// </summary>
	public IEnumerator SyncDataReq(SYNCDATA_REQ syncDataReq)
	{		
		// Keys are recorded before sending so they exist when the results arrive.
		AddSyncInfo(syncDataReq);

		string strJson = JsonConvert.SerializeObject(syncDataReq);
		if (BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO === "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" Send : "+strJson);
        if (BuildVersion.ISVERSION(4096))
            TSUtil.WriteLog(strJson);

		System.Text.Encoding enc = System.Text.Encoding.UTF8;
		byte[] result = enc.GetBytes(strJson);

		instance.SetMD5ChecksumHeaders (result);

		string URL_TABLE_syncdata = string.Empty;
		// Hong Kong builds post to a separate sync endpoint.
		if (PatchVersion.countryType == CountryType.HONGKONG) {
			URL_TABLE_syncdata = URL_TABLE.syncdataHK;
		} else {
			URL_TABLE_syncdata = URL_TABLE.syncdata;
		}

		WWW www = new WWW(URL_TABLE_syncdata, result, instance.headers);
		
		float fDelayTime = 0f;
		// Stops on completion, on any error, or once the summed frame times reach 10 seconds.
		while (www.isDone == false  &&  www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
        }

		if(www.error == null)
        {				
			// No error but 10 or more seconds means a timeout. It is reported through
			// SetTimeOutError, and the coroutine then waits for the request to finish.
			if(fDelayTime < 10.0f)
            {
				if (BuildVersion.ISVERSION(256))
					Debug.Log("ALRARO === "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" Receive : "+www.text);

				Serializer s = new Serializer(typeof(SYNC_RES_ARRAY));
				SYNC_RES_ARRAY res = null;
				try {
					// A parse failure only logs, leaves res null and skips all result handling.
					res = (SYNC_RES_ARRAY)s.Deserialize(www.text);
				} catch (Exception e) {
					if (BuildVersion.ISVERSION(256))
						Debug.Log("ALRARO === [E]Error : Deserialize[E]" + e.Message);
				}

				if (res != null && instance.IsRightResponseMD5ChecksumHeader (www)) {
					if (res.result == 0)
					{					
						for(int i = 0; i < res.SYNC_RES.Length; i++)
						{
							// Only the first result of each entry is checked.
							if (LastSyncResult(res.SYNC_RES[i].results[0])) {
								LocalDB.instance.SuccessSync(res.SYNC_RES[i]);
							} else {
								if (BuildVersion.ISVERSION(256))
									Debug.Log("ALRARO:TMX Waiting Sync!!!  DataType = " + res.SYNC_RES[i].datatype + "   ActionType = " + res.SYNC_RES[i].actiontype);
							}
						}						
					}
					else if (res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else {
						if (BuildVersion.ISVERSION(256))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+ res.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			// On a transport error, the keys recorded by AddSyncInfo stay in arrSyncData.
			NetworkManager.instance.setOnline(false);		    
            PopupManager.instance.ShowPopup(7, www.error);
			if (BuildVersion.ISVERSION(256)) {
				Debug.Log("ALRARO === [E]Error : www.error[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" : "+ www.error);
				// Steps the enumerator once per header to log every response header.
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++) {
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : "+ enumer.Current.Value);
				}
			}
		}

		www.Dispose();
		www = null;

		NetworkManager.instance.bTimeoutCheck = false;
		bSyncing = false;
	}

	/// <summary>
	/// Appends one key per sent entry to arrSyncData. The sub-array for each datatype must be
	/// non-null or indexing throws. sectorCD and skillCD are text read with int.Parse, which throws
	/// on non-numeric values, and unlisted datatypes get a key with default fields.
	/// </summary>
	void AddSyncInfo(SYNCDATA_REQ syncdataReq)
	{
		for (int i = 0; i < syncdataReq.SYNC_INFO.Length; i++) {
			SYNC_DATA tempData = new SYNC_DATA ();
			tempData.datatype = syncdataReq.SYNC_INFO [i].datatype;
			tempData.actiontype = syncdataReq.SYNC_INFO [i].actiontype;
			
			switch (syncdataReq.SYNC_INFO [i].datatype) {
			case 1:
				tempData.PlayerID = MyPlayerInfo.playerID.ToString();
				break;
			case 2:
				tempData.CD = syncdataReq.SYNC_INFO [i].INVEN_INFO [0].CD;
				tempData.CD_type = syncdataReq.SYNC_INFO [i].INVEN_INFO [0].CD_type;				
				break;
			case 3:
				tempData.seqno = syncdataReq.SYNC_INFO [i].DEPLOY_INFO [0].seqno;				
				break;
			case 4:
				tempData.seqno = syncdataReq.SYNC_INFO [i].PET_INFO [0].seqno;
				break;
			case 5:
				tempData.sectorCD = int.Parse(syncdataReq.SYNC_INFO [i].WORLD_INFO [0].sectorCD);
				break;
			case 6:
				tempData.CD = syncdataReq.SYNC_INFO [i].SHOPOPEN_INFO [0].CD;
				tempData.CD_type = syncdataReq.SYNC_INFO [i].SHOPOPEN_INFO [0].CD_type;	
				break;
			case 7:
				tempData.questCD = syncdataReq.SYNC_INFO [i].QUEST_INFO [0].questCD;				
				break;
			case 9:
				tempData.skillCD = int.Parse(syncdataReq.SYNC_INFO [i].SKILL_INFO [0].skillCD);				
				break;
			}
			arrSyncData.Add (tempData);
		}
	}

	/// <summary>
	/// The first pass walks backwards, so RemoveAt does not shift unvisited entries. It removes
	/// every stored key that matches the result under that key's own datatype fields, and the
	/// second pass applies the same tests and returns false on a match. Matching uses only the
	/// stored key's datatype, so a pet key with seqno 7 also matches a deployment result with seqno
	/// 7.
	/// </summary>
	bool LastSyncResult(SYNC_RESULT syncResult)
	{				
		for (int i = arrSyncData.Count - 1; i >= 0; i--) {
			SYNC_DATA checkData = arrSyncData[i];
			switch (checkData.datatype) {
			case 1:
				// PlayerID is compared as a string. AddSyncInfo fills it from playerID.ToString()
				// only for datatype 1.
				if (checkData.PlayerID == syncResult.PlayerID)					
					arrSyncData.RemoveAt(i);
				break;
			case 2:
				if (checkData.CD == syncResult.CD && checkData.CD_type == syncResult.CD_type)
					arrSyncData.RemoveAt(i);
				break;
			case 3:
				if (checkData.seqno == syncResult.seqno)
					arrSyncData.RemoveAt(i);
				break;
			case 4:
				if (checkData.seqno == syncResult.seqno)
					arrSyncData.RemoveAt(i);
				break;
			case 5:
				if (checkData.sectorCD == syncResult.sectorCD)
					arrSyncData.RemoveAt(i);
				break;
			case 6:
				if (checkData.CD == syncResult.CD && checkData.CD_type == syncResult.CD_type)
					arrSyncData.RemoveAt(i);
				break;
			case 7:
				if (checkData.questCD == syncResult.questCD)
					arrSyncData.RemoveAt(i);
				break;
			case 9:
				if (checkData.skillCD == syncResult.skillCD)
					arrSyncData.RemoveAt(i);
				break;					
			}
		}

		for (int i = 0; i < arrSyncData.Count; i++) {
			SYNC_DATA checkData = arrSyncData[i];
			switch (checkData.datatype) {
			case 1:					
				if (checkData.PlayerID == syncResult.PlayerID) {
					return false;
				}
				break;
			case 2:				
				if (checkData.CD == syncResult.CD && checkData.CD_type == syncResult.CD_type)
					return false;
				break;
			case 3:				
				if (checkData.seqno == syncResult.seqno)
					return false;
				break;
			case 4:					
				if (checkData.seqno == syncResult.seqno)
					return false;
				break;
			case 5:					
				if (checkData.sectorCD == syncResult.sectorCD)
					return false;
				break;
			case 6:					
				if (checkData.CD == syncResult.CD && checkData.CD_type == syncResult.CD_type)
					return false;
				break;
			case 7:					
				if (checkData.questCD == syncResult.questCD)
					return false;
				break;
			case 9:
				if (checkData.skillCD == syncResult.skillCD)
					return false;
				break;					
			}		
		}		
		return true;
	}

	/// <summary>
	/// Shows a one-button popup titled with the STR015 string, listing the URL and result code, and
	/// logs both when BuildVersion.ISVERSION(256) holds.
	/// </summary>
	public void WWW_Fail(string url, int result)
	{		
		PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), "WWW_Fail!!!\n\rURL:"+url+"\n\rWWW_RESULT:"+result);

		if (BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO:RVQ WWW_Fail!!!   URL = " + url + "   WWW_RESULT = " + result);
	}

	/// <summary>
	/// Same request flow as SyncDataReq, on the coin endpoint. The reply is parsed as RES_BASE, and
	/// because it clears the shared bSyncing it also unblocks batch uploads.
	/// </summary>
	public IEnumerator SyncCoinReq(SYNC_COIN syncCoin)
	{
		string strJson = JsonConvert.SerializeObject(syncCoin);
		if (BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO === "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" Send : "+strJson);
        if (BuildVersion.ISVERSION(4096))
            TSUtil.WriteLog(strJson);
		
		System.Text.Encoding enc = System.Text.Encoding.UTF8;
		byte[] result = enc.GetBytes(strJson);

		instance.SetMD5ChecksumHeaders (result);

		WWW www = new WWW(URL_TABLE.synccoin, result, instance.headers);
		
		float fDelayTime = 0f;
		while (www.isDone == false  &&  www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null)
		{				
			if(fDelayTime < 10.0f)
			{
				if (BuildVersion.ISVERSION(256))
					Debug.Log("ALRARO === "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" Receive : "+www.text);

				Serializer s = new Serializer(typeof(RES_BASE));
				RES_BASE res = null;
				try {
					res = (RES_BASE)s.Deserialize(www.text);
				} catch (Exception e) {
					if (BuildVersion.ISVERSION(256))
						Debug.Log("ALRARO === [E]Error : Deserialize[E]" + e.Message);
				}

				if (res != null && instance.IsRightResponseMD5ChecksumHeader (www)) {
					// Success needs no follow-up, because syncCoinLast was already set when the
					// upload started.
					if (res.result == 0)
					{					
					}
					else if (res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else {					
						if (BuildVersion.ISVERSION(256))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+ res.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);		    
            PopupManager.instance.ShowPopup(7, www.error);
			if (BuildVersion.ISVERSION(256)) {
				Debug.LogWarning("ALRARO === [E]Error : www.error[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" : "+ www.error);
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++) {
					enumer.MoveNext();
					Debug.LogWarning("ALRARO === Key : " + enumer.Current.Key + " : value : "+ enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www = null;

		NetworkManager.instance.bTimeoutCheck = false;
		bSyncing = false;
	}
}
