/*
 * Plays an animated effect panel for either upgrading a pet or hatching an egg, then applies the
 * result and shows a stats panel. Start picks the path from the status held on MainUIScript_NGUI.
 * Each path is a chain of iTween shakes whose oncomplete message names the next method, then an
 * effect spawn, then a coroutine that waits one second before changing player data. The upgrade
 * path checks quest state and cost both before animating and again when paying, and takes the cost
 * only after UpgradePet returns true. The hatch path stores its price type and amount in two
 * fields that EggHatchEffCor reads later to pay before EggHatchCallBack creates the pet.
 */
using UnityEngine;
using System.Collections;

public class EffectPanelScript_NGUI : MonoBehaviour
{
	/// <summary>
	/// effectPanel holds the shaking icon and title, and petUpgradeResultPanel holds the stat
	/// summary; every path shown here activates one of the two and deactivates the other.
	/// </summary>
	public UIPanel rootPanel;
	public UIPanel effectPanel;
	public UIPanel petUpgradeResultPanel;
	
	/// <summary>
	/// Set in ShowEggHatchEffPanel and read again in EggHatchEffCor, so the hatch cost carries
	/// across the animation callbacks. nHatchPriceType has no initializer and stays 0 until a hatch
	/// status sets it.
	/// </summary>
	int nHatchPriceType;
	int nHatchPrice = 0;
	
	/// <summary>
	/// Read from MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI when the panel starts.
	/// </summary>
	public enum EFFECTPANEL_STATUS
	{
		INIT = -1,
		NONE = 0,
		PET_UPGRADE,
		EGG_HATCH_BY_LOVELYPOINT,
		EGG_HATCH_BY_CASHMONEY,
	};
	
	// Use this for initialization
	void Start ()
	{
		GameManager.ConvertUIResolutionNGUI(rootPanel, Variable.GetVector3(0, 0, 1500));
		InitStandardText();
		
		switch (MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI)
		{
		case EFFECTPANEL_STATUS.PET_UPGRADE :
			ShowPetUpgradeEffPanel();
			break;
		case EFFECTPANEL_STATUS.EGG_HATCH_BY_LOVELYPOINT:
		case EFFECTPANEL_STATUS.EGG_HATCH_BY_CASHMONEY:
			ShowEggHatchEffPanel();
			break;
		// INIT, NONE or any other value closes the panel at once without animating.
		default :
			SelectClose();
			break;
		}
	}
	
	/// <summary>
	/// Fills the title and the fixed captions of the result panel with localized text. Children are
	/// found by their exact hierarchy names, so renaming one in the prefab makes the lookup fail
	/// here.
	/// </summary>
	void InitStandardText()
	{
		UILabel labelTitle = effectPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		labelTitle.text = StringManager.instance.GetString("EFFECT_PET_UPGRADE");
		
		UILabel labelHappyPoint = petUpgradeResultPanel.transform.FindChild("Label (HappyPoint Static Text)").GetComponent<UILabel>();
		UILabel labelProTime = petUpgradeResultPanel.transform.FindChild("Label (ProTime Static Text)").GetComponent<UILabel>();
		UILabel labelCheerTime = petUpgradeResultPanel.transform.FindChild("Label (CheerTime Static Text)").GetComponent<UILabel>();
		
		UILabel labelOK = petUpgradeResultPanel.transform.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		
		labelHappyPoint.text = StringManager.instance.GetString("STR034");
		labelProTime.text = StringManager.instance.GetString("PRODUCTION_STR7");
		labelCheerTime.text = StringManager.instance.GetString("PRODUCTION_STR5");
		labelOK.text = StringManager.instance.GetString("POPUP_CONFIRM");
	}
	
	/// <summary>
	/// Blocks input, then starts the upgrade animation if the upgrade quest is held and not yet
	/// complete, or if the player can pay. Gold is the cost when UpgradeItemType is 1; otherwise
	/// the cost is at least UpgradeItemCount of the required inventory item. Nothing is charged
	/// here.
	/// </summary>
	void ShowPetUpgradeEffPanel()
	{
		GameManager.instance.SetBlockInput(true);
		PET_INFO curPet = MyPlayerInfo.GetPet(MainUIScript_NGUI.instance.SelectSeq);
		
		if (curPet == null)
			return;
		
		T_Pet curPetInfo = DB.instance.GetT_Pet(curPet.petCD);
		T_PetUpgradeInfo curPetUpgradeInfo = curPetInfo.UpgradeInfo.linkT_PetUpgradeInfo;
		if (curPetUpgradeInfo.UpgradeItemType == 1) //money
		{
			// An open, uncompleted upgrade quest lets the animation run even without enough gold.
			if ((MyPlayerInfo.HaveQuest(DataEnum.GetInt(T_GAMEINTDATA.PET_UPGRADE_QUEST_INDEX))
					&& !MyPlayerInfo.IsCompleteQuest(DataEnum.GetInt(T_GAMEINTDATA.PET_UPGRADE_QUEST_INDEX))) ||
				MyPlayerInfo.BuyPossible((int)PriceType.MONEY_TYPE_GOLD, curPetUpgradeInfo.UpgradeItemCount))
			{
				petUpgradeResultPanel.gameObject.SetActive(false);
				effectPanel.gameObject.SetActive(true);
				UILabel labelTitle = effectPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
				UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
				labelTitle.text = StringManager.instance.GetString("EFFECT_PET_UPGRADE");
				
				WorldUIScript.instance.SetIcon_NGUI(iconSprite, curPetInfo.Icon);
				// iTween sends the oncomplete message by name to this object, so renaming
				// PetUpgradeEffDone1 would stop the chain without a compile error.
				iTween.ShakePosition(iconSprite.gameObject, 
					iTween.Hash("x", 0.05f, "time", 1.5f,
					"oncomplete", "PetUpgradeEffDone1", "oncompletetarget", gameObject));
			}
			else if (!MyPlayerInfo.BuyPossible((int)PriceType.MONEY_TYPE_GOLD, curPetUpgradeInfo.UpgradeItemCount))
			{
				// Reaching this test means the first condition failed, so gold is short whenever
				// this branch runs.
				SelectClose();
				PopupManager.instance.LackOfMoneyMsg((int)PriceType.MONEY_TYPE_GOLD);
			}
		}
		else
		{
			// The upgrade item key is converted to a string to find the item whose KeyIndex is
			// counted in the inventory.
			T_Item curNeedItemInfo = DB.instance.GetT_Item(curPetUpgradeInfo.UpgradeItemKey.ToString());
			if (((MyPlayerInfo.HaveQuest(DataEnum.GetInt(T_GAMEINTDATA.PET_UPGRADE_QUEST_INDEX)))
					&& !(MyPlayerInfo.IsCompleteQuest(DataEnum.GetInt(T_GAMEINTDATA.PET_UPGRADE_QUEST_INDEX))))
			    ||(MyPlayerInfo.GetInventoryItemCnt((int)InventoryType.IVTYPE_ITEM, curNeedItemInfo.KeyIndex) >= curPetUpgradeInfo.UpgradeItemCount))
			{
				petUpgradeResultPanel.gameObject.SetActive(false);
				effectPanel.gameObject.SetActive(true);
				UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
				WorldUIScript.instance.SetIcon_NGUI(iconSprite, curPetInfo.Icon);
				iTween.ShakePosition(iconSprite.gameObject, 
					iTween.Hash("x", 0.05f, "time", 1.5f,
					"oncomplete", "PetUpgradeEffDone1", "oncompletetarget", gameObject));
			}
			else
			{
				SelectClose();
				PopupManager.instance.ShowPopup(POPUP.TYPE0,
										StringManager.instance.GetString("STR040"),
										StringManager.instance.GetString("PET_UPGRADE_NO_ITEM"));
				return;
			}
		}
	}
	
	/// <summary>
	/// Second stage: a shorter 0.5 s shake that hands off to PetUpgradeEffDone2.
	/// </summary>
	protected void PetUpgradeEffDone1()
	{
		UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
		iTween.ShakePosition(iconSprite.gameObject, 
			iTween.Hash("x", 0.05f, "time", 0.5f,
			"oncomplete", "PetUpgradeEffDone2", "oncompletetarget", gameObject));
	}
	
	protected void PetUpgradeEffDone2()
	{
		// Parents the particle prefab to the icon so it follows the icon's transform. Adds the
		// message box under effectPanel at the icon's position, then starts the payment coroutine
		// by name.
		UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
		GameObject effect = GameManager.instance.LoadPrefap("NGUI_Effect/Giftbox_NGUI_EFT_Prefab", 
															iconSprite.transform.position,
															Quaternion.identity);
		effect.transform.parent = iconSprite.transform;
		
		GameObject messageBox = NGUITools.AddChild(effectPanel.gameObject, GameManager.instance.ResourcesLoad("NGUI_Effect/Giftbox_EFT") as GameObject);
		messageBox.transform.position = iconSprite.transform.position;
		
		StartCoroutine("PetUpgradeEffCor");
	}
	
	/// <summary>
	/// Waits one second, then reloads the selected pet. With the quest open the upgrade is free;
	/// otherwise the cost is checked again at payment time and deducted only if UpgradePet
	/// succeeds. Example: type 1 with count 500 calls UpdateMoney with -500 gold. If the items are
	/// short, nothing is upgraded or charged. About three seconds pass from Start to the data
	/// change: 1.5 s, then 0.5 s of shaking, then this 1 s wait.
	/// </summary>
	IEnumerator PetUpgradeEffCor()
	{
		yield return new WaitForSeconds(1f);
		PET_INFO petInfo = MyPlayerInfo.GetPet(MainUIScript_NGUI.instance.SelectSeq);
		T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		
		if (MyPlayerInfo.HaveQuest(DataEnum.GetInt(T_GAMEINTDATA.PET_UPGRADE_QUEST_INDEX))
			&& !MyPlayerInfo.IsCompleteQuest(DataEnum.GetInt(T_GAMEINTDATA.PET_UPGRADE_QUEST_INDEX)))
		{
			UpgradePet(petInfo);
		}
		else
		{
			T_PetUpgradeInfo upgradeInfo = pet.UpgradeInfo.linkT_PetUpgradeInfo;
			if (upgradeInfo.UpgradeItemType == 1)
			{
				if (MyPlayerInfo.BuyPossible((int)PriceType.MONEY_TYPE_GOLD, upgradeInfo.UpgradeItemCount))
				{
					if (UpgradePet(petInfo))
						MyPlayerInfo.UpdateMoney((int)PriceType.MONEY_TYPE_GOLD, -upgradeInfo.UpgradeItemCount);
				}
				else
				{
					PopupManager.instance.LackOfMoneyMsg((int)PriceType.MONEY_TYPE_GOLD);
				}
			}
			else
			{
				T_Item item = DB.instance.GetT_Item(upgradeInfo.UpgradeItemKey.ToString());
				
				if (MyPlayerInfo.GetInventoryItemCnt((int)InventoryType.IVTYPE_ITEM, item.KeyIndex) >= upgradeInfo.UpgradeItemCount)
				{
					if (UpgradePet(petInfo))
						MyPlayerInfo.UpdateInventoryItemCnt((int)InventoryType.IVTYPE_ITEM, item, -upgradeInfo.UpgradeItemCount);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false when the pet was not upgraded, so the caller charges nothing.
	/// </summary>
	bool UpgradePet(PET_INFO petInfo)
	{
		// Builds a new PET_INFO from the target returned by GetUpgradePetEx. It copies gift time,
		// name and status, sets level 10 and full HP from GetPetMaxHp, adds the new pet and
		// removes the old one by seqno.
		T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		if (pet == null)
			return false;
		T_Pet upgradePetEx = MainUIScript_NGUI.instance.GetUpgradePetEx(pet);
		
		// With no upgrade target, a failure popup is shown and the panel closes.
		if (upgradePetEx == null)
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0,
				StringManager.instance.GetString("PET_UPGRADE_FAIL"),
				StringManager.instance.GetString("PET_UPGRADE_FAIL_MSG"));
			SelectClose();
			return false;
		}
		
		PET_INFO upgradePet = new PET_INFO(upgradePetEx);
		upgradePet.giftTime_DT = petInfo.giftTime_DT;
		upgradePet.petName = petInfo.petName;
		upgradePet.petstatus = petInfo.petstatus;
		upgradePet.petlvl = 10;
		upgradePet.pethp = CharacterManager.GetPetMaxHp(upgradePet);
		MyPlayerInfo.AddPet(upgradePet);
		
		MainUIScript_NGUI.instance.CheckQuestProgress((int)QuestType.QTYPE_PETUPGRADE);
		
		// Only when the old pet's status is PETSTATUS_MAIN is its scene character replaced: the
		// new seqno is spawned at a random position and the old one deleted.
		if (petInfo.petstatus == (int)PetStatus.PETSTATUS_MAIN)
		{
			SceneManager.instance.characterManager.CreateRandomPositionCharacter(upgradePet.seqno);
			SceneManager.instance.characterManager.DeleteCharacter(petInfo.seqno);
		}
		
		MyPlayerInfo.RemovePet(petInfo.seqno);
		
		effectPanel.gameObject.SetActive(false);
		petUpgradeResultPanel.gameObject.SetActive(true);
		UILabel labelPetName = petUpgradeResultPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		UISprite spritePetIcon = petUpgradeResultPanel.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
		UISprite spritePetGrade = petUpgradeResultPanel.transform.FindChild("Sprite (Pet Grade)").GetComponent<UISprite>();
		UISprite spritePetJob = petUpgradeResultPanel.transform.FindChild("Sprite (Pet Job)").GetComponent<UISprite>();
		UILabel labelPetHappyPointText = petUpgradeResultPanel.transform.FindChild("Label (HappyPoint Text)").GetComponent<UILabel>();
		UILabel labelPetCheerUpText = petUpgradeResultPanel.transform.FindChild("Label (CheerUp Text)").GetComponent<UILabel>();
		UILabel labelPetProTimeText = petUpgradeResultPanel.transform.FindChild("Label (ProTime Text)").GetComponent<UILabel>();
		// Grade N hides the badge, and B, A and S map to Icon_Rank3, Icon_Rank2 and Icon_Rank1.
		// Any other grade leaves the sprite untouched.
		switch ((PET_GRADE)upgradePetEx.Grade)
		{
			case PET_GRADE.N:
				spritePetGrade.gameObject.SetActive(false);
				break;
			case PET_GRADE.B:
				WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank3");
				break;
			case PET_GRADE.A:
				WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank2");
				break;
			case PET_GRADE.S:
				WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank1");
				break;
		}
		
		switch (upgradePetEx.Job)
		{
			case PET_JOB.NONE:
				spritePetJob.gameObject.SetActive(false);
				break;
			case PET_JOB.BALL:
			case PET_JOB.RACKET:
			case PET_JOB.TROPICAL:
			case PET_JOB.FLOWER:
				spritePetJob.gameObject.SetActive(true);
				// The sprite name is PetJob followed by the enum name, so PET_JOB.BALL gives
				// PetJobBALL.
				WorldUIScript.instance.SetIcon_NGUI(spritePetJob, "PetJob"+upgradePetEx.Job);
				break;
		}
		
		labelPetName.text = upgradePet.petName;
		WorldUIScript.instance.SetIcon_NGUI(spritePetIcon, upgradePetEx.Icon);
		// Each stat line shows the new value and the gain over the old pet; for example,
		// SpendHappyPoint 30 after 20 reads "30 (+10)".
		labelPetHappyPointText.text = upgradePetEx.SpendHappyPoint.ToString()
									+ " (+" + (upgradePetEx.SpendHappyPoint - pet.SpendHappyPoint).ToString() + ")";
		// Cheer-up time is divided by Define.MIN_HOUR_SEC and labelled with the MINUTE string. The
		// gain is cast to int before that division.
		labelPetCheerUpText.text = (upgradePetEx.CheerUpIncreaseTime/Define.MIN_HOUR_SEC).ToString() + StringManager.instance.GetString("MINUTE")
									+ " (+" + ((int)(upgradePetEx.CheerUpIncreaseTime - pet.CheerUpIncreaseTime)/Define.MIN_HOUR_SEC).ToString() + ")";
		// For example, ProductionIncrease 15 after 10 reads "15% (+5)".
		labelPetProTimeText.text = upgradePetEx.ProductionIncrease.ToString() + "% (+" + (upgradePetEx.ProductionIncrease - pet.ProductionIncrease).ToString() + ")";
		return true;
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	void ShowEggHatchEffPanel()
	{
		// Takes the price for the chosen currency into the shared fields. The animation runs only
		// if the player can pay and has a free pet slot; with no slot, the NOSPACE_FOR_PET popup
		// opens. Payment is left to EggHatchEffCor.
		T_Item curEgg = DB.instance.GetT_Item(MainUIScript_NGUI.instance.SelectItem.ToString());
		switch(MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI)
		{
		case EFFECTPANEL_STATUS.EGG_HATCH_BY_LOVELYPOINT:
			nHatchPriceType = (int)PriceType.MONEY_TYPE_LOVELYPOINT;
			nHatchPrice = curEgg.HatchLovelyPrice;
			break;
		case EFFECTPANEL_STATUS.EGG_HATCH_BY_CASHMONEY:
			nHatchPriceType = (int)PriceType.MONEY_TYPE_CASH;
			nHatchPrice = curEgg.HatchCashPrice;
			break;
		}
		if (MyPlayerInfo.BuyPossible(nHatchPriceType, nHatchPrice))
		{
			if (MyPlayerInfo.HavePetSlot())
			{
				petUpgradeResultPanel.gameObject.SetActive(false);
				effectPanel.gameObject.SetActive(true);
				UILabel labelTitle = effectPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
				UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
				labelTitle.text = StringManager.instance.GetString("EFFECT_PET_EGGHATCH");
				
				WorldUIScript.instance.SetIcon_NGUI(iconSprite, curEgg.Icon);
				GameManager.instance.PlayEffectSound("SE_Item_Hatching");
				iTween.ShakePosition(iconSprite.gameObject, 
					iTween.Hash("x", 0.05f, "time", 1.5f,
					"oncomplete", "EggHatchEffDone1", "oncompletetarget", gameObject));
				// For this one egg key, two extra effects are added under effectPanel, and
				// EggHatchEffDone2 skips its giftbox burst.
				if (curEgg.KeyIndex == "88102")
				{
					GameObject effect = GameManager.instance.LoadPrefap("NGUI_Effect/Goldegg_NGUI_EFT_Prefab",	iconSprite.transform.position, Quaternion.identity);
					effect.transform.parent = effectPanel.transform;

					GameObject effect2 = GameManager.instance.LoadPrefap("NGUI_Effect/Gold_EFT");
					effect2.transform.parent = effectPanel.transform;
					// effect2 is placed by local position under effectPanel, unlike the first
					// effect, which is placed at the icon's world position.
					effect2.transform.localPosition = new Vector3(0, 45, 0);
				}
			}
			else
			{
				PopupManager.instance.ShowPopup((int)POPUP_TYPE.NOSPACE_FOR_PET);
			}
		}
	}
	
	/// <summary>
	/// Shows a message box that is destroyed after 0.3 s, then chains a 0.5 s shake to
	/// EggHatchEffDone2.
	/// </summary>
	protected void EggHatchEffDone1()
	{
		UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
		GameObject messageBox = NGUITools.AddChild(effectPanel.gameObject, GameManager.instance.ResourcesLoad("NGUI_Effect/Giftbox_EFT") as GameObject);
		messageBox.transform.position = iconSprite.transform.position;
		GameObject.DestroyObject(messageBox,0.3f);

		iTween.ShakePosition(iconSprite.gameObject, 
			iTween.Hash("x", 0.05f, "time", 0.5f,
			"oncomplete", "EggHatchEffDone2", "oncompletetarget", gameObject));
	}
	
	protected void EggHatchEffDone2()
	{
		T_Item curEgg = DB.instance.GetT_Item(MainUIScript_NGUI.instance.SelectItem.ToString());
		UISprite iconSprite = effectPanel.transform.FindChild("Sprite (Icon)").GetComponent<UISprite>();
		if (curEgg.KeyIndex != "88102")
		{
			GameObject effect = GameManager.instance.LoadPrefap("NGUI_Effect/Giftbox_NGUI_EFT_Prefab", 
															iconSprite.transform.position,
															Quaternion.identity);
			effect.transform.parent = iconSprite.transform;
			
			GameObject messageBox = NGUITools.AddChild(effectPanel.gameObject, GameManager.instance.ResourcesLoad("NGUI_Effect/Giftbox_EFT") as GameObject);
			messageBox.transform.position = iconSprite.transform.position;
		
			GameObject.DestroyObject(messageBox,0.3f);
		}
			
		StartCoroutine("EggHatchEffCor");
	}
	/// <summary>
	/// After one second, cash is paid through UpdateMoney, which is passed EggHatchCallBack and the
	/// egg key as an int. Other price types are spent with UpdateMoneyUsed, and the callback is
	/// then called directly. int.Parse throws if KeyIndex is not numeric.
	/// </summary>
	IEnumerator EggHatchEffCor()
	{
		yield return new WaitForSeconds(1f);
		T_Item egg = DB.instance.GetT_Item(MainUIScript_NGUI.instance.SelectItem);
		
		if (nHatchPriceType == (int)PriceType.MONEY_TYPE_CASH)
		{
			MyPlayerInfo.UpdateMoney(nHatchPriceType, -nHatchPrice, (int)ActionType.AT_GETEGGS, int.Parse(egg.KeyIndex), EggHatchCallBack);
		}
		else
		{
			MyPlayerInfo.UpdateMoneyUsed(nHatchPriceType, -nHatchPrice, (int)ActionType.AT_GETEGGS);
			EggHatchCallBack(int.Parse(egg.KeyIndex));
		}
	}
	
	/// <summary>
	/// Receives the egg key as an int and turns it back into the item key string. Adds the egg's
	/// skill and casts the result to T_EggHatch to find the pet to create. If that result is null,
	/// the method stops before the egg is used up.
	/// </summary>
	void EggHatchCallBack(System.Int32 data)
	{
		T_Item egg = DB.instance.GetT_Item(data.ToString());
		SKILL_INFO item = new SKILL_INFO();
		item.skillCD = egg.Skill.key;
		T_EggHatch eggHatchInfo = (T_EggHatch)MyPlayerInfo.AddSkill(item);
		
		if (eggHatchInfo == null)
			return;
		
		T_Pet pet = (T_Pet)eggHatchInfo.Pet.linkT_Pet;
		// One egg is removed, then quest progress for getting an egg (with its key) and later for
		// getting a pet is reported.
		MyPlayerInfo.UpdateInventoryItemCnt((int)InventoryType.IVTYPE_ITEM, egg, -1);
		MainUIScript_NGUI.instance.CheckQuestProgress((int)QuestType.QTYPE_GETEGG, int.Parse(egg.KeyIndex));
		
		PET_INFO hatchPet = new PET_INFO(pet);
		// Random.Range with ints excludes its maximum, hence the +1: min 1 and max 5 yield levels
		// 1 through 5.
		int randomLevel = Random.Range(eggHatchInfo.PetMinLevel, eggHatchInfo.PetMaxLevel+1);
		hatchPet.petlvl = randomLevel;
		MyPlayerInfo.AddPet(hatchPet);
		
		MainUIScript_NGUI.instance.CheckQuestProgress((int)QuestType.QTYPE_GETPET);
		effectPanel.gameObject.SetActive(false);
		petUpgradeResultPanel.gameObject.SetActive(true);
		UILabel labelPetName = petUpgradeResultPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		UISprite spritePetIcon = petUpgradeResultPanel.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
		UISprite spritePetGrade = petUpgradeResultPanel.transform.FindChild("Sprite (Pet Grade)").GetComponent<UISprite>();
		UISprite spritePetJob = petUpgradeResultPanel.transform.FindChild("Sprite (Pet Job)").GetComponent<UISprite>();
		UILabel labelPetHappyPointText = petUpgradeResultPanel.transform.FindChild("Label (HappyPoint Text)").GetComponent<UILabel>();
		UILabel labelPetCheerUpText = petUpgradeResultPanel.transform.FindChild("Label (CheerUp Text)").GetComponent<UILabel>();
		UILabel labelPetProTimeText = petUpgradeResultPanel.transform.FindChild("Label (ProTime Text)").GetComponent<UILabel>();
		switch ((PET_GRADE)pet.Grade)
		{
			case PET_GRADE.N:
				spritePetGrade.gameObject.SetActive(false);
				break;
			case PET_GRADE.B:
				WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank3");
				break;
			case PET_GRADE.A:
				WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank2");
				break;
			case PET_GRADE.S:
				WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank1");
				break;
		}
		
		switch (pet.Job)
		{
			case PET_JOB.NONE:
				spritePetJob.gameObject.SetActive(false);
				break;
			case PET_JOB.BALL:
			case PET_JOB.RACKET:
			case PET_JOB.TROPICAL:
			case PET_JOB.FLOWER:
				spritePetJob.gameObject.SetActive(true);
				WorldUIScript.instance.SetIcon_NGUI(spritePetJob, "PetJob"+pet.Job);
				break;
		}
		labelPetName.text = hatchPet.petName;
		WorldUIScript.instance.SetIcon_NGUI(spritePetIcon, pet.Icon);
		// Unlike the upgrade view, values appear without a gain in brackets because there is no
		// previous pet to compare.
		labelPetHappyPointText.text = pet.SpendHappyPoint.ToString();
		labelPetCheerUpText.text = (pet.CheerUpIncreaseTime/Define.MIN_HOUR_SEC).ToString() + StringManager.instance.GetString("MINUTE");
		labelPetProTimeText.text = pet.ProductionIncrease.ToString() + "%";
	}
	
	/// <summary>
	/// Called for an unknown status and by the upgrade path's failure branches.
	/// </summary>
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.EFFECT_PANEL);
	}
}
