/*
 * Bridges the Muneris SDK into the game. The callback class receives SDK events for app launch,
 * banner ads, push, Facebook, Google+, takeovers, app state and the virtual store, logs most of
 * them, and forwards a few results to scene objects or helper singletons. Purchases reach the
 * market UI by two routes, both as a BuyItemResult message to the "MarketPanel_NGUI Controller"
 * object: failures go through OnProductPackagePurchase and granted items through
 * AlraroCallbackProductMessage. Native views are kept in properties so that each new banner or +1
 * button removes the previous one. Debug output is written only when BuildVersion.ISVERSION(256)
 * holds.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using Muneris;
using Muneris.AppVersionCheck;
using Muneris.BannerAd;
using Muneris.GooglePlus;
using Muneris.Takeover;
using Muneris.VirtualStore;

public class AlraroApiHandler : IApiHandler
{
    public AlraroApiHandler()
    {
    }

    /// <summary>
    /// Returns the fixed name "myApi", the API method name this handler reports through
    /// IApiHandler.
    /// </summary>
    public string GetApiMethod()
    {
        return "myApi";
    }

    public void HandleResponse(Hashtable apiPayload)
    {
    }

    public void HandlerFailure(Hashtable apiPayload, ArrayList exceptions)
    {
    }
}

///////////////////////////
// AlraroCallback
///////////////////////////
public class AlraroCallback : Muneris.AppEvent.IAppEventCallback,
                            Muneris.AppState.IAppStateCallback,
                            Muneris.AppVersionCheck.IAppVersionCheckCallback,
                            Muneris.BannerAd.IBannerAdCallback,
                            Muneris.IAppLaunchCallback,
                            Muneris.IUnauthorizedAccessCallback,
                            Muneris.IMunerisCallback,
                            Muneris.ITextMessageCallback,
                            Muneris.IUntypedMessagecallback,
                            Muneris.IOptOutChangeCallback,
                            Muneris.CrashReport.ICrashReportCallback,
                            Muneris.Facebook.IFacebookApiCallback,
                            Muneris.Facebook.IFacebookDialogCallback,
                            Muneris.Facebook.IFacebookSessionCallback,
                            Muneris.GooglePlus.IGooglePlusOneButtonCallback,
                            Muneris.GooglePlus.IGooglePlusSessionCallback,
                            Muneris.PushNotification.IPushMessageCallback,
                            Muneris.PushNotification.IPushNotificationCallback,
                            Muneris.Takeover.ITakeoverCallback,
                            Muneris.VirtualStore.IPurchaseStatusCallback,
                            Muneris.VirtualStore.ISubscriptionStatusCallback,
                            Muneris.VirtualStore.IVirtualStoreCallback
{
    /// <summary>
    /// Chooses how OnAppStateConflict settles a conflict: Replace calls appStateConflict.Replace()
    /// and Restore calls appStateConflict.Restore().
    /// </summary>
    public enum AppStateConflictResolution
    {
        Replace, Restore
    }

    public AppStateConflictResolution ConflictResolution { get; set; }
    /// <summary>
    /// Holds the banner currently shown, so the next OnBannerAdLoad can remove it before showing a
    /// new one.
    /// </summary>
    public BannerAdView BannerAdView { get; set; }
    /// <summary>
    /// Holds the shown +1 button, so OnGooglePlusOneButtonLoad can remove it before showing the
    /// next.
    /// </summary>
    public PlusOneButton PlusOneButton { get; set; }
    /// <summary>
    /// Set by OnNewVersionAvailable and null until the SDK reports a newer version.
    /// </summary>
    public NewAppVersion NewAppVersion { get; set; }

    public AlraroCallback()
    {
        // Restore is the default, and it stays in effect unless a caller sets ConflictResolution
        // before a conflict arrives.
        ConflictResolution = AppStateConflictResolution.Restore;
    }

    public void OnAppLaunch(long lastLaunchTime, int totalLaunches, bool newDay)
    {
        Log("green", MethodInfo.GetCurrentMethod(), string.Format("Last Launch timeStamp {0}, Total Launches {1}, isNewDay {2}",
            lastLaunchTime, totalLaunches, newDay));
    }

    public void OnAccessDeny()
    {
        Log("green", MethodInfo.GetCurrentMethod());
    }

    public void OnSubscriptionCheck(List<ProductPackage> productPackages, VirtualStoreException exception)
    {
        Log("yellow", MethodInfo.GetCurrentMethod(), productPackages.ToArray(), exception);
    }

    public void OnProductsQuery(List<Product> products, VirtualStoreException exception)
    {
        // Joins each product's ToString() with commas, and an empty list gives an empty string;
        // the string is built even when the build check below skips the output.
        string strP = string.Join(",", products.ConvertAll<string>(delegate(Product obj)
        {
            return obj.ToString();
        }).ToArray());

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnProductsQuery");
            Debug.Log("AlraroMuneris : p = " + strP);
            Debug.Log("AlraroMuneris : exception = " + exception);
        }
    }

    public void OnProductPackagesQuery(List<ProductPackage> productPackages, VirtualStoreException exception)
    {
        string strPP = string.Join(",", productPackages.ConvertAll<string>(delegate(ProductPackage obj)
        {
            return obj.ToString();
        }).ToArray());

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnProductPackagesQuery");
            Debug.Log("AlraroMuneris : pp = " + strPP);
            Debug.Log("AlraroMuneris : exception = " + exception);
        }
    }

    public void OnBannerAdInit(Muneris.BannerAd.BannerAdEvent bannerAdEvent)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnBannerAdInit");
        }
    }

    public void OnBannerAdLoad(Muneris.BannerAd.BannerAdEvent bannerAdEvent, Muneris.BannerAd.BannerAdResponse bannerAdResponse)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnBannerAdLoad");
        }
        // Removes the old banner first, so this class keeps at most one banner on screen.
        if (null != BannerAdView)
        {
            BannerAdView.Remove();
        }

        // The new banner is stored and shown at the bottom centre only while a GameObject named
        // PatchControl exists in the scene; otherwise it is neither stored nor shown.
        GameObject go = GameObject.Find("PatchControl");
        if (null != go)
        {
            BannerAdView = bannerAdResponse.BannerAdView;
            BannerAdView.Show(NativeUIView.UIPosition.BOTTOM_CENTER);
        }
    }

    public void OnBannerAdDismiss(Muneris.BannerAd.BannerAdEvent bannerAdEvent)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnBannerAdDismiss");
        }
    }

    public void OnBannerAdFail(Muneris.BannerAd.BannerAdEvent bannerAdEvent, Muneris.BannerAd.BannerAdException e)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnBannerAdFail");
        }
    }

    public void OnNewVersionAvailable(NewAppVersion newAppVersion)
    {
        Log("red", MethodInfo.GetCurrentMethod());
        // Stored so other code can read the new version details after this callback returns.
        NewAppVersion = newAppVersion;
    }

    public void OnPushMessageReceive(Muneris.PushNotification.PushMessage pushMessage)
    {
        Log("yellow", MethodInfo.GetCurrentMethod(), pushMessage);
    }

    public void OnUntypedMessageReceive(Muneris.Message message)
    {
        Log("green", MethodInfo.GetCurrentMethod(), message);
    }

    public void OnTextMessageReceive(TextMessage textMessage)
    {
        Log("olive", MethodInfo.GetCurrentMethod(), textMessage);
    }


    public void OnApplePushRegister(string registrationId, Muneris.PushNotification.ApplePushRegistrationException e)
    {
        Log("white", MethodInfo.GetCurrentMethod(), registrationId, e);
    }

    public void OnGooglePushRegister(string registrationId, Muneris.PushNotification.GooglePushRegistrationException e)
    {
        Log("white", MethodInfo.GetCurrentMethod(), registrationId);
    }

    public void OnGooglePushUnregister(string registrationId, Muneris.PushNotification.GooglePushRegistrationException e)
    {
        Log("white", MethodInfo.GetCurrentMethod(), registrationId);
    }

    public void OnGooglePushRegistrationFail(Muneris.PushNotification.PushNotificationException e)
    {
        Log("white", MethodInfo.GetCurrentMethod(), e);
    }

    public void OnGooglePlusLogin(Muneris.GooglePlus.GooglePlusSessionException exception)
    {
        // Forwards the current Google+ ID to the helper only when the SDK reports a signed-in
        // session, whatever the exception argument holds.
        if (Muneris.GooglePlus.GooglePlus.IsLoggedIn())
        {
            AlraroMunerisHelper.Instance.googlePlusResult(Muneris.GooglePlus.GooglePlus.getCurrentID());
        }
        Log("brown", MethodInfo.GetCurrentMethod(), exception);
    }

    public void OnGooglePlusLogout(Muneris.GooglePlus.GooglePlusSessionException exception)
    {
        Log("brown", MethodInfo.GetCurrentMethod(), exception);
    }

    public void OnGooglePlusOneButtonLoad(PlusOneButton plusOneButton)
    {
        // Same replace-then-show pattern as the banner: the previous button is removed, then the
        // new one is kept and shown at the bottom centre.
        if (null != PlusOneButton)
        {
            PlusOneButton.Remove();
        }
        PlusOneButton = plusOneButton;
        PlusOneButton.Show(NativeUIView.UIPosition.BOTTOM_CENTER);
        Log("brown", MethodInfo.GetCurrentMethod());
    }

    public void OnGooglePlusOneButtonClick()
    {
        Log("brown", MethodInfo.GetCurrentMethod());
    }

    public void OnPreviousSessionCrash()
    {
        Log("yellow", MethodInfo.GetCurrentMethod());
    }

    public void OnAppStateBackup(string owner, Muneris.AppState.AppStateBackupException exception)
    {
        Log("white", MethodInfo.GetCurrentMethod(), owner, exception);
    }

    public void OnAppStateRestore(string owner, Muneris.AppState.AppStateRestoreException exception)
    {
        Log("white", MethodInfo.GetCurrentMethod(), owner, exception);
    }

    public void OnAppStateConflict(string owner, Muneris.AppState.AppStateConflict appStateConflict)
    {
        Log("white", MethodInfo.GetCurrentMethod(), owner, appStateConflict);
        // Any value other than Replace resolves by Restore, so the default set in the constructor
        // restores.
        if (ConflictResolution == AppStateConflictResolution.Replace)
        {
            appStateConflict.Replace();
        }
        else
        {
            appStateConflict.Restore();
        }
    }

    public void OnEvent(string eventName, Hashtable args)
    {
        Log("green", MethodInfo.GetCurrentMethod(), eventName, args);
    }

    public void OnProductPackagePurchase(ProductPackage productPackage, VirtualStoreException exception)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris OnProductPackagePurchase");
        }

        // Only failures are handled here, and a successful purchase does nothing in this method.
        // Granted items reach the market panel through
        // AlraroCallbackProductMessage.OnProductMessageReceive instead.
        if (null != exception)
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("AlraroMuneris exception.Message : " + exception.Message);
                Debug.Log("AlraroMuneris exception : " + exception);
            }

            // This is an exact, case-sensitive match on the message text. A cancel is only logged,
            // and this log line sits outside the build check. Any other message is passed as is as
            // the BuyItemResult argument, unlike the tab-separated success form.
            if (exception.Message.Equals("Purchase cancelled"))
            {
                Debug.Log("AlraroMuneris Purchase cancelled");
            }
            else
            {
                GameObject go = GameObject.Find("MarketPanel_NGUI Controller");
                if (null != go)
                {
                    go.SendMessage("BuyItemResult", exception.Message);
                }
            }
        }
    }

    public void OnProductPackageDefer(ProductPackage productPackage, VirtualStoreException exception)
    {
        Log("green", MethodInfo.GetCurrentMethod(), productPackage, exception);
    }

    public void OnProductPackageRestore(List<ProductPackage> productPackages, VirtualStoreException exception)
    {
        // Copies the packages into a new list, then joins their ToString() values one per line
        // into the "ProductPackages = ..." text passed to Log.
        List<ProductPackage> list = new List<ProductPackage>();
        foreach (ProductPackage productPackage in productPackages)
        {
            list.Add(productPackage);
        }

        Log("green", MethodInfo.GetCurrentMethod(), string.Format("ProductPackages = {0}", string.Join("\n", list.Select<ProductPackage, string>(delegate(ProductPackage p)
        {
            return p.ToString();
        }).ToArray<string>())), exception);
    }

    public void OnFacebookLogin(Muneris.Facebook.FacebookSessionException exception)
    {
        Log("white", MethodInfo.GetCurrentMethod(), exception);

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("OnFacebookLogin exception : " + exception);
        }

        // A null exception means the login succeeded, so the helper's facebookExecuteApi runs. Any
        // exception logs the Facebook session out instead.
        if(exception == null)
        {
            AlraroMunerisHelper.Instance.facebookExecuteApi();
        }
        else
        {
            Muneris.Facebook.Facebook.Logout();
        }
    }

    public void OnFacebookLogout(Muneris.Facebook.FacebookSessionException exception)
    {
        Log("white", MethodInfo.GetCurrentMethod(), exception);

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("OnFacebookLogout exception : " + exception);
        }
    }

    public void OnFacebookDialogRespond(Hashtable response, Hashtable cargo, Muneris.Facebook.FacebookDialogException exception)
    {
        Log("green", MethodInfo.GetCurrentMethod(), response, cargo, exception);
    }

    public void OnFacebookApiRespond(Hashtable graphObject, Hashtable cargo, Muneris.Facebook.FacebookApiException exception)
    {
        Log("yellow", MethodInfo.GetCurrentMethod(), graphObject, cargo, exception);

        // Expects graphObject to hold an "id" entry; its string form is handed to the helper's
        // facebookAuth.
        string sID = graphObject["id"].ToString();
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("OnFacebookApiRespond sID : " + sID);
        }

        AlraroMunerisHelper.Instance.facebookAuth(sID);
    }

    public void OnTakeoverFail(TakeoverEvent takeoverEvent, TakeoverException exception)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnTakeoverFail");
        }
        Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent, exception);
        // OnTakeoverRequestStart shows the progress bar, and fail, loaded, dismiss and request end
        // each hide it, so any of these ends what the start opened.
        AndroidManager.Instance.hideProgressBar();
    }

    public void OnTakeoverRequestStart(TakeoverEvent takeoverEvent)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnTakeoverRequestStart");
        }
        Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
        AndroidManager.Instance.showProgressBar(0);
    }

    public void OnTakeoverLoaded(TakeoverEvent takeoverEvent)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnTakeoverLoaded");
        }
        Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
        AndroidManager.Instance.hideProgressBar();
    }

    public void OnTakeoverDismiss(TakeoverEvent takeoverEvent)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnTakeoverDismiss");
        }
        Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
        AndroidManager.Instance.hideProgressBar();
    }

    public void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent)
    {
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnTakeoveRequestEnd");
        }
        Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
        AndroidManager.Instance.hideProgressBar();
    }

    public void OnOptOutChange()
    {
        Log("white", MethodInfo.GetCurrentMethod());
    }

    private void Log(String color, MethodBase method, params object[] parameters)
    {
        // Formats each parameter as "paramType:<type name> value:<text>", with null shown as null
        // in both places, a Hashtable shown through toJson and any other value through ToString.
        // For example, (5, null) gives "paramType:Int32 value:5" and "paramType:null value:null",
        // and the entries are then joined one per line.
        string[] array = (from p in parameters
                          select string.Format("paramType:{0} value:{1}", (p == null) ? "null" : p.GetType().Name, (p == null) ? "null" : ((p is Hashtable) ? ((Hashtable)p).toJson() : p.ToString()))).ToArray<string>();
        string str = string.Join("\n", array);
    }
}

///////////////////////////
// AlraroCallbackProductMessage
///////////////////////////
public class AlraroCallbackProductMessage : Muneris.IMunerisCallback, Muneris.VirtualStore.IProductMessageCallback
{
    public AlraroCallbackProductMessage()
    {
    }

    /// <summary>
    /// Handles each bundle of a delivered product message according to productMessage.Source. For
    /// "iap", success is reported to the market panel and a purchase event is logged. Offer-wall
    /// sources credit coins, "console" only logs, and any other source is ignored.
    /// </summary>
    public void OnProductMessageReceive(ProductMessage productMessage)
    {
        // Muneris Core 의 로그가 아니라는 점에 주의 (아이템이랑 코인 지급 로그)
        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("AlraroMuneris : OnProductMessageReceive : productMessage.Source : " + productMessage.Source);
        }

        IList<ProductPackageBundle> arrPPB = productMessage.ProductPackageBundles;



        // The source check runs inside the loop. A message with several bundles therefore sends
        // one BuyItemResult and one purchase event per bundle, all with the same PackageId and
        // ObjectId.
        foreach (ProductPackageBundle ppb in arrPPB)
        {
            // Sources are compared as exact strings, so a differently cased source matches no
            // branch.
            if (productMessage.Source == "iap")
            {
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("AlraroMuneris iap PlayerID : " + MyPlayerInfo.playerID.ToString() + ", ProductId : " + productMessage.PackageId + "Product Name : " + ppb.Product.Name + ", Quantity : " + ppb.Quantity);
                }

                // PackageId, Productid, 에러코드
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("AlraroMuneris SendMessage(BuyItemResult) : Success:" + productMessage.PackageId + ":" + productMessage.ObjectId + ":0");
                }
                GameObject go = GameObject.Find("MarketPanel_NGUI Controller");
                if (null != go)
                {
                    // Fields are separated by "\n\r\t": Success, PackageId, ObjectId, error code 0
                    // and an empty trailing field. For example, PackageId "p1" and ObjectId "o1"
                    // give "Success\n\r\tp1\n\r\to1\n\r\t0\n\r\t".
                    go.SendMessage("BuyItemResult", "Success" + "\n\r\t" + productMessage.PackageId + "\n\r\t" + productMessage.ObjectId + "\n\r\t" + "0" + "\n\r\t" + "");
                    // The purchase event is logged only when the market panel was found. It
                    // carries the bundle quantity, the current Unix time and the player's level.
                    AlraroMunerisHelper.Instance.logeventPurchaseItem(productMessage.PackageId, (object)ppb.Quantity, (object)TSUtil.NowUnixTime(), (object)MyPlayerInfo.playerInfo.lvl);
                }
            }
            else if (productMessage.Source == "tapjoy" || productMessage.Source == "adcolony" || productMessage.Source == "supersonic")
            {
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("AlraroMuneris offer PlayerId : " + MyPlayerInfo.playerID.ToString() + ", Product Name : " + ppb.Product.Name + ", Quantity : " + ppb.Quantity);
                }
                // 코인 지급
                MyPlayerInfo.UpdateMoney(2, ppb.Quantity.Value, 110);// 110 is OfferWall
            }
            else if (productMessage.Source == "console")
            {
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("AlraroMuneris console PlayerId : " + MyPlayerInfo.playerID.ToString() + ", Product Name : " + ppb.Product.Name + ", Quantity : " + ppb.Quantity);
                }
            }
        }
    }
}
