/*
 * Drives an NGUI pet information panel for the pet that MainUIScript_NGUI.instance.SelectSeq
 * selects, and lets the player rename, upgrade, love, shelve, sell or assign that pet. ShowPetInfo
 * loads the pet record into the petInfo field, fills every label, icon and button from it and its
 * T_Pet row, and hides the work list. Update then refreshes the gift gauge, happiness text and
 * open work list about once a second. Handlers with no caller in this class, such as SelectWork or
 * SelectSell, are reached as messages, since the list rows point their UIButtonMessage targets at
 * this object. In the work list, ShowObjectPanel builds itemList from deployed objects, names each
 * recycled row after its index, and SelectObjectListItem parses that name back to find the chosen
 * deploy key.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using JsonExSerializer;
using System;
using System.Reflection;
using System.Text;

public class PetInfoScript_NGUI : MonoBehaviour 
{
	public UIPanel petInfoPanel; // Use NGUI
    public UISprite petIcon;
	public UISprite petGrade;
	public UILabel giftGage;
	public UISprite petJob;
	public UIInput petName;
	public UILabel petLevel;
	public UISlider levelBar;
	public UIButton upgradeBtn;
	public UIButton giveLoveBtn;
	
	public UILabel spendHappyPoint;
	public UILabel skill;
	public UILabel cheerUp;
	public UILabel happiness;
	public UILabel sellPrice;
	
	public GameObject btnEff;
	
	public UIPanel objectPanel; // Use NGUI
	public UIGrid petInfoGrid; // Use NGUI
	public GameObject objectListContainer;
	/// <summary>
	/// Parent of objectPanel; activating it shows the work list, and Update checks its activeSelf
	/// to decide whether to refresh row timers.
	/// </summary>
	private GameObject objectParent;
	/// <summary>
	/// Recycling scroll list taken from objectPanel in Start; rows are filled by the delegate
	/// passed to Init in ShowObjectPanel.
	/// </summary>
	private UIDraggablePanel2 dragPanel;
	/// <summary>
	/// Row last clicked in the work list, read back in SelectObjectListItem to show its add button.
	/// </summary>
	private UIDragPanelContents lastClickDpc;
	
	private List<PET_INFO> petItemList = new List<PET_INFO>();
    /// <summary>
    /// Deploy keys of objects the pet can be assigned to; a row's index into this list is also its
    /// GameObject name.
    /// </summary>
    private List<int> itemList = new List<int>();
	
	/// <summary>
	/// Set by ShowPetInfo; Update and every handler read it, so it must be loaded before they run.
	/// </summary>
	private PET_INFO petInfo;
	
	// Update timer
	float updateTime = 0;
	
	UIListItem item;

	// Use this for initialization
	void Start () 
	{
        GameManager.ConvertUIResolutionNGUI_ScrollList(petInfoPanel, Variable.GetVector3(0, 0, 2000));
		
		dragPanel = objectPanel.GetComponent<UIDraggablePanel2>();
		
		// Must be found before Show, because ShowPetInfo deactivates it right away.
		objectParent = objectPanel.transform.parent.gameObject;
		Show();
	}
	
	private void Show()
	{
        ShowPetInfo();
	}
	
	public void ShowPetInfo()
	{
		// The work list is closed whenever the info view is rebuilt.
		objectParent.SetActive(false);
        petInfo = MyPlayerInfo.GetPet(MainUIScript_NGUI.instance.SelectSeq);
		
        T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		
		GameManager.instance.PlayEffectSound( pet.PetSound );
				
		// Labels are found by child name paths, so renaming any of these objects in the prefab
		// makes FindChild return null and the following calls throw.
		Transform ct = petInfoPanel.transform.FindChild("Panel (Info UI)").FindChild("Contents");
		
		UILabel labelHP = ct.FindChild("1.HappyPoint").FindChild("Label").GetComponent<UILabel>();
		UILabel labelProdTime = ct.FindChild("2.ProTime").FindChild("Label").GetComponent<UILabel>();
		UILabel labelIncHP = ct.FindChild("3.CheerUp").FindChild("Label").GetComponent<UILabel>();
		UILabel labelLove = ct.FindChild("Button (Love_Happiness)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelSell = ct.FindChild("Button (Sell)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelStar = ct.FindChild("Button (Star)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelUpgrade = ct.FindChild("Button (Upgrade)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelWork = ct.FindChild("Button (Work)").FindChild("Label").GetComponent<UILabel>();
		
		// Label set
		labelHP.text = StringManager.instance.GetString("STR034");
		labelProdTime.text = StringManager.instance.GetString("PRODUCTION_STR7");
		labelIncHP.text = StringManager.instance.GetString("PRODUCTION_STR5");
		labelLove.text = StringManager.instance.GetString("STR039");
		labelSell.text = StringManager.instance.GetString("STR018");
		labelStar.text = StringManager.instance.GetString("PETINFO_STR1");
		labelUpgrade.text = StringManager.instance.GetString("STR040");
		labelWork.text = StringManager.instance.GetString("PETINFO_STR2");
		
		WorldUIScript.instance.SetIcon_NGUI(petIcon, pet.Icon);
		
		int count = MainUIScript_NGUI.instance.GetPetLevelUpEXP(petInfo);

        petName.enabled = true;
		petName.selectOnTab = this.gameObject;
		
		petName.value = petInfo.petName;
        petLevel.text = "Lv." + petInfo.petlvl.ToString();
        // Fraction of the experience needed for the next level; with petexp 30 and a requirement
        // of 120 the bar shows 0.25 and the label below shows "25%".
        levelBar.value = (float)petInfo.petexp / count;
		
		// The percentage label is the first UILabel found under the slider's parent.
		levelBar.transform.parent.GetComponentInChildren<UILabel>().text = Mathf.RoundToInt(levelBar.value * 100).ToString() + "%";
		
		spendHappyPoint.text = pet.SpendHappyPoint.ToString();
		
		happiness.text = DB.instance.GetString("STR041") + " " + SceneManager.instance.characterManager.GetPetHP(petInfo).ToString() + "/"
			+ CharacterManager.GetPetMaxHp(petInfo).ToString();
		
		skill.text = (pet.ProductionIncrease.ToString()) + "%";
        cheerUp.text = (pet.CheerUpIncreaseTime / 60f).ToString() + StringManager.instance.GetString("MINUTE");
		
        // "#,0" groups thousands, so 12345 is shown as "12,345" with the current culture's
        // separator.
        sellPrice.text = GetSellPirce(pet, petInfo.petlvl).ToString("#,0");


        if (petInfo.IsPossibleUpgrade() == true)
		{
			upgradeBtn.gameObject.SetActive(true);
		}
		else
		{
			upgradeBtn.gameObject.SetActive(false);
		}
		// Grade N hides the badge; B, A and S show their rank sprite, and any other value leaves
		// the badge as it was.
		switch ((PET_GRADE)pet.Grade)
		{
		case PET_GRADE.N:
			petGrade.gameObject.SetActive(false);
			break;
		case PET_GRADE.B:
			petGrade.gameObject.SetActive(true);
			WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank3");
			break;
		case PET_GRADE.A:
			petGrade.gameObject.SetActive(true);
			WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank2");
			break;
		case PET_GRADE.S:
			petGrade.gameObject.SetActive(true);
			WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank1");
			break;
		}
		
		// Job 0 hides the job icon; jobs 1 to 4 use the sprite named "PetJob" plus the number,
		// e.g. "PetJob3"; other values leave it unchanged.
		switch (pet.Job)
		{
		case 0:
			petJob.gameObject.SetActive(false);
			break;
		case 1:
		case 2:
		case 3:
		case 4:
			petJob.gameObject.SetActive(true);
			WorldUIScript.instance.SetIcon_NGUI(petJob, "PetJob"+pet.Job.ToString());
			break;
		}
		
		// Percent of the gift wait that has passed: seconds since giftTime_DT over GiftTime
		// minutes; with GiftTime 30 (1800 s) and 900 s elapsed this gives 50, and anything past
		// the wait is capped at 100.
		int secDelta = (int)(((float)(TSUtil.NowUnixTime() - petInfo.giftTime_DT) / ((float)(pet.GiftTime * 60)) * 100.0f ) ) ;
		if(secDelta >= 100) { secDelta = 100; }
		giftGage.text = (secDelta.ToString() + "%");
		
		
		
		UIButtonMessage btnMessage = giveLoveBtn.GetComponent<UIButtonMessage>();
		// Love can't be given at full happiness, so the button's collider and component are both
		// turned off there and back on otherwise.
		if (SceneManager.instance.characterManager.GetPetHP(petInfo) >= CharacterManager.GetPetMaxHp(petInfo))
		{
			giveLoveBtn.GetComponent<BoxCollider>().enabled = false;
			giveLoveBtn.enabled = false;
		}
		else
		{
			giveLoveBtn.GetComponent<BoxCollider>().enabled = true;
			giveLoveBtn.enabled = true;
		}
		InputManager.instance.RightPanelExceptMiddlePosition(petInfo.seqno);
		
		QUEST_INFO qi = MyPlayerInfo.GetQuest(20018);
		if (qi != null && qi.questStatus == 4)
		{
		}
		
	}
		
	void Update()
	{
		// skill. Update
		if(Time.time - updateTime > 1.0f ){
			
            T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
			// Same gift gauge formula as in ShowPetInfo.
			int secDelta = (int)(((float)(TSUtil.NowUnixTime() - petInfo.giftTime_DT) / ((float)(pet.GiftTime * 60)) * 100.0f ) ) ;
			if(secDelta >= 100) { secDelta = 100; }
			giftGage.text = (secDelta.ToString() + "%");
			
			happiness.text = DB.instance.GetString("STR041") +" "+ SceneManager.instance.characterManager.GetPetHP(petInfo).ToString() + "/"
				+ CharacterManager.GetPetMaxHp(petInfo).ToString();
			
			// Row timers are only refreshed while the work list is open.
			if(objectParent.activeSelf == true){
				UpdateObjectPanel();
			}
			
			updateTime = Time.time;
		}
	}
	
	public void PetNameDelegate(){
		string sValue = petName.value;

		//@Note : modify for emoji
		sValue = EmojiFilter.filterEmoji(sValue);
		// A name is kept only when it is non-empty after filtering and isEmojiFree returns true.
		// Otherwise the field goes back to the stored name and a warning toast is shown.
		if ( sValue.Length > 0 && EmojiFilter.isEmojiFree(sValue) == true )
		{
			petName.value = sValue;
			// The accepted name is stored on the shared record and written back through
			// MyPlayerInfo.AddPet.
			petInfo.petName = sValue;
			MyPlayerInfo.AddPet(petInfo);
			MainUIScript_NGUI.instance.CheckQuestProgress(28);
		}
		else
		{
			petName.value = petInfo.petName;
			AndroidManager.Instance.showShortToast(StringManager.instance.GetString("EMOJI_WARNING"));
		}
	}
	
	void SelectUpgrade()
	{
		T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		
		// Confirmation popup showing the pet icon, the upgrade icon and the item count the upgrade
		// needs; OK leads to SelectUpgradeOK.
		PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("STR040")
			,StringManager.instance.GetString("PET_UPGRADE_MSG2", StringManager.instance.GetString(pet.DisplayName))
			,StringManager.instance.GetString("POPUP_OK"),StringManager.instance.GetString("POPUP_NO")
			,pet.Icon
			,StringManager.instance.GetString("UPGRADE_PRICE")
			,MainUIScript_NGUI.instance.GetPetUpgradeIcon(pet)
			,pet.UpgradeInfo.linkT_PetUpgradeInfo.UpgradeItemCount.ToString());
		
		// 0 : btn OK , 1 : btn NO
		PopupManager.instance.SelectPopupButton0Event+=SelectUpgradeOK;
	
	}
	
	void SelectUpgradeOK()
	{
		// No request is sent while offline; a popup is shown instead.
		if (NetworkManager.instance.bOnline == false)
		{
			PopupManager.instance.ShowPopup(9);
			return;
		}
		
		// Re-reads the pet by the current selection rather than using the petInfo field, and stops
		// quietly if it no longer exists.
		PET_INFO _pet_info = MyPlayerInfo.GetPet(MainUIScript_NGUI.instance.SelectSeq);
		
		if (_pet_info == null)
			return;
		
		// Started by name, so it can be stopped by name with StopCoroutine.
		StartCoroutine("PetUpgradeReq", _pet_info);
	}
	
	IEnumerator PetUpgradeReq (PET_INFO petInfo)
	{
		// The network indicator shown here is hidden again at the end of every path.
		PopupManager.instance.ShowNetWork();
        // The request body is just the pet's seqno, serialized with Newtonsoft, sent as UTF-8
        // bytes, with MD5 checksum headers set on WWWManager before its headers are passed in.
        GET_PET_STATUS_REQ req = new GET_PET_STATUS_REQ() { petseq = petInfo.seqno };
		string temp = JsonConvert.SerializeObject(req);
        if (BuildVersion.ISVERSION(256) == true)
		{
		    Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + temp);
		}

		Encoding encoding = Encoding.UTF8;
		byte[] data = encoding.GetBytes(temp);
		
		WWWManager.instance.SetMD5ChecksumHeaders(data);
        WWW www = new WWW(URL_TABLE.game_getpetstatus, data, WWWManager.instance.headers);
		
		// Polls once per frame until the request finishes, errors, or about 10 seconds of summed
		// frame time pass.
		float m_fDelayTime = 0.0f;
		while (www.isDone == false && www.error == null && m_fDelayTime < 10.0f)
		{
			m_fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if (www.error == null)
		{
			// Under 10 seconds means the loop ended because the request finished, not because it
			// timed out.
			if( m_fDelayTime < 10.0f)
			{
				if (BuildVersion.ISVERSION(256) == true)
				{
				    Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				}

                JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(GET_PET_STATUS_RES));
				// The reply is read with JsonExSerializer, a different library from the one that
				// built the request.
				GET_PET_STATUS_RES res = serializer.Deserialize(www.text) as GET_PET_STATUS_RES;
				
				// Check ChecksumHeader
				if ( WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true )
				{
					// Result 0 opens the upgrade effect panel when WORK_type is 0 and otherwise
					// shows a message popup; results 1 and 3 show their own popups, and any other
					// code is only logged.
					if (res.result == 0)
					{
						if (res.WORK_type == 0)
						{
							MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI = EffectPanelScript_NGUI.EFFECTPANEL_STATUS.PET_UPGRADE;
							
							UIManagerScript.instance.ShowPanel(UI_PANEL.EFFECT_PANEL);
						}
						else
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("STR040"), StringManager.instance.GetString("PET_STATUS_UPGRADE_MSG"));
						}
					}
					else if (res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if (res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
                        if (BuildVersion.ISVERSION(256) == true)
						{
						    Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
						}
					}
				}
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				
				// Waits for the pending request to finish before it is disposed below.
				yield return www;
			}
		}
		else 
		{
			// A transport error marks the game offline, which makes SelectUpgradeOK refuse later
			// attempts.
			NetworkManager.instance.setOnline(false);
			
            if (BuildVersion.ISVERSION(256) == true)
            {
                Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
                // Walks the header dictionary Count times with MoveNext to log each key and value.
                Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
                for (int i = 0; i < www.responseHeaders.Count; i++)
                {
                    enumer.MoveNext();
                    Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
                }
            }
		}
		
		// Cleanup shared by every path: release the request, clear the timeout flag and hide the
		// network indicator.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	void SelectGiveLove()
	{
		
        T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		
		if(pet == null)
			return;
		
		int maxHp = (int)CharacterManager.GetPetMaxHp(petInfo);
		
		// Love is only given below maximum happiness.
		if (SceneManager.instance.characterManager.GetPetHP(petInfo) < maxHp)
		{
			Character character = SceneManager.instance.characterManager.characterDictionary[petInfo.seqno];
			
			MainUIScript_NGUI.instance.InfoBtnMove(MainUIScript_NGUI.INFO_BUTTON.FRIEND, character.petModel.transform.position);
			
			// After the increment, happiness is read again so the text and button match the new
			// value.
			SceneManager.instance.characterManager.AddTiredLovelyCount(petInfo);
			happiness.text = DB.instance.GetString("STR041") +" "+ SceneManager.instance.characterManager.GetPetHP(petInfo).ToString() + "/"
				+ maxHp.ToString();
			
			UIButtonMessage btnMessage = giveLoveBtn.GetComponent<UIButtonMessage>();
			// Giving love may have reached the maximum, so the button state is decided again.
			if (SceneManager.instance.characterManager.GetPetHP(petInfo) >= maxHp)
			{
				giveLoveBtn.GetComponent<BoxCollider>().enabled = false;
				giveLoveBtn.enabled = false;
			}
			else
			{
				giveLoveBtn.GetComponent<BoxCollider>().enabled = true;
				giveLoveBtn.enabled = true;
			}
		}
	
	}
	
	
	#region Select Work
	
	void SelectWork()
	{
		objectParent.SetActive(true);
		ShowObjectPanel();
	}
	
	private void ShowObjectPanel()
	{
		// The list is rebuilt from scratch each time the work list opens.
		itemList.Clear();
		
		Dictionary<int, DEPLOY_INFO>.Enumerator enumerator = MyPlayerInfo.deploy.GetEnumerator();
		// Moves the enumerator Count times with MoveNext to visit every deployed entry.
		for (int i = 0; i < MyPlayerInfo.deploy.Count; i++)
		{
		    enumerator.MoveNext();
			        	
		    KeyValuePair<int, DEPLOY_INFO> deployInfo = enumerator.Current;
			
			DEPLOY_INFO deploy = deployInfo.Value;
			
			T_Object obj = DB.instance.GetT_Object(deploy.objCD);
			
			// Keeps only objects of type 3 to 6, with status 1 to 3, whose petSeq is 0.
			if (obj.WorldObjectType == 3 || obj.WorldObjectType == 4
				|| obj.WorldObjectType == 5 || obj.WorldObjectType == 6)
			{
				if(deploy.objstatus == 1 || deploy.objstatus == 2 || deploy.objstatus == 3)
				{
					if(deploy.petSeq == 0)
					{
						itemList.Add(deployInfo.Key);
					}
				}
			}
		}
		
		//@ Set scroll list title.
		GameObject objTitleLabel = petInfoPanel.transform.FindChild("Panel (Info ScrollList)").FindChild("Panel (UI)").FindChild("Title").FindChild("Label").gameObject;
		objTitleLabel.GetComponent<UILabel>().text = StringManager.instance.GetString("PETINFO_STR3");
		
		// Called for each visible recycled row with its data index; the row is renamed to that
		// index and its Object_Data gets the deploy key, which UpdateObjectPanel and
		// SelectObjectListItem read back.
		dragPanel.Init(itemList.Count, new UIDraggablePanel2.ChangeIndexDelegate(
			(UIListItem item, int index) =>
			{
			// Exist Data.
			DEPLOY_INFO tempDeploy = MyPlayerInfo.GetDeploy(itemList[item.Index]);
			
			// Get Object Data.
			T_Object objData = DB.instance.GetT_Object(tempDeploy.objCD);
			
			// Get Produce Data.
			T_Production objProduceData = DB.instance.GetT_Production(tempDeploy.productKey);
			
			GameObject itemObj = item.Target;
			itemObj.name = item.Index.ToString();
			
			UIButtonMessage btnMessage = itemObj.GetComponent<UIButtonMessage>();
			btnMessage.target = this.gameObject;
			
			UILabel objNameLabel	= (UILabel)itemObj.transform.FindChild("Label (Name)").GetComponent(typeof(UILabel));
			UISprite itemIcon = (UISprite)itemObj.transform.FindChild("Sprite (Item Icon)").GetComponent(typeof(UISprite));
			GameObject powerUpEft = itemObj.transform.FindChild("Powerup_NGUI_EFT_Prefab").gameObject;
			
			Transform infoParent = itemObj.transform.FindChild("Info");
			UISprite proItemIcon = (UISprite)infoParent.transform.FindChild("Sprite (Pro Icon)").GetComponent(typeof(UISprite));
			UILabel proItemName = (UILabel)infoParent.transform.FindChild("Label (Pro Name)").GetComponent(typeof(UILabel));
			
			UIButton addBtn = (UIButton)itemObj.transform.FindChild("Button (Add Btn)").GetComponent(typeof(UIButton));
			btnMessage = addBtn.GetComponent<UIButtonMessage>();
			btnMessage.target = this.gameObject;
			
			addBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("PRODUCTION_STR2");
			
			
			T_Pet petData = DB.instance.GetT_Pet(petInfo.petCD);
			
			// The power-up effect is hidden when IsPowerUp is false for this object and pet.
			if (!SceneManager.instance.worldManager.IsPowerUp(objData, petData))
			{
				powerUpEft.gameObject.SetActive(false);
			}
			// Each row starts without its add button; the first click on a row shows it.
			addBtn.gameObject.SetActive(false);
			
			WorldUIScript.instance.SetIcon_NGUI(itemIcon, objData.Icon);
			objNameLabel.text = StringManager.instance.GetString(objData.DisplayName);
			
			WorldUIScript.instance.SetIcon_NGUI(proItemIcon, objProduceData.ProItem.linkT_Item.Icon);
			proItemName.text = StringManager.instance.GetString(objProduceData.ProItem.linkT_Item.DisplayName);
			itemObj.GetComponent<Object_Data>().data = itemList[item.Index];
		}));
		
		petInfoGrid.Reposition();
		dragPanel.ResetPosition();
		
		// Dragging is only enabled with more than three rows.
		if(itemList.Count > 3) dragPanel.enabled = true;
		else dragPanel.enabled = false;
		
		// Fills the timers at once instead of waiting for the next Update tick.
		UpdateObjectPanel();
	}
	
	void UpdateObjectPanel()
	{
		// Update Scroll contents.
		for( int i = 0; i < petInfoGrid.transform.childCount; ++i)
		{
			// Inactive recycled rows and rows with no deploy key are skipped.
			if( petInfoGrid.transform.GetChild(i).gameObject.activeSelf == true )
			{
				Transform petGridChild = petInfoGrid.transform.GetChild(i);
				UIDragPanelContents dpc = petGridChild.transform.GetComponent("UIDragPanelContents") as UIDragPanelContents;
				
				UIButtonMessage btnMessage = dpc.GetComponent<UIButtonMessage>();
				btnMessage.target = this.gameObject;
				
				if (dpc.GetComponent<Object_Data>().data != null)
				{
					DEPLOY_INFO tempDeploy = MyPlayerInfo.GetDeploy((int)dpc.GetComponent<Object_Data>().data);
					
					Transform infoParent = dpc.transform.FindChild("Info");
					UILabel timerPersent = (UILabel)infoParent.transform.FindChild("Label (Timer Persent)").GetComponent(typeof(UILabel));
					UISlider timerBar = (UISlider)infoParent.transform.FindChild("Time Bar (Progress Bar)").GetComponent(typeof(UISlider));
					UILabel timerText = (UILabel)infoParent.transform.FindChild("Label (Time)").GetComponent(typeof(UILabel));
					
					T_Production objProduceData = DB.instance.GetT_Production(tempDeploy.productKey);
					
					int proTimeLeft = 0;
					int proTimePer = 0;
					
					// With ProTime 600 and 150 s elapsed, 450 s remain, the bar shows 0.25 and the
					// label "25%".
					proTimeLeft = objProduceData.ProTime - (TSUtil.NowUnixTime() - tempDeploy.issue_DT);
					
					timerBar.value = (float)(TSUtil.NowUnixTime() - tempDeploy.issue_DT) / (float)objProduceData.ProTime;
					proTimePer = (int)(((float)(TSUtil.NowUnixTime() - tempDeploy.issue_DT) / (float)objProduceData.ProTime) * 100.0f );
					
					timerPersent.text = proTimePer.ToString() + "%";
					timerText.text = MainUIScript_NGUI.instance.GetTimeString(proTimeLeft);
				}
			}
		}
	}
	
	void SelectObjectListItem(GameObject go)
	{
		int index = 0;
		
		UIDragPanelContents dpc;
		// A click on a row gives the row itself; a click on its add button gives the button, whose
		// parent is the row, and both names parse back to the itemList index.
		if (!go.name.Equals("Button (Add Btn)"))
		{
			lastClickDpc = dpc = go.GetComponent<UIDragPanelContents>();
			index = int.Parse(go.name);
		}
		else if (go.name.Equals("Button (Add Btn)"))
		{
			lastClickDpc = dpc = go.transform.parent.GetComponent<UIDragPanelContents>();
			index = int.Parse(go.transform.parent.name);
		}
		else
		{
			lastClickDpc = dpc = null;
			return;
		}
		
		if (lastClickDpc == null)
		{
			return;
		}
		
		if (lastClickDpc.GetComponent<Object_Data>().data == null)
		{
			return;
		}
		
		
		int selectSeqNo = itemList[index];
		
		// Find Button Add Btn the ActiveSelf is true, disable ActiveSelf
		int count = (itemList.Count > petInfoGrid.transform.childCount ? petInfoGrid.transform.childCount : itemList.Count);
		
		for( int i = 0; i < count; ++i)
		{
			UIDragPanelContents _dpc = petInfoGrid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
			
			if( _dpc != null )
			{
				UIButton _addBtn = _dpc.transform.FindChild("Button (Add Btn)").GetComponent<UIButton>();
				// While any row shows its add button, clicking a row only closes that button,
				// restores its info, and stops.
				if (_addBtn.gameObject.activeSelf == true && go.name != "Button (Add Btn)")
				{
					_addBtn.gameObject.SetActive(false);
					ShowLabel(_dpc);
					return;
				}
			}
		}
		
		// Pressing the add button sends the pet to the selected deploy key and closes the panel;
		// otherwise the clicked row swaps its info for the add button.
		if(go.name == "Button (Add Btn)") {
			
            T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
			
			if( pet == null )
				return;
			
			SceneManager.instance.characterManager.CharacterMovingAddProduce(petInfo.seqno, selectSeqNo);
			SelectClose();
			
		} else {
			// Find Object and Active True Add Btn.
			Transform addBtn = lastClickDpc.transform.FindChild("Button (Add Btn)");
			
			addBtn.gameObject.SetActive(true);
			HideLabel(dpc);
		}
	}
	#endregion
	
	
	#region Select Creature Book
	
	void SelectCreatureBook()
	{
		// Sets petstatus to 1, writes the record back, then removes the pet's character from the
		// scene and closes the panel.
		petInfo.petstatus = 1;
		
		MyPlayerInfo.AddPet(petInfo);
		
		MainUIScript_NGUI.instance.UpdateHappyPoint();
		
		Character character = SceneManager.instance.characterManager.GetCharacter(petInfo.seqno);
		
		if (character != null)
		{
			// The effect plays only when the pet has a character in the scene.
			character.ShowBookCallEffect();
		}
		
		SceneManager.instance.characterManager.DeleteCharacter(petInfo.seqno);
		
		UIManagerScript.instance.HidePanel(UI_PANEL.PETINFO_PANEL);
		
	}
	
	#endregion
	
	
	#region Select Sell
	
	void SelectSell()
	{
		
		// Pets with a status other than 1 or 2 can't be sold; the panel just closes.
		if (petInfo.petstatus != 1 && petInfo.petstatus != 2)
		{
			SelectClose();
			return;
		}
        // The last remaining pet can't be sold.
        if (MyPlayerInfo.pet.Count > 1)
		{
			
            T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
			
			// The popup shows the same price SellPet pays, with the currency icon for type 1; OK
			// leads to SellPet.
			PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("STR018")
				,StringManager.instance.GetString("SELL_CHARACTER_MSG")
				,StringManager.instance.GetString("POPUP_OK"),StringManager.instance.GetString("POPUP_NO")
				,pet.Icon
				,StringManager.instance.GetString("SELL_PRICE")
				,MainUIScript_NGUI.instance.GetPriceTypeIcon(1)
				,GetSellPirce(pet,petInfo.petlvl).ToString());
			
			// 0 : btn OK , 1 : btn NO
			PopupManager.instance.SelectPopupButton0Event+=SellPet;
			
		}
		else
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("SELL_CHARACTER_TITLE"), StringManager.instance.GetString("MINIMUM_PET_COUNT"));
		}
	}
	
	void SellPet ()
	{
        T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		
		// The pet is removed first, then money of type 1 is added at the GetSellPirce price;
		// petInfo still holds the record, so its level is still readable.
		MyPlayerInfo.RemovePet(petInfo.seqno);
		MyPlayerInfo.UpdateMoney(1, GetSellPirce(pet,petInfo.petlvl));
		
		MainUIScript_NGUI.instance.UpdateHappyPoint();
		
		Character character = SceneManager.instance.characterManager.GetCharacter(petInfo.seqno);
		
		if (character != null)
		{
			character.ShowBookCallEffect();
		}
		
		SceneManager.instance.characterManager.DeleteCharacter(petInfo.seqno);
		
		UIManagerScript.instance.HidePanel(UI_PANEL.PETINFO_PANEL);
		
		GameManager.instance.PlayEffectSound("SE_UI_Sell");
	}
	
	#endregion
	
	
	#region Select Close
	
	void SelectObjectClose()
	{
		objectParent.SetActive(false);
		
	}
	
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.PETINFO_PANEL);
	}
	#endregion
	
	
	/// <summary>
	/// Price is the base SellPirce plus factor × level × grade rate (N 1, B 2, A 4, S 10); with
	/// base 100, factor 5, level 3 and grade A this is 100 + 5 × 3 × 4 = 160, and an unlisted grade
	/// adds nothing.
	/// </summary>
	public static int GetSellPirce(T_Pet pet, int petLevel)
	{
		int gradeRate = 0;
		switch ((PET_GRADE)pet.Grade)
		{
		case PET_GRADE.N:
			gradeRate = 1;
			break;
		case PET_GRADE.B:
			gradeRate = 2;
			break;
		case PET_GRADE.A:
			gradeRate = 4;
			break;
		case PET_GRADE.S:
			gradeRate = 10;
			break;
		}
		
		return pet.SellPirce + (DataEnum.GetInt(T_GAMEINTDATA.PET_SELL_PRICE_FACTOR) * (petLevel) * gradeRate);
	}
	
	#region Play_Upgrade_Effect
	public void Play_UpgradeBtnEff()
	{
		// Spawns btnEff at the upgrade button, 10 units lower on z, and parents it to the info
		// panel.
		GameObject eff = GameManager.instance.LoadPrefap (btnEff.gameObject, Variable.GetVector3(upgradeBtn.transform.position.x,upgradeBtn.transform.position.y,upgradeBtn.transform.position.z-10f), Quaternion.identity);
		eff.transform.parent = petInfoPanel.transform;
	}
	#endregion
	#region Play_GiveLove_Effect
	public void Play_GiveLoveBtnEff()
	{
		// Same effect as the upgrade button, placed at the love button instead.
		GameObject eff = GameManager.instance.LoadPrefap (btnEff.gameObject, Variable.GetVector3(giveLoveBtn.transform.position.x, giveLoveBtn.transform.position.y, giveLoveBtn.transform.position.z-10f), Quaternion.identity);
		eff.transform.parent = petInfoPanel.transform;
	}
	#endregion
	
	/// <summary>
	/// Hides a row's Info block while its add button is shown; ShowLabel below reverses it.
	/// </summary>
	private void HideLabel(UIDragPanelContents dpc)
	{
		Transform objectRows = dpc.transform;
		Transform rowInfo = objectRows.transform.FindChild("Info");
		rowInfo.gameObject.SetActive(false);
	}
	
	private void ShowLabel(UIDragPanelContents dpc)
	{
		Transform objectRows = dpc.transform;
		Transform rowInfo = objectRows.transform.FindChild("Info");
		rowInfo.gameObject.SetActive(true);
	}
	
}
