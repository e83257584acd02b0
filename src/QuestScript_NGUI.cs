/*
 * Runs the quest dialog for the quest code held in MainUIScript_NGUI.instance.SelectQuest. Start
 * sizes and localizes the panels, and then ShawQuestPanel picks a view from the player's quest
 * status. A quest that is waiting to be accepted first pages through its dialogue lines and then
 * falls through to the info panel; other statuses open the info panel directly in progress or
 * complete mode. The info panel fills its condition rows and reward slots from numbered T_Quest
 * fields read by reflection, and it rewires its buttons by method name. The button handlers change
 * the quest record in MyPlayerInfo and close the panel, while Update refreshes the time limit only
 * while eCurrentDialog is not QD_NONE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class QuestScript_NGUI : MonoBehaviour {
	/// <summary>
	/// questCD is copied from MainUIScript_NGUI.instance.SelectQuest in ShawQuestPanel. Every later
	/// DB.instance.GetT_Quest and MyPlayerInfo.GetQuest lookup in this class uses it, so it must be
	/// set before any handler below runs.
	/// </summary>
	public UIPanel questPanelMgr = null; 	private int questCD = 0;
	private enum DIALOGUE_TYPE { DT_INTRO = 0, DT_REPLAY = 1, }
	private enum QUEST_DIALOG { QD_NONE = 0, QD_INTRO, QD_PROGRESS, QD_COMPLETE, }
	/// <summary>
	/// These suffixes are appended to a quest's KeyIndex to build string-table keys. startToken
	/// plus a page number from 1 to 99 names each dialogue line, and progressToken names the
	/// description text shown in the info panel.
	/// </summary>
	public const string startToken = "_s";	//대사 시작
	public const string progressToken = "_D";	//퀘스트수주후
	public const string completeToken = "_E";	//퀘스트완료시
	/// <summary>
	/// These are the values of T_StringQuest.Direction. LEFT_DIALOGUE puts the speaker portrait on
	/// the left and RIGHT_DIALOGUE puts it on the right; any other value hides both portraits and
	/// clears the name.
	/// </summary>
	private const int LEFT_DIALOGUE = 1;
	private const int RIGHT_DIALOGUE = 2;
	private const int LENGTH = 70;

	public UIPanel introPanel = null;
	public GameObject introDialogue = null;
	public UISprite introLeftIconPos = null;
	public UISprite introRightIconPos = null;
	public UISprite introQuestContent = null;
	public UILabel introName = null;
	public UILabel introContent = null;
	public UILabel introQuestReplay = null;
	public UIButton introQuestSkip = null;
	public UIPanel introQuestInfoPanel = null;
	public UIButton introQuestReplayBtn = null;
	public UIImageButton introCloseBtn = null;
	/// <summary>
	/// The five-slot reward arrays share one layout: slot 0 is gold, slot 1 is experience, and
	/// slots 2 to 4 hold RewardType1 to RewardType3 (pos = i + 2 in ShowQuestInfoPanel).
	/// </summary>
	public UISprite[] introIcon = new UISprite[5];
	public UISlicedSprite[] introReward = new UISlicedSprite[5];
	public UILabel[] introRewardText = new UILabel[5];

	/// <summary>
	/// The popup reward widgets use the same slot layout as the intro reward arrays and are filled
	/// at the same time. popupSlot is toggled only for slots 2 to 4.
	/// </summary>
	public UIPanel popupRewardPanel = null;
	public GameObject[] popupSlot = new GameObject[5];
	public UISprite[] popupIcon = new UISprite[5];
	public UISlicedSprite[] popupReward = new UISlicedSprite[5];
	public UILabel[] popupRewardText = new UILabel[5];


	/// <summary>
	/// curIndex is the index into introString of the page on screen. ShowIntroPanel(type) resets it
	/// to 0 and NextPage advances it.
	/// </summary>
	private int curIndex = 0;	//현재 진행되는 Dialogue 위치
	/// <summary>
	/// introString holds the dialogue pages. ShowIntroPanel(type) clears and rebuilds it on every
	/// call, so a replay always starts from the string table again.
	/// </summary>
	private List<DIALOGUE_INFO> introString = new List<DIALOGUE_INFO>();
	/// <summary>
	/// eCurrentDialog records the info panel's mode. It is set by ShowQuestInfoPanel, and accept,
	/// close and complete return it to QD_NONE, which stops UpdateTimeText from touching the time
	/// label.
	/// </summary>
	private QUEST_DIALOG eCurrentDialog = QUEST_DIALOG.QD_NONE;
	/// <summary>
	/// Box rewards granted by AddRewardItem are appended here in addition to being registered
	/// through MyPlayerInfo.AddShopOpen.
	/// </summary>
	private List<SHOPOPEN_INFO> openObject = new List<SHOPOPEN_INFO>();
	private List<string> mixInfoList = new List<string>();
	/// <summary>
	/// UpdateTimeText compares textUpdateTime with Time.time in whole seconds.
	/// </summary>
	private float textUpdateTime = 0f;
	/// <summary>
	/// eCurrentDialogueType is remembered so that NextPage keeps paging in the same intro or replay
	/// mode that opened the dialogue.
	/// </summary>
	private DIALOGUE_TYPE eCurrentDialogueType = DIALOGUE_TYPE.DT_INTRO;

	/// <summary>
	/// Info and popup panels are pushed to x = 3000 so they stay out of view until a mode places
	/// them at the origin. Show runs last, after the static labels have been localized.
	/// </summary>
	void Start () {
		GameManager.ConvertUIResolutionNGUI( questPanelMgr, Variable.GetVector3( 0f, 0f, 2000.0f ) ) ;
		InitIntroDialogue();
		introPanel.gameObject.SetActive(false);
		introQuestInfoPanel.transform.localPosition = Variable.GetVector3(3000f, 0f, 0f);
		popupRewardPanel.transform.localPosition = Variable.GetVector3(3000f, 0f, 0f);
		InitStandardText();
		Show();
	}

	
	/// <summary>
	/// Update calls UpdateTimeText every frame, and UpdateTimeText decides for itself whether to do
	/// anything.
	/// </summary>
	void Update () {
		UpdateTimeText();
	}

	/// <summary>
	/// Scales the content sprite horizontally by the larger of the two ratios against an 800x480
	/// layout. For a 1280x720 screen the ratios are 0.625 and about 0.667, so fScale is about
	/// 0.667. The width is then set to Screen.width, which gives an effective width of about 853
	/// units.
	/// </summary>
	void InitIntroDialogue()
	{
		float widthScale = 800.0f / Screen.width;
		float heightScale = 480.0f / Screen.height;
		float fScale = widthScale > heightScale ? widthScale : heightScale;
		introQuestContent.transform.localScale = new Vector3(fScale, 1f);
		introQuestContent.width = Screen.width;
	}

	/// <summary>
	/// Finds the child labels by their hierarchy names, so renaming a child in the scene makes
	/// FindChild return null and the GetComponent call then throws. ShowQuestInfoPanel later
	/// overwrites the three button labels for each mode, and both condition market labels get the
	/// same QUESTPANEL_STR2 text.
	/// </summary>
	void InitStandardText()
	{
		UILabel to = introQuestInfoPanel.transform.FindChild("Reward Text").GetComponent<UILabel>();
		UILabel co1 = introQuestInfoPanel.transform.FindChild("Condition1").FindChild("Condition Market").FindChild("Label").GetComponent<UILabel>();
		UILabel co2 = introQuestInfoPanel.transform.FindChild("Condition2").FindChild("Condition Market").FindChild("Label").GetComponent<UILabel>();
		UILabel bt0 = introQuestInfoPanel.transform.FindChild("Quest Main Accept").FindChild("Label").GetComponent<UILabel>();
		UILabel bt1 = introQuestInfoPanel.transform.FindChild("Quest Sub Accept").FindChild("Label").GetComponent<UILabel>();
		UILabel bt2 = introQuestInfoPanel.transform.FindChild("Quest Sub Cancel").FindChild("Label").GetComponent<UILabel>();
		to.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");
		co1.text = StringManager.instance.GetString("QUESTPANEL_STR2");
		co2.text = StringManager.instance.GetString("QUESTPANEL_STR2");
		bt0.text = StringManager.instance.GetString("QUEST_ACCEPT");
		bt1.text = StringManager.instance.GetString("QUEST_ACCEPT");
		bt2.text = StringManager.instance.GetString("QUEST_CANCEL");

		UILabel ti = popupRewardPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		UILabel bt = popupRewardPanel.transform.FindChild("Quest Main Accept").FindChild("Label").GetComponent<UILabel>();
		ti.text = StringManager.instance.GetString("QUESTPANEL_STR1");
		bt.text = StringManager.instance.GetString("POPUP_CONFIRM");
	}

	/// <summary>
	/// Rewrites the remaining-time label while the info panel is in progress or complete mode and
	/// the quest has a time limit. It uses the same formula as ShowQuestInfoPanel's complete
	/// branch.
	/// </summary>
	public void UpdateTimeText()
	{
		// The comparison truncates both values to whole seconds. For example, Time.time 0.7 and
		// textUpdateTime 0 both become 0, so that call returns early.
		if ((int)Time.time == (int)textUpdateTime)	return;
		if (eCurrentDialog == QUEST_DIALOG.QD_NONE)	return;
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());

		// A LimitTime of 0 means the quest has no time limit, and ShowQuestInfoPanel hides the
		// label in that case.
		if (tQuest.LimitTime == 0)	return ;
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);

		switch (eCurrentDialog)
		{
		// In intro mode the label keeps the full limit written by ShowQuestInfoPanel, because
		// issue_DT is set only when SelectAccept runs.
		case QUEST_DIALOG.QD_INTRO : 
			break;
		case QUEST_DIALOG.QD_PROGRESS : 
		case QUEST_DIALOG.QD_COMPLETE : 
			UILabel remain = introQuestInfoPanel.transform.FindChild("Time Limit Text").GetComponent<UILabel>();
			// LimitTime is multiplied by 60 and compared with elapsed Unix seconds. For example,
			// LimitTime 30 gives 1800 s, and if the quest was issued 600 s ago then 1200 s is
			// passed to ConvertIntTimeToString.
			remain.text = DB.instance.GetString("QuestTimeLimit") + TSUtil.ConvertIntTimeToString((tQuest.LimitTime * 60) - (TSUtil.NowUnixTime() - qInfo.issue_DT));
			break;
		}
	}

	/// <summary>
	/// Show only forwards to ShawQuestPanel, so the panel's content always comes from the current
	/// SelectQuest.
	/// </summary>
	void Show()
	{
		ShawQuestPanel();
	}

	/// <summary>
	/// Hides the dialogue panel and moves both the info panel and the reward popup to (2000, 2000)
	/// before deactivating them.
	/// </summary>
	void Hide()
	{
		introPanel.gameObject.SetActive(false);
		introQuestInfoPanel.transform.localPosition = Variable.GetVector3(2000, 2000, 0);
		introQuestInfoPanel.gameObject.SetActive(false);
		popupRewardPanel.transform.localPosition = Variable.GetVector3(2000, 2000, 0);
		popupRewardPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Chooses the view from qInfo.questStatus. If either the table row or the player's quest
	/// record is missing, nothing is shown and nothing changes.
	/// </summary>
	public void ShawQuestPanel()
	{
		questCD = MainUIScript_NGUI.instance.SelectQuest;
		if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("QST:DBG " + Time.frameCount + "ShawQuestPanel() " + StackTraceUtility.ExtractStackTrace());
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
		if (tQuest != null && qInfo != null)
		{
			switch (qInfo.questStatus)
			{
			case Define.QUEST_PROGRESS_ACCEPT : 
				ShowIntroPanel(DIALOGUE_TYPE.DT_INTRO); 
				break;
			case Define.QUEST_PROGRESS : 
			case Define.QUEST_PUSH : 
				ShowQuestInfoPanel(QUEST_DIALOG.QD_PROGRESS);
				break;
			// A count-complete quest is promoted to QUEST_PUSH and saved through
			// MyPlayerInfo.AddQuest before it is shown as in progress. The quest list is refreshed
			// afterwards so it reflects the new status.
			case Define.QUEST_COUNT_COMPLETE :
				qInfo.questStatus = Define.QUEST_PUSH;
				MyPlayerInfo.AddQuest(qInfo);
				ShowQuestInfoPanel(QUEST_DIALOG.QD_PROGRESS);
				MainUIScript_NGUI.instance.ShowQuestList();
				break;
			case Define.QUEST_COMPLETE : 
				ShowQuestInfoPanel(QUEST_DIALOG.QD_COMPLETE);
				break;
			// Any other status closes the quest panel through UIManagerScript instead of showing
			// it.
			default : 
				UIManagerScript.instance.HidePanel(UI_PANEL.QUEST_PANEL); break;
			}
		}
	}

	/// <summary>
	/// Activates the dialogue panel and rebuilds introString for questCD, then shows page 0. Replay
	/// mode uses depth 1 and shows the replay label; intro mode uses depth 0 and hides that label.
	/// </summary>
	void ShowIntroPanel(DIALOGUE_TYPE type)
	{
		introPanel.gameObject.SetActive(true);
		switch (type)
		{
		case DIALOGUE_TYPE.DT_INTRO : 
			introPanel.gameObject.SetActive(true);
			introPanel.depth = 0;
			introQuestReplay.gameObject.SetActive(false);
			break;
		case DIALOGUE_TYPE.DT_REPLAY : 
			introPanel.gameObject.SetActive(true);
			introPanel.depth = 1;
			introQuestReplay.gameObject.SetActive(true);
			break;
		}

		// curIndex and introString are reset before the rebuild, so pages from an earlier quest or
		// an earlier replay never carry over.
		curIndex = 0;
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		introString.Clear();
		
		if (tQuest != null)
		{
			// Probes the keys KeyIndex + "_s1" through KeyIndex + "_s99" in order. A missing key
			// is skipped without stopping the loop, so a gap in the numbering does not cut the
			// dialogue short.
			for (int i=1; i<100; i++) 
			{
				if (DB.instance.T_StringQuestDictionary.ContainsKey(tQuest.KeyIndex + startToken + i))
				{
					T_StringQuest tsQuest = DB.instance.T_StringQuestDictionary[tQuest.KeyIndex + startToken + i];
					string str = StringManager.instance.GetQuestString(tsQuest.KeyIndex);
					// A line whose localized string is empty is dropped, so it never becomes a
					// blank page.
					if (str.Length>0) 
					{
						DIALOGUE_INFO info = new DIALOGUE_INFO();
						info.direction = tsQuest.Direction;
						// For delivery quests every page shows the pet stored in the player's
						// quest record (petCD) instead of the speaker set on the string row. That
						// record must exist for this quest.
						if (tQuest.Type == Define.QUEST_TYPE_DELIVERY)
						{
							T_Pet tPetInfo = DB.instance.GetT_Pet(MyPlayerInfo.GetQuest(questCD).petCD.ToString());
							// The portrait name is the pet icon name with "_1" appended and its
							// "_s_", "_a_" and "_b_" parts replaced by "_n_". For example,
							// "pet_a_cat" becomes "pet_a_cat_1" and then "pet_n_cat_1".
							info.petLook = tPetInfo.Icon + "_1";
							info.petLook = info.petLook.Replace("_s_", "_n_");
							info.petLook = info.petLook.Replace("_a_", "_n_");
							info.petLook = info.petLook.Replace("_b_", "_n_");
							info.petName = StringManager.instance.GetString(tPetInfo.DisplayName);
						}
						else
						{
							info.petLook = tsQuest.PetLook;
							info.petName = StringManager.instance.GetString (tsQuest.PetName);
						}
						info.content = str;
						introString.Add(info);
					}
				}
			}		
		}
		// Shows the first page. If no lines were collected, this goes straight to the info panel
		// in intro mode.
		ShowIntroPanel(type, curIndex);
	}


	/// <summary>
	/// Draws one page of introString. When index reaches or passes Count, including when the list
	/// is empty, it ends the dialogue by opening the info panel in intro mode.
	/// </summary>
	void ShowIntroPanel(DIALOGUE_TYPE type, int index)
	{
		eCurrentDialogueType = type;
		if (index >= introString.Count)
		{
			ShowQuestInfoPanel(QUEST_DIALOG.QD_INTRO);
			return;
		}
		DIALOGUE_INFO info = introString[index];
		// The Direction value decides which portrait is shown. Only one of the left or right
		// portraits is ever active for a page, and any value other than 1 or 2 hides both and
		// clears the name.
		if (info.direction == RIGHT_DIALOGUE) {
			introLeftIconPos.gameObject.SetActive(false);
			introRightIconPos.gameObject.SetActive(true);
			WorldUIScript.instance.SetIcon_NGUI(introRightIconPos,info.petLook);
			
			introName.text = info.petName;

		}
		else if (info.direction == LEFT_DIALOGUE) {
			introLeftIconPos.gameObject.SetActive(true);
			introRightIconPos.gameObject.SetActive(false);
			WorldUIScript.instance.SetIcon_NGUI(introLeftIconPos, info.petLook);
			
			introName.text = info.petName;
		}
		else
		{
			introLeftIconPos.gameObject.SetActive(false);
			introRightIconPos.gameObject.SetActive(false);
			introName.text = string.Empty;
		}

		introContent.text = info.content;
		// In intro mode only tutorial quests change the skip button, and they hide it. Replay mode
		// always shows it.
		switch(type)
		{
		case DIALOGUE_TYPE.DT_INTRO : 
			if (IsTutorialQuest())	introQuestSkip.gameObject.SetActive(false);
			break;
		case DIALOGUE_TYPE.DT_REPLAY : 
			introQuestSkip.gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Advances one page in the mode saved in eCurrentDialogueType. Stepping past the last page
	/// opens the info panel in intro mode.
	/// </summary>
	void NextPage()
	{
		curIndex ++;
		ShowIntroPanel(eCurrentDialogueType, curIndex);
	}


	/// <summary>
	/// Jumps straight to the info panel in intro mode, whatever page is on screen.
	/// </summary>
	void SelectSkip()
	{
		ShowQuestInfoPanel(QUEST_DIALOG.QD_INTRO);
	}

	/// <summary>
	/// Sets eCurrentDialog, rewires the buttons for the given mode, and then fills the title, the
	/// description, two condition rows and the reward slots of both the info panel and the reward
	/// popup.
	/// </summary>
	void ShowQuestInfoPanel(QUEST_DIALOG type)
	{
		eCurrentDialog = type;
		introQuestInfoPanel.gameObject.SetActive(true);
		// NGUI's UIButtonMessage calls the method named in functionName on its target. Each mode
		// below therefore rebinds these three buttons to handlers in this class by writing that
		// string.
		UIButtonMessage bt_A = introQuestInfoPanel.transform.FindChild("Quest Main Accept").GetComponent<UIButtonMessage>();
		UIButtonMessage bt_B = introQuestInfoPanel.transform.FindChild("Quest Sub Accept").GetComponent<UIButtonMessage>();
		UIButtonMessage bt_C = introQuestInfoPanel.transform.FindChild("Quest Sub Cancel").GetComponent<UIButtonMessage>();
		UILabel label_main = bt_A.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel label_sub1 = bt_B.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel label_sub2 = bt_C.transform.FindChild("Label").GetComponent<UILabel>();

		switch (type)
		{
		// Intro mode binds both accept buttons to SelectAccept and the third button to
		// SelectSubCancel. It also hides the replay and close buttons, because the quest has not
		// been taken yet.
		case QUEST_DIALOG.QD_INTRO : 
			// Dialogue depth 0 and info depth 1 make the info panel draw above the dialogue panel.
			introPanel.depth = 0;
			introQuestInfoPanel.transform.localPosition = Variable.GetVector3(0f, 0f, 0f);
			introQuestInfoPanel.depth = 1;
			introQuestReplayBtn.gameObject.SetActive(false);
			introCloseBtn.gameObject.SetActive(false);
			label_main.text = StringManager.instance.GetString("QUEST_ACCEPT");
			bt_A.functionName = "SelectAccept";
			label_sub1.text = StringManager.instance.GetString("QUEST_ACCEPT");
			bt_B.functionName = "SelectAccept";
			label_sub2.text = StringManager.instance.GetString("QUEST_CANCEL");
			bt_C.functionName = "SelectSubCancel";
			break;
		// Progress mode keeps the accept labels but binds those buttons to SelectClose. It also
		// shows the replay button, which leads to SelectProReplay.
		case QUEST_DIALOG.QD_PROGRESS :
			introQuestInfoPanel.transform.localPosition = Variable.GetVector3(0f, 0f, 0f);
			introQuestInfoPanel.depth = 0;
			introQuestReplayBtn.gameObject.SetActive(true);
			introCloseBtn.gameObject.SetActive(true);
			label_main.text = StringManager.instance.GetString("QUEST_ACCEPT");
			bt_A.functionName = "SelectClose";
			label_sub1.text = StringManager.instance.GetString("QUEST_ACCEPT");
			bt_B.functionName = "SelectClose";
			label_sub2.text = StringManager.instance.GetString("QUEST_CANCEL");
			bt_C.functionName = "SelectSubCancel";
			break;
		// Complete mode binds both main buttons to SelectComplete and the third button to
		// SelectClose. It leaves the panel depths as they were.
		case QUEST_DIALOG.QD_COMPLETE : 
			introQuestInfoPanel.transform.localPosition = Variable.GetVector3(0f, 0f, 0f);
			introQuestReplayBtn.gameObject.SetActive(false);
			introCloseBtn.gameObject.SetActive(true);
			label_main.text = StringManager.instance.GetString("QUEST_COMPLETE");
			bt_A.functionName = "SelectComplete";
			label_sub1.text = StringManager.instance.GetString("QUEST_COMPLETE");
			bt_B.functionName = "SelectComplete";
			label_sub2.text = StringManager.instance.GetString("QUEST_CLOSE");
			bt_C.functionName = "SelectClose";
			break;
		}


		// tQuest and qInfo are dereferenced below without checks. The quest must therefore exist
		// both in DB and in MyPlayerInfo, which ShawQuestPanel checks before its own calls.
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
		if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("questCD======================= " + questCD);

		UILabel title= introQuestInfoPanel.transform.FindChild("Quest Title").GetComponent<UILabel>();
		UILabel content = introQuestInfoPanel.transform.FindChild("Quest Content").GetComponent<UILabel>();
		title.text = StringManager.instance.GetQuestString(tQuest.KeyIndex);
		// The title uses the bare KeyIndex, and the description uses KeyIndex + "_D".
		content.text = StringManager.instance.GetQuestString(tQuest.KeyIndex + progressToken);

		GameObject cond1 = introQuestInfoPanel.transform.FindChild("Condition1").gameObject;
		GameObject cond2 = introQuestInfoPanel.transform.FindChild("Condition2").gameObject;
		UILabel timelimit = introQuestInfoPanel.transform.FindChild("Time Limit Text").GetComponent<UILabel>();
		switch (  type )
		{
		case QUEST_DIALOG.QD_INTRO : 
		case QUEST_DIALOG.QD_PROGRESS :
			// Delivery quests show the two sub buttons (accept or close, plus cancel). Other
			// quests show only the single main button.
			if (tQuest.Type == Define.QUEST_TYPE_DELIVERY)
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 11");
				bt_A.gameObject.SetActive(false);
				bt_B.gameObject.SetActive(true);
				bt_C.gameObject.SetActive(true);
			}
			else
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 12");
				bt_A.gameObject.SetActive(true);
				bt_B.gameObject.SetActive(false);
				bt_C.gameObject.SetActive(false);
			}

			// Before completion the label shows the full limit rather than the time left. For
			// example, LimitTime 30 is shown as 1800 s.
			if (tQuest.LimitTime == 0)
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 13");
				timelimit.gameObject.SetActive(false);
			}
			else
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 14");
				timelimit.gameObject.SetActive(true);
				timelimit.text = DB.instance.GetString("QuestTimeLimit") + TSUtil.ConvertIntTimeToString(tQuest.LimitTime * 60);
			}
			break;
		case QUEST_DIALOG.QD_COMPLETE :
			// A completed tutorial quest shows only the main button and hides the close button.
			// Other completed quests show the sub pair and the close button.
			if(!IsTutorialQuest())
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 15");
				bt_A.gameObject.SetActive(false);
				bt_B.gameObject.SetActive(true);
				bt_C.gameObject.SetActive(true);
				introCloseBtn.gameObject.SetActive(true);
			}
			else
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 16");
				bt_A.gameObject.SetActive(true);
				bt_B.gameObject.SetActive(false);
				bt_C.gameObject.SetActive(false);
				introCloseBtn.gameObject.SetActive(false);
			}

			if (tQuest.LimitTime != 0)
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 17");
				timelimit.gameObject.SetActive(true);
				// After completion the label shows the time left, for example 1800 s minus 600 s
				// elapsed gives 1200 s.
				timelimit.text = DB.instance.GetString("QuestTimeLimit") + TSUtil.ConvertIntTimeToString((tQuest.LimitTime * 60) - (TSUtil.NowUnixTime() - qInfo.issue_DT));
			}
			else
			{
				if(BuildVersion.ISVERSION(Define.DEVELOPMENT_LOG)) Debug.Log("======================= 18");
				timelimit.gameObject.SetActive(false);
			}
			break;
		}


		// Reads the public field CompleteType1 by reflection and casts it to int. The field must
		// exist as a public int on T_Quest, otherwise GetField returns null or the cast throws.
		string typeString = "CompleteType1";
		FieldInfo compType = tQuest.GetType().GetField(typeString);
		int typeValue = (int)compType.GetValue(tQuest);
		// A condition type of QUEST_COMPLETE_TYPE_NONE hides the whole first row.
		if (typeValue != Define.QUEST_COMPLETE_TYPE_NONE)
		{
			cond1.gameObject.SetActive(true);
			UISprite condicon1 = cond1.transform.FindChild("Condition Icon").GetComponent<UISprite>();
			UIButtonMessage condbutton1 = cond1.transform.FindChild("Button").GetComponent<UIButtonMessage>();
			UIButton condmarket = cond1.transform.FindChild("Condition Market").GetComponent<UIButton>();
			// The market shortcut button starts out visible. Complete mode, many condition types,
			// tutorial quests and a condition that is already met each hide it again below.
			condmarket.gameObject.SetActive(true);
			switch (type) 
			{
			case QUEST_DIALOG.QD_INTRO :
				break;
			case QUEST_DIALOG.QD_PROGRESS :
				break;
			case QUEST_DIALOG.QD_COMPLETE :
				condmarket.gameObject.SetActive(false);
				break;
			}
			// functionName is cleared first, so the condition icon is clickable only for item,
			// energy and mix conditions in intro or progress mode.
			condbutton1.functionName = string.Empty;
			switch (typeValue)
			{
			case Define.QUEST_COMPLETE_TYPE_ITEM : 
			case Define.QUEST_COMPLETE_TYPE_ENERGY : 
			case Define.QUEST_COMPLETE_TYPE_MIX : 
				T_Item tItem = DB.instance.GetT_Item(tQuest.CompleteKey1.ToString());
				if (tItem != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon1, tItem.Icon);
					
					switch(type)
					{
					case QUEST_DIALOG.QD_INTRO :
						// Stores the item's KeyIndex on the button's Object_Data, where
						// SelectItemIcon reads it back when the icon is clicked.
						condbutton1.GetComponent<Object_Data>().data = tItem.KeyIndex;
						condbutton1.functionName = "SelectItemIcon";
						// Only in intro mode, an item condition asks MainUIScript_NGUI to check
						// progress for that item key. The market button is hidden for item
						// conditions in both intro and progress mode.
						if (typeValue == Define.QUEST_COMPLETE_TYPE_ITEM)
						{
							MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_ITEM, tQuest.CompleteKey1);
							condmarket.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_PROGRESS :
						condbutton1.GetComponent<Object_Data>().data = tItem.KeyIndex;
						condbutton1.functionName = "SelectItemIcon";
						if (typeValue == Define.QUEST_COMPLETE_TYPE_ITEM)
						{
							condmarket.gameObject.SetActive(false);
						}
						break;						
					case QUEST_DIALOG.QD_COMPLETE :
					
						break;
					}
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_OBJECT : 
			case Define.QUEST_COMPLETE_TYPE_PLACE : 
				T_Object tObject = DB.instance.GetT_Object(tQuest.CompleteKey1.ToString());
				if (tObject != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon1, tObject.Icon);
					switch(type)
					{
					case QUEST_DIALOG.QD_INTRO :
						// Intro mode checks progress under both the OBJECT and the PLACE type with
						// the same key, whichever of the two this condition actually is.
						MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_OBJECT, tQuest.CompleteKey1);
						MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_PLACE, tQuest.CompleteKey1);
						if (typeValue == Define.QUEST_COMPLETE_TYPE_PLACE) 
						{
							condmarket.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_PROGRESS :
						if (typeValue == Define.QUEST_COMPLETE_TYPE_PLACE) 
						{
							condmarket.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_COMPLETE :
						
						break;
					}
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_PET : 
				T_Pet tPet = DB.instance.GetT_Pet(tQuest.CompleteKey1.ToString());
				if (tPet != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon1, tPet.Icon);
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_PRODUCTION : 
				T_Production tProduction = DB.instance.GetT_Production(tQuest.CompleteKey1.ToString());
				if (tProduction != null)
				{
					// A production condition shows the icon of the item linked from the
					// production's output and never offers the market button.
					WorldUIScript.instance.SetIcon_NGUI(condicon1, tProduction.ProItem.linkT_Item.Icon);
					condmarket.gameObject.SetActive(false);
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_INTERACT :
				// The remaining condition types use fixed sprite names. Some of them also hide the
				// market button, while the rest leave it visible so SelectMarket1 can route the
				// player.
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "expend_world");
				condmarket.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_MOVE:
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "move_world");
				break;
			case Define.QUEST_COMPLETE_TYPE_SEND_ENERGY : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "cheerup_icon");
				condmarket.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "lovely_point");
				condmarket.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_STRENGTH :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "villain_icon");
				condmarket.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_STRENTH_MIX :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "villain_icon");
				break;
			case Define.QUEST_COMPLETE_TYPE_HATCH_EGG : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "hatch_egg");
				break;
			case Define.QUEST_COMPLETE_TYPE_PET_LEVEL : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "level_pet");
				break;
			case Define.QUEST_COMPLETE_TYPE_EDIT_BUILD : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "edit_build");
				break;
			case Define.QUEST_COMPLETE_TYPE_REGIST_PIC :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "regist_pic");
				break;
			case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "add_friend");
				break;
			case Define.QUEST_COMPLETE_TYPE_REGIST_ID :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "regist_id");
				break;
			case Define.QUEST_COMPLETE_TYPE_CHANGE_NAME :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "change_name");
				break;
			case Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "upgrade_build");
				break;
			case Define.QUEST_COMPLETE_TYPE_LOOK_COLLECT :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "look_collect");
				break;
			case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN1 :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "item_box_special_icon");
				break;
			case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN2 :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "item_box_special_icon");
				break;
			case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND2 :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "add_friend");
				break;
			case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT2 :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "lovely_point");
				break;
			case Define.QUEST_COMPLETE_TYPE_SPEEDUP :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "speed_up");
				condmarket.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_DECO_POINT :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "deco_point");
				break;
			case Define.QUEST_COMPLETE_TYPE_RENAME_PET : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "change_name");
				break;
			case Define.QUEST_COMPLETE_TYPE_MONEY : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "gamemoney");
				condmarket.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_PET_WORK : 
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "pet_work");
				condmarket.gameObject.SetActive(false);
				break;				
			case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND3 :
				WorldUIScript.instance.SetIcon_NGUI(condicon1, "add_friend");
				break;
			}
			// A tutorial quest never shows the market button, whatever the condition type.
			if (IsTutorialQuest())	condmarket.gameObject.SetActive(false);
			if(condmarket.gameObject.activeSelf)
			{
				// This step is taken only for condition 1, and only when its market button is
				// still visible and the player level is below TUTORIAL_CATEGORY_UNLOCK.
				if(MyPlayerInfo.playerInfo.lvl < Define.TUTORIAL_CATEGORY_UNLOCK)
				{
					MyPlayerInfo.SetTutorialStep(5, false);
				}
			}
			
			UILabel labelscore1 = cond1.transform.FindChild("Label").GetComponent<UILabel>();
			// The score reads progress over target, for example "3/5".
			labelscore1.text = qInfo.data1.ToString() + "/" + tQuest.CompleteCount1.ToString();
			UISprite labelcheck1 = cond1.transform.FindChild("Condition Mark").GetComponent<UISprite>();
			UILabel labelcomp1 = cond1.transform.FindChild("Condition Complete").GetComponent<UILabel>();
			// The row counts as met only on exact equality. "5/5" turns green, shows the check
			// mark and the completion text, and hides the market button; "3/5" or "6/5" stays red.
			if (tQuest.CompleteCount1 == qInfo.data1)
			{
				labelscore1.color = TSColor.green;
				labelcheck1.gameObject.SetActive(true);
				condmarket.gameObject.SetActive(false);
				labelcomp1.gameObject.SetActive(true);
				labelcomp1.text = StringManager.instance.GetString("QUESTPANEL_STR3");

			}
			else
			{
				labelscore1.color = TSColor.red;
				labelcheck1.gameObject.SetActive(false);
				labelcomp1.gameObject.SetActive(false);
			}	
		}
		else
		{
			cond1.gameObject.SetActive(false);
		}
		
		// The second condition row mirrors the first one, reading CompleteType2, CompleteKey2,
		// data2 and CompleteCount2. It has no tutorial-step side effect.
		string typeString2 = "CompleteType2";
		FieldInfo compType2 = tQuest.GetType().GetField(typeString2);
		int typeValue2 = (int)compType2.GetValue(tQuest);
		if (typeValue2 != Define.QUEST_COMPLETE_TYPE_NONE)
		{
			cond2.gameObject.SetActive(true);
			UISprite condicon2 = cond2.transform.FindChild("Condition Icon").GetComponent<UISprite>();
			UIButtonMessage condbutton2 = cond2.transform.FindChild("Button").GetComponent<UIButtonMessage>();
			UIButton condmarket2 = cond2.transform.FindChild("Condition Market").GetComponent<UIButton>();
			condmarket2.gameObject.SetActive(true);
			switch (type) 
			{
			case QUEST_DIALOG.QD_INTRO :
				break;
			case QUEST_DIALOG.QD_PROGRESS :
				break;
			case QUEST_DIALOG.QD_COMPLETE :
				condmarket2.gameObject.SetActive(false);
				break;
			}
			condbutton2.functionName = string.Empty;
			switch (typeValue2)
			{
			case Define.QUEST_COMPLETE_TYPE_ITEM : 
			case Define.QUEST_COMPLETE_TYPE_ENERGY : 
			case Define.QUEST_COMPLETE_TYPE_MIX : 
				T_Item tItem = DB.instance.GetT_Item(tQuest.CompleteKey2.ToString());
				if (tItem != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon2, tItem.Icon);
					
					switch(type)
					{
					case QUEST_DIALOG.QD_INTRO :
						condbutton2.GetComponent<Object_Data>().data = tItem.KeyIndex;
						condbutton2.functionName = "SelectItemIcon";
						if (typeValue2 == Define.QUEST_COMPLETE_TYPE_ITEM)
						{
							MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_ITEM, tQuest.CompleteKey2);
							condmarket2.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_PROGRESS :
						condbutton2.GetComponent<Object_Data>().data = tItem.KeyIndex;
						condbutton2.functionName = "SelectItemIcon";
						if (typeValue2 == Define.QUEST_COMPLETE_TYPE_ITEM)
						{
							condmarket2.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_COMPLETE :

						break;
					}
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_OBJECT : 
			case Define.QUEST_COMPLETE_TYPE_PLACE : 
				T_Object tObject = DB.instance.GetT_Object(tQuest.CompleteKey2.ToString());
				if (tObject != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon2, tObject.Icon);
					switch(type)
					{
					case QUEST_DIALOG.QD_INTRO :
						MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_OBJECT, tQuest.CompleteKey2);
						MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_PLACE, tQuest.CompleteKey2);
						if (typeValue2 == Define.QUEST_COMPLETE_TYPE_PLACE) 
						{
							condmarket2.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_PROGRESS :
						if (typeValue2 == Define.QUEST_COMPLETE_TYPE_PLACE) 
						{
							condmarket2.gameObject.SetActive(false);
						}
						break;
					case QUEST_DIALOG.QD_COMPLETE :
						
						break;
					}
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_PET : 
				T_Pet tPet = DB.instance.GetT_Pet(tQuest.CompleteKey2.ToString());
				if (tPet != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon2, tPet.Icon);
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_PRODUCTION : 
				T_Production tProduction = DB.instance.GetT_Production(tQuest.CompleteKey2.ToString());
				if (tProduction != null)
				{
					WorldUIScript.instance.SetIcon_NGUI(condicon2, tProduction.ProItem.linkT_Item.Icon);
					condmarket2.gameObject.SetActive(false);
				}
				break;
			case Define.QUEST_COMPLETE_TYPE_INTERACT :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "expend_world");
				condmarket2.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_MOVE:
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "move_world");
				break;
			case Define.QUEST_COMPLETE_TYPE_SEND_ENERGY : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "cheerup_icon");
				condmarket2.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "lovely_point");
				condmarket2.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_STRENGTH :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "villain_icon");
				condmarket2.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_STRENTH_MIX :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "villain_icon");
				break;
			case Define.QUEST_COMPLETE_TYPE_HATCH_EGG : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "hatch_egg");
				break;
			case Define.QUEST_COMPLETE_TYPE_PET_LEVEL : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "level_pet");
				break;
			case Define.QUEST_COMPLETE_TYPE_EDIT_BUILD : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "edit_build");
				break;
			case Define.QUEST_COMPLETE_TYPE_REGIST_PIC :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "regist_pic");
				break;
			case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "add_friend");
				break;
			case Define.QUEST_COMPLETE_TYPE_REGIST_ID :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "regist_id");
				break;
			case Define.QUEST_COMPLETE_TYPE_CHANGE_NAME :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "change_name");
				break;
			case Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "upgrade_build");
				break;
			case Define.QUEST_COMPLETE_TYPE_LOOK_COLLECT :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "look_collect");
				break;
			case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN1 :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "item_box_special_icon");
				break;
			case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN2 :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "item_box_special_icon");
				break;
			case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND2 :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "add_friend");
				break;
			case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT2 :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "lovely_point");
				break;
			case Define.QUEST_COMPLETE_TYPE_SPEEDUP :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "speed_up");
				condmarket2.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_DECO_POINT :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "deco_point");
				break;
			case Define.QUEST_COMPLETE_TYPE_RENAME_PET : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "change_name");
				break;
			case Define.QUEST_COMPLETE_TYPE_MONEY : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "gamemoney");
				condmarket2.gameObject.SetActive(false);
				break;
			case Define.QUEST_COMPLETE_TYPE_PET_WORK : 
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "pet_work");
				condmarket2.gameObject.SetActive(false);
				break;				
			case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND3 :
				WorldUIScript.instance.SetIcon_NGUI(condicon2, "add_friend");
				break;
			}
			if (IsTutorialQuest())	condmarket2.gameObject.SetActive(false);
						
			UILabel labelscore2 = cond2.transform.FindChild("Label").GetComponent<UILabel>();
			labelscore2.text = qInfo.data2.ToString() + "/" + tQuest.CompleteCount2.ToString();
			UISprite labelcheck2 = cond2.transform.FindChild("Condition Mark").GetComponent<UISprite>();
			UILabel labelcomp2 = cond2.transform.FindChild("Condition Complete").GetComponent<UILabel>();
			// When condition 2 is met, labelcomp2 is shown without its text being set here, so it
			// keeps whatever text it already has.
			if (tQuest.CompleteCount2 == qInfo.data2)
			{
				labelscore2.color = TSColor.green;
				labelcheck2.gameObject.SetActive(true);
				condmarket2.gameObject.SetActive(false);
				labelcomp2.gameObject.SetActive(true);
			}
			else
			{
				labelscore2.color = TSColor.red;
				labelcheck2.gameObject.SetActive(false);
				labelcomp2.gameObject.SetActive(false);
			}	
			
		}
		else
		{
			cond2.gameObject.SetActive(false);
		}
		
		// 보유재화 종류/수량 획득
		WorldUIScript.instance.SetIcon_NGUI(introIcon[0], MainUIScript_NGUI.instance.GetPriceTypeIcon(Define.PRICE_TYPE_GOLD));
		// Gold and experience always fill slots 0 and 1 of both the intro reward arrays and the
		// popup reward arrays.
		introRewardText[0].text = tQuest.RewardMoney.ToString();
		WorldUIScript.instance.SetIcon_NGUI(popupIcon[0], MainUIScript_NGUI.instance.GetPriceTypeIcon(Define.PRICE_TYPE_GOLD));
		popupRewardText[0].text = tQuest.RewardMoney.ToString();
		// EXP 종류/수량
		WorldUIScript.instance.SetIcon_NGUI(introIcon[1], "exp");
		introRewardText[1].text = tQuest.RewardExp.ToString();
		WorldUIScript.instance.SetIcon_NGUI(popupIcon[1], "exp");
		popupRewardText[1].text = tQuest.RewardExp.ToString();
		// 보상 종류/수량
		for (int i=0; i<3; i++)
		{
			// pos maps loop index i to the reward field number i + 1 and the slot i + 2. For
			// example, i = 0 reads RewardType1, RewardKey1 and RewardCount1 into slot 2.
			int pos = i + 2;
			string rTypeString = "RewardType" + (1 + i).ToString();
			FieldInfo rType = tQuest.GetType().GetField(rTypeString);
			int rTypeValue = (int)rType.GetValue(tQuest);
			
			string rKeyString = "RewardKey" + (1 + i).ToString();
			FieldInfo rKey = tQuest.GetType().GetField(rKeyString);
			int rKeyValue = (int)rKey.GetValue(tQuest);
			
			string rCountString = "RewardCount" + (1 + i).ToString();
			FieldInfo rCount = tQuest.GetType().GetField(rCountString);
			int rCountValue = (int)rCount.GetValue(tQuest);
			
			// A reward type of QUEST_COMPLETE_TYPE_NONE hides that slot in both the info panel and
			// the popup.
			if (rTypeValue != Define.QUEST_COMPLETE_TYPE_NONE)
			{
				introIcon[pos].gameObject.SetActive(true);
				introReward[pos].gameObject.SetActive(true);
				introRewardText[pos].gameObject.SetActive(true);
				popupSlot[pos].gameObject.SetActive(true);
				switch (rTypeValue)
				{
				case Define.QUEST_COMPLETE_TYPE_ITEM : 
					T_Item tItem = DB.instance.GetT_Item(rKeyValue.ToString());
					if (tItem != null)
					{
						WorldUIScript.instance.SetIcon_NGUI(introIcon[pos], tItem.Icon);
						introRewardText[pos].text = rCountValue.ToString();
						WorldUIScript.instance.SetIcon_NGUI(popupIcon[pos], tItem.Icon);
						popupRewardText[pos].text = rCountValue.ToString();
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_OBJECT : 
					T_Object tObject = DB.instance.GetT_Object(rKeyValue.ToString());
					if (tObject != null)
					{
						WorldUIScript.instance.SetIcon_NGUI(introIcon[pos], tObject.Icon);
						introRewardText[pos].text = rCountValue.ToString();
						WorldUIScript.instance.SetIcon_NGUI(popupIcon[pos], tObject.Icon);
						popupRewardText[pos].text = rCountValue.ToString();
					}
					break;
				// Reward type 3 is displayed with the cash price icon and its count.
				case 3 :
					WorldUIScript.instance.SetIcon_NGUI(introIcon[pos], MainUIScript_NGUI.instance.GetPriceTypeIcon(Define.PRICE_TYPE_CASH));
					introRewardText[pos].text = rCountValue.ToString();
					WorldUIScript.instance.SetIcon_NGUI(popupIcon[pos], MainUIScript_NGUI.instance.GetPriceTypeIcon(Define.PRICE_TYPE_CASH));
					popupRewardText[pos].text = rCountValue.ToString();
					break;
				// Box rewards show the linked item, object or pet icon with the text "Open"
				// instead of a count.
				case Define.QUEST_COMPLETE_TYPE_BOX1 : 
					T_Item tItem1 = DB.instance.GetT_Item(rKeyValue.ToString());
					if (tItem1 != null)
					{
						WorldUIScript.instance.SetIcon_NGUI(introIcon[pos], tItem1.Icon);
						introRewardText[pos].text = "Open";
						WorldUIScript.instance.SetIcon_NGUI(popupIcon[pos], tItem1.Icon);
						popupRewardText[pos].text = "Open";
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_BOX2 : 
					T_Object tObject1 = DB.instance.GetT_Object(rKeyValue.ToString());
					if (tObject1 != null)
					{
						WorldUIScript.instance.SetIcon_NGUI(introIcon[pos], tObject1.Icon);
						introRewardText[pos].text = "Open";
						WorldUIScript.instance.SetIcon_NGUI(popupIcon[pos], tObject1.Icon);
						popupRewardText[pos].text = "Open";
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_BOX3 : 
					T_Pet tPet = DB.instance.GetT_Pet(rKeyValue.ToString());
					if (tPet != null)
					{
						WorldUIScript.instance.SetIcon_NGUI(introIcon[pos], tPet.Icon);
						introRewardText[pos].text = "Open";
						WorldUIScript.instance.SetIcon_NGUI(popupIcon[pos], tPet.Icon);
						popupRewardText[pos].text = "Open";
					}
					break;
				}
			}
			else
			{
				introIcon[pos].gameObject.SetActive(false);
				introReward[pos].gameObject.SetActive(false);
				introRewardText[pos].gameObject.SetActive(false);
				popupSlot[pos].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Accepts the quest. It marks the quest in progress, records issue_DT as the current Unix time
	/// (where the time limit starts), closes the panel, and then re-runs progress checks for the
	/// condition types that can already be satisfied.
	/// </summary>
	void SelectAccept()
	{
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_1_0);
		eCurrentDialog = QUEST_DIALOG.QD_NONE;
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
		qInfo.questStatus = Define.QUEST_PROGRESS;
		qInfo.issue_DT = TSUtil.NowUnixTime();
		MyPlayerInfo.AddQuest(qInfo);

		MainUIScript_NGUI.instance.CheckQuestStart(Define.QUEST_START_TYPE_PLAY);
		
		// SelectClose hides the panel and clears eCurrentDialog before the progress checks run.
		SelectClose();
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		if (tQuest != null)
		{
			// Each check runs once per condition slot whose type matches, passing that slot's key.
			// UPGRADE_BUILD is checked without a key, and DECO_POINT passes GetMaxHappyPoint
			// instead of a key.
			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_ITEM)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_ITEM, tQuest.CompleteKey1);
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_ITEM)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_ITEM, tQuest.CompleteKey2);
			}
			
			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_INTERACT)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_INTERACT, tQuest.CompleteKey1);
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_INTERACT)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_INTERACT, tQuest.CompleteKey2);
			}


			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_OBJECT)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_OBJECT, tQuest.CompleteKey1);
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_OBJECT)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_OBJECT, tQuest.CompleteKey2);
			}
			
			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_PLACE)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_PLACE, tQuest.CompleteKey1);
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_PLACE)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_PLACE, tQuest.CompleteKey2);
			}

			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD);
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD);
			}

			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_DECO_POINT)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_DECO_POINT, MainUIScript_NGUI.instance.GetMaxHappyPoint()) ;
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_DECO_POINT)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(Define.QUEST_COMPLETE_TYPE_DECO_POINT, MainUIScript_NGUI.instance.GetMaxHappyPoint());
			}

			
			// The quest list is refreshed only when the table row exists.
			MainUIScript_NGUI.instance.ShowQuestList();
		}
		// For a tutorial quest, the quest's Tutorial value is passed to SetTutorialStep along with
		// true.
		if (IsTutorialQuest())	MyPlayerInfo.SetTutorialStep(tQuest.Tutorial, true);
		eCurrentDialog = QUEST_DIALOG.QD_NONE;
	}

	/// <summary>
	/// Asks for confirmation before abandoning the quest. Only button 0 of the popup is wired, to
	/// cbCancel.
	/// </summary>
	void SelectSubCancel()
	{
		string notice = StringManager.instance.GetString("WARNING");
		string msg = StringManager.instance.GetString("QUEST_DISCARD");
		PopupManager.instance.ShowPopup(POPUP.TYPE1, notice, msg, StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"));
		// Subscribing with += adds one more handler on every call to SelectSubCancel.
		PopupManager.instance.SelectPopupButton0Event += cbCancel;
	}

	/// <summary>
	/// Abandons the quest by giving it the same QUEST_PROGRESS_COMPLETE status that SelectComplete
	/// sets, then refreshes repeat quests and the quest list, and closes the panel.
	/// </summary>
	void cbCancel()
	{
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
		qInfo.questStatus = Define.QUEST_PROGRESS_COMPLETE;
		MyPlayerInfo.AddQuest(qInfo);
		MainUIScript_NGUI.instance.CheckExtraQuestRepeat();
		MainUIScript_NGUI.instance.ShowQuestList();
		SelectClose();
	}

	/// <summary>
	/// Routes the player to the screen where condition 1 can be worked on. If the quest is still
	/// waiting to be accepted, it is accepted first, which also closes this panel.
	/// </summary>
	void SelectMarket1()
	{
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
		if (qInfo.questStatus == Define.QUEST_PROGRESS_ACCEPT)	{ SelectAccept(); }

		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		
		switch (tQuest.CompleteType1)
		{
		case Define.QUEST_COMPLETE_TYPE_OBJECT : 
			T_Object tObject = DB.instance.GetT_Object(tQuest.CompleteKey1.ToString());
			if (tObject != null)
			{
				// Farm, production, production3 and compound objects open the market on the
				// building category; every other world object type uses decoration.
				switch ((WORLD_OBJECT_TYPE)tObject.WorldObjectType)
				{
				case WORLD_OBJECT_TYPE.FARM : 
				case WORLD_OBJECT_TYPE.PRODUCTION : 
				case WORLD_OBJECT_TYPE.PRODUCTION3 : 
				case WORLD_OBJECT_TYPE.COMPOUND : 
					MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.BUILDING;
					break;
				default	:
					MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.DECORATION;
					break;
				}
			}
			// The market opens even when the object row is missing, and in that case the category
			// is left as it was.
			UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_PET : 
		case Define.QUEST_COMPLETE_TYPE_HATCH_EGG : 
		case 18 : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL);
			break;
		// Type 27 opens the inventory for InvenCategory 0 and the pocket for InvenCategory 1. Any
		// other category opens nothing.
		case 27 : 
			T_Item tItem = DB.instance.GetT_Item(tQuest.CompleteKey1.ToString());
			if (tItem != null)
			{
				if (tItem.InvenCategory == 0)
				{
					UIManagerScript.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL);
				}
				else if (tItem.InvenCategory == 1)
				{
					UIManagerScript.instance.ShowPanel(UI_PANEL.POCKET_PANEL);
				}
			}
			break;
		case Define.QUEST_COMPLETE_TYPE_MOVE : 
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.ALL;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT :
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.LOVE;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_PET_LEVEL : 
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.UPGRADE;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_STRENTH_MIX : 
		case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND : 
		case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN1 : 
		case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN2 : 
		case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND2 :
		case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT2 :
		case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND3 :
			UIManagerScript.instance.ShowPanel(UI_PANEL.FRIENDLIST_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_EDIT_BUILD : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.DESIGN_PANEL);
			UIManagerScript.instance.ShowPanel(UI_PANEL.WORLDCAMERA_PANEL, false);
			SceneManager.instance.worldManager.EnterDesignMode();
			break;
		case Define.QUEST_COMPLETE_TYPE_REGIST_PIC :
		case Define.QUEST_COMPLETE_TYPE_CHANGE_NAME : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.PROFILE_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_REGIST_ID : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.OPTION_PANEL);
			break;			
		case Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.LANDMARK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_LOOK_COLLECT : 
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.COLLECTION;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_DECO_POINT : 
			MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.DECORATION;
			UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_RENAME_PET : 
			// Walks the pet dictionary and opens the info panel for the first pet, in enumeration
			// order, whose status is STATUS_MY_PET. If no pet matches, nothing opens.
			System.Collections.Generic.Dictionary<int,PET_INFO>.Enumerator enumerator = MyPlayerInfo.pet.GetEnumerator();

			for(int i=0; i<MyPlayerInfo.pet.Count; ++i)
			{
				enumerator.MoveNext();
				if (enumerator.Current.Value.petstatus == PET_INFO.STATUS_MY_PET)
				{
					MainUIScript_NGUI.instance.SelectSeq = enumerator.Current.Key;
					UIManagerScript.instance.ShowPanel(UI_PANEL.PETINFO_PANEL);
					break;
				}
			}
			break;				
		// These types have no screen to open. They, and any type without a case, leave the call
		// with no further effect.
		case Define.QUEST_COMPLETE_TYPE_ITEM : 
		case Define.QUEST_COMPLETE_TYPE_PRODUCTION : 
		case Define.QUEST_COMPLETE_TYPE_INTERACT : 
		case Define.QUEST_COMPLETE_TYPE_SEND_ENERGY : 
		case Define.QUEST_COMPLETE_TYPE_STRENGTH : 
		case Define.QUEST_COMPLETE_TYPE_SPEEDUP : 
			break;
		}
	}

	/// <summary>
	/// Same routing as SelectMarket1, but driven by CompleteType2 and CompleteKey2.
	/// </summary>
	void SelectMarket2()
	{
		QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
		if (qInfo.questStatus == Define.QUEST_PROGRESS_ACCEPT)	{ SelectAccept(); }
		
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());

		switch (tQuest.CompleteType2)
		{
		case Define.QUEST_COMPLETE_TYPE_OBJECT : 
			T_Object tObject = DB.instance.GetT_Object(tQuest.CompleteKey2.ToString());
			if (tObject != null)
			{
				switch ((WORLD_OBJECT_TYPE)tObject.WorldObjectType)
				{
				case WORLD_OBJECT_TYPE.FARM : 
				case WORLD_OBJECT_TYPE.PRODUCTION : 
				case WORLD_OBJECT_TYPE.PRODUCTION3 : 
				case WORLD_OBJECT_TYPE.COMPOUND : 
					MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.BUILDING;
					break;
				default	:
					MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.DECORATION;
					break;
				}
			}
			UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_PET : 
		case Define.QUEST_COMPLETE_TYPE_HATCH_EGG : 
		case 18 : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL);
			break;
		case 27 : 
			T_Item tItem = DB.instance.GetT_Item(tQuest.CompleteKey2.ToString());
			if (tItem != null)
			{
				if (tItem.InvenCategory == 0)
				{
					UIManagerScript.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL);
				}
				else if (tItem.InvenCategory == 1)
				{
					UIManagerScript.instance.ShowPanel(UI_PANEL.POCKET_PANEL);
				}
			}
			break;
		case Define.QUEST_COMPLETE_TYPE_MOVE : 
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.ALL;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT :
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.LOVE;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_PET_LEVEL : 
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.UPGRADE;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_STRENTH_MIX : 
		case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND : 
		case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN1 : 
		case Define.QUEST_COMPLETE_TYPE_SPECIAL_OPEN2 : 
		case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND2 :
		case Define.QUEST_COMPLETE_TYPE_HAPPY_POINT2 :
		case Define.QUEST_COMPLETE_TYPE_ADD_FRIEND3 :
			UIManagerScript.instance.ShowPanel(UI_PANEL.FRIENDLIST_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_EDIT_BUILD : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.DESIGN_PANEL);
			UIManagerScript.instance.ShowPanel(UI_PANEL.WORLDCAMERA_PANEL, false);
			SceneManager.instance.worldManager.EnterDesignMode();
			break;
		case Define.QUEST_COMPLETE_TYPE_REGIST_PIC :
		case Define.QUEST_COMPLETE_TYPE_CHANGE_NAME : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.PROFILE_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_REGIST_ID : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.OPTION_PANEL);
			break;			
		case Define.QUEST_COMPLETE_TYPE_UPGRADE_BUILD : 
			UIManagerScript.instance.ShowPanel(UI_PANEL.LANDMARK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_LOOK_COLLECT : 
			MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.COLLECTION;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_DECO_POINT : 
			MainUIScript_NGUI.instance.curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.DECORATION;
			UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
			break;
		case Define.QUEST_COMPLETE_TYPE_RENAME_PET : 
			System.Collections.Generic.Dictionary<int,PET_INFO>.Enumerator enumerator = MyPlayerInfo.pet.GetEnumerator();
			
			for(int i=0; i<MyPlayerInfo.pet.Count; ++i)
			{
				enumerator.MoveNext();
				if (enumerator.Current.Value.petstatus == PET_INFO.STATUS_MY_PET)
				{
					MainUIScript_NGUI.instance.SelectSeq = enumerator.Current.Key;
					UIManagerScript.instance.ShowPanel(UI_PANEL.PETINFO_PANEL);
					break;
				}
			}
			break;				
		case Define.QUEST_COMPLETE_TYPE_ITEM : 
		case Define.QUEST_COMPLETE_TYPE_PRODUCTION : 
		case Define.QUEST_COMPLETE_TYPE_INTERACT : 
		case Define.QUEST_COMPLETE_TYPE_SEND_ENERGY : 
		case Define.QUEST_COMPLETE_TYPE_STRENGTH : 
			break;
		}
	}

	/// <summary>
	/// Replays the dialogue from the first page in replay mode. That mode sets dialogue depth 1 and
	/// always shows the skip button.
	/// </summary>
	void SelectProReplay()
	{
		ShowIntroPanel(DIALOGUE_TYPE.DT_REPLAY);
	}
	
	/// <summary>
	/// Shows the reward popup and tries to grant the rewards. The quest is marked
	/// QUEST_PROGRESS_COMPLETE only if AddRewardItem succeeds; otherwise its status stays unchanged
	/// and it can be completed again later.
	/// </summary>
	void SelectComplete()
	{
		popupRewardPanel.gameObject.SetActive(true);
		// The popup is placed at the origin with a negative z of
		// COORD_BUTTON_POS_ANIMATION_DISTANCE.
		popupRewardPanel.transform.localPosition = Variable.GetVector3(0f, 0f, -Define.COORD_BUTTON_POS_ANIMATION_DISTANCE);
		if (AddRewardItem())
		{
			QUEST_INFO qInfo = MyPlayerInfo.GetQuest(questCD);
			qInfo.questStatus = Define.QUEST_PROGRESS_COMPLETE;
			MyPlayerInfo.AddQuest(qInfo);
		}
		MainUIScript_NGUI.instance.CheckExtraQuestRepeat();
		MainUIScript_NGUI.instance.ShowQuestList();
		eCurrentDialog = QUEST_DIALOG.QD_NONE;
		// The info panel is moved away and deactivated whether or not the rewards were granted.
		introQuestInfoPanel.transform.localPosition = Variable.GetVector3(2000f, 2000f, -500f);
		introQuestInfoPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Grants the rewards in two passes. It returns false with a popup as soon as an item or object
	/// reward across RewardType1 to RewardType5 fails AddInventoryItem. Otherwise it adds
	/// experience and gold, grants RewardType1 to RewardType3, optionally consumes the required
	/// items, and returns true.
	/// </summary>
	bool AddRewardItem()
	{
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		// This pass reads five numbered field sets, so T_Quest must declare RewardType5,
		// RewardKey5 and RewardCount5, otherwise GetField returns null.
		for (int i=0; i<5; i++)
		{
			string rTypeString = "RewardType" + (1 + i).ToString();
			FieldInfo rType = tQuest.GetType().GetField(rTypeString);
			int rTypeValue = (int)rType.GetValue(tQuest);
			
			string rKeyString = "RewardKey" + (1 + i).ToString();
			FieldInfo rKey = tQuest.GetType().GetField(rKeyString);
			int rKeyValue = (int)rKey.GetValue(tQuest);
			
			string rCountString = "RewardCount" + (1 + i).ToString();
			FieldInfo rCount = tQuest.GetType().GetField(rCountString);
			int rCountValue = (int)rCount.GetValue(tQuest);
			
			if (rTypeValue != Define.QUEST_COMPLETE_TYPE_NONE)
			{
				switch (rTypeValue)
				{
				case Define.QUEST_COMPLETE_TYPE_ITEM : 
					T_Item tItem = DB.instance.GetT_Item(rKeyValue.ToString());
					if (tItem != null)
					{
						// A failed item add shows popup 1 or popup 2 depending on the item's
						// inventory category, and an object failure shows popup 1. In each case
						// experience, gold and the later grants are skipped.
						if (!MyPlayerInfo.AddInventoryItem(Define.MY_INVENTORY_ITEM, (object)tItem, rCountValue))
						{
							if (tItem.InvenCategory == Define.INVENCATEGORY_ITEM)
							{
								PopupManager.instance.ShowPopup(1);
							}
							else if (tItem.InvenCategory == Define.INVENCATEGORY_POCKET)
							{
								PopupManager.instance.ShowPopup(2);
							}
							return false;
						}
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_OBJECT : 
					T_Object tObject = DB.instance.GetT_Object(rKeyValue.ToString());
					if (tObject != null)
					{
						if (!MyPlayerInfo.AddInventoryItem(Define.MY_INVENTORY_OBJECT, (object)tObject, rCountValue))
						{
							PopupManager.instance.ShowPopup(1);
							return false;
						}
						
					}
					break;
				}
			}
		}	
		
			// Experience and gold are granted only once every item and object reward has passed
			// the first loop.
			MyPlayerInfo.AddEXP(tQuest.RewardExp);
			MyPlayerInfo.UpdateMoney(Define.MY_MONEY_GOLD, tQuest.RewardMoney);

		// Grants only RewardType1 to RewardType3, the same three slots that ShowQuestInfoPanel
		// displays.
		for (int i=0; i<3; i++)
		{
			string rTypeString = "RewardType" + (1 + i).ToString();
			FieldInfo rType = tQuest.GetType().GetField(rTypeString);
			int rTypeValue = (int)rType.GetValue(tQuest);
			
			string rKeyString = "RewardKey" + (1 + i).ToString();
			FieldInfo rKey = tQuest.GetType().GetField(rKeyString);
			int rKeyValue = (int)rKey.GetValue(tQuest);
			
			string rCountString = "RewardCount" + (1 + i).ToString();
			FieldInfo rCount = tQuest.GetType().GetField(rCountString);
			int rCountValue = (int)rCount.GetValue(tQuest);
			
			if (rTypeValue != Define.QUEST_COMPLETE_TYPE_NONE)
			{
				switch (rTypeValue)
				{
				case Define.QUEST_COMPLETE_TYPE_ITEM : 
					T_Item tItem = DB.instance.GetT_Item(rKeyValue.ToString());
					if (tItem != null)
					{
						MyPlayerInfo.UpdateInventoryItemCnt(Define.MY_INVENTORY_ITEM, tItem, rCountValue);
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_OBJECT : 
					T_Object tObject = DB.instance.GetT_Object(rKeyValue.ToString());
					if (tObject != null)
					{
						MyPlayerInfo.UpdateInventoryItemCnt(Define.MY_INVENTORY_OBJECT, tObject, rCountValue);
					}
					break;
				// Type 3 cash is granted only while NetworkManager reports online. Offline, a
				// notice is shown instead, the cash is not granted, and the method still returns
				// true.
				case 3 :
					if (NetworkManager.instance.bOnline)
					{
						MyPlayerInfo.UpdateMoney(Define.MY_MONEY_CASH, rCountValue, 6);
					}
					else
					{
						PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), StringManager.instance.GetString("OFFLINE_POP_REWARD"));
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_BOX1 : 
					T_Item tItem1 = DB.instance.GetT_Item(rKeyValue.ToString());
					if (tItem1 != null)
					{
						// Each box reward becomes a SHOPOPEN_INFO that is both passed to
						// MyPlayerInfo.AddShopOpen and appended to openObject.
						SHOPOPEN_INFO sopenI = new SHOPOPEN_INFO(tItem1);
						MyPlayerInfo.AddShopOpen(sopenI);
						openObject.Add(sopenI);
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_BOX2 : 
					T_Object tObject1 = DB.instance.GetT_Object(rKeyValue.ToString());
					if (tObject1 != null)
					{
						SHOPOPEN_INFO sopenI = new SHOPOPEN_INFO(tObject1);
						MyPlayerInfo.AddShopOpen(sopenI);
						openObject.Add(sopenI);
					}
					break;
				case Define.QUEST_COMPLETE_TYPE_BOX3 : 
					T_Pet tPet = DB.instance.GetT_Pet(rKeyValue.ToString());
					if (tPet != null)
					{
						SHOPOPEN_INFO sopenI = new SHOPOPEN_INFO(tPet);
						MyPlayerInfo.AddShopOpen(sopenI);
						openObject.Add(sopenI);
					}
					break;
				}
			}
		}
		
		// When CompleteProcess is QUEST_PROCESS_ITEM, the required items are taken back out of the
		// inventory. For example, CompleteCount1 of 5 calls UpdateInventoryItemCnt with -5.
		if (tQuest.CompleteProcess == Define.QUEST_PROCESS_ITEM)
		{
			if (tQuest.CompleteType1 == Define.QUEST_COMPLETE_TYPE_ITEM)
			{
				T_Item tItem2 = DB.instance.GetT_Item(tQuest.CompleteKey1.ToString());
				if (tItem2 != null)
				{
					MyPlayerInfo.UpdateInventoryItemCnt(Define.MY_INVENTORY_ITEM, tItem2, -tQuest.CompleteCount1);
				}
			}
			if (tQuest.CompleteType2 == Define.QUEST_COMPLETE_TYPE_ITEM)
			{
				T_Item tItem2 = DB.instance.GetT_Item(tQuest.CompleteKey2.ToString());
				if (tItem2 != null)
				{
					MyPlayerInfo.UpdateInventoryItemCnt(Define.MY_INVENTORY_ITEM, tItem2, -tQuest.CompleteCount2);
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// Receives the clicked button's GameObject from UIButtonMessage. It reads back the item key
	/// that ShowQuestInfoPanel stored on its Object_Data and opens the item info panel with that
	/// item selected.
	/// </summary>
	void SelectItemIcon(GameObject go)
	{
		MainUIScript_NGUI.instance.SelectItem = (string)go.GetComponent<Object_Data>().data;
		UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMINFO_PANEL, false) ;
	}

	/// <summary>
	/// Runs two tutorial finish checks and hides the quest panel. Clearing eCurrentDialog also
	/// stops UpdateTimeText from updating the time label.
	/// </summary>
	void SelectClose()
	{		
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_1_0);
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_1_1);
		UIManagerScript.instance.HidePanel(UI_PANEL.QUEST_PANEL);
		eCurrentDialog = QUEST_DIALOG.QD_NONE;
	}

	/// <summary>
	/// Any non-zero Tutorial value marks a tutorial quest. The row is fetched again on each call,
	/// so it must exist for questCD.
	/// </summary>
	bool IsTutorialQuest()
	{
		T_Quest tQuest = DB.instance.GetT_Quest(questCD.ToString());
		return !(tQuest.Tutorial == 0);
	}
}
