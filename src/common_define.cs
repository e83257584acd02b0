/*
 * Shared constants and enums for the game: int code groups held as const fields in structs or a
 * static class, enums for states, platform results and settings, and the handler delegates used by
 * event listeners. Const groups are plain ints, so any int may be passed where one is expected.
 * Enums with explicit numbers keep those exact values, and the others count up from zero.
 */
using UnityEngine;

public struct ACCOUNT_STATUS
{
   public const int NORMAL = 0;
   public const int NEW_ACCOUNT = 1;
   public const int INITIAL_DATA = 2;
   public const int DEVICE_CHANGE = 3;
}

public struct DATA_SOURCE
{
	public const int NONE    = 0;
	public const int INITIAL = 1;
	public const int LOCAL_INIT = 2;
	public const int LOCAL   = 3;
	public const int SEVER   = 4;
	public const int FRIEND  = 5;
	public const int CLIENT  = 6;
}

/// <summary>
/// INVITE, at 1, sits between NOT_FRIEND at 0 and FRIEND at 2.
/// </summary>
public struct FRIEND_STAT
{
   public const int NOT_FRIEND = 0;
   public const int INVITE = 1;
   public const int FRIEND = 2;
}

/// <summary>
/// Codes run from 0 for closed to 4 for failed.
/// </summary>
public struct COOPERATION_STATUS
{
   public const int COOP_CLOSE = 0;
   public const int COOP_OPEN = 1;
   public const int COOP_ING = 2;
   public const int COOP_SUCCESS = 3;
   public const int COOP_FAILED = 4;
}

public struct ADVENTURE_REWARD_TYPE
{
    public const int NONE = 0;
    public const int ITEM = 1;
    public const int ITEM_GROUP = 2;
    public const int GAMEMONEY = 3;
    public const int EXP = 4;
}

/// <summary>
/// Values count up from RUN at 0, so GHOST is 13; each Korean comment names its state.
/// </summary>
public enum AI_STATE
{
    RUN = 0,	// 이동
	IDLE,		// 기본상태(스케어 앞에서)
	PLAY,		// 보상획득 상태
	MOVE_IDLE,	// 목표물 설정하고 처음 이동시작할때
	MOVE_WAIT,	// 목표물 이동이 끝나길 기다릴때
	PRODUCING,	// 작물 생산 상태
	MOVE_DOWN,	// 아래로 내려가기(마당위치로)
	CHEER_UP_WAIT,	// 캐릭해후중인 상태
	STUN,		// 우울 상태(스턴)
	TIRED,		// 피로 상태(피곤)
	PAINFUL,	// 고통(고통)
	HIT,		// 타격
	LEVEL_UP,	// 레벨업
	GHOST,		// 악당몹이 대기하는 상태
}
	
public struct EPISODE
{
	public const int EPISODE_1 = 1;
	public const int EPISODE_2 = 2;
	public const int EPISODE_3 = 3;
	public const int EPISODE_4 = 4;
}

/// <summary>
/// Codes are not contiguous: 7 and 26 through 109 are unused, and the two MUNERIS codes sit apart
/// at 110 and 111.
/// </summary>
public struct CASH_TYPE
{
   public const int NONE = 0;
   public const int CHEAT = 1;
   public const int MARKET_BUY = 2;
   public const int PRO_SPPEDUP = 3;
   public const int PRO_RESTORE = 4;
   public const int WORLD_EXTEND = 5;
   public const int QUEST = 6;
   public const int INVEN_EXTEND = 8;
   public const int ADVEN_SPEEDUP = 9;
   public const int EVENT_ATTENDANCE_ADDCASH = 10;
   public const int ALL_FARM_HARVEST = 11;
   public const int ALL_BUILDING_HARVEST = 12;
   public const int ALL_FARM_SEED = 13;
   public const int ALL_ROT_CLEAR = 14;
   public const int HEART = 15;
   public const int PETBOOK_EXTEND = 16;
   public const int LANDMARK_UPGRADE = 17;
   public const int MIX_UPGRADE = 18;
   public const int BOX = 19;
   public const int LEVEL_UP = 20;
   public const int PET_COLLECTION = 21;
   public const int EGG_HATCH = 22;
   public const int LEVEL_9 = 23;
   public const int GAME_MONEY = 24;
   public const int RAID_CONTINUE = 25;
   public const int MUNERIS_OFFER = 110;
   public const int MUNERIS_CONSOLE = 111;
}

/// <summary>
/// MAX equals the number of codes before it, 0 through 2.
/// </summary>
public struct COOLTIME_TYPE
{
   public const int NONE = 0;
   public const int SCARECROW = 1;
   public const int FRIEND_ITEM = 2;
   public const int MAX = 3;
}

/// <summary>
/// Numbers run opposite to declaration order: Female is 0, Male 1 and Unknown 2.
/// </summary>
public enum GoogleGenger
{
	Unknown = 2,
	Male = 1,
	Female = 0
}

/// <summary>
/// Implicit values 0 to 3 in declared order, with large first.
/// </summary>
public enum FacebookProfileImageSize
{
	large,
	normal,
	small,
	square
}

public static class GoogleCloudSlot
{
	public const int SLOT_0 = 0;
	public const int SLOT_1 = 1;
	public const int SLOT_2 = 2;
	public const int SLOT_3 = 3;
}

public enum GPCollectionType
{
	COLLECTION_PUBLIC = 0,
	COLLECTION_SOCIAL = 1
}

public enum GPBoardTimeSpan
{
	TIME_SPAN_DAILY = 0,
	TIME_SPAN_WEEKLY = 1,
	TIME_SPAN_ALL_TIME = 2,
}

public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

public enum GPAchievementState
{
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2,
}

public enum GPConnectionState
{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}

public enum GooglePurchaseState
{
	PURCHASED = 0,
	CANCELED = 1,
	REFUNDED = 2
}

public enum CharacterIconStatus
{
    NONE = 0,
    VILLAIN = 1,
    VILLAIN_GHOST = 2,
    LEVELUP = 3,
    GIFT = 4,
    COLLY = 5,
    QUEST =6,
    UPGRADE =7,
    LOVE_NEED = 8
}

public enum EnergeBarStatus
{
    NONE = 0,
    ENERGE_BAR = 1
}

public enum EFFECT_STATE
{
	NONE = 0,
	PETAL_LOOP = 1
}

/// <summary>
/// Eight compass points numbered 1 to 8, clockwise from north; 0 means no direction.
/// </summary>
public struct DIRECTION
{
	public const int DIRECTION_NONE = 0;
	public const int DIRECTION_N	= 1;
	public const int DIRECTION_NE	= 2;
	public const int DIRECTION_E	= 3;
	public const int DIRECTION_SE	= 4;
	public const int DIRECTION_S	= 5;
	public const int DIRECTION_SW	= 6;
	public const int DIRECTION_W	= 7;
	public const int DIRECTION_NW	= 8;
}

public enum BASE_TILE_FOG_STATE
{
	NONE = 0,
	BLACK,
	BLUE
}

public enum CashType 
{
	NONE = 0,
	WON = 1,
	DOLLER = 2
}

/// <summary>
/// INVALID takes 0, so the real servers are 1 to 4 in declared order.
/// </summary>
public enum CURRENT_SERVER
{
	INVALID							= 0,
	COMMERCIALIZATION_SERVER		,			//상용서버 ( REAL 1 )
	TEST_SERVER						,			//테스트서버 ( REAL 2 )
	LOCAL_SERVER					,			//로컬서버
	BULKER_SERVER					,			//개별서버
}

/// <summary>
/// Implicit values run from KOREA at 0 to PHILIPPINES at 9.
/// </summary>
public enum CountryType
{
	KOREA = 0,
	TAIWAN,
	THAI,
	USA,
	HONGKONG,
	CHINA,
	JAPAN,
	INDONESIA,
	MACAO,
	PHILIPPINES,
}

/// <summary>
/// Starts at 1, so 0 is not a defined size.
/// </summary>
public enum GADBannerSize
{
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}

public enum AndroidDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5
}

/// <summary>
/// Explicit values run from 0 to 21; most steps come as START, WAIT and VIEW triples, and END is
/// 21.
/// </summary>
public enum EVENTSTATE
{
	NONE			= 0,
	GCMID_SEND		= 1,
	GCMID_WAIT		= 2,
	NEXT_STATE		= 3,
	LOADING_WAIT	= 4,
	GETLIST_START	= 5,
	GETLIST_WAIT	= 6,
	ATTENDANCE_START= 7,
	ATTENDANCE_WAIT	= 8,
	ATTENDANCE_VIEW	= 9,
	EVENT_ENGAGE	= 10,
	NOTICE_START	= 11,
	NOTICE_WAIT		= 12,
	NOTICE_VIEW		= 13,
	BUFF_START		= 14,
	BUFF_WAIT		= 15,
	BUFF_VIEW		= 16,
	UPDATE_NOTICE_START	= 17,
	UPDATE_NOTICE_WAIT		= 18,
	UPDATE_NOTICE_VIEW		= 19,
	MAILBOX_WAIT	= 20,
	END 			= 21,
}

/// <summary>
/// Starts at 1 with no zero member, so default(EVENTTYPE) matches no named value.
/// </summary>
public enum EVENTTYPE
{
	ET_ATTENDANCE = 1,			//출석, 일주일에 한번, 30일
	ET_NOTICE_EVERYTIME = 2,	//공지, 구독, 실행때 마다, 600초 이내 반복사용
	ET_NOTICE_DAY_LOOP = 3,		//공지, 구독, 하루에 한번, 지속적 진행
	ET_NOTICE_ONCE = 4,			//공지, 구독, 최초 한번만
	ET_NOTICE_UPDATE = 5,		//공지, 구독, 업데이트 내역
	ET_BUFF = 6,				//버프, 일자 지정, 기간중 마다.
	ET_TIME = 7,				//시간형
}

/// <summary>
/// Handler shapes taken by GoogleMobileAdBanner.addEventListener: one with no data and one that
/// receives a CEvent.
/// </summary>
public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);
public delegate void FunctionPointer();
