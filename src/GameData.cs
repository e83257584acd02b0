/*
 * Declares the numeric and string codes the game shares: groups of const ints or strings held in
 * structs, enums, key-and-row link structs, three tutorial delegate types and a Twitter interface.
 * Most groups define little themselves and alias a few base groups, chiefly OBJECT_KIND,
 * PRICE_TYPE, PRODUCE_STATUS, QUEST_COMPLETE_TYPE, QUEST_STATUS, MSG_TYPE, SYNCDATA_* and
 * WORLD_OBJECT_TYPE. Every alias is a compile-time constant, so changing a base number moves all
 * names built on it at the next build. Many names share one value, so a number alone often can't
 * tell which name was meant. UnityEngine supplies Texture2D.
 */
using UnityEngine;

// The sets from here to INVENTORY_CATEGORY were missing. Their values are chosen: src names only the
// members, so each takes the codes its callers compare it with (price codes 1 coin, 2 cash, 3 friendly
// point, 5 star point, 6 raid; OBJECT_KIND 1 object, 2 item; PRODUCE_STATUS for objstatus; CASH_TYPE for
// the spend log codes; QUEST_COMPLETE_TYPE for quest progress; server result 0 ok, 1 session, 3 lock).

public enum ActionType
{
    /// <summary>
    /// Takes its number from CASH_TYPE's EGG_HATCH when compiled. An enum member may be set from a
    /// const int with no cast, which is why the const-int groups can feed enums directly.
    /// </summary>
    AT_GETEGGS = CASH_TYPE.EGG_HATCH,
}

public enum ADVENTURE_PET
{
    NUM = 3,    // adventure pet slots
}

// T_Skill.Type of the buff skills (SKILL_TYPE).
public enum BUFF_TYPE
{
    /// <summary>
    /// The three codes equal SKILL_TYPE's first three (BONUS_GAMEMONEY 1, BONUS_EXP 2,
    /// PRODUCTION_TIME 3), so a T_Skill.Type of 4 or more, such as INVENTORY_SLOT, has no member
    /// here.
    /// </summary>
    GAME_MONEY = 1,
    EXP = 2,
    PRODUCTION = 3,
}

// Flags for BuildVersion.ISVERSION: all guard debug logs (256, off in this build).
public struct BUILD_KEY
{
    /// <summary>
    /// Every flag in this and the related groups below (BUILD_LOG, BUILD_TYPE, BUILD_VERSION,
    /// BuildVersionType, Debugging and Define.DEVELOPMENT_LOG) is 256, so any two compare equal and
    /// a check written against one behaves exactly like a check against another.
    /// </summary>
    public const int QA = 256;
    public const int ALALYTICS = 256;
}

public struct BUILD_LOG
{
    public const int DEVELOPMENT = 256;
}

public struct BUILD_TYPE
{
    public const int DEBUG = 256;
}

public struct BUILD_VERSION
{
    public const int WEEKLY_BUILD_SEQUENCE = 256;
    public const int DEV_VER = 256;
    public const int REL_VER = 256;
    public const int TEST = 256;
}

public struct BUILDING_STATUS
{
    /// <summary>
    /// PRODUCE_STATUS.UPGRADE resolves to 8. A member of another enum type needs the (int) cast to
    /// set a const int or an enum member, while a const int taken from a struct group, as in
    /// CD_TYPE below, needs none.
    /// </summary>
    public const int UPGRADING = (int)PRODUCE_STATUS.UPGRADE;
}

public struct BuildVersionType
{
    public const int DEBUG_BUILD = 256;
}

// INVEN_INFO.CD_type in the pocket list.
public enum CD_TYPE
{
    /// <summary>
    /// EXTEND is -2 (SLOT_PLUS), NONE 0 and ITEM 2; OBJECT_KIND.OBJECT (1) has no member, so a
    /// CD_type of 1 still casts to CD_TYPE, just to an unnamed value.
    /// </summary>
    EXTEND = OBJECT_KIND.SLOT_PLUS,
    NONE = OBJECT_KIND.NONE,
    ITEM = OBJECT_KIND.ITEM,
}

public enum COMMON_RESULT
{
    SUCCESS = 0,
    G_KICK_USER = 1,
    M_FORCE_UPDATE = 3,
}

// PLAYER_INFO.COOP_Stat (TileObject shows the working model for 2).
public enum COOP_STATUS
{
    /// <summary>
    /// Explicit values 0 to 4, so COOP_FINISH is also what default(COOP_STATUS) gives.
    /// </summary>
    COOP_FINISH = 0,
    COOP_AVAILABLE = 1,
    COOP_ING = 2,
    COOP_COMPLETE = 3,
    COOP_STANBY = 4,
}

public struct CURRENCY_TYPE
{
    /// <summary>
    /// Each currency reuses a PRICE_TYPE code: 1 (GAMEMONEY) for GOLD, POPCORN and PVP_POINT, 2
    /// (CASHMONEY) for DIAMOND, MEMBERSHIPCARD and SNS_POINT, 3 (FRIENDLY_POINT) for MILEAGE. Names
    /// sharing a value can't be separate case labels in one switch.
    /// </summary>
    public const int GOLD = 1;
    public const int POPCORN = 1;
    public const int PVP_POINT = 1;
    public const int DIAMOND = 2;
    public const int MEMBERSHIPCARD = 2;
    public const int SNS_POINT = 2;
    public const int MILEAGE = 3;
    /// <summary>
    /// 5 is PRICE_TYPE.STAR_POINT, the same code MONEY_TYPE.RAID carries; PRICE_TYPE.RAID_POINT is
    /// 6, the code MONEY_TYPE.ADVENTURE carries.
    /// </summary>
    public const int RAID_POINT = 5;
}

// SyncLocalDB actionType (SYNCDATA_ACTIONTYPE).
public enum DB_ACTION
{
    /// <summary>
    /// ADD_LOCAL maps to insert (1), ADD to update (2) and DELETE to delete (3). AT_DEFAULT (0) has
    /// no member here, so default(DB_ACTION) is an unnamed 0.
    /// </summary>
    ADD_LOCAL = SYNCDATA_ACTIONTYPE.AT_INSERT,
    ADD = SYNCDATA_ACTIONTYPE.AT_UPDATE,
    DELETE = SYNCDATA_ACTIONTYPE.AT_DELETE,
}

public enum DB_SAVE_TYPE
{
    UPDATE = SYNCDATA_ACTIONTYPE.AT_UPDATE,
}

public enum DB_TYPE
{
    /// <summary>
    /// CHARACTER is DT_PLAYER (1), the one data type NETWORK_TYPE leaves out; between them the two
    /// enums name every SYNCDATA_DATATYPE code from 1 to 9.
    /// </summary>
    CHARACTER = SYNCDATA_DATATYPE.DT_PLAYER,
}

public enum Debugging
{
    LOGGING = 256,
    LINE = 256,
}

public struct Define
{
    public const int DEVELOPMENT_LOG = 256;

    // QUEST_STATUS values of QUEST_INFO.questStatus
    public const int QUEST_PROGRESS_ACCEPT = QUEST_STATUS.PROGRESS_READY;
    /// <summary>
    /// With QUEST_PROGRESS_ACCEPT at 3 (PROGRESS_READY), these resolve to PROGRESS 4, PUSH 5,
    /// COMPLETE 6 (QUEST_STATUS.COMPLETE is an alias of COMPLETE_READY) and PROGRESS_COMPLETE 7
    /// (END), so they ascend in declaration order.
    /// </summary>
    public const int QUEST_PROGRESS = QUEST_STATUS.PROGRESS;
    public const int QUEST_PUSH = QUEST_STATUS.PROGRESS_IDENTIFIED;
    public const int QUEST_COMPLETE = QUEST_STATUS.COMPLETE;
    /// <summary>
    /// A literal rather than a QUEST_STATUS alias, and above every QUEST_STATUS value (the highest
    /// is PROGRESS_READY_NPC, 8), so no status named through QUEST_STATUS equals it.
    /// </summary>
    public const int QUEST_COUNT_COMPLETE = 9;
    public const int QUEST_PROGRESS_COMPLETE = QUEST_STATUS.END;

    public const int QUEST_TYPE_DELIVERY = 3;
    public const int QUEST_START_TYPE_PLAY = QUEST_START_TYPE.QUEST_ACCEPT;
    public const int QUEST_PROCESS_ITEM = QUEST_COMPROCESS.ITEM_DELETE;
    public const int TUTORIAL_CATEGORY_UNLOCK = 5;

    // T_Quest.CompleteType1/2 (QUEST_COMPLETE_TYPE)
    public const int QUEST_COMPLETE_TYPE_NONE = 0;
    /// <summary>
    /// These are the QUEST_COMPLETE_TYPE numbers under other names: 11 is both
    /// QUEST_COMPLETE_TYPE_HATCH_EGG here and QUEST_COMPLETE_TYPE.EGG_HATCH, and 32 is both
    /// DECO_POINT here and GAME_SHARE there, so either set compares with the same CompleteType
    /// field.
    /// </summary>
    public const int QUEST_COMPLETE_TYPE_ITEM = 1;
    public const int QUEST_COMPLETE_TYPE_OBJECT = 2;
    public const int QUEST_COMPLETE_TYPE_PET = 3;
    public const int QUEST_COMPLETE_TYPE_PRODUCTION = 4;
    public const int QUEST_COMPLETE_TYPE_INTERACT = 5;
    public const int QUEST_COMPLETE_TYPE_MOVE = 6;
    public const int QUEST_COMPLETE_TYPE_SEND_ENERGY = 7;
    public const int QUEST_COMPLETE_TYPE_HAPPY_POINT = 8;
    public const int QUEST_COMPLETE_TYPE_STRENGTH = 9;
    public const int QUEST_COMPLETE_TYPE_STRENTH_MIX = 10;
    public const int QUEST_COMPLETE_TYPE_HATCH_EGG = 11;
    public const int QUEST_COMPLETE_TYPE_PET_LEVEL = 12;
    public const int QUEST_COMPLETE_TYPE_EDIT_BUILD = 13;
    public const int QUEST_COMPLETE_TYPE_REGIST_PIC = 14;
    public const int QUEST_COMPLETE_TYPE_ADD_FRIEND = 15;
    public const int QUEST_COMPLETE_TYPE_REGIST_ID = 16;
    public const int QUEST_COMPLETE_TYPE_CHANGE_NAME = 17;
    public const int QUEST_COMPLETE_TYPE_ENERGY = 18;
    public const int QUEST_COMPLETE_TYPE_UPGRADE_BUILD = 19;
    public const int QUEST_COMPLETE_TYPE_LOOK_COLLECT = 20;
    public const int QUEST_COMPLETE_TYPE_SPECIAL_OPEN1 = 21;
    public const int QUEST_COMPLETE_TYPE_ADD_FRIEND2 = 22;
    public const int QUEST_COMPLETE_TYPE_ADD_FRIEND3 = 23;
    public const int QUEST_COMPLETE_TYPE_SPECIAL_OPEN2 = 24;
    public const int QUEST_COMPLETE_TYPE_SPEEDUP = 25;
    public const int QUEST_COMPLETE_TYPE_HAPPY_POINT2 = 26;
    public const int QUEST_COMPLETE_TYPE_MIX = 27;
    public const int QUEST_COMPLETE_TYPE_RENAME_PET = 28;
    public const int QUEST_COMPLETE_TYPE_MONEY = 29;
    public const int QUEST_COMPLETE_TYPE_PLACE = 30;
    public const int QUEST_COMPLETE_TYPE_PET_WORK = 31;
    public const int QUEST_COMPLETE_TYPE_DECO_POINT = 32;
    // T_Quest.RewardType1..5 (QUEST_REWARD_TYPE): 1 item, 2 object, 3 cash, 4-6 shop openings
    public const int QUEST_COMPLETE_TYPE_BOX1 = QUEST_REWARD_TYPE.ITEM_OPEN;
    /// <summary>
    /// BOX1 to BOX3 resolve to 4, 5 and 6. They share the QUEST_COMPLETE_TYPE_ prefix but hold
    /// QUEST_REWARD_TYPE codes, so 4 means BOX1 as a reward type and PRODUCTION as a complete type;
    /// read it against the field it came from.
    /// </summary>
    public const int QUEST_COMPLETE_TYPE_BOX2 = QUEST_REWARD_TYPE.OBJECT_OPEN;
    public const int QUEST_COMPLETE_TYPE_BOX3 = QUEST_REWARD_TYPE.PET_OPEN;

    /// <summary>
    /// MY_INVENTORY_* are OBJECT_KIND codes (1 object, 2 item) and INVENCATEGORY_* are
    /// INVENTORY_CATEGORY slots (0 inventory, 1 pocket). The MY_MONEY_ and PRICE_TYPE_ pairs both
    /// give PRICE_TYPE 1 and 2.
    /// </summary>
    public const int MY_INVENTORY_OBJECT = OBJECT_KIND.OBJECT;
    public const int MY_INVENTORY_ITEM = OBJECT_KIND.ITEM;
    public const int INVENCATEGORY_ITEM = INVENTORY_CATEGORY.INVENTORY;
    public const int INVENCATEGORY_POCKET = INVENTORY_CATEGORY.POCKET;
    public const int MY_MONEY_GOLD = PRICE_TYPE.GAMEMONEY;
    public const int MY_MONEY_CASH = PRICE_TYPE.CASHMONEY;
    public const int PRICE_TYPE_GOLD = PRICE_TYPE.GAMEMONEY;
    public const int PRICE_TYPE_CASH = PRICE_TYPE.CASHMONEY;

    /// <summary>
    /// 60 serves for both steps of a time split: 7200 seconds divided by it once gives 120 minutes,
    /// and dividing again gives 2 hours.
    /// </summary>
    public const int MIN_HOUR_SEC = 60;
    public const float COORD_BUTTON_POS_ANIMATION_DISTANCE = 10f;

    public struct BUILD_KIND
    {
        public const int CATHOLIC_ALL = 256;
    }
}

public enum DEPLOY_CALC_TYPE
{
    TIMER_IMMEDIATE = 32,   // a T_Object.WorldObjectType no WORLD_OBJECT_TYPE uses
}

// DEPLOY_INFO.objstatus (PRODUCE_STATUS); ADVENTURE_ING is PET_INFO.petstatus (PET_STATUS).
public enum DEPLOY_OBJ_STATUS
{
    EMPTY = (int)PRODUCE_STATUS.EMPTY,
    FRUIT = (int)PRODUCE_STATUS.FRUIT,
    ROT = (int)PRODUCE_STATUS.ROT,
    /// <summary>
    /// EMPTY 0, FRUIT 4 and ROT 5 come from PRODUCE_STATUS, but ADVENTURE_ING takes
    /// PET_STATUS.ADVENTURE, which is also 4. FRUIT and ADVENTURE_ING are therefore one value, and
    /// a switch over this enum can hold only one of them as a case label.
    /// </summary>
    ADVENTURE_ING = PET_STATUS.ADVENTURE,
}

public enum EINVEN_SLOT
{
    BORD = (int)WORLD_OBJECT_TYPE.FENCE,
}

public enum EmQUEST_GOALTYPE
{
    SNS_COUPON = QUEST_COMPLETE_TYPE.GAME_SHARE,
}

public enum EQUIP_CATEGORY
{
    OBJECT = OBJECT_KIND.OBJECT,
    ITEM = OBJECT_KIND.ITEM,
}

public enum ERROR_CODE
{
    SUCCESS = 0,
    GAMESERVER_ERROR = 1,
    ALREADY_INVITED_ERROR = 3,
}

// PopupManager.ShowPopup(int) message kinds (MSG_TYPE).
public struct ERROR_POPUP
{
    /// <summary>
    /// These resolve to MSG_TYPE 4, 5, 6 and 7, the same numbers POPUP names TYPE4 to TYPE7, so an
    /// ERROR_POPUP value passed as an int lands on those POPUP kinds.
    /// </summary>
    public const int USER_LOGOUT = MSG_TYPE.RESULT_CODE_NO_AUTHORIZE;
    public const int HACKING_LOCK = MSG_TYPE.RESULT_SESSION_CHANGED;
    public const int TIMEOUT = MSG_TYPE.SERVER_TIMEOUT;
    public const int NETWORK_ERROR = MSG_TYPE.DEVICES_NETWORK_DISCONNECT;
}

// Server result codes (shown by PopupManager.ShowErrorPopup), and a ShowPopup(int) kind.
public struct ErrorCode
{
    /// <summary>
    /// 8 is a MSG_TYPE message kind, far below the server result codes 1601 and 1602 beside it;
    /// POPUP.COUPON_USED_USER and COUPON_USED_ALL take those two from here.
    /// </summary>
    public const int CHAR_STATE_COOP = MSG_TYPE.NOT_INVEN_OBJECT;
    public const int COUPON_USED_USER = 1601;
    public const int COUPON_USED_ALL = 1602;
}

public enum FARM_STATUS
{
    /// <summary>
    /// Only three PRODUCE_STATUS states have names here: EMPTY 0, COMPLETE 4 (FRUIT) and ROT 5. A
    /// status of 1 to 3 still casts to FARM_STATUS, but to an unnamed value.
    /// </summary>
    EMPTY = (int)PRODUCE_STATUS.EMPTY,
    COMPLETE = (int)PRODUCE_STATUS.FRUIT,
    ROT = (int)PRODUCE_STATUS.ROT,
}

public enum GAME_MONEY_TYPE
{
    IGAME_MONEY_TYPE_CASH = PRICE_TYPE.CASHMONEY,
}

public enum GAMESERVER_ERROR
{
    SUCCESS = 0,
    INVALID_SESSION = 1,
    DUPLICATED_PLAYER_NM = 3,
    FRIEND_SELF = 1201,
    FRIEND_ALREADY_INVITE = 1202,
}

public enum GameServerError
{
    SUCCESS = 0,
    /// <summary>
    /// POPUP.GUEST_FULL and GUEST_NOT_FOUND cast these two codes, so changing 1301 or 1302 here
    /// changes those POPUP kinds too.
    /// </summary>
    GUESTBOOK_FULL = 1301,
    GUESTBOOK_NOT_FOUND = 1302,
}

public struct Global
{
    public const int WORLD_OBJECT_PET = 31;     // a T_Object.WorldObjectType no WORLD_OBJECT_TYPE uses

    public struct ObjectProduceStatus
    {
        /// <summary>
        /// Typed PRODUCE_STATUS rather than int, so comparing it with an int status field needs a
        /// cast, unlike the const-int groups; its value is 0.
        /// </summary>
        public const PRODUCE_STATUS SALE = PRODUCE_STATUS.EMPTY;   // idle objects may be stored
    }
}

// ITEM_GROUPEX_TYPE of T_ItemGroupEx.RewardType.
public enum GOLD_TYPE
{
    /// <summary>
    /// Maps reward kinds onto ITEM_GROUPEX_TYPE 1 to 7 but skips STAR (5). SkillInfo.REWARD_TYPE
    /// covers the same codes and names 5 as STARPOINT, so a reward type of 5 has a name only there.
    /// </summary>
    EXP = ITEM_GROUPEX_TYPE.EXP,
    COIN = ITEM_GROUPEX_TYPE.COLLIE,
    CASH = ITEM_GROUPEX_TYPE.POP,
    FRIENDLYPOINT = ITEM_GROUPEX_TYPE.LOVELY,
    ITEM = ITEM_GROUPEX_TYPE.ITEM,
    OBJECT = ITEM_GROUPEX_TYPE.OBJECT,
}


public struct INVENTORY_CATEGORY
{
    /// <summary>
    /// INVENTORY_DATA_MAX (6) is one past SCARECROW_FREE (5), so an array of that length can be
    /// indexed by every named category; indexes 3 and 4 have no name here.
    /// </summary>
    public const int INVENTORY = 0;
    public const int POCKET = 1;
    public const int PETBOOK = 2;
    public const int SCARECROW_FREE = 5;
    public const int INVENTORY_DATA_MAX = 6;
    /// <summary>
    /// Not a category: the OBJECT_KIND of items, as WorldUIScript passes it to AddInventoryItem.
    /// </summary>
    public const int ITEM = OBJECT_KIND.ITEM;
}

// ITEM and INVENTORY are OBJECT_KIND values; the others index PLAYER_INFO.InvenMax (INVENTORY_CATEGORY).
public struct INVENTORY_TYPE
{
    /// <summary>
    /// PET, ITEM and INVENTORY all come to 2 (the PETBOOK slot and OBJECT_KIND.ITEM), and SCARECROW
    /// and FREE_SCARECROW both come to 5, so a value alone doesn't show which meaning it carries.
    /// </summary>
    public const int EQUIP = INVENTORY_CATEGORY.INVENTORY;
    public const int POCKET = INVENTORY_CATEGORY.POCKET;
    public const int PET = INVENTORY_CATEGORY.PETBOOK;
    public const int SCARECROW = INVENTORY_CATEGORY.SCARECROW_FREE;
    public const int FREE_SCARECROW = INVENTORY_CATEGORY.SCARECROW_FREE;
    public const int ITEM = OBJECT_KIND.ITEM;
    public const int INVENTORY = OBJECT_KIND.ITEM;
}

// OBJECT_KIND of INVEN_INFO.CD_type.
public enum INVEN_TYPE
{
    OBJECT = OBJECT_KIND.OBJECT,
    ITEM = OBJECT_KIND.ITEM,
}

public enum ITEM_CATEGORY
{
    TOOL = INVENTORY_CATEGORY.INVENTORY,
}

public enum ITEM_CLASSIFICATION
{
    /// <summary>
    /// CROP is 2 because it comes from OBJECT_KIND.ITEM; it is not ITEM_TYPE.CROP, which is 1.
    /// </summary>
    CROP = OBJECT_KIND.ITEM,
}

public struct ITEM_GROUPEX_TYPE
{
    /// <summary>
    /// These are the base codes 0 to 7 that GOLD_TYPE and SkillInfo.REWARD_TYPE alias; renumbering
    /// one here renumbers the matching member of both at the next build.
    /// </summary>
    public const int NONE = 0;
    public const int EXP = 1;
    public const int COLLIE = 2;
    public const int POP = 3;
    public const int LOVELY = 4;
    public const int STAR = 5;
    public const int ITEM = 6;
    public const int OBJECT = 7;
};


public struct ITEM_TYPE
{
    /// <summary>
    /// Base item codes 0 to 15. Item.ITEM_TYPE aliases several of them, and its EGG_NURSERY (16)
    /// lies past MAKING_BOOK, the highest code here.
    /// </summary>
    public const int NONE = 0;
    public const int CROP = 1;
    public const int PRODUCT = 2;
    public const int EGGPIECE = 3;
    public const int EGG = 4;
    public const int CASH_MONEY = 5;
    public const int BOX = 6;
    public const int PET_LEVEL10 = 7;
    public const int HEART = 8;
    public const int FREE_POP = 9;
    public const int GAME_MONEY = 10;
    public const int SHIN_COIN = 11;

    public const int PET_EXPUP = 12;
    public const int HEART_LETTER = 13;
    public const int MIXER = 14;
    public const int MAKING_BOOK = 15;
}

public struct InvenCategory
{
    // INVEN_INFO.CD_type (OBJECT_KIND)
    public enum CHAR_INFO
    {
        NONE = OBJECT_KIND.NONE,
        CD_PET_OBJECT = OBJECT_KIND.OBJECT,
        CD_PET_ITEM = OBJECT_KIND.ITEM,
    }
}

public enum InventoryType
{
    IVTYPE_ITEM = OBJECT_KIND.ITEM,
}

public struct Item
{
    /// <summary>
    /// Nested, so inside Item the name CD_TYPE means this enum and hides the top-level CD_TYPE. Its
    /// one member is -2 (SLOT_PLUS), the same value as the top-level CD_TYPE.EXTEND.
    /// </summary>
    public enum CD_TYPE
    {
        CD_INVEN_LOCK = OBJECT_KIND.SLOT_PLUS,
    }

    public enum ITEM_INVEN_CATEGORY
    {
        INVEN = INVENTORY_CATEGORY.INVENTORY,
        /// <summary>
        /// INVEN is category 0 and WAREHOUSE is the POCKET category, 1.
        /// </summary>
        WAREHOUSE = INVENTORY_CATEGORY.POCKET,
    }

    // T_Item.Type (ITEM_TYPE)
    public enum ITEM_TYPE
    {
        /// <summary>
        /// global:: is needed because inside Item the name ITEM_TYPE refers to this nested enum;
        /// without it these lines would look for EGGPIECE and the rest in the enum being declared.
        /// </summary>
        EGG_PIECE = global::ITEM_TYPE.EGGPIECE,
        EGG = global::ITEM_TYPE.EGG,
        GIFTBOX = global::ITEM_TYPE.BOX,
        BALLOON = global::ITEM_TYPE.PET_LEVEL10,
        SCARE_CROW_DEPLOY = global::ITEM_TYPE.FREE_POP,
        PET_EXP = global::ITEM_TYPE.PET_EXPUP,
        HEART_LETTER = global::ITEM_TYPE.HEART_LETTER,
        EGG_NURSERY = 16,
    }

    // T_Production.Type of timed productions
    public enum PRO_TYPE
    {
        /// <summary>
        /// TIME_PRO is PRODUCT (1) and TIME_START is MIX (2), the code PRODUCTION_TYPE.PRODUCE also
        /// aliases.
        /// </summary>
        TIME_PRO = PRODUCTION_TYPE.PRODUCT,
        TIME_START = PRODUCTION_TYPE.MIX,
    }

    public enum SALE_PRICETYPE
    {
        /// <summary>
        /// MONEY 1, PLATINA 2 and HAPPYPOINT 3 are the first three PRICE_TYPE codes after NONE.
        /// </summary>
        MONEY = PRICE_TYPE.GAMEMONEY,
        PLATINA = PRICE_TYPE.CASHMONEY,
        HAPPYPOINT = PRICE_TYPE.FRIENDLY_POINT,
    }

    // T_Object.WorldObjectType
    public enum WORLD_OBJECTTYPE
    {
        FARM = (int)WORLD_OBJECT_TYPE.FARM,
        MATERIAL_PRODUCTION = (int)WORLD_OBJECT_TYPE.PRODUCTION,
        /// <summary>
        /// FEED, HEALITEM and TIME_DURATION_HEAL_ITEM (33 to 35) are literals above BARRICADE (29),
        /// the highest WORLD_OBJECT_TYPE, and above Global.WORLD_OBJECT_PET (31) and
        /// DEPLOY_CALC_TYPE.TIMER_IMMEDIATE (32), so no other WorldObjectType name reaches them.
        /// </summary>
        FEED = 33,
        HEALITEM = 34,
        TIME_DURATION_HEAL_ITEM = 35,
    }
}

public enum LANGUAGE
{
    /// <summary>
    /// Implicit numbering from NONE 0 gives KOREAN 1, ENGLISH 2, TAIWAN 3 and NULL 4; inserting a
    /// language shifts every later value.
    /// </summary>
    NONE =0,
    KOREAN,
    ENGLISH,
    TAIWAN,
    NULL,
}

public enum LOADING
{
    NONE = 0,
    FADE_IN,
    FADE_OUT,
    WWW_DOWNLOAD,
}

public enum LOADINGTYPE
{
    FIRST = 0,
    VISIT,
    WAITING,
    WEAK,
}

public struct LOGIN_EXTRA
{
    public const int NONE = 0;
    public const int DOWNLOAD_DB_DATA = 1;
    public const int UPLOAD_DB_FILE = 2;
}

public enum LOG_CATEGORY
{
    /// <summary>
    /// Like MONEY_LOG, MONEY_USE, MONEY_USE_CATEGORY, POINTHISTORY, POPUP_CASH_USED, TS_LOG and
    /// USED_PATH, this takes its number from CASH_TYPE when compiled, so its value is whatever
    /// CASH_TYPE gives ADVEN_SPEEDUP.
    /// </summary>
    MONEY_SPENT_ADVENTURE_SPEEDUP = CASH_TYPE.ADVEN_SPEEDUP,
}

//ID 로긴 방식
enum LoginType
{
    /// <summary>
    /// LoginType has no access modifier, so it is internal and only code in the same assembly can
    /// use it; PatchPanelType and PatchProgress below are the same.
    /// </summary>
    LT_NONE = 0,    //ID 로그인 없는 상태
    LT_LIST = 1,    //목록에서 선택
    LT_NEWID = 2,   //직접입력
};

public struct MAX_SLOT_COUNT
{
    public const int INVENTORY = 100;
    public const int POCKET = 100;
    public const int PETBOOK = 100;
};

public enum MONEY_LOG
{
    BUY_INVEN = CASH_TYPE.PETBOOK_EXTEND,
    GET_REWARD = CASH_TYPE.PET_COLLECTION,
}

// Price codes (PRICE_TYPE) as MyPlayerInfo.BuyPossible/UpdateMoney read them.
public enum MONEY_TYPE
{
    /// <summary>
    /// Many names share a code: GAMEMONEY, GAME_MONEY, GOLD and MT_GAMEMONEY are 1; CASHMONEY,
    /// CASH, RUBY and MT_CASHMONEY 2; LOVELY, FRIENDLY, FRIENDLY_POINT, BLOCK_POINT and
    /// MT_LOVELY_POINT 3. For a shared value, ToString or Enum.GetName may return any of its names.
    /// </summary>
    MT_ANYTHING = PRICE_TYPE.NONE,
    MT_GAMEMONEY = PRICE_TYPE.GAMEMONEY,
    MT_CASHMONEY = PRICE_TYPE.CASHMONEY,
    MT_LOVELY_POINT = PRICE_TYPE.FRIENDLY_POINT,
    MT_STAR_POINT = PRICE_TYPE.STAR_POINT,
    /// <summary>
    /// 7 is a literal past PRICE_TYPE's currency codes (RAID_POINT is 6), and it equals
    /// PRICE_TYPE.BOX.
    /// </summary>
    MT_CHAT_COUPON = 7,
    GAMEMONEY = PRICE_TYPE.GAMEMONEY,
    GAME_MONEY = PRICE_TYPE.GAMEMONEY,
    GOLD = PRICE_TYPE.GAMEMONEY,
    CASHMONEY = PRICE_TYPE.CASHMONEY,
    CASH = PRICE_TYPE.CASHMONEY,
    RUBY = PRICE_TYPE.CASHMONEY,
    LOVELY = PRICE_TYPE.FRIENDLY_POINT,
    FRIENDLY = PRICE_TYPE.FRIENDLY_POINT,
    FRIENDLY_POINT = PRICE_TYPE.FRIENDLY_POINT,
    BLOCK_POINT = PRICE_TYPE.FRIENDLY_POINT,
    RAID = PRICE_TYPE.STAR_POINT,
    ADVENTURE = PRICE_TYPE.RAID_POINT,
}

// Spend log codes (CASH_TYPE).
public enum MONEY_USE
{
    USE__CREATE_OBJECT = CASH_TYPE.MARKET_BUY,
    USEWORLDPROSPEED = CASH_TYPE.PRO_SPPEDUP,
    USEPRORESTORE = CASH_TYPE.PRO_RESTORE,
    USEWORLDBUY = CASH_TYPE.WORLD_EXTEND,
}

public enum MONEY_USE_CATEGORY
{
    INVEN = CASH_TYPE.PETBOOK_EXTEND,
}

public enum MOUNT_STATUS
{
    COMPLETE = (int)PRODUCE_STATUS.FRUIT,
}

public struct MSG_TYPE
{
    /// <summary>
    /// Base message kinds 1 to 9 that ERROR_POPUP, ErrorCode, POPUP_MSG, POPUP_SLOT, POPUP_TYPE and
    /// POPUPBOX_ERROR_TYPE alias; 0 has no name. The first three run one above INVENTORY_CATEGORY's
    /// 0 to 2 (inventory 1, pocket 2, pet book 3).
    /// </summary>
    public const int NOT_INVENTORY_SLOT = 1;
    public const int NOT_POCKET_SLOT = 2;
    public const int NOT_PETBOOK_SLOT = 3;
    public const int RESULT_CODE_NO_AUTHORIZE = 4;
    public const int RESULT_SESSION_CHANGED = 5;
    public const int SERVER_TIMEOUT = 6;
    public const int DEVICES_NETWORK_DISCONNECT = 7;
    public const int NOT_INVEN_OBJECT = 8;
    public const int OFFLINE_MODE = 9;
};

public enum MarketType
{
    /// <summary>
    /// Implicit numbers run from TSTORE 0 to MUNERIS 7 (GOOGLE 2, IOS 6). TAIWAN here is 5, not
    /// LANGUAGE.TAIWAN (3), and reordering the list renumbers every later store.
    /// </summary>
    TSTORE,
    TSTORE_NEW,
    GOOGLE,
    OLLEH,
    OZSTORE,
    TAIWAN,
    IOS,
    MUNERIS,
}

public enum ModulationColor
{
    /// <summary>
    /// NONE 0, TRANSLUCENCE 1, DARKEN 2, BRIGHT 3. T_GAMEFLOATDATA lists its modulation entries in
    /// another order (DARKEN, TRANSLUCENCE, then BRIGHT further on), so adding an offset won't
    /// convert one into the other.
    /// </summary>
    NONE = 0,
    TRANSLUCENCE,   // 반투명
    DARKEN,         // 어둡게
    BRIGHT,         // 밝게
}

public struct MoveTempObject
{
    /// <summary>
    /// A struct, so reading it from a List&lt;MoveTempObject&gt; gives a copy. A change to
    /// sequentialNo, oldIndex or isRotate reaches the list element only when the edited copy is
    /// written back.
    /// </summary>
    public int sequentialNo;
    public TileObject tileObject;
    public Index2 oldIndex;
    public bool isRotate;
}
public struct MyInventoryInfo
{
    public enum INVEN_DIVIDE_TYPE
    {
        ITEM = OBJECT_KIND.ITEM,
    }
}

// SyncLocalDB dataType (SYNCDATA_DATATYPE).
public enum NETWORK_TYPE
{
    INVENTORY = SYNCDATA_DATATYPE.DT_INVEN,
    DEPLOY = SYNCDATA_DATATYPE.DT_DEPLOY,
    PET = SYNCDATA_DATATYPE.DT_PET,
    WORLD = SYNCDATA_DATATYPE.DT_WORLD,
    SHOPOPEN = SYNCDATA_DATATYPE.DT_SHOPOPEN,
    QUEST = SYNCDATA_DATATYPE.DT_QUEST,
    VILLAIN = SYNCDATA_DATATYPE.DT_VILLAIN,
    SKILL = SYNCDATA_DATATYPE.DT_SKILL,
}

public enum OBJECTIVE
{
    OBJECTIVE_BULDING = QUEST_COMPLETE_TYPE.OBJECT,
}

public enum OBJECT_INSTALL_TYPE
{
    BUY = 0,
    USE,
    INIT,
}

public struct OBJECT_KIND
{
    /// <summary>
    /// Base codes that most inventory groups alias. SLOT_PLUS (-2) reaches CD_TYPE.EXTEND and
    /// Item.CD_TYPE.CD_INVEN_LOCK, and OBJECT 1 and ITEM 2 recur across INVEN_TYPE, EQUIP_CATEGORY,
    /// InvenCategory.CHAR_INFO and the MY_INVENTORY_ constants.
    /// </summary>
    public const int SLOT_PLUS = -2;   //슬롯 증가
    public const int SLOT = -1;   //슬롯
    public const int NONE = 0;
    public const int OBJECT = 1;
    public const int ITEM = 2;
    public const int PET = 3;
    public const int GAME_MONEY = 4;
    public const int CASH_MONEY = 5;
    public const int FRIENDLY_POINT = 6;
}


public enum OBJECT_LAYER
{
    /// <summary>
    /// ENUM_SIZE and MAX are both 2, the layer count, so arrays sized by them take only BOTTOM 0
    /// and BUILDING 1.
    /// </summary>
    BOTTOM = 0,
    BUILDING,
    ENUM_SIZE,
    MAX = ENUM_SIZE,
}

public struct OBJECT_ROTATION
{
    /// <summary>
    /// The codes start at 1, so a value of 0 matches neither.
    /// </summary>
    public const int NOT_ROTATION = 1;
    public const int ROTATION = 2;
}

public enum OBJECT_STATUS
{
    /// <summary>
    /// OST_PRODUCT is SEED (1) and OST_UPDATE is UPGRADE (8), the same 8 that
    /// BUILDING_STATUS.UPGRADING and PRODUCE_STATUS.PRODUCING hold.
    /// </summary>
    OST_PRODUCT = (int)PRODUCE_STATUS.SEED,
    OST_UPDATE = (int)PRODUCE_STATUS.UPGRADE,
}

// T_Sector.OpenType: 1 coins, 2 item, 3 object.
public enum OPEN_TYPE
{
    TYPE1 = 1,
    TYPE2 = 2,
    TYPE3 = 3,
}

public struct PETUPGRADE_ITEM
{
    public const int NONE = 0;
    public const int HEART = 1;
    public const int ITEM = 2;
}

public enum PET_COLLECTION_REWARD_STATUS
{
    REWARD_NOT = 0,
    REWARD_OK = 1,
}

public struct PET_COLLECTION_REWARD_TYPE
{
    public const int NONE = 0;
    public const int GAME_MONEY = 1;
    public const int CASH_MONEY = 2;
    public const int OBJECT = 3;
    public const int ITEM = 4;
}

public enum PET_GRADE
{
    /// <summary>
    /// NONE 0, then N 1, B 2, A 3 and S 4; the four PET_WORK_BONUS_*_CHANCE entries of
    /// T_GAMEFLOATDATA run in this same order.
    /// </summary>
    NONE = 0,
    N,
    B,
    A,
    S,
}

public struct PET_JOB
{
    public const int NONE = 0;
    public const int FARM = 1;
    public const int PRODUCTION = 2;
    public const int COMPOUND = 3;
    public const int ADVENTURE = 4;
    // jobs as EffectPanelScript_NGUI names them (its sprite is "PetJob" + number)
    public const int BALL = FARM;
    /// <summary>
    /// With these aliases RACKET gives the sprite "PetJob2", TROPICAL "PetJob3" and FLOWER
    /// "PetJob4"; BALL, just above, gives "PetJob1".
    /// </summary>
    public const int RACKET = PRODUCTION;
    public const int TROPICAL = COMPOUND;
    public const int FLOWER = ADVENTURE;
}
public struct PET_STATUS
{
    /// <summary>
    /// Base statuses 0 to 4. The aliases below reuse them, so IDLE, RIDING and PS_COOL_TIME all
    /// equal WORLD (2) and PS_ADVENTURE and ENCHANT equal ADVENTURE (4), while HOME, HOSPITAL and
    /// SLEEP take the new numbers 5 to 7.
    /// </summary>
    public const int NONE = 0;
    public const int PETBOOK = 1;
    public const int WORLD = 2;
    public const int WORK = 3;
    public const int ADVENTURE = 4;
    // added with chosen values: a pet in the world is WORLD, one on an adventure ADVENTURE
    public const int BOOK = PETBOOK;
    public const int IDLE = WORLD;
    public const int RIDING = WORLD;
    public const int PS_COOL_TIME = WORLD;
    public const int PS_ADVENTURE = ADVENTURE;
    public const int ENCHANT = ADVENTURE;
    public const int HOME = 5;
    public const int HOSPITAL = 6;
    public const int SLEEP = 7;
}

public enum PET_TYPE
{
    CAMPGROUND = 9,     // T_Pet.Type left out of the collection
}

public enum PICTURE_SIZE_TYPE
{
    PST_PROFILE = 0,
    PST_UCC,
}

public struct POINT
{
    public const int CROW = PRICE_TYPE.GAMEMONEY;
}

public enum POINTHISTORY
{
    EGG = CASH_TYPE.ALL_FARM_HARVEST,
}

public struct POINT_TYPE
{
    /// <summary>
    /// Runs from ACTION 0 to LEVEL 7. GAMEMONEY 1 and CASHMONEY 2 match PRICE_TYPE's numbers, but
    /// here 3 is EXP, while PRICE_TYPE uses 3 for FRIENDLY_POINT.
    /// </summary>
    public const int ACTION = 0;
    public const int GAMEMONEY = 1;
    public const int CASHMONEY = 2;
    public const int EXP = 3;
    public const int FRIEND = 4;
    public const int HAPPY = 5;
    public const int TIME = 6;
    public const int LEVEL = 7;
}

public enum POPUP
{
    /// <summary>
    /// The first block is numbered implicitly from TYPE0 0 to Rating 7, so MAX_POPUP and SIZE are 8
    /// and count that block alone. The members after it have explicit values and don't move
    /// MAX_POPUP; TYPE8 (8), ERROR (9) and the 1301 and 1601 codes lie at or past it.
    /// </summary>
    TYPE0 = 0,
    TYPE1,
    TYPE2,
    TYPE3,
    NetWork,
    Event,
    LevelUp,
    Rating,
    MAX_POPUP,
    SIZE = MAX_POPUP,
    NETWORK = NetWork,
    EVENT_REWARD = Event,
    TYPE_RATE = Rating,
    // message kinds (chosen values): below 1000 the kinds of PopupManager.ShowPopup(int), from 1000
    // server result codes for ShowErrorPopup
    TYPE0_INVENFULL = 1,
    /// <summary>
    /// Several names share each kind: INVALID_SESSION, WARNIG_KICK and TYPE_NOTOREGISTEREDUSER are
    /// all 4, the same as NetWork and NETWORK. When one value has many names, Enum.ToString may
    /// print any of them.
    /// </summary>
    INVEN_SHORT0 = 1,
    INVEN_FULL = 1,
    TYPE0_INVENFULL_MAT = 2,
    INVEN_SHORT1 = 2,
    TYPE4 = 4,
    INVALID_SESSION = 4,
    WARNIG_KICK = 4,
    TYPE_NOTOREGISTEREDUSER = 4,
    TYPE5 = 5,
    DUPLICATED_PLAYER_NM = 5,
    WARNIG_FORCEUPDATE = 5,
    TYPE_NOPRODUCTID = 5,
    TYPE6 = 6,
    NETWORK_TIMEOUT = 6,
    ERROR_RES = 6,
    TYPE7 = 7,
    NETWORK_ERROR = 7,
    SIMPLE_SERVER_ERR_MSG = 7,
    WARNIG_URL = 7,
    TYPE8 = 8,
    ERROR = 9,
    NOT_CONNECT = 9,
    NO_CONNECTION = 9,
    /// <summary>
    /// These take server result codes: GUEST_FULL 1301, GUEST_NOT_FOUND 1302, COUPON_USED_USER
    /// 1601, COUPON_USED_ALL 1602. Only the GameServerError ones need the (int) cast, because
    /// ErrorCode's are already const int.
    /// </summary>
    GUEST_FULL = (int)GameServerError.GUESTBOOK_FULL,
    GUEST_NOT_FOUND = (int)GameServerError.GUESTBOOK_NOT_FOUND,
    COUPON_USED_USER = ErrorCode.COUPON_USED_USER,
    COUPON_USED_ALL = ErrorCode.COUPON_USED_ALL,
}

public struct POPUPBOX_ERROR_TYPE
{
    /// <summary>
    /// NEED_VERSIONUP 4, SERVER_CHECK 5 and NO_XML 7 are the same MSG_TYPE numbers as POPUP_SLOT's
    /// first three members and POPUP_TYPE's three POPUP_ERROR_* entries.
    /// </summary>
    public const int NEED_VERSIONUP = MSG_TYPE.RESULT_CODE_NO_AUTHORIZE;
    public const int SERVER_CHECK = MSG_TYPE.RESULT_SESSION_CHANGED;
    public const int NO_XML = MSG_TYPE.DEVICES_NETWORK_DISCONNECT;
}

public struct POPUP_CASH_USED
{
    public const int LEVEL_UP = CASH_TYPE.LANDMARK_UPGRADE;
}

public enum POPUP_MSG
{
    INVENTORY_POPUP_MSG = MSG_TYPE.NOT_INVEN_OBJECT,
    NETWOKR_OFFLINE_POPUP_MSG = MSG_TYPE.OFFLINE_MODE,
}

public enum POPUP_SLOT
{
    SERVER_DB_ERROR_1 = MSG_TYPE.RESULT_CODE_NO_AUTHORIZE,
    SERVER_ERROR_NO_USER_DATA = MSG_TYPE.RESULT_SESSION_CHANGED,
    SERVER_DB_ERROR_2 = MSG_TYPE.DEVICES_NETWORK_DISCONNECT,
    SERVER_NONE = MSG_TYPE.OFFLINE_MODE,
}

public struct POPUP_TYPE
{
    public const int NOSPACE_FOR_PET = MSG_TYPE.NOT_PETBOOK_SLOT;
    public const int POPUP_ERROR_NOT_EXIST_INFO = MSG_TYPE.RESULT_CODE_NO_AUTHORIZE;
    public const int POPUP_ERROR_PARAMETER = MSG_TYPE.RESULT_SESSION_CHANGED;
    public const int POPUP_ERROR_GOTO_TITLE = MSG_TYPE.DEVICES_NETWORK_DISCONNECT;
    public const int RECEIVE_FULL = MSG_TYPE.NOT_INVEN_OBJECT;
}

public struct PRICE_TYPE
{
    /// <summary>
    /// Base price codes most money groups here alias: 0 is none and 1 to 6 are currencies. GOLD,
    /// TYPE_GOLD, CASH, TYPE_CASH and POP only rename 1 and 2.
    /// </summary>
    public const int NONE = 0; 
    public const int GAMEMONEY = 1;
    public const int CASHMONEY = 2;
    public const int FRIENDLY_POINT = 3;
    public const int DOLLAR = 4;
    public const int STAR_POINT = 5;
    public const int RAID_POINT = 6;
    public const int GOLD = GAMEMONEY;
    public const int TYPE_GOLD = GAMEMONEY;
    public const int CASH = CASHMONEY;
    public const int TYPE_CASH = CASHMONEY;
    public const int POP = CASHMONEY;
    // T_Adventure reward kinds (chosen values)
    public const int BOX = 7;
    /// <summary>
    /// BOX 7, GROUP 8 and EXP 9 continue past RAID_POINT (6), so within PRICE_TYPE a reward kind
    /// never shares a number with a currency. REWARD_TYPES.ITEM and MONEY_TYPE.MT_CHAT_COUPON both
    /// equal BOX.
    /// </summary>
    public const int GROUP = 8;
    public const int EXP = 9;
}

public enum PRODUCE_STATUS
{
    /// <summary>
    /// Implicit numbers: EMPTY 0, SEED 1, GROW 2, RIPEN 3, FRUIT 4, ROT 5, NONE_1 6, NONE_2 7,
    /// UPGRADE 8, ADVENTURE 9, ADVENTURE_END 10, SCARECROW_FREE 11; NONE_STATUS and PRODUCING only
    /// rename 0 and 8. Inserting a member before UPGRADE shifts it and every later state, and with
    /// them BUILDING_STATUS, OBJECT_STATUS and TILEOBJECT_STATUS.
    /// </summary>
    EMPTY = 0,
    SEED,
    GROW,
    RIPEN,
    FRUIT,
    ROT,
    NONE_1,
    NONE_2,
    UPGRADE,
    ADVENTURE,
    ADVENTURE_END,
    SCARECROW_FREE,
    NONE_STATUS = EMPTY,
    PRODUCING = UPGRADE,
}

public struct PRODUCTION_TYPE
{
    public const int NONE = 0;
    public const int PRODUCT = 1;
    public const int MIX = 2;
    public const int COOPERATION = 3;
    public const int UPGRADE = 4;
    public const int PRODUCE = MIX;     // productions of the mix building
}

public enum PRODUCT_STATUS
{
    NONE = (int)PRODUCE_STATUS.EMPTY,
    FINISH = (int)PRODUCE_STATUS.FRUIT,
}

// Indexes of AndroidManager.sProductID.
public struct PURCHASED
{
    /// <summary>
    /// PROID_POINT_n is n - 1 because the indexes count from 0: PROID_POINT_1 is 0 and
    /// PROID_POINT_6 is 5.
    /// </summary>
    public const int PROID_POINT_1 = 0;
    public const int PROID_POINT_2 = 1;
    public const int PROID_POINT_3 = 2;
    public const int PROID_POINT_4 = 3;
    public const int PROID_POINT_5 = 4;
    public const int PROID_POINT_6 = 5;
}

enum PatchPanelType
{
    PPY_NONE = 0,
    PPY_FILE,
    PPY_DATA,
    PPY_DOWNLOAD,
    PPY_COMPLETE,
};

enum PatchProgress
{
    NONE = 0,
    NO_PATCH,
    PATCH_START,
    PATCH_PREPARE,
    PATCH_FAIL_GO,
    PATCH_FAIL_END,
    PATCH_END,
};


public enum PetStatus
{
    PETSTATUS_MAIN = PET_STATUS.WORLD,
}

public enum PriceType
{
    MONEY_TYPE_GOLD = PRICE_TYPE.GAMEMONEY,
    MONEY_TYPE_CASH = PRICE_TYPE.CASHMONEY,
    MONEY_TYPE_LOVELYPOINT = PRICE_TYPE.FRIENDLY_POINT,
}

public struct ProductInGridCell
{
    public enum ITEM_PROC_COLUMN
    {
        /// <summary>
        /// The struct carries no fields; it only scopes this enum, whose CONSUME is
        /// OBJECT_KIND.ITEM (2).
        /// </summary>
        CONSUME = OBJECT_KIND.ITEM,
    }
}

public enum ProductType
{
    /// <summary>
    /// 5, from INVENTORY_CATEGORY.SCARECROW_FREE; PRODUCE_STATUS.SCARECROW_FREE has the same name
    /// but is 11.
    /// </summary>
    ALL_FARM_FREE = INVENTORY_CATEGORY.SCARECROW_FREE,
}

public struct PropertyEnum
{
    public enum USED_POPCORN
    {
        SCARECROW = CASH_TYPE.ALL_FARM_SEED,
    }
}

public struct Protocol
{
    public const int RES_SUCCESS = 0;
}

public struct ProtocolCode
{
    public const int INVENTORY_HAIR = OBJECT_KIND.OBJECT;
    public const int CASH_TYPE_JELLY = PRICE_TYPE.GAMEMONEY;
}

// Quest progress kinds (QUEST_COMPLETE_TYPE) passed to CheckQuestProgress.
public enum QUEST_ACTION_TYPE
{
    PETLIST = QUEST_COMPLETE_TYPE.OPEN_PETCOLLECTION,
    RETURN_TO_WORLD = QUEST_COMPLETE_TYPE.PET_WORLD,
}

// T_Quest.Type
public enum QUEST_CATEGORY
{
    /// <summary>
    /// 3, the same number QUEST_TYPE gives EXTRA.
    /// </summary>
    QST_EXTRA = 3,
}

public struct QUEST_COMPLETE_TYPE
{
    /// <summary>
    /// Base goal kinds 0 to 32, one per number with no gap, with GAME_SHARE (32) the highest.
    /// Define's QUEST_COMPLETE_TYPE_* constants and one-member enums such as QUEST_CONDITION,
    /// OBJECTIVE and QuestType reuse these numbers.
    /// </summary>
    public const int NONE = 0;
    public const int ITEM = 1;
    public const int OBJECT = 2;
    public const int PET = 3;
    public const int PRODUCTION = 4;
    public const int MAP = 5;
    public const int PET_WORLD = 6;
    public const int CHEER_UP_COUNT = 7;
    public const int GIVE_LOVELY = 8;
    public const int VILLAIN_KILL = 9;
    public const int FRIEND_VILLAIN_KILL = 10;
    public const int EGG_HATCH = 11;
    public const int PET_UPGRADE = 12;
    public const int DESIGN_MODE = 13;
    public const int REGISTER_PICTURE = 14;
    public const int FRIEND_COUNT = 15;
    public const int REGISTER_ACCOUNT = 16;
    public const int CHANGE_NICKNAME = 17;
    public const int ITEM_USE = 18;
    public const int LANDMARK_UPGRADE = 19;
    public const int OPEN_PETCOLLECTION = 20;
    public const int FRIEND_BOX = 21;
    public const int GUEST_BOOK_WRITE = 22;
    public const int FRIEND_INVITE = 23;
    public const int FRIEND_GET_HEART = 24;
    public const int SPEED_UP = 25;
    public const int HAPPY_POINT = 26;
    public const int ITEM_SELL = 27;
    public const int CHANGE_PET_NAME = 28;
    public const int GAMEMONEY_BY_PET = 29;
    public const int OBJECT_UPGRADE = 30;
    public const int PET_WORK = 31;
    public const int GAME_SHARE = 32;
};

public struct QUEST_COMPROCESS
{
    public const int NONE = 0;
    public const int ITEM_DELETE = 1;
    public const int QUEST_DELETE = 2;
};

public enum QUEST_CONDITION
{
    PRODUCT = QUEST_COMPLETE_TYPE.PRODUCTION,
}

public struct QUEST_LISTS
{
    public const int QA3_FRIEND = QUEST_COMPLETE_TYPE.FRIEND_COUNT;
    public const int QA24_INVITE = QUEST_COMPLETE_TYPE.FRIEND_INVITE;
}

public struct QUEST_REWARD_TYPE
{
    public const int NONE = 0;
    public const int ITEM = 1;
    public const int OBJECT = 2;
    public const int CASHMONEY = 3;
    public const int ITEM_OPEN = 4;
    public const int OBJECT_OPEN = 5;
    public const int PET_OPEN = 6;
};




public struct QUEST_START_TYPE
{
    /// <summary>
    /// Start triggers 0 to 8. QUEST_TYPE's QGT_LEVEL, QGT_ITEM_CNT, QGT_PET_CNT and QGT_TADIUM_CNT
    /// alias 1 and 3 to 5, and Define.QUEST_START_TYPE_PLAY is QUEST_ACCEPT (7).
    /// </summary>
    public const int NONE = 0;
    public const int LEVEL = 1;
    public const int QUEST = 2;
    public const int ITEM = 3;
    public const int PET = 4;
    public const int OBJECT = 5;
    public const int TIME = 6;
    public const int QUEST_ACCEPT = 7;
    public const int ALL = 8;
};
public struct QUEST_STATUS
{
    /// <summary>
    /// Base statuses 0 to 7, with PROGRESS_READY_NPC at 8 after the aliases. Each alias below
    /// renames one of 1 to 6; for example COMPLETE is COMPLETE_READY (6), one below END (7).
    /// </summary>
    public const int NONE = 0;
    public const int PET = 1;
    public const int INTRO_READY = 2;
    public const int PROGRESS_READY = 3;
    public const int PROGRESS = 4;
    public const int PROGRESS_IDENTIFIED = 5;
    public const int COMPLETE_READY = 6;
    public const int END = 7;
    // added with chosen values: START a new quest a pet holds, READY the intro quest before it starts,
    // SAVE the first accepted status, PROGRESS_IP an item goal lost again, COMPLETE goals met
    public const int READY = PROGRESS_READY;
    public const int START = PET;
    public const int SAVE = PROGRESS;
    public const int PROGRESS_IP = PROGRESS_IDENTIFIED;
    public const int COMPLETE = COMPLETE_READY;
    public const int PROGRESS_READY_NPC = 8;
};
public struct QUEST_TABLE
{
    public const int TYPE_FURNITURE_MOVE = QUEST_COMPLETE_TYPE.DESIGN_MODE;
}

public struct QUEST_TYPE
{
    public const int NONE = 0;
    public const int MAIN = 1;
    public const int SUB = 2;
    public const int EXTERA = 3;
    public const int EXTRA = EXTERA;
    // quest triggers (chosen): QUEST_START_TYPE for CheckQuestStart, QUEST_COMPLETE_TYPE for CheckQuestProgress
    public const int QGT_LEVEL = QUEST_START_TYPE.LEVEL;
    public const int QGT_ITEM_CNT = QUEST_START_TYPE.ITEM;
    public const int QGT_PET_CNT = QUEST_START_TYPE.PET;
    public const int QGT_TADIUM_CNT = QUEST_START_TYPE.OBJECT;
    public const int QGT_ITEM = QUEST_COMPLETE_TYPE.ITEM;
    public const int QGT_TADIUM = QUEST_COMPLETE_TYPE.OBJECT;
    public const int QGT_PET = QUEST_COMPLETE_TYPE.PET;
    public const int QGT_SECTOR = QUEST_COMPLETE_TYPE.MAP;
    public const int WRITE_GUESTBOOK = QUEST_COMPLETE_TYPE.GUEST_BOOK_WRITE;
};
public struct QuestScript
{
    /// <summary>
    /// Nested, so within QuestScript the name QUEST_TYPE means this enum rather than the top-level
    /// struct. Value.QUEST_TYPE does the same, and both give ITEM_SELL 27.
    /// </summary>
    public enum QUEST_TYPE
    {
        ITEM_SELL = QUEST_COMPLETE_TYPE.ITEM_SELL,
    }
}

public enum QuestType
{
    QTYPE_GETPET = QUEST_COMPLETE_TYPE.PET,
    QTYPE_GETEGG = QUEST_COMPLETE_TYPE.EGG_HATCH,
    QTYPE_PETUPGRADE = QUEST_COMPLETE_TYPE.PET_UPGRADE,
    ACCOUNTTRANSFER = QUEST_COMPLETE_TYPE.REGISTER_ACCOUNT,
}

public enum RAID_COMPLETE
{
    REWARD_OK = RAID_STATUS.RAID_SUCCESS,
}

public struct RAID_MANAGE_STAT
{
    /// <summary>
    /// PROGRESS 2, SUCCESS 3 and FAIL 4 come from RAID_STATUS, and CLOSE 0 and OPEN 1 have no name
    /// here; RAID_COMPLETE.REWARD_OK also equals SUCCESS (3).
    /// </summary>
    public const int PROGRESS = RAID_STATUS.RAID_ING;
    public const int SUCCESS = RAID_STATUS.RAID_SUCCESS;
    public const int FAIL = RAID_STATUS.RAID_FAILED;
}

public struct RAID_STATUS
{
    public const int RAID_CLOSE     = 0;
    public const int RAID_OPEN      = 1;
    public const int RAID_ING       = 2;
    public const int RAID_SUCCESS   = 3;
    public const int RAID_FAILED    = 4;
}


public struct RANK_TYPE
{
    public const int WORLD = 0;
    public const int HELP = 1;
    public const int CREATURE = 2;
}
// dataSource of the LocalDB Save_* calls: 1 new-account data, 2 local DB load, 3 play, 4 server load,
// 5 friend's farm; RAID_END is passed by no caller.
public enum REQ_FROM
{
    /// <summary>
    /// NOT_REQ, INVENTORY_UI, PETBOOK_UI, STORE and RESPONSE_SAVE_IMAGE all equal 3, and
    /// GET_SERVER_WORLD and GET_SERVER_INVENTORY both equal 4, so a Save_* call receiving 3 can't
    /// tell which of those names its caller used.
    /// </summary>
    INSTALL_END = 1,
    GAME_END_INVENTORY = 2,
    NOT_REQ = 3,
    INVENTORY_UI = 3,
    PETBOOK_UI = 3,
    STORE = 3,
    RESPONSE_SAVE_IMAGE = 3,
    GET_SERVER_WORLD = 4,
    GET_SERVER_INVENTORY = 4,
    GET_FRIEND_WORLD = 5,
    RAID_END = 6,
}

public enum REQ_ITEM_TYPE
{
    COIN = PRICE_TYPE.GAMEMONEY,
    CASH = PRICE_TYPE.CASHMONEY,
    FRIENDLYPOINT = PRICE_TYPE.FRIENDLY_POINT,
}

// T_PetCollectionReward.RewardType (PET_COLLECTION_REWARD_TYPE); 0 is a reward still to come.
public enum REWARD_TYPE
{
    /// <summary>
    /// COMINGSOON is 0, so it is also default(REWARD_TYPE).
    /// </summary>
    COMINGSOON = PET_COLLECTION_REWARD_TYPE.NONE,
    GAMEMONEY = PET_COLLECTION_REWARD_TYPE.GAME_MONEY,
    CASHMONEY = PET_COLLECTION_REWARD_TYPE.CASH_MONEY,
    OBJECT = PET_COLLECTION_REWARD_TYPE.OBJECT,
    ITEM = PET_COLLECTION_REWARD_TYPE.ITEM,
}

// T_Adventure reward type of an item box (PRICE_TYPE.BOX).
public enum REWARD_TYPES
{
    ITEM = PRICE_TYPE.BOX,
}

// PlayerPrefs keys (chosen strings).
public struct SAVEKEY
{
    /// <summary>
    /// Each key string equals its constant name. Changing a string makes PlayerPrefs read under the
    /// new key, where a value saved under the old one isn't found and the Get call returns its
    /// default.
    /// </summary>
    public const string LOGIN_ID = "LOGIN_ID";
    public const string PASSWORD = "PASSWORD";
    public const string FRIEND_ID = "FRIEND_ID";
    public const string LANGUAGE_TYPE = "LANGUAGE_TYPE";
    public const string MUSIC = "MUSIC";
    public const string SOUND = "SOUND";
    public const string NOTIFICATION = "NOTIFICATION";
    public const string TOOLTIP = "TOOLTIP";
    public const string NOTHANKS = "NOTHANKS";
    public const string GCM_ID = "GCM_ID";
    public const string TIME_HACK_INFO = "TIME_HACK_INFO";
    public const string TIME_HACK_CURRENT = "TIME_HACK_CURRENT";
    public const string IAP_TID = "IAP_TID";
    public const string IAP_TID_DATE = "IAP_TID_DATE";
    public const string IAP_TOPLAYERID = "IAP_TOPLAYERID";
    public const string IAP_PID = "IAP_PID";
    public const string IAP_RECEIPT = "IAP_RECEIPT";
    public const string IAP_KEYINDEX = "IAP_KEYINDEX";
    public const string FACEBOOK_ID = "FACEBOOK_ID";
    public const string FACEBOOK_NAME = "FACEBOOK_NAME";
    public const string PHONE_NUMBER = "PHONE_NUMBER";
}

public enum SCENE_STATUS
{
    /// <summary>
    /// NO_LOGIN and START_SCENE are both 0, the enum's default; after them come INTRO_SCENE 1,
    /// FRIEND_SCENE 2 and MY_SCENE 3.
    /// </summary>
    NO_LOGIN = 0,
    INTRO_SCENE,
    FRIEND_SCENE,
    MY_SCENE,
    START_SCENE = NO_LOGIN,
}
public struct SKILL_TYPE
{
    public const int NONE = 0;
    public const int BONUS_GAMEMONEY = 1;
    public const int BONUS_EXP = 2;
    public const int PRODUCTION_TIME = 3;
    public const int INVENTORY_SLOT = 4;
    public const int BOX_OPEN = 5;
    public const int EGG_HATCH = 6;
    public const int DIRCT_GIVE_ITEM_GROUP = 7;
    public const int DIRCT_GIVE_HATCH_PET = 8;
}
// snsType of Friend_Invite_Req / UPDATESNSDATA_REQ (11 and 101 as MainUIScript_NGUI and
// ViralFacebookLoginScript_NGUI send them).
public enum SNS_TYPE
{
    GAMEKEY = 11,
    EMAIL = 12,
    FACEBOOK = 101,
}

public struct SOCIAL_GAME_DATA
{
    public enum USE_CASHMONEY_TYPE
    {
        /// <summary>
        /// Both nested enums take the same CASH_TYPE code, so the two MONEY_SLOT_BUY members have
        /// one value. They are still different enum types and need a cast before they can be
        /// compared.
        /// </summary>
        MONEY_SLOT_BUY = CASH_TYPE.INVEN_EXTEND,
    }

    public enum USE_GAMEMONEY_TYPE
    {
        MONEY_SLOT_BUY = CASH_TYPE.INVEN_EXTEND,
    }
}

// PET_INFO.seqno of the pet book's blank and buy-a-slot rows.
public enum STATIC_INDEX
{
    EMPTY = 0,
    PET_PLUS = -1,
}

// String table keys.
public struct STRKEY
{
    /// <summary>
    /// Each key string is its own name. Lookup uses the string, so renaming a constant leaves the
    /// lookup unchanged, while editing its text changes which entry is read.
    /// </summary>
    public const string COMMON_COUNT = "COMMON_COUNT";
    public const string MINUTE = "MINUTE";
    public const string POPUP_OK = "POPUP_OK";
    public const string POPUP_NO = "POPUP_NO";
    public const string SPEEDUP_TITLE = "SPEEDUP_TITLE";
    public const string SPEEDUP_MSG = "SPEEDUP_MSG";
    public const string MIX_REQ_LEVEL = "MIX_REQ_LEVEL";
    public const string ALL_FARM_SEED = "ALL_FARM_SEED";
    public const string ALL_FARM_SEED_MSG = "ALL_FARM_SEED_MSG";
    public const string PRODUCTLIST_STR1 = "PRODUCTLIST_STR1";
    public const string PRODUCTION_STR1 = "PRODUCTION_STR1";
    public const string PRODUCTION_STR2 = "PRODUCTION_STR2";
    public const string PRODUCTION_STR3 = "PRODUCTION_STR3";
    public const string PRODUCTION_STR4 = "PRODUCTION_STR4";
    public const string PRODUCTION_STR5 = "PRODUCTION_STR5";
    public const string PRODUCTION_STR6 = "PRODUCTION_STR6";
    public const string PRODUCTION_STR7 = "PRODUCTION_STR7";
    public const string PRODUCTION_STR8 = "PRODUCTION_STR8";
    public const string PRODUCTION_STR9 = "PRODUCTION_STR9";
}

public struct SYNCDATA_ACTIONTYPE
{
    public const int AT_DEFAULT = 0;
    public const int AT_INSERT = 1;
    public const int AT_UPDATE = 2;
    public const int AT_DELETE = 3;
}

public struct SYNCDATA_DATATYPE
{
    public const int DT_PLAYER = 1;
    public const int DT_INVEN = 2;
    public const int DT_DEPLOY = 3;
    public const int DT_PET = 4;
    public const int DT_WORLD = 5;
    public const int DT_SHOPOPEN = 6;
    public const int DT_QUEST = 7;
    public const int DT_VILLAIN = 8;
    public const int DT_SKILL = 9;
}

public struct SYNCDATA_STATUS
{
    /// <summary>
    /// Runs 0 to 3, one below the matching SYNCDATA_ACTIONTYPE code (INSERT_SYNC 0 against
    /// AT_INSERT 1, DELETE_SYNC 2 against AT_DELETE 3), so the two groups' values can't stand in
    /// for each other.
    /// </summary>
    public const int INSERT_SYNC = 0;
    public const int UPDATE_SYNC = 1;
    public const int DELETE_SYNC = 2;
    public const int SUCCESS_SYNC = 3;
}

public struct ServerCommon
{
    public enum OBJECT_TYPE
    {
        FARM_TILE = (int)WORLD_OBJECT_TYPE.FARM,
    }
}

public struct SkillInfo
{
    // T_ItemGroupEx.RewardType (ITEM_GROUPEX_TYPE)
    public enum REWARD_TYPE
    {
        /// <summary>
        /// Nested, so inside SkillInfo it hides the top-level REWARD_TYPE, whose numbers are pet
        /// collection rewards: here 1 is EXP, there 1 is GAMEMONEY.
        /// </summary>
        EXP = ITEM_GROUPEX_TYPE.EXP,
        GAMEMONEY = ITEM_GROUPEX_TYPE.COLLIE,
        CASHMONEY = ITEM_GROUPEX_TYPE.POP,
        LOVELY = ITEM_GROUPEX_TYPE.LOVELY,
        STARPOINT = ITEM_GROUPEX_TYPE.STAR,
        ITEM = ITEM_GROUPEX_TYPE.ITEM,
        OBJECT = ITEM_GROUPEX_TYPE.OBJECT,
    }
}

public enum TASK_OBJECT_VERB
{
    TASK_PRODUCT_OBJECT = QUEST_COMPLETE_TYPE.PRODUCTION,
}

// DEPLOY_INFO.objstatus of an adventure object.
public enum TILEOBJECT_STATUS
{
    /// <summary>
    /// DEPLOY 0, MAKING 9 and DONE 10 come from PRODUCE_STATUS's EMPTY, ADVENTURE and
    /// ADVENTURE_END.
    /// </summary>
    DEPLOY = (int)PRODUCE_STATUS.EMPTY,
    MAKING = (int)PRODUCE_STATUS.ADVENTURE,
    DONE = (int)PRODUCE_STATUS.ADVENTURE_END,
}

public enum TIP_STATE
{
    /// <summary>
    /// NONE is -1, so default(TIP_STATE) is SHOW (0), not NONE.
    /// </summary>
    NONE = -1,
    SHOW = 0,
    WAIT,
}

public enum TS_COUNT_MONEY
{
    /// <summary>
    /// CASH and ITEM are both 2, one a PRICE_TYPE code and the other an OBJECT_KIND code, so the
    /// value alone doesn't separate them.
    /// </summary>
    COIN = PRICE_TYPE.GAMEMONEY,
    CASH = PRICE_TYPE.CASHMONEY,
    ITEM = OBJECT_KIND.ITEM,
}

public enum TS_LOG
{
    POPULATION_MIX = CASH_TYPE.MIX_UPGRADE,
}

public struct TUTORIAL_KEYINDEX
{
    /// <summary>
    /// These are digit strings, not ints; compare them with string keys, or parse them before any
    /// numeric comparison.
    /// </summary>
    public const string VILLAIN_INDEX = "10034";
    public const string FARM_MARKET_INDEX = "20001";
    public const string FARM_INDEX = "11000";
    public const string WHEAT_INDEX = "99001";
    public const string QUEST_HELP = "20009";
}

public enum TUTORIAL_STEP
{
    /// <summary>
    /// STEP_0_0 is 1 and each later step is one higher, so STEP_1_0 is 5, STEP_2_0 10, STEP_3_0 19,
    /// STEP_6_1 26, STEP_FINISH 30 and STEP_MAX 31. There are no 4_x or 5_x names, yet no number is
    /// skipped, and adding a step shifts every later one.
    /// </summary>
    STEP_INVALID = 0,
    STEP_0_0 = 1,
    STEP_0_1,
    STEP_0_2,
    STEP_0_3,

    STEP_1_0,
    STEP_1_1,
    STEP_1_2,
    STEP_1_3,
    STEP_1_4,

    STEP_2_0,
    STEP_2_1,
    STEP_2_2,
    STEP_2_3,
    STEP_2_4,
    STEP_2_5,
    STEP_2_6,
    STEP_2_7,
    STEP_2_8,

    STEP_3_0,
    STEP_3_1,
    STEP_3_2,
    STEP_3_3,
    STEP_3_4,
    STEP_3_5,
    STEP_3_6,

    STEP_6_1,
    STEP_7_1,
    STEP_8_1,
    STEP_9_1,

    STEP_FINISH,

    STEP_MAX,
    STEP_MAX_EVENT_NUM = STEP_MAX,
}

public struct T_AdventureLink
{
    /// <summary>
    /// Pairs a row key with a T_Adventure. Every T_*Link struct in this file has this same
    /// key-plus-linkT_ shape, and as a struct its default has a null key and a default link.
    /// </summary>
    public string key;
    public T_Adventure linkT_Adventure;
}

public struct T_BackGroundLink
{
    public string key;
    public T_BackGround linkT_BackGround;
}

public struct T_CheerUpLink
{
    public string key;
    public T_CheerUp linkT_CheerUp;
}

public struct T_CooperationLink
{
    public string key;
    public T_Cooperation linkT_Cooperation;
}

public struct T_EggHatchLink
{
    public string key;
    public T_EggHatch linkT_EggHatch;
}

public struct T_EventAnimationLink
{
    public string key;
    public T_EventAnimation linkT_EventAnimation;
}

public struct T_ExpLink
{
    public string key;
    public T_Exp linkT_Exp;
}

public enum T_GAMEFLOATDATA
{
    /// <summary>
    /// Indexes of the float settings, numbered implicitly from WORLD_BASE_Z 0, with ENUM_SIZE as
    /// their count; BUILD33_HEIGHT is 17 and UPGRADE_HIDE_HEIGHT 18. Inserting an entry moves every
    /// later index.
    /// </summary>
    WORLD_BASE_Z = 0,
    CAMERA_Z,
    MOUSE_WORLD_SPEED,
    SCREEN_MOVE_RESISTANCE,
    SCREEN_MOVE_MAX_SPEED,
    CAMERA_SCALE_MAX,
    CAMERA_SCALE_MIN,
    CAMERA_SCALE_SPEED,
    CAMERA_WHEEL_SPEED,
    PLACE_CIRCLE_DOWN_VALUE,
    AI_PAINFUL_HP,
    AI_PAINFUL_MOVE_PERCENT,
    AI_WAIT_MOVE_PERCENT,
    AI_IDLE_PLAY_PERCENT,
    AI_WALK_RUN_PERCENT,
    CAMERA_SCALE_START,
    BLACK_FOG_Z,
    BUILD33_HEIGHT,
    
    UPGRADE_HIDE_HEIGHT,
	COMMANDER_VELOCITY,
    COMMANDER_ACCELERATION,
    COMMANDER_HEIGHT,
    PET_PICK_HEIGHT,
    PET_DOWN_SPEED,

    CAMERA_BORDER_MOVE_X,
    CAMERA_BORDER_MOVE_Y,
    CAMERA_BORDER_MOVE_SPEED,



    DROPICONSCALE,
    DROPSTARTHEIGHT,
    DROPSTARTWIDTH,
    DROPENDHEIGHT,
    DROPENDWIDTH,
    DROPVELOCITY,
    DROPHEIGHT,

    BOUNCEVELOCITYX,
    BOUNCEVELOCITYY,
    BOUNCEACCX,
    BOUNCEACCY,
    BOUNCEHEIGHT,
    BOUNCEMAXANGLE,
    BOUNCESLOWDOWN,

    MOVEVELOCITY,
    MOVEHEIGHT,
    UI_HIDETIME,
    GAGEBARTIME,
    SCARECROWGAGEBARTIME,

    TOUCH_SCALE_1,
    TOUCH_SCALE_2,
    TOUCH_SCALE_3,
    TOUCH_SCALE_TIME,

	MODULATION_DARKEN,
	MODULATION_TRANSLUCENCE,

	/// <summary>
	/// The four chances run in PET_GRADE order, so for a grade g from 1 (N) to 4 (S) the entry is
	/// PET_WORK_BONUS_N_CHANCE + (g - 1): grade A (3) lands on PET_WORK_BONUS_A_CHANCE.
	/// </summary>
	PET_WORK_BONUS_N_CHANCE,
    PET_WORK_BONUS_B_CHANCE,
    PET_WORK_BONUS_A_CHANCE,
    PET_WORK_BONUS_S_CHANCE,

	MODULATION_BRIGHT,

    ICON_RESET_TIME,
    ICON_HEART_RESET_TIME,
    LOAD_INTERVAL,
    ENUM_SIZE,
}

public enum T_GAMEINTDATA
{
    RESOLUTIONX = 0,
    RESOLUTIONY,
    CHEER_UP_VISIBLE_TIME,
    VILLAIN_CREATE_RATIO,
    EXTRA_QUEST_TIME,
    CHEER_UP_DISABLE_TIME,
    MAX_LOVELY_POINT,
    LOVELY_POINT_TIME,
    SPEEDUP_TIME_PER_TIME,
    PET_SELL_PRICE_FACTOR,
    SPEEDUP_TIME_PER_POP,
    MAX_PLAYER_LEVEL,
    MAX_PET_LEVEL,
    PET_UPGRADE_QUEST_INDEX,
    SCARECROW_HARVEST_PRICE,
    SCARECROW_FARMSEED_PRICE,
    SCARECROW_ROTCLEAR_PRICE,
    ITEM_DROP_CHANCE_85000,
    ITEM_DROP_CHANCE_85001,
    
    /// <summary>
    /// LEVEL2_EVENT_ITEMTYPE is 19, and each level from 2 to 15 holds three entries (type, code,
    /// count), so level n starts at 19 + 3 × (n - 2): level 5 at 28, level 15 at 58.
    /// RAID_OPEN_LEVEL follows at 61, and ENUM_SIZE is 62.
    /// </summary>
    LEVEL2_EVENT_ITEMTYPE,
    LEVEL2_EVENT_ITEMCODE,
    LEVEL2_EVENT_ITEMCNT,
    LEVEL3_EVENT_ITEMTYPE,
    LEVEL3_EVENT_ITEMCODE,
    LEVEL3_EVENT_ITEMCNT,
    LEVEL4_EVENT_ITEMTYPE,
    LEVEL4_EVENT_ITEMCODE,
    LEVEL4_EVENT_ITEMCNT,
    LEVEL5_EVENT_ITEMTYPE,
    LEVEL5_EVENT_ITEMCODE,
    LEVEL5_EVENT_ITEMCNT,
    LEVEL6_EVENT_ITEMTYPE,
    LEVEL6_EVENT_ITEMCODE,
    LEVEL6_EVENT_ITEMCNT,
    LEVEL7_EVENT_ITEMTYPE,
    LEVEL7_EVENT_ITEMCODE,
    LEVEL7_EVENT_ITEMCNT,
    LEVEL8_EVENT_ITEMTYPE,
    LEVEL8_EVENT_ITEMCODE,
    LEVEL8_EVENT_ITEMCNT,
    LEVEL9_EVENT_ITEMTYPE,
    LEVEL9_EVENT_ITEMCODE,
    LEVEL9_EVENT_ITEMCNT,
    LEVEL10_EVENT_ITEMTYPE,
    LEVEL10_EVENT_ITEMCODE,
    LEVEL10_EVENT_ITEMCNT,
    LEVEL11_EVENT_ITEMTYPE,
    LEVEL11_EVENT_ITEMCODE,
    LEVEL11_EVENT_ITEMCNT,
    LEVEL12_EVENT_ITEMTYPE,
    LEVEL12_EVENT_ITEMCODE,
    LEVEL12_EVENT_ITEMCNT,
    LEVEL13_EVENT_ITEMTYPE,
    LEVEL13_EVENT_ITEMCODE,
    LEVEL13_EVENT_ITEMCNT,
    LEVEL14_EVENT_ITEMTYPE,
    LEVEL14_EVENT_ITEMCODE,
    LEVEL14_EVENT_ITEMCNT,
    LEVEL15_EVENT_ITEMTYPE,
    LEVEL15_EVENT_ITEMCODE,
    LEVEL15_EVENT_ITEMCNT,
    RAID_OPEN_LEVEL,

    ENUM_SIZE
}

public struct T_GiftBoxLink
{
    public string key;
    public T_GiftBox linkT_GiftBox;
}

public struct T_ItemGroupExLink
{
    public string key;
    public T_ItemGroupEx linkT_ItemGroupEx;
}

public struct T_ItemGroupLink
{
    public string key;
    public T_ItemGroup linkT_ItemGroup;
}
public struct T_ItemLink
{
    public string key;
    public T_Item linkT_Item;
}

public struct T_LandMarkLevelInfoLink
{
    public string key;
    public T_LandMarkLevelInfo linkT_LandMarkLevelInfo;
}

public struct T_LevelupLink
{
    public string key;
    public T_Levelup linkT_Levelup;
}

public struct T_MagicBagLink
{
    public string key;
    public T_MagicBag linkT_MagicBag;
}

public struct T_MarketLink
{
    public string key;
    public T_Market linkT_Market;
}

public struct T_MixLink
{
    public string key;
    public T_Mix linkT_Mix;
}

public struct T_ObjectLink
{
    public string key;
    public T_Object linkT_Object;
}

public struct T_PetAnimationsLink
{
    public string key;
    public T_PetAnimations linkT_PetAnimations;
}

public struct T_PetCollectionRewardLink
{
    public string key;
    public T_PetCollectionReward linkT_PetCollectionReward;
}

public struct T_PetLevelInfoLink
{
    public string key;
    public T_PetLevelInfo linkT_PetLevelInfo;
}

public struct T_PetLink
{
    public string key;
    public T_Pet linkT_Pet;
}

public struct T_PetUpgradeInfoLink
{
    public string key;
    public T_PetUpgradeInfo linkT_PetUpgradeInfo;
}

public struct T_PlayerLevelInfoLink
{
    public string key;
    public T_PlayerLevelInfo linkT_PlayerLevelInfo;
}

public struct T_PlayerLink
{
    public string key;
    public T_Player linkT_Player;
}

public struct T_ProductionLink
{
    public string key;
    public T_Production linkT_Production;
}
public struct T_QuestLink
{
    public string key;
    public T_Quest linkT_Quest;
}

public struct T_QuestStringLink
{
    public string key;
    public T_QuestString linkT_QuestString;
}

public struct T_RaidLink
{
    public string key;
    public T_Raid linkT_Raid;
}

public struct T_SectorLink
{
    public string key;
    public T_Sector linkT_Sector;
}

public struct T_SeedLink
{
    public string key;
    public T_Seed linkT_Seed;
}

public struct T_SkillLink
{
    public string key;
    public T_Skill linkT_Skill;
}

public struct T_SoloRaidLink
{
    public string key;
    public T_SoloRaid linkT_SoloRaid;
}

public struct T_StoryBookLink
{
    public string key;
    public T_StoryBook linkT_StoryBook;
}

public struct T_StringItemLink
{
    public string key;
    public T_StringItem linkT_StringItem;
}

public struct T_StringLink
{
    public string key;
    public T_String linkT_String;
}

public struct T_StringObjectLink
{
    public string key;
    public T_StringObject linkT_StringObject;
}

public struct T_StringPatchLink
{
    public string key;
    public T_StringPatch linkT_StringPatch;
}

public struct T_StringPetLink
{
    public string key;
    public T_StringPet linkT_StringPet;
}

public struct T_StringPushLink
{
    public string key;
    public T_StringPush linkT_StringPush;
}

public struct T_StringQuestLink
{
    public string key;
    public T_StringQuest linkT_StringQuest;
}

public struct T_TipLink
{
    public string key;
    public T_Tip linkT_Tip;
}

public enum T_UNITTYPE
{
    NULL = 0,
    UT_PLACEABLE,
    UT_TILE,
    UT_BUILDING,
    UT_UNIT,
    ENUM_SIZE,
}

public struct T_VillainCreateLink
{
    public string key;
    public T_VillainCreate linkT_VillainCreate;
}

public struct T_VillainPetLink
{
    public string key;
    public T_VillainPet linkT_VillainPet;
}

public enum T_WORLD
{
    /// <summary>
    /// LANDMARKLEVELn is n - 1 (LANDMARKLEVEL1 is 0, LANDMARKLEVEL24 is 23), and ENUM_SIZE is 24,
    /// the number of levels.
    /// </summary>
    LANDMARKLEVEL1 = 0,
    LANDMARKLEVEL2,
    LANDMARKLEVEL3,
    LANDMARKLEVEL4,
    LANDMARKLEVEL5,
    LANDMARKLEVEL6,
    LANDMARKLEVEL7,
    LANDMARKLEVEL8,
    LANDMARKLEVEL9,
    LANDMARKLEVEL10,
    LANDMARKLEVEL11,
    LANDMARKLEVEL12,
    LANDMARKLEVEL13,
    LANDMARKLEVEL14,
    LANDMARKLEVEL15,
    LANDMARKLEVEL16,
    LANDMARKLEVEL17,
    LANDMARKLEVEL18,
    LANDMARKLEVEL19,
    LANDMARKLEVEL20,
    LANDMARKLEVEL21,
    LANDMARKLEVEL22,
    LANDMARKLEVEL23,
    LANDMARKLEVEL24,
    ENUM_SIZE
}

/// <summary>
/// The three delegate types have identical parameterless void signatures but are distinct types, so
/// an instance of one can't be assigned to a variable of another without wrapping.
/// </summary>
public delegate void TutorialEndDelegate();

public delegate void TutorialStartDelegate();

public delegate void TutorialUpdateDelegate();

public enum T_WORLDOBJECT_TYPE
{
    MYSTERYBAG = (int)WORLD_OBJECT_TYPE.MAGIC_BAG,
}

public interface TwitterManagerInterface
{
    /// <summary>
    /// Init takes a consumer key and secret as strings. Post comes in a text form and a
    /// text-plus-Texture2D form, and the two addEventListener overloads match IDispatcher's
    /// string-named ones.
    /// </summary>
    void Init(string consumer_key, string consumer_secret);
    void AuthificateUser();
    void LoadUserData();
    void Post(string status);
    void Post(string status, Texture2D texture);
    void LogOut();

    bool IsAuthed { get; }
    TwitterUserInfo userInfo { get; }

    void addEventListener(string eventName, EventHandlerFunction handler);
    void addEventListener(string eventName, DataEventHandlerFunction handler);
}

public enum UI_PANEL
{
    /// <summary>
    /// NONE_PANEL is -1, below MAINUI_PANEL 0, so it never falls inside an array sized by MAX_PANEL
    /// and must be checked before indexing. default(UI_PANEL) is MAINUI_PANEL, not NONE_PANEL.
    /// </summary>
    NONE_PANEL = -1,
    MAINUI_PANEL = 0,       // MainUI
    WORLDUI_PANEL,          // WorldUI
    MARKET_PANEL,           // 시장
    INVENTORY_PANEL,        // 인벤토리
    DESIGN_PANEL,           // 디자인
    WORLDCAMERA_PANEL,      // 디자인모드에서 전환되는 카메라 버튼
    OPTION_PANEL,           // 환경설정
    PETBOOK_PANEL,          // 펫목록
    OBJECTINSTALL_PANEL,    // 오브젝트 설치
    PRODUCTLIST_PANEL,      // 제작 목록
    PRODUCTION_PANEL,       // 제작 테이블
    MIX_PANEL,              // 합성
    STORYBOOK_PANEL,        // 스토리북
    QUEST_PANEL,            // 퀘스트
    WORLDEXTEND_PANEL,      // 월드확장
    PATCH_PANEL,            // 패치
    ADVENTURE_PANEL,        // 모험
    LANDMARK_PANEL,         // 랜드마크
    RANK_PANEL,             // 랭킹
    PETINFO_PANEL,          // 펫 정보창 
    SCARECROW_PANEL,        // 허수아비
    TUTORIAL_PANEL,         // 튜토리얼
    WORLD_TUTORIAL_PANEL,   // 월드튜토리얼
    POCKET_PANEL,           // 주머니
    INTRO_PANEL,            // 페이스 북 인트로
    COUPON_PANEL,           // 쿠폰 등록
    CREDIT_PANEL,           // 만든이들
    ITEMINFO_PANEL,         // 아이템 정보 보기
    PETLIST_PANEL,          // 펫 리스트(추가, 수정, 삭제)
    ITEMBUYSELL_PANEL,      // 아이템 구매 판매, 오브젝트 설치 관리(이동)
    EFFECT_PANEL,           //이펙트 보여주기 용 패널.
    GIFT_PANEL,
    COOPERATION_PANEL,      //협공참여하기 패널
    FRIENDLIST_COMMON_PANEL, //협공,레이드 에서 쓰는 친구리스트 
    RAIDLIST_PANEL,         // 레이드 리스트
    RAID_PANEL,             // 레이드 / 협공
    WORKINGBOARD_PANEL,     //작업판
    COMMUNITY_PANEL,        // 수다쟁이
    FRIENDLIST_PANEL,       // 친구리스트 패널
    POPUP_PANEL,            // 나비님 초대 패널
    MAILBOX_PANEL,          // 방명록 메일함
    GUESTBOOK_PANEL,        // 방명록_상점정보
    UCC_PANEL,              // 방명록_UCC정보
    NOTICE_PANEL,           // 공지사항
    UPDATE_NOTICE_PANEL,    // 업데이트 공지사항
    FINDFRIENDS_PANEL,      // 찾기
    PROFILE_PANEL,          // 프로필
    ATTENDANCE_PANEL,       // 출석부
    MAGICBAG_PANEL,         // 매직백
    MAGICBAG_PROMOTE_PANEL, // 매직백 프로모션
    ITEMLIST_PANEL,         // 아이템 리스트

    MAX_PANEL,
}

public struct USED_PATH
{
    public const int RAID = CASH_TYPE.RAID_CONTINUE;
}

public struct USED_TYPE
{
    /// <summary>
    /// The explicit codes have gaps: 7 and 26 to 29 have no name, and MUNERIS_OFFER jumps to 110,
    /// so the codes can't be walked by incrementing.
    /// </summary>
    public const int NONE = 0;
    public const int CHEAT = 1;             // 치트사용
    public const int MARKET_BUY = 2;        // 시장에서 상품구매
    public const int PRO_SPPEDUP = 3;       // 제작스피드업
    public const int PRO_RESTORE = 4;       // 부활제
    public const int WORLD_EXTEND = 5;      // 월드확장
    public const int QUEST = 6;             // 퀘스트완료(건너띄기)
    public const int INVEN_EXTEND = 8;      // 인벤토리 확장
    public const int ADVEN_SPEEDUP = 9;     // 모험 스피드업
    public const int EVENT_ATTENDANCE_ADDCASH = 10;     // 이벤트로 획득한 캐쉬머니        
    public const int ALL_FARM_HARVEST = 11;   // 허수아비 모두수확
    public const int ALL_BUILDING_HARVEST = 12; // 허수아비 건물일괄수확
    public const int ALL_FARM_SEED = 13;    // 허수아비 모두심기(농장)
    public const int ALL_ROT_CLEAR = 14;    // 허수아비 모두 청소(썩은작물)
    public const int HEART = 15;            // 하트 보충(펫연동)
    public const int PETBOOK_EXTEND = 16;     // 펫북 확장
    public const int LANDMARK_UPGRADE = 17;     // 랜드마크 업그레이드
    public const int MIX_UPGRADE = 18;      // 합성
    public const int BOX = 19;              // 상자 보이기
    public const int LEVEL_UP = 20;         // 레벨업
    public const int PET_COLLECTION = 21;   //몬스터 도감 보상
    public const int EGG_HATCH = 22;        // 알 부화
    public const int LEVEL_9 = 23;          // 레벨 9
    public const int GAME_MONEY = 24;       // 게임 머니
    public const int RAID_CONTINUE = 25;    // 레이드 / 협공 계속진행
    public const int MAGIC_PROMOTE = 30;        // 매직백
    public const int RAID_OPEN = 31;            // 레이드 대상 선택창 열기
    public const int COOPERATION = 32;          // 협공 대상 선택창 열기
    public const int MUNERIS_OFFER = 110;   // 뮤네리스 터치 보상

}

public enum VARIABLE_TILE_IMAGE
{
    /// <summary>
    /// Three groups of four (0 to 3, 4 to 7, 8 to 11), then FULL 12. The half group lists
    /// directions in another order, so PIE_UP 1 plus 4 is HALF_RIGHT 5, while plus 8 does give
    /// MINUS_PIE_UP 9.
    /// </summary>
    PIE_LEFT= 0,
    PIE_UP,
    PIE_DOWN,
    PIE_RIGHT,

    // About half images
    HALF_LEFT,
    HALF_RIGHT,
    HALF_DOWN,
    HALF_UP,

    // About minus pie images
    MINUS_PIE_LEFT,
    MINUS_PIE_UP,
    MINUS_PIE_DOWN,
    MINUS_PIE_RIGHT,

    FULL
};

public enum VIEW_MENU
{
    MENU_INV_ELEMENT = INVENTORY_CATEGORY.PETBOOK,
}

public struct VILLAIN_TYPE
{
    public const int NONE = 0;
    public const int NORMAL = 1;
    public const int BOSS = 2;
}

public enum VIRAL_TYPE
{
    /// <summary>
    /// NONE is -1, so default(VIRAL_TYPE) is MY_LEVEL_UP (0).
    /// </summary>
    NONE = -1,
    MY_LEVEL_UP = 0,
    PET_LEVEL_UP = 1,
    VILLAIN_HIT = 2,
    FRIEND_VIRAL = 3,
}

public struct Value
{
    public enum MONEY_USE_LOG
    {
        INVEN_UPDATE = CASH_TYPE.INVEN_EXTEND,
    }

    public enum QUEST_TYPE
    {
        ITEM_USE = QUEST_COMPLETE_TYPE.ITEM_USE,
        ITEM_SELL = QUEST_COMPLETE_TYPE.ITEM_SELL,
    }
}

public enum VillainCreateState
{
    CREATE_BEFORE,
    CREATE_AFTER,
    HIT_END,
    HIT_END_REWARD
};

public enum WALK_DIRECTION
{
    /// <summary>
    /// LEFT 0 to UP 3, with END 4 as the count. This order differs from VARIABLE_TILE_IMAGE's PIE
    /// order (LEFT, UP, DOWN, RIGHT), so a direction value can't index those images directly.
    /// </summary>
    LEFT = 0,
    RIGHT,
    DOWN,
    UP,
    END
}

public struct WORK_TYPE
{
    /// <summary>
    /// The negative codes are kept apart from the positive ones, and each invite code is its base
    /// plus 10: COOPERATION 1 gives COOPERATION_INVITE 11, and RAID 2 gives RAID_INVITE 12.
    /// </summary>
    public const int MY_RAID            = -1;
    public const int MY_COOPERATION     = -2;
    public const int COOPERATION        = 1;
    public const int RAID               = 2;

    public const int COOPERATION_INVITE = 11;
    public const int RAID_INVITE        = 12;
}

public struct WORLDEXTEND_OPEN_TYPE
{
    /// <summary>
    /// The same numbers OPEN_TYPE gives T_Sector.OpenType, so OPEN_TYPE.TYPE2 and ITEM here are
    /// both 2.
    /// </summary>
    public const int NONE = 0;
    public const int GAMEMONEY = 1;
    public const int ITEM = 2;
    public const int OBJECT = 3;
}

// T_Object.WorldObjectType. 0-12 follow the numbers TileObject and PetInfoScript_NGUI test (3 farm ...
// 12 magic bag); RAID is the co-op building MainUIScript_NGUI.SelectCooperation looks for.
public enum WORLD_OBJECT_TYPE
{
    /// <summary>
    /// COOPERATION and RAID are both 7, and UCC_PICTURE and UCC are both 10, so either name of a
    /// pair matches the same value; BARRICADE (29) is the highest code named here.
    /// </summary>
    NORMAL = 0,
    FENCE = 1,
    WATER = 2,
    FARM = 3,
    PRODUCTION = 4,
    PRODUCTION3 = 5,
    COMPOUND = 6,
    COOPERATION = 7,
    RAID = 7,
    ADVENTURE = 8,
    LANDMARK = 9,
    UCC_PICTURE = 10,
    UCC = 10,
    SCARECROW = 11,
    MAGIC_BAG = 12,
    FLOWER_BED = 13,
    FRUIT = 14,
    BUSH = 15,
    RIDING = 16,
    SCARECROW1 = 17,
    ADVENTURE_CENTER = 18,
    PRODUCE_VISITABLEHOME_REAL = 19,
    AVARTAR_FITTING_ROOM = 20,
    AVATAR_GACHA = 21,
    ADVICE_FARM = 22,
    PRODUCE_AVATAR_SHOP = 23,
    A_2 = 24,
    PSEUDO = 25,
    RESTAURANT = 26,
    PERSONAL = 27,
    STOP = 28,
    BARRICADE = 29,
}

// Cast from T_WORLD; DataEnum.GetData reads it as one.
public enum WorldType
{
}

public enum currency
{
    GOLD = PRICE_TYPE.GAMEMONEY,
    POP = PRICE_TYPE.CASHMONEY,
}
