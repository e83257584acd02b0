/*
 * Drives a pet promotion panel: the player picks a pet and up to eight material items, sees the
 * exp the materials give and the money price, then confirms. SelectCompose checks the inputs and
 * rolls a random grade, and ShowPromotePopup spends the money and materials, scales the exp by
 * that grade and starts a staged result animation. The stages advance through curPromoteResult:
 * Update counts exp up frame by frame in step 1, ResultStep2 to ResultStep4 chain through Invoke
 * timers, and SelectResultStepBtn lets a tap jump ahead. The pet, slot dictionary and exp and
 * price fields are shared state refreshed by the Update helpers, and any level-up is applied only
 * when the result is confirmed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBagPromoteScript_NGUI : MonoBehaviour 
{
	/// <summary>
	/// One material slot: the item key and how many of it the player assigned. A free slot holds
	/// the code "empty" with a count of 0.
	/// </summary>
	private struct PromoteSlotInfo
	{
		public string itemCD;
		public int itemCount;
	}
	
	/// <summary>
	/// Roll outcome chosen in SelectCompose. ShowPromotePopup and ResultStep3 map GOOD, GREAT and
	/// EXCELLENT to exp multipliers 1, 2 and 3.
	/// </summary>
	public enum PROMOTE_TYPE
	{
		NONE		= 0,
		GOOD		= 3,
		GREAT		= 4,
		EXCELLENT	= 5,
	}
	
	/// <summary>
	/// Stage of the result popup animation, in the order the stages run. It is read by Update and
	/// by the skip button to decide what happens next.
	/// </summary>
	public enum PROMOTE_RESULT
	{
		NONE = 0,
		RESULT_STEP1,
		RESULT_STEP2,
		RESULT_STEP3,
		RESULT_LEVELUP,
		RESULT_FINISH,
	}
	
	public UIPanel magicBagPromotePanel;
	public GameObject promoteUI;
	public GameObject promotePopup;
	
	public GameObject mainUI;
	public GameObject petInfoUI;
	public GameObject petUI;
	public GameObject rewardUI;
	public GameObject OkBtn;
	public GameObject CancleBtn;
	public GameObject CharacterBtn;
	
	public GameObject mainPop;
	public GameObject multiplyTrans;
	public GameObject petInfoPop;
	public GameObject resultBtn;
	
	public UISprite statusTrans;
	public UILabel popExpLabel;
	public UILabel popLevelLabel;
	
	private PET_INFO usePet;	
	/// <summary>
	/// Keys 0 to 7 exist only after InitMaterialSlot has run. Every loop here indexes all eight
	/// keys directly, so an access made before initialisation would throw KeyNotFoundException.
	/// </summary>
	private Dictionary<int, PromoteSlotInfo> itemSlotDic = new Dictionary<int, PromoteSlotInfo>();
	
	private PROMOTE_TYPE curPromoteType;
	private PROMOTE_RESULT curPromoteResult;
	
	/// <summary>
	/// Exp effect created in ResultStep1 and destroyed when step 1 ends, either by the counter in
	/// Update or by the skip button.
	/// </summary>
	private GameObject effectExp;
	/// <summary>
	/// Grade effect created in ResultStep3 for GREAT and EXCELLENT only. It is destroyed in
	/// SelectPromoteConfirm.
	/// </summary>
	private GameObject effState;
	
	
	private bool isLevelUp;
	/// <summary>
	/// Exp still needed to reach the next level, set by UpdateNeedExp.
	/// </summary>
	private int needExpValue;
	/// <summary>
	/// Raw exp from the assigned materials, before the grade multiplier.
	/// </summary>
	private int getExpValue;
	private int priceValue;
	
	/// <summary>
	/// Exp actually granted, which is getExpValue times the grade multiplier. It is set in
	/// ShowPromotePopup.
	/// </summary>
	private int promoteExpValue;
	/// <summary>
	/// Frame counter that climbs toward promoteExpValue during RESULT_STEP1.
	/// </summary>
	private int effectExpValue;
	
	void Start() 
	{
		GameManager.ConvertUIResolutionNGUI(magicBagPromotePanel, Variable.GetVector3(0, 0, 2000));
		InitPromotePanel();
	}
	
	void Update()
	{
		// Runs every frame but only does work while the popup is in RESULT_STEP1.
		UpdatePromoteResultText();
	}
	private void InitPromoteValue()
	{
		curPromoteType = PROMOTE_TYPE.NONE;
		curPromoteResult = PROMOTE_RESULT.NONE;

		promoteExpValue = 0;
		effectExpValue = 0;
		
		needExpValue = 0;
		getExpValue = 0;
		priceValue = 0;
	}
	private void InitMaterialSlot()
	{
		itemSlotDic.Clear();
		
		// Rebuilds all eight slots as free and resets their UI children to the "EMPTY" state. The
		// children are expected to be named Slot0 to Slot7.
		for(int i=0; i<8; i++)
		{
			PromoteSlotInfo psInfo = new PromoteSlotInfo();
			psInfo.itemCD = "empty";
			psInfo.itemCount = 0;
			
			itemSlotDic.Add(i, psInfo);
			
			string slotIndexName = "Slot" + i.ToString();
			rewardUI.transform.FindChild(slotIndexName).FindChild("Material Icon").gameObject.SetActive(false);
			rewardUI.transform.FindChild(slotIndexName).FindChild("Material Count").gameObject.SetActive(false);
			rewardUI.transform.FindChild(slotIndexName).FindChild("Material Empty").gameObject.SetActive(true);
			rewardUI.transform.FindChild(slotIndexName).FindChild("Material Empty").GetComponent<UILabel>().text = "EMPTY";
		}
	}
	void InitPromotePanel()
	{
		InitPromoteValue();
		InitMaterialSlot();
		
		ShowPromote();	
	}
	
    /// <summary>
    /// Finds the slot that already holds this item code. The loop does not break, so if the code
    /// appeared twice the last index would win. It returns -1 when no slot holds the code.
    /// </summary>
    private int CheckSlotIndex(string itemKeyIndex)
    {
        int returnValue = -1;
        for (int i = 0; i < 8; i++)
        {
            if (itemSlotDic[i].itemCD == itemKeyIndex)
            {
                returnValue = i;
            }
        }

        return returnValue;
    }
	/// <summary>
	/// True when the granted exp covers what the next level needs. For example, need 180 and
	/// granted 200 gives true. It is always false without a pet.
	/// </summary>
	private bool checkPetLevelUp()
	{
		if(usePet != null)
		{
			if(needExpValue <= promoteExpValue)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	private int GetSlotIndex()
	{
		// Caps the scan at eight slots and returns the first free one, or -1 when all eight are
		// used.
		int itemSlotLength = itemSlotDic.Count > 8 ? 8 : itemSlotDic.Count;
		for(int index = 0; index < itemSlotLength; index ++)
		{
			if(itemSlotDic[index].itemCD == "empty")
			{
				if(itemSlotDic[index].itemCount <= 0)
				{
					return index;
				}
			}
		}		
        
		return -1;
	}
	private void UpdateNeedExp()
	{
		if(usePet != null)
		{
			// Exp required for the next level minus the pet's current exp. For example, 500
			// required with 320 already earned gives 180.
			needExpValue = MainUIScript_NGUI.instance.GetPetLevelUpEXP(usePet) - usePet.petexp;
		}
		else
		{
			needExpValue = 0;
		}		
		petInfoUI.transform.FindChild("Need Exp").GetComponent<UILabel>().text = needExpValue.ToString();
	}
	private void UpdateGetExp()
	{
		int returnValue = 0;
		
		// Sums count times the item's PetExp over the slots that have a count. Free slots have a
		// count of 0 and are skipped. For example, 3 items at 40 exp plus 2 at 25 gives 170.
		for(int i=0; i<8; i++)
		{		
			if(itemSlotDic[i].itemCD != null)
			{		
				if(itemSlotDic[i].itemCount != 0)
				{
					T_Item itemData = DB.instance.GetT_Item(itemSlotDic[i].itemCD);
					returnValue += itemSlotDic[i].itemCount * itemData.PetExp;
				}
			}
		}
		
		getExpValue = returnValue;		
		petInfoUI.transform.FindChild("Get Exp").GetComponent<UILabel>().text = getExpValue.ToString();
	}
  
	private void UpdatePrice()
	{
		if(usePet != null)
		{
			T_Pet petData = DB.instance.GetT_Pet(usePet.petCD);
	       
            int returnValue = 0;
	        int petCurLevel = usePet.petlvl;
	        int petGrade    = petData.Grade;	        
	        // The price grows with level and grade. For example, level 5 at grade 3 costs 5*100 +
	        // 2*1000 = 2500.
	        returnValue = petCurLevel * 100 + (petGrade - 1) * 1000;
			priceValue = returnValue;
        }
        else
        {
            priceValue = 0;
        }
		petInfoUI.transform.FindChild("Price").GetComponent<UILabel>().text = priceValue.ToString();
	}
	
	private void UpdatePromoteResultText()
	{
		if(curPromoteResult == PROMOTE_RESULT.RESULT_STEP1)
		{
			// Increases by 1 exp per frame. A granted value of 120 therefore takes about 120
			// frames before the counter hands over to step 2.
			if(promoteExpValue > effectExpValue)
			{
				popExpLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2") + " : " + effectExpValue.ToString() + "Exp";
				effectExpValue ++;
			}
			else
			{
				// The final label of step 1 shows the raw material exp. ResultStep3 later replaces
				// it with the multiplied value.
				popExpLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2") + " : " + getExpValue.ToString() + "Exp";
				effectExpValue = 0;
				curPromoteResult = PROMOTE_RESULT.RESULT_STEP2;
				// The effect is removed 1.5 seconds later, so it outlives the switch to step 2.
				GameObject.Destroy(effectExp, 1.5f);
				ResultStep2();
			}
		}
	}
	
	private void ShowStandardText()
	{
		mainUI.transform.FindChild("Title").FindChild("Title Label").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_TITLE");
		OkBtn.transform.FindChild("Btn Text").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_BTN3");
		CancleBtn.transform.FindChild("Btn Text").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_BTN2");
		CharacterBtn.transform.FindChild("Btn Text").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_BTN1");
	
		petInfoUI.transform.FindChild("Need Exp Static").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR1");
		petInfoUI.transform.FindChild("Get Exp Static").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2");
		petInfoUI.transform.FindChild("Price Static").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR3");
		
		rewardUI.transform.FindChild("Reward Static Text").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_DESC");
	}
	
	private void ShowPromote()
	{
		promoteUI.SetActive(true);
		promotePopup.SetActive(false);
		
		SetPetInfo(usePet);
		ShowStandardText();
	}
	/// <summary>
	/// Expects usePet to be set and curPromoteType to be already rolled. SelectCompose guarantees
	/// both before it calls this method.
	/// </summary>
	private void ShowPromotePopup()
	{
		promoteUI.SetActive(false);
		promotePopup.SetActive(true);
		
		mainPop.SetActive(true);
		petInfoPop.SetActive(true);
		multiplyTrans.SetActive(false);
		
		resultBtn.SetActive(false);
		
		statusTrans.gameObject.SetActive(false);
		
		T_Pet petData = DB.instance.GetT_Pet(usePet.petCD.ToString());
			
		mainPop.transform.FindChild("Title Label").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_RESULT1");
		resultBtn.transform.FindChild("Btn Text").GetComponent<UILabel>().text = StringManager.instance.GetString("POPUP_CONFIRM");
		
		UISprite popIcon_Icon = petInfoPop.transform.FindChild("Pet Icon").GetComponent<UISprite>();
		WorldUIScript.instance.SetIcon_NGUI(popIcon_Icon, petData.Icon);
		popLevelLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_POPUP2") + " " + usePet.petlvl + "Lv";
		popExpLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2") + " : ???Exp";
		
		// Sets the grade badge sprite and size and multiplies the material exp into
		// promoteExpValue. For example, GREAT with 170 raw exp grants 340.
		switch(curPromoteType)
		{
			case PROMOTE_TYPE.NONE :
				WorldUIScript.instance.SetIcon_NGUI(statusTrans, "good");
				promoteExpValue = 0;
				break;
			case PROMOTE_TYPE.GOOD :
				WorldUIScript.instance.SetIcon_NGUI(statusTrans, "good");
				statusTrans.width = 150; statusTrans.height = 60;
				promoteExpValue = getExpValue;
				break;
			case PROMOTE_TYPE.GREAT :
				WorldUIScript.instance.SetIcon_NGUI(statusTrans, "Great");
				statusTrans.width = 150; statusTrans.height = 60;
				promoteExpValue = getExpValue * 2;
				break;
			case PROMOTE_TYPE.EXCELLENT :
				WorldUIScript.instance.SetIcon_NGUI(statusTrans, "excellent");
				statusTrans.width = 200; statusTrans.height = 80;
				promoteExpValue = getExpValue * 3;
				break;
		}
		
		// 돈이랑 재료삭제로직
		MyPlayerInfo.UpdateMoneyUsed(1, -priceValue, 30);
	
		for(int i=0; i<8; i++)
		{		
			if(itemSlotDic[i].itemCD != null)
			{		
				if(itemSlotDic[i].itemCount != 0)
				{
					T_Item itemData = DB.instance.GetT_Item(itemSlotDic[i].itemCD);
					MyPlayerInfo.UpdateInventoryItemCnt(2, itemData, -itemSlotDic[i].itemCount);
				}
			}
		}
		
		// 펫 경험치 올려주기
		if(!checkPetLevelUp())
		{
			usePet.AddExp(promoteExpValue);
		}
		ResultStep1();
	}
	
	#region Popup Result -1
	/// <summary>
	/// Enters the counting stage. The effect is parented to the popup pet icon, and the counter
	/// restarts at 0 for Update.
	/// </summary>
	private void ResultStep1()
	{
		curPromoteResult = PROMOTE_RESULT.RESULT_STEP1;
		
		UISprite popIcon_Icon = petInfoPop.transform.FindChild("Pet Icon").GetComponent<UISprite>();
		effectExp = GameManager.instance.LoadPrefap("NGUI_Effect/ChrExp_EFT_Prefab", popIcon_Icon.transform.position, Quaternion.identity);
		effectExp.transform.parent = popIcon_Icon.transform;
		effectExp.transform.localScale = Vector3.one;
		effectExpValue = 0;
	}
	private void ResultStep2()
	{
		curPromoteResult = PROMOTE_RESULT.RESULT_STEP2;
		
		mainPop.transform.FindChild("Title Label").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_PROMOTE_RESULT2");
		UISprite iconBg = petInfoPop.transform.FindChild("Pet Icon").GetComponent<UISprite>();
		GameManager.instance.PlayEffectSound("SE_Item_Use");
		// The grade switch below has empty cases, so all three grades get the same effect here.
		GameObject popIcon_Eff = GameManager.instance.LoadPrefap("NGUI_EFFECT/Giftbox_NGUI_EFT_Prefab", iconBg.transform.position, Quaternion.identity);
		popIcon_Eff.transform.parent = iconBg.transform;
		switch(curPromoteType)
		{
		case PROMOTE_TYPE.GOOD :
			break;
		case PROMOTE_TYPE.GREAT :
			break;
		case PROMOTE_TYPE.EXCELLENT :
			break;
		}
		
		statusTrans.gameObject.SetActive(true);
		// The grade badge starts at 3x scale and bounces down to 1x over one second, and the next
		// stage is scheduled 2.5 seconds later.
		statusTrans.transform.localScale = Variable.GetVector3(3,3,3);
		TweenScale.Begin(statusTrans.gameObject, 1, new Vector3(1,1,1));
		statusTrans.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		Invoke("ResultStep3", 2.5f);
	}
	private void ResultStep3()
	{
		// The multiplier shown must match the one applied in ShowPromotePopup. NONE is never
		// reached through SelectCompose, so it keeps the default of 1.
		int multiPlyValue = 1;
		curPromoteResult = PROMOTE_RESULT.RESULT_STEP3;
		
		switch(curPromoteType)
		{
		case PROMOTE_TYPE.GOOD : 
			multiPlyValue = 1;
			break;
		case PROMOTE_TYPE.GREAT : 
			multiPlyValue = 2;
			effState = GameManager.instance.LoadPrefap("NGUI_Effect/Compensation_NGUI_EFT_Prefab", Variable.GetVector3(promotePopup.transform.position.x, promotePopup.transform.position.y, promotePopup.transform.position.z - 11), Quaternion.identity);	
			effState.transform.parent = promotePopup.transform;
			break;
		case PROMOTE_TYPE.EXCELLENT : 
			multiPlyValue = 3;
			effState = GameManager.instance.LoadPrefap("NGUI_Effect/userlevelup_NGUI_EFT_Prefab", Variable.GetVector3(promotePopup.transform.position.x, promotePopup.transform.position.y, promotePopup.transform.position.z), Quaternion.identity);	
			effState.transform.parent = promotePopup.transform;
			effState.transform.localScale = Vector3.one;
			break;
		}
		
		UISprite multiValue = multiplyTrans.transform.FindChild("Score Num").GetComponent<UISprite>();
		// The digit sprite is looked up by the multiplier as text, for example "2".
		WorldUIScript.instance.SetIcon_NGUI(multiValue, multiPlyValue.ToString());
		
		multiplyTrans.gameObject.SetActive(true);
		multiplyTrans.transform.localScale = Variable.GetVector3(2,2,1);
		// This is the first point where the label shows the multiplied exp actually granted.
		popExpLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2") + " : " + promoteExpValue.ToString() + "Exp";
		popExpLabel.color = new Color(255, 0, 255 , 255);
		
		TweenAlpha.Begin(statusTrans.gameObject, 1, 0);
		
		TweenScale.Begin(multiplyTrans.gameObject, 1, new Vector3(1,1,1));
		multiplyTrans.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		TweenAlpha.Begin(multiplyTrans.transform.FindChild("Score Num").gameObject, 1, 0);
		TweenAlpha.Begin(multiplyTrans.transform.FindChild("X Img").gameObject, 1, 0);
		// The badge and the multiplier fade out, and the level-up check runs 2 seconds later.
		Invoke("ResultStep4", 2f);
	}
	private void ResultStep4()
	{
		statusTrans.gameObject.SetActive(false);
		// Only the display changes here: the popup shows the next level number. The stored pet
		// level changes only in PetLevelUp.
		if(checkPetLevelUp())
		{
			curPromoteResult = PROMOTE_RESULT.RESULT_LEVELUP;
			
			GameManager.instance.PlayEffectSound("SE_Pet_LevelUp");
			multiplyTrans.gameObject.SetActive(false);
			
			UISprite popIcon_Icon = petInfoPop.transform.FindChild("Pet Icon").GetComponent<UISprite>();
			GameObject popIcon_Eff = GameManager.instance.LoadPrefap("NGUI_Effect/Levelup_NGUI_EFT_Prefab", popIcon_Icon.transform.position, Quaternion.identity);
			popIcon_Eff.transform.parent = popIcon_Icon.transform;
			popIcon_Eff.transform.localScale = Vector3.one;
			
			GameObject popIcon_Eff2 = GameManager.instance.LoadPrefap("NGUI_Effect/Levelup2_NGUI_EFT_Prefab", popIcon_Icon.transform.position, Quaternion.identity);
			popIcon_Eff2.transform.parent = popIcon_Icon.transform;
			popIcon_Eff2.transform.localScale = Vector3.one;
			
			popLevelLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_POPUP2") + " " + (usePet.petlvl+1) + "Lv";
		}
		
		ResultFinish();
	}
	private void ResultFinish()
	{	
		curPromoteResult = PROMOTE_RESULT.RESULT_FINISH;
		resultBtn.gameObject.SetActive(true);
	}
	#endregion Pop up Result
	
	#region Pet & Item
	/// <summary>
	/// Stores the chosen pet and refreshes the icon, grade, job, level and name, along with the
	/// need-exp, get-exp and price figures. A null pet shows a placeholder icon, hides the detail
	/// widgets, and zeroes the need and price values.
	/// </summary>
	private void SetPetInfo(PET_INFO _petInfo)
	{
		usePet = _petInfo;
		
		UISprite Icon_Icon = petUI.transform.FindChild("Pet Icon").GetComponent<UISprite>();
		UISprite Icon_Grade = petUI.transform.FindChild("Pet Grade").GetComponent<UISprite>();
		UISprite Info_Job = petInfoUI.transform.FindChild("Pet Job").GetComponent<UISprite>();
		UILabel Info_Level = petInfoUI.transform.FindChild("Pet Level").GetComponent<UILabel>();
		UILabel Info_Name = petInfoUI.transform.FindChild("Pet Name").GetComponent<UILabel>();
		
		Icon_Icon.gameObject.SetActive(true);
		Icon_Grade.gameObject.SetActive(true);
		Info_Job.gameObject.SetActive(true); 
		Info_Level.gameObject.SetActive(true);
		Info_Name.gameObject.SetActive(true);
		
		// null 이면 look_collect해주고 등급, 직업, 레밸, 이름 안보여주고 경험치, 포인트는 0으로 해준다.
		 
		if(usePet == null)
		{
			WorldUIScript.instance.SetIcon_NGUI(petUI.transform.FindChild("Pet Icon").GetComponent<UISprite>(), "look_collect");
		
			petUI.transform.FindChild("Pet Grade").gameObject.SetActive(false);
			UpdateNeedExp();
    		UpdateGetExp();
    		UpdatePrice();
			Info_Job.gameObject.SetActive(false); 
			Info_Level.gameObject.SetActive(false);
			Info_Name.gameObject.SetActive(false);
		}
		else
		{
			T_Pet petData = DB.instance.GetT_Pet(usePet.petCD.ToString());
			
			WorldUIScript.instance.SetIcon_NGUI(Icon_Icon, petData.Icon);
			// Grade N shows no rank badge. B, A and S map to Rank3, Rank2 and Rank1. Grade values
			// outside these cases leave the badge active with its previous sprite.
			switch((PET_GRADE)petData.Grade)
			{
				case PET_GRADE.N : 
					Icon_Grade.gameObject.SetActive(false);
					break;
				case PET_GRADE.B : 
					WorldUIScript.instance.SetIcon_NGUI(Icon_Grade, "Icon_Rank3");
					break;
				case PET_GRADE.A : 
					WorldUIScript.instance.SetIcon_NGUI(Icon_Grade, "Icon_Rank2");
					break;
				case PET_GRADE.S : 
					WorldUIScript.instance.SetIcon_NGUI(Icon_Grade, "Icon_Rank1");
					break;
			}
			
			// Job 0 hides the job icon, and jobs 1 to 4 use a sprite named "PetJob" followed by
			// the job number. Any other value leaves the icon as it was.
			switch(petData.Job)
			{
				case 0 :
					Info_Job.gameObject.SetActive(false); 
					break;
				case 1 :
				case 2 :
				case 3 :
				case 4 :
					WorldUIScript.instance.SetIcon_NGUI(Info_Job, "PetJob" + petData.Job);
					break;
			}
			
			Info_Level.text = "Lv." + usePet.petlvl.ToString();
			Info_Name.text = usePet.petName;
			
			UpdateNeedExp();
    		UpdateGetExp();
    		UpdatePrice();
		}
	}
	/// <summary>
	/// Assigns a chosen item and count to a slot and refreshes the material exp. An item already in
	/// a slot has its count replaced rather than added to.
	/// </summary>
	private void SetSlotInfo(ITEM_BUY_INFO choiceItem)
	{        
        int getItemCount = 0;
        int invenItemCount = 0;
        
        PromoteSlotInfo psInfo = new PromoteSlotInfo();
		psInfo.itemCD = choiceItem.item.KeyIndex;
		psInfo.itemCount = choiceItem.count;
		
        int slotIndex = CheckSlotIndex(choiceItem.item.KeyIndex);        
        if(slotIndex > -1)
        {
            itemSlotDic[slotIndex] = psInfo;
        }
		else
		{
			slotIndex = GetSlotIndex();
			if(slotIndex > -1)
			{
				itemSlotDic[slotIndex] = psInfo;
			}
			else
			{
				// When all eight slots are full and the item is new, nothing changes: no slot, UI
				// or exp is updated.
				print("FAIL : Slot Full");
				return;
			}
		}
        		
		string slotIndexName = "Slot" + slotIndex.ToString();
		UISprite Material_Icon = rewardUI.transform.FindChild(slotIndexName).FindChild("Material Icon").GetComponent<UISprite>();
		UILabel Material_Count = rewardUI.transform.FindChild(slotIndexName).FindChild("Material Count").GetComponent<UILabel>();
		rewardUI.transform.FindChild(slotIndexName).FindChild("Material Empty").gameObject.SetActive(false);
		
		Material_Icon.gameObject.SetActive(true);
		Material_Count.gameObject.SetActive(true);
				
		WorldUIScript.instance.SetIcon_NGUI(Material_Icon, choiceItem.item.Icon);
	
		getItemCount = choiceItem.count;
		invenItemCount = MyPlayerInfo.GetInventoryItemCnt(2, choiceItem.item.KeyIndex);
		// Shows the chosen count against the inventory stock. For example, 3 chosen out of 10
		// owned reads "(3/10)".
		Material_Count.text = "(" + getItemCount.ToString() + "/" + invenItemCount.ToString() + ")";
		UpdateGetExp();
	}
	
	/// <summary>
	/// Applies one level to the stored pet record found by seqno. The level is clamped to the
	/// maximum pet level and exp resets to 0.
	/// </summary>
	private void PetLevelUp()
	{
		PET_INFO petInfo = MyPlayerInfo.GetPet(usePet.seqno);
			
		petInfo.petlvl ++;
		if(petInfo.petlvl >= DataEnum.GetInt(T_GAMEINTDATA.MAX_PET_LEVEL))
		{
			petInfo.petlvl = DataEnum.GetInt(T_GAMEINTDATA.MAX_PET_LEVEL);
		}
		petInfo.petexp = 0;
		
		QUEST_INFO tmp_quest = MyPlayerInfo.GetQuest(20018);
	    // HP is refilled to the new maximum unless quest 20018 exists and is in progress.
	    if(tmp_quest == null || !tmp_quest.IsProgress())
		{
			petInfo.pethp = CharacterManager.GetPetMaxHp(petInfo);
		}
		
		MyPlayerInfo.AddPet(petInfo);		
		
		// For a pet with status 2, the matching scene character also gets the level-up effect, an
		// icon reset, and an upgrade icon when an upgrade is possible.
		if(petInfo.petstatus == 2)
		{
			Character pet = SceneManager.instance.characterManager.GetCharacter(usePet.seqno);
			pet.ShowLevelUpEffect();
			pet.ChangeIcon(CharacterIconStatus.NONE);
			pet.ResetIconTimer(DataEnum.GetFloat(T_GAMEFLOATDATA.ICON_RESET_TIME));
			
			if(petInfo.IsPossibleUpgrade())
			{
				pet.ChangeIconStatus(CharacterIconStatus.UPGRADE);
			}
		}
	}
	#endregion Pet & Item
	
	#region Button Callback
	private void SelectPetInfo()
	{	
		MainUIScript_NGUI.instance.curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.PET_POMOTE;
		UIManagerScript.instance.ShowPanel( UI_PANEL.PETLIST_PANEL, false);
	}
	
	private void SelectMeterial()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMLIST_PANEL, false);
	}
	
	/// <summary>
	/// Refuses to promote without a pet or any material exp, when the price is 0 or unaffordable,
	/// or when the pet is already at the maximum level. Only the maximum-level case gives no popup.
	/// </summary>
	private void SelectCompose()
	{
		bool ret = true;
		if(usePet == null || getExpValue <= 0)
		{
			ret = false;
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("WARNING"), StringManager.instance.GetString("NO_INSERT_PET"));
		}
		else if(priceValue <= 0 || MyPlayerInfo.BuyPossible(1, priceValue) == false)
		{
			ret = false;
			PopupManager.instance.LackOfMoneyMsg(1);
		}
		else
		{
			int maxLevel = DataEnum.GetInt(T_GAMEINTDATA.MAX_PET_LEVEL);
			if(usePet.petlvl >= maxLevel)
			{
				ret = false;
			}
		}
		
		if(ret)
		{
			// Random.Range with int bounds returns 0 to 99. Values 0 and 1 give EXCELLENT (2%), 2
			// to 9 give GREAT (8%), and the rest give GOOD (90%).
			int randomValue = Random.Range(0, 100);
			if(randomValue < 2)	// 대박
			{
				curPromoteType = PROMOTE_TYPE.EXCELLENT;
			}
			else if(randomValue < 10)	// 추가
			{
				curPromoteType = PROMOTE_TYPE.GREAT;
			}
			else // 일반
			{
				curPromoteType = PROMOTE_TYPE.GOOD;
			}
			ShowPromotePopup();
		}
	}
	
	/// <summary>
	/// Closes the result popup. It applies the level-up if the threshold was met, removes the grade
	/// effect, and hides and reshows the panel through UIManagerScript.
	/// </summary>
	private void SelectPromoteConfirm()
	{
		if(checkPetLevelUp())
		{
			PetLevelUp();
		}
		GameObject.Destroy(effState);
		UIManagerScript.instance.HidePanel(UI_PANEL.MAGICBAG_PROMOTE_PANEL);
		UIManagerScript.instance.ShowPanel(UI_PANEL.MAGICBAG_PROMOTE_PANEL);
	}
	
	private void SelectCancel()
	{
		// Clearing the slots alone would leave getExpValue and its label stale, which is why
		// UpdateGetExp follows.
		InitMaterialSlot();		// 모든 마테리얼 리셋.
		UpdateGetExp();			// 마테리얼 리셋후 GetExp 도 리셋
	}
	private void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.MAGICBAG_PROMOTE_PANEL);
	}
	
	/// <summary>
	/// A tap skips the current stage. Each case cancels the pending Invoke for the stage it
	/// triggers now, so that stage does not run a second time.
	/// </summary>
	private void SelectResultStepBtn()
	{
		switch(curPromoteResult)
		{
			case PROMOTE_RESULT.NONE :
				break;
			case PROMOTE_RESULT.RESULT_STEP1 :
				// Ends the counting stage at once. Unlike the path in Update, the effect is
				// destroyed immediately instead of after a delay.
				popExpLabel.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2") + " : " + getExpValue.ToString() + "Exp";
				effectExpValue = 0;
				GameObject.Destroy(effectExp);
				curPromoteResult = PROMOTE_RESULT.RESULT_STEP2;
				ResultStep2();
				break;
			case PROMOTE_RESULT.RESULT_STEP2 :
				// Zero-duration tweens snap the scales and alphas to their end values before the
				// next stage starts.
				TweenScale.Begin(statusTrans.gameObject, 0, new Vector3(1,1,1));
				CancelInvoke("ResultStep3");				
				ResultStep3();
				break;
			case PROMOTE_RESULT.RESULT_STEP3 :
				TweenScale.Begin(multiplyTrans.gameObject, 0, new Vector3(1,1,1));
				TweenAlpha.Begin(multiplyTrans.transform.FindChild("Score Num").gameObject, 0, 0);
				TweenAlpha.Begin(multiplyTrans.transform.FindChild("X Img").gameObject, 0, 0);
				multiplyTrans.gameObject.SetActive(false);
				CancelInvoke("ResultStep4");
				ResultStep4();
				break;
			case PROMOTE_RESULT.RESULT_LEVELUP :
				break;
			case PROMOTE_RESULT.RESULT_FINISH :
				break;
		}
	}
	#endregion Button Callback
}
