/*
 * Runs a Facebook login from a popup and registers the resulting account with the game server.
 * SelectOK logs out, subscribes to the auth events and logs in; on success the auth handlers are
 * swapped for graph-request handlers and the "me" node is requested with the name field. The
 * deserialized reply starts the UpdateSnsInfoReq coroutine, which posts the id and access token
 * with MD5 checksum headers and polls for up to ten seconds. The bNet flag blocks a second
 * SelectOK while any step is pending and is cleared on each failure and once polling ends.
 */
using UnityEngine;

using System.Collections;
using System.Reflection;
using JsonExSerializer;
using Newtonsoft.Json;
using System.Text;
using System.Collections.Generic;

using GameDB;
using Boomlagoon.JSON;

public class ViralFacebookLoginScript_NGUI : MonoBehaviour
{
	public UIPanel mainPanel;

	public UILabel title;
	public UILabel okBtnText;
	public UILabel noBtnText;
	public UILabel levelExpainText;
	public UILabel loginText;

	bool bNet;

	// Use this for initialization
	void Start()
	{
		bNet = false;

		GameManager.ConvertUIResolutionNGUI(mainPanel, Variable.GetVector3(0, 0, 9000));

		ShowViralFacebook();
	}


	void ShowViralFacebook()
	{
		title.text			= StringManager.instance.GetString("STR026");
		okBtnText.text		= StringManager.instance.GetString("LEVELUP_OK");
		noBtnText.text		= StringManager.instance.GetString("COMMON_CANCEL");
		levelExpainText.text	= StringManager.instance.GetString("VIRALFACEBOOK_STR1");
		loginText.text		= StringManager.instance.GetString("VIRALFACEBOOK_STR2");
	}
	//=====================================================================================
	void SelectOK()
	{
		if (bNet == false)
		{
			bNet = true;
			// Logging out first makes login start from a logged-out state, and the handlers are
			// attached before login() so its result events are not missed.
			AndroidManager.Instance.logout();
			AndroidManager.Instance.authDidSucceedEvent += authDidSucceedEvent;
			AndroidManager.Instance.authDidFailEvent += authDidFailEvent;

			AndroidManager.Instance.login();
		}
	}
	//=====================================================================================
	private void authDidSucceedEvent()
	{
		// Each handler detaches both events of its pair, so a later result from another screen
		// does not reach this object and each handler runs at most once per attempt.
		AndroidManager.Instance.authDidSucceedEvent -= authDidSucceedEvent;
		AndroidManager.Instance.authDidFailEvent -= authDidFailEvent;


		AndroidManager.Instance.graphRequestDidSucceedEvent += graphRequestDidSucceedEventMyInfo;
		AndroidManager.Instance.graphRequestDidFailEvent += graphRequestDidFailEventMyInfo;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("fields", "name");
		AndroidManager.Instance.graphRequest("me", parameters, false);
	}

	//=====================================================================================
	private void authDidFailEvent(string error)
	{
		bNet = false;
		AndroidManager.Instance.authDidSucceedEvent -= authDidSucceedEvent;
		AndroidManager.Instance.authDidFailEvent -= authDidFailEvent;
	}

	//=====================================================================================
	private void graphRequestDidSucceedEventMyInfo(string result)
	{
		AndroidManager.Instance.graphRequestDidSucceedEvent -= graphRequestDidSucceedEventMyInfo;
		AndroidManager.Instance.graphRequestDidFailEvent -= graphRequestDidFailEventMyInfo;

		Serializer ser = new Serializer(typeof(FB_MyInfo_Req));
		FB_MyInfo_Req myInfo = (FB_MyInfo_Req)ser.Deserialize(result);

		// Starting the coroutine by name passes myInfo as its single argument.
		StartCoroutine("UpdateSnsInfoReq", myInfo);
	}
	//=====================================================================================
	private void graphRequestDidFailEventMyInfo(string error)
	{
		bNet = false;
		AndroidManager.Instance.graphRequestDidSucceedEvent -= graphRequestDidSucceedEventMyInfo;
		AndroidManager.Instance.graphRequestDidFailEvent -= graphRequestDidFailEventMyInfo;

	}


	IEnumerator UpdateSnsInfoReq(FB_MyInfo_Req myInfo)
	{
		UPDATESNSDATA_REQ req = new UPDATESNSDATA_REQ();
		req.snsID = myInfo.id;
		req.snsType = 101;
		req.snsToken = AndroidManager.Instance.getAccessToken();

		string reqStr = JsonConvert.SerializeObject(req);

		if (BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO === " + MethodInfo.GetCurrentMethod().DeclaringType + " Send : snsID " + req.snsID);

		Encoding _enc = Encoding.UTF8;
		byte[] arrayBytes = _enc.GetBytes(reqStr);
		// The checksum headers are computed from exactly these bytes, so the body must not change
		// between here and the request.
		WWWManager.instance.SetMD5ChecksumHeaders(arrayBytes);
		WWW www = new WWW(URL_TABLE.updatesnsdata, arrayBytes, WWWManager.instance.headers);

		float fDelayTime = 0.0f;

		// The loop ends on completion, on an error, or once summed frame time reaches 10 seconds;
		// at 60 frames per second that is about 600 frames. fDelayTime below 10 afterwards is what
		// separates a finished request from a timeout.
		while (www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		bNet = false;

		if (www.error == null)
		{
			if (fDelayTime < 10.0f)
			{
				if (BuildVersion.ISVERSION(256))
					Debug.Log("ALRARO === " + MethodInfo.GetCurrentMethod().DeclaringType + " Receive : " + www.text);

				Serializer s = new Serializer(typeof(UPDATESNSDATA_RES));
				UPDATESNSDATA_RES res = (UPDATESNSDATA_RES)s.Deserialize(www.text);

				// The reply is deserialized before the checksum check; if the check fails, no
				// popup is shown and the panel stays open.
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
                {
					// Only result 0 saves the Facebook id and name to PlayerPrefs and closes the
					// panel; codes 1 and 3 show their own popups, and any other code shows the
					// generic server error.
					if (res.result == 0)
                    {
						PlayerPrefs.SetString(SAVEKEY.FACEBOOK_ID, myInfo.id);
						PlayerPrefs.SetString(SAVEKEY.FACEBOOK_NAME, myInfo.name);

						SelectClose();
                    }
					else if (res.result == 1) // 중복계정 체크
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (res.result == 3) // 사진도용체크
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("SNSLoginGameServerError"));
						if (BuildVersion.ISVERSION(256))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodInfo.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodInfo.GetCurrentMethod().DeclaringType);
				// After the timeout is recorded, yielding the request itself waits for it to
				// finish before the error popup appears.
				yield return www;

				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("SNSLoginGameServerError"));
			}
		}
		else
		{
			// A transport error marks the game offline; the response headers are logged only when
			// build version 256 is active.
			NetworkManager.instance.setOnline(false);

			if (BuildVersion.ISVERSION(256))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodInfo.GetCurrentMethod().DeclaringType + " : " + www.error);

				System.Collections.Generic.Dictionary<string, string>.Enumerator _enum = www.responseHeaders.GetEnumerator();

				for (int i = 0; i < www.responseHeaders.Count; i++)
				{
					_enum.MoveNext();

					Debug.Log("ALRARO === Key : " + _enum.Current.Key + " : value : " + _enum.Current.Value);
				}
			}

			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("SNSLoginGameServerError"));
		}
		// Every path ends here, including the timeout path, so the request is disposed and
		// bTimeoutCheck is cleared each time the coroutine finishes.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;

	}
	//=====================================================================================
	//=====================================================================================

	void SelectClose()
	{
		// Closing destroys the whole panel object rather than hiding it.
		Destroy(mainPanel.gameObject);
		mainPanel = null;
	}
}
