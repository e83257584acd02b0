/*
 * A single persistent Unity component that wraps the Muneris SDK for the game. It reports named
 * app events, some with a Hashtable of parameters, and registers a 320x50 banner. It also checks
 * the "offer" takeover, starts store purchases, and drives Facebook and Google Plus login. Login
 * results are relayed to scene objects by name through SendMessage. Access goes through Instance,
 * and init() must run before AddCallback, AddCallbackProductMessage, bannerHide or bannerRemove,
 * because those use the static callbacks that init() creates. Debug logging is gated by
 * BuildVersion.ISVERSION checks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Muneris;
using BannerAd = Muneris.BannerAd;
using Takeover = Muneris.Takeover;
using Facebook = Muneris.Facebook;
using HttpMethod = Muneris.Facebook.HttpMethod;
using AppEvents = Muneris.AppEvent.AppEvents;
using VirtualStore = Muneris.VirtualStore.VirtualStore;
using GooglePlus = Muneris.GooglePlus.GooglePlus;

public class AlraroMunerisHelper : MonoBehaviour
{
    /// <summary>
    /// Holds the GameObject that Instance creates to carry the single component; it is marked to
    /// survive scene loads.
    /// </summary>
    private static GameObject container;
    /// <summary>
    /// Set only by init(). bannerHide and bannerRemove read its BannerAdView without checking
    /// callback itself, so calling them before init() throws NullReferenceException.
    /// </summary>
    private static AlraroCallback callback;
    private static AlraroCallbackProductMessage callbackProductMessage;
    private static AlraroApiHandler apiHandler;

    /// <summary>
    /// Static guard that makes AddCallbackProductMessage register its callback at most once for the
    /// life of the process.
    /// </summary>
    private static bool isAddCallbackProductMessage;

    /// <summary>
    /// Cached instance. Unity's overloaded == also treats a destroyed component as null, so
    /// Instance would build a replacement in that case.
    /// </summary>
    private static AlraroMunerisHelper current = null;
    public static AlraroMunerisHelper Instance
    {
        get
        {
            // The first access creates the GameObject and attaches this component; every later
            // access returns the cached one.
            if (current == null)
            {
                container = new GameObject();
                container.name = "_AlraroMunerisHelper";
                current = container.AddComponent(typeof(AlraroMunerisHelper)) 
                    as AlraroMunerisHelper;

                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("AlraroMunerisHelper.Instance");
                }
                // Keeps the container, and the component on it, alive across scene changes;
                // without this a scene load would destroy it and the next Instance call would
                // create a fresh one.
                DontDestroyOnLoad(container);
            }
            return current;
        }
    }

    /// <summary>
    /// Registers a banner placement named "banner" and creates the callback objects. Calling it
    /// again replaces them, but a new callbackProductMessage is never registered if
    /// AddCallbackProductMessage has already run, because of its guard.
    /// </summary>
    public void init() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMunerisHelper init()");
        }
        BannerAd.BannerAds.RegisterBannerAd("banner", BannerAd.BannerSize.Size320x50);
        callback = new AlraroCallback();
        callbackProductMessage = new AlraroCallbackProductMessage();
        apiHandler = new AlraroApiHandler();
    }

    public void AddCallback() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris AddCallback()");
        }
        // Unlike AddCallbackProductMessage this has no guard, so each call passes callback to
        // Muneris.AddCallback again.
        Muneris.Muneris.AddCallback(callback, new string[0]);
    }

    public void AddCallbackProductMessage()
    {
        if (isAddCallbackProductMessage)
        {
            return;
        }
        // The flag is set before registering, so any repeat call returns at the check above.
        isAddCallbackProductMessage = true;

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris AddCallbackProductMessage()");
        }
        Muneris.Muneris.AddCallback(callbackProductMessage, new string[0]);
    }

    public void featured()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris featured");
        }
        // Reports an event with no parameters. The other fixed-name methods below follow the same
        // pattern, each reporting its own event name.
        AppEvents.Report ("featured");
    }

    public void banner()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris banner");
        }
        AppEvents.Report ("banner");
    }
    
    public void bannerHide()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris bannerHide");
        }
        // Only BannerAdView is null-checked here; if no banner view has been set, the call does
        // nothing.
        if (callback.BannerAdView != null)
        {
            callback.BannerAdView.Hide();
        }
    }

    public void bannerRemove()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris bannerRemove");
        }
        if (callback.BannerAdView != null)
        {
            callback.BannerAdView.Remove();
        }
    }
    
    /// <summary>
    /// Returns true only when AvailableCount has a value greater than zero. For example, null gives
    /// false, 0 gives false and 3 gives true. With logging on, CheckAvailability is called twice.
    /// </summary>
    public bool isOffer() 
    {
        if (BuildVersion.ISVERSION(1))
        {
            Debug.Log("AlraroMuneris isOfferCount : "
                      + Takeover.Takeovers.CheckAvailability("offer").AvailableCount);
        }
        int? availableCount = Takeover.Takeovers.CheckAvailability ("offer").AvailableCount;
		if (availableCount.HasValue && availableCount.Value > 0) 
		{
			return true;
		}
		return false;
    }

    /// <summary>
    /// Tests only that CheckAvailability returned an object, not its count, so this can return true
    /// while isOffer returns false when the count is 0.
    /// </summary>
    public bool isOfferFound() 
    {
        if (Takeover.Takeovers.CheckAvailability ("offer") != null) 
		{
            if (BuildVersion.ISVERSION(1))
            {
                Debug.Log("AlraroMuneris isOfferFound : true");
            }
			return true;
		}
        if (BuildVersion.ISVERSION(1))
        {
            Debug.Log("AlraroMuneris isOfferFound : false");
        }
		return false;
    }

    
    public void offer() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris offer");
        }
        AppEvents.Report ("offer");
    }

    public void moregames()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris moregames");
        }
        AppEvents.Report ("moregames");
    }

    public void moreapps() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris moreapps");
        }
        // moreapps reports two events, "BUTTON_MOREGAMES" first and then "moreapps".
        tapjoyppa("BUTTON_MOREGAMES");
        AppEvents.Report ("moreapps");
    }


    public void customersupport()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris customersupport");
        }
        AppEvents.Report ("customersupport");
    }

    public void privacypolicy()
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris privacypolicy");
        }
        AppEvents.Report ("privacypolicy");
    }

    /// <summary>
    /// tapjoyppa and logevent behave the same way: each reports the given name with no parameters.
    /// </summary>
    public void tapjoyppa(string eventName)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris tapjoyppa eventName : " + eventName);
        }
        AppEvents.Report (eventName);
    }

    public void logevent(string eventName)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }
        AppEvents.Report (eventName);
    }

    public void logeventTutorialStep(System.Object step)
    {
        String eventName = "TUTORIAL_STEP";
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }

        // The parameter key is exactly "Step"; the value is passed through as given, with no type
        // check.
        Hashtable eventParams = new Hashtable();
        eventParams.Add("Step", step);

        AppEvents.Report (eventName, eventParams);
    }

    public void logeventPPA(System.Object index)
    {
        String eventName = "PPA";
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }

        Hashtable eventParams = new Hashtable();
        eventParams.Add("Index", index);

        AppEvents.Report (eventName, eventParams);
    }

    public void logeventCommonWorkShop(System.Object level, System.Object coins, System.Object pops)
    {
        String eventName = "COMMON_WORKSHOP";
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }

        // These key spellings, including the casing of "POPs", are what the event carries, so
        // renaming them changes the reported data.
        Hashtable eventParams = new Hashtable();
        eventParams.Add("Level", level);
        eventParams.Add("Coins", coins);
        eventParams.Add("POPs", pops);

        AppEvents.Report (eventName, eventParams);
    }

    public void logeventPurchaseItem(System.Object item, System.Object itemNumber, System.Object time, System.Object level)
    {
        String eventName = "PURCHASE_ITEM";
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }

        Hashtable eventParams = new Hashtable();
        eventParams.Add("Item", item);
        // Keys may contain spaces, as in "Item Number"; they are sent exactly as written.
        eventParams.Add("Item Number", itemNumber);
        eventParams.Add("Time", time);
        eventParams.Add("Level", level);

        AppEvents.Report (eventName, eventParams);
    }

    public void logeventPlayer(System.Object level, System.Object coins, System.Object pops)
    {
        String eventName = "PLAYER";
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }

        Hashtable eventParams = new Hashtable();
        eventParams.Add("Level", level);
        eventParams.Add("Coins", coins);
        eventParams.Add("POPs", pops);

        AppEvents.Report (eventName, eventParams);
    }

    public void logeventConsumeCurrency(System.Object item, System.Object time, System.Object coinUsed, System.Object popUsed)
    {
        String eventName = "CONSUME_CURRENCY";
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris logevent eventName : " + eventName);
        }

        Hashtable eventParams = new Hashtable();
        eventParams.Add("Item", item);
        eventParams.Add("Time", time);
        eventParams.Add("Coins Used", coinUsed);
        eventParams.Add("POPs Used", popUsed);

        AppEvents.Report (eventName, eventParams);
    }

    public void purchase(string pTid)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris purchase pTid : " + pTid);
        }
        // Hands the product id to the virtual store; this method returns nothing and sees no
        // purchase outcome.
        VirtualStore.Purchase (pTid);
    }

//--------------------------------------------------
// 	Facebook
//--------------------------------------------------
    public void facebookLogin() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris facebookLogin");
        }
        Facebook.Facebook.LoginForRead();
    }

    public void facebookExecuteApi() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris facebookExecuteApi : " + Facebook.Facebook.IsLoggedIn());
        }
        // When the user is not logged in, nothing is requested and nothing is logged beyond the
        // debug line.
        if (Facebook.Facebook.IsLoggedIn ()) 
		{
			List<string> permissions = new List<string> { "publish_actions" };
			// Sends a GET to "/me" with no query parameters and asks for "publish_actions". The
			// last table carries a new random GUID as "id", so each request gets a distinct
			// identifier.
			Facebook.Facebook.ExecuteApi ("/me", new Hashtable(), permissions, HttpMethod.GET, new Hashtable { { "id", System.Guid.NewGuid ().ToString () } });
		}
    }

    /// <summary>
    /// Forwards the user id to the first object found among "PatchControl", "OptionController" and
    /// "Manager", in that order, then stops. If none exists, the id is dropped. SendMessage uses
    /// its default RequireReceiver option, so a found object without a facebookAuth method causes
    /// Unity to log an error.
    /// </summary>
    public void facebookAuth(string sUserID)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris facebookAuth : " + sUserID);
        }

        GameObject go = GameObject.Find("PatchControl");
        if (go != null)
        {
            go.SendMessage("facebookAuth", sUserID);
            return;
        }

        go = GameObject.Find("OptionController");
        if (go != null)
        {
            go.SendMessage("facebookAuth", sUserID);
            return;
        }

        go = GameObject.Find("Manager");
        if (go != null)
        {
            go.SendMessage("facebookAuth", sUserID);
            return;
        }
    }

    public bool facebookIsLoggedIn()
    {
        return Facebook.Facebook.IsLoggedIn ();
    }
    
    public void facebookPost(string name, string link, string description, string picture) 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris facebookPost");
        }
        // Hashtable accepts null values, so any empty argument is still added under its key.
        Hashtable feedOptionalParams = new Hashtable();
        feedOptionalParams.Add("name", name);
        feedOptionalParams.Add("link", link);
        feedOptionalParams.Add("description", description);
        feedOptionalParams.Add("picture", picture);

        // Opens the "feed" dialog with the four optional fields and, as in facebookExecuteApi, a
        // fresh GUID as "id".
        Facebook.Facebook.ShowDialog("feed",
                               feedOptionalParams,
                               new Hashtable { { "id", System.Guid.NewGuid().ToString() } });
    }

    public void rateapp() 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris rateapp");
        }

        AppEvents.Report ("rateapp");
    }



//--------------------------------------------------
// 	Google plus Login
//--------------------------------------------------    
    public void googlePlusLogin() 
    {
        // Unlike the other actions, this one has no debug logging.
        GooglePlus.Login ();
    }

    public bool googlePlusIsLoggedIn()
    {
        return GooglePlus.IsLoggedIn ();
    }

    /// <summary>
    /// Works like facebookAuth but sends "OnGooglePlayLogin" and tries only "PatchControl", then
    /// "OptionController". There is no "Manager" fallback, and the id is dropped if neither object
    /// exists.
    /// </summary>
    public void googlePlusResult(string sUserID) 
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris googlePlusResult : " + sUserID);
        }

        GameObject go = GameObject.Find("PatchControl");
        if (go != null)
        {
            go.SendMessage("OnGooglePlayLogin", sUserID);
        }
        else 
        {
            go = GameObject.Find("OptionController");
            if (go != null)
            {
                go.SendMessage("OnGooglePlayLogin", sUserID);
            }
        }
    }
}
