/*
 * Defines the JSON shapes sent to and received from the server, plus the records the game keeps
 * for the player's farm, pets, quests and items. Most replies derive from RES_BASE and so carry a
 * result code; request classes hold only their parameters, and several have no fields at all.
 * Record constructors fill a new record from its table row, parsing numeric keys with int.Parse.
 * Where the record has them, constructors take a new seqno from MyPlayerInfo.GetLastSeq and stamp
 * issue_DT with the current unix time. DEPLOY_INFO.StatrProduction and PET_INFO.AddExp change a
 * record and then store it back through MyPlayerInfo.
 */
using System.Collections.Generic;

// Server packets and the records shared by the server, the sync queue and the local save.
// Field names are the JSON keys.

public class RES_BASE
{
	/// <summary>
	/// Status code of the reply; MarketScript_NGUI treats 0 as success for CASH_RES.
	/// </summary>
	public int result;
}

#region Shared records

public class PLAYER_INFO
{
	public string PlayerNM;
	public int lvl;
	public int LandmarkLvl;
	public int Exp;
	public int coin;
	public int cash_money;
	public int energy_DT;
	public int frindlyPoint;
	public int happyPoint;
	public int starPoint;
	public string PicURL;
	public int Lastupdate_DT;
	/// <summary>
	/// Six inventory capacities; the invenMax string below holds the same values as JSON.
	/// </summary>
	public int[] InvenMax = new int[6];
	public string invenMax;		// InvenMax as a JSON string
	public int tutorial;
	public int COOP_CD;
	public int COOP_Stat;
	public string snsID;

	// Keeps what login gave (cash; in HONGKONG also coins, exp and friendly points), which the local load doesn't read back.
	public void Reset()
	{
		PlayerNM = "";
		lvl = 0;
		LandmarkLvl = 0;
		energy_DT = 0;
		happyPoint = 0;
		starPoint = 0;
		PicURL = "";
		Lastupdate_DT = 0;
		// Both forms of the capacity are cleared, so nothing of a previous player's capacity
		// remains after Reset.
		InvenMax = new int[6];
		invenMax = null;
		tutorial = 0;
		COOP_CD = 0;
		COOP_Stat = 0;
		snsID = null;
	}
}

public class INVEN_INFO
{
	public int PlayerID;
	public int CD;
	public int CD_type;
	public int cnt;

	public INVEN_INFO()
	{
	}

	/// <summary>
	/// KeyIndex must be numeric, or int.Parse throws. PlayerID and cnt stay 0.
	/// </summary>
	public INVEN_INFO(T_Object obj)
	{
		CD = int.Parse(obj.KeyIndex);
		CD_type = OBJECT_KIND.OBJECT;
	}

	public INVEN_INFO(T_Item item)
	{
		CD = int.Parse(item.KeyIndex);
		CD_type = OBJECT_KIND.ITEM;
	}
}

public class DEPLOY_INFO
{
	public int seqno;
	public int posX;
	public int posY;
	public int dir;
	public int objstatus;
	public string objCD;
	public int issue_DT;
	public int petSeq;
	/// <summary>
	/// "0" means no product is set.
	/// </summary>
	public string productKey = "0";
	public int pet_DT;
	public int cheerUpCnt;
	public int[] adventurePet = new int[3];		// pet seqno per adventure slot, 0 = empty

	public DEPLOY_INFO()
	{
	}

	/// <summary>
	/// Only seqno, code and time are set; position, direction and status stay 0 until the caller
	/// fills them.
	/// </summary>
	public DEPLOY_INFO(T_Object obj)
	{
		seqno = MyPlayerInfo.GetLastSeq();
		objCD = obj.KeyIndex;
		issue_DT = TSUtil.NowUnixTime();
	}

	// Production counts from now; the record is saved. A placed production building starts its own
	// product (the T_Production row naming it in Object_Ref0), as a planted field does (CT_PRODUCTION).
	public void StatrProduction()
	{
		// The time is reset before AddDeploy, so the stored record times production from now. It
		// is stored even when the object turns out not to be a production building.
		issue_DT = TSUtil.NowUnixTime();
		MyPlayerInfo.AddDeploy(this);

		T_Object obj = DB.instance.GetT_Object(objCD);
		TileObject tileObject = SceneManager.instance.worldManager.GetTileObject(seqno);
		// Stops after storing if the table row or tile is missing, or the object is neither
		// PRODUCTION nor PRODUCTION3; productKey then keeps its old value.
		if (obj == null || tileObject == null || (obj.WorldObjectType != (int)WORLD_OBJECT_TYPE.PRODUCTION && obj.WorldObjectType != (int)WORLD_OBJECT_TYPE.PRODUCTION3))
			return;
		// The first T_Production found in dictionary order whose Object_Ref0 names this object
		// wins; if none matches, no production starts.
		foreach (T_Production production in DB.instance.T_ProductionDictionary.Values)
		{
			if (production.Object_Ref0.key == objCD)
			{
				productKey = production.KeyIndex;
				// productKey is set after AddDeploy has already stored the record. The quest check
				// receives the key as an int.
				tileObject.SetProduction();
				MainUIScript_NGUI.instance.CheckQuestProgress(QUEST_COMPLETE_TYPE.PRODUCTION, int.Parse(productKey));
				return;
			}
		}
	}
}

public class PET_INFO
{
	/// <summary>
	/// A pet the player owns; the PET_INFO(T_Pet) constructor starts new pets at status 1 instead.
	/// </summary>
	public const int STATUS_MY_PET = 2;

	public int seqno;
	public string petCD;
	public int petstatus;
	public int objectno;
	public int petlvl;
	public int petexp;
	public int petclass;
	public int pethp;
	public string petName;
	public int giftTime_DT;

	public PET_INFO()
	{
	}

	// A new pet of this kind at level 1 in the book (status 1), with full hp.
	public PET_INFO(T_Pet pet)
	{
		seqno = MyPlayerInfo.GetLastSeq();
		petCD = pet.KeyIndex;
		petstatus = 1;
		petlvl = 1;
		petclass = 1;
		petName = StringManager.instance.GetString(pet.DisplayName);
		giftTime_DT = TSUtil.NowUnixTime();
		// Set last, because GetPetMaxHp is passed the record itself once its code, level and class
		// are filled.
		pethp = CharacterManager.GetPetMaxHp(this);
	}

	// Experience stops at the amount the level-up needs (the level-up itself is the player's tap).
	public void AddExp(int exp)
	{
		int levelUpExp = MainUIScript_NGUI.instance.GetPetLevelUpEXP(this);
		// Compares the gain with the exp still missing, so petexp never passes levelUpExp. With a
		// need of 100 and 80 held, a gain of 30 sets 100 and a gain of 10 sets 90.
		petexp = (exp >= levelUpExp - petexp) ? levelUpExp : petexp + exp;
		MyPlayerInfo.AddPet(this);
	}

	public int GetPetPoint()
	{
		T_Pet pet = DB.instance.GetT_Pet(petCD);
		// For example, level 5 at Grade 2 gives 5 × 10 × 3 = 150. An unknown petCD leaves pet null
		// and throws here.
		return petlvl * 10 * (pet.Grade + 1);
	}

	public bool IsPossibleUpgrade()
	{
		T_Pet pet = DB.instance.GetT_Pet(petCD);
		// Requires both an upgrade link in the table and the level to have reached MAX_PET_LEVEL.
		return pet != null && pet.UpgradeInfo.linkT_PetUpgradeInfo != null
			&& petlvl >= DataEnum.GetInt(T_GAMEINTDATA.MAX_PET_LEVEL);
	}
}

public class WORLD_INFO
{
	public string sectorCD;
}

public class SHOPOPEN_INFO
{
	public int CD_type;
	public int CD;
	public int issue_DT;

	public SHOPOPEN_INFO()
	{
	}

	public SHOPOPEN_INFO(T_Item item) : this(OBJECT_KIND.ITEM, item.KeyIndex)
	{
	}

	public SHOPOPEN_INFO(T_Object obj) : this(OBJECT_KIND.OBJECT, obj.KeyIndex)
	{
	}

	public SHOPOPEN_INFO(T_Pet pet) : this(OBJECT_KIND.PET, pet.KeyIndex)
	{
	}

	/// <summary>
	/// All three public constructors end here, so each one needs a numeric KeyIndex and stamps the
	/// current time.
	/// </summary>
	SHOPOPEN_INFO(int cdType, string key)
	{
		CD_type = cdType;
		CD = int.Parse(key);
		issue_DT = TSUtil.NowUnixTime();
	}
}

public class QUEST_INFO
{
	public int questCD;
	public int questStatus;
	public int data1;
	public int data2;
	public int issue_DT;
	public int petCD;

	public QUEST_INFO()
	{
	}

	public QUEST_INFO(T_Quest quest)
	{
		questCD = int.Parse(quest.KeyIndex);
		// A new quest starts at PROGRESS_READY, which IsProgress counts but IsProgressing does
		// not.
		questStatus = QUEST_STATUS.PROGRESS_READY;
		issue_DT = TSUtil.NowUnixTime();
	}

	// Goals count in these states.
	public bool IsProgress()
	{
		return questStatus == QUEST_STATUS.PROGRESS_READY || IsProgressing();
	}

	// Started and not yet complete.
	public bool IsProgressing()
	{
		return questStatus == QUEST_STATUS.PROGRESS || questStatus == QUEST_STATUS.PROGRESS_IP
			|| questStatus == QUEST_STATUS.PROGRESS_READY_NPC;
	}

	// The states the quest list shows (MainUIScript_NGUI.ShowQuestList).
	public bool IsQuestListShowStep()
	{
		// Relies on the numeric order of the QUEST_STATUS values: every status from PROGRESS_READY
		// through COMPLETE, both included, is shown.
		return questStatus >= QUEST_STATUS.PROGRESS_READY && questStatus <= QUEST_STATUS.COMPLETE;
	}
}

public class SKILL_INFO
{
	public string skillCD;
	public int issue_DT;
}

public class UCC_INFO
{
	public int UCCType;
	public int seqno;
	public int dataType;
	public string data;		// MD5 of the picture
	public string URL = "";	// empty until the server gives the uploaded picture's address
}

public class VILLAIN_INFO
{
	public int seqno;
	public int PetSeq;
	public string VillainCD;
	public int VillainHP;
	public int issue_DT;

	public VILLAIN_INFO()
	{
	}

	/// <summary>
	/// Takes the next seqno; the overload below accepts a seqno from the caller instead.
	/// </summary>
	public VILLAIN_INFO(T_VillainPet villain) : this(villain, MyPlayerInfo.GetLastSeq())
	{
	}

	public VILLAIN_INFO(T_VillainPet villain, int seqno)
	{
		this.seqno = seqno;
		VillainCD = villain.KeyIndex;
		// A new villain starts at its table row's full Hp.
		VillainHP = villain.Hp;
		issue_DT = TSUtil.NowUnixTime();
	}
}

public class BUFF_STATS
{
	/// <summary>
	/// Multipliers where 1.0 leaves a value unchanged.
	/// </summary>
	public float bonusExp = 1.0f;
	public float bonusGameMoney = 1.0f;
	public float productionTime = 1.0f;
}

public class REWARD_RESULT
{
	public bool isAdd;
	public int addCash;
	public string error;
}

public class IMAGE_DOWNLOAD
{
	public string url;
	public UITexture tex;
}

#endregion

#region Patch, login and account

public class VersionReq
{
}

public class VersionRes
{
	public string patchServerURL;
	public int ServerTime;
}

public class DisallowReq
{
}

public class DISALLOW_PACKAGE
{
	public DISALLOW_PACKAGE_DATA[] data;
}

public class DISALLOW_PACKAGE_DATA
{
	public string package;
}

public class LOGIN_REQ
{
	public string deviceID;
	public string loginID;
	public string pwd;
	public string os;
	public string ver;
	public int isHD;
	public string deviceModel;
}

public class LOGIN_RES : RES_BASE
{
	public int playerID;
	public int isNewAccount;
	public int cash;
	public int extra;
	public int loginday;
	public int[] loginreward;
	public int coin;
	public int Exp;
	public int frindPoint;
}

public class LOGINCHECK_REQ
{
}

public class LOGINCHECK_RES : RES_BASE
{
	public string playerID;
}

public class CHECKID_REQ
{
	public string loginID;
}

public class CHECKID_RES : RES_BASE
{
	public int playerID;
}

public class UPDATEPROFILE_REQ
{
	public string newID;
	public string newpwd;
	public string email;
	public string phoneno;
	public string recommendID;
}

public class UPDATEPROFILE_RES : RES_BASE
{
	public string newID;
	public string newpwd;
	public string phoneno;
	public string recommendID;
}

public class UPDATESNSDATA_REQ
{
	public int snsType;
	public string snsID;
	public string snsToken;
}

public class UPDATESNSDATA_RES : RES_BASE
{
}

public class FB_MyInfo_Req
{
	public string id;
	public string name;
}

public class FB_Friends_Req
{
}

public class CLEARDATA_REQ
{
	public int initMode;
}

public class INITIALIZED_REQ
{
}

#endregion

#region Player data

public class GETALLINFO_REQ
{
	public int playerID;
}

public class GETALLINFO_RES : RES_BASE
{
	public int lastseq;
	/// <summary>
	/// Array fields carry their element type's name, because the field names are the JSON keys.
	/// </summary>
	public PLAYER_INFO[] PLAYER_INFO;
	public WORLD_INFO[] WORLD_INFO;
	public DEPLOY_INFO[] DEPLOY_INFO;
	public PET_INFO[] PET_INFO;
	public UCC_INFO[] UCC_INFO;
	public int COOP_CD;
	public int COOP_stat;
	public int raid_stat;
}

public class GETINVENINFO_REQ
{
}

public class GETINVENINFO_RES : RES_BASE
{
	public INVEN_INFO[] INVEN_INFO;
}

public class GETSHOPOPENINFO_REQ
{
}

public class GETSHOPOPENINFO_RES : RES_BASE
{
	public SHOPOPEN_INFO[] SHOPOPEN_INFO;
}

public class GETQUESTINFO_REQ
{
}

public class GETQUESTINFO_RES : RES_BASE
{
	public QUEST_INFO[] QUEST_INFO;
}

public class GETSKILLINFO_REQ
{
}

public class GETSKILLINFO_RES : RES_BASE
{
	public SKILL_INFO[] SKILL_INFO;
}

public class SYNCDATA_REQ
{
	public SYNC_INFO[] SYNC_INFO;
}

public class SYNC_RES_ARRAY : RES_BASE
{
	public SYNC_RES[] SYNC_RES;
}

public class SYNC_RES
{
	public int datatype;
	public int actiontype;
	public SYNC_RESULT[] results;
}

public class SYNC_RESULT
{
	public int result;
	public string PlayerID;
	public int CD;
	public int CD_type;
	public int seqno;
	public int sectorCD;
	public int questCD;
	public int skillCD;
}

public class REMOVEUCC_REQ
{
	public int UCCType;
	public int seqno;
}

public class REMOVEUCC_RES : RES_BASE
{
}

#endregion

#region Cash and cool-times

public class CASH_REQ
{
	public string toPlayerID;
	public string market;
	public string tid;
	public string pid;
	public string billReceipt;
	public string key_index;
	public string billDate;
}

public class CASH_RES : RES_BASE
{
	public int cash;
}

public class CASH_GET_REQ
{
}

public class CASH_UPDATE_REQ
{
	public int useType;
	public int isAdd;
	public int value;
	public int objectKind;
	public int checkNum;
	public int data;
	/// <summary>
	/// The callback stays on the client and is left out of the serialized request.
	/// </summary>
	[Newtonsoft.Json.JsonIgnore]
	public Delegate.CashUpdateDelegate callBack;
}

public class CASH_UPDATE_RES : RES_BASE
{
	public int cash;
	public int checkNum;
}

public class GET_ALLCOLLTIME_REQ
{
}

public class GET_ALLCOLLTIME_RES : RES_BASE
{
	public int[] cooltime;
}

public class UPDATE_COOLTIME_REQ
{
	public int cooltimeType;
}

public class UPDATE_COOLTIME_RES : RES_BASE
{
	public int serverTime;
}

public class ABUSE_INFO
{
	public int client_DT;
	public int lastAction_DT;
}

public class ABUSING_INFO_REQ
{
	public ABUSE_INFO[] ABUSE_INFO;
}

public class ABUSING_INFO_RES : RES_BASE
{
}

#endregion

#region Friends, gifts and guest book

public class FRIEND_INFO
{
	public int FriendID;
	public string PlayerNM;
	public int lvl;
	public int LandmarkLvl;
	public string PicURL;
	public string snsID;
	public int visitCount;
	public int VillainStatus;
	public int COOP_CD;
	public int COOP_stat;
	public int raid_stat;
	public int raid_remainSec;
}

public class Friend_List_Res : RES_BASE
{
	/// <summary>
	/// Lists, where most replies use arrays.
	/// </summary>
	public List<FRIEND_INFO> FRIEND_INFO;
	public List<GIFT_INFO> GIFT_INFO;
	public List<INVITE_INFO> INVITE_INFO;
	public PLAYER_INFO[] PLAYER_INFO;
}

public class FRIEND_COOP_INFO
{
	public int FriendID;
	public int COOP_CD;
	public int COOP_stat;
}

public class FRIEND_COOPINFO_RES : RES_BASE
{
	public FRIEND_COOP_INFO[] FRIEND_COOP_INFO;
}

public class Friend_Delete_Req
{
	public int playerID;
}

public class Friend_Accept_Req
{
	public int playerID;
	public int answer;
}

public class Friend_Accept_Res : RES_BASE
{
}

public class Friend_Invite_Req
{
	public int snsType;
	public string[] snsIDs;
}

public class INVITE_RES : RES_BASE
{
	public RESULT_INVITE[] RESULT_INVITE;
}

public class RESULT_INVITE
{
	public int result;
}

public class SEARCHNICK_REQ
{
	public string searchnick;
}

public class ADDRESS_DATA_RES : RES_BASE
{
	public ADDRESS_DATA[] searchResults;
}

public class ADDRESS_DATA
{
	public int PlayerID;
	public string PlayerNM;
	public string PicURL;
}

public class RANDOM_FRIEND_INFO_RES : RES_BASE
{
	public RANDOM_FRIEND_INFO[] RANDOM_FRIEND_INFO;
}

public class RANDOM_FRIEND_INFO
{
	public int PlayerID;
	public string PlayerNM;
	public string PicURL;
}

public class GIFT_INFO
{
	public int seq;
	public int fromID;
	public string playerNM;
	public string picURL;
	public int CD;
	public int CD_type;
	public int Gift_Count;
	public int gift_type;
	public int issue_DT;
}

public class INVITE_INFO
{
	public int PlayerID;
	public string PlayerNM;
	public string PicURL;
	public int lvl;
	public int issue_DT;
}

public class GiftGetListRes : RES_BASE
{
	public GIFT_INFO[] GIFT_INFO;
	public INVITE_INFO[] INVITE_INFO;
}

public class GIFTACCEPTREQ
{
	public int seq;
	public int answer;
	public int addCash;
}

public class GIFT_COUPON_REQ
{
	public string coupon;
}

public class GIFT_COUPON_RES : RES_BASE
{
}

public class GUESTBOOK_INFO
{
	public int seqno;
	public int WriterID;
	public string PlayerNM;
	public string PicURL;
	public int lvl;
	public string content;
	public int issue_DT;
}

public class GUESTBOOKGETLIST_REQ
{
	public int playerID;
	public int pageno;
}

public class GUESTBOOKGETLIST_RES : RES_BASE
{
	public int pageno;
	public string notice;
	public GUESTBOOK_INFO[] GUESTBOOK_INFO;
}

public class GUESTBOOKWRITE_REQ
{
	public int playerID;
	public string content;
}

public class GUESTBOOKWRITENOTICE_REQ
{
	public string notice;
}

public class GUESTBOOKREMOVE_REQ
{
	public int seqno;
}

#endregion

#region Events

public class EVENTGETLIST_RES : RES_BASE
{
	public int serverTime;
	public int postBoxCnt;
	public int COOP_CD;
	public int COOP_stat;
	public int COOP_start_DT;
	public int COOP_end_DT;
	public int COOP_now_DT;
	public int raid_CD;
	public int raid_stat;
	public EVENT_BASE_INFO[] EVENT_BASE_INFO;
	public EVENT_INFO[] EVENT_INFO;
}

public class EVENT_BASE_INFO
{
	public int eventID;
	public int eventType;
	public string eventNM;
	public string eventJson;
}

public class EVENT_INFO
{
	public int eventID;
	public string eventJson;
}

public class EVENTENGAGE_REQ
{
	public int eventID;
	public int addCash;
}

public class EVENTENGAGE_RES : RES_BASE
{
	public EVENT_INFO[] EVENT_INFO;
}

// The eventJson texts.
public class JSON_NOTICE
{
	public string content;
	public JSON_REWARD[] reward;
}

public class JSON_TIME
{
	public int start;
	public int end;
	public int repeat;
	public string content;
	public JSON_REWARD[] reward;
}

public class JSON_REWARD
{
	public int CD_type;
	public string CD;
	public int cnt;
}

public class JSON_BUFF
{
	public string content;
	public string skillCD;
}

public class EVENT_INFO_EVENTJSON_BASE
{
	public int lastDate;
}

#endregion

#region Villains on a friend's farm

public class GEN_VILLAIN_INFO
{
	public int seqno;
	public int VillainCD;
}

public class GENVILLAIN_REQ
{
	public int friendID;
	public GEN_VILLAIN_INFO[] GEN_VILLAIN_INFO;
}

public class GENVILLAIN_RES : RES_BASE
{
	public int issue_DT;
}

public class GETVILLAIN_REQ
{
	public int friendID;
}

public class FRIENDVILLAIN_RES : RES_BASE
{
	public FRIENDVILLAIN_INFO[] FRIENDVILLAIN_INFO;
}

public class FRIENDVILLAIN_INFO
{
	public int issue_DT;
	public string json;		// GEN_VILLAIN_INFO[] as JSON
}

public class VILLAINHUNT_REQ
{
	public int friendID;
	public int issue_DT;
	public int seqno;
}

public class HuntRes : RES_BASE
{
	public int VillainStatus;
}

#endregion

#region Co-op, raid and working pets

public class COOP_MANAGE_REQ
{
	public string action;
	public int COOP_CD;
	public int coopOwnerID;
	public string coopOwnerNM;
	public string title;
	public int[] playerIDs;
	public string playerNM;
	public int playerlvl;
	public int petseq;
	public int petCD;
	public string petNM;
	public int petlvl;
	public int score;
	public string cment;
	public int addgift;
	public int method;
}

public class COOP_MANAGE_RES : RES_BASE
{
	public int[] COOP_CDs;
	/// <summary>
	/// Starts as an empty COOP_INFO rather than null.
	/// </summary>
	public COOP_INFO data = new COOP_INFO();
}

public class COOP_INFO
{
	public int COOP_CD;
	public int stat;
	public int time_DT;
	public int start_DT;
	public int end_DT;
	public int current_DT;
	public int current_score;
	public int target_score;
	public string title;
	public COOPERATION_JOIN_INFO[] joinlist;
}

public class COOPERATION_JOIN_INFO
{
	public int friendID;
	public string playerNM;
	public int playerlvl;
	public string picURL;
	public int petseq;
	public int petCD;
	public string petNM;
	public int petlvl;
	public int score;
	public string cment;
}

public class RAID_MANAGE_REQ
{
	public string action;
	public int ownerID;
	public string ownerNM;
	public int raid_CD;
	public int[] playerIDs;
	public string playerNM;
	public int playerlvl;
	public int petseq;
	public int petCD;
	public string petNM;
	public int petlvl;
	public int energy;
	public int score;
	public int combo;
}

public class RAID_MANAGE_RES : RES_BASE
{
	public RAID_INFO data = new RAID_INFO();
}

public class RAID_INFO
{
	public int raid_CD;
	public int stat;
	public int time_DT;
	public int start_DT;
	public int end_DT;
	public int current_DT;
	public int current_score;
	public int target_score;
	public int playerID;
	public RAID_JOIN_INFO[] joinlist;
}

public class RAID_JOIN_INFO
{
	public int friendID;
	public string playerNM;
	public int playerlvl;
	public string ownerNM;
	public string picURL;
	public int petseq;
	public int petCD;
	public string petNM;
	public int petlvl;
	public int score;
	public int combo;
	public int energy;
	public int energy_DT;
	public int rank;
}

public class PET_WORK_BOARD_REQ
{
	public int playerID;
}

public class PET_WORK_BOARD_RES : RES_BASE
{
	public WORKING_PET_INFO[] workingpetlist;
	public COOP_INFO mycoopinfo;
	public RAID_INFO myraidinfo;
}

public class WORKING_PET_INFO
{
	public enum WORK_TYPE
	{
		/// <summary>
		/// Starts at 1, so the types that follow are 2 to 6.
		/// </summary>
		MY_CREATE = 1,
		MY_COOPERATION,
		RAID_FRIEND,
		RAID_FRIEND_START_READY,
		COOPERATION_FRIEND,
		COOPERATION_FRIEND_START_READY,
	}

	public enum WORKING_STATE
	{
		/// <summary>
		/// Counts from 0: CLOSE 0, START_READY 1, RAID_WAITING 2, RUN 3, CANT_COOP_PROCEED 4.
		/// </summary>
		CLOSE,
		START_READY,
		RAID_WAITING,
		RUN,
		CANT_COOP_PROCEED,
	}

	public int WORK_CD;
	public int WORK_type;
	public int WORK_stat;
	public int ownerID;
	public string ownerNM;
	public int ownerlvl;
	public int petseq;
	public int petCD;
	public int score;
	public int start_DT;
	public int end_DT;
	public int current_DT;
	public int issue_DT;
}

public class WORKINGPETLIST_RES : RES_BASE
{
	public WORKINGPETLIST_INFO[] workingpetlist;
}

public class WORKINGPETLIST_INFO
{
	public int petseq;
	public int ownerID;
	public string ownerNM;
}

public class GET_PET_STATUS_REQ
{
	public int petseq;
}

public class GET_PET_STATUS_RES : RES_BASE
{
	public int WORK_type;
}

public class GETPETCOLLECTIONINFO_REQ
{
}

public class GETPETCOLLECTIONINFO_RES : RES_BASE
{
	public PET_COLLECTION_INFO[] PET_COLLECTION_INFO;
}

public class PET_COLLECTION_INFO
{
	public int petCD;
	public int reward;
}

public class PETCOLLECTION_REWARD_REQ
{
	public int petCD;
}

public class PETCOLLECTION_REWARD_RES : RES_BASE
{
}

#endregion
