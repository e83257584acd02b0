/*
 * Runs an NGUI options screen. On start it shows only the main contents panel, fills captions from
 * the string table, and restores the sound, music, notification, tooltip and language settings
 * from PlayerPrefs. Toggle handlers write each setting back to both PlayerPrefs and GameManager.
 * Account actions (login check, profile update, account deletion) run as coroutines that post
 * UTF-8 JSON with MD5 checksum headers, wait up to ten seconds, and branch on the server's result
 * code. Guest players in the USA build also get Google Play and Facebook listeners; their
 * callbacks derive an ID and hashed password and send them through the same profile-update
 * request.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using Newtonsoft.Json;

/// <summary>
/// The sub-panel GameObjects, labels and toggle arrays are assigned in the inspector. Many captions
/// are then found by child name with FindChild, so renaming a child in the scene makes that lookup
/// return null and the GetComponent call after it throw.
/// </summary>
public class OptionScript_NGUI : MonoBehaviour
{
    public UIPanel optionPanel;

    /// <summary>
    /// Set once in Start from the shown version, the country name and the player ID, with no
    /// separator between version and country.
    /// </summary>
    public UILabel version;
    /// <summary>
    /// Receives the saved login ID when SetInfoPanel finds one.
    /// </summary>
    public UILabel infoID;

    public GameObject OptionContents;
    public GameObject AnotherLogin;
    public GameObject GameInfo;
    public GameObject RecommendFriend;
    public GameObject HelpInfo;
    public GameObject GameInfoForMuneris;

    /// <summary>
    /// SelectRecommend sends this text only when it is non-empty, differs from the STR014 string
    /// and no friend ID has been saved yet. UpdateProfileReq clears it in one of its success
    /// branches.
    /// </summary>
    public UILabel recommendID;

    public enum SNSTYPE
    {
        ST_NONE = -1,
        ST_UID = 1,
        ST_PID = 11,
        ST_NICKNAME = 12,
        ST_PHONE = 21,
        ST_EMAIL = 22,
        ST_GCM_TOKEN = 23,
        ST_APNS_TOKEN = 24,
        ST_FACEBOOK = 101,
        ST_TWITTER = 102
    }


    /// <summary>
    /// SetLanguage indexes this by LANGUAGE value minus one, so every language passed there must
    /// have a value from 1 to the array length.
    /// </summary>
    public GameObject[] languageToggleBtn = new GameObject[4];
    /// <summary>
    /// The handlers fix the slot order: 0 sound, 1 music, 2 notification, 3 tooltip.
    /// </summary>
    public GameObject[] optionToggleBtn = new GameObject[4];
    /// <summary>
    /// Slot 0 is shown when no login ID is saved and slot 1 when one is.
    /// </summary>
    public GameObject[] infoPanel = new GameObject[2];
    /// <summary>
    /// Slot 0 holds the ID and slot 1 the password that LoginCheckReq stores after a successful
    /// check.
    /// </summary>
    public UILabel[] tfInfo = new UILabel[2];

    /// <summary>
    /// SelectRecommend sets this before starting UpdateProfileReq, and it is cleared once that
    /// request stops waiting, so repeated taps during the wait send nothing.
    /// </summary>
    bool bSelectRecommend;

    /// <summary>
    /// Latches after the first Facebook authentication this component handles. OnFacebookAuth and
    /// facebookAuth share it, so between them they send at most one profile update for the
    /// component's lifetime.
    /// </summary>
    bool bFacebookLogin = false;

    void Awake()
    {
        // Refreshes loginMode before it is read below.
        AndroidManager.Instance.SetLoginModeCheck();

        if (AndroidManager.Instance.loginMode == AndroidManager.LoginMode.Guest)
        {
            // Guests can tap the account-link button. For players already signed in another way
            // its collider is disabled, so it ignores taps.
            OptionContents.transform.FindChild("Button (ID2)").GetComponent<BoxCollider>().enabled = true;

            if (PatchVersion.countryType == CountryType.USA)
            {
                // Social-login listeners are registered only for guests in the USA country build;
                // OnDestroy removes them.
                RegisterInit();
            }
        }
        else
        {
            OptionContents.transform.FindChild("Button (ID2)").GetComponent<BoxCollider>().enabled = false;
        }
    }

    void Start()
    {
        GameManager.ConvertUIResolutionNGUI( optionPanel , Variable.GetVector3( 0.0f , 0.0f , 2300.0f ) );

        // Start always opens on the main contents with every sub-panel hidden, whatever their
        // saved state in the scene.
        OptionContents.SetActive(true);
        AnotherLogin.SetActive(false);
        GameInfo.SetActive(false);
        RecommendFriend.SetActive(false);
        HelpInfo.SetActive(false);
        GameInfoForMuneris.SetActive(false);

        version.text = "Ver." + AssetBundleManager.GetShowVersion() + AssetBundleManager.GetCountryName(PatchVersion.countryType) + "   PID : " + MyPlayerInfo.playerID;

        // A saved language takes priority. When none is saved, GameManager.tempLanguage is used,
        // and SetLanguage then writes it to PlayerPrefs.
        SetLanguage((LANGUAGE)PlayerPrefs.GetInt(SAVEKEY.LANGUAGE_TYPE, (int)GameManager.tempLanguage));

        // A missing key reads as 0, so a setting that was never saved shows as off; any non-zero
        // value shows as on.
        if (PlayerPrefs.GetInt(SAVEKEY.SOUND) == 0)
            optionToggleBtn[0].GetComponent<UIToggle>().value = false;
        else
            optionToggleBtn[0].GetComponent<UIToggle>().value = true;

        if (PlayerPrefs.GetInt(SAVEKEY.MUSIC) == 0)
            optionToggleBtn[1].GetComponent<UIToggle>().value = false;
        else
            optionToggleBtn[1].GetComponent<UIToggle>().value = true;

        if (PlayerPrefs.GetInt(SAVEKEY.NOTIFICATION) == 0)
            optionToggleBtn[2].GetComponent<UIToggle>().value = false;
        else
            optionToggleBtn[2].GetComponent<UIToggle>().value = true;

        if (PlayerPrefs.GetInt(SAVEKEY.TOOLTIP) == 0)
            optionToggleBtn[3].GetComponent<UIToggle>().value = false;
        else
            optionToggleBtn[3].GetComponent<UIToggle>().value = true;

        SetInfoPanel();

        InitStandardText();
    }

    /// <summary>
    /// Sets every fixed caption on the main, recommend, game-info, another-login and second
    /// game-info panels from StringManager keys; "FAQ" is hard-coded. Each lookup assumes the named
    /// child exists under its panel.
    /// </summary>
    void InitStandardText()
    {
        UILabel pLabel = null;
        pLabel = OptionContents.transform.FindChild("RewardType0").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OptionTitle");

        pLabel = OptionContents.transform.FindChild("Label (ID)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR1");

        pLabel = infoPanel[1].transform.FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("INFOCHANGE_STR1");

        pLabel = OptionContents.transform.FindChild("Button (ID)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR2");

        pLabel = OptionContents.transform.FindChild("Label (LANG)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR3");

        pLabel = OptionContents.transform.FindChild("Label (SET)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR4");

        pLabel = OptionContents.transform.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR5");

        pLabel = OptionContents.transform.FindChild("Button (Credits)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR6");

        pLabel = OptionContents.transform.FindChild("Button (ID2)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR13");

        pLabel = RecommendFriend.transform.FindChild("Label (RF1)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR2");

        pLabel = RecommendFriend.transform.FindChild("Label (RF2)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("INFOCHANGE_STR3");
        pLabel = RecommendFriend.transform.FindChild("Label (RF3)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR8");

        pLabel = RecommendFriend.transform.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR2");

        pLabel = RecommendFriend.transform.FindChild("ID_Input").FindChild("Label").GetComponent<UILabel>();
        // The input label shows a recommender ID saved by an earlier successful update, or
        // otherwise a prompt string.
        if (PlayerPrefs.HasKey(SAVEKEY.FRIEND_ID))
        {
            pLabel.text = PlayerPrefs.GetString(SAVEKEY.FRIEND_ID);
        }
        else
        {
            pLabel.text = StringManager.instance.GetString("RECOMMEND_FRIEND_STR");
        }

        pLabel = GameInfo.transform.FindChild("Label (Title)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR5");

        pLabel = GameInfo.transform.FindChild("Label (TEL)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR9");

        pLabel = GameInfo.transform.FindChild("Label (Email)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR10");

        pLabel = GameInfo.transform.FindChild("Button (FAQ)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = "FAQ";

        pLabel = GameInfo.transform.FindChild("Button (EmailQ)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR11");

        pLabel = GameInfo.transform.FindChild("Button (Coupon)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_CONTACT2");

        pLabel = GameInfo.transform.FindChild("Button (Delete)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR12");

        pLabel = AnotherLogin.transform.FindChild("Label(Title)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR13");

        pLabel = AnotherLogin.transform.FindChild("Label(Exp)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR14");

        pLabel = GameInfoForMuneris.transform.FindChild("Label (Title)").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR5");

        pLabel = GameInfoForMuneris.transform.FindChild("Button (FAQ)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = "FAQ";

        pLabel = GameInfoForMuneris.transform.FindChild("Button (Coupon)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_CONTACT2");

        pLabel = GameInfoForMuneris.transform.FindChild("Button (Delete)").FindChild("Label").GetComponent<UILabel>();
        pLabel.text = StringManager.instance.GetString("OPTION_STR12");
	}

    /// <summary>
    /// Used as the popup OK callback after account deletion succeeds.
    /// </summary>
    void GameQuit()
    {
        AndroidManager.Instance.quit();
    }

    void SelectCredits()
    {
        UIManagerScript.instance.ShowPanel(UI_PANEL.CREDIT_PANEL);
    }

    void SelectClose()
    {
        UIManagerScript.instance.HidePanel(UI_PANEL.OPTION_PANEL);
    }

    void SelectPopupShow(int index)
    {
    }

    /// <summary>
    /// Opens the terms flow first, then hides the sub-panels and asks UIManagerScript to hide this
    /// option panel.
    /// </summary>
    void SelectInfoChange()
    {
        MyPlayerInfo.TermsAndConditions();

        AllPanelClose();
        SelectClose();
    }

    /// <summary>
    /// Reads the toggle's current value, so it must be wired as the music toggle's change callback.
    /// Turning music on looks up the BGM from the current world's table row through SceneManager's
    /// worldManager, so a world must already be set.
    /// </summary>
    public void SelectOnOffMusic()
    {
        if (optionToggleBtn[1].GetComponent<UIToggle>().value == false)
        {
            PlayerPrefs.SetInt(SAVEKEY.MUSIC, 0);
            GameManager.instance.music = 0;
            GameManager.instance.StopBGM();
        }
        else
        {
            PlayerPrefs.SetInt(SAVEKEY.MUSIC, 1);
            GameManager.instance.music = 1;
            T_World pTWorld = DataEnum.GetData((WorldType)SceneManager.instance.worldManager.enumWorld);
            GameManager.instance.PlayBGM(pTWorld.BGM_Sound);
        }
    }

    /// <summary>
    /// Besides storing the flag, this sets NGUI's global sound volume to 0 or 1, which NGUITools
    /// uses for UI sounds.
    /// </summary>
    public void SelectOnOffSound()
    {
        if (optionToggleBtn[0].GetComponent<UIToggle>().value == false)
        {
            PlayerPrefs.SetInt(SAVEKEY.SOUND, 0);
            GameManager.instance.sound = 0;
            NGUITools.soundVolume = 0.0f;
        }
        else
        {
            PlayerPrefs.SetInt(SAVEKEY.SOUND, 1);
            GameManager.instance.sound = 1;
            NGUITools.soundVolume = 1.0f;
        }
    }

    /// <summary>
    /// Only stores the flag in PlayerPrefs and GameManager; nothing here schedules or cancels
    /// notifications.
    /// </summary>
    public void SelectOnOffNotification()
    {
        if (optionToggleBtn[2].GetComponent<UIToggle>().value == false)
        {
            PlayerPrefs.SetInt(SAVEKEY.NOTIFICATION, 0);
            GameManager.instance.notification = 0;
        }
        else
        {
            PlayerPrefs.SetInt(SAVEKEY.NOTIFICATION, 1);
            GameManager.instance.notification = 1;
        }
    }

    /// <summary>
    /// Only stores the flag in PlayerPrefs and GameManager.
    /// </summary>
    public void SelectOnOffToolTip()
    {

        if (optionToggleBtn[3].GetComponent<UIToggle>().value == false)
        {
            PlayerPrefs.SetInt(SAVEKEY.TOOLTIP, 0);
            GameManager.instance.tooltip = 0;
        }
        else
        {
            PlayerPrefs.SetInt(SAVEKEY.TOOLTIP, 1);
            GameManager.instance.tooltip = 1;
        }
    }

    /// <summary>
    /// Chooses between the two info panels based only on whether a login ID key exists in
    /// PlayerPrefs, so call it again after that key is set or deleted.
    /// </summary>
    void SetInfoPanel()
    {
        if (PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID))
        {
            infoPanel[0].gameObject.SetActive(false);
            infoPanel[1].gameObject.SetActive(true);
            infoID.text = PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
        }
        else
        {
            infoPanel[0].gameObject.SetActive(true);
            infoPanel[1].gameObject.SetActive(false);
        }
    }

    void SetText()
    {
    }

    void GameInfoUI()
    {
        GameInfoForMuneris.SetActive(!GameInfoForMuneris.activeSelf);
    }

    /// <summary>
    /// Flips visibility each call. UpdateProfileReq also calls it after saving a new ID, so the
    /// panel's state then depends on whether it was open.
    /// </summary>
    void AnotherLoginUI()
    {
        AnotherLogin.SetActive(!AnotherLogin.activeSelf);
    }

    void GameInfoUIForMuneris()
    {
        GameInfoForMuneris.SetActive(!GameInfoForMuneris.activeSelf);
    }

    void MunerisCustomerSupport()
    {
        AlraroMunerisHelper.Instance.customersupport();
    }

    void MunerisMoreGames()
    {
        AlraroMunerisHelper.Instance.moreapps();
    }

    /// <summary>
    /// Hides the main contents and three sub-panels; RecommendFriend and HelpInfo keep their state.
    /// </summary>
    void AllPanelClose()
    {
        OptionContents.SetActive(false);
        AnotherLogin.SetActive(false);
        GameInfo.SetActive(false);
        GameInfoForMuneris.SetActive(false);
    }

    /// <summary>
    /// Only TAIWAN opens a separate FAQ address. KOREAN, ENGLISH and every other language open the
    /// same one.
    /// </summary>
    void SelectGameFAQ()
    {
        switch (GameManager.currentLanguage)
        {
            case LANGUAGE.KOREAN:
                Application.OpenURL(URL_TABLE.alraro_faq);
                break;
            case LANGUAGE.ENGLISH:
                Application.OpenURL(URL_TABLE.alraro_faq);
                break;
            case LANGUAGE.TAIWAN:
                Application.OpenURL(URL_TABLE.alraro_faq_taiwan);
                break;
            default:
                Application.OpenURL(URL_TABLE.alraro_faq);
                break;
        }
    }

    void SelectGameContact()
    {
        AndroidManager.Instance.SendMailContact();
    }

    void SelectCouponUse()
    {
        UIManagerScript.instance.ShowPanel(UI_PANEL.COUPON_PANEL, false);    
    }

    /// <summary>
    /// The deletion request is attached to the popup's first-button event, so it starts only when
    /// that button is pressed.
    /// </summary>
    void SelectDeleteAccount()
    {
        PopupManager.instance.ShowPopup(POPUP.TYPE1,
                                        StringManager.instance.GetString("WARNING"),
                                        StringManager.instance.GetString("DELETE_ACCOUNT_MSG"),
                                        StringManager.instance.GetString("POPUP_OK"),
                                        StringManager.instance.GetString("POPUP_NO"));
        PopupManager.instance.SelectPopupButton0Event += new System.Action(SelectDeleteAccountOK);
    }

    void SelectDeleteAccountOK()
    {
        // Started by name, so StopCoroutine with the same string can cancel it.
        StartCoroutine("RemoveAccountReqCor");
    }

    /// <summary>
    /// Posts the account-removal request and handles the reply. The network indicator shown first
    /// is hidden here only on the timeout and transport-error paths.
    /// </summary>
    IEnumerator RemoveAccountReqCor()
    {
        PopupManager.instance.ShowNetWork();

        // The request body is the JSON serialization of an empty string.
        string sParsingString = JsonConvert.SerializeObject(string.Empty);

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + sParsingString);
        }

        Encoding encoding = Encoding.UTF8;
        byte[] sendData = encoding.GetBytes(sParsingString);
        // Must run before the WWW is built, because the headers it fills are passed to the
        // constructor.
        WWWManager.instance.SetMD5ChecksumHeaders(sendData);
        WWW removeAccountReq = new WWW(URL_TABLE.removeaccount, sendData, WWWManager.instance.headers);

        // Polls once per frame and adds the real frame time, so at 60 fps the 10-second limit is
        // reached after about 600 frames. The loop ends earlier if the request finishes or reports
        // an error.
        float fDelayTime = 0F;
        while (removeAccountReq.isDone == false && removeAccountReq.error == null && fDelayTime < 10.0f)
        {
            fDelayTime += Time.deltaTime;
            yield return null;
        }

        // No error and under 10 seconds means the response arrived. No error at 10 seconds or more
        // means the time limit ended the wait.
        if (removeAccountReq.error == null)
        {
            if (fDelayTime < 10.0f)
            {
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + removeAccountReq.text);
                }

                // The reply is parsed before the checksum test, but its result is acted on only
                // when the response checksum header matches.
                JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(RES_BASE));
				RES_BASE res = ( RES_BASE ) serializer.Deserialize(removeAccountReq.text);

                if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(removeAccountReq))
                {
                    if (res.result == 0)
                    {
                        // On success the stored last player ID is reset to 0 and the saved login
                        // ID and password are removed.
                        string query = "UPDATE info SET LastPlayerID = ?";
                        LocalDB.instance.dbManager.Execute(query, 0);
                        PlayerPrefs.DeleteKey(SAVEKEY.LOGIN_ID);
                        PlayerPrefs.DeleteKey(SAVEKEY.PASSWORD);

                        PopupManager.instance.ShowPopup(POPUP.TYPE0,
                                                        StringManager.instance.GetString("WARNING"),
                                                        StringManager.instance.GetString("DELETE_ACCOUNT"));
                        // OK on this confirmation quits the app.
                        PopupManager.instance.SelectPopupButton0Event += new System.Action(GameQuit);
                    }
                    else if (res.result == 1) // 패킷 버전이 맞지 않음
                    {
                        PopupManager.instance.ShowPopup(4);
                    }
                    else if (res.result == 3) // 세션타임아웃
                    {
                        PopupManager.instance.ShowPopup(5);
                    }
                    else
                    {
                        PopupManager.instance.ShowErrorPopup(res.result);
                        if (BuildVersion.ISVERSION(256))
                        {
                            Debug.Log("ALRARO === " + "[E]Error : GameServerError" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
                        }
                    }
                }
            }
            else
            {
                PopupManager.instance.HideNetWork();
                PopupManager.instance.ShowPopup(6);
                NetworkManager.instance.SetTimeOutError("ALRARO === " + "[E]Error : TIMEOUT" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                // Yielding a WWW waits until it completes, so the coroutine stays alive until the
                // late response arrives and then ends without using it.
                yield return removeAccountReq;
            }
        }
        else
        {
            PopupManager.instance.HideNetWork();
            NetworkManager.instance.setOnline(false);
            // The player is marked offline, and popup 7 shows the transport error text.
            PopupManager.instance.ShowPopup(7, removeAccountReq.error);
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO === " + "[E]Error : www.error" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + removeAccountReq.error);
            }
        }
    }

    /// <summary>
    /// Clears every language toggle, then checks the one at value minus one; a value of 2 would
    /// check languageToggleBtn[1]. It then saves the choice, sets GameManager.currentLanguage and
    /// rebuilds the main game menu panel, so the call from Start also refreshes that menu.
    /// </summary>
    void SetLanguage(LANGUAGE eLanguage)
    {
        int language = (int)eLanguage;
        int buttonCount = languageToggleBtn.Length;
        for (int i = 0; i < buttonCount; ++i)
        {
            languageToggleBtn[i].GetComponent<UIToggle>().value = false;
        }

        languageToggleBtn[language - 1].GetComponent<UIToggle>().value = true;

        PlayerPrefs.SetInt(SAVEKEY.LANGUAGE_TYPE, language);
        GameManager.currentLanguage = eLanguage;
        SetText();
        MainUIScript_NGUI.instance.InitGameMenuPanel();
    }

    /// <summary>
    /// Button entry points; each passes a fixed LANGUAGE to SetLanguage.
    /// </summary>
    public void Set_KOR()
    {
        SetLanguage(LANGUAGE.KOREAN);
    }

    public void Set_USA()
    {
        SetLanguage(LANGUAGE.ENGLISH);
    }

    public void Set_CHA()
    {
        SetLanguage(LANGUAGE.TAIWAN);
    }

    public void Set_JPN()
    {
        SetLanguage(LANGUAGE.NULL);
    }

    void SelectLogin()
    {
    }

    /// <summary>
    /// Sends a login check with the given request. On result 0 it records the returned player ID as
    /// the last player, saves the ID and password from tfInfo, and shows a popup whose OK quits the
    /// app. The cleanup at the end runs after every branch, disposing the request and clearing
    /// NetworkManager's timeout flag.
    /// </summary>
    IEnumerator LoginCheckReq(LOGINCHECK_REQ req)
    {
        string sParsingString = JsonConvert.SerializeObject(req);

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send");
        }

        Encoding encoding = Encoding.UTF8;
        byte[] sendData = encoding.GetBytes(sParsingString);
        WWWManager.instance.SetMD5ChecksumHeaders(sendData);
        WWW logincheckreq = new WWW(URL_TABLE.logincheck, sendData, WWWManager.instance.headers);

        float fDelayTime = 0F;
        while (logincheckreq.isDone == false && logincheckreq.error == null && fDelayTime < 10.0f)
        {
            fDelayTime += Time.deltaTime;
            yield return null;
        }

        if (logincheckreq.error == null)
        {
            if (fDelayTime < 10.0f)
            {
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + logincheckreq.text);
                }

                JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(LOGINCHECK_RES));
                LOGINCHECK_RES res = (LOGINCHECK_RES)serializer.Deserialize(logincheckreq.text);

                if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(logincheckreq))
                {
                    if (res.result == 0)
                    {
                        string query = "UPDATE info SET LastPlayerID = ?";
                        // int.Parse throws on a non-numeric playerID, which ends the coroutine
                        // before the prefs are written and before cleanup.
                        LocalDB.instance.dbManager.Execute(query, LocalDB.instance.SecureInt(int.Parse(res.playerID)));
                        // What is saved is the current text of the input labels, not the fields
                        // the request carried.
                        PlayerPrefs.SetString(SAVEKEY.LOGIN_ID, tfInfo[0].text);
                        PlayerPrefs.SetString(SAVEKEY.PASSWORD, tfInfo[1].text);
                        PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR078"));
                        PopupManager.instance.SelectPopupButton0Event += new System.Action(LoginCheckSuccessOKClick);
                    }
                    else if (res.result == 1) // 패킷 버전이 맞지 않음
                    {
                        PopupManager.instance.ShowPopup(4);
                    }
                    else if (res.result == 3) // 세션타임아웃
                    {
                        PopupManager.instance.ShowPopup(5);
                    }
                    else if (res.result == 1001) // ID 또는 PASSWORD 입력 오류
                    {
                        PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR079"));
                    }
                    else
                    {
                        PopupManager.instance.ShowErrorPopup(res.result);
                        if (BuildVersion.ISVERSION(256))
                        {
                            Debug.Log("ALRARO === " + "[E]Error : GameServerError" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
                        }
                    }
                }
            }
            else
            {
                NetworkManager.instance.SetTimeOutError("ALRARO === " + "[E]Error : TIMEOUT" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                yield return logincheckreq;
            }
        }
        else
        {
            NetworkManager.instance.setOnline(false);
            PopupManager.instance.ShowPopup(7, logincheckreq.error);
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO === " + "[E]Error : www.error" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + logincheckreq.error);
                // Logs every response header by advancing the enumerator once per counted entry.
                var enumer = logincheckreq.responseHeaders.GetEnumerator();
                for (int i = 0; i < logincheckreq.responseHeaders.Count; i++)
                {
                    enumer.MoveNext();
                    Debug.Log("ALRARO === " + "Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
                }
            }
        }

        logincheckreq.Dispose();
        logincheckreq = null;
        NetworkManager.instance.bTimeoutCheck = false;
    }

    void LoginCheckSuccessOKClick()
    {
        AndroidManager.Instance.quit();
    }

    void RecommendIDUI()
    {
        RecommendFriend.SetActive(!RecommendFriend.activeSelf);
    }

    /// <summary>
    /// Builds a profile update in which only the recommender ID can be set; all other fields are
    /// sent empty.
    /// </summary>
    void SelectRecommend()
    {
        if (bSelectRecommend)
        {
            return;
        }

        UPDATEPROFILE_REQ req = new UPDATEPROFILE_REQ();
        req.newID = string.Empty;
        req.newpwd = string.Empty;
        req.email = string.Empty;
        req.phoneno = string.Empty;
        req.recommendID = string.Empty;
        // For example, "ABC" with no saved FRIEND_ID is sent. The same text after a FRIEND_ID has
        // been saved is not, and the request still goes out with an empty recommender ID.
        if (recommendID.text.Length != 0
            && !recommendID.text.Equals(DB.instance.GetString("STR014"))
            && !PlayerPrefs.HasKey(SAVEKEY.FRIEND_ID))
        {
            req.recommendID = recommendID.text;
        }

        // The flag is set just before the coroutine starts. StartCoroutine runs the coroutine at
        // once up to its first yield.
        bSelectRecommend = true;
        StartCoroutine("UpdateProfileReq", req);
    }

    /// <summary>
    /// Shared by the recommend button and the social-login path through MyInfoChange. On result 0,
    /// each non-empty reply field is saved: the recommender ID to FRIEND_ID, the new ID to
    /// LOGIN_ID, and the new password and phone number to their keys. The SNS coupon quest progress
    /// is then checked.
    /// </summary>
    IEnumerator UpdateProfileReq(UPDATEPROFILE_REQ updateProfileReq)
    {
        string sParsingString = JsonConvert.SerializeObject(updateProfileReq);

        if (BuildVersion.ISVERSION(256))
        {
            Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send");
        }

        Encoding encoding = Encoding.UTF8;
        byte[] sendData = encoding.GetBytes(sParsingString);
        WWWManager.instance.SetMD5ChecksumHeaders(sendData);
        WWW updateProfileReqURL = new WWW(URL_TABLE.updateprofile, sendData, WWWManager.instance.headers);

        float fDelayTime = 0F;
        while (updateProfileReqURL.isDone == false && updateProfileReqURL.error == null && fDelayTime < 10.0f)
        {
            fDelayTime += Time.deltaTime;
            yield return null;
        }
        // Cleared right after the wait and before any result handling, so SelectRecommend is
        // unblocked on every path, including timeouts and transport errors.
        bSelectRecommend = false;
        if (updateProfileReqURL.error == null)
        {
            if (fDelayTime < 10.0f)
            {
                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive");
                }

                JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(UPDATEPROFILE_RES));
                UPDATEPROFILE_RES res = (UPDATEPROFILE_RES)serializer.Deserialize(updateProfileReqURL.text);

                if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(updateProfileReqURL))
                {
                    if (res.result == 0)
                    {
                        // A returned recommender ID adds INFOCHANGE_STR to the notice. Without
                        // one, a guest with no saved login ID also has the input cleared; anyone
                        // else just gets the notice.
                        if (res.recommendID != null && res.recommendID.Length != 0)
                        {
                            PlayerPrefs.SetString(SAVEKEY.FRIEND_ID, res.recommendID);
                            PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), StringManager.instance.GetString("STR068") + StringManager.instance.GetString("INFOCHANGE_STR"));
                        }
                        else if (!PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID))
                        {
                            recommendID.text = string.Empty;
                            PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR068"));
                        }
                        else
                        {
                            PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR068"));
                        }

                        if (res.newID != null && res.newID.Length != 0)
                        {
                            PlayerPrefs.SetString(SAVEKEY.LOGIN_ID, res.newID);
                            AnotherLoginUI();

                            // Must follow the LOGIN_ID write so it switches to the logged-in panel
                            // and shows the new ID.
                            SetInfoPanel();
                        }

                        if (res.newpwd != null && res.newpwd.Length != 0)
                        {
                            PlayerPrefs.SetString(SAVEKEY.PASSWORD, res.newpwd);
                        }

						if (res.phoneno != null && res.phoneno.Length != 0)
						{
							PlayerPrefs.SetString(SAVEKEY.PHONE_NUMBER, res.phoneno);
						}

						MainUIScript_NGUI.instance.CheckQuestProgress( (int)EmQUEST_GOALTYPE.SNS_COUPON );
                    }
                    else if (res.result == 1) // 패킷 버전이 맞지 않음
                    {
                        PopupManager.instance.ShowPopup(4);
                    }
                    else if (res.result == 3) // 세션타임아웃
                    {
                        PopupManager.instance.ShowPopup(5);
                    }
                    else if (res.result == 1001) // ID 또는 PASSWORD 입력 오류
                    {
                        PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR065"));
                    }
                    else if (res.result == 1203) // 이미 존재하는 ID 입니다.
                    {
                        PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR099"));
                    }
                    else if (res.result == 1009) // 존재하지 않는 추천인ID
                    {
                        PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR100"));
                    }
                    else
                    {
                        PopupManager.instance.ShowErrorPopup(res.result);
                        if (BuildVersion.ISVERSION(256))
                        {
                            Debug.Log("ALRARO === " + "[E]Error : GameServerError" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
                        }
                    }

                    // After any checksum-valid reply, successful or not, the login mode is re-read
                    // and the account-link button is enabled only for guests, as in Awake.
                    AndroidManager.Instance.SetLoginModeCheck();

                    if (AndroidManager.Instance.loginMode == AndroidManager.LoginMode.Guest)
                    {
                        OptionContents.transform.FindChild("Button (ID2)").GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        OptionContents.transform.FindChild("Button (ID2)").GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
            else
            {
                NetworkManager.instance.SetTimeOutError("ALRARO === " + "[E]Error : TIMEOUT" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                // Waits for the late response to finish before the cleanup below disposes it.
                yield return updateProfileReqURL;
            }
        }
        else
        {
            NetworkManager.instance.setOnline(false);
            PopupManager.instance.ShowPopup(7, updateProfileReqURL.error);
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO === " + "[E]Error : www.error" + "[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + updateProfileReqURL.error);
                var enumer = updateProfileReqURL.responseHeaders.GetEnumerator();
                for (int i = 0; i < updateProfileReqURL.responseHeaders.Count; i++)
                {
                    enumer.MoveNext();
                    Debug.Log("ALRARO === " + "Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
                }
            }
        }

        updateProfileReqURL.Dispose();
        updateProfileReqURL = null;
        NetworkManager.instance.bTimeoutCheck = false;
    }

    void HelpInfoUI()
    {
        PopupManager.instance.ShowPopup(POPUP.TYPE0,
                                        StringManager.instance.GetString("POPUP_CONFIRM"),
                                        StringManager.instance.GetString("COMING_SOON"));
    }

    void HelpPageButton()
    {
        
    }

    /// <summary>
    /// Branches on the tapped button's GameObject name, so the scene buttons must be named exactly
    /// Button_Facebook and Button_Google. In the HONGKONG build, Facebook goes through
    /// AlraroMunerisHelper. Elsewhere SPFacebook.Init is called, and its facebook_inited event,
    /// registered in RegisterInit, continues in OnFacebookInit.
    /// </summary>
    void SelectRegister(GameObject pGO)
    {
        if (pGO.name == "Button_Facebook")
        {
            if (PatchVersion.countryType == CountryType.HONGKONG)
            {
                AlraroMunerisHelper.Instance.logevent("BUTTON_FACEBOOK_LOGIN");
                AlraroMunerisHelper.Instance.facebookLogin();
            }
            else
            {
                Singletone<SPFacebook>.instance.Init();
            }
        }
        else if (pGO.name == "Button_Google")
        {
            // In HONGKONG both the helper's Google login and the Google Play connection below run;
            // elsewhere only the connection runs, and its player_connected listener leads to
            // OnPlayerConnected.
            if (PatchVersion.countryType == CountryType.HONGKONG)
            {
                AlraroMunerisHelper.Instance.googlePlusLogin();
            }

            if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
            {
                Singletone<GooglePlayConnection>.instance.connect();
            }
        }
    }

    /// <summary>
    /// Google Play chain: player_connected calls OnPlayerConnected, which loads the player;
    /// player_loaded then calls OnPlayerInfoLoaded, which calls OnGooglePlayLogin. Facebook chain:
    /// facebook_inited calls OnFacebookInit, which leads to OnFacebookAuth. The listeners sit on
    /// singletons, so OnDestroy must remove them.
    /// </summary>
    void RegisterInit()
    {
        // Google Play
        Singletone<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
        Singletone<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
        Singletone<GooglePlayManager>.instance.addEventListener("player_loaded", OnPlayerInfoLoaded);
        Singletone<GooglePlayConnection>.instance.start(1);

        // Facebook
        Singletone<SPFacebook>.instance.clearEvents();
        // clearEvents first drops every listener already on the Facebook singleton, including any
        // added elsewhere.
        Singletone<SPFacebook>.instance.addEventListener("facebook_inited", OnFacebookInit);
        Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded", OnFacebookAuth);
    }

    void OnPlayerDisconnected()
    {
    }

    void OnPlayerConnected()
    {
        Singletone<GooglePlayManager>.instance.loadPlayer();
    }

    /// <summary>
    /// On failure this only logs the message; no profile update is sent.
    /// </summary>
    void OnPlayerInfoLoaded(CEvent e)
    {
        GooglePlayResult gpResult = e.data as GooglePlayResult;
        if (gpResult.isSuccess)
        {
            OnGooglePlayLogin(Singletone<GooglePlayManager>.instance.player.id);
        }
        else
        {
            Debug.LogError("@@OnPlayerInfoLoaded error: " + gpResult.message);
        }
    }

    void OnGooglePlayLogin(string playerID)
    {
        AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Google;

        AndroidManager.Instance.sLoginID = playerID + "@gg";
        AndroidManager.Instance.sPWD = AndroidManager.Instance.GetMD5Hash(AndroidManager.Instance.sLoginID);

        MyInfoChange();
    }

    /// <summary>
    /// If already logged in, this skips the login dialog and goes straight to OnFacebookAuth.
    /// Otherwise it requests email and publish_actions permissions and relies on
    /// authentication_succeeded to continue.
    /// </summary>
    void OnFacebookInit()
    {
        if (Singletone<SPFacebook>.instance.IsLoggedIn)
        {
            OnFacebookAuth();
        }
        else
        {
            Singletone<SPFacebook>.instance.Login("email,publish_actions");
        }
    }

    void OnFacebookAuth()
    {
        if (!bFacebookLogin)
        {
            bFacebookLogin = true;

            AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Facebook;

            AndroidManager.Instance.sLoginID = Singletone<SPFacebook>.instance.UserId + "@fb";
            AndroidManager.Instance.sPWD = AndroidManager.Instance.GetMD5Hash(AndroidManager.Instance.sLoginID);

            MyInfoChange();
        }
    }

    /// <summary>
    /// Unhooks the callbacks added in RegisterInit; each singleton is accessed only while its
    /// IsDestroyed flag is false.
    /// </summary>
    void OnDestroy()
    {
        if (!Singletone<GooglePlayConnection>.IsDestroyed)
        {
            Singletone<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
            Singletone<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
        }

        if (!Singletone<GooglePlayManager>.IsDestroyed)
        {
            Singletone<GooglePlayManager>.instance.removeEventListener("player_loaded", OnPlayerInfoLoaded);
        }

        if (!Singletone<SPFacebook>.IsDestroyed)
        {
            Singletone<SPFacebook>.instance.removeEventListener("facebook_inited", OnFacebookInit);
            Singletone<SPFacebook>.instance.removeEventListener("authentication_succeeded", OnFacebookAuth);
        }
    }

    /// <summary>
    /// Sends the derived ID and password as a profile update, and returns without a request if
    /// either is null. It neither checks nor sets bSelectRecommend, though UpdateProfileReq clears
    /// that flag when it finishes waiting.
    /// </summary>
    void MyInfoChange()
    {
        if (AndroidManager.Instance.sLoginID == null || AndroidManager.Instance.sPWD == null)
        {
            return;
        }

        UPDATEPROFILE_REQ req = new UPDATEPROFILE_REQ();
        req.newID = AndroidManager.Instance.sLoginID;
        req.newpwd = AndroidManager.Instance.sPWD;

        req.email = string.Empty;
        req.phoneno = string.Empty;
        req.recommendID = string.Empty;

        StartCoroutine("UpdateProfileReq", req);
    }

//뮤너리 
void facebookAuth(string sUserID)
{
    // Works like OnFacebookAuth but takes the user ID as an argument instead of reading it from
    // SPFacebook, and shares the bFacebookLogin latch with it.
    UnityEngine.Debug.Log("facebookAuth >> " + sUserID);

    if (!bFacebookLogin)
    {
        bFacebookLogin = true;

        AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Facebook;

        AndroidManager.Instance.sLoginID = sUserID + "@fb";
        AndroidManager.Instance.sPWD = AndroidManager.Instance.GetMD5Hash(AndroidManager.Instance.sLoginID);

        MyInfoChange();
    }
}
}
