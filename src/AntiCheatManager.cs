/*
 * Starts speed-hack and obscured-type cheat detection when the component starts. A detected speed
 * hack shows a warning popup whose first button quits the application, while obscured-type
 * cheating is only logged in debug builds.
 */
using UnityEngine;

public class AntiCheatManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Start antiCheat
		CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected);
		CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
	}
	
	void OnSpeedHackDetected()
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.LogWarning("OnSpeedHackDetected!");
		}
    	
		PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("TimeHackWarning"));
		// Uses +=, so each speed-hack detection adds one more Quit handler to the popup button.
		PopupManager.instance.SelectPopupButton0Event += Quit;
	}

	void OnObscuredTypeCheatingDetected()
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.Log("OnObscuredTypeCheatingDetected!");
		}
	}
	
	void Quit()
	{
		if(BuildVersion.ISVERSION(BuildVersion.m_debug))
		{
			Debug.LogWarning("Quit!");
		}
		
		// 게임 종료
		Application.Quit();
	}
}
