/*
 * Drives a set of modal dialogs that all share one backdrop (baseUI) and one title label, plus a
 * separate network wait screen. Each Show method first clears both button events and hides every
 * open panel, releasing one input lock per hidden panel. It then records the panel in
 * iCurrentIndex, activates it, takes one lock, and fills that panel's labels. A button press hides
 * the current panel and then raises SelectPopupButton0Event or SelectPopupButton1Event, so callers
 * must subscribe after the Show call, because Show clears the events. Numeric message kinds and
 * server result codes are turned into localized text and shown in the single-button TYPE0 dialog.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Cached by the instance getter. It stays null until a search finds a PopupManager in the
    /// loaded scene.
    /// </summary>
    static PopupManager s_instance;
    /// <summary>
    /// Index into PopupType of the panel that HidePopup will close. Each dialog Show method sets
    /// it, but ShowNetWork does not, so the wait screen is never closed through HidePopup.
    /// </summary>
    int iCurrentIndex;

    /// <summary>
    /// Looks up the scene object only while the cache is empty, then reuses it. If none is found it
    /// returns null, and a later access searches again.
    /// </summary>
    public static PopupManager instance
    {
        get
        {
            if( null == s_instance )
            {
                s_instance = FindObjectOfType( typeof( PopupManager ) ) as PopupManager;

                if( null == s_instance && BuildVersion.ISVERSION( 256 ) )
                {
                    Debug.Log( "Fail to get PopupManager Instance" );
                }
            }
            return s_instance;
        }
    }

    /// <summary>
    /// The panel passed to the resolution conversion in Start.
    /// </summary>
    public UIPanel mainPanel;
    /// <summary>
    /// Shared backdrop, active whenever any dialog opened by this class is showing. IsActive
    /// reports its state, and HidePopup turns it off.
    /// </summary>
    public GameObject baseUI;

    /// <summary>
    /// One title label is reused by every dialog, so each Show method overwrites it.
    /// </summary>
    public UILabel title;

    //type0
    public UILabel T0_Comment;
    public UILabel T0_Btn0;

    //type1
    public UILabel T1_Comment;
    public UILabel T1_Btn0;
    public UILabel T1_Btn1;

    //type2
    public UILabel T2_Comment;
    public UILabel T2_Btn0;
    public UILabel T2_Btn1;

    /// <summary>
    /// Extra widgets of the TYPE2 dialog. The single-price overload hides the second price pair,
    /// and the two-price overload shows it again.
    /// </summary>
    public UISprite T2_Icon;
    public UILabel T2_PriceText;
    public UISprite T2_PriceType1;
    public UILabel T2_Price1;

    public UISprite T2_PriceType2;
    public UILabel T2_Price2;

    //type3
    public UILabel T3_Comment;
    public UILabel T3_Btn0;
    public UISprite T3_Icon;
    /// <summary>
    /// Effect object that the TYPE3 overload turns on or off through its showEff flag.
    /// </summary>
    public GameObject T3_Eff;

    //event
    public UILabel E_Commnet;
    public UILabel E_Btn0;
    public UISprite E_Icon;

    //leveup
    public UILabel L_Comment;
    public UILabel L_Btn0;
    public UILabel L_Btn1;
    public UISprite L_Icon;

    //rating
    public UILabel Rate_Comment;
    public UILabel Rate_Yes;
    public UILabel Rate_Yes_Desc;
    public UILabel Rate_No;
    public UILabel Rate_Later;

    /// <summary>
    /// One panel per POPUP value, indexed by the enum's integer value. Unity replaces this array
    /// with the one assigned in the inspector, and every slot from 0 to SIZE-1 must hold an object
    /// because Start and the Show loops dereference each one.
    /// </summary>
    public GameObject[] PopupType = new GameObject[(int)POPUP.SIZE];

    // Use this for initialization
    void Start()
    {
        // Hides all panels and the backdrop at startup, so that the first Show call begins with
        // nothing active and no locks taken by this class.
        GameManager.ConvertUIResolutionNGUI( mainPanel, Variable.GetVector3( 0, 0, 910 ) );
        for( int i = 0; i < (int)POPUP.SIZE; i++ )
            PopupType[i].gameObject.SetActive( false );

        baseUI.SetActive( false );
    }

    //popuptype0
    public void ShowPopup( POPUP type, string title, string contents )
    {
        // Shortest form: it supplies the localized confirm text as the single button label and
        // passes everything else to the four-argument overload.
        ShowPopup( type, title, contents, StringManager.instance.GetString( "POPUP_CONFIRM" ) );
    }
    /// <summary>
    /// The opening sequence below is repeated by every dialog overload. It clears both events,
    /// closes open panels, switches to the new panel, locks input, rewrites line-break markers,
    /// shows the backdrop and fills labels only when type matches the overload's case.
    /// </summary>
    public void ShowPopup( POPUP type, string _title, string contents, string button0Title )
    {
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        // Every open panel, including the network wait screen, is closed here and gives back its
        // own lock. The single LockInput after the loop then leaves exactly one lock for the new
        // dialog.
        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        // Recorded before activation, so that HidePopup later closes this same panel.
        iCurrentIndex = (int)type;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();

        // The text marker [E] becomes a line break: for example, "Retry[E]code: WWW" is shown as
        // "Retry", a new line, then "code: WWW".
        contents = contents.Replace( "[E]", "\n\r" );

        baseUI.SetActive( true );
        // Only TYPE0 is filled here. Any other type still gets its panel and backdrop shown and
        // input locked, but keeps whatever text its labels already had.
        switch( type )
        {
            case POPUP.TYPE0:
                title.text = _title;
                T0_Comment.text = contents;
                T0_Btn0.text = button0Title;
                break;
            default:
                break;
        }
        // Each dialog overload ends by playing the same effect sound, whatever the type.
        GameManager.instance.PlayEffectSound( "SE_UI_Error" );
    }

    /// <summary>
    /// Two-button variant. It fills the TYPE1 panel only, with the same opening sequence as the
    /// overload above.
    /// </summary>
    public void ShowPopup( POPUP type, string _title, string contents, string button0Title, string button1Title )
    {
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        iCurrentIndex = (int)type;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();

        contents = contents.Replace( "[E]", "\n\r" );

        baseUI.SetActive( true );
        switch( type )
        {
            case POPUP.TYPE1:
                title.text = _title;
                T1_Comment.text = contents;
                T1_Btn0.text = button0Title;
                T1_Btn1.text = button1Title;
                break;
            default:
                break;
        }
        GameManager.instance.PlayEffectSound( "SE_UI_Error" );
    }

    //popuptype1
    public void ShowPopup( POPUP type, string _title, string contents, string iconStateName, string button0Title, string button1Title )
    {
        // The parameter order here is icon and then button titles, which sets this overload apart
        // from the three-string one above. Only LevelUp is filled, and the icon is set by state
        // name through WorldUIScript.
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        iCurrentIndex = (int)type;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();

        contents = contents.Replace( "[E]", "\n\r" );

        baseUI.SetActive( true );
        switch( type )
        {
            case POPUP.LevelUp:
                title.text = _title;
                L_Comment.text = contents;
                WorldUIScript.instance.SetIcon_NGUI( L_Icon, iconStateName );
                L_Btn0.text = button0Title;
                L_Btn1.text = button1Title;
                break;
            default:
                break;
        }
        GameManager.instance.PlayEffectSound( "SE_UI_Error" );
    }

    //popuptype2
    public void ShowPopup( POPUP type, string _title, string contents, string button0Title, string button1Title, string iconStateName, string priceText, string priceStateName, string price )
    {
        // Single-price TYPE2 dialog. It sets the main icon, a price caption, one price icon and
        // its amount.
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        iCurrentIndex = (int)type;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();

        contents = contents.Replace( "[E]", "\n\r" );

        baseUI.SetActive( true );
        switch( type )
        {
            case POPUP.TYPE2:
                title.text = _title;
                T2_Comment.text = contents;
                T2_Btn0.text = button0Title;
                T2_Btn1.text = button1Title;
                WorldUIScript.instance.SetIcon_NGUI( T2_Icon, iconStateName );
                T2_PriceText.text = priceText;
                WorldUIScript.instance.SetIcon_NGUI( T2_PriceType1, priceStateName );
                T2_Price1.text = price;
                // The second price pair is hidden, because a two-price dialog shown earlier may
                // have left it active.
                T2_PriceType2.gameObject.SetActive( false );
                T2_Price2.gameObject.SetActive( false );
                break;
            default:
                break;
        }
        GameManager.instance.PlayEffectSound( "SE_UI_Error" );
    }
    /// <summary>
    /// Two-price TYPE2 dialog. It has the same opening sequence and fills a second price icon and
    /// amount.
    /// </summary>
    public void ShowPopup( POPUP type, string _title, string contents, string button0Title, string button1Title, string iconStateName, string priceText, string priceStateName1, string price1, string priceStateName2, string price2 )
    {
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        iCurrentIndex = (int)type;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();

        contents = contents.Replace( "[E]", "\n\r" );

        baseUI.SetActive( true );
        switch( type )
        {
            // Two-price variant. The second price icon and label are turned active here, since a
            // single-price dialog hides them.
            case POPUP.TYPE2:
                title.text = _title;
                T2_Comment.text = contents;
                T2_Btn0.text = button0Title;
                T2_Btn1.text = button1Title;
                WorldUIScript.instance.SetIcon_NGUI( T2_Icon, iconStateName );
                T2_PriceText.text = priceText;
                WorldUIScript.instance.SetIcon_NGUI( T2_PriceType1, priceStateName1 );
                T2_Price1.text = price1;
                WorldUIScript.instance.SetIcon_NGUI( T2_PriceType2, priceStateName2 );
                T2_Price2.text = price2;
                T2_PriceType2.gameObject.SetActive( true );
                T2_Price2.gameObject.SetActive( true );
                break;
            default:
                break;
        }
        GameManager.instance.PlayEffectSound( "SE_UI_Error" );
    }
    //popuptype3
    public void ShowPopup( POPUP type, string _title, string contents, string iconStateName, string button0Title, bool showEff )
    {
        // TYPE3 dialog with an icon, one button and an optional effect.
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        iCurrentIndex = (int)type;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();
        contents = contents.Replace( "[E]", "\n\r" );

        baseUI.SetActive( true );
        switch( type )
        {
            case POPUP.TYPE3:
                title.text = _title;
                T3_Comment.text = contents;
                WorldUIScript.instance.SetIcon_NGUI( T3_Icon, iconStateName );
                T3_Btn0.text = button0Title;
                // The effect is set on both branches, so its state never carries over from an
                // earlier TYPE3 dialog.
                if( showEff )
                {
                    T3_Eff.SetActive( true );
                }
                else
                {
                    T3_Eff.SetActive( false );
                }
                break;
            default:
                break;
        }
        GameManager.instance.PlayEffectSound( "SE_UI_Error" );
    }

    /// <summary>
    /// Releases one lock without checking whether the panel is showing. Callers that may run after
    /// the panel is already closed check activeSelf first, as GoRating and RemindmeLater do.
    /// </summary>
    public void HidePopup()
    {
        UIManagerScript.instance.UnLockInput();

        // Closes only the panel recorded in iCurrentIndex, then the backdrop. The network wait
        // screen is not affected unless it is the recorded panel.
        PopupType[iCurrentIndex].gameObject.SetActive( false );
        baseUI.SetActive( false );
    }

    //netWork
    public void ShowNetWork()
    {
        // If the wait screen is already up, its old lock is released first, so repeated calls
        // leave one lock rather than stacking them.
        if( PopupType[(int)POPUP.NETWORK].activeSelf )
            UIManagerScript.instance.UnLockInput();

        // Unlike the dialogs, this neither touches the backdrop nor clears the button events, so
        // IsActive stays false while only the wait screen is showing.
        UIManagerScript.instance.LockInput();
        PopupType[(int)POPUP.NETWORK].gameObject.SetActive( true );
    }

    public void HideNetWork()
    {
        // Releases the wait screen's lock only while it is showing; a dialog shown over it has
        // already closed it and released that lock.
        if( PopupType[(int)POPUP.NETWORK].activeSelf )
            UIManagerScript.instance.UnLockInput();

        PopupType[(int)POPUP.NETWORK].gameObject.SetActive( false );
    }

    /// <summary>
    /// Like the other dialogs this clears button events and closes other open panels, releasing
    /// their locks before taking its own.
    /// </summary>
    public void ShowEvent( string _title, string contents, int itemType, int itemCode ,int itemCnt, string button0Title )
    {
        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        // The lock is taken before the panel is activated. iCurrentIndex is set only at the end,
        // so HidePopup closes the reward panel once this returns.
        UIManagerScript.instance.LockInput();

        PopupType[(int)POPUP.EVENT_REWARD].gameObject.SetActive( true );

        baseUI.SetActive( true );
        // The reward is granted as part of showing the dialog, so each call adds the item again,
        // even when the same event is shown twice.
        MyPlayerInfo.AddReward( itemType, itemCode.ToString(), itemCnt );
        title.text = _title;
        E_Commnet.text = contents.Replace( "[E]", "\n\r" );
        WorldUIScript.instance.SetIcon_NGUI( E_Icon, MyPlayerInfo.GetItemIconName( itemType, itemCode.ToString() ) );
        E_Btn0.text = button0Title;

        // No effect sound is played for this dialog, unlike the ShowPopup overloads.
        iCurrentIndex = (int)POPUP.EVENT_REWARD;
    }

    /// <summary>
    /// The panel is hidden before the handlers run, so a handler that opens a new dialog is not
    /// closed by this method afterwards.
    /// </summary>
    private void SelectButton0()
    {
        HidePopup();

        // The delegate is read once and then invoked. If a handler opens another dialog and clears
        // the event, the remaining handlers of this press still run, because C# delegates are
        // immutable.
        if( SelectPopupButton0Event != null )
            SelectPopupButton0Event();
    }
    private void SelectButton1()
    {
        HidePopup();

        if( SelectPopupButton1Event != null )
            SelectPopupButton1Event();
    }

    /// <summary>
    /// Closing a dialog counts as pressing its second button, so any SelectPopupButton1Event
    /// handler runs on close too.
    /// </summary>
    void SelectClose()
    {
        SelectButton1();
    }

    /// <summary>
    /// Each dialog Show method resets both events to null, so handlers live only for one dialog.
    /// Subscribe right after the Show call, never before it.
    /// </summary>
    public event System.Action SelectPopupButton0Event;
    public event System.Action SelectPopupButton1Event;

    //재화 없음 팝업
    public void LackOfMoneyMsg( int priceType )
    {
        // Value 1 shows the game-money message, 3 shows the friend message, and 2 depends on
        // login. Any other value shows nothing.
        switch( priceType )
        {
            case 1:
                ShowPopup( POPUP.TYPE0, StringManager.instance.GetString( "LACK_OF_GAMEMONEY_TITLE" ), StringManager.instance.GetString( "LACK_OF_GAMEMONEY" ) );
                break;
            case 2:
                if( !MyPlayerInfo.login )
                {
                    ShowPopup( POPUP.TYPE0, StringManager.instance.GetString( "NOTICE" ), StringManager.instance.GetString( "STR098" ) );
                }
                else
                {
                    ShowPopup( POPUP.TYPE0, StringManager.instance.GetString( "LACK_OF_CASHMONEY_TITLE" ), StringManager.instance.GetString( "LACK_OF_CASHMONEY" ), StringManager.instance.GetString( "OK" ) );
                    // Subscribed after ShowPopup, because ShowPopup clears the events. Pressing
                    // the button then hides the dialog and opens the market.
                    SelectPopupButton0Event += CharageEssence;
                }
                break;
            case 3:
                ShowPopup( POPUP.TYPE0, StringManager.instance.GetString( "LACK_OF_FRIEND_TITLE" ), StringManager.instance.GetString( "LACK_OF_FRIEND" ) );
                break;
        }
    }

    // Message kinds below 1000 are those of ShowPopup(int); larger values are server result codes.
    public void ShowPopup( POPUP type )
    {
        if( (int)type < 1000 )
            ShowPopup( (int)type );
        else
            ShowErrorPopup( (int)type );
    }

    public void ShowPopup( POPUP type, string error )
    {
        // Passes on the enum's integer value, so this reaches ShowPopup(int, string) and not the
        // error-code table.
        ShowPopup( (int)type, error );
    }

    /// <summary>
    /// Exposes MSG_TYPE.DEVICES_NETWORK_DISCONNECT under this class's name.
    /// </summary>
    public const int POPUP_TYPE7 = MSG_TYPE.DEVICES_NETWORK_DISCONNECT;

    public void ShowPopup( int msgType )
    {
        // Values from 1 to 9 are handled, and any other value shows nothing. Cases 4 and 5 use a
        // native Android alert, so no panel, lock or event of this class changes for them.
        switch( msgType )
        {
            //인벤 연출
            case 1:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR087" ), DB.instance.GetString( "STR080" ) );
                // Outside the friend scene, confirming also opens the inventory panel. Cases 2 and
                // 3 follow the same rule for the pocket and pet book panels.
                if( SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE ) SelectPopupButton0Event += ShowInventory;
                break;
            //포켓 연출
            case 2:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR088" ), DB.instance.GetString( "STR081" ) );
                if( SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE ) SelectPopupButton0Event += ShowPocket;
                break;
            //펫북 연출
            case 3:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR089" ), DB.instance.GetString( "STR082" ) );
                if( SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE ) SelectPopupButton0Event += ShowPetBook;
                break;
            // Android Network Error Msg
            case 4:
                // The two strings are joined with a plain newline, since no [E] marker is involved
                // for the native alert.
                AndroidManager.Instance.showAlertDialog(
                    StringManager.instance.GetString( "POPUP_ERROR1" ) + "\n" + StringManager.instance.GetString( "POPUP_ERROR3" ) );
                break;
            // Android Network Error Msg
            case 5:
                AndroidManager.Instance.showAlertDialog(
                    StringManager.instance.GetString( "POPUP_ERROR2" ) + "\n" + StringManager.instance.GetString( "POPUP_ERROR3" ) );
                break;
            // 네트워크 타임아웃 팝업
            case 6:
                // For example, the timeout text becomes the STR083 message, a line break, then
                // "code: TIMEOUT", because ShowPopup rewrites the [E] marker.
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR015" ), DB.instance.GetString( "STR083" ) + "[E]code: TIMEOUT" );
                break;
            //네트워크 에러 팝업
            case 7:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR015" ), DB.instance.GetString( "STR083" ) + "[E]code: WWW" );
                break;
            //인벤포켓다참
            case 8:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR087" ), DB.instance.GetString( "STR093" ) );
                break;
            //무료 입력 만료
            case 9:
                // Goes through the static instance rather than this object. If more than one
                // PopupManager exists, those two can differ.
                instance.ShowPopup( POPUP.TYPE0, DB.instance.GetString( "NOTICE" ), DB.instance.GetString( "STR095" ) );
                break;
            default:
                break;
        }
    }

    public void ShowPopup( int msgType, string error )
    {
        // Same message kinds as ShowPopup(int), with these differences. Cases 1 to 3 open no
        // panels on confirm, case 6 adds two line breaks, case 7 shows no code suffix, and value 9
        // is not handled, so it shows nothing.
        switch( msgType )
        {
            //경고창 종류 별 나누어 팝업하기
            //인벤 연출
            case 1:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR087" ), DB.instance.GetString( "STR080" ) );
                break;
            //포켓 연출
            case 2:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR088" ), DB.instance.GetString( "STR081" ) );
                break;
            //펫북 연출
            case 3:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR089" ), DB.instance.GetString( "STR082" ) );
                break;
            // Android Network Error Msg
            case 4:
                AndroidManager.Instance.showAlertDialog(
                    StringManager.instance.GetString( "POPUP_ERROR1" ) + "\n" + StringManager.instance.GetString( "POPUP_ERROR3" ) );
                break;
            // Android Network Error Msg
            case 5:
                AndroidManager.Instance.showAlertDialog(
                    StringManager.instance.GetString( "POPUP_ERROR2" ) + "\n" + StringManager.instance.GetString( "POPUP_ERROR3" ) );
                break;
            // 네트워크 타임아웃 팝업
            case 6:
                // Two [E] markers give two line breaks, one more than the timeout case in
                // ShowPopup(int).
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR015" ), DB.instance.GetString( "STR083" ) + "[E][E]code: TIMEOUT" );
                break;
            //네트워크 에러 팝업
            case 7:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR015" ), DB.instance.GetString( "STR083" ) );
                // Only for this country type, either button press (or close, through SelectClose)
                // runs a network ping check after the dialog hides.
                if( PatchVersion.countryType == CountryType.HONGKONG )
                {
                    SelectPopupButton0Event += NetworkManager.instance.NetworkPingCheck;
                    SelectPopupButton1Event += NetworkManager.instance.NetworkPingCheck;
                }
                break;
            //인벤포켓다참
            case 8:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR087" ), DB.instance.GetString( "STR093" ) );
                break;
            default:
                break;
        }
    }

    public void ShowErrorPopup( int result )
    {
        // Maps a result code to a localized message and appends the code's number, under the
        // shared STR084 title. Codes not listed show no dialog at all.
        switch( result )
        {
            case 1:
                // Codes 1 to 3 are the only ones shown without the number appended.
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR4" ) );
                break;
            case 2:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR5" ) );
                break;
            case 3:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR2" ) );
                break;
            case 200:
                // The code is concatenated after the message, so result 200 shows the POPUP_ERROR6
                // text followed directly by "200", with no separator added.
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR6" ) + result );
                break;
            case 201:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR6" ) + result );
                break;
            case 1000:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR8" ) + result );
                break;
            case 1001:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR9" ) + result );
                break;
            case 1002:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR10" ) + result );
                break;
            case 1003:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR11" ) + result );
                break;
            case 1004:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR12" ) + result );
                break;
            case 1005:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR13" ) + result );
                break;
            case 1006:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR14" ) + result );
                break;
            case 1007:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR15" ) + result );
                break;
            case 1008:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR16" ) + result );
                break;
            case 1100:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR17" ) + result );
                break;
            case 1101:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR18" ) + result );
                break;
            case 1102:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR19" ) + result );
                break;
            case 1103:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR20" ) + result );
                break;
            case 1104:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR21" ) + result );
                break;
            case 1105:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR22" ) + result );
                break;
            case 1200:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR23" ) + result );
                break;
            case 1201:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR24" ) + result );
                break;
            case 1202:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR25" ) + result );
                break;
            case 1203:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR26" ) + result );
                break;
            case 1301:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR27" ) + result );
                break;
            case 1302:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR28" ) + result );
                break;
            case 1303:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR29" ) + result );
                break;
            case 1500:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR30" ) + result );
                break;
            case 1510:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR31" ) + result );
                break;
            case 1600:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR32" ) + result );
                break;
            case 1601:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR33" ) + result );
                break;
            case 1602:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR34" ) + result );
                break;
            case 1603:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR35" ) + result );
                break;
            case 1604:
                // Some codes share a message key (1603 and 1604 here, also 2001 and 2002, 10000
                // and 10001, 200 and 201). Only the appended number tells them apart.
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR35" ) + result );
                break;
            case 1605:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR36" ) + result );
                break;
            case 1606:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR37" ) + result );
                break;
            case 2001:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR38" ) + result );
                break;
            case 2002:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR38" ) + result );
                break;
            case 2003:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR39" ) + result );
                break;
            case 2010:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR40" ) + result );
                break;
            case 10000:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR41" ) + result );
                break;
            case 10001:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR41" ) + result );
                break;
            case 10002:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR42" ) + result );
                break;
            case 10003:
                // This case uses a fixed English prefix instead of a localized string.
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), "NumberFormatException : " + result );
                break;
            case 10010:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR43" ) + result );
                break;
            case 10011:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR44" ) + result );
                break;
            case 10012:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR45" ) + result );
                break;
            case 10021:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR46" ) + result );
                break;
            case 10022:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR47" ) + result );
                break;
            case 10023:
                ShowPopup( POPUP.TYPE0, DB.instance.GetString( "STR084" ), StringManager.instance.GetString( "POPUP_ERROR48" ) + result );
                break;
        }
    }

    //팝업 떠 있는지 확인
    public bool IsActive()
    {
        // Tracks only the shared backdrop. The wait screen opened by ShowNetWork does not set it,
        // so this returns false while only that screen is showing.
        return baseUI.activeSelf;
    }

    //에쎈치 충전 화면으로 이동
    void CharageEssence()
    {
        // The category is assigned before ShowPanel, so it is already in place when the market
        // panel opens.
        MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.SPECIAL;
        UIManagerScript.instance.ShowPanel( UI_PANEL.MARKET_PANEL );
    }

    void ShowInventory()
    {
        UIManagerScript.instance.ShowPanel( UI_PANEL.INVENTORY_PANEL );
    }

    void ShowPocket()
    {
        UIManagerScript.instance.ShowPanel( UI_PANEL.POCKET_PANEL );
    }

    void ShowPetBook()
    {
        MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.ALL;
        UIManagerScript.instance.ShowPanel( UI_PANEL.PETBOOK_PANEL );
    }

    //레이팅 팝업
    public void ShowPopupRating()
    {
        //최초 한번만 보임
        if( PlayerPrefs.GetInt( SAVEKEY.NOTHANKS, 0 ) == 1 )
        {
            // Once the stored flag equals 1, which GoRating and NoThanks set, the rating dialog is
            // never opened again.
            return;
        }

        SelectPopupButton0Event = null;
        SelectPopupButton1Event = null;

        for( int i = 0; i < (int)POPUP.SIZE; i++ )
        {
            if( PopupType[i].gameObject.activeSelf )
            {
                UIManagerScript.instance.UnLockInput();
                PopupType[i].gameObject.SetActive( false );
            }
        }
        iCurrentIndex = (int)POPUP.TYPE_RATE;
        PopupType[iCurrentIndex].gameObject.SetActive( true );
        UIManagerScript.instance.LockInput();

        // Unlike the ShowPopup overloads, this dialog plays no sound and does no [E] replacement.
        baseUI.SetActive( true );
        // SelectButton0 and SelectButton1 hide first, so GoRating and RemindmeLater call HidePopup
        // only while the rating panel is still open.
        SelectPopupButton0Event += GoRating;
        SelectPopupButton1Event += RemindmeLater;

        // All texts come from fixed string keys, so the caller passes nothing in.
        title.text = StringManager.instance.GetString( "NOTICE" );
        Rate_Comment.text = StringManager.instance.GetString( "RATING_STR1" );
        Rate_Yes.text = StringManager.instance.GetString( "POPUP_OK" );
        Rate_Yes_Desc.text = StringManager.instance.GetString( "RATING_STR2" );
        Rate_No.text = StringManager.instance.GetString( "RATING_STR3" );
        Rate_Later.text = StringManager.instance.GetString( "RATING_STR4" );
    }
    void GoRating()
    {
        // Opens the rating flow through the helper, then stores the flag so ShowPopupRating
        // returns early from now on.
        AlraroMunerisHelper.Instance.rateapp();
        PlayerPrefs.SetInt( SAVEKEY.NOTHANKS,1 );
        if( PopupType[(int)POPUP.TYPE_RATE].gameObject.activeSelf )
            HidePopup();
    }
    void NoThanks()
    {
        // Stores the same flag as GoRating and always calls HidePopup, which releases a lock even
        // if the panel is already closed.
        PlayerPrefs.SetInt( SAVEKEY.NOTHANKS,1 );
        HidePopup();
    }
    void RemindmeLater()
    {
        // Does not store the flag, so ShowPopupRating can show the dialog again later.
        if( PopupType[(int)POPUP.TYPE_RATE].gameObject.activeSelf )
            HidePopup();
    }
    void ApplicationQuit()
    {
        // Delegates quitting to the Android manager.
        AndroidManager.Instance.quit();
    }
}

/// <summary>
/// Field-only holder pairing a string key with two flags, with no behavior of its own.
/// </summary>
public class ProductionItemInfo
{
    public string key;
    public bool bLock;
    public bool noMoney;
}
