// definit urls
public class URL_TABLE
{
    // baseinfo
    public static string login = WWWManager.URL + "login";
    /// <summary>
    /// Each field is a static initializer, so its URL is built once from the value WWWManager.URL
    /// has when URL_TABLE is first used, and a later change to that base is not picked up. Paths
    /// are appended with no separator, so with base B this entry is B + "logincheck", and B must
    /// already end with one for the path to form its own segment.
    /// </summary>
    public static string logincheck = WWWManager.URL + "logincheck";
    public static string logout = WWWManager.URL + "logout";
    public static string checkid = WWWManager.URL + "checkid";
    public static string updateprofile = WWWManager.URL + "updateprofile";
    public static string getAllInfo = WWWManager.URL + "getallinfo";
    public static string getinveninfo = WWWManager.URL + "getinveninfo";
    public static string getshopopeninfo = WWWManager.URL + "getshopopeninfo";
    public static string getquestinfo = WWWManager.URL + "getquestinfo";
    public static string getcoopinfo = WWWManager.URL + "getcoopinfo";
    public static string getrankinfo = WWWManager.URL + "getrankinfo";
    public static string getskillinfo = WWWManager.URL + "getskillinfo";
    public static string moveobject = WWWManager.URL + "moveobject";
    public static string initialized = WWWManager.URL + "initialized";
    public static string syncdata = WWWManager.URL + "syncdata";
    /// <summary>
    /// Same path as syncdata with an extra HK segment appended.
    /// </summary>
    public static string syncdataHK = WWWManager.URL + "syncdata/HK";
    public static string synccoin = WWWManager.URL + "syncCoin";
    /// <summary>
    /// The path sits under gm/ rather than at the root like the entries around it.
    /// </summary>
    public static string clearplayerdata = WWWManager.URL + "gm/clear_player_data";

    // gift
    public static string gift_coupon = WWWManager.URL + "gift/coupon";

    // game
    public static string getpetcollectioninfo = WWWManager.URL + "getpetcollectioninfo";
    public static string game_petcollectionreward = WWWManager.URL + "game/petcollectionreward";
    public static string cash_get = WWWManager.URL + "cash/get";
    public static string cash_update = WWWManager.URL + "cash/update";
    public static string game_getallcolltime = WWWManager.URL + "game/getallcooltime";
    public static string game_updatecooltime = WWWManager.URL + "game/updatecooltime";
    public static string coop_manage = WWWManager.URL + "coop/manage";
    public static string removeaccount = WWWManager.URL + "removeaccount";
    public static string friend_getcooplist = WWWManager.URL + "friend/getcooplist";
    public static string friend_getfriendstat = WWWManager.URL + "friend/getfriendstat";
    public static string raid_manage = WWWManager.URL + "raid/manage";
    /// <summary>
    /// The field name differs from its path, which is game/getworkboard.
    /// </summary>
    public static string getpetworkboard = WWWManager.URL + "game/getworkboard";
    public static string game_getpetstatus = WWWManager.URL + "game/getpetstatus";

    public static string updatesnsdata = WWWManager.URL + "updatesnsdata";

    //friend
    public static string friend_invite = WWWManager.URL + "friend/invite";
    public static string friend_searchnick = WWWManager.URL + "friend/searchnick";
    public static string friend_getrandomlist = WWWManager.URL + "friend/getrandomlist";
    public static string friend_getlist = WWWManager.URL + "friend/getlist";
    public static string friend_accept = WWWManager.URL + "friend/accept";
    public static string friend_delete = WWWManager.URL + "friend/delete";
    public static string friend_searchphonebook = WWWManager.URL + "friend/searchphonebook";

    /// <summary>
    /// These visit/ endpoints sit in the friend block but use their own visit/ prefix.
    /// </summary>
    public static string visit_genvillain = WWWManager.URL + "visit/genvillain";
    public static string visit_getvillain = WWWManager.URL + "visit/getvillain";
    public static string visit_hunt = WWWManager.URL + "visit/hunt";

    //gift
    public static string gift_getlist = WWWManager.URL + "gift/getlist";
    public static string gift_send = WWWManager.URL + "gift/send";
    public static string gift_accept = WWWManager.URL + "gift/accept";
    public static string gift_huntlist = WWWManager.URL + "gift/huntlist";
    public static string gift_huntreward = WWWManager.URL + "gift/huntreward";
    //guestbook
    public static string guestbook_getlist = WWWManager.URL + "guestbook/getlist";
    public static string guestbook_writenotice = WWWManager.URL + "guestbook/writenotice";
    public static string guestbook_write = WWWManager.URL + "guestbook/write";
    public static string guestbook_remove = WWWManager.URL + "guestbook/remove";

    //ucc
    public static string uploaduccfile = WWWManager.URL + "uploaduccfile";
    public static string getucc = WWWManager.URL + "getucc";
    public static string removeucc = WWWManager.URL + "removeucc";

    // event
    public static string event_getlist = WWWManager.URL + "event/getlist";
    public static string event_engage = WWWManager.URL + "event/engage";

    public static string _testerror500 = WWWManager.URL + "_testerror500";

    //version
    public static string version = WWWManager.URL + "version";

    //iap
    public static string cash_billingvalidation = WWWManager.URL + "cash/billingvalidation_enc";

    //other
    public static string game_abusingtime = WWWManager.URL + "game/abusingtime";
    /// <summary>
    /// The path lives under baseinfo/ although the field carries the game_ prefix.
    /// </summary>
    public static string game_disallowpackage = WWWManager.URL + "baseinfo/disallowpackage";

    //alraro
    public static string alraro_cafe = AssetBundleManager.redirectURL + "google&type=cafe";
    /// <summary>
    /// These three build on AssetBundleManager.redirectURL instead of WWWManager.URL and append
    /// text of the form "google&amp;type=&lt;name&gt;". The redirect base must therefore end where
    /// that query text continues.
    /// </summary>
    public static string alraro_facebook = AssetBundleManager.redirectURL + "google&type=viralfacebook";
    public static string alraro_faq = AssetBundleManager.redirectURL + "google&type=faq";
    /// <summary>
    /// A fixed absolute address used as is, not built on either base, so it does not follow a
    /// change of server base.
    /// </summary>
    public static string alraro_faq_taiwan = "http://m.faq-portal.example/p/faq.php";

    /// <summary>
    /// Built on the same WWWManager.URL base as the game endpoints.
    /// </summary>
    public static string ping = WWWManager.URL + "ping";
}
