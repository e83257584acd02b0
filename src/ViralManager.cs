/*
 * Posts share messages to Facebook by VIRAL_TYPE and country, and grants rewards when a post
 * succeeds. SendViral sets the post title by country and stores the type in eType, which the
 * callbacks read later. For the USA it registers post success and failure listeners before
 * SPFacebook.Post. When not logged in for a friend invite, it initializes the SDK; the init and
 * auth callbacks then re-enter SendViral. The Hong Kong path logs in through AlraroMunerisHelper,
 * and facebookAuth posts through that helper based on eType.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ViralManager : MonoBehaviour {
    /// <summary>
    /// Found in the scene with FindObjectOfType rather than created. If none exists, it stays null
    /// and is retried on the next access, logged only in development builds.
    /// </summary>
    private static ViralManager s_instance = null;
    /// <summary>
    /// The callbacks read this field, so a new SendViral call overwrites the type an earlier
    /// pending post will be judged by.
    /// </summary>
    VIRAL_TYPE eType;
    public string text;
    public string tempName;
    public string petIconName;
    public int starPoint;
    /// <summary>
    /// Set true on a successful post; nothing in this class resets it.
    /// </summary>
    public bool sendSuccess;
    
    public static ViralManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(ViralManager)) as ViralManager;

                if (null == s_instance)
                {
                    if (BuildVersion.ISVERSION(BUILD_LOG.DEVELOPMENT)) {
                        Debug.Log("Fail to get ViralManager Instance");
                    }
                }
            }

            return s_instance;
        }
    }

    public void SendViral(VIRAL_TYPE type)
    {
    	// When offline the type becomes NONE, so the switch below does nothing and eType is stored
    	// as NONE after the warning popup.
    	if (!NetworkManager.instance.bOnline)
    	{
    		type = VIRAL_TYPE.NONE;
    		PopupManager.instance.ShowPopup(POPUP.TYPE0,
		                                StringManager.instance.GetString("WARNING"), 
		                                StringManager.instance.GetString("VIRAL_WARNING"));
    	}

		// 데이터 관리 팀장 요청으로...
		if (PatchVersion.countryType == CountryType.USA)
		{
			// Used as the post title. For countries not listed, tempName keeps its current value.
			tempName = "ZenreRa";
		} 
		else if (PatchVersion.countryType == CountryType.HONGKONG) 
		{
			tempName = "Cinderella Farm: Fairy Tale Story";
		} 
		else if (PatchVersion.countryType == CountryType.THAI) 
		{
			tempName = "ZenreRa THAI";
		}
    	
    	eType = type;
        switch (type)
        {
            case VIRAL_TYPE.NONE:
                break;
            case VIRAL_TYPE.MY_LEVEL_UP:
            	
            	if (PatchVersion.countryType == CountryType.USA) 
            	{
					// Listeners are added on every call and removed again when the post succeeds
					// or fails.
					Singletone<SPFacebook>.instance.addEventListener("post_succeeded", graphRequestDidSucceedEvent);
					Singletone<SPFacebook>.instance.addEventListener("post_failed", graphRequestDidFailEvent);
 					Singletone<SPFacebook>.instance.Post(Singletone<SPFacebook>.instance.UserId, 
 						URL_TABLE.alraro_facebook, tempName, string.Empty, 
 						StringManager.instance.GetString("VIRAL_LEVELUP3", MyPlayerInfo.playerInfo.lvl), 
 						"http://image.storystudio.example/viral/thumb_lvup.png", string.Empty, string.Empty, string.Empty);
            	} else if (PatchVersion.countryType == CountryType.HONGKONG) {
                    // No post is made here; after login, the post is made by facebookAuth using
                    // eType.
                    AlraroMunerisHelper.Instance.facebookLogin();					
				}
                break;
            case VIRAL_TYPE.PET_LEVEL_UP:
                break;
            case VIRAL_TYPE.VILLAIN_HIT:
                break;
			case VIRAL_TYPE.FRIEND_VIRAL:
				
				if (PatchVersion.countryType == CountryType.USA) {
					// Logged in: post at once. Otherwise: initialize and post after
					// authentication.
					if (Singletone<SPFacebook>.instance.IsLoggedIn) {
						Singletone<SPFacebook>.instance.addEventListener("post_succeeded", graphRequestDidSucceedEvent);
						Singletone<SPFacebook>.instance.addEventListener("post_failed", graphRequestDidFailEvent);

 						Singletone<SPFacebook>.instance.Post(Singletone<SPFacebook>.instance.UserId, 
 							AssetBundleManager.GetKakaoTalkURL(PatchVersion.marketType), tempName, string.Empty, 
 							"We invite you to a storybook land.(" + PlayerPrefs.GetString(SAVEKEY.LOGIN_ID) + ")",
 							"http://image.storystudio.example/viral/thumb_ep1.png",	string.Empty, string.Empty, string.Empty);
					} else {
						// Removing before adding keeps a single registration when this path runs
						// repeatedly.
						Singletone<SPFacebook>.instance.removeEventListener("facebook_inited", OnFacebookInit);
						Singletone<SPFacebook>.instance.removeEventListener("authentication_succeeded", OnFacebookAuth);
						Singletone<SPFacebook>.instance.addEventListener("facebook_inited", OnFacebookInit);
						Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded", OnFacebookAuth);
						Singletone<SPFacebook>.instance.Init();
					}
				} else if (PatchVersion.countryType == CountryType.HONGKONG) {
                    AlraroMunerisHelper.Instance.facebookLogin();					
				}
				break;
        }
    }

    /// <summary>
    /// Listeners are removed first so that one post result is handled only once.
    /// </summary>
    void graphRequestDidSucceedEvent()
    {
    	Singletone<SPFacebook>.instance.removeEventListener("post_succeeded", graphRequestDidSucceedEvent);
    	Singletone<SPFacebook>.instance.removeEventListener("post_failed", graphRequestDidFailEvent);
    	sendSuccess = true;
    	// Friend invites succeed silently; other types show the success panel.
    	if (eType != VIRAL_TYPE.FRIEND_VIRAL)
    	{
    		GameManager.instance.LoadPrefap("GUI/ViralSendSuccessPanel_NGUI");
    	}
    	
        switch (eType)
        {
            case VIRAL_TYPE.NONE:
                break;
            case VIRAL_TYPE.MY_LEVEL_UP:
                // Only level-up posts grant currency.
                MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.RUBY, 10, 20);
                
                break;
            case VIRAL_TYPE.PET_LEVEL_UP:
                break;
            case VIRAL_TYPE.VILLAIN_HIT:
                break;
            case VIRAL_TYPE.FRIEND_VIRAL:
                break;
        }
    }

    /// <summary>
    /// Shows the same warning as the offline case and grants nothing.
    /// </summary>
    void graphRequestDidFailEvent()
    {
		Singletone<SPFacebook>.instance.removeEventListener("post_succeeded", graphRequestDidSucceedEvent);
		Singletone<SPFacebook>.instance.removeEventListener("post_failed", graphRequestDidFailEvent);
		PopupManager.instance.ShowPopup(POPUP.TYPE0,
		                                StringManager.instance.GetString("WARNING"), 
		                                StringManager.instance.GetString("VIRAL_WARNING"));
    }

	/// <summary>
	/// If already logged in after init, login is skipped; otherwise login is requested with email
	/// and publish permissions, and authentication_succeeded then leads to OnFacebookAuth.
	/// </summary>
	void OnFacebookInit()
	{
		if (BuildVersion.ISVERSION(BUILD_LOG.DEVELOPMENT)){
			Debug.Log("OnFacebookInit >>> " + Singletone<SPFacebook>.instance.IsLoggedIn);
		}

		if (Singletone<SPFacebook>.instance.IsLoggedIn) {
			OnFacebookAuth();
		} else {
			Singletone<SPFacebook>.instance.Login("email,publish_actions");
		}
	}

	/// <summary>
	/// Removes the init and auth listeners so the flow runs once. It then repeats the friend
	/// invite, which takes the posting branch if IsLoggedIn is now true.
	/// </summary>
	void OnFacebookAuth()
	{
		if (BuildVersion.ISVERSION(BUILD_LOG.DEVELOPMENT)) {
			Debug.Log ("OnFacebookAuth");
		}

		Singletone<SPFacebook>.instance.removeEventListener("facebook_inited", OnFacebookInit);
		Singletone<SPFacebook>.instance.removeEventListener("authentication_succeeded", OnFacebookAuth);
		SendViral(VIRAL_TYPE.FRIEND_VIRAL);
	}

	/// <summary>
	/// Only the init and auth listeners are removed here, and only while the SPFacebook singleton
	/// still exists.
	/// </summary>
	void OnDestroy()
	{
		if (!Singletone<SPFacebook>.IsDestroyed) {
			Singletone<SPFacebook>.instance.removeEventListener("facebook_inited", OnFacebookInit);
			Singletone<SPFacebook>.instance.removeEventListener("authentication_succeeded", OnFacebookAuth);
		}
	}		

    /// <summary>
    /// Only MY_LEVEL_UP and FRIEND_VIRAL post; any other eType does nothing.
    /// </summary>
    void facebookAuth(string sUserID)
    {
		if (BuildVersion.ISVERSION(BUILD_LOG.DEVELOPMENT)) {
			Debug.Log ("facebookAuth >> " + sUserID);
		}

        switch (eType)
        {
            case VIRAL_TYPE.MY_LEVEL_UP:

                AlraroMunerisHelper.Instance.facebookPost(tempName, AssetBundleManager.GetKakaoTalkURL(PatchVersion.marketType),
                                              StringManager.instance.GetString("VIRAL_LEVELUP3", MyPlayerInfo.playerInfo.lvl),
                                              "http://image.storystudio.example/viral/thumb_lvup.png");
                break;
            case VIRAL_TYPE.FRIEND_VIRAL:
                AlraroMunerisHelper.Instance.facebookPost(tempName, AssetBundleManager.GetKakaoTalkURL(PatchVersion.marketType),
                                              "We invite you to a storybook land.(" + PlayerPrefs.GetString(SAVEKEY.LOGIN_ID) + ")",
                                              "http://image.storystudio.example/viral/thumb_lvup.png");
                break;
        }
    }

}
