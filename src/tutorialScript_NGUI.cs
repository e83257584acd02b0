/*
 * Shows the dialogue for the current tutorial step. On start it scales the background, gathers the
 * step's quest strings into pages, and shows the first one. NextPage advances a page index;
 * stepping past the last page hides the panel and moves the player to the next tutorial step.
 */
using U3DXT.Utils;
using System.Collections.Generic;
using JsonExSerializer; 
using UnityEngine;

public class TutorialScript_NGUI : MonoBehaviour {
	public const float UI_DEPTH = -710;
	public UIPanel tutorialPanel;
	public UIPanel dialoguePanel;
	public UILabel petName;
	public UILabel content;
	public UISprite tutoContent;
	public UISprite petLook;
	
	/// <summary>
	/// Page index into introString; it starts at 0 and only NextPage changes it.
	/// </summary>
	int curIndex = 0;
	List<DIALOGUE_INFO> introString = new List<DIALOGUE_INFO>();
	
	void Start () {
		///가이드에 적혀있는 800 x 480을 기준으로 Scale을 계산하고, 튜토용 배경 이미지는 800 x 480으로 한 이후 아래와 같이 설정해주어서 처리
		GameManager.ConvertUIResolutionNGUI(tutorialPanel, Variable.GetVector3(0f,0f,2000f));
		float targetWidth = 800f;
		float targetHeight = 480f;
		float scaleX = targetWidth / Screen.width;
		float scaleY = targetHeight / Screen.height;
		// The larger ratio wins: at 1280x720, scaleX is 0.625 and scaleY about 0.667, so the x
		// scale becomes about 0.667 while y stays 1.
		float avgScale = (scaleX > scaleY) ? scaleX : scaleY;
		tutoContent.transform.localScale = new Vector3(avgScale, 1f);
		tutoContent.width = Screen.width;
		
		ShowDialogue();
	}
	
	void ShowDialogue()
	{
		introString.Clear();
		
		// Keys are the step's string key plus suffixes _0 to _99. Missing suffixes are skipped, so
		// gaps are allowed, and page order follows the suffix number.
		for (int i = 0; i < 100; i++)
		{
			if (DB.instance.T_StringQuestDictionary.ContainsKey(TUTORIAL_TABLE.tutorialTable[TUTORIAL_TABLE.step].stringKey + "_" + i.ToString()))
			{
				T_StringQuest strInfo = DB.instance.T_StringQuestDictionary[TUTORIAL_TABLE.tutorialTable[TUTORIAL_TABLE.step].stringKey + "_" + i.ToString()];
				
				string strValue = StringManager.instance.GetQuestString(strInfo.KeyIndex);
				// A key whose string comes back empty makes no page.
				if (strValue.Length > 0)
				{
					DIALOGUE_INFO info = new DIALOGUE_INFO();
					info.petName = StringManager.instance.GetString(strInfo.PetName);
					info.direction = strInfo.Direction;
					info.petLook = strInfo.PetLook;
					info.content = strValue;

					introString.Add(info);
				}
			}
		}
		
		if (introString.Count > 0)
		{
			dialoguePanel.gameObject.SetActive(true);
			dialoguePanel.transform.localPosition = Variable.GetVector3(0f,0f,dialoguePanel.transform.localPosition.z);
			ShowDialogue(curIndex);
		}
		else
		{
			dialoguePanel.gameObject.SetActive(false);
		}
	}
	
	void ShowDialogue(int index)
	{
		if (introString.Count == 0)
		{
			return;
		}
		if (BuildVersion.ISVERSION(BUILD_VERSION.TEST)) { Debug.Log("TUTORIAL:DEBUG index == introString.Count " + index + introString.Count); }
		// An index equal to Count means the last page has been passed. With no pages at all, the
		// early return above keeps the step from advancing.
		if (index == introString.Count)
		{
			UIManagerScript.instance.HidePanel(UI_PANEL.TUTORIAL_PANEL);
			MyPlayerInfo.SetNextTutorialStep();
			return;
		}
		
		DIALOGUE_INFO info = introString[index];
		
		petName.text = info.petName;
		content.text = info.content;
		WorldUIScript.instance.SetIcon_NGUI(petLook, info.petLook);
	}
	
	void NextPage()
	{
		curIndex++;
		ShowDialogue(curIndex);
	}
	
	/// <summary>
	/// Advances the tutorial step without hiding the panel.
	/// </summary>
	void DialogueEnd()
	{
		MyPlayerInfo.SetNextTutorialStep();
	}
}
