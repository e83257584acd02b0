/*
 * Drives the profile panel: Start fills its labels with localized strings, happy-point values,
 * level, nickname and saved login ID, and shows a cached profile picture if one is on disk.
 * SelectNicNameChange checks the typed nickname and either commits it to the player info or
 * restores the old one. A camera or gallery pick returns through CallbackGallery, which shows the
 * cached picture and starts the UpLoadFile coroutine. UpLoadFile posts the image with an MD5 of
 * the cached file. SetPicture sends the same URL to both textures and to the main UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonExSerializer;

public class ProfileScript_NGUI : MonoBehaviour 
{
	public UIPanel profilePanel;
	
	public UILabel profileTitle;
	public UILabel petPointText;
	public UILabel decoPointText;
	public UILabel landMarkPointText;
	public UILabel okBtnText;
	public UILabel textAccount;
	public UILabel textID;
	public UILabel textLv;
	public UILabel textName;
	public UILabel textNicName;
	public UIInput textFieldNicName;
	
	public UIPanel popup;
	public UITexture picture1;
	public UITexture picture2;

	public GameObject contensInfo;
	public GameObject contensHappy;
	
	public UILabel[] happyPointText;

	/// <summary>
	/// MYPICTURE is used as the seqno, the uploaded file name and the picture ID passed to the
	/// camera and gallery loaders. myPictureUrl is the cache path built from it.
	/// </summary>
	public static int MYPICTURE = 100000;
	public static string myPictureUrl = AssetBundleManager.GetDirectorySystem() + "cache/" + MYPICTURE.ToString() + ".png";
	// Use this for initialization
	void Start () 
	{
		GameManager.ConvertUIResolutionNGUI(profilePanel, Variable.GetVector3(0f, 0f, 2500f));
		
		// The popup and the happiness help start hidden. SelectQuestion later swaps contensHappy
		// with contensInfo.
		popup.gameObject.SetActive(false);
		contensHappy.SetActive(false);

		profileTitle.text = StringManager.instance.GetString("PROFILE_STR1");	//! 편의성 지수
		petPointText.text = MainUIScript_NGUI.instance.GetCurHappyPoint().ToString();
		decoPointText.text = (MainUIScript_NGUI.instance.GetMaxHappyPoint()).ToString();
		// The landmark level is converted to a string to use as the lookup key in the level table.
		landMarkPointText.text = DB.instance.GetT_LandMarkLevelInfo(MyPlayerInfo.GetLandMarkLevel().ToString()).MaxHappyPoint.ToString();

		textName.text = StringManager.instance.GetString("PROFILE_STR4");	//! 닉 네임
		textFieldNicName.value = MyPlayerInfo.playerInfo.PlayerNM;

		textLv.text = StringManager.instance.GetString("PROFILE_LEVEL") + MyPlayerInfo.playerInfo.lvl;

		textFieldNicName.transform.FindChild("Label Text").GetComponent<UILabel>().text = StringManager.instance.GetString("PROFILE_STR2"); //! 닉네임을 입력하세요.

		textAccount.text = StringManager.instance.GetString("PROFILE_ACCOUNT");
		if (PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID))
		{
			textID.text = PlayerPrefs.GetString(SAVEKEY.LOGIN_ID);
		}
		else
		{
			textID.text = StringManager.instance.GetString("PROFILE_UNREGISTERED");	//! 미등록
		}

		okBtnText.text = StringManager.instance.GetString("PROFILE_STR3");
		if (File.Exists(myPictureUrl)) 
		{
			SetPicture("file://" + myPictureUrl);
		}

		// happyPointText needs at least four elements, or this throws IndexOutOfRangeException.
		happyPointText[0].text = StringManager.instance.GetString("HAPPYPOINT_STR1");
		happyPointText[1].text = StringManager.instance.GetString("HAPPYPOINT_STR2");
		happyPointText[2].text = StringManager.instance.GetString("HAPPYPOINT_STR3");
		happyPointText[3].text = StringManager.instance.GetString("HAPPYPOINT_STR4");
	}

	public void SelectNicNameChange()
	{

		// Trimming comes first, so a name made only of spaces becomes empty and falls through to
		// the rejection branch.
		string validName = textFieldNicName.value.Trim();
		validName = EmojiFilter.filterEmoji(validName);
		if (validName.Length > 0 && EmojiFilter.isEmojiFree (validName))
		{
			textFieldNicName.value = validName;
			// On success the name is stored, the main UI name is refreshed and quest progress is
			// checked with ID 17.
			MyPlayerInfo.playerInfo.PlayerNM = validName;
			MainUIScript_NGUI.instance.UpdateUserName();
			MainUIScript_NGUI.instance.CheckQuestProgress(17);
		} 
		else
		{
            // On rejection the field goes back to the stored nickname.
            textFieldNicName.value = MyPlayerInfo.playerInfo.PlayerNM;
            
			AndroidManager.Instance.showShortToast(StringManager.instance.GetString("EMOJI_WARNING"));
		}
	}

	/// <summary>
	/// 사진을 다운로드하여 타일을 설정한다.
	/// </summary>
	/// <param name="imageUrl">Picture URL</param>
	private void SetPicture(string imageUrl)
	{
		// Every new picture reuses the same path, so the texture entry for this URL is dropped
		// before the picture is requested again.
		NetworkManager.instance.DeleteDicImageTexture(imageUrl);

		// Each texture gets its own request object, and both use the same URL.
		IMAGE_DOWNLOAD fun1 = new IMAGE_DOWNLOAD();
		fun1.tex = picture1;
		fun1.url = imageUrl;
		NetworkManager.instance.ImageDownload(fun1);
		
		IMAGE_DOWNLOAD fun2 = new IMAGE_DOWNLOAD();
		fun2.tex = picture2;
		fun2.url = imageUrl;
		NetworkManager.instance.ImageDownload(fun2);
		
		MainUIScript_NGUI.instance.SetPicture(imageUrl);
	}

	/// <summary>
	/// 사진 선택 팝업
	/// </summary>
	private void SelectPictureChange ()
	{		
		popup.gameObject.SetActive(true);
		
		Transform contents = popup.transform.FindChild("Contents");
		
		UILabel title = popup.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		UILabel okText = contents.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		UILabel galleryText = contents.FindChild("Button (SelectGallery)").FindChild("Label").GetComponent<UILabel>();
		UILabel galleryInfoText = contents.FindChild("Label").GetComponent<UILabel>();
		
		title.text = StringManager.instance.GetString("PROFILE_STR5");
		okText.text = StringManager.instance.GetString("OK");
		galleryText.text = StringManager.instance.GetString("PROFILE_STR6");
		// For the HONGKONG and USA country types the gallery info line is left blank.
		if (PatchVersion.countryType == CountryType.HONGKONG || PatchVersion.countryType == CountryType.USA)
		{
			galleryInfoText.text = string.Empty;
		}
		else
		{
			galleryInfoText.text = StringManager.instance.GetString("PROFILE_STR7");
		}
	}

	private void SelectDelete()
	{
	}
    
	private void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.PROFILE_PANEL);
	}

	private void SelectPopupOK()
	{
		// Quest progress 14 is checked only if a cached picture file exists when OK closes the
		// popup.
		if (File.Exists(myPictureUrl) == true) 
		{
			MainUIScript_NGUI.instance.CheckQuestProgress(14);
		}

		popup.gameObject.SetActive(false);
	}

	private void SelectCamera() 
	{
		// Camera and gallery both return through CallbackGallery and pass MYPICTURE as the picture
		// ID.
		AndroidManager.Instance.LoadCamera(CallbackGallery, 0, MYPICTURE);
	}
	
	private void SelectGallery()
	{
		AndroidManager.Instance.LoadGallery(CallbackGallery, 0, MYPICTURE); 
	}

	public void CallbackGallery(string imageUrl)
	{
		// The picture is shown from myPictureUrl, not from the callback's imageUrl. The upload
		// reads its bytes from imageUrl.
		SetPicture("file://" + myPictureUrl);
		
		// The coroutine is started by name, so it can also be stopped by name with StopCoroutine.
		StartCoroutine("UpLoadFile", imageUrl);
	}
	
	/// <summary>
	/// Uploads the file.
	/// </summary>
	public IEnumerator UpLoadFile(string imageUrl)
	{
        string failText  = null;
        
		// WWW loads the local file's bytes, and the yield waits until loading ends.
		WWW wwwPng = new WWW ("file://" + imageUrl);   
		yield return wwwPng;
		
		if (wwwPng.isDone == true && wwwPng.error == null)
		{  
			WWWForm form = new WWWForm();
			// The MD5 comes from the cache file at myPictureUrl, while the uploaded bytes come
			// from imageUrl.
			string newMd5 = AssetBundleManager.GetMD5OfFile(myPictureUrl);
			form.AddField("Cookie", WWWManager.instance.headers["Cookie"].ToString());
			
			form.AddField("UCCType", -1);
			form.AddField("seqno", MYPICTURE);
			form.AddField("MD5", newMd5);
			// The data is always named MYPICTURE.png with a PNG MIME type, whatever the source
			// file was called.
			form.AddBinaryData("uploaduccfile", wwwPng.bytes, MYPICTURE + ".png", "image/png");
			
			WWW wwwUpload = new WWW(URL_TABLE.uploaduccfile, form);
			yield return wwwUpload;
			
			if (wwwUpload.error != null) 
			{
				failText = StringManager.instance.GetString("PROFILE_UPLOAD_FAIL");
                AndroidManager.Instance.showShortToast(failText);
			} 
			else 
			{
				// The reply is read as RES_BASE. A result of 0 counts as success and reloads the
				// picture; any other value shows the failure toast.
				Serializer s = new Serializer(typeof(RES_BASE));
				RES_BASE res = (RES_BASE)s.Deserialize(wwwUpload.text);
				
				if (res.result == 0) 
				{
					SetPicture("file://" + myPictureUrl);
				} 
				else 
				{
					failText = StringManager.instance.GetString("PROFILE_UPLOAD_FAIL");
                    AndroidManager.Instance.showShortToast(failText);
				}
			}
			
			// wwwUpload is disposed only on this branch. wwwPng is disposed below on both paths.
			form = null;
			wwwUpload.Dispose();
			wwwUpload = null;
		}
		else
		{
			failText = StringManager.instance.GetString("PROFILE_UPLOAD_FAIL");
            AndroidManager.Instance.showShortToast(failText);

			// The extra debug log is written only when BuildVersion.ISVERSION(256) is true.
			if (BuildVersion.ISVERSION(256))
			{
				Debug.Log("DBG === "+ System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Error : " + wwwPng.error);
			}
		}
		wwwPng.Dispose();
		wwwPng = null;
	}
	
	//! 도움말
	private void SelectQuestion()
	{
		// Each call flips both objects. Start hides contensHappy, so the two alternate as long as
		// contensInfo starts visible.
		contensInfo.SetActive(contensInfo.activeSelf ? false : true);
		contensHappy.SetActive(contensHappy.activeSelf ? false : true);
	}
}
