/*
 * Drives the adventure panel for the tile object picked in the main UI. On start it loads that
 * tile's deploy record, fills in the localized texts, gathers the player's pets that are on
 * adventure at that tile into three slots, finds the adventure row linked to the tile's object and
 * shows its up to four rewards. Each frame while the tile is in MAKING state, it redraws the
 * progress, remaining time and speed-up price whenever the reported remaining time changes, and it
 * closes the panel once the status is DONE. Speeding up asks for confirmation in a popup, charges
 * POP currency, then marks the record DONE, writes it back to the tile and closes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween;

public class AdventureScript_NGUI : MonoBehaviour
{
	/// <summary>
	/// Number of pet slots; the loops over addBtn, creName, petIcon, powerUp and the deploy
	/// record's adventurePet all run from 0 to this count.
	/// </summary>
	private const int MAX_PET_COUNT = 3;
	/// <summary>
	/// Number of reward slots, matching the RewardType1..4, RewardKey1..4 and RewardCount1..4
	/// fields read by reflection; the last slot's count is always shown as "?".
	/// </summary>
	private const int MAX_REWARD_COUNT = 4;

	public UIPanel 				adventurePanel;
	public UILabel 				objName;
	public UIButton[] 			addBtn = new UIButton[MAX_PET_COUNT];
	public UILabel[] 			creName = new UILabel[MAX_PET_COUNT];
	public UISprite[] 			petIcon = new UISprite[MAX_PET_COUNT];
	public GameObject[] 		powerUp = new GameObject[MAX_PET_COUNT];
	public UISprite[] 			reward = new UISprite[MAX_REWARD_COUNT];
	public UILabel[] 			rewardCnt = new UILabel[MAX_REWARD_COUNT];
	public UIButton 			speedupBtn;
	public UILabel 				speedUpPrice;
	public UISlider 			progressBar;
	public UILabel 				progressText;
	public UISprite 			timeMark;
	public UILabel 				timeText;
	public UILabel 				timeIngText;
	public UILabel 				ingText;
	public UILabel 				minusTimeText;

	public UISprite 			objIcon;

	/// <summary>
	/// Deploy record of the selected tile, shared by every method here; ShowAdventurePanel rewrites
	/// its adventurePet slots and SpeedUpCallBack sets its status.
	/// </summary>
	private DEPLOY_INFO 			deployInfo;
	private int[] 				reCnt = new int[MAX_REWARD_COUNT];
	/// <summary>
	/// Adventure row found in ShowAdventurePanel; it is read only in the DEPLOY branch of
	/// UpdateAdventurePanel, for the base duration.
	/// </summary>
	private T_Adventure 			adventure;
	/// <summary>
	/// Last remaining time seen by UpdatePanel, so the labels are redrawn only when that value
	/// changes and not on every frame.
	/// </summary>
	private int 					preRemainingTime;

	// Use this for initialization
	void Start ()
	{
		// Must run before ShowAdventurePanel and before the first Update, since both read
		// deployInfo; the dictionary indexer throws if SelectSeq is not a key.
		deployInfo = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq].GetDEPLOY_INFO();

		GameManager.ConvertUIResolutionNGUI(adventurePanel, Variable.GetVector3(0.0f, 0.0f, 2000.0f));

		ShowAdventurePanel(MainUIScript_NGUI.instance.SelectSeq);
	}

	// Update is called once per frame
	void Update ()
	{
		UpdatePanel();
	}

	private void UpdatePanel()
	{
		// Only a running adventure needs live updates; in DEPLOY state nothing is drawn here.
		if (deployInfo.objstatus == (int) TILEOBJECT_STATUS.MAKING) {
			T_Adventure adventureData = DB.instance.GetT_Adventure (deployInfo.productKey);

			int remainingTime = SceneManager.instance.worldManager.GetProductionRemainingTime_UI (deployInfo.seqno);
			// A value of 0 or less, or an unchanged value, skips the whole refresh.
			if (remainingTime > 0 && preRemainingTime != remainingTime) {
				// Stores the reported value, then lowers the local copy by one, so the labels and
				// the price use one less than reported: a report of 90 shows 89.
				preRemainingTime = remainingTime--;

				// 생산 진행도
				int percent = SceneManager.instance.worldManager.GetProductionPercent_UI(deployInfo.seqno);
				progressBar.value = percent / 100.0f;
				progressText.text = percent.ToString() + "%";
				
				// 남은 시간
				timeIngText.text = MainUIScript_NGUI.instance.GetTimeString(remainingTime);

				int min = SceneManager.instance.worldManager.GetProductionReducingTime(deployInfo.seqno);
				minusTimeText.text = "(-" + MainUIScript_NGUI.instance.GetTimeString(min) + ")";

				// Integer division counts whole SPEEDUP_TIME_PER_TIME blocks and adds one for the
				// started block, each costing SPEEDUP_TIME_PER_POP; with a block of 60 and 89
				// left, 89 / 60 = 1, and adding 1 gives 2 blocks.
				int price = (int)(remainingTime / DataEnum.GetInt(T_GAMEINTDATA.SPEEDUP_TIME_PER_TIME) + 1) * DataEnum.GetInt(T_GAMEINTDATA.SPEEDUP_TIME_PER_POP);
				speedUpPrice.text = price.ToString();

				// Reached when the reported time was 1, after the decrement above; it forces the
				// bar and the label to full.
				if (remainingTime == 0) {
					progressBar.value = 1.0f;
					progressText.text = "100%";

					timeText.text = MainUIScript_NGUI.instance.GetTimeString(0);
				}
				
				// Past 30 percent the add-pet buttons are hidden, and nothing in this class turns
				// them back on.
				if (percent > 30) {
					for (int j = 0; j < MAX_PET_COUNT; j++) {
						addBtn[j].gameObject.SetActive (false);
					}
				}
			}
		} else if (deployInfo.objstatus == (int)TILEOBJECT_STATUS.DONE) {
			// Closes the panel once the adventure has finished, including after SpeedUpCallBack
			// has set the status.
			UIManagerScript.instance.HidePanel(UI_PANEL.ADVENTURE_PANEL);
			return;
		}
	}

	private void ShowMainText() 
	{
		// Child names must match the panel hierarchy exactly, because Unity's FindChild returns
		// null for a missing name and the next access then throws.
		Transform			TweenPanel = adventurePanel.transform.FindChild("TweenPanel");
		Transform			content = TweenPanel.FindChild("Contents");
		UILabel				Title 		= TweenPanel.FindChild("Title").FindChild("Label (BG Title)").GetComponent<UILabel>();
		UILabel				Label_CharacterTEXT 	= content.FindChild("Label (character text)").GetComponent<UILabel>();
		UILabel				Label_AutoClose 		= content.FindChild("Label").GetComponent<UILabel>();
		UILabel				speedText 	= content.FindChild("Button (SpeedUp Btn)").FindChild("Label (Btn Text)").GetComponent<UILabel>();

		Title.text = StringManager.instance.GetString("ADVENTURE_STR1");
		Label_CharacterTEXT.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_POPUP2");
		Label_AutoClose.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");
		speedText.text = StringManager.instance.GetString("PRODUCTION_STR9");

		for (int i = 0; i < MAX_PET_COUNT; i++) {
			UILabel addText = addBtn[i].transform.FindChild("Label").GetComponent<UILabel>();
			addText.text = StringManager.instance.GetString("PRODUCTION_STR2");
		}

		ingText.text = StringManager.instance.GetString("ADVENTURE_STR2");
	}

	private void ShowAdventurePanel(int seq) 
	{
		ShowMainText();

		// Clears the three slots before refilling them from the player's pet list, so pets that
		// have left this tile drop out.
		for (int i = 0; i < MAX_PET_COUNT; i++) {
			deployInfo.adventurePet[i] = 0;
		}

		Dictionary<int, PET_INFO>.Enumerator petEnumerator = MyPlayerInfo.pet.GetEnumerator ();
		for (int i = 0; i < MyPlayerInfo.pet.Count; i++) {
			petEnumerator.MoveNext ();
			PET_INFO			petBase = petEnumerator.Current.Value;
			// A pet belongs here when its status is ADVENTURE and its objectno is this tile's
			// seqno; it goes into the first empty slot, and a fourth match finds no empty slot and
			// is not shown.
			if (petBase.petstatus == (int)PET_STATUS.ADVENTURE && petBase.objectno == deployInfo.seqno) {
				for (int j = 0; j < MAX_PET_COUNT; j++) {
					if (deployInfo.adventurePet[j] == 0) {
						deployInfo.adventurePet[j] = petBase.seqno;
						break;
					}
				}
			}
		}

		T_Object obj = DB.instance.GetT_Object(deployInfo.objCD);
		WorldUIScript.instance.SetIcon_NGUI(objIcon, obj.Icon);
		objName.text = StringManager.instance.GetString(obj.DisplayName);

		// Takes the first adventure row, in dictionary enumeration order, whose linked object has
		// the same KeyIndex as this tile's object; rows with no linked object are skipped.
		Dictionary<string, T_Adventure>.Enumerator advenThr = DB.instance.T_AdventureDictionary.GetEnumerator ();
		for (int k = 0; k < DB.instance.T_AdventureDictionary.Count; ++k) {
			advenThr.MoveNext ();
			T_Adventure advenData = advenThr.Current.Value;
			if (advenData.Object_Ref.linkT_Object != null && advenData.Object_Ref.linkT_Object.KeyIndex == obj.KeyIndex) {
				adventure = advenThr.Current.Value;
				for (int l = 0; l < MAX_REWARD_COUNT; ++l) {
					string rewardTypeStr = "RewardType" + (1 + l).ToString();
					// Reflection needs int fields named RewardType1..4, RewardKey1..4 and
					// RewardCount1..4 on T_Adventure; for a missing field GetField returns null
					// and the GetValue call throws.
					FieldInfo rewardTypeInfo = adventure.GetType().GetField(rewardTypeStr);
					int rewardType = (int) rewardTypeInfo.GetValue(adventure);

					string rewardKeyStr = "RewardKey" + (1 + l).ToString();
					FieldInfo rewardKeyInfo = adventure.GetType().GetField(rewardKeyStr);
					int rewardkey = (int) rewardKeyInfo.GetValue(adventure);

					string rewardCountStr = "RewardCount" + (1 + l).ToString();
					FieldInfo rewardCountInfo = adventure.GetType().GetField(rewardCountStr);
					int rewardCountKey = (int) rewardCountInfo.GetValue(adventure);
					reCnt[l] = rewardCountKey;
					// The fourth reward's amount is hidden behind "?".
					if (l == 3) {
						rewardCnt[l].text = "?";
					} else {
						rewardCnt[l].text = rewardCountKey.ToString();
					}

					// Type 0 marks an empty slot, and this code does not activate its sprite; a
					// BOX whose item row is missing is not activated either.
					if (rewardType != 0) {
						switch (rewardType) {
						case (int) PRICE_TYPE.BOX:
							{
								T_Item box = DB.instance.GetT_Item(rewardkey.ToString()); 
								if (box != null) {
									reward[l].gameObject.SetActive (true);
									WorldUIScript.instance.SetIcon_NGUI(reward[l], box.Icon);
								}
								break;
							}
						case (int) PRICE_TYPE.GROUP:
							reward[l].gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(reward[l], "itemgroup");
							break;
						case (int) PRICE_TYPE.GOLD:
							reward[l].gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(reward[l], MainUIScript_NGUI.instance.GetPriceTypeIcon((int) currency.GOLD));
							break;
						case (int) PRICE_TYPE.EXP:
							reward[l].gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(reward[l], "exp");
							break;
						}
					}
				}

				// Redraws the slots for the current status now that adventurePet and adventure are
				// filled; the return skips the close below.
				UpdateAdventurePanel();
				return;
			}
		}
		// No adventure row is linked to this object, so the panel is closed.
		UIManagerScript.instance.HidePanel(UI_PANEL.ADVENTURE_PANEL);
	}

	private void UpdateAdventurePanel() 
	{
		// Before departure only the base duration is shown, and all pet slots are empty.
		if (deployInfo.objstatus == (int) TILEOBJECT_STATUS.DEPLOY) {
			speedupBtn.gameObject.SetActive(false);
			progressBar.gameObject.SetActive(false);
			progressText.gameObject.SetActive(false);
			timeIngText.gameObject.SetActive(false);
			minusTimeText.gameObject.SetActive(false);

			// AdventureTime is multiplied by 60 before formatting, so a value of 30 is passed to
			// GetTimeString as 1800.
			timeText.text = MainUIScript_NGUI.instance.GetTimeString(adventure.AdventureTime * 60);

			for (int i = 0; i < MAX_PET_COUNT; ++i) {
				creName[i].text = string.Empty;
				powerUp[i].SetActive(false);
				petIcon[i].gameObject.SetActive(false);
			}
		} else {
			T_Object obj = DB.instance.GetT_Object(deployInfo.objCD);
			// Looked up again by the record's productKey; this local hides the field of the same
			// name.
			T_Adventure adventure = DB.instance.GetT_Adventure(deployInfo.productKey);

			speedupBtn.gameObject.SetActive(true);
			progressBar.gameObject.SetActive(true);
			progressText.gameObject.SetActive(true);
			timeIngText.gameObject.SetActive(true);
			minusTimeText.gameObject.SetActive(true);

			timeMark.gameObject.SetActive(false);
			timeText.gameObject.SetActive(false);
			ingText.gameObject.SetActive(false);

			int petCnt = 0;
			for (int i = 0; i < MAX_PET_COUNT; ++i) {
				creName[i].text = string.Empty;
				powerUp[i].SetActive(false);
				
				// A slot value of 0 means empty; a filled slot hides its add button, and only pets
				// found in both the player list and the pet table count toward petCnt.
				if (deployInfo.adventurePet[i] != 0) {
					addBtn[i].gameObject.SetActive(false);
					PET_INFO petData = MyPlayerInfo.GetPet(deployInfo.adventurePet[i]);
					if (petData != null) {
						T_Pet p = DB.instance.GetT_Pet(petData.petCD);
						if (p != null) {
							petIcon[i].gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(petIcon[i], p.Icon);
							++petCnt;

							creName[i].text = petData.petName;
							// Shows the power-up marker for pets that IsPowerUp reports for this
							// object.
							if (SceneManager.instance.worldManager.IsPowerUp(obj, p)) { // power up
								powerUp[i].SetActive(true);
							}
						}
					}
				}
			}

			for (int k = 0; k < MAX_REWARD_COUNT; ++k) {
				string rewardCountStr = "RewardCount" + (1 + k).ToString();
				FieldInfo rewardCountInfo = adventure.GetType().GetField(rewardCountStr);
				int rewardCountKey = (int) rewardCountInfo.GetValue(adventure);

				// Labels with empty text are skipped; the others show the base count times the
				// number of pets shown, so 5 with 2 pets gives 10, and any count with no pets
				// gives 0.
				if (rewardCnt[k].text.Length > 0) {
					if (k == 3) {
						rewardCnt[k].text = "?";
					} else {
						rewardCnt[k].text = (rewardCountKey * (petCnt)).ToString();
					}
				}
			}
		}
	}

	private void SelectAddCreature()
	{
		// Sets the list mode first, so the pet list panel opens in adventure mode.
		MainUIScript_NGUI.instance.curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.ADVENTURE;
		UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL, false);
	}

	private void SelectSpeedUp()
	{
		TileObject adventure = SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno];
		int price = adventure.GetSpeedUpPrice();
		// Checks the POP balance before asking; the popup shows the price from GetSpeedUpPrice.
		if (MyPlayerInfo.BuyPossible((int) currency.POP, price)) {
			PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("SPEEDUP_TITLE"), StringManager.instance.GetString("SPEEDUP_MSG", StringManager.instance.GetString(adventure.objectData.DisplayName)), StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"), adventure.objectData.Icon, StringManager.instance.GetString("SPEEDUP_TITLE"), MainUIScript_NGUI.instance.GetPriceTypeIcon((int) PRICE_TYPE.POP), (adventure.GetSpeedUpPrice()).ToString());
			// Confirming with button 0 runs SelectSpeedUpOK.
			PopupManager.instance.SelectPopupButton0Event += SelectSpeedUpOK;
		} else {
			PopupManager.instance.LackOfMoneyMsg((int) currency.POP);
		}
	}

	private void SelectSpeedUpOK()
	{
		TileObject adventure = SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno];
		// The price and balance are checked again because the price comes from GetSpeedUpPrice at
		// confirm time and may differ from the one the popup showed.
		int price = adventure.GetSpeedUpPrice();
		if (MyPlayerInfo.BuyPossible((int) currency.POP, price)) {
			// Deducts the price as a negative amount, logged under the adventure speed-up category
			// with this tile's seqno; UpdateMoney is handed SpeedUpCallBack as its callback.
			MyPlayerInfo.UpdateMoney((int) currency.POP, -price, (int)LOG_CATEGORY.MONEY_SPENT_ADVENTURE_SPEEDUP, deployInfo.seqno, SpeedUpCallBack);
		} else {
			PopupManager.instance.LackOfMoneyMsg((int) currency.POP);
		}
	}

	private void SpeedUpCallBack(int data)
	{
		// Marks the record done and pushes it to the tile with ApplyDEPLOY_INFO and then
		// SetDEPLOY_INFO before the panel closes.
		deployInfo.objstatus = (int) TILEOBJECT_STATUS.DONE;
		SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno].ApplyDEPLOY_INFO(deployInfo);
		SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno].SetDEPLOY_INFO(deployInfo);
		
		SelectClose();
	}

	private void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.ADVENTURE_PANEL);
	}
}
