/*
 * Shows and follows one production running on the selected tile. Start scales the tutorial overlay
 * to zero and calls Show, which places the panel away from the tile, caches that tile's
 * DEPLOY_INFO and lets ShowProduction fill the fixed parts: the product, the title, and either an
 * add-creature button or the assigned pet's stats. Update then calls UpdatePanel each frame; it
 * redraws progress, time, status text and speed-up price only when the remaining time changes, and
 * hides the panel once the status is FINISH. SelectSpeedUp and SelectSpeedUpOK queue a speed-up
 * command for the tile, after a confirm popup outside the tutorial.
 */
using UnityEngine;

public class ProductionScript_NGUI : MonoBehaviour
{
	private const int	ITEM_COUNT = 2;
	
	public UIPanel		mainPanel;
	public UIPanel		productionPanel;
	
	public UILabel		itemName;
	
	public UISlider		progressBar;
	public UILabel      progressBarText;
	public UILabel		timeText;
	public UILabel		speedUpPrice;
	public UILabel		speedUpStatic;

	public GameObject   OnCreature;
	public GameObject   OffCreature;

	public UILabel      StatusText1;
	public UILabel      StatusText2;

	//튜토리얼
	public UIPanel tutorial;
	
	/// <summary>
	/// Cached in Show and read by every later method, so Show must run first; UpdatePanel skips all
	/// work while it is null.
	/// </summary>
	protected   DEPLOY_INFO     deployInfo;
	
	/// <summary>
	/// Remaining time last drawn; it starts at 0.
	/// </summary>
	private int preRemainingTime;
	
	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI(mainPanel, Variable.GetVector3(0f,0f,2000f));
		tutorial.transform.localScale = Variable.zero();
		Show();
	}
	
	private void Show()
	{
		Transform t = SceneManager.instance.worldManager.GetTileObjectTransform(MainUIScript_NGUI.instance.SelectSeq);
		// Same side rule as the product list: a tile right of the screen centre moves the panel to
		// x -200, otherwise to +200.
		if (Camera.main.WorldToScreenPoint (t.position).x > Screen.width / 2 )
			productionPanel.transform.localPosition = Variable.GetVector3(-200f, productionPanel.transform.localPosition.y, productionPanel.transform.localPosition.z);
		else	
			productionPanel.transform.localPosition = Variable.GetVector3(+200f, productionPanel.transform.localPosition.y, productionPanel.transform.localPosition.z);
		
		deployInfo = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq].GetDEPLOY_INFO();
		
		ShowProduction();
	}

	void Update()
	{
		UpdatePanel();
	}

	private void UpdatePanel()
	{
		if(deployInfo != null)
		{
			// Only statuses other than NONE and FINISH count as running.
			if(deployInfo.objstatus != (byte)PRODUCT_STATUS.NONE &&
			   deployInfo.objstatus != (byte)PRODUCT_STATUS.FINISH)
			{	
				T_Production production = DB.instance.GetT_Production(deployInfo.productKey);
				TileObject tileObject = SceneManager.instance.worldManager.GetTileObject(deployInfo.seqno);
				
				int remainingTime = SceneManager.instance.worldManager.GetProductionRemainingTime_UI(deployInfo.seqno);
				// A negative remaining time leaves the labels as they are.
				if(remainingTime >= 0)
				{
					// Redraws only when the value has changed, so frames where the time has not
					// moved do no label work.
					if(preRemainingTime != remainingTime)
					{
						int percent = SceneManager.instance.worldManager.GetProductionPercent_UI(deployInfo.seqno);
						// Turns the percent into a 0 to 1 slider value: 37 gives 0.37 and "37%".
						progressBar.value = (float)percent / 100;
						progressBarText.text = percent + "%";
						
						// Percents up to 50 show the first status pair, and 51 and above show the
						// second.
						if(percent < 51)
						{
							StatusText1.text = DB.instance.GetString("STR043");
							StatusText2.text = DB.instance.GetString("STR044");
						}
						else
						{
							StatusText1.text = DB.instance.GetString("STR045");
							StatusText2.text = DB.instance.GetString("STR046");
						}
						
						timeText.text = MainUIScript_NGUI.instance.GetTimeString(remainingTime);
				
						// Zero remaining time forces a full bar and a zero time text, whatever the
						// percent.
						if(remainingTime == 0)
						{							
							progressBar.value = 1f;
							progressBarText.text = "100%";
							timeText.text = MainUIScript_NGUI.instance.GetTimeString(0);
						}
						
						// The cheer-up count is refreshed with each change, only when a pet is
						// assigned.
						if(deployInfo.petSeq != 0)
						{
							PET_INFO pet = MyPlayerInfo.GetPet(deployInfo.petSeq);
							UILabel cheerUpCount = OnCreature.transform.FindChild("Label (CheerUp Count)").GetComponent<UILabel>();
							cheerUpCount.text = SceneManager.instance.characterManager.GetPetHP(pet) + StringManager.instance.GetString(STRKEY.COMMON_COUNT);
						}
						
						speedUpPrice.text = tileObject.GetSpeedUpPrice() + "";
							
						preRemainingTime = remainingTime--;
					}
				}
			}
			else if(deployInfo.objstatus == (byte)PRODUCT_STATUS.FINISH)
			{
				UIManagerScript.instance.HidePanel(UI_PANEL.PRODUCTION_PANEL);
				return;
			}
		}
	}
	
	private void ShowProduction()
	{
		T_Production production = DB.instance.GetT_Production(deployInfo.productKey);
		T_Object tObject = DB.instance.GetT_Object(deployInfo.objCD);
		
		UISprite itemIcon = productionPanel.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
		UILabel titleName = productionPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		
		WorldUIScript.instance.SetIcon_NGUI(itemIcon, production.ProItem.linkT_Item.Icon);
		itemName.text = StringManager.instance.GetString(production.DisplayName);
		titleName.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR1);
		speedUpStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR9);
		
		// A production that has already finished starts with a full bar.
		if(deployInfo.objstatus == (byte)PRODUCT_STATUS.FINISH)
		{
			progressBar.value = 1f;
			progressBarText.text = "100%";
			timeText.text = MainUIScript_NGUI.instance.GetTimeString(0);
		}
		
		UISprite petIcon = productionPanel.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
		GameObject animaion = productionPanel.transform.FindChild("powerup_GUI_EFT_Prefab").gameObject;

		// petSeq 0 means no pet: the add-creature button is shown and the pet details are hidden.
		if(deployInfo.petSeq == 0)
		{
			WorldUIScript.instance.SetIcon_NGUI(petIcon, "none");
			OffCreature.SetActive(true);
			OnCreature.SetActive(false);
			animaion.SetActive(false);

			UILabel addcreatureLable = OffCreature.transform.FindChild("Button (Add Creature)").FindChild("Label").GetComponent<UILabel>();
			addcreatureLable.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR2);
		}
		else
		{
			OnCreature.SetActive(true);
			OffCreature.SetActive(false);
			
			PET_INFO pet = MyPlayerInfo.GetPet(deployInfo.petSeq);
			T_Pet tPet = DB.instance.GetT_Pet(pet.petCD);
			
			UILabel petName = OnCreature.transform.FindChild("Label (Pet Name)").GetComponent<UILabel>();
			UILabel petLevel = OnCreature.transform.FindChild("Label (Pet Level)").GetComponent<UILabel>();
			UILabel petExp = OnCreature.transform.FindChild("Label (Exp)").GetComponent<UILabel>();
			UILabel petIncrease = OnCreature.transform.FindChild("Label (Increase)").GetComponent<UILabel>();
			UILabel petCheerUp = OnCreature.transform.FindChild("Label (CheerUp)").GetComponent<UILabel>();
			UILabel petCheerUpCount = OnCreature.transform.FindChild("Label (CheerUp Count)").GetComponent<UILabel>();
			UILabel petMinusTime = OnCreature.transform.FindChild("Label (Minus Time)").GetComponent<UILabel>();
			UILabel bonusDropStatic = OnCreature.transform.FindChild("Label (Static Text Bonus Drop)").GetComponent<UILabel>();
			UILabel bonusDrop =  OnCreature.transform.FindChild("Label (Bonus Drop)").GetComponent<UILabel>();
			UILabel cheerUpCountStatic = OnCreature.transform.FindChild("Label (Static Text CheerUp Count)").GetComponent<UILabel>();
			UILabel cheerUpStatic = OnCreature.transform.FindChild("Label (Static Text CheerUp)").GetComponent<UILabel>();
			UILabel expStatic = OnCreature.transform.FindChild("Label (Static Text Exp)").GetComponent<UILabel>();
			UILabel increaseStatic = OnCreature.transform.FindChild("Label (Static Text Increase)").GetComponent<UILabel>();
			UILabel minusStatic = OnCreature.transform.FindChild("Label (Static Text Minus Time)").GetComponent<UILabel>();
			
			WorldUIScript.instance.SetIcon_NGUI(petIcon, tPet.Icon);
			// When IsPowerUp holds for this object and pet, the effect plays and the increase,
			// cheer-up and bonus-drop values turn red; otherwise bonus drop is hidden.
			if(SceneManager.instance.worldManager.IsPowerUp(tObject, tPet))
			{
				animaion.SetActive(true);
				petIncrease.color = TSColor.red;
				petCheerUp.color = TSColor.red;
				bonusDropStatic.gameObject.SetActive(true);
				bonusDrop.gameObject.SetActive(true);
				bonusDrop.color = TSColor.red;
				bonusDrop.text = tPet.Job_BonusChance + "%";
			}
			else
			{
				animaion.SetActive(false);
				petIncrease.color = TSColor.normal;
				petCheerUp.color = TSColor.normal;
				bonusDropStatic.gameObject.SetActive(false);
				bonusDrop.gameObject.SetActive(false);
			}
			bonusDropStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR3);
			cheerUpCountStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR4);
			cheerUpStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR5);
			expStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR6);
			increaseStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR7);
			minusStatic.text = StringManager.instance.GetString(STRKEY.PRODUCTION_STR8);
			petName.text = StringManager.instance.GetString(tPet.DisplayName);
			petLevel.text = "Level " + pet.petlvl;
			petExp.text = production.PetExp + " XP"; 
			petIncrease.text = SceneManager.instance.characterManager.GetPetProductionIncrease(tObject, tPet) + "%";
			// Divides by 60f before the minute label is appended; for example, 90 shows as 1.5.
			petCheerUp.text = SceneManager.instance.characterManager.GetPetCheerUpIncreaseTime(tObject, tPet)/60f + StringManager.instance.GetString(STRKEY.MINUTE);
			petCheerUpCount.text = SceneManager.instance.characterManager.GetPetHP(pet) + StringManager.instance.GetString(STRKEY.COMMON_COUNT);
			// Time the pet takes off this production, shown as a formatted time string.
			int minushtml = SceneManager.instance.worldManager.GetProductionReducingTime(deployInfo.seqno);
			petMinusTime.text = MainUIScript_NGUI.instance.GetTimeString(minushtml);
		}

	}
	
	private void SelectAddCreature()
	{
		// Sets the pet list to WORK mode before opening it.
		MainUIScript_NGUI.instance.curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.WORK;
		UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL, false);
	}
	
	private void SelectSpeedUp()
	{
		// When the production has finished, speed-up only closes the panel.
		if(deployInfo.objstatus == (byte)PRODUCT_STATUS.FINISH)
		{
			SelectClose();
			return;
		}
		
		TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
		
		// At tutorial step 3_5 the command is queued directly, with no price check or popup, and
		// the tutorial overlay is scaled back to zero.
		if(TUTORIAL_TABLE.IsTutorialStep(TUTORIAL_STEP.STEP_3_5))
		{
			CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_SPEEDUP, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
			tutorial.transform.localScale = Variable.zero();
			SelectClose();
			// Logs the frame count and stack trace only in builds where BuildVersion reports
			// NONIOS_BIT.
			if (BuildVersion.ISVERSION (BuildVersion.NONIOS_BIT)) {
				Debug.Log ("ALRARO:KDG " + Time.frameCount + " " + StackTraceUtility.ExtractStackTrace ());
			}
		}
		else
		{
			// The price is paid in MEMBERSHIPCARD. If it can be paid, a popup shows it and OK runs
			// SelectSpeedUpOK; otherwise the lack-of-money message appears.
			if(MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.MEMBERSHIPCARD, tileObject.GetSpeedUpPrice()))
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString(STRKEY.SPEEDUP_TITLE), StringManager.instance.GetString(STRKEY.SPEEDUP_MSG, StringManager.instance.GetString(tileObject.objectData.DisplayName)),
					                              StringManager.instance.GetString(STRKEY.POPUP_OK), StringManager.instance.GetString(STRKEY.POPUP_NO), tileObject.objectData.Icon, StringManager.instance.GetString(STRKEY.SPEEDUP_TITLE),
				                                  MainUIScript_NGUI.instance.GetPriceTypeIcon((int)CURRENCY_TYPE.MEMBERSHIPCARD), tileObject.GetSpeedUpPrice().ToString());

				PopupManager.instance.SelectPopupButton0Event += SelectSpeedUpOK;
			}
			else
			{
				PopupManager.instance.LackOfMoneyMsg((int)CURRENCY_TYPE.MEMBERSHIPCARD);
			}
		}
	}
	
	private void SelectSpeedUpOK()
	{
		// Finds the tile by the cached deployInfo.seqno rather than by the current SelectSeq.
		TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno];

		CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_SPEEDUP, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
		SelectClose();
	}
	
	/// <summary>
	/// Closes the production panel through UIManagerScript.
	/// </summary>
	private void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.PRODUCTION_PANEL);
	}
}
