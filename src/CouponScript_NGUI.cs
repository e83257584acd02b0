/*
 * Shows the coupon panel with localized labels and handles its send action. Entered text has its
 * dashes removed first. Two exact texts run local commands: one syncs missing local database data,
 * the other copies a local data file into persistent storage. Any other text of 8 or 16 characters
 * is sent as a JSON request from a coroutine. The coroutine signs the body with MD5 checksum
 * headers and waits about ten seconds at most. It then picks a popup from the result code, or from
 * the timeout or network error, and finally clears NetworkManager's timeout-check flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using JsonExSerializer;
using Newtonsoft.Json;

public class CouponScript_NGUI : MonoBehaviour
{
	public UIPanel couponPanelMgr;
	public UIPanel couponPanel;
	public UIInput couponTextField;

	void Start()
	{
		GameManager.ConvertUIResolutionNGUI(couponPanelMgr, Variable.GetVector3(0.0f, 0.0f, 1500.0f));
		InitStandardText();

		ShowCouponPanel();
	}

	void InitStandardText()
	{
		// These child paths must match the panel's hierarchy exactly; a missing child makes
		// FindChild return null and the chained call throw.
		UILabel useText = couponPanel.transform.FindChild("Contents").FindChild("Button (Coupon Use)").FindChild("Label").GetComponent<UILabel>();
		UILabel desctext = couponPanel.transform.FindChild("Contents").FindChild("Label (Desc)").GetComponent<UILabel>();
		UILabel couponlable = couponPanel.transform.FindChild("Contents").FindChild("Label (Title)").GetComponent<UILabel>();
		UILabel titlelable = couponPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();

		// The use button and the panel title share the same string key.
		useText.text = StringManager.instance.GetString("OPTION_CONTACT2");
		desctext.text = StringManager.instance.GetString("COUPON_STR2");
		couponlable.text = StringManager.instance.GetString("COUPON_STR1");
		titlelable.text = StringManager.instance.GetString("OPTION_CONTACT2");
	}

	void ShowCouponPanel()
	{
		couponPanelMgr.gameObject.SetActive(true);		
	}

	void SelectCouponSend()
	{
		string couponText = couponTextField.value;
		// Removing dashes lets grouped input pass the length test, e.g. "ABCD-EFGH" (9 characters)
		// becomes "ABCDEFGH" (8).
		couponText = couponText.Replace("-", string.Empty);

		// The command texts are compared exactly and case-sensitively, and are checked before any
		// length test.
		if(couponText == "alraro_sync")
		{
			if(BuildVersion.ISVERSION(BuildVersion.HOMEKUKITEST))
			{
				UnityEngine.Debug.Log("SyncMissingData");
			}

			LocalDB.instance.SyncMissingData();
		}
		else if(couponText == "copy_db")
		{
			// On other platforms this command does nothing.
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
			{
				string dstPath = Application.persistentDataPath + "/" + "Android.local.sys";
				string srcPath = AssetBundleManager.GetDirectorySystem() + "Android.local.sys";

				if(File.Exists(srcPath)) 
				{
					// The busy-wait below blocks the main thread until the local file has been
					// read; an existing file at dstPath is overwritten.
					WWW  srcFile = new WWW("file://" + srcPath);
					while(!srcFile.isDone);
					File.WriteAllBytes(dstPath, srcFile.bytes);

					srcFile.Dispose();
					srcFile = null;
				}
			}
		}
		else
		{
			// Any other length after dash removal, including empty input, shows error popup 1301
			// and sends nothing.
			if(couponText.Length == 16 || couponText.Length == 8)
			{
				GIFT_COUPON_REQ couponReq = new GIFT_COUPON_REQ();
				couponReq.coupon = couponText;

				// Started by name with a single argument, so it can also be stopped by that name.
				StartCoroutine("GiftCouponReq", couponReq);
			}
			else
			{
				PopupManager.instance.ShowErrorPopup(1301);
			}
		}
	}

	IEnumerator GiftCouponReq(GIFT_COUPON_REQ couponReq)
	{
		string serialized = JsonConvert.SerializeObject(couponReq);
		
		if(BuildVersion.ISVERSION(BuildVersion.HOMEKUKITEST))
		{
			UnityEngine.Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + serialized);
		}
		
		Encoding encoding = Encoding.UTF8;
		byte[] bytes = encoding.GetBytes(serialized);

		// The checksum must cover the exact UTF-8 bytes posted, so the shared headers are set from
		// these bytes before the request is built.
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);

		WWW www = new WWW(URL_TABLE.gift_coupon, bytes, WWWManager.instance.headers);

		// The loop ends on completion, on an error, or when summed frame time reaches 10 seconds,
		// e.g. about 300 frames at 30 fps; deltaTime is scaled, so a changed timeScale stretches
		// or shrinks this limit.
		float fDelayTime = 0;
		
		while(!www.isDone && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		// An error ends the wait early and takes the network-error branch; with no error, only
		// fDelayTime tells success from timeout.
		if(www.error == null)
		{
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.HOMEKUKITEST))
				{
					UnityEngine.Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}
				
				// The request is built with Newtonsoft, but the reply is parsed with
				// JsonExSerializer; only the result field is read.
				Serializer s = new Serializer(typeof(GIFT_COUPON_RES));
				RES_BASE res = (RES_BASE)s.Deserialize(www.text);

				// If the response checksum fails, no popup is shown and the panel stays open.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == Protocol.RES_SUCCESS)
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE0, 
							StringManager.instance.GetString("COUPON_USE"), 
							StringManager.instance.GetString("COUPON_USE_SUCCESS"));
						
						// The panel closes only on success; every other result leaves it open for
						// another try.
						UIManagerScript.instance.HidePanel(UI_PANEL.COUPON_PANEL);
					}
					else if(res.result == ErrorCode.COUPON_USED_USER)
					{
						PopupManager.instance.ShowPopup(POPUP.COUPON_USED_USER);
					}
					else if(res.result == ErrorCode.COUPON_USED_ALL)
					{
						PopupManager.instance.ShowPopup(POPUP.COUPON_USED_ALL);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);
						
						if(BuildVersion.ISVERSION(BuildVersion.HOMEKUKITEST))
						{
							UnityEngine.Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.ShowPopup(POPUP.NETWORK_TIMEOUT);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				// Yielding the WWW waits until the timed-out request actually finishes before it
				// is disposed below.
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.NETWORK_ERROR, www.error);
			
			if(BuildVersion.ISVERSION(BuildVersion.HOMEKUKITEST))
			{
				UnityEngine.Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				// The enumerator is advanced exactly Count times, so each response header is
				// logged once.
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				
				for(int i=0; i<www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					UnityEngine.Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www = null;
		
		// Every branch reaches this point, so the flag is cleared after success, timeout and error
		// alike.
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Hides the panel without sending anything.
	/// </summary>
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.COUPON_PANEL);
	}
}
