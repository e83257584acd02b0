/*
 * Runs the startup patch and login screen. It asks a version server for the patch server address,
 * compares the app and installed data versions against that server's version file, and then sends
 * the player to an app upgrade, downloads changed asset bundles, or goes straight to the login
 * buttons. GetPatchServerAddress starts CheckVersion, which may start DataPatchProgress; that
 * starts one DownLoadMD5 coroutine per file, and DownLoadFile feeds back into DownLoadMD5 until
 * each file's checksum matches. The coroutines share patchProgress, totalPatchCount and
 * currentPatchCount, which Update polls each frame to move the progress bar and to finish through
 * IsDataPatchEnd. Failed version or patch-list requests go to OffLineProgress, which decides from
 * cached files whether play may continue, and the login buttons then save credentials and load
 * LoadScene.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using Newtonsoft.Json;

using System;

using System.IO;


using System.Text;

using JsonExSerializer;



public class PatchScript_NGUI : MonoBehaviour

{

	/// <summary>
	/// Root of the whole patch UI; Start scales it for the screen, and SelectClose destroys its
	/// GameObject and sets this field to null, so later use must expect null.
	/// </summary>
	public UIPanel patchPanelMgr;

	/// <summary>
	/// Shared backdrop that SetPanel turns on for every panel type except PPY_NONE.
	/// </summary>
	public UIPanel panelBackground;



	public UIPanel filePatchPanel;

	public UILabel fileNextBtnLabel;

	public UILabel filePatchBtnLabel;

	public UILabel filePatchTextLabel;



	public UIPanel dataPatchPanel;

	public GameObject dataNextBtn;

	public UILabel dataNextBtnLabel;

	public UILabel dataPatchBtnLabel;

	public UILabel dataPatchTextLabel;



	public UIPanel downloadPanel;

	public UILabel downloadFile;

	public UISlider progressBar;

	public UILabel downloadPatchTextLabel;



	public UIPanel completePanel;

	public UILabel completePatchTextLabel;



	/// <summary>
	/// Patch server base URL from the version server response; DataPatchProgress appends the build
	/// target, low-version suffix and data version to it.
	/// </summary>
	public string patchAddress;

	/// <summary>
	/// Folder URL of the data version being patched; DownLoadMD5 and DownLoadFile restart a failed
	/// file with this field rather than with their own address argument.
	/// </summary>
	public string patchFolderAddress;



	/// <summary>
	/// Shared state of the patch flow, written by the coroutines and polled every frame by Update
	/// and IsDataPatchEnd; as an enum field it starts at PATCH_START.
	/// </summary>
	private PatchProgress patchProgress;

	/// <summary>
	/// Number of bundles to fetch from PatchInfo.txt; the patch is finished when currentPatchCount
	/// reaches it.
	/// </summary>
	private int totalPatchCount;

	/// <summary>
	/// Only ever incremented, by DownLoadMD5 or DownLoadFile, once a bundle's MD5 matches.
	/// </summary>
	private int currentPatchCount;

	/// <summary>
	/// Data version being downloaded; IsDataPatchEnd writes it to currentVersion.txt once every
	/// file is verified.
	/// </summary>
	private string dataPatchVersion;

	/// <summary>
	/// Live app version from the server's version file, used by SelectFilePatchOK to build the APK
	/// file name.
	/// </summary>
	private string apkPatchVersion;



	public UITexture titleTexture;

	public GameObject LoginButton;



	/// <summary>
	/// SetLoginButton addresses entries 0 to 5 by index, so the array needs at least six entries.
	/// </summary>
	public GameObject[] ButtonGroup;



	public UISprite titleSprite;



	/// <summary>
	/// Awake sets this by country, Start copies it to GameManager.tempLanguage, and SelectLangOK
	/// saves it to PlayerPrefs.
	/// </summary>
	private int language = 2; //1=ko 2=en 3=ja



	/// <summary>
	/// Set by ForceFilePatch and ForceDataPach; while it is true, the Next and Cancel buttons quit
	/// the app instead of going on to login.
	/// </summary>
	private bool forceStop = false;



	//-------------------------------------------------------- unity login, facebook login --------------------------------------



	private bool bFacebookLogin = false;

	/// <summary>
	/// Set by SelectNewID; SaveLoginSetting then replaces a stored login ID that differs from the
	/// new one.
	/// </summary>
	private bool bNewIDLogin = false;





	/******************************************************************************

			Unity Events

	 ******************************************************************************/

	#region Unity Events



	/**

	 * Unity Awake

	 */


	void Awake()

	{

		AndroidManager.Instance.SetLoginModeCheck();

		if (PatchVersion.countryType == CountryType.HONGKONG)

		{

			// The helper is set up and its callbacks registered only for the Hong Kong build, and
			// most other AlraroMunerisHelper calls in this class sit behind the same country
			// check.
			AlraroMunerisHelper.Instance.init();

			AlraroMunerisHelper.Instance.AddCallback();

		}

		// Countries not named here keep the field's initial value of 2.
		if(PatchVersion.countryType == CountryType.USA || PatchVersion.countryType == CountryType.HONGKONG)

		{

			language = 2;

		}

		else if(PatchVersion.countryType == CountryType.THAI)

		{

			language = 3;

		}

	}


	void Start ()
	{

	 	GameManager.CheckResolutionRatio();
	    GameManager.ConvertUIResolutionNGUI(patchPanelMgr, Variable.GetVector3(0,0,2300)); 
		// The int is cast straight to LANGUAGE, so the numbering noted on the language field must
		// match that enum's values.
		GameManager.tempLanguage = (LANGUAGE) language;

		if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			// Only the Hong Kong build gets different title art, and the texture and the sprite
			// name are switched together.
			titleTexture.mainTexture = Resources.Load ("Texture/TitleHK") as Texture2D;
			titleSprite.GetComponent<UISprite>().spriteName = "TitleHK2";
		}
		else
		{
			titleTexture.mainTexture = Resources.Load ("Texture/Title") as Texture2D;
			titleSprite.GetComponent<UISprite>().spriteName = "Title2";
		}



		// Labels are filled before any panel is shown, so the texts from DB are already in place
		// when SetPanel turns them on.
		InitString ();



		// Starts with every patch panel and the login buttons hidden; the version check decides
		// what appears next.
		SetPanel (PatchPanelType.PPY_NONE);



		// Without a network the server steps are skipped, and the decision comes from files cached
		// by an earlier run.
		if (Application.internetReachability != NetworkReachability.NotReachable) {


			if (BuildVersion.ISVERSION(256))


			{


				Debug.Log("ALRARO:KDG void Start ().StartCoroutine(GetPatchServerAddress());");


			}


			StartCoroutine (GetPatchServerAddress ());

		} else {


			if (BuildVersion.ISVERSION(256))


			{

				Debug.Log("Start () OfflineProgress");

			}

			StartCoroutine (OffLineProgress ());

		}

		Application.targetFrameRate = 60;
		// The disallowed-package request is sent whether or not the device reported a connection.
		StartCoroutine(CheckAndroidHackCor());



		// Google Play and Facebook listeners are registered only for the USA build; OnDestroy
		// removes them whenever the singletons still exist.
		if (PatchVersion.countryType == CountryType.USA) {

			Singletone<GooglePlayConnection>.instance.addEventListener ("player_connected", OnPlayerConnected);

			Singletone<GooglePlayConnection>.instance.addEventListener ("player_disconnected", OnPlayerDisconnected);

			Singletone<GooglePlayManager>.instance.addEventListener ("player_loaded", OnPlayerInfoLoaded);

			Singletone<GooglePlayConnection>.instance.start(1);



			Singletone<SPFacebook>.instance.addEventListener ("facebook_inited", OnFacebookInit);

			Singletone<SPFacebook>.instance.addEventListener ("authentication_succeeded", OnFacebookAuth);

		}

	}



	void InitString()

	{

		dataPatchTextLabel.text     =  DB.instance.GetString ("DATA_PATCH_TEXT1");

		dataPatchBtnLabel.text      =  DB.instance.GetString ("SETUP");

		dataNextBtnLabel.text       =  DB.instance.GetString ("NEXT");



		filePatchTextLabel.text     =  DB.instance.GetString ("FILE_PATCH_TEXT1");

		filePatchBtnLabel.text 		=  DB.instance.GetString ("SETUP");

		fileNextBtnLabel.text 		=  DB.instance.GetString ("NEXT");



		completePatchTextLabel.text =  DB.instance.GetString ("DOWNLOAD_COMPLETE_TEXT");



		// The OK label is found by child object names, so renaming those objects in the scene
		// makes this lookup fail.
		completePanel.transform.FindChild ("Button (OK Btn)").FindChild ("Label").GetComponent <UILabel> ().text =  DB.instance.GetString ("DOWNLOAD_OK");



		downloadPatchTextLabel.text =  DB.instance.GetString ("DOWNLOAD_TEXT");

	}



	/// <summary>
	/// Polls the shared counters each frame while downloads run; once IsDataPatchEnd moves the
	/// state to PATCH_END, the progress block stops running.
	/// </summary>
	void Update()

	{

		if (patchProgress == PatchProgress.PATCH_PREPARE)

		{

			// The complete panel is switched on before IsDataPatchEnd runs in the same frame, so
			// it appears on the frame the last file is counted.
			if(totalPatchCount == currentPatchCount)

			{

				SetPanel(PatchPanelType.PPY_COMPLETE);

			}



			downloadFile.text  = "Download File : " + currentPatchCount.ToString() + "/" +  totalPatchCount.ToString();

			// Float division gives the bar's 0 to 1 range; for example, 3 of 12 files gives 0.25.
			progressBar.value = (float)currentPatchCount / (float)totalPatchCount;

		}



		// Called every frame with its result ignored; only its state change and file write matter
		// here.
		IsDataPatchEnd ();

	}

	#endregion





	/******************************************************************************

			Event Process

	 ******************************************************************************/

	#region Event Process



	void SelectKo()

	{

		language = 1;

	}



	void SelectJa()

	{

		language = 3;

	}



	void SelectUs()

	{

		language = 2;

	}

	void SelectLangOK()

	{

		PlayerPrefs.SetInt(SAVEKEY.LANGUAGE_TYPE, language);

		// GetInt returns 0 for a missing key, so where FirstStart was never saved the Next button
		// is hidden and only the setup button remains.
		if(PlayerPrefs.GetInt("FirstStart") == 0)

		{

			dataNextBtn.SetActive(false);

		}

		SetPanel(PatchPanelType.PPY_DATA);

	}



	void SelectLangCancel()

	{

		AndroidManager.Instance.quit ();

	}



	void SelectDataPatchOK()

	{

		// Uses the version last stored in dataPatchVersion, which CheckVersion sets just before
		// calling this.
		StartCoroutine(DataPatchProgress(dataPatchVersion));;

	}



	void SelectDataPatchNext()

	{

		if (forceStop) {

				AndroidManager.Instance.quit ();

		} else {

			// Drops the language saved by SelectLangOK before moving on to the login buttons.
			PlayerPrefs.DeleteKey(SAVEKEY.LANGUAGE_TYPE);



			SetPanel(PatchPanelType.PPY_NONE);

			SetLoginButton(LoginType.LT_LIST);

		}

	}



	void SelectCompleteOK()

	{

		// PATCH_FAIL_END means play cannot continue, so OK quits; any other state moves on to the
		// login buttons.
		if (patchProgress == PatchProgress.PATCH_FAIL_END)

		{

			AndroidManager.Instance.quit ();

		}

		else

		{

			SetPanel(PatchPanelType.PPY_NONE);

			SetLoginButton(LoginType.LT_LIST);

		}

	}



	void SelectFilePatchOK()

	{

		// On COMMERCIALIZATION_SERVER the player goes to the market's upgrade page. Other servers
		// link the APK directly, named from apkPatchVersion without its dots plus the low-version
		// suffix, so 1.2.3 becomes 123 in the file name.
		if (WWWManager.currentServer == CURRENT_SERVER.COMMERCIALIZATION_SERVER) {

            Application.OpenURL(AssetBundleManager.GetAppUpgradeURL(PatchVersion.marketType));

		} else {

			Application.OpenURL ("http://dev.patch.example/patch/apk/ALRARO_" + StringRemoveChar (apkPatchVersion,'.') +  AssetBundleManager.GetLowVersionString (PatchVersion.isLowVersion) + ".apk");

		}





		// The app quits right after opening the link, so the new build must be installed before
		// playing.
		AndroidManager.Instance.quit ();

	}



	void SelectFilePatchCancel()

	{

		// With forceStop set, cancelling quits; otherwise the player goes on to the login buttons
		// without updating.
		if (forceStop) {

			AndroidManager.Instance.quit ();

		} else {

			SetPanel(PatchPanelType.PPY_NONE);

			SetLoginButton(LoginType.LT_LIST);

		}

	}

	#endregion





	/******************************************************************************

			Public Method

	 ******************************************************************************/

	 #region Public Method

	public void StartDownload()

	{

		// Public entry point that shows the download panel and reruns the whole version check from
		// the start.
		SetPanel(PatchPanelType.PPY_DOWNLOAD);



		if (BuildVersion.ISVERSION(256))


		{


			Debug.Log("ALRARO:KDG StartDownload().StartCoroutine(GetPatchServerAddress())");


		}


			

		StartCoroutine(GetPatchServerAddress());

	}

	#endregion





	/******************************************************************************

			Private Method

	 ******************************************************************************/

	#region Private Methods

	private IEnumerator GetPatchServerAddress ()

	{

		

		// The request is sent as UTF-8 JSON; giving WWW a body makes it a POST to the version URL.
		VersionReq versionReq = new VersionReq ();



		string body		= JsonConvert.SerializeObject (versionReq);



		if (BuildVersion.ISVERSION (256)) {

			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+" Send : " + body );

		}



		UTF8Encoding u8 = new UTF8Encoding();

		byte[] temp = null;

		temp = u8.GetBytes(body);

	

		WWW www = new WWW(URL_TABLE.version, temp);



		float fDelayTime = 0.0f;

		yield return www;



		if (www.error == null)

		{

			if(fDelayTime < 10.0f)

			{

			if (BuildVersion.ISVERSION (256)) {

					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+" Receive : " + www.text);


			}



			JsonExSerializer.Serializer jsonSerializer = new JsonExSerializer.Serializer (typeof(VersionRes));

			VersionRes data = (VersionRes)jsonSerializer.Deserialize (www.text);



				

			// Kept on the field so that DataPatchProgress can build the folder URL later;
			// CheckVersion gets the same value as its argument.
			patchAddress = data.patchServerURL;

			StartCoroutine (CheckVersion (data.patchServerURL));

			if (BuildVersion.ISVERSION (256)) {

				Debug.Log("ALRARO:KDG PatchScript CheckVersion RESULT_SUCCESS");

			}



			// The gap is local Unix time minus server time, so local 1000 and server 990 give 10;
			// it is positive when the device clock runs ahead.
			TSUtil.SERVER_TIME_GAP = TSUtil.NowUnixTime() - data.ServerTime;

			} else {

				StartCoroutine(OffLineProgress());

			yield return www;

			}



		} else {

			// The request failed, so the flow is marked as able to continue without patching, and
			// OffLineProgress then decides from cached files, which may change this state.
			patchProgress = PatchProgress.PATCH_FAIL_GO;



			if (BuildVersion.ISVERSION (256)) {
				Debug.Log("ALRARO:KDG PATCH_FAIL_GO PatchScript CheckVersion Fail");
			}



			StartCoroutine(OffLineProgress());



			if (BuildVersion.ISVERSION (256)) {

				Debug.Log ("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType + " : " + www.error);



				// Walks the response headers for the log by stepping the enumerator once per
				// counted entry.
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator ();

				for (int i = 0; i < www.responseHeaders.Count; i++) {

					enumer.MoveNext ();

					Debug.Log ("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);

				}

			}

		}

		

		// Disposed at the end of both branches to release the request.
		www.Dispose();

		www = null;

	}



	/// <summary>
	/// Reads the server's version file for this market and picks one of three outcomes: a forced
	/// app update, a data patch, or no patch. The parameter shadows the patchAddress field, but
	/// both hold the same URL when the call comes from GetPatchServerAddress.
	/// </summary>
	private IEnumerator CheckVersion (string patchAddress)

	{
		if (BuildVersion.ISVERSION (256))
		{
			Debug.Log ("ALRARO:KDG CheckVersion ");
		}
		


		// The file name is ver01_ plus the pay market string plus .ini, under the patch server
		// address.
		WWW www = new WWW (patchAddress + "ver01_" + AssetBundleManager.GetPayMarket(PatchVersion.marketType) + ".ini");



		float fDelayTime = 0;

		// Waits at most about ten seconds of frame time; a timeout leaves isDone false and falls
		// to OffLineProgress below.
		while (!www.isDone && www.error == null && fDelayTime < 10.0f)

		{

			fDelayTime += Time.deltaTime;



			yield return 0;

		}



		if (www.isDone && www.error == null) // success

		{
			
			// Local data version file; if it can't be read, dataVersion keeps the 0.0.0.0.0
			// sentinel set below.
			WWW version = new WWW(AssetBundleManager.GetDirectoryWWW() +"currentVersion.txt");



			yield return version;



			StringReader strReader = new StringReader(www.text);



			string[] liveVersion = strReader.ReadLine().Split(new char[]{'='});

			string[] liveDataVersion = strReader.ReadLine().Split(new char[]{'='});

			string[] arrLiveDataVersion = liveDataVersion[1].Split(new char[]{'/'});

			string[] stableaVersion = strReader.ReadLine().Split(new char[]{'='});



			string clientVersion = PatchVersion.version.ToString();

			// Sentinel for "no data installed"; the data-patch branch tests for it directly.
			string dataVersion = "0.0.0.0.0";



			if(version.isDone && version.error == null)

			{

				strReader = new StringReader(version.text);

				dataVersion = strReader.ReadLine();

				strReader.Close();



				if (BuildVersion.ISVERSION(256))


				{



					Debug.Log("ALRARO:KDG " + AssetBundleManager.GetDirectoryWWW() +"currentVersion.txt version Loading = " + dataVersion);



				}

			}

			



			// Published even when it is the sentinel, so other code sees what is installed right
			// now.
			PatchVersion.dataVersion = dataVersion;



			bool forcePatch = true;

				// The app is older than the stable version, so an app update is required. The
				// server file is cached as ServerPatch.txt so that OffLineProgress can repeat this
				// check without a network.
				if (AssetBundleManager.IsLeftVersionSmall(clientVersion , stableaVersion[1]))
				{
					forcePatch = true;
					apkPatchVersion = liveVersion[1];

				FileStream cache = new FileStream(AssetBundleManager.GetDirectorySystem()+ "ServerPatch.txt",FileMode.Create);



					cache.Write(www.bytes, 0, www.bytes.Length);

					cache.Close();



					// The file panel is shown first, then ForceFilePatch swaps its texts to the
					// forced wording and sets forceStop.
					SetPanel(PatchPanelType.PPY_FILE);

					if (forcePatch)

					{

						ForceFilePatch();

					}

			}

			else if(dataVersion.Equals("0.0.0.0.0") || AssetBundleManager.IsLeftVersionSmall(dataVersion, clientVersion))
			{
				// No data is installed, or the data is older than the app. The patch goes to the
				// first live data version that IsAppVersionEquals matches to the client version;
				// with no match, the client version itself is used as the data folder name.
				bool bPatch = false;


			for (int i = 0; i < arrLiveDataVersion.Length; i++) {



					if (AssetBundleManager.IsAppVersionEquals(clientVersion, arrLiveDataVersion[i]))

					{

						bPatch = true;

						dataPatchVersion = arrLiveDataVersion [i];

						SelectDataPatchOK ();

						break;

					}



				}



				if (!bPatch) {

					dataPatchVersion = clientVersion;

					SelectDataPatchOK ();

				}



			} else {

				// The data is already at or past the app version. Only the first live entry
				// matching the app version is considered, and it is patched only if the installed
				// data is older; the loop breaks on that first match either way.
				bool bPatch = false;



				for (int i = 0; i < arrLiveDataVersion.Length; i++) {



					if (AssetBundleManager.IsAppVersionEquals(clientVersion, arrLiveDataVersion[i]))

					{

						if(AssetBundleManager.IsLeftDataVersionSmall(dataVersion, arrLiveDataVersion[i]))
						{
							bPatch = true;

							dataPatchVersion = arrLiveDataVersion [i];

							SelectDataPatchOK ();
						}

						break;

					}



				}



				if (!bPatch) {

					// Nothing to download: the patch scene shows the login buttons, while any
					// other scene hides the patch panel through UIManagerScript.
					patchProgress = PatchProgress.NO_PATCH;

					if(Application.loadedLevelName == "PatchScene")
					{
						SetLoginButton(LoginType.LT_LIST);
					}
					else 
					{
						UIManagerScript.instance.HidePanel(UI_PANEL.PATCH_PANEL);
					}

				}



			}
			// Released only on the success path, where it was created.
			version.Dispose();
			version = null;
		} else {

			// The version file request failed or timed out, so the decision falls back to cached
			// files.
			StartCoroutine(OffLineProgress());

		}

		www.Dispose();

		www = null;

	}

	/// <summary>
	/// Decides from cached files whether the game can run without patching: PATCH_FAIL_END stops
	/// the app, and PATCH_FAIL_GO continues to login.
	/// </summary>
	private IEnumerator OffLineProgress()

	{
		if (BuildVersion.ISVERSION (256))
		{
			
			Debug.Log("ALRARO:KDG OffLineProgress start");

		}



		WWW version = new WWW(AssetBundleManager.GetDirectoryWWW()+ "currentVersion.txt");


		yield return version;

	if (BuildVersion.ISVERSION (256))
		{
			Debug.Log("ALRARO:KDG OffLineProgress txt currentVersion.txt read");
		}



		// With no installed data version, nothing can run offline, so the flow ends.
		if (version.isDone && version.error == null)

		{

			string dataVersion = "0.0.0.0.1";



			StringReader strReader = new StringReader(version.text);

			dataVersion = strReader.ReadLine();

			strReader.Close();



			PatchVersion.dataVersion = dataVersion;



			// In this class only CheckVersion's forced-update branch writes ServerPatch.txt; if it
			// can't be read, play continues.
			WWW serverPatch = new WWW(AssetBundleManager.GetDirectoryWWW()  + "ServerPatch.txt");

			yield return serverPatch;

			if (BuildVersion.ISVERSION (256))


			{


				Debug.Log("ALRARO:KDG OffLineProgress txt ServerPatch.txt read");


			}



			if (serverPatch.isDone && serverPatch.error == null)

			{

				//liveVersion, liveDataVersion, stableaVersion

				strReader = new StringReader(serverPatch.text);

				string[] liveVersion = strReader.ReadLine().Split(new char[]{'='});

				string[] liveDataVersion = strReader.ReadLine().Split(new char[]{'='});

				string[] stableaVersion = strReader.ReadLine().Split(new char[]{'='});



				// Each line's last value after '=' is used; an app older than the cached stable
				// version ends the flow.
				if (AssetBundleManager.IsLeftVersionBig(stableaVersion[stableaVersion.Length-1] , PatchVersion.version))

				{

					patchProgress = PatchProgress.PATCH_FAIL_END;

				}

				else if (AssetBundleManager.IsLeftVersionBig(PatchVersion.version, PatchVersion.dataVersion) &&
					AssetBundleManager.IsLeftVersionBig(liveDataVersion[liveDataVersion.Length-1] , PatchVersion.dataVersion))

				{

					// Also ends when the installed data is behind both the app version and the
					// cached live data value, because that data can't be fetched offline.
					patchProgress = PatchProgress.PATCH_FAIL_END;

				}

				else {

					// The cached versions allow play, so the flow continues without patching.
					patchProgress = PatchProgress.PATCH_FAIL_GO;

				}

			}

			else

			{

				patchProgress = PatchProgress.PATCH_FAIL_GO;

			}

			serverPatch.Dispose();
			serverPatch = null;

		}

		else

		{

			patchProgress = PatchProgress.PATCH_FAIL_END;

		}



		// Hong Kong builds show an alert instead of the login buttons even when play could
		// continue; other builds go on to login.
		if (patchProgress == PatchProgress.PATCH_FAIL_GO)

		{

			if(PatchVersion.countryType == CountryType.HONGKONG)

			{

				if (BuildVersion.ISVERSION (256))
				{
					Debug.LogWarning("ALRARO:KDG OffLineProgress NO");

				}
				
				AndroidManager.Instance.showAlertDialog("An Internet connection is required for the first login.\nPlease restart the game in where the network signal is strong.");

			}

			else

			{

				if (BuildVersion.ISVERSION (256))
				{
					Debug.Log("ALRARO:KDG PATCH_FAIL_GO Application.LoadLevel(LoadScene);");
				}



				SetPanel (PatchPanelType.PPY_NONE);

				SetLoginButton(LoginType.LT_LIST);

			}

		}

		else if (patchProgress == PatchProgress.PATCH_FAIL_END)

		{
				if (BuildVersion.ISVERSION (256))


			{


				Debug.Log("ALRARO:KDG PATCH_FAIL_END  Application.Quit();");


			}

			// The alert text for the ending case is chosen by country; other countries get no
			// dialog here.
			if(PatchVersion.countryType == CountryType.USA || PatchVersion.countryType == CountryType.HONGKONG)

			{

				AndroidManager.Instance.showAlertDialog("An Internet connection is required for the first login.\nPlease restart the game in where the network signal is strong.");

			}

			else if(PatchVersion.countryType == CountryType.THAI)

			{

				AndroidManager.Instance.showAlertDialog("จำเป็นต้องมีการเชื่อมต่ออินเทอร์เน็ตเมื่อเข้าสู่ระบบครั้งแรก \nโปรดเริ่มต้นเกมในบริเวณที่มีสัญญาณเครือข่ายแรง");

			}

		}
		version.Dispose();
		version = null;
	}



	/// <summary>
	/// Steps of the patch flow. PATCH_PREPARE means bundle downloads are running and Update tracks
	/// them; PATCH_END means all files matched; PATCH_FAIL_GO means patching failed or was skipped
	/// but play may continue; PATCH_FAIL_END makes SelectCompleteOK quit.
	/// </summary>
	private enum PatchProgress

	{

		PATCH_START,

		PATCH_PREPARE,

		PATCH_END,

		PATCH_FAIL_GO,

		PATCH_FAIL_END,

        NO_PATCH //에셋 업데이트가 필요하지 않은 상태일 때


	}

	/*

		Patch GameFile

	 */	

	private IEnumerator DataPatchProgress(string version)

	{

		// Creates the local data folder before any file is written into it.
		AssetBundleManager.CreateDataFolder();

		patchProgress = PatchProgress.PATCH_START;

		// The folder URL is patch address + lower-case build target + low-version suffix + '/' +
		// data version + '/', kept in a field so that retries reuse it.
		patchFolderAddress = patchAddress +AssetBundleManager.GetBuildTargetString(PatchVersion.marketType).ToLower() +AssetBundleManager.GetLowVersionString (PatchVersion.isLowVersion) + "/" + version + "/";

		WWW download = new WWW(patchFolderAddress + "PatchInfo.txt");

		yield return download;

		if (BuildVersion.ISVERSION (256))
		{
			Debug.Log("ALRARO:KDG " + patchFolderAddress+"PatchInfo.txt");
		}

		if (download.isDone && download.error == null)

		{

			if (BuildVersion.ISVERSION (256))
			{
				Debug.Log("ALRARO:KDG DownLoadFile PatchInfo.txt");
			}

			// open file stream

			FileStream cache = new FileStream(AssetBundleManager.GetDirectorySystem()  + "PatchInfo.txt",FileMode.Create);



			// write data

			cache.Write(download.bytes, 0, download.bytes.Length);



			// clean up

			cache.Close();



			// PatchInfo.txt holds a version line, skipped here, then one comma-separated line of
			// bundle names.
			StringReader strReader = new StringReader(download.text);



			//Version

			strReader.ReadLine();

			string[] files = strReader.ReadLine().Split(new char[]{','});



			// The last comma-separated part is neither counted nor downloaded: 'a,b,c,' splits
			// into four parts, the last one empty, and gives three files.
			totalPatchCount = files.Length - 1;

			if (BuildVersion.ISVERSION (256))
			{
				Debug.Log("ALRARO:KDG files.Length " + files.Length);
			}

			SetPanel(PatchPanelType.PPY_DOWNLOAD);

			



			// Set after totalPatchCount is known, so Update's comparison uses this patch's total.
			patchProgress = PatchProgress.PATCH_PREPARE;



			string currentTxt = AssetBundleManager.GetDirectorySystem() + "currentVersion.txt"; 



			if (Directory.Exists(currentTxt)) {

				Directory.Delete(currentTxt);

			} 



			if (BuildVersion.ISVERSION (256))
			{
				Debug.Log("ALRARO:KDG files.Length " + files.Length);
			}

			// Every bundle check starts at once as its own coroutine; they finish in any order,
			// and only the shared counter records progress.
			for(int i = 0; i < totalPatchCount; i++){

				StartCoroutine(DownLoadMD5(patchFolderAddress, files[i]));

			}

		}
		else
		{

			if (BuildVersion.ISVERSION (256))
			{

				Debug.Log("ALRARO === [E]Error : download.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + download.error);



			}
			// Marks failure, then OffLineProgress recomputes the state from cached files.
			patchProgress = PatchProgress.PATCH_FAIL_END;
			StartCoroutine(OffLineProgress());

		}

		download.Dispose();
		download = null;
	}



	/// <summary>
	/// The first line of the downloaded name.txt is the expected MD5 of the bundle; a local bundle
	/// that already matches counts as done without a download.
	/// </summary>
	private IEnumerator DownLoadMD5(string address, string fileName)

	{

		if (BuildVersion.ISVERSION (256))
		{
			Debug.Log("ALRARO:KDG DownLoadMD5 " + fileName);
		}



		WWW download = new WWW(address + fileName + ".txt");

		yield return download;



		if (download.isDone && download.error == null)

		{

			// The checksum file is cached next to the bundle as name.txt.
			FileStream cache = new FileStream(AssetBundleManager.GetDirectorySystem() + fileName + ".txt",FileMode.Create);

			cache.Write(download.bytes, 0, download.bytes.Length);

			cache.Close();



			StringReader strReader = new StringReader(download.text);



			string md5Key = strReader.ReadLine();



			string fileKey = AssetBundleManager.GetMD5OfFile(AssetBundleManager.GetDirectorySystem() + fileName + ".unity3d");



			if (md5Key.Equals(fileKey)) {
				currentPatchCount++;

			} else {

				StartCoroutine(DownLoadFile(address, fileName, md5Key));

			}

		}

		else

		{

			// A failed checksum request starts the same file again with the shared folder address,
			// and repeats until it succeeds.
			StartCoroutine(DownLoadMD5(patchFolderAddress, fileName));

		}

		download.Dispose();
		download = null;
	}



	/// <summary>
	/// Downloads name.unity3d, overwrites the local copy and checks it against the MD5 that
	/// DownLoadMD5 passed in.
	/// </summary>
	private IEnumerator DownLoadFile(string address, string fileName, string md5Key)

	{

		WWW download =new WWW(address + fileName+ ".unity3d");

		yield return download;

		if (download.isDone && download.error == null)

		{

			FileStream cache = new FileStream(AssetBundleManager.GetDirectorySystem() + fileName + ".unity3d",FileMode.Create);

			cache.Write(download.bytes, 0, download.bytes.Length);

			cache.Close();



			string fileKey = AssetBundleManager.GetMD5OfFile(AssetBundleManager.GetDirectorySystem() + fileName + ".unity3d");

			if (md5Key.Equals(fileKey)) {

				currentPatchCount++;

				if (BuildVersion.ISVERSION (256))
				{
					Debug.Log("ALRARO:KDG DownLoadFile " + fileName + ".unity3d");
				}

			} else {

				// A mismatch restarts from the checksum step, which fetches the expected MD5 again
				// before another download.
				StartCoroutine(DownLoadMD5(patchFolderAddress, fileName));

				if (BuildVersion.ISVERSION (256))
				{
					Debug.Log("ALRARO:KDG " + Time.frameCount + " ERROR DownLoadFile " + fileName + ".unity3d" );
				}

			}

		}
		else
		{
			// A failed download also goes back to the checksum step.
			StartCoroutine(DownLoadMD5(patchFolderAddress, fileName));

			if (BuildVersion.ISVERSION (256))
			{
				Debug.Log("ALRARO:KDG " + Time.frameCount + " ERROR DownLoadFile " + fileName + ".unity3d" );
			}

		}
		download.Dispose();
		download = null;
	}



	/// <summary>
	/// Posts a DisallowReq as JSON and hands the DISALLOW_PACKAGE result to AndroidManager, which
	/// stores it and runs CheckAndroidHack; a failed request is only logged.
	/// </summary>
	private IEnumerator CheckAndroidHackCor()

	{

		DisallowReq diasllowReq = new DisallowReq ();


	
		string body = JsonConvert.SerializeObject (diasllowReq);



		if (BuildVersion.ISVERSION (256)) {

			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+" Send : " + body );

		}



		UTF8Encoding u8 = new UTF8Encoding();

		byte[] temp = null;

		temp = u8.GetBytes(body);

		

		WWW www = new WWW (URL_TABLE.game_disallowpackage ,temp);



		float fDelayTime = 0.0f;

		yield return www;



		if (www.error == null) {

			if (fDelayTime < 10.0f) {

				if (BuildVersion.ISVERSION (256)) {

					Debug.Log ("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType + " Receive : " + www.text);
				}



				JsonExSerializer.Serializer jsonSerializer = new JsonExSerializer.Serializer (typeof(DISALLOW_PACKAGE));

				AndroidManager.Instance.disallowPackage = (DISALLOW_PACKAGE)jsonSerializer.Deserialize (www.text);



				AndroidManager.Instance.CheckAndroidHack(AndroidManager.Instance.disallowPackage);

			}


		} else {

			if (BuildVersion.ISVERSION (256)) {

				Debug.Log("ALRARO:KDG ANDROID HACK PACKAGE FAIL");

			}

		}

		www.Dispose();

		www = null;

	}
	/// <summary>
	/// Returns true for any finished state. Only the first call after all files match does the
	/// finishing work, because it moves the state out of PATCH_PREPARE.
	/// </summary>
	private bool IsDataPatchEnd()

	{

		if(patchProgress == PatchProgress.PATCH_PREPARE && totalPatchCount == currentPatchCount)

		{

			patchProgress = PatchProgress.PATCH_END;



		if (BuildVersion.ISVERSION (256))


		{


				Debug.Log("ALRARO:KDG patchProgress = PatchProgress.PATCH_END;" + totalPatchCount);



		}

			// The new data version is written last, so an interrupted download leaves the old
			// version in currentVersion.txt, and the next CheckVersion sees older data and patches
			// again.
			AssetBundleManager.FileWriteString(AssetBundleManager.GetDirectorySystem()+ "currentVersion.txt", dataPatchVersion);

			PatchVersion.dataVersion = dataPatchVersion;



			System.GC.Collect();





			return true;

		}

		else if(patchProgress == PatchProgress.PATCH_FAIL_END)

		{



			return true;

		}

		else if(patchProgress == PatchProgress.PATCH_FAIL_GO)

		{



			return true;

		}
		else if(patchProgress == PatchProgress.NO_PATCH)
		{
			return true;
		}

		return false;

	}

	#endregion



	/// <summary>
	/// Returns false only when the last dot-separated part is exactly "0": 1.2.0 gives false, while
	/// 1.2.1 or 1.2.10 gives true.
	/// </summary>
	public static bool IsForcePatch(string version)

	{

		string[] s = version.Split(new char[]{'.'});



		if(s[s.Length - 1] == "0")

		{

			return false;

		}



		return true;

	}

	 /// <summary>
	 /// Removes every occurrence of one character by splitting on it and joining the parts; "1.2.3"
	 /// with '.' gives "123".
	 /// </summary>
	 public static string StringRemoveChar( string str, char remove )

    {

        string[] words = str.Split( remove );

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < words.Length; ++i)

        {

            sb.Append(words[i]);

        }

        return sb.ToString();

    }

	/// <summary>
	/// Switches the data panel to its forced wording and sets forceStop, so its Next button quits
	/// instead of skipping.
	/// </summary>
	void ForceDataPach()

	{

		forceStop = true;



		dataPatchTextLabel.text = DB.instance.GetString ("DATA_PATCH_TEXT2");

		dataNextBtnLabel.text = DB.instance.GetString ("FORCE_STOP");

	}



	void ForceFilePatch()

	{

		forceStop = true;



		filePatchTextLabel.text = DB.instance.GetString ("FILE_PATCH_TEXT2");

		fileNextBtnLabel.text = DB.instance.GetString ("FORCE_STOP");

	}



	/// <summary>
	/// Hides the login buttons and all four patch panels first, so at most one panel shows;
	/// PPY_NONE also hides the backdrop.
	/// </summary>
	void SetPanel(PatchPanelType type)

	{

		// disable

		SetLoginButton(LoginType.LT_NONE);

		completePanel.gameObject.SetActive(false);

		dataPatchPanel.gameObject.SetActive(false);

		downloadPanel.gameObject.SetActive(false);

		filePatchPanel.gameObject.SetActive(false);



		switch(type)

		{

		case PatchPanelType.PPY_NONE:			{ panelBackground.gameObject.SetActive(false);	break; }

		case PatchPanelType.PPY_COMPLETE:		{ panelBackground.gameObject.SetActive(true);  completePanel.gameObject.SetActive(true);	break; }

		case PatchPanelType.PPY_DATA:			{ panelBackground.gameObject.SetActive(true);	 dataPatchPanel.gameObject.SetActive(true);	break; }

		case PatchPanelType.PPY_DOWNLOAD:		{ panelBackground.gameObject.SetActive(true);  downloadPanel.gameObject.SetActive(true);	break; }

		case PatchPanelType.PPY_FILE:			{ panelBackground.gameObject.SetActive(true);  filePatchPanel.gameObject.SetActive(true);	break; }

		}

	}



	/// <summary>
	/// Clears the title texture from its material before destroying the patch UI root.
	/// </summary>
	void SelectClose ()

	{

		titleTexture.material.mainTexture = null;



		Destroy(patchPanelMgr.gameObject);



		patchPanelMgr = null;

	}







    /// <summary>
    /// Pauses game time while the game view is hidden and resumes at normal speed when it returns.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
         if (!isGameShown)
         {
             Time.timeScale = 0;
         }
         else
         {
             Time.timeScale = 1;
         }
     }




	/// <summary>
	/// Hong Kong builds log in through the helper. Other builds initialise SPFacebook, whose
	/// facebook_inited event reaches OnFacebookInit where Start registered it.
	/// </summary>
	void SelectFacebook() {

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log("SelectFacebook" + Singletone<SPFacebook>.instance.IsLoggedIn);



		}



		if(PatchVersion.countryType == CountryType.HONGKONG)

		{

			AlraroMunerisHelper.Instance.logevent("BUTTON_FACEBOOK_LOGIN");
			AlraroMunerisHelper.Instance.facebookLogin();

		}

		else

		{

			Singletone<SPFacebook>.instance.Init ();

		}

	}



	/// <summary>
	/// Connects only when not already connected; a connection raises player_connected, which loads
	/// the player and ends in OnGooglePlayLogin.
	/// </summary>
	void SelectGoogle() {

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log("SelectGoogle : " + GooglePlayConnection.state);

		}

		if(PatchVersion.countryType == CountryType.HONGKONG)

		{

			AlraroMunerisHelper.Instance.googlePlusLogin();

		}

		else if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) 

		{

			Singletone<GooglePlayConnection>.instance.connect ();

		}

	}



	/// <summary>
	/// Guest login uses the device's unique identifier as both ID and password, saves it and loads
	/// LoadScene.
	/// </summary>
	void SelectGuest() {



		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("SelectGuest");

		}



		if(PatchVersion.countryType == CountryType.HONGKONG)

		{

			AlraroMunerisHelper.Instance.logevent("BUTTON_GUEST_LOGIN");

		}



		AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Guest;



		AndroidManager.Instance.sLoginID = SystemInfo.deviceUniqueIdentifier;



		AndroidManager.Instance.sPWD = SystemInfo.deviceUniqueIdentifier;



		SaveLoginSetting();



		Application.LoadLevel("LoadScene");

	}



	/// <summary>
	/// Shows the first-login buttons again and flags the new-ID flow, so SaveLoginSetting replaces
	/// a stored ID.
	/// </summary>
	void SelectNewID() {



		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("SelectNewID");

		}



		SetLoginButton (LoginType.LT_NEWID);



		bNewIDLogin = true;

	}



	/// <summary>
	/// Continues with the saved login mode. Facebook and Google first make sure the service session
	/// exists, which may leave loading to a login callback; any other mode saves its settings and
	/// loads LoadScene at once.
	/// </summary>
	void SelectStart() {



		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("SelectStart >> " + AndroidManager.Instance.loginMode);

		}



		if(PatchVersion.countryType == CountryType.HONGKONG)

		{

			AlraroMunerisHelper.Instance.logevent("BUTTON_PLAY");

		}



		if (AndroidManager.Instance.loginMode == AndroidManager.LoginMode.Facebook) {

			

		if(PatchVersion.countryType == CountryType.HONGKONG)

		{

			if (BuildVersion.ISVERSION (256)) {

				Debug.Log("facebookIsLoggedIn : " + AlraroMunerisHelper.Instance.facebookIsLoggedIn());

			}





			if (AlraroMunerisHelper.Instance.facebookIsLoggedIn ())

			{

				Application.LoadLevel("LoadScene");

			} else {

				// The buttons stay hidden while the helper's login runs.
				SetLoginButton(LoginType.LT_NONE);

				AlraroMunerisHelper.Instance.facebookLogin();

			}

		}		

		else

		{

			Singletone<SPFacebook>.instance.Init();

		}



		} else if (AndroidManager.Instance.loginMode == AndroidManager.LoginMode.Google) {

		

		if(PatchVersion.countryType == CountryType.HONGKONG)

		{

			if(!AlraroMunerisHelper.Instance.googlePlusIsLoggedIn())

			{

				AlraroMunerisHelper.Instance.googlePlusLogin();

			} else {

				Application.LoadLevel("LoadScene");

			}

		}

		else if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) 

		{

			Singletone<GooglePlayConnection>.instance.connect ();

		} 

		else 

		{

			Application.LoadLevel ("LoadScene");

		}



		} else {



			SaveLoginSetting ();



			Application.LoadLevel("LoadScene");

		}

	}

	/// <summary>
	/// LT_LIST shows entries 0 to 2 when no login ID is saved and entries 3 and 4 when one is.
	/// LT_NEWID shows the first-login set again, dropping entry 2 and moving 0 and 1 after a
	/// Facebook or Google login.
	/// </summary>
	void SetLoginButton(LoginType type) {

		switch (type) {

		case LoginType.LT_NONE:

				LoginButton.SetActive (false);

				break;

		case LoginType.LT_LIST:

				LoginButton.SetActive (true);

				if (PlayerPrefs.HasKey (SAVEKEY.LOGIN_ID)) {

					ButtonGroup [0].SetActive (false);

					ButtonGroup [1].SetActive (false);

					ButtonGroup [2].SetActive (false);

					ButtonGroup [3].SetActive (true);

					ButtonGroup [4].SetActive (true);

					ButtonGroup [5].SetActive (false);

				} else {

					ButtonGroup [0].SetActive (true);

					ButtonGroup [1].SetActive (true);

					ButtonGroup [2].SetActive (true);

					ButtonGroup [3].SetActive (false);

					ButtonGroup [4].SetActive (false);

					ButtonGroup [5].SetActive (false);



				}





				if(PatchVersion.countryType == CountryType.HONGKONG)

				{

					// Hong Kong stacks entries 0 to 2 at y 45, -45 and -135, always shows entry 5
					// and asks the helper for its banner.
					ButtonGroup [0].transform.localPosition = new Vector2 (0f, 45f);

					ButtonGroup [1].transform.localPosition = new Vector2 (0f, -45f);

					ButtonGroup [2].transform.localPosition = new Vector2 (0f, -135f);

					ButtonGroup[5].SetActive(true);

					AlraroMunerisHelper.Instance.banner();

				}

				break;

		case LoginType.LT_NEWID:

				LoginButton.SetActive (true);

				if ((AndroidManager.Instance.loginMode == AndroidManager.LoginMode.Facebook) || 

					(AndroidManager.Instance.loginMode == AndroidManager.LoginMode.Google)) {

					ButtonGroup [0].SetActive (true);

					ButtonGroup [1].SetActive (true);

					ButtonGroup [0].transform.localPosition = new Vector2 (0f, -30f);

					ButtonGroup [1].transform.localPosition = new Vector2 (0f, -120f);

					ButtonGroup [2].SetActive (false);

				} else {

					ButtonGroup [0].SetActive (true);

					ButtonGroup [1].SetActive (true);

					ButtonGroup [2].SetActive (true);

				}

				ButtonGroup [3].SetActive (false);

				ButtonGroup [4].SetActive (false);



				// Entry 5 is left untouched for Hong Kong, so it keeps the state LT_LIST gave it.
				if(PatchVersion.countryType != CountryType.HONGKONG)

				{

					ButtonGroup[5].SetActive(false);

				}

				break;

		}

	}



	void MunerisPrivacyPolicy()

	{

		AlraroMunerisHelper.Instance.privacypolicy();

	}



	void OnGooglePlayLogin(string playerID)

	{

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("OnGooglePlayLogin");

		}



		AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Google;



		AndroidManager.Instance.sLoginID = playerID + "@gg";

		AndroidManager.Instance.sPWD = AndroidManager.Instance.GetMD5Hash (AndroidManager.Instance.sLoginID);



		SaveLoginSetting();



		Application.LoadLevel("LoadScene");

	}



	void OnPlayerDisconnected() {

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("OnPlayerDisconnected");

		}

	}



	void OnPlayerConnected() {

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("OnPlayerConnected");

		}



		Singletone<GooglePlayManager>.instance.loadPlayer ();

	}



	void OnPlayerInfoLoaded(CEvent e) {

		GooglePlayResult result = e.data as GooglePlayResult;



		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("OnPlayerInfoLoaded");

		}



		// Only a successful player load logs in; on failure the error is logged and the buttons
		// stay as they are.
		if (result.isSuccess) {

			OnGooglePlayLogin(Singletone<GooglePlayManager>.instance.player.id);

		} else {

			Debug.LogError("OnPlayerInfoLoaded error: " + result.message);

		}

	}



	/// <summary>
	/// An existing session goes straight to OnFacebookAuth; otherwise a login is requested with
	/// email and publish permissions, and its success raises authentication_succeeded.
	/// </summary>
	void OnFacebookInit() {

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("OnFacebookInit");

		}



		if (Singletone<SPFacebook>.instance.IsLoggedIn)

		{

			OnFacebookAuth();

		}

		else

		{

			Debug.Log("Facebook Login -> false");

			Singletone<SPFacebook>.instance.Login("email,publish_actions");

		}

	}



	void OnFacebookAuth() {

		if (BuildVersion.ISVERSION (256)) {

			Debug.Log ("OnFacebookAuth >> " + bFacebookLogin);

		}



		// bFacebookLogin lets only the first of the init path, the authentication event and
		// facebookAuth save credentials and load the scene.
		if (!bFacebookLogin) {

			bFacebookLogin = true;



			AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Facebook;



			AndroidManager.Instance.sLoginID = Singletone<SPFacebook>.instance.UserId + "@fb";

			AndroidManager.Instance.sPWD = AndroidManager.Instance.GetMD5Hash (AndroidManager.Instance.sLoginID);



			SaveLoginSetting ();



			Application.LoadLevel ("LoadScene");

		}

	}



	/// <summary>
	/// Each listener is removed only if its singleton still exists, because objects can be
	/// destroyed in any order when a scene unloads.
	/// </summary>
	void OnDestroy() {

		if (!Singletone<GooglePlayConnection>.IsDestroyed) {
			Singletone<GooglePlayConnection>.instance.removeEventListener ("player_connected", OnPlayerConnected);
			Singletone<GooglePlayConnection>.instance.removeEventListener ("player_disconnected", OnPlayerDisconnected);
		}

		if (!Singletone<GooglePlayManager>.IsDestroyed) {
			Singletone<GooglePlayManager>.instance.removeEventListener ("player_loaded", OnPlayerInfoLoaded);
		}

		if (!Singletone<SPFacebook>.IsDestroyed) {
			Singletone<SPFacebook>.instance.removeEventListener ("facebook_inited", OnFacebookInit);
			Singletone<SPFacebook>.instance.removeEventListener ("authentication_succeeded", OnFacebookAuth);
		}

	}



	/// <summary>
	/// Keeps the first saved ID: credentials are written only when none are stored, unless the
	/// new-ID flow brings a different ID, which clears the old pair first. For example, with A
	/// saved, a new-ID login as B clears A and stores B; without the flag, B isn't stored.
	/// </summary>
	private void SaveLoginSetting()

	{

		if (bNewIDLogin == true && string.Compare (PlayerPrefs.GetString (SAVEKEY.LOGIN_ID), AndroidManager.Instance.sLoginID) != 0) {



			PlayerPrefs.DeleteKey (SAVEKEY.LOGIN_ID);

			PlayerPrefs.DeleteKey (SAVEKEY.PASSWORD);

		}



		if (!PlayerPrefs.HasKey (SAVEKEY.LOGIN_ID)) {

			PlayerPrefs.SetString (SAVEKEY.LOGIN_ID, AndroidManager.Instance.sLoginID);

			PlayerPrefs.SetString (SAVEKEY.PASSWORD, AndroidManager.Instance.sPWD);

		}

	}



	/// <summary>
	/// Same as OnFacebookAuth, but with the user ID passed in.
	/// </summary>
	void facebookAuth(string sUserID) {



		if (!bFacebookLogin) {

			bFacebookLogin = true;



			AndroidManager.Instance.loginMode = AndroidManager.LoginMode.Facebook;



			AndroidManager.Instance.sLoginID = sUserID + "@fb";

			AndroidManager.Instance.sPWD = AndroidManager.Instance.GetMD5Hash (AndroidManager.Instance.sLoginID);



			SaveLoginSetting();



			Application.LoadLevel("LoadScene");

		}

	}

}
