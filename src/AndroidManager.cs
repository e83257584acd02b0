#if UNITY_ANDROID
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AndroidManager : MonoBehaviour {

	public delegate void DelegateString(string str);

	private static AndroidManager _instance;

	public Camera nguiCamera;
	public UIAnchor anchor;
	public UIPanel uipanel;

	public DelegateString delegateString;
	public DelegateString getEventString;
	
	public string sLoginID;		// Login Login ID
	public string sPWD;			// Login Login PWD
	public string sAcc;			// computer id
	
	public string sQmeUID;		// qme unique id
	public string sQchestID;	// qchest true id
	
	private AndroidJavaObject activity;
	
	public static string receipt;
	
	public static DelegateString buyItemResultEvent;

	// Use this for initialization
	void Awake() {
		
		if(PatchVersion.countryType == CountryType.USA || PatchVersion.countryType == CountryType.HONGKONG)
		{
			base64EncodedPublicKey = "YOUR_USA_LICENSE_PUBLIC_KEY";
			AssetBundleManager.redirectURL = "http://us.patch.example/fstryadmin/_redirect.php?store=";
		}
		else
		{
			AssetBundleManager.redirectURL = "http://th.patch.example/fstryadmin/_redirect.php?store=";
			base64EncodedPublicKey = "YOUR_THAI_LICENSE_PUBLIC_KEY";
		}
		
		AndroidNative.CallNativeFunc( "initUnity" );
		activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		
		DontDestroyOnLoad (this);
	}
	
	public event Action authDidSucceedEvent;
    public event Action<string> authDidFailEvent;
	
	public event Action<string> graphRequestDidSucceedEvent;
    public event Action<string> graphRequestDidFailEvent;
	
	public event Action ShowAlertDialogOKEvent;
	public event Action ShowAlertDialogCancelEvent;
	
	public static AndroidManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(AndroidManager)) as AndroidManager;

                if (_instance == null)
                {
                    var go = new GameObject("AndroidManager");
                    go.AddComponent<AndroidManager>();
                    _instance = go.GetComponent<AndroidManager>();
                }
            }
			
            return _instance;
        }
    }

	void Start () {
		
		if(PatchVersion.countryType == CountryType.USA) {
			sProductID = new string[] 
			{
				   "com.lorledex.webuildstory.us.alraro_01",
				   "com.lorledex.webuildstory.us.alraro_02",
				   "com.lorledex.webuildstory.us.alraro_03",
				   "com.lorledex.webuildstory.us.alraro_04",
				   "com.lorledex.webuildstory.us.alraro_05",
				   "com.lorledex.webuildstory.us.alraro_06",
				   "com.lorledex.webuildstory.us.alraro_07",
				   "com.lorledex.webuildstory.us.alraro_08"			
			};
		}
		else if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			sProductID = new string[] 
			{
				   "package1",
				   "package2",
				   "package3",
				   "package4",
				   "package5",
				   "package6",
				   "package7",
				   "package8"			
			};
		}
		else {
			sProductID = new string[] 
			{
				   "com.lorledex.webuildstory.thai.alraro_01",
				   "com.lorledex.webuildstory.thai.alraro_02",
				   "com.lorledex.webuildstory.thai.alraro_03",
				   "com.lorledex.webuildstory.thai.alraro_04",
				   "com.lorledex.webuildstory.thai.alraro_05",
				   "com.lorledex.webuildstory.thai.alraro_06",
				   "com.lorledex.webuildstory.thai.alraro_07",
				   "com.lorledex.webuildstory.thai.alraro_08"			
			};
		}
		
		if(PatchVersion.countryType == CountryType.USA)
		{
			InAppInit();
		}
	}
	
	public void LoadGallery(DelegateString CallBackMethod, int type, int seq) {
		
		iPictureType = type;
		delegateString = null;
		delegateString = CallBackMethod;
		AndroidNative.CallNativeFunc( "LoadGallery", type, seq );
	}
	
	IEnumerator GetTexture2DFromPath(string path) {
		WWW www = new WWW(path);
		yield return www;
		string sPath = null;
		Texture2D texture = www.texture;
		
		if(iPictureType == 0) {
			sPath = ProfileScript_NGUI.myPictureUrl;
			texture = ScaleTexture(texture, 160, 160);
		}
		else {
			sPath = AssetBundleManager.GetDirectorySystem() + "/cache/" + UccManager.Instance.UccSeq.ToString() + ".png";
			texture = ScaleTexture(texture,160,120);
		}
		
		System.IO.File.WriteAllBytes(sPath, texture.EncodeToPNG());
		CallBackString(sPath);
	}
	
	public void CallBackString(string str) {
		if(delegateString != null) {
			delegateString(str);
		}
	}
	public void LoadCamera(DelegateString CallBackMethod, int type, int seq) {
		
		iPictureType = type;
		delegateString = null;
		delegateString = CallBackMethod;
		AndroidNative.CallNativeFunc( "LoadCamera", type, seq );
	}
	
	public void SendKakaoTalk(string mail, string url) {
		ViralManager.instance.SendViral(VIRAL_TYPE.FRIEND_VIRAL);
	}
	public void SendMailContact() {

		string str0 = StringManager.instance.GetString("OPTION_STR15");
		string str1 = StringManager.instance.GetString("OPTION_EMAILDATA1");
		string str2 = StringManager.instance.GetString("OPTION_EMAILDATA2");
		string sendStr = MyPlayerInfo.playerID.ToString() + "," + AssetBundleManager.GetShowVersion() + "," + AssetBundleManager.GetPayMarket(PatchVersion.marketType) + "," + SystemInfo.operatingSystem + "," + str0 + "," + str1 + "," + str2;
		AndroidNative.CallNativeFunc( "SendMailContact", sendStr );
	}
	
	public void CheckAndroidHack(DISALLOW_PACKAGE disallowPackageName) {
		string str = string.Empty;
		for(int i=0; i<disallowPackageName.data.Length; i++) {
			str = str + "," + disallowPackageName.data[i].package;
		}
		string sendStr = DB.instance.GetString("ANDROID_HACK_TITLE") + "," + DB.instance.GetString("ANDROID_HACK_MSG") + "," + DB.instance.GetString("FORCE_STOP") + str;
		AndroidNative.CallNativeFunc( "noCheat", sendStr );
	}
	
	public string getGCMID() {
		return AndroidNative.CallNativeFuncStr( "getGCMID" );
	}
	public void setTUNE(bool exists) {
		if(PatchVersion.countryType == CountryType.USA)
			AndroidNative.CallNativeFunc( "isUserCheck", exists );
	}
	
	public void quit() {
		if(LocalDB.instance != null)
		{
			LocalDB.instance.SyncMissingData();
			WWWManager.instance.ImmediateSync();
		}
		StartCoroutine( "quitCor" );
	}
	IEnumerator quitCor() {
		yield return new WaitForSeconds( 1f );
		AndroidNative.CallNativeFunc( "quit" );
	}

	public string getMemory() {
			
		return AndroidNative.CallNativeFuncStr( "getMemory" );
	}
	
	public void sendNotification(string str) {
		AndroidNative.CallNativeFunc( "sendNotification", str );
	}
	
	public void showShortToast(string msg) {
		AndroidNative.CallNativeFunc( "showShortToast", msg );
	}
	
	public void showProgressDialog(string msg) {
		AndroidNative.CallNativeFunc( "showProgressDialog", msg );
	}
	public void setProgressDialogMsg(string msg) {
		AndroidNative.CallNativeFunc( "setProgressDialogMsg", msg );
	}
	public void hideProgressDialog() {
		StartCoroutine( "hideProgressDialogCor" );
	}
	IEnumerator hideProgressDialogCor() {
		yield return new WaitForSeconds( 0.2f );
		AndroidNative.CallNativeFunc( "hideProgressDialog" );
	}
	
	public void showProgressBar(int type) {
		AndroidNative.CallNativeFunc( "showProgressBar", type );
	}
	public void hideProgressBar() {
		StartCoroutine( "hideProgressBarCor" );
	}
	IEnumerator hideProgressBarCor() {
		yield return new WaitForSeconds( 0.2f );
		AndroidNative.CallNativeFunc( "hideProgressBar" );
	}
	
	public void showAlertDialog(string msg) {
		AndroidNative.CallNativeFunc( "showAlertDialog", msg );
	}
	
	public void showAlertDialog(string title, string msg, string btnOK, string btnCancel) {
		
		ShowAlertDialogOKEvent = null;
		ShowAlertDialogCancelEvent = null;
		AndroidNative.CallNativeFunc( "showAlertDialog", title , msg, btnOK, btnCancel );
	}
	
	public void cbShowAlertDialogOK() {

		if( ShowAlertDialogOKEvent != null ) {
			ShowAlertDialogOKEvent();
		}
	}
	
	public void cbShowAlertDialogCancel() {

		if( ShowAlertDialogCancelEvent != null ) {
			ShowAlertDialogCancelEvent();
		}
	}
	
	public string getAddress() {
		
		return AndroidNative.CallNativeFuncStr( "getAddress" );
	}
	
	public void getEventData(DelegateString CallBackMethod) {
		getEventString = null;
		getEventString = CallBackMethod;
		AndroidNative.CallNativeFunc( "getEventData" );
	}
	
	public void CallBackGetEventData(string str) {
		if(getEventString != null) {
			getEventString(str);
		}
	}
	
	public void InAppPurChaseBuyItem( int IAP_Type, string pTid, DelegateString CallBackMethod ) {
		buyItemResultEvent = null;
		buyItemResultEvent = CallBackMethod;
		
		if(isInited)
		{
			if(BuildVersion.ISVERSION(BuildVersion.m_debug))
			{
				Debug.Log("InAppPurChaseBuyItem()");
			}
			Singletone<AndroidInAppPurchaseManager>.instance.purchase(sProductID[IAP_Type]);
		}
		
	}
	
	public static void buyItemResult(string result) {
		if(buyItemResultEvent != null) {
			buyItemResultEvent(result);
		}
	}
	
	#region FaceBook
	
	public bool isSessionValid() 
	{
		return activity.Call<bool>("fb_isSessionValid");
	}
	
	public string getAccessToken() 
	{
		return string.Empty;
	}
	
	public void login() 
	{
	}
	
	public void logout() 
	{
	}
	
	public void graphRequest(string graphPath, Dictionary<string, string> parameters, bool feed) 
	{
		if(Application.platform != RuntimePlatform.Android) {
			return;
		}

		using (AndroidJavaObject paramsBundle = new AndroidJavaObject("android.os.Bundle")) {
			IntPtr method_putString = AndroidJNI.GetMethodID(paramsBundle.GetRawClass(), "putString", "(Ljava/lang/String;Ljava/lang/String;)V");
			object[] args = new object[2];
			
			if(parameters != null) {
				foreach (KeyValuePair<string, string> kvp in parameters) {
					args[0] = new AndroidJavaObject("java.lang.String", kvp.Key);
					args[1] = new AndroidJavaObject("java.lang.String", kvp.Value);
					
					AndroidJNI.CallObjectMethod(paramsBundle.GetRawObject(), method_putString, AndroidJNIHelper.CreateJNIArgArray(args));
				}
			}
		}
	}

	// Callbacks
	public void authDidSucceed(string empty) 
	{
		if (authDidSucceedEvent != null) 
		{
			authDidSucceedEvent();
		}		
	}
	
	public void authDidFail(string error) 
	{
		if (authDidFailEvent != null) 
		{
			authDidFailEvent(error);
		}	
	}
	
	public void graphRequestDidSucceed(string response) 
	{
		if (graphRequestDidSucceedEvent != null) 
		{
			graphRequestDidSucceedEvent(response);
		}	
		
	}
	
	public void graphRequestDidFail(string error) 
	{
		
		if (graphRequestDidFailEvent != null) 
		{
			graphRequestDidFailEvent(error);
		}
	}
#endregion	

#region GCM
	public void cbFocusOff(string str) {
		//메인이 꺼졌을 때
		if(InAppPushManager.instance != null)
			InAppPushManager.instance.PushFileCreate();
	}
	
	public void cbFocusOn(string str) {
		//메인이 켜졌을 때
		if(InAppPushManager.instance != null)
			InAppPushManager.instance.PushFileDelete();
	}
#endregion	

#region FRIENDLIST
	public void FriendListUpdate(string str) {
		FriendListScript_NGUI.bFriendListUpdate = true;
	}
#endregion

	public void SendTnkOffers() {
		AndroidNative.CallNativeFunc( "SendTnkOffers");
	}
	
	void OnDestory() {
		
	}
	
	void OnAlertDismissed(object sender, U3DXT.iOS.GUI.AlertViewDismissedEventArgs e)
	{
		if(e.selectedButtonIndex == 0) {
			cbShowAlertDialogOK();
		} else if(e.selectedButtonIndex == 1) {
			cbShowAlertDialogCancel();
		}
	}
	
	private int iPictureType;
	void OnMediaPicked(object sender, U3DXT.iOS.GUI.MediaPickedEventArgs e) {
		
		if( (e.image.size.Width * e.image.size.Height) < 4194304 ) {
			
			string sPath = null;
			Texture2D texture = e.image.ToTexture2D(true, 1.0f);
			Texture2D pictureResult;
			if(iPictureType == 0) {
				sPath = ProfileScript_NGUI.myPictureUrl;
				pictureResult = ScaleTexture(texture, 160, 160);
			}
			else {
				sPath = AssetBundleManager.GetDirectorySystem() + "/cache/" + UccManager.Instance.UccSeq.ToString() + ".png";
				pictureResult = ScaleTexture(texture,160,120);
			}
			byte[] bytes = pictureResult.EncodeToPNG();
			System.IO.File.WriteAllBytes(sPath, bytes);
			CallBackString(sPath);
		}
		else {
			Instance.showAlertDialog("This lack of memory is not available");
		}
	}
	
	void OnMediaCancelled(object sender, System.EventArgs e)
	{
	}
	Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
		Texture2D result = new Texture2D(targetWidth,targetHeight,TextureFormat.RGB24,true);
		Color[] rpixels = result.GetPixels(0);
		float incX = (1.0f / (float)targetWidth);
		float incY = (1.0f / (float)targetHeight);
		
		for(int i = 0 ; i < rpixels.Length ; i++) {
			rpixels[i] = source.GetPixelBilinear(incX * ((float)i % targetWidth),incY * ((float)Mathf.Floor((float)(i / targetWidth))));
		}
		result.SetPixels(rpixels,0);
		result.Apply();
		return result;
	}
#region Toast	
	void ShowToast(string msg) {
		_alertView = new U3DXT.iOS.Native.UIKit.UIAlertView();
		_alertView.message = msg;
		_alertView.Show();
		Invoke("HideToast",1.0f);
	}
	
	void HideToast () {
		if(_alertView != null) {
			_alertView.Dismiss(0,false);
			_alertView = null;
		}
	}
#endregion
	
#region Indicator
	U3DXT.iOS.Native.UIKit.UIAlertView _alertView;
	void ShowIndicator(string text, int type) {
		
		U3DXT.iOS.Native.UIKit.UIView uiView = null;
		if(U3DXT.iOS.Native.UIKit.UIApplication.SharedApplication().keyWindow.rootViewController != null && U3DXT.iOS.Native.UIKit.UIApplication.SharedApplication().keyWindow.rootViewController.view != null)
			uiView = U3DXT.iOS.Native.UIKit.UIApplication.SharedApplication().keyWindow.rootViewController.view;
		else
			uiView = U3DXT.iOS.Native.UIKit.UIApplication.SharedApplication().keyWindow;
		
		Rect windowRect = uiView.bounds;
		if(_activityView == null){
			_activityView = new U3DXT.iOS.Native.UIKit.UIView(windowRect);
			_activityIndicator = new U3DXT.iOS.Native.UIKit.UIActivityIndicatorView(U3DXT.iOS.Native.UIKit.UIActivityIndicatorViewStyle.WhiteLarge);
			_activityIndicator.hidesWhenStopped = false;
			_activityView.AddSubview(_activityIndicator);
			
			_activityLabel = new U3DXT.iOS.Native.UIKit.UILabel(windowRect);
			_activityLabel.textAlignment = U3DXT.iOS.Native.UIKit.NSTextAlignment.Center;
			_activityLabel.backgroundColor = U3DXT.iOS.Native.UIKit.UIColor.ClearColor();
			_activityLabel.textColor = U3DXT.iOS.Native.UIKit.UIColor.WhiteColor();
			_activityLabel.numberOfLines = 2;
			_activityView.AddSubview(_activityLabel);
		}
		
		if(type == 2) {
			_activityView.alpha = 0.8f;
			_activityView.backgroundColor = U3DXT.iOS.Native.UIKit.UIColor.BlackColor();
		} else {
			_activityView.backgroundColor = null;
		}
		
		_activityView.frame = windowRect;
		
		Rect actRect = _activityIndicator.frame;
		if(type == 0) {
			actRect.x = windowRect.width/2 - actRect.width/2;
			actRect.y = windowRect.height/2 + actRect.height;
		} else if(type == 1) {
			actRect.x = windowRect.width/2 - actRect.width/2;
			actRect.y = windowRect.height/2 + actRect.height*2;
		} else if(type == 2) {
			actRect.x = windowRect.width/2 - actRect.width/2;
			actRect.y = windowRect.height/2 - actRect.height/2;
		}
		
		_activityIndicator.frame = actRect;
		
		Rect labelRect = new Rect(0, actRect.yMax, windowRect.width, actRect.height*2);
		_activityLabel.frame = labelRect;
		
		_activityLabel.text = text;
		
		if(_activityView.superview == null){
			_activityIndicator.StartAnimating();
			uiView.AddSubview(_activityView);
		}
	}
	void HideIndicator () {
		if(_activityView != null && _activityView.superview != null){
			_activityView.RemoveFromSuperview();
			_activityIndicator.StopAnimating();
		}
	}
	
	U3DXT.iOS.Native.UIKit.UIView _activityView;
	U3DXT.iOS.Native.UIKit.UIActivityIndicatorView _activityIndicator;
	U3DXT.iOS.Native.UIKit.UILabel _activityLabel;
#endregion
	
	#region LocalNotication
	public void ScheduleLocalNoti(int seconds,string text) {
		}
	#endregion
	
	void Update() {
		
	}

	void OnApplicationPause(bool pause) {
		
	}
	
	public string sHexToken;	
	private bool bTokenSent;
	
#region In App Billing
	
	public static string[] sProductID;
	
	private int iPurchaseID;
	
	public DISALLOW_PACKAGE disallowPackage;
	
	private bool isInited = false;
	
	public bool syncFlag;
	public string base64EncodedPublicKey = "YOUR_THAI_LICENSE_PUBLIC_KEY";
	
	void OnInitializationCompleted(object sender, U3DXT.iOS.IAP.InitializationEventArgs e)
	{
	    
	}
	
	void OnInitializationFailed(object sender, U3DXT.iOS.IAP.InitializationEventArgs e)
	{
	}
	
	void OnTransactionCompleted(object sender, U3DXT.iOS.IAP.TransactionEventArgs e)
	{
		byte[] Recpt = e.transaction.transactionReceipt.ToByteArray();
		System.Text.Encoding enc = System.Text.Encoding.UTF8;
		String Trecpt= enc.GetString(Recpt);
		buyItemResult("Success\n\r\t"+e.transaction.transactionIdentifier+"\n\r\t"+e.productID+"\n\r\t"+Trecpt+"\n\r\t0\n\r\t");
	}

	void OnTransactionFailed(object sender, U3DXT.iOS.IAP.TransactionEventArgs e)
	{
		buyItemResult("" + e.productID + ", " + e.quantity + ", " + e.error.LocalizedDescription());
	}
	
	#region IN APP INIT
	private void OnMailCompleted(object sender, U3DXT.iOS.Social.MailCompletedEventArgs e)
	{
	}
	
	private void InAppInit()
	{
			if(BuildVersion.ISVERSION(BuildVersion.m_debug))
			{
				Debug.Log("InAppInit()");
			}
		
			for(int i = 0 ; i < 8 ; ++i)
			{
				Singletone<AndroidInAppPurchaseManager>.instance.addProduct(sProductID[i]);
			}
		
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
			
			Singletone<AndroidInAppPurchaseManager>.instance.loadStore(base64EncodedPublicKey);
	}
	#endregion
	
	public void SetReceiptData(string temp)
	{
		receipt = temp;
	}
		
	public static void purchase(string SKU)
	{
		Singletone<AndroidInAppPurchaseManager>.instance.purchase(SKU);
	}

	public static void consume(string SKU)
	{
		Singletone<AndroidInAppPurchaseManager>.instance.consume(SKU);	
	}

	private void OnProductPurchased(CEvent e)
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnProductPurchased()");
		}
		
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess)
		{
			if(BuildVersion.ISVERSION(BuildVersion.m_debug))
			{
				Debug.Log("Product Purchased = " + result.purchase.SKU);
			}
			
			OnProcessingPurchasedProduct(result.purchase);
		}
		else
		{
			if(BuildVersion.ISVERSION(BuildVersion.m_debug))
			{
				Debug.Log("Product Purchase Failed = " + result.response.ToString() + " " + result.message);
			}
		}
		
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
		}
	}

	private void OnBillingConnected(CEvent e)
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnBillingConnected()");
		}
		
		BillingResult result = e.data as BillingResult;
		
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
			
		if(result.isSuccess)
		{
			Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		}
		
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("Connection Responce = " + result.response.ToString() + " " + result.message);
		}
	}
	
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnProcessingPurchasedProduct()" + purchase.token + " " + purchase.signature);
		}
		
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnProcessingPurchasedProduct()" + purchase);
		}
		
		consume(purchase.SKU);
	}
	
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnProcessingConsumeProduct()");
		}
		buyItemResult("Success\n\r\t" + purchase.SKU + "\n\r\t" + receipt + "\n\r\t0\n\r\t");
	}
	
	private void OnRetriveProductsFinised(CEvent e)
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnRetriveProductsFinised()");
		}
		
		BillingResult result = e.data as BillingResult;
		
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		
		if(result.isSuccess)
		{
			UpdateStoreData();
			isInited = true;
			
			if(BuildVersion.ISVERSION(BuildVersion.m_debug))
			{
				Debug.Log("Success" + "  Billing init complete inventory contains: " + Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");
			}
		}
		else
		{
			if(BuildVersion.ISVERSION(BuildVersion.m_debug))
			{
				Debug.Log("Connection Responce Failed = " + result.response.ToString() + " " + result.message);
			}
		}
		
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	private static void OnProductConsumed(CEvent e)
	{
		BillingResult result = e.data as BillingResult;
		
		if(result.isSuccess)
		{
			OnProcessingConsumeProduct(result.purchase);
		}
		else
		{
			AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}
	
	static void UpdateStoreData()
	{
		for(int i = 0 ; i < 8 ; ++i)
		{
			if(Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(sProductID[i]))
			{
				consume(sProductID[i]);
			}
		}
	}
#endregion
	
	public string GetMD5Hash(string input)
	{
		System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] bs = System.Text.Encoding.UTF8.GetBytes(input);
		bs = x.ComputeHash(bs);
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		foreach (byte b in bs)
		{
			s.Append(b.ToString("x2").ToLower());
		}
		string result = s.ToString();
		return result;
	}
	
	public enum LoginMode
	{
		Facebook,
		Google,
		Guest,
		Null,
	}
	
	public LoginMode loginMode = LoginMode.Null;
	
	public void SetLoginModeCheck() {
		string loginID = string.Empty;
		if(!PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID)) {
			loginMode = LoginMode.Null;
			return;
		}
		
		loginID = PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
		if(loginID.Contains("@fb")) {
			loginMode = LoginMode.Facebook;
		} else if(loginID.Contains("@gg")) {
			loginMode = LoginMode.Google;
		} else {
			loginMode = LoginMode.Guest;
		}
	}
}
#endif
