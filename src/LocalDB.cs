/*
 * Keeps the player's game state in a local SQLite database through SimpleSQL and keeps that copy
 * in step with a game server. Changes come in through SyncLocalDB or the Save_ methods, which
 * store integers XORed by SecureInt, a few fields AES-encrypted, and a SyncStatus per row, then
 * hand each change to WWWManager for upload. SuccessSync later marks rows as confirmed or removes
 * deleted ones. At startup Load_PlayerInfo chooses between three paths: rebuilding memory from the
 * local rows (LoadMyplayerInfo and the Load_ coroutines), downloading from the server, or seeding
 * a new player from bundled CSV text assets (the Read_ coroutines). SyncLocalDB opens a
 * transaction that Update, pause and quit commit, and the key set in Start must be in place before
 * any row is read or written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// A scene component that other code reaches through the instance property; all database work runs
/// on Unity's main thread through dbManager.
/// </summary>
public class LocalDB : MonoBehaviour {
    /// <summary>
    /// Schema version the code expects. Start compares it with info.Version and calls UpdateTable
    /// on any difference, for example a stored 19 against 20.
    /// </summary>
    public const int lastVersion = 20;
	public const int initPlayerID = -1;
    /// <summary>
    /// Assigned in the Inspector. Awake changes its data path, and every query in the class goes
    /// through it.
    /// </summary>
    public SimpleSQLManager dbManager;
	/// <summary>
	/// Values stored in T_Player.LoadStatus that tell Load_PlayerInfo how far a player's data got.
	/// Save_PLAYER_INFO writes 2 (LOAD_SERVER) for guest imports, which Load_PlayerInfo treats as a
	/// download to redo, and the ReadInitPlayerInfo coroutines write LOAD_SUCCESS.
	/// </summary>
	public struct LOAD_STATUS
	{
		public const int LOAD_NONE = 0;
		public const int LOAD_INIT_DATA = 1;
		public const int LOAD_SERVER = 2;
		public const int LOAD_SUCCESS = 3;
	}
	public const int GMFRIEND_PLAYERID = 11;
	/// <summary>
	/// ReadInitPlayerInfoCor2 clears this before reporting the new player to the server, and
	/// InitializedReqCor sets it again only for a result of 0 with a matching checksum.
	/// </summary>
	public bool successInitialized = true;
    private static LocalDB s_instance;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access, then cached. It returns null when no
    /// LocalDB is in the scene, and that failure is logged only when BuildVersion.ISVERSION(256) is
    /// true.
    /// </summary>
    public static LocalDB instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(LocalDB)) as LocalDB;
                if (true == BuildVersion.ISVERSION(256))
                {
                    if (null == s_instance)
                    {
                        Debug.Log("Fail to get LocalDB Instance");
                    }
                }
            }
            return s_instance;
        }
    }
	/// <summary>
	/// Runs before Start, so on Android and in the Windows editor the database path is redirected
	/// before Start's first query.
	/// </summary>
	void Awake()
    {
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsEditor)
		{
			dbManager.sDataPath = AssetBundleManager.GetDirectorySystem();
		}	
    }

    void Start()
    {
		// SecureInt, EncryptString and DecryptString all derive their keys from this field, so it
		// must be assigned before any of them runs. Rows written under one value can only be read
		// back under the same one.
		sCryptKey = "CRYPT_KEY_PLACEHOLDER"; //- 암호화키 (주의 : 사용중에 변경해서는 안됨)

        // Expects at least one row in info; infoItem[0] throws ArgumentOutOfRangeException when
        // the table is empty.
        List<DT_Info> infoItem = dbManager.Query<DT_Info>("SELECT * FROM info");
        DT_Info infoRow = infoItem[0];
        int VerDb = infoRow.Version;
        string DeviceID = infoRow.DeviceID;
        if (true == BuildVersion.ISVERSION(256))
        {
            Debug.Log("LastDBVersion = " + LocalDB.lastVersion + "   CurDBVersion = " + VerDb);
        }
        if (VerDb != lastVersion)
        {
            UpdateTable();
        }

        // A DeviceID of "0" marks an unclaimed database, so this device claims it by writing its
        // own identifier; rewriting the same identifier changes nothing. A database claimed by
        // another device is left as it is, apart from the debug log.
        if (DeviceID == "0" || DeviceID == SystemInfo.deviceUniqueIdentifier)
        {
            if (true == BuildVersion.ISVERSION(256))
            {
                Debug.Log("내꺼");
            }
            // DeviceID is written as plain text, not through SecureInt, so it can be compared
            // directly with SystemInfo.deviceUniqueIdentifier above.
            dbManager.Execute("UPDATE info SET DeviceID = ?", SystemInfo.deviceUniqueIdentifier);
        }
        else
        {
            if (true == BuildVersion.ISVERSION(256))
            {
                Debug.Log("남의꺼");
            }
        }
    }

    /// <summary>
    /// Flushes the open transaction so that writes batched since the last Update commit reach the
    /// file before the app exits.
    /// </summary>
    void OnApplicationQuit()
    {
        if (dbManager.IsInTransaction)
        {
            dbManager.Commit();
        }
    }

    /// <summary>
    /// Commits only when the app goes to the background (pauseStatus true). Resuming does nothing;
    /// the next SyncLocalDB call opens a new transaction.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (dbManager.IsInTransaction)
            {
                dbManager.Commit();
            }
        }
    }

    /// <summary>
    /// Minimum number of seconds between the automatic commits made in Update.
    /// </summary>
    private float WAITING_TIME = 2.0f;
    /// <summary>
    /// Shared scratch field holding the SQL text of the statement about to run. Most methods
    /// overwrite it before each Execute or Query, so its value is only meaningful right before that
    /// call.
    /// </summary>
    private string query;
    /// <summary>
    /// Time.time of the last commit made by Update. It starts at 0, so the first commit can come
    /// after two seconds of play.
    /// </summary>
    private float queryTime = 0f;
    /// <summary>
    /// Batches writes: SyncLocalDB opens a transaction and this method commits it at most once per
    /// WAITING_TIME. For example, with the last commit at 10.0, an open transaction at time 11.5
    /// waits; at 12.1 it is committed and queryTime becomes 12.1.
    /// </summary>
    void Update()
    {
        if (Time.time - queryTime > WAITING_TIME)
        {            
            if (dbManager.IsInTransaction)
            {
                dbManager.Commit();
                queryTime = Time.time;
            }
        }
    }

    void OnDestroy()
    {
    }

    #region "UpdateTable"
    /// <summary>
    /// Called from Start when the schema version differs. It drops the current player's T_Player
    /// row, and when the returned list is empty it also clears that player's other tables through
    /// DeletePlayerInfo. Both platform branches run the same statements.
    /// </summary>
    public void UpdateTable()
    {
        if (true == BuildVersion.ISVERSION(256))
        {
            Debug.Log("Update Local Table");
        }
		
		if(Application.platform == RuntimePlatform.Android)
		{
			{
				// Stored PlayerIDs are XORed, so the key is passed through SecureInt to match.
				// MyPlayerInfo.playerID is whatever it holds when Start runs.
				List<DT_Player> playerItem = dbManager.Query<DT_Player>("DELETE FROM T_Player WHERE PlayerID = ?", SecureInt(MyPlayerInfo.playerID));
				if(0 >= playerItem.Count)
				{
					DeletePlayerInfo(MyPlayerInfo.playerID);
				}
			}
		}	
		else
		{
			{
				List<DT_Player> playerItem = dbManager.Query<DT_Player>("DELETE FROM T_Player WHERE PlayerID = ?", SecureInt(MyPlayerInfo.playerID));
				if(0 >= playerItem.Count)
				{
					DeletePlayerInfo(MyPlayerInfo.playerID);
				}
			}
		}
    }
    #endregion
	
    /// <summary>
    /// Entry point for single-record changes. dataType picks the table (1 player, 2 inventory, 3
    /// deploy, 4 pet, 5 world, 6 shop open, 7 quest, 8 villain, 9 skill), actionType is passed on
    /// (3 means delete), and dataSource picks the path inside the Save_ method. data must be the
    /// matching *_INFO object or the cast throws InvalidCastException; any other dataType does
    /// nothing.
    /// </summary>
    public void SyncLocalDB(int dataType, int actionType, object data, int dataSource)
    {
		// The transaction is opened before the scene checks, so even a call that is ignored in the
		// intro scene leaves a transaction open for Update to commit.
		if (false == dbManager.IsInTransaction)
        {
            // Rows written from here on stay in this transaction until Update, OnApplicationPause
            // or OnApplicationQuit commits it.
            dbManager.BeginTransaction();
        }

        // Nothing is stored while the intro scene is active.
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE) return;

        // While visiting a friend, only player, inventory and quest changes are stored. Every
        // other dataType is dropped, and control returns before the general switch.
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
        {
            switch (dataType)
            {
                case 1:
                    Save_PLAYER_INFO(dataSource);
                    break;
                case 2:
                    INVEN_INFO invenInfo = (INVEN_INFO)data;
				    Save_INVEN_INFO(invenInfo, actionType, dataSource);
                    break;
                case 7:
                    QUEST_INFO questInfo = (QUEST_INFO)data;
                    Save_QUEST_INFO(questInfo, actionType, dataSource);
                    break;
            }
			return;
        }


        // Outside the intro and friend scenes, each dataType from 1 to 9 has a save path. UCC rows
        // are not routed here; callers use the public Save_UCC_INFO directly.
        switch (dataType)
        {
            case 1:
                Save_PLAYER_INFO(dataSource);
                break;
            case 2:
                INVEN_INFO invenInfo = (INVEN_INFO)data;
                Save_INVEN_INFO(invenInfo, actionType, dataSource);
                break;
            case 3:
                DEPLOY_INFO deployInfo = (DEPLOY_INFO)data;
                Save_DEPLOY_INFO(deployInfo, actionType, dataSource);
                break;
            case 4:
                PET_INFO petInfo = (PET_INFO)data;
                Save_PET_INFO(petInfo, actionType, dataSource);
                break;
            case 5:
                WORLD_INFO worldInfo = (WORLD_INFO)data;
                Save_WORLD_INFO(worldInfo, actionType, dataSource);
                break;
            case 6:
                SHOPOPEN_INFO shopopenInfo = (SHOPOPEN_INFO)data;
                Save_SHOPOPEN_INFO(shopopenInfo, actionType, dataSource);
                break;
            case 7:
                QUEST_INFO questInfo = (QUEST_INFO)data;
                Save_QUEST_INFO(questInfo, actionType, dataSource);
                break;
            case 8:
                VILLAIN_INFO villain = (VILLAIN_INFO)data;
                Save_VILLAIN_INFO(villain, actionType, dataSource);
                break;
            case 9:
                SKILL_INFO skill = (SKILL_INFO)data;
                Save_SKILL_INFO(skill, actionType, dataSource);
                break;
        }
    }

    /// <summary>
    /// Starts the full-snapshot save as a coroutine. Unity runs the body up to its only yield
    /// inside StartCoroutine, so all rows are rewritten during this call.
    /// </summary>
    public void SaveMyplayerInfo()
    {	
		StartCoroutine( "SaveMyplayerInfoCor" );
    }
	
	/// <summary>
	/// Rewrites the current player's tables from MyPlayerInfo, covering the player row, inventory,
	/// deploy, pets, world, shop open and quests.
	/// </summary>
	IEnumerator SaveMyplayerInfoCor( )
	{
		// Clearing first means each Save_ call below finds no row and takes its insert branch.
		// Every record is therefore stored with SyncStatus 0 and queued to the server as an add.
		DeletePlayerInfo(MyPlayerInfo.playerID);
		Save_PLAYER_INFO(3);
        Save_INVEN_INFO();
        Save_DEPLOY_INFO();
        Save_PET_INFO();
        Save_WORLD_INFO();
        Save_SHOPOPEN_INFO();
        Save_QUEST_INFO();
		yield return null;
	}
		
	/// <summary>
	/// Goes through SyncLocalDB so that a transaction is open. actionType 2 is passed, but the
	/// player path uses only dataSource.
	/// </summary>
	public void SavePlayerInfo()
	{		
		SyncLocalDB(1, 2, null, 3);
	}

    /// <summary>
    /// Inserts or updates the current player's T_Player row, then asks WWWManager to sync the
    /// player. lvl, Exp, coin, frindlyPoint and starPoint are AES-encrypted, each with its own
    /// one-letter label that Load_PLAYER_INFO must repeat to decrypt. Other integers go through
    /// SecureInt, and InvenMax is stored as JSON encrypted by EncryptString.
    /// </summary>
    private void Save_PLAYER_INFO(int dataSource)
    {
        // A level of 0 is taken to mean no player is loaded, so nothing is written and no sync is
        // queued.
        if (0 == MyPlayerInfo.playerInfo.lvl) return;

        query = "SELECT PlayerID FROM T_Player WHERE PlayerID = ?";
        List<DT_Player> playerItem2 = dbManager.Query<DT_Player>(query, SecureInt(MyPlayerInfo.playerID));
        
        // Trim strips single quotes only at the ends: 'abc' becomes abc, while a'b keeps its inner
        // quote. The cleaned name is also written back to MyPlayerInfo.
        MyPlayerInfo.playerInfo.PlayerNM = MyPlayerInfo.playerInfo.PlayerNM.Trim(new char[] { '\'' });
        // Existing row: every column is updated, including SyncStatus 1, while LoadStatus keeps
        // its stored value.
        if (playerItem2.Count > 0)
        {
            // PlayerID appears both as a set column and as the key, and it is written back
            // unchanged.
            query = "UPDATE T_Player SET PlayerID = ? , lvl = ? , PlayerNM = ? ," +
                "LandmarkLvl = ? , Exp = ? , coin = ? , energy_DT = ? ,frindlyPoint = ? , happyPoint = ? , starPoint = ?, " +
                "PicURL = ? , Lastupdate_DT = ? , LastSeq = ?, SyncStatus = ? , invenMax = ? , tutorial = ? " +
                " WHERE PlayerID = ?";
			if(MyPlayerInfo.playerInfo.InvenMax[0] == 0)
			{			
				UnityEngine.Debug.Break();
			}
            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), AES_encrypt(MyPlayerInfo.playerInfo.lvl, "L"), MyPlayerInfo.playerInfo.PlayerNM,
                SecureInt(MyPlayerInfo.playerInfo.LandmarkLvl), AES_encrypt(MyPlayerInfo.playerInfo.Exp, "E"), AES_encrypt(MyPlayerInfo.playerInfo.coin, "C"), SecureInt(MyPlayerInfo.playerInfo.energy_DT),
                AES_encrypt(MyPlayerInfo.playerInfo.frindlyPoint, "F"), SecureInt(MyPlayerInfo.playerInfo.happyPoint), AES_encrypt(MyPlayerInfo.playerInfo.starPoint, "S"),
                MyPlayerInfo.playerInfo.PicURL, SecureInt(MyPlayerInfo.playerInfo.Lastupdate_DT), SecureInt(MyPlayerInfo.lastseq), SecureInt(1), EncryptString(Newtonsoft.Json.JsonConvert.SerializeObject(MyPlayerInfo.playerInfo.InvenMax)),  SecureInt(MyPlayerInfo.playerInfo.tutorial),
                SecureInt(MyPlayerInfo.playerID));
        }
        else
        {
			// New row: LoadStatus is 0 (LOAD_NONE) normally and 2 (LOAD_SERVER) when dataSource is
			// 4. Load_PlayerInfo treats status 2 after a login as an interrupted download and
			// refetches.
			int loadStatus = 0;
			if(dataSource == 4)
			{
				loadStatus = 2; //- 게스트에서 데이터 가져와야함
			}

            // LoadStatus is written only on insert; the update path above leaves it as it was.
            query = "INSERT INTO T_Player (PlayerID, lvl, PlayerNM, LandmarkLvl, Exp, coin, energy_DT, frindlyPoint, happyPoint, starPoint, PicURL, Lastupdate_DT, LastSeq, SyncStatus, invenMax, LoadStatus, tutorial) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
			if(MyPlayerInfo.playerInfo.InvenMax[0] == 0)
			{			
				UnityEngine.Debug.Break();
			}
            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), AES_encrypt(MyPlayerInfo.playerInfo.lvl, "L"), MyPlayerInfo.playerInfo.PlayerNM, 
                SecureInt(MyPlayerInfo.playerInfo.LandmarkLvl), AES_encrypt(MyPlayerInfo.playerInfo.Exp, "E"), AES_encrypt(MyPlayerInfo.playerInfo.coin, "C"), SecureInt(MyPlayerInfo.playerInfo.energy_DT), 
                AES_encrypt(MyPlayerInfo.playerInfo.frindlyPoint, "F"), SecureInt(MyPlayerInfo.playerInfo.happyPoint), AES_encrypt(MyPlayerInfo.playerInfo.starPoint, "S"),
                MyPlayerInfo.playerInfo.PicURL, SecureInt(MyPlayerInfo.playerInfo.Lastupdate_DT), SecureInt(MyPlayerInfo.lastseq), SecureInt(1), EncryptString(Newtonsoft.Json.JsonConvert.SerializeObject(MyPlayerInfo.playerInfo.InvenMax)), SecureInt(loadStatus), SecureInt(MyPlayerInfo.playerInfo.tutorial));
        }

        // Queued after the write, whether the row was inserted or updated.
        WWWManager.instance.SyncPlayerInfo();
    }

    /// <summary>
    /// Full rewrite of inventory. It clears the player's T_Inven rows, then stores the items of
    /// inventory[1] and inventory[2]; no other inventory key is written.
    /// </summary>
    private void Save_INVEN_INFO()
    {
        query = "DELETE FROM T_Inven WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID));

        // Manual enumeration bounded by Count. The dictionary must not change while
        // Save_INVEN_INFO runs, or MoveNext throws InvalidOperationException.
        Dictionary<int, INVEN_INFO>.Enumerator ie = MyPlayerInfo.inventory[1].GetEnumerator();
        for (int i = 0; MyPlayerInfo.inventory[1].Count > i; i++)
        {
            ie.MoveNext();
            Save_INVEN_INFO(ie.Current.Value);
        }
        // Second pass over inventory[2]; the rows of both dictionaries share one table and are
        // told apart by CD_type.
        Dictionary<int, INVEN_INFO>.Enumerator iee = MyPlayerInfo.inventory[2].GetEnumerator();
        for (int i = 0; MyPlayerInfo.inventory[2].Count > i; i++)
        {
            iee.MoveNext();
            Save_INVEN_INFO(iee.Current.Value);
        }
    }
	
	/// <summary>
	/// Convenience overload that uses actionType 0 with dataSource 3, the insert-or-update path.
	/// </summary>
	private void Save_INVEN_INFO(INVEN_INFO invenInfo)
	{
		Save_INVEN_INFO(invenInfo, 0, 3);
	}

    /// <summary>
    /// Writes one inventory row keyed by PlayerID, CD and CD_type and tells WWWManager what to
    /// send. SyncStatus tracks the server state of a row: 0 added locally and not yet confirmed, 1
    /// changed after confirmation, 2 waiting for a delete on the server, 3 confirmed (set by
    /// SuccessSync and by guest imports).
    /// </summary>
    private void Save_INVEN_INFO(INVEN_INFO invenInfo, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_Inven (PlayerID, CD, CD_type, cnt, SyncStatus) VALUES (?, ?, ?, ?, ?)";
				// Stored as status 0 and reported at once through SyncData with actionType 1.
				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type),
	                SecureInt(invenInfo.cnt), SecureInt(0));
				WWWManager.instance.SyncData(2, 1, invenInfo);
				break;
			// Rows just loaded from the local database need no write.
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜
			{
		        // Reads the row's current status; only the first match is used.
		        query = "SELECT PlayerID, SyncStatus FROM T_Inven WHERE PlayerID = ? and CD = ? and CD_type = ?"; //- (비교문 너무 많음)
		        List<DT_Inven> invenItem2 = dbManager.Query<DT_Inven>(query, SecureInt(MyPlayerInfo.playerID), SecureInt(invenInfo.CD),
		            SecureInt(invenInfo.CD_type));
		        if (invenItem2.Count > 0)
		        {
					// SecureInt undoes the XOR applied on write, so a stored 5^k comes back as 5.
					int prevSyncStatus = SecureInt((int)invenItem2[0].SyncStatus);
					// A row that never reached the server (status 0) is deleted outright. A
					// confirmed or changed row is kept with status 2 until SuccessSync sees the
					// server delete. prevSyncStatus is sent along so WWWManager can tell the two
					// cases apart.
					if(actionType == 3) // 삭제
					{
						if(0 == prevSyncStatus)
						{
							query = "DELETE from T_Inven WHERE PlayerID = ? and CD = ? and CD_type = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type));
						}
						else
						{
							query = "UPDATE T_Inven SET SyncStatus = ? WHERE PlayerID = ? and CD = ? and CD_type = ?";
            				dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), 
                				SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type));
						}
						WWWManager.instance.SyncData(2, 3, prevSyncStatus, invenInfo);
					}
					else
					{
						// Status 0 stays 0 and the change is sent as an add (actionType 1),
						// because the server has no row yet. Any other status becomes 1 and the
						// caller's actionType is sent. For example, a new item (0) whose count
						// changes is still sent as an add, while a confirmed item (3) becomes 1.
						int actionTypeSend = actionType;
						if(0 == prevSyncStatus) //- 추가
						{
							actionTypeSend = 1;
						}
						else
						{
							prevSyncStatus = 1;
						}
			            query = "UPDATE T_Inven SET cnt = ?, SyncStatus = ? WHERE PlayerID = ? and CD = ? and CD_type = ?";
			            dbManager.Execute(query, SecureInt(invenInfo.cnt), SecureInt(prevSyncStatus), 
			                SecureInt(MyPlayerInfo.playerID), SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type));	
						WWWManager.instance.SyncData(2, actionTypeSend, prevSyncStatus, invenInfo);				
					}
		        }
		        else
		        {
		            // No row yet: the item is inserted with status 0 and an add is queued.
		            query = "INSERT INTO T_Inven (PlayerID, CD, CD_type, cnt, SyncStatus) VALUES (?, ?, ?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type),
		                SecureInt(invenInfo.cnt), SecureInt(0));
					WWWManager.instance.SyncData(2, 1, invenInfo);
		        }	
			}
				break;
			// Guest data is inserted with status 3, so nothing is queued for it. Any exception
			// from the insert is caught and logged only in debug builds, and the loop in the
			// caller goes on.
			case 4: // 게스트에서 가져오기
		        query = "INSERT INTO T_Inven (PlayerID, CD, CD_type, cnt, SyncStatus) VALUES (?, ?, ?, ?, ?)";
				try
				{
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type),
		                SecureInt(invenInfo.cnt), SecureInt(3));
				}
				catch(Exception e)
				{
					if(true == BuildVersion.ISVERSION(256))
					{
						Debug.Log(e);
					}
				}
				break;
			// dataSource 5, like any value not listed, writes nothing.
			case 5:
				
				break;
		}
    }

    /// <summary>
    /// Full rewrite of T_Deploy from MyPlayerInfo.deploy, with one insert-or-update per entry.
    /// </summary>
    private void Save_DEPLOY_INFO()
    {
        query = "DELETE FROM T_Deploy WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID));

        Dictionary<int, DEPLOY_INFO>.Enumerator ie = MyPlayerInfo.deploy.GetEnumerator();
        for (int i = 0; MyPlayerInfo.deploy.Count > i; i++)
        {
            ie.MoveNext();
            Save_DEPLOY_INFO(ie.Current.Value);
        }
    }
	
	private void Save_DEPLOY_INFO(DEPLOY_INFO deployInfo) 
	{
		Save_DEPLOY_INFO(deployInfo, 0, 3);
	}

    /// <summary>
    /// Follows the same status rules as Save_INVEN_INFO, keyed by PlayerID and seqno. objCD and
    /// productKey are strings in memory but stored as integers, so int.Parse throws FormatException
    /// on a value that is not numeric.
    /// </summary>
    private void Save_DEPLOY_INFO(DEPLOY_INFO deployInfo, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_Deploy (PlayerID, seqno, posX, posY, dir, objstatus,objCD, issue_DT, petSeq, productKey, pet_DT, cheerUpCnt, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        		// Both parses run before the insert, so a bad objCD or productKey leaves the table
        		// untouched.
        		dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(deployInfo.seqno), SecureInt(deployInfo.posX), SecureInt(deployInfo.posY),
            	    SecureInt(deployInfo.dir), SecureInt(deployInfo.objstatus), SecureInt(int.Parse(deployInfo.objCD)), SecureInt(deployInfo.issue_DT),
            	    SecureInt(deployInfo.petSeq), SecureInt(int.Parse(deployInfo.productKey)), SecureInt(deployInfo.pet_DT), SecureInt(deployInfo.cheerUpCnt), SecureInt(0));
				WWWManager.instance.SyncData(3, 1, deployInfo);
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜
			{
		        // Deploy objects are identified by seqno alone within a player.
		        query = "SELECT PlayerID,SyncStatus FROM T_Deploy WHERE PlayerID = ? and seqno = ?";
		        List<DT_Deploy> deployItem2 = dbManager.Query<DT_Deploy>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(deployInfo.seqno));
		        if (deployItem2.Count > 0)
		        {
					int prevSyncStatus = SecureInt((int)deployItem2[0].SyncStatus);
					// Delete: a status-0 row is removed, any other row is marked 2, and SyncData
					// gets prevSyncStatus either way.
					if(actionType == 3) // 삭제
					{
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_Deploy WHERE PlayerID = ? and seqno = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(deployInfo.seqno));
						}
						else
						{
							query = "UPDATE T_Deploy SET SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(deployInfo.seqno));
						}
						WWWManager.instance.SyncData(3, 3, prevSyncStatus, deployInfo);
					}
					else
					{
						// The caller's actionType is sent unless the row is still 0, in which case
						// the change goes out as an add.
						int actionTypeSend = actionType;
						if(0 == prevSyncStatus) //- 추가
						{
							actionTypeSend = 1;
						}
						else
						{
							prevSyncStatus = 1;
						}
				        // Every column but the key is rewritten, so the whole DEPLOY_INFO must be
				        // current, not just the field that changed.
				        query = "UPDATE T_Deploy SET posX = ?, posY = ?, dir = ?, objstatus = ?, objCD = ?, issue_DT = ?, petSeq = ?, productKey = ?, pet_DT = ?, cheerUpCnt = ?, SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
				        dbManager.Execute(query, SecureInt(deployInfo.posX), SecureInt(deployInfo.posY), SecureInt(deployInfo.dir), SecureInt(deployInfo.objstatus), 
							SecureInt(int.Parse(deployInfo.objCD)), SecureInt(deployInfo.issue_DT), SecureInt(deployInfo.petSeq), SecureInt(int.Parse(deployInfo.productKey)), SecureInt(deployInfo.pet_DT), SecureInt(deployInfo.cheerUpCnt), 
					        SecureInt(prevSyncStatus), SecureInt(MyPlayerInfo.playerID), SecureInt(deployInfo.seqno));
						WWWManager.instance.SyncData(3, actionTypeSend, prevSyncStatus, deployInfo);						
					}
		        }
		        else
		        {
		            query = "INSERT INTO T_Deploy (PlayerID, seqno, posX, posY, dir, objstatus,objCD, issue_DT, petSeq, productKey, pet_DT, cheerUpCnt, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
		            // First sighting of this seqno: inserted as 0 and queued as an add.
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(deployInfo.seqno), SecureInt(deployInfo.posX), SecureInt(deployInfo.posY),
		                SecureInt(deployInfo.dir), SecureInt(deployInfo.objstatus), SecureInt(int.Parse(deployInfo.objCD)), SecureInt(deployInfo.issue_DT), 
		                SecureInt(deployInfo.petSeq), SecureInt(int.Parse(deployInfo.productKey)), SecureInt(deployInfo.pet_DT), SecureInt(deployInfo.cheerUpCnt), SecureInt(0));
					WWWManager.instance.SyncData(3, 1, deployInfo);
		        }		
			}
				break;
			case 4: // 게스트
	            query = "INSERT INTO T_Deploy (PlayerID, seqno, posX, posY, dir, objstatus, objCD, issue_DT, petSeq, productKey, pet_DT, cheerUpCnt, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				try
				{
		            // Guest import: status 3, no sync queued, and exceptions are logged only in
		            // debug builds.
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(deployInfo.seqno), SecureInt(deployInfo.posX), SecureInt(deployInfo.posY),
		                SecureInt(deployInfo.dir), SecureInt(deployInfo.objstatus), SecureInt(int.Parse(deployInfo.objCD)), SecureInt(deployInfo.issue_DT), 
		                SecureInt(deployInfo.petSeq), SecureInt(int.Parse(deployInfo.productKey)), SecureInt(deployInfo.pet_DT), SecureInt(deployInfo.cheerUpCnt), SecureInt(3));
				}
				catch(Exception e)
				{
					if(true == BuildVersion.ISVERSION(256))
					{
						Debug.Log(e);
					}
				}
				break;
			case 5:
				
				break;
		}
    }

    /// <summary>
    /// Full rewrite of T_Pet from MyPlayerInfo.pet.
    /// </summary>
    private void Save_PET_INFO()
    {
        query = "DELETE FROM T_Pet WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID));

        Dictionary<int, PET_INFO>.Enumerator ie = MyPlayerInfo.pet.GetEnumerator();
        for (int i = 0; MyPlayerInfo.pet.Count > i; i++)
        {
            ie.MoveNext();
            Save_PET_INFO(ie.Current.Value);
        }
    }

	
	/// <summary>
	/// Convenience overload for the insert-or-update path.
	/// </summary>
	private void Save_PET_INFO(PET_INFO petInfo)
	{
		Save_PET_INFO(petInfo, 0, 3);
	}
	
    /// <summary>
    /// Follows the same status rules keyed by seqno. An update is sent as actionType 2, or 1 while
    /// the row is still status 0, whatever actionType the caller passed other than 3. petCD must
    /// parse as an integer.
    /// </summary>
    private void Save_PET_INFO(PET_INFO petInfo, int actionType, int dataSource)
    {
		// Quotes are trimmed from the ends of the name before any of the writes below.
		petInfo.petName = petInfo.petName.Trim(new char[] { '\'' });
		
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_Pet (PlayerID, seqno, petCD, petStatus, objectno, petlvl,petexp, petclass, pethp, SyncStatus, petName, giftTime_DT) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            	// Server pets are stored as status 0 and reported through SyncData as adds.
            	dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(petInfo.seqno), SecureInt(int.Parse(petInfo.petCD)), SecureInt(petInfo.petstatus),
            	    SecureInt(petInfo.objectno), SecureInt(petInfo.petlvl), SecureInt(petInfo.petexp), SecureInt(petInfo.petclass), SecureInt(petInfo.pethp), SecureInt(0), petInfo.petName, SecureInt(petInfo.giftTime_DT));
				WWWManager.instance.SyncData(4, 1, petInfo);
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜
			{
		        query = "SELECT PlayerID,SyncStatus FROM T_Pet WHERE PlayerID = ? and seqno = ?";
		        List<DT_Pet> petItem2 = dbManager.Query<DT_Pet>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(petInfo.seqno));
		        if (petItem2.Count > 0)
		        {
					// prevSyncStatus is read separately in each branch; both reads decode the same
					// stored value.
					if(actionType == 3) // 삭제
					{
						int prevSyncStatus = SecureInt(petItem2[0].SyncStatus);
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_Pet WHERE PlayerID = ? and seqno = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(petInfo.seqno));
						}
						else
						{
							query = "UPDATE T_Pet SET SyncStatus = ? WHERE PlayerID = ? and seqno =?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(petInfo.seqno));
						}
						WWWManager.instance.SyncData(4, 3, prevSyncStatus, petInfo);
					}
					else
					{
						int prevSyncStatus = SecureInt(petItem2[0].SyncStatus);
						// Starts at 2 rather than the caller's actionType.
						int actionTypeSend = 2;
						if(0 == prevSyncStatus) //- 추가
						{
							actionTypeSend = 1;
						}
						else
						{
							prevSyncStatus = 1;
						}
				        query = "UPDATE T_Pet SET petCD = ? , petstatus = ? , objectno = ? ,petlvl = ? , petexp = ? , petclass = ? , pethp = ? ,SyncStatus = ? , petName = ? , giftTime_DT = ? WHERE PlayerID = ? and seqno = ?";
				        dbManager.Execute(query, SecureInt(int.Parse(petInfo.petCD)), SecureInt(petInfo.petstatus), SecureInt(petInfo.objectno),
				            SecureInt(petInfo.petlvl), SecureInt(petInfo.petexp), SecureInt(petInfo.petclass), SecureInt(petInfo.pethp), SecureInt(prevSyncStatus), petInfo.petName, SecureInt(petInfo.giftTime_DT),
				            SecureInt(MyPlayerInfo.playerID), SecureInt(petInfo.seqno));
						WWWManager.instance.SyncData(4, actionTypeSend, prevSyncStatus, petInfo);		
					}
		        }
		        else
		        {
		            query = "INSERT INTO T_Pet (PlayerID, seqno, petCD, petstatus, objectno, petlvl,petexp, petclass, pethp, SyncStatus, petName, giftTime_DT) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
		            // New pet: status 0 and an add queued.
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(petInfo.seqno), SecureInt(int.Parse(petInfo.petCD)), SecureInt(petInfo.petstatus),
		                SecureInt(petInfo.objectno), SecureInt(petInfo.petlvl), SecureInt(petInfo.petexp), SecureInt(petInfo.petclass), SecureInt(petInfo.pethp), SecureInt(0), petInfo.petName, SecureInt(petInfo.giftTime_DT));
					WWWManager.instance.SyncData(4, 1, petInfo);
		        }	
			}
				break;
			case 4:
	            // Guest pets are stored as status 3 and are not queued; exceptions are caught and
	            // logged only in debug builds.
	            query = "INSERT INTO T_Pet (PlayerID, seqno, petCD, petstatus, objectno, petlvl,petexp, petclass, pethp, SyncStatus, petName, giftTime_DT) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				try
				{
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(petInfo.seqno), SecureInt(int.Parse(petInfo.petCD)), SecureInt(petInfo.petstatus),
		                SecureInt(petInfo.objectno), SecureInt(petInfo.petlvl), SecureInt(petInfo.petexp), SecureInt(petInfo.petclass), SecureInt(petInfo.pethp), SecureInt(3), petInfo.petName, SecureInt(petInfo.giftTime_DT));
				}
				catch(Exception e)
				{
					if(true == BuildVersion.ISVERSION(256))
					{
						Debug.Log(e);
					}
				}
				break;
			case 5:
				
				break;
		}
    }
	
    /// <summary>
    /// Full rewrite of T_World from MyPlayerInfo.world, which is keyed by string.
    /// </summary>
    private void Save_WORLD_INFO()
    {
        query = "DELETE FROM T_World WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID));

        Dictionary<string, WORLD_INFO>.Enumerator ie = MyPlayerInfo.world.GetEnumerator();
        for (int i = 0; MyPlayerInfo.world.Count > i; i++)
        {
            ie.MoveNext();
            Save_WORLD_INFO(ie.Current.Value);
        }
    }
	
	private void Save_WORLD_INFO(WORLD_INFO worldInfo)
	{
		Save_WORLD_INFO(worldInfo, 0, 3);
	}

    /// <summary>
    /// World rows are keyed by sectorCD, which is parsed to int for every statement. Unlike
    /// inventory, deleting a status-0 row returns without notifying WWWManager, and deletes and
    /// updates are sent without prevSyncStatus.
    /// </summary>
    private void Save_WORLD_INFO(WORLD_INFO worldInfo, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_World (PlayerID, sectorCD, SyncStatus) VALUES (?, ?, ?)";
        		// A sectorCD that is not numeric throws FormatException before the insert.
        		dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(worldInfo.sectorCD)), SecureInt(0));
				WWWManager.instance.SyncData(5, 1, worldInfo);
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜
			{
		        query = "SELECT PlayerID, SyncStatus FROM T_World WHERE PlayerID = ? and sectorCD = ?";
		        List<DT_World> worldItem2 = dbManager.Query<DT_World>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(int.Parse(worldInfo.sectorCD)));
		        if (worldItem2.Count > 0)
		        {
					if(actionType == 3)
					{
						int prevSyncStatus = SecureInt(worldItem2[0].SyncStatus);
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_World  WHERE PlayerID = ? and sectorCD = ?";
        					dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(worldInfo.sectorCD)));
							// Early return: the server never had this sector, so there is nothing
							// to report.
							return;
						}
						else
						{
							query = "UPDATE T_World SET SyncStatus = ? WHERE PlayerID = ? and sectorCD = ?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(worldInfo.sectorCD)));
						}
						// The delete is queued only for rows the server already knew, that is
						// status 1, 2 or 3.
						WWWManager.instance.SyncData(5, 3, worldInfo);
					}
					else
					{
						int prevSyncStatus = SecureInt(worldItem2[0].SyncStatus);
						if(0 != prevSyncStatus)
						{
							prevSyncStatus = 1;
						}
					    // The key column is set to the same sectorCD, so in effect only SyncStatus
					    // changes: 0 stays 0, and anything else becomes 1.
					    query = "UPDATE T_World SET sectorCD = ?, SyncStatus = ? WHERE PlayerID = ? and sectorCD = ?";
						dbManager.Execute(query, SecureInt(int.Parse(worldInfo.sectorCD)), SecureInt(prevSyncStatus), SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(worldInfo.sectorCD)));
						// Always sent as an update, even when the row is still status 0.
						WWWManager.instance.SyncData(5, 2, worldInfo);
					}
		        }
		        else
		        {
		            query = "INSERT INTO T_World (PlayerID, sectorCD, SyncStatus) VALUES (?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(worldInfo.sectorCD)), SecureInt(0));
					WWWManager.instance.SyncData(5, 1, worldInfo);
		        }	
			}
				break;
			case 4:
	            query = "INSERT INTO T_World (PlayerID, sectorCD, SyncStatus) VALUES (?, ?, ?)";
				try
				{
		            // Guest sectors are stored as status 3; exceptions are logged only in debug
		            // builds.
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(worldInfo.sectorCD)), SecureInt(3));
				}
				catch(Exception e)
				{
					if(true == BuildVersion.ISVERSION(256))
					{
						Debug.Log(e);
					}
				}
				break;
			case 5:
				
				break;
		}
    }
	
    /// <summary>
    /// Full rewrite of T_Shopopen from MyPlayerInfo.shopopen.
    /// </summary>
    private void Save_SHOPOPEN_INFO()
    {
        query = "DELETE FROM T_Shopopen WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID));

        Dictionary<int, SHOPOPEN_INFO>.Enumerator ie = MyPlayerInfo.shopopen.GetEnumerator();
        for (int i = 0; MyPlayerInfo.shopopen.Count > i; i++)
        {
            ie.MoveNext();
            Save_SHOPOPEN_INFO(ie.Current.Value);
        }
    }
	
	private void Save_SHOPOPEN_INFO(SHOPOPEN_INFO shopopenInfo)
	{
		Save_SHOPOPEN_INFO(shopopenInfo, 0, 3);
	}

    /// <summary>
    /// Shop-open rows are keyed by CD_type and CD and follow the world rules: a status-0 delete
    /// returns silently, and updates always go out as actionType 2 without prevSyncStatus.
    /// </summary>
    private void Save_SHOPOPEN_INFO(SHOPOPEN_INFO shopopenInfo, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_Shopopen (PlayerID, CD_type, CD, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?)";
        		// Server data is stored as status 0 and queued as an add.
        		dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD),
        		    SecureInt(shopopenInfo.issue_DT), SecureInt(0));
				WWWManager.instance.SyncData(6, 1, shopopenInfo);
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜
			{
		        query = "SELECT PlayerID, SyncStatus FROM T_Shopopen WHERE PlayerID = ? and CD_type = ? and CD = ?";
		        List<DT_Shopopen> shopopenItem2 = dbManager.Query<DT_Shopopen>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD));
		        if (shopopenItem2.Count > 0)
		        {
					if(actionType == 3)
					{
						int prevSyncStatus = SecureInt(shopopenItem2[0].SyncStatus);
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_Shopopen WHERE PlayerID = ? and CD_type = ? and CD = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD));
							// Early return: a row the server never saw needs no delete request.
							return;
						}
						else
						{
							query = "UPDATE T_Shopopen SET SyncStatus = ? WHERE PlayerID = ? and CD_type = ? and CD = ?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD));
						}
						// Marked 2 above and reported as a delete.
						WWWManager.instance.SyncData(6, 3, shopopenInfo);
					}
					else
					{
						int prevSyncStatus = SecureInt(shopopenItem2[0].SyncStatus);
						if(0 != prevSyncStatus)
						{
							prevSyncStatus = 1;
						}
			            // Only issue_DT and SyncStatus change; status 0 stays 0 and any other
			            // becomes 1.
			            query = "UPDATE T_Shopopen SET issue_DT = ? , SyncStatus = ? WHERE PlayerID = ? and CD_type = ? and CD = ?";
			            dbManager.Execute(query, SecureInt(shopopenInfo.issue_DT), SecureInt(prevSyncStatus),
			                SecureInt(MyPlayerInfo.playerID), SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD));
						WWWManager.instance.SyncData(6, 2, shopopenInfo);
					}
		        }
		        else
		        {
		            query = "INSERT INTO T_Shopopen (PlayerID, CD_type, CD, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD),
		                SecureInt(shopopenInfo.issue_DT), SecureInt(0));
					WWWManager.instance.SyncData(6, 1, shopopenInfo);
		        }	
			}
				break;
			case 4:
	            query = "INSERT INTO T_Shopopen (PlayerID, CD_type, CD, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?)";
	            // Unlike the other guest paths, this insert has no try/catch, so an exception
	            // reaches the caller.
	            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(shopopenInfo.CD_type), SecureInt(shopopenInfo.CD),
	                SecureInt(shopopenInfo.issue_DT), SecureInt(3));
				break;
			case 5:
				
				break;
		}		
    }

    /// <summary>
    /// Full rewrite of T_Quest from MyPlayerInfo.quest.
    /// </summary>
    private void Save_QUEST_INFO()
    {
        query = "DELETE FROM T_Quest WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID));

        Dictionary<int, QUEST_INFO>.Enumerator ie = MyPlayerInfo.quest.GetEnumerator();
        for (int i = 0; MyPlayerInfo.quest.Count > i; i++)
        {
            ie.MoveNext();
            Save_QUEST_INFO(ie.Current.Value);
        }
    }
	
	private void Save_QUEST_INFO(QUEST_INFO questInfo)
	{
		Save_QUEST_INFO(questInfo, 0, 3);
	}

    /// <summary>
    /// Quest rows are keyed by questCD and follow the inventory rules, except that updates are sent
    /// as actionType 2, or 1 while the row is still status 0.
    /// </summary>
    private void Save_QUEST_INFO(QUEST_INFO questInfo, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_Quest (PlayerID, questCD, questStatus, data1, data2, issue_DT, SyncStatus, petCD) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
        		// Server quests are stored as status 0 and queued as adds.
        		dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(questInfo.questCD), SecureInt(questInfo.questStatus),
        		    SecureInt(questInfo.data1), SecureInt(questInfo.data2), SecureInt(questInfo.issue_DT), SecureInt(0), SecureInt(questInfo.petCD));
				WWWManager.instance.SyncData(7, 1, questInfo);
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜
			{
		        query = "SELECT PlayerID, SyncStatus FROM T_Quest WHERE PlayerID = ? and questCD = ?";
		        List<DT_Quest> questItem2 = dbManager.Query<DT_Quest>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(questInfo.questCD));
		        if (questItem2.Count > 0)
		        {
					// Read once and used by both the delete and update branches.
					int prevSyncStatus = SecureInt(questItem2[0].SyncStatus);
					if(actionType == 3)
					{
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_Quest WHERE PlayerID = ? and questCD = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(questInfo.questCD));
						}
						else
						{
							query = "UPDATE T_Quest SET SyncStatus = ? WHERE PlayerID = ? and questCD = ?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(questInfo.questCD));
						}
						WWWManager.instance.SyncData(7, 3, prevSyncStatus, questInfo);
					}
					else
					{
						// Fixed at 2 rather than taken from the caller.
						int actionTypeSend = 2;
						if(0 == prevSyncStatus) //- 추가
						{
							actionTypeSend = 1;
						}
						else
						{
							prevSyncStatus = 1;
						}
			            // The update writes every quest column, including petCD.
			            query = "UPDATE T_Quest SET questStatus = ? , data1 = ? , data2 = ? , issue_DT = ? , SyncStatus = ? , petCD = ? WHERE PlayerID = ? and questCD = ?";
			            dbManager.Execute(query, SecureInt(questInfo.questStatus), SecureInt(questInfo.data1), SecureInt(questInfo.data2),
			                SecureInt(questInfo.issue_DT), SecureInt(prevSyncStatus), SecureInt(questInfo.petCD), SecureInt(MyPlayerInfo.playerID), SecureInt(questInfo.questCD));
						WWWManager.instance.SyncData(7, actionTypeSend, prevSyncStatus, questInfo);
					}
		        }
		        else
		        {
		            query = "INSERT INTO T_Quest (PlayerID, questCD, questStatus, data1, data2, issue_DT, SyncStatus, petCD) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(questInfo.questCD), SecureInt(questInfo.questStatus),
		                SecureInt(questInfo.data1), SecureInt(questInfo.data2), SecureInt(questInfo.issue_DT), SecureInt(0), SecureInt(questInfo.petCD));
					WWWManager.instance.SyncData(7, 1, questInfo);
		        }	
			}
				break;
			case 4:
	            query = "INSERT INTO T_Quest (PlayerID, questCD, questStatus, data1, data2, issue_DT, SyncStatus, petCD) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
				try
				{
		            // Guest quests are stored as status 3; exceptions are logged only in debug
		            // builds.
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(questInfo.questCD), SecureInt(questInfo.questStatus),
		                SecureInt(questInfo.data1), SecureInt(questInfo.data2), SecureInt(questInfo.issue_DT), SecureInt(3), SecureInt(questInfo.petCD));
				}
				catch(Exception e)
				{
					if(true == BuildVersion.ISVERSION(256))
					{
						Debug.Log(e);
					}
				}
				break;
			case 5:
				
				break;
		}		
    }

    /// <summary>
    /// Convenience overload for the insert-or-update path.
    /// </summary>
    private void Save_VILLAIN_INFO(VILLAIN_INFO villain)
    {
        Save_VILLAIN_INFO(villain, 0, 3);
    }

    /// <summary>
    /// Villain rows never produce server sync calls in this method. Server data and updates are
    /// stored as status 3, while new rows and guest rows are stored as 0. A delete removes the row
    /// at once, whatever its status.
    /// </summary>
    private void Save_VILLAIN_INFO(VILLAIN_INFO villain, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_PetVillain (PlayerID, seqno, PetSeq, VillainCD, VillainHP, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?)";
        		// Server villains are stored as status 3 and nothing is queued.
        		dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(villain.seqno), SecureInt(villain.PetSeq), SecureInt(int.Parse(villain.VillainCD)),
        		    SecureInt(villain.VillainHP), SecureInt(villain.issue_DT), SecureInt(3));
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜			
			{
		        query = "SELECT PlayerID,SyncStatus FROM T_PetVillain WHERE PlayerID = ? and seqno = ?";
		        List<DT_PetVillain> petvillainItem2 = dbManager.Query<DT_PetVillain>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(villain.seqno));
		        if (petvillainItem2.Count > 0)
		        {
					if(actionType == 3)
					{
			            // No status check is made; the row is removed immediately.
			            query = "DELETE FROM T_PetVillain WHERE PlayerID = ? and seqno = ?";
			            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(villain.seqno));							
					}
					else
					{
			            // An update stores status 3 whatever the row held before.
			            query = "UPDATE T_PetVillain SET petSeq = ? , VillainCD = ? , VillainHP = ? , issue_DT = ? , SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
			            dbManager.Execute(query, SecureInt(villain.PetSeq), SecureInt(int.Parse(villain.VillainCD)),SecureInt(villain.VillainHP),
			                SecureInt(villain.issue_DT), SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(villain.seqno));
					}
		        }
		        else
		        {
		            // New villain rows are stored as 0; Load_VILLAIN_INFO loads them regardless of
		            // status.
		            query = "INSERT INTO T_PetVillain (PlayerID, seqno, PetSeq, VillainCD, VillainHP, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(villain.seqno), SecureInt(villain.PetSeq), SecureInt(int.Parse(villain.VillainCD)),
		                SecureInt(villain.VillainHP), SecureInt(villain.issue_DT), SecureInt(0));
		        }	
			}
				break;
			case 4:
	            query = "INSERT INTO T_PetVillain (PlayerID, seqno, PetSeq, VillainCD, VillainHP, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?)";
	            // Guest villains are stored as 0 here, not 3 as in the other guest paths.
	            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(villain.seqno), SecureInt(villain.PetSeq), SecureInt(int.Parse(villain.VillainCD)),
	                SecureInt(villain.VillainHP), SecureInt(villain.issue_DT), SecureInt(0));
				break;
			case 5:
				
				break;
		}		
    }
	
    /// <summary>
    /// Public overload for the insert-or-update path.
    /// </summary>
    public void Save_UCC_INFO(UCC_INFO uccInfo)
    {
        Save_UCC_INFO(uccInfo, 0, 3);
    }

    /// <summary>
    /// UCC rows are keyed by seqno. Server data (dataSource 1) writes nothing here. Deleting a
    /// confirmed row marks it 2 and asks AssetBundleManager to remove the uploaded file, while
    /// deleting a status-0 row simply drops it. LOAD_AFTER_SYNC_UCC_INFO starts uploads later,
    /// based on the statuses written here.
    /// </summary>
    public void Save_UCC_INFO(UCC_INFO uccInfo, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜			
			{
		        query = "SELECT PlayerID,SyncStatus FROM T_UCC WHERE PlayerID = ? and seqno = ?";
		        List<DT_UCC> uccItem2 = dbManager.Query<DT_UCC>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(uccInfo.seqno));
		        if (uccItem2.Count > 0)
		        {
					if(actionType == 3)
					{
						// The same status rule applies: a row that never reached the server is
						// dropped outright.
						int prevSyncStatus = SecureInt(uccItem2[0].SyncStatus);
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_UCC WHERE PlayerID = ? and seqno = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(uccInfo.seqno));
							return;
						}
						else
						{
							query = "UPDATE T_UCC SET SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(uccInfo.seqno));
						}
						// For rows the server knew, the uploaded file is removed right away as
						// well as being marked 2.
						AssetBundleManager.instance.RemoveUCCCor(uccInfo);
					}
					else
					{
						int prevSyncStatus = SecureInt(uccItem2[0].SyncStatus);
						if(0 != prevSyncStatus)
						{
							prevSyncStatus = 1;
						}
			            // data and URL are stored as plain strings; only the integers go through
			            // SecureInt.
			            query = "UPDATE T_UCC SET dataType = ? , data = ? , URL = ? , SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
			            dbManager.Execute(query, SecureInt(uccInfo.dataType), uccInfo.data, uccInfo.URL,
			                SecureInt(prevSyncStatus), SecureInt(MyPlayerInfo.playerID), SecureInt(uccInfo.seqno));
					}
		        }
		        else
		        {
		            // UCCType is written only on insert; updates keep the stored type.
		            query = "INSERT INTO T_UCC (PlayerID, UCCType, seqno, dataType, data, URL, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(uccInfo.UCCType), SecureInt(uccInfo.seqno), 
						SecureInt(uccInfo.dataType), uccInfo.data, uccInfo.URL, SecureInt(0));
		        }	
			}
				break;
			case 4:
	            query = "INSERT INTO T_UCC (PlayerID, UCCType, seqno, dataType, data, URL, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?)";
	            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(uccInfo.UCCType), SecureInt(uccInfo.seqno), 
					SecureInt(uccInfo.dataType), uccInfo.data, uccInfo.URL, SecureInt(3));
				break;
			case 5:
				
				break;
		}		
    }
	
	
    /// <summary>
    /// Convenience overload for the insert-or-update path.
    /// </summary>
    private void Save_SKILL_INFO(SKILL_INFO skill)
    {
        Save_SKILL_INFO(skill, 0, 3);
    }

    /// <summary>
    /// Skill rows are keyed by skillCD, which is parsed to int for every statement. They follow the
    /// world rules: a status-0 delete returns silently, and updates are sent as actionType 2.
    /// </summary>
    private void Save_SKILL_INFO(SKILL_INFO skill, int actionType, int dataSource)
    {
		switch(dataSource)
		{
			case 1: // 서버에서 가져오기
				query = "INSERT INTO T_Skill (PlayerID, skillCD, issue_DT, SyncStatus) VALUES (?, ?, ?, ?)";
        		// Server skills are stored as 0 and queued as adds.
        		dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(skill.skillCD)), 
        		    SecureInt(skill.issue_DT), SecureInt(0));
				WWWManager.instance.SyncData(9, 1, skill);
				break;
			case 2: // 로컬DB에서 불러오기
				break;
			case 3: // 주체 바뀜			
			{
		        query = "SELECT PlayerID,SyncStatus FROM T_Skill WHERE PlayerID = ? and skillCD = ?";
		        List<DT_Skill> skillItem2 = dbManager.Query<DT_Skill>(query, SecureInt(MyPlayerInfo.playerID), 
		            SecureInt(int.Parse(skill.skillCD)));
		        if (skillItem2.Count > 0)
		        {
					if(actionType == 3)
					{
						int prevSyncStatus = SecureInt(skillItem2[0].SyncStatus);
						if(0 == prevSyncStatus)
						{
							query = "DELETE FROM T_Skill WHERE PlayerID = ? and SkillCD = ?";
            				dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(skill.skillCD)));
							// Early return: the server never had this skill.
							return;
						}
						else
						{
							query = "UPDATE T_SKill SET SyncStatus = ? WHERE PlayerID = ? and skillCD = ?";
        					dbManager.Execute(query, SecureInt(2), SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(skill.skillCD)));
						}
						WWWManager.instance.SyncData(9, 3, skill);
					}
					else
					{
						int prevSyncStatus = SecureInt(skillItem2[0].SyncStatus);
						if(0 != prevSyncStatus)
						{
							prevSyncStatus = 1;
						}
			            // The key is set to itself, so in effect only issue_DT and SyncStatus
			            // change.
			            query = "UPDATE T_Skill SET skillCD = ? , issue_DT = ? , SyncStatus = ? WHERE PlayerID = ? and skillCD = ?";
			            dbManager.Execute(query, SecureInt(int.Parse(skill.skillCD)), SecureInt(skill.issue_DT), 
			                SecureInt(prevSyncStatus), SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(skill.skillCD)));
						WWWManager.instance.SyncData(9, 2, skill);
					}
		        }
		        else
		        {
		            query = "INSERT INTO T_Skill (PlayerID, skillCD, issue_DT, SyncStatus) VALUES (?, ?, ?, ?)";
		            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(skill.skillCD)), SecureInt(skill.issue_DT), SecureInt(0));
					WWWManager.instance.SyncData(9, 1, skill);
		        }
			}
				break;
			case 4:
	            query = "INSERT INTO T_Skill (PlayerID, skillCD, issue_DT, SyncStatus) VALUES (?, ?, ?, ?)";
	            // Guest skills are stored as status 3, without try/catch.
	            dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(int.Parse(skill.skillCD)), SecureInt(skill.issue_DT), SecureInt(3));
				break;
			case 5:
				break;
		}		
    }
										
    /// <summary>
    /// Rebuilds MyPlayerInfo from the local rows of playerID, then queues unsynced rows, refreshes
    /// the UI and marks loading complete. The Load_ coroutines start in two waves one frame apart.
    /// Each runs its query and loop inside StartCoroutine up to its only yield, so player,
    /// inventory, world and UCC data are in memory before deploy, pets, shop, quests, villains and
    /// skills load.
    /// </summary>
    private IEnumerator LoadMyplayerInfo(int playerID)
    {
        if (true == BuildVersion.ISVERSION(256))
        {
            Debug.Log("LoadMyplayerInfo PlayerID = " + playerID);
        }

        // Both player stores are cleared first so that rows from a previous player do not mix in.
        FriendPlayerInfo.Reset();
        MyPlayerInfo.Reset();

        // Coroutines are started by name, so the method names must stay exactly as written.
        StartCoroutine("Load_PLAYER_INFO", playerID);
        StartCoroutine("Load_INVEN_INFO", playerID);
        StartCoroutine("Load_WORLD_INFO", playerID);
		StartCoroutine("Load_UCC_INFO", playerID);
		
		yield return null;

        // Deploy loading creates world objects, so it runs after world sectors have been added.
        StartCoroutine("Load_DEPLOY_INFO", playerID);
        StartCoroutine("Load_PET_INFO", playerID);
        StartCoroutine("Load_SHOPOPEN_INFO", playerID);
        StartCoroutine("Load_QUEST_INFO", playerID);
        StartCoroutine("Load_VILLAIN_INFO", playerID);
		StartCoroutine("Load_SKILL_INFO", playerID);

        yield return null;
		
		// Sends everything the Load_ coroutines queued through SyncData.
		WWWManager.instance.ImmediateSync();
		
		// A visit-type loading screen is hidden here; other loading types are left to their own
		// callers.
		if(LoadingManager.instance.GetLoadingType() == LOADINGTYPE.VISIT)
		{
			LoadingManager.instance.HideLoading();
		}
		
		// The main info panels are not shown over an open quest panel.
		if(false == UIManagerScript.instance.IsActivePanel(UI_PANEL.QUEST_PANEL))
		{
	        MainUIScript_NGUI.instance.ShowMyInfo(); //- 여기는 DT불러와진 이후임
	        MainUIScript_NGUI.instance.ShowInfoPanel();
	        MainUIScript_NGUI.instance.ShowMenuButtonPanel();
		}
        // Set before LoadingAfterWork so the steps it starts see a completed load.
        MyPlayerInfo.loadComplete = true;
        LoadingAfterWork(playerID);
        MainUIScript_NGUI.instance.UpdatePlayerInfo();
		
		// Grants one point per full LOVELY_POINT_TIME since energy_DT and keeps the leftover
		// seconds. For example, with a 300-second period, 1000 seconds elapsed gives 3 points and
		// 100 seconds of rest, and energy_DT becomes now minus 100 so the partial period carries
		// over.
		int interval = TSUtil.NowUnixTime() - MyPlayerInfo.playerInfo.energy_DT; //- 친밀도 시간 지난만큼 충전
		int lovelyPoint = interval / MyPlayerInfo.LOVELY_POINT_TIME;
		
		// Nothing is granted below one full period, or when the points already reach
		// MAX_LOVELY_POINT.
		if(0 < lovelyPoint && MyPlayerInfo.playerInfo.frindlyPoint < MyPlayerInfo.MAX_LOVELY_POINT)
		{
			int restTime = interval % MyPlayerInfo.LOVELY_POINT_TIME;
								
			MyPlayerInfo.UpdateMoney(3, lovelyPoint);
			
			MyPlayerInfo.playerInfo.energy_DT = TSUtil.NowUnixTime() - restTime;
		}
		
		// The cash request is made only for a logged-in account.
		if(MyPlayerInfo.login)
		{
		    NetworkManager.instance.CashGetReq();
		}
		TipManager.instance.Init(); // Tip Init Position

		yield return null;
    }
    /// <summary>
    /// Finishing steps shared by LoadMyplayerInfo and ReadInitPlayerInfoCor2 once MyPlayerInfo is
    /// filled: villain list, abuse report, profile picture, tutorial resume, UCC upload or removal,
    /// effects, and a full progress bar.
    /// </summary>
    public void LoadingAfterWork(int playerID)
    {
        SceneManager.instance.villainManager.ShowHuntList();
        SceneManager.instance.timerManager.AbusingInfoSend();

        // The stored profile picture is shown only in the player's own scene, and only when the
        // file exists locally.
        if (SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE &&
            SceneManager.instance.sceneStatus != SCENE_STATUS.INTRO_SCENE &&
            true == System.IO.File.Exists(ProfileScript_NGUI.myPictureUrl))
        {
            MainUIScript_NGUI.instance.SetPicture("file://" + ProfileScript_NGUI.myPictureUrl);
        }
		
        // Tutorial steps 1 to 29 resume; 0, or 30 and above, start nothing.
        if (0 < MyPlayerInfo.playerInfo.tutorial && MyPlayerInfo.playerInfo.tutorial < 30)
        {
            TUTORIAL_TABLE.TutorialStart(MyPlayerInfo.playerInfo.tutorial);
        }
		
		// Runs the second UCC pass, which uploads or removes files according to their stored
		// status.
		StartCoroutine( "LOAD_AFTER_SYNC_UCC_INFO", playerID );
        
		EffectManager.instance.Init(); // Init effect
		LoadingManager.instance.SetProgressBarValue(1);
    }

    /// <summary>
    /// Reads the player row and reverses each encoding used by Save_PLAYER_INFO: AES_decrypt with
    /// the same one-letter labels, SecureInt for the XORed integers, and DecryptString plus JSON
    /// for InvenMax. A failed AES decrypt yields 1 rather than an error. The row's SyncStatus
    /// decides whether a player add, update or delete is queued.
    /// </summary>
    private IEnumerator Load_PLAYER_INFO(int playerID)
    {
        query = "SELECT * FROM T_Player WHERE PlayerID = ?";
        List<DT_Player> playerItem = dbManager.Query<DT_Player>(query, SecureInt(playerID));
		
        // One row is expected; with several, the last one's values remain.
        foreach (DT_Player playerRow in playerItem)
        {	
            MyPlayerInfo.playerInfo.lvl = AES_decrypt(playerRow.lvl, "L");
            MyPlayerInfo.playerInfo.PlayerNM = playerRow.PlayerNM;
            MyPlayerInfo.playerInfo.LandmarkLvl = SecureInt(playerRow.LandmarkLvl);
			// Login gives these in a HONGKONG build (NetworkManager.LoginSuccessInit); without a login, or in any other build, they come from here.
			if(PatchVersion.countryType != CountryType.HONGKONG || !MyPlayerInfo.login)
			{
            	MyPlayerInfo.playerInfo.Exp = AES_decrypt(playerRow.Exp, "E");
            	MyPlayerInfo.playerInfo.coin = AES_decrypt(playerRow.coin, "C");
            	MyPlayerInfo.playerInfo.frindlyPoint = AES_decrypt(playerRow.frindlyPoint, "F");
			}
			if(true == BuildVersion.ISVERSION(256))
			{
				Debug.Log("Load_PLAYER_INFO : " + MyPlayerInfo.playerInfo.Exp + " " + MyPlayerInfo.playerInfo.coin + " " + MyPlayerInfo.playerInfo.frindlyPoint);				
			}
			MyPlayerInfo.playerInfo.energy_DT = SecureInt(playerRow.energy_DT);
            MyPlayerInfo.playerInfo.happyPoint = SecureInt(playerRow.happyPoint);
            MyPlayerInfo.playerInfo.starPoint = AES_decrypt(playerRow.starPoint, "S");
            MyPlayerInfo.playerInfo.PicURL = playerRow.PicURL;
            MyPlayerInfo.playerInfo.Lastupdate_DT = SecureInt(playerRow.Lastupdate_DT);
            // InvenMax is saved as Newtonsoft JSON and read back with JsonExSerializer as an int
            // array.
            JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(int[]));
			MyPlayerInfo.playerInfo.InvenMax = (int[])serializer.Deserialize(DecryptString(playerRow.invenMax));
            MyPlayerInfo.lastseq = SecureInt(playerRow.LastSeq);
            MyPlayerInfo.playerInfo.tutorial = SecureInt(playerRow.tutorial);
			// Status 3 queues nothing, since the server already has this state.
			int syncStatus = SecureInt(playerRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(1, 1, MyPlayerInfo.playerInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(1, 2, MyPlayerInfo.playerInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(1, 3, MyPlayerInfo.playerInfo);
					break;
			}
        }
		
		// Add Expansion Code
		if(MyPlayerInfo.playerInfo.InvenMax.Length < 6)
		{
			// Rows saved with fewer than six inventory caps are widened: the first three are
			// copied and the rest left at 0, so [8,5,5] becomes [8,5,5,0,0,0]. The stored array
			// needs at least three entries here.
			int[] tempInvenMax = new int[6];
			tempInvenMax[2] = MyPlayerInfo.playerInfo.InvenMax[2];
			tempInvenMax[0] = MyPlayerInfo.playerInfo.InvenMax[0];
			tempInvenMax[1] = MyPlayerInfo.playerInfo.InvenMax[1];
			tempInvenMax[5] = 0;
			
			MyPlayerInfo.playerInfo.InvenMax = tempInvenMax;
		}

        yield return null;
    }
    /// <summary>
    /// Rebuilds inventory from T_Inven. Rows with status 0, 1 or 2 are queued as add, update or
    /// delete; status 3 queues nothing.
    /// </summary>
    private IEnumerator Load_INVEN_INFO(int playerID)
    {
        query = "SELECT * FROM T_Inven WHERE PlayerID = ?";
        List<DT_Inven> invenItem = dbManager.Query<DT_Inven>(query, SecureInt(playerID));
        foreach (DT_Inven invenRow in invenItem)
        {
            INVEN_INFO invenInfo = new INVEN_INFO();
            invenInfo.CD = SecureInt(invenRow.CD);
            invenInfo.CD_type = SecureInt(invenRow.CD_type);
            invenInfo.cnt = SecureInt(invenRow.cnt);
			// A row marked 2 is still queued for deletion on the server before it is skipped
			// below.
			int syncStatus = SecureInt(invenRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(2, 1, invenInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(2, 2, invenInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(2, 3, invenInfo);
					break;
			}
			
			if(2 == syncStatus) //- 동기화 상태가 2면 무시함
			{				
				continue;
			}
			else 
			{
				// Every MyPlayerInfo.Add* call on this local-load path passes 2, while the Read_
				// seeding coroutines pass 1.
				MyPlayerInfo.AddInventoryItem(invenInfo, 2);
			}
        }

        yield return null;
    }
    /// <summary>
    /// Rebuilds deploy entries and creates their world objects; rows marked 2 are queued for
    /// deletion but get no object.
    /// </summary>
    private IEnumerator Load_DEPLOY_INFO(int playerID)
    {
        query = "SELECT * FROM T_Deploy WHERE PlayerID = ?";
        List<DT_Deploy> deployItem = dbManager.Query<DT_Deploy>(query, SecureInt(playerID));
        foreach (DT_Deploy deployRow in deployItem)
        {
            DEPLOY_INFO deployInfo = new DEPLOY_INFO();
            deployInfo.seqno = SecureInt(deployRow.seqno);
            deployInfo.posX = SecureInt(deployRow.posX);
            deployInfo.posY = SecureInt(deployRow.posY);
            deployInfo.dir = SecureInt(deployRow.dir);
            deployInfo.objstatus = SecureInt(deployRow.objstatus);
            // objCD and productKey are stored as integers and turned back into the strings the
            // in-memory type uses.
            deployInfo.objCD = SecureInt(deployRow.objCD).ToString();
            deployInfo.issue_DT = SecureInt(deployRow.issue_DT);
            deployInfo.petSeq = SecureInt(deployRow.petSeq);
            deployInfo.productKey = SecureInt(deployRow.productKey).ToString();
            deployInfo.pet_DT = SecureInt(deployRow.pet_DT);
            deployInfo.cheerUpCnt = SecureInt(deployRow.cheerUpCnt);
			int syncStatus = SecureInt(deployRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(3, 1, deployInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(3, 2, deployInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(3, 3, deployInfo);
					break;
			}
			

			if(2 == syncStatus) //- 동기화 상태가 2면 무시함
			{				
				continue;
			}
			else 
			{
				MyPlayerInfo.AddDeploy(deployInfo, 2);
				// Each kept entry is also placed in the scene straight away.
				SceneManager.instance.worldManager.CreateObjectFriend(deployInfo);
			}
        }
		
		// Called once after the loop, so the world manager starts loading with the full set.
		SceneManager.instance.worldManager.StartObjectLoad();

        yield return null;
    }
    /// <summary>
    /// Rebuilds pets with the same status handling; the name is read as plain text.
    /// </summary>
    private IEnumerator Load_PET_INFO(int playerID)
    {
        query = "SELECT * FROM T_Pet WHERE PlayerID = ?";
        List<DT_Pet> petItem = dbManager.Query<DT_Pet>(query, SecureInt(playerID));
        foreach (DT_Pet petRow in petItem)
        {
            PET_INFO petInfo = new PET_INFO();
            petInfo.seqno = SecureInt(petRow.seqno);
            petInfo.petCD = SecureInt(petRow.petCD).ToString();
            petInfo.petstatus = SecureInt(petRow.petstatus);
            petInfo.objectno = SecureInt(petRow.objectno);
            petInfo.petlvl = SecureInt(petRow.petlvl);
            petInfo.petexp = SecureInt(petRow.petexp);
            petInfo.petclass = SecureInt(petRow.petclass);
            petInfo.pethp = SecureInt(petRow.pethp);
            petInfo.petName = petRow.petName;
            petInfo.giftTime_DT = SecureInt(petRow.giftTime_DT);
			int syncStatus = SecureInt(petRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(4, 1, petInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(4, 2, petInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(4, 3, petInfo);
					break;
			}
			

			if(2 == syncStatus) //- 동기화 상태가 2면 무시함
			{				
				continue;
			}
			else 
			{
            	// Pets marked 2 were queued for deletion above and are kept out of memory.
            	MyPlayerInfo.AddPet(petInfo, 2);
			}
        }

        yield return null;
    }
    /// <summary>
    /// Rebuilds opened sectors; sectorCD is stored as an int and kept as a string in memory.
    /// </summary>
    private IEnumerator Load_WORLD_INFO(int playerID)
    {
        query = "SELECT * FROM T_World WHERE PlayerID = ?";
        List<DT_World> worldItem = dbManager.Query<DT_World>(query, SecureInt(playerID));
        foreach (DT_World worldRow in worldItem)
        {
            WORLD_INFO worldInfo = new WORLD_INFO();
            worldInfo.sectorCD = SecureInt(worldRow.sectorCD).ToString();
			int syncStatus = SecureInt(worldRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(5, 1, worldInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(5, 2, worldInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(5, 3, worldInfo);
					break;
			}
			
			if(2 == syncStatus)
			{				
				continue;
			}
			else 
			{
				MyPlayerInfo.AddWorld(worldInfo, 2);
			}
        }
        // Sector state is checked once, after every sector has been added.
        SceneManager.instance.worldManager.CheckOpenSector();

        yield return null;
    }
    /// <summary>
    /// Rebuilds shop-open entries with the same status handling.
    /// </summary>
    private IEnumerator Load_SHOPOPEN_INFO(int playerID)
    {
        query = "SELECT * FROM T_Shopopen WHERE PlayerID = ?";
        List<DT_Shopopen> shopopenItem = dbManager.Query<DT_Shopopen>(query, SecureInt(playerID));
        foreach (DT_Shopopen shopopenRow in shopopenItem)
        {
            SHOPOPEN_INFO shopopenInfo = new SHOPOPEN_INFO();
            shopopenInfo.CD_type = SecureInt(shopopenRow.CD_type);
            shopopenInfo.CD = SecureInt(shopopenRow.CD);
            shopopenInfo.issue_DT = SecureInt(shopopenRow.issue_DT);
			int syncStatus = SecureInt(shopopenRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(6, 1, shopopenInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(6, 2, shopopenInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(6, 3, shopopenInfo);
					break;
			}
			
			if(2 == syncStatus)
			{				
				continue;
			}
			else 
			{
            	MyPlayerInfo.AddShopOpen(shopopenInfo, 2);
			}
        }
	
        yield return null;
    }
    /// <summary>
    /// Rebuilds quests, then refreshes the quest characters and panel once all have been added.
    /// </summary>
    private IEnumerator Load_QUEST_INFO(int playerID)
    {
        query = "SELECT * FROM T_Quest WHERE PlayerID = ?";
        List<DT_Quest> questItem = dbManager.Query<DT_Quest>(query, SecureInt(playerID));
        foreach (DT_Quest questRow in questItem)
        {
            QUEST_INFO questInfo = new QUEST_INFO();
            questInfo.questCD = SecureInt(questRow.questCD);
            questInfo.questStatus = SecureInt(questRow.questStatus);
            questInfo.data1 = SecureInt(questRow.data1);
            questInfo.data2 = SecureInt(questRow.data2);
            questInfo.issue_DT = SecureInt(questRow.issue_DT);
            questInfo.petCD = SecureInt(questRow.petCD);
			int syncStatus = SecureInt(questRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(7, 1, questInfo);
					break;
				case 1:
					WWWManager.instance.SyncData(7, 2, questInfo);
					break;
				case 2:
					WWWManager.instance.SyncData(7, 3, questInfo);
					break;
			}
			
			
			if(2 == syncStatus) //- 동기화 상태가 2면 무시함
			{				
				continue;
			}
			else 
			{
				MyPlayerInfo.AddQuest(questInfo, 2);
			}
        }
		
		// These UI calls run after the loop, so they see every loaded quest.
		MainUIScript_NGUI.instance.AddQuestCharacter();
		MainUIScript_NGUI.instance.CheckExtraQuestRepeat();
		MainUIScript_NGUI.instance.ShowQuestPanel();
        yield return null;
    }
    /// <summary>
    /// Villain rows get no sync handling here: every row, whatever its SyncStatus, is added and
    /// spawned in the scene with the villain icon.
    /// </summary>
    private IEnumerator Load_VILLAIN_INFO(int playerID)
    {
        query = "SELECT * FROM T_PetVillain WHERE PlayerID = ?";
        List<DT_PetVillain> villainItem = dbManager.Query<DT_PetVillain>(query, SecureInt(playerID));
        foreach (DT_PetVillain villainRow in villainItem)
        {
            VILLAIN_INFO villain = new VILLAIN_INFO();
            villain.seqno = SecureInt(villainRow.seqno);
            villain.PetSeq = SecureInt(villainRow.PetSeq);
            villain.VillainCD = SecureInt(villainRow.VillainCD).ToString();
            villain.VillainHP = SecureInt(villainRow.VillainHP);
            villain.issue_DT = SecureInt(villainRow.issue_DT);
            MyPlayerInfo.AddVillain(villain, 2);
            Villain villainTemp = SceneManager.instance.villainManager.CreateVillain(villain.seqno, false);
            villainTemp.ChangeIcon(CharacterIconStatus.VILLAIN);
        }

        yield return null;
    }
	
    /// <summary>
    /// Loads UCC records into memory only; no server sync is queued here. Rows marked 2 are left
    /// out, and rows with status 0, 1 or 3 are added.
    /// </summary>
    private IEnumerator Load_UCC_INFO(int playerID)
    {
        query = "SELECT * FROM T_UCC WHERE PlayerID = ?";
        List<DT_UCC> uccItem = dbManager.Query<DT_UCC>(query, SecureInt(playerID));
        foreach (DT_UCC uccRow in uccItem)
        {
            UCC_INFO uccInfo = new UCC_INFO();
            uccInfo.UCCType = SecureInt(uccRow.UCCType);
            uccInfo.seqno = SecureInt(uccRow.seqno);
            uccInfo.dataType = SecureInt(uccRow.dataType);
            uccInfo.data = uccRow.data;
            uccInfo.URL = uccRow.URL;
			// Status 3 is handled like 0 and 1 here: the record is kept in memory.
			int syncStatus = SecureInt(uccRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
				case 1:
					MyPlayerInfo.AddUCC(uccInfo, 2);
					break;
				case 2:
					break;
				case 3:
					MyPlayerInfo.AddUCC(uccInfo, 2);
					break;
			}
        }

        yield return null;
    }
    /// <summary>
    /// Second pass over UCC rows after loading. Rows never confirmed (0 or 1) are uploaded, rows
    /// marked for deletion (2) are removed through AssetBundleManager, and confirmed rows (3) are
    /// left alone. SuccessUCCUpload is what sets a row to 3.
    /// </summary>
    private IEnumerator LOAD_AFTER_SYNC_UCC_INFO(int playerID)
    {
        query = "SELECT * FROM T_UCC WHERE PlayerID = ?";
        List<DT_UCC> uccItem = dbManager.Query<DT_UCC>(query, SecureInt(playerID));
        foreach (DT_UCC uccRow in uccItem)
        {
            UCC_INFO uccInfo = new UCC_INFO();
            uccInfo.UCCType = SecureInt(uccRow.UCCType);
            uccInfo.seqno = SecureInt(uccRow.seqno);
            uccInfo.dataType = SecureInt(uccRow.dataType);
            uccInfo.data = uccRow.data;
            uccInfo.URL = uccRow.URL;
			int syncStatus = SecureInt(uccRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
				case 1:
					// 업로드
					AssetBundleManager.instance.UpLoadFileCor(uccInfo.seqno);
					break;
				case 2:
					// Removal is started again on every load until the row leaves status 2.
					AssetBundleManager.instance.RemoveUCCCor(uccInfo);
					break;
				case 3:
					break;
			}
        }

        yield return null;
    }
    /// <summary>
    /// Rebuilds skills; skillCD is stored as an int and kept as a string in memory.
    /// </summary>
    private IEnumerator Load_SKILL_INFO(int playerID)
    {
        query = "SELECT * FROM T_Skill WHERE PlayerID = ?";
        List<DT_Skill> skillItem = dbManager.Query<DT_Skill>(query, SecureInt(playerID));
        foreach (DT_Skill skillRow in skillItem)
        {
            SKILL_INFO skill = new SKILL_INFO();
            skill.skillCD = SecureInt(skillRow.skillCD).ToString();
            skill.issue_DT = SecureInt(skillRow.issue_DT);
			int syncStatus = SecureInt(skillRow.SyncStatus);
			switch(syncStatus)
			{
				case 0:
					WWWManager.instance.SyncData(9, 1, skill);
					break;
				case 1:
					WWWManager.instance.SyncData(9, 2, skill);
					break;
				case 2:
					WWWManager.instance.SyncData(9, 3, skill);
					break;
			}
			
			
			if(2 == syncStatus) //- 동기화 상태가 2면 무시함
			{				
				continue;
			}
			else 
			{
				MyPlayerInfo.AddSkill(skill, 2);
			}
        }

        yield return null;
    }
	
	/// <summary>
	/// Queues every local row with status 0, 1 or 2 in the inventory, deploy, pet, quest, skill and
	/// world tables. The payload comes from the in-memory objects found in MyPlayerInfo by key
	/// rather than from the row values, so MyPlayerInfo must already be loaded.
	/// </summary>
	public void SyncMissingData() // apk 업데이트후 최초 실행시 수동으로 동기화 안된 데이터 보냄
	{
        //- Inven T_Inven
        query = "SELECT * FROM T_Inven WHERE PlayerID = ?";
        List<DT_Inven> invenItem = dbManager.Query<DT_Inven>(query, SecureInt(MyPlayerInfo.playerID));
        foreach (DT_Inven invenRow in invenItem)
        {
            int syncStatus = SecureInt(invenRow.SyncStatus);
			if(0 == syncStatus || 1 == syncStatus || 2 == syncStatus)
			{
	            int cd = SecureInt(invenRow.CD);
	            int CD_type = SecureInt(invenRow.CD_type);			
				
				// The key fields are decoded with SecureInt before looking up the in-memory item.
				INVEN_INFO invenInfo = MyPlayerInfo.GetInventoryItem(CD_type, cd);
				
				switch(syncStatus)
				{
					case 0:
						WWWManager.instance.SyncData(2, 1, invenInfo);
						break;
					case 1:
						WWWManager.instance.SyncData(2, 2, invenInfo);
						break;
					case 2:
						WWWManager.instance.SyncData(2, 3, invenInfo);
						break;
				}
				
			}
        }
		
        //- Deploy T_Deploy
        query = "SELECT * FROM T_Deploy WHERE PlayerID = ?";
        List<DT_Deploy> deployItem = dbManager.Query<DT_Deploy>(query, SecureInt(MyPlayerInfo.playerID));
        foreach (DT_Deploy deployRow in deployItem)
        {
            int syncStatus = SecureInt(deployRow.SyncStatus);
			if(0 == syncStatus || 1 == syncStatus || 2 == syncStatus)
			{
	            int seqno = SecureInt(deployRow.seqno);		
				
				// Deploy entries are looked up by their decoded seqno.
				DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(seqno);
				
				switch(syncStatus)
				{
					case 0:
						WWWManager.instance.SyncData(3, 1, deployInfo);
						break;
					case 1:
						WWWManager.instance.SyncData(3, 2, deployInfo);
						break;
					case 2:
						WWWManager.instance.SyncData(3, 3, deployInfo);
						break;
				}
				
			}
        }
		
        //- Pet T_Pet
        query = "SELECT * FROM T_Pet WHERE PlayerID = ?";
        List<DT_Pet> petItem = dbManager.Query<DT_Pet>(query, SecureInt(MyPlayerInfo.playerID));
        foreach (DT_Pet petRow in petItem)
        {
            int syncStatus = SecureInt(petRow.SyncStatus);
			if(0 == syncStatus || 1 == syncStatus || 2 == syncStatus)
			{
	            int seqno = SecureInt(petRow.seqno);		
				
				PET_INFO petInfo = MyPlayerInfo.GetPet(seqno);
				
				switch(syncStatus)
				{
					case 0:
						WWWManager.instance.SyncData(4, 1, petInfo);
						break;
					case 1:
						WWWManager.instance.SyncData(4, 2, petInfo);
						break;
					case 2:
						WWWManager.instance.SyncData(4, 3, petInfo);
						break;
				}
				
			}
        }
		
        //- Quest T_Quest
        query = "SELECT * FROM T_Quest WHERE PlayerID = ?";
        List<DT_Quest> questItem = dbManager.Query<DT_Quest>(query, SecureInt(MyPlayerInfo.playerID));
        foreach (DT_Quest questRow in questItem)
        {
            int syncStatus = SecureInt(questRow.SyncStatus);
			if(0 == syncStatus || 1 == syncStatus || 2 == syncStatus)
			{
	            int questCD = SecureInt(questRow.questCD);		
				
				QUEST_INFO questInfo = MyPlayerInfo.GetQuest(questCD);
				
				switch(syncStatus)
				{
					case 0:
						WWWManager.instance.SyncData(7, 1, questInfo);
						break;
					case 1:
						WWWManager.instance.SyncData(7, 2, questInfo);
						break;
					case 2:
						WWWManager.instance.SyncData(7, 3, questInfo);
						break;
				}
				
			}
        }
		
        //- Skill T_Skill
        query = "SELECT * FROM T_Skill WHERE PlayerID = ?";
        List<DT_Skill> skillItem = dbManager.Query<DT_Skill>(query, SecureInt(MyPlayerInfo.playerID));
        foreach (DT_Skill skillRow in skillItem)
        {
            int syncStatus = SecureInt(skillRow.SyncStatus);
			if(0 == syncStatus || 1 == syncStatus || 2 == syncStatus)
			{
	            int skillCD = SecureInt(skillRow.skillCD);		
				
				// Skills are looked up by the decimal text of the decoded skillCD.
				SKILL_INFO skillInfo = MyPlayerInfo.GetSkill(skillCD.ToString());
				
				switch(syncStatus)
				{
					case 0:
						WWWManager.instance.SyncData(9, 1, skillInfo);
						break;
					case 1:
						WWWManager.instance.SyncData(9, 2, skillInfo);
						break;
					case 2:
						WWWManager.instance.SyncData(9, 3, skillInfo);
						break;
				}
				
			}
        }
		
        //- World T_World
        query = "SELECT * FROM T_World WHERE PlayerID = ?";
        List<DT_World> worldItem = dbManager.Query<DT_World>(query, SecureInt(MyPlayerInfo.playerID));
        foreach (DT_World worldRow in worldItem)
        {
            int syncStatus = SecureInt(worldRow.SyncStatus);
			if(0 == syncStatus || 1 == syncStatus || 2 == syncStatus)
			{
	            int world = SecureInt(worldRow.sectorCD);		
				// The world dictionary is keyed by the decimal text of sectorCD.
				string sectorCD = world.ToString();
				WORLD_INFO worldInfo = MyPlayerInfo.GetWorld(sectorCD);
				
				switch(syncStatus)
				{
					case 0:
						WWWManager.instance.SyncData(5, 1, worldInfo);
						break;
					case 1:
						WWWManager.instance.SyncData(5, 2, worldInfo);
						break;
					case 2:
						WWWManager.instance.SyncData(5, 3, worldInfo);
						break;
				}
				
			}
        }
	}

	/// <summary>
	/// Startup decision point. info.LastPlayerID names the last local player, and
	/// MyPlayerInfo.login says whether the server login worked. After a login, accountStatus picks
	/// the path: 0 loads local rows or downloads, 1 seeds from bundled data, 2 clears the server
	/// copy and then seeds, and 3 wipes the local copy and downloads.
	/// </summary>
	public void Load_PlayerInfo() //- 마지막 플레이어의 정보를 가져옴
	{
		List<DT_Info> infoItem = dbManager.Query<DT_Info>("SELECT * FROM info");		
		// With no info row, playerID stays 0.
		int playerID = 0;
		if(0 < infoItem.Count)
		{				
			playerID = SecureInt(infoItem[0].LastPlayerID);
		}
				
		if(false == MyPlayerInfo.login)	//- 로그인 실패
		{						
            List<DT_Player> playerItem = dbManager.Query<DT_Player>("SELECT * FROM T_Player WHERE PlayerID = ?", SecureInt(playerID));
            // Offline start with a saved nonzero player: only a row with LoadStatus LOAD_SUCCESS
            // is loaded, and anything else is wiped and reported as a network error. For example,
            // LoadStatus 2 from an interrupted guest import leads to DeletePlayerInfo and
            // NetWorkError.
            if (0 != playerID && 0 < playerItem.Count)
            {							//- 로그인 실패, 마지막 실행 게스트유저 플레이하던 경우임, DT테이블 차있음
                // LoadStatus is XORed like the other integer columns.
                int loadStatus = SecureInt(playerItem[0].LoadStatus);
                if (loadStatus != LOAD_STATUS.LOAD_SUCCESS)
                {
                    if (true == BuildVersion.ISVERSION(256))
                    {
                        Debug.Log("로그인 실패!!! 로컬DB에 불완전한 데이터 있음. 재시작.");
                    }
					DeletePlayerInfo(playerID);
					NetworkManager.instance.NetWorkError();
                }
                else
                {
                    if (true == BuildVersion.ISVERSION(256))
                    {
                        Debug.Log("로그인 실패!!! 로컬DB에 데이터 있음. 마지막 플레이어 로컬DB로드.");
                    }
                    // playerID is set before loading, so later saves key their rows to this
                    // player.
                    MyPlayerInfo.playerID = playerID;
                    StartCoroutine("LoadMyplayerInfo", playerID);
                }

            }
			else if(0 == playerID && 0 < playerItem.Count)
			{						//- 로그인 실패, 마지막 실행 게스트유저 플레이하던 경우임, DT테이블 차있음
				// Rows under player 0 are loaded without a LoadStatus check, and
				// MyPlayerInfo.playerID is not assigned on this path.
				if(true == BuildVersion.ISVERSION(256))
				{
					Debug.Log("로그인 실패!!! playerID 0으로 플레이하던 데이터 로드");
				}
				StartCoroutine("LoadMyplayerInfo", playerID);
			}
			else								//- 로그인 실패, 마지막 실행 게스트유저 플레이하던 경우임, DT테이블 비어있음
			{
				if(true == BuildVersion.ISVERSION(256))
				{
					Debug.Log("로그인 실패!!! 로컬DB에 데이터 없음. playerID 0으로 게임 시작.");
				}
				// With no local rows to fall back on, the offline start ends in NetWorkError.
				NetworkManager.instance.NetWorkError();
			}
		}
		else							//- 로그인 성공
		{					
            // After a login, the row is looked up by the account's own playerID, not by
            // LastPlayerID.
            List<DT_Player> playerItem = dbManager.Query<DT_Player>("SELECT * FROM T_Player WHERE PlayerID = ?", SecureInt(MyPlayerInfo.playerID));
            switch (MyPlayerInfo.accountStatus)
            {
				case 0:							//- 로그인 성공
				{
					if(0 < playerItem.Count)	//- DT있음
					{	
			            int loadStatus = SecureInt(playerItem[0].LoadStatus);
			            // LOAD_SERVER means an earlier GetAllInfo did not finish, so the partial
			            // rows are dropped and the download restarts. Any other LoadStatus loads
			            // the local rows.
			            if (loadStatus == LOAD_STATUS.LOAD_SERVER)
			            {
					        if (true == BuildVersion.ISVERSION(256))
					        {
					            Debug.Log("로그인 성공!!! GetAllInfo()하다가 끊어짐. 서버에서 데이터받기.");
					        }
							
							// The loading-screen object is optional; the text is set only when the
							// object is found.
							GameObject loadingObject = GameObject.Find("LoadingControl");
							if(loadingObject != null){
								loadingObject.SendMessage("SetVersionText", StringManager.instance.GetString("LOCAL_DB_STR1"));
							}
							
							DeletePlayerInfo(MyPlayerInfo.playerID);
							NetworkManager.instance.GetAllInfo();
			            }
					    else//- 로컬DB에 데이터 있을 때
					    {		
					        if (true == BuildVersion.ISVERSION(256))
					        {
					            Debug.Log("로그인 성공!!! 로컬DB에 데이터 있음. 로컬DB로드.");
					        }
					        // Local rows are complete, so no download is made.
					        StartCoroutine("LoadMyplayerInfo", MyPlayerInfo.playerID);
					    }
						
					}
					else						//- DT비어있음
					{
						GameObject loadingObject = GameObject.Find("LoadingControl");
						if(loadingObject != null){
							loadingObject.SendMessage("SetVersionText", StringManager.instance.GetString("LOCAL_DB_STR1"));
						}		
						
				        if (true == BuildVersion.ISVERSION(256))
				        {
				            Debug.Log("로그인 성공!!! 로컬DB에 데이터 없음. 서버에서 데이터받기.");
				        }
						AndroidManager.Instance.setTUNE(false);
						NetworkManager.instance.GetAllInfo();
					}
				}
                    break;
                // Seeds the player from bundled data through ReadInitPlayerInfoCor2, which also
                // tells the server that the initial data is ready.
                case 1://- 오프라인 사용자 온라인화(공용계정에 DT 만들기)
				{
					List<DT_Player> playerItem0 = dbManager.Query<DT_Player>("SELECT * FROM T_Player WHERE PlayerID = 0");
                    if (true == BuildVersion.ISVERSION(256))
                    {
                        Debug.Log("로그인 성공!!! 로컬DB에 오프라인 데이터 없음. 서버로 초기데이터 보내기.");
                    }
					
					GameObject loadingObject = GameObject.Find("LoadingControl");
					if(loadingObject != null){
						loadingObject.SendMessage("SetVersionText", StringManager.instance.GetString("LOCAL_DB_STR2"));
					}
					AndroidManager.Instance.setTUNE(true);
                    StartCoroutine("ReadInitPlayerInfoCor2");
				}
                    break;
                // Local rows are wiped, then DataClearCor asks the server to reset and, if it
                // succeeds, seeds again.
                case 2://- 오프라인 사용자 온라인화에 실패해서 다시 사용자.
				{					
                    if (true == BuildVersion.ISVERSION(256))
                    {
                        Debug.Log("로그인 성공!!! 서버로 초기데이터 보내다가 실패해 다시 보내기.");
                    }
					
					GameObject loadingObject = GameObject.Find("LoadingControl");
					if(loadingObject != null){
						loadingObject.SendMessage("SetVersionText", StringManager.instance.GetString("LOCAL_DB_STR2"));
					}
					
                    //- 로컬DB 지우기
					DeletePlayerInfo(MyPlayerInfo.playerID);
                    StartCoroutine("DataClearCor");
                }
                    break;
                // Local rows are wiped and everything is downloaded again.
                case 3://- 디바이스 체인지 혹은 new유저
				{	
                    if (true == BuildVersion.ISVERSION(256))
                    {
                        Debug.Log("로그인 성공!!! 디바이스 체인지. 로컬DB에서 데이터 삭제 후 서버에서 데이터받기.");
                    }
					
					GameObject loadingObject = GameObject.Find("LoadingControl");
					if(loadingObject != null){
						loadingObject.SendMessage("SetVersionText", StringManager.instance.GetString("LOCAL_DB_STR1"));
					}
					
                    //- 로컬DB 지우기
					DeletePlayerInfo(MyPlayerInfo.playerID);
					NetworkManager.instance.GetAllInfo();
                }
                    break;                    
            }
			// Reset so that a later call takes the normal path.
			MyPlayerInfo.accountStatus = 0;
		}
	}

    /// <summary>
    /// Posts a reset request (initMode 0) with MD5 checksum headers and polls until the request
    /// finishes, fails, or 10 seconds of frame time pass. A result of 0 with a valid response
    /// checksum starts ReadInitPlayerInfoCor2. Results 1 and 3 show fixed popups, other codes show
    /// an error popup, and a checksum mismatch does nothing.
    /// </summary>
    private IEnumerator DataClearCor() //- 초기데이터 꼬였을 때 1회 사용
    {
        CLEARDATA_REQ clearDataReq = new CLEARDATA_REQ();
        clearDataReq.initMode = 0; //- reset 0, clear 1
        string message = Newtonsoft.Json.JsonConvert.SerializeObject(clearDataReq);
        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
        byte[] bytes = encoding.GetBytes(message);
		// The checksum headers are computed over the exact body bytes sent below.
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
        WWW www = new WWW(URL_TABLE.clearplayerdata, bytes, WWWManager.instance.headers);
		
		// Time.deltaTime is summed once per frame, so at 30 frames a second the 10-second limit is
		// about 300 polls. The total follows Time.timeScale.
		float fDelayTime = 0.0f;
		while (false == www.isDone && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			
			if (fDelayTime < 10.0f)
			{
		        /* success */
		        if (true == BuildVersion.ISVERSION(256))
		        {
		            Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
		        }
		
		        // The body is parsed before the checksum header is checked, and a mismatch skips
		        // every result branch.
		        JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
		        RES_BASE res = serializer.Deserialize(www.text) as RES_BASE;
		                
				if (true == WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
			        if (0 == res.result)
			        {
			            if (true == BuildVersion.ISVERSION(256))
			            {
			                Debug.Log("데이터클리어 성공!!! 초기데이터 생성.");
			            }
						
						//- 초기데이터설정 데이터 만들기 시작
			            StartCoroutine("ReadInitPlayerInfoCor2");
			        }
			        else if (1 == res.result)
			        {
			            PopupManager.instance.ShowPopup(4);
			        }
			        else if (3 == res.result)
			        {
			            PopupManager.instance.ShowPopup(5);
			            //- 서버 연결 에러(공식점검, 갱신점검) - 못하게함
			        }
			        else
			        {
			            PopupManager.instance.ShowErrorPopup(res.result);
			            if (true == BuildVersion.ISVERSION(256))
			            {
			                Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
			            }
			        }					
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				// After reporting the timeout, the coroutine still waits for the request to finish
				// before disposing of it.
				yield return www;
			}
			
		}
		else
		{
			// A transport error marks the client offline; response headers are logged only in
			// debug builds.
			NetworkManager.instance.setOnline(false); // 접속실패
			if (true == BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for (int i = 0; i < www.responseHeaders.Count; i++)
				{
				    enumer.MoveNext();
				    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}			
        // The request is disposed of on every branch that reaches this point.
        www.Dispose();
        www = null;

		// Cleared on the way out, whatever the outcome.
		NetworkManager.instance.bTimeoutCheck = false;
    }

    /// <summary>
    /// Public wrapper that starts ReadInitPlayerInfoCor.
    /// </summary>
    public void ReadInitPlayerInfo() 
    {
        StartCoroutine("ReadInitPlayerInfoCor");
    }
    /// <summary>
    /// Public wrapper that starts ReadInitPlayerInfoCor2.
    /// </summary>
    public void ReadInitPlayerInfo2() 
    {
        StartCoroutine("ReadInitPlayerInfoCor2");
    }

	#region "ReadInitPlayerInfoCor"
	/// <summary>
	/// Copies MyPlayerInfo into six tables under the given playerID, with every row at SyncStatus
	/// 0: player, inventory, deploy, pet, quest and world. Each Write_ clears that player's rows in
	/// its own table first.
	/// </summary>
	public void WritePlayerInfo(int playerID)
	{
		Write_PLAYER_INFO(playerID);
		Write_INVEN_INFO(playerID);
		Write_DEPLOY_INFO(playerID);
		Write_PET_INFO(playerID);
		Write_QUEST_INFO(playerID);
		Write_WORLD_INFO(playerID);
	}
	
    /// <summary>
    /// Deletes, then inserts, the player row with LastSeq and SyncStatus 0; LoadStatus and tutorial
    /// are not in the column list.
    /// </summary>
    public void Write_PLAYER_INFO(int playerID)
    {
        query = "DELETE FROM T_Player WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(playerID));
        
        // The same AES labels as Save_PLAYER_INFO are used, so Load_PLAYER_INFO can read this row.
        query = "INSERT INTO T_Player (PlayerID, lvl, PlayerNM, LandmarkLvl, Exp, coin, energy_DT, frindlyPoint, happyPoint, starPoint, PicURL, Lastupdate_DT, LastSeq, SyncStatus, invenMax) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        dbManager.Execute(query, SecureInt(playerID), AES_encrypt(MyPlayerInfo.playerInfo.lvl, "L"), MyPlayerInfo.playerInfo.PlayerNM,
            SecureInt(MyPlayerInfo.playerInfo.LandmarkLvl), AES_encrypt(MyPlayerInfo.playerInfo.Exp, "E"), AES_encrypt(MyPlayerInfo.playerInfo.coin, "C"), SecureInt(MyPlayerInfo.playerInfo.energy_DT),
            AES_encrypt(MyPlayerInfo.playerInfo.frindlyPoint, "F"), SecureInt(MyPlayerInfo.playerInfo.happyPoint), AES_encrypt(MyPlayerInfo.playerInfo.starPoint, "S"),
            MyPlayerInfo.playerInfo.PicURL, SecureInt(MyPlayerInfo.playerInfo.Lastupdate_DT), SecureInt(0), SecureInt(0), EncryptString(Newtonsoft.Json.JsonConvert.SerializeObject(MyPlayerInfo.playerInfo.InvenMax)));
    }

    /// <summary>
    /// Clears T_Inven for playerID, then inserts the items of inventory[1] and inventory[2].
    /// </summary>
    public void Write_INVEN_INFO(int playerID)
    {
        query = "DELETE FROM T_Inven WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(playerID));

        Dictionary<int, INVEN_INFO>.Enumerator ie = MyPlayerInfo.inventory[1].GetEnumerator();
        for (int i = 0; MyPlayerInfo.inventory[1].Count > i; i++)
        {
            ie.MoveNext();
            Write_INVEN_INFO(playerID, ie.Current.Value);
        }
        Dictionary<int, INVEN_INFO>.Enumerator iee = MyPlayerInfo.inventory[2].GetEnumerator();
        for (int i = 0; MyPlayerInfo.inventory[2].Count > i; i++)
        {
            iee.MoveNext();
            Write_INVEN_INFO(playerID, iee.Current.Value);
        }
    }
    /// <summary>
    /// Inserts one item as status 0, without checking for an existing row.
    /// </summary>
    public void Write_INVEN_INFO(int playerID, INVEN_INFO invenInfo)
    {
        query = "INSERT INTO T_Inven (PlayerID, CD, CD_type, cnt, SyncStatus) VALUES (?, ?, ?, ?, ?)";
        dbManager.Execute(query, SecureInt(playerID), SecureInt(invenInfo.CD), SecureInt(invenInfo.CD_type),
            SecureInt(invenInfo.cnt), SecureInt(0));
    }
    /// <summary>
    /// Clears T_Deploy for playerID, then inserts each deploy entry.
    /// </summary>
    public void Write_DEPLOY_INFO(int playerID)
    {
        query = "DELETE FROM T_Deploy WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(playerID));

        Dictionary<int, DEPLOY_INFO>.Enumerator ie = MyPlayerInfo.deploy.GetEnumerator();
        for (int i = 0; MyPlayerInfo.deploy.Count > i; i++)
        {
            ie.MoveNext();
            Write_DEPLOY_INFO(playerID, ie.Current.Value);
        }
    }
    public void Write_DEPLOY_INFO(int playerID, DEPLOY_INFO deployInfo)
    {
        query = "INSERT INTO T_Deploy (PlayerID, seqno, posX, posY, dir, objstatus,objCD, issue_DT, petSeq, productKey, pet_DT, cheerUpCnt, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        // seqno comes from MyPlayerInfo.GetLastSeq() rather than from deployInfo.seqno, so the
        // stored seqno can differ from the in-memory one.
        dbManager.Execute(query, SecureInt(playerID), SecureInt(MyPlayerInfo.GetLastSeq()), SecureInt(deployInfo.posX), SecureInt(deployInfo.posY),
            SecureInt(deployInfo.dir), SecureInt(deployInfo.objstatus), SecureInt(int.Parse(deployInfo.objCD)), SecureInt(deployInfo.issue_DT),
            SecureInt(deployInfo.petSeq), SecureInt(int.Parse(deployInfo.productKey)), SecureInt(deployInfo.pet_DT), SecureInt(deployInfo.cheerUpCnt), SecureInt(0));
    }
    /// <summary>
    /// Clears T_Pet for playerID, then inserts each pet.
    /// </summary>
    public void Write_PET_INFO(int playerID)
    {
        query = "DELETE FROM T_Pet WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(playerID));

        Dictionary<int, PET_INFO>.Enumerator ie = MyPlayerInfo.pet.GetEnumerator();
        for (int i = 0; MyPlayerInfo.pet.Count > i; i++)
        {
            ie.MoveNext();
            Write_PET_INFO(playerID, ie.Current.Value);
        }
    }
    public void Write_PET_INFO(int playerID, PET_INFO petInfo)
    {
        query = "INSERT INTO T_Pet (PlayerID, seqno, petCD, petstatus, objectno, petlvl,petexp, petclass, pethp, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        // seqno again comes from GetLastSeq(), and petName and giftTime_DT are not in the column
        // list.
        dbManager.Execute(query, SecureInt(playerID), SecureInt(MyPlayerInfo.GetLastSeq()), SecureInt(int.Parse(petInfo.petCD)), SecureInt(petInfo.petstatus),
            SecureInt(petInfo.objectno), SecureInt(petInfo.petlvl), SecureInt(petInfo.petexp), SecureInt(petInfo.petclass), SecureInt(petInfo.pethp), SecureInt(0));
    }
    /// <summary>
    /// Clears T_Quest for playerID, then inserts each quest.
    /// </summary>
    public void Write_QUEST_INFO(int playerID)
    {
        query = "DELETE FROM T_Quest WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(playerID));

        Dictionary<int, QUEST_INFO>.Enumerator ie = MyPlayerInfo.quest.GetEnumerator();
        for (int i = 0; MyPlayerInfo.quest.Count > i; i++)
        {
            ie.MoveNext();
            Write_QUEST_INFO(playerID, ie.Current.Value);
        }
    }
    public void Write_QUEST_INFO(int playerID, QUEST_INFO questInfo)
    {
        // petCD is not in the column list here.
        query = "INSERT INTO T_Quest (PlayerID, questCD, questStatus, data1, data2, issue_DT, SyncStatus) VALUES (?, ?, ?, ?, ?, ?, ?)";
        dbManager.Execute(query, SecureInt(playerID), SecureInt(questInfo.questCD), SecureInt(questInfo.questStatus),
            SecureInt(questInfo.data1), SecureInt(questInfo.data2), SecureInt(questInfo.issue_DT), SecureInt(0));
    }
    /// <summary>
    /// Clears T_World for playerID, then inserts each sector.
    /// </summary>
    public void Write_WORLD_INFO(int playerID)
    {
        query = "DELETE FROM T_World WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(playerID));

        Dictionary<string, WORLD_INFO>.Enumerator ie = MyPlayerInfo.world.GetEnumerator();
        for (int i = 0; MyPlayerInfo.world.Count > i; i++)
        {
            ie.MoveNext();
            Write_WORLD_INFO(playerID, ie.Current.Value);
        }
    }
    public void Write_WORLD_INFO(int playerID, WORLD_INFO worldInfo)
    {
        query = "INSERT INTO T_World (PlayerID, sectorCD, SyncStatus) VALUES (?, ?, ?)";
        dbManager.Execute(query, SecureInt(playerID), SecureInt(int.Parse(worldInfo.sectorCD)), SecureInt(0));
    }
	#endregion
	
    /// <summary>
    /// Seeds a new player from the bundled CSV assets. It clears the local rows, fills MyPlayerInfo
    /// and the scene from the lines tagged -1 in each asset, then sets the player's LoadStatus to
    /// LOAD_SUCCESS and refreshes the UI.
    /// </summary>
    private IEnumerator ReadInitPlayerInfoCor()
    {
		DeletePlayerInfo(MyPlayerInfo.playerID);
		
        // Player, world, deploy and pets are read first, and inventory and quests one frame later.
        // Each Read_ runs to its only yield inside StartCoroutine.
        StartCoroutine("Read_PLAYER_INFO", -1);
        StartCoroutine("Read_WORLD_INFO", -1);
        StartCoroutine("Read_DEPLOY_INFO", -1);
        StartCoroutine("Read_PET_INFO", -1);
		yield return null;
        StartCoroutine("Read_INVEN_INFO", -1);
        StartCoroutine("Read_QUEST_INFO", -1);
        

        // Written after the Read_ coroutines, so Load_PlayerInfo treats the player as fully
        // loaded.
        query = "UPDATE T_Player SET LoadStatus = ? WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(LOAD_STATUS.LOAD_SUCCESS), SecureInt(MyPlayerInfo.playerID));

        // UpdatePlayerInfo is called with 1 on this path; ReadInitPlayerInfoCor2 calls the
        // overload without arguments.
        MainUIScript_NGUI.instance.UpdatePlayerInfo(1);
		
		yield return null;
    }

    /// <summary>
    /// Performs the same seeding as ReadInitPlayerInfoCor, but world, deploy, pets and inventory
    /// come from the lines tagged -2, while player and quests still use -1. It then reports
    /// completion to the server and runs the post-load steps itself.
    /// </summary>
    private IEnumerator ReadInitPlayerInfoCor2() //- LoadPlayInfo에서 사용
    {
		DeletePlayerInfo(MyPlayerInfo.playerID);

		StartCoroutine("Read_PLAYER_INFO", -1);
        // -2 selects a second set of starting lines in the same assets.
        StartCoroutine("Read_WORLD_INFO", -2);
        StartCoroutine("Read_DEPLOY_INFO", -2);
        StartCoroutine("Read_PET_INFO", -2);
		yield return null;
        StartCoroutine("Read_INVEN_INFO", -2);
        // Quests are read from the -1 lines, as in ReadInitPlayerInfoCor.
        StartCoroutine("Read_QUEST_INFO", -1);


        query = "UPDATE T_Player SET LoadStatus = ? WHERE PlayerID = ?";
        dbManager.Execute(query, SecureInt(LOAD_STATUS.LOAD_SUCCESS), SecureInt(MyPlayerInfo.playerID));
		
		// Stays false until InitializedReqCor gets a confirmed response.
		successInitialized = false;
		// Queued sync data is flushed before the server is told the data is in place.
		InitializedReq();
		
		MyPlayerInfo.loadComplete = true;
		LoadingAfterWork(MyPlayerInfo.playerID);
        MainUIScript_NGUI.instance.UpdatePlayerInfo();
		
		yield return null;
    }
    
	/// <summary>
	/// Flushes queued sync data first, then tells the server the initial data is in place.
	/// </summary>
	public void InitializedReq()
    {
        WWWManager.instance.ImmediateSync();
		StartCoroutine("InitializedReqCor");
    }
	
	/// <summary>
	/// Posts a fresh INITIALIZED_REQ with checksum headers and waits up to 10 seconds of frame
	/// time. successInitialized becomes true only for a result of 0 with a matching response
	/// checksum. Timeouts and transport errors are handled as in DataClearCor.
	/// </summary>
	private IEnumerator InitializedReqCor()
	{
        INITIALIZED_REQ initializedReq = new INITIALIZED_REQ();
        string message = Newtonsoft.Json.JsonConvert.SerializeObject(initializedReq);

        if (true == BuildVersion.ISVERSION(256))
        {
            Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + message);
        }

        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
        byte[] bytes = encoding.GetBytes(message);
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
        WWW www = new WWW(URL_TABLE.initialized, bytes, WWWManager.instance.headers);
		
		float fDelayTime = 0.0f;
		while (false == www.isDone && null == www.error && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			
			if (fDelayTime < 10.0f)
			{

	            /* success */
	            if (true == BuildVersion.ISVERSION(256))
	            {
	                Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
	            }

	            JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
	            RES_BASE res = serializer.Deserialize(www.text) as RES_BASE;

				// Both conditions must hold; any other result or a checksum mismatch leaves
				// successInitialized false without a popup.
				if (true == WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) && 
					0 == res.result)
	            {
					successInitialized = true;
	    	        if (true == BuildVersion.ISVERSION(256))
	    	        {
						Debug.Log("초기데이터 구축 성공");
	            	}
	            }

			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
			
		}
		else
		{
			NetworkManager.instance.setOnline(false); // 접속실패
			if (true == BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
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
	}
	
    /// <summary>
    /// Fills MyPlayerInfo.playerInfo from the DB_Player line whose first column equals playerID,
    /// using columns 1, 3 to 5, 7 and 9 to 14. The name comes from a random line of T_StringPet,
    /// InvenMax starts as [8,5,5,0,0,0] and tutorial starts at 0. A line with too few columns or a
    /// non-numeric value throws.
    /// </summary>
    private IEnumerator Read_PLAYER_INFO(int playerID)
    {
        string path = "Documents/DB_Player";
        // LoadAsset must return a TextAsset; otherwise textAsset is null and ToString throws
        // NullReferenceException.
        TextAsset textAsset = GameManager.instance.LoadAsset(path) as TextAsset;

        System.IO.StringReader strReader = new System.IO.StringReader(textAsset.ToString());
        string sContetnt;
        while ((sContetnt = strReader.ReadLine()) != null)
        {            
            sContetnt = sContetnt.Trim();
            string[] info = sContetnt.Split(new char[] { ',' });

            // Lines are matched on the text of the first column, so "-1" selects the starting
            // player.
            if (info[0] == playerID.ToString())
            {
                MyPlayerInfo.playerInfo.lvl = int.Parse(info[1]);
                path = "Documents/T_StringPet";
                TextAsset petName = GameManager.instance.LoadAsset(path) as TextAsset;
                System.IO.StringReader strReaderName = new System.IO.StringReader(petName.ToString());
                // Counts the lines first so that a random index can be chosen, then rereads from
                // the start to reach that line.
                int i = 0;
                while (strReaderName.ReadLine() != null)
                {
                    ++i;
                }
                int r = UnityEngine.Random.Range(0, i - 1);                
                strReaderName = new System.IO.StringReader(petName.ToString());
                // The language enum's integer value is used as the column index, so each
                // T_StringPet line needs a column for every language.
                int GID = (int)GameManager.currentLanguage;
                for (int j = 0; j < i; j++)
                {
                    string temp = strReaderName.ReadLine();
                    if (j == r)
                    {
                        string[] name = temp.Split(new char[] { ',' });                        
                        MyPlayerInfo.playerInfo.PlayerNM = name[GID];
                        break;
                    }
                }

                MyPlayerInfo.playerInfo.LandmarkLvl = int.Parse(info[3]);
                MyPlayerInfo.playerInfo.Exp = int.Parse(info[4]);
                MyPlayerInfo.playerInfo.coin = int.Parse(info[5]);
                MyPlayerInfo.playerInfo.energy_DT = int.Parse(info[7]);
                MyPlayerInfo.playerInfo.frindlyPoint = int.Parse(info[9]);
                MyPlayerInfo.playerInfo.happyPoint = int.Parse(info[10]);
                MyPlayerInfo.playerInfo.starPoint = int.Parse(info[11]);
                MyPlayerInfo.playerInfo.PicURL = info[12];
                MyPlayerInfo.playerInfo.Lastupdate_DT = int.Parse(info[13]);
                MyPlayerInfo.lastseq = int.Parse(info[14]);
                JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(int[]));
                // The starting inventory caps are fixed here rather than read from the asset.
                MyPlayerInfo.playerInfo.InvenMax = (int[])serializer.Deserialize("[8,5,5,0,0,0]");
                MyPlayerInfo.playerInfo.tutorial = 0;
            }
        }
        yield return null;
    }
    
	/// <summary>
	/// For matching lines, CD comes from column 1, CD_type from column 2 and the count from column
	/// 5; columns 3 and 4 are skipped.
	/// </summary>
	private IEnumerator Read_INVEN_INFO(int playerID)
    {
        string path = "Documents/DB_Inven";
        TextAsset textAsset = GameManager.instance.LoadAsset(path) as TextAsset;

        System.IO.StringReader strReader = new System.IO.StringReader(textAsset.ToString());
        string sContetnt;
        while ((sContetnt = strReader.ReadLine()) != null)
        {
            sContetnt = sContetnt.Trim();
            string[] info = sContetnt.Split(new char[] { ',' });

            if (info[0] == playerID.ToString())
            {
                INVEN_INFO invenInfo = new INVEN_INFO();
                invenInfo.CD = int.Parse(info[1]);
                invenInfo.CD_type = int.Parse(info[2]);
                invenInfo.cnt = int.Parse(info[5]);
				MyPlayerInfo.AddInventoryItem(invenInfo, 1);
            }
        }
        yield return null;
    }
	
    /// <summary>
    /// Each matching line becomes a deploy entry with a fresh seqno from GetLastSeq instead of its
    /// column 1. It is then added to MyPlayerInfo and created in the world.
    /// </summary>
    private IEnumerator Read_DEPLOY_INFO(int playerID)
    {
        string path = "Documents/DB_Deploy";
        TextAsset textAsset = GameManager.instance.LoadAsset(path) as TextAsset;
        
        System.IO.StringReader strReader = new System.IO.StringReader(textAsset.ToString());
        string sContetnt = textAsset.text;
        // The text is split on '\n' directly, without the Trim used by the other Read_ coroutines.
        string[] info = sContetnt.Split(new char[] { '\n' });
        foreach (string item in info)
        {
            string[] data = item.Split(new char[] { ',' });
            if (data[0] == playerID.ToString())
            {
                DEPLOY_INFO deployInfo = new DEPLOY_INFO();
                deployInfo.seqno = MyPlayerInfo.GetLastSeq();
                deployInfo.posX = int.Parse(data[2]);
                deployInfo.posY = int.Parse(data[3]);
                deployInfo.dir = int.Parse(data[4]);
                deployInfo.objstatus = int.Parse(data[5]);
                deployInfo.objCD = data[6];
                deployInfo.issue_DT = int.Parse(data[7]);
                deployInfo.petSeq = int.Parse(data[8]);
                deployInfo.productKey = data[9];
                deployInfo.pet_DT = int.Parse(data[10]);
                deployInfo.cheerUpCnt = int.Parse(data[11]);

                MyPlayerInfo.AddDeploy(deployInfo, 1);
                SceneManager.instance.worldManager.CreateObject(deployInfo);
            }
        }
        yield return null;
    }
    /// <summary>
    /// Pets get a fresh seqno from GetLastSeq; those with status 2 or 3 are also placed at a random
    /// position in the scene.
    /// </summary>
    private IEnumerator Read_PET_INFO(int playerID)
    {
        string path = "Documents/DB_Pet";
        TextAsset textAsset = GameManager.instance.LoadAsset(path) as TextAsset;

        System.IO.StringReader strReader = new System.IO.StringReader(textAsset.ToString());
        string sContetnt;
        while ((sContetnt = strReader.ReadLine()) != null)
        {
            sContetnt = sContetnt.Trim();
            string[] info = sContetnt.Split(new char[] { ',' });

            if (info[0] == playerID.ToString())
            {
                PET_INFO petInfo = new PET_INFO();
                petInfo.seqno = MyPlayerInfo.GetLastSeq();
                petInfo.petCD = info[2];
                petInfo.petstatus = int.Parse(info[3]);
                petInfo.objectno = int.Parse(info[4]);
                petInfo.petlvl = int.Parse(info[5]);
                petInfo.petexp = int.Parse(info[6]);
                petInfo.petclass = int.Parse(info[7]);
                petInfo.pethp = int.Parse(info[8]);
                petInfo.petName = info[10];
                MyPlayerInfo.AddPet(petInfo, 1);
                // Only pets with status 2 or 3 get a scene character; the rest exist only in
                // memory.
                if (petInfo.petstatus == 2 || petInfo.petstatus == 3)
                {
                    SceneManager.instance.characterManager.CreateRandomPositionCharacter(petInfo.seqno, false);
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// Adds the starting quests. An in-progress quest (status 1) that exists in the quest table
    /// also adds its quest character, found by the table's KeyIndex.
    /// </summary>
    private IEnumerator Read_QUEST_INFO(int playerID)
    {
        string path = "Documents/DB_Quest";
        TextAsset textAsset = GameManager.instance.LoadAsset(path) as TextAsset;

        System.IO.StringReader strReader = new System.IO.StringReader(textAsset.ToString());
        string sContetnt;
        while ((sContetnt = strReader.ReadLine()) != null)
        {
            sContetnt = sContetnt.Trim();
            string[] info = sContetnt.Split(new char[] { ',' });

            if (info[0] == playerID.ToString())
            {
                QUEST_INFO questInfo = new QUEST_INFO();
                questInfo.questCD = int.Parse(info[1]);
                questInfo.questStatus = int.Parse(info[2]);
                questInfo.data1 = int.Parse(info[3]);
                questInfo.data2 = int.Parse(info[4]);
                questInfo.issue_DT = int.Parse(info[5]);
                MyPlayerInfo.AddQuest(questInfo, 1);
				// A questCD missing from the quest table returns null here and just gets no
				// character.
				T_Quest questrow = DB.instance.GetT_Quest(questInfo.questCD.ToString());
				if (questrow != null && questInfo.questStatus == 1) { //- 퀘스트 진행중일때
					SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questrow.KeyIndex));
				}

            }

        }
        MainUIScript_NGUI.instance.ShowQuestPanel();
        yield return null;
    }
    /// <summary>
    /// Adds the starting sectors, then checks which sectors are open.
    /// </summary>
    private IEnumerator Read_WORLD_INFO(int playerID)
    {
        string path = "Documents/DB_World";
        TextAsset textAsset = GameManager.instance.LoadAsset(path) as TextAsset;

        System.IO.StringReader strReader = new System.IO.StringReader(textAsset.ToString());
        string sContetnt;
        while ((sContetnt = strReader.ReadLine()) != null)
        {
            sContetnt = sContetnt.Trim();
            string[] info = sContetnt.Split(new char[] { ',' });

            if (info[0] == playerID.ToString())
            {
                WORLD_INFO worldInfo = new WORLD_INFO();
                worldInfo.sectorCD = info[1];
                MyPlayerInfo.AddWorld(worldInfo, 1);
            }

        }

        SceneManager.instance.worldManager.CheckOpenSector();
        yield return null;
    }

    /// <summary>
    /// Removes one player's rows from nine tables: player, inventory, deploy, world, quest, pet,
    /// villain, UCC and skill. T_Shopopen is not among them.
    /// </summary>
    private void DeletePlayerInfo(int playerID)
    {
		//- MyPlayerInfo > T_Player
		{
	        // A local query variable is declared here, so the shared query field keeps its
	        // previous value.
	        string query = "DELETE FROM T_Player WHERE PlayerID = ?";
	        dbManager.Execute(query, SecureInt(playerID));
		
	        query = "DELETE FROM T_Inven WHERE PlayerID = ?";
	        dbManager.Execute(query, SecureInt(playerID));

	        query = "DELETE FROM T_Deploy WHERE PlayerID = ?";
	        dbManager.Execute(query, SecureInt(playerID));

	        query = "DELETE FROM T_World WHERE PlayerID = ?";
	        dbManager.Execute(query, SecureInt(playerID));

            query = "DELETE FROM T_Quest WHERE PlayerID = ?";
            dbManager.Execute(query, SecureInt(playerID));

            query = "DELETE FROM T_Pet WHERE PlayerID = ?";
            dbManager.Execute(query, SecureInt(playerID));

            query = "DELETE FROM T_PetVillain WHERE PlayerID = ?";
            dbManager.Execute(query, SecureInt(playerID));
			
			query = "DELETE FROM T_UCC WHERE PlayerID = ?";
			dbManager.Execute(query, SecureInt(playerID));
			
            query = "DELETE FROM T_Skill WHERE PlayerID = ?";
            dbManager.Execute(query, SecureInt(playerID));
		}
	}

    #region "Sync to Server"
    /// <summary>
    /// Applies a server sync response to the local rows. For a delete (actiontype 3) with result 0
    /// the row is removed; for any other action, a result of 0 or 2003 sets SyncStatus to 3 so the
    /// row is not queued again. Other result codes leave the row as it is, to be queued on the next
    /// load. dataType 8, like any value not listed, is ignored.
    /// </summary>
    public void SuccessSync(SYNC_RES syncRes)
    {
		switch(syncRes.datatype)
		{
			case 1: // player
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					// Each successful result marks the same single player row as status 3.
					if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
		                query = "UPDATE T_Player SET SyncStatus = ? WHERE PlayerID = ?";
		                dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID));	
					}
				}				
				break;
			case 2: // Inven
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					// Inventory deletes re-read the row. Status 2 means the delete stands and the
					// row goes; status 1 means the item came back while the delete was in flight,
					// so it stays with status 1 to be sent again. For example, an item marked 2
					// and then changed again before the response was set to 1 by Save_INVEN_INFO,
					// and it survives here.
					if(3 == syncRes.actiontype) 
					{
						if(0 == syncRes.results[i].result)
						{
							query = "SELECT PlayerID,SyncStatus FROM T_Inven WHERE PlayerID = ? and CD = ? and CD_type = ?";
							List<DT_Inven> T_InvenInfo = dbManager.Query<DT_Inven>(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].CD), SecureInt(syncRes.results[i].CD_type));
							if(T_InvenInfo.Count > 0)
							{			
								int prevSyncStatus= SecureInt((int)T_InvenInfo[0].SyncStatus);
								if(2 == prevSyncStatus) // 동기화 중에 서버에서 데이터가 날라감						
								{							
					                query = "DELETE FROM T_INVEN WHERE PlayerID = ? and CD = ? and CD_type = ?";
					                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].CD), SecureInt(syncRes.results[i].CD_type));		
								}
								else if(1 == prevSyncStatus) // 동기화 중에 다시 쌓임(필요함, 예를 들면 교환)
								{													
					                query = "UPDATE T_INVEN SET SyncStatus = ? WHERE PlayerID = ? and CD = ? and CD_type = ?";
					                dbManager.Execute(query, SecureInt(1), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].CD), SecureInt(syncRes.results[i].CD_type));		
								}
							}
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{				
						query = "UPDATE T_Inven SET SyncStatus = ? WHERE PlayerID = ? and CD = ? and CD_type = ?";
						dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].CD), SecureInt(syncRes.results[i].CD_type));
					}
				}
				break;
			case 3: // Deploy
				// Deploy: a confirmed delete removes the row, and a confirmed add or update sets
				// status 3.
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					if(3 == syncRes.actiontype) 
					{
						if(0 == syncRes.results[i].result)
						{
			                query = "DELETE FROM T_Deploy WHERE PlayerID = ? and seqno = ?";
			                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].seqno));
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
		                query = "UPDATE T_Deploy SET SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
		                dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].seqno));																		
					}
				}
				break;
			case 4: // Pet
				// Pet rows follow the same rule as deploy, keyed by seqno.
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					if(3 == syncRes.actiontype) 
					{
						if(0 == syncRes.results[i].result)
						{
			                query = "DELETE FROM T_Pet WHERE PlayerID = ? and seqno = ?";
			                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].seqno));
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
		                query = "UPDATE T_Pet SET SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
		                dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].seqno));
					}
				}
				break;		
			case 5: // World
				// World rows are keyed by the decoded sectorCD in the response.
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					if(3 == syncRes.actiontype)
					{
						if(0 == syncRes.results[i].result)
						{
			                query = "DELETE FROM T_World WHERE PlayerID = ? and sectorCD = ?";
			                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].sectorCD));												
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
		                query = "UPDATE T_World SET SyncStatus = ? WHERE PlayerID = ? and sectorCD = ?";
		                dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].sectorCD));
					}
				}
				break;
			case 6: // Shopopen
				// Shop-open rows are keyed by CD_type and CD from the response.
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					if(3 == syncRes.actiontype)
					{
						if(0 == syncRes.results[i].result)
						{
			                query = "DELETE FROM T_Shopopen WHERE PlayerID = ? and CD_type = ? and CD = ?";
			                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].CD_type), SecureInt(syncRes.results[i].CD));
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
			            query = "UPDATE T_Shopopen SET SyncStatus = ? WHERE PlayerID = ? and CD_type = ? and CD = ?";
			            dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].CD_type), SecureInt(syncRes.results[i].CD));
					}
				}
				break;

			case 7: // Quest
				// Quest rows are keyed by questCD from the response.
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					if(3 == syncRes.actiontype)
					{
						if(0 == syncRes.results[i].result)
						{
			                query = "DELETE FROM T_Quest WHERE PlayerID = ? and questCD = ?";
			                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].questCD));
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
		                query = "UPDATE T_Quest SET SyncStatus = ? WHERE PlayerID = ? and questCD = ?";
		                dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].questCD));
					}
				}				
				break;
			case 9: // Skill
				// Skill rows are keyed by skillCD from the response.
				for(int i = 0; i < syncRes.results.Length; ++i)
				{
					if(3 == syncRes.actiontype)
					{
						if(0 == syncRes.results[i].result)
						{
			                query = "DELETE FROM T_Skill WHERE PlayerID = ? and skillCD = ?";
			                dbManager.Execute(query, SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].skillCD));						
						}
					}
					else if(0 == syncRes.results[i].result || 2003 == syncRes.results[i].result)
					{
		                query = "UPDATE T_Skill SET SyncStatus = ? WHERE PlayerID = ? and skillCD = ?";
		                dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(syncRes.results[i].skillCD));												
					}
				}				
				break;
			default:
				break;
		}
	}

    /// <summary>
    /// Marks a UCC row as uploaded (status 3), so LOAD_AFTER_SYNC_UCC_INFO no longer uploads it.
    /// </summary>
    public void SuccessUCCUpload(int seqno)
    {
        query = "UPDATE T_UCC SET SyncStatus = ? WHERE PlayerID = ? and seqno = ?";
        dbManager.Execute(query, SecureInt(3), SecureInt(MyPlayerInfo.playerID), SecureInt(seqno));
    }


    #endregion

    /// <summary>
    /// Starts the upload of the local database file as a coroutine.
    /// </summary>
    public void UpLoadDB()
    {
        StartCoroutine("UpLoadDBCor");
    }

    /// <summary>
    /// Reads the database file through WWW from the platform's directory, then posts it as a
    /// multipart form with the session cookie, fixed UCCType and seqno values of 99, and the file
    /// under the field dbUpload. The outcome is only logged; nothing is retried.
    /// </summary>
    private IEnumerator UpLoadDBCor()
    {
        string fielPath;
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
	    	fielPath = AssetBundleManager.GetDirectoryWWW() + "Android.local.sys";
        }	
		else
		{
            fielPath = "file://" + "C://" + Application.persistentDataPath +
                "/Android.local.sys";
		}
		
        //- Upload
        WWW wwwFile = new WWW(fielPath);
        // Yielding the WWW waits until the file read has finished.
        yield return wwwFile;

        if (wwwFile.isDone && null == wwwFile.error)
        {
            WWWForm form = new WWWForm();
	    	string newMd5 = AssetBundleManager.GetMD5OfFile(fielPath);
			// headers must already hold a Cookie entry, or the indexer throws
			// KeyNotFoundException.
			form.AddField("Cookie", WWWManager.instance.headers["Cookie"].ToString());

            form.AddField("UCCType", 99);
            form.AddField("seqno", 99);
			form.AddBinaryData("dbUpload", wwwFile.bytes, fielPath);
            WWW wwwUpload = new WWW(URL_TABLE.uploaduccfile, form);
            yield return wwwUpload;
			
			if(null == wwwUpload)
			{
				AndroidManager.Instance.showShortToast("wwwUpload == null");
			}
			
            //- wwwUpload error
            if (null != wwwUpload.error)
            {
                //- Fail
				if(true == BuildVersion.ISVERSION(256))
				{
					Debug.Log("DB 업로드 실패!!!");
				}
            }
            else
            {
                //- Success
		        JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
		        // A result of 0 counts as success; other codes are not logged.
		        RES_BASE res = serializer.Deserialize(wwwUpload.text) as RES_BASE;

                if (0 == res.result)
                {
					if(true == BuildVersion.ISVERSION(256))
					{
						Debug.Log("DB 업로드 성공!!!");
					}
                }
            }
            form = null;
            wwwUpload.Dispose();
            wwwUpload = null;
        }
        else
        {
	        if (true == BuildVersion.ISVERSION(256))
	        {
	            Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Error : " + wwwFile.error);
            }
        }

        // The file request is disposed of on both branches.
        wwwFile.Dispose();
        wwwFile = null;
	}

    #region "Encrypt"
	/// <summary>
	/// Encrypts text for storage (InvenMax uses it). The text is turned into UTF-16 bytes and
	/// encrypted with Rijndael in its default mode and padding; the key and IV are drawn in that
	/// order from PasswordDeriveBytes over sCryptKey, and the result is Base64. The salt is the
	/// ASCII text of the key's length, so a 12-character key would give the bytes of "12".
	/// </summary>
	public string EncryptString(string InputText)
	{ 
	    RijndaelManaged RijndaelCipher = new RijndaelManaged(); 
	    // UTF-16 here must match the Encoding.Unicode used in DecryptString.
	    byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
	    byte[] Salt = System.Text.Encoding.ASCII.GetBytes(sCryptKey.Length.ToString());
	    PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(sCryptKey,Salt);

	    // The 32-byte key must be taken before the 16-byte IV. DecryptString draws them in the
	    // same order from a fresh instance, and that is how both sides arrive at the same pair.
	    ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), 
	    SecretKey.GetBytes(16)); 
	    MemoryStream memoryStream = new MemoryStream(); 
	    CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write); 

	    cryptoStream.Write(PlainText, 0, PlainText.Length); 
	    cryptoStream.FlushFinalBlock(); 
	    // FlushFinalBlock above has written the padded last block, so the array holds the whole
	    // ciphertext.
	    byte[] CipherBytes = memoryStream.ToArray(); 

	    memoryStream.Close(); 
	    cryptoStream.Close(); 
	    string EncryptedData = Convert.ToBase64String(CipherBytes); 
	    return EncryptedData;
	} 

	/// <summary>
	/// Reverses EncryptString: Base64 decode, the same derived key and IV, one Read into a buffer
	/// as long as the ciphertext, then UTF-16 decoding of the bytes actually read. Input that is
	/// not Base64 throws FormatException.
	/// </summary>
	public string DecryptString(string InputText)
	{ 
	    RijndaelManaged RijndaelCipher = new RijndaelManaged(); 
	    byte[] EncryptedData = Convert.FromBase64String(InputText);

	    byte[] Salt = System.Text.Encoding.ASCII.GetBytes(sCryptKey.Length.ToString());

	    PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(sCryptKey, Salt);

	    ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), 
	    SecretKey.GetBytes(16)); 

	    MemoryStream memoryStream = new MemoryStream(EncryptedData); 

	    CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read); 
	    // Padding makes the plaintext no longer than the ciphertext, so this buffer is large
	    // enough.
	    byte[] PlainText = new byte[EncryptedData.Length]; 
	    int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length); 

	    memoryStream.Close(); 
	    memoryStream.Close(); 
	    cryptoStream.Close(); 
	    // Only DecryptedCount bytes are decoded, so the unused tail of the buffer is ignored.
	    string DecryptedData = Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
	    return DecryptedData;
	} 

	/// <summary>
	/// Key source for SecureInt, EncryptString and DecryptString; Start assigns it.
	/// </summary>
	private string sCryptKey = string.Empty;

    /// <summary>
    /// XORs with the hash of sCryptKey. Applying it twice gives the value back, so the same call
    /// both encodes before a write and decodes after a read; with a hash of 6, 5 is stored as 3 and
    /// 3 reads back as 5. Parameters compared with stored columns in WHERE clauses must go through
    /// it as well.
    /// </summary>
    public int SecureInt(int value) //- DT_* 에만 사용해야함
    {    
        int key = sCryptKey.GetHashCode();
        return value ^ key;
    }

	/// <summary>
	/// Hides check digits in the decimal text of the XORed value. With b as the first byte of
	/// strDefault, it inserts value mod (b/10) after the first digit, value mod (b%10, or 7 when
	/// that is 0) at index 3, then b/10 and b%10 near the end. Example with "L" (byte 76) and
	/// 123456 after the XOR: 4 and 0 are inserted, then 7 and 6, giving 1420347566.
	/// </summary>
	public long EncryptInt(long value, string strDefault)
	{
		value ^= (long)sCryptKey.GetHashCode();
		
		long value1, value2, value3, value4, value5;		
		// Encoding.Default turns the label into bytes, and only the first byte is used.
		byte[] valueArray = System.Text.Encoding.Default.GetBytes(strDefault);
		value5 = (long)valueArray[0];
		value1 = value % (value5 / 10);
		// A last digit of 0 would make the modulus 0, so 7 is used in its place.
		value2 = value % (value5 % 10 != 0 ? value5 % 10 : 7);
		value3 = value5 / 10;
		value4 = value5 % 10;
									
		string output = value.ToString();
		// The XORed value needs at least two digits, or the Insert at index 3 below throws
		// ArgumentOutOfRangeException.
		output = output.Insert(1, value1.ToString()); //- [0][1] [2][3] [4] [5][6] .....보안강화
		output = output.Insert(3, value2.ToString());
		output = output.Insert(output.Length - 2, value3.ToString());
		output = output.Insert(output.Length - 1, value4.ToString());
		value = long.Parse(output);

		return value;
	}

	/// <summary>
	/// Reverses EncryptInt. It reads the digits at positions 1, 3, length-4 and length-2, removes
	/// them from the end inward, and accepts the rest only if those digits match the checks
	/// recomputed from strDefault; then it undoes the XOR. Tracing 1420347566 with "L": 4, 0, 7 and
	/// 6 are read, 123456 remains, 123456 mod 7 is 4 and mod 6 is 0, so the value passes.
	/// </summary>
	public int DecryptInt(long value, string strDefault)
	{	    
		long value1, value2, value3, value4, value5, value6;
		string strValue = value.ToString();
		char[] tempCharArray = strValue.ToCharArray();
		
		// Text shorter than six digits cannot hold the four check digits, so 1 is returned.
		if(strValue.Length < 6)
		{
			return (int)(1);
		}
		
		value1 = long.Parse(tempCharArray[1].ToString());
		value2 = long.Parse(tempCharArray[3].ToString());
		value3 = long.Parse(tempCharArray[tempCharArray.Length - 4].ToString());  
		value4 = long.Parse(tempCharArray[tempCharArray.Length - 2].ToString());    
		// Each removal shortens the string, so length-2 in the next call points at the original
		// length-2 digit.
		strValue = strValue.Remove(strValue.Length - 4, 1); 
		strValue = strValue.Remove(strValue.Length - 2, 1); 
		strValue = strValue.Remove(3, 1);
		strValue = strValue.Remove(1, 1);
		value5 = long.Parse(strValue);
		
		byte[] valueArray = System.Text.Encoding.Default.GetBytes(strDefault);
		value6 = (long)valueArray[0];
		
		if(value1 == value5 % (value6 / 10)
			&& value2 == value5 % (value6 % 10 != 0 ? value6 % 10 : 7)
			&& value3 == value6 / 10
			&& value4 == value6 % 10)
		{
			if(true == BuildVersion.ISVERSION(256))
			{
				Debug.Log("resultValue GOOD");
			}
			//- XOR 복호화
			value5 = long.Parse(strValue) ^ (long)sCryptKey.GetHashCode();
		}
		else
		{
			if(true == BuildVersion.ISVERSION(256))
			{
				Debug.LogWarning("resultValue BAD");
			}
			// A failed check gives 1, the same value as the short-input case.
			value5 = 1;	//- error
		}
		
        return (int)value5;
	}
	
	/// <summary>
	/// Encrypts the decimal text of value with AES (256-bit key, 128-bit block, CBC, PKCS7) and
	/// returns Base64. The key is the UTF-8 bytes of a fixed prefix followed by the label, so each
	/// label (L, E, C, F or S in this class) yields its own key, and a value must be decrypted with
	/// the same label it was encrypted with.
	/// </summary>
	public string AES_encrypt(long value, string key)
	{
		string strValue = value.ToString();
		
		System.Security.Cryptography.RijndaelManaged rijndaelManaged;
	    rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
		rijndaelManaged.KeySize = 256;
		rijndaelManaged.BlockSize = 128;
		rijndaelManaged.Mode = System.Security.Cryptography.CipherMode.CBC;
		rijndaelManaged.Padding = System.Security.Cryptography.PaddingMode.PKCS7; // 원본 데이터가 암호화 블록의 크기로 분할 될 수 있도록 데이터를 채웁니다. (Padding, Zero Padding)
		                          // 이 방식은 암호화 결과는 채우지 않은 경우보다 길어지지만, 데이터 길이의 정보가 제공되지 않아도 복호할 수 있다는 이점이 있습니다.
		rijndaelManaged.Key = System.Text.Encoding.UTF8.GetBytes("AES_KEY_PLACEHOLDER_31_CHARS_00" + key);
		// The IV is a fixed 16-byte array that AES_decrypt creates the same way; both sides must
		// use the same one.
		rijndaelManaged.IV = new byte[16];

		    System.Security.Cryptography.ICryptoTransform encryptor = rijndaelManaged.CreateEncryptor(rijndaelManaged.Key, rijndaelManaged.IV);
		    byte[] encrypted = null;
	 
		    // Disposing the CryptoStream at the end of the inner using writes the final padded
		    // block, so the MemoryStream is read only after it has closed.
		    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		    {
			    using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
			    {
	                byte[] data = System.Text.Encoding.UTF8.GetBytes(strValue);
	                cryptoStream.Write(data, 0, data.Length);
			    }
	 
			    encrypted = memoryStream.ToArray();
		    }
		
			string result = Convert.ToBase64String(encrypted); 
			
			return result;
	}

    /// <summary>
    /// Reverses AES_encrypt with the same key and IV, then parses the text as an int. Any exception
    /// inside the try, such as bad Base64 or a padding error, gives 1. The final int.Parse sits
    /// outside the try, so decrypted text that is not an integer throws FormatException.
    /// </summary>
    public int AES_decrypt(string input, string key)
    {		
		System.Security.Cryptography.RijndaelManaged rijndaelManaged;
	    rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
		rijndaelManaged.KeySize = 256;
		rijndaelManaged.BlockSize = 128;
		rijndaelManaged.Mode = System.Security.Cryptography.CipherMode.CBC;
		rijndaelManaged.Padding = System.Security.Cryptography.PaddingMode.PKCS7; // 원본 데이터가 암호화 블록의 크기로 분할 될 수 있도록 데이터를 채웁니다. (Padding, Zero Padding)
		                          // 이 방식은 암호화 결과는 채우지 않은 경우보다 길어지지만, 데이터 길이의 정보가 제공되지 않아도 복호할 수 있다는 이점이 있습니다.
		rijndaelManaged.Key = System.Text.Encoding.UTF8.GetBytes("AES_KEY_PLACEHOLDER_31_CHARS_00" + key);
		rijndaelManaged.IV = new byte[16];

        string resultString = null;
		try
		{
		    // CreateDecryptor with no arguments uses the Key and IV set just above.
		    System.Security.Cryptography.ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor();
		    byte[] decryptedBytes = null;

		    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		    {
			    using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Write))
			    {
	                byte[] crypto = Convert.FromBase64String(input);
	                cryptoStream.Write(crypto, 0, crypto.Length);
			    }

			    decryptedBytes = memoryStream.ToArray();
		    }

		    // The decrypted bytes are the UTF-8 decimal text written by AES_encrypt.
		    resultString = System.Text.Encoding.UTF8.GetString(decryptedBytes);
		}
		catch(System.Exception)
		{
			resultString = "1"; // 실패
		}
		return	int.Parse(resultString);
	}
	#endregion
}
